/*
 * Keeps a client-side view of the entity manager service over an SRPC connection, and passes every
 * request through it. Requests are built as GObject lists and passed through a bounded Queue by
 * send. Replies are checked for type and child count before they become Error codes, entities or
 * blobs. Init opens the connection, reads the encryption settings and the server version, and sets
 * InstallationID. Init2 must follow: it loads the type tree, the admin and user trees, the ID
 * ranges, the blobs and the license, and only then is the proxy Ready. Local dictionaries of tree
 * nodes and image blobs are kept current by notify as events arrive. onError starts reconnect on
 * its own thread, and a timer re-checks service registrations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Timers;

using Timer = System.Timers.Timer;
using Queue = SolneDor.IVS.CoreServiceProxies.RPC.Queue;

using log4net;

using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies {

	public partial class EntityMgrProxy : ICEntityMgrProxy {

		private const String _class = "EntityMgrProxy";

		/// <summary>
		/// General logger for this proxy; notify writes every incoming event to the separate
		/// _logNotify logger below at Info level.
		/// </summary>
		private static readonly ILog _log = LogManager.GetLogger( "SolneDor.IVS.EntityProxy.EntityMgrProxy" );
		private static readonly ILog _logNotify = LogManager.GetLogger( "SolneDor.IVS.EntityProxy_notify" );

		#region Variables

		/// <summary>
		/// Interval of the registration check timer in milliseconds: 300000 ms is five minutes.
		/// </summary>
		private const int REGISTER_SERVICE_INTERVALL = 300000;

		/// <summary>
		/// Current connection; createConnection and reconnect replace it, and Dispose and failed
		/// reconnect attempts set it to null.
		/// </summary>
		private SrpcConnection _srpc;

		/// <summary>
		/// Every request goes through this queue; send refuses new requests with EntPQueueOverflow
		/// once Count reaches Capacity.
		/// </summary>
		private Queue _queue;

		/// <summary>
		/// Default timeout taken from Init and used by the internal requests such as ID ranges,
		/// tree loading and checkStatus.
		/// </summary>
		private int _timeout;

		/// <summary>
		/// Connection info from Init; hostInfo, isLocal and ToString read it, and reconnect reuses
		/// its ServiceID, Host and Port.
		/// </summary>
		private SrpcConnectionInfo _info;

		/// <summary>
		/// Stays null until Init2 loads the license; while it is null the LicenseManager property
		/// hands out a manager that disallows everything.
		/// </summary>
		private LicenseManager _licMgr;

		// IDs
		private long _nextID, _maxID, _startID;
		/// <summary>
		/// Each range is [start, max): max is exclusive and next is the value handed out next, so
		/// next == max means the range is used up.
		/// </summary>
		private long _nextEventID, _maxEventID, _startEventID;

		// Misc :)
		private bool _cfgMode;
		/// <summary>
		/// Both mode flags are client-side; _cfgMode decides which events Notify passes on and is
		/// required by StartDevice and StopDevice.
		/// </summary>
		private bool _archiveMode;

		/// <summary>
		/// Absolute difference in milliseconds between the client clock and the server time in the
		/// last Ping reply that carried one.
		/// </summary>
		private long _serverTimeDelta;

		/// <summary>
		/// Guards the three entity ID fields when a new range is stored and when next is advanced.
		/// </summary>
		private object _idLock;
		/// <summary>
		/// True while an entity ID range fetch runs, so that getNextID starts no second fetch.
		/// </summary>
		private bool _idIsUpdating;

		/// <summary>
		/// Same pair of lock and flag as above, for the event ID range.
		/// </summary>
		private object _eventidLock;
		private bool _eventidIsUpdating;

		// Types
		private GenericTree<EntityType> _typeTree;
		
		// Entities
		private IEntity _userTreeRoot;
		/// <summary>
		/// Roots of the trees that getTree builds; getTreeRoot returns them.
		/// </summary>
		private IEntity _adminTreeRoot;
		/// <summary>
		/// Map every entity ID of the user tree to its node; getTree fills it and notify keeps it
		/// current on add, move, change and delete.
		/// </summary>
		private IDictionary<long, IEntity> _idToUserEntity;
		/// <summary>
		/// Same map for the admin tree; most local lookups, such as TriggerAction, GetType and the
		/// parent walks, use this one.
		/// </summary>
		private IDictionary<long, IEntity> _idToAdminEntity;

		/// <summary>
		/// Created in Init for the installation and preloaded in Init2; GetEntityByID and
		/// GetEntitiesByIDs look here before asking the server.
		/// </summary>
		private EntityCacheForIDs _entityCache;

		/// <summary>
		/// Entities sent by SetEntity that were in neither local tree; notifySetTreeLocation takes
		/// them from here when they are placed, and EndConfiguration clears the list.
		/// </summary>
		private IList<IEntity> _newEntities;

		// Cached Blobs
		private IDictionary<long, IImageBlob> _idToBlob;

		// RegisterService
		private struct RegisterServiceInfo {
			/// <summary>
			/// A registration is identified by ID alone (see Equals), so registering the same ID
			/// again with another host or port replaces the stored entry.
			/// </summary>
			internal long ID;
			internal EntityType Type;
			internal String Host;
			internal int Port;

			/// <summary>
			/// Compares only ID, which makes List.Contains and Remove in RegisterService treat two
			/// registrations of one service as the same.
			/// </summary>
			public override bool Equals(object obj) {
				if( obj == null ) {
					return false;
				}
				if( obj is RegisterServiceInfo )
				{
					return ( (RegisterServiceInfo)obj ).ID == ID;
				}
				return false;
			}

			/// <summary>
			/// Truncates the ID to int; equal IDs still give equal hashes, which is all Equals
			/// needs.
			/// </summary>
			public override int GetHashCode() {
				return (int)ID;
			}
		}
		/// <summary>
		/// Created disabled in the constructor; RegisterService starts it with the first entry,
		/// Deregister and reconnect stop it, and Dispose disposes it and sets it to null.
		/// </summary>
		private Timer _registerServiceTimer;
		/// <summary>
		/// Also serves as the lock object for every change to the registrations and for the timer
		/// callback.
		/// </summary>
		private List<RegisterServiceInfo> _registeredServices;

		// Getting server status
		private int _srpcTimerElapsedCounter;
		/// <summary>
		/// Time of the last watchdog tick that led to a ping; ticks arriving less than half an
		/// interval later only re-arm the watchdog.
		/// </summary>
		private DateTime _lastSRPCTimerTick;
		private String _serverPingInfo;

		// Statistic
		private static int _staticReconnectCount = 0;
		/// <summary>
		/// Counters shared by all instances and the per-instance pair below; reconnect only writes
		/// them to the log.
		/// </summary>
		private static int _staticInstanceCount = 0;
		private static DateTime _staticUptime = DateTime.Now;
		private int _reconnectCount;
		private DateTime _uptime;

		#endregion

		/// <summary>
		/// Runs Init on a thread-pool thread through an InitDelegate; the delegate itself is the
		/// AsyncState, so EndInit can call EndInvoke on it. cb is passed by ref only so that
		/// EndInvoke returns it to EndInit.
		/// </summary>
		public override IAsyncResult BeginInit( Globals.Action<Error, Guid> cb, SrpcConnectionInfo info, int timeout, int queue ) {
			string method = "[" + getName() + ".BeginInit]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			InitDelegate function = new InitDelegate( Init );
			IAsyncResult retRes = function.BeginInvoke( info, timeout, queue, ref cb, EndInit, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// The ref callback is only carried through BeginInvoke and EndInvoke; the work is done by
		/// the public Init.
		/// </summary>
		private Error Init( SrpcConnectionInfo info, int timeout, int queue, ref Globals.Action<Error, Guid> cb ) {
			return Init( info, timeout, queue );
		}

		/// <summary>
		/// Completion callback of BeginInit on the pool thread. If Init threw, EndInvoke rethrows:
		/// the exception is logged, result stays Error.Unknown and cb stays null.
		/// </summary>
		private void EndInit( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndInit]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			InitDelegate function = iar.AsyncState as InitDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, Guid> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			// InstallationID is read at completion, after Init has set it from the
			// GetServerVersion reply.
			Globals.Utilities.CallDelegate( method, cb, result, InstallationID );
		}

		/// <summary>
		/// Same delegate pattern as BeginInit for the second init phase; the callback gets only the
		/// Error.
		/// </summary>
		public override IAsyncResult BeginInit2( Action<Error> cb ) {
			string method = "[" + getName() + ".BeginInit2]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			Init2Delegate function = new Init2Delegate( Init2 );
			IAsyncResult retRes = function.BeginInvoke( ref cb, EndInit2, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Carries the ref callback through the delegate; Init2 does the work.
		/// </summary>
		private Error Init2( ref Action<Error> cb ) {
			return Init2();
		}

		/// <summary>
		/// Hands the Init2 result to the callback; if Init2 threw, the exception is logged and
		/// result stays Error.Unknown.
		/// </summary>
		private void EndInit2( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndInit2]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			Init2Delegate function = iar.AsyncState as Init2Delegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper with the delegate signature; the ref callback rides along for EndStartBackup.
		/// </summary>
		private Error StartBackup( string path, String file, bool zip, int timeout, ref Action<Error> cb ) {
			return StartBackup( path, file, zip, timeout );
		}

		/// <summary>
		/// Runs StartBackup asynchronously; EndStartBackup passes the server's code to cb.
		/// </summary>
		public override IAsyncResult BeginStartBackup( Action<Error> cb, String path, String file, bool zip, int timeout ) {
			string method = "[" + getName() + ".BeginStartBackup]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			StartBackupDelegate function = new StartBackupDelegate( StartBackup );
			IAsyncResult retRes = function.BeginInvoke( path, file, zip, timeout, ref cb, EndStartBackup, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Recovers the delegate from AsyncState and the callback from EndInvoke, then calls the
		/// callback with the result.
		/// </summary>
		private void EndStartBackup( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndStartBackup]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			StartBackupDelegate function = iar.AsyncState as StartBackupDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper with the delegate signature; the out value goes back to EndGetMachineID through
		/// EndInvoke.
		/// </summary>
		private Error GetMachineID( int timeout, ref Globals.Action<Error, String> cb, out String machineID ) {
			return GetMachineID( timeout, out machineID );
		}

		/// <summary>
		/// The local machineID given to BeginInvoke is only a placeholder; the real value is read
		/// by EndInvoke in EndGetMachineID.
		/// </summary>
		public override IAsyncResult BeginGetMachineID( Globals.Action<Error, String> cb, int timeout ) {
			string method = "[" + getName() + ".BeginGetMachineID]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetMachineIDDelegate function = new GetMachineIDDelegate( GetMachineID );
			String machineID = null;
			IAsyncResult retRes = function.BeginInvoke( timeout, ref cb, out machineID, EndGetMachineID, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// If EndInvoke throws, machineID stays null and result Error.Unknown, and both are passed
		/// to the callback.
		/// </summary>
		private void EndGetMachineID( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetMachineID]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetMachineIDDelegate function = iar.AsyncState as GetMachineIDDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, String> cb = null;
			String machineID = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out machineID, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, machineID );
		}

		/// <summary>
		/// Wrapper with the delegate signature for GetInstallationInfo.
		/// </summary>
		private Error GetInstallationInfo( int timeout, ref Globals.Action<Error, String> cb, out String info ) {
			return GetInstallationInfo( timeout, out info );
		}

		/// <summary>
		/// Same pattern as BeginGetMachineID; the info string comes back through EndInvoke.
		/// </summary>
		public override IAsyncResult BeginGetInstallationInfo( Globals.Action<Error, String> cb, int timeout ) {
			string method = "[" + getName() + ".BeginGetInstallationInfo]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetInstallationInfoDelegate function = new GetInstallationInfoDelegate( GetInstallationInfo );
			String info = null;
			IAsyncResult retRes = function.BeginInvoke( timeout, ref cb, out info, EndGetInstallationInfo, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the info string, null on failure, to the callback.
		/// </summary>
		private void EndGetInstallationInfo( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetInstallationInfo]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetInstallationInfoDelegate function = iar.AsyncState as GetInstallationInfoDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, String> cb = null;
			String info = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out info, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, info );
		}

		/// <summary>
		/// Wrapper with the delegate signature for SetBlob.
		/// </summary>
		private Error SetBlob( long id, long type, byte[][] data, int timeout, ref Action<Error> cb ) {
			return SetBlob( id, type, data, timeout );
		}

		/// <summary>
		/// Runs SetBlob asynchronously; data is passed by reference, so the caller must not change
		/// the arrays before the callback runs.
		/// </summary>
		public override IAsyncResult BeginSetBlob( Action<Error> cb, long id, long type, byte[][] data, int timeout ) {
			string method = "[" + getName() + ".BeginSetBlob]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			SetBlobDelegate function = new SetBlobDelegate( SetBlob );
			IAsyncResult retRes = function.BeginInvoke( id, type, data, timeout, ref cb, EndSetBlob, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the SetBlob result code to the callback.
		/// </summary>
		private void EndSetBlob( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndSetBlob]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			SetBlobDelegate function = iar.AsyncState as SetBlobDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for GetImageBlobByID, whose synchronous form is not in this class part; the ref
		/// callback rides along.
		/// </summary>
		private Error GetImageBlobByID( long id, int timeout, ref GetImageBlobByIDCallback cb, out IImageBlob blob ) {
			return GetImageBlobByID( id, timeout, out blob );
		}

		/// <summary>
		/// Asynchronous image blob lookup; the blob comes back through EndInvoke into
		/// EndGetImageBlobByID.
		/// </summary>
		public override IAsyncResult BeginGetImageBlobByID( GetImageBlobByIDCallback cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginGetImageBlobByID]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetImageBlobByIDDelegate function = new GetImageBlobByIDDelegate( GetImageBlobByID );
			IImageBlob blob = null;
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, out blob, EndGetImageBlobByID, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the blob, null on failure, to the callback.
		/// </summary>
		private void EndGetImageBlobByID( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetImageBlobByID]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetImageBlobByIDDelegate function = iar.AsyncState as GetImageBlobByIDDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			GetImageBlobByIDCallback cb = null;
			IImageBlob blob = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out blob, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, blob );
		}

		/// <summary>
		/// Wrapper for GetBlobByID, which may answer from the local blob cache without a request.
		/// </summary>
		private Error GetBlobByID( long id, int timeout, ref GetBlobByIDCallback cb, out IBlob blob ) {
			return GetBlobByID( id, timeout, out blob );
		}

		/// <summary>
		/// Asynchronous form of GetBlobByID.
		/// </summary>
		public override IAsyncResult BeginGetBlobByID( GetBlobByIDCallback cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginGetBlobByID]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetBlobByIDDelegate function = new GetBlobByIDDelegate( GetBlobByID );
			IBlob blob = null;
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, out blob, EndGetBlobByID, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the blob to the callback; the blob stays null if the call threw.
		/// </summary>
		private void EndGetBlobByID( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetBlobByID]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetBlobByIDDelegate function = iar.AsyncState as GetBlobByIDDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			GetBlobByIDCallback cb = null;
			IBlob blob = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out blob, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, blob );
		}

		/// <summary>
		/// Wrapper for GetImageBlobsByType, whose synchronous form is not in this class part.
		/// </summary>
		private Error GetImageBlobsByType( long type, int timeout, ref Globals.Action<Error, ArrayList> cb, out ArrayList list ) {
			return GetImageBlobsByType( type, timeout, out list );
		}

		/// <summary>
		/// Asynchronous lookup of image blobs of one type; the list comes back through EndInvoke.
		/// </summary>
		public override IAsyncResult BeginGetImageBlobsByType( Globals.Action<Error, ArrayList> cb, long type, int timeout ) {
			string method = "[" + getName() + ".BeginGetImageBlobsByType]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetImageBlobsByTypeDelegate function = new GetImageBlobsByTypeDelegate( GetImageBlobsByType );
			ArrayList list = null;
			IAsyncResult retRes = function.BeginInvoke( type, timeout, ref cb, out list, EndGetImageBlobsByType, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the list, null on failure, to the callback.
		/// </summary>
		private void EndGetImageBlobsByType( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetImageBlobsByType]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetImageBlobsByTypeDelegate function = iar.AsyncState as GetImageBlobsByTypeDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, ArrayList> cb = null;
			ArrayList list = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out list, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, list );
		}

		/// <summary>
		/// Wrapper for GetBlobsByType; that method throws in a bad state, and EndGetBlobsByType
		/// then logs the exception and reports Error.Unknown.
		/// </summary>
		private Error GetBlobsByType( long type, int timeout, ref Globals.Action<Error, ArrayList> cb, out ArrayList list ) {
			return GetBlobsByType( type, timeout, out list );
		}

		/// <summary>
		/// Asynchronous form of GetBlobsByType.
		/// </summary>
		public override IAsyncResult BeginGetBlobsByType( Globals.Action<Error, ArrayList> cb, long type, int timeout ) {
			string method = "[" + getName() + ".BeginGetBlobsByType]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetBlobsByTypeDelegate function = new GetBlobsByTypeDelegate( GetBlobsByType );
			ArrayList list = null;
			IAsyncResult retRes = function.BeginInvoke( type, timeout, ref cb, out list, EndGetBlobsByType, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the blob list to the callback.
		/// </summary>
		private void EndGetBlobsByType( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetBlobsByType]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetBlobsByTypeDelegate function = iar.AsyncState as GetBlobsByTypeDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, ArrayList> cb = null;
			ArrayList list = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out list, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, list );
		}

		/// <summary>
		/// Wrapper for DeleteBlob with the delegate signature.
		/// </summary>
		private Error DeleteBlob( long id, int timeout, ref Action<Error> cb ) {
			return DeleteBlob( id, timeout );
		}

		/// <summary>
		/// Runs DeleteBlob asynchronously.
		/// </summary>
		public override IAsyncResult BeginDeleteBlob( Action<Error> cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginDeleteBlob]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			DeleteBlobDelegate function = new DeleteBlobDelegate( DeleteBlob );
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, EndDeleteBlob, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the DeleteBlob result to the callback.
		/// </summary>
		private void EndDeleteBlob( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndDeleteBlob]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			DeleteBlobDelegate function = iar.AsyncState as DeleteBlobDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Reorders the arguments to the public overload, which takes the timeout last after the
		/// two out parameters.
		/// </summary>
		private Error LocateService( long id, int timeout, ref LocateServiceCallback cb, out String host, out int port ) {
			string method = "[" + getName() + ".LocateEntityByID]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			return LocateService( id, out host, out port, timeout );
		}

		/// <summary>
		/// host "" and port -1 are only placeholders for the out arguments; the real values arrive
		/// through EndInvoke.
		/// </summary>
		public override IAsyncResult BeginLocateService( LocateServiceCallback cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginLocateService]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			LocateServiceDelegate function = new LocateServiceDelegate( LocateService );
			string host = "";
			int port = -1;
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, out host, out port, EndLocateService, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// host and port keep "" and -1 when the call threw, so the callback then sees
		/// Error.Unknown with those values.
		/// </summary>
		private void EndLocateService( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndLocateEntityByID]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			LocateServiceDelegate function = iar.AsyncState as LocateServiceDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			LocateServiceCallback cb = null;
			string host = "";
			int port = -1;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out host, out port, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, host, port );
		}

		/// <summary>
		/// Wrapper for StartConfiguration.
		/// </summary>
		private Error StartConfiguration( int timeout, ref Action<Error> cb ) {
			return StartConfiguration( timeout );
		}

		/// <summary>
		/// Runs StartConfiguration asynchronously; _cfgMode is set on the pool thread once the
		/// server agrees.
		/// </summary>
		public override IAsyncResult BeginStartConfiguration( Action<Error> cb, int timeout ) {
			string method = "[" + getName() + ".BeginStartConfiguration]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			StartConfigurationDelegate function = new StartConfigurationDelegate( StartConfiguration );
			IAsyncResult retRes = function.BeginInvoke( timeout, ref cb, EndStartConfiguration, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the StartConfiguration result to the callback.
		/// </summary>
		private void EndStartConfiguration( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndStartConfiguration]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			StartConfigurationDelegate function = iar.AsyncState as StartConfigurationDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for EndConfiguration.
		/// </summary>
		private Error EndConfiguration( int timeout, ref Action<Error> cb ) {
			return EndConfiguration( timeout );
		}

		/// <summary>
		/// Asynchronous form of EndConfiguration.
		/// </summary>
		public override IAsyncResult BeginEndConfiguration( Action<Error> cb, int timeout ) {
			string method = "[" + getName() + ".BeginEndConfiguration]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			EndConfigurationDelegate function = new EndConfigurationDelegate( EndConfiguration );
			IAsyncResult retRes = function.BeginInvoke( timeout, ref cb, EndEndConfiguration, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the EndConfiguration result to the callback.
		/// </summary>
		private void EndEndConfiguration( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndEndConfiguration]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			EndConfigurationDelegate function = iar.AsyncState as EndConfigurationDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for StartDevice.
		/// </summary>
		private Error StartDevice( long id, int timeout, ref Action<Error> cb ) {
			return StartDevice( id, timeout );
		}

		/// <summary>
		/// Asynchronous form of StartDevice, which needs config mode.
		/// </summary>
		public override IAsyncResult BeginStartDevice( Action<Error> cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginStartDevice]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			StartDeviceDelegate function = new StartDeviceDelegate( StartDevice );
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, EndStartDevice, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the StartDevice result to the callback.
		/// </summary>
		private void EndStartDevice( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndStartDevice]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			StartDeviceDelegate function = iar.AsyncState as StartDeviceDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for StopDevice.
		/// </summary>
		private Error StopDevice( long id, int timeout, ref Action<Error> cb ) {
			return StopDevice( id, timeout );
		}

		/// <summary>
		/// Asynchronous form of StopDevice, which needs config mode.
		/// </summary>
		public override IAsyncResult BeginStopDevice( Action<Error> cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginStopDevice]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			StopDeviceDelegate function = new StopDeviceDelegate( StopDevice );
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, EndStopDevice, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the StopDevice result to the callback.
		/// </summary>
		private void EndStopDevice( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndStopDevice]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			StopDeviceDelegate function = iar.AsyncState as StopDeviceDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for SetTreeLocation.
		/// </summary>
		private Error SetTreeLocation( TreeType tree, long entityID, long newParentID, int index, int timeout, ref Action<Error> cb ) {
			return SetTreeLocation( tree, entityID, newParentID, index, timeout );
		}

		/// <summary>
		/// Runs SetTreeLocation asynchronously; the local tree update happens on the pool thread
		/// when the server confirms.
		/// </summary>
		public override IAsyncResult BeginSetTreeLocation( Action<Error> cb, TreeType tree, long entityID, long newParentID, int index, int timeout ) {
			string method = "[" + getName() + ".BeginSetTreeLocation]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " entity = " + entityID + ", parent = " + newParentID + ", index = " + index );
			}
			SetTreeLocationDelegate function = new SetTreeLocationDelegate( SetTreeLocation );
			IAsyncResult retRes = function.BeginInvoke( tree, entityID, newParentID, index, timeout, ref cb, EndSetTreeLocation, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the SetTreeLocation result to the callback.
		/// </summary>
		private void EndSetTreeLocation( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndSetTreeLocation]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			SetTreeLocationDelegate function = iar.AsyncState as SetTreeLocationDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for GetEntitiesAsTree.
		/// </summary>
		private Error GetEntitiesAsTree( long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, int timeout, ref Globals.Action<Error, IEntity> cb, out IEntity entity ) {
			return GetEntitiesAsTree( id, tree, types, withSubTypes, withConf, timeout, out entity );
		}

		/// <summary>
		/// Asynchronous tree query; the built subtree comes back through EndInvoke.
		/// </summary>
		public override IAsyncResult BeginGetEntitiesAsTree( Globals.Action<Error, IEntity> cb, long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, int timeout ) {
			string method = "[" + getName() + ".BeginGetEntitiesAsTree]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", tree = " + tree );
			}
			GetEntitiesAsTreeDelegate function = new GetEntitiesAsTreeDelegate( GetEntitiesAsTree );
			IEntity entity = null;
			IAsyncResult retRes = function.BeginInvoke( id, tree, types, withSubTypes, withConf, timeout, ref cb, out entity, EndGetEntitiesAsTree, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the root node, null on failure, to the callback.
		/// </summary>
		private void EndGetEntitiesAsTree( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetEntitiesAsTree]";
			GetEntitiesAsTreeDelegate function = iar.AsyncState as GetEntitiesAsTreeDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, IEntity> cb = null;
			IEntity entity = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out entity, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, entity );
		}

		/// <summary>
		/// Wrapper for SetEntity.
		/// </summary>
		private Error SetEntity( IEntity entity, int timeout, ref Action<Error> cb ) {
			return SetEntity( entity, timeout );
		}

		/// <summary>
		/// Asynchronous form of SetEntity.
		/// </summary>
		public override IAsyncResult BeginSetEntity( Action<Error> cb, IEntity entity, int timeout ) {
			string method = "[" + getName() + ".BeginSetEntity]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			SetEntityDelegate function = new SetEntityDelegate( SetEntity );
			IAsyncResult retRes = function.BeginInvoke( entity, timeout, ref cb, EndSetEntity, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the SetEntity result to the callback.
		/// </summary>
		private void EndSetEntity( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndSetEntity]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			SetEntityDelegate function = iar.AsyncState as SetEntityDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for SetStatus.
		/// </summary>
		private Error SetStatus( long id, int status, int timeout, ref Action<Error> cb ) {
			return SetStatus( id, status, timeout );
		}

		/// <summary>
		/// Asynchronous form of SetStatus.
		/// </summary>
		public override IAsyncResult BeginSetStatus( Action<Error> cb, long id, int status, int timeout ) {
			string method = "[" + getName() + ".BeginSetStatus]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			SetStatusDelegate function = new SetStatusDelegate( SetStatus );
			IAsyncResult retRes = function.BeginInvoke( id, status, timeout, ref cb, EndSetStatus, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the SetStatus result to the callback.
		/// </summary>
		private void EndSetStatus( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndSetStatus]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			SetStatusDelegate function = iar.AsyncState as SetStatusDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for DeleteEntity.
		/// </summary>
		private Error DeleteEntity( long id, int timeout, ref Action<Error> cb ) {
			return DeleteEntity( id, timeout );
		}

		/// <summary>
		/// Asynchronous form of DeleteEntity.
		/// </summary>
		public override IAsyncResult BeginDeleteEntity( Action<Error> cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginDeleteEntity]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			DeleteEntityDelegate function = new DeleteEntityDelegate( DeleteEntity );
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, EndDeleteEntity, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the DeleteEntity result to the callback.
		/// </summary>
		private void EndDeleteEntity( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndDeleteEntity]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			DeleteEntityDelegate function = iar.AsyncState as DeleteEntityDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for GetEntityByID, which may answer from the entity cache.
		/// </summary>
		private Error GetEntityByID( long id, int timeout, ref Globals.Action<Error, IEntity> cb, out IEntity entity ) {
			return GetEntityByID( id, timeout, out entity );
		}

		/// <summary>
		/// Asynchronous form of GetEntityByID.
		/// </summary>
		public override IAsyncResult BeginGetEntityByID( Globals.Action<Error, IEntity> cb, long id, int timeout ) {
			string method = "[" + getName() + ".BeginGetEntityByID]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetEntityByIDDelegate function = new GetEntityByIDDelegate( GetEntityByID );
			IEntity entity = null;
			IAsyncResult retRes = function.BeginInvoke( id, timeout, ref cb, out entity, EndGetEntityByID, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the entity to the callback.
		/// </summary>
		private void EndGetEntityByID( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetEntityByID]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetEntityByIDDelegate function = iar.AsyncState as GetEntityByIDDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, IEntity> cb = null;
			IEntity entity = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out entity, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, entity );
		}

		/// <summary>
		/// The callback type takes a List while the out value is an IList; the two only meet inside
		/// CallDelegate.
		/// </summary>
		private Error GetEntitiesByType( EntityType type, int timeout, ref Globals.Action<Error, List<IEntity>> cb, out IList<IEntity> list ) {
			return GetEntitiesByType( type, timeout, out list );
		}

		/// <summary>
		/// Asynchronous form of GetEntitiesByType.
		/// </summary>
		public override IAsyncResult BeginGetEntitiesByType( Globals.Action<Error, List<IEntity>> cb, EntityType type, int timeout ) {
			string method = "[" + getName() + ".BeginGetEntitiesByType]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			GetEntitiesByTypeDelegate function = new GetEntitiesByTypeDelegate( GetEntitiesByType );
			IList<IEntity> list = null;
			IAsyncResult retRes = function.BeginInvoke( type, timeout, ref cb, out list, EndGetEntitiesByType, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the result and the entity list to the callback.
		/// </summary>
		private void EndGetEntitiesByType( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndGetEntitiesByType]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			GetEntitiesByTypeDelegate function = iar.AsyncState as GetEntitiesByTypeDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Globals.Action<Error, List<IEntity>> cb = null;
			IList<IEntity> list = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, out list, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result, list );
		}

		/// <summary>
		/// Wrapper for StartArchive, which only sets a local flag.
		/// </summary>
		private Error StartArchive( ref Action<Error> cb ) {
			return StartArchive();
		}

		/// <summary>
		/// Runs StartArchive on a pool thread; no server request is involved.
		/// </summary>
		public override IAsyncResult BeginStartArchive( Action<Error> cb ) {
			string method = "[" + getName() + ".BeginStartDevice]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			StartArchiveDelegate function = new StartArchiveDelegate( StartArchive );
			IAsyncResult retRes = function.BeginInvoke( ref cb, EndStartArchive, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the StartArchive result to the callback.
		/// </summary>
		private void EndStartArchive( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndStartDevice]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			StartArchiveDelegate function = iar.AsyncState as StartArchiveDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		/// <summary>
		/// Wrapper for EndArchive, which only clears the local flag.
		/// </summary>
		private Error EndArchive( ref Action<Error> cb ) {
			return EndArchive();
		}

		/// <summary>
		/// Runs EndArchive on a pool thread.
		/// </summary>
		public override IAsyncResult BeginEndArchive( Action<Error> cb ) {
			string method = "[" + getName() + ".BeginStartDevice]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			EndArchiveDelegate function = new EndArchiveDelegate( EndArchive );
			IAsyncResult retRes = function.BeginInvoke( ref cb, EndEndArchive, function );
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Returning" );
			}
			return retRes;
		}

		/// <summary>
		/// Passes the EndArchive result to the callback.
		/// </summary>
		private void EndEndArchive( IAsyncResult iar ) {
			String method = "[" + getName() + ".EndStartDevice]";
			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}

			EndArchiveDelegate function = iar.AsyncState as EndArchiveDelegate;
			if( function == null ) {
				_log.Error( method + " Could not get function delegate, returning ..." );
				return;
			}
			Action<Error> cb = null;
			Error result = Error.Unknown;
			try {
				result = function.EndInvoke( ref cb, iar );
			} catch( Exception e ) {
				_log.Error( method, e );
			}
			Globals.Utilities.CallDelegate( method, cb, result );
		}

		#region ICManager

		/// <summary>
		/// Log prefix for every method; it is built on each call, so it shows the host once a
		/// connection exists.
		/// </summary>
		protected override String getName() {
			return "EntityMgrProxy(" + HostInfo + ")";
		}

		/// <summary>
		/// Fixed entity IDs that Init2 loads into _entityCache right after the ID ranges.
		/// </summary>
		private List<Int64> _cachedEntityIDs = new List<long>( new long[] { 1051, 112, 1056, 1059, 4, 1060 } );

		/// <summary>
		/// Starts at MinValue so that the first large clock difference is logged at once; after
		/// that Ping logs one at most once an hour.
		/// </summary>
		private DateTime _lastTimeDifferenceWarning = DateTime.MinValue;

		/// <summary>
		/// Only prepares local state: locks, an empty type tree, lists and a disabled registration
		/// timer; no request is sent until Init.
		/// </summary>
		public EntityMgrProxy() {
			string method = "[" + getName() + ".ctor]";
			_state = ProxyState.Uninitialized;
			_idLock = new Object();
			_eventidLock = new Object();
			_typeTree = new GenericTree<EntityType>();
			_staticInstanceCount++;
			_reconnectCount = 0;
			_uptime = DateTime.Now;
			_newEntities = new List<IEntity>();
			_registeredServices = new List<RegisterServiceInfo>();
			_registerServiceTimer = new Timer();
			_registerServiceTimer.Elapsed += onRegisterServiceTimerCallback;
			_registerServiceTimer.Interval = REGISTER_SERVICE_INTERVALL;
			_registerServiceTimer.Enabled = false;
		}

		/// <summary>
		/// Stores info and timeout, then opens the connection without an installation ID, because
		/// that ID is only known after GetServerVersion. On success, the new queue sends through
		/// the connection's SendREQ and reports timeouts and overflows with EntP errors. On failure
		/// _queue is left as it was.
		/// </summary>
		private Error createConnection( SrpcConnectionInfo info, int timeout, int queue ) {
			Error res = Error.OK;
			_info = info;
			_timeout = timeout;
			GC.Collect();
			_srpc = SRPCLayer.GetSRPC( info, timeout, Guid.Empty, false );
			if( _srpc == null ) {
				res = new Error( ErrorCode.SRPCNotConnected );
			} else {
				// Connection failures go to onError, which starts reconnect.
				_srpc.OnError = onError;
				_queue = new Queue( queue );
				_queue.Send = _srpc.SendREQ;
				_queue.ErrorTimeout = new Error( ErrorCode.EntPTimeout );
				_queue.ErrorOverflow = new Error( ErrorCode.EntPQueueOverflow );
			}
			return res;
		}

		/// <summary>
		/// First init phase. The state becomes Disconnected before any request, because
		/// isEncryptionEnabled and GetServerVersion accept only Ready or Disconnected. Any failure
		/// puts the state back to Uninitialized.
		/// </summary>
		public override Error Init( SrpcConnectionInfo info, int timeout, int queue ) {
			string method = "[" + getName() + ".Init]";
			_log.Info( method + " Timeout = " + timeout + ", Queue = " + queue );
			if( info == null ) {
				return new Error( ErrorCode.EntPArgInvalid );
			}
			_cfgMode = false;
			_archiveMode = false;
			_state = ProxyState.Disconnected;

			Error result = Error.OK;
			result = createConnection( info, timeout, queue );

			if( result != Error.OK ) {
				_state = ProxyState.Uninitialized;
				_log.Error( method + " Error creating srpc connection" );
				return result;
			}
			// New dictionaries, so that a repeated Init starts from empty maps before Init2 fills
			// them.
			_idIsUpdating = false;
			_idToUserEntity = new Dictionary<long, IEntity>();
			_idToAdminEntity = new Dictionary<long, IEntity>();
			_idToBlob = new Dictionary<long, IImageBlob>();

			method = "[" + getName() + ".Init]";

			bool encryption = false;
			int clientPort = -1, serverPort = -1;
			// This first exchange is unencrypted; the server's answer is then written into the
			// installation settings below.
			_srpc.EncryptTraffic = false;
			if( ( result = isEncryptionEnabled( out encryption, out clientPort, out serverPort ) )
				!= Error.OK ) {
				_log.Error( method + " Error isEncryptionEnabled [ " + result + " ] " );
				_state = ProxyState.Uninitialized;
				return result;
			}
			byte[] version;
			// Besides the version, GetServerVersion sets InstallationID, which the cache, the
			// registration and the settings below depend on.
			if( ( result = GetServerVersion( out version ) ) != Error.OK ) {
				_log.Error( method + " Server Version Error [ " + result + " ]" );
				_state = ProxyState.Uninitialized;
				return result;
			}
			// Needs the InstallationID just read, so it must stay after GetServerVersion.
			_entityCache = new EntityCacheForIDs( InstallationID );
			CoreServiceHelper.RegisterEntityMgrProxy( this );
			InstallationSettings installationSettings;
			// With an empty ID, the settings are not written and the connection gets no
			// installation ID.
			if( Guid.Empty.Equals( InstallationID ) ) {
				_log.WarnFormat( "{0} Server has no valid InstallationID, this may cause problems", method );
			} else {
				installationSettings = Configuration.Conf.GetInstallationSettings( InstallationID );
				_srpc.InstallationID = InstallationID;
				installationSettings.EncryptTraffic = encryption;
				installationSettings.SSLPortForClient = clientPort;
				installationSettings.SSLPortForServer = serverPort;
				// Without encryption, the crypto method and info are cleared, so no earlier crypto
				// settings remain for this installation.
				if( !encryption ) {
					installationSettings.CryptoMethod = CryptoMethod.None;
					installationSettings.CryptoInfo = null;
				}
			}
			// Returns with the state still Disconnected; Init2 is what brings the proxy to Ready.
			return result;
		}

		/// <summary>
		/// Second part of the login after Init (and the encryption key): type tree, admin and user
		/// trees, ID and event ID ranges, entity cache, image blobs, licence, NAT mapping and the
		/// watchdog. Only then is the proxy Ready.
		/// </summary>
		public override Error Init2() {
			string method = "[" + getName() + ".Init2]";
			_log.Info( method );
			// Collects pairs of step name and milliseconds since the previous step. For example, a
			// type tree loaded at 120 ms and trees finished at 450 ms record 120 and 330.
			List<KeyValuePair<String, long>> initTimes = new List<KeyValuePair<String, long>>();
			DateTime stepStart = DateTime.Now;
			Action<String> step = ( name ) => {
				DateTime now = DateTime.Now;
				initTimes.Add( new KeyValuePair<String, long>( name, (long)( now - stepStart ).TotalMilliseconds ) );
				stepStart = now;
			};
			Error result;
			if( ( result = getTypeTree() ) != Error.OK ) {
				_log.Error( method + " Type tree [ " + result + " ]" );
				_state = ProxyState.Uninitialized;
				return result;
			}
			step( "getTypeTree" );
			// The admin tree loads first; because of ||, the user tree is not requested when the
			// admin tree fails.
			if( ( result = getTree( TreeType.Admin ) ) != Error.OK
				|| ( result = getTree( TreeType.User ) ) != Error.OK ) {
				_log.Error( method + " Entity trees [ " + result + " ]" );
				_state = ProxyState.Uninitialized;
				return result;
			}
			step( "getTree" );
			if( ( result = GetNewIDRange() ) != Error.OK
				|| ( result = GetNewEventIDRange() ) != Error.OK ) {
				_log.Error( method + " Ticket ranges [ " + result + " ]" );
				_state = ProxyState.Uninitialized;
				return result;
			}
			step( "getTickets" );
			// A cache preload failure is only a warning; the proxy still becomes Ready.
			Error cacheResult = _entityCache.AddEntityIDs( _cachedEntityIDs.ToArray() );
			if( cacheResult != Error.OK ) {
				_log.Warn( method + " Entity cache [ " + cacheResult + " ]" );
			}
			step( "entityCache" );
			if( ( result = getBlobs() ) != Error.OK ) {
				_log.Error( method + " Image blobs [ " + result + " ]" );
				_state = ProxyState.Uninitialized;
				return result;
			}
			step( "getBlobs" );
			License license;
			// The license is deserialized with NextID, so the ID range fetched above must already
			// be in place.
			if( ( result = getLicense( out license ) ) != Error.OK ) {
				_log.Error( method + " License [ " + result + " ]" );
				_state = ProxyState.Uninitialized;
				return result;
			}
			_licMgr = new LicenseManager( license );
			step( "getLicense" );
			// Needs the entity cache filled above, because it reads the NAT list from it; failure
			// is only a warning.
			Error natResult = getNatMapping();
			if( natResult != Error.OK ) {
				_log.Warn( method + " NAT mapping [ " + natResult + " ]" );
			}
			_lastSRPCTimerTick = DateTime.Now;
			// Removing first keeps a repeated Init2 from subscribing twice to the static watchdog
			// event.
			SrpcConnection.OnWatchdogTick -= onSRPCTimerElapsed;
			SrpcConnection.OnWatchdogTick += onSRPCTimerElapsed;
			// Like a reconnected connection, every frame read or sent now re-arms the watchdog.
			_srpc.UseWatchdog = true;
			SrpcConnection.StartWatchdog( InstallationID );
			// Ready is set only after every step; the methods that require Ready refused requests
			// until this point.
			_state = ProxyState.Ready;
			printInitTimes( _log.Info, initTimes );
			return Error.OK;
		}

		/// <summary>
		/// Logs the total of all steps and then each step in order; with an empty list only the
		/// total of 0 ms is logged.
		/// </summary>
		private void printInitTimes( Action<Object> logger, List<KeyValuePair<String, long>> initTimes ) {
			string method = "[" + getName() + ".printInitTimes]";
			long total = 0;
			initTimes.ForEach( kvp => total += kvp.Value );
			logger( String.Format( "{0} Total init time: {1}ms", method, total ) );
			if( initTimes.Count > 0 ) {
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.AppendFormat( "{0}: {1}ms", initTimes[ 0 ].Key, initTimes[ 0 ].Value );
				for( int i = 1; i < initTimes.Count; i++ ) {
					sb.AppendFormat( ", {0}: {1}ms", initTimes[ i ].Key, initTimes[ i ].Value );
				}
				logger( String.Format( "{0} method time: {1}", method, sb.ToString() ) );
			}
		}

		/// <summary>
		/// Shuts down in order. Config mode is left and the services are deregistered while the
		/// connection still works. Then the proxy is marked Disposed and the watchdog, queue and
		/// connection stop. Last, the caches are cleared and the installation is removed from NAT
		/// mapping and from CoreServiceHelper.
		/// </summary>
		public override void Dispose() {
			string method = "[" + getName() + ".Dispose]";
			if(_log.IsInfoEnabled) {
				_log.Info( method );
			}
			if( _cfgMode ) {
				_log.Warn( method + " Dispoing, but in Config Mode. Try to end config." );
				// EndConfiguration needs the Ready state, so it has to run before the state
				// changes below.
				Error err = EndConfiguration();
				if( err != Error.OK ) {
					_log.Error( method + " Error unsetting Config Mode : " + err );
				}
				_cfgMode = false;
			}
			if( _registeredServices != null ) {
				if( _registerServiceTimer != null ) {
					_registerServiceTimer.Dispose();
					_registerServiceTimer = null;
				}
				lock( _registeredServices ) {
					// Iterates a snapshot, because Deregister removes entries from this list under
					// the same lock; Monitor locks are re-entrant, so the nested lock does not
					// block.
					foreach( RegisterServiceInfo regInfo in _registeredServices.ToArray() ) {
						Deregister( regInfo.ID );
					}
				}
				_registeredServices.Clear();
			}
			// The state is set once the server-side cleanup above is done, so that a running
			// reconnect loop sees Disposed and stops retrying.
			_state = ProxyState.Disposed;
			SrpcConnection.OnWatchdogTick -= onSRPCTimerElapsed;
			SrpcConnection.StopWatchdog( InstallationID );
			if( _queue != null ) {
				if( _log.IsInfoEnabled ) {
					_log.Info( method + " Disposing Queue" );
				}
				_queue.Stopped = true;
				_queue.Dispose();
				_queue = null;
			}
			if( _srpc != null ) {
				if( _log.IsInfoEnabled ) {
					_log.Info( method + " Disposing SRPC" );
				}
				try {
					_srpc.Dispose();
				} catch( Exception e ) {
					_log.Warn( method, e );
				}
				_srpc = null;
				if( _log.IsInfoEnabled ) {
					_log.Info( method + " Disposed SRPC" );
				}
			}
			if( _idToBlob != null ) {
				_idToBlob.Clear();
				_idToBlob = null;
			}
			if( _entityCache != null ) {
				_entityCache.Dispose();
			}
			_typeTree = null;
			NatMapping.Remove( InstallationID );
			CoreServiceHelper.DeregisterEntityMgrProxy( InstallationID );
			if(_log.IsInfoEnabled) {
				_log.Info( method + " end of method" );
			}
		}

		/// <summary>
		/// The watchdog event is static and fires for every installation, so ticks for other IDs
		/// are ignored. The watchdog is stopped first. It is restarted here only when the tick came
		/// too early. When the state is not Ready it stays stopped.
		/// </summary>
		protected void onSRPCTimerElapsed( Guid installationID ) {
			if( !InstallationID.Equals( installationID ) ) {
				return;
			}
			string method = "[" + getName() + ".onSRPCTimerElapsed]";
			_log.Debug( method );
			SrpcConnection.StopWatchdog( InstallationID );
			if( _state != ProxyState.Ready ) {
				_log.Info( method + " State is " + _state + ", returning" );
				return;
			}
			TimeSpan timeSinceLastTick = DateTime.Now - _lastSRPCTimerTick;
			// The threshold is the interval minus half of it in whole seconds. For a 60 s interval
			// that is 60 − 30 = 30 s, and for 45 s it is 45 − 22 = 23 s; a tick 20 s after the
			// last ping only re-arms the watchdog.
			if( timeSinceLastTick <
				( SrpcConnection.WatchdogInterval - new TimeSpan( 0, 0, 0, (int)SrpcConnection.WatchdogInterval.TotalSeconds / 2, 0 ) ) ) {
				SrpcConnection.StartWatchdog( InstallationID );
				return;
			}
			_lastSRPCTimerTick = DateTime.Now;
			// Pings only when nothing is queued; otherwise it just logs the queue fill, as count
			// over capacity.
			if( _queue != null && _queue.Empty ) {
				// Cycles through 0 to 5 on each ping.
				_srpcTimerElapsedCounter = ( _srpcTimerElapsedCounter + 1 ) % 6;
				Error err = Ping();
				if( err == Error.OK ) {
					_log.Debug( method + " Ping : OK" );
				} else {
					_log.Warn( method + " Ping : " + err );
				}
			} else if( _queue == null ) {
				_log.Info( method + " queue null" );
			} else {
				_log.Info( method + " queue not empty [ " + _queue.Count + " / " + _queue.Capacity + " ]" );
			}
		}

		/// <summary>
		/// Set as the connection's OnError. It logs the error, pings the event manager proxy of the
		/// same installation and starts reconnect. The thread is a foreground thread, so a running
		/// reconnect keeps the process alive.
		/// </summary>
		protected virtual void onError( Error err ) {
			String method = "[" + getName() + ".Action<Error>]";
			_log.Error( method + " " + err );
			CoreServiceHelper.GetIEventMgrProxy( InstallationID ).Ping();
			new Thread( reconnect ) { IsBackground = false }.Start();
		}

		/// <summary>
		/// Replaces a failed connection. First it waits 2 s. Then it makes up to four attempts,
		/// each followed by a 30 s pause unless it succeeds, and it stops early once Dispose sets
		/// Disposed. If every attempt fails, it takes about 2 + 4 × 30 = 122 s plus the connect
		/// times before fireDisconnected is called.
		/// </summary>
		protected void reconnect() {
			String method = "[" + getName() + ".reconnect]";

			if( _log.IsDebugEnabled ) {
				_log.Debug( method );
			}
			try {
				if( _state == ProxyState.Disposed ) {
					_log.Info( method + " Already disposed" );
				} else {
					// Reconnecting blocks every request method that checks for Ready or
					// Disconnected until a new connection is in place.
					_state = ProxyState.Reconnecting;
					SrpcConnection.StopWatchdog( InstallationID );
					// The timer is stopped under the registration lock, so it does not stop in the
					// middle of a registration check.
					lock( _registeredServices ) {
						if( _registerServiceTimer != null ) {
							_registerServiceTimer.Stop();
						}
					}
					_staticReconnectCount++;
					_reconnectCount++;
					if( _log.IsInfoEnabled ) {
						TimeSpan sInfo = DateTime.Now - _staticUptime;
						TimeSpan iInfo = DateTime.Now - _uptime;
						_log.Info( method + String.Format( " Static  : Uptime={0}:{1}, Reconnects={2}, Instances={3}", sInfo.TotalHours, sInfo.Minutes,
							_staticReconnectCount, _staticInstanceCount ) );
						_log.Info( method + String.Format( " Instance: Uptime={0}:{1}, Reconnects={2}", iInfo.TotalHours, iInfo.Minutes,
							_reconnectCount ) );
					}
					// The new queue keeps the capacity of the old one, and 30 is used only when no
					// queue existed.
					int capacity = 30;
					if( _queue != null ) {
						_log.Warn( method + " Disposing Queue" );
						try {
							capacity = _queue.Capacity;
							_queue.Stopped = true;
							_queue.Dispose();
							_queue = null;
						} catch( Exception e ) {
							_log.Warn( method + " Cannot dispose Queue : " + e.Message );
						}
					}
					try {
						_log.Warn( method + " Disposing SRPC" );
						_srpc.Dispose();
						_srpc = null;
					} catch( Exception e ) {
						_log.Warn( method + " Cannot dispose SRPC : " + e.Message );
					}
					SrpcConnectionInfo info = null;
					int count;

					_log.Debug( method + " Sleeping for " + ( 2 * 1000 ) + " ms" );
					Thread.Sleep( 2 * 1000 );
					if( _log.IsDebugEnabled ) {
						_log.Debug( method + " Start Retry, max = " + 4 + ", sleep = " + 30000 );
					}
					for( count = 0; count < 4 && _state != ProxyState.Disposed; count++ ) {
						_log.Info( method + " Reconnect No " + count );
						try {
							// Looks up fresh connection info with a fifth of the configured
							// timeout; for example, 10000 ms gives 2000 ms.
							info = SrpcConnectionInfo.GetConnectionInfo( _info.ServiceID, _info.Host, _info.Port, Configuration.Conf.Timeout / 5 );
						} catch( Exception e ) {
							_log.Warn( method + " this exception should be caught elsewhere!", e );
						}
						if( info != null ) {
							GC.Collect();
							// Unlike createConnection, the installation ID is known here and is
							// passed in with true.
							_srpc = SRPCLayer.GetSRPC( info, _timeout, InstallationID, true );
							if( _srpc.Connected ) {
								// The new queue is not yet wired to the connection; its Send and
								// Stopped are set below, after the loop.
								_queue = new Queue( capacity );
								_state = ProxyState.Ready;
								break;
							} else {
								try {
									_log.Warn( method + " Disposing SRPC" );
									_srpc.Dispose();
									_srpc = null;
								} catch( Exception e ) {
									_log.Warn( method + " Cannot dispose SRPC : " + e.Message );
								}
							}
						}
						if( _log.IsDebugEnabled ) {
							_log.Debug( method + " Sleep for " + 30000 + " ms" );
						}
						Thread.Sleep( 30000 );
					}
					// Sorts the outcome. Disposed means Dispose ran meanwhile. Still Reconnecting
					// means every attempt failed. Ready with a missing field is reported as a
					// discrepancy, and only the last branch continues with the new connection.
					if( _state == ProxyState.Disposed ) {
						_log.Info( method + " Disposed, some other service also lost connection" );
					} else if( _state == ProxyState.Reconnecting ) {
						_log.Warn( method + " Could not reconnect" );
						fireDisconnected();
					} else if( _info == null || _srpc == null || _queue == null ) {
						_log.Warn( method + " state discrepancy [ " + _state + " ] [ " + _srpc + " ] [ " + _queue + " ]" );
						fireDisconnected();
					} else {
						_log.Info( method + " Reconnection successful" );
						// Wires the new connection the same way as createConnection does and
						// re-arms the watchdog.
						_info = info;
						_srpc.OnError = onError;
						_queue.Send = _srpc.SendREQ;
						_queue.Stopped = false;
						SrpcConnection.StartWatchdog( InstallationID );
						Error res = Ping();
						// When the first ping fails with the SSL init error code, it waits 30 s
						// and pings once more before deciding.
						if( (int)res.Code == (int)RPC_HeaderErrors.SSL_INIT_FAILED ) {
							Thread.Sleep( 30000 );
							res = Ping();
						}
						if( res != Error.OK ) {
							_log.Warn( method + " Cannot re-subscribe to EntityMgr : " + res );
							fireDisconnected();
						} else {
							// checkStatus reports status changes missed while disconnected.
							// Calling the timer handler directly re-checks all registrations
							// without waiting five minutes.
							checkStatus();
							onRegisterServiceTimerCallback( this, null );
						}
					}
				}
			} catch( Exception e ) {
				// Any exception during reconnect ends in fireDisconnected, whatever state was
				// reached.
				_log.Error( method + " Exception while trying to reconnect", e );
				fireDisconnected();
			}
		}

		#endregion

		#region ICEntityManager

		/// <summary>
		/// Public entry to checkStatus.
		/// </summary>
		public override Error CheckCameraStati() {
			return checkStatus();
		}

		/// <summary>
		/// Fetches the admin subtree below Devices without configuration data and builds a detached
		/// tree from it. Because the cache argument is null, the local dictionaries stay untouched.
		/// It then compares each node's status against the local copy.
		/// </summary>
		private Error checkStatus() {
			String method = "[" + getName() + ".checkStatus]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
			timer.Start();

			IEntity entity = null;
			SrpcResult result = new SrpcResult();
			GObject req = new GObject( GObject.TYPE.LIST, "GetEntitiesAsTree", false );
			req.AddChild( new GObject( (Int64)EntityID.Devices ) );
			req.AddChild( new GObject( GObject.TYPE.LIST, "types", true ) );
			// The argument order is the one the server expects for GetEntitiesAsTree: root ID, a
			// null type list meaning all types, withConf false, and the tree type.
			req.AddChild( new GObject( false ) );
			req.AddChild( new GObject( (Int32)TreeType.Admin ) );
			result = send( req, _timeout );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject gObj = result.gObj;
			Error err = buildTypeRec( null, gObj, false, null, ref entity );
			if( err != Error.OK ) {
				_log.Error( method + " " + result.err );
				return err;
			}
			timer.Stop();

			_log.Info( method + " Time for GetEntitiesAsTree: " + timer.ElapsedMilliseconds );
			checkStatusRec( entity );
			return Error.OK;
		}

		/// <summary>
		/// For each fetched node known in the admin map with a different status, it sends an
		/// EntityStatusChangedArgs through notify, which updates the local node, and to the event
		/// manager proxy. Unknown nodes are skipped but their children are still visited.
		/// </summary>
		private void checkStatusRec( IEntity entity ) {
			if( _idToAdminEntity.ContainsKey( entity.ID ) ) {
				IEntity oldEntity = _idToAdminEntity[ entity.ID ];
				if( entity.Status != oldEntity.Status ) {
					EntityStatusChangedArgs ev = new EntityStatusChangedArgs( NextEventID, entity.ID, -1, DateTime.Now, entity.Status );
					ev.InstallationID = InstallationID;
					notify( ev );
					CoreServiceHelper.GetIEventMgrProxy( InstallationID ).fireIVSEvent( ev );
				}
			}
			foreach( IEntity child in entity.Children ) {
				checkStatusRec( child );
			}
		}

		/// <summary>
		/// Reply layout: [0] enabled flag and [1] client SSL port, with an optional [2] server SSL
		/// port; a two-item reply leaves serverPort at -1.
		/// </summary>
		private Error isEncryptionEnabled( out bool enabled, out int clientPort, out int serverPort ) {
			enabled = false;
			clientPort = -1;
			serverPort = -1;
			String method = "[" + getName() + ".isEncryptionEnabled]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}

			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "IsSSLEnabled", Timeout, true );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			enabled = ret.GetChildAt( 0 ).AsBoolean;
			clientPort = ret.GetChildAt( 1 ).AsInt4;
			if( ret.ChildCount > 2 ) {
				serverPort = ret.GetChildAt( 2 ).AsInt4;
			}
			return Error.OK;
		}

		/// <summary>
		/// Turns a request name and plain arguments into a GObject through Object2GObject and sends
		/// it through the queue.
		/// </summary>
		private SrpcResult send( String name, int timeout, params Object[] param ) {
			GObject req = SrpcConnection.Object2GObject( name, param );
			return send( req, timeout );
		}

		/// <summary>
		/// Refuses at once when the queue is full. Otherwise the request goes to Put as a
		/// QueueEntry that expects an answer. Callers read result.err and gObj right after this
		/// returns, so they rely on Put having filled entry.Result.
		/// </summary>
		protected virtual SrpcResult send( GObject req, int timeout ) {
			String method = "[" + getName() + ".send]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " " + req.Name );
			}
			if( _queue.Count == _queue.Capacity ) {
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " Queue overflow [ " + req.Name + " ]" );
				}
				return new SrpcResult() { err = new Error( ErrorCode.EntPQueueOverflow ) };
			} else {
				QueueEntry entry = new QueueEntry();
				entry.Timeout = timeout;
				entry.Request = req;
				entry.FireAndForget = false;
				_queue.Put( entry );
				return entry.Result;
			}
		}

		/// <summary>
		/// Same as send but marks the entry FireAndForget.
		/// </summary>
		private SrpcResult sendFnF( String name, int timeout, params Object[] param ) {
			GObject req = SrpcConnection.Object2GObject( name, param );
			return sendFnF( req, timeout );
		}

		/// <summary>
		/// Unlike send, there is no full-queue check here; the entry goes straight to Put.
		/// </summary>
		protected virtual SrpcResult sendFnF( GObject req, int timeout ) {
			String method = "[" + getName() + ".send]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " " + req.Name );
			}
			QueueEntry entry = new QueueEntry();
			entry.Timeout = timeout;
			entry.Request = req;
			entry.FireAndForget = true;
			_queue.Put( entry );
			return entry.Result;
		}

		protected override int getTimeout() {
			return _timeout;
		}

		protected override bool isConfigMode() {
			return _cfgMode;
		}

		protected override bool isArchiveMode() {
			return _archiveMode;
		}

		protected override long getServerTimeDelta() {
			return _serverTimeDelta;
		}

		protected override String hostInfo() {
			if( _info == null ) {
				return "not connected";
			}
			return _info.Host + ":" + _info.Port;
		}

		protected override bool isLocal() {
			String method = "[" + getName() + ".isLocal]";
			IPEndPoint localIp = (IPEndPoint)_info.Socket.LocalEndPoint;
			IPEndPoint remoteIp = (IPEndPoint)_info.Socket.RemoteEndPoint;
			return localIp.Address.Equals( remoteIp.Address );
		}

		/// <summary>
		/// Reports 0 while no queue exists, for example after Dispose or during reconnect.
		/// </summary>
		protected override int queueSize() {
			if( _queue != null ) {
				return _queue.Capacity;
			}
			return 0;
		}

		protected override int queueFill() {
			if( _queue != null ) {
				return _queue.Count;
			}
			return 0;
		}

		/// <summary>
		/// Reply layout: [0] server ID, [1] info string, [2] server type, and an optional [3]
		/// server time as a TimeUtils long. delta is -1 unless the time is present. The reply is
		/// accepted only with type 201 and server ID 2; any other pair gives EntPArgInvalid.
		/// </summary>
		public override Error Ping( int timeout, out long delta ) {
			String method = "[" + getName() + ".Ping]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			delta = -1;

			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			SrpcResult result = send( "Ping", timeout, null );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ( ret.ChildCount < 3 ) ) {
				_log.Error( method + " Invalid GObject : " + ret + " / " + ret.ChildCount );
				_log.Info( method + " " + ret.ToStringExtended() );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			String info = ret.GetChildAt( 1 ).AsString;
			Int64 type = ret.GetChildAt( 2 ).AsInt8;
			Int64 serverId = ret.GetChildAt( 0 ).AsInt8;
			_log.Debug( method + " Server Info : " + info + ", type = " + type + ", id = " + serverId );

			Int64 sTime = -1;
			if( ret.ChildCount > 3 ) {
				sTime = ret.GetChildAt( 3 ).AsInt8;
				_serverTimeDelta = Math.Abs( TimeUtils.DateTimeToLong( DateTime.Now ) - sTime );
				delta = _serverTimeDelta;
				// For example, a client at 12:00:07.000 and a server at 12:00:00.500 give 6500 ms,
				// which is over 5000 and is logged if the last warning is more than an hour old.
				if( delta > 5000 ) {
					if( DateTime.Now - _lastTimeDifferenceWarning > new TimeSpan( 1, 0, 0 ) ) {
						_lastTimeDifferenceWarning = DateTime.Now;
						_log.Info( method + " Server and client unsynchronized by " + delta + "ms, server time: " + TimeUtils.LongToDateTime( sTime ) );
					}
				} else if( _log.IsDebugEnabled ) {
					_log.Debug( method + " Server time : " + TimeUtils.LongToDateTime( sTime ) );
				}
			}
			if( type != 201 || serverId != 2 ) {
				_log.Error( method + " Connected to wrong server" );
				return new Error( ErrorCode.EntPArgInvalid );
			}
			return Error.OK;
		}

		/// <summary>
		/// Fires an action on the service that owns it. The action must be in the admin map and its
		/// parent is taken as the service. The entity manager locates that service, and the request
		/// goes over a direct client connection to it, not through _queue. The connection is
		/// disposed afterwards.
		/// </summary>
		public override Error TriggerAction( long actionID, long alarmScriptID, long alarmID, long duration, byte[] genericData ) {
			String method = "[" + getName() + ".TriggerAction]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " " + actionID );
			}
			// Negative IDs are refused before any lookup.
			if( actionID < 0 ) {
				_log.Error( method + " actionID < 0 : " + actionID );
				return new Error( ErrorCode.EntPArgInvalid );
			}
			IEntity action;
			if( _idToAdminEntity.ContainsKey( actionID ) ) {
				action = _idToAdminEntity[ actionID ];
			} else {
				_log.Error( method + " Unknown action : " + actionID );
				return new Error( ErrorCode.EntPUnknown );
			}
			IEntity service = action.Parent;
			if( service == null ) {
				_log.Error( method + " Unknown parent of entity : " + service );
				return new Error( ErrorCode.EntPUnknown );
			}
			long serviceID = service.ID;
			String host;
			int port;
			Error err = LocateService( serviceID, out host, out port );
			if(err != Error.OK) {
				return err;
			}
			_log.InfoFormat( "{0} Action [{1}/{2}] on service {3} @ {4}:{5}", method, action.ID, action.Name, service.Name, host, port );
			SrpcConnection srpc = SrpcConnection.GetClientSrpcConnection( InstallationID, serviceID, host, port );
			if( srpc == null ) {
				_log.Error( method + " Could not get SRPC" );
				return new Error( ErrorCode.EntPUnknown );
			}
			Profile profile = CoreServiceHelper.GetProfile( InstallationID );
			GObject req = new GObject( GObject.TYPE.LIST, "TriggerAction", false );
			req.AddChild( new GObject( "clientID", Configuration.Conf.GetClientID( InstallationID ) ) );
			// lockTimeout is -1 when no profile exists for the installation.
			req.AddChild( new GObject( "lockTimeout", profile == null ? -1 : profile.PTZLockTimeout ) );
			req.AddChild( new GObject( "action", actionID ) );
			req.AddChild( new GObject( "alarmszenario", alarmScriptID ) );
			req.AddChild( new GObject( "alarm", alarmID ) );
			req.AddChild( new GObject( "duration", duration ) );
			// The data field is always sent as a null STRING.
			req.AddChild( new GObject( GObject.TYPE.STRING, "data", true ) );
			SrpcResult sres = srpc.SendREQ( req, true );
			err = sres.err;
			if( err != Error.OK ) {
				_log.WarnFormat( "{0} TriggerAction on {1} ({2}:{3}) returned {4}", method, service.Name, host, port, err );
			}
			try {
				srpc.Dispose();
			} catch( Exception e ) {
				_log.Warn( method, e );
			}
			return err;
		}

		/// <summary>
		/// Needs Ready. The reply must be a single INT4, which becomes the returned Error.
		/// </summary>
		public override Error StartBackup( String path, String name, bool zip, int timeout ) {
			String method = "[" + getName() + ".StartBackup]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " " + path + " " + name + " " + zip );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			SrpcResult result = send( "StartBackup", timeout, path, name, zip );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ( ret.ChildCount != 1 ) ||
				ret.GetChildAt( 0 ).Type != GObject.TYPE.INT4 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		#region Event Stuff

		protected override long getNextEventID() {
			String method = "[" + getName() + ".getNextEventID]";
			// With the range used up, this blocks and polls every 25 ms until a background fetch
			// resets the range. Without a fetch in flight it starts one.
			if( _nextEventID == _maxEventID ) {
				_log.Info( method + " No more EventIDs, wait synchron for new ones" );
				while( _nextEventID == _maxEventID ) {
					if( !_eventidIsUpdating ) {
						BeginGetNewEventIDRange();
					}
					Thread.Sleep( 25 );
				}
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " End Waiting" );
				}
			}
			// Only the increment is locked; the checks before and after read the fields without
			// the lock.
			long curEventID;
			lock( _eventidLock ) {
				curEventID = _nextEventID++;
			}
			if( _eventidIsUpdating && _log.IsDebugEnabled ) {
				_log.Debug( method + " We are already fetching new EventIDs" );
			}
			// Starts a refill once 80% of the range is used. For example, with start 1000 and max
			// 1100, handing out 1081 (> 1080) starts a background fetch.
			if( curEventID > ( _startEventID + 0.8 * ( _maxEventID - _startEventID ) )
				&& !_eventidIsUpdating ) {
				BeginGetNewEventIDRange();
			}
			return curEventID;
		}

		/// <summary>
		/// Same scheme as getNextEventID for entity IDs. For example, with start 5000 and count
		/// 200, max is 5200: a refill starts after 5160, and at 5200 the caller blocks, polling
		/// every 25 ms.
		/// </summary>
		protected override long getNextID() {
			String method = "[" + getName() + ".getNextID]";
			if( _nextID == _maxID ) {
				_log.Info( method + " No more IDs, wait synchron for new ones" );
				while( _nextID == _maxID ) {
					if( !_idIsUpdating ) {
						BeginGetNewIDRange();
					}
					Thread.Sleep( 25 );
				}
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " End Waiting" );
				}
			}
			long curID;
			lock( _idLock ) {
				curID = _nextID++;
			}
			if( _idIsUpdating && _log.IsDebugEnabled ) {
				_log.Debug( method + " We are already fetching new IDs" );
			}
			if( curID > ( _startID + 0.8 * ( _maxID - _startID ) )
				&& !_idIsUpdating ) {
				BeginGetNewIDRange();
			}
			return curID;
		}

		/// <summary>
		/// Sets the flag before the fetch starts, so concurrent callers see it at once, and runs
		/// GetNewEventIDRange on a pool thread.
		/// </summary>
		private IAsyncResult BeginGetNewEventIDRange() {
			_eventidIsUpdating = true;
			IntDelegate function = new IntDelegate( GetNewEventIDRange );
			return function.BeginInvoke( new AsyncCallback( EndGetNewEventIDRange ), null );
		}

		/// <summary>
		/// Empty completion callback; the fetch result shows only in the fields and the log.
		/// </summary>
		private void EndGetNewEventIDRange( IAsyncResult iar ) {
		}

		/// <summary>
		/// Asks for a block of event IDs. The reply must be [start, count], and the range becomes
		/// [start, start + count). For example, 7000 and 500 give next 7000 and max 7500. The flag
		/// is cleared on every exit after the request.
		/// </summary>
		private Error GetNewEventIDRange() {
			String method = "[" + getName() + ".GetNewEventIDRange]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			_eventidIsUpdating = true;
			SrpcResult result = send( "GetEventTicket", _timeout, null );
			if( result.err.Code != ErrorCode.OK ) {
				_eventidIsUpdating = false;
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 2 ) {
				_eventidIsUpdating = false;
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			GObject start = ret.GetChildAt( 0 );
			GObject count = ret.GetChildAt( 1 );
			// All three fields change under the lock, so getNextEventID never sees a half-set
			// range.
			lock( _eventidLock ) {
				_startEventID = start.AsInt8;
				_maxEventID = _startEventID + count.AsInt8;
				_nextEventID = _startEventID;
			}
			_log.Info( method + " " + _startEventID + " : " + _maxEventID );
			_eventidIsUpdating = false;
			return Error.OK;
		}

		/// <summary>
		/// Entity ID version of BeginGetNewEventIDRange.
		/// </summary>
		private IAsyncResult BeginGetNewIDRange() {
			_idIsUpdating = true;
			IntDelegate function = new IntDelegate( GetNewIDRange );
			return function.BeginInvoke( new AsyncCallback( EndGetNewIDRange ), null );
		}

		/// <summary>
		/// Empty completion callback, as for event IDs.
		/// </summary>
		private void EndGetNewIDRange( IAsyncResult iar ) {
		}

		/// <summary>
		/// Same as GetNewEventIDRange, with the GetTicket request and the entity ID fields.
		/// </summary>
		private Error GetNewIDRange() {
			String method = "[" + getName() + ".GetNewIDRange]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			_idIsUpdating = true;
			SrpcResult result = send( "GetTicket", _timeout, null );
			if( result.err.Code != ErrorCode.OK ) {
				_idIsUpdating = false;
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 2 ) {
				_idIsUpdating = false;
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			GObject start = ret.GetChildAt( 0 );
			GObject count = ret.GetChildAt( 1 );
			lock( _idLock ) {
				_startID = start.AsInt8;
				_maxID = _startID + count.AsInt8;
				_nextID = _startID;
			}
			_log.Info( method + " " + _startID + " : " + _maxID );
			_idIsUpdating = false;
			return Error.OK;
		}

		#endregion

		#region Type and Tree

		/// <summary>
		/// A deleted entity is already gone from the maps, so its type is taken from the event
		/// itself.
		/// </summary>
		public override EntityType GetTypeOfEventSource( IVSEventArgs args ) {
			if( args.Type == EventType.EntityDeleted ) {
				return ( (EntityDeletedArgs)args ).EntityType;
			}
			return GetType( args.SourceID );
		}

		/// <summary>
		/// Looks in the admin map first, then the user map; IDs in neither give EntityType.Unknown.
		/// </summary>
		public override EntityType GetType( long entityID ) {
			if( _idToAdminEntity.ContainsKey( entityID ) ) {
				return _idToAdminEntity[ entityID ].Type;
			} else if( _idToUserEntity.ContainsKey( entityID ) ) {
				return _idToUserEntity[ entityID ].Type;
			}
			return EntityType.Unknown;
		}

		/// <summary>
		/// Loads the type hierarchy. Each node is a 3- or 4-item list with the type ID at [0] and
		/// the child list last. It is walked depth first with an explicit stack, and the server's
		/// root is attached under Unknown. The finished tree is also handed to Entity.
		/// </summary>
		private Error getTypeTree() {
			String method = "[" + getName() + ".getTypeTree]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			GObject req = new GObject( GObject.TYPE.LIST, "GetTypeTree", false );
			req.AddChild( new GObject( GObject.TYPE.INT4, "id", true ) );
			SrpcResult result = send( req, _timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			_typeTree.SetRoot( EntityType.Unknown );
			List<Int64> invalidSubtypeIDs = new List<Int64>();
			List<KeyValuePair<EntityType, GObject>> stack = new List<KeyValuePair<EntityType, GObject>>();
			stack.Add( new KeyValuePair<EntityType, GObject>( EntityType.Unknown, result.gObj ) );
			while( stack.Count > 0 ) {
				KeyValuePair<EntityType, GObject> kvp = stack[ stack.Count - 1 ];
				stack.RemoveAt( stack.Count - 1 );
				EntityType parentType = kvp.Key;
				GObject go = kvp.Value;
				if( ( go.Type != GObject.TYPE.LIST ) || ( ( go.ChildCount != 4 ) && ( go.ChildCount != 3 ) ) ) {
					_log.Error( method + " Invalid GObject : " + go );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
				Int64 id = go.GetChildAt( 0 ).AsInt8;
				// Type IDs missing from the EntityType enum are skipped with their whole subtree,
				// because continue comes before their children are pushed.
				if( !Enum.IsDefined( typeof( EntityType ), id ) ) {
					invalidSubtypeIDs.Add( id );
					continue;
				}
				EntityType type = (EntityType)id;
				_typeTree.AddValue( type, parentType );
				foreach( GObject child in go.GetChildAt( go.ChildCount - 1 ).GetChildren() ) {
					stack.Add( new KeyValuePair<EntityType, GObject>( type, child ) );
				}
			}
			Entity.SetTypeHierarchy( _typeTree );

			return Error.OK;
		}

		/// <summary>
		/// Reflexive: a type counts as its own subtype. Otherwise the type tree decides, with the
		/// super type as first argument.
		/// </summary>
		public override Boolean IsSubType( EntityType super, EntityType sub ) {
			if( super == sub ) {
				return true;
			} else {
				return _typeTree.IsSubValue( super, sub );
			}
		}

		/// <summary>
		/// null when no type is given or the tree is gone after Dispose.
		/// </summary>
		public override EntityType? GetSuperType( EntityType? type ) {
			if( _typeTree == null || !type.HasValue ) {
				return null;
			} else {
				return _typeTree.GetParent( (EntityType)type );
			}
		}

		/// <summary>
		/// Returns an empty list after Dispose has cleared the type tree.
		/// </summary>
		public override ICollection<EntityType> GetSubTypes( EntityType id ) {
			if( _typeTree == null ) {
				return new List<EntityType>();
			} else {
				return _typeTree.GetSubTree( id );
			}
		}

		#region Blob

		/// <summary>
		/// Two passes over the blob cache: one counts the user-generated image blobs to size the
		/// array, one fills it in enumeration order.
		/// </summary>
		public override Int64[] GetUserGeneratedUIBlobIDs() {
			int count = 0;
			foreach( IBlob blob in _idToBlob.Values ) {
				if( blob.Type == (long)BlobTypes.BLOB_TYPE_IMG_USER_GENERATED ) {
					count++;
				}
			}
			Int64[] res = new Int64[ count ];
			count = 0;
			foreach( IBlob blob in _idToBlob.Values ) {
				if( blob.Type == (long)BlobTypes.BLOB_TYPE_IMG_USER_GENERATED ) {
					res[ count ] = blob.ID;
					count++;
				}
			}
			return res;
		}

		/// <summary>
		/// Builds the image blob cache in four layers. First come the server's cached and
		/// user-generated image blobs, then images embedded as resources, then the OEM background
		/// image under two fixed IDs. Last, copies of fixed source blobs are added under extra
		/// media IDs. Later layers replace earlier ones with the same ID.
		/// </summary>
		private Error getBlobs() {
			String method = "[" + getName() + ".getBlobs]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			Error err;

			ArrayList list = null;
			err = GetImageBlobsByType( (long)BlobTypes.BLOB_TYPE_IMG_CACHED, out list );
			if( err.Code != ErrorCode.OK ) {
				_log.Warn( method + " GetImageBlobsByType( BLOB_TYPE_IMG_CACHED ) returned " + err );
				return err;
			}
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Got " + list.Count + " solnedor images for caching" );
			}
			// Dictionary.Add throws on an ID already present, so the two server lists must not
			// share IDs.
			foreach( IImageBlob blob in list ) {
				_idToBlob.Add( blob.ID, blob );
			}
			err = GetImageBlobsByType( (long)BlobTypes.BLOB_TYPE_IMG_USER_GENERATED, out list );
			if( err.Code != ErrorCode.OK ) {
				_log.Warn( method + " GetImageBlobsByType( BLOB_TYPE_IMG_USER_GENERATED ) returned " + err );
				return err;
			}
			foreach( IImageBlob blob in list ) {
				_idToBlob.Add( blob.ID, blob );
			}
			// GetType() without arguments is object.GetType, not the entity type lookup above; the
			// prefix is this class's namespace followed by "images.".
			string namespaceRoot = String.Format( "{0}.{1}.", GetType().Namespace, "images" );
			foreach( String resource in GetType().Assembly.GetManifestResourceNames() ) {
				if(_log.IsDebugEnabled) {
					_log.DebugFormat( "{0} {1}", method, resource );
				}
				if( resource.StartsWith( namespaceRoot ) ) {
					// A resource named <prefix>11500.png becomes "11500.png", then "11500", then
					// ID 11500. Names with no dot after the first character, or with a non-numeric
					// part before it, are skipped.
					String blobId = resource.Remove( 0, namespaceRoot.Length );
					if( blobId.IndexOf( "." ) > 0 ) {
						blobId = blobId.Substring( 0, blobId.IndexOf( "." ) );
						int id;
						if( int.TryParse( blobId, out id ) ) {
							byte[] data = null;
							try {
								Stream stream = GetType().Assembly.GetManifestResourceStream( resource );
								int read = 0;
								data = new byte[ stream.Length ];
								// Read may return fewer bytes than asked, so it loops until the
								// whole resource is in the buffer.
								while( read < data.Length ) {
									read += stream.Read( data, read, data.Length - read );
								}
								stream.Close();
							} catch( Exception e ) {
								_log.Warn( method + " Cannot read data from resource " + resource, e );
							}
							if( data != null && data.Length > 0 ) {
								IImageBlob imageBlob;
								// An existing blob is reused and its data replaced; it is stored
								// only if SetImageData accepts the bytes.
								if( _idToBlob.ContainsKey( id ) ) {
									imageBlob = _idToBlob[ id ];
								} else {
									imageBlob = new ImageBlob( InstallationID );
								}
								imageBlob.ID = id;
								if( !imageBlob.SetImageData( data ) ) {
									_log.WarnFormat( "{0} Could not set imageblob with id {1}, {2} bytes", method, id, data.Length );
								} else {
									_idToBlob[ id ] = imageBlob;
								}
							}
						}
					}
				}
			}
			// When an OEM background exists, it is encoded as JPEG under two fixed IDs, replacing
			// any blob already there.
			System.Drawing.Image backgroundImage = OEMMangerFactory.GetInstance().BackgroundImage;

			if( backgroundImage != null ) {
				long imageID = 11001;
				IImageBlob blobToBe = new ImageBlob( InstallationID );

				blobToBe.ID = imageID;
				blobToBe.SetImage( backgroundImage, System.Drawing.Imaging.ImageFormat.Jpeg );
				if( _idToBlob.ContainsKey( imageID ) ) {
					_idToBlob.Remove( imageID );
				}
				_idToBlob.Add( imageID, blobToBe );
				
				imageID = 11004;
				blobToBe = new ImageBlob( InstallationID );

				blobToBe.ID = imageID;
				blobToBe.SetImage( backgroundImage, System.Drawing.Imaging.ImageFormat.Jpeg );
				if( _idToBlob.ContainsKey( imageID ) ) {
					_idToBlob.Remove( imageID );
				}
				_idToBlob.Add( imageID, blobToBe );
			}
			// Maps an extra media ID to the blob ID whose image it reuses.
			IDictionary<long, long> mediaIDToBlobID = new Dictionary<long, long>();

			mediaIDToBlobID.Add( 12190, 11999 );
			mediaIDToBlobID.Add( 12170, 11999 );
			mediaIDToBlobID.Add( 12150, 11999 );
			mediaIDToBlobID.Add( 12130, 11999 );
			mediaIDToBlobID.Add( 12110, 11999 );
			mediaIDToBlobID.Add( 12090, 11998 );
			mediaIDToBlobID.Add( 12070, 11998 );
			mediaIDToBlobID.Add( 12050, 11998 );
			mediaIDToBlobID.Add( 12030, 11997 );
			mediaIDToBlobID.Add( 12010, 11997 );

			foreach( long imageMediaID in mediaIDToBlobID.Keys ) {
				long imageBlobID = mediaIDToBlobID[ imageMediaID ];
				// Media IDs whose source blob the server did not deliver are skipped; the media ID
				// must not be in the map yet, or this throws.
				if( !_idToBlob.ContainsKey( imageBlobID ) ) {
					continue;
				}
				IImageBlob origional = _idToBlob[ imageBlobID ];
				IImageBlob cycle = new ImageBlob( origional );
				cycle.ID = imageMediaID;
				_idToBlob.Add( imageMediaID, cycle );
			}
			return Error.OK;
		}

		/// <summary>
		/// The payload is a list with one entry per data array, and null entries are sent as null
		/// STRING GObjects. On server code 0 for the two image types, the local cache gets a new
		/// ImageBlob built from data. data needs at least blob.DataLength entries for that copy.
		/// </summary>
		public override Error SetBlob( long id, long type, byte[][] data, int timeout ) {
			String method = "[" + getName() + ".SetBlob]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", type = " + type );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			GObject req = new GObject( GObject.TYPE.LIST, "SetBlob", false );
			req.AddChild( new GObject( id ) );
			req.AddChild( new GObject( type ) );
			GObject dataG = new GObject( GObject.TYPE.LIST, "data", false );
			for( int i = 0; i < data.Length; i++ ) {
				if( data[ i ] != null ) {
					dataG.AddChild( new GObject( data[ i ] ) );
				} else {
					dataG.AddChild( new GObject( GObject.TYPE.STRING, "null", true ) );
				}
			}
			req.AddChild( dataG );
			SrpcResult result = send( req, timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if( ret.GetChildAt( 0 ).AsInt4 == 0 ) {
				if( type == (long)BlobTypes.BLOB_TYPE_IMG_USER_GENERATED
					|| type == (long)BlobTypes.BLOB_TYPE_IMG_CACHED ) {
					if(_log.IsDebugEnabled) {
						_log.Debug( method + " Updating internal structure" );
					}
					IImageBlob blob = new ImageBlob( InstallationID );
					blob.ID = id;
					blob.Type = type;
					for( int i = 0; i < blob.DataLength; i++ ) {
						blob.SetData( i, data[ i ] );
					}
					_idToBlob[ id ] = blob;
				}
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Copies the cached blob whose key is the BLOB_TYPE_TIMECODE_TEMPLATE_BMP value and gives
		/// the copy the requested ID. The dictionary indexer throws if that key is missing.
		/// </summary>
		private IBlob createDefaultImageBlob( long id ) {
			IBlob source = _idToBlob[ (long)BlobTypes.BLOB_TYPE_TIMECODE_TEMPLATE_BMP ];
			IBlob result = new ImageBlob( source );
			result.ID = id;
			return result;
		}

		/// <summary>
		/// Answers from the blob cache first, even when the proxy is not Ready. On a request error,
		/// it returns a default image blob with OK instead of the error. Reply layout: [id, type,
		/// data list]. The first data entry must not be null, and later nulls are left unset.
		/// </summary>
		public override Error GetBlobByID( long id, int timeout, out IBlob blob ) {
			String method = "[" + getName() + ".GetBlobByID]";
			blob = null;
			if( _idToBlob != null && _idToBlob.ContainsKey( id ) ) {
				blob = _idToBlob[ id ];
				return Error.OK;
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Not in cache : " + id );
			}

			SrpcResult result = send( "GetBlobByID", timeout, id );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Warn( method + " [ id = " + id + " ] " + result.err );
				blob = createDefaultImageBlob( id );
			} else {
				GObject ret = result.gObj;
				if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 3 ) {
					_log.Error( method + " Invalid GObject : " + ret );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
				GObject blobData = ret.GetChildAt( 2 );
				int dataLength = blobData.ChildCount;
				// The blob is sized by the child count before the list type of blobData is
				// checked.
				blob = new DefaultBlob( InstallationID, dataLength );
				blob.ID = ret.GetChildAt( 0 ).AsInt8;
				blob.Type = ret.GetChildAt( 1 ).AsInt8;
				if( blobData.Type != GObject.TYPE.LIST ) {
					_log.Error( method + " Invalid GObject : " + blobData );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
				for( int i = 0; i < dataLength; i++ ) {
					if( !blobData.GetChildAt( i ).Status[ GObject.STATUS.NULL ] ) {
						blob.SetData( i, blobData.GetChildAt( i ).AsByteArray );
					} else if( i == 0 ) {
						_log.Error( method + " first blob Data field must not be null : " + blobData.GetChildAt( i ) );
						return new Error( ErrorCode.EntPAnswerInvalid );
					}
				}
				// Image blobs fetched this way enter the cache; an ID already cached is not
				// replaced.
				if( blob.Type == (long)BlobTypes.BLOB_TYPE_IMG_USER_GENERATED
					|| blob.Type == (long)BlobTypes.BLOB_TYPE_IMG_CACHED ) {
					if( !_idToBlob.ContainsKey( blob.ID ) ) {
						_idToBlob.Add( blob.ID, new ImageBlob( blob ) );
					}
				}
			}
			return Error.OK;
		}

		/// <summary>
		/// A bad state throws an exception here instead of returning EntPBadState. For the cached
		/// image type while Ready, it answers from the local cache with every cached blob, whatever
		/// its type. In the Disconnected state and for other types it asks the server.
		/// </summary>
		public override Error GetBlobsByType( long type, int timeout, out ArrayList list ) {
			String method = "[" + getName() + ".GetBlobsByType]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " type = " + type );
			}
			list = null;
			if( _state != ProxyState.Ready && _state != ProxyState.Disconnected ) {
				throw new Exception( "GetBlobsByType : Bad State Exception [ " + _state + " ]" );
			}
			if( type == (long)BlobTypes.BLOB_TYPE_IMG_CACHED && _state != ProxyState.Disconnected ) {
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " Using local cache for type [ " + type + " ]" );
				}
				list = new ArrayList( _idToBlob.Count );
				foreach( IBlob value in _idToBlob.Values ) {
					list.Add( value );
				}
				return Error.OK;
			}

			SrpcResult result = send( "GetBlobsByType", timeout, type );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			list = new ArrayList( ret.ChildCount );
			for( int i = 0; i < ret.ChildCount; i++ ) {
				GObject blob = ret.GetChildAt( i );
				if( blob.Type != GObject.TYPE.LIST || blob.ChildCount != 3 ) {
					_log.Error( method + " Invalid GObject : " + blob );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
				GObject blobData = blob.GetChildAt( 2 );
				int dataLength = blobData.ChildCount;
				IBlob blobTmp = new DefaultBlob( InstallationID, dataLength );
				blobTmp.ID = blob.GetChildAt( 0 ).AsInt8;
				blobTmp.Type = blob.GetChildAt( 1 ).AsInt8;
				if( blobData.Type != GObject.TYPE.LIST ) {
					_log.Error( method + " Invalid GObject : " + blobData );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
				Boolean hasValidData = false;
				// Null data entries become empty arrays; a blob with no non-null entry is logged
				// and left out of the list.
				for( int j = 0; j < dataLength; j++ ) {
					if( !blobData.GetChildAt( j ).Status[ GObject.STATUS.NULL ] ) {
						hasValidData = true;
						blobTmp.SetData( j, blobData.GetChildAt( j ).AsByteArray );
					} else {
						_log.Warn( method + " Data child " + j + " is null" );
						blobTmp.SetData( j, new Byte[0] );
					}
				}
				if( hasValidData ) {
					list.Add( blobTmp );
				} else {
					_log.Warn( method + " No Valid Data for " + blobTmp.ID + " / " + blobTmp.Type );
				}
			}
			return Error.OK;
		}

		/// <summary>
		/// The cache entry is removed only when the server returns 0.
		/// </summary>
		public override Error DeleteBlob( long id, int timeout ) {
			String method = "[" + getName() + ".DeleteBlob]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "DeleteBlob", timeout, id );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if( ret.GetChildAt( 0 ).AsInt4 == 0 && _idToBlob.ContainsKey( id ) ) {
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " Updating internal structure" );
				}
				_idToBlob.Remove( id );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		#endregion

		/// <summary>
		/// Runs every five minutes and directly after a reconnect, with null event args. Under the
		/// registration lock it stops the timer and locates each registered service. Any service
		/// whose lookup fails or whose host or port differ is registered again with the stored
		/// values. The timer restarts at the end, so the next check counts from here.
		/// </summary>
		private void onRegisterServiceTimerCallback( Object sender, ElapsedEventArgs args ) {
			String method = "[" + getName() + ".Register]";
			_log.InfoFormat( "{0} Checking {1} service registrations", method, _registeredServices == null ? -1 : _registeredServices.Count );
			if( _registeredServices == null ) {
				return;
			}
			if( _registerServiceTimer == null ) {
				return;
			}
			lock( _registeredServices ) {
				_registerServiceTimer.Stop();
				foreach( RegisterServiceInfo info in _registeredServices ) {
					String host;
					int port;
					Error err = LocateService( info.ID, out host, out port );
					// The host is compared ignoring case, the port exactly. For example, stored
					// HostA:8000 and located hosta:8000 match, while located port 8001 triggers
					// re-registration.
					if( err != Error.OK || String.Compare( host, info.Host, StringComparison.CurrentCultureIgnoreCase ) != 0 || port != info.Port ) {
						_log.WarnFormat( "{0} Service {1} [{2} / {3}:{4}] is not properly registered, try to reregister", method, info.ID, err.Code,
							host, port );
						err = registerService( info.ID, info.Type, info.Host, info.Port, Timeout );
						if( err == Error.OK ) {
							_log.InfoFormat( "{0} Reregistred service {1} at [{2}:{3}]", method, info.ID, info.Host, info.Port );
						} else {
							_log.WarnFormat( "{0} Could not reregistred service {1} at [{2}:{3}]: {4}", method, info.ID, info.Host, info.Port, err.Code );

						}
					}
				}
				if( _registerServiceTimer != null ) {
					_registerServiceTimer.Start();
				}
			}
		}

		/// <summary>
		/// Registers on the server and, on success, remembers the entry for the periodic check. The
		/// first entry starts the timer. An entry with the same ID is replaced, through the ID-only
		/// Equals.
		/// </summary>
		public override Error RegisterService( long id, EntityType type, String host, int port, int timeout ) {
			String method = "[" + getName() + ".RegisterService]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", host = " + host + ", port = " + port );
			}
			Error err = registerService( id, type, host, port, timeout );
			if( err == Error.OK ) {
				RegisterServiceInfo regInfo = new RegisterServiceInfo();
				regInfo.ID = id;
				regInfo.Type = type;
				regInfo.Host = host;
				regInfo.Port = port;
				lock( _registeredServices ) {
					if( _registeredServices.Count == 0 ) {
						_registerServiceTimer.Interval = REGISTER_SERVICE_INTERVALL;
						_registerServiceTimer.Start();

					}
					if( _registeredServices.Contains( regInfo ) ) {
						_registeredServices.Remove( regInfo );
					}
					_registeredServices.Add( regInfo );
				}
			}
			return err;
		}

		/// <summary>
		/// Needs Ready. It sends the ID, the type as long, host, port and a trailing -1L, and the
		/// single INT4 reply becomes the Error.
		/// </summary>
		private Error registerService( long id, EntityType type, String host, int port, int timeout ) {
			String method = "[" + getName() + ".registerService]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", host = " + host + ", port = " + port );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "Register", timeout, id, (long)type, host, port, -1L );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// The local entry is removed whatever the server answered; the timer stops once no entries
		/// are left.
		/// </summary>
		public override Error Deregister( long id, int timeout ) {
			String method = "[" + getName() + ".Deregister]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id );
			}
			Error err = deregisterService( id, timeout );
			lock( _registeredServices ) {
				_registeredServices.RemoveAll( rsi => rsi.ID == id );
				if( _registeredServices.Count == 0 && _registerServiceTimer != null ) {
					_registerServiceTimer.Stop();
				}
			}
			return err;
		}

		/// <summary>
		/// Needs Ready; the single INT4 reply becomes the Error.
		/// </summary>
		private Error deregisterService( long id, int timeout ) {
			String method = "[" + getName() + ".deregisterService]";
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "Deregister", timeout, id );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Negative IDs get EntPUnknown without a request. An EntPUnknown reply is logged at Info
		/// level, other errors at Warn, with the EntityID name when the ID is a known one. A good
		/// reply has four items, with the host at [2] and the port at [3].
		/// </summary>
		public override Error LocateService( long serviceID, out String serviceHost, out int servicePort, int timeout ) {
			String method = "[" + getName() + ".LocateService]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Requested id = " + serviceID );
			}
			serviceHost = String.Empty;
			servicePort = -1;
			if( !checkState( ProxyState.Ready, method ) ) {
				_log.Warn( method + " Bad State : " + _state );
				return new Error( ErrorCode.EntPBadState );
			}
			if( serviceID < 0 ) {
				_log.WarnFormat( "{0} Invalid serviceID [{1}]",method,serviceID );
				return new Error( ErrorCode.EntPUnknown );
			}
			SrpcResult result = send( "LocateEntityByID", timeout, serviceID );

			if( result.err == null ) {
				_log.Warn( method + " Nullpointer in result.err" );
				return new Error( ErrorCode.EntPInternal );
			}
			else if( result.err.Code != ErrorCode.OK ) {
				if( result.err.Code == ErrorCode.EntPUnknown ) {
					if( Enum.IsDefined( typeof( EntityID ), serviceID ) ) {
						_log.InfoFormat( "{0} [{1}/{2}]: {3}", method, serviceID, (EntityID)serviceID, result.err );
					} else {
						_log.InfoFormat( "{0} [{1}]: {2}", method, serviceID, result.err );
					}
				} else {
					if( Enum.IsDefined( typeof( EntityID ), serviceID ) ) {
						_log.WarnFormat( "{0} [{1}/{2}]: {3}", method, serviceID, (EntityID)serviceID, result.err );
					} else {
						_log.WarnFormat( "{0} [{1}]: {2}", method, serviceID, result.err );

					}
				}
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 4 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			serviceHost = ret.GetChildAt( 2 ).AsString;
			servicePort = ret.GetChildAt( 3 ).AsInt4;
			if(_log.IsDebugEnabled) {
				_log.DebugFormat( "{0} Service is listening at {1}:{2}", method, serviceHost, servicePort );
			}
			return Error.OK;
		}

		/// <summary>
		/// Clears the local flag before the request and checks neither state nor the current mode;
		/// only the request error is returned.
		/// </summary>
		public override Error ForceResetConfigMode( int timeout ) {
			String method = "[" + getName() + ".ForceResetConfigMode]";
			_log.Warn( method + " We don't perform any checks, just reset flag on server" );
			_log.Warn( method + " I hope you know what you are doing ..." );
			_cfgMode = false;
			SrpcResult result = send( "SetAdminMode", timeout, false );

			return result.err;
		}

		/// <summary>
		/// Needs Ready and refuses a second start; the flag is set only after the server accepted.
		/// </summary>
		public override Error StartConfiguration( int timeout ) {
			String method = "[" + getName() + ".StartConfiguration]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			if( _cfgMode ) {
				_log.Warn( method + " already in Config Mode" );
				return new Error( ErrorCode.EntPArgInvalid );
			}
			SrpcResult result = send( "SetAdminMode", timeout, true );
			if( result.err != Error.OK ) {
				_log.Warn( method + " " + result.err );
				return result.err;
			}
			_cfgMode = true;
			return Error.OK;
		}

		/// <summary>
		/// Only a bad state returns an error. Otherwise the new-entity list and the flag are
		/// cleared and OK is returned, even when not in config mode or when the server request
		/// failed.
		/// </summary>
		public override Error EndConfiguration( int timeout ) {
			String method = "[" + getName() + ".EndConfiguration]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			if( !_cfgMode ) {
				_log.Error( method + " Not in Config Mode" );
			}
			_newEntities.Clear();
			SrpcResult result = send( "SetAdminMode", timeout, false );
			if( result.err != Error.OK ) {
				_log.Error( method + " Error calling REQ_SETCONFIGMODE: " + result.err );
			}
			_cfgMode = false;
			return Error.OK;
		}

		/// <summary>
		/// Needs Ready and config mode; the first child of the reply becomes the Error without any
		/// shape check.
		/// </summary>
		public override Error StartDevice( long id, int timeout ) {
			String method = "[" + getName() + ".StartDevice]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			if( !_cfgMode ) {
				_log.Error( method + " Not in Config Mode" );
				return new Error( ErrorCode.EntPNotInConfigMode );
			}
			SrpcResult result = send( "StartDevice", timeout, id );
			if( result.err != Error.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			return new Error( result.gObj.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Mirror of StartDevice with the StopDevice request.
		/// </summary>
		public override Error StopDevice( long id, int timeout ) {
			String method = "[" + getName() + ".StopDevice]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			if( !_cfgMode ) {
				_log.Error( method + " Not in Config Mode" );
				return new Error( ErrorCode.EntPNotInConfigMode );
			}
			SrpcResult result = send( "StopDevice", timeout, id );
			if( result.err != Error.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			return new Error( result.gObj.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// While no license is loaded, each read returns a new DisallowAllLicenseManager.
		/// </summary>
		public override ILicenseManager LicenseManager {
			get {
				String method = "[" + getName() + ".LicenseManager.Get]";
				if( _licMgr == null ) {
					_log.Info( method + " No valid LicenseManager (perhaps disconnected?), returning dummy that disallows everything" );
					return new DisallowAllLicenseManager();
				} else {
					return _licMgr;
				}
			}
		}

		/// <summary>
		/// Sends without a state check; the first reply child must be a non-null string.
		/// </summary>
		public override Error GetMachineID( int timeout, out String machineID ) {
			String method = "[" + getName() + ".GetMachineID]";
			machineID = String.Empty;
			Error res = Error.OK;
			SrpcResult result = send( "GetMachineID", timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			_log.Debug( ret.ToStringExtended() );
			GObject id = ret.GetChildAt( 0 );
			if( id.IsNull || !id.IsString ) {
				return new Error( ErrorCode.EntPAnswerInvalid );
			} else {
				machineID = id.AsString;
			}
			return res;
		}

		/// <summary>
		/// Sends the raw license bytes; the reply must be a single INT4, which becomes the Error.
		/// </summary>
		public override Error SetLicense( int timeout, byte[] license ) {
			String method = "[" + getName() + ".SetLicense]";
			SrpcResult result = send( "SetLicense", timeout, license );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 || ret.GetChildAt( 0 ).Type != GObject.TYPE.INT4 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Uses the proxy's Timeout; Init2 and notify call this form.
		/// </summary>
		protected Error getLicense( out License license ) {
			return getLicense( Timeout, out license );
		}

		/// <summary>
		/// Reply layout: [0] license bytes or null, optional [1] trial period and optional [2]
		/// flag. A null [0] gives a null license. Otherwise the bytes are deserialized, which takes
		/// one ID through NextID. The installation ID, trial end and emergency mode are then set on
		/// the license.
		/// </summary>
		protected Error getLicense( int timeout, out License license ) {
			String method = "[" + getName() + ".GetLicense]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			license = null;
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "GetLicense", timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			_log.Debug( ret.ToStringExtended() );
			GObject data = ret.GetChildAt( 0 );
			if( data.IsNull ) {
				_log.WarnFormat( "{0} NullLicense from server", method );
				license = License.CreateNullLicense();
			} else {
				if( _log.IsDebugEnabled ) {
					_log.Debug( method + " " + new System.Text.UTF8Encoding().GetString( ret.GetChildAt( 0 ).AsByteArray ) );
				}
				license = Entity.Deserialize( NextID, "License", EntityType.License, -1, true, Error.OK.Number, ret.GetChildAt( 0 ).AsByteArray, true ) as License;

				if( license == null ) {
					_log.Error( method + " Could not deserialize license" );
					_log.Warn( method + " " + new System.Text.UTF8Encoding().GetString( ret.GetChildAt( 0 ).AsByteArray ) );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
			}
			license.InstallationID = InstallationID;
			// A positive trial period sets the end to now plus the period, in TimeUtils.NowAsLong
			// units. A period of 0 or less leaves the end as it is. With no [1] the end is set to
			// -1.
			if( ret.ChildCount > 1 ) {
				long trialPeriod = ret.GetChildAt( 1 ).AsInt8;
				if( trialPeriod > 0 ) {
					license.TrialPeriodEndAsLong = TimeUtils.NowAsLong + trialPeriod;
					_log.WarnFormat( "{0} TrialPeriod = {1}, TrialPeriodEnd = {2}", method, trialPeriod, license.TrialPeriodEnd );
				} else {
					_log.InfoFormat( "{0} Negative TrialPeriod", method );
				}
			} else {
				license.TrialPeriodEndAsLong = -1;
			}
			if( ret.ChildCount > 2 ) {
				// EmergencyMode is the inverse of reply item [2]; without that item it is false.
				license.EmergencyMode = !ret.GetChildAt( 2 ).AsBoolean;
			} else {
				license.EmergencyMode = false;
			}
			if( license.EmergencyMode ) {
				_log.WarnFormat( "{0} EmergencyMode, Server not rebootable", method );
			}

			return Error.OK;
		}

		/// <summary>
		/// Empty user and password become null. Without a user, both are sent as null STRINGs, so
		/// the field order stays the same. Only the transport error is returned.
		/// </summary>
		public override Error SendTestMail( String server, int port, int encryption, String user, String pass, String sender, int timeout ) {
			String method = "[" + getName() + ".SendTestMail]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " " + server + " " + user + " " + sender );
			}
			user = user == "" ? null : user;
			pass = pass == "" ? null : pass;

			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			GObject req = new GObject( GObject.TYPE.LIST, "SendTestMail", false );
			req.AddChild( new GObject( server ) );
			req.AddChild( new GObject( port ) );
			req.AddChild( new GObject( encryption ) );
			if( user != null ) {
				req.AddChild( new GObject( user ) );
				req.AddChild( new GObject( pass ) );
			} else {
				req.AddChild( new GObject( GObject.TYPE.STRING, "user", true ) );
				req.AddChild( new GObject( GObject.TYPE.STRING, "pass", true ) );
			}
			req.AddChild( new GObject( sender ) );

			SrpcResult result = send( req, timeout );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
			}
			return result.err;
		}

		/// <summary>
		/// Sends both management host and port pairs, the send port and the community string as
		/// plain arguments; only the transport error is returned.
		/// </summary>
		public override Error SendTestSNMP( String managementHost, int listenPort, String managementHost2, int listenPort2, int sendPort, String communityString, int timeout ) {
			String method = "[" + getName() + ".SendTestSNMP]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " " + managementHost + " " + listenPort + " " + sendPort + " " + communityString );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			SrpcResult result = send( "SendTestTrap", timeout, managementHost, listenPort, managementHost2, listenPort2, sendPort, communityString );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
			}
			return result.err;
		}

		/// <summary>
		/// Needs Ready. It tells the server whether the current auth proxy is an admin; the first
		/// reply child is returned as the info string.
		/// </summary>
		public override Error GetInstallationInfo( int timeout, out String info ) {
			String method = "[" + getName() + ".GetInstallationInfo]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			info = null;
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "GetInstallationInfo", timeout, CoreServiceHelper.GetIAuthMgrProxy( InstallationID ).IsAdmin );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			info = ret.GetChildAt( 0 ).AsString;
			return Error.OK;
		}

		/// <summary>
		/// The first three reply items are cast to byte, so 300 becomes 44; items 1, 2 and 3 give
		/// "1.2.3". An optional fourth item sets InstallationID, and without it the ID becomes
		/// Guid.Empty.
		/// </summary>
		public override Error GetServerVersion( int timeout, out byte[] version ) {
			String method = "[" + getName() + ".GetVersionInfo]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			version = new byte[0];
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "GetVersion", timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			version = new byte[3];
			version[ 0 ] = (byte)ret.GetChildAt( 0 ).AsInt4;
			version[ 1 ] = (byte)ret.GetChildAt( 1 ).AsInt4;
			version[ 2 ] = (byte)ret.GetChildAt( 2 ).AsInt4;
			this.VersionAsBytes = new byte[] { version[ 0 ], version[ 1 ], version[ 2 ] };
			this.VersionAsString = String.Format( "{0}.{1}.{2}", version[ 0 ], version[ 1 ], version[ 2 ] );
			if( ret.ChildCount > 3 ) {
				String id = ret.GetChildAt( 3 ).AsString;
				InstallationID = new Guid( id );
			} else {
				_log.Warn( method + " Old server without installationID" );
				InstallationID = Guid.Empty;
			}

			return Error.OK;
		}

		/// <summary>
		/// With NAT mapping enabled in the settings, the NATList entity must already be in the
		/// entity cache, otherwise Unknown is returned. With it disabled, any mapping for the
		/// installation is removed.
		/// </summary>
		private Error getNatMapping() {
			String method = "[" + getName() + ".getNatMapping]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			Error res;
			if( Configuration.Conf.GetInstallationSettings( InstallationID ).UseNatMapping ) {
				NatList natList;
				if( _entityCache.TryGet( (Int64)EntityID.NATList, out natList ) ) {
					NatMapping.Add( natList );
					_log.InfoFormat( "{0} NatMapping enabled in configuration, having {1} entries in list", method, natList.Entries.Count );
					res = Error.OK;
				} else {
					_log.WarnFormat( "{0} NatMapping enabled, but entity not in local cache", method );
					res = Error.Unknown;
				}
			} else {
				NatMapping.Remove( InstallationID );
				res = Error.OK;
			}
			return res;
		}

		/// <summary>
		/// The field gets the new empty map before the request is sent. If the request or the tree
		/// building fails, the field keeps an empty or partly filled map. Children are requested
		/// with a null type list and without configuration data.
		/// </summary>
		private Error getTree( TreeType tree ) {
			String method = "[" + getName() + ".getTree]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + ", tree = " + tree );
			}
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = new SrpcResult();
			IDictionary<long, IEntity> map = new Dictionary<long, IEntity>();

			GObject req = new GObject( GObject.TYPE.LIST, "GetEntitiesAsTree", false );
			switch( tree ) {
				case TreeType.User:
					req.AddChild( new GObject( (Int64)EntityID.RootUser ) );
					req.AddChild( new GObject( GObject.TYPE.LIST, "types", true ) );
					req.AddChild( new GObject( false ) );
					req.AddChild( new GObject( (Int32)TreeType.User ) );
					result = send( req, _timeout );
					_idToUserEntity = map;
					break;
				case TreeType.Admin:
					req.AddChild( new GObject( (Int64)EntityID.RootAdmin ) );
					req.AddChild( new GObject( GObject.TYPE.LIST, "types", true ) );
					req.AddChild( new GObject( false ) );
					req.AddChild( new GObject( (Int32)TreeType.Admin ) );
					result = send( req, _timeout );
					_idToAdminEntity = map;
					break;
			}
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject gObj = result.gObj;
			IEntity root = null;
			Error err = buildTypeRec( null, gObj, false, map, ref root );
			if( err != Error.OK ) {
				_log.Error( method + " " + result.err );
				return err;
			}
			switch( tree ) {
				case TreeType.User:
					_userTreeRoot = root;
					break;
				case TreeType.Admin:
					_adminTreeRoot = root;
					break;
			}
			return Error.OK;
		}

		/// <summary>
		/// Builds one node from an 8-item list and recurses into its children at [7], so the depth
		/// of the recursion equals the depth of the tree. With a cache, each node goes into it by
		/// ID, and a duplicate ID overwrites the earlier node. A failing child clears the whole
		/// cache.
		/// </summary>
		private Error buildTypeRec( IEntity parent, GObject gObj, bool createSubclass, IDictionary<long, IEntity> cache, ref IEntity root ) {
			String method = "[" + getName() + ".buildTreeTypeRec]";
			if( ( gObj.Type != GObject.TYPE.LIST ) || gObj.ChildCount != 8 ) {
				_log.Error( method + " Invalid GObject : " + gObj );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			IEntity entity = null;
			try {
				entity = Entity.FromGObject( gObj, createSubclass );
				entity.InstallationID = InstallationID;
			} catch( Exception e ) {
				_log.Error( method + " " + gObj, e );
				return Error.Unknown;
			}
			if( entity == null ) {
				_log.Error( method + " Cannot deserialize entity from GObject " + gObj );
				return Error.Unknown;
			}

			if( cache != null ) {
				if( cache.ContainsKey( entity.ID ) ) {
					_log.Warn( method + " Entity ID [ " + entity.ID + " ] is not unique. We will go on, but strange things may happen." );
					_log.Info( method + " Entity in Cache : " + cache[ entity.ID ] );
					_log.Info( method + " New Cache : " + entity );
				}
				cache[ entity.ID ] = entity;
			}
			// Only the top call has no parent, so root ends up as the first node built.
			if( parent == null ) {
				root = entity;
			} else {
				entity.Parent = parent;
			}

			foreach( GObject child in gObj.GetChildAt( 7 ).GetChildren() ) {
				Error err = buildTypeRec( entity, child, createSubclass, cache, ref root );
				if( err.Code != ErrorCode.OK ) {
					if( cache != null ) {
						cache.Clear();
					}
					return err;
				}
			}
			return Error.OK;
		}

		/// <summary>
		/// Logs a warning and returns null when the requested tree was never loaded.
		/// </summary>
		protected override IEntity getTreeRoot( TreeType tree ) {
			String method = "[" + getName() + ".getTreeRoot]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + ", tree = " + tree );
			}
			IEntity node = null;
			switch( tree ) {
				case TreeType.User:
					node = _userTreeRoot;
					break;
				case TreeType.Admin:
					node = _adminTreeRoot;
					break;
			}
			if( node == null ) {
				_log.Warn( method + " Unknown Tree Root in tree [ " + tree + " ]" );
			}
			return node;
		}

		/// <summary>
		/// Iterates a snapshot of the admin map and returns each match's Copy, including subtypes
		/// of the given type.
		/// </summary>
		public override IList<IEntity> GetLocalEntityCopiesByType( EntityType type ) {
			List<IEntity> result = new List<IEntity>();

			foreach( IEntity ent in new List<IEntity>( _idToAdminEntity.Values ) ) {
				if( IsSubType( type, ent.Type ) ) {
					result.Add( ent.Copy );
				}
			}
			return result;
		}

		/// <summary>
		/// Any tree value other than User reads the admin map; the result is null when the map does
		/// not exist yet.
		/// </summary>
		public override IEntity GetLocalEntity( TreeType tree, long id ) {
			String method = "[" + getName() + ".GetLocalEntity]";
			IEntity entity = null;
			IDictionary<long, IEntity> cache;
			if( tree == TreeType.User ) {
				cache = _idToUserEntity;
			} else {
				cache = _idToAdminEntity;
			}
			if( cache != null ) {
				cache.TryGetValue( id, out entity );
			}
			return entity;
		}

		/// <summary>
		/// The new parent must be in the local tree. An entity missing from the local tree means a
		/// new entity is being placed, while a known one means a move. On server code 0, a move
		/// goes through notify as EntityMovedArgs, and a placement goes through
		/// notifySetTreeLocation as EntityAddedArgs.
		/// </summary>
		public override Error SetTreeLocation( TreeType tree, long entityID, long newParentID, int index, int timeout ) {
			String method = "[" + getName() + ".SetTreeLocation]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " tree = " + tree + ", entity = " + entityID + ", parent = " + newParentID );
			}
			Boolean isMove = true;

			IDictionary<long, IEntity> cache;
			if( tree == TreeType.User ) {
				cache = _idToUserEntity;
			} else {
				cache = _idToAdminEntity;
			}

			if( cache.ContainsKey( newParentID ) ) {
				IEntity parent = cache[ newParentID ];
			} else {
				_log.ErrorFormat( "{0} Could not find id {1} in local tree {2}",method,newParentID,tree );
				return new Error( ErrorCode.EntPArgInvalid );
			}
			if( cache.ContainsKey( entityID ) ) {
				IEntity ent = cache[ entityID ];
			} else {
				isMove = false;
			}

			GObject req = new GObject( GObject.TYPE.LIST, "SetTreeLocation", false );
			req.AddChild( new GObject( entityID ) );
			req.AddChild( new GObject( newParentID ) );
			req.AddChild( new GObject( (Int32)tree ) );
			req.AddChild( new GObject( index ) );
			SrpcResult result = send( req, timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Warn( method + " Error [ " + result.err + " ]" );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if( ret.GetChildAt( 0 ).AsInt4 == 0 ) {
				if( isMove ) {
					EntityMovedArgs ev = new EntityMovedArgs( NextEventID, entityID, -1, DateTime.Now, tree, newParentID, index );
					ev.InstallationID = InstallationID;
					if(_log.IsDebugEnabled) {
						_log.Debug( method + " " + new System.Text.UTF8Encoding().GetString( ev.Cnf ) );
					}
					notify( ev );
				} else {
					_log.Debug( method + " Before notifySetTreeLocation" );
					try {
						EntityAddedArgs ev = new EntityAddedArgs( NextEventID, entityID, -1, DateTime.Now, tree, newParentID, index );
						ev.InstallationID = InstallationID;
						notifySetTreeLocation( ev );
					} catch( Exception ex ) {
						_log.Warn( method, ex );
					}
					_log.Debug( method + " After notifySetTreeLocation" );
				}
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Needs Ready. The given types are expanded to their subtrees when withSubTypes is set,
		/// and a null type array is sent as a null list. The result is built with subclasses and is
		/// not stored locally.
		/// </summary>
		public override Error GetEntitiesAsTree( long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, int timeout, out IEntity node ) {
			String method = "[" + getName() + ".GetEntitiesAsTree]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", tree = " + tree );
			}
			node = null;
			if( _log.IsDebugEnabled ) {
				String log = method + " [ ";
				if( types != null ) {
					for( int i = 0; i < types.Length; i++ ) {
						log += types[ i ] + " ";
					}
				} else {
					log += "alltypes";
				}
				log += "] " + ( withSubTypes ? "with" : "without" ) + " Subtypes";
				if(_log.IsDebugEnabled) {
					_log.Debug( log );
				}
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			List<EntityType> typesTemp = null;
			if( types != null ) {
				typesTemp = new List<EntityType>();
				for( int i = 0; i < types.Length; i++ ) {
					if( withSubTypes ) {
						typesTemp.AddRange( _typeTree.GetSubTree( types[ i ] ) );
					} else {
						typesTemp.Add( types[ i ] );
					}
				}
			}

			GObject req = new GObject( GObject.TYPE.LIST, "GetEntitiesAsTree", false );
			req.AddChild( new GObject( id ) );
			GObject typesG;
			if( typesTemp != null ) {
				typesG = new GObject( GObject.TYPE.LIST, "types", false );
				foreach( EntityType aType in typesTemp ) {
					long type = (long)aType;
					typesG.AddChild( new GObject( type ) );
				}
			} else {
				typesG = new GObject( GObject.TYPE.LIST, "types", true );
			}
			req.AddChild( typesG );
			req.AddChild( new GObject( withConf ) );
			req.AddChild( new GObject( (Int32)tree ) );
			SrpcResult result = send( req, timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			return buildTypeRec( null, ret, true, null, ref node );
		}

		/// <summary>
		/// True for the listed types, two raw type values, and any subtype of Device or
		/// VideoSource.
		/// </summary>
		public override Boolean EnforceUniqueName( EntityType type ) {
			if( type == EntityType.Group || type == EntityType.ThirdParty
				|| type == EntityType.User || type == EntityType.BlobEntityRelation
				|| (long)type == 220 || type == EntityType.User
				|| type == EntityType.BlobEntityRelation || type == EntityType.User
				|| type == EntityType.DeviceAnnotationSet || type == EntityType.EndOfQueryList
				|| (long)type == 230 ) {
				return true;
			} else if( IsSubType( EntityType.Device, type ) ) {
				return true;
			} else if( IsSubType( EntityType.VideoSource, type ) ) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Walks up from the entity, or from its parent when checkGivenEntity is false, and returns
		/// the first status that IsStatusError flags. It returns 0 for entities outside the admin
		/// map and when no ancestor is in error.
		/// </summary>
		public override int AreAllParentsWithoutError( long id, Boolean checkGivenEntity ) {
			String method = "[" + getName() + ".AreAllParentsWithoutError]";
			//Some functions use this when disconnected from the server,
			//There is no ConfigObj, and the _idToAdminEntity is null (no update, no init),
			//so we need to prevent it from failing. It's fine to return 0 every time this happens.
			if( _idToAdminEntity == null || !_idToAdminEntity.ContainsKey( id ) ) {
				//Skip paths, they don't hold this information.
				_log.Debug( method + " Entity [ " + id + " ] ist not in admin tree, maybe a path" );
				return 0;
			}
			IEntity child = GetLocalEntity( TreeType.Admin, id );
			if( child == null ) {
				_log.Warn( method + " This should not happen, we checked that entity [ " + id + " ] is in tree!" );
				return 0;
			}
			if( !checkGivenEntity ) {
				child = child.Parent;
			}
			while( child != null ) {
				if( child.IsStatusError() ) {
					return child.Status;
				}
				child = child.Parent;
			}
			return 0;
		}

		/// <summary>
		/// Same walk as above for the Enabled flag; unknown entities and a missing map count as
		/// enabled.
		/// </summary>
		public override Boolean AreAllParentsEnabled( long id, Boolean checkGivenEntity ) {
			String method = "[" + getName() + ".AreAllParentsEnabled]";
			//Some functions use this when disconnected from the server,
			//There is no ConfigObj, and the _idToAdminEntity is null (no update, no init),
			//so we need to prevent it from failing.
			if( _idToAdminEntity == null ) {
				return true;
			}
			if( !_idToAdminEntity.ContainsKey( id ) ) {
				//Skip paths, they don't hold this information.
				_log.Debug( method + " Entity [ " + id + " ] ist not in admin tree, maybe a path" );
				return true;
			}
			IEntity child = GetLocalEntity( TreeType.Admin, id );
			if( child == null ) {
				_log.Warn( method + " This should not happen, we checked that entity [ " + id + " ] is in tree!" );
				return true;
			}
			if( !checkGivenEntity ) {
				child = child.Parent;
			}
			while( child != null ) {
				if( !child.Enabled ) {
					return false;
				}
				child = child.Parent;
			}
			return true;
		}

		/// <summary>
		/// Walks up the parents of childID. For example, with Root → A → B, IsChild(Root, B) is
		/// true, IsChild(B, A) is false, and equal IDs return resultOnIdentity without any lookup.
		/// </summary>
		public override Boolean IsChild( TreeType tree, long parentID, long childID, Boolean resultOnIdentity ) {
			String method = "[" + getName() + ".IsChild]";

			if ( parentID == childID ) {
				if( _log.IsDebugEnabled ) {
					_log.DebugFormat( method + " Identity ( {0} == {1} ), returning {2}", parentID, childID, resultOnIdentity );
				}
				return resultOnIdentity;
			}

			IEntity child = GetLocalEntity( tree, childID );
			if( child == null ) {
				if( _log.IsInfoEnabled ) {
					_log.InfoFormat( method + " Entity {0} not found in tree {1}", childID, tree );
				}
				return false;
			}
			while( child != null ) {
				if( child.ID == parentID ) {
					return true;
				}
				child = child.Parent;
			}
			return false;
		}

		/// <summary>
		/// Status value that counts as triggered for each two-state input type: 0 for the NO and
		/// Toggle types, 1 for NC and ToggleInv, and -1 for any other type.
		/// </summary>
		public override Int32 GetTriggeredState( EntityType type ) {
			String method = "[" + getName() + ".GetTriggeredState]";
			Int32 state = -1;
			switch( type ) {
				case EntityType.TriggerTwoStateInputNO:
					state = 0;
					break;
				case EntityType.TriggerTwoStateInputNC:
					state = 1;
					break;
				case EntityType.TriggerTwoStateInputToggle:
					state = 0;
					break;
				case EntityType.TriggerTwoStateInputToggleInv:
					state = 1;
					break;
				case EntityType.TriggerThirdPartyTwoStateInputNO:
					state = 0;
					break;
				case EntityType.TriggerThirdPartyTwoStateInputNC:
					state = 1;
					break;
			}
			return state;
		}

		/// <summary>
		/// Returns resultOnError when the entity or an ancestor is disabled or in a negative
		/// status. It does the same when the entity is not in the admin map or is not one of the
		/// four non-third-party two-state inputs. Otherwise it compares the status with
		/// GetTriggeredState.
		/// </summary>
		public override Boolean IsTwoStateInputTriggered( long entityID, Boolean checkParents, Boolean resultOnError ) {
			String method = "[" + getName() + ".IsTwoStateInputTriggered]";
			if( !AreAllParentsEnabled( entityID, true ) ) {
				return resultOnError;
			}
			if( AreAllParentsWithoutError( entityID, true ) < 0 ) {
				return resultOnError;
			}

			IEntity input = GetLocalEntity( TreeType.Admin, entityID );
			if( input == null ) {
				if( _log.IsInfoEnabled ) {
					_log.InfoFormat( method + " Entity {0} not found", entityID );
				}
				return resultOnError;
			}
			if( input.Type != EntityType.TriggerTwoStateInputNO &&
				input.Type != EntityType.TriggerTwoStateInputNC &&
				input.Type != EntityType.TriggerTwoStateInputToggle &&
				input.Type != EntityType.TriggerTwoStateInputToggleInv ) {
				_log.Warn( method + " Given Entity is not a TwoStateInput: " + input );
				return resultOnError;
			}

			Int32 state = GetTriggeredState( input.Type );
			return input.Status == state;
		}

		/// <summary>
		/// True only for admin entities of exactly the ActionRecording type.
		/// </summary>
		public override bool IsRecordingAction( long id ) {
			return _idToAdminEntity.ContainsKey( id ) && ((Int64)_idToAdminEntity[id].Type) == ((Int64)EntityType.ActionRecording);
		}

		/// <summary>
		/// Stamps the installation and, for Entity instances, the client version before the state
		/// check. It sends [id, name, type, mediaID, enabled, cnf], with a null STRING when there
		/// is no cnf. On server code 0, notifySetEntity updates the local trees.
		/// </summary>
		public override Error SetEntity( IEntity entity, int timeout ) {
			if( entity == null ) {
				return new Error( ErrorCode.EntPArgInvalid );
			}
			long id = entity.ID;
			String name = entity.Name;
			EntityType type = entity.Type;
			long mediaID = entity.MediaID;
			Boolean enabled = entity.Enabled;
			entity.InstallationID = InstallationID;
			Entity e = entity as Entity;
			if( e != null ) {
				e.VersionAsBytes = Globals.Utilities.VersionAsBytesWithPatch;
			}

			byte[] cnf = entity.Cnf;
			String method = "[" + getName() + ".SetEntity]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", name = " + name + ", "
							+ ( ( cnf == null ) ? "no" : ( cnf.Length + " bytes of" ) ) + " conf data" );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			GObject req = new GObject( GObject.TYPE.LIST, "SetEntity", false );
			req.AddChild( new GObject( id ) );
			req.AddChild( new GObject( name ) );
			req.AddChild( new GObject( (Int64)type ) );
			req.AddChild( new GObject( mediaID ) );
			req.AddChild( new GObject( enabled ) );
			if( cnf == null ) {
				req.AddChild( new GObject( GObject.TYPE.STRING, "cnf", true ) );
			} else {
				req.AddChild( new GObject( cnf ) );
			}

			SrpcResult result = send( req, timeout );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if( ret.GetChildAt( 0 ).AsInt4 == 0 ) {
				EntityChangedArgs ev = new EntityChangedArgs( NextEventID, id, -1, DateTime.Now, type );
				ev.InstallationID = InstallationID;
				notifySetEntity( ev, type, name, mediaID, enabled, cnf );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Only sends the new status; local nodes change when the matching status event arrives.
		/// </summary>
		public override Error SetStatus( long id, int status, int timeout ) {
			String method = "[" + getName() + ".SetStatus]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id + ", status = " + status );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "SetStatus", timeout, id, status );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// The type is looked up before notify removes the entity from the maps, and -1 marks one
		/// found in neither map. On success notify drops the entity and all its descendants from
		/// both maps.
		/// </summary>
		public override Error DeleteEntity( long id, int timeout ) {
			String method = "[" + getName() + ".DeleteEntity]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " id = " + id );
			}
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}

			SrpcResult result = send( "DeleteEntity", timeout, id );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 1 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if( ret.GetChildAt( 0 ).AsInt4 == 0 ) {
				EntityType type = (EntityType)( -1 );
				if( _idToUserEntity.ContainsKey( id ) ) {
					type = _idToUserEntity[ id ].Type;
				} else if( _idToAdminEntity.ContainsKey( id ) ) {
					type = _idToAdminEntity[ id ].Type;
				}
				if( (long)type != -1 ) {
					EntityDeletedArgs ev = new EntityDeletedArgs( NextEventID, id, -1, DateTime.Now, type );
					ev.InstallationID = InstallationID;
					notify( ev );
				} else {
					_log.Warn( method + " Did not find deleted entity in a tree." );
				}
			}
			return new Error( ret.GetChildAt( 0 ).AsInt4 );
		}

		/// <summary>
		/// Splits the IDs into cache hits and the rest, and only the rest is requested. A server
		/// without the list request gets one request per ID instead. The cached entities are
		/// appended after the fetched ones, so the order can differ from the input, and on error
		/// none are returned.
		/// </summary>
		public override Error GetEntitiesByIDs( IEnumerable<long> entityIDs, int timeout, out List<IEntity> entities ) {
			String method = "[" + getName() + ".GetEntitiesByIDs]";
			Entity entity;
			List<Entity> result = new List<Entity>();
			List<Int64> nonCachedIDs = new List<long>();
			foreach( Int64 entityID in entityIDs ) {
				if( _entityCache.TryGet( entityID, out entity ) ) {
					result.Add( entity );
				} else {
					nonCachedIDs.Add( entityID );
				}
			}
			Error err = getEntitiesByIDs( nonCachedIDs, timeout, out entities );
			if( err.Code == ErrorCode.SRPCRequestUnknown ) {
				_log.WarnFormat( "{0} Function not supported (new in 5.3.8), invoking getEntitiesByIDs_BackCompat", method );
				err = getEntitiesByIDs_BackCompat( nonCachedIDs, timeout, out entities );
			}
			if( err == Error.OK ) {
				entities.AddRange( result.ConvertAll<IEntity>( ( e ) => e ) );
			}
			return err;
		}

		/// <summary>
		/// One GetEntityByID request per ID with configuration data; it stops at the first failure.
		/// </summary>
		private Error getEntitiesByIDs_BackCompat( IEnumerable<Int64> entityIDs, int timeout, out List<IEntity> entities ) {
			entities = new List<IEntity>();
			foreach( Int64 entityID in entityIDs ) {
				IEntity entity;
				Error err = getEntityByID( entityID, true, timeout, out entity );
				if( err != Error.OK ) {
					return err;
				}
				entities.Add( entity );
			}
			return Error.OK;
		}

		/// <summary>
		/// An empty ID list returns OK without a request. Each reply element must be a 7-item list
		/// and is built with subclasses.
		/// </summary>
		internal Error getEntitiesByIDs( List<Int64> entityIDs, int timeout, out List<IEntity> entities ) {
			String method = "[" + getName() + ".getEntitiesByIDs]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			entities = new List<IEntity>();
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				_log.Warn( method + " Bad State : " + _state );
				return new Error( ErrorCode.EntPBadState );
			}
			if( entityIDs.Count == 0 ) {
				return Error.OK;
			}

			GObject req = new GObject( GObject.TYPE.LIST, "GetEntitiesByIDList", false );
			GObject ids = new GObject( GObject.TYPE.LIST, "ids", false );
			foreach( Int64 id in entityIDs ) {
				ids.AddChild( new GObject( id ) );
			}
			req.AddChild( ids );
			req.AddChild( new GObject( true ) );
			SrpcResult result = send( req, timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.WarnFormat( "{0} {1}", method, result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			foreach( GObject entityPart in ret.GetChildren() ) {
				if( entityPart.Type != GObject.TYPE.LIST || entityPart.ChildCount != 7 ) {
					_log.Error( method + " Invalid GObject : " + entityPart );
					return new Error( ErrorCode.EntPAnswerInvalid );
				}
				IEntity entity = Entity.FromGObject( entityPart, true );
				entity.InstallationID = InstallationID;
				entities.Add( entity );
			}
			return Error.OK;
		}

		/// <summary>
		/// A cache hit returns the cached object itself; a miss asks the server with configuration
		/// data.
		/// </summary>
		public override Error GetEntityByID( long id, int timeout, out IEntity entity ) {
			Error err;
			Entity cachedEntity;
			if( _entityCache.TryGet( id, out cachedEntity ) ) {
				entity = cachedEntity;
				err = Error.OK;
			} else {
				err = getEntityByID( id, true, timeout, out entity );
			}
			return err;
		}

		/// <summary>
		/// Negative IDs get EntPUnknown without a request. EntIDNotFound, a deleted entity, is
		/// logged only at debug level. Other errors are logged with the local admin name when one
		/// is known.
		/// </summary>
		internal Error getEntityByID( long id, bool withCnf, int timeout, out IEntity entity ) {
			String method = "[" + getName() + ".getEntityByID]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Requested id = " + id );
			}
			entity = null;
			if( !checkStates( new ProxyState[] { ProxyState.Ready, ProxyState.Disconnected }, method ) ) {
				_log.Warn( method + " Bad State : " + _state );
				return new Error( ErrorCode.EntPBadState );
			}
			if( id < 0 ) {
				return new Error( ErrorCode.EntPUnknown );
			}

			SrpcResult result = send( "GetEntityByID", timeout, id, withCnf );

			if( result.err.Code != ErrorCode.OK ) {
				if( result.err.Code == ErrorCode.EntIDNotFound ) {
					if( _log.IsDebugEnabled ) {
						_log.DebugFormat( "{0} Referring to deleted entity {1}", method, id );
					}
				} else {
					String name = "Unknown";
					if( _idToAdminEntity.ContainsKey( id ) ) {
						name = _idToAdminEntity[ id ].LocalizedName;
					}
					_log.WarnFormat( method + "{0} Error for Entity [ {1} / {2} ], withcnf={3}: {4} ", method, id, name, withCnf, result.err );
				}
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ret.ChildCount != 7 ) {
				_log.Error( method + " Invalid GObject : " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			entity = Entity.FromGObject( ret, true );
			entity.InstallationID = InstallationID;
			_log.Debug( method + " Cache Miss " + entity );
			_log.Debug( method + " Returning Error.OK, " + entity );
			return Error.OK;
		}

		/// <summary>
		/// Needs Ready, then lists the type and all its subtypes with configuration data.
		/// </summary>
		public override Error GetEntitiesByType( EntityType type, int timeout, out IList<IEntity> entities ) {
			String method = "[" + getName() + ".GetEntitiesByType]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			entities = null;
			if( !checkState( ProxyState.Ready, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			return getEntitiesByTypeWithoutStateCheck( type, true, timeout, out entities );
		}

		/// <summary>
		/// The request always asks for configuration data; withCnf only steers FromGObject. The
		/// type list holds the whole subtree of the given type.
		/// </summary>
		private Error getEntitiesByTypeWithoutStateCheck( EntityType type, Boolean withCnf, int timeout, out IList<IEntity> entities ) {
			String method = "[" + getName() + ".GetEntitiesByTypeWithoutStateCheck]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			entities = new List<IEntity>();
			GObject req = new GObject( GObject.TYPE.LIST, "GetEntitiesAsList", false );
			GObject types = new GObject( GObject.TYPE.LIST, "types", false );
			foreach( EntityType subType in _typeTree.GetSubTree( type ) ) {
				types.AddChild( new GObject( (long)subType ) );
			}
			req.AddChild( types );
			req.AddChild( new GObject( true ) );
			SrpcResult result = send( req, timeout );

			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST ) {
				_log.Error( method + " Invalid GObject " + ret );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			for( int i = 0; i < ret.ChildCount; i++ ) {

				GObject entity = ret.GetChildAt( i );
				IEntity entityTmp = Entity.FromGObject( entity, withCnf );
				entityTmp.InstallationID = InstallationID;
				entities.Add( entityTmp );
			}
			return Error.OK;
		}

		/// <summary>
		/// Sends without a state check; the reply must be a single STRING.
		/// </summary>
		public override Error GetImageVersion( int timeout, out String imageVersion ) {
			String method = "[" + getName() + ".GetImageVersion]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			imageVersion = String.Empty;
			GObject req = new GObject(GObject.TYPE.LIST, "GetImageVersion", false);
			SrpcResult result = send( req, timeout );

			if ( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST ) {
				_log.Error( method + " Invalid GObject, bad type " + ret.Type );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if (ret.ChildCount != 1) {
				_log.Error( method + " Invalid GObject, bad child count: " + ret.ChildCount );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if (ret.GetChildAt(0).Type != GObject.TYPE.STRING) {
				_log.Error( method + " Invalid GObject, bad child type:  " + ret.GetChildAt(0).Type );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			imageVersion = ret.GetChildAt(0).AsString;
			return Error.OK;
		}

		/// <summary>
		/// Searches the cached VideoClassifications entity; the name is empty when that entity is
		/// not cached or no entry has the ID.
		/// </summary>
		public override string GetVideoClassificationName(int id) {
			string name = String.Empty;
			VideoClassifications classification;
			if (_entityCache.TryGet((Int64) EntityID.VideoClassifications, out classification)) {
				foreach (VideoClassification c in classification.Classifications) {
					if (c.ID == id) {
						name = c.ToString();
						break;
					}
				}
			}
			return name;
		}

		/// <summary>
		/// Reads the Enabled flag of the entity looked up under the VideoClassifications ID, and is
		/// false when that lookup gives null.
		/// </summary>
		public override Boolean EnableMultiStreaming {
			get {
				IEntity license = GetLocalEntity( (long)EntityID.VideoClassifications );
				if( license == null ) {
					return false;
				}
				return license.Enabled;
			}
		}

		#endregion

		#region ICEventManager

		/// <summary>
		/// Only sets the local flag; no request is sent.
		/// </summary>
		public override Error StartArchive() {
			String method = "[" + getName() + ".StartArchive]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			_archiveMode = true;
			return Error.OK;
		}

		public override Error EndArchive() {
			_archiveMode = false;
			return Error.OK;
		}

		/// <summary>
		/// In config mode only the selected event kinds reach notify, and every other event is
		/// dropped. Outside config mode every event goes to notify.
		/// </summary>
		public override void Notify( IVSEventArgs args ) {
			String method = "[" + getName() + ".Notify]";
			if (_log.IsDebugEnabled) {
				_log.Debug(method + " Event = " + args);
			}
			if( _cfgMode ) {
				if( args.Type == EventType.EntityStatusChanged ) {
					notify( args );
				}
				if( args.Type == EventType.EntityAdded && ( (EntityAddedArgs)args ).ParentID == (long)EntityID.Devices ) {
					notify( args );
				}
				if( args.Type == EventType.EntityAdded && ( (EntityAddedArgs)args ).ParentID == (long)EntityID.System ) {
					notify( args );
				}
				if( args.Type == EventType.BlobAdded || args.Type == EventType.BlobRemoved ) {
					notify( args );
				}
				if( args is AlarmEventArgs || args is ThirdPartyStopEventArgs ) {
					notify( args );
				}
				if( args is LicenseChangedSucceededEventArgs || args is LicenseChangedFailedEventArgs ) {
					notify( args );
				}
				if( args.SourceID == (long)EntityID.LicenseSettings ) {
					notify( args );
				}
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " Ignore Events in Config Mode, this is handled local" );
				}
			} else {
				notify( args );
			}
		}

		/// <summary>
		/// Takes a copy of the entity from _newEntities, or reloads it if absent, and inserts it
		/// under its local parent. It goes at the given index or at the end when the index is
		/// negative, and is stored in that tree's map. Listeners of the parent and of the entity
		/// are told last.
		/// </summary>
		public void notifySetTreeLocation( EntityAddedArgs args ) {
			String method = "[" + getName() + ".notifySetTreeLocation]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method + " Adding " + args.SourceID + " to " + args.ParentID + " at index " + args.Index + " in tree " + args.Tree );
			}
			IEntity entity = null;
			foreach (IEntity ent in _newEntities) {
				if (ent.ID == args.SourceID) {
					entity = new Entity(ent);
					break;
				}
			}
			if (entity == null) {
				_log.Warn(method + " Did not find Entity, do a reload [should not happen]");
				Error err = GetEntityByID(args.SourceID, out entity);
				if (err != Error.OK) {
					_log.Error(method + " Could not reload Entity [ " + args.SourceID + " ]");
					return;
				}
				if (entity == null) {
					_log.Error(method + " Entity is null [ " + args.SourceID + " ]");
					return;
				}
				IEntity newEnt = new Entity(entity);
				entity = newEnt;
			}

			IEntity parent = GetLocalEntity(args.TreeType, args.ParentID);
			if (parent == null) {
				_log.Warn(method + " Unknown Parent");
				return;
			}
			if (args.Index < 0) {
				parent.AddChild(entity);
			} else {
				parent.AddChildAt(entity, args.Index);
			}
			if (args.TreeType == TreeType.User) {
				_idToUserEntity[entity.ID] = entity;
			}
			if (args.TreeType == TreeType.Admin) {
				_idToAdminEntity[entity.ID] = entity;
			}
			informAuth(args);
			fireEntityChanged(args.ParentID, args);
			fireEntityChanged(args.SourceID, args);
		}

		/// <summary>
		/// Updates the name, media ID and enabled flag of the entity in both trees in place. Only
		/// the admin tree records whether enabled changed. An entity in neither tree is kept in
		/// _newEntities with UNINITIALIZED status until SetTreeLocation places it. Then the cache,
		/// auth, alarm and listeners are informed.
		/// </summary>
		private void notifySetEntity( EntityChangedArgs args, EntityType type, String name, long mediaID, Boolean enabled, byte[] cnf ) {
			String method = "[" + getName() + ".notifySetEntity]";
			Boolean isNew = true;
			Boolean isChanged = false;
			IEntity entity;
			if (_idToUserEntity.ContainsKey(args.SourceID)) {
				isNew = false;
				entity = GetLocalEntity( TreeType.User, args.SourceID );
				entity.Name = name;
				entity.MediaID = mediaID;
				entity.Enabled = enabled;
			} else if(_log.IsDebugEnabled) {
				_log.Debug(method + " Entity [ " + args.SourceID + " ] not in user tree");
			}
			if (_idToAdminEntity.ContainsKey(args.SourceID)) {
				entity = GetLocalEntity( TreeType.Admin, args.SourceID );
				isNew = false;
				entity.Name = name;
				entity.MediaID = mediaID;
				isChanged = entity.Enabled != enabled;
				entity.Enabled = enabled;
			} else if(_log.IsDebugEnabled) {
				_log.Debug(method + " Entity [ " + args.SourceID + " ] not in admin tree");
			}
			if(isNew) {
				IEntity entityTmp = new Entity( args.SourceID, name, type, mediaID );
				entityTmp.InstallationID = InstallationID;
				entityTmp.Enabled = enabled;
				entityTmp.Status = (int)EntityStatus.UNINITIALIZED;
				_newEntities.Add( entityTmp );
			}
			_entityCache.OnIVSEvent( args );
			informAuth( args );
			informAlarm( args );
			fireEntityChanged( args.SourceID, args );
			if(isChanged) {
				fireEnabledChanged( GetLocalEntity( TreeType.Admin, args.SourceID ), false );
			}
		}

		/// <summary>
		/// Central event handler. Alarm events go to informAlarm, and license events reload the
		/// license. Only entity, registry, blob-added and auth events go further. Each event type
		/// then updates the blob cache or the local trees. Every event that gets this far goes to
		/// the entity cache, auth and alarm handling and to the change listeners.
		/// </summary>
		public void notify( IVSEventArgs args ) {
			String method = "[" + getName() + ".notify]";
			_logNotify.Info( method + " Event = " + args );

			Int64 parentID = -1;

			if( args is AlarmEventArgs || args is ThirdPartyStopEventArgs ) {
				informAlarm( args );
			}

			if ((long)args.Type == (long)EventType.LicenceChangedSucceeded || (long)args.Type == (long)EventType.LicenceChangedFailed ) {
				License license;
				Error err = getLicense( out license );
				if( err != Error.OK ) {
					_log.Error( method + " Cannot update license [ " + err + " ] " );
				} else {
					_licMgr = new LicenseManager( license );
					_licMgr.SetClientFeatureSet( CoreServiceHelper.GetIEventMgrProxy( InstallationID ).ClientFeatureSet );
					_log.Info( method + " License updated and new LicenseManager created" );
				}
			}
			// Other event kinds end here, after the alarm and license handling above.
			if( !( args is EntityEventArgs || args is RegistryEventArgs || args is BlobAddedArgs || args is AuthEventArgs ) ) {
				_log.Debug( method + " Ignore Event" );
				return;
			}
			Boolean isEnabledChanged = false;
			Boolean isStatusChanged = false;
			if( args.Type == EventType.BlobAdded ) {
				IBlob imageBlob;
				// Fetching the blob puts a new image blob into the local cache.
				GetBlobByID( args.SourceID, out imageBlob );
			}
			if( args.Type == EventType.BlobRemoved ) {
				if( _idToBlob.ContainsKey( args.SourceID ) ) {
					_idToBlob.Remove( args.SourceID );
				}
			}
			// Changes to the Times entity are not reloaded; others are reloaded without
			// configuration data, and the fields are copied onto the local nodes.
			if( args.Type == EventType.EntityChanged && args.SourceID != (long)EntityID.Times ) {
				IEntity entity = null;
				IEntity e = null;
				Error err = getEntityByID( args.SourceID, false, Timeout, out e );
				if( err != Error.OK ) {
					_log.Error( method + " Could not reload Entity [ " + args.SourceID + " ] " );
					return;
				}
				entity = GetLocalEntity( TreeType.User, args.SourceID );
				if( entity != null ) {
					entity.Name = e.Name;
					entity.MediaID = e.MediaID;
					entity.Enabled = e.Enabled;
					entity.Status = e.Status;
				} else if(_log.IsDebugEnabled) {
					_log.Debug(method + " Entity [ " + args.SourceID + " ] not in user tree");
				}
				entity = GetLocalEntity( TreeType.Admin, args.SourceID );
				if( entity != null ) {
					entity.Name = e.Name;
					entity.MediaID = e.MediaID;
					isEnabledChanged = entity.Enabled != e.Enabled;
					entity.Enabled = e.Enabled;
					// A status change counts when either the old or the new status is an error.
					// For example, error to another error counts here, while two non-error
					// statuses do not.
					if (!( entity.Status == e.Status )) {
						isStatusChanged = entity.IsStatusError() || e.IsStatusError();
					}
					entity.Status = e.Status;
				} else if(_log.IsDebugEnabled) {
					_log.Debug(method + " Entity [ " + args.SourceID + " ] not in admin tree");
				}
			} else if( args.Type == EventType.EntityStatusChanged ) {
				EntityStatusChangedArgs arg = args as EntityStatusChangedArgs;
				if( arg == null ) {
					_log.Error( method + " " + args + " is not of type " + EventType.EntityStatusChanged );
					return;
				}
				if( _log.IsDebugEnabled ) {
					_log.Debug( method + " Changing status of " + arg.SourceID + " to " + arg.Status );
				}
				if( _idToUserEntity.ContainsKey( args.SourceID ) ) {
					IEntity entity = _idToUserEntity[ args.SourceID ];
					entity.Status = arg.Status;
					_idToUserEntity[ entity.ID ] = entity;
				}
				Boolean oldStatusError = false, newStatusError = false;
				if( _idToAdminEntity.ContainsKey( args.SourceID ) ) {
					IEntity entity = _idToAdminEntity[ args.SourceID ];
					oldStatusError = entity.IsStatusError();
					entity.Status = arg.Status;
					newStatusError = entity.IsStatusError();
					_idToAdminEntity[ entity.ID ] = entity;
				}
				foreach( IEntity entity in _newEntities ) {
					if( entity.ID == args.SourceID ) {
						entity.Status = arg.Status;
						break;
					}
				}
				// Here only a flip between error and non-error counts. For example, error to
				// another error gives false, while error to OK gives true.
				isStatusChanged = ( oldStatusError ^ newStatusError );
			} else if( args.Type == EventType.EntityDeleted ) {
				// Collects the deleted entity and all its descendants, first from the admin tree
				// and then from the user tree, with an explicit stack. The deleted node's Parent
				// is set to null. All collected IDs are then removed from both maps.
				List<IEntity> entities = new List<IEntity>();
				List<Int64> ids = new List<long>();
				ids.Add( args.SourceID );
				IEntity child;
				if( _idToAdminEntity.TryGetValue( args.SourceID, out child ) ) {
					child.Parent = null;
					entities.Add( child );
				}
				while( entities.Count > 0 ) {
					child = entities[ entities.Count - 1 ];
					entities.RemoveAt( entities.Count - 1 );
					foreach( IEntity subChild in child.Children ) {
						ids.Add( subChild.ID );
						entities.Add( subChild );
					}
				}
				if( _idToUserEntity.TryGetValue( args.SourceID, out child ) ) {
					child.Parent = null;
					entities.Add( child );
				}
				while( entities.Count > 0 ) {
					child = entities[ entities.Count - 1 ];
					entities.RemoveAt( entities.Count - 1 );
					foreach( IEntity subChild in child.Children ) {
						ids.Add( subChild.ID );
						entities.Add( subChild );
					}
				}
				foreach( Int64 id in ids ) {
					_idToAdminEntity.Remove( id );
					_idToUserEntity.Remove( id );
				}
			} else if( args.Type == EventType.EntityAdded ) {
				EntityAddedArgs apd = args as EntityAddedArgs;
				if( apd == null ) {
					_log.Error( method + " " + args + " is not of type " + EventType.EntityAdded );
					return;
				}
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " Adding " + apd.SourceID + " to " + apd.ParentID + " at index " + apd.Index );
				}
				IEntity entity = null;
				Error err = GetEntityByID( args.SourceID, out entity );
				if( err != Error.OK ) {
					_log.Error( method + " Could not reload Entity [ " + args.SourceID + " ]" );
					return;
				}
				if( entity == null ) {
					_log.Error( method + " Entity is null [ " + args.SourceID + " ]" );
					return;
				}
				// The entity is copied, so the cached object is not placed into the tree. It is
				// added to a map and to the tree only when its parent is known locally.
				IEntity newEnt = new Entity( entity );
				entity = newEnt;
				IEntity parent = GetLocalEntity( apd.TreeType, apd.ParentID );
				if( parent != null ) {
					if( apd.TreeType == TreeType.User ) {
						_idToUserEntity[ entity.ID ] = entity;
					}
					if( apd.TreeType == TreeType.Admin ) {
						_idToAdminEntity[ entity.ID ] = entity;
					}
					if( apd.Index < 0 ) {
						parent.AddChild( entity );
					} else {
						parent.AddChildAt( entity, apd.Index );
					}
				}
				// Recorded so that the parent's listeners are told as well.
				parentID = apd.ParentID;
			} else if ((long)args.Type == (long)EventType.EntityMoved) {
				EntityMovedArgs emv = args as EntityMovedArgs;
				if( emv == null ) {
					_log.Error( method + " " + args + " is not of type " + EventType.EntityMoved );
					return;
				}
				if(emv.TreeType == TreeType.User) {
					if(_log.IsDebugEnabled) {
						_log.Debug( method + " Move " + emv.SourceID + " to " + emv.ParentID + " at " + emv.Index );
					}
					IEntity child = GetLocalEntity( TreeType.User, emv.SourceID );
					IEntity parent = GetLocalEntity( TreeType.User, emv.ParentID );
					if( child == null || parent == null ) {
						if( child == null ) {
							_log.Warn( method + " Nullpointer Entity [ " + emv.SourceID + " ]" );
						}
						if( parent == null ) {
							_log.Warn( method + " Nullpointer Entity [ " + emv.ParentID + " ]" );
						}
						return;
					}
					if( child.Parent == null ) {
						_log.Warn( method + " Nullpointer Parent of [ " + child + " ]" );
					}
					// An index outside 0 to ChildCount − 1 means append at the end.
					Int32 index = emv.Index;
					if( index < 0 || index >= parent.ChildCount ) {
						index = parent.ChildCount;
					}
					Int32 oldIndex = -1; //Needed later to check if moving inside _same_ parent
					if( child.Parent != null && parent.ID == child.Parent.ID ) {
						Int32 search = 0;
						foreach( IEntity node in parent.Children ) {
							if( node.ID == child.ID ) {
								oldIndex = search;
								break;
							}
							search++;
						}
						//One before me -> next        [two before me -> next]        last -> end
						if( oldIndex == index || ( oldIndex == parent.ChildCount - 1 && index == oldIndex + 1 ) ) {
							_log.Info( method + " Move to old position, do nothing" );
							return;
						} else {
							_log.Debug( method + " old: " + oldIndex + ", new: " + index );
							// After the child is removed the parent has one child fewer, so the
							// end index shrinks by one.
							if( index == parent.ChildCount ) {
								index--;
							}
						}
					}
					if( child.Parent != null ) {
						child.Parent.RemoveChild( child );
					}
					parent.AddChildAt( child, index );
				}
				// Same move logic for the admin tree; only the position of the debug log differs.
				if( emv.TreeType == TreeType.Admin ) {
					if(_log.IsDebugEnabled) {
						_log.Debug( method + " Move " + emv.SourceID + " to " + emv.ParentID + " at " + emv.Index );
					}
					IEntity child = GetLocalEntity( TreeType.Admin, emv.SourceID );
					IEntity parent = GetLocalEntity( TreeType.Admin, emv.ParentID );
					if( child == null || parent == null ) {
						if( child == null ) {
							_log.Warn( method + " Nullpointer Entity [ " + emv.SourceID + " ]" );
						}
						if( parent == null ) {
							_log.Warn( method + " Nullpointer Entity [ " + emv.ParentID + " ]" );
						}
						return;
					}
					if( child.Parent == null ) {
						_log.Warn( method + " Nullpointer Parent of [ " + child + " ]" );
					}
					Int32 index = emv.Index;
					if( index < 0 || index >= parent.ChildCount ) {
						index = parent.ChildCount;
					}
					Int32 oldIndex = -1; //Needed later to check if moving inside _same_ parent
					if( child.Parent != null && parent.ID == child.Parent.ID ) {
						Int32 search = 0;
						foreach( IEntity node in parent.Children ) {
							if( node.ID == child.ID ) {
								oldIndex = search;
								break;
							}
							search++;
						}
						//One before me -> next        [two before me -> next]        last -> end
						if( oldIndex == index || ( oldIndex == parent.ChildCount - 1 && index == oldIndex + 1 ) ) {
							_log.Info( method + " Move to old position, do nothing" );
							return;
						} else {
							if( index == parent.ChildCount ) {
								index--;
							}
							_log.Debug( method + " old: " + oldIndex + ", new: " + index );
						}
					}
					if( child.Parent != null ) {
						child.Parent.RemoveChild( child );
					}
					parent.AddChildAt( child, index );
				}
				// Recorded so that the new parent's listeners are told as well.
				parentID = emv.ParentID;
			}
			_entityCache.OnIVSEvent( args );
			informAuth( args );
			informAlarm( args );
			// Only add and move events set parentID; IDs of 0 or less are not reported.
			if( parentID > 0 ) {
				if(_log.IsDebugEnabled) {
					_log.Debug( method + " Special case, inform new parent" );
				}
				fireEntityChanged( parentID, args );
			}
			fireEntityChanged( args.SourceID, args );
			if( isEnabledChanged ) {
				fireEnabledChanged( GetLocalEntity( TreeType.Admin, args.SourceID ), false );
			}
			if( isStatusChanged ) {
				fireStatusChanged( GetLocalEntity( TreeType.Admin, args.SourceID ), false );
			}
		}

		#endregion

		#region Statistic

		/// <summary>
		/// Only Ready is accepted. A negative single value gives -1. A reply with more than one
		/// item leaves estimation at -1 but still returns OK.
		/// </summary>
		public override Error GetDBEstimation( int timeout, out int estimation ) {
			String method = "[" + getName() + ".GetDBEstimation]";
			if(_log.IsDebugEnabled) {
				_log.Debug( method );
			}
			estimation = -1;
			if( !checkStates( new ProxyState[] { ProxyState.Ready }, method ) ) {
				return new Error( ErrorCode.EntPBadState );
			}
			SrpcResult result = send( "GetDBEstimation", timeout, null );
			if( result.err.Code != ErrorCode.OK ) {
				_log.Error( method + " " + result.err );
				return result.err;
			}
			GObject ret = result.gObj;
			if( ret.Type != GObject.TYPE.LIST || ( ret.ChildCount < 1 ) ) {
				_log.Error( method + " Invalid GObject : " + ret + " / " + ret.ChildCount );
				_log.Info( method + " " + ret.ToStringExtended() );
				return new Error( ErrorCode.EntPAnswerInvalid );
			}
			if( ret.ChildCount == 1 ) {
				if( ret.GetChildAt( 0 ).AsInt4 < 0 ) {
					estimation = -1;
				} else {
					estimation = ret.GetChildAt( 0 ).AsInt4;
				}
			}

			return Error.OK;
		}

		#endregion

		/// <summary>
		/// Shows the installation and, once connected, the host, port and state.
		/// </summary>
		public override String ToString() {
			if( _info == null ) {
				return String.Format( "{0}, server: {1}, not connected", this.GetType().Name, this.InstallationID );
			} else {
				return String.Format( "{0}, srver: {1} @ {2}:{3}, state {4}", this.GetType().Name, this.InstallationID, _info.Host, _info.Port, _state );
			}
		}

		#endregion

		#region Delegates

		/// <summary>
		/// Each delegate matches the signature of a private wrapper, with the callback by ref and
		/// the results as out parameters, so that EndInvoke returns them to the End* method.
		/// </summary>
		private delegate Error DeleteBlobDelegate( long id, int timeout, ref Action<Error> cb );
		private delegate Error DeleteEntityDelegate( long id, int timeout, ref Action<Error> cb );
		private delegate Error EndArchiveDelegate( ref Action<Error> cb );
		private delegate Error EndConfigurationDelegate( int timeout, ref Action<Error> cb );
		private delegate Error GetBlobByIDDelegate( long id, int timeout, ref GetBlobByIDCallback cb, out IBlob blob );
		private delegate Error GetBlobsByTypeDelegate( long type, int timeout, ref Globals.Action<Error, ArrayList> cb, out ArrayList list );
		private delegate Error GetEntitiesAsTreeDelegate( long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, int timeout, ref Globals.Action<Error, IEntity> cb, out IEntity entity );
		private delegate Error GetEntitiesByTypeDelegate( EntityType type, int timeout, ref Globals.Action<Error, List<IEntity>> cb, out IList<IEntity> list );
		private delegate Error GetEntityByIDDelegate( long id, int timeout, ref Globals.Action<Error, IEntity> cb, out IEntity entity );
		private delegate Error GetImageBlobByIDDelegate( long id, int timeout, ref GetImageBlobByIDCallback cb, out IImageBlob blob );
		private delegate Error GetImageBlobsByTypeDelegate( long type, int timeout, ref Globals.Action<Error, ArrayList> cb, out ArrayList list );
		private delegate Error GetInstallationInfoDelegate( int timeout, ref Globals.Action<Error, String> cb, out String info );
		private delegate Error GetMachineIDDelegate( int timeout, ref Globals.Action<Error, String> cb, out String machineID );
		private delegate Error Init2Delegate( ref Action<Error> cb );
		private delegate Error InitDelegate( SrpcConnectionInfo info, int timeout, int queue, ref Globals.Action<Error, Guid> cb );
		/// <summary>
		/// Used by the ID and event ID range fetches, which return only an Error.
		/// </summary>
		private delegate Error IntDelegate();
		private delegate Error LocateServiceDelegate( long id, int timeout, ref LocateServiceCallback cb, out String host, out int port );
		private delegate Error SetBlobDelegate( long id, long type, byte[][] data, int timeout, ref Action<Error> cb );
		private delegate Error SetEntityDelegate( IEntity entity, int timeout, ref Action<Error> cb );
		private delegate Error SetStatusDelegate( long id, int status, int timeout, ref Action<Error> cb );
		private delegate Error SetTreeLocationDelegate( TreeType tree, long entityID, long newParentID, int index, int timeout, ref Action<Error> cb );
		private delegate Error StartArchiveDelegate( ref Action<Error> cb );
		private delegate Error StartBackupDelegate( String path, String file, bool zip, int timeout, ref Action<Error> cb );
		private delegate Error StartConfigurationDelegate( int timeout, ref Action<Error> cb );
		private delegate Error StartDeviceDelegate( long id, int timeout, ref Action<Error> cb );
		private delegate Error StopDeviceDelegate( long id, int timeout, ref Action<Error> cb );

		#endregion
	}

}

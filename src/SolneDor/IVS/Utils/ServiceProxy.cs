/*
 * Resolves and caches the host and port of one service entity and sends requests to it over SRPC
 * connections. The constructor resolves the address if it is still unknown, then subscribes to
 * entity events for the service ID. onEntityChanged resolves the address again when the entity
 * changes and clears it when the entity is deleted. createSRPCConnection resolves the address
 * again whenever needLocate reports it missing, then opens a client connection. send(req) builds
 * such a connection, hands it to send(req, srpc) and disposes it afterwards.
 */
using System;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Utils;
using log4net;
using log4net.Core;	
using System.Reflection;
using System.Diagnostics;

namespace SolneDor.IVS.Utils
{
	// ----------------------------------------------------------------
	// Base class for service proxies 
	// ----------------------------------------------------------------

	public class ServiceProxy
	{
		/// <summary>
		/// An empty host together with port -1 marks a service that has not been located, which is
		/// the state needLocate tests for.
		/// </summary>
		private System.Guid _installationID = Guid.Empty;
		private long _serviceID = -1;
		private string _serviceHost = string.Empty;
		private int _servicePort = -1;
		/// <summary>
		/// Keeps the delegate instance that is handed to RegisterForEntityChanged in the
		/// constructor.
		/// </summary>
		private IVSEventHandler _entityEvent;

		// ----------------------------------------------------------------
		// Logging
		// ----------------------------------------------------------------

		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "ServiceProxy";
		/// <summary>
		/// Used as a log prefix; for service 42 before any address is resolved this gives
		/// "ServiceProxy&lt;42@:-1&gt;".
		/// </summary>
		protected virtual string getName() { return string.Format("{0}<{1}@{2}:{3}>", _class, _serviceID, _serviceHost, _servicePort); }

		// ----------------------------------------------------------------
		// Public properties
		// ----------------------------------------------------------------

		public long ServiceID	{ get { return _serviceID; } }
		public string ServiceHost	{ get { return _serviceHost; } }
		public int ServicePort  { get { return _servicePort; } }


		// -------------------------------------------------------------
		// Constructor
		// -------------------------------------------------------------

		public ServiceProxy(System.Guid installationID, long serviceID)
		{
			// getName runs before _serviceID is assigned, so the constructor's own log prefix
			// reads "ServiceProxy<-1@:-1>".
			string fname = "[" + getName() + ".ctor]";
			if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}", fname, serviceID);

			_installationID = installationID;
			_serviceID = serviceID;

			_entityEvent = onEntityChanged;

			// The address fields still hold their defaults here, so this resolves the service at
			// once; a failed locate only leaves the sentinels in place and construction goes on.
			if (needLocate())
			{
				locate();
			}

			CoreServiceHelper.GetIEntityMgrProxy(_installationID).RegisterForEntityChanged(_serviceID, _entityEvent);
		}


		// ----------------------------------------------------------------
		// Handling of entity events
		// ----------------------------------------------------------------

		protected virtual void  onEntityChanged(IVSEventArgs args)
		{
			string fname = "[" + getName() + ".onEntityChanged]";
			if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}", fname, args);

			// Change events resolve the address again, and a failure leaves locate's reset
			// sentinels so the next connection attempt retries. Delete events clear the address.
			// Any other event type leaves the cached address as it is.
			if (args.Type == EventType.EntityChanged)
			{
				Error err = locate();
				if (err != Error.OK)
				{
					_log.WarnFormat("{0} LocateEntityByID returned {1}", fname, err);
					return;
				}
			}
			else if (args.Type == EventType.EntityDeleted)
			{
				_serviceHost = string.Empty;
				_servicePort = -1;
			}
		}


		// ----------------------------------------------------------------
		// Handling of entity changes
		// ----------------------------------------------------------------

		protected virtual bool needLocate() 
		{  
			// True for a null or empty host or a negative port, so the -1 sentinel and any failed
			// lookup both count as missing.
			return (_serviceHost == null || _serviceHost == string.Empty || _servicePort < 0);
		}


		/// <summary>
		/// LocateService writes straight into the cached fields through its out parameters; on any
		/// error both are reset to the sentinels so a partial result is not kept.
		/// </summary>
		private Error locate()
		{
			string fname = "[" + getName() + ".locate]";

			if (_log.IsDebugEnabled) _log.Debug(fname);

			// get Entity with connection data and connect to broker		
			Error err = CoreServiceHelper.GetIEntityMgrProxy(_installationID).LocateService(ServiceID, out _serviceHost, out _servicePort);
			if (err != Error.OK)
			{
				_serviceHost = string.Empty;
				_servicePort = -1;
				_log.InfoFormat("{0} LocateService returned {1}", fname, err);
			}

			return err;
		}


		// ----------------------------------------------------------------
		// Send requests
		// ----------------------------------------------------------------

		protected virtual Error createSRPCConnection(out SrpcConnection srpc)
		{
			string fname = "[" + getName() + ".createSRPCConnection]";

			// srpc stays null on every error return, so callers can check either the Error or the
			// out value.
			srpc = null;

			// check if we have a valid ip
			Stopwatch sw = null;
			// The stopwatch exists only when debug logging is on, and timing is logged only in
			// that case.
			if (_log.IsDebugEnabled)
			{ 
				sw = new Stopwatch();
				sw.Start();
			}

			if (needLocate())
			{
				Error e = locate();
				if (e != Error.OK)
				{
					_log.WarnFormat("{0} LocateEntityByID returned {1}", fname, e);
					return e;
				}
			}

			srpc = SrpcConnection.GetClientSrpcConnection(_installationID, ServiceID, ServiceHost, ServicePort);
			// A null connection is reported as ClientConnectionRefused, while the located address
			// stays cached for the next attempt.
			if (srpc == null)
			{
				return	new Error(ErrorCode.ClientConnectionRefused);
			}

			if (sw != null && _log.IsDebugEnabled)
			{
				sw.Stop();
				_log.DebugFormat("{0} Time for establishing SRPC connection: {1} ms", fname, sw.ElapsedMilliseconds);
			}

			return Error.OK;
		}

		/// <summary>
		/// Sends over a connection owned by the caller and does not dispose it. A null connection
		/// yields a result with Error.Unknown instead of an exception.
		/// </summary>
		protected virtual SrpcResult send(GObject req, SrpcConnection srpc)
		{
			string fname = "[" + getName() + ".send]";

			if (_log.IsDebugEnabled) { _log.DebugFormat("{0} {1}, SRPC given", fname, req.Name); }

			SrpcResult result = new SrpcResult();

			if (srpc == null)
			{
				_log.WarnFormat("{0} SRPC object is null, cannot send request {1}", fname, req.Name);
				result.err = Error.Unknown;
				return result;
			}

			// connected, just send request
			Stopwatch sw = null;
			// Send timing is measured at Info level, unlike the connection timing, which needs
			// Debug.
			if (_log.IsInfoEnabled)
			{ 
				sw = new Stopwatch();
				sw.Start();
			}

			// request answer
			result = srpc.SendREQ(req, false);

			if (sw != null && _log.IsInfoEnabled)
			{
				sw.Stop();
				_log.InfoFormat(fname + "{0} Time for sending {1} : {2} ms", fname, req.Name, sw.ElapsedMilliseconds);
			}

			return result;
		}

		protected virtual SrpcResult send(GObject req)
		{
			string fname = "[" + getName() + ".send]";

			if (_log.IsDebugEnabled) { _log.DebugFormat("{0} {1}, No SRPC", fname, req.Name); }

			// Create and connect srpc
			SrpcConnection srpc = null;

			SrpcResult result = new SrpcResult();

			// Any failure to connect is returned inside the SrpcResult, so callers only inspect
			// result.err.
			Error err = createSRPCConnection(out srpc);
			if ((err != Error.OK) || (srpc == null))
			{
				_log.WarnFormat("{0} could not create SRPC object: {1}", fname, err);
				result.err = err;
				return result;
			}
			
			result = send(req, srpc);

			// The connection built by this overload lives for a single request and is disposed
			// once the answer is back.
			srpc.Dispose();

			return result;
		}

		/// <summary>
		/// The base implementation only logs the incoming request and returns null, leaving any
		/// reply to overriding classes.
		/// </summary>
		protected virtual SrpcResult onReceiveSRPC(GObject req, long serviceID)
		{
			string fname = "[" + getName() + ".onReceiveSRPC]";

			if (_log.IsDebugEnabled) { _log.DebugFormat("{0} {1}, {2}", fname, req.Name, req.ToStringExtended()); }

			return null;
		}
	}
}

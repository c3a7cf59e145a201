/*
 * Defines the shared base for the authentication-manager proxies. It holds the current user, group
 * and Active Directory state, and declares abstract login, password, time-range and right queries
 * whose convenience overloads fill in a default timeout and a null second password. It also
 * delivers auth events to subscribers. Auth-data-changed callbacks go to a global event and to
 * per-entity handlers kept in a locked dictionary, with the global ones called first. The nested
 * InternalAuthEntity mirrors an IEntity tree and keeps one flag per right type, which CheckRights
 * rebuilds from the node's own valid rights and its parent's flags, working from parent down to
 * children. InternalRootAuthEntity adds rights that are held only at the root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Reflection;

using log4net;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// IAuthMgrProxy is a common interface for 
	///    CoreServiceSingleProxies and
	///    CoreServiceMultiProxies
	/// to get information about Users/Groups/Rights/TimeRanges
	/// </summary>
	public abstract class IAuthMgrProxy
	{
		/// <summary>
		/// Copy of an IEntity subtree that carries a list of Right objects plus cached per-type
		/// flags. Its members are declared with new, so the versions here run only when the
		/// caller's reference is typed as InternalAuthEntity or a subclass, not when it is typed as
		/// Entity.
		/// </summary>
		protected class InternalAuthEntity : Entity
		{
			private const string _class = "InternalAuthEntity";

			public InternalAuthEntity()
			{}

			#region Constructors

			/// <summary>
			/// Takes the expert mode from the proxy registered for the master's installation, so
			/// that proxy must already be obtainable through CoreServiceHelper.
			/// </summary>
			public InternalAuthEntity(IEntity master)
				:
				this(master, CoreServiceHelper.GetIAuthMgrProxy(master.InstallationID).ExpertMode)
			{}

			/// <summary>
			/// Copies the identifying fields, then wraps every child of master recursively with the
			/// same expertMode. The result is a parallel tree whose Parent links let CheckRights
			/// inherit flags downward. Rights are not copied; the new tree starts with no rights
			/// and all flags false.
			/// </summary>
			public InternalAuthEntity(IEntity master, bool expertMode)
			{
				this.InstallationID = master.InstallationID;

				this.ID = master.ID;
				this.Name = master.Name;
				base._type = master.Type;
				this.MediaID = master.MediaID;

				this._expertMode = expertMode;

				for (int i = 0; i < _hasRight.Length; i++)
					_hasRight[i] = false;

				foreach (IEntity child in master.Children)
					base.AddChild(new IAuthMgrProxy.InternalAuthEntity(child, expertMode));
			}
			#endregion

			#region AuthEntity

			public new void ClearRights()
			{
				_rights.Clear();
			}

			/// <summary>
			/// Returns a new ArrayList holding the current rights, so adding to or removing from
			/// the returned list leaves the entity unchanged.
			/// </summary>
			public new ArrayList Rights
			{
				get
				{
					return new ArrayList( _rights );
				}
			}

			public new bool ExpertMode
			{
				get
				{
					return _expertMode;
				}
				set
				{
					// Pushes the mode down the whole subtree. Flags are not recomputed here, so
					// the summary slot reflects whichever mode was in force at the last
					// CheckRights.
					_expertMode = value;
					foreach (IAuthMgrProxy.InternalAuthEntity child in Children)
						child.ExpertMode = value;
				}
			}

			public new void AddRight(Right right)
			{
				AddRight(right, null);
			}

			/// <summary>
			/// The right is stored as given. Flags are only refreshed when a delegate is passed;
			/// otherwise HasRight keeps its old answer until CheckRights runs.
			/// </summary>
			public new void AddRight(Right right, AuthDataChangedDelegate del)
			{
				_rights.Add(right);

				if (del != null)
					CheckRights(del);
			}

			public new void RemoveRight(Right right)
			{
				RemoveRight(right, null);
			}

			public new void RemoveRight(Right right, AuthDataChangedDelegate del)
			{
				_rights.Remove(right);

				if (del != null)
					CheckRights(del);
			}

			///<summary>
			///Diese Methode löscht ein recht Anhand eines
			///Group-/ Role-Ids.
			///</summary>
			///<param name="id">Id des Group-/Roleeintrages oder die Id der Rolle. </param>
			public new void RemoveRight(long id)
			{
				RemoveRight(id, null);
			}
			
			///<summary>
			///Diese Methode löscht ein recht Anhand eines
			///Group-/Role-Ids.
			///</summary>
			///<param name="id">Id des Group-/Roleeintrages oder die Id der Rolle. </param>
			///<param name="del">Einstellung für die Aktualisierung.</param>
			public new void RemoveRight(long id, AuthDataChangedDelegate del)
			{
				// Removes only the first right whose ID matches. The break is required because
				// removing from a List while its foreach enumerator is still live makes the next
				// MoveNext throw an InvalidOperationException. CheckRights runs if del is given,
				// even when no right matched.
				foreach (Right right in _rights)
				{
					if (right.ID == id)
					{
						_rights.Remove(right);
						break;
					}
				}

				if (del != null)
					CheckRights(del);
			}

			/// <summary>
			/// Reads the cached flags and never looks at _rights, so the answer is only as fresh as
			/// the last CheckRights.
			/// </summary>
			public virtual new bool HasRight(RightType type)
			{
				string sender = "[" + getName() + ".HasRight]";

				if (_expertMode)
				{
					// In expert mode, each type in _rightType has its own flag. Any other type
					// logs a warning and returns false.
					for (int i = 0; i < _rightType.Length; i++)
						if (_rightType[i] == type)
							return _hasRight[i];

					_log.Warn( sender + " Unknown Right Type [ " + type + " ]" );
					return false;
				}
				else
					return _hasRight[_hasRight.Length - 1];
			}

			public new void UpdateTimeRange(long groupID, long newTimeRange)
			{
				UpdateTimeRange(groupID, newTimeRange, null);
			}

			/// <summary>
			/// Changes the TimeRange of every right belonging to groupID, then rechecks this
			/// subtree. It then recurses, so each child updates its own matching rights and
			/// rechecks its subtree in turn. As a result, deeper nodes are checked more than once.
			/// </summary>
			public new void UpdateTimeRange(long groupID, long newTimeRange, AuthDataChangedDelegate del)
			{
				foreach (Right right in _rights)
					if (right.GroupID == groupID)
						right.TimeRange = newTimeRange;

				CheckRights(del);

				foreach (IAuthMgrProxy.InternalAuthEntity child in Children)
					child.UpdateTimeRange(groupID, newTimeRange, del);
			}

			public new bool CheckRights()
			{
				return CheckRights(null);
			}

			/// <summary>
			/// Recomputes this node's flags, then its children's, and returns true if any flag in
			/// the subtree changed. The delegate is called with a node's ID only when that node's
			/// own flags changed. Parents must be evaluated before children because the children
			/// read the parent's HasRight.
			/// </summary>
			public virtual new bool CheckRights(AuthDataChangedDelegate del)
			{
				string sender = "[" + getName() + ".CheckRights]";

				if (_log.IsDebugEnabled)
					_log.Debug(sender +
						" expert = " + _expertMode +
						", id = " + ID +
						", name = " + Name +
						", del = " + (del == null ? "no delegate" : del.ToString()));

				bool anyChanged = false;
				bool changed = false;

				bool hasRight;
				// A type counts as held when at least one right of that type reports IsValid.
				// Invalid rights of the same type are skipped in the search for a valid one.
				for (int i = 0; i < _rightType.Length; i++)
				{
					// Find current entry
					hasRight = false;
					foreach (Right entry in _rights)
					{
						if (entry.Type == _rightType[i])
						{
							if (_log.IsDebugEnabled)
								_log.Debug(sender + " Checking Right [ " + entry.Type + " / " + entry.TimeRange + " ]");
							if (entry.IsValid())
							{
								if (_log.IsDebugEnabled)
									_log.Debug(sender + " Right is Valid");
								hasRight = true;
								break;
							}

							if (_log.IsDebugEnabled)
								_log.Debug(sender + " Right is not Valid");
						}
					}

					// Check RightType-Bit of parent
					if (Parent != null)
					{
                        // A child inherits from its parent: its flag is its own valid right OR the
                        // parent's HasRight for that type. In expert mode, for example, if a
                        // parent holds a valid Alarm right and the child has none, the child's
                        // Alarm flag still becomes true. In non-expert mode, the parent answers
                        // with its summary slot, so any right on the parent turns every flag of
                        // the child on.
                        if (_hasRight[i] != (hasRight || ((InternalAuthEntity)Parent).HasRight(_rightType[i])))
						{
							if (_log.IsDebugEnabled)
								_log.Debug(sender + " " + _rightType[i] + " changed");
							// The flag is toggled rather than assigned. This is correct because
							// the branch is entered only when the stored value differs from the
							// computed one.
							_hasRight[i] = !_hasRight[i];
							changed = true;
						}
					}
					else if (_hasRight[i] != hasRight)
					{
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " " + _rightType[i] + " changed");
						_hasRight[i] = !_hasRight[i];
						changed = true;
					}

					// changed is not reset for each type, so once one type has flipped, "did not
					// change" is no longer logged for the types after it.
					if (_log.IsDebugEnabled)
						if (!changed)
							if (_log.IsDebugEnabled)
								_log.Debug(sender + " " + _rightType[i] + " did not change");
				}

				// In non-expert mode, the per-type changes above are discarded, and only a flip of
				// the summary slot (index 14, after the 14 listed types) counts as this node's
				// change. If Alarm alone goes from false to true with the summary already true,
				// nothing is reported.
				if (!_expertMode)
				{
					changed = false;
					hasRight = false;
					for (int i = 0; i < _rightType.Length; i++)
						hasRight |= _hasRight[i];

					if (_hasRight[_hasRight.Length - 1] != hasRight)
					{
						_hasRight[_hasRight.Length - 1] = hasRight;
						changed = true;
					}
				}
				anyChanged |= changed;

				if (_log.IsDebugEnabled)
				{
					string rightInfo = " [ " + ID + " ] ";
					for (int i = 0; i < _rightType.Length; i++)
					{
						if (i > 0)
							rightInfo += " / ";
						rightInfo += _hasRight[i];
					}
					if (_log.IsDebugEnabled)
						_log.Debug(sender + rightInfo);
				}

				// Children are checked after this node's flags are final, so their inheritance
				// sees the new values. Their results feed the return value but do not trigger this
				// node's delegate call.
				foreach (IAuthMgrProxy.InternalAuthEntity child in Children)
				{
					anyChanged |= child.CheckRights(del);
				}

				if (changed)
				{
					if (del != null)
					{
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " Invoke delegate");
						del(ID);
					}
					else
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " No delegate");
				}
				
				return anyChanged;
			}
			#endregion

			/// <summary>
			/// The order of this array fixes the index of each type's flag in _hasRight.
			/// CameraPTZPriority is also a root-only global right, so on a root node HasRight
			/// answers it from the global flags.
			/// </summary>
			private readonly static RightType[] _rightType = new RightType[]{
				RightType.EntityTree,
                RightType.EntityConfiguration,
				RightType.RightAdministration,
				RightType.Alarm,
				RightType.Administrator,
                RightType.CameraRecorded,
				RightType.Versatile1,
				RightType.Versatile2,
				RightType.CameraPTZPriority,

				RightType.ReadI7Signals,
				RightType.WriteI7Signals,
				RightType.ReadI7Commands,
				RightType.WriteI7Commands,

                RightType.AVSDefault
			};
			
			/// <summary>
			/// One flag per entry of _rightType, plus a final summary slot used in non-expert mode.
			/// </summary>
			private readonly bool[] _hasRight = new bool[_rightType.Length + 1];

			public delegate void AuthDataChangedDelegate(long id);

			private bool _expertMode = false;

			private List<Right> _rights = new List<Right>();

			protected override string getName()
			{
				return "InternalAuthEntity<" + base.Name + ">";
			}
		}

		/// <summary>
		/// Root of the mirrored tree. It also tracks global rights (Place, CameraPTZPriority) that
		/// are evaluated only here, without any parent.
		/// </summary>
		protected class InternalRootAuthEntity : IAuthMgrProxy.InternalAuthEntity
		{
			private const string _class = "InternalRootAuthEntity";

			public InternalRootAuthEntity(IEntity master)
				:
				this(master, CoreServiceHelper.GetIAuthMgrProxy( master.InstallationID ).ExpertMode)
			{
			}

			public InternalRootAuthEntity(IEntity master, bool mode)
				:
				base(master, mode)
			{
				for (int i = 0; i < _globalRightType.Length; i++)
					_hasGlobalRight[i] = false;
			}

			protected override string getName()
			{
				return "InternalRootAuthEntity<" + base.Name + ">";
			}

			/// <summary>
			/// Tells whether a type is served from _hasGlobalRight instead of the per-type flags.
			/// </summary>
			protected bool isGlobalRight(RightType type)
			{
				for (int i = 0; i < _globalRightType.Length; i++)
				{
					if (_globalRightType[i] == type)
					{
						return true;
					}
				}

				return false;
			}

			#region InternalAuthEntity
			public override bool HasRight(RightType type)
			{
				string sender = "[" + getName() + ".HasRight]";

				// Global types are answered from the root's own flags in both modes. A child that
				// inherits CameraPTZPriority through Parent.HasRight therefore gets the root's
				// global flag.
				if (isGlobalRight(type))
				{
					for (int i = 0; i < _globalRightType.Length; i++)
					{
						if (_globalRightType[i] == type)
						{
							return _hasGlobalRight[i];
						}
					}

					_log.Warn(sender + " Unknown Right Type [ " + type + " ]");
					return false;
				}
				else
				{
					return base.HasRight(type);
				}
			}

			/// <summary>
			/// Updates the global flags from the root's rights, then runs the normal per-type
			/// check, which also recurses into the whole tree. The base call may already have
			/// called del with the root's ID, and this method calls it again when either part
			/// changed.
			/// </summary>
			public override bool CheckRights(AuthDataChangedDelegate del)
			{
				string sender = "[" + getName() + ".CheckRights]";

				bool changed = false;

				bool hasRight;
				for (int i = 0; i < _globalRightType.Length; i++)
				{
					// Find current entry
					hasRight = false;
					// Rights returns a copy, so the list cannot change underneath this loop.
					foreach (Right entry in Rights)
					{
						if (entry.Type == _globalRightType[i])
						{
							if (_log.IsDebugEnabled)
								_log.Debug(sender + " Checking Right [ " + entry.Type + " / " + entry.TimeRange + " ]");
							if (entry.IsValid())
							{
								if (_log.IsDebugEnabled)
									_log.Debug(sender + " Right is Valid");
								hasRight = true;
								break;
							}

							if (_log.IsDebugEnabled)
								_log.Debug(sender + " Right is not Valid");
						}
					}

				
					// Global flags depend only on the root's own rights; nothing is inherited.
					if (_hasGlobalRight[i] != hasRight)
					{
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " " + _globalRightType[i] + " changed");
						_hasGlobalRight[i] = !_hasGlobalRight[i];
						changed = true;
					}


				}
                // The result of base includes changes anywhere in the subtree, so a change in a
                // child also leads to del being called with the root's ID here.
                changed |= base.CheckRights(del);

				if (changed)
				{
					if (del != null)
					{
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " Invoke delegate");
						del(ID);
					}
					else
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " No delegate");
				}
				return changed;
			}
			#endregion
			/// <summary>
			/// Order fixes the index in _hasGlobalRight.
			/// </summary>
			private readonly static RightType[] _globalRightType = new RightType[]{
				RightType.Place,
					RightType.CameraPTZPriority
			};
			private readonly bool[] _hasGlobalRight = new bool[_globalRightType.Length];
			
		}

		private const string _class = "IAuthMgrProxy";

		private static readonly log4net.ILog _log = log4net.LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Per-entity callbacks, keyed by entity ID, each holding a combined multicast delegate.
		/// The dictionary is created lazily on first registration and every access happens under
		/// _idToEventHandlerLock.
		/// </summary>
		private Dictionary<long, AuthDataChangedHandler> _idToEventHandler;
		private object _idToEventHandlerLock = new Object();
		/// <summary>
		/// Current lifecycle state, checked by checkState and checkStates and by
		/// DeregisterForAuthDataChanged.
		/// </summary>
		protected ProxyState _state;
		/// <summary>
		/// Backing value for ExpertMode, which new InternalAuthEntity trees take over as their
		/// mode.
		/// </summary>
		protected bool _mode = false;
		
		protected bool _adEnabled = false;
		protected bool _adUsed = false;
		protected UserEntity _userEntity = null;
		protected UserInfo _userInfo = null;

		#region Events

		/// <summary>
		/// Each public event forwards add and remove to a private backing event, and the fire
		/// methods below invoke those backing events.
		/// </summary>
		private event Action<Guid> OnDisconnectedEvent;
		public event Action<Guid> OnDisconnected
		{
			add
			{
				OnDisconnectedEvent += value;
			}

			remove
			{
				OnDisconnectedEvent -= value;
			}
		}
		private event AuthDataChangedHandler OnAuthDataChangedEvent;
		public event AuthDataChangedHandler OnAuthDataChanged
		{
			add
			{
				OnAuthDataChangedEvent += value;
			}

			remove
			{
				OnAuthDataChangedEvent -= value;
			}
		}
		private event AuthDataChangedHandler OnAuthDataChangedCompleteEvent;
		public event AuthDataChangedHandler OnAuthDataChangedComplete
		{
			add
			{
				OnAuthDataChangedCompleteEvent += value;
			}
			remove
			{
				OnAuthDataChangedCompleteEvent -= value;
			}
		}
		private event IVSEventHandler OnAuthEventEvent;
		public event IVSEventHandler OnAuthEvent
		{
			add
			{
				OnAuthEventEvent += value;
			}
			remove
			{
				OnAuthEventEvent -= value;
			}
		}
		#endregion
		
		#region ClientMethodes

		/// <summary>
		/// Kept for older callers; it goes straight through to InitClient.
		/// </summary>
		[Obsolete( "Obsolete in 5.3.7. Use InitClient instead." )]
		public Error Init()
		{
			return Init(Configuration.Conf.Timeout);
		}

		[Obsolete("Obsolete in 5.3.7. Use InitClient instead.")]
		public Error Init(int timeout)
		{
			return InitClient(timeout);
		}

		/// <summary>
		/// The init overloads default to Configuration.Conf.Timeout, while the user and password
		/// overloads below use the proxy's own Timeout.
		/// </summary>
		public Error InitService()
		{
			return InitService(Configuration.Conf.Timeout);
		}

		public abstract Error InitService(int timeout);

		public Error InitClient()
		{
			return InitClient(Configuration.Conf.Timeout);
		}
		
		public abstract Error InitClient(int timeout);

		public IAsyncResult BeginInitClient(Action<Error> cb)
		{
			return BeginInitClient(cb, Configuration.Conf.Timeout);
		}

		public abstract IAsyncResult BeginInitClient(Action<Error> cb, int timeout);

		public IAsyncResult BeginInitService(Action<Error> cb)
		{
			return BeginInitService(cb, Configuration.Conf.Timeout);
		}

		public abstract IAsyncResult BeginInitService(Action<Error> cb, int timeout);

		public abstract void Dispose();

		#endregion

		#region Netz

		public Guid InstallationID { get; protected set; }
		
		public int Timeout
		{
			get
			{
				return getTimeout();
			}
		}

		protected abstract int getTimeout();

		public string HostInfo
		{
			get
			{
				return hostInfo();
			}
		}

		protected abstract string hostInfo();

		public bool Enabled
		{
			get
			{
				return isEnabled();
			}
		}
		
		protected abstract bool isEnabled();

		public abstract Error Ping();

		public abstract Error OpenPersistentServerConnection();

		public abstract void ClosePersistentServerConnection();

		#endregion
		#region UserInformation

		public bool ActiveDirectoryEnabled
		{
			get
			{
				return _adEnabled;
			}
		}

		public bool ActiveDirectoryUsed
		{
			get
			{
				return _adUsed;
			}
		}

		public abstract string ActiveDirectoryUsername { get; protected set; }

		public UserEntity UserEntity
		{
			get
			{
				return _userEntity;
			}
		}

		public UserInfo UserInfo
		{
			get
			{ 
				return _userInfo;
			}
		}

		/// <summary>
		/// Returns a copy of the current user's groups. A null list makes the ArrayList constructor
		/// throw an ArgumentNullException.
		/// </summary>
		public ArrayList Groups
		{
			get
			{
				return new ArrayList(_groupsOfCurrentUser);
			}
		}

		/// <summary>
		/// Reads _userInfo directly, so it needs a user to have been set first.
		/// </summary>
		public System.DateTime PasswordExpireTime
		{
			get
			{
				return _userInfo.ExpireTime;
			}
		}

		/// <summary>
		/// The password is treated as expiring when PassExpireTime is positive; zero or below means
		/// it never expires.
		/// </summary>
		public bool PasswordExpires
		{
			get 
			{
				return _userInfo.PassExpireTime > 0;
			}
		}

		/// <summary>
		/// True when any of the current user's groups has the ID Constants.ID_ADMIN_GROUP. It needs
		/// _groupsOfCurrentUser to be set.
		/// </summary>
		public bool IsAdmin
		{
			get
			{
                for (int i = 0; i < _groupsOfCurrentUser.Count; i++)
					if (_groupsOfCurrentUser[i].GroupID == Constants.ID_ADMIN_GROUP)
						return true;

				return false;
			}
		}

		public abstract ITimeRange GetTimeRange(long id);

		public abstract ArrayList GetAllTimeRanges();

		public abstract string GetUserName(long userID);

		/// <summary>
		/// The overloads without pass2 pass null and use the proxy's Timeout.
		/// </summary>
		public Error SetUser(string user, string pass)
		{
			return SetUser(user, pass, null, Timeout);
		}

		public Error SetUser(string user, string pass, string pass2)
		{
			return SetUser(user, pass, pass2, Timeout);
		}

		public abstract Error SetUser(string user, string pass, string pass2, int timeout);

		public Error SetActiveDirectoryUser()
		{
			return SetActiveDirectoryUser(Timeout);
		}

		public abstract Error SetActiveDirectoryUser(int timeout);

		public IAsyncResult BeginSetUser(Action<Error> cb, string user, string pass)
		{
			return BeginSetUser(cb, user, pass, null, Timeout);
		}

		public IAsyncResult BeginSetUser(Action<Error> cb, string user, string pass, string pass2)
		{
			return BeginSetUser(cb, user, pass, pass2, Timeout);
		}

		public abstract IAsyncResult BeginSetUser(Action<Error> cb, string user, string pass, string pass2, int timeout);

		public IAsyncResult BeginSetActiveDirectoryUser(Action<Error> cb)
		{
			return BeginSetActiveDirectoryUser(cb, Timeout);
		}

		public abstract IAsyncResult BeginSetActiveDirectoryUser(Action<Error> cb, int timeout);

		/// <summary>
		/// Discards the UserEntity the abstract overload returns. The protected overloads below
		/// hand it back to subclasses.
		/// </summary>
		public Error IsAuthorized(string user, string pass)
		{
			UserEntity userEntity = null;
			return IsAuthorized(user, pass, null, Timeout, out userEntity);
		}

		public Error IsAuthorized(string user, string pass, string pass2)
		{
			UserEntity userEntity = null;
			return IsAuthorized(user, pass, pass2, Timeout, out userEntity);
		}

		protected Error IsAuthorized(string user, string pass, out UserEntity userEntity)
		{
			return IsAuthorized(user, pass, null, Timeout, out userEntity);
		}

		protected Error IsAuthorized(string user, string pass, string pass2, out UserEntity userEntity)
		{
			return IsAuthorized(user, pass, pass2, Timeout, out userEntity);
		}

		public abstract Error IsAuthorized(string user, string pass, string pass2, int timeout, out UserEntity userEntity);

		public abstract Error IsAuthorizedWithMD5Pass(string user, string pass, string pass2, int timeout, out UserEntity userEntity);

		public IAsyncResult BeginIsAuthorized(Action<Error> cb, string user, string pass)
		{
			return BeginIsAuthorized(cb, user, pass, null, Timeout);
		}

		public IAsyncResult BeginIsAuthorized(Action<Error> cb, string user, string pass, string pass2)
		{
			return BeginIsAuthorized(cb, user, pass, pass2, Timeout);
		}

		public abstract IAsyncResult BeginIsAuthorized(Action<Error> cb, string user, string pass, string pass2, int timeout);

		public Error IsAdministrator(string user, string pass)
		{
			return IsAdministrator(user, pass, (string)null, Timeout);
		}

		public Error IsAdministrator(string user, string pass, string pass2)
		{
			return IsAdministrator(user, pass, pass2, Timeout);
		}

		public abstract Error IsAdministrator(string user, string pass, string pass2, int timeout);

		public IAsyncResult BeginIsAdministrator(Action<Error> cb, string user, string pass)
		{
			return BeginIsAdministrator(cb, user, pass, (string)null, Timeout);
		}

		public IAsyncResult BeginIsAdministrator(Action<Error> cb, string user, string pass, string pass2)
		{
			return BeginIsAdministrator(cb, user, pass, pass2, Timeout);
		}

		public abstract IAsyncResult BeginIsAdministrator(Action<Error> cb, string user, string pass, string pass2, int timeout);

		public Error UpdatePassword(long id, string passwd)
		{
			return UpdatePassword(id, passwd, null);
		}

		public Error UpdatePassword(long id, string passwd, string passwd2)
		{
			return UpdatePassword(id, passwd, passwd2, Timeout);
		}

		public abstract Error UpdatePassword(long id, string passwd, string passwd2, int timeout);

		public Error UpdateActiveDirectoryPassword(string passwd)
		{
			return UpdateActiveDirectoryPassword(passwd, Timeout);
		}

		public abstract Error UpdateActiveDirectoryPassword(string passwd, int timeout);

		public IAsyncResult BeginUpdatePassword(Action<Error> cb, long id, string passwd)
		{
			return BeginUpdatePassword(cb, id, passwd, null);
		}

		public IAsyncResult BeginUpdatePassword(Action<Error> cb, long id, string passwd, string passwd2)
		{
			return BeginUpdatePassword(cb, id, passwd, passwd2, Timeout);
		}

		public abstract IAsyncResult BeginUpdatePassword(Action<Error> cb, long id, string passwd, string passwd2, int timeout);

		public IAsyncResult BeginUpdateActiveDirectoryPassword(Action<Error> cb, string passwd)
		{
			return BeginUpdateActiveDirectoryPassword(cb, passwd, Timeout);
		}

		public abstract IAsyncResult BeginUpdateActiveDirectoryPassword(Action<Error> cb, string passwd, int timeout);

		public abstract bool HasRight(long id, RightType type);

		public abstract bool HasRightForArchive();

		public abstract bool HasPTZPriority();

		public abstract void Notify(IVSEventArgs args);

		/// <summary>
		/// Returns true as soon as any listed type is held for the entity. An empty array returns
		/// false.
		/// </summary>
		public virtual bool HasRight(long id, RightType[] types)
		{
			for (int i = 0; i < types.Length; i ++)
				if (HasRight(id, types[i]))
					return true;
			return false;
		}

		public ProxyState State
		{
			get
			{
				return _state;
			}
		}

		/// <summary>
		/// Returns false and logs an error when the proxy is not in the expected state. It does not
		/// throw.
		/// </summary>
		protected bool checkState(ProxyState state, string sender)
		{
			if (_state != state)
			{
				_log.Error(
					sender + 
					" Bad State [ " +
					_state +
					" ], should be " +
					state);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Succeeds if the current state is any of the given ones. On failure, it logs every
		/// allowed state, or notes that none were given.
		/// </summary>
		protected bool checkStates(ProxyState[] states, string sender)
		{
			for (int i = 0; i < states.Length; i++)
				if (_state == states[i])
					return true;

			string states_txt = (states.Length == 0 ? " no states given" : "");
			for (int i = 0; i < states.Length; i++)
				states_txt += " " + states[i];
			_log.Error(
				sender +
				" Bad State [ " +
				_state +
				" ], should be one of" +
				states_txt);

			return false;
		}

		public bool ExpertMode
		{
			get
			{
				return _mode;
			}
		}

		/// <summary>
		/// Adds a callback for one entity ID. Callbacks for the same ID are chained into one
		/// multicast delegate, so registering the same callback twice makes it run twice.
		/// </summary>
		public void RegisterForAuthDataChanged(long entityID, AuthDataChangedHandler callback)
		{
			string sender = "[" + getName() + ".RegisterForAuthDataChanged]";

			if (_log.IsDebugEnabled)
				_log.Debug(sender +
					" entityID = " + entityID
					);

			AuthDataChangedHandler d;
			lock (_idToEventHandlerLock)
			{
				if (_idToEventHandler == null)
				{
					if (_log.IsDebugEnabled)
						_log.Debug(sender + " Create new Hashtable");
					_idToEventHandler = new Dictionary<long, AuthDataChangedHandler>();
				}

				if (_idToEventHandler.ContainsKey(entityID))
				{
					if (_log.IsDebugEnabled)
						_log.Debug(sender + " Add Callback to existing Handler");

					d = _idToEventHandler[entityID];
					// A stored null is only logged. Adding to null yields the callback alone, so
					// registration still succeeds.
					if (d == null)
						_log.Warn(sender + " Nullpointer");

					d += callback;
					_idToEventHandler[entityID] = d;

					if (_log.IsDebugEnabled)
						_log.Debug(sender + " Having a InvokationList of size " + d.GetInvocationList().Length);
				}
				else
				{
					if (_log.IsDebugEnabled)
						_log.Debug(sender + " first registration for this id");
					_idToEventHandler[entityID] = callback;
				}
			}
		}
		
		/// <summary>
		/// Removes a callback for one entity ID. A disposed proxy, a missing dictionary, an unknown
		/// ID or a null entry each log a message and return without error.
		/// </summary>
		public void DeregisterForAuthDataChanged(long entityID, AuthDataChangedHandler callback)
		{
			string sender = "[" + getName() + ".DeregisterForAuthDataChanged]";

			if (_log.IsDebugEnabled)
				_log.Debug(sender + 
					" entityID = " + entityID
					);

			if (_state == ProxyState.Disposed)
			{
				_log.Warn(sender + " Calling methods on disposed proxy");
				return;
			}

			AuthDataChangedHandler d;
			lock (_idToEventHandlerLock)
			{
				if (_idToEventHandler == null)
				{
					_log.Info(sender + " No hashtable, perhaps timing issues during reconnect");
					return;
				}

				if (!_idToEventHandler.ContainsKey(entityID))
				{
					_log.Info(sender + " Try to deregister from unregistered entity [ " + entityID + " ]");
					return;
				}

				d = _idToEventHandler[entityID];
				if (d == null)
				{
					_log.Warn(sender + " Try to Deregister from non-existing Handler [ " + entityID + " ]");
					return;
				}

				// Delegate subtraction gives null once the last callback is removed. In that case
				// the ID is dropped from the dictionary, so a later registration starts fresh.
				d -= callback;
				if (d == null || d.GetInvocationList() == null || d.GetInvocationList().Length == 0)
					_idToEventHandler.Remove(entityID);
				else
					_idToEventHandler[entityID] = d;
			}
		}

		/// <summary>
		/// Raises OnAuth. With debug logging on, each subscriber is logged and called one by one;
		/// otherwise the whole multicast delegate goes to Utilities.CallDelegate at once.
		/// </summary>
		protected void fireAuthEvent(IVSEventArgs args)
		{
			string sender = "[" + getName() + ".fireAuthEvent]";

            if (_log.IsDebugEnabled)
				_log.Debug(sender + " " + args);

			if (OnAuthEventEvent != null)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug(sender + " Having " + OnAuthEventEvent.GetInvocationList().Length + " delegates");
					foreach (IVSEventHandler del in OnAuthEventEvent.GetInvocationList())
					{
                        _log.Debug(sender + " Calling " + del.Target + " " + del.Method);
						Utilities.CallDelegate(sender, del, args);
					}
				}
				else
				{
					Utilities.CallDelegate(sender, OnAuthEventEvent, args);
				}
			}
			else
			{
                if (_log.IsDebugEnabled)
					_log.Debug(sender + " No IVSHandler registered");
			}
		}

		protected void fireAuthDataChangedComplete()
		{
			string sender = "[" + getName() + ".fireAuthDataChangedComplete]";

            if (_log.IsDebugEnabled)
				_log.Debug(sender);

			if (OnAuthDataChangedCompleteEvent != null)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug(sender + " Having " + OnAuthDataChangedCompleteEvent.GetInvocationList().Length + " delegates");
					foreach (AuthDataChangedHandler del in OnAuthDataChangedCompleteEvent.GetInvocationList())
					{
						_log.Debug(sender + " Calling " + del.Target + " " + del.Method);
						// The completion event carries -1 as the ID because it refers to no single
						// entity.
						Utilities.CallDelegate(sender, del, this, new AuthDataChangedEventArgs(InstallationID, -1));
					}
				}
				else
				{
					Utilities.CallDelegate(sender, OnAuthDataChangedCompleteEvent, this, new AuthDataChangedEventArgs(InstallationID, -1));
				}
			}
			else
			{
                if (_log.IsDebugEnabled)
					_log.Debug(sender + " No AuthDataChangedHandler registered");
			}
		}

		/// <summary>
		/// Notifies the global subscribers first, then those registered for this specific ID.
		/// </summary>
		protected void fireAuthDataChanged(long id)
		{
			string sender = "[" + getName() + ".fireAuthDataChanged]";

            if (_log.IsDebugEnabled)
				_log.Debug(sender + " id = " + id);

			fireAuthDataChangedMulti(id);
			fireAuthDataChangedSingle(id);
		}

		protected void fireAuthDataChangedMulti(long id)
		{
			string sender = "[" + getName() + ".fireAuthDataChangedMulti]";

			if (_log.IsDebugEnabled)
				_log.Debug(sender + " id = " + id);

			if (OnAuthDataChangedEvent != null)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug(sender + " Having " + OnAuthDataChangedEvent.GetInvocationList().Length + " delegates");
					foreach (AuthDataChangedHandler del in OnAuthDataChangedEvent.GetInvocationList())
					{
						if (_log.IsDebugEnabled)
							_log.Debug(sender + " Calling " + del.Target + " " + del.Method);
						Utilities.CallDelegate(sender, del, this, new AuthDataChangedEventArgs(InstallationID, id));
					}
				}
				else
				{
					Utilities.CallDelegate(sender, OnAuthDataChangedEvent, this, new AuthDataChangedEventArgs(InstallationID, id));
				}
			}
			else
			{
                if (_log.IsDebugEnabled)
					_log.Debug(sender + " No AuthDataChangedHandler registered");
			}
		}

		protected void fireAuthDataChangedSingle(long id)
		{
			string sender = "[" + getName() + ".fireAuthDataChangedSingle]";

            if (_log.IsDebugEnabled)
				_log.Debug(sender + " id = " + id);

			// Only the lookup runs under the lock. Delegates are immutable, so the fetched value
			// can be invoked after the lock is released, and callbacks never run while the lock is
			// held.
			AuthDataChangedHandler d = null;
			lock (_idToEventHandlerLock)
			{
				if (_idToEventHandler == null)
				{
					_log.Info(sender + " Hashtable not initialized");
					return;
				}

				_idToEventHandler.TryGetValue(id, out d);
			}

			if (d != null)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug(sender + " Having " + d.GetInvocationList().Length + " delegates");
					foreach (AuthDataChangedHandler del in d.GetInvocationList())
					{
						_log.Debug(sender + " Calling " + del.Target + " " + del.Method);
						Utilities.CallDelegate(sender, del, this, new AuthDataChangedEventArgs(InstallationID, id));
					}
				}
				else
				{
					Utilities.CallDelegate(sender, d, this, new AuthDataChangedEventArgs(InstallationID, id));
				}
			}
			else
			{
                if (_log.IsDebugEnabled)
					_log.Debug(sender + " No AuthDataChangedHandler registered");
			}
		}

		/// <summary>
		/// Passes the installation ID so a listener that watches several proxies can tell which one
		/// disconnected.
		/// </summary>
		protected void fireDisconnected()
		{
			string sender = "[" + getName() + ".fireDisconnected]";

			_log.Info(sender);

			if (OnDisconnectedEvent != null)
			{
				Utilities.CallDelegate(sender, OnDisconnectedEvent, InstallationID);
			}
			else
			{
				_log.Warn("No DisconnectedHandler registered");
			}
		}
		#endregion

		protected DirectoryEntry _userEntry;

		protected List<GroupEntity> _groupsOfCurrentUser;

		/// <summary>
		/// Used as the prefix in log messages. Subclasses override it to identify themselves.
		/// </summary>
		protected virtual string getName()
		{
			return _class;
		}
	}
}

/*
 * User and group entities, plus virtual variants that add groups and a rights tree. The copy
 * constructors let Entity copy the master, then carry UserID or GroupID, TimeID and Enabled. The
 * rights tree runs VirtualRights, VirtualRightElement, VirtualRightEntry, with each level an
 * XML-serialized ArrayList. Each new entry starts with eight rights set to None.
 */
using System;
using System.Xml.Serialization;
using log4net;

namespace SolneDor.IVS.Globals
{
	public class UserEntity : Entity
	{
		#region id
		/// <summary>
		/// Alias for Entity's ID: reading or writing it reads or writes ID.
		/// </summary>
		public long EntityID
		{
			get { return ID; }
			set { ID = value; }
		}
		#endregion

		#region user id
		private long _userID;
		public long UserID
		{
			get { return _userID; }
			set { _userID = value; }
		}
		#endregion
		#region constructors
		/// <summary>
		/// Defaults are empty name, id, user id and media id of -1, and enabled.
		/// </summary>
		public UserEntity() : this(-1L, "", -1L, -1L, true) { }
		public UserEntity(long id, string name, long userID, long mediaID, bool enabled) : base(id, name, EntityType.User, mediaID)
		{
			this._userID = userID;
			this.Enabled = enabled;
		}
		public UserEntity(UserEntity master) : base(master)
		{
			this.UserID = master.UserID;
			this.Enabled = master.Enabled;
		}
		#endregion
		#region overrides
		public override string ToString()
		{
			// base.GetType() still returns the runtime type, so a VirtualUserEntity prints its own
			// class name.
			string ret = "[" + base.GetType().Name + "] Name = " + (Name == null ? "null" : Name);
			ret += ", UserID = " + this._userID;
			ret += ", ID = " + ID;
			ret += ", Enabled = " + Enabled;
			return ret;
		}
		#endregion
	}
	public class VirtualUserEntity : UserEntity
	{
		#region attributes
		#region password
		public bool UseSecondPassword;
		public int PasswordExpireInterval;
		public DateTime LastPasswordChange;
		#endregion
		#region groups
		/// <summary>
		/// Written as a Groups element holding one Group string element per item.
		/// </summary>
		[System.Xml.Serialization.XmlArray("Groups")]
		[System.Xml.Serialization.XmlArrayItem("Group", typeof(String))]
		public System.Collections.ArrayList Groups = new System.Collections.ArrayList();
		#endregion
		#region rights
		public VirtualRights Rights = new VirtualRights();
		#endregion
		#endregion
		#region constructors
		public VirtualUserEntity() { }
		public VirtualUserEntity(long id, string name, long userID, long mediaID, bool enabled) : base(id, name, userID, mediaID, enabled) { }
		public VirtualUserEntity(UserEntity master) : base(master) { }
		#endregion
		#region overrides
		public override string ToString()
		{
			// A null Groups list prints as 0 groups.
			return base.ToString() + ", " + (Groups == null ? "0" : Groups.Count.ToString()) + " groups";
		}
		#endregion
	}
	public class GroupEntity : Entity
	{
		/// <summary>
		/// Group IDs the server gives fixed groups (IAuthMgrProxy.IsAdmin tests 1020).
		/// </summary>
		public enum IntStatus : long
		{
			ADMINISTRATORS = 1020
		}

		#region id
		/// <summary>
		/// Alias for Entity's ID, like UserEntity.EntityID.
		/// </summary>
		public long EntityID
		{
			get { return ID; }
			set { ID = value; }
		}
		#endregion

		#region user id
		private long _groupID;
		public long GroupID
		{
			get { return _groupID; }
			set { _groupID = value; }
		}
		#region timeid
		private long _timeID;
		public long TimeID
		{
			get { return _timeID; }
			set { _timeID = value; }
		}
		#endregion
		#region digitalinputid
		private long _digitalInputID;
		public long DigitalInputID
		{
			get { return _digitalInputID; }
			set { _digitalInputID = value; }
		}
		#endregion
		#endregion
		#region constructors
		public GroupEntity() : this(-1L, "", -1L, -1L, -1L, true) { }
		/// <summary>
		/// The third parameter, named userID, sets GroupID; none of the constructors sets
		/// DigitalInputID, which stays 0.
		/// </summary>
		public GroupEntity(long id, string name, long userID, long timeID, long mediaID, bool enabled) : base(id, name, EntityType.Group, mediaID)
		{
			this._groupID = userID;
			this._timeID = timeID;
			this.Enabled = enabled;
		}
		public GroupEntity(GroupEntity master) : base(master)
		{
			this.GroupID = master.GroupID;
			this.TimeID = master.TimeID;
			this.Enabled = master.Enabled;
		}
		#endregion
		#region overrides
		public override string ToString()
		{
			string ret = "[" + base.GetType().Name + "] Name = " + (Name == null ? "null" : Name);
			ret += ", GroupID = " + this._groupID;
			// Negative ids print as " undefined" with a leading space, so a default group shows
			// "TimeID =  undefined", while a DigitalInputID of 0 prints as 0.
			ret += ", TimeID = " + (this._timeID < 0 ? " undefined" : "" + this._timeID);
			ret += ", InputID = " + (this._digitalInputID < 0 ? " undefined" : "" + this._digitalInputID);
			ret += ", ID = " + ID;
			ret += ", Type = " + Type;
			return ret;
		}
		#endregion
	}
	public class VirtualGroupEntity : GroupEntity
	{
		#region attributes
		#region rights
		public VirtualRights Rights = new VirtualRights();
		#endregion
		#endregion
		#region constructors
		public VirtualGroupEntity() { }
		public VirtualGroupEntity(GroupEntity master) : base(master) { }
		#endregion
	}
	public class VirtualRights
	{
		#region description
		public String Description;
		#endregion
		#region settings
		public Boolean UseActiveDirectory;
		public Boolean UseEventEvaluation;
		public Boolean UseCITMode;
		#endregion

		#region VirtualRightElements
		[System.Xml.Serialization.XmlArray("VirtualRightElements")]
		[System.Xml.Serialization.XmlArrayItem("VirtualRightElement", typeof(VirtualRightElement))]
		public System.Collections.ArrayList VirtualRightElements = new System.Collections.ArrayList();
		#endregion
	}

	public class VirtualRightElement
	{
		public System.String Path = "Unnnamed";

		#region VirtualRightEntries
		[System.Xml.Serialization.XmlArray("VirtualRightEntries")]
		[System.Xml.Serialization.XmlArrayItem("VirtualRightEntry", typeof(VirtualRightEntry))]
		public System.Collections.ArrayList VirtualRightEntries = new System.Collections.ArrayList();
		#endregion
	}

	public class VirtualRightEntry
	{
		private const int NUMBER_OF_RIGHTS = 8;
		public Int64 ID = new Int64();

		/// <summary>
		/// The field initializer creates VirtualRightTypes before this body runs, so the loop fills
		/// it with eight None entries, one per right.
		/// </summary>
		public VirtualRightEntry()
		{
			//init Arrays

			for (int i = 0; i < NUMBER_OF_RIGHTS; i++)
			{
				VirtualRightTypes.Add(VirtualRightType.None);
			}
		}

		#region VirtualRightTypes
		/// <summary>
		/// The capacity of 8 only presizes the list; the constructor adds the eight entries.
		/// </summary>
		[System.Xml.Serialization.XmlArray("VirtualRightTypes")]
		[System.Xml.Serialization.XmlArrayItem("VirtualRightType", typeof(VirtualRightType))]
		public System.Collections.ArrayList VirtualRightTypes = new System.Collections.ArrayList(NUMBER_OF_RIGHTS);
		#endregion
	}
}

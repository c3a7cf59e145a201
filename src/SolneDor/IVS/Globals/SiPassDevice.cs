/*
 * Declares DeviceEntity, the base for device entities, and SiPassDevice, which holds credentials,
 * REID and a list of event groups. doCopy copies these onto a fresh instance and builds a new
 * SiPassEventGroup per group with its own EventTypes list. IsAffectedBy reports a dependency when
 * the base class does or when the given ID equals REID.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class DeviceEntity : Entity
    {
        /// <summary>
        /// Without arguments, a device starts with ID -1, the name unnamed, and the generic Device
        /// type and media ID.
        /// </summary>
        public DeviceEntity() : this(-1, "unnamed", EntityType.Device, (long)EntityMediaID.Device) { }
        public DeviceEntity(long id, string name, EntityType type, long mediaID) : base(id, name, type, mediaID) { }
    }
    public class SiPassDevice : DeviceEntity
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "TDSIDevice";

        protected override string getName() { return "TDSIDevice<" + this.Name + "/" + this.ID + ">"; }

		public List<SiPassEventGroup> EventGroups = new List<SiPassEventGroup>();
		public long REID = 0;
		public string User;
		public string Pass;

		public SiPassDevice():base(-1, "SiPass", EntityType.SiPassDevice, (long) EntityMediaID.TDSI_Device)
		{}
 
		protected override IEntity createCopy()
		{
			return new SiPassDevice();
		}

		protected override void doCopy(ref IEntity copy)
		{
			if(copy is SiPassDevice) 
			{
				SiPassDevice copySiPassDevice = (copy as SiPassDevice);
				copySiPassDevice.REID = this.REID;
				copySiPassDevice.User = this.User;
				copySiPassDevice.Pass = this.Pass;

				//SiPass Event Groups
				foreach(SiPassEventGroup group in this.EventGroups)
				{
					SiPassEventGroup c = new SiPassEventGroup();
					c.Name = group.Name;
					c.ID = group.ID;
					c.EventTypes.AddRange(group.EventTypes);

					copySiPassDevice.EventGroups.Add(c);
				}
			}

			base.doCopy(ref copy);
		}

		public override bool IsAffectedBy(long entityID)
		{
			string _functionName = "[" + getName() + string.Format(".IsAffectedBy]");

			_log.Debug(_functionName + " " + entityID);

			// call parent
			if(base.IsAffectedBy(entityID))
			{
				return true;
			}
			
			//SiPass
			if(this.REID == entityID)
			{
				return true;
			}

			_log.Debug(_functionName + " return false");
			return false;
		}
	}
	public class SiPassEventGroup
	{
		public string Name;
		public long ID;
		public List<long> EventTypes;

		public SiPassEventGroup()
		{
			this.Name = string.Empty;
			// Starts with an empty name, ID 1000000 and no event types.
			this.ID = 1000000;
			this.EventTypes = new List<long>();
		}

		public override string ToString()
		{
			return this.Name;
		}
	}
}

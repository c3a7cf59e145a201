/*
 * Describes a counting machine device reached at MachineHost and MachinePort, with the IDs of its
 * cameras in Cams. doCopy copies host, port, bus and camera IDs onto a fresh instance from
 * createCopy. IsAffectedBy reports a dependency when the base class does or when the given ID is
 * among Cams.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
    public class AutomaticTellingMachine : DeviceEntity
    {
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "CountingMachine";
        public const int MAX_CAMS = 3;

        protected override string getName() { return "CountingMachine<" + this.Name + "/" + this.ID + ">"; }

        /// <summary>
        /// Derived from host and port; for example, host gate and port 80 give gate:80. Assignments
        /// to this property are ignored.
        /// </summary>
        public string MachineNumber 
        {
            get { return string.Format("{0}:{1}", this.MachineHost, this.MachinePort); }
            set { }
        }
        public string MachineHost = "";
		public int MachinePort = 80;
		public string Bus = "";
        public List<long> Cams= new List<long>();

		public AutomaticTellingMachine()
		{
			Type = EntityType.AutomaticTellingMachine;
			MediaID = -1;
		}
 
		protected override IEntity createCopy()
		{
			return new AutomaticTellingMachine();
		}

		protected override void doCopy(ref IEntity copy)
		{
			if(copy is AutomaticTellingMachine) 
			{
				AutomaticTellingMachine copyhmd = (copy as AutomaticTellingMachine);
				
				copyhmd.MachineHost = MachineHost;
				copyhmd.MachinePort = MachinePort;
				copyhmd.Bus = Bus;
				// Clearing and then adding gives the copy its own list holding the same IDs,
				// instead of sharing this list.
				copyhmd.Cams.Clear();
				copyhmd.Cams.AddRange(Cams);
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
			
			foreach(long id in this.Cams)
			{
				if(id == entityID)
				{
					return true;
				}
			}

			_log.Debug(_functionName + " return true");

			return false;
		}
 }
}

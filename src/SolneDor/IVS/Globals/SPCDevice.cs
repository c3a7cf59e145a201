/*
 * Models an SPC device with its network settings and a list of event groups, plus the event types
 * those groups may hold. doCopy copies the settings and builds a new SPCEventGroup for each group,
 * so the copy can change its groups without touching the source. IsAffectedBy reports a dependency
 * when the base class does or when the given ID equals REID. SPCEventType exposes its fixed values
 * through GetAllValues, and an SPCEventGroup can be seeded from one of them.
 */
using System.Collections.Generic;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
    public class SPCDevice : DeviceEntity
    {
        public const int NUMBER_OF_AREAS = 32;

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "SPCDevice";

        protected override string getName() { return "SPCDevice<" + this.Name + "/" + this.ID + ">"; }

        public List<SPCEventGroup> EventGroups = new List<SPCEventGroup>();
        public long REID = 0;
        public int LocalPort = 60027;
        public int SourceID = 0;
        public int DestinationID = 777777;

        public SPCDevice() : base(-1, "SPC", EntityType.SPCDevice, (long)EntityMediaID.SPC_Device) { }

        protected override IEntity createCopy()
        {
            return new SPCDevice();
        }

        protected override void doCopy(ref IEntity copy)
        {
            if (copy is SPCDevice)
            {
                SPCDevice copySPCDevice = (copy as SPCDevice);
                copySPCDevice.REID = this.REID;
                copySPCDevice.LocalPort = this.LocalPort;
                copySPCDevice.SourceID = this.SourceID;
                copySPCDevice.DestinationID = this.DestinationID;

                //SPC Event Groups
                foreach (SPCEventGroup group in this.EventGroups)
                {
                    SPCEventGroup newSPCEventGroup = new SPCEventGroup();
                    newSPCEventGroup.Name = group.Name;
                    newSPCEventGroup.ID = group.ID;
                    newSPCEventGroup.EventTypes.AddRange(group.EventTypes);
                    copySPCDevice.EventGroups.Add(newSPCEventGroup);
                }
            }
            base.doCopy(ref copy);
        }

        public override bool IsAffectedBy(long entityID)
        {
            string _functionName = "[" + getName() + string.Format(".IsAffectedBy]");

            _log.Debug(_functionName + " " + entityID);

            // call parent
            if (base.IsAffectedBy(entityID))
            {
                return true;
            }

            //SPC
            if (this.REID == entityID)
            {
                return true;
            }

            _log.Debug(_functionName + " return false");
            return false;
        }
    }
    public class SPCEventGroup
    {
        public string Name;
        public int ID;
        public List<string> EventTypes;

        public SPCEventGroup()
        {
            this.Name = string.Empty;
            // 1000000 is the default ID for a group built without an event type.
            this.ID = 1000000;
            this.EventTypes = new List<string>();
        }

        /// <summary>
        /// Takes the formatted text from SPCEventType.ToString as its name, for example
        /// "&lt;text&gt; (BA)". It also takes the type's ID, and the type's code becomes its single
        /// event type.
        /// </summary>
        public SPCEventGroup(SPCEventType type)
        {
            this.Name = type.ToString();
            this.ID = type.ID;
            this.EventTypes = new List<string>();
            EventTypes.Add(type.Value);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
    public class SPCEventType
    {
        public string Value;
        public int ID;

        private const string BurglaryAlarm = "BA";
        private const string PanicAlarm = "PA";
        
        public SPCEventType()
        {
        }

        private SPCEventType(string value, int id)
        {
            this.Value = value;
            this.ID = id;
        }

        /// <summary>
        /// Returns all possible EventTypes.
        /// </summary>
        public static IEnumerable<SPCEventType> GetAllValues()
        {
            // Each enumeration creates fresh instances: BA with ID 1, then PA with ID 2.
            yield return new SPCEventType(SPCEventType.BurglaryAlarm, 1);
            yield return new SPCEventType(SPCEventType.PanicAlarm, 2);
        }

        public override string ToString()
        {
            // Fetches text from Constants.GetString under the key SPCEventType.<code>, for example
            // SPCEventType.BA, and appends the code in brackets, giving "<text> (BA)".
            return string.Format("{0} ({1})",
                Constants.GetString("SPCEventType." + this.Value),
                this.Value);
        }
    }
}

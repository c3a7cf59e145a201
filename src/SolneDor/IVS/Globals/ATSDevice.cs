/*
 * Holds the settings of one ATS device entity and takes part in the entity copy and dependency
 * checks. createCopy makes an empty instance, and doCopy fills it with REID, OHPort and CentralID
 * before handing on to the base copy. IsAffectedBy reports a dependency when the base class does
 * or when the given ID equals REID.
 */
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
    public class ATSDevice : DeviceEntity
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "ATSDevice";

        /// <summary>
        /// Builds the log prefix; for example, name Panel and ID 7 give ATSDevice&lt;Panel/7&gt;,
        /// which IsAffectedBy wraps as [ATSDevice&lt;Panel/7&gt;.IsAffectedBy].
        /// </summary>
        protected override string getName() { return "ATSDevice<" + this.Name + "/" + this.ID + ">"; }

        public long REID = 0;
        public int CentralID = 0;
        public int OHPort = 60030;

        public ATSDevice() : base(-1, "SPC", EntityType.ATSDevice, (long)EntityMediaID.SPC_Device) { }

        protected override IEntity createCopy()
        {
            return new ATSDevice();
        }

        protected override void doCopy(ref IEntity copy)
        {
            if (copy is ATSDevice)
            {
                ATSDevice copyATSDevice = (copy as ATSDevice);
                copyATSDevice.REID = this.REID;
                copyATSDevice.OHPort = this.OHPort;
                copyATSDevice.CentralID = this.CentralID;
            }
            base.doCopy(ref copy);
        }

        /// <summary>
        /// The base check runs first, so a base match returns true before REID is compared.
        /// </summary>
        public override bool IsAffectedBy(long entityID)
        {
            string _functionName = "[" + getName() + string.Format(".IsAffectedBy]");

            _log.Debug(_functionName + " " + entityID);

            // call parent
            if (base.IsAffectedBy(entityID))
            {
                return true;
            }

            //ATS
            if (this.REID == entityID)
            {
                return true;
            }

            _log.Debug(_functionName + " return false");
            return false;
        }
    }
}

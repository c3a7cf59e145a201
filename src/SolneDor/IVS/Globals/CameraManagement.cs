using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// System-wide settings for camera management and data retention.
    /// </summary>
    public class CameraManagement : Entity
    {
        #region consts
        private const string _class = "CameraManagement";
        #endregion

        /// <summary>
        /// The maximum age until data from Recordings / Alarms is removed
        /// </summary>
        public long MaxStoredDataAge = 5184000000;
        /// <summary>
        /// The port on which the CMS expects SIP messages
        /// </summary>
        public int SIPMessagePort = 60021;
        /// <summary>
        /// True if we request Media IDs from camera for live access
        /// </summary>
        public bool StoreMediaLiveAccess;
        /// <summary>
        /// True if we request Media IDs from camera for archive access
        /// </summary>
        public bool StoreMediaArchiveAccess;
        /// <summary>
        /// True if we request Alarm IDs from camera
        /// </summary>
        public bool StoreAlarmIDs;

        protected override string getName()
        {
            return _class;
        }
        /// <summary>
        /// The parameterless constructor uses the fixed ID 1052.
        /// </summary>
        public CameraManagement()
            : this(1052, "unnamed")
        {
        }
        public CameraManagement(long id, string name)
            : this(id, name, -1)
        {
        }
        public CameraManagement(long id, string name, long mediaID)
            : base(id, name, EntityType.RuntimeAxis, mediaID)
        {
            string _m = "[" + this.getName() + ".ctor]";
        }

        protected override IEntity createCopy()
        {
            string _m = "[" + this.getName() + ".createCopy]";

            return new CameraManagement();
        }
        /// <summary>
        /// Copies every field of this class before the base copy; a new field must be added here as
        /// well.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string _m = "[" + this.getName() + ".doCopy]";
            if (copy is CameraManagement)
            {
                CameraManagement entity = (CameraManagement)copy;
                entity.SIPMessagePort = SIPMessagePort;
                entity.StoreMediaLiveAccess = StoreMediaLiveAccess;
                entity.StoreMediaArchiveAccess = StoreMediaArchiveAccess;
                entity.StoreAlarmIDs = StoreAlarmIDs;
                entity.MaxStoredDataAge = MaxStoredDataAge;
            }
            base.doCopy(ref copy);
        }

        static readonly ILog _log = LogManager.GetLogger(
            System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
    }
}

/*
 * Describes a point-of-sale device: its host and port, a receipt separator string and the IDs of
 * linked cameras. Copying runs in two steps: createCopy makes a blank PointOfSale, then doCopy
 * moves the device fields and camera IDs before the base device copy. IsAffectedBy reports a
 * dependency when the base entity does or when the given entity ID is one of the linked cameras.
 */
namespace SolneDor.IVS.Globals
{
    using System;
    using System.Collections.Generic;

    public class PointOfSale : DeviceEntity
    {
        private const string _class = "CountingMachine";
        public const int MAX_CAMS = 3;
        public List<long> Cams = new List<long>();
        public string BonSeparatorString = "";
        protected override string getName() { return "CountingMachine<" + Name + "/" + ID + ">"; }
        public string MachineHost = "";
        public int MachinePort = 80;
        /// <summary>
        /// Always built from host and port, e.g. host "pos1" and port 80 give "pos1:80"; a value
        /// assigned here is discarded.
        /// </summary>
        public string MachineNumber
        {
            get { return string.Format("{0}:{1}", MachineHost, MachinePort); }
            set { }
        }

        public PointOfSale()
            : base()
        {
            this.Type = EntityType.PointOfSale;
            // A new point of sale starts with MediaID -1 and the PointOfSale entity type.
            this.MediaID = -1L;
        }

        protected override IEntity createCopy()
        {
            string str = "[" + this.getName() + ".createCopy]";
            return new PointOfSale();
        }

        protected override void doCopy(ref IEntity copy)
        {
            string str = "[" + this.getName() + ".doCopy]";
            if (copy is PointOfSale)
            {
                PointOfSale pos = (PointOfSale) copy;
                pos.BonSeparatorString = this.BonSeparatorString;
                pos.MachineHost = this.MachineHost;
                pos.MachinePort = this.MachinePort;
                // The copy's camera list is replaced with the linked cameras of this point of sale.
                pos.Cams.Clear();
                // The IDs are copied into the copy's own list, so later edits to either list don't
                // reach the other.
                pos.Cams.AddRange(this.Cams);
            }
            base.doCopy(ref copy);
        }

        public override bool IsAffectedBy(long entityID)
        {
            string str = "[" + this.getName() + ".IsAffectedBy]";
            _log.Debug(str + " " + entityID);
            // The base entity's dependencies are checked first; a match there returns true without
            // scanning the cameras.
            if (base.IsAffectedBy(entityID))
            {
                return true;
            }
            // Linear scan over the camera IDs; a match on any linked camera means a change to that
            // entity affects this point of sale.
            foreach (long i in this.Cams)
            {
                if (i == entityID)
                    return (true);
            }
            _log.Debug(str + " return true");
            return false;
        }

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}

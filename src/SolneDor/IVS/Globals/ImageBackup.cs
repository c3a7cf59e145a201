/*
 * Holds the backup interval and password. createCopy returns a blank ImageBackup, and doCopy fills
 * in Time and Password before passing the copy on to the base doCopy.
 */
using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Backup settings; Time is in milliseconds.
    /// </summary>
    public class ImageBackup : Entity
    {
        #region Class members
        /// <summary>
        /// One hour: 60 * 60 * 1000 = 3600000 milliseconds.
        /// </summary>
        public long Time = 60 * 60 * 1000;
        public string Password = "";
        #endregion

        private const string _class = "ImageBackup";

        protected override string getName()
        {
            // The label carries Name and ID, so log prefixes built from it tell instances apart.
            return "ImageBackup<" + this.Name + "/" + ID + ">";
        }
        /// <summary>
        /// This is the only constructor, so createCopy depends on it. It passes -1 for both ID and
        /// media ID.
        /// </summary>
        public ImageBackup()
            : base(-1, "GND", EntityType.ImageBackup, -1) { }

        protected override IEntity createCopy()
        {
            string _m = "[" + this.getName() + ".createCopy]";

            return new ImageBackup();
        }
        /// <summary>
        /// Time and Password are copied here.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string _m = "[" + this.getName() + ".doCopy]";
            // The type check guards the cast. A copy of another type skips these fields but still
            // goes through the base copy.
            if (copy is ImageBackup)
            {
                ImageBackup entity = (ImageBackup)copy;
                entity.Time = Time;
                entity.Password = Password;
            }
            base.doCopy(ref copy);
        }

        static readonly ILog _log = LogManager.GetLogger(
           System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

    }
}

/*
 * Defines an Entity subtype with no fields of its own: every constructor chains to one base call
 * tagged EntityType.AVExportService, and createCopy returns a new default instance (id -1, name
 * "unnamed").
 */
namespace SolneDor.IVS.Globals
{
    public class AVExportService : Entity
    {
        public AVExportService()
            : this(-1, "unnamed")
        {
        }
        public AVExportService(long id, string name)
            : this(id, name, -1)
        {
        }
        public AVExportService(long id, string name, long mediaID)
            : base(id, name, EntityType.AVExportService, mediaID)
        {
        }

        protected override IEntity createCopy()
        {
            string _m = "[" + this.getName() + ".createCopy]";

            return new AVExportService();
        }
    }
}

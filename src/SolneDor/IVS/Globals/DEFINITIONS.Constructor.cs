/*
 * Gives the partial DEFINITIONS class a public parameterless constructor with an empty body.
 */
namespace SolneDor.IVS.Globals
{
    public partial class DEFINITIONS
    {
        #region Constructors (1) 

        public DEFINITIONS()
        {
        }

        #endregion Constructors 
    }
}

namespace SolneDor.IVS.CyreRixs
{
    /// <summary>
    /// The picture control for MxPEG cameras, which 011's tiles create for them. The base
    /// CyreRix draws selections on it as reversible frames (RubberSelection).
    /// </summary>
    public class MobotixPicture2 : CyreRix
    {
    }
}

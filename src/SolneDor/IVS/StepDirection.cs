/*
 * Three step directions, used by GetArchiveImage; Nearest is zero, so it is the default.
 */
namespace SolneDor.IVS
{
    public enum StepDirection { Nearest = 0, Next, Previous }
}

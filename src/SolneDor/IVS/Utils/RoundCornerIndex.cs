namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Which corner shape a RoundCornerControl takes, by compass direction; the control's default
    /// index 1 (north-east) rounds the top-right corner.
    /// </summary>
    public enum RoundCornerIndex
    {
        EAST = 2,
        SOUTHEAST = 3,
        NORTHWEST = 7
    }
}

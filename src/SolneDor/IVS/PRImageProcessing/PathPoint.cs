/*
 * Holds a mutable integer x and y coordinate pair, set at construction.
 */
namespace SolneDor.IVS.PRImageProcessing
{
    public class PathPoint
    {
        public int x;
        public int y;

        public PathPoint(int tx, int ty)
        {
            x = tx;
            y = ty;
        }
    }
}

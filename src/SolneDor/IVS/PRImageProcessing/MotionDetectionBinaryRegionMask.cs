/*
 * Pairs a detection region with its per-pixel mask, 255 inside the region and 0 outside.
 */
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.PRImageProcessing
{
    public class MotionDetectionBinaryRegionMask
    {
        public VideoAnalysisMotionDetectionRegion CorrespondingRegion;
        public byte[] Mask;
    }
}

/*
 * The outcome for one region: whether its motion share reached the threshold, and that share.
 * TriggerID starts at -1 and NameOfRegion starts empty.
 */
namespace SolneDor.IVS.PRImageProcessing
{
    public class MotionDetectionResult
    {
        public bool OverThreshold;
        public float Value;
        public string NameOfRegion = string.Empty;
        public long TriggerID = -1;

        public MotionDetectionResult()
        {

        }

        public MotionDetectionResult(bool over)
        {
            OverThreshold = over;
        }

        public MotionDetectionResult(bool over, float value)
        {
            OverThreshold = over;
            Value = value;
        }
    }
}

namespace SolneDor.IVS.Globals
{
    /// <summary>Struct that contains some statistical informations from ivs system
    /// if statistics gathering is activated.</summary>
    [System.Serializable]
    public class StatisticalData
    {
        /// <summary>video frame rate [fps]</summary>
        public float FpsVideo;
        /// <summary>
        /// Fields without a documented unit are filled by the statistics source; only FpsVideo is
        /// stated in frames per second.
        /// </summary>
        public float FpsAudio;
        public float BiTVideo;
        public float BiTAudio;
        public float PaketLossRatio;
        public int MaxJitter;
    }
}

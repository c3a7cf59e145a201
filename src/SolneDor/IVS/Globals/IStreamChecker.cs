/*
 * Declares a checker that lists the streaming-mode settings for one stream index and checks base
 * and additional video profiles.
 */
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    public interface IStreamChecker
    {
        IEnumerable<IStreamingModeSetting> GetSettings(IEnumerable<VideoProfile> baseProfile, IEnumerable<VideoProfile> additionalStreams, int streamToConfigure);
        /// <summary>
        /// The out parameters carry the resulting profile lists.
        /// </summary>
        bool CheckSettings(IEnumerable<VideoProfile> baseProfile, IEnumerable<VideoProfile> additionalStreams, out IEnumerable<VideoProfile> newBaseProfile, out IEnumerable<VideoProfile> newAdditionalStreams);

        bool Available { get; }
    }
}

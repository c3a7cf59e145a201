using System.Collections.Generic;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// One selectable resolution. FramerateRestriction decides whether the min/max bounds or
    /// FramerateList apply.
    /// </summary>
    public interface IResolutionSetting
    {
        /// <summary>
        /// size of the video output
        /// </summary>
        Size Resolution { get; }

        /// <summary>
        /// Restriction on the framerate
        /// </summary>
        FramerateSettingType FramerateRestriction { get; }

        /// <summary>
        /// Minimum number of frames per second
        /// </summary>
        int MinimumFramerates { get; }

        /// <summary>
        /// Maximum number of frames per second
        /// </summary>
        int MaximumFramerates { get; }

        /// <summary>
        /// List of selectable values for framerates per second
        /// </summary>
        IEnumerable<int> FramerateList { get; }
    }
}

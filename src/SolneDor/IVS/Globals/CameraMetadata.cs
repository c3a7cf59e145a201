using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>Class that contains informations about the displayed camera/video source</summary>
    [Serializable]
    public class CameraMetadata
    {
        /// <summary>Name of the video preset the video source is positioned to
        /// actually - Onboard returns this as 
        /// 'Presetname (NUMBER of total presets)' e.g. 'myCameraPosition (12)'</summary>
        public String CurrentPresetPosition;
    }
}

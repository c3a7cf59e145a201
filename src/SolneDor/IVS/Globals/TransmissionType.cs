using System.ComponentModel;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Defines the utilized transmittion types for streaming data
    /// </summary>
    public enum TransmissionType
    {
        /// <summary>
        /// Indicating that the camera doesn't support HTTP and RTSP
        /// </summary>
        [Description("Unknown")]Unknown = 0,
        /// <summary>
        /// speficies that the transmittion type is utilizing the HTTP streaming mode
        /// </summary>
        [Description("HTTP_Serverpush")]HTTP_Serverpush,
        /// <summary>
        /// speficies that the transmittion type is utilizing the RTP gram support for unicast RTSP streams
        /// </summary>
        [Description("RTP_Over_UDP_Unicast")]RTP_Over_UDP_Unicast,
        /// <summary>
        /// speficies that the transmittion type is utilizing the VCS proprietary protocol (unicasting server push command for video)
        /// </summary>
        [Description("")]Proprietary_Unicast,
        /// <summary>
        /// speficies that the transmittion type is utilizing the VCS proprietary protocol (feedback)
        /// </summary>
        [Description("")]HTTP,
        /// <summary>
        /// speficies that the transmittion type is utilizing the RTP/RTSP/UDP (multicast)
        /// </summary>
        [Description("")]RTP_Over_UDP_Multicast,
        /// <summary>
        /// speficies that the transmittion type is utilizing the RTSP streaming mode
        /// </summary>
        [Description("RTP_Over_RTSP_Over_HTTP_unicast")]RTP_Over_RTSP_Over_HTTP_unicast,
        /// <summary>
        /// speficies that the transmittion type is utilizing the VCS proprietary protocol (multicasting server push command for video)
        /// </summary>
        [Description("")]Proprietary_Multicast,
        /// <summary>
        /// speficies that the transmittion type is utilizing the RTP and RTSP tcp streaming mode
        /// </summary>
        [Description("")]RTP_Over_RTSP_Over_TCP,
        /// <summary>
        /// speficies that the transmittion type is utilizing the RTP and RTSP http streaming mode
        /// </summary>
        [Description("")]RTP_Over_HTTP,
        /// <summary>
        /// speficies that the transmittion type is utilizing the TTS_Over_HTTP streaming mode
        /// </summary>
        [Description("")]TTS_Over_HTTP,
    }
}

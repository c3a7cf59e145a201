namespace Briberio.Clients.Gateway.SDK.Recorder
{
   /// <summary>
   /// Represents the foramt for streaming video content.
   /// </summary>
    public enum VideoStreamingFormat
    {
        /// <summary>
        /// Frame data will be streamed  in a native format.
        /// For ImageSource, DirectImage and SWMRenderer is supported.
        /// </summary>
        Native,

        /// <summary>
        /// Frame data will be streamed as JPEG images. This
        /// makes smaller network traffic since each image is
        /// compressed in a JPEG format.
        /// 
        /// For ImageSource, DirectImage and SWMRenderer is supported.
        /// </summary>
        JPEG
    }
}

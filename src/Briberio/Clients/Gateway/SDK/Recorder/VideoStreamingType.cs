namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Represents the type of streaming.
    /// </summary>
	public enum VideoStreamingType
	{
        /// <summary>
        /// Full frame rate video and no motion indication in the received frames.
        /// </summary>
        FullRate,
        /// <summary>
        /// Server only sends the video frames when they contain activity.
        /// This also means that the frame rate might sometimes be unusually long depending on the 
        /// length of the inactive period.
        /// 
        /// You also easily know wether there is motion at particular frame since you can 
        /// read it from the header I[0]. If I[0] != 0 there's motion.
        /// 
        /// Note: When pausing or stepping backwards adaptive streaming, does not work since inactive
        /// frames are not passed to the client. This stream type is suitable for observing video
        /// activity over long periods (like a week for instance).
        /// </summary>
        MotionOnly
	}
}

namespace Briberio.Clients.Gateway.SDK.Recorder
{
   /// <summary>
   /// Type of the node.
   /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// A site.
        /// </summary>
        Site,
        /// <summary>
        /// An IP camera.
        /// </summary>
        Camera,
        /// <summary>
        /// A Pan-Tilt-Zoom camera.
        /// </summary>
        PtzCamera,
        /// <summary>
        /// Digital input.
        /// </summary>
        DigitalInput,
        /// <summary>
        /// Digital output.
        /// </summary>
        DigitalOutput
    }
}

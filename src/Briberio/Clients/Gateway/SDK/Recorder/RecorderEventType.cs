/*
 * Recorder event kinds with explicit values; Unknown is zero, the default.
 */
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    public enum RecorderEventType
    {
        Unknown = 0,
        IOState = 1,
        VideoMotion = 2,
        CameraState = 3
    }
}

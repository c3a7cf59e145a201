/*
 * Three motion speed levels, numbered Slow, Medium, Fast from zero.
 */
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    public enum MotionSpeed
    {
        Slow,
        Medium,
        Fast
    }
}

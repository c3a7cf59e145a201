/*
 * Eight directions for camera motion, four straight and four diagonal.
 */
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    public enum MotionDirection
    {
        Left,
        Right,
        Up,
        Down,
        Upleft,
        Upright,
        Downleft,
        Downright
    }
}

// Stand-in for DotNetIMV1Wrapper, the managed wrapper of a panomorph dewarping SDK, which can't be
// had here. The renderer (017) and the picture control (018) only hold a field of its camera
// interface and read the view position from it; nothing in the repository ever creates one.
namespace DotNetIMV1Wrapper
{
    public unsafe interface CameraInterface
    {
        /// <summary> Pan, tilt and zoom of the given view. </summary>
        void GetPosition(float* pan, float* tilt, float* zoom, uint view);
    }
}

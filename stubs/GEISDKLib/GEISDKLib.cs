// Stand-in for GEISDKLib, the COM type library of a fisheye dewarping SDK, which can't be had here.
// The renderer (017) and the picture control (018) only hold fields of its API and view
// interfaces and call the members below on them; nothing in the repository ever attaches a view,
// so there is nothing that implements them.
namespace GEISDKLib
{
    public interface IGEIView
    {
        /// <summary> Left mouse button pressed (1) or released (0) at x, y of the view. </summary>
        void LMBChanged(byte state, int x, int y);
        void MouseMoved(int x, int y);
        void MouseWheelScroll(int delta);
        void GetPTZ(ref float pan, ref float tilt, ref float zoom);
    }

    public interface IGEIAPI
    {
        void RemoveView(IGEIView view);
    }
}

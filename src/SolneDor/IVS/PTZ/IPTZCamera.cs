/*
 * Declares the contract for driving one pan/tilt/zoom camera: listing its presets, reading its
 * current absolute pan, tilt and zoom, starting continuous or absolute moves, going home or to a
 * preset, and switching lighting, focus and iris between automatic mode and manual stepping.
 */
using System.Collections.Generic;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.PTZ
{
    public interface IPTZCamera
    {
        #region P/T movements

        /// <summary>
        /// Presets are exposed only as an enumerable sequence, and MoveToPreset picks one by a
        /// string name.
        /// </summary>
        IEnumerable<PresetPositionEntity> AllPresets { get; }
        float CurrentAbsolutePanValue { get; } 
        float CurrentAbsoluteTiltValue { get; }
        float CurrentAbsoluteZoomValue { get; }
                
        /// <summary>
        /// The movement and zoom calls report an Error result, whereas the home, preset, lighting,
        /// focus and iris calls return nothing.
        /// </summary>
        Error ContinuousPanTilt(float panSpeed, float tiltSpeed);
        Error ContinuousZoom(float zoom);

        Error AbsolutePanTilt(float panSpeed, float tiltSpeed);
        Error AbsoluteZoom(float zoom);
        
        void MoveToHomePostion();        
         void MoveToPreset(string presetName);
 
        #endregion

        #region Lighting

        void SetZeroLux(bool state);

        #endregion
        #region Focus
        void SetAutoFocus(bool state);
        void ContinuousFocus(float focus);
        void ContinuousFocusPlus();
        void ContinuousFocusMinus();
        void ContinuousFocusStop();
       
        #endregion 
        #region Iris
        void SetAutoIris(bool state);
        void  ContinuousIris(float iris);
        void ContinuousIrisPlus();
        void ContinuousIrisMinus();
        void ContinuousIrisStop();
        #endregion 
    }
}

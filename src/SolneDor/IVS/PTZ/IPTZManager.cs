/*
 * Declares the contract for tracking which camera is active for PTZ control, exposing its API,
 * camera proxy, video source and feature set, and raising events when the active camera, its
 * presets, its absolute PTZ position or the authentication data change.
 */
using System;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.PTZ
{
    public interface IPTZManager 
    {        
        #region Events

        event EventHandler ActiveCameraChanged;
        event EventHandler ActiveCameraPresetsChanged;
        event EventHandler ActiveCameraAbsolutePTZChanged;
        event EventHandler AuthDataChanged;

        #endregion

        #region Properties

        IPTZApi PtzApi { get; }
        IPTZCamera PTZCameraProxy { get; }
        VideoSourceEntity ActiveEntity { get; }
        VsFeatures ActiveVsFeatures { get; }
        bool PTZEnabled { get; }        

        #endregion

        #region Methods

        void RegisterActiveCamera(Camera cam);
        void DeregisterActiveCamera();

        #endregion
    }
}

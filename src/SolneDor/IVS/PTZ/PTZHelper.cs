/*
 * Derives two things from the manager's active camera: whether the current user may steer it, and
 * a PTZFeatures record saying which kinds of movement it offers and over which ranges. Both
 * methods read only manager.ActiveEntity, so with nothing registered they give the empty answer:
 * false, or a default PTZFeatures. The feature record is built from the camera definition for the
 * entity's Type together with its PTZ mode. The manager's API class uses it both to report
 * capabilities and to range-check incoming requests.
 */
using System;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.PTZ
{
    /// <summary>
    /// Contains several methods to provide help during the PTZ manager life-cycle.
    /// </summary>
    public static class PTZHelper
    {
        /// <summary>
        /// Checks if the current user holds the rights needed
        /// to control the active PTZ enabled camera.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public static bool IsAuthorizedForActiveCamera(IPTZManager manager)
        {
            // Starts false, so a manager without an active entity reports no authorization and
            // HasRight is never called.
            bool authorized = false;

            IEntity entity = manager.ActiveEntity;
            
            if (entity != null)
            {
                // Authorization means holding the CameraPTZ right on the entity; the result is
                // true only if both HasRight calls return true.
                authorized = CoreServiceHelper.HasRight(entity, RightType.CameraPTZ);
                authorized &= CoreServiceHelper.HasRight(entity, RightType.CameraPTZ);
            }

            return authorized;
        }

        /// <summary>
        /// Takes a <see cref="IPTZManager"/> creates a <see cref="PTZFeatures"/> 
        /// construct with the <see cref="Entity.Type"/>
        /// of an PTZ enabled camera.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public static PTZFeatures GetActivePTZFeatures(IPTZManager manager)
        {
            // This default-constructed record is what callers get when no camera is registered.
            PTZFeatures features = new PTZFeatures();
            VideoSourceEntity videoSourceEntity = manager.ActiveEntity;
            if(videoSourceEntity != null)
            {
                // Capabilities and limits come from the definition looked up by the entity's Type,
                // not from the entity itself. Every range below is that definition's value divided
                // by 1000, so a MaxSpeed of 50000 yields speeds from -50 to 50.
                VIDEO_CAMERA_DEFINITION definition = DEFINITIONS.GetVideoCameraDefinition(videoSourceEntity.Type);
                VsFeatures camFeatures = definition.Features;
                // Absolute mode turns every continuous flag off and takes the absolute flags from
                // the definition, so only absolute positioning is advertised.
                if(videoSourceEntity.PTZMode == PTZModeType.Absolute)
                {
                    features = new PTZFeatures(
                        false,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        camFeatures.CanAbsolutePan,
                        camFeatures.MinPan / 1000,
                        camFeatures.MaxPan / 1000,
                        false,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        camFeatures.CanAbsoluteTilt,
                        camFeatures.MinTilt / 1000,
                        camFeatures.MaxTilt / 1000,
                        false,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        camFeatures.CanAbsoluteZoom,
                        camFeatures.MinZoom / 1000,
                        camFeatures.MaxZoom / 1000);
                }
                else if (videoSourceEntity.PTZMode == PTZModeType.Relative || videoSourceEntity.PTZMode == PTZModeType.Automatic)
                {
                    // Relative and Automatic modes advertise the definition's continuous flags and
                    // turn every absolute flag off.
                    features = new PTZFeatures(
                        camFeatures.CanContinuousPan,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        false,
                        camFeatures.MinPan / 1000,
                        camFeatures.MaxPan / 1000,
                        camFeatures.CanContinuousTilt,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        false,
                        camFeatures.MinTilt / 1000,
                        camFeatures.MaxTilt / 1000,
                        camFeatures.CanContinuousZoom,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        false,
                        camFeatures.MinZoom / 1000,
                        camFeatures.MaxZoom / 1000);
                }
                else
                {
                    // Any other mode advertises no movement at all, but the ranges are still
                    // filled in, so callers must test the flags before relying on a range.
                    features = new PTZFeatures(
                        false,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        false,
                        camFeatures.MinPan / 1000,
                        camFeatures.MaxPan / 1000,
                        false,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        false,
                        camFeatures.MinTilt / 1000,
                        camFeatures.MaxTilt / 1000,
                        false,
                        -camFeatures.MaxSpeed / 1000,
                        camFeatures.MaxSpeed / 1000,
                        false,
                        camFeatures.MinZoom / 1000,
                        camFeatures.MaxZoom / 1000);
                }
                
                
            }
            return features;
        }
    }
}

/*
 * A camera grid object for configuration screens that can route PTZ control through a manager
 * supplied by the caller instead of the inherited one. Its configuration methods for preset
 * positions, the home position and motion detection forward their callback and arguments directly
 * to the underlying camera and return the camera's Error unchanged. Init leaves the camera in
 * unselected mode but keeps the object enabled.
 */
using System.ComponentModel;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.PTZ;
using SolneDor.IVS.Cameras;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// Summary description for GridObject.
    /// </summary>
    [ToolboxItem(false)]
    public class ConfigCameraGridObject : CameraGridObject
    {
        private IPTZManager configPtzManager;

        /// <summary>
        /// The manager set through SetPTZManager takes priority. While none is set, or after it has
        /// been reset to null, the base class manager is used, so any code that goes through this
        /// property follows the same choice.
        /// </summary>
        protected override IPTZManager PTZManager
        {
            get
            {
                if (this.configPtzManager != null)
                {
                    return this.configPtzManager;
                }
                else
                {
                    return base.PTZManager;
                }
            }
        }

        /// <summary>
        /// Creates ConfigCameraGridObject to configure the given entity.
        /// </summary>
        /// <param name="ent">The entity of the camera to configure.</param>
        public ConfigCameraGridObject(IEntity ent)
            : base(ent)
        {
        }


        /// <summary>
        /// Initializes the ConfigCameraGridObject.
        /// </summary>
        /// <returns></returns>
        public override Error Init()
        {
            // If base initialisation fails, its error is returned and the camera's mode and the
            // Enabled flag are left untouched.
            Error err = base.Init();
            if (err != Error.OK)
            {
                return err;
            }
            // The camera starts unselected here, yet the object is still enabled.
            this.camera.SetSelectedMode(false);
            this.Enabled = true;

            return Error.OK;
        }

        /// <summary>
        /// Passing null returns control to the base manager without registering anything. A
        /// non-null manager has this object's camera registered with it at once.
        /// </summary>
        public void SetPTZManager(IPTZManager ptzManager)
        {
            this.configPtzManager = ptzManager;
            if (this.configPtzManager != null)
            {
                this.configPtzManager.RegisterActiveCamera(camera);
            }
        }

        /// <summary>
        /// This and the following configuration methods pass the callback straight through and
        /// return the camera's Error as is.
        /// </summary>
        public Error AddPresetPosition(CameraAsync.AddPresetPositionCallback addPresetPositionCallback, long entityID, string name)
        {
            return camera.AddPresetPosition(addPresetPositionCallback, entityID, name);
        }

        public Error RemovePresetPosition(CameraAsync.RemovePresetPositionCallback removePresetPositionCallback, string name)
        {
            return camera.RemovePresetPosition(removePresetPositionCallback, name);
        }

        public Error AddHomePosition(CameraAsync.AddHomePositionCallback addHomePositionCallback)
        {
            return camera.AddHomePosition(addHomePositionCallback);
        }

        public Error StartMotionDetectionConfiguration(CameraAsync.StartMotionDetectionConfigurationCallback startMotionDetectionConfigurationCallback, byte[] configData)
        {
            return camera.StartMotionDetectionConfiguration(startMotionDetectionConfigurationCallback, configData);
        }

        public Error StopMotionDetectionConfiguration(CameraAsync.StopMotionDetectionConfigurationCallback stopMotionDetectionConfigurationCallback)
        {
            return camera.StopMotionDetectionConfiguration(stopMotionDetectionConfigurationCallback);
        }
    }
}

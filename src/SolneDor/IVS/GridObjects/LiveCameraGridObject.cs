/*
 * A live-view camera grid object whose display follows selection, alarm state and the
 * installation's event-manager profile. The constructor subscribes to profile changes on that
 * installation's event manager, and Dispose removes the same handler, so the two stay paired.
 * Selection, deselection, alarm start and end, and profile changes all pass through setRenderMode,
 * which picks the profile's alarm, selected or normal render mode, with alarm taking precedence.
 * Selecting registers the camera with the PTZ manager unless user rights are ignored. Deselecting
 * and disposing a selected object deregister it, and the network-stats tab is shown or hidden
 * according to configuration and selection.
 */
using System.Collections.Generic;
using log4net;
using System;
using System.Reflection;
using System.ComponentModel;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Renderer;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CyreRixs;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// Summary description for GridObject.
    /// </summary>
    [ToolboxItem(false)]
    public class LiveCameraGridObject : CameraGridObject
    {
        // Attributes

        private const string _class = "LiveCameraGridObject";
        /// <summary>
        /// The delegate is kept in a field so the same instance can be removed in Dispose. It is
        /// set to null afterwards, so a repeated Dispose skips the unsubscribe.
        /// </summary>
        private EventHandler onProfileChangedHandler;

        /// <summary>
        /// For example, instance 7 with entity 42 gives "LiveCameraGridObject&lt;7,42&gt;", which
        /// is used as the prefix for log stamps.
        /// </summary>
        protected override string getName()
        {
            return _class + "<" + _instanceID + "," + (Entity != null ? Entity.ID.ToString() : "no entity") + ">";
        }

        /// <summary>
        /// Holds -1 until the constructor assigns either a counter value or a generated ID.
        /// </summary>
        private long _instanceID = -1;

        // Constructors
        public LiveCameraGridObject(IEntity ent)
            : base(ent)
        {
            string stamp;
            // With instance logging on, the ID comes from a per-class counter that Dispose
            // decrements again. Otherwise a generated ID only labels log output.
            if (Cameras.Constants.EnableCameraInstanceLogging)
            {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                stamp = "[" + getName() + ".ctor]";
                log.Fatal(stamp + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            else
            {
                _instanceID = Utilities.GenerateID();
                stamp = "[" + getName() + ".ctor]";
            }
            //Profil
            onProfileChangedHandler = cameraEngine_OnProfileChanged;
            // The handler re-evaluates the render mode and the timeshift buffer every time this
            // installation's profile changes.
            CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).OnProfileChanged += onProfileChangedHandler;
        }

        // Inherited from base class
        public override Error Init()
        {
            Error err = base.Init();
            if (err != Error.OK)
            {
                return err;
            }

            // Titlebar
            if (this.showNetworkStats != null)
            {
                // The tab is shown when stats are enabled for all cameras, or when this object is
                // already selected and stats are enabled for the selected camera. Otherwise it is
                // hidden.
                if (Conf.ShowNetworkStatsForAllCams ||
                    (base.ObjSelected && Conf.ShowNetworkStatsForSelectedCam))
                {
                    this.showNetworkStats.ShowTab();
                }
                else
                {
                    this.showNetworkStats.HideTab();
                }
            }
            // Set render mode
            setRenderMode(false, false);
            return Error.OK;
        }

        /// <summary>
        /// Alarm wins over selection: (true, true) and (false, true) give RmAlarm, (true, false)
        /// gives RmSelected, and (false, false) gives RmNormal. With no renderer, no event manager
        /// or no profile, the current mode is left unchanged.
        /// </summary>
        private void setRenderMode(bool bSelected, bool bAlarm)
        {
            if (this.cyreRix == null)
            {
                return;
            }
            IEventMgrProxy eventMgrIns = CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID);
            Profile profile = eventMgrIns == null ? null : eventMgrIns.Profile;
            if (profile == null)
            {
                return;
            }
            if (bAlarm)
            {
                this.cyreRix.RenderMode = profile.RmAlarm;
            }
            else if (bSelected)
            {
                this.cyreRix.RenderMode = profile.RmSelected;
            }
            else
            {
                this.cyreRix.RenderMode = profile.RmNormal;
            }
        }

        protected override void Dispose(bool disposing)
        {
            string stamp = "[" + getName() + ".Dispose]";

            // Only a selected object registers with the PTZ manager, so only then is the
            // registration released.
            if (base.ObjSelected)
            {
                PTZManager.DeregisterActiveCamera();
            }

            // Unsubscribing before base disposal stops the event manager from invoking the handler
            // on this object afterwards.
            if (onProfileChangedHandler != null)
            {
                if (CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID) != null)
                {
                    CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).OnProfileChanged -= onProfileChangedHandler;
                }
                onProfileChangedHandler = null;
            }

            // The counter is decremented only on explicit disposal with instance logging on, which
            // mirrors the increment in the constructor.
            if (disposing && Cameras.Constants.EnableCameraInstanceLogging)
            {
                Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                log.Fatal(stamp + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Is called from cameraEngine if a new Image is available.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="newImageEventArgs">The <see cref="SolneDor.IVS.Globals.NewImageEventArgs"/> instance containing the event data.</param>
        /// <returns>void.</returns>
        protected override void OnNewImage(object sender, SolneDor.IVS.Globals.NewImageEventArgs newImageEventArgs)
        {
            string stamp = "[LiveCameraGridObject.OnNewImage]";

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} Camera = {1}, NewImageEventArgs = {2}", stamp, camera, newImageEventArgs);
            }

            // Base handling runs first. The titlebar time is then updated only for video frames,
            // and only when timestamps under live videos are configured.
            base.OnNewImage(sender, newImageEventArgs);

            if (FRAME_TYPE.IsVideoFrame(newImageEventArgs.FrameType)
                && Conf.ShowTimestampUnderLiveVideos)
            {
                setTitlebarTime(newImageEventArgs.TimeStamp);
            }
        }

        /// <summary>
        /// Called when [profile changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cameraEngine_OnProfileChanged(object sender, EventArgs eventArgs)
        {
            //Mode Wechsel (wird in proile festgelgt)
            setRenderMode(ObjSelected, this.AlarmMode);

            //Timeshift Buffer setzen
            VideoSourceEntity videoSource = Entity as VideoSourceEntity;
            // A new timeshift buffer is set only when the object is not running as a service, the
            // video source uses a timeshift buffer, and the renderer is exactly a DShowPicture.
            // The buffer is sized from the camera's maximum I-frame distance and the source's
            // configured buffer size.
            if (!this.InitAsService 
                && videoSource != null 
                && videoSource.UseTimeShiftBuffer
                && this.cyreRix != null && this.cyreRix.GetType() == typeof(CyreRixs.DShowPicture))
            {
                Timeshift newTimeshift = new Timeshift(
                    true,
                    ((CameraEngine)this.camera).GetMaxIFrameDistance(true, true, true),
                    videoSource.TimeshiftVideoBufferSize);
                ((DShowPicture)this.cyreRix).Timeshift = newTimeshift;
            }
        }

        protected override void OnAuthChanged(object sender, AuthChangedEventArgs authChangedEventArgs)
        {
            // For a selected object, the registration is dropped and then made again only if user
            // rights are not ignored, so PTZ control follows the changed rights.
            if (base.ObjSelected)
            {
                this.PTZManager.DeregisterActiveCamera();
                if (!bIgnoreUserRights)
                {
                    this.PTZManager.RegisterActiveCamera(this.camera);
                }
            }

            base.OnAuthChanged(sender, authChangedEventArgs);
        }

        /// <summary>
        /// Selects this LiveCameraGridObject.
        /// </summary>
        public override Boolean ObjSelect()
        {
            // If the base refuses the selection, nothing else changes and false is returned.
            if (!base.ObjSelect())
            {
                return false;
            }

            if (this.camera != null)
            {
                this.camera.SetSelectedMode(true);
            }
            // An active alarm keeps alarm rendering even after selection.
            setRenderMode(true, AlarmMode);

            // Network Stats
            if (this.showNetworkStats != null
                && Conf.ShowNetworkStatsForSelectedCam)
            {
                // Selecting only shows the tab. When selected-camera stats are disabled, the tab
                // keeps its current state.
                this.showNetworkStats.ShowTab();
            }

            // PTZ Manager
            if (!bIgnoreUserRights)
            {
                this.PTZManager.RegisterActiveCamera(this.camera);
            }
            return true;
        }

        /// <summary>
        /// Deselects this LiveCameraGridObject.
        /// </summary>
        public override Boolean ObjDeselect()
        {
            if (!base.ObjDeselect())
            {
                return false;
            }

            if (this.camera != null)
            {
                this.camera.SetSelectedMode(false);
            }
            // An active alarm still keeps alarm rendering after deselection.
            setRenderMode(false, AlarmMode);

            // Network Stats
            if (this.showNetworkStats != null
                && !Conf.ShowNetworkStatsForAllCams)
            {
                // When stats are shown for all cameras, the tab stays visible after deselection.
                this.showNetworkStats.HideTab();
            }

            // PTZ manager
            this.PTZManager.DeregisterActiveCamera();
            return true;
        }

        /// <summary>
        /// Updates the network stats.
        /// </summary>
        public override void UpdateNetworkStatsStatus()
        {
            // When stats are configured for all cameras, this leaves the tab as it is. Otherwise
            // the tab is visible only if selected-camera stats are enabled and this object is
            // selected.
            if (this.showNetworkStats != null && !Conf.ShowNetworkStatsForAllCams)
            {
                if (!Conf.ShowNetworkStatsForSelectedCam || !base.ObjSelected)
                {
                    this.showNetworkStats.HideTab();
                }
                else
                {
                    this.showNetworkStats.ShowTab();
                }
            }
        }

        /// <summary>
        /// Called when [alarm].
        /// </summary>
        /// <param name="installationID">The installation ID.</param>
        /// <param name="alarmCameraIDs">The affected camera IDs.</param>
        public override void SetAlarm(Guid installationID, IEnumerable<long> alarmCameraIDs)
        {
            //Base mit anschließen: für Fullscreenanzeige
            base.SetAlarm(installationID, alarmCameraIDs);

            // Alarms from other installations are ignored. Within this installation, only a
            // matching entity ID switches the camera, render mode and tab colour into alarm, and
            // the loop stops at the first match, so duplicate IDs act once.
            if (this.Entity.InstallationID.Equals(installationID))
            {
                //Alarmierung aktivieren für die VideoSources dir von der Verbindung stammen:
                foreach (long camID in alarmCameraIDs)
                {
                    if (camID == this.Entity.ID)
                    {
                        camera.SetAlarmMode(true);
                        setRenderMode(ObjSelected, true);
                        //Alarmfärbung?
                        this.SetAlarmMode(true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Alarm has ended.
        /// </summary>
        public override void EndAlarm()
        {
            //Base mit anschießen: für Fullscreenanzeige
            base.EndAlarm();
            
            //Alarmierung deaktivieren
            if (this.camera != null)
            {
                // Unlike SetAlarm, this clears the alarm state without checking the installation
                // or the camera ID. The render mode then falls back to selected or normal.
                this.camera.SetAlarmMode(false);
            }
            setRenderMode(ObjSelected, false);
            //Alarmfärbung beenden?
            this.SetAlarmMode(false);
        }

        /// <summary>
        /// Switches the alarm color of the tab on or off.
        /// </summary>
        private void SetAlarmMode(bool bAlarm)
        {
            // Called with true from SetAlarm and with false from EndAlarm. Only the tab's alarm
            // colour is affected.
            if (bAlarm)
            {
                this.tabOpenController.UseAlarmColor = true;
            }
            else
            {
                this.tabOpenController.UseAlarmColor = false;
            }
        }

        /// <summary>
        /// RTSP events from the transcoding channel have no effect here, and the base handling is
        /// not called.
        /// </summary>
        protected override void _transcodingChannel_OnRTSPEvent(OnRTSPEventArgs args)
        {
            
        }

        /// <summary>
        /// A single logger is shared by all instances and is named after this class's type.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    }
}

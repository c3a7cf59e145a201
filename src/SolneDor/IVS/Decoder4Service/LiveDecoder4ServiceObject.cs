/*
 * Drives a decoder-service camera for live view: once Init succeeds the stream starts, and Dispose
 * stops it together with the service picture. SetAlarm and EndAlarm switch the camera's alarm
 * mode. The constructor attaches onProfileChangedHandler to the event manager's OnProfileChanged
 * event, and Dispose detaches it when it is non-null, before stopping the stream and calling
 * base.Dispose last.
 */
using System;
using System.Collections;
using log4net;
using System.Reflection;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Decoder4Service
{
    public class LiveDecoder4ServiceObject : Decoder4ServiceObject
    {
        /// <summary>
        /// Stays -1 until the constructor assigns a counter value or generated ID; used only in log
        /// names.
        /// </summary>
        private       long                                    _instanceID = -1;
        private const string                                  _class      = "LiveCameraGridObject";

        private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private EventHandler onProfileChangedHandler;

        protected override string getName()
        {
            return _class + "<" + _instanceID + "," + (Entity != null ? Entity.ID + "" : "no entity") + ">";
        }

        public LiveDecoder4ServiceObject(IEntity ent)
            : base(ent)
        {
            string funcName;
            // Same instance-logging scheme as the archive object, keyed by this class's own name.
            if (Cameras.Constants.EnableCameraInstanceLogging)
            {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                funcName = "[" + getName() + ".ctor]";
                _log.Fatal(funcName + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            else
            {
                _instanceID = Utilities.GenerateID();
                funcName = "[" + getName() + ".ctor]";
            }

            CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).OnProfileChanged += onProfileChangedHandler;
        }

        /// <summary>
        /// If base initialisation fails, its error is returned and the stream is not started;
        /// otherwise the stream starts and OK is returned, because StartLiveStream reports no
        /// result.
        /// </summary>
        public override Error Init()
        {
            Error err;
            err = base.Init();
            if (err != Error.OK)
            {
                return err;
            }

            StartLiveStream();
            return Error.OK;
        }

        public override void Dispose()
        {
            string funcName = "[" + getName() + ".Dispose]";
            // The handler is detached before the stream stops.
            if (onProfileChangedHandler != null)
            {
                CoreServiceHelper.GetIEventMgrProxy(Entity.InstallationID).OnProfileChanged -= onProfileChangedHandler;
                onProfileChangedHandler = null;
            }
            this.StopLiveStream();

            if (Cameras.Constants.EnableCameraInstanceLogging)
            {
                Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                _log.Fatal(funcName + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            base.Dispose();
        }

        /// <summary>
        /// Each element is unboxed as long, so the list must hold boxed longs; a boxed int throws
        /// InvalidCastException. An empty list or no matching ID leaves alarm mode unchanged.
        /// </summary>
        public void SetAlarm(ArrayList alarms)
        {
            foreach (long id in alarms)
            {
                if (id == Entity.ID)
                {
                    if (camera != null)
                    {
                        camera.SetAlarmMode(true);
                    }
                }
            }
        }

        public void EndAlarm()
        {
            if (camera != null)
            {
                camera.SetAlarmMode(false);
            }
        }

        public void StartLiveStream()
        {
            if (camera != null)
            {
                camera.Start();
            }
        }

        /// <summary>
        /// The service picture is stopped even when there is no camera.
        /// </summary>
        public void StopLiveStream()
        {
            if (camera != null)
            {
                camera.Stop();
            }
            if (this.servicePicture != null)
                this.servicePicture.Stop();
        }

        protected override void _transcodingChannel_OnRTSPEvent(OnRTSPEventArgs args)
        {
            // Live view takes no action on RTSP events.
            if (args.Pause)
            {
                return;
            }
        }
    }
}

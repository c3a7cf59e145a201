using System;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.PTZ
{
    /// <summary>
    /// The PTZ manager is used to simplify direct use of the ptz api 
    /// and ptz control UI's. It automaticlly reacts on changes of PTZ state and position 
    /// triggered by the user or outside. Camera change events are triggered as soon as the PTZ 
    /// manager is activated by the user.
    /// </summary>
    public class PTZManagerFactory
    {
        #region Static Attributes

        /// <summary>
        /// This is the shared manager handed out by GetInstance. It is created on first use.
        /// </summary>
        private static IPTZManager _instance;

        private static Object _instanceLock = new Object();

        #endregion

        /// <summary>
        /// Creates a new <see cref="IPTZManager"/> only if there is no current instance exist.
        /// Otherwise the latest known instance is returned. 
        /// 
        /// This instance must be explicitified done by calling <see cref="IPTZManager.RegisterActiveCamera"/>.
        /// </summary>
        /// <returns></returns>
        public static IPTZManager GetInstance() 
        {
            // Every caller passes through the lock, so the instance is created and initialised
            // once, and no caller gets it before init has run.
            lock (_instanceLock)
            {
                if (_instance == null)
                {
                    _instance = new PTZManager(); 
                    ((PTZManager)_instance).init();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Always creates a new <see cref="IPTZManager"/>.
        /// 
        /// This instance must be explicitified done by calling <see cref="IPTZManager.RegisterActiveCamera"/>.
        /// </summary>
        /// <returns></returns>
        public static IPTZManager GetNewInstance()
        {
            // init subscribes this instance to the shared joystick manager and the core service
            // events. Every instance made here reacts to the same joystick input.
            var instance = new PTZManager();
            instance.init();
            return instance;
        }
    }
}

using System;

namespace SolneDor.IVS.Cameras
{
    /// <summary>
    /// EventArgs für StatusControlLockEvent
    /// </summary>
    public class StatusControlLockEventArgs : EventArgs
    {
        private string user;
        private long id;
        private long timeout;

        /// <summary>
        /// Benutzer
        /// </summary>
        public string User { get { return user; } }
        /// <summary>
        /// ControlLock ID
        /// </summary>
        public long ID { get { return id; } }
        /// <summary>
        /// ControlLock Timeout
        /// </summary>
        public long Timeout { get { return timeout; } }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="user">Benutzer</param>
        /// <param name="id">ControlLockID</param>
        /// <param name="timeout">ControlLock Timeout</param>
        public StatusControlLockEventArgs(string user, long id, long timeout)
        {
            // Values are stored once and exposed read-only, so handlers all see the same lock
            // state.
            this.user = user;
            this.id = id;
            this.timeout = timeout;
        }
    }
}

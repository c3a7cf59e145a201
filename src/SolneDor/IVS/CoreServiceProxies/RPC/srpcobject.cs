/*
 * Holds command names as string constants and an object name that starts empty; ToGObject wraps
 * that name in a LIST-typed GObject.
 */
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    public class SrpcObject
    {
        // Commands
        internal const string PING = "Ping";
        internal const string START_DEVICE = "StartDevice";
        internal const string STOP_DEVICE = "StopDevice";
        internal const string GET_STATUS = "GetStatus";

        internal const string TRIGGER_ACTION = "TriggerAction";
        internal const string GET_MOBILE_CLIENT_LIST = "GetMobileClientList";

        /// <summary>
        /// Name has no setter, so derived classes change the name only through this field.
        /// </summary>
        protected string _name;

        public SrpcObject()
        {
            _name = string.Empty;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Virtual so derived classes can return a fuller GObject; this base version carries only
        /// the name.
        /// </summary>
        public virtual GObject ToGObject()
        {
            return new GObject(GObject.TYPE.LIST, Name, false);
        }
    }
}

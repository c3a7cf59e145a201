/*
 * Holds request parameter names for recorder commands as constants; the private constructor
 * prevents instances.
 */
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    internal class Param
    {
        /// <summary>
        /// Several names share one string: type serves StreamingType and SearchType, name serves
        /// ProgramName and PresetName, and speed serves PlaybackSpeed and MotionSpeed. The key
        /// alone therefore does not say which one is meant.
        /// </summary>
        public const string PlaybackSpeed	   = "speed";
        public const string StartTime          = "starttime";
        public const string ProfileId          = "pid";
        public const string SearchId           = "sid";
        public const string GroupId            = "gid";
        public const string ChannelId	       = "cid";
        public const string Width	           = "width";
        public const string Height             = "height";
        public const string StreamingType      = "type";
        public const string StreamingFormat    = "format";
        public const string SearchType         = "type";
        public const string SearchTime         = "time";
        public const string PulseDuration      = "duration";
        public const string X                  = "x";
        public const string Y                  = "y";
        public const string Z                  = "z";
        public const string ProgramName        = "name";
        public const string PresetName         = "name";
        public const string MotionSpeed        = "speed";

        private Param()    {  }
    }
    
}

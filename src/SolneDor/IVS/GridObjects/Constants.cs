/*
 * Holds shared numeric limits for the grid objects and the keys for their localized text. It looks
 * that text up in the embedded resource set named after this namespace plus Resource1. GetString
 * returns the text for a key, or an empty string after logging when the lookup throws.
 */
using System;
using System.Text;

using System.Resources;
using log4net;
using System.Reflection;

namespace SolneDor.IVS.GridObjects
{
    public abstract class Constants
    {
        private const string _class = "Constants";


        protected static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        public const int SEF_STREAMING_FREQUENCY = 40;
        public const int NM_STREAMING_FREQUENCY = 1000;
        /// <summary>
        /// Smallest width or height, in pixels, that the preview camera tile lets either image side
        /// shrink to.
        /// </summary>
        public const int MIN_IMAGE_SIZE = 8;

        public static string RES_NAME =
            typeof(Constants).Namespace + ".Resource1";

        public static ResourceManager Resources =
            new ResourceManager(RES_NAME, typeof(Constants).Assembly);


        public static string GetString(string key)
        {
            string ret = "";

            try
            {
                // If the resource set itself cannot be found this throws and is logged below; a
                // key with no entry gives null rather than an exception.
                ret = Resources.GetString(key);
            }
            catch (System.Exception ex)
            {
                log.Error("[SolneDor.IVS.GridLayers.Constants.GetString] Could not get String for key [ " + key + " ]", ex);
            }
            return ret;
        }


        // added for Menu entries

        public const string STR_LAYOUTGRIDOBJECT_DELETE = "LayoutGridObject.Delete";
        public const string STR_LAYOUTGRIDOBJECT_CANCEL = "LayoutGridObject.Cancel";

        // added for Tooltip 
        public const string STR_TOOPTIP_ALARMRECORDING = "Tooltip.AlarmRecording";
        public const string STR_TOOLTIP_STANDARDRECORDING = "Tooltip.StandardRecording";
        public const string STR_TOOLTIP_NORECORDING = "Tooltip.NoRecording";
        public const string STR_FOCUSTILE_NAME = "FocusTile.Name";


    }
}

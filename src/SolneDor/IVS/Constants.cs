/*
 * Looks up localized strings from a resource set named after this namespace, logging lookup
 * failures and returning an empty string instead of throwing. A culture stored through SetCulture
 * is shared by all callers and applied to the calling thread on each single-argument lookup. The
 * two-argument overload uses its own culture, or falls back to that shared path when given null.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using log4net;

namespace SolneDor.IVS {

	public abstract class Constants {
		protected static readonly ILog _log = LogManager.GetLogger(
			MethodBase.GetCurrentMethod().DeclaringType);

		private const string _class = "Constants";
		
		public static string RES_NAME = 
			typeof (Constants).Namespace + ".Resource1";
		public static ResourceManager Resources = new ResourceManager(
			RES_NAME, typeof (Constants).Assembly);

		// Globalization
		private static CultureInfo _culture;

        public static void SetCulture(CultureInfo ci) {
            _culture = ci;
        }

        public static String GetString(String key) {
			if(_culture!=null) {
				// These assignments outlast the lookup, so later formatting on this thread also
				// follows the stored culture.
				Thread.CurrentThread.CurrentCulture = _culture;
				Thread.CurrentThread.CurrentUICulture = _culture;
			}

			// A key that is absent gives null from GetString rather than this empty value; only a
			// thrown exception leaves it empty.
			String ret = "";
			try {
				ret = Resources.GetString(key);
			} catch(Exception ex) {
				_log.Error("[SolneDor.IVS.Constants.GetString] Could not get String for key [ "+key+" ]",ex);
			}

			return ret;
		}

		public static String GetString(String key, CultureInfo culture) {
			// A null culture falls back to the culture from SetCulture, if one was set.
			if(culture==null)
				return GetString(key);

			String ret = "";
			try {
				ret = Resources.GetString(key, culture);
			} catch(Exception ex) {
				_log.Error("[SolneDor.IVS.Constants.GetString] Could not get String for key [ "
					+key+" ] and culture [ "+culture.ToString()+" ]",ex);
			}

			return ret;
		}

		public static String STR_ERROR = "Error";
		public static String STR_DEFAULT_ERROR_MSG = "ErrorMsg";
		public static String STR_UNKNOWN = "String.Unknown";
    }
}

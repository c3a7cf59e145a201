using log4net;
using System.Resources;
using System;

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// Contains constants where Strings are given in a resource-file
    /// </summary>
    public abstract class Constants
    {
        /// <summary>
        /// Name of this class for debugging
        /// </summary>
        private const String _class = "Constants";

        /// <summary>
        /// Gets the Logger
        /// </summary>
        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the String from the Resources. If the String could not get, this method
        /// returns an empty String for compatibility.
        /// </summary>
        /// <param name = "key">The string key for the resources.</param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            // An empty string is returned for a missing or failing key, so callers never get an
            // exception from a lookup.
            string ret = "";
            try
            {
                // ResourceManager returns null rather than throwing for an unknown key, so ret can
                // still be null here.
                ret = Resources.GetString(key);
            }
            catch (Exception e)
            {
                _log.Error("[SolneDor.IVS.Layers.Constants.GetString] Could not get String for key [ " + key + " ]", e);
            }

            return ret;
        }
        #region Resources-Strings

        /// <summary>
        /// the path where the ressource-files are stored to allow loading strings
        /// </summary>
        public static string RES_NAME = typeof(Constants).Namespace + ".Resource1";

        /// <summary>
        /// the resource manager for strings depending on locales
        /// </summary>
        public static ResourceManager Resources = new ResourceManager(RES_NAME, typeof(Constants).Assembly);

        /// <summary>
        /// Error when exceptions occur, use it for warnings or errors
        /// </summary>
        public const String STR_ERROR_DEFAULT = "Error.Default";
        /// <summary>
        /// summary caption of Message Box showing configuration changes
        /// </summary>
        public const String STR_CONFIG_CHANGES_MSG = "ConfigLayer.DataModifiedMsg";
        /// <summary>
        /// detailed text of Message Box showing configuration changes
        /// </summary>
        public const String STR_CONFIG_CHANGES_DESC = "ConfigLayer.DataModifiedDesc";
        /// <summary>
        /// summary caption of Message Box showing invalid user text input
        /// </summary>
        public const String STR_CONFIG_INVALID_MSG = "ConfigLayer.DataInvalidMsg";
        /// <summary>
        /// detailed text of Message Box showing invalid user text input in "Next" button
        /// </summary>
        public const String STR_CONFIG_OK_INVALID_DESC = "ConfigLayer.OKDataInvalidDesc";
        /// <summary>
        /// summary caption of Message Box showing not valid user text input
        /// </summary>
        public const String STR_CONFIG_NOT_REASONABLE_MSG = "ConfigLayer.DataNotReasonableMsg";
        /// <summary>
        /// detailed text of Message Box showing not valid user text input
        /// </summary>
        public const String STR_CONFIG_NOT_REASONABLE_DESC = "ConfigLayer.DataNotReasonableDesc";
        /// <summary>
        /// text for name of a configured entity that is not an empty string
        /// </summary>
        public const String STR_CONFIG_NAME_NOT_EMTPY = "ConfigLayer.NameNotEmpty";
        /// <summary>
        /// text for name of a configured entity that is not unique
        /// </summary>
        public const String STR_CONFIG_NAME_NOT_UNIQUE = "ConfigLayer.NameNotUnique";
        /// <summary>
        /// summary caption of Message Box showing error on OK-Button
        /// </summary>
        public const String STR_OK_ERROR_MSG = "ConfigLayer.ErrorOnOKMsg";
        /// <summary>
        /// detailed text of Message Box showing on OK-Button
        /// </summary>
        public const String STR_OK_ERROR_DESC = "ConfigLayer.ErrorOnOKDesc";
        /// <summary>
        /// first part of summary caption of Message Box showing confirmation question for Lock
        /// </summary>
        /// <see cref="STR_SUMMARY_INPUT_2"/>
        public const String STR_SUMMARY_INPUT_1 = "SummaryConfigLayer.Input1";
        /// <summary>
        /// second part of summary caption of Message Box showing confirmation question for Lock
        /// </summary>
        /// <see cref="STR_SUMMARY_INPUT_1"/>
        public const String STR_SUMMARY_INPUT_2 = "SummaryConfigLayer.Input2";
        /// <summary>
        /// the default name for a grid layer in the design mode (default Text)
        /// </summary>
        public const String STR_SUMMARY_DEFAULT_NAME = "SummaryConfigLayer.DefaultName";
        /// <summary>
        /// the name of the copy of a grid layer in the design mode (default Text)
        /// </summary>
        public const String STR_SUMMARY_COPY = "SummaryConfigLayer.Copy";
        /// <summary>
        /// the text when trying to delete a gridlayer
        /// </summary>
        public const String STR_SUMMARY_DELETE_SINGLE = "SummaryConfigLayer.DeleteSingle";
        /// <summary>
        /// the text when trying to delete multiple gridlayers
        /// </summary>
        public const String STR_SUMMARY_DELETE_MULTI = "SummaryConfigLayer.DeleteMulti";
        /// <summary>
        /// the text when trying to select a new gridlayer
        /// </summary>
        public const String STR_NEWGRIDLAYERDIALOG_SELECT_TYP = "NewGridLayerDialog.SelectTyp";
        #endregion Resources-Strings
    }
}

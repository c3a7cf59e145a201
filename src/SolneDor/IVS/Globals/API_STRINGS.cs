/*
 * Holds string constants naming the interface versions known for each device family, plus one
 * marker text. Several families share the value "1.0", so a value on its own does not tell which
 * family it belongs to.
 */
namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Constants to identify API version
    /// </summary>
    public class API_STRINGS
    {
        /// <summary>
        /// This is the only entry that is not a version text, and it starts with a space.
        /// </summary>
        public const string UNKNOWN_API_EXPANDER = " (*)";
        public const string GENERIC_API_1 = "1.0";
        public const string GENERIC_ONVIF_API_1 = "ONVIF";

        public const string AXIS_API_0 = "0.99";
        public const string AXIS_API_1 = "1.13";
        public const string AXIS_API_2 = "2.02";
        /// <summary>
        /// This is separate from AXIS_API_2, whose value is "2.02".
        /// </summary>
        public const string AXIS_API_209 = "2.09";
        public const string MOBOTIX_API_1_9_4 = "1.9.4";
        public const string JVC_API_3_0 = "3.0";

        public const string WEBEYE_API_1_2_2 = "1.2.2";
        public const string PANASONIC_API_1_1 = "1.1";
        public const string PANASONIC_API_KX_2_0 = "2.0";
        public const string PANASONIC_API_1_06 = "1.06";

        public const string BECKHOFF_API_1_0 = "1.0";
        /// <summary>
        /// This is a non-numeric entry next to BECKHOFF_API_1_0, which has the same "1.0" value as
        /// the generic entries.
        /// </summary>
        public const string BECKHOFF_API_SIG = "SIG";

        public const string VCS_API_1 = "1.0";
        public const string SONY_API_1 = "1.0";

        public const string ARECONT_API_1 = "1.0";
        public const string ACTI_API_1 = "1.0";
        public const string CONVISION_API_1 = "1.0";
        public const string GRANDEYE_API_1 = "1.0";
        public const string ADVANTECH_API_1 = "1.0";
        public const string GND_API_1_0 = "1.0";
        public const string ARCHIVE_API_1_0 = "1.0";
        public const string AUDIO_API_1_0 = "1.0";
        public const string IQINVISION_API_1 = "1.0";
        public const string LUMENERA_API_1 = "1.0";
        public const string DALLMEIER_API_1 = "1.0";
        public const string BASLER_API_1 = "1.0";
        public const string BOSCH_API_1 = "1.0";
        public const string SAMSUNG_API_1 = "1.0";
        public const string SANYO_API_1 = "1.0";
        public const string SCHNEIDER_INTERCOM_API_1 = "1.0";
        public const string COMMEND_API_1 = "1.0";
        public const string CISCO_API_1 = "1.0";
        public const string VIVOTEK_API_1 = "1.0";

        /// <summary>
        /// All members are constants, so an instance carries no state of its own.
        /// </summary>
        public API_STRINGS()
        {

        }
    }
}

namespace SolneDor.IVS.VideoWallInterface.Properties {

    /// <summary>
    /// Application settings of the video wall interfaces: the address the controller's SOAP proxy
    /// starts with. BarcoInterface points each proxy at its module's host before the first call.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/cms/PerspectiveMgtAPIImpl")]
        public string SolneDor_IVS_BarcoInterface_BarcoCMSManagement_PerspectiveMgtAPI {
            get {
                return ((string)(this["SolneDor_IVS_BarcoInterface_BarcoCMSManagement_PerspectiveMgtAPI"]));
            }
        }
    }
}

/*
 * Answers licence questions for the client from one License object: which features, entity types
 * and buttons may be used, how many cameras, modules and clients are allowed, and which
 * manufacturers are shown. Most flags combine the licence's LicenseInfo, guarded by _licenseValid
 * so a missing part gives false or zero, with the client feature set chosen through
 * SetClientFeatureSet. Until that call, flags that read the feature set are false. IsLicensed and
 * IsButtonLicensed resolve entities through the installation's entity manager proxy and defer to
 * these flags. Without a valid licence, or with a null licence, some answers come from the OEM
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
    using log4net;

    internal class LicenseManager : ILicenseManager
    {
        #region Fields

        private const string _class = "LicenseManager";

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the licence and logs it, then renames feature set 3 through Profile. It uses the
        /// DALVITRO name when IsDALVITROVersion is true, otherwise the ProBox name when
        /// LicenseInfo.ProBox is set, otherwise the default name. The name is passed to Profile
        /// rather than kept in this object.
        /// </summary>
        public LicenseManager(License license)
        {
            // Log prefix such as "[LicenseManager.ctor]". getName is virtual and is called here in
            // the constructor, so an override runs before any subclass constructor body.
            string strHeader = "[" + getName() + ".ctor]";
            _license = license;

            _log.Info(strHeader + " " + license.ToString());

            // IsDALVITROVersion is read here, so the licence must be assigned first. A null
            // licence goes to the OEM manager for the answer, while a licence whose LicenseInfo is
            // missing throws on the ProBox check below.
            if (this.IsDALVITROVersion)
            {
                Profile.SetFeatureSetName(
                    3,
                    Constants.GetString("Profile.FeatureSet3_DALVITRO"));
            }
            else
            {
                // this is not true for dalvitro since they want to add there alarm system
                // so this type of license is only for ProBox so we have to adjust the class
                if (license.LicenseInfo.ProBox)
                {
                    Profile.SetFeatureSetName(
                    3,
                    Constants.GetString("Profile.FeatureSet3_Probox"));
                }
                else
                {
                    Profile.SetFeatureSetName(
                        3,
                        Constants.GetString("Profile.FeatureSet3"));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Supplies the class name used in log prefixes; it returns the _class constant unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        #endregion

        #region Properties

        /// <summary>
        /// One logger shared by all instances, named after the declaring type, which is found
        /// through reflection.
        /// </summary>
        static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null until SetClientFeatureSet is called; every flag that reads it returns false while
        /// it is null.
        /// </summary>
        private ClientFeatureSet _currentFeatureSet = null;
        private License _license = null;

        /// <summary>
        /// True only when the licence, its LicenseInfo, Features and Modules are all present. The
        /// getters below test it before reading _license.LicenseInfo.Features or .Modules, so those
        /// reads never reach a null part. When it is false, the flags that test it return false and
        /// the counts return 0.
        /// </summary>
        private bool _licenseValid
        {
            get
            {
                return _license != null &&
                    _license.LicenseInfo != null &&
                    _license.LicenseInfo.Features != null &&
                    _license.LicenseInfo.Modules != null;
            }
        }
        public License License
        {
            get
            {
                return _license;
            }
        }

        /// <summary>
        /// Null when there is no licence; otherwise the licence's own LicenseInfo, which may itself
        /// be null.
        /// </summary>
        public LicenseInfo LicenseInfo
        {
            get
            {
                if (_license != null)
                {
                    return _license.LicenseInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// A null licence gives the localised demo name. Otherwise the licence's product name is
        /// returned with its leading prefix cut, or an empty string when LicenseInfo or the name is
        /// missing.
        /// </summary>
        public string ProductName
        {
            get
            {
                string retVal = String.Empty;

                if (this.License.IsNullLicense)
                {
                    retVal = Constants.GetString("License_Demo");
                }
                else if (this.LicenseInfo != null)
                {
                    // Remove the SolneDor from the product name
                    string productName = this.LicenseInfo.ProductName;

                    if (!String.IsNullOrEmpty(productName))
                    {
                        if (productName.StartsWith("SolneDor ", StringComparison.OrdinalIgnoreCase))
                        {
                            // The prefix "SolneDor " is 9 characters but only 7 are removed, so
                            // "SolneDor Pro" gives "ex Pro". The prefix test ignores case, while
                            // the cut always takes a fixed number of characters.
                            retVal = productName.Substring(7);
                        }
                        else
                        {
                            retVal = productName;
                        }
                    }
                }
                 
                return retVal;

            }

        }

        /// <summary>
        /// Replaces the current feature set with a new ClientFeatureSet built from the number. The
        /// flags below read it on each access, so they reflect the new set as soon as this returns.
        /// </summary>
        public void SetClientFeatureSet(int featureSet)
        {
            string strHeader = "[" + getName() + ".SetClientFeatureSet]";

            _log.Info(strHeader + " " + featureSet);

            var features = new ClientFeatureSet(featureSet);

            _currentFeatureSet = features;
        }

        /// <summary>
        /// Decides from the feature set number alone, using neither the licence nor the current
        /// feature set. LicensedConfigFeatureSets relies on this to test sets 0 to 3 for config
        /// mode.
        /// </summary>
        public bool IsFeatureLicensed(int featureSet, ClientFeature feature)
        {
            var features = new ClientFeatureSet(featureSet);

            if (features.IsFeatureEnabled(feature))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests run in order and the first match decides. For example, an entity with ID 106
        /// returns EnableMaps whatever its type. An entity that matches none of the groups is
        /// licensed.
        /// </summary>
        public bool IsLicensed(IEntity entity)
        {
            // A null entity is refused before its ID or type is read.
            if (entity == null)
            {
                return false;
            }

            // The license manager code originates before the customer 
            // and the entity have been split into there own classes. 
            // Therefore, we still need to check for customers and 
            // entities here in the client, but the trees are responsible 
            // for not adding any customers or entities, which are not 
            // eligable to be shown to the user.

            #region Maps

            if (entity.ID == 106 || entity.Type == EntityType.Layout)
            {
                return this.EnableMaps;
            }

            #endregion

            #region Patrols

            if (entity.ID == 109 || entity.Type == EntityType.Patrol)
            {
                return this.EnablePatrols;
            }

            #endregion

            #region Buttons

            if (entity.ID == 107 || entity.Type == EntityType.Button)
            {
                return this.EnableButtons;
            }

            #endregion

            #region Alarms

            if (entity.ID == 5 || entity.Type == EntityType.Alarm)
            {
                return this.EnableAlarms;
            }

            #endregion

            #region Export

            if (entity.Type == EntityType.AVExportService || entity.Type == EntityType.AVExportService)
            {
                return this.EnableExport;
            }

            #endregion

            #region VOIP

            // The proxy comes from the licence's installation ID, so this path needs a licence.
            // The groups above return before the proxy is fetched.
            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(_license.InstallationID);

            if (proxy.IsSubType(EntityType.AudioSource, entity.Type) ||
                proxy.IsSubType(EntityType.AudioSource_Brekeke, entity.Type))
            {
                return this.EnableVOIP;
            }

            #endregion

            #region AccessControl

            if(entity.Type == EntityType.TriggerAccessControl)
            {
                return this.EnableAccessControl;
            }
            #endregion

            #region Intercom

            if (entity.Type == EntityType.SchneiderIntercomDevice)
            {
                return this.EnableIntercom;
            }
            #endregion

            #region Counting

            // Fixed IDs 7, 8 and 9, and the CountingMachine, PointOfSale and
            // AutomaticTellingMachine subtypes, map to the CIT, POS and ATM modes. Each mode also
            // needs a positive module count, as the Enable properties show.
            if (entity.ID == 7)
            {
                return this.EnableCITMode;
            }
            if (proxy.IsSubType(EntityType.CountingMachine, entity.Type))
            {
                return this.EnableCITMode;
            }

            if (entity.ID == 8)
            {
                return this.EnablePOSMode;
            }

            if (proxy.IsSubType(EntityType.PointOfSale, entity.Type))
            {
                return this.EnablePOSMode;
            }

            if(entity.ID == 9)
            {
                return this.EnableATMMode;
            }

            if(proxy.IsSubType(EntityType.AutomaticTellingMachine, entity.Type))
            {
                return this.EnableATMMode;
            }

            #endregion

            #region LPR

            if (entity.ID == 10)
            {
                return this.EnableLPRMode;
            }

            if (proxy.IsSubType(EntityType.LicensePlateRecognition, entity.Type))
            {
                return this.EnableLPRMode;
            }
            if (proxy.IsSubType(EntityType.VideoSource, entity.Type))
            {
                return this.EnableLPRMode;
            }
            if (entity.ID == 113)
            {
                return this.EnableLPRMode;
            }

            #endregion

            #region CCR
            if (proxy.IsSubType(EntityType.CCR_Dual_Recognition, entity.Type))
            {
                return this.EnableCCRMode;
            }

            if (proxy.IsSubType(EntityType.ContainerCodeRecognition, entity.Type))
            {
                return this.EnableCCRMode;
            }
            #endregion

            #region Displays

            // ID 115 is refused only when no SolneDor display agent is licensed; with a positive
            // count it falls through to the final true.
            if (entity.ID == 115 && this.NumberOfSolneDorDisplayAgent <= 0)
            {
                return false;
            }

            #endregion

            // Entities in none of the groups above need no licence feature.
            return true;

        }

        /// <summary>
        /// Looks the ID up in the Admin tree first, and in the User tree only when the Admin tree
        /// has no such entity. An ID found in neither tree gives false. The proxy lookup reads
        /// _license, so a licence is required.
        /// </summary>
        public bool IsLicensed(long entityID)
        {
            bool enabled = false;
            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(_license.InstallationID);
            IEntity iEntity = proxy.GetLocalEntity(TreeType.Admin, entityID);
            if (null != iEntity)
            {
                enabled = IsLicensed(iEntity);
            }
            else
            {
                iEntity = proxy.GetLocalEntity(TreeType.User, entityID);

                if (null != iEntity)
                {
                    enabled = IsLicensed(iEntity);
                }
            }

            return enabled;
        }

        public String InstallationNumber
        {
            get
            {
                // Gives "Unknown" only when there is no licence; with a licence, the number is
                // read from its LicenseInfo.
                if (_license != null)
                    return LicenseInfo.InstallationNumber;
                else
                    return "Unknown";
            }
        }

        /// <summary>
        /// Checks run in order. Buttons must be enabled at all, a null button is refused, and a
        /// patrol-start button follows EnablePatrols. An Action button is judged by the entities
        /// behind its actions, and every other button type is licensed.
        /// </summary>
        public bool IsButtonLicensed(Button b)
        {
            if (!EnableButtons)
            {
                return false;
            }

            if (b == null) return false;

            if (b.ButtonType == ButtonType.StartPatrol)
            {
                return EnablePatrols;
            }

            // Action targets of these digital and ground input/output types make the button depend
            // on the IO feature.
            IList<EntityType> IOTypes = new EntityType[]
            {
                EntityType.DigitalInputHigh, 
                EntityType.DigitalInputLow, 
                EntityType.DigitalOutputHigh, 
                EntityType.GNDInput, 
                EntityType.GNDOutput
            };
            IEntity e;
            IEntityMgrProxy ep = CoreServiceHelper.GetIEntityMgrProxy(_license.InstallationID);
            // The first action decides when its entity is an IO type or a preset; otherwise the
            // second action, if used, is tested the same way. A missing action returns true at
            // once, and an entity not found in the Admin tree decides nothing. Example: a first
            // action on an unrelated entity and a second action on a Preset gives EnablePTZ.
            if (b.ButtonType == ButtonType.Action)
            {
                if (b.Action == null) return true;
                e = ep.GetLocalEntity(TreeType.Admin, b.Action.ActionID);
                if (e != null)
                {
                    if (IOTypes.Contains(e.Type))
                    {
                        return EnableIO;
                    }

                    if (e.Type == EntityType.Preset)
                    {
                        return EnablePTZ;
                    }
                }

                if (b.UseSecondAction)
                {
                    if (b.SecondAction == null) return true;
                    e = ep.GetLocalEntity(TreeType.Admin, b.SecondAction.ActionID);
                    if (e != null)
                    {
                        if (IOTypes.Contains(e.Type))
                        {
                            return EnableIO;
                        }

                        if (e.Type == EntityType.Preset)
                        {
                            return EnablePTZ;
                        }
                    }
                }
            }

            // Reached by non-action buttons, and by action buttons whose actions point at neither
            // IO nor preset entities.
            return true;
        }

        #region Client Features

        /// <summary>
        /// Like PTZ, Buttons, Export, Alarms and ReportMode, this needs both a valid licence and a
        /// current feature set that contains the feature.
        /// </summary>
        public bool EnableIO
        {
            get
            {
                return _licenseValid &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.IO);
            }
        }

        public bool EnablePTZ
        {
            get
            {
                return _licenseValid &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.PTZControl);
            }
        }

        public bool EnableButtons
        {
            get
            {
                return _licenseValid &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.Buttons);
            }
        }

        /// <summary>
        /// Also needs at least one licensed VOIP module, so a feature set with SIP still gives
        /// false when the licence counts no VOIPs.
        /// </summary>
        public bool EnableVOIP
        {
            get
            {
                return _licenseValid &&
                    NumberOfVOIPs > 0 &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.SIP);
            }
        }

        public bool EnableExport
        {
            get
            {
                return _licenseValid &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.Export);
            }
        }

        public bool EnableAlarms
        {
            get
            {
                return _licenseValid &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.Alerts);
            }
        }

        /// <summary>
        /// Reads only the licence's feature flag, and the selected client feature set plays no
        /// part. The same holds for Intercom, MultiInstallationLogin, MonitorWall, ComplexAlarms
        /// and ActiveDirectoryLogin.
        /// </summary>
        public bool EnableAccessControl
        {
            get
            {
                return _licenseValid && 
                    _license.LicenseInfo.Features.AccessControl;
            }
        }

        public bool EnableIntercom
        {
            get
            {
                return _licenseValid && 
                    _license.LicenseInfo.Features.Intercom;
            }
        }
        

        public bool EnableMultiInstallationLogin
        {
            get
            {
                return _licenseValid && _license.LicenseInfo.Features.MultiInstallationLogin;
            }
        }

        public bool EnableReportMode
        {
            get
            {
                return _licenseValid &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.ReportMode);
            }
        }

        /// <summary>
        /// No _licenseValid check here: without a licence this is still true whenever the current
        /// feature set contains ArchiveMode. EnableConfigMode works the same way.
        /// </summary>
        public bool EnableArchiveMode
        {
            get
            {
                return _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.ArchiveMode);
            }
        }

        public bool EnableConfigMode
        {
            get
            {
                return _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.ConfigMode);
            }
        }

        /// <summary>
        /// From here to EnableECSMode, each mode needs a positive count of its own module plus the
        /// CITMode client feature. For example, 2 counting machines and a feature set with CITMode
        /// give true, while 0 machines give false whatever the set.
        /// </summary>
        public bool EnableCITMode
        {
            get
            {
                return _licenseValid &&
                    this.NumberOfCountingMachines > 0 &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.CITMode);
            }
        }

        public bool EnableATMMode
        {
            get
            {
                return _licenseValid &&
                    this.NumberOfAutomaticTellingMachines > 0 &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.CITMode);
            }
        }

        public bool EnablePOSMode
        {
            get
            {
                return _licenseValid &&
                    this.NumberOfPointOfSales > 0 &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.CITMode);
            }
        }

        public bool EnableLPRMode
        {
            get
            {
                return _licenseValid &&
                    this.NumberOfLPRLanes > 0 &&
                    _currentFeatureSet != null &&
                     _currentFeatureSet.IsFeatureEnabled(ClientFeature.CITMode);
            }
        }

        public bool EnableCCRMode
        {
            get
            {
                return _licenseValid &&
                    this.NumberOfCCRLanes > 0 &&
                    _currentFeatureSet != null &&
                     _currentFeatureSet.IsFeatureEnabled(ClientFeature.CITMode);

            }
        }

        public bool EnableECSMode
        {
            get
            {
                // A positive count of either counting-suite level is enough; for example, premium
                // 0 and enterprise 3 passes.
                return _licenseValid &&
                         (this.NumberOfCSEnterprise > 0 || this.NumberOfCSPremium > 0) &&
                         _currentFeatureSet != null &&
                         _currentFeatureSet.IsFeatureEnabled(ClientFeature.CITMode);
            }
        }

        /// <summary>
        /// Needs both the Map flag in the licence and the Map feature in the current client set; if
        /// either is missing, the result is false. EnablePatrols follows the same rule with Patrol.
        /// </summary>
        public bool EnableMaps
        {
            get
            {
                return _licenseValid &&
                    _license.LicenseInfo.Features.Map &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.Map);
            }
        }

        public bool EnablePatrols
        {
            get
            {
                return _licenseValid &&
                    _license.LicenseInfo.Features.Patrol &&
                    _currentFeatureSet != null &&
                    _currentFeatureSet.IsFeatureEnabled(ClientFeature.Patrol);
            }
        }

        public bool EnableMonitorWall
        {
            get
            {
                return _licenseValid && _license.LicenseInfo.Features.MonitorWall;
            }
        }

        public bool EnableComplexAlarms
        {
            get
            {
                return _licenseValid && _license.LicenseInfo.Features.ComplexAS;
            }
        }

        public bool EnableActiveDirectoryLogin
        {
            get
            {
                return _licenseValid && _license.LicenseInfo.Features.AD;
            }
        }

        #endregion Client Features

        #region Modules

        /// <summary>
        /// Module counts come straight from LicenseInfo.Modules, or are 0 when the licence is not
        /// valid. IsLicensed uses this count to refuse entity 115.
        /// </summary>
        public int NumberOfSolneDorDisplayAgent
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.SolneDorDisplayAgent : 0;
            }
        }

        public int NumberOfBarcoDisplayAgent
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.BarcoDisplayAgent : 0;
            }
        }

        public int NumberOfEyevisNetpix
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.EyevisNetpix : 0;
            }
        }

        /// <summary>
        /// An invalid licence gives 0 before anything else is consulted. For a null licence, the
        /// OEM manager's allowed video source count replaces the licensed number when it is above
        /// zero. For example, OEM 16 gives 16, while OEM 0 gives the licence's own Modules.Cameras.
        /// </summary>
        public int NumberOfCameras
        {
            get
            {
                if (!_licenseValid)
                {
                    return 0;
                }
                if (_license.IsNullLicense)
                {
                    int demoAmount = OEMMangerFactory.GetInstance().NumberOfAllowedVideoSources;
                    if (demoAmount > 0)
                    {
                        return demoAmount;
                    }

                }                
                return _license.LicenseInfo.Modules.Cameras;
            }
        }

        public int NumberOfDistributions
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Distributions : 0;
            }
        }

        public int NumberOfIOs
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.IOs : 0;
            }
        }

        public int NumberOfVOIPs
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.VOIPs : 0;
            }
        }

        public int NumberOfCountingMachines
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.CountingMachines : 0;
            }
        }

        public int NumberOfLPRLanes
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.LPRLanes : 0;
            }
        }

        public int NumberOfCCRLanes
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.CCRLanes : 0;
            }
        }

        public int NumberOfAutomaticTellingMachines
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.AutomaticTellingMachines : 0;
            }
        }

        public int NumberOfPointOfSales
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.PointOfSales : 0;
            }
        }

        public int NumberOfMotionScramblings
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.MotionScramblings : 0;
            }
        }

        public int NumberOfSAPremium
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.SolneDorAnalyticsPremium : 0;
            }
        }

        public int NumberOfSAEnterprise
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.SolneDorAnalyticsEnterprise : 0;
            }
        }

        public int NumberOfSABasic
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.SolneDorAnalyticsBasic : 0;
            }
        }

        public int NumberOfCSPremium
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.CountingSuitePremium : 0;
            }
        }

        public int NumberOfCSEnterprise
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.CountingSuiteEnterprise : 0;
            }
        }
        /// <summary>
        /// MA-Personmodel
        /// </summary>
        public int NumberOfMultimediaApplicationChannels
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.MultimediaApplicationChannels : 0;
            }
        }
        

        #endregion  Modules

        #region Clients

        /// <summary>
        /// Client counts per feature set; GetNumberOfClients maps a set number onto these
        /// properties.
        /// </summary>
        public int NumberOfClientsFeatureSet0
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients0 : 0;
            }
        }

        public int NumberOfClientsFeatureSet1
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients1 : 0;
            }
        }

        public int NumberOfClientsFeatureSet2
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients2 : 0;
            }
        }

        public int NumberOfClientsFeatureSet3
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients3 : 0;
            }
        }

        public int NumberOfClientsFeatureSet100
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients100 : 0;
            }
        }

        public int NumberOfClientsFeatureSet101
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients101 : 0;
            }
        }

        public int NumberOfClientsFeatureSet102
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients102 : 0;
            }
        }

        public int NumberOfClientsFeatureSet103
        {
            get
            {
                return _licenseValid ? _license.LicenseInfo.Modules.Clients103 : 0;
            }
        }

        #endregion Clients

        #region SolneDor modules

        /// <summary>
        /// True when at least one feature set 101 client is licensed.
        /// </summary>
        public bool EnableSDK
        {
            get
            {
                if (!_licenseValid)
                {
                    return false;
                }
                return _license.LicenseInfo.Modules.Clients101 > 0 ? true : false;
            }
        }

        /// <summary>
        /// True when Clients104 is positive. Set 104 has no NumberOfClientsFeatureSet property, and
        /// GetNumberOfClients gives 0 for it.
        /// </summary>
        public bool EnableAlarmCenter
        {
            get
            {
                if (!_licenseValid)
                {
                    return false;
                }
                return _license.LicenseInfo.Modules.Clients104 > 0 ? true : false;
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Lists, in ascending order, each of sets 0 to 3, 100, 102 and 103 that has a positive
        /// client count; set 101 is not listed. For example, 5 clients for set 1 and 2 for set 100
        /// give [1, 100]. A new list is built on each read.
        /// </summary>
        public IList<int> LicensedFeatureSets
        {
            get
            {
                List<int> data = new List<int>();

                if (this.NumberOfClientsFeatureSet0 > 0)
                {
                    data.Add(0);
                }

                if (this.NumberOfClientsFeatureSet1 > 0)
                {
                    data.Add(1);
                }

                if (this.NumberOfClientsFeatureSet2 > 0)
                {
                    data.Add(2);
                }

                if (this.NumberOfClientsFeatureSet3 > 0)
                {
                    data.Add(3);
                }

                if (this.NumberOfClientsFeatureSet100 > 0)
                {
                    data.Add(100);
                }

                if (this.NumberOfClientsFeatureSet102 > 0)
                {
                    data.Add(102);
                }

                if (this.NumberOfClientsFeatureSet103 > 0)
                {
                    data.Add(103);
                }

                return data;
            }
        }

        public IList<int> LicensedConfigFeatureSets
        {
            get
            {
                List<int> data = new List<int>();

                // Only sets 0 to 3 are tested, and each needs both licensed clients and ConfigMode
                // in that set's definition. For example, Clients2 = 4 with set 2 containing
                // ConfigMode adds 2.
                for (int i = 0; i < 4; i++)
                {
                    if (this.GetNumberOfClients(i) > 0 &&
                        this.IsFeatureLicensed(i, ClientFeature.ConfigMode))
                    {
                        data.Add(i);
                    }
                }
                return data;
            }
        }

        /// <summary>
        /// Maps a set number to its client count. Any number outside the listed cases, such as 104
        /// or a negative number, gives 0.
        /// </summary>
        public int GetNumberOfClients(int featureSet)
        {
            int retVal = 0;
            switch (featureSet)
            {
                case 0:
                    retVal = NumberOfClientsFeatureSet0;
                    break;
                case 1:
                    retVal = NumberOfClientsFeatureSet1;
                    break;
                case 2:
                    retVal = NumberOfClientsFeatureSet2;
                    break;
                case 3:
                    retVal = NumberOfClientsFeatureSet3;
                    break;
                case 100:
                    retVal = NumberOfClientsFeatureSet100;
                    break;
                case 101:
                    retVal = NumberOfClientsFeatureSet101;
                    break;
                case 102:
                    retVal = NumberOfClientsFeatureSet102;
                    break;
                case 103:
                    retVal = NumberOfClientsFeatureSet103;
                    break;
                default:
                    break;
            }

            return retVal;
        }

        public List<string> EnabledManufacturers
        {
            get
            {
                // Without a valid licence, or with a null licence, the OEM manager's allowed list
                // is used. A valid licence with the DALVITRO flag gives a fixed six-name list, and
                // any other valid licence starts empty. Whatever the source, an empty result is
                // replaced by the full MANUFACTURERS list.
                List<string> lstRetVal = new List<string>();
                if (!_licenseValid || this.License.IsNullLicense)
                {
                    // no probox license
                    // we use probox arrangement
                    lstRetVal = OEMMangerFactory.GetInstance().AllowedManufacturers;
                }
                else
                {
                    // Only the DALVITRO OEM flag restricts the list; other valid licences leave it
                    // empty here, and the empty list is then widened below.
                    if (License.LicenseInfo.Features.OemVersionForDALVITRO == true)
                    {
                        //DALVITRO stuff manufacturers
                        lstRetVal.Add("DALVITRO");
                        lstRetVal.Add("Generic Video");
                        lstRetVal.Add("SolneDor");
                        lstRetVal.Add("Advantech");
                        lstRetVal.Add("Beckhoff");
                        lstRetVal.Add("Wago");
                    }
                }

                // if no manufacturers are restricted we show all of them
                if (lstRetVal.Count == 0)
                {
                    lstRetVal = new List<string>(MANUFACTURERS.GetList());
                }

                return lstRetVal;
            }
        }

        public bool IsDALVITROVersion
        {
            get
            {
                // The licence's DALVITRO flag decides only for a valid, non-null licence;
                // otherwise the OEM manager decides. The answer does not depend on the client
                // feature set, so it is already usable when the constructor reads it.
                if (_licenseValid && !this.License.IsNullLicense)
                    return License.LicenseInfo.Features.OemVersionForDALVITRO;
                else
                    return OEMMangerFactory.GetInstance().IsDALVITROVersion;                
            }
        }
        #endregion Utilities

        #endregion Properties
    }
}

/*
 * Stands in for a licence manager when no licence is available. Every Enable flag, IsLicensed and
 * IsButtonLicensed check returns false, every count is zero, and License and LicenseInfo are null.
 * Callers can use it through the same ILicenseManager interface as LicenseManager and be refused
 * every licensed feature. Only IsFeatureLicensed computes an answer, because that answer depends
 * on the feature set number alone and not on any licence.
 */
using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// Holds no fields, so every instance gives the same answers, and those answers never change
    /// over its lifetime.
    /// </summary>
    internal class DisallowAllLicenseManager : ILicenseManager
    {
        #region Properties

        /// <summary>
        /// Null rather than an empty licence, so a caller reading License or LicenseInfo from this
        /// manager must check for null before dereferencing.
        /// </summary>
        public License License
        {
            get
            {
                return null;
            }
        }

        public LicenseInfo LicenseInfo
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// An empty string rather than null, so string operations on the product name need no null
        /// check.
        /// </summary>
        public string ProductName
        {
            get
            {
                return String.Empty;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The number is neither stored nor checked, so the Enable properties below stay false
        /// whatever feature set the client selects.
        /// </summary>
        public void SetClientFeatureSet(int featureSet)
        {
            // nothing to do
        }

        /// <summary>
        /// Builds a ClientFeatureSet from the number and asks it whether the feature is in the set,
        /// without consulting any licence. It is the one query here that can return true, and it
        /// gives the same answer as LicenseManager for the same arguments.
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
        /// Every entity is refused, including null, and no entity lookup is made.
        /// </summary>
        public bool IsLicensed(IEntity entity)
        {
            return false;
        }

        /// <summary>
        /// Any ID is refused without looking the entity up in either tree.
        /// </summary>
        public bool IsLicensed(long entityID)
        {
            return false;
        }

        /// <summary>
        /// Returns a fixed message instead of an installation number, so anything that displays the
        /// number shows this text.
        /// </summary>
        public String InstallationNumber
        {
            get 
            { 
                return "No valid license available"; 
            }
        }

        /// <summary>
        /// Refused for every button, including null, with no check of its type or actions.
        /// </summary>
        public bool IsButtonLicensed(Button b)
        {
            return false;
        }

        #region Client Features

        /// <summary>
        /// Every client feature flag in this region is false regardless of feature set, so every
        /// feature gated on one of them stays disabled.
        /// </summary>
        public bool EnableIO
        {
            get
            {
                return false;
            }
        }

        public bool EnablePTZ
        {
            get
            {
                return false;
            }
        }

        public bool EnableButtons
        {
            get
            {
                return false;
            }
        }

        public bool EnableVOIP
        {
            get
            {
                return false;
            }
        }

        public bool EnableExport
        {
            get
            {
                return false;
            }
        }

        public bool EnableAlarms
        {
            get
            {
                return false;
            }
        }

        public bool EnableAccessControl
        {
            get
            {
                return false;
            }
        }

        public bool EnableIntercom
        {
            get
            {
                return false;
            }
        }

        public bool EnableReportMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableArchiveMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableConfigMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableCITMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableATMMode
        {
            get
            {
                return false;
            }
        }

        public bool EnablePOSMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableLPRMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableCCRMode
        {
            get
            {
                return false;
            }
        }

        public bool EnableECSMode
        {
            get
            {
                return false;
            }
        }
        
        public bool EnableMultiInstallationLogin
        {
            get
            {
                return false;
            }
        }

        public bool EnableMaps
        {
            get
            {
                return false;
            }
        }

        public bool EnablePatrols
        {
            get
            {
                return false;
            }
        }

        public bool EnableMonitorWall
        {
            get
            {
                return false;
            }
        }

        public bool EnableComplexAlarms
        {
            get
            {
                return false;
            }
        }

        public bool EnableActiveDirectoryLogin
        {
            get
            {
                return false;
            }
        }

        #endregion Client Features

        #region Modules

        /// <summary>
        /// Every module count in this region is zero, so any limit derived from these counts allows
        /// nothing.
        /// </summary>
        public int NumberOfCameras
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfDistributions
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfIOs
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfVOIPs
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfCountingMachines
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfLPRLanes
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfAutomaticTellingMachines
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfPointOfSales
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfMotionScramblings
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfSABasic
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfSAPremium
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfSAEnterprise
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfCSPremium
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfCSEnterprise
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// MA-Personmodel
        /// </summary>
        public int NumberOfMultimediaApplicationChannels
        {
            get
            {
                return 0;
            }
        }

        #endregion  Modules

        #region Clients

        /// <summary>
        /// Client counts are zero for each feature set; GetNumberOfClients below returns the same
        /// zero for any set number.
        /// </summary>
        public int NumberOfClientsFeatureSet0
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet1
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet2
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet3
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet100
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet101
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet102
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfClientsFeatureSet103
        {
            get
            {
                return 0;
            }
        }

        #endregion Clients

        #region SolneDor modules

        /// <summary>
        /// Both the SDK flag and the alarm-centre flag are false.
        /// </summary>
        public bool EnableSDK
        {
            get
            {
                return false;
            }
        }

        public bool EnableAlarmCenter
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region Utilities

        /// <summary>
        /// A new empty list is created on each read, so a caller that adds to it changes nothing
        /// that a later read sees.
        /// </summary>
        public IList<int> LicensedFeatureSets
        {
            get
            {
                List<int> data = new List<int>();
                return data;
            }
        }

        /// <summary>
        /// Also a new empty list on each read, so no feature set is offered for config mode.
        /// </summary>
        public IList<int> LicensedConfigFeatureSets
        {
            get
            {
                List<int> data = new List<int>();
                return data;
            }
        }

        /// <summary>
        /// Zero for every set number, listed or not, matching the NumberOfClientsFeatureSet
        /// properties above.
        /// </summary>
        public int GetNumberOfClients(int featureSet)
        {
            return 0;
        }

        /// <summary>
        /// These display counts are zero, like the other module counts.
        /// </summary>
        public int NumberOfSolneDorDisplayAgent
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfBarcoDisplayAgent
        {
            get
            {
                return 0;
            }
        }

        public int NumberOfEyevisNetpix
        {
            get
            {
                return 0;
            }
        }

        public List<string> EnabledManufacturers
        {
            get
            {
                // A new one-element list holding a fixed string is built on each read, so this
                // list is never empty.
                return new List<string>(new string[] { "XXXXXXXXXXXXXXXXXXXXXXXXXXXX"});
            }
        }

        /// <summary>
        /// False without consulting the OEM manager, whereas LicenseManager falls back to the OEM
        /// manager when it has no valid licence.
        /// </summary>
        public bool IsDALVITROVersion
        {
            get { return false; }
        }
        #endregion Utilities

        #endregion Methods
    }
}

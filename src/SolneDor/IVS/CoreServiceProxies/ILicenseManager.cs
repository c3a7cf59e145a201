using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;

using log4net;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// Read-only view of the installation's license: feature switches, device counts and client
	/// feature sets.
	/// </summary>
	public interface ILicenseManager
	{
		 
		/// <summary>
		/// Raw license object; the remaining members expose what it allows.
		/// </summary>
		License License { get; }
		/// <summary> License information </summary>
		LicenseInfo LicenseInfo { get; }
		/// <summary> Product name </summary>
		string ProductName { get; }
		/// <summary>
		/// Sets which client feature set later feature queries refer to.
		/// </summary>
		void SetClientFeatureSet(int featureSet);
		/// <summary>
		/// Checks whether an entity is covered by the license.
		/// </summary>
		bool IsLicensed(IEntity entity);
		/// <summary>
		/// Same check as the IEntity overload, by entity id.
		/// </summary>
		bool IsLicensed(long entityID);
		/// <summary> Installation Number </summary>
		string InstallationNumber { get; }
		/// <summary> Is specified button type licensed? </summary>
		bool IsButtonLicensed(SolneDor.IVS.Globals.Button b);

		/// <summary>
		/// True when IO devices are licensed.
		/// </summary>
		bool EnableIO { get; }

		/// <summary>
		/// True when PTZ control is licensed.
		/// </summary>
		bool EnablePTZ { get; }

		/// <summary>
		/// True when buttons are licensed.
		/// </summary>
		bool EnableButtons { get; }

		/// <summary>
		/// True when VOIP is licensed.
		/// </summary>
		bool EnableVOIP { get; }

		/// <summary>
		/// True when export is licensed.
		/// </summary>
		bool EnableExport { get; }
		/// <summary> true if there are alarm licenses available </summary>
		/// <see cref="NumberOfSABasic"/>
		/// <see cref="NumberOfSAEnterprise"/>
		/// <see cref="NumberOfSAPremium"/>
		bool EnableAlarms { get; }
		/// <summary>
		/// The Enable...Mode flags below each tell whether that client mode is licensed.
		/// </summary>
		bool EnableReportMode { get; }
		bool EnableArchiveMode { get; }
		bool EnableConfigMode { get; }
		bool EnableCITMode { get; }
		bool EnablePOSMode { get; }
		bool EnableLPRMode { get; }
		bool EnableCCRMode { get; }
		bool EnableATMMode { get; }
		bool EnableECSMode { get; }
		/// <summary>
		/// The remaining flags each tell whether the named function is licensed.
		/// </summary>
		bool EnableMultiInstallationLogin { get; }
		bool EnableMaps { get; }
		bool EnablePatrols { get; }
		bool EnableAccessControl { get; }
		bool EnableIntercom { get; }
		bool EnableMonitorWall { get; }
		bool EnableComplexAlarms { get; }

		/// <summary>
		/// Value if Active Directory Login functionality is licensed
		/// </summary>
		bool EnableActiveDirectoryLogin { get; }

		/// <summary>
		/// Value if SDK functionality is licensed
		/// </summary>
		bool EnableSDK { get; }

		/// <summary>
		/// Number of Multimedia Application channels
		/// </summary>
		int NumberOfMultimediaApplicationChannels { get; }

		/// <summary>
		/// Value if Alarm Center Connect functionallity is licensed
		/// </summary>
		bool EnableAlarmCenter { get; }

		/// <summary> Number of cameras which could be added to the global settings </summary>
		int NumberOfCameras { get; }
		/// <summary> Number of distributions which could be added to the global settings </summary>
		int NumberOfDistributions { get; }
		/// <summary> Number of io devices which could be added to the global settings </summary>
		int NumberOfIOs { get; }
		/// <summary>
		/// Number of VOIP devices which could be added to the global settings.
		/// </summary>
		int NumberOfVOIPs { get; }
		/// <summary> Number of counting machines which could be added to the global settings </summary>
		int NumberOfCountingMachines { get; }
		/// <summary> Number of lpr lanes </summary>
		int NumberOfLPRLanes { get; }
		/// <summary> Number of atms </summary>
		int NumberOfAutomaticTellingMachines { get; }
		/// <summary> Number of pos machines </summary>
		int NumberOfPointOfSales { get; }
		/// <summary> Number of motion field scramblings </summary>
		int NumberOfMotionScramblings { get; }
		/// <summary> Number of basic sense alarms </summary>
		int NumberOfSABasic { get; }
		/// <summary> Number of enterprise sense alarms </summary>
		int NumberOfSAEnterprise { get; }
		/// <summary> Number of premium sense alarms </summary>
		int NumberOfSAPremium { get; }
		/// <summary> Number of enterprise complex alarms </summary>
		int NumberOfCSEnterprise { get; }
		/// <summary> Number of premium complex alarms </summary>
		int NumberOfCSPremium { get; }
		/// <summary> Number of allowed configured clients with feature set 0 </summary>
		int NumberOfClientsFeatureSet0 { get; }
		/// <summary> Number of allowed configured clients with feature set 1 </summary>
		int NumberOfClientsFeatureSet1 { get; }
		/// <summary> Number of allowed configured clients with feature set 2 </summary>
		int NumberOfClientsFeatureSet2 { get; }
		/// <summary> Number of allowed configured clients with feature set 3 </summary>
		int NumberOfClientsFeatureSet3 { get; }
		/// <summary> Number of allowed configured clients with feature set 100 </summary>
		int NumberOfClientsFeatureSet100 { get; }
		/// <summary> Number of allowed configured clients with feature set 101 </summary>
		[Obsolete("Obsolete since 5.3.5. Use EnableSDK instead")]
		int NumberOfClientsFeatureSet101 { get; }
		/// <summary> Number of allowed configured clients with feature set 102 </summary>
		int NumberOfClientsFeatureSet102 { get; }
		/// <summary> Number of allowed configured clients with feature set 103 </summary>
		int NumberOfClientsFeatureSet103 { get; }
		/// <summary> Number of allowed configured clients by feature set </summary>
		int GetNumberOfClients(int featureSet);
		/// <summary> List of available clientable feature sets </summary>
		IList<int> LicensedFeatureSets { get; }
		/// <summary> List of available feature sets, which can be combined with CIT </summary>
		IList<int> LicensedConfigFeatureSets { get; }
		/// <summary> Is the specified client feature set available </summary>
		bool IsFeatureLicensed(int featureSet, ClientFeature feature);
		/// <summary> Number of solnedor display agent licenses </summary>
		int NumberOfSolneDorDisplayAgent { get; }
		/// <summary> Number of barco display agent licenses </summary>
		int NumberOfBarcoDisplayAgent { get; }
		/// <summary> Number of eyevis netpix licenses </summary>
		int NumberOfEyevisNetpix { get; }
		/// <summary> List of all types for distributions. </summary>
		List<String> EnabledManufacturers { get; }
		/// <summary> Is IVS broadcasted by DALVITRO </summary>
		bool IsDALVITROVersion { get; }
	}
}

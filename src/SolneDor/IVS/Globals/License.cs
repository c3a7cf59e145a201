using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// The licence of an installation as the entity manager hands it out. A licence holds only
	/// what the server wrote into it: a fresh licence has every feature off and every count 0, and
	/// the null licence has no features and no modules at all, so it grants nothing.
	/// </summary>
	public class License : Entity
	{
		public LicenseInfo LicenseInfo = new LicenseInfo();

		[XmlIgnore]
		public bool IsNullLicense;
		[XmlIgnore]
		public long TrialPeriodEndAsLong = -1;
		[XmlIgnore]
		public bool EmergencyMode;

		public License() : base(-1L, "License", EntityType.License, -1L) { }

		/// <summary>
		/// The licence used when the server has none: it grants nothing.
		/// </summary>
		public static License CreateNullLicense()
		{
			License license = new License() { IsNullLicense = true };
			license.LicenseInfo.Features = null;
			license.LicenseInfo.Modules = null;
			return license;
		}

		[XmlIgnore]
		public DateTime TrialPeriodEnd
		{
			get { return TrialPeriodEndAsLong < 0 ? DateTime.MaxValue : TimeUtils.LongToDateTime(TrialPeriodEndAsLong); }
		}

		[XmlIgnore]
		public bool IsFrenchLicense
		{
			get { return LicenseInfo != null && LicenseInfo.Features != null && LicenseInfo.Features.French; }
		}

		public override string ToString()
		{
			return "License<" + (IsNullLicense ? "null" : (LicenseInfo == null ? "" : LicenseInfo.ProductName + "/" + LicenseInfo.InstallationNumber)) + ">";
		}
	}

	[Serializable]
	public class LicenseInfo
	{
		public string ProductName = "";
		public string InstallationNumber = "";
		public bool ProBox;
		public LicenseFeatures Features = new LicenseFeatures();
		public LicenseModules Modules = new LicenseModules();
	}

	/// <summary>
	/// Licensed features; all off unless the server's licence turns them on.
	/// </summary>
	[Serializable]
	public class LicenseFeatures
	{
		public bool AD;
		public bool AccessControl;
		public bool ComplexAS;
		public bool Intercom;
		public bool Map;
		public bool MonitorWall;
		public bool MultiInstallationLogin;
		public bool OemVersionForDALVITRO;
		public bool Patrol;
		public bool French;
	}

	/// <summary>
	/// Licensed counts; all 0 unless the server's licence gives them.
	/// </summary>
	[Serializable]
	public class LicenseModules
	{
		public int AutomaticTellingMachines;
		public int BarcoDisplayAgent;
		public int CCRLanes;
		public int Cameras;
		public int Clients0;
		public int Clients1;
		public int Clients2;
		public int Clients3;
		public int Clients100;
		public int Clients101;
		public int Clients102;
		public int Clients103;
		public int Clients104;
		public int CountingMachines;
		public int CountingSuiteEnterprise;
		public int CountingSuitePremium;
		public int Distributions;
		public int EyevisNetpix;
		public int IOs;
		public int LPRLanes;
		public int MotionScramblings;
		public int MultimediaApplicationChannels;
		public int PointOfSales;
		public int SolneDorAnalyticsBasic;
		public int SolneDorAnalyticsEnterprise;
		public int SolneDorAnalyticsPremium;
		public int SolneDorDisplayAgent;
		public int VOIPs;
	}
}

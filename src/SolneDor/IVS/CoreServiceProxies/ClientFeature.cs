namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// Client features queried per feature set through ILicenseManager.IsFeatureLicensed. Values
	/// run from 0 without gaps so they can serve as array indexes; Length must stay last, one above
	/// the highest feature, e.g. 12 + 1 = 13.
	/// </summary>
	public enum ClientFeature
	{
		/// <summary>
		/// Client Feature: LiveMode
		/// </summary>
		LiveMode					=	0,
		/// <summary>
		/// Client Feature: PTZControl
		/// </summary>
		PTZControl					=	1,
		/// <summary>
		/// Client Feature: Buttons
		/// </summary>
		Buttons						=	2,
		/// <summary>
		/// Client Feature: IO
		/// </summary>
		IO							=	3,
		/// <summary>
		/// Client Feature: Alerts
		/// </summary>
		Alerts						=	4,
		/// <summary>
		/// Client Feature: Patrol
		/// </summary>
		Patrol						=	5,
		/// <summary>
		/// Client Feature: Map
		/// </summary>
		Map							=	6,
		/// <summary>
		/// Client Feature: SIP
		/// </summary>
		SIP							=	7,
		/// <summary>
		/// Client Feature: ArchiveMode
		/// </summary>
		ArchiveMode					=	8,
		/// <summary>
		/// Client Feature: Export
		/// </summary>
		Export						=	9,
		/// <summary>
		/// Client Feature: Report
		/// </summary>
		ReportMode					=	10,
		/// <summary>
		/// Client Feature: ConfigMode
		/// </summary>
		ConfigMode					=	11,
		/// <summary>
		/// Client Feature: CIT
		/// </summary>
		CITMode						=	12,
		// The same 13 features under the names of the feature-set table (ClientFeatureSet), in
		// the same order.
		MonitorTab = LiveMode,
		ViewTab = PTZControl,
		PlaybackTab = Buttons,
		DeviceTab = IO,
		PortTab = Alerts,
		ServerTab = Patrol,
		ProfileTab = Map,
		Exit = SIP,
		AllowSetup = ArchiveMode,
		AllowMultiTrack = Export,
		AllowConfigServer = ReportMode,
		AllowMade4 = ConfigMode,
		AllowAlarmCenter = CITMode,
		/// <summary>
		///  The actual amount of client features. 
		/// </summary>
		Length = CITMode+1
	}
}

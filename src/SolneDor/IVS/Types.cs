/*
 * Declares two enums with explicit numeric values: client display modes and well-known entity IDs.
 */
namespace SolneDor.IVS
{
	public enum DisplayMode : int
	{
		Unknown = 0,
		Live = 1,         
		Archive = 2,    
		Report = 3,        
		Configuration = 4, 
		Generic = 5,       
	}

	/// <summary>
	/// Backed by long so members convert directly to entity IDs; ThirdPartyEventArgs passes
	/// (long)EntityID.ThirdParty as its source ID.
	/// </summary>
	public enum EntityID : long
	{
		Unknown = -1,
		RootUser = 0,
		RootAdmin = 1,

		// server processes
		EntityMgr = 2,
		AuthorizationMgr = 3,
		EventMgr = 4,
		AlarmMgr = 5,
		/// <summary>
		/// The value 6 is not assigned.
		/// </summary>
		CITMgr = 7,
		POSMgr = 8,
		ATMMgr = 9,
		LPRMgr = 10,
        Logistic = 11,

		// third party
		ThirdParty = 51,

		// well-known entity folders
		Users = 30,
		Groups = 31,
		Computers = 100,
		Devices = 101,
		Times = 102,
		Profiles = 103,
		Layers = 104,
		System = 105,
		Maps = 106,
		Buttons = 107,
		REs = 108,
		Patrols = 109,
		Extensions = 110,
		WebPages = 111,
        VideoClassifications = 112,
        LicensePlateGroups = 113,
        Tours = 114,
        Videowalls = 115,

        // well-known entities
        BlobEntityRelation = 1059,
        /// <summary>
        /// This group is out of numeric order, so check all values before adding one to avoid
        /// duplicates.
        /// </summary>
        Server = 1052,
        EMailList = 1053,
        SNMPServer = 1055,
        Backup = 1050,
        NATList = 1056,
        EbuesServer=1057,
        AlarmWatchDogServer=1062,
        Calendar=1051,
        MobileCamStatus=1060,
        LicenseSettings=1054,
	}
}

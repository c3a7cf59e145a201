namespace SolneDor.IVS {
    /// <summary>
    /// The types of IVS events.
    /// </summary>
    public enum EventType : long {
        /// <summary>
        /// Category values from 10000 upward group the specific events that follow them. Trigger,
        /// ThirdParty and Audio are low plain numbers rather than categories.
        /// </summary>
        Unknown = 0,
		Entity = 10000,
		EntitySet = 107,
		EntityAdded = 101,
		EntityChanged = 102,
		EntityMoved = 103,
		EntityDeleted = 105,
		EntityStatusChanged = 109,
		Authorization = 10001,
		/// <summary>
		/// The value 100011 is out of pattern with the other categories, and it is unique here.
		/// </summary>
		AuthorizationChanged = 100011,
		RightAdded = 201,
		RightRemoved = 203,
		PasswordChanged = 209,
		UserAdded = 210,
		UserUpdated = 211,
		UserRemoved = 207,
		UserAddedToGroup = 214,
		UserRemovedFromGroup = 215,
		GroupAdded = 212,
		GroupUpdated = 213,
		GroupRemoved = 208,
		Registry = 10002,
		/// <summary>
		/// Values are explicit and not in numeric order, so check that a new value is unique before
		/// adding it.
		/// </summary>
		EntityDeregistered = 106,
		EntityRegistered = 108,
		Blob = 10003,
		BlobAdded = 110,
		BlobRemoved = 111,
		Alarm = 10004,
		AlarmTriggered = 401,
		AlarmRetriggered = 402,
		AlarmConfirmed = 601,
		AlarmRejected = 602,
		AlarmDeferred = 603,
		AlarmActivated = 695,
		AlarmDeactivated = 696,
		AlarmEnded = 697,
		AlarmLocalDeferred = 698,
		AlarmLocalRejected = 699,
		AlarmLocalConfirmed = 612,
		Trigger = 50,
		TriggerLPR = 53,
		Client = 10006,
		ClientButtonPressed = 605,
		ClientModeChanged = 606,
		ClientPatrolStarted = 607,
		ClientPatrolPaused = 608,
		ClientPatrolStopped = 609,
		ClientLoggedOn = 610,
		ClientLoggedOff = 611,
		ClientAlarmRecording = 613,
		ImageExportUserSingle = 614,
		ImageExportUserSequence = 615,
		UserComment = 616,
		LPRDataChanged = 617,
		ClientPatrolControlPoint = 618,
		ArchivePlay = 710,
		ArchiveStop = 711,
		Camera = 10005,
		RecordingStart = 701,
		RecordingStop = 702,
		AlarmRecordingStart = 703,
		AlarmRecordingStop = 704,
		ThirdParty = 51,
		ThirdPartyStop = 52,
		System = 10007,

		/// <summary>
		/// System events use fixed codes grouped by hundreds, each group covering one subsystem.
		/// </summary>
		DBLoadWarning = 120,
		DBLoadEmergencyShutdown = 121,
		DBCyclicBackupFailed = 130,
		REInvalidStatus = 140,
		WatchdogDied = 150,
		LicenceChangedSucceeded = 151,
		LicenceChangedFailed = 152,
		LogisticModuleError = 301,
		LogisticModuleConnector = 302,
		LogisticConnectionError = 303,
		MDBStorageOverflow = 705,
		MDBCannotMountZone = 706,
		MDBNoMoreZoneSpace = 707,
		MDBCannotStartMDS = 708,
		MDBWriteAccessDelayed = 709,
		MDBAutomatedExport = 712,
		RegistrationFailed = 801,
		TooManyThreads = 802,
		ServerTimeChanged = 803,
		SubscriptionFailed = 804,
		OutOfMemory = 805,
		Logging = 806,
		ModuleCrashed = 807,
		LoggingTookAction = 808,
		DongleMissing = 809,
		HighLevelMail = 810,
		CMCannotStart = 901,
		CMCannotCreateDevice = 902,
		CMVideoSourceNotAvailable = 903,
		REStarted = 904,
		VideoSourceDeleted = 170,
		VideoSourceConfigured = 171,
		Audio = 55,
		/// <summary>
		/// Audio events are 551 to 555, which puts them next to the parent value 55 in sequence.
		/// </summary>
		AudioSessionStart = 551,
		AudioTalkStart = 552,
		AudioTalkEnd = 553,
		AudioSessionEnd = 554,
		AudioNotify = 555,

		AVExportJobFailed = 910,
		AVExportJobOld = 911,
		AVExportJobOlder = 912
    }
}

namespace SolneDor.IVS
{
    /// <summary>
    /// Errorcodes of the INVISION application
    /// </summary>
    public enum ErrorCode
    {
        #region Client
        /// <summary>
        /// Every member sets its value explicitly, so members can be moved without changing any
        /// code. A new member without a value takes the previous value plus one; placed after
        /// ClientAviExportCloseError (-33112) it would become -33111 and share that value.
        /// </summary>
        ClientUnknown = -33000, // value= Client
        ClientInternal = -33001, // value= Client internal error
        ClientIllegalArgument = -33002, // value= Illegal argument
        ClientDisconnected = -33003, // value= Client disconnected
        ClientUnexpectedRequest = -33004, // value= Unexpected request
        ClientUnexpectedResponse = -33005, // value= Unexpected response
        ClientConnectionRefused = -33006, // value= Connection refused
        ClientCreateSRPC = -33007, // value= Creating SRPC failed
        ClientAbortLocate = -33010, // value= User aborted locate procedure
        ClientAbortUser = -33011, // value= User aborted login procedure
        ClientAbortProfile = -33012, // value= User aborted profile procedure
        ClientInvalidEntity = -33013, // value= Invalid entity
        ClientNoProfileFound = -33014, // value= No profile found
        ClientVersionConflict = -33015, // value= Version of Server and of Client are not matching
        ClientCannotGetLicense = -33016, // value= Cannot get license
        ClientNotSupported = -33017, // value= Not supported by device
        ClientUpdateNoFeatureSet = -33018, // value= no incrementel featureset available
        ClientUDPPortError = -33019, // value= UDP Port is not open
        ClientInsufficientRights = -33020, // value= Insufficient rights
        ClientZiplib = -33021, // value= Unzip log files are not available
        ClientMultiInstallationLoginNotLicensed = -33022, // value= Multiinstallations out of license
        ClientCanceled = -33030, // value= Canceled
        ClientCanceledByCmShutdown = -33031, // value= Canceled because the camera manager shuts down
        ClientCanceledNoDiskSpace = -33032, // value= Canceled because the disk is full
        ClientAuthMgrNotRegistered = -33040, // value= Auth not reachable
        ClientContentStreamTCPConnectionBroken = -33041, // The IDIS SRPC connection has been closed unexpectedly
        ClientLowSystemResources = -33042, // The system is currently low on resources and unable to execute this operation
        ClientImageFormatNotSupported64 = -33043, // The Video codec is not supported by the installed IVS Client instance. Full 64-bit support is not available.
        ClientAudioFormatNotSupported64 = -33044, // The Audio codec is not supported by the installed IVS Client instance. Full 64-bit support is not available.
        ClientNoConfigMode64 = -33045, // The Configuration mode is not supported by the installed IVS Client instance. Please install a 32-bit IVS Client instance.
        ClientNoVoIP64 = -33046, // The Voice over IP feature is not supported by the installed IVS Client instance. Full 64-bit support is not available.
        ClientNoSiPass64 = -33047, // The SiPass API feature is not supported by the installed IVS Client instance. Full 64-bit support is not available.
        ClientNetworkReconnect = -33048, // value= Network connection is being reestablished
        SdkAlreadyInitialized = -33050, // value= SDK already initialized
        SdkNotInitialized = -33051, // value= SDK not initialized
        SdkInvalidClientVariant = -33052, // value= SDK not usable with this client variant
        SdkNewArchiveInitError = -33053, // value= SDK archive could not be initialized
        ClientAviExportError = -33100, // value= File not supported
        ClientAviExportFileAccess = -33101, // value= Can't create file for video export
        ClientAviExportDirectoryAccess = -33102, // value= Destination directory not writeable
        ClientAviExportDirectoryDoesNotExist = -33103, // value= Destination directory not existing
        ClientAviExportAborted = -33104, // value= Video export aborted
        ClientExportCancelled = -33105, // value= Export canceled
        ClientAviExportOpenError = -33110, // value= Can't open AVI file for video Export
        ClientAviExportAddFrameError = -33111, // value= Unable to add frame to Video
        ClientAviExportCloseError = -33112, // value= Unable to close Video file
        ClientMPEG4ExportNotSupported = -33113, // value= Encryption for MPEG4 archive videos is no supported. Please use the AVI files option to export.
        ClientArchiveNoContent = -33150, // value= No archive possible
        ClientArchiveNoImage = -33151, // value= No image available
        ClientArchiveRangesNotYetValid = -33152, // value= Archive ranges are not yet validated completely
        ClientArchiveScheduledExportRunning = -33153, // value= A scheduled export is running
        ClientArchiveVideoInterruption = -33154, // value= Recording interrupted
        ClientArchiveOutOfRange = -33155, // value= Time outside the recorded range
        #endregion Client

        #region Entity Proxy
        EntPUnknown = -33200, // value= Entity unknown
        EntPInternal = -33201, // value= Entity internal error
        EntPArgInvalid = -33202, // value= Invalid argument
        EntPTimeout = -33203, // value= Timeout
        EntPQueueOverflow = -33204, // value= Queue overflow
        EntPAnswerInvalid = -33210, // value= Answer invalid
        EntPBadState = -33220, // value= Bad state
        EntPNotInConfigMode = -33221, // value= Not in Config mode
        #endregion Entity Proxy

        #region Authentication
        AutPUnknown = -33300, // value= Authentication proxy unknown
        AutPInternal = -33301, // value= Authentication proxy internal error
        AutPArgInvalid = -33302, // value= Invalid argument
        AutPTimeout = -33303, // value= Authentication proxy timeout
        AutPQueueOverflow = -33304, // value= Queue overflow
        AutPPasswordNotSecure = -33305, // value= Password not secure
        AutPAnswerInvalid = -33310, // value= Invalid answer
        AutPBadState = -33320, // value= Bad state
        AutPActiveDirectory = -33330, // value= general active directory error
        AutPADUnavailable = -33331, // value= Active Directory unavailable
        AutPADNoEntry = -33332, // value= No AD entry (group or user) found
        AutPADManyEntries = -33333, // value= Multiple AD entries found
        AutPADNoGroups = -33334, // value= User does not belong to any group
        AutPADNoLocalGroups = -33335, // value= User does not belong to any local group
        #endregion Authentication

        #region Event
        EvtPUnknown = -33400, // value= Event unknown
        EvtPInternal = -33401, // value= Event internal error
        EvtPArgInvalid = -33402, // value= Invalid argument
        EvtPTimeout = -33403, // value= Timeout
        EvtPQueueOverflow = -33404, // value= Queue overflow
        EvtPAnswerInvalid = -33410, // value= Invalid answer
        EvtPBadState = -33420, // value= Bad state
        #endregion Event

        #region Camera and Motion Detection
        CmInvalidEntityType = -33501, // value= Invalid entity type
        CmTimeout = -33502, // value= Timeout
        CmQueueOverflow = -33503, // value= Queue overflow
        CmAnswerInvalid = -33504, // value= Invalid answer
        CmParameterInvalid = -33505, // value= Parameter invalid
        CmNotRunning = -33506, // value= Not running
        CmInitSRPC = -33507, // value= Not connect to RE
        CmPresetPosition = -33508, // value= Error set/get preset position
        CmEntityMgrBusy = -33509, // value= EntityMgr busy
        CmNotInitialized = -33510, // value= Camera not initialized
        CmReadMultipleFrames = -33511, // value= Error read multiple Frames
        CmInvalidPresetPosition = -33512, // value= Invalid preset position
        CmGetJpegSnapshot = -33513, // value= Error get jpeg snapshot
        CmInvalidPresetName = -33514, // value= Invalid preset name
        CmAnotherRequestPending = -33515, // value= Another request to the camera is still pending
        EntityAccessDenied = -33597, // value= Access Denied
        VideoSourceOrServerDeactivated = -33598, // value= Video source or server deactivated
        CameraAccessDenied = -33599, // value= Camera access denied. Possible reasons: Wrong Camera User Credentials, not enough capacity left in the license, etc.
        #endregion Camera and Motion Detection

        #region SipClient
        ClientSipNotLicensed = -33600, // value= SIP not licensed 
        ClientSipInvalidVaxVoipKey = -33601, // value= Invalid VAXvoIP key 
        ClientSipVaxVoipException = -33602, // value= VAXvoIP exception 
        ClientSipVaxVoipError = -33603, // value= VAXvoIP error 
        ClientSipInitializing = -33604, // value= Initializing failed 
        ClientSipPortUsed = -33605, // value= UDP/TCP/TLS port in use 
        ClientSipOpening = -33606, // value= Opening failed 
        ClientSipRegistering = -33607, // value= Registering failed
        #endregion SipClient

        #region DirectShow
        DSAddingMPEG4DecoderError = -33701, // value= Failure adding MPEG 4 Decoder 
        DSAddingGenericSourceFilterError = -33702, // value= Failure adding Generic Source 
        DSRenderVideoError = -33703, // value= Not possible to interconnect Generic Source and MPEG 4 Decoder
        DSGetVideoSizeError = -33704, // value= Failure getting video size info 
        DSConfigureVideoWindowError = -33705, // value= Failure trying to configure video window 
        DSGeneralRenderGraphError = -33706, // value= Generic return error in the RenderGraph method 
        DSSetupGraphError = -33707, // value= Failure setting up graph 
        DSSamplegrabberError = -33708, // value= Failure adding sample grabber 
        DSConfigureGenericSourceFilterError = -33709, // value= Generic source not supported 
        DSAddingMJPEGDecoderError = -33710, // value= Failure adding MJPEG 4 Decoder
        DSUnknownError = -33711, // value= Unknown DirectShow error
        DSPushNewSampleTimeout = -33712, // value= No Sample was pushed for more than 10 sec 
        DSFileNotWritable = -33713, // value= File not writable
        DSUnsupportedEntityTypeForDirectShow = -33714, // value= Unsupported entity type for DirectShow 
        DSNoVideoSourceTypeSelected = -33715, // value= No video source type selected 
        DSInvalidResolution = -33716, // value= Invalid resolution specified 
        DSPrivacyMaskNotAvailable = -33717, // value= Privacy mask not avilable for selected resolution - preset 
        DSAddingBitmapScramblerDMOError = -33718, // value= Failure creating privacy mask bitmap scrambler 
        DSAddingJPEGDecoderError = -33719, // value= Failure adding JPEG decoder 
        DSPrivacyMaskOnlyWithDirectShow = -33720, // value= Privacy mask can onle be activated with DirectShow 
        DSAddingFilterError = -33721, // value= Failure adding Filter 
        DSFilterConnectError = -33722, // value= Connecting two Filters failed 
        DSAddingAviScalerError = -33723, // value= Failure adding AVI Scaler 
        DSImmervisionInitError = -33724, // value= Failure intialising the Immervision Panomorph Mapper 
        DSUnknownVideoError = -33739, // value= Unknown DirectShow error
        DSNoAudioSourceTypeSelected = -33740, // value= No audio source type selected
        DSRenderAudioError = -33741, // value= Not possible to interconnect audio source with audio decoder
        DSAddingAudioDecoderError = -33742, // value= Failure adding Audio decoder
        DSAudioVolumeError = -33743, // value= Failure setting audio volume
        DSAudioCodecNotSupported = -33744, // value= Specified Audio codec not supported
        DSUnknownAudioError = -33750, // value= Unknown DirectShow audio error
        #endregion SrpSourceGraph

        #region Initial Search
        ISearchError = -33751, // value= Initial search device error 
        ISearchWizardError = -33752, // value= Initial search wizard error 
        ISearchWildClickin = -33753, // value= wild assignment of Dsp port to a Nsp port 
        ISearchWrongFormat = -33754, // value= wrong format pasted from clipboard 
        ISearchTimeout = -33755, // value= timeout 
        ISearchConnectionLost = -33756, // value= Connection lost 
        ISearchThreadChaos = -33757, // value= ThreadChaos - made groups within groups 
        ISearchVideoCodec = -33758, // value= Video codec not supported
        #endregion Initial Search

        #region Inr
        InrNotFound = -33801, // value= INR not found 
        AlreadyPersonalized = -33802, // value= System already personalized
        NotPersonalized = -33803, // value= Not personalized
        ProductIdChanged = -33804, // value= Systems product id change attempt
        LicenseWebServiceFailed = -33810, // value= Failed to connect the license web service
        LicenseUploadFailed = -33811, // value= Failed to upload the license request
        #endregion Inr

        #region CSI exceptions
        CSIUnknown = -33900, // value= Unknown CSI error
        CSIProfileNotFound = -33901, // value= Profile not found
        CSIProfileNotEnabled = -33902, // value= Profile not enabled
        CSIWrongProfile = -33903, // value= Wrong profile
        #endregion CSI exceptions

        #region Embedded Server exceptions
        EmbeddedException = -33920, // value= Unknown Embedded Server exception
        #endregion

        #region UserIdmCSM exceptions
        CMSExceptionError = -33930, // value= Some communication with the CameraStreamManager failed 
        CMSDisplayAddError = -33931, // value= Unable to find CameraStreamManager with given display id
        CMSPerspectiveAddError = -33932, // value= Unable to add perspective 
        AlarmZoneNotDefined = -33933, // value= Can't activate/deactivate alarm zone, because it's not defined 
        CurrentZoneNotDefined = -33934, // value= Can't add current zone as defined alarm zone because there is no current zone 
        AlarmEventNotFound = -33935, // value= Can't activate/deactivate alarm zone because reason(=alarm event) is unknown
        StartAlarmRecordingError = -33936, // value= Can't start alarm recording 
        StopAlarmRecordingError = -33937, // value= Can't stop alarm recording 
        DisplayMappingInComplete = -33938, // value= The mapping of this Display is not complete. 
        #endregion UserIdmCSM exceptions

        #region SOAP exceptions
        SOAPSessionTimeout = -33940, // value= The SOAP session has timed out.
        #endregion SOAP exceptions

        #region Regular result
        /// <summary>
        /// OK is 0, so default(ErrorCode), an unassigned field of this type, and (ErrorCode)0 all
        /// read as OK, not as an error. Every failure code is negative, so "value &lt; 0" separates
        /// failures from success.
        /// </summary>
        OK = 0, // value= OK
        /// <summary>
        /// -1 lies above every subsystem range, whose Min bounds start at -19999, so range checks
        /// never assign it to a subsystem.
        /// </summary>
        Unknown = -1, // value= General unknown exception
        #endregion Regular result

        #region IVS SSL
        // SSL range
        SslMinError = -19999,
        /// <summary>
        /// -20200 is also the value of SRPCUnknown. Enums allow shared values, and Enum.ToString or
        /// Enum.GetName on -20200 may give either name, so switch on the value rather than on the
        /// name. The exclusive Max keeps -20200 out of SSL; it falls into SRPC because -20200 &lt;=
        /// SRPCMinError (-20199).
        /// </summary>
        SslMaxError = -20200,
        // SRPC range
        SRPCMinError = -20199,
        /// <summary>
        /// -20300 is also the value of ProxyUnknown. Under the exclusive Max it counts as a Proxy
        /// code, not an SRPC code.
        /// </summary>
        SRPCMaxError = -20300,
        // Proxy range
        ProxyMinError = -20299,
        /// <summary>
        /// -20400 is also the value of EmpUnknown and belongs to the EMP range.
        /// </summary>
        ProxyMaxError = -20400,
        // EMP range
        EmpMinError = -20399,
        /// <summary>
        /// Nothing is bounded between -20500 and -20899, so a value such as -20600 matches no
        /// subsystem range.
        /// </summary>
        EmpMaxError = -20500,
        // License range
        LicenseMinError = -20899,
        /// <summary>
        /// -21000 is also the value of REUnknown and counts as an RE code.
        /// </summary>
        LicenseMaxError = -21000,
        // RE range
        REMinError = -20999,
        /// <summary>
        /// -23000 is also the value of MDUnknown, which belongs to the MDB range.
        /// </summary>
        REMaxError = -23000,
        // MDB range
        MDBMinError = -22999,
        /// <summary>
        /// Nothing is bounded between -24000 and -24999.
        /// </summary>
        MDBMaxError = -24000,
        // Core range
        CoreMinError = -24999,
        CoreMaxError = -26000,
        // EVT range
        EvtMinError = -25999,
        EvtMaxError = -27000,
        // AUT range
        AutMinError = -26999,
        AutMaxError = -28000,
        // ENT range
        EntMinError = -27999,
        EntMaxError = -29000,
        // ALARM range
        AlarmMinError = -28999,
        AlarmMaxError = -30000,
        // Client range
        ClientMinError = -32999,
        /// <summary>
        /// -34000 is also the value of ATInternal and counts as an AT code.
        /// </summary>
        ClientMaxError = -34000,
        // AT range
        ATMinError = -33999,
        /// <summary>
        /// -35000 is also the value of LMInternal and counts as an LM code.
        /// </summary>
        ATMaxError = -35000,
        // LM range
        LMMinError = -34999,
        /// <summary>
        /// Nothing is bounded between -36000 and -39999, so the LPR codes (-39000 to -39027) and
        /// NoFreeTranscodingChannel (-39101) fall in no subsystem range.
        /// </summary>
        LMMaxError = -36000,
        // WebClient range
        WebClientMinError = -39999,
        WebClientMaxError = -41000,
        // Logistic range
        LogisticMinError = -41001,
        #endregion IVS

        #region Docu IVS SSL (<= -20029)
        SslUnknown = -20001, // value= SSL unknown error
        SslInvalidArgument = -20002, // value= SSL invalid argument
        SslMissingMandatoryArgument = -20003, // value= SSL missing mandatory argument
        SSlObjectAlreadyShutdown = -20004, // value= SSL has been shut down already
        SslCreatingConnector = -20005, // value= SSL unable to create connector
        SslCreatingSrpcConnection = -20006, // value= SSL unable to create SRPC connection
        SslSrpcRejected = -20007, // value= SSL SRPC connoction rejected
        SslTimeout = -20008, // value= SSL timeout
        SslNotImplemented = -20009, // value= SSL feature not implemented yet
        SslEstablishingServerSocket = -20010, // value= SSL unable to establish server socket
        SslClosingServerSocket = -20011, // value= SSL unable to close server socket
        // File I/O
        SslFileDoesNotExist = -20020, // value= SSL file does not exist
        SslFileTooLarge = -20021, // value= SSL file too large
        SslFileIO = -20022, // value= SSL general file I/O error
        SslFileZip = -20023, // value= SSL file compression/decompression error
        // Configuration File
        SslReadingConfFileFailed = -20030, // value= SSL unable to read configuration file
        SslWritingConfFileFailed = -20031, // value= SSL unable to write configuration file
        SslConfTypeUnknown = -20032, // value= SSL configuration type unknown
        SslConfWrongType = -20033, // value= SSL wrong configuration type
        SslConfMinValue = -20034, // value= SSL configuration parameter is below minimum permitted value
        SslConfMaxValue = -20035, // value= SSL configuration parameter exceeds maximum permitted value
        SslConfInvalidValue = -20036, // value= SSL configuration parameter value in invalid
        SslConfSettingValue = -20037, // value= SSL unable to set configuration parameter value
        SslSrpcQueueOversized = -20038, // value= SSL SRPC queue is oversized
        SslCreatingConfFileFailed = -20039, // value= SSL unable to create configuration file
        // Snmp und Logging
        SslNoSmnpLoggerSpecified = -20040, // value= SSL no configuration for SNMP logger specified
        SslNoNtLoggerSpecified = -20041, // value= SSL no configuration for Windows NT logger specified
        SslSnmpNotInitialized = -20042, // value= SSL SNMP logger not initialized
        SslNtNotInitialized = -20043, // value= SSL Windows NT logger not initialized
        SslNtAndSnmpNotInitialized = -20044, // value= SSL Windows NT and SNMP logger not initialized
        // TCNService
        SslSendingMail = -20050, // value= SSL unable to send E-Mail
        SslEmailQueueFull = -20051, // value= SSL Email queue is full
        SslSmtpHostUnknown = -20052, // value= SSL SMTP host unknown
        SslAuthenticationFailed = -20053, // value= SSL authentication failed
        SslFloodProtection = -20054, // value= SSL flood protection locked
        // DataStore
        SslRetrievingMetadata = -20060, // value= SSL retrieving metadata failed
        SslMissingDiagTable = -20061, // value= SSL missing Oracle Table sys.diag_pending
        // Connection Manager
        SslConnectionNull = -20062, // value= SSL Connection == NULL
        SslNoFreeConnection = -20063, // value= SSL No free connection
        SslCannotInitializeConnectionMgr = -20064, // value= SSL Cannot create handle
        SslLogonFailed = -20065, // value= SSL User logon failed
        // IDIS_DBCom Methods        
        SslCannotRestore = -20066, // value= SSL Restore has failed
        SslCannotAddValue = -20067, // value= SSL Add_Value failed
        SslCannotWriteVolumeInf = -20068, // value= SSL Write_Volume_Inf failed
        SslCannotSetState = -20069, // value= SSL Set_State failed
        SslCannotGetVolumeInfo = -20070, // value= SSL Get_Volume_Info failed
        SslCannotGetState = -20071, // value= SSL Get_State failed
        SslCannotGetCache = -20072, // value= SSL Get_Cache failed
        SslCannotSetCache = -20073, // value= SSL Set_Cache failed
        SslCannotGetUsedSize = -20074, // value= SSL Get_Used_Size_Volume failed
        SslCannotAnalyzeOrRepairDB = -20075, // value= SSL Cannot analyze or repair database
        SslCannotRecognizeError = -20076, // value= SSL Cannot recognize error
        // IDIS_TCPDaemon
        SslTcpNotReachable = -20100, // value= Device not reachable via TCP
        // IDIS_HTTPAgent
        SslHttpUnauthorized = -20101, // value= HTTP request not authorized
        SslHttpNoValidServerPushStream = -20102, // value= No valid HTTP server push stream is available
        SslHttpServerPushStreamClosed = -20103, // value= HTTP server push stream already closed

        #endregion Docu IVS SSL

        #region Docu IVS SRPC (-20299 <= x <= -20130)
        // Range SSRPC_MinError - SSRPC_MaxError
        SRPCUnknown = -20200, // value= SRPC Unknown error
        SRPCInternal = -20201, // value= SRPC Internal 
        SRPCArgInvalid = -20202, // value= SRPC Invalid argument
        SRPCTimeout = -20203, // value= SRPC Timeout
        SRPCWrongTypeException = -20204, // value= SRPC Wrong type exception
        SRPCRequestUnknown = -20205, // value= SRPC Unknown request
        SRPCObjectAlreadyShutdown = -20206, // value= SRPC Object has been shut down already
        SRPCDisposed = -20207, // value= SRPC Object has been disposed
        SRPCNoConnectionInfo = -20208, // value= SRPC no connection info
        // I/O
        SRPCIOException = -20210, // value= SRPC I/O exception 
        SRPCSocketNotAvailable = -20211, // value= SRPC socket is not available anymore
        SRPCNotConnected = -20214, // value= SRPC other end has gone away
        SRPCConnectionClosed = -20219, // value= SRPC connecting closed by other end
        SRPCResponseNotValid = -20220, // value= SRPC response not valid
        SRPCProtocolFailure = -20221, // value= SRPC general protocol failure - INR keys do not match
        // Encryption
        SRPCCryptoInitFailed = -20230, // value= Crypto init failed
        SRPCEncryptionFailed = -20231, // value= Encryption failed
        SRPCDecryptionFailed = -20232, // value= Decryption failed
        SRPCUnencrptedMessage = -20233, // value= Unencrypted message
        SRPCUnexpectedEncryption = -20234, // value= Unexpected encrypted message
        SRPCAlreadyListening = -20240, // value= SRPC dispatcher is already listening
        SRPCCannotListenOnPort = -20241, // value= SRPC dispatcher cannot listen on the port

        #endregion Docu IVS SRPC

        #region Docu IVS PROXY (-20399 <= x <= -20301)
        // Range PRX_MinError - PRX_MaxError
        ProxyUnknown = -20300, // value= PRX Unknown error
        ProxyInternal = -20301, // value= PRX Internal
        ProxyArgInvalid = -20302, // value= PRX Invalid argument
        ProxyTimeout = -20303, // value= PRX Timeout
        ProxyObjectAlreadyShutdown = -20304, // value= PRX ObjectAlreadyShutdown
        ProxyInitializationFailed = -20310, // value= PRX Initialization Failed
        #endregion Docu IVS PROXY

        #region Docu IVS EMP (-20499 <= x <= -20401)
        // Range EMP_MinError - EMP_MaxError
        EmpUnknown = -20400, // value= EMP Unknown error
        EmpInternal = -20401, // value= EMP Internal
        EmpArgInvalid = -20402, // value= EMP Invalid Argument
        EmpTimeout = -20403, // value= EMP Timeout
        EmpObjectAlreadyShutdown = -20404, // value= EMP Object has been shut down already
        EmpInitializationFailed = -20410, // value= EMP Initialization failed
        EmpCannotGetLicense = -20411, // value= EMP Cannot get license
        #endregion Docu IVS EMP

        #region Docu IVS License (-21999 <= x <= -20901)
        // Range LIC_MinError - LIC_MaxError
        LicenseFileInvalid = -20900, // value= License problem: License file invalid
        LicenseInvalid = -20901, // value= License problem: License invalid
        LicenseIPDoesNotMatch = -20902, // value= License problem: License IP does not match
        LicenseTooMuchRemoteConnections = -20903, // value= License problem: Too many remote connections
        LicenseTooMuchCameras = -20904, // value= License problem: Too many cameras
        LicenseTooMuchClients = -20905, // value= License problem: Too many clients
        LicenseNoRemoteAccess = -20906, // value= License problem: No remote access
        LicenseExpired = -20907, // value= License problem: License expired
        LicenseWrongVersion = -20908, // value= License problem: Wrong version
        LicenseNotValidFor51 = -20909, // value= License problem: Not valid for 5.1 
        LicenseNotValidFeatureList = -20910, // value= License problem: Not valid for current featurelist (newly installed components are not owned by this license) 
        LicenseNotValidFor52 = -20911, // value= License problem: Not valid for IVS 5.2
        LicenseTooMuchIOs = -20912, // value= License problem: Too many alarm IO boards 
        LicenseTooMuchVOIPs = -20913, // value= License problem: Too many voip boards 
        LicenseNotValidForThisVersion = -20914, // value= License problem: License is not valid for this verison
        LicenseEncryptionDisabled = -20915, // value= License problem: License does not support encryption
        LicenseTooManyCountingMachines = -20916, // value= License problem: Too many counting machines
        LicenseTooManyPointOfSales = -20917, // value= License problem: Too many point of sales
        LicenseTooManyAutomaticTellingMachines = -20918, // value= License problem: Too many automatic telling machines
        LicenseTooManyLPRLanes = -20919, // value= License problem: Too many license plate readers
        LicenseTooManyMotionScramblings = -20920, // value= License problem: Too many motion scramblings
        LicenseTrialPeriodExceeded = -20921, // value= License problem: Trial period exceeded
        LicenseTrialMachineIDNotValid = -20922, // value= License problem: MachineID does not match
        LicenseTooManySAEnterprise = -20923, // value= License problem: Too many Smart Assistant Enterprise
        LicenseTooManySAPremium = -20924, // value= License problem: Too many Smart Assistant premium
        LicenseTooManyAnywhereConnections = -20925, // value= License problem: Too many IVS Anywhere connections
        LicenseTooManyMultisreamingCameras = -20926, // value= License problem: Too many multi-streaming cameras
        LicenseTooManySABasic = -20927, // value= License problem: Too many Smart Asssitant Basic or Premium
        LicenseNoAccessControl = -20928, // value= License problem: No access control

        #endregion Docu IVS License

        #region Docu IVS RE (-22999 <= x <= -21001)
        // Range RE_MinError - RE_MaxError
        REUnknown = -21000, // value= RE Unknown
        REArgInvalid = -21001, // value= RE argument is invalid
        REConfInvalid = -21002, // value= RE Configuration invalid
        REInitConnector = -21010, // value= RE Init connector
        REEstablishingDaemon = -21011, // value= RE Establishing Daemon
        REReqUnknown = -21012, // value= RE Unknown request
        REDeviceAlreadyStarted = -21013, // value= RE Device already started
        RECannotCreateDevice = -21014, // value= RE Cannot create device
        REDeviceUnknown = -21015, // value= RE Unknown device
        RECreatingConnector = -21016, // value= RE Cannot create Connector
        REAlreadyShuttingDown = -21017, // value= RE is shutting dwon
        RECreatingCnfMgr = -21018, // value= RE Cannot create conf manager to read server params
        REDeviceNotSupported = -21019, // value= RE device Not suported by this RE version
        #endregion Docu IVS RE

        #region Cameras (-23599 = x <= -21600)
        CMUnknown = -21600, // value= CM Error Unknown
        CMArgInvalid = -21601, // value= CM Argument invalid
        CMConfInvalid = -21602, // value= CM Configuration invalid
        CMNetwork = -21603, // value= CM Network error
        CMCreatingConnector = -21604, // value= CM Cannot creat connector
        CMCreatingTcpDaemon = -21605, // value= CM Cannot creat TCP daemon
        CMCReatingLogger = -21606, // value= CM Cannot create Logrecorder
        CMCreatingEntMgr = -21607, // value= CM Cannot creat EntityMgrInstance
        CMReqUnknown = -21608, // value= CM Request Unknown
        CMAlreadyShuttingDown = -21609, // value= CM server is already shutting down
        CMServerSocketBinding = -21610, // value= CM Server socket port is already in use
        CMNotSupported = -21611, // value= CM not supported by device or configuration
        CMNotAllowed = -21612, // value= CM not allowed by configuration
        // EntityMgrProxy
        CMNoComputerEntityFound = -21620, // value= CM No computer Entity found in NAD
        CMEntMgrNotReached = -21621, // value= CM Error while trying to get info from EntityMgr
        CMRegisteringEntity = -21622, // value= CM Error while trying to register entity in EntMgr
        // DBAccess
        CMDBAccessFailed = -21630, // value= CM Could not access data base
        CMLocatingDBFailed = -21631, // value= CM error while trying to locate db location in EntityMgr
        CMInvalidOpeningMode = -21632, // value= CM invalid opening mode
        // CameraMgr
        CMCRHNotRegistered = -21640, // value= CM Command Response Handler not registered
        // HttpDaemon
        CMNoValidServerPushStream = -21650, // value= No valid server push stream
        CMServerPushStreamClosed = -21651, // value= Server push stream already closed
        CMCreatingServerPushClient = -21652, // value= Error creating server push client in camera
        CMInvalidPTZParameters = -21653, // value= Pan or Tilt is out of range
        CMHttpGETRequestFailed = -21654, // value= HTTP get request failed
        CMTcpNotReachable = -21656, // value= TCP not reachable
        CMHttpNotAuthorized = -21657, // value= Device is unauthorized to send HTTP request 
        // ApplicationMgr
        CMVideoLoss = -21663, // value= Video Loss detected
        CMInsufficientFirmwareVersion = -21668, // value= Installed camera firmware version is insufficient
        // CameraAlarmMgr
        CMTimeNotSynchronizedWithCamera = -21669, // value= Time on server not synchronized with camera
        CMActionUnknown = -21670, // value= Undefined action
        CMInitializingAction = -21671, // value= Error initializing action
        CMActionTypeUnknown = -21672, // value= Unknown action type
        CMAnnouncingReqEventFailed = -21673, // value= Announcing req event failed
        CMAlarmRecordingStillActive = -21674, // value= Repeated start alarm recording
        CMInvalidRecording = -21675, // value= Invalid recording in cameras
        CMDeviceUnknown = -21676, // value= Unknown device type
        CMStartingAlarmRecordingFailed = -21677, // value= Error while starting alarm recording
        CMInvalidEncoding = -21678, // value= Invalid video encoding
        CMCannotReadDigitalInput = -21679, // value= Cannot read digital input on camera
        CMTooManyThreads = -21680, // value= Too many threads for cameras
        CMInvalidContentStream = -21681, // value= Invalid content stream
        CMCreatingLiveStream = -21682, // value= Creating live stream failed
        CMUnknownPreset = -21683, // value= Requested metadata preset is unknown
        CMContentstreamBusy = -21684, // value= Content stream busy
        CMSPSDiagnosis = -21685, // value= SPS/PPS diagnosis
        CMReadingContentFrame = -21686, // value= Cannot read new frame from .Net Media Engine

        #endregion Cameras

        #region Docu IVS MDB (-24999 <= x <= -23001)
        // Range MDB_MinError - MDB_MaxError
        MDUnknown = -23000, // value= MDB Unknown
        MDInternal = -23001, // value= MDB internal
        MDArgInvalid = -23002, // value= MDB invalid argument
        MDConfInvalid = -23003, // value= MDB Configuration invalid
        MDAlreadyShuttingDown = -23004, // value= MDB Already shutting down
        MDFileTooLargs = -23010, // value= MDB file is too large
        MDTooManyClients = -23020, // value= MDB too many clients connected
        MDTooManyLogins = -23021, // value= MDB too many logins
        MDNetwork = -23030, // value= MDB network error
        MDReqInvalid = -23031, // value= MDB request invalid/unauthorized
        MDReqFailed = -23032, // value= MDB request failed 
        MDReqUnknown = -23033, // value= MDB request unknown
        MDRPCProtocol = -23034, // value= MDB RPC protocol problem 
        MDReqTimeout = -23035,
        // DataStore
        MDSUnknown = -23100, // value= MDB_DS_Unknown
        MDSArgsInvalid = -23101, // value= MDB_DS_Arguments_Invalid
        MDSInternal = -23102, // value= MDB_DS_Internal
        MDSConfInvalid = -23103, // value= MDB_DS_Configuration_Invalid
        MDSAlreadyShuttingDown = -23104, // value= MDB_DS_Already_Shutting_Down
        MDSEstablishingDaemon = -23105, // value= MDB data store contriollers Tcp daemon cannot be connected
        MDSCreatingTcpDaemon = -23106, // value= MDB_DS_Creating_TCP_Daemon
        MDSCreatingLogger = -23107, // value= MDB_DS_Creating_Logger
        MDSReqUnknown = -23108, // value= MDB_DS_Request_Unknown
        // Device
        MDSCreatingDeviceFailed = -23110, // value= MDB_DS_Creating_Device_Failed
        MDSCreatingConnector = -23111, // value= MDB_DS_Creating_Connector
        // EntityMgrProxy 
        MDSEntMgrNotReached = -23112, // value= MDB data store contriollers Entity manager cannot be connected
        MDSCreatingEntMgr = -23113, // value= MDB cannot create proxy for Entity manager
        MDSNoComputerEntityFound = -23114, // value= MDB_DS_No_Computer_Entity_Found
        MDSRegistering = -23115, // value= MDB_DS_Registering
        // ArchiveMgr
        MDSCannotAccessArchiveMgr = -23120, // value= MDB can not access archive manager
        MDSMntZone = -23121, // value= Could not recognize the content of the mounted volume
        MDSZoneAlreadyExists = -23122, // value= MDB zone already exists
        MDSZoneNotFound = -23123, // value= MDB zone not found
        MDSCreatingSeqDir = -23124, // value= MDB_DS_Creating_Sequential_Directory_Failed
        MDSCreatingDir = -23125, // value= MDB_DS_Creating_Directory_Failed
        MDSInvalidDir = -23126, // value= MDB invalid directory
        MDSGetContentListFailed = -23130, // value= MDB unable to get content list
        MDSCreatingContent = -23131, // value= MDB creation of archive content failed
        MDSOpeningContentFailed = -23132, // value= MDB opening content failed
        MDSRecordingModeInvalid = -23133, // value= MDB invalid recording mode setup
        // Sequence Info
        MDSSeqInfoAlreadyExists = -23140, // value= MDB_DS_SequenceInfo_Already_Exists
        MDSSeqInfoNotAvailable = -23141, // value= MDB_DS_SequenceInfo_Not_Available
        MDSSeqInfoInvalid = -23142, // value= MDB_DS_SequenceInfo_Invalid
        // Index
        MDSIndexDoesNotExist = -23150, // value= MDB_DS_Index_Does_Not_Exist
        MDSIndexInvalid = -23151, // value= MDB_DS_Invalid_Index
        MDSIndexNotReadable = -23152, // value= MDB_DS_Index_Not_Readable
        MDSIndexNotWritable = -23153, // value= MDB_DS_Index_Not_Writable
        // Tile
        MDSTileAlreadyExists = -23160, // value= MDB_DS_Tile_Already_Exists
        MDSTileNotValid = -23161, // value= MDB_DS_Tile_Not_Valid
        MDSTileAlreadyClosed = -23162, // value= MDB_DS_Tile_Already_Closed
        MDSClosingTile = -23163, // value= MDB_DS_Closing_Tile
        MDSWrongAccessMode = -23164, // value= MDB_DS_Wrong_Access_Mode
        MDSCreatingTile = -23165, // value= MDB_DS_Creating_Tile
        MDSGettingTile = -23166, // value= MDB_DS_Getting_Tile
        MDSRemovingTileFailed = -23167, // value= MDB_DS_Removing_Tile_Failed
        MDSFrameNotAvailable = -23168, // value= MDB_DS_Frame_Not_Available
        MDSWriteFrameFailed = -23169, // value= MDB_DS_Write_Frame_Failed
        MDSReadNextFrameFailed = -23170, // value= MDB_DS_Read_Next_Frame_Failed
        MDSReadPrevFrameFailed = -23171, // value= MDB_DS_Read_Prev_Frame_Failed
        MDSReadNearFrameFailed = -23172, // value= MDB_DS_Read_Near_Frame_Failed
        MDSTileIsEmpty = -23173, // value= MDB_DS_Tile_Is_Empty
        MDSTileIsFull = -23174, // value= MDB_DS_Tile_Is_Full
        MDSVideoEOF = -23175, // value= End of the recording reached
        MDSVideoBOF = -23176, // value= Beginning of the recording reached
        MDSVideoEOR = -23177, // value= End of the requested range reached
        // File
        MDSRemovingFile = -23180, // value= MDB_DS_Removing_File_Failed
        MDSDirectoryDoesNotExist = -23181, // value= MDB_DS_Directory_Does_Not_Exist
        MDSNoDirectory = -23182, // value= MDB_DS_No_Directory
        MDSNotWritable = -23183,
        MDSFileAccess = -23184, // value= Error accessing file
        MDSDirectoryInvalid = -23185, // value= Directory does not exist
        // Export
        MDSExportDirDoesNotExist = -23190, // value= Destination directory for archive export does not exist
        MDSExportDirNotWritable = -23191, // value= Destination directory for archive export is not writeable
        MDSExportDirNotInvalid = -23192, // value= Archive export destination directory is not valid
        MDSExportNoContentData = -23193, // value= No content data found
        MDSExportMissingDefaultPassword = -23194, // value= Missing default password to export encrypted AVI video
        MDSExportFreeSpaceLow = -23195, // value= Too little free space in the temporary export directory
        // Write Protection
        MDSWriteProtectionTooMuchProtected = -23224, // value= Too much content protected
        MDSWriteProtectionNoData = -23225, // value= MDB_DS_Write_protection_No_Data
        #endregion Docu IVS MD

        #region Docu IVS MDC (<= -25000)
        // Range MDC_MinError - MDC_MaxError
        MDCSUnknown = -23400, // value= MDC Unknown
        MDCSArgInvalid = -23401, // value= MDC Invalid argument
        // MDC_CS 
        MDCSConfInvalid = -23410, // value= MDC Configuration invalid
        MDCSConfFileDoesNotExist = -23411, // value= MDC Config file does not exist
        MDCSCreatingCnfMgr = -23412, // value= MDC Could not create ConfMgrInstance
        #endregion Docu IVS MDC

        #region Docu IVS LOGISTIC (<= -25000)
        #region CoreApplication
        CoreStartupNotFinished = -25000, // value= Startup not finished
        CoreArgumentNull = -25001, // value= Argument null
        CoreFunctionUnsupported = -25002, // value= Function is not supported
        CoreInQueueOverflow = -25101, // value= Server is overloaded: In queue overflow
        CoreCannotDeliverResponse = -25102, // value= Response could not be delivered
        CoreResponseNull = -25103, // value= Response is null
        CoreRequestSourceNull = -25104, // value= Request source null 
        // CoreDB
        CoreDB = -25200, // value= Database not available
        CoreDBInsert = -25201, // value= Cannot insert into database
        CoreDBUpdate = -25202, // value= Cannot update entry in database
        CoreDBDelete = -25203, // value= Cannot delete entry in database
        // CoreValidate Invalid Argument
        CoreDataObjectNull = -25401, // value= Data object is null
        CoreDataObjectInvalid = -25402, // value= Data object is invalid
        CoreArgInvalidOrMissing = -25403, // value= Invalid or missing argument
        #endregion Core

        #region Event
        // Event initial error
        EvtInternal = -26001, // value= Event manager internal error
        EvtCreatingEntityMgr = -26010, // value= Could not create entity manager
        EvtLocationByEntityMgr = -26011, // value= Error while trying to locate service via entity manager
        EvtCreatingNotification = -26020, // value= Couldn not create notification
        EvtInitializingNotification = -26021, // value= Could not initialize notification
        EvtSendingNotification = -26022, // value= Error while sending mail notification    
        // Argument checks
        EvtTooFewArguments = -26101, // value= Too few arguments
        EvtIgnoredRemoteShutdown = -26102, // value= Ignored remote shutdown
        EvtFunctionUnsupported = -26103, // value= Function not supported
        EvtEIDMustBeSpecified = -26110, // value= EID must be specified
        EvtTypeMustBeSpecified = -26111, // value= Event type must be specified
        EvtSIDMustBeSpecified = -26112, // value= Source ID must be specified
        EvtCIDMustBeSpecified = -26113, // value= Category ID must be specified
        EvtTimeMustBeSpecified = -26114, // value= Time must be specified
        EvtEntityIDMustBeSpecified = -26115, // value= Entity ID must be specified
        EvtProfileDuplicateRegister = -26120, // value= Profile registered twice
        // Search arguments
        EvtInvalidIDRange = -26200, // value= Invalid ID range
        EvtEventTypeDoesNotExist = -26201, // value= Event type does not exist
        EvtResultLimitExceeded = -26202, // value= Result limit exceeded
        // Storing evenets
        EvtReigisteredHostIsNull = -26410, // value= Unknown Entity
        // Searching for events
        EvtSDS = -26700, // value= Search while database removal in progress
        EvtKeyNotInSDS = -26701, // value= Search result key not in Search Result Data Store
        // Deleting events
        EvtEDMDeletion = -26800, // value= Event database removal aldready in progress
        #endregion Event

        #region Authentication
        // Authentication initial error
        AutInternalError = -27001, // value= OT96Auth internal error
        AutCreatingEntMgr = -27010, // value= Could not create Entity manager
        // Argument checks
        AutToFewArgumetns = -27101, // value= Too few arguments specified
        AutIgnoredRemoteShutdown = -27102, // value= Ignoring usage of verb .Shutdown
        AutFunctionUnsupported = -27103, // value= This function is not supported
        AutCallerIDMustBeSpecified = -27111, // value= CallerID must be specified
        AutUserIDMustBeSpecified = -27112, // value= UserID must be specified
        AutUserMustBeSpecified = -27113, // value= User must be specified
        AutPasswordMustBeSpecified = -27114, // value= Password must be specified
        AutMIDMustBeSpecified = -27115, // value= MID must be specified
        AutTypeMustBeSpecified = -27116, // value= Type must be specified
        AutTypeIDMustBeSpecified = -27117, // value= TTID must be specified
        AutGroupIDMustBeSpecified = -27118, // value= Group ID must be specified
        AutStatusMustBeSpecified = -27119, // value= Status must be specified
        AutEntityIDMustBeSpecified = -27120, // value= Entity ID must be specified
        AutRightIDMustBeSpecified = -27121, // value= RIGHT ID must be specified
        AutRTIDMustBeSpecified = -27122, // value= RTID must be specified
        AutNameMustBeSpecified = -27123, // value= Name must be specified
        AutEIDMustBeSpecified = -27130, // value= EID must be specified 
        AutETIDMustBeSpecified = -27131, // value= ETID must be specified
        AutSIDMustBeSpecified = -27132, // value= SID must be specified   
        AutCIDMustBeSpecified = -27133, // value= CID must be specified  
        AutTimeMustBeSpecified = -27134, // value= Time must be specified   
        // ValidateDataObject
        AutDataObjectNull = -27401, // value= Data object is null
        AutDataObjectInvalid = -27402, // value= Data object is invalid
        AutMissingOrInvalidArgument = -27403, // value= Missing or invalid argument
        // OTSAuth
        AutCannotObtainStatus = -27410, // value= Status could not be obtained for user
        AutUserUnknown = -27411, // value= User unknown
        AutUserDeactivated = -27412, // value= User is deactivated
        AutWrongPassword = -27413, // value= Wrong password
        AutUserNameExisting = -27414, // value= Username already exists 
        AutCallingUserUnknown = -27415, // value= Calling user unknown
        AutCannotGetInfoForSystemUser = -27416, // value= Cannot get infor for system user through API
        AutRHTIDAlreadyDefined = -27417, // value= RHTID = R_ALL already defined
        AutRightTypeDoesNotExist = -27418, // value= Right type does not exist
        AutPasswordExpired = -27419, // value= Password has expired
        AutGroupUnknown = -27420, // value= Group unknown
        AutGetInternalGroup = -27421, // value= Cannot get information for internal group, member or right
        AutDeleteInternalGroup = -27422, // value= Cannot delte internal group, member or right
        // Check Id
        AutTypeNotFound = -27430, // value= TypeID not found
        AutIDNotFound = -27431, // value= ID not found
        AutMIDNotFound = -27432, // value= MID not found
        AutEntityIDNotFound = -27433, // value= Entity ID not found
        AutUnfittingArgument = -27434, // value= Unfitting argument
        #endregion Docu IVS OT96 Auth

        #region Docu IVS OT96Enttiy (-28999 <= x <= -27001)
        // Entity Initial error
        EntInternal = -28001, // value= Internal error
        EntParameterNull = -28002, // value= Null Parameter
        EntKeyMgrNotInitialized = -28050, // value= Key Manager not initialized
        EntPreparePublicKey = -28051, // value= Unable to create RSA public key
        EntCannotCreateLock = -28052, // value= Cannot create lock
        // Argument checks
        EntToFewArguments = -28101, // value= Too few arguments specified
        EntIgnoredRemoteShutdown = -28102, // value= Ignoring usage of verb .Shutdown
        EntFunctionUnsupported = -28103, // value= This function is not supported
        EntEtyIDMustBeSpecified = -28112, // value= Can not delelte entity: no EtyID specified
        EntNameMustBeSpecified = -28113, // value= Can not create entity: no Name specified
        EntEtIDMustBeSpecified = -28114, // value= Can not create entity: no EtID specified
        EntParentIDMustBeSpecified = -28115, // value= Can not create entity: no ParentID specified
        EntTreeTypeMustBeSpecified = -28116, // value= Can not create entity: no TreeType specified
        EntMIDMustBeSpecified = -28117, // value= Can not create entity: no MID specified
        EntTypeMustBeSpecified = -28118, // value= Can not create entity: no Type specified
        EntHostMustBeSpecified = -28119, // value= Can not update database: no Host specified
        EntPortMustBeSpecified = -28120, // value= Can not update database: no Port specified
        EntStatusMustBeSpecified = -28121, // value= Can not update database: no Status specified
        EntExtendMustBeSpecified = -28122, // value= Can not update database: no Extend specified
        EntVectorMustBeSpecified = -28123, // value= Key vector must be specified
        EntBackupNameMustBeSpecified = -28124, // value= Can not create backup
        EntActiveMustBeSpecified = -28125, // value= Can not update active state: no active specified
        EntStatusCodeMustBeSpecified = -28126, // value= Can not update active state: no status code specified
        // DatabaseAccess
        EntCannotSetDBVersion = -28300, // value= Cannot set database version
        EntCheckingForVersionTable = -28301, // value= Check for Existence of DBVersionTable
        EntCreatingVersionTable = -28302, // value= Create DBVersionTable
        EntCannotWriteUpdate = -28303, // value= Cannot write update into database
        // SystemMgr
        EntDataObjectNull = -28401, // value= Data object is null
        EntDataObjectInvalid = -28402, // value= Data object is invalid
        EntMissingOrInvalidArgument = -28403, // value= Invalid argument
        EntLicenceNotFound = -28404, // value= Licence not found
        EntTypeNotFound = -28405, // value= Type not found
        EntIDNotFound = -28406, // value= ID not found
        EntMIDNotFound = -28407, // value= MID not found
        EntProfileNotFound = -28408, // value= Profile not found
        EntUnfittingArgument = -28409, // value= Unfitting argument
        EntNotAValidParent = -28410, // value= Not a valid parent
        EntCyclesInTreeNotAllowed = -28411, // value= Cycles in tree not allowed
        EntIDNotRegistered = -28412, // value= ID not registered
        EntAlreadyConfiguring = -28413, // value= Already configuring
        EntCannotGetActiveFlag = -28414, // value= Cannot get active flag
        EntNumberOfBlobsAredifferent = -28415, // value= Number of blobs are different in request.
        EntVersionNumberInvalid = -28416, // value= TypeInfo or Profile Version number invalid
        EntSocketNull = -28417, // value= Socket == null in DailyBackup action. TCNService must be rebooted.
        EntOnlyViaSSL = -28418, // value= Command or request allowed only via ssl
        // Authentication method
        EntCannotLocateAuth = -28419, // value= Can not locate OT96Auth component
        EntCannotUseAuth = -28420, // value= Can not use (rights check in) OT96Auth component
        EntCannotAuthorizeUser = -28421, // value= Can not get rights check from OT96Auth component
        // DeviceStarter
        EntNoDevicesStartedInitially = -28500, // value= No devics started initially
        // BackupMgr
        EntBackupDirInvalid = -28600, // value= No valid backup directory specified
        EntBackupDirNotReadable = -28601, // value= Can not read backup directory
        EntBackupCreating = -28602, // value= Error creating backup file on storage device
        // RDS
        EntRDS = -28700, // value= Restore while already in progress
        EntKeyNotInRDS = -28701, // value= Key of restore progress not in Restore Progress Data Store
        // Send start device reqeust
        EntNoSuitableAndRunningREFound = -28801, // value= No suitable and running Recording Engine found
        EntNoConfigurationFound = -28802, // value= No configuration found
        EntNoPreferredREFound = -28803, // value= No preferred Recording Engine found
        EntCannotConnectRE = -28804, // value= Cannot connect to Recording Engine
        EntCannotSendSartDeviceRE = -28805, // value= Cannot send start device request to Recording Engine
        // Stop Device 
        EntCouldNotBeStopped = -28806, // value= Device could not be stopped for unknown reasons. Please review device.
        // Start Disabled Device 
        EntCannotStartDisabledDevice = -28807, // value= Cannot start the selected device. Please review the active status of device.
        #endregion Docu IVS OT96Enttiy

        #region Docu IVS OT98Alarm ( -29001 <= x <= -28999 )
        // Alarm Initial Error
        AlarmInitialError = -29001, // value= An internal error occurred
        AlarmCreatingEntMgr = -29010, // value= Could not create entity manager
        AlarmLocationByEntMgr = -29011, // value= Error while trying to locate service via entity manager
        AlarmCreatingEvtMgr = -29012, // value= Could not create event manager
        AlarmUsingEvtMgr = -29013, // value= Could not use event manager
        // Argument Checks
        AlarmTooFewArguments = -29101, // value= Too few arguments specified
        AlarmIgnoredRemoteShutdown = -29102, // value= Ignoring usage of verb .Shutdown
        AlarmFunctionUnsupported = -29103, // value= This function is not supported
        // Maintenance Mode
        AlarmMaintenanceTimeout = -29201, // value= Maintenance timeout
        // Datastorage Operations
        AlarmDSEntryUpdate = -29210, // value= Update data entry in datastore
        AlarmDSEntryInserted = -29211, // value= Insert data entry in datastore
        AlarmDSEntryNull = -29212, // value= Timestamp and profile id null
        // Confirming Operation
        AlarmProfileMustBeSpecified = -29400, // value= Profile ID must be specified
        AlarmNoAlarmsToBeConfirmed = -29401, // value= No alarms to be confirmed
        AlarmNoAlarmMatchingProfile = -29402, // value= No alarms matching profile ID
        #endregion Docu IVS OT98Alarm

        #region Docu IVS VMC ( -33999 <= x <= -33001 )
        /// <summary>
        /// It shares its value with ClientMaxError (-34000). Under the exclusive lower bound it
        /// counts as an AT code, since -35000 &lt; -34000 &lt;= -33999.
        /// </summary>
        ATInternal = -34000, // value= Internal systerm error

        ATParameterNull = -34001, // value= Null parameter

        ATLogonFailed = -34100, // value= User logon failed

        ATCannotAddVolume = -34101, // value= Can't add volume information

        ATCannotRestore = -34102, // value= Restore has failed

        ATCannotWriteVolumeInf = -34103, // value= Can't write volume information
        #endregion Docu IVS VMC

        #region Docu IVS LicenseManager ( -34999 <= x <= -34001 )
        /// <summary>
        /// It shares its value with ATMaxError (-35000). It counts as an LM code, since -36000 &lt;
        /// -35000 &lt;= -34999.
        /// </summary>
        LMInternal = -35000, // value= Internal error
        LMTooFewArguments = -35101, // value= Too few arguments specified
        LMIngnoredRemoteShutdown = -35102, // value= Ignoring usage of verb .Shutdown
        /// <summary>
        /// LMINRMustBeSpecified is declared after this member but has the lower magnitude, -35100.
        /// Declaration order does not set values here, and a new member without a value placed
        /// after -35103 would take -35102 and collide with LMIngnoredRemoteShutdown.
        /// </summary>
        LMFunctionUnsupported = -35103, // value= This function is not supported
        /// <summary>
        /// -35100 differs from LMInternal (-35000) and from -35101 to -35103, so no two LM codes
        /// share a value.
        /// </summary>
        LMINRMustBeSpecified = -35100, // value= Can not obtain new licence, no INR specified
        LMCannotObtainNewINR = -35200, // value= Can not obtain new INR
        LMINRDoesNotExist = -35201, // value= This INR is not provided by installed components
        LMCannotRetrieveFeatures = -35202, // value= Can not retrieve new set of features
        #endregion Docu IVS LicenseManager

        #region No DocuCode IVS LPR
        // LPR-specific error codes
        LPRGeneralError = -39000, // value= LPR (SSI) General Error: Please see Logfile of LPR Application
        LPRNoHardwareFound = -39001, // value= LPR (SSI) No supported Hardware found
        LPRWrongEngine = -39002, // value= LPR (SSI) Wrong Engine Activation Key
        LPRHardwareError = -39003, // value= LPR (SSI) Hardware Error (Frame Grabber)
        LPRBadConfig = -39010, // value= LPR (SSI) Bad Configuration (Use of stop-bits)
        LPRNoVideo = -39011, // value= LPR (SSI) No Video
        LPROutOfMemory = -39020, // value= LPR (SSI) Out Of Memory
        LPRShutDown = -39021, // value= LPR (SSI) Shutdown in progress
        LPRTimeOut = -39022, // value= LPR (SSI) Time Out
        LPRNoExtConnection = -39023, // value= LPR (SSI) No external connection available
        LPRSQLNoRights = -39024, // value= LPR (SSI) Insufficient SQL Access Rights (Table Create, Insert, Delete) - please refer to the configuration guide   
        LPRSQLNoContent = -39025, // value= LPR (SSI) No Content created
        LPRSQLQueryFail = -39026, // value= LPR (SSI) Query not successful
        LPRSQLUpdateFail = -39027, // value= LPR (SSI) Update not successful

        // Trancoding-specific error codes
        NoFreeTranscodingChannel = -39101, // value= Worker processes: WtPTranscodeChannelsCounter <= 0
        #endregion LPR

        #region Docu WEBCLIENT (-40999 <= x <= -40001)
        // Range WebClient_MinError - LIC_MaxError
        WebClientUnknown = -40001, // value= WebClient Unknown
        WebClientSOAP = -40100, // value= WebClient SOAP
        WebClientCannotCreateSOAP = -40101, // value= WebClient Can not create SOAP
        WebClientCannotCreateGateway = -40102, // value= WebClient Can not create gateway
        WebClientAlgorithm = -40103, // value= WebClient default algorithm not available
        // WebClient Gateway
        GatewayUnknown = -40200, // value= Unknown gateway error
        GatewayMethodError = -40201, // value= Method invoked by error
        GatewayMethodException = -40202, // value= Method has thrown an exception
        GatewayClosed = -40203, // value= The video stream has been closed
        GatewayNotYetConnected = -40204, // value= No connection has yet been etablished with the server
        GatewayAlreadyConnected = -40205, // value= Gueway already connected
        GatewayValueNull = -40206, // value= Gateway value null  
        // Rtsp
        RtspRequestFailed = -40301, // value= RTSP request failed
        RtspNotReachable = -40302, // value= Host of RTSP server not reachable
        RtspNoSessionID = -40303, // value= No RTSP session ID received
        RtspClosedByRemoteHost = -40304, // value= TCP connection has been closed by remote host
        // Gateway
        TcpConnectionClosed = -40401, // value= TcpConnection has been closed
        NetworkRequestNull = -40402, // value= NetworkRequest in Gateway is null
        NetworkSocketNull = -40403, // value= Socket == null in TcpConnection
        NetworkOutstreamNull = -40404, // value= Outstream == null in TcpConnextion
        
        #endregion Docu IVS WEBCLIENT

        #region Docu IVS LogisticModule and LogisticConnector (41999 <= x <= 41000)
        // Range LOGISTIC_MinError - LOGISTIC_MaxError
        // Module
        LogisticUnknownError = -41001, // value= LOGISTIC Unknown error
        LogisticDatabaseNotUpToDate = -41100, // value= LOGISTIC Database is not up to date
        LogisticDatabaseError = -41102, // value= LOGISTIC Database error
        LogisticModuleConfigCorrupt = -41200, // value= LOGISTIC Module configuration is corrupt
        LogisticModuleInitFailed = -41201, // value= LOGISTIC Initialization of module failed
        LogisticModuleServerConnectionLost = -41202, // value= LOGISTIC connection to IVS server lost
        // Connector 
        LogisticConnectorJavascriptError = -41300, // value= LOGISTIC JavaScript error
        LogisticConnectorInitFailed = -41301, // value= LOGISTIC Initialization of connector failed
        LogisticConnectorServerConnectionLost = -41302, // value= LOGISTIC connection to IVS server lost
        LogisticConnectorConfigurationCorrupt = -41303, // value= LOGISTIC Configuration is corrupt
        LogisticConnectorWrongCronExpression = -41304, // value= LOGISTIC Wrong cron expession
        LogisticConnectorParsingFailed = -41305, // value= LOGISTIC Parsing template failed
        LogisticConnectorUnknownVariable = -41306, // value= LOGISTIC Unknown variable in template
        LogisticConnectorWrongIndex = -41307, // value= LOGISTIC Wrong index (user for example)
        LogisticConnectorXmlDocumentError = -41400, // value= LOGISTIC document parser exception occurred
        LogisticConnectorSocketConnectionError = -41500, // value= LOGISTIC connection socket was closed
        LogisticConnectorJdbcSqlError = -41600, // value= LOGISTIC JDBC or SQL exception occurred
        LogisticConnectorFlatfileIoError = -41700, // value= LOGISTIC flatfile IO exception occurred
        /// <summary>
        /// This is the lower bound of the logistics range, -42000 &lt; x &lt;= -41001. As a code it
        /// is below LogisticConnectorFlatfileIoError (-41700), so it marks the end of the range and
        /// is not a failure reported by a module.
        /// </summary>
        LogisticMaxError = -42000, // value= Maximum logistics error
        #endregion Logistic

        #endregion Docu IVS LOGISTIC
        /// <summary>
        /// This is the lowest value in the enum, below every range bound. It lies outside all
        /// subsystem ranges, so range tests never classify it.
        /// </summary>
        MaxError = -99999, // value= Maximum error
    }
}

/*
 * Puts results from Windows, Winsock, web requests, WCF, MySQL, HTTP, FTP and the program's own
 * licensing, update and install logic into one integer code space, so any of them can be reported
 * as a single enum value. Each source has its own numeric block: Winsock near 10000, web status
 * near 12000, HTTP at 26000 plus the status code, FTP at 28000 plus the reply code. The block a
 * value falls in therefore shows where it came from. Values are not always consecutive, so test
 * membership by range or by name, never by counting members.
 */
namespace UtilityCommon.Advanced
{

    /// <summary>
    /// An enumeration of status codes that map down to the value of an HRESULT.
    /// </summary>
    public enum eStatusCodes
    {
        /// <summary>
        /// Success is the zero value, so an unset field, array element or default(eStatusCodes)
        /// reads as Success until something assigns it; the Null member at the end is 35018, so it
        /// is never the default.
        /// </summary>
        Success = 0,
        /// <summary>
        /// FileNotFound and AccessDenied use the Windows system error numbers for those conditions,
        /// 2 and 5, so a Win32 error number of 5 cast to this enum reads as AccessDenied.
        /// </summary>
        FileNotFound = 2,
        AccessDenied = 5,
        /// <summary>
        /// 259 is the value Windows reports as the exit code of a process that is still running, so
        /// a 259 read back as an exit code means "not finished yet", not a failure code.
        /// </summary>
        RESERVED_STILL_ACTIVE = 259,
        // Win32 Socket Codes
        WSAEINTR = 10004,
        /// <summary>
        /// The WSA members keep the numbers of the Windows Sockets error codes of the same names,
        /// so a native socket error such as 10061 casts straight to WSAECONNREFUSED without a
        /// lookup table. A number in this range that is not listed still casts, but Enum.IsDefined
        /// returns false for it and ToString returns only its digits.
        /// </summary>
        WSAEACCESS = 10013,
        WSAEFAULT = 10014,
        WSAEINVAL = 10022,
        WSAEMFILE = 10024,
        WSAEWOULDBLOCK = 10035,
        WSAEINPROGRESS = 10036,
        WSAEALREADY = 10037,
        WSAENOTSOCK = 10038,
        WSAEDESTADDRREQ = 10039,
        WSAEMSGSIZE = 10040,
        WSAEPROTOTYPE = 10041,
        WSAENOPROTOOPT = 10042,
        WSAEPROTONOSUPPORT = 10043,
        WSAESOCKTNOSUPPORT = 10044,
        WSAEOPNOTSUPP = 10045,
        WSAEPFNOSUPPORT = 10046,
        WSAEAFNOSUPPORT = 10047,
        WSAEADDRINUSE = 10048,
        WSAEADDRNOTAVAIL = 10049,
        WSAENETDOWN = 10050,
        WSAENETUNREACH = 10051,
        WSAENETRESET = 10052,
        WSAECONNABORTED = 10053,
        WSAECONNRESET = 10054,
        WSAENOBUFS = 10055,
        WSAEISCONN = 10056,
        WSAENOTCONN = 10057,
        WSAESHUTDOWN = 10058,
        WSAETIMEDOUT = 10060,
        WSAECONNREFUSED = 10061,
        WSAEHOSTDOWN = 10064,
        WSAEHOSTUNREACH = 10065,
        WSAEPROCLIM = 10067,
        WSASYSNOTREADY = 10091,
        WSAVERNOTSUPPORTED = 10092,
        WSANOTINITIALISED = 10093,
        WSAEDISCON = 10101,
        WSATYPE_NOT_FOUND = 10109,
        /// <summary>
        /// The host-resolution codes jump to 11001 through 11004, outside the 100xx run, so a range
        /// test for socket errors has to span 10004 through 11004.
        /// </summary>
        WSAHOST_NOT_FOUND = 11001,
        WSATRY_AGAIN = 11002,
        WSANO_RECOVERY = 11003,
        WSANO_DATA = 11004,
        // System.Net.WebException.Status
        WebNameResolutionFailure = 12000,
        /// <summary>
        /// The Web block runs from 12000 to 12019 in the order listed here. This enum backs
        /// matching WebExceptionStatus values by name, not adding 12000 to their numeric values.
        /// </summary>
        WebProxyNameResolutionFailure = 12001,
        WebRequestProhibitedByProxy = 12002,
        WebConnectFailure = 12003,
        WebTrustFailure = 12004,
        WebSecureChannelFailure = 12005,
        WebCacheEntryNotFound = 12006,
        WebRequestProhibitedByCachePolicy = 12007,
        WebSendFailure = 12008,
        WebPending = 12009,
        WebTimeout = 12010,
        WebReceiveFailure = 12011,
        WebMessageLengthLimitExceeded = 12012,
        WebProtocolError = 12013,
        WebServerProtocolViolation = 12014,
        WebKeepAliveFailure = 12015,
        WebPipelineFailure = 12016,
        WebRequestCanceled = 12017,
        WebConnectionClosed = 12018,
        /// <summary>
        /// WebUnknownError closes the 12000–12019 run. The next members,
        /// WebTimeout_InServerPatchWindow at 12800 and IsBusy at 16000, lie outside that run, so a
        /// range test for web status does not catch the patch-window timeout.
        /// </summary>
        WebUnknownError = 12019,
        // Web Timeout Windows
        WebTimeout_InServerPatchWindow = 12800,
        // Other
        IsBusy = 16000,
        // Exceptions (that don't already map to an HTTPS/Windows error code)
        SecurityException = 20000,
        /// <summary>
        /// The exception block starts at 20000 with SecurityException and runs without gaps to
        /// InvalidDataException at 20010. It names exception types that have no Windows or HTTP
        /// number of their own, which gives each of them a fixed code.
        /// </summary>
        FileNotFoundException = 20001,
        FileLoadException = 20002,
        CryptographicException = 20003,
        InvalidCastException = 20004,
        NotImplementedException = 20005,
        MissingMemberException = 20006,
        TypeLoadException = 20007,
        TypeInitializationException = 20008,

        SerializationException = 20009,
        InvalidDataException = 20010,
        // System.ServiceModel.CommunicationException
        CommunicationException = 21000,
        /// <summary>
        /// CommunicationException at 21000 heads the WCF block. 21001–21030 hold specific
        /// exceptions and situational variants, and 21800–21802 sit apart, so a test for "any
        /// communication failure" needs the span 21000–21802, not only 21000–21030.
        /// </summary>
        ActionNotSupportedException = 21001,
        AddressAccessDeniedException = 21002,
        AddressAlreadyInUseException = 21003,
        ChannelTerminatedException = 21004,
        EndpointNotFoundException = 21005,
        FaultException = 21006,
        MessageSecurityException = 21007,
        ProtocolException = 21008,
        SecurityAccessDeniedException = 21009,
        SecurityNegotiationException = 21010,
        ServerTooBusyException = 21011,
        ServiceActivationException = 21012,
        SocketException = 21013,
        ServerTimedOut = 21014,
        XmlException = 21015,
        MaximumStringContentLengthExceeded = 21016,
        WcfConnectError = 21017,
        WcfContractInvalid = 21018,
        WcfContractUnrecognized = 21019,
        /// <summary>
        /// Variants with suffixes such as _OnGuestNetwork or _InServerPatchWindow have their own
        /// numbers rather than sharing the base member's code. A switch that handles only
        /// ProtocolException (21008) therefore does not handle ProtocolException_OnGuestNetwork
        /// (21020).
        /// </summary>
        ProtocolException_OnGuestNetwork = 21020,
        CertificateValidationFailed = 21021,
        TypeLoadExceptionDueToServerUpgrade = 21022,
        HttpsSchemeNotSupported = 21023,
        InvalidDataException_PossiblyOnGuestNetwork = 21024,
        WebConnectionClosed_PossiblyOnGuestNetwork = 21025,
        NetTcpSchemeNotSupported = 21026,
        RemoteEndpointDNSClaimMissing = 21027,
        EndpointNotFoundException_InServerPatchWindow = 21028,
        EndpointNotFound_OnPELTETIX_VPN = 21029,
        HttpSchemeNotValidForNetTcp = 21030,
        ConnectionBlockedByWebsense = 21800,
        ServerRejectedRequest = 21801,
        ServerRejectedRelease = 21802,
        // General Errors
        UnknownError = 23000,
        /// <summary>
        /// The general block runs from UnknownError at 23000 to 23048, with a second run from 23500
        /// to 23516 for argument, address and license checks. 23013 is not assigned, so RenewFailed
        /// at 23014 directly follows UnableToLoadCertificate at 23012.
        /// </summary>
        NoActionSpecified = 23001,
        UnsupportedActionSpecified = 23002,
        InsufficientArguments = 23003,
        MissingLoginInfo = 23004,
        UnableToResolveProduct = 23005,
        NoNetworkConnection = 23006,
        UnableToResolveConnector = 23007,
        UnableToConnectToServer = 23008,
        RequestFailed = 23009,
        ReleaseFailed = 23010,
        UnableToSaveCertificate = 23011,
        UnableToLoadCertificate = 23012,
        RenewFailed = 23014,
        MissingWcfSettings = 23015,
        InvalidObjectType = 23016,
        InvalidObjectID = 23017,
        UnableToProcessLoginStatus = 23018,
        UnableToFindCertificate = 23019,
        CertificateAlreadyRenewed = 23020,
        CertificateNotOwnedByUser = 23021,
        CertificateNotOwnedByHost = 23022,
        CertificateExpiredOrRecalled = 23023,
        UnableToFindAnyOwnedOrAvailableCertificates = 23024,
        NoLicenseSelected = 23025,
        LicenseSelectionCancelled = 23026,
        CertificateRenewalNotEnabled = 23027,
        PingFailed = 23028,
        CertificateAlreadyAcquired = 23029,
        LicensingNotCompletelyConfigured = 23030,
        QueryFailed = 23031,
        InvalidXml = 23032,
        UnableToResolveCommonDocuments = 23033,
        MissingCommonDocumentsFolder = 23034,
        CertificateRenewalNotRelevant = 23035,
        UnableToSaveCertificateDueToFIPS = 23036,
        IncompatibleFIPSCompliance = 23037,
        UnableToCreateFile = 23038,
        UnableToDeleteFile = 23039,
        UnableToCreateFolder = 23040,
        UnableToDeleteFolder = 23041,
        GetLicenseGroupsFailed = 23042,
        GetLicenseFromGroupFailed = 23043,
        CertificateUserIDUnknown = 23044,
        CertificateLicenseIDUnknown = 23045,
        CertificateInPublicStoreIsDifferent = 23046,
        CertificateUnableToLicenseThisVersion = 23047,
        UnableToRenewDueToPasswordChanged = 23048,
        MissingArgument = 23500,
        NullArgument = 23501,
        InvalidArgument = 23502,
        MissingHttpAddress = 23503,
        MissingTcpAddress = 23504,
        ProxyAddressInvalid = 23505,
        ProxyAddressMissing = 23506,
        NoLicense = 23507,
        InvalidLicenseID = 23508,
        LicenseExpired = 23509,
        CertificateCorrupted = 23510,
        UnableToLockCertificate = 23511,
        UnableToReturnCertificate = 23512,
        UnsupportedProtocol = 23513,
        MissingPrimaryAddress = 23514,
        MissingSecondaryAddress = 23515,
        MissingServerAddress = 23516,
        // MRSA Connector Specific Errors
        IllFormedRequest = 24000,
        /// <summary>
        /// The connector block, 24000–24046, holds failures reported by the connector, including
        /// login, license availability and database-side errors. The separate input block,
        /// 25000–25016, holds user name, password, host name and license group ID checks, each with
        /// its own code.
        /// </summary>
        InvalidUserTime = 24001,
        InvalidHost = 24002,
        InvalidIssueTime = 24003,
        InvalidWindows = 24004,
        InvalidInformation = 24005,
        AccountLocked = 24006,
        InvalidLoginInfo = 24007,
        LoginFailed = 24008,
        NoLicensesOwned = 24009,
        NoLicensesAvailable = 24010,
        SpecifiedLicensedNotOwned = 24011,
        AllLicensesExpired = 24012,
        AllLicensesInUse = 24013,
        UnknownUser = 24014,
        UnableToConnectToMyCentre = 24015,
        UnableToEncrypt = 24016,
        UnableToDecrypt = 24017,
        LicenseServerOnMaintenance = 24018,
        ProcedureNotInDatabase = 24019,
        CommandNotSupported = 24020,
        CommandFailed = 24021,
        InternalDatabaseError = 24022,
        InternalError = 24023,
        LoginException = 24024,
        NoLicensesAvailableForWindows32Platform = 24025,
        NoLicensesAvailableForWindows64Platform = 24026,
        NoLicensesAvailableForWindowsVersion = 24027,
        UnableToCreateCertificate = 24028,
        UnableToDeleteCertificate = 24029,
        UnableToAuthorizeAnyone = 24030,
        UserNotAuthorizedToPerformAction = 24031,
        InvalidOrMissingSearchTerms = 24032,
        PartialSearchResults = 24033,
        UnableToCreateCertificateFolder = 24034,
        ServerConfigurationIssues = 24035,
        ServiceUnhealthy = 24036,
        ServiceHealthIndeterminate = 24037,
        ServiceUnableToConnectToAnyMySqlHosts = 24038,
        ServiceHostBlockedDueToConnectionErrors = 24039,
        UnableToApplyEveryoneToCertificate = 24040,
        ColumnNotInTable = 24041,
        UnableToReturnCertificateWhileInDayPass = 24042,
        LicenseDoesNotExist = 24043,
        UnableToReturnCertificateWhileOtherInstancesRunning = 24044,
        UnableResolveIntendedAccountAssociatedWithCreds = 24045,
        UnableToLoginWithAuthCode = 24046,
        // MRSA Connector Specific Input Errors
        MissingUsername = 25000,
        InvalidUsername = 25001,
        MissingPassword = 25002,
        InvalidPassword = 25003,
        CancelledRequiredLogin = 25004,
        NotRegistered = 25005,
        InvalidUsernameAndEmail = 25006,
        MissingLicenseGroupID = 25007,
        InvalidLicenseGroupID = 25008,
        HostNameWithNonEnglishCharacters = 25009,
        MissingHostName = 25010,
        InvalidUsernameXmlCharacters = 25011,
        InvalidUsernameContainsNonEnglishCharacters = 25012,
        InvalidPasswordXmlCharacters = 25013,
        InvalidPasswordContainsNonEnglishCharacters = 25014,
        InvalidUsernameLength = 25015,
        InvalidPasswordLength = 25016,
        // Database/MySql.Data.MySqlClient.MySqlException.Number
        Database_Timeout = 25502,
        /// <summary>
        /// The Database_ members sit at 25502–25511 under a heading that names the MySQL exception
        /// number. Nothing here derives them from that number by arithmetic. 25503 is not assigned.
        /// </summary>
        Database_ColumnNotInTable = 25504,
        Database_DeadlockOccured = 25505,
        Database_QueryInterupted = 25506,
        Database_NullReference = 25507,
        Database_UnknownError = 25508,
        Database_MoreThanOneRow = 25509,
        Database_InvalidView = 25510,
        Database_DataTooLong = 25511,
        // HTTPS
        Http_400_BadRequest = 26400,
        /// <summary>
        /// Each Http_ member is 26000 plus its HTTP status code, so Http_404_NotFound is 26000 +
        /// 404 = 26404, and a status s casts as (eStatusCodes)(26000 + s). A status that is not
        /// listed, such as 409, gives an undefined value at 26409.
        /// </summary>
        Http_401_Unauthorized = 26401,
        Http_403_Forbidden = 26403,
        Http_404_NotFound = 26404,
        Http_407_ProxyAuthenticationRequired = 26407,
        Http_408_RequestTimeout = 26408,
        Http_417_ExpectationFailed = 26417,
        Http_419_AuthenticationTimeout = 26419,

        Http_500_InternalServerError = 26500,
        Http_501_NotImplemented = 26501,
        Http_502_BadGateway = 26502,
        Http_503_ServiceUnavailable = 26503,
        Http_504_GatewayTimeout = 26504,
        Http_505_HTTPVersionNotSupported = 26505,
        Http_511_NetworkAuthenticationRequired = 26511,
        Http_550_PermissionDenied = 26550,
        Http_598_NetworkReadTimeout = 26598,
        Http_599_NetworkConnectTimeout = 26599,
        /// <summary>
        /// The patch-window 404 uses 27000 + 404 = 27404, one thousand above the plain 404, so a
        /// test on the 26400–26599 HTTP range misses it.
        /// </summary>
        Http_404_NotFound_InServerPatchWindow = 27404,
        // FTP
        Ftp_501_SyntaxError = 28501,
        /// <summary>
        /// FTP uses the same pattern with base 28000: reply 550 becomes 28550 and reply 530 becomes
        /// 28530.
        /// </summary>
        Ftp_502_CommandNotImplemented = 28502,
        Ftp_530_NotLoggedIn = 28530,
        Ftp_534_PolicyRequiresSSL = 28534,
        Ftp_550_AccessDeniedOrFileNotFound = 28550,
        Ftp_552_ExceededStorage = 28552,
        Ftp_553_FileNameNotAllowed = 28553,
        // UpdaterLib Specific Errors
        ProductNotSpecified = 30000,
        /// <summary>
        /// The UpdaterLib codes begin at 30000 with product and document checks (30000–30012).
        /// After that come product management and publication from 31000, transfer and repository
        /// settings at 31100–31114, job outcomes and pruning at 31500–31506, client operations at
        /// 32000–32016, and installation and prerequisites at 32500–32601.
        /// </summary>
        ProductNotListed = 30001,
        ProductDiscontinued = 30002,
        ProductNotAvailable = 30003,
        ProductNotOwnedByUser = 30004,
        EmptyDocument = 30005,
        IllFormedUpdaterDocument = 30006,
        UnsupportedFunction = 30007,
        OperationCancelled = 30008,
        UpdateServerOnMaintenance = 30009,
        CommandNotSupportedByServer = 30010,
        RemotingException = 30011,
        UpdateServerPublicKeyChanged = 30012,
        UnableToFindProduct = 31000,
        UnableToStartProduct = 31001,
        UnableToStopProduct = 31002,
        UnableToAddProduct = 31003,
        UnableToAddDuplicateProduct = 31004,
        UnableToEditProduct = 31005,
        UnableToDeleteProduct = 31006,
        UnableToRebuildProduct = 31007,
        UnableToPublishProduct = 31008,
        ProductNotOffered = 31009,
        ProductNotEnabled = 31010,
        ServerSettingsNotLoaded = 31011,
        ProductManifestMissing = 31012,
        ProductManifestCorrupted = 31013,
        ProductManifestInvalid = 31014,
        PublicationQueueNotEmpty = 31015,
        UnableToSerializeProductInformation = 31016,
        PublicationIsUpToDate = 31017,
        PublicationIsBlocked = 31018,
        RequiresAdminPrivileges = 31019,
        RequiresManagerPrivileges = 31020,
        RequiresUserPrivileges = 31021,
        UnauthorizedUserOrHost = 31022,
        AllPublicationIsBlocked = 31023,
        UnableToMakePristine = 31024,
        RequiresPublisherPrivileges = 31025,

        ServerFileNotSpecified = 31100,
        ServerFileNotFound = 31101,

        BlockSizeNotSpecified = 31102,
        BlockSizeInvalid = 31103,
        BlockTransferError = 31104,

        ReceivedBlockWithoutData = 31105,
        ReceivedBlockSizeIncorrect = 31106,

        ReceivedFileSizeIncorrect = 31107,
        ReceivedFileHashIncorrect = 31108,

        RepositoryInfoNotFound = 31109,
        RepositoryFolderNotSpecified = 31110,
        RepositoryProductFolderNotSpecified = 31111,
        RepositoryPublicationFolderNotSpecified = 31112,
        RepositoryFolderContainsInvalidChars = 31113,
        RepositoryFolderDoesNotExist = 31114,

        NotDone = 31500,
        Retry = 31501,
        Failed = 31502,

        PruningOfFTPSFoldersNotEnabled = 31503,
        PruningOfWFTPFoldersNotEnabled = 31504,
        PruningOfHTTPFoldersNotEnabled = 31505,

        PruningNotAllowedDuringPublication = 31506,

        UnableToGetBlankManifest = 32000,
        UnableToGetReleaseManifest = 32001,

        UnableToRenew = 32002,
        UnableToGetSessionInfo = 32003,

        UnableToUploadAsciiFile = 32004,
        UnableToUploadBinaryFile = 32005,

        FailedToConnectToDatabase = 32006,
        ClientVersionNotSupported = 32007,

        UnableToDownloadFile = 32008,
        UnableToUploadFile = 32009,

        ProtocolNotSupportedByUtility = 32010,
        ProtocolNotSupportedByUserEnvironment = 32011,
        UnableToGetServerRepositoryInfo = 32012,
        UnableToGetProtocolSettings = 32013,

        UnableToGetOwnedProducts = 32014,
        NoManagedProducts = 32015,

        ConnectorNotInitialized = 32016,

        PreInstallChecksFailed = 32500,
        RequiredLoginFailed = 32501,

        PreProductInstallEventFailed = 32502,
        PostProductInstallEventFailed = 32503,
        PostModuleInstallActionFailed = 32504,

        FolderNotSpecifiedOrInvalid = 32505,

        InstallFailed = 32506,
        ProductFolderNotFound = 32507,

        NoEventsExecuted = 32508,

        PrerequisiteInstallFailed = 32509,

        PrerequisiteManifestError = 32510,

        UninstallFailed = 32511,

        MissingVisualCppPrerequisite = 32512,
        MissingNetFrameworkPrerequisite = 32513,
        MissingNetPrerequisite = 32514,
        MissingPowerShellPrerequisite = 32515,
        MissingPythonPrerequisite = 32516,
        MissingIntelFortranRuntime = 32517,

        NewerUtilityVersionRequired = 32518,
        NewerUtilityVersionRequiredToInstall = 32519,
        NewerUtilityVersionRequiredToLaunch = 32520,

        MultiSessionOSNotSupported = 32521,
        MultiSessionOSInstallCancelled = 32522,

        UnableToCompleteInstallWithinAllottedTime = 32600,
        UnableToInstallWhenMultipleZipsDetected = 32601,
        WcfServiceRequiresElevation = 33000,

        NotTested = 34000,

        // Tools
        ProcessNotStarted = 34500,
        /// <summary>
        /// The Tools codes run from ProcessNotStarted at 34500 to 34510 and cover process, service
        /// and utility-level conditions.
        /// </summary>
        ServiceNotFound = 34501,
        SoftwareAlreadyInstalled = 34502,
        ProcessStillRunning = 34503,
        ServiceNotInstalled = 34504,

        UtilityNotAuthorized = 34505,
        UtilityExpired = 34506,
        UnableToEnsureTLS12IsSupported = 34507,
        UnableToEnsureCertificateLicensingPermissions = 34508,
        ExitingAfterElevatedInstanceLaunched = 34509,

        UnableToCreateSpecifiedLogFolder = 34510,

        // System.Net.Sockets.SocketError (ConstantProcessLib)
        cpAsyncError = 35000,
        /// <summary>
        /// The cp members, grouped under the SocketError heading, are numbered one after another
        /// from cpAsyncError at 35000 to 35017. Their numbers come from their place in this list,
        /// not from SocketError values.
        /// </summary>
        cpConnectionClosed = 35001,
        cpConnectionFailed = 35002,
        cpInvalidResponse = 35003,
        cpNotConnected = 35004,
        cpOperationAborted = 35005,
        cpOperationFailed = 35006,
        cpPending = 35007,
        cpProtocolError = 35008,
        cpReceiveFailure = 35009,
        cpSendRetrytimeout = 35010,
        cpSendFailure = 35011,
        cpSocketError = 35012,
        cpTimeout = 35013,
        cpUnknownError = 35014,
        cpUnknownHost = 35015,
        cpUnknownProxyHost = 35016,
        /// <summary>
        /// cpUnknownErrorCode at 35017 is the last code before Null, 35018, which is the highest
        /// value in the enum.
        /// </summary>
        cpUnknownErrorCode = 35017,
        // Null
        Null = 35018
    }

}

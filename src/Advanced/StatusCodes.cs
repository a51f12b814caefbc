/*
 * Turns status codes into text and decisions for the user. Error gives a one-sentence description.
 * Hint builds a suggested remedy from shared sentence fragments. CanRetry says whether trying
 * again makes sense, and IsProxyRelatedError flags codes that point at proxy trouble. Each lookup
 * also has an int overload that goes through IntToEnum, which turns any negative number into
 * UnknownError. Two pieces of static state shape the hints. LogFile is read each time a support
 * fragment is built. ExtraInfo_InServerPatchWindow is put in front of the next patch-window hint
 * and then cleared.
 */
namespace UtilityCommon.Advanced
{
/// <summary>
/// Has only static members and an empty public constructor, so no lookup needs an instance. The
/// public members that change state are the LogFile setter and the ExtraInfo_InServerPatchWindow
/// field. Both are static, so a change made by one caller shows up in the text that every later
/// caller gets in the same process.
/// </summary>
public class StatusCodes
{
	/// <summary>
	/// Fallback text used whenever LogFile would otherwise be null or empty. It is declared before
	/// _LogFile and ReviewYourLogFile because static field initializers run in textual order. If it
	/// were moved below them, it would still be null when they read it.
	/// </summary>
	private static readonly string LogFileDefault = "BeldabexLmgr.txt and BeldabexCert.txt";
	/// <summary>
	/// Backing store for LogFile. It starts as the default, and the setter replaces null or empty
	/// with the default before storing, so through the property it never holds a blank.
	/// </summary>
	private static string _LogFile = LogFileDefault;
	/// <summary>
	/// Names the log file(s) that support-oriented hints ask the user to send.
	/// IfStillUnableContactSupport, IfStillUnableToPerformContactSupport and ContactSupport read it
	/// on every access, so assigning it before calling Hint changes the wording of the next hint.
	/// ReviewYourLogFile keeps the value from type initialization instead.
	/// </summary>
	public static string LogFile {
		get {
			string value = _LogFile;
			// Second guard on read: whatever reached the backing field, callers of the getter
			// always receive a non-empty name.
			if (string.IsNullOrEmpty(value)) {
				value = LogFileDefault;
			}
			return value;
		}
		set {
			// Null or empty resets to the default instead of storing a blank, so assigning an
			// empty string is the way to restore the default text after a custom name was set.
			if (string.IsNullOrEmpty(value)) {
				value = LogFileDefault;
			}
			_LogFile = value;
		}
	}
	/// <summary>
	/// Prefix placed in front of many communication failures in Error: the WCF-style exception
	/// codes, the two proxy-address codes and the HTTP status codes. For example,
	/// Http_500_InternalServerError becomes "Communication with the server failed. (500) Internal
	/// server error. ". RemotingException returns this prefix alone, with no detail sentence.
	/// </summary>
	private static readonly string ComWithServerFailed = "Communication with the server failed. ";
	/// <summary>
	/// The only public fragment. Error returns this exact string for both
	/// LicenseServerOnMaintenance and UpdateServerOnMaintenance, and code outside the class can
	/// read the same sentence from here.
	/// </summary>
	public static readonly string ServerUnavailableDueToMaintenance = "The server is temporarily unavailable due to scheduled maintenance. ";
	/// <summary>
	/// Hint builds its answers by concatenating fragments like this one. Each ends in a period and
	/// a space, so joining two with + gives properly spaced sentences without a separator. A new
	/// fragment needs the same trailing ". " to fit in.
	/// </summary>
	private static string EnsureElevatedAdmin = "Ensure you have local administrator rights, and that the application was started with elevated privileges. ";
	private static string EnsureYouAreConnected = "Ensure you are connected to an active network, and then try again. ";
	private static string PleaseCloseOtherAppsAndDoc = "Please close other active programs and documents, and then try again. ";
	private static string EnsureAppCorrectlyInstalled = "Ensure that the application is correctly installed, and then try again. ";
	private static string EnterYourUsernameOrEmail = "Enter your username (or e-mail) as registered with your MyCentre account. ";
	private static string EnterYourPassword = "Enter your password as registered with your MyCentre account. ";
	private static string EnterYourUsernameAndPassword = "Enter your username (or e-mail) and password as registered with your MyCentre account. ";
	private static string EnsureYourUsernameAndPassword = "Ensure that you have entered your username (or e-mail) and password as registered with your MyCentre account. ";
	private static string ReviewYourAccountStatus = "You need to log in to MyCentre and review your account status. ";
	private static string ReviewYourProxySettings = "Please review your licensing proxy settings, and then try again. ";
	/// <summary>
	/// Unlike the three properties below, this is a field. It is filled once during type
	/// initialization with whatever LogFile returned at that moment, which is the default. Later
	/// assignments to LogFile do not reach it, so the UnableToDeleteCertificate hint that uses it
	/// keeps naming the default file(s).
	/// </summary>
	private static string ReviewYourLogFile = "Please review the most recent messages in the " + LogFile + " file(s), and try to resolve any reported errors. ";
	/// <summary>
	/// A property rather than a field, so LogFile is read on every call. For example, after LogFile
	/// = "app.log", Hint(WSAEFAULT) ends with a sentence asking the user to e-mail the "app.log
	/// file(s)". This is the most common tail after a first remedy such as PleaseTryAgain.
	/// </summary>
	private static string IfStillUnableContactSupport {
		get {
			return "If still unable to contact the server, then please locate and e-mail the " + LogFile + " file(s) to BELDABEX support. ";
		}
	}
	/// <summary>
	/// Same per-call LogFile lookup, worded for actions other than reaching the server. Hint uses
	/// it for UnableToFindAnyOwnedOrAvailableCertificates and, after ReviewYourLogFile, for
	/// UnableToDeleteCertificate.
	/// </summary>
	private static string IfStillUnableToPerformContactSupport {
		get {
			return "If still unable to perform this action, then please locate and e-mail the " + LogFile + " file(s) to BELDABEX support. ";
		}
	}
	/// <summary>
	/// Plain request to send the current log file(s), with no retry advice in front. Many Hint
	/// cases return it alone, and the 32-bit Windows hint appends it after "Upgrade to 64-bit
	/// Windows, or ".
	/// </summary>
	private static string ContactSupport {
		get {
			return "Please locate and e-mail the " + LogFile + " file(s) to BELDABEX support. ";
		}
	}
	/// <summary>
	/// Retry fragments. Hint pairs PleaseTryAgainInAFewMinutes with cases such as
	/// ServerTooBusyException, the two maintenance codes and the three patch-window codes.
	/// PleaseTryAgain goes with most socket, web and HTTP failures, usually followed by a support
	/// or IT fragment.
	/// </summary>
	private static string ThenTryAgain = "Then try again. ";
	private static string PleaseTryAgain = "Please try again. ";
	private static string PleaseTryAgainInAFewMinutes = "Please try again in a few minutes. ";
	private static string PleaseTryAgainOrRestartTheUtility = "Please try again or restart the utility. ";
	private static string RestartTheAppAndTryAgain = "Please restart the application, and then try again. ";
	/// <summary>
	/// Paired with ContactYourITToResolve, an inline upgrade sentence and
	/// IfStillUnableContactSupport in the hint shared by the two FIPS codes.
	/// </summary>
	private static string EnsureFIPSSupportsAllAlgorithms = "Ensure that your Windows policy is configured to allow all cryptographic algorithms. ";
	/// <summary>
	/// Fixed text that names a utility log file instead of reading LogFile, so assignments to
	/// LogFile do not change it.
	/// </summary>
	private static string IfStillUnableContactSupport2 = "If still unable to contact the server, then please locate and e-mail the utility log file to BELDABEX support. ";
	/// <summary>
	/// IT-staff fragments. The IfStill form follows a first remedy such as PleaseTryAgain.
	/// ContactYourIT and ContactYourITToResolve either stand alone or open a hint that ends with a
	/// support fragment.
	/// </summary>
	private static string IfStillUnableContactYourIT = "If still unable to contact the server, then please contact your IT staff for assistance. ";
	private static string ContactYourIT = "Please contact your IT staff for assistance. ";
	private static string ContactYourITToResolve = "Please contact your IT staff to resolve this issue. ";
	private static string ContactDevelopement = "Please contact the BELDABEX development team for support. ";
	private static string IfNeedAccessToAPreviouslyAvailableProduct = "If you need access to a previously available product, please contact BELDABEX support. ";
	/// <summary>
	/// Appended to the two PossiblyOnGuestNetwork descriptions in Error. Their shared hint then
	/// tells the user to log in to the network through a browser.
	/// </summary>
	private static string YouMayNeedToFirstLogIn = "You may be using a network connection which requires you to first log in using a browser. ";
	private static string UsePublicationManagerUtility = "Use the Publication Manager utility to review and modify the server settings as required. ";
	/// <summary>
	/// Optional extra text for the three *_InServerPatchWindow hints. A caller sets it before
	/// calling Hint, and GetPatchWindowInformation places it first and then empties it, so it
	/// appears in one hint only. Error never reads it, and it starts as null, so no extra text
	/// appears until something assigns it.
	/// </summary>
	public static string ExtraInfo_InServerPatchWindow = null;
	/// <summary>
	/// Empty constructor. Every member is static, so an instance adds nothing to the lookups.
	/// </summary>
	public StatusCodes() {
	}
	/// <summary>
	/// Returns the error description associated with the given status code.
	/// </summary>
	public static string Error(eStatusCodes Code) {
		// Starts as null and stays null only for RESERVED_STILL_ACTIVE, whose case assigns
		// nothing. Success gets the empty string, so a null result and an empty result mean
		// different things to the caller.
		string text = null;
		// One case per status, each assigning a fixed sentence. Several codes share a case where
		// their descriptions are the same. Any value without a case, whether a named member or a
		// bare number, falls to the default branch, which builds a generic message from the
		// number.
		switch (Code) {
		case eStatusCodes.Success:
			text = "";
			break;
		case eStatusCodes.FileNotFound:
			text = "Unable to locate a specified file. ";
			break;
		case eStatusCodes.AccessDenied:
			text = "Access denied. ";
			break;
		// Windows Sockets error codes. Most put "Failed to contact the server." in front of a
		// short cause. Others, such as WSAENOTSOCK, WSAEISCONN and WSAEPROCLIM, state the socket
		// condition alone. CanRetry lists none of them, so all return true.
		case eStatusCodes.WSAEINTR:
			text = "Failed to contact the server. The attempt was interrupted by the system. ";
			break;
		case eStatusCodes.WSAEACCESS:
			text = "Failed to contact the server. Permission denied. ";
			break;
		case eStatusCodes.WSAEFAULT:
			text = "Failed to contact the server. Invalid Internet address specified. ";
			break;
		case eStatusCodes.WSAEINVAL:
			text = "Failed to contact the server. Invalid socket option specified. ";
			break;
		case eStatusCodes.WSAEMFILE:
			text = "Failed to contact the server. Too many open files. ";
			break;
		case eStatusCodes.WSAEWOULDBLOCK:
			text = "Failed to contact the server. Resource temporarily unavailable. ";
			break;
		case eStatusCodes.WSAEINPROGRESS:
			text = "Failed to contact the server. Another network operation is already in progress. ";
			break;
		case eStatusCodes.WSAEALREADY:
			text = "Failed to contact the server. Operation already in progress. ";
			break;
		// These three socket cases give no server context. In Hint they still share the
		// retry-then-support remedy with WSAEWOULDBLOCK, WSAEINPROGRESS and WSAEALREADY.
		case eStatusCodes.WSAENOTSOCK:
			text = "Socket error on a non-socket object. ";
			break;
		case eStatusCodes.WSAEDESTADDRREQ:
			text = "Destination address required. ";
			break;
		case eStatusCodes.WSAEMSGSIZE:
			text = "Failed to contact the server. Message too long. ";
			break;
		case eStatusCodes.WSAEPROTOTYPE:
			text = "Failed to contact the server. Attempted to use a wrong protocol. ";
			break;
		case eStatusCodes.WSAENOPROTOOPT:
			text = "Bad protocol option. ";
			break;
		case eStatusCodes.WSAEPROTONOSUPPORT:
			text = "Protocol not supported. ";
			break;
		case eStatusCodes.WSAESOCKTNOSUPPORT:
			text = "Failed to contact the server. Specified socket type is not supported. ";
			break;
		case eStatusCodes.WSAEOPNOTSUPP:
			text = "Failed to contact the server. Specified network operation is not supported. ";
			break;
		case eStatusCodes.WSAEPFNOSUPPORT:
			text = "Failed to contact the server. Specified protocol not supported. ";
			break;
		case eStatusCodes.WSAEAFNOSUPPORT:
			text = "Address family not supported by protocol. ";
			break;
		case eStatusCodes.WSAEADDRINUSE:
			text = "Failed to contact the server. Specified Internet address already in use. ";
			break;
		case eStatusCodes.WSAEADDRNOTAVAIL:
			text = "Failed to contact the server. Specified Internet address is not valid. ";
			break;
		// Network-level failures. In Hint, WSAENETDOWN gets only EnsureYouAreConnected.
		// WSAENETUNREACH, WSAENETRESET, WSAECONNABORTED and WSAECONNRESET share a retry followed
		// by the support fragment.
		case eStatusCodes.WSAENETDOWN:
			text = "Failed to contact the server. The network is down. ";
			break;
		case eStatusCodes.WSAENETUNREACH:
			text = "Failed to contact the server. The server is unreachable. ";
			break;
		case eStatusCodes.WSAENETRESET:
			text = "Failed to contact the server. The connection was unexpectedly closed. ";
			break;
		case eStatusCodes.WSAECONNABORTED:
			text = "Failed to contact the server. The connection was aborted due to a timeout or error. ";
			break;
		case eStatusCodes.WSAECONNRESET:
			text = "Failed to contact the server. The connection was closed by the server. ";
			break;
		case eStatusCodes.WSAENOBUFS:
			text = "Failed to contact the server. Out of communication memory. ";
			break;
		case eStatusCodes.WSAEISCONN:
			text = "Socket is already connected. ";
			break;
		case eStatusCodes.WSAENOTCONN:
			text = "Failed to contact the server. Not connected to the server. ";
			break;
		case eStatusCodes.WSAESHUTDOWN:
			text = "Failed to contact the server. The connection is already closed. ";
			break;
		// WSAETIMEDOUT is the only socket code that IsProxyRelatedError treats as proxy-related.
		// Its hint adds "The server may be busy." before waiting a few minutes and contacting
		// support.
		case eStatusCodes.WSAETIMEDOUT:
			text = "Failed to contact the server. Timed out waiting for a response from the server. ";
			break;
		case eStatusCodes.WSAECONNREFUSED:
			text = "Failed to contact the server. Connection attempt was refused by the server. ";
			break;
		case eStatusCodes.WSAEHOSTDOWN:
			text = "Failed to contact the server. The server appears to be down. ";
			break;
		case eStatusCodes.WSAEHOSTUNREACH:
			text = "Failed to contact the server. Unable to reach the server. ";
			break;
		case eStatusCodes.WSAEPROCLIM:
			text = "Too many processes using sockets. ";
			break;
		// Setup failures of the local sockets layer. The descriptions speak of the user's own
		// networking rather than the server, and the hints suggest a retry, updating the system,
		// or logging off and on again.
		case eStatusCodes.WSASYSNOTREADY:
			text = "Failed to contact the server. Your Windows networking is not available. ";
			break;
		case eStatusCodes.WSAVERNOTSUPPORTED:
			text = "Failed to contact the server. Your Windows Sockets version is outdated. ";
			break;
		case eStatusCodes.WSANOTINITIALISED:
			text = "Windows sockets has not yet initialized successfully. ";
			break;
		case eStatusCodes.WSAEDISCON:
			text = "Graceful shutdown in progress. Unable to connect to network. ";
			break;
		case eStatusCodes.WSATYPE_NOT_FOUND:
			text = "Class type not found. ";
			break;
		// Name-resolution failures. WSAHOST_NOT_FOUND ends its hint with support, while
		// WSATRY_AGAIN and WSANO_DATA end with IT staff. WSANO_RECOVERY asks for an application
		// restart before IT.
		case eStatusCodes.WSAHOST_NOT_FOUND:
			text = "Failed to contact the server. Unable to find the specified host. ";
			break;
		case eStatusCodes.WSATRY_AGAIN:
			text = "Failed to contact the server. Unable to resolve the server address. ";
			break;
		case eStatusCodes.WSANO_RECOVERY:
			text = "Encountered a nonrecoverable DNS or network error. ";
			break;
		case eStatusCodes.WSANO_DATA:
			text = "Failed to contact the server. Unable to resolve the server address due to incomplete DNS records. ";
			break;
		// Web* cases carry descriptions phrased after web-request failure states; the canceled
		// case even names WebRequest.Abort. IsProxyRelatedError returns true only for the
		// proxy-name and prohibited-by-proxy codes in this group.
		case eStatusCodes.WebNameResolutionFailure:
			text = "The server address is incorrect, the name resolver service could not resolve the server name, or the application was unable to connect to the intended server. ";
			break;
		case eStatusCodes.WebProxyNameResolutionFailure:
			text = "The name resolver service could not resolve the proxy host name, or the application was unable to connect to the intended server. ";
			break;
		case eStatusCodes.WebRequestProhibitedByProxy:
			text = "This request was not permitted by the proxy. ";
			break;
		case eStatusCodes.WebConnectFailure:
			text = "The server could not be contacted at the transport level. ";
			break;
		// Trust and secure-channel failures share ContactYourIT + IfStillUnableContactSupport in
		// Hint, so certificate problems go to IT first.
		case eStatusCodes.WebTrustFailure:
			text = "The server certificate could not be validated. ";
			break;
		case eStatusCodes.WebSecureChannelFailure:
			text = "An error occurred while establishing a connection using SSL. ";
			break;
		case eStatusCodes.WebCacheEntryNotFound:
			text = "The specified cache entry was not found. ";
			break;
		case eStatusCodes.WebRequestProhibitedByCachePolicy:
			text = "The request was not permitted by the cache policy. In general, this occurs when a request is not cacheable and the effective policy prohibits sending the request to the server. You might receive this status if a request method implies the presence of a request body, a request method requires direct interaction with the server, or a request contains a conditional header. ";
			break;
		case eStatusCodes.WebSendFailure:
			text = "A complete request could not be sent to the server. ";
			break;
		case eStatusCodes.WebPending:
			text = "An internal asynchronous request is pending. ";
			break;
		// The patch-window variant shares this description, so Error alone cannot tell the two
		// apart. In Hint the plain code retries at once, while the variant shows
		// ExtraInfo_InServerPatchWindow and waits a few minutes.
		case eStatusCodes.WebTimeout:
		case eStatusCodes.WebTimeout_InServerPatchWindow:
			text = "No response was received during the time-out period for a request. ";
			break;
		case eStatusCodes.WebReceiveFailure:
			text = "A complete response was not received from the remote server. ";
			break;
		case eStatusCodes.WebMessageLengthLimitExceeded:
			text = "A message was received that exceeded the specified limit when sending a request or receiving a response from the server. ";
			break;
		case eStatusCodes.WebProtocolError:
			text = "The response received from the server was complete but indicated a protocol-level error. ";
			break;
		case eStatusCodes.WebServerProtocolViolation:
			text = "The server response was not a valid HTTP response. ";
			break;
		case eStatusCodes.WebKeepAliveFailure:
			text = "The connection for a request that specifies the Keep-alive header was closed unexpectedly. ";
			break;
		case eStatusCodes.WebPipelineFailure:
			text = "The request was a pipelined request and the connection was closed before the response was received. ";
			break;
		case eStatusCodes.WebRequestCanceled:
			text = "The request was cancelled, the WebRequest.Abort method was called, or an unclassifiable error occurred. This is the default value for Status. ";
			break;
		case eStatusCodes.WebConnectionClosed:
			text = "The connection was prematurely closed. ";
			break;
		case eStatusCodes.WebUnknownError:
			text = "An exception of unknown type has occurred. ";
			break;
		// Cases named after .NET exception types. They have plain descriptions without the
		// ComWithServerFailed prefix. In Hint, missing-member, type-load, type-initialization and
		// not-implemented errors go to ContactDevelopement, while the file-loading ones get the
		// reinstall fragment.
		case eStatusCodes.SecurityException:
			text = "An security-related error occurred. ";
			break;
		case eStatusCodes.FileNotFoundException:
			text = "Unable to locate a specified file. ";
			break;
		case eStatusCodes.FileLoadException:
			text = "Unable to load a managed DLL. ";
			break;
		case eStatusCodes.CryptographicException:
			text = "A cryptographic error occurred. ";
			break;
		case eStatusCodes.InvalidCastException:
			text = "A value conversion error occurred. ";
			break;
		case eStatusCodes.NotImplementedException:
			text = "Unable to execute a function which is not implemented. ";
			break;
		case eStatusCodes.MissingMemberException:
			text = "Unable to access a member which has been removed or renamed. ";
			break;
		case eStatusCodes.TypeLoadException:
			text = "Unable to load a required .NET type. ";
			break;
		case eStatusCodes.TypeInitializationException:
			text = "Unable to initialize a required type. ";
			break;
		case eStatusCodes.SerializationException:
			text = "Unable to serialize or deserialize an object. ";
			break;
		case eStatusCodes.InvalidDataException:
			text = "Invalid data received. ";
			break;
		// CommunicationException has its own wording. The WCF exception codes from
		// ActionNotSupportedException onward all start with ComWithServerFailed.
		case eStatusCodes.CommunicationException:
			text = "Communication with the server failed due to an unknown cause. ";
			break;
		// From here to WcfContractUnrecognized every case is ComWithServerFailed plus a detail
		// sentence. For example, ServerTooBusyException gives "Communication with the server
		// failed. The server is busy. ".
		case eStatusCodes.ActionNotSupportedException:
			text = ComWithServerFailed + "You do not have the required permission to connect to the specified address. ";
			break;
		case eStatusCodes.AddressAccessDeniedException:
			text = ComWithServerFailed + "Access to the specified server address was denied. ";
			break;
		case eStatusCodes.AddressAlreadyInUseException:
			text = ComWithServerFailed + "Internet address already in use. ";
			break;
		case eStatusCodes.ChannelTerminatedException:
			text = ComWithServerFailed + "Connection was terminated unexpectedly. ";
			break;
		// Same text for the plain and the patch-window endpoint codes. Only Hint and
		// IsProxyRelatedError tell them apart, and IsProxyRelatedError returns true for the plain
		// one only.
		case eStatusCodes.EndpointNotFoundException:
		case eStatusCodes.EndpointNotFoundException_InServerPatchWindow:
			text = ComWithServerFailed + "Specified server address was not found or is not active. ";
			break;
		case eStatusCodes.FaultException:
			text = ComWithServerFailed + "A communication error occurred. ";
			break;
		case eStatusCodes.MessageSecurityException:
			text = ComWithServerFailed + "A message security error occurred. ";
			break;
		case eStatusCodes.ProtocolException:
			text = ComWithServerFailed + "A protocol error occurred. ";
			break;
		case eStatusCodes.SecurityAccessDeniedException:
			text = ComWithServerFailed + "Security access denied. ";
			break;
		case eStatusCodes.SecurityNegotiationException:
			text = ComWithServerFailed + "Security negotiation failed. ";
			break;
		case eStatusCodes.ServerTooBusyException:
			text = ComWithServerFailed + "The server is busy. ";
			break;
		case eStatusCodes.ServiceActivationException:
			text = ComWithServerFailed + "The service activation caused an error. ";
			break;
		case eStatusCodes.SocketException:
			text = ComWithServerFailed + "An Internet socket error occurred. ";
			break;
		case eStatusCodes.ServerTimedOut:
			text = ComWithServerFailed + "The server timed out. ";
			break;
		case eStatusCodes.XmlException:
			text = ComWithServerFailed + "An Xml error occurred. ";
			break;
		case eStatusCodes.MaximumStringContentLengthExceeded:
			text = ComWithServerFailed + "The received reply exceeded the allowable message size limit. ";
			break;
		// WCF setup failures. CanRetry returns false for all three, and Hint sends them, together
		// with XmlException and MaximumStringContentLengthExceeded, to ContactSupport.
		case eStatusCodes.WcfConnectError:
			text = ComWithServerFailed + "Unable to use WCF to connect to server. ";
			break;
		case eStatusCodes.WcfContractInvalid:
			text = ComWithServerFailed + "The client's WCF contract is invalid. ";
			break;
		case eStatusCodes.WcfContractUnrecognized:
			text = ComWithServerFailed + "The client's WCF contract is unrecognized, or a wrong service endpoint was specified. ";
			break;
		// This case states the browser-login cause outright. The two PossiblyOnGuestNetwork cases
		// below instead append YouMayNeedToFirstLogIn to a vaguer failure sentence, and both share
		// a hint that starts with "If you are on a guest network".
		case eStatusCodes.ProtocolException_OnGuestNetwork:
			text = "Unable to contact the server. You are most likely using a network connection which requires you to first log in using a browser. ";
			break;
		case eStatusCodes.CertificateValidationFailed:
			text = "Certificate validation failed. ";
			break;
		case eStatusCodes.TypeLoadExceptionDueToServerUpgrade:
			text = "Unable to load a required .NET type. This is most likely due to an in-place server upgrade from Windows Server 2008 R2 to a newer version. ";
			break;
		// Checks of the server address scheme: https here, and net.tcp and http-with-net.tcp
		// further down. The matching hints name the prefix to use or to avoid instead of pointing
		// to support.
		case eStatusCodes.HttpsSchemeNotSupported:
			text = "The specified server address cannot begin with https. ";
			break;
		case eStatusCodes.InvalidDataException_PossiblyOnGuestNetwork:
			// Worked result: "Unable to contact the server. " + YouMayNeedToFirstLogIn gives two
			// sentences, both ending in ". ".
			text = "Unable to contact the server. " + YouMayNeedToFirstLogIn;
			break;
		case eStatusCodes.WebConnectionClosed_PossiblyOnGuestNetwork:
			text = "The connection has been closed unexpectedly. " + YouMayNeedToFirstLogIn;
			break;
		case eStatusCodes.NetTcpSchemeNotSupported:
			text = "The specified server address cannot begin with net.tcp. ";
			break;
		case eStatusCodes.RemoteEndpointDNSClaimMissing:
			text = "The specified server did not provide a DNS claim. ";
			break;
		case eStatusCodes.EndpointNotFound_OnPELTETIX_VPN:
			text = "Failed to contact the server while most likely connected to the PELTETIX VPN. Timed out waiting for a response from the server. ";
			break;
		case eStatusCodes.HttpSchemeNotValidForNetTcp:
			text = "http:// scheme is not valid for net.tcp. ";
			break;
		case eStatusCodes.ConnectionBlockedByWebsense:
			text = "Unable to contact the server. Connection appears to be blocked by WebSense. ";
			break;
		// Server refusals of a certificate request or return. Both go to ContactSupport in Hint
		// and to the default true in CanRetry.
		case eStatusCodes.ServerRejectedRequest:
			text = "The server rejected the license certificate request. ";
			break;
		case eStatusCodes.ServerRejectedRelease:
			text = "The server rejected the license certificate return. ";
			break;
		// UnknownError is also what IntToEnum returns for any negative integer, so Error(-1)
		// yields "Unknown licensing or communication error. ". Hint(-1) gives PleaseTryAgain plus
		// the support fragment.
		case eStatusCodes.UnknownError:
			text = "Unknown licensing or communication error. ";
			break;
		case eStatusCodes.NoActionSpecified:
			text = "Unable to contact the server. No action specified. ";
			break;
		case eStatusCodes.UnsupportedActionSpecified:
			text = "Unable to contact the server. An unsupported or unknown action was specified. ";
			break;
		// Argument and settings problems reported before contact. NoActionSpecified,
		// UnsupportedActionSpecified and InsufficientArguments go to ContactSupport.
		// MissingLoginInfo asks for the username and password instead.
		case eStatusCodes.InsufficientArguments:
			text = "Unable to contact the server. Insufficient information provided by the application. ";
			break;
		case eStatusCodes.MissingLoginInfo:
			text = "Incomplete login information provided. ";
			break;
		case eStatusCodes.UnableToResolveProduct:
			text = "Unable to determine which product is to be licensed. ";
			break;
		case eStatusCodes.NoNetworkConnection:
			text = "Unable to contact the server. You are not connected to a network. ";
			break;
		case eStatusCodes.UnableToResolveConnector:
			text = "Unable to resolve server endpoint path. ";
			break;
		case eStatusCodes.UnableToConnectToServer:
			text = "Unable to connect to the server. ";
			break;
		case eStatusCodes.RequestFailed:
			text = "Failed to request a license certificate from the server. ";
			break;
		case eStatusCodes.RenewFailed:
			text = "Failed to renew a license certificate. ";
			break;
		case eStatusCodes.ReleaseFailed:
			text = "Failed to return a license certificate to the server. ";
			break;
		// Save and load failures of a certificate both start their hint with the elevated-admin
		// fragment. Saving then falls back to IT and loading to support. CanRetry lists neither,
		// so both return true.
		case eStatusCodes.UnableToSaveCertificate:
			text = "Failed to save the license certificate. ";
			break;
		case eStatusCodes.UnableToLoadCertificate:
			text = "Failed to load the license certificate. ";
			break;
		case eStatusCodes.MissingWcfSettings:
			text = "Unable to contact the server. No WCF settings provided. ";
			break;
		case eStatusCodes.InvalidObjectType:
			text = "Item type is missing or invalid. ";
			break;
		case eStatusCodes.InvalidObjectID:
			text = "Item ID is missing or invalid. ";
			break;
		case eStatusCodes.UnableToProcessLoginStatus:
			text = "Unable to determine login status. ";
			break;
		case eStatusCodes.UnableToFindCertificate:
			text = "Unable to find the certificate on this machine. ";
			break;
		case eStatusCodes.CertificateAlreadyRenewed:
			text = "The certificate does not need to be renewed. ";
			break;
		case eStatusCodes.CertificateNotOwnedByUser:
			text = "Certificate is not owned by the current user. ";
			break;
		case eStatusCodes.CertificateNotOwnedByHost:
			text = "Certificate is not owned by the current host. ";
			break;
		// CanRetry returns false for expired or recalled certificates, as it does for the other
		// ownership and lookup outcomes from UnableToFindCertificate on. Its hint suggests
		// acquiring another certificate and then checking the account.
		case eStatusCodes.CertificateExpiredOrRecalled:
			text = "Certificate has expired or has been recalled. ";
			break;
		case eStatusCodes.UnableToFindAnyOwnedOrAvailableCertificates:
			text = "Unable to find any owned or usable available certificates in your account. ";
			break;
		case eStatusCodes.NoLicenseSelected:
			text = "No license was selected to be activated. ";
			break;
		case eStatusCodes.LicenseSelectionCancelled:
			text = "The license selection was cancelled. ";
			break;
		case eStatusCodes.CertificateRenewalNotEnabled:
			text = "Certificate renewal not enabled. ";
			break;
		case eStatusCodes.PingFailed:
			text = "Ping failed. ";
			break;
		// CertificateAlreadyAcquired is not listed in CanRetry, so it returns true. Its hint asks
		// the user to return the current certificate first.
		case eStatusCodes.CertificateAlreadyAcquired:
			text = "Application already has a license certificate. ";
			break;
		case eStatusCodes.LicensingNotCompletelyConfigured:
			text = "Certificate licensing is not completely configured prior to use. ";
			break;
		case eStatusCodes.QueryFailed:
			text = "Query failed. ";
			break;
		case eStatusCodes.InvalidXml:
			text = "A parameter contains invalid XML such as ']]>' ";
			break;
		case eStatusCodes.UnableToResolveCommonDocuments:
			text = "Unable to resolve the required 'COMMON DOCUMENTS' path. Windows is not configured to support it, or the folder is missing. ";
			break;
		case eStatusCodes.MissingCommonDocumentsFolder:
			text = "The required 'COMMON DOCUMENTS' folder is missing. ";
			break;
		case eStatusCodes.CertificateRenewalNotRelevant:
			text = "Certificate renewal is skipped if the application is configured to return the certificate on exit. ";
			break;
		// Both FIPS cases mention the Windows policy. Hint gives them one combined remedy built
		// from four pieces.
		case eStatusCodes.UnableToSaveCertificateDueToFIPS:
			text = "Failed to save the license certificate due to FIPS policy configuration. ";
			break;
		case eStatusCodes.IncompatibleFIPSCompliance:
			text = "Your Windows policy is configured for FIPS (Federal Information Processing Standards) compliance. The certificate licensing uses algorithms that are not part of this policy. ";
			break;
		case eStatusCodes.UnableToCreateFile:
			text = "Unable to create file. ";
			break;
		case eStatusCodes.UnableToDeleteFile:
			text = "Unable to delete file. ";
			break;
		case eStatusCodes.UnableToCreateFolder:
			text = "Unable to create folder. ";
			break;
		case eStatusCodes.UnableToDeleteFolder:
			text = "Unable to delete folder. ";
			break;
		case eStatusCodes.GetLicenseGroupsFailed:
			text = "Unable get available license groups. ";
			break;
		case eStatusCodes.GetLicenseFromGroupFailed:
			text = "Unable to get license from available groups. ";
			break;
		case eStatusCodes.CertificateUserIDUnknown:
			text = "Public certificate's user ID is unknown. ";
			break;
		case eStatusCodes.CertificateLicenseIDUnknown:
			text = "Public certificate's license ID is unknown. ";
			break;
		case eStatusCodes.CertificateInPublicStoreIsDifferent:
			text = "Public license certificate is different though still owned by this user. ";
			break;
		case eStatusCodes.CertificateUnableToLicenseThisVersion:
			text = "Certificate is not able to license this version of the application. ";
			break;
		// The hint lays out a fixed sequence: log in, return this certificate, log out, and log in
		// again with the new credentials.
		case eStatusCodes.UnableToRenewDueToPasswordChanged:
			text = "Unable to renew certificate as the credentials appear to have been changed since certificate was checked out. ";
			break;
		case eStatusCodes.MissingArgument:
			text = "Missing argument. ";
			break;
		case eStatusCodes.NullArgument:
			text = "Null argument. ";
			break;
		case eStatusCodes.InvalidArgument:
			text = "Invalid argument. ";
			break;
		case eStatusCodes.MissingHttpAddress:
			text = "The HTTP URL is missing. ";
			break;
		case eStatusCodes.MissingTcpAddress:
			text = "The TCP URL is missing. ";
			break;
		// Proxy address problems take the communication prefix. CanRetry returns false for both,
		// and IsProxyRelatedError returns true for both.
		case eStatusCodes.ProxyAddressInvalid:
			text = ComWithServerFailed + "Invalid proxy address specified. ";
			break;
		case eStatusCodes.ProxyAddressMissing:
			text = ComWithServerFailed + "Required proxy address was not specified. ";
			break;
		// NoLicense gets ReviewYourAccountStatus plus the support fragment, while NoLicensesOwned
		// and AllLicensesExpired use ReviewYourAccountStatus alone.
		case eStatusCodes.NoLicense:
			text = "No license certificate returned by server. ";
			break;
		case eStatusCodes.InvalidLicenseID:
			text = "The loaded certificate has an invalid or unexpected License ID. ";
			break;
		case eStatusCodes.LicenseExpired:
			text = "The license certificate has expired. ";
			break;
		case eStatusCodes.CertificateCorrupted:
			text = "License certificate is corrupted and non-readable. ";
			break;
		// Lock and return failures of a certificate share the ContactDevelopement hint. CanRetry
		// lists neither, so both return true.
		case eStatusCodes.UnableToLockCertificate:
			text = "Unable to lock license certificate. Unable to resolve its expiry time or the it may have already been locked previously. ";
			break;
		case eStatusCodes.UnableToReturnCertificate:
			text = "Unable to return license certificate. It may have already been returned previously. ";
			break;
		case eStatusCodes.UnsupportedProtocol:
			text = "Unsupported protocol specified in server URL. ";
			break;
		case eStatusCodes.MissingPrimaryAddress:
			text = "Missing primary server address. ";
			break;
		case eStatusCodes.MissingSecondaryAddress:
			text = "Missing secondary (fallback) server address. ";
			break;
		case eStatusCodes.MissingServerAddress:
			text = "No server address specified. ";
			break;
		case eStatusCodes.IllFormedRequest:
			text = "BELDABEX provided ill-formed information to the server. ";
			break;
		// InvalidUserTime and InvalidInformation return the same sentence. Hint separates them:
		// the first asks the user to correct the system time, the second goes to ContactSupport.
		case eStatusCodes.InvalidUserTime:
			text = "Your system time appears to be incorrect. ";
			break;
		case eStatusCodes.InvalidHost:
			text = "The actual host machine does not match the licensed host machine. ";
			break;
		case eStatusCodes.InvalidIssueTime:
			text = "The certificate issue time appears to be incorrect or invalid. ";
			break;
		case eStatusCodes.InvalidWindows:
			text = "Your actual Windows version or platform (x86 or x64) is not supported by this product. ";
			break;
		case eStatusCodes.InvalidInformation:
			text = "Your system time appears to be incorrect. ";
			break;
		case eStatusCodes.AccountLocked:
			text = "Your MyCentre account is locked due to too many unsuccessful login attempts. ";
			break;
		// Two codes give one message, so a wrong password and an unknown user read the same. In
		// CanRetry only InvalidLoginInfo is listed as false. UnknownUser falls to the default and
		// returns true.
		case eStatusCodes.InvalidLoginInfo:
		case eStatusCodes.UnknownUser:
			text = "Unable to log in to your MyCentre account. The supplied username or password are incorrect. ";
			break;
		case eStatusCodes.LoginFailed:
			text = "Failed to log in to your MyCentre account. ";
			break;
		// License-availability outcomes. CanRetry returns false for NoLicensesOwned and
		// AllLicensesExpired. NoLicensesAvailable and AllLicensesInUse are not listed, so they
		// return true, and their hint names a sales address.
		case eStatusCodes.NoLicensesOwned:
			text = "Failed to acquire a license certificate. Unable to find the requested certificate in your account. If this certificate was previously available, it may have expired. ";
			break;
		case eStatusCodes.NoLicensesAvailable:
			text = "Failed to acquire a license certificate. No licenses owned for the specified edition or all such certificates are currently in use. ";
			break;
		case eStatusCodes.AllLicensesInUse:
			text = "Failed to acquire a license certificate. All such certificates are currently in use. ";
			break;
		case eStatusCodes.AllLicensesExpired:
			text = "Failed to acquire a license certificate. All licenses for this edition have expired. ";
			break;
		case eStatusCodes.SpecifiedLicensedNotOwned:
			text = "You do not own the specified license certificate. ";
			break;
		case eStatusCodes.UnableToConnectToMyCentre:
			text = "Unable to connect to MyCentre. ";
			break;
		case eStatusCodes.UnableToEncrypt:
			text = "Unable to encrypt certificate. ";
			break;
		case eStatusCodes.UnableToDecrypt:
			text = "Unable to decrypt certificate. ";
			break;
		// Returns the public maintenance field, the same string as UpdateServerOnMaintenance.
		// CanRetry lists this code with an explicit true, and its hint is
		// PleaseTryAgainInAFewMinutes.
		case eStatusCodes.LicenseServerOnMaintenance:
			text = ServerUnavailableDueToMaintenance;
			break;
		case eStatusCodes.ProcedureNotInDatabase:
			text = "An invoked procedure is not supported by the MyCentre database. ";
			break;
		case eStatusCodes.CommandNotSupported:
			text = "The requested action is not supported. ";
			break;
		case eStatusCodes.CommandFailed:
			text = "The server failed to process the command. ";
			break;
		case eStatusCodes.InternalDatabaseError:
			text = "The server encountered an internal database error. ";
			break;
		case eStatusCodes.InternalError:
			text = "The server encountered an internal error. ";
			break;
		case eStatusCodes.LoginException:
			text = "The server encountered an internal error when attempting to log in to your MyCentre account. ";
			break;
		// CanRetry returns false for all three platform codes. Their hints differ: 32-bit suggests
		// upgrading to 64-bit or contacting support, 64-bit goes straight to support, and the
		// version code suggests a newer Windows.
		case eStatusCodes.NoLicensesAvailableForWindows32Platform:
			text = "No licenses available for 32-bit Windows platforms. ";
			break;
		case eStatusCodes.NoLicensesAvailableForWindows64Platform:
			text = "No licenses available for 64-bit Windows platforms. ";
			break;
		case eStatusCodes.NoLicensesAvailableForWindowsVersion:
			text = "No licenses available for this version of Windows. ";
			break;
		case eStatusCodes.UnableToCreateCertificate:
			text = "Unable to create or update a certificate. ";
			break;
		case eStatusCodes.UnableToDeleteCertificate:
			text = "Unable to delete a certificate. ";
			break;
		// Authorization failures. CanRetry returns false for both. The hints point to the service
		// settings and to the server manager.
		case eStatusCodes.UnableToAuthorizeAnyone:
			text = "Unable to authorize anyone to perform this action. ";
			break;
		case eStatusCodes.UserNotAuthorizedToPerformAction:
			text = "User not authorized to perform this action. ";
			break;
		case eStatusCodes.InvalidOrMissingSearchTerms:
			text = "Invalid or missing search term(s). ";
			break;
		case eStatusCodes.PartialSearchResults:
			text = "Partial search results sent due to message size restrictions. ";
			break;
		case eStatusCodes.UnableToCreateCertificateFolder:
			text = "Unable to create the required certificate folder. ";
			break;
		case eStatusCodes.ServerConfigurationIssues:
			text = "Detected server configuration issue(s)";
			break;
		case eStatusCodes.ServiceUnhealthy:
			text = "Service is unhealthy. ";
			break;
		case eStatusCodes.ServiceHealthIndeterminate:
			text = "Service health is indeterminate. ";
			break;
		// The two service database-host codes are split in CanRetry. Failing to reach any host
		// returns true, while a host blocked for connection errors returns false. Both go to
		// ContactSupport in Hint.
		case eStatusCodes.ServiceUnableToConnectToAnyMySqlHosts:
			text = "Service is unable to connect to any of the specified MySQL hosts";
			break;
		case eStatusCodes.ServiceHostBlockedDueToConnectionErrors:
			text = "Service host is blocked by the MySQL host because of too many connection errors. ";
			break;
		case eStatusCodes.UnableToApplyEveryoneToCertificate:
			text = "Unable to make certificate available to Everyone. ";
			break;
		case eStatusCodes.ColumnNotInTable:
			text = "Specified column is not in table. ";
			break;
		// CanRetry does not list this code, so it returns true. The hint explains that the current
		// certificate stays usable until the server can take it back.
		case eStatusCodes.UnableToReturnCertificateWhileInDayPass:
			text = "Unable to return any certificate(s) while server is in Day Pass mode. ";
			break;
		case eStatusCodes.LicenseDoesNotExist:
			text = "Specified license does not exist. It may have been deleted in the database. ";
			break;
		// This case and the one for an unresolved account return false in CanRetry.
		case eStatusCodes.UnableToReturnCertificateWhileOtherInstancesRunning:
			text = "Unable to return license certificate on exit while other instances are running. ";
			break;
		case eStatusCodes.UnableResolveIntendedAccountAssociatedWithCreds:
			text = "Unable to resolve the intended MyCentre account using the provided credentials. ";
			break;
		case eStatusCodes.UnableToLoginWithAuthCode:
			text = "Unable to login using the provided 'User' and 'AuthCode' credentials. ";
			break;
		// Credential-validation texts. Each has a matching hint built from
		// EnterYourUsernameOrEmail, EnterYourPassword or EnterYourUsernameAndPassword followed by
		// ThenTryAgain. All sixteen validation codes from MissingUsername to InvalidPasswordLength
		// except CancelledRequiredLogin appear in CanRetry as false.
		case eStatusCodes.MissingUsername:
			text = "The required username (or e-mail) is missing. ";
			break;
		case eStatusCodes.InvalidUsername:
			text = "The required username (or e-mail) is invalid. ";
			break;
		case eStatusCodes.MissingPassword:
			text = "The required password is missing. ";
			break;
		case eStatusCodes.InvalidPassword:
			text = "The required password is invalid. ";
			break;
		case eStatusCodes.CancelledRequiredLogin:
			text = "The required log in to MyCentre was cancelled. ";
			break;
		case eStatusCodes.NotRegistered:
			text = "You have not created an account with MyCentre. ";
			break;
		case eStatusCodes.InvalidUsernameAndEmail:
			text = "The entered value is not a valid e-mail or a valid username. ";
			break;
		case eStatusCodes.MissingLicenseGroupID:
			text = "The required license GroupID is missing. ";
			break;
		case eStatusCodes.InvalidLicenseGroupID:
			text = "The specified license GroupID is invalid. ";
			break;
		// Host-name problems. The character case asks the user to rename the computer, while
		// MissingHostName goes to ContactDevelopement. Both are non-retryable.
		case eStatusCodes.HostNameWithNonEnglishCharacters:
			text = "Your computer name uses characters which are not recognized by MyCentre. ";
			break;
		case eStatusCodes.MissingHostName:
			text = "The required hostname is missing. ";
			break;
		case eStatusCodes.InvalidUsernameXmlCharacters:
			text = "The supplied username contains invalid characters. ";
			break;
		case eStatusCodes.InvalidUsernameContainsNonEnglishCharacters:
			text = "The supplied username contains non-English characters. ";
			break;
		case eStatusCodes.InvalidPasswordXmlCharacters:
			text = "The supplied password contains invalid characters. ";
			break;
		case eStatusCodes.InvalidPasswordContainsNonEnglishCharacters:
			text = "The supplied password contains non-English characters. ";
			break;
		case eStatusCodes.InvalidUsernameLength:
			text = "The supplied username length is invalid. ";
			break;
		case eStatusCodes.InvalidPasswordLength:
			text = "The supplied password length is invalid. ";
			break;
		// Database cases. CanRetry returns true for timeout, deadlock, interruption, null
		// reference and unknown errors. It returns false for schema and data-shape errors: a
		// missing column, more than one row, a bad view or data that is too long. Hint splits them
		// the same way into PleaseTryAgain versus ContactSupport.
		case eStatusCodes.Database_Timeout:
			text = "The database query timed out. ";
			break;
		case eStatusCodes.Database_ColumnNotInTable:
			text = "Specified column is not in table. ";
			break;
		case eStatusCodes.Database_DeadlockOccured:
			text = "The database query failed due to a deadlock. ";
			break;
		case eStatusCodes.Database_QueryInterupted:
			text = "The database query was interrupted. ";
			break;
		case eStatusCodes.Database_NullReference:
			text = "The database query encountered a NullReference. ";
			break;
		case eStatusCodes.Database_UnknownError:
			text = "The database query encountered an unknown error. ";
			break;
		case eStatusCodes.Database_MoreThanOneRow:
			text = "The database query returned more than one row when only 1 row was expected ";
			break;
		case eStatusCodes.Database_InvalidView:
			text = "The database has view issues. ";
			break;
		case eStatusCodes.Database_DataTooLong:
			text = "Data is too long for a column. ";
			break;
		// HTTP status codes: the prefix plus the numeric status in parentheses. For example,
		// Http_404_NotFound gives "Communication with the server failed. (404) Not found. ". The
		// patch-window 404 shares that text.
		case eStatusCodes.Http_400_BadRequest:
			text = ComWithServerFailed + "(400) Bad request. ";
			break;
		case eStatusCodes.Http_401_Unauthorized:
			text = ComWithServerFailed + "(401) Unauthorized access. ";
			break;
		case eStatusCodes.Http_403_Forbidden:
			text = ComWithServerFailed + "(403) Forbidden access. ";
			break;
		case eStatusCodes.Http_404_NotFound:
		case eStatusCodes.Http_404_NotFound_InServerPatchWindow:
			text = ComWithServerFailed + "(404) Not found. ";
			break;
		case eStatusCodes.Http_407_ProxyAuthenticationRequired:
			text = ComWithServerFailed + "(407) Proxy authentication is required. ";
			break;
		case eStatusCodes.Http_408_RequestTimeout:
			text = ComWithServerFailed + "(408) Request timed out. ";
			break;
		case eStatusCodes.Http_417_ExpectationFailed:
			text = ComWithServerFailed + "(417) Expectation failed. ";
			break;
		case eStatusCodes.Http_419_AuthenticationTimeout:
			text = ComWithServerFailed + "(419) Authentication timeout. ";
			break;
		case eStatusCodes.Http_500_InternalServerError:
			text = ComWithServerFailed + "(500) Internal server error. ";
			break;
		case eStatusCodes.Http_501_NotImplemented:
			text = ComWithServerFailed + "(501) Not implemented. ";
			break;
		case eStatusCodes.Http_502_BadGateway:
			text = ComWithServerFailed + "(502) Bad gateway. ";
			break;
		case eStatusCodes.Http_503_ServiceUnavailable:
			text = ComWithServerFailed + "(503) Service not available. ";
			break;
		case eStatusCodes.Http_504_GatewayTimeout:
			text = ComWithServerFailed + "(504) Gateway timed out. ";
			break;
		case eStatusCodes.Http_505_HTTPVersionNotSupported:
			text = ComWithServerFailed + "(505) HTTP version not supported. ";
			break;
		case eStatusCodes.Http_511_NetworkAuthenticationRequired:
			text = ComWithServerFailed + "(511) Network authentication is required. ";
			break;
		case eStatusCodes.Http_550_PermissionDenied:
			text = ComWithServerFailed + "(550) Permission denied. ";
			break;
		case eStatusCodes.Http_598_NetworkReadTimeout:
			text = ComWithServerFailed + "(598) Network read timed out beyond the proxy. ";
			break;
		case eStatusCodes.Http_599_NetworkConnectTimeout:
			text = ComWithServerFailed + "(599) Network connect timed out beyond the proxy. ";
			break;
		// FTP reply codes have no ComWithServerFailed prefix, unlike the HTTP ones. Hint maps all
		// seven to ContactSupport, and CanRetry lists none of them, so they return true.
		case eStatusCodes.Ftp_501_SyntaxError:
			text = "Syntax error in parameters or arguments. ";
			break;
		case eStatusCodes.Ftp_502_CommandNotImplemented:
			text = "Command not implemented. ";
			break;
		case eStatusCodes.Ftp_530_NotLoggedIn:
			text = "Not logged in. ";
			break;
		case eStatusCodes.Ftp_534_PolicyRequiresSSL:
			text = "Could not connect to server. Policy requires SSL. ";
			break;
		case eStatusCodes.Ftp_550_AccessDeniedOrFileNotFound:
			text = "File or folder not found or access is denied, or FTPS is blocked. ";
			break;
		case eStatusCodes.Ftp_552_ExceededStorage:
			text = "Exceeded storage allocation. ";
			break;
		case eStatusCodes.Ftp_553_FileNameNotAllowed:
			text = "File name not allowed. ";
			break;
		case eStatusCodes.ProductNotSpecified:
			text = "No product was specified. ";
			break;
		case eStatusCodes.ProductNotListed:
			text = "The specified product is not published. ";
			break;
		case eStatusCodes.ProductDiscontinued:
			text = "The specified product has been discontinued and is no longer published. ";
			break;
		case eStatusCodes.ProductNotAvailable:
			text = "The specified product is temporarily unavailable. ";
			break;
		case eStatusCodes.ProductNotOwnedByUser:
			text = "The specified product is not owned by the user. ";
			break;
		// Document and function errors from the update side. EmptyDocument,
		// IllFormedUpdaterDocument and UnsupportedFunction share ContactSupport.
		// OperationCancelled gets a plain PleaseTryAgain.
		case eStatusCodes.EmptyDocument:
			text = "An empty document was received. ";
			break;
		case eStatusCodes.IllFormedUpdaterDocument:
			text = "An ill-formed document was received. ";
			break;
		case eStatusCodes.UnsupportedFunction:
			text = "An unsupported function was specified. ";
			break;
		case eStatusCodes.OperationCancelled:
			text = "The specified operation was cancelled by the user. ";
			break;
		// Same public maintenance sentence as LicenseServerOnMaintenance. Unlike that code, it is
		// not listed in CanRetry, but the default returns true anyway.
		case eStatusCodes.UpdateServerOnMaintenance:
			text = ServerUnavailableDueToMaintenance;
			break;
		case eStatusCodes.CommandNotSupportedByServer:
			text = "The specified command is not supported by the server. ";
			break;
		// The prefix alone, so the description is one sentence with no cause. CanRetry returns
		// false for this code and for CommandNotSupportedByServer.
		case eStatusCodes.RemotingException:
			text = ComWithServerFailed;
			break;
		case eStatusCodes.UpdateServerPublicKeyChanged:
			text = "The server security configuration has changed. ";
			break;
		case eStatusCodes.UnableToFindProduct:
			text = "Unable to find specified product. ";
			break;
		case eStatusCodes.UnableToStartProduct:
			text = "Unable to start specified product. ";
			break;
		case eStatusCodes.UnableToStopProduct:
			text = "Unable to stop specified product. ";
			break;
		case eStatusCodes.UnableToAddProduct:
			text = "Unable to add specified product. ";
			break;
		case eStatusCodes.UnableToAddDuplicateProduct:
			text = "Unable to add a duplicate product. ";
			break;
		case eStatusCodes.UnableToEditProduct:
			// Product-management failures. Hint gives all nine of these product cases, from
			// UnableToFindProduct to UnableToPublishProduct, the same advice to review the logged
			// messages.
			text = "The server modify configuration has changed. ";
			break;
		case eStatusCodes.UnableToDeleteProduct:
			text = "Unable to delete specified product. ";
			break;
		case eStatusCodes.UnableToRebuildProduct:
			text = "Unable to rebuild product. ";
			break;
		case eStatusCodes.UnableToPublishProduct:
			text = "Unable to publish product. ";
			break;
		case eStatusCodes.ProductNotOffered:
			text = "Product is no longer offered or available. ";
			break;
		case eStatusCodes.ProductNotEnabled:
			text = "Product is temporarily unavailable. ";
			break;
		// Server-side configuration and manifest failures. ServerSettingsNotLoaded goes to
		// ContactDevelopement. A missing manifest asks the user to select one, and corrupted or
		// invalid manifests ask for an edit.
		case eStatusCodes.ServerSettingsNotLoaded:
			text = "The remote server failed to load its settings file. ";
			break;
		case eStatusCodes.ProductManifestMissing:
			text = "Required product manifest is missing. ";
			break;
		case eStatusCodes.ProductManifestCorrupted:
			text = "Required product manifest is corrupted. ";
			break;
		case eStatusCodes.ProductManifestInvalid:
			text = "Required product manifest is invalid or incorrect. ";
			break;
		// Block-transfer and repository cases. Hint sends all fifteen, from ServerFileNotSpecified
		// to RepositoryFolderDoesNotExist, to ContactSupport.
		case eStatusCodes.ServerFileNotSpecified:
			text = "WFTP server file not specified. ";
			break;
		case eStatusCodes.ServerFileNotFound:
			text = "WFTP server file not found. ";
			break;
		case eStatusCodes.BlockSizeNotSpecified:
			text = "WFTP block transfer size not specified. ";
			break;
		case eStatusCodes.BlockSizeInvalid:
			text = "WFTP block transfer size is invalid. ";
			break;
		case eStatusCodes.BlockTransferError:
			text = "Encountered an error while transfering a file block. ";
			break;
		case eStatusCodes.ReceivedBlockWithoutData:
			text = "Received block has no data. ";
			break;
		case eStatusCodes.ReceivedBlockSizeIncorrect:
			text = "Received block size is incorrect. ";
			break;
		case eStatusCodes.ReceivedFileSizeIncorrect:
			text = "Received file size is incorrect. ";
			break;
		case eStatusCodes.ReceivedFileHashIncorrect:
			text = "Received file hash is incorrect. ";
			break;
		case eStatusCodes.RepositoryInfoNotFound:
			text = "Repository information not found. ";
			break;
		case eStatusCodes.RepositoryFolderNotSpecified:
			text = "Repository folder(s) not specified. ";
			break;
		case eStatusCodes.RepositoryProductFolderNotSpecified:
			text = "Repository product folder not specified. ";
			break;
		case eStatusCodes.RepositoryPublicationFolderNotSpecified:
			text = "Repository publication folder not specified. ";
			break;
		case eStatusCodes.RepositoryFolderContainsInvalidChars:
			text = "Repository folder contains invalid chars. ";
			break;
		case eStatusCodes.RepositoryFolderDoesNotExist:
			text = "Repository folder does not exist. ";
			break;
		case eStatusCodes.PublicationQueueNotEmpty:
			text = "Publication queue is not empty. ";
			break;
		case eStatusCodes.UnableToSerializeProductInformation:
			text = "Unable to serialize product to be added. ";
			break;
		case eStatusCodes.PublicationIsUpToDate:
			text = "Publication is up-to-date. ";
			break;
		case eStatusCodes.PublicationIsBlocked:
			text = "Publication of this product is blocked. ";
			break;
		// Privilege requirements. Each hint lists the roles allowed to act, widening step by step
		// from Administrator to User, Manager, Publisher or Administrator. UnauthorizedUserOrHost
		// adds the need for an authorized host.
		case eStatusCodes.RequiresAdminPrivileges:
			text = "This action requires authorized administrator privileges. ";
			break;
		case eStatusCodes.RequiresPublisherPrivileges:
			text = "This action requires authorized publisher privileges. ";
			break;
		case eStatusCodes.RequiresManagerPrivileges:
			text = "This action requires authorized manager privileges. ";
			break;
		case eStatusCodes.RequiresUserPrivileges:
			text = "This action requires authorized user privileges. ";
			break;
		case eStatusCodes.UnauthorizedUserOrHost:
			text = "This action can only be performed by an authorized person on an authorized machine. ";
			break;
		case eStatusCodes.AllPublicationIsBlocked:
			text = "Publication of all products is blocked. ";
			break;
		// Generic outcome codes for the previous action. Hint gives all three the same "No help
		// available" sentence, and CanRetry returns true for them by default.
		case eStatusCodes.NotDone:
			text = "The previous action was not done. ";
			break;
		case eStatusCodes.Retry:
			text = "The previous action will be retried. ";
			break;
		case eStatusCodes.Failed:
			text = "The previous action failed. ";
			break;
		// Pruning cases. The three "not enabled" codes share UsePublicationManagerUtility in Hint.
		// Pruning during publication asks the user to wait for queued publications.
		case eStatusCodes.PruningOfFTPSFoldersNotEnabled:
			text = "Pruning of FTPS folder is not enabled. ";
			break;
		case eStatusCodes.PruningOfHTTPFoldersNotEnabled:
			text = "Pruning of HTTP folder is not enabled. ";
			break;
		case eStatusCodes.PruningOfWFTPFoldersNotEnabled:
			text = "Pruning of WFTP folder is not enabled. ";
			break;
		case eStatusCodes.PruningNotAllowedDuringPublication:
			text = "Pruning of publication folders is not allowed while any publications are active or queued. ";
			break;
		case eStatusCodes.UnableToGetBlankManifest:
			text = "Unable to get the blank manifest from the server. ";
			break;
		case eStatusCodes.UnableToGetReleaseManifest:
			text = "Unable to get the release manifest from the server. ";
			break;
		case eStatusCodes.UnableToRenew:
			text = "Unable to renew the product. ";
			break;
		case eStatusCodes.UnableToGetSessionInfo:
			text = "Unable to get the download information from the server. ";
			break;
		// The two upload failures share one sentence and differ only in the bracketed marker, [1]
		// or [2], so a user report can identify which upload failed.
		case eStatusCodes.UnableToUploadAsciiFile:
			text = "Unable to upload usage file to the server [1]. ";
			break;
		case eStatusCodes.UnableToUploadBinaryFile:
			text = "Unable to upload usage file to the server [2]. ";
			break;
		case eStatusCodes.FailedToConnectToDatabase:
			text = "Failed to connect to the database. ";
			break;
		case eStatusCodes.ClientVersionNotSupported:
			text = "Your version of the MyUpdater utility is no longer supported. ";
			break;
		case eStatusCodes.UnableToDownloadFile:
			text = "Unable to download a required file. ";
			break;
		case eStatusCodes.UnableToUploadFile:
			text = "Unable to upload a specified file. ";
			break;
		case eStatusCodes.ProtocolNotSupportedByUtility:
			text = "Protocol is not supported by this utility. ";
			break;
		case eStatusCodes.ProtocolNotSupportedByUserEnvironment:
			text = "Protocol does not appear to be supported by the user's environment. ";
			break;
		case eStatusCodes.UnableToGetServerRepositoryInfo:
			text = "Unable to get server file repository for product. ";
			break;
		case eStatusCodes.UnableToGetProtocolSettings:
			text = "Unable to locate protocol-specific connection settings. ";
			break;
		case eStatusCodes.UnableToGetOwnedProducts:
			text = "Unable to get list of available products. ";
			break;
		case eStatusCodes.NoManagedProducts:
			text = "Server has no managed products. ";
			break;
		case eStatusCodes.ConnectorNotInitialized:
			text = "Connection to service not initialized. ";
			break;
		case eStatusCodes.NoEventsExecuted:
			text = "Manifest did not specify any executable event commands. ";
			break;
		case eStatusCodes.PrerequisiteInstallFailed:
			text = "Installation of a prerequisite failed. ";
			break;
		case eStatusCodes.PrerequisiteManifestError:
			text = "Prerequisite is not correctly specified in the manifest. ";
			break;
		case eStatusCodes.UninstallFailed:
			text = "Uninstall failed. ";
			break;
		// Six prerequisite codes with separate descriptions. Hint gives them one sentence asking
		// the user to read the messages and log for the missing item.
		case eStatusCodes.MissingVisualCppPrerequisite:
			text = "A required Visual C++ prerequisite is missing. ";
			break;
		case eStatusCodes.MissingNetFrameworkPrerequisite:
			text = "A required .NET Framework prerequisite is missing. ";
			break;
		case eStatusCodes.MissingNetPrerequisite:
			text = "A required .NET prerequisite is missing. ";
			break;
		case eStatusCodes.MissingPowerShellPrerequisite:
			text = "A required PowerShell prerequisite is missing. ";
			break;
		case eStatusCodes.MissingPythonPrerequisite:
			text = "A required Python prerequisite is missing. ";
			break;
		case eStatusCodes.MissingIntelFortranRuntime:
			text = "A required Intel Fortran runtime prerequisite is missing. ";
			break;
		// Three version-requirement codes that differ in which operation needs the newer utility.
		// They share one upgrade hint.
		case eStatusCodes.NewerUtilityVersionRequired:
			text = "A newer version of this utility is required to perform the selected operation. ";
			break;
		case eStatusCodes.NewerUtilityVersionRequiredToInstall:
			text = "A newer version of this utility is required to install or update the selected product. ";
			break;
		case eStatusCodes.NewerUtilityVersionRequiredToLaunch:
			text = "A newer version of this utility is required to launch the selected product. ";
			break;
		case eStatusCodes.MultiSessionOSNotSupported:
			text = "This action is not supported on a multi-session operating system";
			break;
		case eStatusCodes.MultiSessionOSInstallCancelled:
			text = "User cancelled installation on a multi-session operating system. ";
			break;
		case eStatusCodes.UnableToCompleteInstallWithinAllottedTime:
			text = "Unable to install prerequisite within the allotted time. ";
			break;
		case eStatusCodes.UnableToInstallWhenMultipleZipsDetected:
			text = "Unable to perform install when the \\Product folder has multiple product ZIPs files. ";
			break;
		case eStatusCodes.WcfServiceRequiresElevation:
			text = "Starting a WCF service requires elevation. ";
			break;
		case eStatusCodes.NotTested:
			text = "The test was not performed. ";
			break;
		case eStatusCodes.ServiceNotFound:
			text = "The service was not found. ";
			break;
		case eStatusCodes.ServiceNotInstalled:
			text = "The service is not installed. ";
			break;
		case eStatusCodes.UtilityNotAuthorized:
			text = "This utility is not authorized to perform the requested operation. ";
			break;
		case eStatusCodes.UtilityExpired:
			text = "This utility has expired. ";
			break;
		// Host-configuration failures. They share a hint asking for support with snapshots of the
		// error messages.
		case eStatusCodes.UnableToEnsureTLS12IsSupported:
			text = "Unable to configure host to fully support TLS 1.2. ";
			break;
		case eStatusCodes.UnableToEnsureCertificateLicensingPermissions:
			text = "Unable to configure host to fully support support certificate licensing. ";
			break;
		// Describes an expected exit after an elevated instance was launched. Its hint still
		// advises relaunching with elevated privileges.
		case eStatusCodes.ExitingAfterElevatedInstanceLaunched:
			text = "Exiting original non-elevated instance after launching an elevated instance as required. ";
			break;
		case eStatusCodes.UnableToCreateSpecifiedLogFolder:
			text = "Unable to create specified log folder. ";
			break;
		// cp* cases describe FTPS client errors. Hint gives all eighteen the same IT-then-support
		// remedy.
		case eStatusCodes.cpAsyncError:
			text = "Encountered an FTPS asynchronous operation error. ";
			break;
		case eStatusCodes.cpConnectionClosed:
			text = "The FTPS connection was prematurely closed. ";
			break;
		case eStatusCodes.cpConnectionFailed:
			text = "Unable to contact the FTPS server. ";
			break;
		case eStatusCodes.cpInvalidResponse:
			text = "The FTPS server response was not a valid response. ";
			break;
		case eStatusCodes.cpNotConnected:
			text = "The FTPS socket is not connected. ";
			break;
		case eStatusCodes.cpOperationAborted:
			text = "The FTPS operation was aborted by a Cancel. ";
			break;
		case eStatusCodes.cpOperationFailed:
			text = "The FTPS operation could not be completed. ";
			break;
		case eStatusCodes.cpPending:
			text = "An FTPS operation is pending. ";
			break;
		case eStatusCodes.cpProtocolError:
			text = "The FTPS server returned a protocol error status. ";
			break;
		case eStatusCodes.cpReceiveFailure:
			text = "Failed to receive a complete response from the FTPS server due to a transport level error. ";
			break;
		case eStatusCodes.cpSendRetrytimeout:
			text = "An incomplete block of data was sent and the FTPS operation timed out. ";
			break;
		case eStatusCodes.cpSendFailure:
			text = "A complete request could not be sent to the FTPS server due to a transport level error. ";
			break;
		case eStatusCodes.cpSocketError:
			text = "An error occurred at the FTPS transport level. ";
			break;
		case eStatusCodes.cpTimeout:
			text = "The FTPS request timed out. ";
			break;
		case eStatusCodes.cpUnknownError:
			text = "An unclassifiable FTPS error occurred. ";
			break;
		case eStatusCodes.cpUnknownHost:
			text = "Unable to resolve the specified FTPS host name. ";
			break;
		case eStatusCodes.cpUnknownProxyHost:
			text = "Unable to resolve the specified FTPS proxy host name. ";
			break;
		case eStatusCodes.cpUnknownErrorCode:
			text = "An unknown FTPS error occurred. ";
			break;
		// No assignment, so text stays null and Error returns null for this code.
		case eStatusCodes.RESERVED_STILL_ACTIVE:
			break;
		// Reached by any value with no case. That is either a named member not listed above, or a
		// number with no named member at all, which is possible because IntToEnum casts without
		// checking.
		default:
			// For a value with no named member, Enum.ToString returns its decimal digits, so
			// strCode and strName come out equal. For a named member they differ.
			string strCode = string.Format("{0}", (int)Code);
			string strName = Code.ToString();
			// Case-insensitive comparison. A mismatch means the value has a name, which is shown
			// next to the number, as in "Error number n  =  Name. ".
			if (string.Compare(strCode, strName, true) != 0) {
				text = string.Format("An unknown error occurred. Error number {0}  =  {1}. ", (int)Code, Code.ToString());
			} else {
				// No name to show, so the message carries the number alone.
				text = string.Format("An unknown error occurred. Error number {0}. ", (int)Code);
			}
			break;
		}
		// Returned unchanged. Most texts end in ". ", so a caller that puts Error and Hint results
		// side by side gets spaced sentences.
		return text;
	}
	/// <summary>
	/// Returns the status description associated with the given status code.
	/// </summary>
	public static string Error(int iCode) {
		// Integer entry point. Negative numbers become UnknownError, and any other number is cast
		// directly and handled by the enum overload, including its default branch.
		return Error(IntToEnum(iCode));
	}
	/// <summary>
	/// Returns a hint string to help resolve the error associated with the specified status code.
	/// </summary>
	public static string Hint(eStatusCodes Code) {
		// As in Error, null survives only for RESERVED_STILL_ACTIVE. Unlike Error, the default
		// branch here returns a generic retry-then-support hint instead of describing the code.
		string text = null;
		switch (Code) {
		// Success has nothing to fix, so the hint is empty, matching Error's empty description.
		case eStatusCodes.Success:
			text = "";
			break;
		// File and access errors skip the retry and go straight to sending the log file(s).
		case eStatusCodes.FileNotFound:
		case eStatusCodes.AccessDenied:
			text = ContactSupport;
			break;
		case eStatusCodes.WSAEINTR:
			text = PleaseTryAgain;
			break;
		case eStatusCodes.WSAEACCESS:
			// Worked example: EnsureElevatedAdmin + IfStillUnableContactSupport gives the
			// admin-rights sentence followed by the send-the-log sentence. The second half reads
			// LogFile at the time of this call.
			text = EnsureElevatedAdmin + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEFAULT:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEINVAL:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEMFILE:
			text = PleaseCloseOtherAppsAndDoc + IfStillUnableContactSupport;
			break;
		// Five socket states share a retry-then-support hint, the same as most other socket codes
		// below.
		case eStatusCodes.WSAEWOULDBLOCK:
		case eStatusCodes.WSAEINPROGRESS:
		case eStatusCodes.WSAEALREADY:
		case eStatusCodes.WSAENOTSOCK:
		case eStatusCodes.WSAEDESTADDRREQ:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEMSGSIZE:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEPROTOTYPE:
		case eStatusCodes.WSAENOPROTOOPT:
		case eStatusCodes.WSAEPROTONOSUPPORT:
		case eStatusCodes.WSAESOCKTNOSUPPORT:
		case eStatusCodes.WSAEOPNOTSUPP:
		case eStatusCodes.WSAEPFNOSUPPORT:
		case eStatusCodes.WSAEAFNOSUPPORT:
		case eStatusCodes.WSAEADDRINUSE:
		case eStatusCodes.WSAEADDRNOTAVAIL:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		// A network that is down gets only the connect-and-retry fragment, with no support
		// fallback.
		case eStatusCodes.WSAENETDOWN:
			text = EnsureYouAreConnected;
			break;
		case eStatusCodes.WSAENETUNREACH:
		case eStatusCodes.WSAENETRESET:
		case eStatusCodes.WSAECONNABORTED:
		case eStatusCodes.WSAECONNRESET:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAENOBUFS:
			text = PleaseCloseOtherAppsAndDoc + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEISCONN:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSAENOTCONN:
			text = EnsureYouAreConnected;
			break;
		case eStatusCodes.WSAESHUTDOWN:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAETIMEDOUT:
			// A cause sentence comes first, then the wait and support fragments. WSAECONNREFUSED
			// and WSAEHOSTDOWN follow the same three-part pattern with their own cause.
			text = "The server may be busy. " + PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAECONNREFUSED:
			text = "The licensing service might not be running. " + PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEHOSTDOWN:
			text = "The server may be down. " + PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSAEHOSTUNREACH:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSAEPROCLIM:
			text = "Please close some active applications which connect to the network, and then try again. " + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSASYSNOTREADY:
			text = PleaseTryAgain;
			break;
		case eStatusCodes.WSAVERNOTSUPPORTED:
			text = "Ensure that you are connected to a network, and that you have the latest Service Pack installed. " + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSANOTINITIALISED:
			text = "Close all applications, then log off, log in again, and then try again. " + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSAEDISCON:
			text = PleaseTryAgainInAFewMinutes + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSATYPE_NOT_FOUND:
			text = PleaseTryAgainOrRestartTheUtility + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSAHOST_NOT_FOUND:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WSATRY_AGAIN:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSANO_RECOVERY:
			text = RestartTheAppAndTryAgain + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WSANO_DATA:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		// Address and proxy name failures point at the user's settings rather than support.
		// ThenTryAgain closes each hint.
		case eStatusCodes.WebNameResolutionFailure:
			text = "Ensure that the server settings are correct and that you are connected to a network. " + ThenTryAgain;
			break;
		case eStatusCodes.WebProxyNameResolutionFailure:
			text = "Ensure the proxy settings are correct. " + ThenTryAgain;
			break;
		// Proxy, cache, connect and send failures go to IT alone, with no support fallback. Trust
		// and secure-channel failures add one.
		case eStatusCodes.WebRequestProhibitedByProxy:
			text = ContactYourIT;
			break;
		case eStatusCodes.WebConnectFailure:
			text = ContactYourIT;
			break;
		case eStatusCodes.WebTrustFailure:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebSecureChannelFailure:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebCacheEntryNotFound:
			text = ContactYourIT;
			break;
		case eStatusCodes.WebRequestProhibitedByCachePolicy:
			text = ContactYourIT;
			break;
		case eStatusCodes.WebSendFailure:
			text = ContactYourIT;
			break;
		case eStatusCodes.WebPending:
			text = PleaseTryAgainInAFewMinutes;
			break;
		// The plain timeout retries at once. Its patch-window variant below waits a few minutes
		// and shows ExtraInfo_InServerPatchWindow.
		case eStatusCodes.WebTimeout:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebReceiveFailure:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.WebMessageLengthLimitExceeded:
			text = ContactSupport;
			break;
		case eStatusCodes.WebProtocolError:
			text = ContactYourIT;
			break;
		case eStatusCodes.WebServerProtocolViolation:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebKeepAliveFailure:
			text = ContactSupport;
			break;
		case eStatusCodes.WebPipelineFailure:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebRequestCanceled:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebConnectionClosed:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebUnknownError:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.WebTimeout_InServerPatchWindow:
			// GetPatchWindowInformation runs while this hint is built and consumes
			// ExtraInfo_InServerPatchWindow. A second Hint call for any of the three patch-window
			// codes leaves it out.
			text = GetPatchWindowInformation() + PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.SecurityException:
			text = EnsureElevatedAdmin + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.FileNotFoundException:
			text = EnsureAppCorrectlyInstalled + IfStillUnableContactSupport;
			break;
		case eStatusCodes.FileLoadException:
			text = EnsureAppCorrectlyInstalled + IfStillUnableContactSupport;
			break;
		case eStatusCodes.CryptographicException:
			text = RestartTheAppAndTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.InvalidCastException:
			text = ContactSupport;
			break;
		// These four codes go to ContactDevelopement, while the other exception-named codes get
		// support or reinstall fragments.
		case eStatusCodes.NotImplementedException:
		case eStatusCodes.MissingMemberException:
		case eStatusCodes.TypeLoadException:
		case eStatusCodes.TypeInitializationException:
			text = ContactDevelopement;
			break;
		case eStatusCodes.SerializationException:
			text = "You may need to update the application. " + IfStillUnableContactSupport;
			break;
		case eStatusCodes.InvalidDataException:
			text = ContactSupport;
			break;
		case eStatusCodes.CommunicationException:
			text = PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.ActionNotSupportedException:
			text = ContactSupport;
			break;
		case eStatusCodes.AddressAccessDeniedException:
			text = EnsureElevatedAdmin + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.AddressAlreadyInUseException:
			text = PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.ChannelTerminatedException:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.EndpointNotFoundException:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.FaultException:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.MessageSecurityException:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.ProtocolException:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.SecurityAccessDeniedException:
			text = EnsureElevatedAdmin + IfStillUnableContactSupport;
			break;
		case eStatusCodes.SecurityNegotiationException:
			text = EnsureElevatedAdmin + IfStillUnableContactSupport;
			break;
		case eStatusCodes.ServerTooBusyException:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.ServiceActivationException:
			// A literal instead of ContactSupport. It asks for the server log, not the LogFile
			// name.
			text = "Please locate and send the server log file to BELDABEX support. ";
			break;
		case eStatusCodes.SocketException:
			text = PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.ServerTimedOut:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.XmlException:
		case eStatusCodes.MaximumStringContentLengthExceeded:
		case eStatusCodes.WcfConnectError:
		case eStatusCodes.WcfContractInvalid:
		case eStatusCodes.WcfContractUnrecognized:
			text = ContactSupport;
			break;
		// Guest-network remedy without any fallback. The two PossiblyOnGuestNetwork codes get a
		// conditional version of it plus the IT fragment.
		case eStatusCodes.ProtocolException_OnGuestNetwork:
			text = "Use a browser to log in to the active network connection, then try again. ";
			break;
		case eStatusCodes.CertificateValidationFailed:
			text = ContactSupport;
			break;
		case eStatusCodes.TypeLoadExceptionDueToServerUpgrade:
			text = "Reinstall or upgrade the current .NET Framework. ";
			break;
		// Scheme hints name the accepted prefixes directly. Some end without the trailing space
		// that the fragments carry.
		case eStatusCodes.HttpsSchemeNotSupported:
			text = "Review the specified server address. Ensure the server URL is prefixed by http:// or net.tcp://";
			break;
		case eStatusCodes.InvalidDataException_PossiblyOnGuestNetwork:
		case eStatusCodes.WebConnectionClosed_PossiblyOnGuestNetwork:
			text = "If you are on a guest network, use a browser to log in to the active network connection, then try again. " + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.NetTcpSchemeNotSupported:
			text = "Review the specified server address. Ensure the server URL is not prefixed by net.tcp://";
			break;
		case eStatusCodes.RemoteEndpointDNSClaimMissing:
			text = ContactSupport;
			break;
		// Second patch-window hint, with the same shape as WebTimeout_InServerPatchWindow: extra
		// text, a wait, then support.
		case eStatusCodes.EndpointNotFoundException_InServerPatchWindow:
			text = GetPatchWindowInformation() + PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.EndpointNotFound_OnPELTETIX_VPN:
			text = "If you are connected to the PELTETIX VPN, then disconnect from the VPN and try again, otherwise just try again. " + IfStillUnableContactSupport;
			break;
		case eStatusCodes.HttpSchemeNotValidForNetTcp:
			text = "Review the specified server address. Ensure the server URL is not prefixed by http://";
			break;
		case eStatusCodes.ConnectionBlockedByWebsense:
			text = "Ensure WebSense configuration allows communication with the server. " + ContactYourITToResolve;
			break;
		case eStatusCodes.ServerRejectedRequest:
			text = ContactSupport;
			break;
		case eStatusCodes.ServerRejectedRelease:
			text = ContactSupport;
			break;
		case eStatusCodes.UnknownError:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.NoActionSpecified:
			text = ContactSupport;
			break;
		case eStatusCodes.UnsupportedActionSpecified:
			text = ContactSupport;
			break;
		case eStatusCodes.InsufficientArguments:
			text = ContactSupport;
			break;
		case eStatusCodes.MissingLoginInfo:
			text = "Please ensure that correct username and password are entered, and then try again";
			break;
		case eStatusCodes.UnableToResolveProduct:
			text = ContactSupport;
			break;
		case eStatusCodes.NoNetworkConnection:
			text = EnsureYouAreConnected;
			break;
		case eStatusCodes.UnableToResolveConnector:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToConnectToServer:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.RequestFailed:
		case eStatusCodes.ReleaseFailed:
		case eStatusCodes.RenewFailed:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		// Both certificate storage hints start with the elevated-admin fragment. Saving falls back
		// to IT, loading to support.
		case eStatusCodes.UnableToSaveCertificate:
			text = EnsureElevatedAdmin + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.UnableToLoadCertificate:
			text = EnsureElevatedAdmin + IfStillUnableContactSupport;
			break;
		case eStatusCodes.MissingWcfSettings:
		case eStatusCodes.InvalidObjectType:
		case eStatusCodes.InvalidObjectID:
		case eStatusCodes.UnableToProcessLoginStatus:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToFindCertificate:
			text = "Request a license certificate. ";
			break;
		case eStatusCodes.CertificateAlreadyRenewed:
			text = "No further user action required. ";
			break;
		case eStatusCodes.CertificateNotOwnedByUser:
			text = "This action can only be performed by the certificate owner. ";
			break;
		case eStatusCodes.CertificateNotOwnedByHost:
			text = "This action can only be performed by the host which originally requested the certificate. ";
			break;
		// The expired-or-recalled hint suggests acquiring another certificate. The
		// no-owned-certificates hint below adds the per-call support fragment.
		case eStatusCodes.CertificateExpiredOrRecalled:
			text = "Attempt to acquire another certificate. If that fails, review your MyCentre account listing of licenses. ";
			break;
		case eStatusCodes.UnableToFindAnyOwnedOrAvailableCertificates:
			text = "Attempt to acquire another certificate. " + IfStillUnableToPerformContactSupport;
			break;
		case eStatusCodes.NoLicenseSelected:
		case eStatusCodes.LicenseSelectionCancelled:
			text = "Select a license to activate. ";
			break;
		case eStatusCodes.CertificateRenewalNotEnabled:
			text = "Configure advanced licensing to automatically renew certificates. ";
			break;
		case eStatusCodes.PingFailed:
			text = "Verify that the target is running, connected, and that your machine can reach it. ";
			break;
		case eStatusCodes.CertificateAlreadyAcquired:
			text = "Return the current certificate before selecting another certificate. ";
			break;
		case eStatusCodes.LicensingNotCompletelyConfigured:
			text = ContactDevelopement;
			break;
		case eStatusCodes.QueryFailed:
		case eStatusCodes.InvalidXml:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToResolveCommonDocuments:
		case eStatusCodes.MissingCommonDocumentsFolder:
			text = ContactYourIT;
			break;
		case eStatusCodes.CertificateRenewalNotRelevant:
			text = "Review your certificate licensing configuration. ";
			break;
		case eStatusCodes.UnableToSaveCertificateDueToFIPS:
		case eStatusCodes.IncompatibleFIPSCompliance:
			// Four pieces in order: the policy fragment, the IT fragment, an inline upgrade
			// suggestion, and the support fragment with the current LogFile.
			text = EnsureFIPSSupportsAllAlgorithms + ContactYourITToResolve + "Alternatively, upgrade to a FIPS-compliant version of this software, if available. " + IfStillUnableContactSupport;
			break;
		case eStatusCodes.UnableToCreateFile:
		case eStatusCodes.UnableToDeleteFile:
		case eStatusCodes.UnableToCreateFolder:
		case eStatusCodes.UnableToDeleteFolder:
			text = ContactSupport;
			break;
		case eStatusCodes.GetLicenseGroupsFailed:
		case eStatusCodes.GetLicenseFromGroupFailed:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.CertificateUserIDUnknown:
		case eStatusCodes.CertificateLicenseIDUnknown:
			text = ContactSupport;
			break;
		case eStatusCodes.CertificateInPublicStoreIsDifferent:
			text = "Use BELDABEX x4 to return the current public license certificate. ";
			break;
		case eStatusCodes.CertificateUnableToLicenseThisVersion:
			text = "Return this certificate and acquire a certificate which can license this application version. ";
			break;
		case eStatusCodes.UnableToRenewDueToPasswordChanged:
			text = "Using this application, select to log in to your account, return this this certificate, then log out of your account. Then log in using your new credentials. ";
			break;
		case eStatusCodes.MissingArgument:
		case eStatusCodes.NullArgument:
		case eStatusCodes.InvalidArgument:
			text = ContactSupport;
			break;
		case eStatusCodes.MissingHttpAddress:
		case eStatusCodes.MissingTcpAddress:
			text = ContactSupport;
			break;
		case eStatusCodes.ProxyAddressInvalid:
			text = ReviewYourProxySettings;
			break;
		case eStatusCodes.ProxyAddressMissing:
			text = "If the default proxy is not being used, then a proxy address must be specified. " + ReviewYourProxySettings;
			break;
		// ReviewYourAccountStatus sends the user to their account. Here it is followed by the
		// support fragment, while NoLicensesOwned and AllLicensesExpired use it alone.
		case eStatusCodes.NoLicense:
			text = ReviewYourAccountStatus + IfStillUnableContactSupport;
			break;
		case eStatusCodes.InvalidLicenseID:
			text = "You need to obtain the correct required license. ";
			break;
		case eStatusCodes.LicenseExpired:
			text = "You need to request the specified license again. ";
			break;
		case eStatusCodes.CertificateCorrupted:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToLockCertificate:
		case eStatusCodes.UnableToReturnCertificate:
			text = ContactDevelopement;
			break;
		case eStatusCodes.UnsupportedProtocol:
			text = "Only http, https, and net.tcp protocols are supported. Ensure the server URL is prefixed by http://, https://, or net.tcp://";
			break;
		case eStatusCodes.MissingPrimaryAddress:
			text = "You need to specify the primary server address before proceeding. ";
			break;
		case eStatusCodes.MissingSecondaryAddress:
			text = "You need to specify the secondary server address before proceeding. ";
			break;
		case eStatusCodes.MissingServerAddress:
			text = "You need to specify at least 1 server address before proceeding. ";
			break;
		case eStatusCodes.IllFormedRequest:
			text = ContactSupport;
			break;
		case eStatusCodes.InvalidUserTime:
			text = "Please ensure that your system time is correct, and then try again. ";
			break;
		case eStatusCodes.InvalidHost:
			text = "Ensure you are attempting to return a license certificate from the licensed machine which requested and obtained it. ";
			break;
		case eStatusCodes.InvalidIssueTime:
			text = ContactSupport;
			break;
		case eStatusCodes.InvalidWindows:
			text = "Ensure that you are running the application on a supported Windows version and platform. ";
			break;
		case eStatusCodes.InvalidInformation:
			text = ContactSupport;
			break;
		case eStatusCodes.AccountLocked:
			text = "You may need to wait up to one hour before you can try again. ";
			break;
		// InvalidLoginInfo and UnknownUser share the credentials-check hint, matching their shared
		// description in Error.
		case eStatusCodes.InvalidLoginInfo:
		case eStatusCodes.UnknownUser:
			text = EnsureYourUsernameAndPassword + ThenTryAgain;
			break;
		case eStatusCodes.LoginFailed:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.NoLicensesOwned:
			text = ReviewYourAccountStatus;
			break;
		// Covers both NoLicensesAvailable and AllLicensesInUse. The text is formatted on each
		// call, so it follows any change to the address property.
		case eStatusCodes.NoLicensesAvailable:
		case eStatusCodes.AllLicensesInUse:
			// The sales address comes from PeltetixInfo at call time, not from a constant in this
			// class.
			text = string.Format("You need to return a checked out license certificate, or contact {0} to obtain certificate(s) for the specified edition. ", PeltetixInfo.SalesUrl);
			break;
		case eStatusCodes.AllLicensesExpired:
			text = ReviewYourAccountStatus;
			break;
		case eStatusCodes.SpecifiedLicensedNotOwned:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.UnableToConnectToMyCentre:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.UnableToEncrypt:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToDecrypt:
			text = ContactSupport;
			break;
		case eStatusCodes.LicenseServerOnMaintenance:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.ProcedureNotInDatabase:
			text = ContactDevelopement;
			break;
		case eStatusCodes.CommandNotSupported:
		case eStatusCodes.CommandFailed:
		case eStatusCodes.InternalDatabaseError:
		case eStatusCodes.InternalError:
		case eStatusCodes.LoginException:
			text = ContactSupport;
			break;
		case eStatusCodes.NoLicensesAvailableForWindows32Platform:
			text = "Upgrade to 64-bit Windows, or " + ContactSupport;
			break;
		case eStatusCodes.NoLicensesAvailableForWindows64Platform:
			text = ContactSupport;
			break;
		case eStatusCodes.NoLicensesAvailableForWindowsVersion:
			text = "Upgrade to a newer version of Windows. ";
			break;
		case eStatusCodes.UnableToCreateCertificate:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToDeleteCertificate:
			// ReviewYourLogFile is the field fixed at type initialization, while
			// IfStillUnableToPerformContactSupport reads LogFile now. After a LogFile assignment,
			// the two halves of this hint can name different files.
			text = ReviewYourLogFile + IfStillUnableToPerformContactSupport;
			break;
		case eStatusCodes.UnableToAuthorizeAnyone:
			text = "Review the service settings. ";
			break;
		case eStatusCodes.UserNotAuthorizedToPerformAction:
			text = "Request permissions from the server manager. ";
			break;
		case eStatusCodes.InvalidOrMissingSearchTerms:
			text = "Review and correct the search term(s) used. ";
			break;
		case eStatusCodes.PartialSearchResults:
			text = "Review the search parameters and then try again. ";
			break;
		case eStatusCodes.UnableToCreateCertificateFolder:
			text = "Ensure that you have permissions to create folders and files in the COMMON DOCUMENTS folder. ";
			break;
		case eStatusCodes.ServerConfigurationIssues:
			text = "Ensure that the server is synched to a time server, and that the Telnet service is disabled. ";
			break;
		case eStatusCodes.ServiceUnhealthy:
			text = ContactSupport;
			break;
		case eStatusCodes.ServiceHealthIndeterminate:
			text = ContactSupport;
			break;
		case eStatusCodes.ServiceUnableToConnectToAnyMySqlHosts:
			text = ContactSupport;
			break;
		case eStatusCodes.ServiceHostBlockedDueToConnectionErrors:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToApplyEveryoneToCertificate:
			text = ContactYourITToResolve;
			break;
		case eStatusCodes.ColumnNotInTable:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToReturnCertificateWhileInDayPass:
			text = "You can continue to use this certificate until the server can process it. Anyone attempting to acquire a certificate will be granted a temporary DayPass certificate. ";
			break;
		case eStatusCodes.LicenseDoesNotExist:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToReturnCertificateWhileOtherInstancesRunning:
			text = "You can continue to use this license certificate until all application instances are closed, or you can select to always force return the certificate on exit. ";
			break;
		case eStatusCodes.UnableResolveIntendedAccountAssociatedWithCreds:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToLoginWithAuthCode:
			text = "Enter the correct pre-registered AuthCode and try again. ";
			break;
		case eStatusCodes.MissingUsername:
			text = EnterYourUsernameOrEmail + ThenTryAgain;
			break;
		case eStatusCodes.InvalidUsername:
			text = EnterYourUsernameOrEmail + ThenTryAgain;
			break;
		case eStatusCodes.MissingPassword:
			text = EnterYourPassword + ThenTryAgain;
			break;
		case eStatusCodes.InvalidPassword:
			text = EnterYourPassword + ThenTryAgain;
			break;
		case eStatusCodes.CancelledRequiredLogin:
			text = "You must log into MyCentre when prompted to do so. ";
			break;
		case eStatusCodes.NotRegistered:
			text = "You must create a MyCentre account. ";
			break;
		case eStatusCodes.InvalidUsernameAndEmail:
			text = EnterYourUsernameAndPassword + ThenTryAgain;
			break;
		case eStatusCodes.MissingLicenseGroupID:
		case eStatusCodes.InvalidLicenseGroupID:
			text = ContactDevelopement;
			break;
		case eStatusCodes.HostNameWithNonEnglishCharacters:
			text = "Rename your computer using only English characters. " + ThenTryAgain;
			break;
		case eStatusCodes.MissingHostName:
			text = ContactDevelopement;
			break;
		case eStatusCodes.InvalidUsernameXmlCharacters:
			text = EnterYourUsernameOrEmail + ThenTryAgain;
			break;
		case eStatusCodes.InvalidUsernameContainsNonEnglishCharacters:
			text = "Ensure your MyCentre username and e-mail uses only English characters. " + ThenTryAgain;
			break;
		case eStatusCodes.InvalidPasswordXmlCharacters:
			text = EnterYourPassword + ThenTryAgain;
			break;
		case eStatusCodes.InvalidPasswordContainsNonEnglishCharacters:
			text = "Ensure your MyCentre password uses only English characters. " + ThenTryAgain;
			break;
		case eStatusCodes.InvalidUsernameLength:
			text = "Ensure your MyCentre username meets the minimum and maximum length requirements. ";
			break;
		case eStatusCodes.InvalidPasswordLength:
			text = "Ensure your MyCentre password meets the minimum and maximum length requirements. ";
			break;
		// Same split as in CanRetry: schema and data-shape database errors go to support, and
		// transient ones get a plain retry.
		case eStatusCodes.Database_ColumnNotInTable:
		case eStatusCodes.Database_MoreThanOneRow:
		case eStatusCodes.Database_InvalidView:
		case eStatusCodes.Database_DataTooLong:
			text = ContactSupport;
			break;
		case eStatusCodes.Database_Timeout:
		case eStatusCodes.Database_DeadlockOccured:
		case eStatusCodes.Database_QueryInterupted:
		case eStatusCodes.Database_NullReference:
		case eStatusCodes.Database_UnknownError:
			text = PleaseTryAgain;
			break;
		// HTTP hints. Proxy-facing statuses such as 407, 417, 419, 502 and 504 start with
		// ReviewYourProxySettings. The others start with PleaseTryAgain or ContactYourIT.
		case eStatusCodes.Http_400_BadRequest:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_401_Unauthorized:
		case eStatusCodes.Http_403_Forbidden:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.Http_404_NotFound:
			text = "The specified server endpoint is not active, or the specified file is not available, possibly due to an unsupported file extension. " + PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_407_ProxyAuthenticationRequired:
			text = ReviewYourProxySettings + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_408_RequestTimeout:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_417_ExpectationFailed:
			text = ReviewYourProxySettings + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_419_AuthenticationTimeout:
			text = ReviewYourProxySettings + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_500_InternalServerError:
		case eStatusCodes.Http_501_NotImplemented:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_502_BadGateway:
			text = ReviewYourProxySettings + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.Http_503_ServiceUnavailable:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_504_GatewayTimeout:
			text = ReviewYourProxySettings + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.Http_505_HTTPVersionNotSupported:
			text = ContactYourIT + IfStillUnableContactYourIT;
			break;
		case eStatusCodes.Http_511_NetworkAuthenticationRequired:
			text = ContactYourIT + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_550_PermissionDenied:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Http_598_NetworkReadTimeout:
		case eStatusCodes.Http_599_NetworkConnectTimeout:
			text = PleaseTryAgain + IfStillUnableContactYourIT;
			break;
		// Third patch-window hint. Like the other two, it consumes ExtraInfo_InServerPatchWindow
		// through GetPatchWindowInformation.
		case eStatusCodes.Http_404_NotFound_InServerPatchWindow:
			text = GetPatchWindowInformation() + PleaseTryAgainInAFewMinutes + IfStillUnableContactSupport;
			break;
		case eStatusCodes.Ftp_501_SyntaxError:
		case eStatusCodes.Ftp_502_CommandNotImplemented:
		case eStatusCodes.Ftp_530_NotLoggedIn:
		case eStatusCodes.Ftp_534_PolicyRequiresSSL:
		case eStatusCodes.Ftp_550_AccessDeniedOrFileNotFound:
		case eStatusCodes.Ftp_552_ExceededStorage:
		case eStatusCodes.Ftp_553_FileNameNotAllowed:
			text = ContactSupport;
			break;
		case eStatusCodes.ProductNotSpecified:
			text = ContactSupport;
			break;
		case eStatusCodes.ProductNotListed:
			text = IfNeedAccessToAPreviouslyAvailableProduct;
			break;
		case eStatusCodes.ProductDiscontinued:
			text = IfNeedAccessToAPreviouslyAvailableProduct;
			break;
		case eStatusCodes.ProductNotAvailable:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.ProductNotOwnedByUser:
			text = "Please contact BELDABEX support if you wish to obtain and use this product. ";
			break;
		case eStatusCodes.EmptyDocument:
		case eStatusCodes.IllFormedUpdaterDocument:
		case eStatusCodes.UnsupportedFunction:
			text = ContactSupport;
			break;
		case eStatusCodes.OperationCancelled:
			text = PleaseTryAgain;
			break;
		case eStatusCodes.UpdateServerOnMaintenance:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.CommandNotSupportedByServer:
		case eStatusCodes.RemotingException:
			text = ContactSupport;
			break;
		case eStatusCodes.UpdateServerPublicKeyChanged:
			text = PleaseTryAgainOrRestartTheUtility;
			break;
		// Nine product-management codes share one hint pointing to the logged messages. The fetch
		// and upload failures further down reuse the same sentence.
		case eStatusCodes.UnableToFindProduct:
		case eStatusCodes.UnableToStartProduct:
		case eStatusCodes.UnableToStopProduct:
		case eStatusCodes.UnableToAddProduct:
		case eStatusCodes.UnableToAddDuplicateProduct:
		case eStatusCodes.UnableToEditProduct:
		case eStatusCodes.UnableToDeleteProduct:
		case eStatusCodes.UnableToRebuildProduct:
		case eStatusCodes.UnableToPublishProduct:
			text = "Review the logged messages to determine the cause of the failure. ";
			break;
		case eStatusCodes.ProductNotOffered:
			// Built with string.Format at call time from a support address property rather than
			// from a fragment field.
			text = string.Format("Contact {0} if you need to continue using this product. ", PeltetixInfo.SupportUrl);
			break;
		case eStatusCodes.ProductNotEnabled:
			text = PleaseTryAgainInAFewMinutes;
			break;
		case eStatusCodes.ServerSettingsNotLoaded:
			text = ContactDevelopement;
			break;
		case eStatusCodes.ProductManifestMissing:
			text = "You need to select an existing manifest. ";
			break;
		case eStatusCodes.ProductManifestCorrupted:
		case eStatusCodes.ProductManifestInvalid:
			text = "You need to edit and correct the selected manifest. ";
			break;
		case eStatusCodes.ServerFileNotSpecified:
		case eStatusCodes.ServerFileNotFound:
		case eStatusCodes.BlockSizeNotSpecified:
		case eStatusCodes.BlockSizeInvalid:
		case eStatusCodes.BlockTransferError:
		case eStatusCodes.ReceivedBlockWithoutData:
		case eStatusCodes.ReceivedBlockSizeIncorrect:
		case eStatusCodes.ReceivedFileSizeIncorrect:
		case eStatusCodes.ReceivedFileHashIncorrect:
		case eStatusCodes.RepositoryInfoNotFound:
		case eStatusCodes.RepositoryFolderNotSpecified:
		case eStatusCodes.RepositoryProductFolderNotSpecified:
		case eStatusCodes.RepositoryPublicationFolderNotSpecified:
		case eStatusCodes.RepositoryFolderContainsInvalidChars:
		case eStatusCodes.RepositoryFolderDoesNotExist:
			text = ContactSupport;
			break;
		case eStatusCodes.PublicationQueueNotEmpty:
			text = "Check the server log files for more details. ";
			break;
		case eStatusCodes.UnableToSerializeProductInformation:
			text = ContactDevelopement;
			break;
		case eStatusCodes.PublicationIsUpToDate:
			text = "Repost the product, or rebuild and then re-publish the product. ";
			break;
		case eStatusCodes.PublicationIsBlocked:
			text = "Edit the product's Publication Mode, then try again. ";
			break;
		case eStatusCodes.RequiresAdminPrivileges:
			text = "Ask someone with authorized Administrator privileges to perform this function. ";
			break;
		case eStatusCodes.RequiresPublisherPrivileges:
			text = "Ask someone with authorized Publisher or Administrator privileges to perform this function. ";
			break;
		case eStatusCodes.RequiresManagerPrivileges:
			text = "Ask someone with authorized Manager, Publisher, or Administrator privileges to perform this function. ";
			break;
		case eStatusCodes.RequiresUserPrivileges:
			text = "Ask someone with authorized User, Manager, Publisher, or Administrator privileges to perform this function. ";
			break;
		case eStatusCodes.UnauthorizedUserOrHost:
			text = "Ask someone with authorized User, Manager, Publisher, or Administrator privileges to perform this function on an authorized host. ";
			break;
		case eStatusCodes.AllPublicationIsBlocked:
			text = "Edit the product's AllowPublication setting, then try again. ";
			break;
		// These three generic outcome codes share a sentence saying no help is available.
		case eStatusCodes.NotDone:
		case eStatusCodes.Retry:
		case eStatusCodes.Failed:
			text = "No help available for this error. ";
			break;
		// Pruning codes point to UsePublicationManagerUtility. The order of the three case labels
		// differs from Error, but each maps to the same text.
		case eStatusCodes.PruningOfFTPSFoldersNotEnabled:
		case eStatusCodes.PruningOfWFTPFoldersNotEnabled:
		case eStatusCodes.PruningOfHTTPFoldersNotEnabled:
			text = UsePublicationManagerUtility;
			break;
		case eStatusCodes.PruningNotAllowedDuringPublication:
			text = "Wait until all queued publications have completed, then try again. ";
			break;
		case eStatusCodes.UnableToGetBlankManifest:
		case eStatusCodes.UnableToGetReleaseManifest:
		case eStatusCodes.UnableToRenew:
		case eStatusCodes.UnableToGetSessionInfo:
		case eStatusCodes.UnableToUploadAsciiFile:
		case eStatusCodes.UnableToUploadBinaryFile:
		case eStatusCodes.FailedToConnectToDatabase:
			text = "Review the logged messages to determine the cause of the failure. ";
			break;
		case eStatusCodes.ClientVersionNotSupported:
			text = "You need to upgrade your MyUpdater utility to the latest available version. ";
			break;
		case eStatusCodes.UnableToDownloadFile:
		case eStatusCodes.UnableToUploadFile:
			text = "Verify your settings and review the logged messages to determine the cause of the failure. " + ThenTryAgain;
			break;
		case eStatusCodes.ProtocolNotSupportedByUtility:
			text = ContactDevelopement;
			break;
		case eStatusCodes.ProtocolNotSupportedByUserEnvironment:
			text = "Protocol does not appear to be supported by the user's environment. ";
			break;
		case eStatusCodes.UnableToGetServerRepositoryInfo:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToGetProtocolSettings:
			text = ContactSupport;
			break;
		case eStatusCodes.UnableToGetOwnedProducts:
			text = ContactSupport;
			break;
		case eStatusCodes.NoManagedProducts:
			text = ContactDevelopement;
			break;
		case eStatusCodes.ConnectorNotInitialized:
		case eStatusCodes.NoEventsExecuted:
		case eStatusCodes.PrerequisiteInstallFailed:
		case eStatusCodes.PrerequisiteManifestError:
		case eStatusCodes.UninstallFailed:
			text = ContactSupport;
			break;
		// Six prerequisite codes share one hint asking the user to find the missing item in the
		// messages and log file.
		case eStatusCodes.MissingVisualCppPrerequisite:
		case eStatusCodes.MissingNetFrameworkPrerequisite:
		case eStatusCodes.MissingNetPrerequisite:
		case eStatusCodes.MissingPowerShellPrerequisite:
		case eStatusCodes.MissingPythonPrerequisite:
		case eStatusCodes.MissingIntelFortranRuntime:
			text = "Check the messages and log file to identify the missing required prerequisite which needs to be installed. ";
			break;
		case eStatusCodes.NewerUtilityVersionRequired:
		case eStatusCodes.NewerUtilityVersionRequiredToInstall:
		case eStatusCodes.NewerUtilityVersionRequiredToLaunch:
			text = "You need to upgrade this utility to the latest available version. ";
			break;
		case eStatusCodes.MultiSessionOSNotSupported:
		case eStatusCodes.MultiSessionOSInstallCancelled:
			text = "You need to perform this action on a non-multi-session operating system. ";
			break;
		case eStatusCodes.UnableToCompleteInstallWithinAllottedTime:
		case eStatusCodes.UnableToInstallWhenMultipleZipsDetected:
			text = ContactSupport;
			break;
		case eStatusCodes.WcfServiceRequiresElevation:
			text = EnsureElevatedAdmin;
			break;
		case eStatusCodes.NotTested:
			// NotTested, like Success, gets an empty hint rather than the generic default.
			text = "";
			break;
		case eStatusCodes.UtilityNotAuthorized:
		case eStatusCodes.UtilityExpired:
			text = "Contact the utility provider for an updated utility if available. ";
			break;
		case eStatusCodes.UnableToEnsureTLS12IsSupported:
		case eStatusCodes.UnableToEnsureCertificateLicensingPermissions:
			text = "To resolve this issue, please contact BELDABEX support, including snapshots of any error messages. ";
			break;
		case eStatusCodes.ExitingAfterElevatedInstanceLaunched:
			text = "To resolve this issue, re-launch this application with elevated privileges. ";
			break;
		case eStatusCodes.UnableToCreateSpecifiedLogFolder:
			text = ContactYourITToResolve;
			break;
		case eStatusCodes.cpAsyncError:
		case eStatusCodes.cpConnectionClosed:
		case eStatusCodes.cpConnectionFailed:
		case eStatusCodes.cpInvalidResponse:
		case eStatusCodes.cpNotConnected:
		case eStatusCodes.cpOperationAborted:
		case eStatusCodes.cpOperationFailed:
		case eStatusCodes.cpPending:
		case eStatusCodes.cpProtocolError:
		case eStatusCodes.cpReceiveFailure:
		case eStatusCodes.cpSendRetrytimeout:
		case eStatusCodes.cpSendFailure:
		case eStatusCodes.cpSocketError:
		case eStatusCodes.cpTimeout:
		case eStatusCodes.cpUnknownError:
		case eStatusCodes.cpUnknownHost:
		case eStatusCodes.cpUnknownProxyHost:
		case eStatusCodes.cpUnknownErrorCode:
			// All eighteen FTPS client codes share one hint: IT first, then support naming the
			// current LogFile.
			text = ContactYourITToResolve + IfStillUnableContactSupport;
			break;
		// No assignment, so Hint returns null for this code, as Error does.
		case eStatusCodes.RESERVED_STILL_ACTIVE:
			break;
		// Fallback for codes without a case, such as ServiceNotFound and ServiceNotInstalled, and
		// for numbers with no named member. For example, Hint(ServiceNotFound) returns "Please try
		// again. " followed by the support fragment.
		default:
			text = PleaseTryAgain + IfStillUnableContactSupport;
			break;
		}
		return text;
	}
	/// <summary>
	/// Returns a hint string to help resolve the error associated with the specified status code.
	/// </summary>
	public static string Hint(int iCode) {
		// Goes through IntToEnum, so Hint(-5) returns the UnknownError hint: PleaseTryAgain plus
		// IfStillUnableContactSupport.
		return Hint(IntToEnum(iCode));
	}
	/// <summary>
	/// Returns ExtraInfo_InServerPatchWindow once, ending in a newline, and empties the field. If
	/// nothing was set, it returns "", so the calling hint starts directly with its wait sentence.
	/// </summary>
	private static string GetPatchWindowInformation() {
		string text = "";
		if (!string.IsNullOrEmpty(ExtraInfo_InServerPatchWindow)) {
			// Worked trace: if the field holds "Patching in progress", the result is that text
			// plus a newline. Text that already ends in a newline gets nothing added.
			text += ExtraInfo_InServerPatchWindow;
			if (!text.EndsWith("\n")) {
				text += "\n";
			}
			// Cleared to empty, not null. The IsNullOrEmpty check treats both alike, so later
			// calls return "" until a caller assigns the field again.
			ExtraInfo_InServerPatchWindow = "";
		}
		return text;
	}
	/// <summary>
	/// Returns TRUE if it is meaningful to retry the failed network connection.
	/// </summary>
	public static bool CanRetry(eStatusCodes Code) {
		// Defaults to true. Any code not listed below is treated as retryable, including Success,
		// the socket and web codes, most exception codes and numbers with no named member.
		bool flag = true;
		switch (Code) {
		// Missing-member errors return false. The other type-load and not-implemented codes are
		// not listed and return true.
		case eStatusCodes.MissingMemberException:
			flag = false;
			break;
		case eStatusCodes.WcfConnectError:
		case eStatusCodes.WcfContractInvalid:
		case eStatusCodes.WcfContractUnrecognized:
			flag = false;
			break;
		// Missing HTTP or TCP addresses return false, alongside the three WCF setup codes above.
		case eStatusCodes.MissingHttpAddress:
		case eStatusCodes.MissingTcpAddress:
			flag = false;
			break;
		// Certificate lookup, ownership and selection outcomes return false.
		// CertificateAlreadyRenewed and NoLicenseSelected are not listed and return true.
		case eStatusCodes.MissingWcfSettings:
		case eStatusCodes.InvalidObjectType:
		case eStatusCodes.InvalidObjectID:
		case eStatusCodes.UnableToProcessLoginStatus:
		case eStatusCodes.UnableToFindCertificate:
		case eStatusCodes.CertificateNotOwnedByUser:
		case eStatusCodes.CertificateNotOwnedByHost:
		case eStatusCodes.CertificateExpiredOrRecalled:
		case eStatusCodes.UnableToFindAnyOwnedOrAvailableCertificates:
		case eStatusCodes.LicenseSelectionCancelled:
			flag = false;
			break;
		case eStatusCodes.MissingArgument:
		case eStatusCodes.NullArgument:
		case eStatusCodes.InvalidArgument:
			flag = false;
			break;
		// All six proxy and server-address codes return false. ProxyAddressInvalid and
		// ProxyAddressMissing also return true in IsProxyRelatedError.
		case eStatusCodes.ProxyAddressInvalid:
		case eStatusCodes.ProxyAddressMissing:
		case eStatusCodes.UnsupportedProtocol:
		case eStatusCodes.MissingPrimaryAddress:
		case eStatusCodes.MissingSecondaryAddress:
		case eStatusCodes.MissingServerAddress:
			flag = false;
			break;
		// Account and licensing outcomes return false. UnknownUser, NoLicensesAvailable and
		// AllLicensesInUse are not listed and fall to the default true.
		case eStatusCodes.AccountLocked:
		case eStatusCodes.InvalidLoginInfo:
		case eStatusCodes.LoginFailed:
		case eStatusCodes.NoLicensesOwned:
		case eStatusCodes.AllLicensesExpired:
		case eStatusCodes.UnableToEncrypt:
		case eStatusCodes.UnableToDecrypt:
			flag = false;
			break;
		// Listed explicitly even though the default would also return true.
		case eStatusCodes.LicenseServerOnMaintenance:
			flag = true;
			break;
		// Server-side command, database and login-exception failures return false, matching the
		// ContactSupport or ContactDevelopement hints they get.
		case eStatusCodes.ProcedureNotInDatabase:
		case eStatusCodes.CommandNotSupported:
		case eStatusCodes.CommandFailed:
		case eStatusCodes.InternalDatabaseError:
		case eStatusCodes.InternalError:
		case eStatusCodes.LoginException:
			flag = false;
			break;
		// Platform, certificate-store, authorization, search and column errors return false.
		case eStatusCodes.NoLicensesAvailableForWindows32Platform:
		case eStatusCodes.NoLicensesAvailableForWindows64Platform:
		case eStatusCodes.NoLicensesAvailableForWindowsVersion:
		case eStatusCodes.UnableToCreateCertificate:
		case eStatusCodes.UnableToDeleteCertificate:
		case eStatusCodes.UnableToAuthorizeAnyone:
		case eStatusCodes.UserNotAuthorizedToPerformAction:
		case eStatusCodes.InvalidOrMissingSearchTerms:
		case eStatusCodes.ColumnNotInTable:
			flag = false;
			break;
		// Explicit true when no database host answers, in contrast to the false for a host that is
		// blocked.
		case eStatusCodes.ServiceUnableToConnectToAnyMySqlHosts:
			flag = true;
			break;
		case eStatusCodes.ServiceHostBlockedDueToConnectionErrors:
			flag = false;
			break;
		case eStatusCodes.UnableToReturnCertificateWhileOtherInstancesRunning:
		case eStatusCodes.UnableResolveIntendedAccountAssociatedWithCreds:
			flag = false;
			break;
		// All sixteen credential, license-group and host-name validation codes return false.
		// CancelledRequiredLogin is not listed and returns true.
		case eStatusCodes.MissingUsername:
		case eStatusCodes.InvalidUsername:
		case eStatusCodes.MissingPassword:
		case eStatusCodes.InvalidPassword:
		case eStatusCodes.NotRegistered:
		case eStatusCodes.InvalidUsernameAndEmail:
		case eStatusCodes.MissingLicenseGroupID:
		case eStatusCodes.InvalidLicenseGroupID:
		case eStatusCodes.HostNameWithNonEnglishCharacters:
		case eStatusCodes.MissingHostName:
		case eStatusCodes.InvalidUsernameXmlCharacters:
		case eStatusCodes.InvalidUsernameContainsNonEnglishCharacters:
		case eStatusCodes.InvalidPasswordXmlCharacters:
		case eStatusCodes.InvalidPasswordContainsNonEnglishCharacters:
		case eStatusCodes.InvalidUsernameLength:
		case eStatusCodes.InvalidPasswordLength:
			flag = false;
			break;
		// Schema and data-shape database errors return false, the same codes Hint sends to
		// support.
		case eStatusCodes.Database_ColumnNotInTable:
		case eStatusCodes.Database_MoreThanOneRow:
		case eStatusCodes.Database_InvalidView:
		case eStatusCodes.Database_DataTooLong:
			flag = false;
			break;
		// Transient database failures return true explicitly, matching the default and their
		// PleaseTryAgain hint.
		case eStatusCodes.Database_Timeout:
		case eStatusCodes.Database_DeadlockOccured:
		case eStatusCodes.Database_QueryInterupted:
		case eStatusCodes.Database_NullReference:
		case eStatusCodes.Database_UnknownError:
			flag = true;
			break;
		// Six HTTP statuses return false. Other HTTP codes such as 404, 500 and 503 fall to the
		// default true. 407, 502 and 504 also return true in IsProxyRelatedError.
		case eStatusCodes.Http_407_ProxyAuthenticationRequired:
		case eStatusCodes.Http_502_BadGateway:
		case eStatusCodes.Http_504_GatewayTimeout:
		case eStatusCodes.Http_505_HTTPVersionNotSupported:
		case eStatusCodes.Http_511_NetworkAuthenticationRequired:
		case eStatusCodes.Http_550_PermissionDenied:
			flag = false;
			break;
		// Server capability and remoting errors return false.
		case eStatusCodes.CommandNotSupportedByServer:
		case eStatusCodes.RemotingException:
			flag = false;
			break;
		// Repeats the initial true, so an unlisted value keeps the default.
		default:
			flag = true;
			break;
		}
		return flag;
	}
	/// <summary>
	/// Returns TRUE if it is meaningful to retry the failed network connection.
	/// </summary>
	public static bool CanRetry(int iCode) {
		// Integer overload through IntToEnum. CanRetry(-1) checks UnknownError, which is not
		// listed, so it returns true.
		return CanRetry(IntToEnum(iCode));
	}
	/// <summary>
	/// Returns TRUE if specified eStatusCodes is proxy-related.
	/// </summary>
	public static bool IsProxyRelatedError(eStatusCodes status) {
		// Returns true for nine codes: the socket timeout, two web proxy failures, the plain
		// endpoint-not-found code, the two proxy-address codes and HTTP 407, 502 and 504. Every
		// other value, including the patch-window endpoint code, reaches the final false.
		if (status == eStatusCodes.WSAETIMEDOUT) {
			return true;
		}
		if (status == eStatusCodes.WebProxyNameResolutionFailure || status == eStatusCodes.WebRequestProhibitedByProxy) {
			return true;
		}
		// Only the plain EndpointNotFoundException counts. Its _InServerPatchWindow variant is a
		// different value and falls through to false.
		if (status == eStatusCodes.EndpointNotFoundException) {
			return true;
		}
		// Bad proxy settings
		if (status == eStatusCodes.ProxyAddressInvalid || status == eStatusCodes.ProxyAddressMissing) {
			return true;
		}
		// Proxy authentication is proxy-related here and non-retryable in CanRetry.
		if (status == eStatusCodes.Http_407_ProxyAuthenticationRequired) {
			return true;
		}
		// Gateway errors count as proxy-related. CanRetry returns false for both.
		if (status == eStatusCodes.Http_502_BadGateway || status == eStatusCodes.Http_504_GatewayTimeout) {
			return true;
		}
		// Reached by every code not matched above, including unnamed numbers.
		return false;
	}
	/// <summary>
	/// Converts specified iCode integer to eStatusCodes enum
	/// </summary>
	public static eStatusCodes IntToEnum(int iCode) {
		// Converts an integer to the enum. Negative numbers become UnknownError, so IntToEnum(-7)
		// returns UnknownError. A non-negative number is cast as it is, even if no member has that
		// value.
		eStatusCodes Code;
		// The only validation is this sign check. Zero and positive numbers pass straight through.
		if (iCode < 0) {
			Code = eStatusCodes.UnknownError;
		} else {
			// Unchecked cast: the enum keeps the raw number, and the switch statements in Error,
			// Hint and CanRetry send undefined numbers to their default branches.
			Code = (eStatusCodes)iCode;
		}
		return Code;
	}
}
}

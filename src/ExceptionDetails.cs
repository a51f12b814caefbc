/*
 * Turns an exception chain into an eStatusCodes value, and into a readable text report. For the
 * code, MapExceptionTypeToCode maps the outermost exception and the innermost base exception by
 * exact runtime type and by substrings of the message, and Code then chooses between the two
 * results with a fixed set of pairings. Some mappings also read the local clock through
 * PatchTimeResolver, the user's Windows domain name or WinSock error numbers. A patch-window
 * result writes its description into the static StatusCodes.ExtraInfo_InServerPatchWindow as a
 * side effect. For the report, Get or Final dispatch on exact type to a per-type formatter, and
 * each formatter appends its inner exception through Inner, so the whole chain is written; stack
 * traces appear only for the outermost exception and only while ShowStackTrace is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using System.Reflection;
using System.Runtime;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Threading;
using System.Xml;

using UtilityCommon.Advanced;
using UtilityCommon;

namespace UtilityCommon
{
    /// <summary>
    /// Holds only static members. Two pieces of mutable state are shared by all callers: the
    /// ShowStackTrace switch, and the StatusCodes.ExtraInfo_InServerPatchWindow value that some
    /// classifications write. Concurrent callers therefore see each other's settings and
    /// patch-window text.
    /// </summary>
    public static class ExceptionDetails
    {
        #region WinSockErrors (Subset, manually copied and converted from WinSockErrors.h

        //
        // MessageId: WSAEINTR
        //
        // MessageText:
        //
        // A blocking operation was interrupted by a call to WSACancelBlockingCall.
        //
        private const int WSAEINTR = 10004;

        //
        // MessageId: WSAEACCES
        //
        // MessageText:
        //
        // An attempt was made to access a socket in a way forbidden by its access permissions.
        //
        private const int WSAEACCES = 10013;

        //
        // MessageId: WSAEFAULT
        //
        // MessageText:
        //
        // The system detected an invalid pointer address in attempting to use a pointer argument in a call.
        //
        private const int WSAEFAULT = 10014;

        //
        // MessageId: WSAEINVAL
        //
        // MessageText:
        //
        // An invalid argument was supplied.
        //
        private const int WSAEINVAL = 10022;

        //
        // MessageId: WSAEMFILE
        //
        // MessageText:
        //
        // Too many open sockets.
        //
        private const int WSAEMFILE = 10024;

        //
        // MessageId: WSAEWOULDBLOCK
        //
        // MessageText:
        //
        // A non-blocking socket operation could not be completed immediately.
        //
        private const int WSAEWOULDBLOCK = 10035;

        //
        // MessageId: WSAEINPROGRESS
        //
        // MessageText:
        //
        // A blocking operation is currently executing.
        //
        private const int WSAEINPROGRESS = 10036;

        //
        // MessageId: WSAEALREADY
        //
        // MessageText:
        //
        // An operation was attempted on a non-blocking socket that already had an operation in progress.
        //
        private const int WSAEALREADY = 10037;

        //
        // MessageId: WSAENOTSOCK
        //
        // MessageText:
        //
        // An operation was attempted on something that is not a socket.
        //
        private const int WSAENOTSOCK = 10038;

        //
        // MessageId: WSAEDESTADDRREQ
        //
        // MessageText:
        //
        // A required address was omitted from an operation on a socket.
        //
        private const int WSAEDESTADDRREQ = 10039;

        //
        // MessageId: WSAEMSGSIZE
        //
        // MessageText:
        //
        // A message sent on a datagram socket was larger than the internal message buffer or some other network limit, or the buffer used to receive a datagram into was smaller than the datagram itself.
        //
        private const int WSAEMSGSIZE = 10040;

        //
        // MessageId: WSAEPROTOTYPE
        //
        // MessageText:
        //
        // A protocol was specified in the socket function call that does not support the semantics of the socket type requested.
        //
        private const int WSAEPROTOTYPE = 10041;

        //
        // MessageId: WSAENOPROTOOPT
        //
        // MessageText:
        //
        // An unknown, invalid, or unsupported option or level was specified in a getsockopt or setsockopt call.
        //
        private const int WSAENOPROTOOPT = 10042;

        //
        // MessageId: WSAEPROTONOSUPPORT
        //
        // MessageText:
        //
        // The requested protocol has not been configured into the system, or no implementation for it exists.
        //
        private const int WSAEPROTONOSUPPORT = 10043;

        //
        // MessageId: WSAESOCKTNOSUPPORT
        //
        // MessageText:
        //
        // The support for the specified socket type does not exist in this address family.
        //
        private const int WSAESOCKTNOSUPPORT = 10044;

        //
        // MessageId: WSAEOPNOTSUPP
        //
        // MessageText:
        //
        // The attempted operation is not supported for the type of object referenced.
        //
        private const int WSAEOPNOTSUPP = 10045;

        //
        // MessageId: WSAEPFNOSUPPORT
        //
        // MessageText:
        //
        // The protocol family has not been configured into the system or no implementation for it exists.
        //
        private const int WSAEPFNOSUPPORT = 10046;

        //
        // MessageId: WSAEAFNOSUPPORT
        //
        // MessageText:
        //
        // An address incompatible with the requested protocol was used.
        //
        private const int WSAEAFNOSUPPORT = 10047;

        //
        // MessageId: WSAEADDRINUSE
        //
        // MessageText:
        //
        // Only one usage of each socket address (protocol/network address/port) is normally permitted.
        //
        private const int WSAEADDRINUSE = 10048;

        //
        // MessageId: WSAEADDRNOTAVAIL
        //
        // MessageText:
        //
        // The requested address is not valid in its context.
        //
        private const int WSAEADDRNOTAVAIL = 10049;

        //
        // MessageId: WSAENETDOWN
        //
        // MessageText:
        //
        // A socket operation encountered a dead network.
        //
        private const int WSAENETDOWN = 10050;

        //
        // MessageId: WSAENETUNREACH
        //
        // MessageText:
        //
        // A socket operation was attempted to an unreachable network.
        //
        private const int WSAENETUNREACH = 10051;

        //
        // MessageId: WSAENETRESET
        //
        // MessageText:
        //
        // The connection has been broken due to keep-alive activity detecting a failure while the operation was in progress.
        //
        private const int WSAENETRESET = 10052;

        //
        // MessageId: WSAECONNABORTED
        //
        // MessageText:
        //
        // An established connection was aborted by the software in your host machine.
        //
        private const int WSAECONNABORTED = 10053;

        //
        // MessageId: WSAECONNRESET
        //
        // MessageText:
        //
        // An existing connection was forcibly closed by the remote host.
        //
        private const int WSAECONNRESET = 10054;

        //
        // MessageId: WSAENOBUFS
        //
        // MessageText:
        //
        // An operation on a socket could not be performed because the system lacked sufficient buffer space or because a queue was full.
        //
        private const int WSAENOBUFS = 10055;

        //
        // MessageId: WSAEISCONN
        //
        // MessageText:
        //
        // A connect request was made on an already connected socket.
        //
        private const int WSAEISCONN = 10056;

        //
        // MessageId: WSAENOTCONN
        //
        // MessageText:
        //
        // A request to send or receive data was disallowed because the socket is not connected and (when sending on a datagram socket using a sendto call) no address was supplied.
        //
        private const int WSAENOTCONN = 10057;

        //
        // MessageId: WSAESHUTDOWN
        //
        // MessageText:
        //
        // A request to send or receive data was disallowed because the socket had already been shut down in that direction with a previous shutdown call.
        //
        private const int WSAESHUTDOWN = 10058;

        //
        // MessageId: WSAETIMEDOUT
        //
        // MessageText:
        //
        // A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond.
        //
        private const int WSAETIMEDOUT = 10060;

        //
        // MessageId: WSAECONNREFUSED
        //
        // MessageText:
        //
        // No connection could be made because the target machine actively refused it.
        //
        private const int WSAECONNREFUSED = 10061;

        //
        // MessageId: WSAEHOSTDOWN
        //
        // MessageText:
        //
        // A socket operation failed because the destination host is down.
        //
        private const int WSAEHOSTDOWN = 10064;

        //
        // MessageId: WSAEHOSTUNREACH
        //
        // MessageText:
        //
        // A socket operation was attempted to an unreachable host.
        //
        private const int WSAEHOSTUNREACH = 10065;

        //
        // MessageId: WSAEPROCLIM
        //
        // MessageText:
        //
        // A Windows Sockets implementation may have a limit on the number of applications that may use it simultaneously.
        //
        private const int WSAEPROCLIM = 10067;

        //
        // MessageId: WSASYSNOTREADY
        //
        // MessageText:
        //
        // Network subsystem is unavailable.
        //
        private const int WSASYSNOTREADY = 10091;

        //
        // MessageId: WSAVERNOTSUPPORTED
        //
        // MessageText:
        //
        // WINSOCK.DLL version out of range.
        //
        private const int WSAVERNOTSUPPORTED = 10092;

        //
        // MessageId: WSANOTINITIALISED
        //
        // MessageText:
        //
        // Successful WSAStartup not yet performed.
        //
        private const int WSANOTINITIALISED = 10093;

        //
        // MessageId: WSAEDISCON
        //
        // MessageText:
        //
        // Graceful shutdown in progress.
        //
        private const int WSAEDISCON = 10101;

        //
        // MessageId: WSATYPE_NOT_FOUND
        //
        // MessageText:
        //
        // Class type not found.
        //
        private const int WSATYPE_NOT_FOUND = 10109;

        //
        // MessageId: WSAHOST_NOT_FOUND
        //
        // MessageText:
        //
        // Host not found.
        //
        private const int WSAHOST_NOT_FOUND = 11001;


        //
        // MessageId: WSATRY_AGAIN
        //
        // MessageText:
        //
        // This is usually a temporary error during hostname resolution and means that the local server did not receive a response from an authoritative server.
        //
        private const int WSATRY_AGAIN = 11002;

        //
        // MessageId: WSANO_RECOVERY
        //
        // MessageText:
        //
        // A non-recoverable error occurred during a database lookup.
        //
        private const int WSANO_RECOVERY = 11003;

        //
        // MessageId: WSANO_DATA
        //
        // MessageText:
        //
        // The requested name is valid and was found in the database, but it does not have the correct associated data being resolved for.
        //
        private const int WSANO_DATA = 11004;

        #endregion

        /// <summary>
        /// Indentation for the text reports. Tab1 is three spaces and prefixes every labelled
        /// field. Tab2 is six spaces and prefixes stack-trace frames and Data entries.
        /// </summary>
        private const string Tab1 = "   ";
        private const string Tab2 = "      ";
        private const string Tab3 = "         ";

        /// <summary>
        /// Keys for the first keyword test on a ProtocolException message. ContainsWebSenseKeyWords
        /// needs a match count of exactly 2, so with two keys both must be reported as found.
        /// </summary>
        private static SearchKey[] WebSenseKeyWords = new SearchKey[] { new SearchKey("WebSense"), new SearchKey("IsContentTypeSupported") };

        /// <summary>
        /// Hints, eleven keys in all, searched in a lowercased ProtocolException message.
        /// ContainsGuestNetworkKeyWords needs SearchKey.MatchesHowManyKeyWords to report at least
        /// two of them. This test runs only after the HTTP status test and the two-key test have
        /// both failed.
        /// </summary>
        private static SearchKey[] GuestNetworkKeyWords = new SearchKey[] {
            new SearchKey("content type"), new SearchKey("text/html"), new SearchKey("IsContentTypeSupported"),
            new SearchKey("login", "loginservice"), new SearchKey("favicon"), 
            new SearchKey("browser"), new SearchKey("redirect"), new SearchKey("framing"),
            new SearchKey("ReadingUpgradeRecord"), new SearchKey("session-establishment"), new SearchKey("unexpected token")
        };

        /// <summary>
        /// Do not pass a base exception into this routine if the final 
        /// exception is needed (pass 'e' not 'e.getBaseException()'
        /// </summary>
        public static eStatusCodes Code(Exception final)
        {
            // Uses UnknownError as the fallback. A null exception still yields Success, and a
            // chain where neither end is recognised yields UnknownError.
            return Code(final, eStatusCodes.UnknownError);
        }

        /// <summary>
        /// Maps the outer exception and its innermost base separately, then decides which code to
        /// report. Generally a recognised base code wins, except in the special pairings handled
        /// first. With a single exception and no inner exception, both codes come from the same
        /// object. Example: a WebException with status ConnectFailure wrapping a SocketException
        /// with error 10061 gives base WSAECONNREFUSED and final WebConnectFailure, and the result
        /// is WSAECONNREFUSED.
        /// </summary>
        public static eStatusCodes Code(Exception final_ex, eStatusCodes DefaultStatusCode)
        {
            // A null exception means nothing failed, so Success is returned rather than
            // DefaultStatusCode.
            if (final_ex == null)
            {
                return eStatusCodes.Success;
            }
            Type final_type = final_ex.GetType();
            // GetBaseException follows InnerException down to the innermost exception. For an
            // exception with no inner exception it returns that same object.
            Exception base_ex = final_ex.GetBaseException();
            Type base_ex_type = null;
            if (base_ex != null) base_ex_type = base_ex.GetType();
            // Both mappings go through MapExceptionTypeToCode. Any error raised while inspecting a
            // type or message therefore becomes UnknownError instead of escaping from Code.
            eStatusCodes base_code = MapExceptionTypeToCode(base_ex, base_ex_type);
            eStatusCodes final_code = MapExceptionTypeToCode(final_ex, final_type);

            // A refused socket connection at the base. If the outer code is only the generic
            // WebConnectFailure, the more specific WinSock code is returned. Any other recognised
            // outer code, such as EndpointNotFoundException, is returned instead. An UnknownError
            // outer code falls through to the rule below, which returns the base code.
            if (base_code == eStatusCodes.WSAECONNREFUSED)
            {
                if (final_code == eStatusCodes.WebConnectFailure)
                {
                    return base_code;
                }
                else if (final_code != eStatusCodes.UnknownError)
                {
                    return final_code;
                }
            }

            // A fault at the base under a security wrapper. A MessageSecurityException outer code
            // is reported as an invalid user time. A SecurityNegotiationException outer code is
            // kept. Any other outer code falls through.
            if (base_code == eStatusCodes.FaultException)
            {
                if (final_code == eStatusCodes.MessageSecurityException)
                {
                    return eStatusCodes.InvalidUserTime;
                }
                else if (final_code == eStatusCodes.SecurityNegotiationException)
                {
                    return final_code;
                }
            }

            // From here a recognised base code normally wins. Three cases differ: an
            // EndpointNotFoundException outer code over certain bases, a communication failure
            // over a closed connection, and the VPN endpoint code appearing at either end.
            if (base_code != eStatusCodes.UnknownError)
            {
                // Only the plain EndpointNotFoundException code takes this path. Its patch-window
                // and VPN variants are different values and skip it.
                if (final_code == eStatusCodes.EndpointNotFoundException)
                {
                    if (base_code == eStatusCodes.InvalidDataException_PossiblyOnGuestNetwork)
                    {
                        // GetExceptionLevels counts the outer exception itself, so a value above 2
                        // means at least three exceptions in the chain. Example:
                        // EndpointNotFoundException, then ProtocolException, then
                        // InvalidDataException gives 3. Only the direct inner exception, the
                        // ProtocolException here, is mapped again, and only a guest-network
                        // ProtocolException result replaces the answer.
                        if (GetExceptionLevels(final_ex) > 2)
                        {
                            Exception inner = final_ex.InnerException;
                            if (inner != null)
                            {
                                Type inner_type = inner.GetType();
                                eStatusCodes inner_code = MapExceptionTypeToCode(inner, inner_type);
                                if (inner_code == eStatusCodes.ProtocolException_OnGuestNetwork)
                                {
                                    return inner_code;
                                }
                            }
                        }
                        // Otherwise the guest-network hint from the base InvalidDataException is
                        // kept, whatever the middle exceptions are.
                        return eStatusCodes.InvalidDataException_PossiblyOnGuestNetwork;
                    }
                    else if ((base_code == eStatusCodes.WebProtocolError)
                        || (base_code == eStatusCodes.Http_404_NotFound) || (base_code == eStatusCodes.Http_404_NotFound_InServerPatchWindow))
                    {
                        // When the base is an HTTP protocol error or a 404, with or without the
                        // patch-window variant, the outer not-found code is reported instead of
                        // the HTTP detail.
                        return final_code;
                    }
                }
                // A WCF communication failure whose base is a closed web connection gets the
                // guest-network variant of the closed-connection code.
                if ((final_code == eStatusCodes.CommunicationException) && (base_code == eStatusCodes.WebConnectionClosed))
                {
                    return eStatusCodes.WebConnectionClosed_PossiblyOnGuestNetwork;
                }
                // The VPN endpoint code found at either end overrides any other base code.
                if ((final_code == eStatusCodes.EndpointNotFound_OnPELTETIX_VPN) || (base_code == eStatusCodes.EndpointNotFound_OnPELTETIX_VPN))
                {
                    return eStatusCodes.EndpointNotFound_OnPELTETIX_VPN;
                }
                // Every other recognised base code wins over the outer code.
                return base_code;
            }

            // The base was not recognised: a recognised outer code is used, and otherwise the
            // caller's default.
            if (final_code != eStatusCodes.UnknownError) return final_code;
            return DefaultStatusCode;
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/2s7570s7.aspx
        /// "There is a 1:1 relationship between SocketException errors and WinSock.h error codes."
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private static eStatusCodes Code(SocketException e)
        {
            // A null argument still maps to the generic SocketException code rather than Success.
            if (e == null) return eStatusCodes.SocketException;

            // Listed WinSock numbers become the eStatusCodes value with the same number. Any other
            // number gives the generic SocketException code. Example: error 10060 yields the value
            // compared against WSAETIMEDOUT just below.
            eStatusCodes status_code = ErrorCodeToWSAStatusCode(e.ErrorCode, eStatusCodes.SocketException);

            // A WinSock timeout is reclassified as a VPN issue only when IsOnPELTETIX_VPN also
            // matches. Otherwise it keeps the WSAETIMEDOUT code.
            if (status_code == eStatusCodes.WSAETIMEDOUT)
            {
                // https://msdn.microsoft.com/en-us/library/ms737591(v=vs.85).aspx
                // The connected host has failed to respond. This may be due to an
                // address that can only be reached through a VPN.

                if (IsOnPELTETIX_VPN(e))
                {
                    status_code = eStatusCodes.EndpointNotFound_OnPELTETIX_VPN;
                }
            }
            return status_code;
        }

        /// <summary>
        /// Converts a raw WinSock error number with a plain enum cast, which keeps the number
        /// unchanged. The result equals a named eStatusCodes member only where that enum gives the
        /// member the same value, and Code relies on this when it compares against
        /// eStatusCodes.WSAETIMEDOUT. Only the numbers listed in the cases are cast. For example,
        /// 10061 becomes value 10061, while an unlisted number such as 10062 returns DefaultCode.
        /// </summary>
        private static eStatusCodes ErrorCodeToWSAStatusCode(int ErrorCode, eStatusCodes DefaultCode)
        {
            // eStatusCodes of interest copied directly from WinSockErrors.h

            eStatusCodes status_code;

            switch (ErrorCode)
            {
                case WSAEINTR:
                case WSAEACCES:

                case WSAEFAULT:
                case WSAEINVAL:
                case WSAEMFILE:
                case WSAEWOULDBLOCK:

                case WSAEINPROGRESS:
                case WSAEALREADY:
                case WSAENOTSOCK:
                case WSAEDESTADDRREQ:
                case WSAEMSGSIZE:

                case WSAEPROTOTYPE:
                case WSAENOPROTOOPT:
                case WSAEPROTONOSUPPORT:
                case WSAESOCKTNOSUPPORT:
                case WSAEOPNOTSUPP:

                case WSAEPFNOSUPPORT:
                case WSAEAFNOSUPPORT:
                case WSAEADDRINUSE:
                case WSAEADDRNOTAVAIL:

                case WSAENETDOWN:
                case WSAENETUNREACH:
                case WSAENETRESET:
                case WSAECONNABORTED:

                case WSAECONNRESET:
                case WSAENOBUFS:
                case WSAEISCONN:
                case WSAENOTCONN:
                case WSAESHUTDOWN:

                case WSAETIMEDOUT:
                case WSAECONNREFUSED:
                case WSAEHOSTDOWN:
                case WSAEHOSTUNREACH:
                case WSAEPROCLIM:


                case WSASYSNOTREADY:
                case WSAVERNOTSUPPORTED:
                case WSANOTINITIALISED:
                case WSAEDISCON:
                case WSATYPE_NOT_FOUND:

                case WSAHOST_NOT_FOUND:
                case WSATRY_AGAIN:
                case WSANO_RECOVERY:
                case WSANO_DATA:
                    // All listed cases share this single cast, so adding a WinSock code means
                    // adding a case label here and a matching enum member.
                    status_code = (eStatusCodes)ErrorCode;
                    break;

                // Any number without a case label never reaches the cast.
                default:
                    status_code = DefaultCode; break;
            }

            return status_code;
        }

        /// <summary>
        /// Wrapper around the mapping. Any exception thrown while reading properties or messages of
        /// the exception under test is caught and turned into UnknownError, so Code can call this
        /// on both ends of a chain without its own try.
        /// </summary>
        private static eStatusCodes MapExceptionTypeToCode(Exception ex_ptr, Type ex_type)
        {
            eStatusCodes status_code;
            try
            {
                status_code = MapExceptionTypeToCode_Unsafe(ex_ptr, ex_type);
            }
            catch
            {
                status_code = eStatusCodes.UnknownError;
            }
            return status_code;
        }


        /// <summary>
        /// Compares the exact runtime type with ==, not with 'is'. A subclass of a listed type
        /// therefore lands in the final else and yields UnknownError unless it has its own branch.
        /// Also, WebException does not reach the InvalidOperationException branch even though it
        /// derives from it. Most branches then refine the code with substring tests on the
        /// lowercased message.
        /// </summary>
        private static eStatusCodes MapExceptionTypeToCode_Unsafe(Exception ex_ptr, Type ex_type)
        {
            eStatusCodes status_code = eStatusCodes.UnknownError;

            // A null type occurs when Code had no base exception to pass, and gives UnknownError.
            if (ex_type == null)
            {
                return status_code;
            }
            if (ex_type == typeof(SecurityException))
            {
                status_code = eStatusCodes.SecurityException;
            }
            else if (ex_type == typeof(InvalidOperationException))
            {
                // Only a message mentioning "fips" gets a code. Every other exact
                // InvalidOperationException leaves status_code at UnknownError.
                string msg = ex_ptr.Message != null ? ex_ptr.Message.ToLower() : "";
                if (msg.Contains("fips"))
                {
                    status_code = eStatusCodes.IncompatibleFIPSCompliance;
                }
            }
            else if (ex_type == typeof(CryptographicException))
            {
                string msg = ex_ptr.Message != null ? ex_ptr.Message.ToLower() : "";
                // Both phrases must appear for the public-key case. The keyset test is tried next,
                // and every other cryptographic failure gets the generic CryptographicException
                // code.
                if ((msg.Contains("unable to import secure") && msg.Contains("bad data")))
                {
                    status_code = eStatusCodes.UpdateServerPublicKeyChanged;
                }
                else if (msg.Contains("keyset does not exist"))
                {
                    status_code = eStatusCodes.WcfServiceRequiresElevation;
                }
                else
                {
                    status_code = eStatusCodes.CryptographicException;
                }
            }
            else if (ex_type == typeof(FileNotFoundException))
            {
                status_code = eStatusCodes.FileNotFoundException;
            }
            else if (ex_type == typeof(FileLoadException))
            {
                status_code = eStatusCodes.FileLoadException;
            }
            else if (ex_type == typeof(WebException))
            {
                // The cast cannot fail here, because ex_type equals typeof(WebException) exactly.
                WebException wex = (WebException)ex_ptr;

                // Each listed WebExceptionStatus maps to its own code. Statuses without a case,
                // including Success, fall to WebUnknownError.
                switch (wex.Status)
                {
                    case WebExceptionStatus.CacheEntryNotFound: status_code = eStatusCodes.WebCacheEntryNotFound; break;
                    case WebExceptionStatus.ConnectFailure: status_code = eStatusCodes.WebConnectFailure; break;
                    case WebExceptionStatus.ConnectionClosed: status_code = eStatusCodes.WebConnectionClosed; break;
                    case WebExceptionStatus.KeepAliveFailure: status_code = eStatusCodes.WebKeepAliveFailure; break;
                    case WebExceptionStatus.MessageLengthLimitExceeded: status_code = eStatusCodes.WebMessageLengthLimitExceeded; break;
                    case WebExceptionStatus.NameResolutionFailure: status_code = eStatusCodes.WebNameResolutionFailure; break;
                    case WebExceptionStatus.Pending: status_code = eStatusCodes.WebPending; break;
                    case WebExceptionStatus.PipelineFailure: status_code = eStatusCodes.WebPipelineFailure; break;
                    // A protocol error starts as WebProtocolError. It is replaced by a specific
                    // HTTP code when the lowercased message contains a parenthesised status such
                    // as "(404)"; the return value of the extractor is not needed because the code
                    // is updated by ref.
                    case WebExceptionStatus.ProtocolError: status_code = eStatusCodes.WebProtocolError;
                        if (wex.Message != null)
                        {
                            if (Http_Extracted_40X_or_50X_Code(wex.Message.ToLower(), ref status_code))
                            {
                                // found more specific status code
                            }
                        }
                        break;
                    case WebExceptionStatus.ProxyNameResolutionFailure: status_code = eStatusCodes.WebProxyNameResolutionFailure; break;
                    case WebExceptionStatus.ReceiveFailure: status_code = eStatusCodes.WebReceiveFailure; break;
                    case WebExceptionStatus.RequestCanceled: status_code = eStatusCodes.WebRequestCanceled; break;
                    case WebExceptionStatus.RequestProhibitedByCachePolicy: status_code = eStatusCodes.WebRequestProhibitedByCachePolicy; break;
                    case WebExceptionStatus.RequestProhibitedByProxy: status_code = eStatusCodes.WebRequestProhibitedByProxy; break;
                    case WebExceptionStatus.SecureChannelFailure: status_code = eStatusCodes.WebSecureChannelFailure; break;
                    case WebExceptionStatus.SendFailure: status_code = eStatusCodes.WebSendFailure; break;
                    case WebExceptionStatus.ServerProtocolViolation: status_code = eStatusCodes.WebServerProtocolViolation; break;
                    case WebExceptionStatus.Timeout:
                        status_code = eStatusCodes.WebTimeout;
                        {
                            // PatchTimeResolver receives the current local time. Inside the patch
                            // window, the window description goes into the static
                            // StatusCodes.ExtraInfo_InServerPatchWindow. The break inside this
                            // nested block leaves the whole switch, so the VPN test below is
                            // skipped in that case.
                            PatchTimeResolver resolver = new PatchTimeResolver(System.DateTime.Now);
                            if (resolver.IsInPatchWindow)
                            {
                                status_code = eStatusCodes.WebTimeout_InServerPatchWindow;
                                StatusCodes.ExtraInfo_InServerPatchWindow = resolver.GetPatchWindowInformation();
                                break;
                            }
                        }
                        // Outside the patch window, a timeout message of the VPN kind, seen by a
                        // user in the expected Windows domain, becomes the VPN endpoint code.
                        // Otherwise WebTimeout stays.
                        if (IsOnPELTETIX_VPN_Timeout(ex_ptr))
                        {
                            status_code = eStatusCodes.EndpointNotFound_OnPELTETIX_VPN;
                        }
                        break;
                    case WebExceptionStatus.TrustFailure: status_code = eStatusCodes.WebTrustFailure; break;

                    default: status_code = eStatusCodes.WebUnknownError; break;
                }
            }
            else if (ex_type == typeof(ActionNotSupportedException))
            {
                status_code = eStatusCodes.ActionNotSupportedException;
            }
            else if (ex_type == typeof(AddressAccessDeniedException))
            {
                status_code = eStatusCodes.AddressAccessDeniedException;
            }
            else if (ex_type == typeof(AddressAlreadyInUseException))
            {
                status_code = eStatusCodes.AddressAlreadyInUseException;
            }
            else if (ex_type == typeof(ChannelTerminatedException))
            {
                status_code = eStatusCodes.ChannelTerminatedException;
            }
            else if (ex_type == typeof(EndpointNotFoundException))
            {
                // The patch window is checked before the VPN test. During the window, a not-found
                // result never gets the VPN code, even when the message and domain would match.
                status_code = eStatusCodes.EndpointNotFoundException;
                {
                    PatchTimeResolver resolver = new PatchTimeResolver(System.DateTime.Now);
                    if (resolver.IsInPatchWindow)
                    {
                        status_code = eStatusCodes.EndpointNotFoundException_InServerPatchWindow;
                        StatusCodes.ExtraInfo_InServerPatchWindow = resolver.GetPatchWindowInformation();
                    }
                    else if (IsOnPELTETIX_VPN(ex_ptr))
                    {
                        status_code = eStatusCodes.EndpointNotFound_OnPELTETIX_VPN;
                    }
                }
            }
            else if (ex_type == typeof(FaultException))
            {
                // Only the non-generic FaultException reaches this branch. A
                // FaultException<TDetail> is a different runtime type and falls to UnknownError.
                // The message must contain both "action" and "is invalid or unrecognized" to be
                // read as an unrecognised contract action.
                status_code = eStatusCodes.FaultException;
                if (ex_ptr.Message != null)
                {
                    string msg_lc = ex_ptr.Message.ToLowerInvariant();
                    if (msg_lc != null)
                    {
                        if (msg_lc.Contains("action") &&
                            msg_lc.Contains("is invalid or unrecognized"))
                        {
                            status_code = eStatusCodes.WcfContractUnrecognized;
                        }
                    }
                }
            }
            else if (ex_type == typeof(MessageSecurityException))
            {
                status_code = eStatusCodes.MessageSecurityException;
                string msg = ex_ptr.Message != null ? ex_ptr.Message.ToLower() : "";
                // Clock words are tested first, so a message mentioning "skew" is reported as an
                // invalid user time even if it would also score for the DNS claim test.
                if (msg.Contains("future") || msg.Contains("skew") || msg.Contains("clock"))
                {
                    status_code = eStatusCodes.InvalidUserTime;
                }
                else
                {
                    // Each of the seven substrings adds one point, wherever it occurs in the
                    // lowercased message. "cn" counts anywhere those two letters appear together.
                    // Four or more points mean a missing DNS claim on the remote endpoint.
                    // Example: a message containing "dns", "claim", "x.509" and "cn" scores 4 and
                    // is reclassified, while one with only three hits stays
                    // MessageSecurityException.
                    int score = 0;
                    if (msg.Contains("dns")) score++;
                    if (msg.Contains("claim")) score++;
                    if (msg.Contains("cn")) score++;
                    if (msg.Contains("x.509")) score++;
                    if (msg.Contains("licensing.beldabex.com")) score++;
                    if (msg.Contains("publisher.beldabex.com")) score++;
                    if (msg.Contains("distinguished")) score++;
                    if (score >= 4)
                    {
                        status_code = eStatusCodes.RemoteEndpointDNSClaimMissing;
                    }
                }
            }
            else if (ex_type == typeof(ProtocolException)) 
            {
                /*
                 * This exception may occur when a forward proxy 
                 * is asked to proxy content of a non-text/html type.
                 */
                status_code = eStatusCodes.ProtocolException;
                // The refinements run in a fixed order and the first match decides: a
                // parenthesised HTTP status, then the two-key list, then the guest-network list,
                // then the three-word rejection test. With no match the code stays
                // ProtocolException.
                if (ex_ptr != null)
                {
                    if (ex_ptr.Message != null)
                    {
                        string lcMessage = ex_ptr.Message.ToLower();
                        if (Http_Extracted_40X_or_50X_Code(lcMessage, ref status_code))
                        {
                            // found more specific status code
                        }
                        else
                        {
                            if (ContainsWebSenseKeyWords(lcMessage))
                            {
                                status_code = eStatusCodes.ConnectionBlockedByWebsense;
                            }
                            // Guest networks may intercept the request (login page, redirect, etc.)
                            else if (ContainsGuestNetworkKeyWords(lcMessage))
                            {
                                status_code = eStatusCodes.ProtocolException_OnGuestNetwork;
                            }
                            else if (lcMessage.Contains("rejected") && lcMessage.Contains("establishment") && lcMessage.Contains("request"))
                            {
                                // A message containing "rejected", "establishment" and "request"
                                // is treated as an unreachable endpoint. This result is not a
                                // guest-network code, so Code's guest-network check on the direct
                                // inner exception ignores it.
                                status_code = eStatusCodes.EndpointNotFoundException;
                            }
                        }
                    }
                }
            }
            else if (ex_type == typeof(QuotaExceededException))
            {
                // Reuses the code that XmlException gets when its message mentions
                // maxStringContentLength, so both sources of an oversized string report alike.
                status_code = eStatusCodes.MaximumStringContentLengthExceeded;
            }
            else if (ex_type == typeof(SecurityAccessDeniedException))
            {
                status_code = eStatusCodes.SecurityAccessDeniedException;
            }
            else if (ex_type == typeof(SecurityTokenValidationException))
            {
                // Token validation failures share the security negotiation code unless the message
                // mentions a certificate.
                status_code = eStatusCodes.SecurityNegotiationException;
                if (ex_ptr != null)
                {
                    if (ex_ptr.Message != null)
                    {
                        if (ex_ptr.Message.ToLower().Contains("certificate"))
                        {
                            status_code = eStatusCodes.CertificateValidationFailed;
                        }
                    }
                }
            }
            else if (ex_type == typeof(SecurityNegotiationException))
            {
                status_code = eStatusCodes.SecurityNegotiationException;
            }
            else if (ex_type == typeof(ServerTooBusyException))
            {
                status_code = eStatusCodes.ServerTooBusyException;
            }
            else if (ex_type == typeof(ServiceActivationException))
            {
                status_code = eStatusCodes.ServiceActivationException;
            }
            else if (ex_type == typeof(CommunicationException))
            {
                status_code = eStatusCodes.CommunicationException;
            }
            else if (ex_type == typeof(RemotingException))
            {
                // A remoting message containing both "method" and "not found" means the server
                // lacks the called command. Any other remoting failure gets the generic
                // RemotingException code.
                string lcMessage = ex_ptr.Message != null ? ex_ptr.Message.ToLower() : "";
                if (lcMessage.Contains("method") && lcMessage.Contains("not found"))
                {
                    status_code = eStatusCodes.CommandNotSupportedByServer;
                }
                else
                {
                    status_code = eStatusCodes.RemotingException;
                }
            }
            else if (ex_type == typeof(TargetInvocationException))
            {
                // Only the direct inner exception's message is examined. With no inner exception,
                // or a null inner message, the test string stays empty and the result is
                // RemotingException.
                string innerMsg = "";
                if (ex_ptr.InnerException != null)
                {
                    if (ex_ptr.InnerException.Message != null)
                    {
                        innerMsg = ex_ptr.InnerException.Message.ToLower();
                    }
                }
                if (innerMsg.Contains("method") && innerMsg.Contains("not found"))
                {
                    status_code = eStatusCodes.CommandNotSupportedByServer;
                }
                else
                {
                    status_code = eStatusCodes.RemotingException;
                }
            }
            else if (ex_type == typeof(NotSupportedException))
            {
                // Every exact NotSupportedException is treated as a command that the server does
                // not support, without looking at the message.
                status_code = eStatusCodes.CommandNotSupportedByServer;
            }
            else if (ex_type == typeof(SocketException))
            {
                // See https://msdn.microsoft.com/en-us/library/2s7570s7.aspx for
                // a list of the error codes that may be returned by a socket exception.
                status_code = Code((SocketException)ex_ptr);
            }
            else if (ex_type == typeof(TimeoutException))
            {
                // This is an 'Error', vpn may not always be the problem.
                status_code = eStatusCodes.ServerTimedOut;

                // Uses the same timeout-phrase and domain test as WebException timeouts, but with
                // no patch-window check beforehand.
                if (IsOnPELTETIX_VPN_Timeout(ex_ptr))
                {
                    status_code = eStatusCodes.EndpointNotFound_OnPELTETIX_VPN;
                }
            }
            else if (ex_type == typeof(XmlException))
            {
                status_code = eStatusCodes.XmlException;
                // The same two words, "exceeded" and "maxstringcontentlength", decide here as in
                // the QuotaExceededException branch; other XML errors keep XmlException.
                string lcMsg = ex_ptr.Message.ToLower();
                if (lcMsg.Contains("exceeded") && lcMsg.Contains("maxstringcontentlength"))
                {
                    status_code = eStatusCodes.MaximumStringContentLengthExceeded;
                }
            }
            else if (ex_type == typeof(InvalidCastException))
            {
                status_code = eStatusCodes.InvalidCastException;
            }
            else if (ex_type == typeof(NotImplementedException))
            {
                status_code = eStatusCodes.NotImplementedException;
            }
            else if (ex_type == typeof(MissingMemberException))
            {
                status_code = eStatusCodes.MissingMemberException;
            }
            else if (ex_type == typeof(TypeLoadException))
            {
                status_code = eStatusCodes.TypeLoadException;
                if (ex_ptr.Message != null)
                {
                    // These two tests are case-sensitive, unlike most message tests in this
                    // method, which lowercase the text first.
                    if (ex_ptr.Message.Contains("ITraceSourceStringProvider") &&
                        ex_ptr.Message.Contains("ServiceModel"))
                    {
                        status_code = eStatusCodes.TypeLoadExceptionDueToServerUpgrade;
                    }
                }
            }
            else if (ex_type == typeof(TypeInitializationException))
            {
                status_code = eStatusCodes.TypeInitializationException;
            }
            else if (ex_type == typeof(SerializationException))
            {
                status_code = eStatusCodes.SerializationException;
            }
            else if (ex_type == typeof(ArgumentException))
            {
                // Only scheme validation failures are mapped here.
                if (ex_ptr.TargetSite != null)
                {
                    // Only an ArgumentException raised from a method whose name contains
                    // "ValidateScheme" is classified. Every other exact ArgumentException stays
                    // UnknownError.
                    if (ex_ptr.TargetSite.Name != null)
                    {
                        if (ex_ptr.TargetSite.Name.Contains("ValidateScheme"))
                        {
                            string msg = ex_ptr.Message.ToLower();
                            // IndexOf positions must be greater than 0, so a keyword at the very
                            // start of the message does not count. Example: in "the provided uri
                            // scheme 'https' is invalid; expected 'http'." the word "https" is at
                            // index 25. The search for "http" starts at 30, skipping the "http"
                            // inside "https", and finds the later one, giving
                            // HttpsSchemeNotSupported.
                            int test_1a = msg.IndexOf("https");
                            if ((test_1a > 0))
                            {
                                int test_1b = msg.IndexOf("http", test_1a + 5);
                                if (test_1b > 0)
                                {
                                    status_code = eStatusCodes.HttpsSchemeNotSupported;
                                }
                            }
                            // The net.tcp tests are tried only when the https test did not already
                            // set a code.
                            if (status_code == eStatusCodes.UnknownError)
                            {
                                int test_2a = msg.IndexOf("net.tcp");
                                int test_2b = msg.IndexOf("invalid");
                                // The order of "net.tcp" and "invalid" chooses between the two
                                // codes. "net.tcp" before "invalid" gives
                                // NetTcpSchemeNotSupported, and the reverse gives
                                // HttpSchemeNotValidForNetTcp. If either word is missing or sits
                                // at index 0, the code stays UnknownError.
                                if ((test_2a > 0) && (test_2b > test_2a))
                                {
                                    status_code = eStatusCodes.NetTcpSchemeNotSupported;
                                }
                                else if ((test_2b > 0) && (test_2a > test_2b))
                                {
                                    status_code = eStatusCodes.HttpSchemeNotValidForNetTcp;
                                }
                            }
                        }
                    }
                }
            }
            else if (ex_type == typeof(InvalidDataException))
            {
                // "More data was expected, but EOF was reached." has been seen on guest networks.
                string ex_messageLCS = ex_ptr.Message.ToLower();
                // Only this exact end-of-file phrase yields the guest-network hint. Code later
                // weighs that hint against an EndpointNotFoundException wrapper. Other
                // InvalidDataException messages get the plain code.
                if (ex_messageLCS.Contains("more data was expected, but eof was reached"))
                {
                    status_code = eStatusCodes.InvalidDataException_PossiblyOnGuestNetwork;
                }
                else
                {
                    status_code = eStatusCodes.InvalidDataException;
                }
            }
            else if (ex_type == typeof(Exception))
            {
                // Only an exception whose runtime type is exactly System.Exception is inspected.
                // "document" together with "tag" is read as an XML problem, and "is not mapped"
                // together with "existing connector" as an unresolved connector.
                string message = ex_ptr.Message != null ? ex_ptr.Message.ToLower() : "";
                if (message.Contains("document") && message.Contains("tag"))
                {
                    status_code = eStatusCodes.XmlException;
                }
                else if (message.Contains("is not mapped") && message.Contains("existing connector"))
                {
                    status_code = eStatusCodes.UnableToResolveConnector;
                }
                else
                {
                    status_code = eStatusCodes.UnknownError;
                }
            }
            else
            {
                // An unlisted type yields UnknownError, which lets Code fall back to the code
                // found at the other end of the chain.
                status_code = eStatusCodes.UnknownError;
            }

            return status_code;
        }

        /// <summary>
        /// Counts the exception itself plus each inner exception. Null gives 0, a lone exception
        /// gives 1, and an exception with one inner exception gives 2.
        /// </summary>
        private static int GetExceptionLevels(Exception e)
        {
            int level = 0;
            while (e != null)
            {
                level++;
                e = e.InnerException;
            }
            return level;

        }

        /// <summary>
        /// Expects an already lowercased message and overwrites code with the first parenthesised
        /// status found, in this fixed order. Returns true only when code ends up different from
        /// its value on entry. So if code already held the matched value, the result is false even
        /// though a status was found.
        /// </summary>
        private static bool Http_Extracted_40X_or_50X_Code(string lcMessage, ref eStatusCodes code)
        {
            eStatusCodes before_code = code;
            // Order decides between several statuses: a message containing both "(401)" and
            // "(500)" yields the 401 code. A 407 also needs the word "proxy", or it is skipped in
            // favour of later tests.
            if (lcMessage.Contains("(400)"))
            {
                code = eStatusCodes.Http_400_BadRequest;
            }
            else if (lcMessage.Contains("(401)"))
            {
                code = eStatusCodes.Http_401_Unauthorized;
            }
            else if (lcMessage.Contains("(403)"))
            {
                code = eStatusCodes.Http_403_Forbidden;
            }
            else if (lcMessage.Contains("(404)"))
            {
                code = eStatusCodes.Http_404_NotFound;
                {
                    // A 404 during the server patch window gets its own code and stores the window
                    // description, as the timeout and endpoint cases do.
                    PatchTimeResolver resolver = new PatchTimeResolver(System.DateTime.Now);
                    if (resolver.IsInPatchWindow)
                    {
                        code = eStatusCodes.Http_404_NotFound_InServerPatchWindow;
                        StatusCodes.ExtraInfo_InServerPatchWindow = resolver.GetPatchWindowInformation();
                    }
                }
            }
            else if (lcMessage.Contains("(407)") && lcMessage.Contains("proxy"))
            {
                // https://developer.mozilla.org/en-US/docs/Web/HTTP/Status/407
                code = eStatusCodes.Http_407_ProxyAuthenticationRequired;
            }
            else if (lcMessage.Contains("(408)"))
            {
                code = eStatusCodes.Http_408_RequestTimeout;
            }
            else if (lcMessage.Contains("(417)"))
            {
                code = eStatusCodes.Http_417_ExpectationFailed;
            }
            else if (lcMessage.Contains("(419)"))
            {
                // Page Expired (used by some sites, no common RFC)
                code = eStatusCodes.Http_419_AuthenticationTimeout;
            }
            else if (lcMessage.Contains("(500)"))
            {
                code = eStatusCodes.Http_500_InternalServerError;
            }
            else if (lcMessage.Contains("(501)"))
            {
                code = eStatusCodes.Http_501_NotImplemented;
            }
            else if (lcMessage.Contains("(502)"))
            {
                code = eStatusCodes.Http_502_BadGateway;
            }
            else if (lcMessage.Contains("(503)"))
            {
                code = eStatusCodes.Http_503_ServiceUnavailable;
            }
            else if (lcMessage.Contains("(504)"))
            {
                code = eStatusCodes.Http_504_GatewayTimeout;
            }
            else if (lcMessage.Contains("(505)"))
            {
                code = eStatusCodes.Http_505_HTTPVersionNotSupported;
            }
            else if (lcMessage.Contains("(511)"))
            {
                code = eStatusCodes.Http_511_NetworkAuthenticationRequired;
            }
            else if (lcMessage.Contains("(550)"))
            {
                // No exact rule for this; commonly reported as permission denied.
                code = eStatusCodes.Http_550_PermissionDenied;
            }
            else if (lcMessage.Contains("(598)"))
            {
                code = eStatusCodes.Http_598_NetworkReadTimeout;
            }
            else if (lcMessage.Contains("(599)"))
            {
                code = eStatusCodes.Http_599_NetworkConnectTimeout;
            }

            // Reports whether any branch changed the code.
            return code != before_code;
        }

        private static bool ContainsWebSenseKeyWords(string message)
        {
            // The match count must be exactly 2, so a message with only one of the two keys does
            // not count as blocked.
            if (SearchKey.MatchesHowManyKeyWords(message, WebSenseKeyWords) == 2)
            {
                return true;
            }
            return false;
        }

        private static bool ContainsGuestNetworkKeyWords(string message)
        {
            // Any two of the guest-network keys are enough, in any order.
            if (SearchKey.MatchesHowManyKeyWords(message, GuestNetworkKeyWords) >= 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when three tests all pass: the message says the host "failed to respond", it
        /// names an address with one of two fixed prefixes, and the user's Windows domain equals
        /// the expected name. This test is used for socket timeouts and for
        /// EndpointNotFoundException outside the patch window. The message tests here are
        /// case-sensitive.
        /// </summary>
        private static bool IsOnPELTETIX_VPN(Exception e)
        {
            if (e != null)
            {
                // The firewall allows connections through the VPN only
                // to particular ip addresses; other ips, over the same port, 
                // will generate a timeout (slow response).

                if (e.Message != null)
                {
                    if (e.Message.Contains("failed to respond"))
                    {
                        if (e.Message.Contains("172.22") || e.Message.Contains("172.25"))
                        {
                            // String.Compare with ignoreCase true returns 0 for a case-insensitive
                            // match, so the domain name may be in any case.
                            if (String.Compare(Environment.UserDomainName, "PELTETIX", true) == 0)
                            {
                                return true;    // user is on VPN, web services listening on EndPoints IP is not accessible
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The timeout variant accepts any one of three timeout phrases, case-sensitively, plus the
        /// same domain test. It has no address check, because timeout messages are tested rather
        /// than socket messages.
        /// </summary>
        private static bool IsOnPELTETIX_VPN_Timeout(Exception e)
        {
            if (e != null)
            {
                if (e.Message != null)
                {
                    if (e.Message.Contains("unable to finish") || e.Message.Contains("portion of a longer timeout") || e.Message.Contains("exceeded the allotted timeout"))
                    {
                        if (String.Compare(Environment.UserDomainName, "PELTETIX", true) == 0)
                        {
                            return true;// user is on VPN, web services listening on EndPoints IP is not accessible. 
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// The global switch read by StackTrace. It is off by default, so reports contain no stack
        /// frames until a caller sets ShowStackTrace to true.
        /// </summary>
        private static bool _ShowStackTrace = false;
        public static bool ShowStackTrace { get { return _ShowStackTrace; } set { _ShowStackTrace = value; } }
        /// <summary>
        /// Final marks the outermost exception, which gets the Caller line, invoking type and stack
        /// trace. Inner marks entries reached through Inner, which leave those out.
        /// </summary>
        public enum eException
        {
            Inner = 0,
            Final = 1
        }
        /// <summary>
        /// When an exception is statically typed as Exception, this overload is chosen at compile
        /// time, so the outer exception always gets the general layout. Only its inner exceptions
        /// are dispatched by type through Inner.
        /// </summary>
        public static string Get(Exception e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(Exception e, string Caller, eException level)
        {
            return GetException(e, Caller, level);
        }
        private static string ProcessDatabaseExceptions(Exception e, string Caller)
        {

            return null;
        }
        /// <summary>
        /// Report layout: an "Exception:" header, a Caller line for Final when Caller is not null,
        /// then Cause and Type. Final also adds the invoking type, the method and the stack trace,
        /// and the inner chain follows. If building throws, an "Unable to show cause" line is added
        /// and the partial text is returned.
        /// </summary>
        public static string GetException(Exception e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Exception:");
            try
            {
                if (level == eException.Final)
                {
                    if (Caller != null)
                    {
                        sb.AppendLine(Tab1 + "Caller: " + Caller);
                    }
                }
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    // A null or empty message is shown as "(unknown)" so the Cause line always has
                    // a value.
                    string msg = (string.IsNullOrEmpty(e.Message)) ? "(unknown)" : e.Message;
                    sb.AppendLine(Tab1 + "Cause: " + msg);
                    sb.AppendLine(Tab1 + "Type: " + e.GetType());
                    if (level == eException.Final)
                    {
                        if (e.TargetSite != null)
                        {
                            if (e.TargetSite.DeclaringType != null)
                            {
                                if (e.TargetSite.DeclaringType.FullName != null)
                                {
                                    sb.AppendLine(Tab1 + "Invoking Type: " + e.TargetSite.DeclaringType.FullName);
                                }
                            }
                            // The Method line is written even when the declaring type is missing.
                            // The target site is rendered with its own ToString.
                            sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                        }
                        StackTrace(ref sb, e.StackTrace);
                    }
                    // Inner returns an empty string for null, so a lone exception ends right after
                    // its own fields.
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(TargetInvocationException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        /// <summary>
        /// The Caller argument is not written in this layout. The report always ends with the
        /// update note and blank lines, even when formatting failed partway through.
        /// </summary>
        private static string Get(TargetInvocationException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TargetInvocationException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // The Method line is written only when a target site exists, unlike several
                    // other formatters that always write it.
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            sb.AppendLine();
            sb.AppendLine(Tab1 + "Note: You may need to update the application");
            sb.AppendLine();
            return sb.ToString();
        }
        public static string Get(SecurityException se, string Caller)
        {
            return Get(se, Caller, eException.Final);
        }
        /// <summary>
        /// The security layout adds the demanded permission, the security action, the first failed
        /// permission and the failing method. A blank line follows the Caller line.
        /// </summary>
        private static string Get(SecurityException se, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SecurityException:");
            try
            {
                if (level == eException.Final)
                {
                    if (Caller != null)
                    {
                        sb.AppendLine(Tab1 + "Caller: " + Caller);
                        sb.AppendLine();
                    }
                }
                if (se == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                    sb.AppendLine();
                }
                else
                {
                    if (string.IsNullOrEmpty(se.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + se.Message);
                    }
                    // Concatenating a null object with a string yields just the label, so a null
                    // Demanded or FirstPermissionThatFailed value prints as an empty field.
                    sb.AppendLine(Tab1 + "Demand: " + se.Demanded);
                    sb.AppendLine(Tab1 + "Action: " + se.Action);
                    sb.AppendLine(Tab1 + "Failed: " + se.FirstPermissionThatFailed);
                    sb.AppendLine(Tab1 + "Method: " + se.Method);
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, se.StackTrace, level);
                    }
                    sb.Append(Inner(se.InnerException));
                }
            }
            catch (Exception er)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + er.Message);
            }
            sb.AppendLine();
            return sb.ToString();
        }
        public static string Get(ArgumentNullException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(ArgumentNullException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ArgumentNullException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // TargetSite is read in its own try, so a failure there only replaces the
                    // Method line instead of ending the whole report in the outer catch.
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    // Null and empty parameter names are both shown as "(null)".
                    if (string.IsNullOrEmpty(e.ParamName))
                    {
                        sb.AppendLine(Tab1 + "Param: (null)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Param: " + e.ParamName);
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(ArgumentException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(ArgumentException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ArgumentException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    if (string.IsNullOrEmpty(e.ParamName))
                    {
                        sb.AppendLine(Tab1 + "ParamName: (null)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "ParamName: " + e.ParamName);
                    }
                    // Each Data entry is written as "<key> = <value>" on its own line with Tab2
                    // indent. AppendFormat writes no line break itself, so the AppendLine after it
                    // is what ends each entry.
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry entry in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", entry.Key, entry.Value);
                            sb.AppendLine();
                        }
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(NotSupportedException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(NotSupportedException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("NotSupportedException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(InvalidOperationException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(InvalidOperationException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("InvalidOperationException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // Unlike the argument formatters, TargetSite is read outside a nested try
                    // here. An error reading it is handled by the outer catch, which ends the
                    // report at that point.
                    sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);

                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        /// <summary>
        /// The dispatch in GetDerivedExceptionDetailsFromBase has no MissingMethodException case.
        /// This layout is therefore reached only through this public overload, and inner exceptions
        /// of this type use the general layout.
        /// </summary>
        public static string Get(MissingMethodException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(MissingMethodException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MissingMethodException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.AppendLine(Tab1 + "Stack: " + e.StackTrace);
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(MissingMemberException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(MissingMemberException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MissingMemberException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(FieldAccessException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(FieldAccessException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("FieldAccessException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    // Data entries are written in the same "<key> = <value>" form as in the
                    // ArgumentException layout.
                    if ((e.Data != null) && (e.Data.Count > 0))
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry entry in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", entry.Key, entry.Value);
                            sb.AppendLine();
                        }
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        public static string Get(MemberAccessException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        private static string Get(MemberAccessException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MemberAccessException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: (unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: (unknown)");
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + ex.Message);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Report for an application thread exception. It first tries the full typed report from
        /// Final. If that throws, it writes a basic type, cause, stack and inner-chain block
        /// instead. Any other failure, including a null argument, is swallowed, and the text built
        /// so far is returned, because this runs inside an error handler.
        /// </summary>
        public static string Get(ThreadExceptionEventArgs te)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Application.ThreadException:");
            try
            {
                Exception e = te.Exception;
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (unknown)");
                }
                else
                {
                    // Set only after Final's text has been fully appended. The fallback block
                    // below therefore never duplicates a complete report.
                    bool made_db_exception = false;
                    try
                    {
                        // Final selects a formatter by exact type and already includes the inner
                        // chain, with level Final so the stack trace appears when enabled.
                        string str = Final(te.Exception);
                        sb.AppendLine(" ");
                        sb.AppendLine("Caused by...");
                        sb.AppendLine(" ");
                        sb.Append(str);
                        made_db_exception = true;
                    }
                    catch
                    {
                        // Fall back to the basic details below
                        // (this function is invoked as part of an error handler).
                    }

                    // The fallback lines are written only when the full report could not be built;
                    // the full report already holds the inner chain.
                    if (!made_db_exception)
                    {
                        // The fallback mirrors the general layout but calls the two-argument
                        // StackTrace directly, which depends only on ShowStackTrace.
                        sb.AppendLine(Tab1 + "Type: " + e.GetType());
                        if (e.Message != null)
                        {
                            sb.AppendLine(Tab1 + "Cause: " + e.Message);
                        }
                        if (e.StackTrace != null)
                        {
                            StackTrace(ref sb, e.StackTrace);
                        }
                        sb.AppendLine(" ");
                        sb.Append(Inner(e.InnerException));
                    }
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
        /// <summary>
        /// Same structure as the thread-exception report, but for an unhandled domain exception.
        /// </summary>
        public static string Get(UnhandledExceptionEventArgs ue)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Domain.UnhandledException:");
            try
            {
                // ExceptionObject is typed as object. If it is not an Exception, this cast throws,
                // the outer catch swallows it, and only the header line is returned.
                Exception e = (Exception)ue.ExceptionObject;
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (unknown)");
                }
                else
                {
                    bool made_db_exception = false;
                    try
                    {
                        string str = Final(e);
                        sb.AppendLine(" ");
                        sb.AppendLine("Caused by...");
                        sb.AppendLine(" ");
                        sb.Append(str);
                        made_db_exception = true;
                    }
                    catch
                    {
                        // Fall back to the basic details below
                        // (this function is invoked as part of an error handler).
                    }

                    if (!made_db_exception)
                    {
                        sb.AppendLine(Tab1 + "Type: " + e.GetType());
                        if (e.Message != null)
                        {
                            sb.AppendLine(Tab1 + "Cause: " + e.Message);
                        }
                        if (e.StackTrace != null)
                        {
                            StackTrace(ref sb, e.StackTrace);
                        }
                        sb.AppendLine(" ");
                        sb.Append(Inner(e.InnerException));
                    }
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
        /// <summary>
        /// The Caller argument is ignored; the output is the same as from the one-argument form.
        /// </summary>
        public static string Get(TimeoutException e, string Caller)
        {
            return Get(e);
        }
        /// <summary>
        /// Timeout layout: Cause, then the stack trace whenever ShowStackTrace is on, with no level
        /// check, then the inner chain. A TimeoutException reached through Inner or Final does not
        /// come here, because this formatter takes no level argument.
        /// </summary>
        public static string Get(TimeoutException te)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TimeoutException:");
            try
            {
                if (te == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else if (te.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (unknown)");
                }
                else
                {
                    sb.AppendLine(Tab1 + "Cause: " + te.Message);
                    // This two-argument call is governed only by ShowStackTrace, so the stack is
                    // printed even though no level is given.
                    StackTrace(ref sb, te.StackTrace);
                    sb.Append(Inner(te.InnerException));
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
        public static string Get(TypeLoadException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        /// <summary>
        /// Public three-argument form, so callers can ask for the Inner layout directly. "Missing:"
        /// shows TypeName, the type that failed to load.
        /// </summary>
        public static string Get(TypeLoadException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TypeLoadException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (unknown)");
                }
                else
                {
                    sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    if (e.Source != null) 
                    {
                        sb.AppendLine(Tab1 + "Source: " + e.Source);
                    }
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    // The TypeName line is left out when the property is null; the Source line
                    // before it follows the same rule.
                    if (e.TypeName != null)
                    {
                        sb.AppendLine(Tab1 + "Missing: " + e.TypeName);
                    }
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry entry in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", entry.Key, entry.Value);
                            sb.AppendLine();
                        }
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
        public static string Get(TypeInitializationException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        /// <summary>
        /// For a type initializer failure, TypeName is the type whose static initialisation threw.
        /// It is printed under the same "Missing:" label as in the TypeLoadException layout, and
        /// the underlying cause appears in the inner chain.
        /// </summary>
        public static string Get(TypeInitializationException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TypeInitializationException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (unknown)");
                }
                else
                {
                    sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    if (e.Source != null)
                    {
                        sb.AppendLine(Tab1 + "Source: " + e.Source);
                    }
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    if (e.TypeName != null)
                    {
                        sb.AppendLine(Tab1 + "Missing: " + e.TypeName);
                    }
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry entry in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", entry.Key, entry.Value);
                            sb.AppendLine();
                        }
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
        public static string Get(COMException e, string Caller)
        {
            return Get(e, Caller, eException.Final);
        }
        /// <summary>
        /// The COM layout adds the error code as an "HResult" line, written in decimal, so failure
        /// values appear as negative numbers.
        /// </summary>
        public static string Get(COMException e, string Caller, eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("COMException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (null)");
                }
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: (unknown)");
                }
                else
                {
                    sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    if (e.Source != null)
                    {
                        sb.AppendLine(Tab1 + "Source: " + e.Source);
                    }
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    try
                    {
                        // Reading ErrorCode sits in its own try, so a failure there drops only
                        // this line.
                        sb.AppendLine(Tab1 + "HResult: " + e.ErrorCode.ToString());
                    }
                    catch
                    {
                    }

                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry entry in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", entry.Key, entry.Value);
                            sb.AppendLine();
                        }
                    }
                    if (level == eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(Inner(e.InnerException));
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
        /// <summary>
        /// Formats the next exception at Inner level. That formatter in turn calls Inner on its own
        /// inner exception, so the recursion runs to the end of the chain and stops when Inner
        /// receives null. Every level is written at the same Tab1 indent, one after another.
        /// </summary>
        private static string Inner(Exception e)
        {
            return GetDerivedExceptionDetailsFromBase(e, null, eException.Inner);
        }
        /// <summary>
        /// Full report for an outermost exception, chosen by exact type and written without a
        /// Caller line.
        /// </summary>
        public static string Final(Exception e)
        {
            return GetDerivedExceptionDetailsFromBase(e, null, eException.Final);
        }
        /// <summary>
        /// Dispatches on exact runtime type, so subclasses not listed use the general layout.
        /// Overloads bind at compile time: FileNotFoundException, SocketException,
        /// CommunicationException, CryptographicException and the other listed types without a
        /// matching three-argument overload resolve to Get(Exception, string, eException) and share
        /// the general layout. A null exception returns an empty string, which is what ends the
        /// Inner recursion.
        /// </summary>
        private static string GetDerivedExceptionDetailsFromBase(Exception e, string Caller, eException level)
        {
            if (e == null)
            {
                return "";
            }
            // An empty Caller becomes null, because the formatters skip the Caller line only when
            // it is null.
            if (string.IsNullOrEmpty(Caller))
            {
                Caller = null;
            }
            Type e_type = e.GetType();
            if (e_type == typeof(TargetInvocationException))
            {
                return Get((TargetInvocationException)e, Caller, level);
            }
            if (e_type == typeof(SecurityException))
            {
                return Get((SecurityException)e, Caller, level);
            }
            if (e_type == typeof(ArgumentNullException))
            {
                return Get((ArgumentNullException)e, Caller, level);
            }
            if (e_type == typeof(ArgumentException))
            {
                return Get((ArgumentException)e, Caller, level);
            }
            if (e_type == typeof(NotSupportedException))
            {
                return Get((NotSupportedException)e, Caller, level);
            }
            if (e_type == typeof(MemberAccessException))
            {
                return Get((MemberAccessException)e, Caller, level);
            }
            if (e_type == typeof(InvalidOperationException))
            {
                return Get((InvalidOperationException)e, Caller, level);
            }
            // With three arguments this binds to the general layout, because the dedicated
            // TimeoutException formatter has no level parameter.
            if (e_type == typeof(System.TimeoutException))
            {
                return Get((TimeoutException)e, Caller, level);
            }
            // No FileNotFoundException overload exists, so this call uses the general layout; the
            // following cases up to the WebException check bind the same way unless a matching
            // overload is listed above.
            if (e_type == typeof(FileNotFoundException))
            {
                return Get((FileNotFoundException)e, Caller, level);
            }
            if (e_type == typeof(FileLoadException))
            {
                return Get((FileLoadException)e, Caller, level);
            }
            if (e_type == typeof(InvalidDataException))
            {
                return Get((InvalidDataException)e, Caller, level);
            }
            if (e_type == typeof(HttpListenerException))
            {
                return Get((HttpListenerException)e, Caller, level);
            }
            if (e_type == typeof(CommunicationException))
            {
                return Get((CommunicationException)e, Caller, level);
            }
            if (e_type == typeof(AddressAlreadyInUseException))
            {
                return Get((AddressAlreadyInUseException)e, Caller, level);
            }
            if (e_type == typeof(EndpointNotFoundException))
            {
                return Get((EndpointNotFoundException)e, Caller, level);
            }
            if (e_type == typeof(FaultException))
            {
                return Get((FaultException)e, Caller, level);
            }
            if (e_type == typeof(SecurityNegotiationException))
            {
                return Get((SecurityNegotiationException)e, Caller, level);
            }
            if (e_type == typeof(SecurityTokenValidationException))
            {
                return Get((SecurityTokenValidationException)e, Caller, level);
            }
            if (e_type == typeof(SocketException))
            {
                return Get((SocketException)e, Caller, level);
            }
            if (e_type == typeof(ActionNotSupportedException))
            {
                return Get((ActionNotSupportedException)e, Caller, level);
            }
            if (e_type == typeof(ProtocolException))
            {
                return Get((ProtocolException)e, Caller, level);
            }
            // WebException derives from InvalidOperationException, so this cast succeeds and the
            // InvalidOperationException layout is used for it.
            if (e_type == typeof(WebException))
            {
                return Get((InvalidOperationException)e, Caller, level);
            }
            if (e_type == typeof(CryptographicException))
            {
                return Get((CryptographicException)e, Caller, level);
            }
            return Get(e, Caller, level);
        }
        private static string[] Included = new string[] {
            "database", "column", "table", "row", "mysql"
        };
        private static string[] Excluded = new string[] { "already released", "already owned" };
        /// <summary>
        /// Writes frames only for the Final level. Inner entries never show a stack trace, whatever
        /// ShowStackTrace is set to.
        /// </summary>
        private static void StackTrace(ref StringBuilder sb, string _StackTrace, eException level)
        {
            if (level == eException.Final)
            {
                StackTrace(ref sb, _StackTrace);
            }
        }
        /// <summary>
        /// Does nothing unless ShowStackTrace is on and the trace is not empty. Splitting on both
        /// CR and LF with empty entries removed means CRLF line ends produce no blank lines.
        /// </summary>
        private static void StackTrace(ref StringBuilder sb, string _StackTrace)
        {
            if (ShowStackTrace && !string.IsNullOrEmpty(_StackTrace))
            {
                sb.AppendLine(Tab1 + "Stack Trace:");
                // Each frame is trimmed of the runtime's own leading spaces and indented with
                // Tab2, so frames line up under the "Stack Trace:" label.
                foreach (string line in _StackTrace.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    sb.AppendLine(Tab2 + line.Trim());
                }
            }
        }
    }
}

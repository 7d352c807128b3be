/*
 * Hands an app token to a calling process over COM. Execute rejects re-entrant calls and callers
 * whose AppCookie does not match, then resolves the caller's process name from ClientProcId. It
 * asks an auto login agent for a refresh token and then for an app token issued to that process
 * name. When the agent reports that an authentication took place, it resets the cached refresh
 * token for HostUri and repeats the request once. The result is encrypted with PublicKey when one
 * is set. Failures come back as a null or empty token, with LastErrorCode and LastError carrying
 * the agent's error.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;

using System.Diagnostics;

using DotNetBrowser;
using weldaVo.Work.ADFS;
using weldaVo.Utilities;

namespace weldaVo.Work.ADFS
{
    [ComVisible(true)]
    [Guid("0D1B4EEE-ADD7-434D-ABC1-EA1B5C1C6720")]
    [ProgId("iwADFS.CommonLoginAuthenticator")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class CommonLoginAuthenticator : CommonLoginAuthBase, ICommonLoginAuthenticator
    {
        /// <summary>
        /// The HostUri setter ignores the empty string because it is not a well-formed absolute
        /// URI, so this assignment leaves _hostUri as it was.
        /// </summary>
        public CommonLoginAuthenticator() : base()
        {
            HostUri = string.Empty;
            RestApiVersion = 1;
            TimeOut = 0;
            IsBusy = false;
            LoginType = CommonLoginTypes.Undefined;
        }

        /* Properties */
        public string HostUri
        {
            get
            {
                return _hostUri;
            }

            set
            {
                // A malformed value is dropped silently and the previous host stays. A valid one
                // loses its trailing slashes and is lower-cased, so hosts that differ only in case
                // or trailing slash give the same key to RefreshToken.Reset.
                if (Uri.IsWellFormedUriString(value, UriKind.Absolute))
                {
                    _hostUri = value.TrimEnd('/').ToLowerInvariant();
                }
            }
        }

        public long RestApiVersion { get; set; }

        public long TimeOut { get; set; }

        public bool IsBusy { get; private set; }

        public long ClientProcId { get; set; }

        /// <summary>
        /// These three values can only be written from outside. A non-empty PublicKey makes Execute
        /// encrypt the token it returns.
        /// </summary>
        public string AppID { internal get; set; }
        public string PublicKey { internal get; set; }
        public string Reserved { internal get; set; }

        public CommonLoginTypes LoginType
        {
            get
            {
                return _loginType;
            }

            set
            {
                _loginType = value;
            }
        }

        public string AppCookie { private get; set; }

        public DateTime TokenExpiry { get; private set; }

        /// <summary>
        /// Execute never clears these two at its start, so a successful call can leave the error
        /// from an earlier call in place.
        /// </summary>
        public long LastErrorCode { get; private set; }
        public string LastError { get; private set; }

        /* Methods */
        public string Execute()
        {
            string token = "";

            if (IsBusy)
            {
                Logger.LogMessage("authenticator is busy");
                return null;
            }

            if (AppCookie != MiscUtility.RestoreString("C2E29CA5A333CBEB50C4A6EC535FEEC3"))
            {
                Logger.LogMessage("caller is not supported");
                return null;
            }

            try
            {
                IsBusy = true;

                var clientProc = IWorkProcess.GetProcessById((int)ClientProcId);
                ClientProcName = clientProc?.ProcessName;
                if (string.IsNullOrEmpty(ClientProcName))
                {
                    Logger.LogMessage("cannot identify caller process");
                    IsBusy = false;
                    return null;
                }
                int currentProcessId = IWorkProcess.GetCurrentProcess().Id;
                // Only a prefix of AppID is logged. A 12-character id logs its first 8 characters
                // followed by "-...". An id of 8 characters or fewer logs as empty.
                Logger.LogMessage(string.Format("[{0}] auth request from proc {1} <{2}>, login: {3}, appId: {4}, host: {5}",
                    currentProcessId, ClientProcName, ClientProcId, LoginType, (!string.IsNullOrEmpty(AppID) && AppID.Length > 8) ? AppID.Substring(0, 8) + "-..." : "", HostUri));

                WLoginAgentBase loginAgent = GetAutoLoginAgent();
                loginAgent.ResetStatus();
                if (loginAgent.GetRefreshToken())
                {
                    LoginType = loginAgent.LoginType;

                    DateTime expiry;
                    bool authenticated;
                    token = loginAgent.GetAppToken(ClientProcName, out expiry, out authenticated);
                    // The first token is thrown away and the sequence runs once more against a
                    // reset refresh token. The second result is kept even if it again reports
                    // authenticated.
                    if (authenticated)
                    {
                        token = "";

                        RefreshToken.Reset(HostUri);
                        if (loginAgent.GetRefreshToken())
                        {
                            LoginType = loginAgent.LoginType;
                            token = loginAgent.GetAppToken(ClientProcName, out expiry, out authenticated);
                            if (string.IsNullOrEmpty(token))
                            {
                                LastErrorCode = loginAgent.LastErrorCode;
                                LastError = loginAgent.LastError;
                            }
                        }
                        else
                        {
                            LastErrorCode = loginAgent.LastErrorCode;
                            LastError = loginAgent.LastError;
                        }
                    }
                    TokenExpiry = expiry;

                    if (!string.IsNullOrEmpty(this.PublicKey))
                    {
                        token = EncryptToken(token, this.PublicKey);
                    }
                }
                else
                {
                    LastErrorCode = loginAgent.LastErrorCode;
                    LastError = loginAgent.LastError;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage(string.Format("Unexpected error encounted, {0} - {1}", ex.Message, ex.StackTrace));
                LastErrorCode = 1;
                LastError = ex.Message;
                token = "";
            }
            finally
            {
                IsBusy = false;
            }

            return token;
        }

        /* private */
        private WLoginAgentBase GetAutoLoginAgent()
        {
            WLoginAgentBase loginAgent = LoginAgent;
            if ((loginAgent != null) && (loginAgent is WAuto2LoginAgent))
            {
                RefreshToken.Reset(this._hostUri);
                LoginAgent = null;
                loginAgent = null;
            }
            if (loginAgent == null)
            {
                loginAgent = WLoginAgentFactory.CreateAutoAgent(_loginType);
                loginAgent.HostUri = _hostUri;
                LoginAgent = loginAgent;
            }

            loginAgent.SilentLogin = _silentLogin;
            return loginAgent;
        }
    }

}

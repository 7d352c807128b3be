using System;
using System.Net;
using weldaVo.Utilities;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Agent that registered applications can hand new client and extension IDs.
    /// </summary>
    internal interface IWRegisteredAgent
    {
        void UpdateRegisteredIDs(string client, string extension);
    }

    /// <summary>
    /// Base of the login agents: gets a refresh token for HostUri (the agent's own login when no
    /// token is kept for the host) and exchanges it for an application token.
    /// </summary>
    internal abstract class WLoginAgentBase
    {
        protected CommonLoginTypes _loginType = CommonLoginTypes.Undefined;

        private string _hostUri = string.Empty;
        private long _timeOut;
        private bool _silentLogin;

        internal CommonLoginTypes LoginType
        {
            get { return _loginType; }
        }

        internal string HostUri
        {
            get { return _hostUri; }
            set { SetHostUri(value); }
        }

        internal long TimeOut
        {
            get { return _timeOut; }
            set { SetTimeOut(value); }
        }

        internal bool SilentLogin
        {
            get { return _silentLogin; }
            set { SetSilentLogin(value); }
        }

        protected internal virtual int LastErrorCode { get; protected set; }

        protected internal virtual string LastError { get; protected set; }

        protected internal virtual bool LoginCancelled { get; protected set; }

        protected internal virtual void SetHostUri(string v)
        {
            _hostUri = v;
        }

        protected internal virtual void SetTimeOut(long v)
        {
            _timeOut = v;
        }

        protected internal virtual void SetSilentLogin(bool v)
        {
            _silentLogin = v;
        }

        /// <summary>
        /// True when a refresh token is kept for the host or the agent's login got one.
        /// </summary>
        internal bool GetRefreshToken()
        {
            RefreshToken rtoken = new RefreshToken(HostUri);
            if (!string.IsNullOrEmpty(rtoken.Token))
            {
                return true;
            }

            return GetRefreshToken(rtoken);
        }

        protected abstract bool GetRefreshToken(RefreshToken rtoken);

        /// <summary>
        /// Application login with the host's refresh token; revoked is set when the server no
        /// longer accepts the refresh token.
        /// </summary>
        internal virtual string GetAppToken(string appName, out DateTime tokenExpiry, out bool revoked)
        {
            tokenExpiry = DateTime.MinValue;
            revoked = false;

            RefreshToken rtoken = new RefreshToken(HostUri);
            WRestLogin.JsonAppLoginOutput output;
            int returnCode = WRestLogin.ApplicationLogin(HostUri, appName, rtoken.Token, out output);
            if (returnCode != (int)HttpStatusCode.OK)
            {
                LastErrorCode = returnCode;
                LastError = WRestLogin.LastError;
                if (returnCode == (int)HttpStatusCode.Unauthorized ||
                    returnCode == (int)HttpStatusCode.BadRequest ||
                    returnCode == (int)HttpStatusCode.ProxyAuthenticationRequired)
                {
                    Logger.LogMessage(string.Format("refresh token revoked (return code: {0})", returnCode));
                    revoked = true;
                }

                return string.Empty;
            }

            tokenExpiry = IWorkDateTime.Now().AddSeconds(output.MaxAge);
            Logger.LogMessage(string.Format("app: {0}, token length: {1}, expiry: {2}", appName, output.AuthToken == null ? 0 : output.AuthToken.Length, tokenExpiry));

            return output.AuthToken;
        }

        internal virtual void ResetStatus()
        {
            LastErrorCode = 0;
            LastError = string.Empty;
            LoginCancelled = false;
        }

        internal virtual void LogoutApp(string appToken)
        {
            int returnCode = WRestLogin.ApplicationLogout(HostUri, appToken);
            Logger.LogMessage(string.Format("application logout from {0}, return code: {1}", HostUri, returnCode));
        }

        internal virtual void UpdateReusedAgent(params object[] agentParams)
        {
        }

        /// <summary>
        /// The user's preference for the host decides first; otherwise the server's pre-login
        /// capabilities must name the type.
        /// </summary>
        protected virtual bool IsLoginTypeSupported(CommonLoginTypes t)
        {
            int preference = GetLoginTypePreference(t);
            if (preference == 1)
            {
                return true;
            }
            if (preference == 0)
            {
                return false;
            }

            WRestLogin.JsonApiOutput apiOutput;
            if (WRestLogin.PreLoginApi(HostUri, out apiOutput) != (int)ApiReturnCode.HttpStatus_OK ||
                apiOutput?.Data?.Capabilities == null)
            {
                return false;
            }

            foreach (string capability in apiOutput.Data.Capabilities)
            {
                if (string.Compare(capability, t.ToString(), true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 1 when the host's preferred login type is t, 0 when another type is preferred, -1 when
        /// no preference is kept.
        /// </summary>
        protected int GetLoginTypePreference(CommonLoginTypes t)
        {
            string host;
            try
            {
                host = new Uri(HostUri).DnsSafeHost;
            }
            catch (Exception)
            {
                return -1;
            }

            CommonLoginTypes preferred = WLoginOptions.GetPreferredLoginType(host);
            if (preferred == CommonLoginTypes.Undefined)
            {
                return -1;
            }

            return preferred == t ? 1 : 0;
        }
    }
}

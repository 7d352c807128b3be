using System;
using System.Net;
using System.IdentityModel.Tokens;
using System.Security.Principal;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Explicit login that signs in as a virtual (not domain) user only.
    /// </summary>
    internal class WVirtualLoginAgent : WExplicitLoginAgent
    {
        internal WVirtualLoginAgent()
        {
            _loginType = CommonLoginTypes.Virtual;
        }

        protected override bool GetRefreshToken(RefreshToken rtoken, string user, string pwd)
        {
            return rtoken.FromCredential(user, pwd);
        }
    }

    /// <summary>
    /// Explicit login that signs in as a network (domain) user only.
    /// </summary>
    internal class WNetworkLoginAgent : WExplicitLoginAgent
    {
        internal WNetworkLoginAgent()
        {
            _loginType = CommonLoginTypes.Network;
        }

        protected override bool GetRefreshToken(RefreshToken rtoken, string user, string pwd)
        {
            return rtoken.FromNetworkCredential(user, pwd);
        }
    }

    /// <summary>
    /// Silent login with a Kerberos ticket of the signed-in Windows user for the server's
    /// IMDMSSVC service.
    /// </summary>
    internal class WKerberosLoginAgent : WLoginAgentBase
    {
        internal WKerberosLoginAgent()
        {
            _loginType = CommonLoginTypes.Kerberos;
        }

        protected override bool GetRefreshToken(RefreshToken rtoken)
        {
            try
            {
                string host = new Uri(HostUri).DnsSafeHost;
                var tokenProvider = IWorkKerberosSecurityTokenProvider.CreateInstance(
                    string.Format(WConstants.ADFS.FORMAT_KERBEROS_SERVICE, host),
                    TokenImpersonationLevel.Identification,
                    CredentialCache.DefaultNetworkCredentials);

                var ticket = tokenProvider?.GetToken(TimeSpan.FromMinutes(1)) as KerberosRequestorSecurityToken;
                if (ticket == null)
                {
                    LastErrorCode = 1;
                    LastError = "no kerberos ticket";
                    return false;
                }

                if (rtoken.FromKerberosToken(Convert.ToBase64String(ticket.GetRequest())))
                {
                    return true;
                }

                LastErrorCode = rtoken.LastReturnCode;
                LastError = rtoken.LastRequestResponse;
                Logger.LogMessage(string.Format("agent failed to get {0}, host: {1}", WConstants.ADFS.KEYWORD_REFRESH_TOKEN, HostUri));
            }
            catch (Exception e)
            {
                Logger.LogMessage("failed to get kerberos token: " + e.Message);
                LastErrorCode = 1;
                LastError = e.Message;
            }

            return false;
        }
    }

    /// <summary>
    /// Trusted login: the Windows user's own Kerberos ticket.
    /// </summary>
    internal class WTrustedLoginAgent : WKerberosLoginAgent
    {
        internal WTrustedLoginAgent()
        {
            _loginType = CommonLoginTypes.Trusted;
        }
    }

    /// <summary>
    /// SAML login: the login form follows the server's sign-in page to the identity provider and
    /// catches the SAML response posted back.
    /// </summary>
    internal class WSamlLoginAgent : WLoginAgentBase
    {
        internal WSamlLoginAgent()
        {
            _loginType = CommonLoginTypes.Saml;
        }

        protected override bool GetRefreshToken(RefreshToken rtoken)
        {
            if (SilentLogin)
            {
                LastErrorCode = 2;
                return false;
            }

            bool success = false;
            using (IfWLoginMonitor monitor = WLoginMonitor.CreateInstance())
            {
                monitor.Start();

                IViewSamlLoginForm loginForm = SamlLoginForm.CreateInstance();
                loginForm.LoginUrl = HostUri.TrimEnd('/') + "/login/saml.html";
                loginForm.Timeout = (int)TimeOut;
                loginForm.UserClosed = false;
                loginForm.SAML = string.Empty;

                loginForm.ShowDialog();
                LoginCancelled = loginForm.UserClosed;

                if (!string.IsNullOrEmpty(loginForm.SAML))
                {
                    success = rtoken.FromSamlToken(loginForm.SAML);
                    if (!success)
                    {
                        LastErrorCode = rtoken.LastReturnCode;
                        LastError = rtoken.LastRequestResponse;
                        Logger.LogMessage(string.Format("agent failed to get {0}, host: {1}", WConstants.ADFS.KEYWORD_REFRESH_TOKEN, HostUri));
                    }
                }
                else if (LoginCancelled)
                {
                    Logger.LogMessage("user cancelled login dialog");
                }
                else
                {
                    LastErrorCode = 1;
                    Logger.LogMessage(string.Format("agent failed to get {0}, host: {1}", "saml token", HostUri));
                }

                (loginForm as IDisposable)?.Dispose();
                monitor.Stop();
            }

            return success;
        }
    }
}

using System;
using System.Collections.Generic;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// The refresh token of one host. Tokens are kept per host for the life of the process, so
    /// every authenticator in the process finds the token an earlier login got.
    /// </summary>
    internal class RefreshToken
    {
        private class Entry
        {
            public string Token;
            public string UserEmail;
        }

        private static readonly Dictionary<string, Entry> _tokens = new Dictionary<string, Entry>();

        public RefreshToken(string hostUrl)
        {
            HostUrl = hostUrl;
            LastRequestResponse = string.Empty;

            lock (_tokens)
            {
                Entry entry;
                if (_tokens.TryGetValue(Key(hostUrl), out entry))
                {
                    Token = entry.Token;
                    UserEmail = entry.UserEmail;
                }
            }
        }

        public string HostUrl { get; private set; }

        public string Token { get; private set; }

        public string UserEmail { get; private set; }

        public int LastReturnCode { get; private set; }

        public string LastRequestResponse { get; private set; }

        /// <summary>
        /// Forgets the refresh token kept for the host.
        /// </summary>
        public static void Reset(string hostUrl)
        {
            lock (_tokens)
            {
                _tokens.Remove(Key(hostUrl));
            }
        }

        /// <summary>
        /// Virtual user login.
        /// </summary>
        public bool FromCredential(string user, string password)
        {
            string token;
            return Done(WRestLogin.VirtualLogin(HostUrl, user, password, out token), token);
        }

        /// <summary>
        /// Network (domain) user login.
        /// </summary>
        public bool FromNetworkCredential(string user, string password)
        {
            string token;
            return Done(WRestLogin.NetworkLogin(HostUrl, user, password, out token), token);
        }

        public bool FromSamlToken(string saml)
        {
            string token;
            return Done(WRestLogin.SamlLogin(HostUrl, saml, out token), token);
        }

        public bool FromKerberosToken(string kerberosToken)
        {
            string token;
            return Done(WRestLogin.KerberosLogin(HostUrl, kerberosToken, out token), token);
        }

        /// <summary>
        /// Exchanges the authorization code the OAuth2 listener received.
        /// </summary>
        public bool FromOauthCode(IWOauth2 oauth)
        {
            string token;
            string accessToken;
            return Done(WRestLogin.OauthLogin(HostUrl, oauth, out token, out accessToken), token);
        }

        /// <summary>
        /// Replaces the kept token with the one the server sent back.
        /// </summary>
        public void UpdateToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return;
            }

            Token = token;
            Store();
        }

        private bool Done(int returnCode, string token)
        {
            LastReturnCode = returnCode;
            if (returnCode != 200 || string.IsNullOrEmpty(token))
            {
                LastRequestResponse = WRestLogin.LastError;
                return false;
            }

            Token = token;
            LastRequestResponse = string.Empty;

            // the signed-in user's email, a hint for later logins
            WRestLogin.JsonApiOutput api;
            string response;
            if (WRestLogin.PostLoginApi(HostUrl, token, out api, out response) == 200 && !string.IsNullOrEmpty(api?.Data?.User?.Email))
            {
                UserEmail = api.Data.User.Email;
                WLoginOptions.PersistRefreshToken(this);
            }

            Store();
            return true;
        }

        private void Store()
        {
            lock (_tokens)
            {
                _tokens[Key(HostUrl)] = new Entry { Token = Token, UserEmail = UserEmail };
            }
        }

        private static string Key(string hostUrl)
        {
            return (hostUrl ?? string.Empty).TrimEnd('/').ToLowerInvariant();
        }
    }
}

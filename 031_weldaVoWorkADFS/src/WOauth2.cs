using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// OAuth2 authorization code flow (with PKCE) of a registered client.
    /// </summary>
    internal interface IWOauth2
    {
        string Code { get; }
        string LastError { get; }
        event EventHandler AuthComplete;
        void StartListener(string userEmail);
        void StopListener();
        string GetAuthorizationUrl(string hostUri);
        string GetRefreshTokenRequestBody();
    }

    /// <summary>
    /// Listens on 127.0.0.1 for the authorization server's redirect, which brings the code.
    /// </summary>
    internal class WOauth2 : IWOauth2
    {
        private HttpListener _listener;
        private readonly string _state;
        private readonly string _codeVerifier;
        private string _userEmail;

        public static Func<string, IWOauth2> CreateInstance { get; set; } = (clientID) => new WOauth2(clientID);

        public WOauth2(string clientID)
        {
            ClientID = clientID;
            _state = Base64Url(RandomBytes(16));
            _codeVerifier = Base64Url(RandomBytes(32));
        }

        public string ClientID { get; private set; }

        public string RedirectUri { get; private set; }

        public string Code { get; private set; }

        public string LastError { get; private set; }

        public event EventHandler AuthComplete;

        public void StartListener(string userEmail)
        {
            _userEmail = userEmail;

            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();

            RedirectUri = string.Format("http://127.0.0.1:{0}/", port);
            _listener = new HttpListener();
            _listener.Prefixes.Add(RedirectUri);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, _listener);
        }

        public void StopListener()
        {
            var listener = _listener;
            _listener = null;
            if (listener != null)
            {
                try
                {
                    listener.Close();
                }
                catch (Exception e)
                {
                    Logger.Debug("stop listener: " + e.Message);
                }
            }
        }

        public string GetAuthorizationUrl(string hostUri)
        {
            string challenge = Base64Url(SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(_codeVerifier)));

            var url = new StringBuilder();
            url.AppendFormat("{0}/{1}", hostUri.TrimEnd('/'), WConstants.Rest.OP_OAUTH2_AUTHORIZE);
            url.Append("?response_type=code");
            url.AppendFormat("&client_id={0}", Uri.EscapeDataString(ClientID));
            url.AppendFormat("&redirect_uri={0}", Uri.EscapeDataString(RedirectUri ?? string.Empty));
            url.AppendFormat("&scope={0}", WConstants.OAUTH2.SCOPE_USER);
            url.AppendFormat("&state={0}", _state);
            url.AppendFormat("&code_challenge={0}", challenge);
            url.AppendFormat("&code_challenge_method={0}", WConstants.OAUTH2.CODE_CHALLENGE_METHOD);
            if (!string.IsNullOrEmpty(_userEmail))
            {
                url.AppendFormat("&login_hint={0}", Uri.EscapeDataString(_userEmail));
            }

            return url.ToString();
        }

        public string GetRefreshTokenRequestBody()
        {
            return string.Format("grant_type=authorization_code&code={0}&redirect_uri={1}&client_id={2}&code_verifier={3}",
                Uri.EscapeDataString(Code ?? string.Empty), Uri.EscapeDataString(RedirectUri ?? string.Empty),
                Uri.EscapeDataString(ClientID), _codeVerifier);
        }

        private void OnRequest(IAsyncResult ar)
        {
            var listener = (HttpListener)ar.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
            }
            catch (Exception)
            {
                return;   // listener stopped
            }

            var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
            string code = query[WConstants.OAUTH2.KEYWORD_CODE];
            string state = query[WConstants.OAUTH2.KEYWORD_STATE];

            bool done = true;
            if (!string.IsNullOrEmpty(query["error"]))
            {
                LastError = string.Format("{0} {1}", query["error"], query["error_description"]).Trim();
            }
            else if (!string.IsNullOrEmpty(code) && state == _state)
            {
                Code = code;
            }
            else
            {
                done = false;   // not the authorization response
            }

            byte[] page = Encoding.UTF8.GetBytes("<html><head><title>weldaVo Work</title></head><body>" +
                (done ? (Code != null ? "Signed in. You can close this window." : "Sign-in failed.") : "") + "</body></html>");
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.ContentLength64 = page.Length;
            context.Response.OutputStream.Write(page, 0, page.Length);
            context.Response.Close();

            if (done)
            {
                AuthComplete?.Invoke(this, EventArgs.Empty);
            }
            else if (_listener == listener)
            {
                listener.BeginGetContext(OnRequest, listener);
            }
        }

        private static byte[] RandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return bytes;
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}

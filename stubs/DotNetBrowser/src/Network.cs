// Stand-in for DotNetBrowser's network layer: NetworkService, NetworkDelegate, RequestParams,
// BeforeURLRequestParams, AuthRequiredParams, and the request a browser sends (DotNetBrowser.Net).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DotNetBrowser
{
    /// <summary>Gets a say on every request a browser of the context sends.</summary>
    public interface NetworkDelegate
    {
        void OnBeforeURLRequest(BeforeURLRequestParams parameters);

        /// <summary>Return true to cancel the request, false to go on with the Username/Password set.</summary>
        bool OnAuthRequired(AuthRequiredParams parameters);
    }

    public class DefaultNetworkDelegate : NetworkDelegate
    {
        public virtual void OnBeforeURLRequest(BeforeURLRequestParams parameters) { }

        public virtual bool OnAuthRequired(AuthRequiredParams parameters) { return true; }
    }

    public class NetworkService : IDisposable
    {
        public NetworkDelegate NetworkDelegate { get; set; }

        /// <summary>Comma-separated servers that get the signed-in user's own credentials.</summary>
        public string ServerWhiteList { get; set; }

        internal bool IsWhiteListed(Uri uri)
        {
            if (string.IsNullOrEmpty(ServerWhiteList)) return false;
            foreach (string entry in ServerWhiteList.Split(',', ';'))
            {
                string e = entry.Trim();
                if (e.Length == 0) continue;
                Uri server;
                if (Uri.TryCreate(e, UriKind.Absolute, out server) ? string.Equals(server.Host, uri.Host, StringComparison.OrdinalIgnoreCase)
                    : uri.Host.EndsWith(e.TrimStart('*'), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public void Dispose() { }
    }

    public class RequestParams
    {
        internal RequestParams(string url, string method)
        {
            Url = url;
            Method = method;
        }

        public string Url { get; private set; }
        public string Method { get; private set; }
    }

    public class BeforeURLRequestParams : RequestParams
    {
        internal BeforeURLRequestParams(string url, string method, PostData postData) : base(url, method)
        {
            PostData = postData;
        }

        public PostData PostData { get; private set; }
    }

    public class AuthRequiredParams
    {
        internal AuthRequiredParams(string url, bool isProxy, string realm)
        {
            Url = url;
            IsProxy = isProxy;
            Realm = realm;
        }

        public string Url { get; private set; }
        public bool IsProxy { get; private set; }
        public string Realm { get; private set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}

namespace DotNetBrowser.Net
{
    /// <summary>One page load: asks the context's network delegate, sends the request, answers
    /// authentication challenges through the delegate and follows redirects.</summary>
    public class NetworkRequest
    {
        private readonly NetworkService _service;
        private readonly CookieStorage _cookies;
        private string _url;
        private PostData _post;
        private readonly string _extraHeaders;

        internal NetworkRequest(NetworkService service, CookieStorage cookies, string url, string postData, string extraHeaders)
        {
            _service = service;
            _cookies = cookies;
            _url = url;
            _post = PostData.Parse(postData);
            _extraHeaders = extraHeaders;
        }

        public string ResponseUrl { get; private set; }
        public string ResponseText { get; private set; }

        /// <summary>False when the network delegate cancelled the request.</summary>
        public bool Run()
        {
            ICredentials credentials = null;
            for (int hop = 0; hop < 20; hop++)
            {
                var uri = new Uri(_url);
                string method = _post != null ? "POST" : "GET";
                _service.NetworkDelegate?.OnBeforeURLRequest(new BeforeURLRequestParams(_url, method, _post));

                WebRequest request = WebRequest.Create(uri);
                request.Method = method;
                var http = request as HttpWebRequest;
                if (http != null)
                {
                    http.AllowAutoRedirect = false;
                    http.CookieContainer = _cookies.Container;
                    http.UserAgent = "Mozilla/5.0 DotNetBrowser";
                    if (credentials != null) http.Credentials = credentials;
                    else if (_service.IsWhiteListed(uri)) http.UseDefaultCredentials = true;
                    foreach (string line in (_extraHeaders ?? "").Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0) http.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                }
                if (_post != null)
                {
                    byte[] body = _post.GetBytes();
                    request.ContentType = _post is FormData ? "application/x-www-form-urlencoded" : "text/plain";
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                }

                WebResponse response;
                try
                {
                    response = request.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse r &&
                    (r.StatusCode == HttpStatusCode.Unauthorized || r.StatusCode == HttpStatusCode.ProxyAuthenticationRequired))
                {
                    bool isProxy = r.StatusCode == HttpStatusCode.ProxyAuthenticationRequired;
                    string realm = r.Headers[isProxy ? "Proxy-Authenticate" : "WWW-Authenticate"];
                    r.Close();
                    var auth = new AuthRequiredParams(_url, isProxy, realm);
                    NetworkDelegate d = _service.NetworkDelegate ?? new DefaultNetworkDelegate();
                    if (d.OnAuthRequired(auth) || string.IsNullOrEmpty(auth.Username)) return false;
                    credentials = new NetworkCredential(auth.Username, auth.Password);
                    continue;
                }

                using (response)
                {
                    var httpResponse = response as HttpWebResponse;
                    if (httpResponse != null)
                        foreach (Cookie c in httpResponse.Cookies) _cookies.Add(c);
                    int status = httpResponse != null ? (int)httpResponse.StatusCode : 200;
                    string location = response.Headers["Location"];
                    if (status >= 300 && status < 400 && !string.IsNullOrEmpty(location))
                    {
                        _url = new Uri(uri, location).AbsoluteUri;
                        if (status != 307 && status != 308) _post = null;
                        continue;
                    }
                    ResponseUrl = response.ResponseUri.AbsoluteUri;
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8, true))
                        ResponseText = reader.ReadToEnd();
                    return true;
                }
            }
            throw new WebException("too many redirects", WebExceptionStatus.ProtocolError);
        }
    }
}

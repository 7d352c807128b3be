using System;
using System.IO;
using System.Net;
using System.Text;
using weldaVo.Utilities;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// One HTTP request to the REST service. The auth token travels in the X-Auth-Token header (and
  /// as a cookie for Domain when set); a token the server sends back in that header replaces it.
  /// A status other than 2xx does not throw: LastReturnCode holds it and the response text holds
  /// the server's error body.
  /// </summary>
  public class WHttpRequest : WApiBase
  {
    /// <summary>
    /// Header carrying the auth token.
    /// </summary>
    public const string AUTH_TOKEN_HEADER = "X-Auth-Token";

    internal WHttpRequest(string method, string contentType)
    {
      Method = method;
      ContentType = contentType;
    }

    /// <summary>
    /// HTTP method.
    /// </summary>
    protected string Method
    {
      get; set;
    }

    /// <summary>
    /// Content type of the request body.
    /// </summary>
    protected string ContentType
    {
      get; set;
    }

    /// <summary>
    /// false for anonymous calls (login); otherwise a request without a token is refused.
    /// </summary>
    public bool AuthTokenRequired
    {
      get; set;
    } = true;

    /// <summary>
    /// Auth token sent with the request; after the call, the token the server returned, if any.
    /// </summary>
    public string AuthToken
    {
      get; set;
    }

    /// <summary>
    /// Host the auth token cookie belongs to.
    /// </summary>
    public string Domain
    {
      get; set;
    }

    /// <summary>
    /// Follow redirects (false keeps the Location header in RedirectUrl).
    /// </summary>
    protected bool AllowAutoRedirect
    {
      get; set;
    } = true;

    /// <summary>
    /// Location header of the last response.
    /// </summary>
    public string RedirectUrl
    {
      get; protected set;
    }

    /// <summary>
    /// Sends the request without a body.
    /// </summary>
    public int Execute(string uri, ref string response)
    {
      return Execute(uri, null, ref response);
    }

    /// <summary>
    /// Sends the request with the body given (null for none); response gets the response text.
    /// </summary>
    public int Execute(string uri, string body, ref string response)
    {
      byte[] data = (body == null) ? null : Encoding.UTF8.GetBytes(body);
      using (MemoryStream ms = new MemoryStream())
      {
        Send(uri, data, ms);
        response = Encoding.UTF8.GetString(ms.ToArray());
      }
      LastResponse = response;
      if (LastReturnCode < 200 || LastReturnCode > 299)
      {
        LastRequestError = response;
      }
      return LastReturnCode;
    }

    /// <summary>
    /// Sends the request and copies the response body to output. Returns the HTTP status code.
    /// </summary>
    internal int Send(string uri, byte[] body, Stream output)
    {
      ClearStatus();
      RedirectUrl = null;

      if (AuthTokenRequired && string.IsNullOrEmpty(AuthToken))
      {
        throw new InvalidOperationException("auth token required");
      }

      HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
      req.Method = Method;
      req.AllowAutoRedirect = AllowAutoRedirect;
      req.Accept = "application/json";
      if (!string.IsNullOrEmpty(AuthToken))
      {
        req.Headers[AUTH_TOKEN_HEADER] = AuthToken;
        if (!string.IsNullOrEmpty(Domain))
        {
          req.CookieContainer = new CookieContainer();
          req.CookieContainer.Add(new Cookie(AUTH_TOKEN_HEADER, AuthToken, "/", Domain));
        }
      }

      if (body != null)
      {
        req.ContentType = ContentType;
        req.ContentLength = body.Length;
        using (Stream s = req.GetRequestStream())
        {
          s.Write(body, 0, body.Length);
        }
      }
      else if (Method != "GET" && Method != "DELETE")
      {
        req.ContentLength = 0;
      }

      HttpWebResponse rsp = null;
      try
      {
        try
        {
          rsp = (HttpWebResponse)req.GetResponse();
        }
        catch (WebException ex) when (ex.Response is HttpWebResponse)
        {
          // An error status still carries a body, which the caller reads as the error.
          rsp = (HttpWebResponse)ex.Response;
        }

        LastReturnCode = (int)rsp.StatusCode;
        RedirectUrl = rsp.Headers[HttpResponseHeader.Location];
        string token = rsp.Headers[AUTH_TOKEN_HEADER];
        if (!string.IsNullOrEmpty(token))
        {
          AuthToken = token;
        }

        using (Stream s = rsp.GetResponseStream())
        {
          if (s != null)
          {
            s.CopyTo(output);
          }
        }
      }
      catch (Exception ex)
      {
        LastRequestException = ex;
        LastRequestError = ex.Message;
        Log.Debug(string.Format("{0} {1} failed: {2}", Method, uri, ex.Message));
        throw;
      }
      finally
      {
        rsp?.Close();
      }

      return LastReturnCode;
    }
  }
}

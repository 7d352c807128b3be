using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Diagnostics;
using System.Net.Sockets;

// a connector class, which delegates IWorkConnector for those methods related to drive, especially LocalRestUrl property.
namespace weldaVo.Work.RestServices
{
  public class WRestDriveConnector: IWRestConnector, IWDriveConnector
  {
    /// <summary>
    /// Loopback default for the local agent, used when the registry has no override.
    /// </summary>
    private const string DRIVE_HOST = "127.0.0.1";
    /// <summary>
    /// Default port, taken only when local_rest_url is absent from the registry.
    /// </summary>
    private const int DRIVE_PORT = 8010;

    private IWRestConnector InnerConnector
    {
      get; set;
    }
    private string _localRestUrl = string.Empty;

    public WRestDriveConnector(IWRestConnector c)
    {
      if (c == null)
      {
        // Most members forward to or depend on the inner connector, so a null one is refused up
        // front.
        throw new ArgumentNullException("null inner IWRestConnector object");
      }
      else
      {
        InnerConnector = c;
      }
    }

    public bool IsDriveRunning
    {
      get
      {
        Log.TraceEnter();
        bool result = false;

        Stopwatch sw = new Stopwatch();
        sw.Start();

        using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
          // LocalRestUrl must parse as an absolute URI, or the constructor throws and this
          // property fails instead of returning false.
          Uri uri = new Uri(LocalRestUrl);
          // Only the host and port are used; the scheme and path are ignored for this check.
          IAsyncResult ar = socket.BeginConnect(uri.Host, uri.Port, null, null);
          // Waits at most 5000 ms; the wait result is not checked, Connected decides.
          ar.AsyncWaitHandle.WaitOne(5000, false);
          result = socket.Connected;
          if (socket.Connected)
          {
            // Disconnect is called only when connected, since calling it on an unconnected socket
            // throws.
            socket.Disconnect(true);
          }
        }

        sw.Stop();
        Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

        Log.TraceExit(string.Format("{0}", result));
        return result;
      }
    }
    /// <summary>
    /// LocalRestUrl
    /// </summary>
    public string LocalRestUrl
    {
      get
      {
        // Cached after the first read, so a registry change is not seen by this instance. An empty
        // registry value leaves the cache empty and forces another read next time.
        if (string.IsNullOrEmpty(_localRestUrl))
        {
          _localRestUrl = string.Format("http://{0}:{1}", DRIVE_HOST, DRIVE_PORT);
          // Read-only open of the current user's key; a missing key gives null and the default
          // stays.
          using (IfIWorkRegistryKey key = IWorkRegistry.CurrentUser().OpenSubKey(@"Software\weldaVo\Drive", false))
          {
            object value = key?.GetValue("local_rest_url", null);
            if (value != null)
            {
              // Trimmed so stray spaces in the registry value do not break URI parsing.
              _localRestUrl = value.ToString().Trim();
            }
          }
        }

        return _localRestUrl;
      }
    }

    /// <summary>
    /// ServerUrl property getter and setter.
    /// </summary>
    public string ServerUrl { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// RestUrl property getter and setter.
    /// </summary>
    public string RestUrl { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// Customer REST endpoint.
    /// <para>Getter return value: LocalRestUrl concatenated with the path and query of InnerConnector.CustomerRestEndPoint, where "/work/api/" is replaced by "/api/".</para>
    /// </summary>
    public string CustomerRestEndPoint
    {
      get
      {
        Uri uri = new Uri(InnerConnector.CustomerRestEndPoint);
        return this.LocalRestUrl + uri.PathAndQuery.Replace("/work/api/", "/api/");
      }

      // Read-only here; the value always derives from the inner connector.
      set => throw new NotSupportedException();
    }
    /// <summary>
    /// Token
    /// </summary>
    public object Token { get { return InnerConnector.Token; } set { InnerConnector.Token = value; } }
    /// <summary>
    /// ExtensionID
    /// </summary>
    public string ExtensionID { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// LastHttpStatusCode
    /// </summary>
    public int LastHttpStatusCode { get => throw new NotSupportedException(); }
    /// <summary>
    /// UserID
    /// </summary>
    public string UserID { get => throw new NotSupportedException(); }
    /// <summary>
    /// CustomerID
    /// </summary>
    public string CustomerID { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// LoginUser
    /// </summary>
    public IWUser LoginUser { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// Domain
    /// </summary>
    public string Domain { get { return InnerConnector.Domain; } }
    /// <summary>
    /// LoginType
    /// </summary>
    public IWEnumLoginType LoginType { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// Databases
    /// </summary>
    public string[] Databases { get => throw new NotSupportedException(); }
    /// <summary>
    /// FarDatabases
    /// </summary>
    public string[] FarDatabases { get => throw new NotSupportedException(); }
    /// <summary>
    /// LastErrorCode
    /// </summary>
    public int LastErrorCode { get => throw new NotSupportedException(); }
    /// <summary>
    /// LastError
    /// </summary>
    public string LastError { get => throw new NotSupportedException(); }
    /// <summary>
    /// LastException
    /// </summary>
    public Exception LastException { get => throw new NotSupportedException(); }
    /// <summary>
    /// TokenExpires
    /// </summary>
    public DateTime TokenExpires { get { return DateTime.MinValue; } set { } }
    /// <summary>
    /// RestAPIVersion
    /// </summary>
    public Version RestAPIVersion { get => throw new NotSupportedException(); }
    /// <summary>
    /// AppUrl
    /// </summary>
    public string AppUrl { get => throw new NotSupportedException(); }
    /// <summary>
    /// AutoLogin
    /// </summary>
    /// <param name="bSilentLogin"></param>
    /// <returns></returns>
    public int AutoLogin(bool bSilentLogin = false) => throw new NotSupportedException();
    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="serverUrl"></param>
    /// <returns></returns>
    public int Initialize(string serverUrl) => throw new NotSupportedException();
    /// <summary>
    /// Logout
    /// </summary>
    public void Logout() => throw new NotSupportedException();
    /// <summary>
    /// RefreshToken
    /// </summary>
    public void RefreshToken() => throw new NotSupportedException();
    /// <summary>
    /// TokenExpired
    /// </summary>
    /// <returns></returns>
    public bool TokenExpired() => throw new NotSupportedException();

    /// <summary>
    /// ReloginDisallowed
    /// </summary>
    public bool ReloginDisallowed { get { return InnerConnector.ReloginDisallowed; } set { InnerConnector.ReloginDisallowed = value; } }

    /// <summary>
    /// factory delegate.
    /// </summary>
    public static Func<IWRestConnector, IWDriveConnector> CreateInstance = (innerConnector) => {
      // Assignable static so a different drive connector can be plugged in; the default throws on
      // a null inner connector.
      return new WRestDriveConnector(innerConnector);
    };
  }
}

using System;
using weldaVo.IWInterfaces;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// IWRestConnector over a REST client (IiClientV2): endpoint, token, user and login calls are
  /// the client's. Whether a 401 may trigger a new login is kept here.
  /// </summary>
  public class WRestV2ClientConnector : IWRestConnector
  {
    private IiClientV2 Client
    {
      get; set;
    }

    public WRestV2ClientConnector(IiClientV2 client)
    {
      if (client == null)
      {
        throw new ArgumentNullException("null IiClientV2 object");
      }
      Client = client;
    }

    /// <summary>
    /// factory delegate.
    /// </summary>
    public static Func<IiClientV2, IWRestConnector> CreateInstance = (client) =>
    {
      return new WRestV2ClientConnector(client);
    };

    public int Initialize(string serverUrl)
    {
      return Client.Initialize(Client.RestUrl, serverUrl, null, null);
    }

    public int AutoLogin(bool bSilentLogin = false) => Client.AutoLogin(bSilentLogin);

    public void Logout() => Client.Logout();

    public void RefreshToken() => Client.RefreshToken();

    public bool TokenExpired() => Client.TokenExpired();

    public string ServerUrl { get => Client.ServerUrl; set => Client.ServerUrl = value; }

    public string RestUrl { get => Client.RestUrl; set => Client.RestUrl = value; }

    public string CustomerRestEndPoint { get => Client.CustomerRestEndPoint; set => Client.CustomerRestEndPoint = value; }

    public object Token { get => Client.Token; set => Client.Token = value; }

    public string ExtensionID { get => Client.ExtensionID; set => Client.ExtensionID = value; }

    public int LastHttpStatusCode => Client.LastHttpStatusCode;

    public string UserID => Client.UserID;

    public string CustomerID { get => Client.CustomerID; set => Client.CustomerID = value; }

    public IWUser LoginUser { get => Client.LoginUser; set => Client.LoginUser = value; }

    public string Domain => Client.Domain;

    public IWEnumLoginType LoginType { get => Client.LoginType; set => Client.LoginType = value; }

    public string[] Databases => Client.Databases;

    public string[] FarDatabases => Client.FarDatabases;

    public int LastErrorCode => Client.LastErrorCode;

    public string LastError => Client.LastError;

    public Exception LastException => Client.LastException;

    public DateTime TokenExpires { get => Client.TokenExpires; set => Client.TokenExpires = value; }

    public Version RestAPIVersion => Client.RestAPIVersion;

    public string AppUrl => Client.AppUrl;

    public bool ReloginDisallowed
    {
      get; set;
    }
  }
}

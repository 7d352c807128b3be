using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using RestServer;
using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;

namespace weldaVo.Work.RestServices.Tests
{
  /// <summary>
  /// The REST server stand-in on 127.0.0.1 (a free port), seeded with one library.
  /// </summary>
  public sealed class ServerFixture : IDisposable
  {
    public const string Lib = "LIB1";

    public ServerFixture()
    {
      DataDir = Path.Combine(Path.GetTempPath(), "restsrv-" + Guid.NewGuid().ToString("N"));
      var l = new TcpListener(IPAddress.Loopback, 0);
      l.Start();
      int port = ((IPEndPoint)l.LocalEndpoint).Port;
      l.Stop();

      Server = new RestServerHost(port, DataDir);
      Server.Store.Seed(JObject.Parse(@"{
        'users': [ { 'user_id': 'alice', 'password': 'secret', 'full_name': 'Alice A', 'email': 'alice@example.org', 'preferred_database': 'LIB1' } ],
        'libraries': [ { 'alias': 'LIB1', 'region': '', 'type': 'worksite' } ],
        'folders': { 'LIB1': [
          { 'id': '10', 'name': 'Matter 1', 'wstype': 'workspace' },
          { 'id': '11', 'name': 'Correspondence', 'parent_id': '10', 'name_value_pairs': { 'client': 'C-100', 'matter': 'M-7' },
            'shortcuts': [ { 'shortcut_id': 14, 'document_id': '900' } ] }
        ] },
        'documents': { 'LIB1': [
          { 'id': 'LIB1!900.1', 'database': 'LIB1', 'document_number': 900, 'version': 1, 'name': 'Letter', 'author': 'ALICE',
            'edit_date': '2017-04-10T17:19:04Z', 'parent_folders': [ '11' ], 'content': 'Dear client,',
            'operations': { 'checkout': 'true', 'delete': 'false' } },
          { 'id': 'LIB1!901.1', 'database': 'LIB1', 'document_number': 901, 'version': 1, 'name': 'Memo', 'parent_folders': [ '10' ], 'content': 'memo' }
        ] },
        'customs': { 'LIB1': {
          'custom1': [ { 'id': 'ACME', 'description': 'Acme Corp' }, { 'id': 'BETA', 'description': 'Beta Ltd' } ],
          'custom2': [ { 'id': 'A-1', 'description': 'Acme merger', 'parent': 'ACME' },
                       { 'id': 'A-2', 'description': 'Acme lease', 'parent': 'ACME', 'enabled': false },
                       { 'id': 'B-1', 'description': 'Beta audit', 'parent': 'BETA' } ]
        } }
      }"));
      Server.Start();
    }

    public string DataDir { get; }

    public RestServerHost Server { get; }

    /// <summary>
    /// Signs in as 031's explicit login does (PUT session/login) and returns the token.
    /// </summary>
    public string Login(string user = "alice", string password = "secret")
    {
      var req = new WHttpPutRequest { AuthTokenRequired = false };
      string rsp = string.Empty;
      req.Execute(Server.BaseUrl + "/api/v1/session/login",
        "{\"application_name\":\"Web Mobile\",\"user_id\":\"" + user + "\",\"password\":\"" + password + "\",\"persona\":\"login\"}", ref rsp);
      return req.LastReturnCode == 200 ? req.AuthToken : null;
    }

    public TestConnector Connect()
    {
      return new TestConnector(this) { CustomerRestEndPoint = Server.CustomerRestEndPoint, Token = Login() };
    }

    public void Dispose()
    {
      Server.Dispose();
      try
      {
        Directory.Delete(DataDir, true);
      }
      catch (IOException)
      {
      }
    }
  }

  /// <summary>
  /// What the REST client hands the resource classes: endpoint and token; AutoLogin signs in again.
  /// </summary>
  public class TestConnector : IWRestConnector
  {
    private readonly ServerFixture _fixture;

    public TestConnector(ServerFixture fixture)
    {
      _fixture = fixture;
    }

    public int AutoLoginCalls { get; private set; }

    public int AutoLogin(bool bSilentLogin = false)
    {
      AutoLoginCalls++;
      Token = _fixture.Login();
      return 0;
    }

    public string CustomerRestEndPoint { get; set; }
    public object Token { get; set; }
    public bool ReloginDisallowed { get; set; }

    public int Initialize(string serverUrl) => throw new NotSupportedException();
    public void Logout() => throw new NotSupportedException();
    public void RefreshToken() => throw new NotSupportedException();
    public bool TokenExpired() => false;
    public string ServerUrl { get; set; }
    public string RestUrl { get; set; }
    public string ExtensionID { get; set; }
    public int LastHttpStatusCode => 0;
    public string UserID => "alice";
    public string CustomerID { get; set; }
    public IWUser LoginUser { get; set; }
    public string Domain => "127.0.0.1";
    public IWEnumLoginType LoginType { get; set; }
    public string[] Databases => new[] { ServerFixture.Lib };
    public string[] FarDatabases => new string[0];
    public int LastErrorCode => 0;
    public string LastError => string.Empty;
    public Exception LastException => null;
    public DateTime TokenExpires { get; set; }
    public Version RestAPIVersion => new Version(2, 0);
    public string AppUrl => string.Empty;
  }
}

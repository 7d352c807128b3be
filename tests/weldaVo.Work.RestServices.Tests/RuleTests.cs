using System;
using System.IO;
using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;
using Xunit;

namespace weldaVo.Work.RestServices.Tests
{
  /// <summary>
  /// Rules the resource jobs rest on: sign-in and token checks, the retry after a refused token,
  /// error paths, argument checks and date conversion.
  /// </summary>
  public class RuleTests : IClassFixture<ServerFixture>
  {
    private readonly ServerFixture _f;
    private const string Lib = ServerFixture.Lib;

    public RuleTests(ServerFixture f)
    {
      _f = f;
    }

    [Fact]
    public void WrongPasswordGives401AndNoToken()
    {
      var req = new WHttpPutRequest { AuthTokenRequired = false };
      string rsp = string.Empty;

      req.Execute(_f.Server.BaseUrl + "/api/v1/session/login", "{\"user_id\":\"alice\",\"password\":\"wrong\"}", ref rsp);

      Assert.Equal(401, req.LastReturnCode);
      Assert.Null(req.AuthToken);
      Assert.Contains("invalid", rsp);
    }

    [Fact]
    public void RevokedTokenIsRefusedWhenReloginDisallowed()
    {
      var c = _f.Connect();
      Logout((string)c.Token);
      c.ReloginDisallowed = true;

      var request = new WRestFolderNameValuePairs(Lib, "11") { Connector = c };
      var r = request.Get();

      Assert.Null(r);
      Assert.Equal(401, request.LastReturnCode);
      Assert.Equal(0, c.AutoLoginCalls);
    }

    [Fact]
    public void RevokedTokenLogsInAgainAndRetries()
    {
      var c = _f.Connect();
      Logout((string)c.Token);

      var r = new WRestFolderNameValuePairs(Lib, "11") { Connector = c }.Get();

      Assert.Equal(1, c.AutoLoginCalls);
      Assert.Equal("C-100", r.Items["client"]);
    }

    [Fact]
    public void DownloadOfUnknownDocumentWritesNothing()
    {
      string path = Path.Combine(_f.DataDir, "missing-" + Guid.NewGuid().ToString("N"));
      var rsp = new WRestDocumentDownload(Lib, "777.1") { Connector = _f.Connect() };

      int n = rsp.Get(path);

      Assert.Equal(0, n);
      Assert.Equal(404, rsp.LastReturnCode);
      Assert.False(File.Exists(path));
    }

    [Fact]
    public void ProfileDatesAreReadAsUtc()
    {
      var r = new WRestDocument(Lib, "LIB1!900.1") { Connector = _f.Connect() }.Get();

      Assert.Equal(new DateTime(2017, 4, 10, 17, 19, 4, DateTimeKind.Utc), r.Profile.EditDate.ToUniversalTime());
      Assert.Equal(DateTime.MinValue, r.Profile.CreateDate);
    }

    [Fact]
    public void ChildCustomSearchWithoutParentSearchesWholeTable()
    {
      var r = new WRestChildCustomTableSearch(Lib, WCustomAttributType.iwCustom2, null) { Connector = _f.Connect() }.Get();

      Assert.Equal(3, r.TotalCount);
    }

    [Fact]
    public void ChildCustomSearchRefusesParentTable()
    {
      Assert.Throws<ArgumentOutOfRangeException>(() => new WRestChildCustomTableSearch(Lib, WCustomAttributType.iwCustom1, "ACME"));
    }

    [Fact]
    public void WebExtensionAuthorizeKeepsRedirect()
    {
      var req = new WHttpWebExtensionAuthorizeRequest { AuthToken = _f.Login(), Domain = "127.0.0.1" };
      string rsp = string.Empty;

      req.Execute(_f.Server.BaseUrl + "/auth/oauth2/authorize?redirect_uri=" + Uri.EscapeDataString("http://127.0.0.1:9/cb") + "&state=s1", ref rsp);

      Assert.Equal(302, req.LastReturnCode);
      Assert.StartsWith("http://127.0.0.1:9/cb?code=", req.RedirectUrl);
      Assert.EndsWith("&state=s1", req.RedirectUrl);
    }

    private void Logout(string token)
    {
      var req = new WHttpGetRequest { AuthToken = token, Domain = "127.0.0.1" };
      string rsp = string.Empty;
      req.Execute(_f.Server.BaseUrl + "/api/v1/session/logout", ref rsp);
      Assert.Equal(200, req.LastReturnCode);
    }
  }
}

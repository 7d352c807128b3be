using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;
using Xunit;

namespace weldaVo.Work.RestServices.Tests
{
  /// <summary>
  /// The REST resource jobs, each called as the agents call them, against the server stand-in.
  /// </summary>
  public class ResourceJobTests : IClassFixture<ServerFixture>
  {
    private readonly ServerFixture _f;
    private const string Lib = ServerFixture.Lib;

    public ResourceJobTests(ServerFixture f)
    {
      _f = f;
    }

    [Fact]
    public void DownloadDocument()
    {
      string path = Path.Combine(_f.DataDir, "download-" + Guid.NewGuid().ToString("N") + ".txt");
      var rsp = new WRestDocumentDownload(Lib, "LIB1!900.1") { Connector = _f.Connect() };
      rsp.Query.Add("activity", "export");

      int n = rsp.Get(path);

      Assert.Equal(200, rsp.LastReturnCode);
      Assert.Equal("Dear client,", File.ReadAllText(path));
      Assert.Equal(new FileInfo(path).Length, n);
    }

    [Fact]
    public void ReadDocumentOperations()
    {
      var r = new WRestDocumentOperations(Lib, "900.1") { Connector = _f.Connect() }.Get();

      Assert.Equal("true", r.Items["checkout"]);
      Assert.Equal("false", r.Items["delete"]);
    }

    [Fact]
    public void ReadDocumentPath()
    {
      var r = new WRestDocumentPath(Lib, "900") { Connector = _f.Connect() }.Get();

      var path = Assert.Single(r.Paths);
      Assert.Equal(new[] { "Matter 1", "Correspondence" }, path.Select(n => n.Name));
      Assert.Equal("workspace", path[0].WsType);
    }

    [Fact]
    public void ListFolderChildren()
    {
      var request = new WRestFolderChildren(Lib, "11") { Connector = _f.Connect() };
      var r = request.Get();

      Assert.Equal(2, r.TotalCount);
      Assert.Contains(r.Items, i => i.WsType == "document" && i.Name == "Letter");
      var shortcut = Assert.IsType<WRestFolderChildren.FolderDocumentShortcut>(r.Items.Single(i => i.WsType == "document_shortcut"));
      // the shortcut's own members come through the conversion from the base item
      Assert.Equal(900, shortcut.DocumentNumber);
      Assert.Equal("LIB1!900.1", shortcut.Target.Id);
    }

    [Fact]
    public void CreateSubfolder()
    {
      var c = _f.Connect();
      var node = new WRestFolderSubfolders(Lib, "10") { Connector = c }.Post(new WRestFolderSubfolders.PostData
      {
        Name = "Billing",
        Description = "bills",
        EditDate = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc)
      });

      Assert.Equal("Billing", node.Name);
      Assert.Equal("folder", node.WsType);
      var children = new WRestFolderChildren(Lib, "10") { Connector = c }.Get();
      Assert.Contains(children.Items, i => i.Id == node.Id && i.Name == "Billing");
      lock (_f.Server.Store.Lock)
      {
        var stored = _f.Server.Store.FindFolder(Lib, node.Id);
        Assert.Equal("2020-01-02T03:04:05Z", (string)stored["edit_date"]);
      }
    }

    [Fact]
    public void ReadFolderNameValuePairs()
    {
      var r = new WRestFolderNameValuePairs(Lib, "11") { Connector = _f.Connect() }.Get();

      Assert.Equal("C-100", r.Items["client"]);
      Assert.Equal("M-7", r.Items["matter"]);
    }

    [Fact]
    public void ListCreateUpdateDeleteFilingFolders()
    {
      var c = _f.Connect();
      var folders = new WRestEmailFilingFolders(Lib) { Connector = c };
      var created = folders.Post(new WRestRequestContracts.FilingFolder
      {
        ClientType = "1",
        FilingOption = 1,
        FolderId = 11,
        FolderName = "Correspondence",
        MailboxFolderId = "EF01",
        MailboxId = "MB1",
        Enabled = "true",
        Properties = new WRestRequestContracts.FilingFolderProperty { ["color"] = "blue" }
      });
      Assert.True(created != null, folders.LastReturnCode + " " + folders.LastRequestError + " " + folders.LastRequestException);
      Assert.True(created.Sid > 0);
      Assert.Equal("blue", created.Properties[0]["color"]);

      var list = new WRestEmailFilingFolders(Lib) { Connector = c }.Get();
      Assert.Contains(list, x => x.Sid == created.Sid && x.MailboxFolderId == "EF01");

      var one = new WRestEmailFilingFolder(Lib, created.Sid) { Connector = c };
      Assert.Equal(200, one.Put(new WRestRequestContracts.FilingFolder { FolderName = "Renamed", Enabled = "false" }));
      var updated = new WRestEmailFilingFolders(Lib) { Connector = c }.Get().Single(x => x.Sid == created.Sid);
      Assert.Equal("Renamed", updated.FolderName);
      Assert.Equal("false", updated.Enabled);
      Assert.Equal("EF01", updated.MailboxFolderId);

      Assert.Equal(200, new WRestEmailFilingFolder(Lib, created.Sid) { Connector = c }.Delete());
      Assert.DoesNotContain(new WRestEmailFilingFolders(Lib) { Connector = c }.Get() ?? new WRestResponseContracts.FilingFolder[0], x => x.Sid == created.Sid);
    }

    [Fact]
    public void PostEmailFilingRequest()
    {
      var request = new WRestEmailFilingRequest(Lib) { Connector = _f.Connect() };
      int status = request.Post(new[]
      {
        new WRestEmailFilingRequest.FilingRequest
        {
          DocProfile = new WRestEmailFilingRequest.DocProfile { Database = Lib, Name = "Re: merger", Author = "ALICE" },
          EmailProfile = new WRestEmailFilingRequest.EmailProfile { MsgId = "<m1@example.org>", FolderId = "11", Type = 1 },
          Properties = new WRestEmailFilingRequest.FilingProperties { ["source"] = "outlook" }
        }
      });

      Assert.Equal(201, status);
      lock (_f.Server.Store.Lock)
      {
        var stored = (JObject)_f.Server.Store.List("filing_requests", Lib).Last();
        Assert.Equal("<m1@example.org>", (string)stored["email_profile"]["msg_id"]);
        Assert.Equal("Re: merger", (string)stored["doc_profile"]["name"]);
        Assert.Equal("outlook", (string)stored["properties"]["source"]);
      }
    }

    [Fact]
    public void SearchChildCustomField()
    {
      var request = new WRestChildCustomTableSearch(Lib, WCustomAttributType.iwCustom2, "ACME") { Connector = _f.Connect() };
      request.Query.Add("query", "A-");

      var r = request.Get();

      Assert.Equal(2, r.TotalCount);
      Assert.Equal(new[] { "A-1", "A-2" }, r.Items.Select(i => i.Id));
      Assert.False(r.Items.Single(i => i.Id == "A-2").Enabled);
      Assert.Equal("custom2", r.Items[0].WsType);
    }
  }
}

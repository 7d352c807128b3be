using System;
using System.IO;
using System.Linq;
using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;
using Xunit;

namespace weldaVo.iwObjects.Tests
{
    [Collection("server")]
    public class RestAgentTests
    {
        private const string Lib = ServerFixture.Library;

        [Fact]
        public void DocumentAgentDownloadsDocument()
        {
            var server = ServerFixture.LoggedInServer();
            var doc = new WDocument("{\"database\":\"LIB1\",\"id\":\"LIB1!100.1\",\"document_number\":100,\"version\":1}");
            string target = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "Contract.txt");

            Assert.True(server.RestAgency.DocumentAgent.DownloadDocument(doc, target, true));
            Assert.Equal("contract text", File.ReadAllText(target));
            Assert.Equal(target, doc.FilePath);
        }

        [Fact]
        public void DownloadOfMissingDocumentFailsAndLeavesNoFile()
        {
            var server = ServerFixture.LoggedInServer();
            var doc = new WDocument("{\"database\":\"LIB1\",\"id\":\"LIB1!999.1\",\"document_number\":999,\"version\":1}");
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Missing.txt");

            Assert.False(server.RestAgency.DocumentAgent.DownloadDocument(doc, target));
            Assert.False(File.Exists(target));
            Assert.Equal(404, ((IWRestAgentStatus)server.RestAgency.DocumentAgent).LastReturnCode);
        }

        [Fact]
        public void ListsDocumentsWithAQueryThatHasNoParameters()
        {
            var server = ServerFixture.LoggedInServer();
            var docs = server.RestAgency.DocumentAgent.GetDocuments(Lib, new WRestQuery());
            Assert.Contains(docs, d => d.DocNum == 100);
        }

        [Fact]
        public void ReadsOperationsAndPath()
        {
            var c = ServerFixture.Connector(ServerFixture.LoggedInServer());

            var ops = new WRestDocumentOperations(Lib, "LIB1!100.1") { Connector = c }.Get();
            Assert.Equal("true", ops.Items["checkin"]);

            var path = new WRestDocumentPath(Lib, "LIB1!100.1") { Connector = c }.Get();
            Assert.NotEmpty(path.Paths);
        }

        [Fact]
        public void FolderAgentReadsAFolder()
        {
            IWFolder folder = ServerFixture.LoggedInServer().RestAgency.FolderAgent.GetFolder(Lib, "LIB1!11");

            Assert.Equal("LIB1!11", folder.ID);
            Assert.Equal("Letters", folder.Name);
        }

        [Fact]
        public void ListsChildrenCreatesSubfolderReadsNameValuePairs()
        {
            var c = ServerFixture.Connector(ServerFixture.LoggedInServer());

            var created = new WRestFolderSubfolders(Lib, "LIB1!10") { Connector = c }
                .Post(new WRestFolderSubfolders.PostData { Name = "Memos-" + Guid.NewGuid().ToString("N") });
            Assert.NotNull(created);

            var children = new WRestFolderChildren(Lib, "LIB1!10") { Connector = c }.Get();
            Assert.Contains(children.Items, i => i.Name == "Letters");
            Assert.Contains(children.Items, i => i.Id == created.Id);

            var nvp = new WRestFolderNameValuePairs(Lib, "LIB1!10") { Connector = c }.Get();
            Assert.NotNull(nvp.Items);
        }

        [Fact]
        public void FilingFoldersListCreateUpdateDelete()
        {
            var c = ServerFixture.Connector(ServerFixture.LoggedInServer());
            var folders = new WRestEmailFilingFolders(Lib) { Connector = c };

            var created = folders.Post(new WRestRequestContracts.FilingFolder { Database = Lib, Enabled = "true", FolderId = 11 });
            Assert.NotNull(created);
            Assert.Contains(folders.Get(), f => f.Sid == created.Sid);

            var one = new WRestEmailFilingFolder(Lib, created.Sid) { Connector = c };
            Assert.Equal(200, one.Put(new WRestRequestContracts.FilingFolder { Database = Lib, Enabled = "false", FolderId = 11 }));
            Assert.Equal("false", folders.Get().First(f => f.Sid == created.Sid).Enabled);

            Assert.Equal(200, one.Delete());
            Assert.DoesNotContain(folders.Get(), f => f.Sid == created.Sid);
        }

        [Fact]
        public void PostsEmailFilingRequestAndSearchesCustomField()
        {
            var c = ServerFixture.Connector(ServerFixture.LoggedInServer());

            var request = new WRestEmailFilingRequest.FilingRequest
            {
                DocProfile = new WRestEmailFilingRequest.DocProfile { Database = Lib, Name = "Re: merger" }
            };
            int status = new WRestEmailFilingRequest(Lib) { Connector = c }.Post(new[] { request });
            Assert.InRange(status, 200, 202);

            var found = new WRestChildCustomTableSearch(Lib, WCustomAttributType.iwCustom2, "ACME") { Connector = c }.Get();
            Assert.Equal(2, found.Items.Length);
        }
    }
}

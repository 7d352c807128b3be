using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace Offsite.Tests
{
    /// <summary>The offline sync as the DMS client starts it (the host example's sync mode creates 040's OSSync).</summary>
    public class SyncModeTests
    {
        [Fact]
        public void ASyncBringsTheMarkedFolderAndItsDocumentsIntoTheOfflineStore()
        {
            OfflineStore.Use();
            IManDMS online = new ManDMSClass();
            IManDocument doc = OfflineStore.CreateOnlineDocument(online, "Brief", "first draft");
            IManWorkspace workspace = ((DatabaseImpl)doc.Database).CreateWorkspace();
            workspace.Name = "Offline matter";
            ((IManDocuments)workspace.Contents).AddDocumentReference(doc);
            ((IManPortableItem2)workspace).IncludeInSynchronization = true;

            var output = new StringWriter();
            Assert.Equal(0, HostExample.Program.Run(new[] { "sync" }, output));

            // The folder's contents come from the offline store (the server's default "Email Types" came down with the sync).
            Assert.Contains("sync completed", output.ToString());
            Assert.Contains("folder " + workspace.FolderID + " Offline matter\n  document " + doc.Number + ".1 Brief", output.ToString().Replace("\r", ""));
        }
    }
}

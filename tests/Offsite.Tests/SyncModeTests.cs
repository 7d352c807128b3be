using System;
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

        /// <summary>
        /// An edit checked in offline is published by the next sync (022's change applier hands the offline store a temp
        /// copy, named as the README's start names temp paths: TMPDIR \tmp\, set by Offsite.runsettings) and the document
        /// stays in the offline store.
        /// </summary>
        [Fact]
        public void ASyncPublishesAnOfflineEditAndKeepsTheDocumentOffline()
        {
            OfflineStore.Use();
            IManDocument doc = OfflineStore.CreateOnlineDocument(new ManDMSClass(), "Memo", "first draft");
            IManWorkspace workspace = ((DatabaseImpl)doc.Database).CreateWorkspace();
            workspace.Name = "Travelling matter";
            ((IManDocuments)workspace.Contents).AddDocumentReference(doc);
            ((IManPortableItem2)workspace).IncludeInSynchronization = true;
            Assert.Equal(0, HostExample.Program.Run(new[] { "sync" }, new StringWriter()));
            // The user's edit, named the Windows way (a backslash before the file name; MONO_IOMAP maps it).
            string file = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\memo.txt";
            File.WriteAllText(file, "edited offline");
            object errors = null;
            ((IManDMS)new Com.Jaldenex.MobileMode.DMS()).Sessions.ItemByName(OfflineStore.Server).Databases.ItemByName(OfflineStore.DbName)
                .GetDocument(doc.Number, 1).CheckIn(file, imCheckinDisposition.imCheckinReplaceOnly, imCheckinOptions.imcheckin_None, ref errors);

            var output = new StringWriter();
            Assert.Equal(0, HostExample.Program.Run(new[] { "sync" }, output));

            Assert.Contains("published ACTIVE " + doc.Number + ".1 as " + doc.Number + ".1", output.ToString());
            Assert.DoesNotContain("conflict:", output.ToString());
            Assert.Contains("folder " + workspace.FolderID + " Travelling matter\n  document " + doc.Number + ".1", output.ToString().Replace("\r", ""));
        }
    }
}

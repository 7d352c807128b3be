using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Offsite;
using Xunit;
using OfflineDMS = Com.Jaldenex.MobileMode.DMS;

namespace Offsite.Tests
{
    /// <summary>The synchronous change applier pushing an offline document to the online DMS (the stand-in).</summary>
    public class ChangeApplierTests
    {
        public ChangeApplierTests()
        {
            ComActivation.BuiltInCommands.Register();
            OfflineStore.Use();
        }

        [Fact]
        public void AnOfflineEditReplacesTheOnlineDocument()
        {
            IManDMS online = new ManDMSClass();
            IManDocument onlineDoc = OfflineStore.CreateOnlineDocument(online, "Lease agreement", "first draft");
            var offline = new OfflineDMS();
            IManDatabase offDb = ((IManDMS)offline).Sessions.ItemByName(OfflineStore.Server).Databases.ItemByName(OfflineStore.DbName);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "edited offline");
            IOSDocument offDoc = ((IOSDatabase)offDb).InsertOffline(onlineDoc, file, null);

            var applier = new SynchronousChangeApplier(online);
            IManDocument updated;
            Assert.True(applier.ApplyChanges(OfflineStore.DbName, onlineDoc.Number, onlineDoc.Version, new int[0], out updated));

            Assert.NotNull(updated);
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            online.Sessions.ItemByName(OfflineStore.Server).Databases.ItemByName(OfflineStore.DbName).GetDocument(onlineDoc.Number, onlineDoc.Version).GetCopy(copy, imGetCopyOptions.imNativeFormat);
            Assert.Equal("edited offline", File.ReadAllText(copy));
            // the offline store's copy keeps the document's name
            offDb = ((IManDMS)new OfflineDMS()).Sessions.ItemByName(OfflineStore.Server).Databases.ItemByName(OfflineStore.DbName);
            Assert.Equal("Lease agreement", offDb.GetDocument(onlineDoc.Number, onlineDoc.Version).Name);
        }
    }
}

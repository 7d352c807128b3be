using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;
using SyncItemType = Com.Jaldenex.WorkSite.DmsCOM.SyncItemType;

namespace MobileMode.Tests.OffSite
{
    /// <summary>
    /// The sync loop against the DMS server stand-in (a store under DMS_STANDIN_DIR, server 127.0.0.1,
    /// database ACTIVE): a folder the user marked for offline use and the document in it come down,
    /// progress is reported, an offline edit goes back through OnUpdated, and the loop stops.
    /// </summary>
    [Collection("offsite repository")]
    public class OSSyncJobTests
    {
        private const string Server = "127.0.0.1";
        private const string Db = "ACTIVE";

        private class Callback : IOSSynchronizeCallback
        {
            internal readonly ManualResetEvent Completed = new ManualResetEvent(false);
            internal int Updated;
            internal int UpdatedDocnum;
            public void OnStart() { }
            public void OnProgress() { }
            public void OnConflict(IOSDocumentConflict Conflict) { }
            public void OnError() { }
            public void OnCompleted() { Completed.Set(); }
            public bool OnUpdated(eChangeType ChangeType, string DatabaseName, int DocNum, int Version, IEnumerable addToFolders, IEnumerable removeFromFolders,
                                  out int NewDocnum, out int NewVersion, out DateTime NewEditDate)
            {
                Interlocked.Increment(ref Updated);
                UpdatedDocnum = DocNum;
                NewDocnum = DocNum;
                NewVersion = Version;
                NewEditDate = DateTime.Now;
                return true;
            }
            public void OnError(eSyncError error) { }
            public void OnError(eSyncError error, string strAdditionalInfo) { }
        }

        private class ProgressCallback : IOSProgressCallback
        {
            internal int TasksDone;
            public void OnPriorityChange() { }
            public void OnStatusChange(int GroupID_, OSProgressStatus NewStatus_) { }
            public void OnProgress(int GroupID_, int NewTasksDone_, int NewTasksTotal_) { TasksDone = Math.Max(TasksDone, NewTasksDone_); }
        }

        /// <summary>A folder marked for offline use holding one document, on the stand-in.</summary>
        private static int SeedServer(string dir, out int docnum)
        {
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(dir, "dms"));
            string user = Environment.UserName;
            var store = DmsStore.Get(Server, Db);
            var data = store.Load();
            int folderId = data.NextFolder++;
            data.Folders.Add(new StoreFolder { Id = folderId, Kind = "workspace", Name = "Offline matter", Owner = user });
            if (!data.Users.Any(u => string.Equals(u.Id, user, StringComparison.OrdinalIgnoreCase)))
                data.Users.Add(new StoreUser { Id = user, FullName = user });
            data.Users.First(u => string.Equals(u.Id, user, StringComparison.OrdinalIgnoreCase))
                .SyncItems.Add(new StoreSyncItem { Type = (int)SyncItemType.PerspectiveFolder, ItemId = folderId });
            store.Save();

            string file = Path.Combine(dir, "brief.txt");
            File.WriteAllText(file, "first draft");
            var dms = new ManDMSClass();
            var session = dms.Sessions.Add(Server);
            session.TrustedLogin();
            var database = session.Databases.Cast<IManDatabase>().First(d => d.Name == Db);
            var doc = database.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, "Brief");
            var result = ((IManDocument3)doc).CheckInExToFolderAsNewDocumentWithResults(file, default(imCheckinOptions), database.GetFolder(folderId),
                                                                       imHistEvent.imHistEvCheckInNew, "test", "", "");
            docnum = result.Result.Number;
            return folderId;
        }

        private static void RegisterServer()
        {
            string key = @"HKEY_CURRENT_USER\Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\" + Server;
            Registry.SetValue(key, "AutoLogin", "Y");
            Registry.SetValue(key, "TrustedLogin", "Y");
            Registry.SetValue(key, "ServerName", Server);
            Registry.SetValue(key, "Databases", new[] { Db });
        }

        [Fact]
        public void TheSyncLoopBringsAMarkedFolderAndItsDocumentDownReportsProgressAndStops()
        {
            string dir = TestRepository.Use();
            int docnum;
            int folderId = SeedServer(dir, out docnum);
            RegisterServer();
            var callback = new Callback();
            var progress = new ProgressCallback();
            var sync = new OSSync();
            IOSProgress overall = sync.GetProgress(progress);

            Assert.True(sync.startSyncLoop(callback));
            Assert.True(callback.Completed.WaitOne(TimeSpan.FromMinutes(2)));

            Assert.NotNull(ImanDbUtils.getFolder(Db, folderId));
            var local = ImanDbUtils.getProfile(Db, docnum, 1);
            Assert.NotNull(local);
            Assert.Equal("first draft", File.ReadAllText(FileTransfer.contentPath(Db, docnum, 1)));
            Assert.True(progress.TasksDone > 0);
            Assert.True(overall.TasksTotal > 0);
            Assert.Equal(100, overall.TasksDone * 100 / overall.TasksTotal);
            Assert.Equal(-1, sync.getPercentageDone());   // no pass under way once it completed

            Assert.True(sync.stopSyncLoop());
            Assert.False(sync.isRunning());
        }

        [Fact]
        public void AnOfflineEditIsPushedBackThroughOnUpdated()
        {
            string dir = TestRepository.Use();
            int docnum;
            SeedServer(dir, out docnum);
            RegisterServer();
            var callback = new Callback();
            var sync = new OSSync();
            Assert.True(sync.startSyncLoop(callback));
            Assert.True(callback.Completed.WaitOne(TimeSpan.FromMinutes(2)));

            // The file transaction atoms take Windows paths (a backslash before the file name); MONO_IOMAP maps them.
            string edited = dir + @"\edited.txt";
            File.WriteAllText(edited, "second draft");
            Assert.True(ImanDbUtils.checkinReplace("offline-edit", Db, docnum, 1, edited, true, null));
            Assert.True(OffSiteMainDbUtils.anyContentChanges());

            callback.Completed.Reset();
            Assert.True(sync.syncNow());
            Assert.True(callback.Completed.WaitOne(TimeSpan.FromMinutes(2)));
            Assert.Equal(docnum, callback.UpdatedDocnum);          // the edited version was handed to the client to publish
            Assert.Empty(sync.getAllConflicts().Cast<IOSDocumentConflict>());   // accepted: no conflict recorded

            sync.stopSyncLoop();
        }
    }
}

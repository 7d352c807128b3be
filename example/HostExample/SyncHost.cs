// The DMS desktop client's part for the offline sync engine (040's OSSync, which the client creates through COM):
// the DMS server registered and signed in to automatically (where not yet), one sync loop for the logged-in user
// with the client's callback (an offline edit is published through 022's SynchronousChangeApplier), then what the
// offline store holds of the folders the user marked for offline use. Usage: HostExample sync
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Jaldenex.Worksite.Offsite;
using Microsoft.Win32;

namespace HostExample
{
    public static class SyncHost
    {
        public static int Run(string[] args, int start, TextWriter output)
        {
            string server = DmsStore.DefaultServer;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ServerLogin.RegisteredServersKey + @"\" + server))
            {
                foreach (string name in new[] { "AutoLogin", "TrustedLogin", "ServerName" })
                    if (key.GetValue(name) == null)
                        key.SetValue(name, name == "ServerName" ? server : "Y");
            }
            BuiltInCommands.Register();
            IManDMS online = new ManDMSClass();
            IManSession session = ServerLogin.Connect(online, server);

            var callback = new Callback(output, new SynchronousChangeApplier(online));
            var sync = new OSSync();
            if (!sync.startSyncLoop(callback))
                return 1;
            // Until the pass completes, or the loop ends without completing one (it failed to start).
            while (!callback.Completed.WaitOne(1000) && sync.isRunning())
            {
            }
            sync.stopSyncLoop();
            if (!callback.Completed.WaitOne(0))
                return 1;

            IManDatabase offline = ((IManDMS)new DMS()).Sessions.ItemByName(server).Databases.ItemByName(session.PreferredDatabase.Name);
            foreach (IManFolder marked in ((IManWorkArea3)session.WorkArea).SyncFolders)
            {
                IManFolder folder = offline.GetFolder(marked.FolderID);
                output.WriteLine("folder " + marked.FolderID + " " + (folder == null ? "(not synced)" : folder.Name));
                if (folder != null)
                    foreach (IManDocument doc in folder.Contents)
                        output.WriteLine("  document " + doc.Number + "." + doc.Version + " " + doc.Name);
            }
            return 0;
        }

        /// <summary>The client's sync callback: reports the pass and publishes offline edits.</summary>
        private sealed class Callback : IOSSynchronizeCallback
        {
            internal readonly ManualResetEvent Completed = new ManualResetEvent(false);
            private readonly TextWriter m_Output;
            private readonly SynchronousChangeApplier m_Applier;

            internal Callback(TextWriter output, SynchronousChangeApplier applier)
            {
                m_Output = output;
                m_Applier = applier;
            }

            public void OnStart() { m_Output.WriteLine("sync started"); }
            public void OnProgress() { }
            public void OnConflict(IOSDocumentConflict conflict) { m_Output.WriteLine("conflict: " + conflict.DatabaseName + " " + conflict.DocNum + "." + conflict.Version + " " + conflict.ConflictType); }
            public void OnError() { m_Output.WriteLine("sync error"); }
            public void OnError(eSyncError error) { m_Output.WriteLine("sync error: " + error); }
            public void OnError(eSyncError error, string info) { m_Output.WriteLine("sync error: " + error + " " + info); }

            public void OnCompleted()
            {
                m_Output.WriteLine("sync completed");
                Completed.Set();
            }

            public bool OnUpdated(eChangeType changeType, string database, int docNum, int version, IEnumerable addToFolders, IEnumerable removeFromFolders,
                                  out int newDocNum, out int newVersion, out DateTime newEditDate)
            {
                IManDocument published;
                bool done = m_Applier.ApplyChanges(database, docNum, version, addToFolders, out published);
                newDocNum = published == null ? -1 : published.Number;
                newVersion = published == null ? -1 : published.Version;
                newEditDate = published == null ? new DateTime() : published.EditDate;
                if (published != null)
                    m_Output.WriteLine("published " + database + " " + docNum + "." + version + " as " + newDocNum + "." + newVersion);
                return done;
            }
        }
    }
}

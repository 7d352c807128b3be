using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode.OffSite;
using Conflicts = Com.Jaldenex.MobileMode.Db.Conflicts;
using eChangeType = Com.Jaldenex.MobileMode.eChangeType;
using eConflictType = Com.Jaldenex.MobileMode.eConflictType;
using IOSDocumentConflict = Com.Jaldenex.MobileMode.IOSDocumentConflict;
using OSSync = Com.Jaldenex.MobileMode.OSSync;

using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Offsite;
using Xunit;
using OfflineDMS = Com.Jaldenex.MobileMode.DMS;

namespace Offsite.Tests
{
    /// <summary>The conflict dialog over the offline store's conflicts and the online DMS (the stand-in).</summary>
    public class ConflictFormTests : IDisposable
    {
        public ConflictFormTests()
        {
            ComActivation.BuiltInCommands.Register();
            OfflineStore.Use();
            // The sync engine lists conflicts only of servers registered to log in automatically.
            SyncOptionsCommandTests.SetAutoLogin("Y");
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\" + SyncOptionsCommandTests.ServersKey + OfflineStore.Server, "ServerName", OfflineStore.Server);
        }

        public void Dispose()
        {
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(SyncOptionsCommandTests.ServersKey + OfflineStore.Server, false);
        }

        private static T Field<T>(object owner, string name)
        {
            return SyncOptionsCommandTests.Field<T>(owner, name);
        }

        [Fact]
        public void TheDialogListsTheConflictAndUsingTheOnlineCopyResolvesIt()
        {
            IManDMS online = new ManDMSClass();
            IManDocument onlineDoc = OfflineStore.CreateOnlineDocument(online, "Board minutes", "online text");
            // The offline copy was edited while the online one changed too: a stored conflict.
            OfflineStore.AddOfflineDocument(onlineDoc.Number, "Board minutes", "offline text");
            Assert.True(DBManager.RunMainTrans(db =>
            {
                db.Conflicts.InsertOnSubmit(new Conflicts
                {
                    SID = 900 + onlineDoc.Number, DatabaseName = OfflineStore.DbName, Docnum = onlineDoc.Number, Version = 1,
                    ChangeType = (int)eChangeType.DocumentChanged, ConflictType = (int)eConflictType.OnlineDocumentModified,
                    AdditionalInfo = "", OnUpdatedError = 0
                });
                return true;
            }));
            var sync = new OSSync();
            var offline = new OfflineDMS();
            var messages = new List<string>();

            using (var form = new WsConflictResolutionForm { SetIManDMS = online, SetOffSiteDMS = offline, SetSync = sync })
            {
                // Any message box the dialog raises is noted and closed.
                var guard = new Timer { Interval = 200 };
                guard.Tick += (s, e) =>
                {
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                    {
                        messages.Add(other.Text + ": " + string.Join(" ", other.Controls.Cast<Control>().Select(c => c.Text)));
                        other.Close();
                    }
                };
                guard.Start();
                form.Show();
                Application.DoEvents();

                WsConflictUserControl control = Field<WsConflictUserControl>(form, "wsConflictUserControl1");
                ListView list = Field<ListView>(Field<WsDocumentsUserControl>(control, "wsDocumentsUserControl1"), "lstConflicts");
                Assert.Equal(new[] { onlineDoc.Number.ToString() }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

                Field<RadioButton>(control, "rdOverwriteOffline").Checked = true;
                Field<Button>(control, "btnResolve").PerformClick();
                Application.DoEvents();
                guard.Stop();
            }

            Assert.Empty(messages);
            Assert.DoesNotContain(sync.getAllConflicts().Cast<IOSDocumentConflict>(), c => c.DocNum == onlineDoc.Number);
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            IManDatabase offDb = ((IManDMS)new OfflineDMS()).Sessions.ItemByName(OfflineStore.Server).Databases.ItemByName(OfflineStore.DbName);
            ((IOSDocument)offDb.GetDocument(onlineDoc.Number, 1)).GetCopy(copy, imGetCopyOptions.imNativeFormat);
            Assert.Equal("online text", File.ReadAllText(copy));
        }
    }
}

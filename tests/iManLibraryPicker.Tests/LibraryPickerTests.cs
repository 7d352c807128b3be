using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.weldaVo.iManLibraryPicker;
using Microsoft.Win32;
using Xunit;

// The tests share the per-user registry key of the picker and the DMS stand-in's settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iManLibraryPicker.Tests
{
    public class LibraryPickerTests : IDisposable
    {
        private const string Key = "Software\\weldaVo\\Work\\10.0\\Client\\LibBuilder";

        public LibraryPickerTests()
        {
            // The host logs in to the DMS stand-in; its server offers these libraries.
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "iManLibraryPicker.Tests"));
            Environment.SetEnvironmentVariable("DMS_STANDIN_DATABASES", "ACTIVE,Archive");
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            Environment.SetEnvironmentVariable("DMS_STANDIN_DATABASES", null);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void TheLibraryTickedInTheDialogIsSavedAsTheUsersLibraries()
        {
            string shown = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                iManLibraryPickerDlg dlg = Application.OpenForms.OfType<iManLibraryPickerDlg>().FirstOrDefault();
                if (dlg == null || !dlg.Visible)
                    return;
                timer.Stop();
                TreeView tree = Field<TreeView>(dlg, "treeView");
                TreeNode server = tree.Nodes[0];
                shown = server.Text + ":" + string.Join(",", server.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The user ticks the archive library and presses OK.
                server.Nodes.Cast<TreeNode>().First(n => n.Text == "Archive").Checked = true;
                Field<Button>(dlg, "buttonOK").PerformClick();
            };
            timer.Start();
            var output = new StringWriter();
            try
            {
                Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(iManLibraryPickerCmd).Assembly.Location,
                    "Com.weldaVo.iManLibraryPicker.iManLibraryPickerCmd" }, output));
            }
            finally
            {
                timer.Dispose();
            }

            Assert.Contains("Update: status 0 (enabled)", output.ToString());
            Assert.Equal("127.0.0.1:ACTIVE,Archive", shown);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
            {
                Assert.Equal("Archive", key.GetValue("RecentDatabases"));
                Assert.Equal(0, key.GetValue("AutoUpdate"));
            }
        }

        [Fact]
        public void EnterInTheDialogSavesTheTickedLibraryAsOKDoes()
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                iManLibraryPickerDlg dlg = Application.OpenForms.OfType<iManLibraryPickerDlg>().FirstOrDefault();
                if (dlg == null || !dlg.Visible)
                    return;
                timer.Stop();
                TreeNode server = Field<TreeView>(dlg, "treeView").Nodes[0];
                server.Nodes.Cast<TreeNode>().First(n => n.Text == "Archive").Checked = true;
                // The user presses Enter.
                typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { Keys.Enter });
            };
            timer.Start();
            try
            {
                Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(iManLibraryPickerCmd).Assembly.Location,
                    "Com.weldaVo.iManLibraryPicker.iManLibraryPickerCmd" }, new StringWriter()));
            }
            finally
            {
                timer.Dispose();
            }

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
                Assert.Equal("Archive", key.GetValue("RecentDatabases"));
        }

        // Rule: the libraries the server names for link sites are not offered; a saved name ticks its
        // library whatever its case.
        [Fact]
        public void LinkSiteLibrariesAreNotOfferedAndSavedNamesMatchWithoutCase()
        {
            string server = Path.Combine(Path.GetTempPath(), "iManLibraryPicker.Tests", "127.0.0.1");
            Directory.CreateDirectory(server);
            File.WriteAllText(Path.Combine(server, "server.ini"), "LinkSiteDBs-All=Other, archive\n");
            try
            {
                Environment.SetEnvironmentVariable("DMS_STANDIN_DATABASES", "ACTIVE,Archive,Docs");
                Com.Jaldenex.WorkSite.weldaVo.IManDMS dms = new Com.Jaldenex.WorkSite.weldaVo.ManDMSClass();
                dms.Sessions.Add("127.0.0.1").TrustedLogin();

                var data = new iManLibraryPickerData(dms, new System.Collections.Generic.List<string> { "docs" });

                Assert.Equal(new[] { "ACTIVE", "Docs" }, data.Items[0].Items.Select(i => i.Name));
                Assert.Equal(new[] { "Docs" }, data.SelectedItems.Select(i => i.Name));
            }
            finally
            {
                File.Delete(Path.Combine(server, "server.ini"));
            }
        }

        [Fact]
        public void SavedLibrariesAreReadTrimmedAndOnlyOneCountsAsOn()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
            {
                key.SetValue("RecentDatabases", " A, ,B,");
                key.SetValue("Enabled", 2);
                key.SetValue("AutoUpdate", 1);
            }

            WLibBuilderSettings settings = WLibBuilderSettings.GetLibBuilderSettings();

            Assert.Equal(new[] { "A", "B" }, settings.RecentLibraries);
            Assert.False(settings.FeatureEnabled);
            Assert.True(settings.Automatic);
        }

        [Fact]
        public void WritingJoinsTheListAndAnEmptyManualListKeepsTheStoredOne()
        {
            WLibBuilderSettings.WriteLibBuilderSettings(new WLibBuilderSettings { RecentLibraries = { "A", "B" } });
            WLibBuilderSettings.WriteLibBuilderSettings(new WLibBuilderSettings { UpdateNow = 1 });

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
            {
                Assert.Equal("A,B", key.GetValue("RecentDatabases"));
                Assert.Equal(1, key.GetValue("UpdateNow"));
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using IManExtManaged;
using Jaldenex.Worksite.Offsite;
using Microsoft.Win32;
using Xunit;

// The tests share the client's registry keys and the DMS stand-in's folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Offsite.Tests
{
    /// <summary>The Synchronization Options command as the DMS client runs it (through the host example).</summary>
    public class SyncOptionsCommandTests : IDisposable
    {
        internal const string Server = "127.0.0.1";
        internal const string ServersKey = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\";
        internal const string OffSiteKey = @"Software\Jaldenex\WorkSite\OffSite";

        public SyncOptionsCommandTests()
        {
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "Offsite.Tests-" + Guid.NewGuid().ToString("N")));
            // Offline support installed, and the server logs in automatically.
            Registry.LocalMachine.CreateSubKey(OffSiteKey).Close();
            SetAutoLogin("y");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OffSiteKey))
                key.DeleteValue("DisableOffsiteAutoSync", false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(ServersKey + Server, false);
        }

        internal static void SetAutoLogin(string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ServersKey + Server))
                key.SetValue("AutoLogin", value);
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// Runs the command as the client does; when Update leaves it enabled, the dialog
        /// Execute opens is handed to <paramref name="user"/> (or cancelled) once it is shown.
        /// </summary>
        private static string RunCommand(Action<WsSyncOptionsForm> user, params string[] extra)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                WsSyncOptionsForm form = Application.OpenForms.OfType<WsSyncOptionsForm>().FirstOrDefault();
                if (form == null || !form.Visible)
                    return;
                timer.Stop();
                if (user != null)
                    user(form);
                else
                    Field<Button>(form, "buttonCancel").PerformClick();
            };
            timer.Start();
            var output = new StringWriter();
            try
            {
                Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(SyncOptionsDlgInvoker).Assembly.Location, typeof(SyncOptionsDlgInvoker).FullName }.Concat(extra).ToArray(), output));
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return output.ToString();
        }

        [Fact]
        public void TheOptionsChosenInTheDialogAreSavedForTheServerAndTheUser()
        {
            bool shown = false;
            string output = RunCommand(form =>
            {
                shown = Field<Button>(form, "buttonServers").Text.Contains(Server);
                // The user keeps documents edited in the last 30 days, takes e-mail too and turns auto-sync off.
                Field<CheckBox>(form, "checkBoxExcludeOnTime").Checked = true;
                Field<NumericUpDown>(form, "numericUpDownTime").Value = 30;
                Field<RadioButton>(form, "radioButtonSyncAllDocs").Checked = true;
                Field<CheckBox>(form, "checkBoxAutoSync").Checked = false;
                Field<Button>(form, "buttonOK").PerformClick();
            });

            Assert.Contains("Update: status 0 (enabled)", output);
            Assert.True(shown);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OffSiteKey))
                Assert.Equal(1, key.GetValue("DisableOffsiteAutoSync"));
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add(Server);
            session.TrustedLogin();
            IManSyncPrefs prefs = ((IManWorkArea2)session.WorkArea).SyncPrefs;
            Assert.Equal(imSearchEmail.imSearchEmailOff, prefs.Filter.SearchEmail);
            Assert.StartsWith("-30", prefs.Filter.ItemByAttribute(imProfileAttributeID.imProfileEditDate).Value);
        }

        [Fact]
        public void TheCommandIsDisabledWhenNoServerLogsInAutomatically()
        {
            SetAutoLogin("n");
            Assert.Contains("Update: status 1 (disabled)", RunCommand(null));
        }

        [Fact]
        public void TheCommandIsDisabledWhenTheClientRunsOffSite()
        {
            Assert.Contains("Update: status 1 (disabled)", RunCommand(null, "KnownAppMode=" + (int)Com.Jaldenex.Worksite.iManExt.enumAppMode.APP_MODE_OFFSITE));
        }
    }
}

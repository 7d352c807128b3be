using System;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;

namespace WorkSiteExpressSearch.Tests
{
    /// <summary>
    /// A DMS stand-in folder of its own, per-user settings in a folder of its own (ApplicationData is
    /// XDG_CONFIG_HOME under Mono), the client's install root pointing at the search configuration files
    /// beside the test assembly, and a session logged in as the user running the tests.
    /// </summary>
    internal sealed class Dms : IDisposable
    {
        private const string InstallRootKey = @"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "h043-tests-" + Guid.NewGuid().ToString("N"));
        public readonly IManSession Session;

        public Dms()
        {
            Directory.CreateDirectory(Path.Combine(Root, "user"));
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Root, "dms"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "user"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallRootKey))
            {
                key.SetValue("Path", Path.GetDirectoryName(typeof(Dms).Assembly.Location));
                // English UI: the dialogs call the Windows-only LocaleNameToLCID for any other language.
                key.SetValue("InstallLanguage", "en");
            }
            // The server's configuration: dates as the server keeps them.
            Directory.CreateDirectory(Path.Combine(Root, "dms", "127.0.0.1"));
            File.WriteAllText(Path.Combine(Root, "dms", "127.0.0.1", "server.ini"), "Use System Dates=Y\n");
            ComActivation.BuiltInCommands.Register();
            IManDMS dms = new ManDMSClass();
            Session = dms.Sessions.Add("127.0.0.1");
            Session.TrustedLogin();
        }

        /// <summary>Checks a document in, written by the logged-in user.</summary>
        public IManDocument CheckIn(string description)
        {
            string file = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, description);
            IManDocument doc = Session.PreferredDatabase.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            doc.SetAttributeByID(imProfileAttributeID.imProfileAuthor, Session.UserID);
            object errors = null;
            IManDocument checkedIn = doc.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);
            if (checkedIn == null)
                throw new InvalidOperationException("check-in failed");
            return checkedIn;
        }

        /// <summary>The express search settings of the user (as PreferencesForm writes them).</summary>
        public string UserSettingsFile
        {
            get { return Path.Combine(Root, "user", "Jaldenex", "QuickSearch", "Config", "ExpressSearchSettings.xml"); }
        }

        public void Dispose()
        {
            try { Registry.CurrentUser.DeleteSubKeyTree(InstallRootKey); } catch { }
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}

using System;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;

namespace JaldenexWorksite.Tests
{
    /// <summary>
    /// A DMS stand-in folder of its own, per-user settings in a folder of its own (XDG_CONFIG_HOME is
    /// ApplicationData under Mono), the client's install root pointing at the search configuration
    /// files beside the test assembly, and a session logged in.
    /// </summary>
    internal sealed class Dms : IDisposable
    {
        private const string InstallRootKey = @"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "h056-tests-" + Guid.NewGuid().ToString("N"));
        public readonly IManDMS DMS;
        public readonly IManSession Session;

        public Dms()
        {
            Directory.CreateDirectory(Path.Combine(Root, "user"));
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Root, "dms"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "user"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallRootKey))
                // The configuration files are beside the test assembly where it was built (the runner may run a shadow copy).
                key.SetValue("Path", Path.GetDirectoryName(new Uri(typeof(Dms).Assembly.CodeBase).LocalPath));
            // English UI: the dialogs call the Windows-only LocaleNameToLCID for any other language.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallRootKey))
                key.SetValue("InstallLanguage", "en");
            ComActivation.BuiltInCommands.Register();
            DMS = new ManDMSClass();
            Session = DMS.Sessions.Add("127.0.0.1");
            Session.TrustedLogin();
        }

        public IManDocument CheckIn(string description, string author)
        {
            string file = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, description);
            IManDocument doc = Session.PreferredDatabase.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            doc.SetAttributeByID(imProfileAttributeID.imProfileAuthor, author);
            object errors = null;
            IManDocument checkedIn = doc.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);
            if (checkedIn == null)
                throw new InvalidOperationException("check-in failed");
            return checkedIn;
        }

        public void Dispose()
        {
            try { Registry.CurrentUser.DeleteSubKeyTree(InstallRootKey); } catch { }
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}

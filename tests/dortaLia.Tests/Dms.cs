using System;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;

namespace dortaLia.Tests
{
    /// <summary>
    /// The DMS stand-in of this test run, in a folder of its own (the stand-in keeps its stores
    /// for the process), and a session logged in to it; each test gets its own per-user settings
    /// folder (LocalApplicationData comes from XDG_DATA_HOME under Mono).
    /// </summary>
    internal sealed class Dms : IDisposable
    {
        private static readonly string RunRoot = CreateRunRoot();
        public readonly string Root = Path.Combine(RunRoot, Guid.NewGuid().ToString("N"));
        public readonly IManSession Session;

        private static string CreateRunRoot()
        {
            // One folder for the run, emptied when the next run starts.
            string root = Path.Combine(Path.GetTempPath(), "dortalia-tests");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(root, "dms"));
            return root;
        }

        public Dms()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "user"));
            Directory.CreateDirectory(Path.Combine(Root, "user"));
            ComActivation.BuiltInCommands.Register();
            IManDMS dms = new ManDMSClass();
            Session = dms.Sessions.Add("127.0.0.1");
            Session.TrustedLogin();
        }

        public IManDocument CheckIn(string description, string comment = null)
        {
            string file = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, description);
            IManDocument doc = Session.PreferredDatabase.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            if (comment != null)
                doc.SetAttributeByID(imProfileAttributeID.imProfileComment, comment);
            object errors = null;
            IManDocument checkedIn = doc.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);
            if (checkedIn == null)
                throw new InvalidOperationException("check-in failed");
            return checkedIn;
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}

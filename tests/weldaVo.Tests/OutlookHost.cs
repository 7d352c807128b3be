using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;

namespace weldaVo.Tests
{
    /// <summary>
    /// The add-in in the host example's Outlook (`outlook mails=n ...`), with a DMS server of its own whose configuration
    /// has server-side filing (folder links) and its e-mail domain (filing addresses), as the add-in's jobs need.
    /// </summary>
    internal static class OutlookHost
    {
        static OutlookHost()
        {
            // A fresh DMS server for each run.
            string dir = Path.Combine(Path.GetTempPath(), "weldavo-tests", "dms");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(Path.Combine(dir, DmsStore.DefaultServer));
            File.WriteAllLines(Path.Combine(dir, DmsStore.DefaultServer, "server.ini"), new[] { "ServerSideFiling=Y", "Email Domain=dms.example.test" });
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", dir);
            // The send-and-file dialog's actions (send only, send and file) as the client's configuration lists them.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\SendAndFile\Actions"))
                key.SetValue("Commands", "@6001@Send &Only,@6002@Send and &File");
        }

        /// <summary>Runs the host example's outlook mode in a new Outlook; every message box is answered OK. Returns what it printed.</summary>
        public static string Run(params string[] args)
        {
            // Each run starts Outlook anew: the Outlook of a run before has quit (its mailbox is not shared).
            Microsoft.Office.Interop.Outlook.ApplicationClass.Running = null;
            var output = new StringWriter();
            string[] all = new[] { "outlook", "host.MessageBox=OK" }.Concat(args).ToArray();
            Assert.Equal(0, HostExample.Program.Run(all, output));
            return output.ToString();
        }

        /// <summary>A new folder in a new workspace of the DMS server's preferred database.</summary>
        public static IManFolder NewDmsFolder(string name)
        {
            IManSession session = new ManDMSClass().Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            IManWorkspace workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = "Matter " + Guid.NewGuid().ToString("N");
            return ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder(name, "");
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using weldaVo.Worksite.Common.EmailAssist;
using Xunit;

namespace weldaVo.Tests
{
    public class FolderLinkTests
    {
        /// <summary>
        /// A program automating the add-in (COMAddIn.Object, EMMAutomation) links a mailbox folder to a DMS folder: the
        /// DMS gets the folder mapping and the Outlook folder is marked; a default folder (the Inbox) is refused. Its
        /// subfolders are linked only when the program asks for it; a new folder made to be linked is reported made.
        /// </summary>
        [Fact]
        public void AutomationLinksAMailboxFolderToADmsFolderButNotTheInbox()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");
            IManFolder letters = OutlookHost.NewDmsFolder("Letters");

            string output = OutlookHost.Run("mails=1",
                @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                "automation=CreateLinkFolder,outlook:Inbox,folder:" + folder.FolderID + ",false,false,true",
                @"folder=Inbox\Letters\Drafts", @"automation=CreateLinkFolder,outlook:Inbox\Letters,folder:" + letters.FolderID + ",false,false,false",
                @"folder=Inbox\Notes", "automation=CreateNewLinkFolder,Minutes,folder:" + letters.FolderID + ",false,false");

            Assert.Contains("automation CreateLinkFolder: returned True", output);
            Assert.Contains(@"Outlook Inbox\Projects [WorkSite]: linked to DMS folder " + folder.FolderID + " Correspondence", output);
            Assert.Contains("automation CreateLinkFolder: returned False", output);
            Assert.DoesNotContain("Outlook Inbox: linked", output);
            Assert.Contains(@"Outlook Inbox\Letters [WorkSite]: linked to DMS folder " + letters.FolderID + " Letters", output);
            Assert.DoesNotContain(@"Drafts [WorkSite]: linked", output);
            Assert.Contains("automation CreateNewLinkFolder: returned True", output);
        }

        /// <summary>
        /// Show Contents on a linked mailbox folder's context menu hands its DMS folder to the DMS desktop client running
        /// beside Outlook (its hidden window gets the folder's moniker).
        /// </summary>
        [Fact]
        public void ShowContentsHandsTheLinkedDmsFolderToTheClient()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");

            string output = OutlookHost.Run("mails=1", @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                @"folder=Inbox\Projects [WorkSite]", "ShowFolderContents");

            Assert.Contains("DMS client: contents of " + folder.ObjectID, output);
        }

        /// <summary>
        /// Go To on a linked mailbox folder's context menu opens its DMS folder in the DMS desktop client (the client's link
        /// handler, IwlProtocol.exe in its install folder, gets the folder's iwl: link), whichever folder Outlook started in,
        /// also where the add-in's configuration keeps FollowSuggestionsForAttachments as a DWORD.
        /// </summary>
        [Fact]
        public void GoToOpensTheLinkedDmsFolderInTheClient()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");
            // The client is installed beside the tests, its link handler too.
            string install = Path.GetDirectoryName(typeof(OutlookHost).Assembly.Location);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot"))
                key.SetValue("Path", install + Path.DirectorySeparatorChar);
            string log = Path.Combine(install, "IwlProtocol.log");
            File.Delete(log);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config"))
                key.SetValue("FollowSuggestionsForAttachments", 1);

            string started = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                OutlookHost.Run("mails=1", @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                    @"folder=Inbox\Projects [WorkSite]", "GoToFolder");
            }
            finally
            {
                Environment.CurrentDirectory = started;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config"))
                    key.DeleteValue("FollowSuggestionsForAttachments", false);
            }

            // The link handler runs on its own; wait (bounded) for its report.
            for (int i = 0; i < 300 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("iwl: opened folder " + folder.FolderID + " Correspondence (" + folder.Database.Name + " on " + DmsStore.DefaultServer + ")",
                File.ReadAllText(log).Trim());
        }

        /// <summary>
        /// View Link Folder, run from the README's command line (a process of its own): the folder's page keeps the DMS session
        /// and releases it in its finalizer, which Mono runs when the process ends; the process ends without an error.
        /// </summary>
        [Fact]
        public void AutomationViewsTheLinkAndOutlookEndsWell()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");
            string example = Path.Combine(Path.GetDirectoryName(typeof(OutlookHost).Assembly.Location), "HostExample.exe");
            string[] args = { example, "outlook", "mails=1", "host.MessageBox=OK",
                @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                @"automation=ViewLinkFolder,outlook:Inbox\Projects [WorkSite]" };
            var start = new ProcessStartInfo("mono", string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            var output = new StringBuilder();
            using (Process outlook = Process.Start(start))
            {
                outlook.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                outlook.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                outlook.BeginOutputReadLine();
                outlook.BeginErrorReadLine();
                Assert.True(outlook.WaitForExit(180000), "Outlook did not end: " + output);
                outlook.WaitForExit();
                Assert.True(outlook.ExitCode == 0, output.ToString());
            }
            Assert.Contains("automation ViewLinkFolder: returned True", output.ToString());
        }

        /// <summary>The add-in hands its automation object only to a program that gives the add-in's key.</summary>
        [Fact]
        public void AutomationWithAnotherKeyIsRefused()
        {
            var filing = new EMailFiling { EMM = new Connect() };
            filing.Initialize("another key");

            Assert.Null(filing.EMToolbarAutomation());
        }

        [Fact]
        public void AutomationRemovesTheLink()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");

            string output = OutlookHost.Run("mails=1",
                @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                @"automation=RemoveLinkFolder,outlook:Inbox\Projects [WorkSite]");

            Assert.Contains("automation RemoveLinkFolder: returned True", output);
            Assert.Contains(@"Outlook Inbox\Projects: 0 mail(s)", output);
            Assert.DoesNotContain("linked to DMS folder", output);
        }
    }
}

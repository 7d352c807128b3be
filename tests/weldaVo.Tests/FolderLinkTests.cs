using System;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using weldaVo.Worksite.Common.EmailAssist;
using Xunit;

namespace weldaVo.Tests
{
    public class FolderLinkTests
    {
        /// <summary>
        /// A program automating the add-in (COMAddIn.Object, EMMAutomation) links a mailbox folder to a DMS folder: the
        /// DMS gets the folder mapping and the Outlook folder is marked; a default folder (the Inbox) is refused.
        /// </summary>
        [Fact]
        public void AutomationLinksAMailboxFolderToADmsFolderButNotTheInbox()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");

            string output = OutlookHost.Run("mails=1",
                @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                "automation=CreateLinkFolder,outlook:Inbox,folder:" + folder.FolderID + ",false,false,true");

            Assert.Contains("automation CreateLinkFolder: returned True", output);
            Assert.Contains(@"Outlook Inbox\Projects [WorkSite]: linked to DMS folder " + folder.FolderID + " Correspondence", output);
            Assert.Contains("automation CreateLinkFolder: returned False", output);
            Assert.DoesNotContain("Outlook Inbox: linked", output);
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
        /// handler, IwlProtocol.exe in its install folder, gets the folder's iwl: link).
        /// </summary>
        [Fact]
        public void GoToOpensTheLinkedDmsFolderInTheClient()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");
            string log = Path.Combine(Path.GetDirectoryName(typeof(OutlookHost).Assembly.Location), "IwlProtocol.log");
            File.Delete(log);

            OutlookHost.Run("mails=1", @"automation=CreateLinkFolder,outlook:Inbox\Projects,folder:" + folder.FolderID + ",false,false,true",
                @"folder=Inbox\Projects [WorkSite]", "GoToFolder");

            // The link handler runs on its own; wait (bounded) for its report.
            for (int i = 0; i < 300 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("iwl: opened folder " + folder.FolderID + " Correspondence (" + folder.Database.Name + " on " + DmsStore.DefaultServer + ")",
                File.ReadAllText(log).Trim());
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

using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace weldaVo.Tests
{
    /// <summary>The add-in's jobs that rest on what the host gives: an open mail's window, a folder's Properties dialog.</summary>
    public class OutlookHostJobTests
    {
        /// <summary>
        /// A program automating the add-in inserts a DMS document into the open mail: the open mail's filing pane (bound to
        /// the mail's window) runs the insert command with the document it names, which becomes an attachment of the mail.
        /// </summary>
        [Fact]
        public void AutomationInsertsADmsDocumentIntoTheOpenMail()
        {
            IManDocument document = NewDmsDocument("Engagement letter", "text of the letter");

            string output = OutlookHost.Run("mails=1", "open=1", "automation=InsertWorkSiteAttachment,1,document:" + document.Number);

            Assert.Contains("Engagement letter.txt -> attached to Mail 1", output);
        }

        /// <summary>
        /// The folder's Properties dialog has the add-in's page: the user chooses to file the folder's items, browses to a DMS
        /// folder and presses OK; the mailbox folder is linked to it. Filing is offered only when the mailbox owner is a DMS
        /// user by e-mail address: without one the page says so and nothing is linked.
        /// </summary>
        [Fact]
        public void FolderPropertiesPageLinksTheFolderOnlyForADmsUserByEmail()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");
            string[] args = { "mails=1", "host.BrowseDlg.Folder=" + folder.FolderID,
                "host.FolderPropertiesDialog.Press=File items,Browse...,OK", @"folder=Inbox\Projects", "FolderProperties" };

            string unknown = OutlookHost.Run(args);
            // The DMS server knows the mailbox owner (this machine's user) by the mailbox's e-mail address.
            DmsStore store = DmsStore.Get(DmsStore.DefaultServer, folder.Database.Name);
            store.Load().Users.Single(u => u.Id == Environment.UserName).Email = Environment.UserName + "@example.test";
            store.Save();
            string output = OutlookHost.Run(args);

            Assert.Contains("Your WorkSite account is incomplete.", unknown);
            Assert.DoesNotContain("linked to DMS folder", unknown);
            Assert.Contains("BrowseDlg [Select Destination] -> Correspondence", output);
            Assert.Contains(@"Outlook Inbox\Projects [WorkSite]: linked to DMS folder " + folder.FolderID + " Correspondence", output);
        }

        private static IManDocument NewDmsDocument(string description, string text)
        {
            // The test's DMS server (OutlookHost's), through a new folder's database.
            IManDatabase database = OutlookHost.NewDmsFolder("Letters").Database;
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, text);
            IManDocument document = database.CreateDocument();
            document.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            object errors = null;
            document = document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);
            File.Delete(file);
            return document;
        }
    }
}

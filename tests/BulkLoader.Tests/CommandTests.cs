using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace BulkLoader.Tests
{
    [Collection("BulkLoader")]
    public class CommandTests
    {
        [Fact]
        public void BulkLoaderFilesTheSelectedMailsIntoTheDestination()
        {
            var mailbox = new Mailbox(2, "Quarterly report");

            mailbox.Run(new cmdBulkLoader());

            Assert.Equal(new[] { "Quarterly report 1", "Quarterly report 2" }, mailbox.FiledDescriptions());
            Assert.Equal(2, mailbox.Count(OlDefaultFolders.olFolderInbox));
            // each gets the database's document type of the message file the loader saves (.MSG)
            Assert.All(mailbox.Destination.Contents.Cast<Com.Jaldenex.WorkSite.weldaVo.IManDocument>(), d => Assert.Equal("MIME", d.Type.Name));
        }

        [Fact]
        public void FileFilesTheSelectedMails()
        {
            var mailbox = new Mailbox(2, "Contract draft");

            mailbox.Run(new cmdFile());

            Assert.Equal(new[] { "Contract draft 1", "Contract draft 2" }, mailbox.FiledDescriptions());
        }

        [Fact]
        public void FileDeleteMovesTheFiledMailsToDeletedItems()
        {
            var mailbox = new Mailbox(2, "Invoice");

            mailbox.Run(new cmdFileDelete());

            Assert.Equal(new[] { "Invoice 1", "Invoice 2" }, mailbox.FiledDescriptions());
            Assert.Equal(0, mailbox.Count(OlDefaultFolders.olFolderInbox));
            Assert.Equal(2, mailbox.Count(OlDefaultFolders.olFolderDeletedItems));
        }

        [Fact]
        public void FilePrintPrintsTheFiledMails()
        {
            var mailbox = new Mailbox(2, "Minutes");

            mailbox.Run(new cmdFilePrint());

            Assert.Equal(new[] { "Minutes 1", "Minutes 2" }, mailbox.FiledDescriptions());
            Assert.Equal(2, mailbox.Outlook.Printed.Count);
            Assert.Equal(2, mailbox.Count(OlDefaultFolders.olFolderInbox));
        }

        [Fact]
        public void FilePrintDeletePrintsAndMovesTheFiledMails()
        {
            var mailbox = new Mailbox(2, "Agenda");

            mailbox.Run(new cmdFilePrintDelete());

            Assert.Equal(new[] { "Agenda 1", "Agenda 2" }, mailbox.FiledDescriptions());
            Assert.Equal(2, mailbox.Outlook.Printed.Count);
            Assert.Equal(2, mailbox.Count(OlDefaultFolders.olFolderDeletedItems));
        }

        [Fact]
        public void ASelectionAtTheThresholdImportsTheFirstMailAndQueuesTheRestInABatchFile()
        {
            Mailbox.EmptyWatchFolder();
            var mailbox = new Mailbox(10, "Project mail");

            mailbox.Run(new cmdBulkLoader());

            string batch = Directory.GetFiles(Mailbox.WatchFolder).Single();
            string[] lines = File.ReadAllLines(batch);
            Assert.Contains("ServerSideFiling=N", lines);
            Assert.Contains("Destination=" + mailbox.Destination.ObjectID, lines);
            Assert.Equal(10, lines.Count(l => l.StartsWith("MessageID=")));
            Assert.Single(lines, l => l.StartsWith("MessageID=") && l.EndsWith("|Skip"));
            Assert.Single(mailbox.FiledDescriptions());
        }

        [Fact]
        public void AMailFiledAgainIsReportedAsADuplicateAndNotImportedTwice()
        {
            var mailbox = new Mailbox(1, "Offer");
            mailbox.Run(new cmdBulkLoader());
            string shown = null;
            EventHandler answer = (sender, e) =>
            {
                Form dialog = System.Windows.Forms.Application.OpenForms.OfType<frmDupNotification>().FirstOrDefault();
                if (dialog == null || shown != null)
                    return;
                shown = dialog.Controls["txtMessage"].Text;
                ((Button)dialog.Controls["cmdOK"]).PerformClick();
            };
            System.Windows.Forms.Application.Idle += answer;
            try
            {
                mailbox.Run(new cmdBulkLoader());
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= answer;
            }

            Assert.Equal(new[] { "Offer 1" }, mailbox.FiledDescriptions());
            Assert.Contains("\"Offer 1\"", shown);
        }
    }
}

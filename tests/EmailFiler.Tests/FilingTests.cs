using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace EmailFiler.Tests
{
    /// <summary>
    /// EmailFiler started as a user's Windows starts it (the host example's run mode), after BulkLoader, in the running
    /// Outlook, queued the mails it selected in a watch-folder batch.
    /// </summary>
    [Collection("EmailFiler")]
    public class FilingTests
    {
        private readonly IManDocumentFolder destination;

        public FilingTests()
        {
            Client.Ready();
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            IManWorkspace workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = "Matter " + Guid.NewGuid().ToString("N");
            destination = ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder("Correspondence", "");
            Directory.CreateDirectory(Client.WatchFolder);
            foreach (string file in Directory.GetFiles(Client.WatchFolder))
                File.Delete(file);
        }

        /// <summary>Outlook with 11 mails (above BulkLoader's threshold of 10), each BulkLoader run, then EmailFiler.</summary>
        private string Run(int bulkLoaderRuns)
        {
            var args = new List<string> { "run", "outlook", "mails=11" };
            for (int i = 0; i < bulkLoaderRuns; i++)
                args.AddRange(new[] { "command", typeof(BulkLoader.cmdBulkLoader).Assembly.Location, typeof(BulkLoader.cmdBulkLoader).FullName, "dest=" + destination.FolderID, "--" });
            args.Add(typeof(MainApp).Assembly.Location);
            var output = new StringWriter();
            try
            {
                Assert.Equal(0, HostExample.Program.Run(args.ToArray(), output));
            }
            finally
            {
                Client.EmailFilerEnded();
                Microsoft.Office.Interop.Outlook.ApplicationClass.Running = null;
            }
            return output.ToString();
        }

        private string[] Filed() => destination.Contents.Cast<IManDocument>().Select(d => d.Description).OrderBy(d => d).ToArray();

        private static readonly string[] AllMails = Enumerable.Range(1, 11).Select(i => "Mail " + i).OrderBy(d => d).ToArray();

        [Fact]
        public void TheMailsOfBulkLoadersBatchAreFiledIntoItsDestination()
        {
            Run(1);

            // BulkLoader imported the first mail itself; EmailFiler filed the other ten and removed the batch.
            Assert.Equal(AllMails, Filed());
            Assert.Empty(Directory.GetFiles(Client.WatchFolder));
        }

        [Fact]
        public void ABatchQueuedDaysAgoIsLeftUnfiled()
        {
            // BulkLoader queued the mails in the running Outlook three days before EmailFiler starts.
            Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(BulkLoader.cmdBulkLoader).Assembly.Location,
                typeof(BulkLoader.cmdBulkLoader).FullName, "dest=" + destination.FolderID, "mails=11" }, new StringWriter()));
            string batch = Directory.GetFiles(Client.WatchFolder).Single();
            File.SetLastWriteTime(batch, DateTime.Now.AddDays(-3));
            try
            {
                Assert.Equal(0, HostExample.Program.Run(new[] { "run", typeof(MainApp).Assembly.Location }, new StringWriter()));
            }
            finally
            {
                Client.EmailFilerEnded();
                Microsoft.Office.Interop.Outlook.ApplicationClass.Running = null;
            }

            // Only the mail BulkLoader imported itself is filed; the old batch stays in the watch folder.
            Assert.Equal(new[] { "Mail 11" }, Filed());
            Assert.Equal(new[] { batch }, Directory.GetFiles(Client.WatchFolder));
        }

        [Fact]
        public void MailsFiledTwiceBeforeTheFilerRanAreReportedAsDuplicatesAndFiledOnce()
        {
            var shown = new List<string>();
            EventHandler answer = (sender, e) =>
            {
                // EmailFiler's notice (its batches hold mails that BulkLoader's second run or the other batch has
                // filed meanwhile): the user presses OK.
                foreach (DupNotificationForm dialog in Application.OpenForms.OfType<DupNotificationForm>().Where(f => f.Visible).ToList())
                {
                    shown.Add(dialog.Controls["lblMessage"].Text);
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }
            };
            Application.Idle += answer;
            try
            {
                Run(2);
            }
            finally
            {
                Application.Idle -= answer;
            }

            // The second run imported Mail 10 and queued Mail 9 to 1 again: whichever batch EmailFiler takes second
            // finds all its mails filed.
            Assert.Equal(AllMails, Filed());
            Assert.Contains(Properties.Resources.DupMultiMessage, shown);
            Assert.Empty(Directory.GetFiles(Client.WatchFolder));
        }
    }
}

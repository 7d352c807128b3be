using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The add-in's send commands (050 WSSendLink, WSSendMail) on a DMS document open in Word from the client's portable
    /// folder, clicked through the add-in's dispatch (Connect.OnWorkSiteAction -> command table -> 050 class -> IWSFileHandler).
    /// What the DMS client's mail command hands the mail program lands in the host setting MailOutbox.
    /// </summary>
    public class SendJobTests
    {
        [Fact]
        public void SendWorkSiteLink_MailsALinkToThisVersionOfTheOpenDmsDocument()
        {
            WithDmsDocumentAndOutbox("Tender", (word, connect, document, outbox) =>
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.SendWorkSiteLink2", null, word.ActiveWindow));

                string mail = Assert.Single(Directory.GetDirectories(outbox));
                Assert.Equal("message.txt", Path.GetFileName(Assert.Single(Directory.GetFiles(mail))));
                Assert.Equal("Subject: Tender" + Environment.NewLine + Environment.NewLine + document.Database.Name + "!" + document.Number + "." + document.Version,
                    File.ReadAllText(Path.Combine(mail, "message.txt")));
            });
        }

        [Fact]
        public void SendWorkSiteMail_MailsACopyOfTheOpenDmsDocumentAsAttachment()
        {
            WithDmsDocumentAndOutbox("Tender", (word, connect, document, outbox) =>
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.FileSendAsAttachment", null, word.ActiveWindow));

                AssertMailedCopy(outbox, document);
            });
        }

        /// <summary>A copy mailed online goes into the DMS document's history (050 WSSendMail's audit trail, MiscUtil.LinkSelection.cs RecordAuditTrialStatic).</summary>
        [Fact]
        public void SendWorkSiteMail_PutsTheSendInTheDmsDocumentsHistory()
        {
            WithDmsDocumentAndOutbox("Tender", (word, connect, document, outbox) =>
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.FileSendAsAttachment", null, word.ActiveWindow));

                document = document.Database.GetDocument(document.Number, document.Version);
                // the event the add-in records a send under (MiscUtil.LinkSelection.cs:40)
                var history = new System.Collections.Generic.List<StoreHistory>();
                for (var entries = ((HistoryListImpl)document.HistoryList).GetEnumerator(); entries.MoveNext(); )
                    history.Add((StoreHistory)entries.Current);
                Assert.Single(history, h => h.Activity == 11);
            });
        }

        /// <summary>Office's own Send as Attachment, which the ribbon XML hands to the add-in: it mails the DMS copy instead.</summary>
        [Fact]
        public void OfficeSendAsAttachment_IsTakenOverAndMailsACopyOfTheOpenDmsDocument()
        {
            WithDmsDocumentAndOutbox("Tender", (word, connect, document, outbox) =>
            {
                XElement command = XDocument.Parse(connect.GetCustomUI("Microsoft.Word.Document")).Descendants()
                    .Single(e => e.Name.LocalName == "command" && (string)e.Attribute("idMso") == "FileSendAsAttachment");
                object[] arguments = { new RibbonControl("FileSendAsAttachment", null, word.ActiveWindow), false };
                connect.GetType().GetMethod((string)command.Attribute("onAction")).Invoke(connect, arguments);

                Assert.True((bool)arguments[1]);
                AssertMailedCopy(outbox, document);
            });
        }

        /// <summary>
        /// One mail, subject the description, with the open file's text attached under its own name; the add-in's temporary copy
        /// (NetRight/Copy in the temp folder) is gone afterwards.
        /// </summary>
        static void AssertMailedCopy(string outbox, IManDocument document)
        {
            string mail = Assert.Single(Directory.GetDirectories(outbox));
            Assert.StartsWith("Subject: Tender", File.ReadAllText(Path.Combine(mail, "message.txt")));
            string attachment = Assert.Single(Directory.GetFiles(mail), f => Path.GetFileName(f) != "message.txt");
            Assert.Equal(document.Number + "_" + document.Version + ".docx", Path.GetFileName(attachment));
            Assert.Equal("text of Tender", File.ReadAllText(attachment));
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "NetRight", "Copy", Path.GetFileName(attachment))));
        }

        /// <summary>Logs in, opens a new DMS document in Word from the portable folder, points MailOutbox at a new folder, runs the test, logs out.</summary>
        static void WithDmsDocumentAndOutbox(string description, Action<Word.ApplicationClass, Com.weldaVo.WorkSiteOfficeAddins.Connect, IManDocument, string> test)
        {
            string outbox = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = DocumentJobTests.OpenFromPortable(word, description);
                ComActivation.HostSettings.Values["MailOutbox"] = outbox;
                test(word, connect, document, outbox);
            }
            finally
            {
                ComActivation.HostSettings.Values.Remove("MailOutbox");
                ComActivation.HostSettings.Values.Remove("PortableDir");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }
    }
}

using System.IO;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace weldaVo.Tests
{
    public class MailCommandTests
    {
        /// <summary>
        /// Save to WorkSite on the explorer's ribbon: the mail-command library files the selected mails into the DMS folder
        /// the user browses to; each becomes a document with the mail's profile (subject, E-MAIL, MIME) and the mails stay
        /// in the Inbox. Without a folder picked (the user cancels the browse dialog) nothing is filed.
        /// </summary>
        [Fact]
        public void SaveToWorkSiteFilesTheSelectedMailsIntoTheFolderPicked()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Filed mail");

            string cancelled = OutlookHost.Run("mails=2", "SaveToWorkSite");
            string output = OutlookHost.Run("mails=2", "host.BrowseDlg.Folder=" + folder.FolderID, "SaveToWorkSite");

            Assert.Contains("BrowseDlg [Copy to WorkSite] -> Cancel", cancelled);
            Assert.Contains("BrowseDlg [Copy to WorkSite] -> !session:127.0.0.1:!database:ACTIVE:!folder:" + folder.FolderID + ":", output);
            var filed = folder.Contents.Cast<IManDocument>().ToList();
            Assert.Equal(new[] { "Mail 1", "Mail 2" }, filed.Select(d => d.Description).OrderBy(d => d));
            Assert.All(filed, d => Assert.Equal("E-MAIL", d.GetAttributeValueByID(imProfileAttributeID.imProfileClass)));
            Assert.Contains("Outlook Inbox: 2 mail(s)", output);
        }

        /// <summary>
        /// Where Filed and Properties on an open mail's ribbon: before filing the add-in says the mail is not filed; once it
        /// is filed, Where Filed lists the DMS folder and Properties shows the filed document's profile.
        /// </summary>
        [Fact]
        public void WhereFiledAndPropertiesOfAnOpenMail()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");

            string output = OutlookHost.Run("mails=2", "host.BrowseDlg.Folder=" + folder.FolderID, "host.FileForm.Press=Cancel",
                "open=1", "WhereFiled", "folder=Inbox", "SaveToWorkSite", "open=1", "WhereFiled", "Properties");

            Assert.Contains("message box \"WorkSite\": Where filed is not available for this item. -> OK", output);
            Assert.Contains("dialog FileForm [Where Filed] lists: Correspondence", output);
            Assert.Matches(@"FilingPropertiesDlg \[WorkSite\] ACTIVE!\d+\.1: Mail 1, E-MAIL, MIME, author \w+, in Correspondence", output);
        }

        /// <summary>
        /// An open mail's attachments saved to the DMS: one from the Save Attachments menu as a new document in the folder
        /// browsed to, then the ones picked in Select Attachments as new versions of that document; Select Attachments
        /// closed without a pick saves nothing.
        /// </summary>
        [Fact]
        public void AttachmentsSavedAsDocumentAndAsNewVersions()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Attachments");
            string dir = Path.Combine(Path.GetTempPath(), "weldavo-tests", "attachments");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "first");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "second");
            string[] attach = { "attach=" + Path.Combine(dir, "a.txt"), "attach=" + Path.Combine(dir, "b.txt"), "open=1" };

            string asDocument = OutlookHost.Run(new[] { "mails=1", "host.BrowseDlg.Folder=" + folder.FolderID }.Concat(attach)
                .Concat(new[] { "SelectAttachments", "SaveAttachments/dynamicMenu0/buttonDynamicSubMenuId00" }).ToArray());
            IManDocument document = folder.Contents.Cast<IManDocument>().Single();
            string asVersions = OutlookHost.Run(new[] { "mails=1", "host.BrowseDlg.Document=" + document.Number,
                "host.SelectAttachsDlg.Files=a.txt,b.txt", "host.SelectAttachsDlg.SaveAs=Version" }.Concat(attach)
                .Concat(new[] { "SelectAttachments" }).ToArray());

            Assert.Contains("SelectAttachsDlg [a.txt, b.txt] -> Cancel", asDocument);
            Assert.Equal("a", document.Description);
            Assert.Contains("b.txt -> document " + document.Number + " version 3", asVersions);
            IManDocument latest = document.Database.GetDocument(document.Number, 0);
            Assert.Equal(3, latest.Version);
            string copy = Path.Combine(dir, "latest.txt");
            latest.GetCopy(copy, imGetCopyOptions.imNativeFormat);
            Assert.Equal("second", File.ReadAllText(copy));
        }
    }
}

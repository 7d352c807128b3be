using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace weldaVo.Tests
{
    public class SendAndFileTests
    {
        /// <summary>
        /// The user sends a mail: ItemSend opens the send-and-file dialog; Send and File without a location is refused
        /// with a warning, then the user browses to a DMS folder and sends: the mail leaves tagged with the folder and
        /// addressed to the DMS folder's filing address too, and keeps the folder's path as its filing location.
        /// </summary>
        [Fact]
        public void ItemSendOpensTheDialogAndTheMailIsSentToTheFolderPicked()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Offers");

            string output = OutlookHost.Run("mails=1", "host.BrowseDlg.Folder=" + folder.FolderID,
                "host.SendFileDialog.Press=Send and File,Browse,Send and File", "send=Offer");

            Assert.Contains("message box \"WorkSite\": Filing location -> OK", output);
            Assert.Contains("BrowseDlg [Select Destination] -> Offers", output);
            Assert.Contains("send Offer [IWOV-ACTIVE.FID" + folder.FolderID + "]: sent to recipient@example.test; {F" + folder.FolderID + "}.ACTIVE@dms.example.test", output);
            Assert.Contains("Outlook Sent Items: 1 mail(s)", output);
            // The sent mail carries the folder's path as its filing location.
            var sent = (MailItem)ApplicationClass.Running.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items[1];
            Assert.Equal(@"\\Offers", sent.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingLocation"));
        }

        /// <summary>
        /// Send and File to a workspace: the mail goes to the workspace's default e-mail folder (its folder "E-mails"), as
        /// the mail-command library finds it; a workspace without one is refused with a warning.
        /// </summary>
        [Fact]
        public void SendAndFileToAWorkspaceGoesToItsDefaultEmailFolder()
        {
            IManFolder emails = OutlookHost.NewDmsFolder("E-mails");
            IManFolder other = OutlookHost.NewDmsFolder("Letters");

            string output = OutlookHost.Run("mails=1", "host.BrowseDlg.Folder=" + emails.Workspace.FolderID,
                "host.SendFileDialog.Press=Browse,Send and File", "send=Offer");
            string refused = OutlookHost.Run("mails=1", "host.BrowseDlg.Folder=" + other.Workspace.FolderID,
                "host.SendFileDialog.Press=Browse,Send Only", "send=Note");

            Assert.Contains("send Offer [IWOV-ACTIVE.FID" + emails.FolderID + "]: sent to recipient@example.test; {F" + emails.FolderID + "}.ACTIVE@dms.example.test", output);
            Assert.Contains("The default e-mail folder \"E-mails\" was not found in workspace", refused);
        }
    }
}

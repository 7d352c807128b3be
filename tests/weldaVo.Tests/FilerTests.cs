using System;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Xunit;

namespace weldaVo.Tests
{
    /// <summary>The add-in's background filers, which work while Outlook's explorer is open.</summary>
    public class FilerTests
    {
        private const string Config = @"Software\Jaldenex\WorkSite\8.0\EMM\Config";

        /// <summary>
        /// With the sent-items filer on, a mail sent and filed lands in Sent Items; the filer keeps it until its server copy
        /// has had time to be synchronised (the client's UnSyncedSentItemsInterval, in minutes), then marks it as sent and
        /// filed: the WorkSite sent message class, its original class kept, the filing status.
        /// </summary>
        [Fact]
        public void SentItemsFilerMarksASentAndFiledMailOnceSynchronised()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Offers");
            using (RegistryKey config = Registry.CurrentUser.CreateSubKey(Config))
            {
                config.SetValue("DisableSentFiler", "False");
                config.SetValue("FilerStartupDelay", 200);
                config.SetValue("SentFilerInterval", 200);
                config.SetValue("UnSyncedSentItemsInterval", 1);
            }
            try
            {
                // The user leaves Outlook open while the filer waits for the mail's server copy; quitting closes the explorer.
                string output = OutlookHost.Run("mails=1", "host.BrowseDlg.Folder=" + folder.FolderID, "host.SendFileDialog.Press=Browse,Send and File", "send=Offer", "idle=170");
                var sent = (MailItem)ApplicationClass.Running.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items[1];

                Assert.Equal("IPM.Note.WorkSite.Ems.Sent", sent.MessageClass);
                Assert.Equal("IPM.Note", Named(sent, "FilingOriginalClass"));
                Assert.Equal("Sent", Named(sent, "FilingStatus"));
                Assert.Contains("OnDisconnection: done", output);
            }
            finally
            {
                using (RegistryKey config = Registry.CurrentUser.CreateSubKey(Config))
                    config.DeleteValue("DisableSentFiler", false);
            }
        }

        /// <summary>
        /// With the inbox filer on, a mail that arrives with a luggage tag naming a DMS folder ([firm-database.FIDid]) is
        /// imported into that folder and marked as filed; a mail without a tag, and one whose tag names no folder of the
        /// database, stay as they are. The user never saved Email Profile Defaults: the document's author is the user.
        /// With no old firm id set, other bracketed text before the tag ([External]) does not hide the tag.
        /// </summary>
        [Fact]
        public void InboxFilerFilesAMailThatArrivesWithALuggageTag()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile", false);
            IManFolder folder = OutlookHost.NewDmsFolder("Replies");
            IManFolder terms = OutlookHost.NewDmsFolder("Terms");
            string tag = "[IWOV-" + folder.Database.Name + ".FID";
            using (RegistryKey config = Registry.CurrentUser.CreateSubKey(Config))
            {
                config.SetValue("DisableInboxFiler", "False");
                config.SetValue("FilerStartupDelay", 200);
                config.SetValue("InboxFilerImportDelay", 0);
            }
            using (RegistryKey emm = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM"))
                emm.SetValue("OldFirmID", "");
            try
            {
                OutlookHost.Run("mails=1", "receive=Re: Offer " + tag + folder.FolderID + "]", "receive=Re: Lunch " + tag + "999999]",
                    "receive=Re: Terms [External] " + tag + terms.FolderID + "]", "idle=40");
                Items inbox = ApplicationClass.Running.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Items;

                MailItem filed = inbox.Cast<MailItem>().Single(m => m.Subject.StartsWith("Re: Offer"));
                Assert.Equal("Filed", Named(filed, "FilingStatus"));
                IManDocument document = folder.Contents.Cast<IManDocument>().Single();
                Assert.Equal(filed.Subject, document.Description);
                Assert.Equal(folder.Database.Session.UserID, document.Author.Name);
                MailItem termsMail = inbox.Cast<MailItem>().Single(m => m.Subject.StartsWith("Re: Terms"));
                Assert.Equal("Filed", Named(termsMail, "FilingStatus"));
                Assert.Equal(termsMail.Subject, terms.Contents.Cast<IManDocument>().Single().Description);
                Assert.All(inbox.Cast<MailItem>().Where(m => m != filed && m != termsMail), m => Assert.Equal("IPM.Note", m.MessageClass));
            }
            finally
            {
                using (RegistryKey config = Registry.CurrentUser.CreateSubKey(Config))
                    config.DeleteValue("DisableInboxFiler", false);
                using (RegistryKey emm = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM"))
                    emm.DeleteValue("OldFirmID", false);
            }
        }

        private static object Named(MailItem mail, string name)
        {
            return mail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + name);
        }
    }
}

using System;
using System.Diagnostics;
using System.Threading;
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
            ApplicationClass outlook = null;
            try
            {
                OutlookHost.Run("mails=1", "host.BrowseDlg.Folder=" + folder.FolderID, "host.SendFileDialog.Press=Browse,Send and File", "send=Offer");
                outlook = ApplicationClass.Running;
                var sent = (MailItem)outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items[1];
                Stopwatch waited = Stopwatch.StartNew();
                while (sent.MessageClass == "IPM.Note" && waited.Elapsed < TimeSpan.FromMinutes(4))
                    Thread.Sleep(1000);

                Assert.Equal("IPM.Note.WorkSite.Ems.Sent", sent.MessageClass);
                Assert.Equal("IPM.Note", Named(sent, "FilingOriginalClass"));
                Assert.Equal("Sent", Named(sent, "FilingStatus"));
            }
            finally
            {
                // Outlook closes its explorer: the filers stop.
                outlook?.ActiveExplorer()?.Close();
                using (RegistryKey config = Registry.CurrentUser.CreateSubKey(Config))
                    config.DeleteValue("DisableSentFiler", false);
            }
        }

        private static object Named(MailItem mail, string name)
        {
            return mail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + name);
        }
    }
}

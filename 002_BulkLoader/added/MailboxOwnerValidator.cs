// Maps the owner of the Exchange mailbox a mail sits in to a DMS user (BulkLoader's own copy; EmailFiler has its
// own): server-side filing files the mail as that user. Every failure is logged and gives an empty result.
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;
using Redemption;

namespace BulkLoader
{
    internal static class MailboxOwnerValidator
    {
        /// <summary>The name of the DMS user whose e-mail is the mailbox owner's, or an empty string.</summary>
        public static string Validate(ref BulkMailItem oMailItem, cDestination oDestination)
        {
            Debug log = Debug.SingletonDebug();
            log.Add(4, "Enter", "MailboxOwnerValidator.Validate");
            string sWorkSiteUser = string.Empty;
            try
            {
                RDOSession oRDOSession = RedemptionLoader.new_RDOSession();
                oRDOSession.MAPIOBJECT = ((Microsoft.Office.Interop.Outlook.NameSpace)oMailItem.NameSpace).MAPIOBJECT;
                RDOStore oStore = oRDOSession.GetStoreFromID(oMailItem.StoreID);
                RDOExchangeMailboxStore oExchStore = oStore as RDOExchangeMailboxStore;
                if (oExchStore != null && oExchStore.Owner != null && oDestination != null)
                {
                    var addresses = new List<string>();
                    if (!string.IsNullOrEmpty(oExchStore.Owner.SMTPAddress))
                        addresses.Add(oExchStore.Owner.SMTPAddress);
                    if (addresses.Count > 0)
                        sWorkSiteUser = new cProfileHelper().FindWorkSiteUser(addresses, oDestination.TargetDatabase.Session);
                }
            }
            catch (System.Exception e)
            {
                log.Add(0, e.ToString(), "MailboxOwnerValidator.Validate");
            }
            log.Add(4, "Exit: " + sWorkSiteUser, "MailboxOwnerValidator.Validate");
            return sWorkSiteUser;
        }
    }
}

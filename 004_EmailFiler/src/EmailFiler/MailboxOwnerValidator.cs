/*
 * Finds the Exchange mailbox a mail item is stored in, collects that mailbox owner's e-mail
 * addresses, and returns the name of the first login-enabled user in the destination database
 * whose e-mail matches one of them. Validate drives it: GetMailboxOwner attaches a Redemption
 * session to Outlook's MAPI session and tries three store lookups in turn, moving to the next only
 * while the owner name or address list is still empty, and PopulateAddresses fills the list for
 * whichever owner is found. GetWorkSitUserForEmailAddress then searches users by each address in
 * order. Exceptions in these steps are logged rather than thrown, so a failure shows up as an
 * empty result.
 */
using System;
using System.Collections.Generic;
using Redemption;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

using EOL.Result;
using Redemption.Extensions;

namespace EmailFiler
{
    /// <summary>
    /// All members are static and keep no state between calls; each Validate call creates and
    /// releases its own RDOSession.
    /// </summary>
    internal class MailboxOwnerValidator
    {
        /// <summary>
        /// Records which kind of store the owner came from; UnknownMailboxType is the starting
        /// value and stays when no lookup finds an owner.
        /// </summary>
        private enum MailboxTypes
        {
            UnknownMailboxType,
            /// <summary>
            /// A delegate Exchange store whose lowercase name contains the ArchiveMailBox1 or
            /// ArchiveMailBox2 resource string is classed here, together with primary mailboxes.
            /// </summary>
            PrimaryOrArchiveMailbox,
            DelegateMailbox
        }

        /// <summary>
        /// Returns the user name found for oMailItem's mailbox owner in oDestination's database, or
        /// an empty string; the database search is skipped when no owner address was collected, and
        /// any exception is logged at level 0 with the empty string returned.
        /// </summary>
        public static string Validate(ref MailItem oMailItem, Destination oDestination)
        {
            LogManager.GetInstance().Add(4, "Enter", "MailboxOwnerValidator.Validate");

            string sWorkSiteUser = string.Empty;

            try
            {
                string sOwnerName = string.Empty;
                List<string> sStoreOwnerAddresses = new List<string>();
                MailboxTypes mailboxType = MailboxTypes.UnknownMailboxType;
                // Owner name and mailbox type are filled alongside the address list, but only the
                // addresses feed the user search below.
                GetMailboxOwner(ref oMailItem, ref sOwnerName, ref sStoreOwnerAddresses, ref mailboxType);

                if (sStoreOwnerAddresses.Count > 0)
                {
                    sWorkSiteUser = GetWorkSitUserForEmailAddress(sStoreOwnerAddresses, oDestination);
                }
            }
            catch (System.Exception e)
            {
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.Validate");
            }

            LogManager.GetInstance().Add(4, "Exit", "MailboxOwnerValidator.Validate");

            return sWorkSiteUser;
        }

        /// <summary>
        /// Fills the ref outputs for oMailItem's store; it returns early when the item, the Outlook
        /// application, the MAPI namespace or the RDOSession is missing, and the finally block
        /// still runs on those paths.
        /// </summary>
        private static void GetMailboxOwner(ref MailItem oMailItem, ref string sOwnerName,
                                            ref List<string> sStoreOwnerAddresses, ref MailboxTypes mailboxType)
        {
            LogManager.GetInstance().Add(4, "Enter", "MailboxOwnerValidator.GetMailboxOwner");

            RDOSession oRDOSession = null;

            try
            {
                if (oMailItem == null)
                {
                    LogManager.GetInstance().Add(4, "Invalid parameter: oMailItem",
                                               "MailboxOwnerValidator.GetMailboxOwner");
                    return;
                }

                Microsoft.Office.Interop.Outlook.Application oOutlookApp = OutlookHelper.OutlookApp;

                if (oOutlookApp == null)
                {
                    LogManager.GetInstance().Add(4, "oOutlookApp is not initialized",
                                               "MailboxOwnerValidator.GetMailboxOwner");

                    return;
                }

                NameSpace oNamespace = oOutlookApp.GetNamespace("MAPI");

                if (oNamespace == null)
                {
                    LogManager.GetInstance().Add(4, "Could not get oNamespace object",
                                               "MailboxOwnerValidator.GetMailboxOwner");

                    return;
                }

                oRDOSession = RedemptionLoader.new_RDOSession();

                if (oRDOSession == null)
                {
                    LogManager.GetInstance().Add(4, "Could not create RDOSession object",
                                               "MailboxOwnerValidator.GetMailboxOwner");

                    return;
                }

                // Assigning Outlook's MAPIOBJECT makes the RDOSession share Outlook's existing
                // MAPI logon, so the stores it lists are those of the running Outlook session and
                // no separate logon is made.
                oRDOSession.MAPIOBJECT = oNamespace.MAPIOBJECT;

                // Method 1: Use Entry ID
                GetStoreOwnerName1(ref oRDOSession, ref oMailItem, ref sOwnerName, ref sStoreOwnerAddresses, ref mailboxType);

                // Method 2 runs only when method 1 left the name or the list empty; the outputs
                // are cleared first because method 1 can set the name and then fail inside
                // PopulateAddresses, and those partial values would otherwise mix with method 2's.
                if (string.IsNullOrEmpty(sOwnerName) || 0 == sStoreOwnerAddresses.Count)
                {
                    sOwnerName = string.Empty;
                    sStoreOwnerAddresses.Clear();

                    GetStoreOwnerName2(ref oRDOSession, ref oMailItem, ref sOwnerName, ref sStoreOwnerAddresses, ref mailboxType);
                }

                // Method 3 is the last fallback, under the same condition and with the same reset.
                if (string.IsNullOrEmpty(sOwnerName) || 0 == sStoreOwnerAddresses.Count)
                {
                    sOwnerName = string.Empty;
                    sStoreOwnerAddresses.Clear();

                    GetStoreOwnerName3(ref oRDOSession, ref oMailItem, ref sOwnerName, ref sStoreOwnerAddresses, ref mailboxType);
                }

                // After all three methods the outputs are either both filled or both empty: a name
                // without addresses, or addresses without a name, is discarded.
                if (string.IsNullOrEmpty(sOwnerName) || 0 == sStoreOwnerAddresses.Count)
                {
                    sOwnerName = string.Empty;
                    sStoreOwnerAddresses.Clear();
                }
            }
            catch (System.Exception e)
            {
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.GetMailboxOwner");
            }
            finally
            {
                if (oRDOSession != null)
                {
                    // The session is a COM object, so it is released explicitly; this runs on
                    // every exit path, including the early returns and the catch above.
                    Marshal.ReleaseComObject(oRDOSession);
                    oRDOSession = null;
                }

                LogManager.GetInstance().Add(4, string.Format("Store Owner Name: {0}", sOwnerName),
                                                                             "MailboxOwnerValidator.GetMailboxOwner");

                LogManager.GetInstance().Add(4, "Exit", "MailboxOwnerValidator.GetMailboxOwner");
            }
        }

        /// <summary>
        /// Method 1 walks every store in the session and takes the primary or delegate Exchange
        /// mailbox whose EntryID equals the item's StoreID; outputs change only when that store has
        /// an owner.
        /// </summary>
        private static void GetStoreOwnerName1(ref RDOSession oRDOSession, ref MailItem oMailItem, ref string sOwnerName,
                                               ref List<string> sStoreOwnerAddresses, ref MailboxTypes mailboxType)
        {
            try
            {
                RDOStores oStores = null;

                if (oRDOSession != null)
                {
                    oStores = oRDOSession.Stores;
                }
                
                if (oStores != null)
                {
                    // RDOStores is a COM collection indexed from 1, so the loop runs from 1 to
                    // Count inclusive, reading Count again on each pass.
                    for (int i = 1; i <= oStores.Count; i++)
                    {
                        RDOStore oStore = oStores.get__Item((object)i);
                        if (oStore == null)
                        {
                            continue;
                        }

                        // Stores of any other kind are skipped before the cast.
                        if (TxStoreKind.skPrimaryExchangeMailbox != oStore.StoreKind && TxStoreKind.skDelegateExchangeMailbox != oStore.StoreKind)
                        {
                            continue;
                        }

                        RDOExchangeMailboxStore oExchStore = oStore as RDOExchangeMailboxStore;

                        if (null == oExchStore)
                        {
                            continue;
                        }

                        // string.Compare with ignoreCase true treats entry IDs that differ only in
                        // letter case as equal; a mismatch moves on to the next store.
                        if (string.Compare(oMailItem.StoreID, oExchStore.EntryID, true) != 0)
                        {
                            continue;
                        }

                        RDOAddressEntry oOwner = oExchStore.Owner;

                        // A matching store without an owner ends the loop with the outputs
                        // untouched, leaving the fallbacks to try.
                        if (null == oOwner)
                        {
                            break;
                        }

                        string storeName = oExchStore.Name.ToLower();

                        sOwnerName = oOwner.Name;
                        PopulateAddresses(ref oOwner, ref sStoreOwnerAddresses);

                        mailboxType = MailboxTypes.PrimaryOrArchiveMailbox;
                        // A delegate store stays PrimaryOrArchiveMailbox when its lowercase name
                        // contains either archive resource string, also lowercased; otherwise it
                        // becomes DelegateMailbox, and a primary store never does.
                        if (TxStoreKind.skDelegateExchangeMailbox == oStore.StoreKind)
                        {
                            if (!storeName.Contains(Properties.Resources.ArchiveMailBox1.ToLower()) &&
                                !storeName.Contains(Properties.Resources.ArchiveMailBox2.ToLower()))
                            {
                                mailboxType = MailboxTypes.DelegateMailbox;
                            }
                        }
                        // The first matching store ends the loop even if PopulateAddresses added
                        // nothing.
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.GetStoreOwnerName1");
            }
        }

        /// <summary>
        /// Method 2 asks the session for the item's store directly by StoreID instead of
        /// enumerating, then applies method 1's kind filter, owner check and mailbox type rule.
        /// </summary>
        private static void GetStoreOwnerName2(ref RDOSession oRDOSession, ref MailItem oMailItem, ref string sOwnerName,
                                               ref List<string> sStoreOwnerAddresses, ref MailboxTypes mailboxType)
        {
            try
            {
                RDOStore oStore = oRDOSession.GetStoreFromID(oMailItem.StoreID, null);

                if (oStore == null)
                {
                    return;
                }

                if (TxStoreKind.skPrimaryExchangeMailbox != oStore.StoreKind && TxStoreKind.skDelegateExchangeMailbox != oStore.StoreKind)
                {
                    return;
                }

                RDOExchangeMailboxStore oExchStore = oStore as RDOExchangeMailboxStore;

                if (null == oExchStore)
                {
                    return;
                }

                RDOAddressEntry oOwner = oExchStore.Owner;

                if (null == oOwner)
                {
                    return;
                }

                string storeName = oExchStore.Name.ToLower();

                sOwnerName = oOwner.Name;
                PopulateAddresses(ref oOwner, ref sStoreOwnerAddresses);

                mailboxType = MailboxTypes.PrimaryOrArchiveMailbox;
                if (TxStoreKind.skDelegateExchangeMailbox == oStore.StoreKind)
                {
                    if (!storeName.Contains(Properties.Resources.ArchiveMailBox1.ToLower()) &&
                        !storeName.Contains(Properties.Resources.ArchiveMailBox2.ToLower()))
                    {
                        mailboxType = MailboxTypes.DelegateMailbox;
                    }
                }
            }
            catch (System.Exception e)
            {
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.GetStoreOwnerName2");
            }
        }

        /// <summary>
        /// Method 3 goes through the item's parent folder: it opens the folder by entry ID within
        /// the item's store, takes the folder's store name and looks that store up again by name in
        /// the session's store list; there is no kind filter, and a store that isn't an
        /// RDOExchangeMailboxStore is rejected by the cast instead.
        /// </summary>
        private static void GetStoreOwnerName3(ref RDOSession oRDOSession, ref MailItem oMailItem, ref string sOwnerName,
                                               ref List<string> sStoreOwnerAddresses, ref MailboxTypes mailboxType)
        {
            try
            {
                string sStoreID       = oMailItem.StoreID;
                string sParentFolderID = oMailItem.GetSmartParentFolderEntryID();

                RDOFolder oFolder = oRDOSession.GetFolderFromID(sParentFolderID, sStoreID);

                if (oFolder == null || oFolder.Store == null)
                {
                    return;
                }

                string oStore = oFolder.Store.Name;

                if (string.IsNullOrEmpty(oStore))
                {
                    return;
                }

                RDOStores oStores = oRDOSession.Stores;

                if (oStores == null)
                {
                    LogManager.GetInstance().Add(4, "Could not get RDOStores object",
                                               "MailboxOwnerValidator.GetMailboxOwner");

                    return;
                }

                // The lookup here is by display name rather than by entry ID.
                RDOExchangeMailboxStore oExchStore = oStores.Item(oStore) as RDOExchangeMailboxStore;

                if (oExchStore == null)
                {
                    return;
                }

                RDOAddressEntry oOwner = oExchStore.Owner;

                if (null == oOwner)
                {
                    return;
                }

                string storeName = oExchStore.Name.ToLower();

                sOwnerName = oOwner.Name;
                PopulateAddresses(ref oOwner, ref sStoreOwnerAddresses);

                mailboxType = MailboxTypes.PrimaryOrArchiveMailbox;
                // StoreKind is read from the cast store, since no separate RDOStore is held in
                // this method.
                if (TxStoreKind.skDelegateExchangeMailbox == oExchStore.StoreKind)
                {
                    if (!storeName.Contains(Properties.Resources.ArchiveMailBox1.ToLower()) &&
                        !storeName.Contains(Properties.Resources.ArchiveMailBox2.ToLower()))
                    {
                        mailboxType = MailboxTypes.DelegateMailbox;
                    }
                }
            }
            catch (System.Exception e)
            {
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.GetStoreOwnerName3");
            }
        }

        /// <summary>
        /// Adds the owner's SMTP address and, for an address containing "/O=", a second
        /// alias@organization address, logging both; it returns true when every step finishes, but
        /// neither caller checks the result, so an exception after the SMTP address was added still
        /// leaves that address in the list.
        /// </summary>
        private static bool PopulateAddresses(ref RDOAddressEntry addrEntry, ref List<string> sAddresses)
        {
            bool ret = false;

            try
            {
                var smtpAddress = addrEntry.SMTPAddress;
                sAddresses.Add(smtpAddress);

                // Used for logging
                LogManager.GetInstance().Add(4, "Mailbox Owner Name: " + addrEntry.Name,
                                           "MailboxOwnerValidator.PopulateAddresses");

                LogManager.GetInstance().Add(4, "Mailbox Owner SMTP Address: " + smtpAddress,
                                           "MailboxOwnerValidator.PopulateAddresses");

                if (null != addrEntry.NTAccountName && addrEntry.NTAccountName.Length > 0)
                {
                    LogManager.GetInstance().Add(4,
                                               "Mailbox Owner (NTAccount Name): " + addrEntry.NTAccountName, "");
                }

                var strAddress = addrEntry.Address;
                LogManager.GetInstance().Add(4,
                                           "Mailbox Owner (Canonical Address): " + strAddress, "MailboxOwnerValidator.PopulateAddresses");
                //Extract the canonical address of an Exchange mailbox user

                int iPos = strAddress.IndexOf("/O=");

                // The organization is the text between "/O=" and the next "/": for Address
                // "/O=ORG/OU=GROUP/CN=RECIPIENTS/CN=USER" and Alias "user", iPos becomes 0 + 3 =
                // 3, iPos2 is 6, Substring(3, 3) is "ORG", and "user@ORG" is added; the match is
                // case-sensitive, so "/o=" is not found and only the SMTP address is kept.
                if (-1 != iPos)
                {
                    iPos += "/O=".Length;
                    // If no "/" follows the organization, iPos2 is -1, the length passed to
                    // Substring is negative and it throws, so the catch returns false with the
                    // SMTP address already in the list.
                    int iPos2 = strAddress.IndexOf("/", iPos);
                    sAddresses.Add(addrEntry.Alias + "@" + strAddress.Substring(iPos, iPos2 - iPos));
                }

                ret = true;
            }
            catch (System.Exception e)
            {
                ret = false;
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.PopulateAddresses");
            }

            return ret;
        }

        /// <summary>
        /// Searches oDestination's database for a user whose e-mail attribute equals each address
        /// in list order and returns that user's Name, not the address; nothing is searched when
        /// the list is null or empty, the destination is null, or TargetDatabase isn't an
        /// INRTDatabase.
        /// </summary>
        private static string GetWorkSitUserForEmailAddress(List<string> sEmailAddresses, Destination oDestination)
        {
            var sUserEmail = "";
            LogManager.GetInstance().Add(4, "Enter", "MailboxOwnerValidator.GetWorkSitUserForEmailAddress");

            try
            {
                if (sEmailAddresses != null && 0 != sEmailAddresses.Count && null != oDestination)
                {
                    var oDB = oDestination.TargetDatabase as Com.Jaldenex.WorkSite.weldaVo.INRTDatabase;

                    if (null != oDB)
                    {
                        var manDMS = oDB.Session.NRTDMS;

                        //ESC-1567
                        oDestination.TargetDatabase.Session.Timeout = 99999;
                        // Both session settings are written on every call before the first search,
                        // through TargetDatabase rather than through the cast oDB.
                        oDestination.TargetDatabase.Session.MaxRowsForSearch = 9999;

                        // Addresses are tried in the order PopulateAddresses added them, the SMTP
                        // address first and then the alias@organization form.
                        foreach (var emailAddress in sEmailAddresses)
                        {
                            LogManager.GetInstance().Add(4, "Searching for WorkSite user with email " + emailAddress, 
                                                       "cmdBulkLoader.GetWorkSitUserForEmailAddress");

                            var userParams = manDMS.CreateUserParameters();
                            userParams.Add(Com.Jaldenex.WorkSite.weldaVo.UserAttributeID.nrUserEmail, emailAddress);
                            // obj only serves as FindUsers' by-ref argument; its value afterwards
                            // is not read.
                            object obj = new object();

                            var manUsers = (Com.Jaldenex.WorkSite.weldaVo.IManUsers)oDB.FindUsers((Com.Jaldenex.WorkSite.weldaVo.NRTUserParameters)userParams, ref obj);

                            // The parameter object is released right after the search, whether or
                            // not any user was found.
                            if (null != userParams)
                            {
                                Marshal.ReleaseComObject(userParams);
                                userParams = null;
                            }

                            if (null != manUsers)
                            {
                                if (manUsers.Count != 0)
                                {
                                    // ItemByIndex is 1-based, so this is the first user returned;
                                    // further matches for the same address are ignored.
                                    var user = manUsers.ItemByIndex(1);
                                    sUserEmail = user.Name;

                                    // LoginEnabled is read before the user object is released,
                                    // because the COM object can't be used after ReleaseComObject.
                                    var loginEnabled = user.LoginEnabled;
                                    Marshal.ReleaseComObject(user);

                                    LogManager.GetInstance().Add(0,
                                                               "Found user " + sUserEmail + " with email address " + emailAddress,
                                                               "cmdBulkLoader.GetWorkSitUserForEmailAddress");

                                    // A login-enabled user ends the search with its name; a
                                    // disabled one clears the name so the next address is tried,
                                    // e.g. if the SMTP address finds a disabled user and the alias
                                    // address finds nothing, the result is empty.
                                    if (loginEnabled)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        LogManager.GetInstance().Add(0, "Login is disabled for user: " + sUserEmail,
                                                                   "cmdBulkLoader.GetWorkSitUserForEmailAddress");
                                        sUserEmail = string.Empty;
                                    }
                                }
                                else
                                {
                                    // An empty result collection is released before the next
                                    // address is tried.
                                    Marshal.ReleaseComObject(manUsers);
                                    manUsers = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogManager.GetInstance().Add(0, e.ToString(), "MailboxOwnerValidator.GetWorkSitUserForEmailAddress");
            }

            LogManager.GetInstance().Add(4, "Exit", "MailboxOwnerValidator.GetWorkSitUserForEmailAddress");

            return sUserEmail;
        }
    }
}

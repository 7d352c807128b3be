/*
 * Connects Outlook mail items and document-management folders to a filing-suggestion store held in
 * a static zalneLio.efsBusinessObject. When a mail is filed, AddToFilingSuggestions or
 * AddToSuggestion packs its conversation index, actor addresses, subject and folder details into a
 * Hashtable keyed by DalvaVel.Constants names and caches it. GetFilingSuggestion reads the store
 * back, trying in turn a luggage tag, the folder the mail was opened from, the conversation index
 * and finally the actor list, and pushes the result to a FilingToolbar. GetRecipientsLists builds
 * the actor string, and GetSMTPAddress and GetSenderSMTPAddress resolve Exchange entries to SMTP
 * addresses through a static address-book cache. Most entry points call Initialize first, which
 * creates the business object under a lock and works out the current user's mail domain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using DalvaVel;

using WSOutlook = Microsoft.Office.Interop.Outlook;
using WorkSiteEmailManagement;
using System.Security.Principal;
using System.Runtime.InteropServices;
using Extensions;
using Interop.WSMAPIEx;

namespace weldaVo.Worksite.Common.EmailAssist
{
    
    #region IWOV_EFS_WRAPPER


    /// <summary>
    /// Instances share the business object, the initialized flag, the address-book cache and the
    /// current user's address through static fields. The last suggestion list, the entry ID it
    /// belongs to and the ignored address belong to each instance.
    /// </summary>
    class zalneLioWrapper
    {
        #region Worksite_Email_Properties
        /// <summary>
        /// Name of the Outlook user property that AddToFilingSuggestions writes when a mail has no
        /// conversation index. Its text is the folder ID and the database name separated by a
        /// newline.
        /// </summary>
        private string m_strWorksiteProperties = "WorksiteProperties";

        #endregion

        #region SINGLETON_VARIABLES
        /// <summary>
        /// Business object that stores and queries filing metadata, used by every wrapper instance.
        /// Initialize builds a new one on each call until initialization succeeds.
        /// </summary>
        static private zalneLio.efsBusinessObject m_SingletonEFS = null;
        static private zalneLioWrapper m_Instance = null;
        /// <summary>
        /// Guards the setup in Initialize so only one thread runs it at a time.
        /// </summary>
        static private Object InstanceLock = new Object();
        /// <summary>
        /// Becomes true only once the current user's mail domain is known. While it is false, each
        /// Initialize call repeats the whole setup.
        /// </summary>
        static private bool m_bIntialized = false;
        #endregion

        #region PRIVATE_VARIABLES
        /// <summary>
        /// Display name of the current Outlook user, captured by Initialize.
        /// </summary>
        private string _currentUserName;

        /// <summary>
        /// Assigned from Debug.Log inside the setup block of Initialize.
        /// </summary>
        private Debug m_oLog;
        /// <summary>
        /// Static cache from an address entry ID to its resolved SMTP address, shared by
        /// GetSMTPAddress and GetSenderSMTPAddress. For a sender with no address entry, the address
        /// itself is the key. Entries are added only when absent and are never removed. 200 is the
        /// initial capacity, not a limit.
        /// </summary>
        private static Hashtable s_mapAddressBook = new Hashtable(200);
        /// <summary>
        /// Outlook entry ID of the mail whose suggestions are held in m_htLastSuggestions.
        /// GetFilingSuggestion compares against it to decide whether to reuse them.
        /// </summary>
        private string m_sEntryID;
        /// <summary>
        /// The part of the current user's SMTP address after the '@'. Initialize treats an empty
        /// value as not yet initialized.
        /// </summary>
        private string m_strCurrentUserDomain = "";
        /// <summary>
        /// Static cache of the current user's SMTP address, filled by GetCurrentOutlookUser. Once
        /// it is non-empty it is returned without asking Outlook again.
        /// </summary>
        private static string m_strCurrentUserAddress = string.Empty;
        /// <summary>
        /// Result of the last GetFilingSuggestion call that was given a toolbar. Null makes the
        /// next call for the same mail search again.
        /// </summary>
        private Hashtable[] m_htLastSuggestions;

        #endregion


        /// <summary>
        /// Lets GetFilingSuggestion run when DisableDefaultSuggestion() is 2, and enables the
        /// server lookup for a luggage tag. Initialize sets it back to false on each call made
        /// while initialization has not succeeded, so a value set before such a call is lost.
        /// </summary>
        public bool IsForce { get; set; }

        #region METHODS

        /// <summary>
        /// Creates the business object, then reads the current user from the Outlook MAPI namespace
        /// under InstanceLock. Success needs an Outlook application object, a current user, and an
        /// SMTP address with text after an '@' that is not the first character. Otherwise the flag
        /// stays false and the next call starts over. For an address whose '@' is at index 5, the
        /// domain is the substring from index 6. Returns true in every case, including after a
        /// logged exception.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                lock (InstanceLock)
                {
                    if (!m_bIntialized)
                    {
                        Debug.Log.Add(0, "Initializing", "zalneLioWrapper");
                        m_SingletonEFS = new zalneLio.efsBusinessObject();
                        m_oLog = Debug.Log;
                        IsForce = false;
                        if (Connect.Instance.OutlookApplicationObject != null)
                        {
                            Microsoft.Office.Interop.Outlook.NameSpace ns = Connect.Instance.OutlookApplicationObject.GetNamespace("MAPI");
                            if (ns != null && ns.CurrentUser != null)
                            {
                                _currentUserName = ns.CurrentUser.Name;
                                string tmpAddress = GetSMTPAddress(ns.CurrentUser.AddressEntry);
                                int nIndex = tmpAddress.IndexOf('@');
                                if (nIndex > 0)
                                {
                                    m_strCurrentUserDomain = tmpAddress.Substring(nIndex + 1);
                                }
                                m_bIntialized = !string.IsNullOrEmpty(m_strCurrentUserDomain);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_oLog.Add(0, "**Exception : " + ex.Message + ex.StackTrace, "zalneLioWrapper::Initialize()");
            }

            return true;
        }

        /// <summary>
        /// Records that a mail was filed to folder nfolderID in oDB. A mail with an empty
        /// conversation index gets only the custom property and a save. Otherwise one Hashtable is
        /// passed to CacheEmailMetaData, holding the thread, actors, subject, folder, workspace,
        /// client, matter, database, folder ID and tag. The call ends without caching for a folder
        /// ID of zero or less, a folder that cannot be found, or a virtual folder with no default
        /// folder.
        /// </summary>
        public void AddToFilingSuggestions(int nfolderID, ref IManDatabase oDB, ref MailHandler oSendMail, bool SaveRecipientsToSender, ref List<string> RegisteredDomains, string strTag)
        {
            try
            {
                Initialize();
                Debug.Log.Add(0, "Initializing", "test1");

                if (nfolderID <= 0)
                {
                    m_oLog.Add(3, "FolderId is invalid", "AddToFilingSuggestions");
                    return;
                }
                    
                
                // Sets the outlook items Custom Property
                string convThread = oSendMail.ConversationalIndex;
                string strtest = "";

                // Only the empty string takes this branch; string.Compare orders null before the
                // empty string, so a null index goes on to the caching path. Example: folder 1234
                // in a database named DB1 stores "1234", a newline and "DB1".
                if (string.Compare(convThread, "") == 0)
                {
                    string strVal = "\n";
                    strtest += nfolderID.ToString();//this should be folder ID
                    strtest += strVal;
                    strtest += oDB.Name;// this should be Database
                    oSendMail.AddCustomProperty(m_strWorksiteProperties, WSOutlook.OlUserPropertyType.olText, strtest);
                    oSendMail.Save();
                    return;
                }
                
                // CacheEmailMetaData takes an array of records, and one record is built here. Each
                // key is added exactly once, because Hashtable.Add throws on a duplicate key.
                Hashtable[] htInputParams = new Hashtable[1];
                htInputParams[0] = new Hashtable();


                string worksiteFolderPath = "";
                string custom1 = "";
                string custom2 = "";
                htInputParams[0].Add(DalvaVel.Constants.CONVERSATION_THREAD, convThread);
                string SenderAddressOut = "";


                /* Get the users who are involved in this conversation*/
                string actors = GetRecipientsLists(ref oSendMail, ref SenderAddressOut, ref RegisteredDomains);
                // Replace removes only the address text, so the ';' separators around it remain in
                // the actor string.
                if (_ignoreEmailAddress.Length > 0)
                {
                    actors = actors.Replace(_ignoreEmailAddress, "");
                }
                htInputParams[0].Add(DalvaVel.Constants.ACTORS, actors);
                htInputParams[0].Add(DalvaVel.Constants.MSG_SUBJECT, oSendMail.Subject);
				
				m_oLog.Add(4, "Getting the Folder Object", "AddToFilingSuggestions");
                // A null result from GetFolder ends the call with nothing cached.
                IManFolder moFolder = oDB.GetFolder(nfolderID);
                if (moFolder == null) return;
                //Handling the virtual folder case
                if (moFolder.ObjectType.ObjectType == CWSObjectType.WSVirtualFolder)
                {
                    // A virtual folder is swapped for the folder DMS.GetDefaultFolder returns, so
                    // the stored moniker, name, path and ID describe that folder instead.
                    IManFolder moActualFolder = null;
                    moActualFolder = DMS.GetDefaultFolder(ref moFolder);
                    if (moActualFolder == null) return;
                    moFolder = moActualFolder;
                }

                IManWorkspace worksite = null;
                // If the workspace cannot be read, worksite stays null, and the workspace name,
                // client and matter are stored as empty strings.
                try
                {
                    worksite = moFolder.Workspace;
                }
                catch { }               

                htInputParams[0].Add(DalvaVel.Constants.MONIKER, moFolder.ObjectID);
                htInputParams[0].Add(DalvaVel.Constants.FOLDER_NAME, moFolder.Name);

                string folderPath = "";
                // GetFolderPath catches its own errors and returns an empty string, so the
                // FOLDER_PATH key is normally present, though possibly empty.
                try
                {
                    folderPath = GetFolderPath(moFolder);
                    htInputParams[0].Add(DalvaVel.Constants.FOLDER_PATH, folderPath);
                }
                catch { }

                custom1 = "";
                if (worksite != null)
                {
                    worksiteFolderPath = worksite.Name;
                    // Client and matter come from workspace attributes whose IDs the registry
                    // supplies. An attribute may arrive as plain text or as an
                    // IManCustomAttribute, in which case its Name is used. Any other value leaves
                    // the field empty.
                    object oAttribute = worksite.GetAttributeByID(RegistryHandler.Custom1);
                    if (oAttribute is string)
                    {
                        custom1 = (string)oAttribute;
                    }
                    else if (oAttribute is IManCustomAttribute)
                    {
                        IManCustomAttribute oCustom1 = (IManCustomAttribute)oAttribute;
                        if (oCustom1 != null)
                        {
                            custom1 = oCustom1.Name;
                        }
                    }
                    object oAttribute2 = worksite.GetAttributeByID(RegistryHandler.Custom2);
                    if (oAttribute2 is string)
                    {
                        custom2 = (string)oAttribute2;
                    }
                    else if (oAttribute2 is IManCustomAttribute)
                    {
                        IManCustomAttribute oCustom2 = (IManCustomAttribute)oAttribute2;
                        if (oCustom2 != null)
                        {
                            custom2 = oCustom2.Name;
                        }
                    }
                }

                // A tag that LuggageTag.Parse accepts is replaced by its parsed Tag form. A
                // rejected tag is stored trimmed, otherwise as passed.
                if (!string.IsNullOrEmpty(strTag))
                {
                    strTag = strTag.Trim();
                    WorkSiteEmailManagement.LuggageTag newTag = new WorkSiteEmailManagement.LuggageTag();
                    if (newTag.Parse(strTag, ref m_oLog))
                    {
                        strTag = newTag.Tag;
                    }
                }

                htInputParams[0].Add(DalvaVel.Constants.WORKSPACE_NAME, worksiteFolderPath);
                htInputParams[0].Add(DalvaVel.Constants.CLIENT, custom1);
                htInputParams[0].Add(DalvaVel.Constants.MATTER, custom2);
                htInputParams[0].Add(DalvaVel.Constants.DATABSE, oDB.Name);
                htInputParams[0].Add(DalvaVel.Constants.FOLDERID, moFolder.FolderID);
                htInputParams[0].Add(DalvaVel.Constants.LUGGAGE_TAG, strTag);
				
				m_oLog.Add(4, "Adding the Suggestions to the Database", "AddToFilingSuggestions");
                // Caching happens only after every earlier step has succeeded. Any exception in
                // between is logged at level 1 and nothing is stored.
                m_SingletonEFS.CacheEmailMetaData(htInputParams);

            }
            catch (Exception ex)
            {
                m_oLog.Add(1, "Exception: " + ex.Message, "AddToFilingSuggestions");
            }
        }
		
		/// <summary>
		/// Joins the names in f.Path with backslashes and drops the leading one: folders A, B and C
		/// give "\A\B\C" and then "A\B\C". An empty path gives an empty string, and so does any
		/// exception.
		/// </summary>
		internal string GetFolderPath(IManFolder f)
        {
            try
            {
                IManFolders folderPath = f.Path;
                string path = "";
                foreach (IManFolder folder in folderPath)
                {
                    path += (@"\" + folder.Name);
                }
                return path.TrimStart(new[] { '\\' });
            }
            catch { return "";}
        }
		
		/// <summary>
		/// Resolves an Outlook address entry to an SMTP address. For entries of type "ex", users
		/// and remote users go through their Exchange user, and lists through their Exchange
		/// distribution list. The PR_SMTP_ADDRESS_W MAPI property is the fallback for users and the
		/// source for other display types. Any other entry type uses its Address as is. Only
		/// non-empty results are cached by entry ID, so a failed lookup is tried again next time.
		/// </summary>
		static public string GetSMTPAddress(WSOutlook.AddressEntry addressEntry)
        {
            string strEMailAddress = "";
            string PR_SMTP_ADDRESS_W = "http://schemas.microsoft.com/mapi/proptag/0x39FE001F";

            try
            {
                if (addressEntry == null)
                {
                    Debug.Log.Add(LogType.Error, "ERROR: Address Entry is NULL", "zalneLioWrapper.GetSMTPAddress");
                    return strEMailAddress;
                }
                // A cache hit skips every COM call below.
                if (s_mapAddressBook.Contains(addressEntry.ID))
                {
                    return s_mapAddressBook[addressEntry.ID].ToString();
                }

                // ToLower makes the type comparison case-insensitive. A null type takes the
                // non-Exchange branch.
                if (addressEntry.Type != null && addressEntry.Type.ToLower() == "ex")
                {
                    if (addressEntry.DisplayType == WSOutlook.OlDisplayType.olUser /*0*/
                        || addressEntry.DisplayType == WSOutlook.OlDisplayType.olRemoteUser /*6*/)
                    {
                        WSOutlook.ExchangeUser outlookExUser = addressEntry.GetExchangeUser();
                        if (outlookExUser != null)
                        {
                            strEMailAddress = outlookExUser.PrimarySmtpAddress;
                        }
                        else
                        {
                            Debug.Log.Add(LogType.Verbose, "Info: Exchange user is NULL", "zalneLioWrapper.GetSMTPAddress");
                            // A user entry with no Exchange user object falls back to the MAPI
                            // property. The as cast yields null if the property is not a string.
                            strEMailAddress = addressEntry.PropertyAccessor.GetProperty(PR_SMTP_ADDRESS_W) as string;
                        }
                    }
                    else if (addressEntry.DisplayType == WSOutlook.OlDisplayType.olDistList /*1*/)
                    {
                        // A distribution list without an Exchange list object produces no address,
                        // and nothing is cached.
                        WSOutlook.ExchangeDistributionList edistList = addressEntry.GetExchangeDistributionList() as WSOutlook.ExchangeDistributionList;
                        if (edistList != null)
                        {
                            strEMailAddress = edistList.PrimarySmtpAddress;
                        }
                        else
                        {
                            Debug.Log.Add(LogType.Verbose, "Info: Exchange DistributionList is NULL", "zalneLioWrapper.GetSMTPAddress");
                        }
                    }
                    else
                    {
                        strEMailAddress = addressEntry.PropertyAccessor.GetProperty(PR_SMTP_ADDRESS_W) as string;
                    }
                }
                else
                {
                    strEMailAddress = addressEntry.Address;
                }

                if (!string.IsNullOrEmpty(strEMailAddress))
                {
                    Debug.Log.Add(LogType.Verbose, "AddressBook EMail =  " + strEMailAddress, "zalneLioWrapper.GetSMTPAddress");
                    if (!s_mapAddressBook.Contains(addressEntry.ID))
                    {
                        s_mapAddressBook.Add(addressEntry.ID, strEMailAddress); // Cache E-mail address against addressentry.id
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.ToString(), "zalneLioWrapper.GetSMTPAddress");
            }

            return strEMailAddress;
        }
		
		/// <summary>
		/// Returns the current user's SMTP address, found through the mail's own Application, and
		/// caches it in the static m_strCurrentUserAddress. An empty result, whether from a missing
		/// namespace or user or from an exception, is not cached, so the next call asks Outlook
		/// again.
		/// </summary>
		private string GetCurrentOutlookUser(ref WSOutlook.MailItem oMail)
        {
            if (!string.IsNullOrEmpty(m_strCurrentUserAddress))
                return m_strCurrentUserAddress;

            WSOutlook.Application appOutlook = null;
            WSOutlook.NameSpace ns = null;

            try
            {
                appOutlook = oMail.Application;
                if (appOutlook != null)
                {
                    ns = appOutlook.GetNamespace("MAPI");
                }

                if ((ns != null) && (ns.CurrentUser != null))
                {
                    m_strCurrentUserAddress = GetSMTPAddress(ns.CurrentUser.AddressEntry);
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.ToString(), "zalneLioWrapper.GetCurrentOutlookUser");
            }

            return m_strCurrentUserAddress;
        }
		
		/// <summary>
		/// Builds the ';'-separated actor string for a mail. External addresses come first, with an
		/// external sender at the front, then in-domain To recipients, then other in-domain
		/// recipients, limited by RegistryHandler.MaxRecipientsForSuggestion. The current user's
		/// domain decides what counts as in-domain. If that address has no usable '@', the domain
		/// is empty and Contains("") treats every address as in-domain. BCC recipients, the current
		/// user and addresses in a registered domain are left out. Returns an empty string for a
		/// null mail item or on an outer exception.
		/// </summary>
		public string GetRecipientsLists(ref MailHandler oMailHandler, ref string SenderAddress, ref List<string> RegisteredDomains)//Include domain
        {
            string lists = "";
            WSOutlook.MailItem oMail;
            string strCurrentUser = "";
            string strEmailAddress = "";
            string strCurUserDomain = "";
            List<string> recipientEmailID = new List<string>();
            List<string> recipientEmailIDExternal = new List<string>();
            List<string> recipientEmailIDIntranet = new List<string>();

            bool IsCurrentUserSender = false;

            // RecipientIndex starts at 1 because Outlook's Recipients collection is 1-based.
            // CurrentIndex counts the external recipient addresses added, not counting the sender.
            int MaxRecipientsForSuggestion = RegistryHandler.MaxRecipientsForSuggestion;
            int RecipientIndex = 1;
            int CurrentIndex = 0;


            try
            {
                // Gets the Outlook Mail Item 
                oMail = oMailHandler.MailItem;
                if (oMail == null)
                {
                    return strEmailAddress;
                }

                strCurrentUser = GetCurrentOutlookUser(ref oMail);

                int nIndex = strCurrentUser.IndexOf('@');
                if (nIndex > 0)
                {
                    strCurUserDomain = strCurrentUser.Substring(nIndex + 1);
                }

                strEmailAddress = GetSenderSMTPAddress(ref oMail);
                // A sender whose address contains the user's domain is held back and appended
                // after the recipients. Any other non-empty sender address goes first in the
                // external list.
                if (!string.IsNullOrEmpty(strEmailAddress) && strEmailAddress.Contains(strCurUserDomain))
                {
                    IsCurrentUserSender = true;
                }
                if (!IsCurrentUserSender && !string.IsNullOrEmpty(strEmailAddress))
                {
                    recipientEmailIDExternal.Add(strEmailAddress);
                }

                // Adds the Recipients SMTP Address
                WSOutlook.Recipients recipients = oMail.Recipients;

                if (recipients != null && 1 <= recipients.Count)
                {
                    List<WSOutlook.Recipient> oRecipients = new List<WSOutlook.Recipient>();
                    // The first pass stops once CurrentIndex reaches the maximum or the collection
                    // runs out. Entries of type "ex" are only collected here and are resolved in
                    // the second pass, after the non-Exchange ones.
                    for (; (CurrentIndex < MaxRecipientsForSuggestion) && (RecipientIndex <= recipients.Count); RecipientIndex++)
                    {
                        try
                        {
                            WSOutlook.Recipient recipient = recipients[RecipientIndex];
                            if (recipient != null)
                            {
                                if (((int)WSOutlook.OlMailRecipientType.olBCC) == recipient.Type)
                                {
                                    continue;
                                }

                                if (recipient.AddressEntry == null || recipient.AddressEntry.Type == null)
                                {
                                    continue;
                                }

                                if ((recipient.AddressEntry.Type.ToLower()) == "ex")
                                {
                                    oRecipients.Add(recipient);
                                    continue;
                                }

                                string recipientAddress = "";
				                
                                recipientAddress = GetSMTPAddress(recipient.AddressEntry);

                                if (string.IsNullOrEmpty(recipientAddress))
                                {
                                    continue;
                                }
                                // An exact, case-sensitive comparison with the current user's
                                // address.
                                if (recipientAddress == strCurrentUser)
                                {
                                    continue;
                                }
                                //Support subdomain.abc.com recognized as example.abc.com
                                if (string.Empty != Utilities.FindMatchingSubDomain(recipientAddress, ref RegisteredDomains))
                                {
                                    // FindMatchingSubDomain returning any non-empty string means
                                    // the address belongs to a registered domain. Such addresses
                                    // are never listed as actors.
                                    continue;
                                }
                                // Example with a maximum of 3, an external sender S, and
                                // recipients E1 (external To), I1 (in-domain To) and C1 (in-domain
                                // CC). E1 makes the external list S, E1 and sets CurrentIndex to
                                // 1. I1 makes the total 1, and 1+1 stays below 3. C1 makes the
                                // total 2, and 1+2 reaches 3, ending the pass. The merge below
                                // then adds I1, giving "S;E1;I1".
                                if (recipientAddress.Contains(strCurUserDomain))
                                {
                                    if ((int)WSOutlook.OlMailRecipientType.olTo == recipient.Type)
                                    {
                                        // In-domain addresses are de-duplicated within each list;
                                        // external addresses are not.
                                        if (!recipientEmailID.Contains(recipientAddress))
                                            recipientEmailID.Add(recipientAddress);
                                    }
                                    else if (!recipientEmailIDIntranet.Contains(recipientAddress))
                                    {
                                        recipientEmailIDIntranet.Add(recipientAddress);
                                    }

                                    int total = recipientEmailID.Count + recipientEmailIDIntranet.Count;

                                    if (CurrentIndex + total >= MaxRecipientsForSuggestion)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    if ((CurrentIndex == MaxRecipientsForSuggestion) && IsCurrentUserSender)
                                    {
                                        break;
                                    }

                                    recipientEmailIDExternal.Add(recipientAddress);
                                    CurrentIndex++;
                                }

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(recipient);
                                recipient = null;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one recipient is logged, and the loop moves on to the
                            // next index.
                            Debug.Log.Add(LogType.Error, "Exception1: " + e.ToString(), "zalneLioWrapper.GetRecipientsList1");
                        }
                    }

                    // Second pass over the deferred Exchange recipients, with the same filters. It
                    // checks the combined count before resolving each one, and in-domain matches
                    // do not raise CurrentIndex.
                    foreach (WSOutlook.Recipient item2 in oRecipients)
                    {
                        string recipientAddress = "";
                        int t = recipientEmailID.Count + recipientEmailIDIntranet.Count;
                        if (CurrentIndex + t >= MaxRecipientsForSuggestion)
                        {
                            break;
                        }
                        recipientAddress = GetSMTPAddress(item2.AddressEntry);
                        
                        if (string.IsNullOrEmpty(recipientAddress))
                        {
                            continue;
                        }
                        if (recipientAddress == strCurrentUser)//Don't duplicate in Actors and SenderEmailAddress
                        {
                            continue;
                        }
                        //Support subdomain.abc.com recognized as example.abc.com
                        if (string.Empty != Utilities.FindMatchingSubDomain(recipientAddress, ref RegisteredDomains))
                        {
                            continue;                            
                        }
                        if (recipientAddress.Contains(strCurUserDomain))
                        {
                            if ((int)WSOutlook.OlMailRecipientType.olTo == item2.Type)
                            {
                                if (!recipientEmailID.Contains(recipientAddress))
                                    recipientEmailID.Add(recipientAddress);
                            }
                            else if (!recipientEmailIDIntranet.Contains(recipientAddress))
                            {
                                recipientEmailIDIntranet.Add(recipientAddress);
                            }
                            continue;
                        }

                        if ((CurrentIndex == MaxRecipientsForSuggestion) && IsCurrentUserSender)
                        {
                            break;
                        }
                        recipientEmailIDExternal.Add(recipientAddress);
                        CurrentIndex++;                       
                    }
                }

                // Put the sender last
                if (IsCurrentUserSender && strCurrentUser != strEmailAddress)
                {
                    // Applies only to an in-domain sender who differs from the current user, so a
                    // mail the user sent does not list the user.
                    recipientEmailIDExternal.Add(strEmailAddress);
                }
                try
                {
                    if (recipients != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(recipients);
                        recipients = null;
                    }
                }
                catch { }

                // External addresses first, then the user's domain recipients
                if (recipientEmailIDExternal.Count <= MaxRecipientsForSuggestion)
                {
                    // The in-domain lists are merged only while the external list is within the
                    // maximum. To recipients come before the rest, and each loop stops once the
                    // count reaches the maximum.
                    foreach (string str1 in recipientEmailID)
                    {
                        recipientEmailIDExternal.Add(str1);
                        if (recipientEmailIDExternal.Count >= MaxRecipientsForSuggestion)
                        {
                            break;
                        }
                    }

                    foreach (string item3 in recipientEmailIDIntranet)
                    {
                        if (recipientEmailIDExternal.Count >= MaxRecipientsForSuggestion)
                        {
                            break;
                        }
                        recipientEmailIDExternal.Add(item3);
                    }
                }

                int i = 0;
                // Empty strings are skipped and the rest are joined with ';', with no separator
                // before the first: a, b and c become "a;b;c".
                foreach (string stringAddress in recipientEmailIDExternal)
                {
                    stringAddress.Trim();
                    if (!string.IsNullOrEmpty(stringAddress))
                    {
                        if (i > 0)
                        {
                            lists += ";";
                        }
                        lists += stringAddress;
                        i += 1;
                    }
                }
            }
            catch (Exception ex2)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex2.ToString(), "zalneLioWrapper.GetRecipientsList1");
            }
            return lists;
        }

        /// <summary>
        /// Gets the actor string from MAPIExMessage.GetActors. It passes the recipient maximum, the
        /// current user's address, and the registered domains joined with ';' (domains a and b
        /// become "a;b"). Filtering and ordering happen inside GetActors. An exception is logged
        /// and an empty string is returned.
        /// </summary>
        public string GetRecipientsLists(ref Interop.WSMAPIEx.MAPIExMessage oMapiExMsg, ref List<string> RegisteredDomains)//Include domain
        {
            string RecipientList = "";
            Debug.Log.Add(LogType.Verbose, "message 1", "zalneLioWrapper.GetRecipientsLists");
            string CurrentUserAddress = "";
            string SenderDomain = "";

            int MaxRecipientsForSuggestion = RegistryHandler.MaxRecipientsForSuggestion;
            try
            {
                // Connect.GetCurrentUser supplies the address here; this path does not use the
                // cached m_strCurrentUserAddress.
                CurrentUserAddress = Connect.GetCurrentUser();                
                
                int i = 0;
                foreach (string domain in RegisteredDomains)
                {
                    if (i++ > 0)
                    {
                        SenderDomain += ";";
                    }
                    SenderDomain += domain;
                }
                RecipientList = oMapiExMsg.GetActors(MaxRecipientsForSuggestion, CurrentUserAddress, SenderDomain);
                Debug.Log.Add(LogType.Verbose, "Actors - " + RecipientList, "zalneLioWrapper.GetRecipientsLists - Mapi");
                return RecipientList;    

            }
            catch (Exception ex2)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex2.ToString(), "zalneLioWrapper.GetRecipientsList");
            }
            Debug.Log.Add(LogType.Verbose, "message 9 - Actors - " + RecipientList, "zalneLioWrapper.GetRecipientsLists");
            return RecipientList;
        }

        /// <summary>
        /// Finds a mail's sender SMTP address without reading the Sender property. An unsent mail
        /// uses the SMTP address of its sending account. Otherwise, for an "ex" sender, the raw
        /// MAPIOBJECT is attached to a MAPIExMessage on the shared MAPIEx session, and its
        /// SenderSMTPAddress is used, with PR_SMTP_ADDRESS_W as the fallback. Other sender types
        /// return SenderEmailAddress as is. Nothing is cached here.
        /// </summary>
        static public string GetSenderSMTPAddress2010(ref WSOutlook.MailItem mail)
        {
            string sEmailAddress = "";

            System.Reflection.BindingFlags oFlags = System.Reflection.BindingFlags.IgnoreCase |
                                            System.Reflection.BindingFlags.Public |
                                            System.Reflection.BindingFlags.GetField |
                                            System.Reflection.BindingFlags.GetProperty;
            Interop.WSMAPIEx.MAPIExMessage oMessage = null;
            object oMAPIMessage = null;
            string PR_SMTP_ADDRESS_W = "http://schemas.microsoft.com/mapi/proptag/0x39FE001F";
            try
            {
                Debug.Log.Add(LogType.Error, "GetSenderSMTPAddress2010 1", "zalneLioWrapper");
                

                if (mail == null)
                {
                    return "";
                }

                if (!mail.Sent)
                {
                    WSOutlook.Account oSendAccount = mail.SendUsingAccount;
                    if (oSendAccount != null)
                    {
                        sEmailAddress = oSendAccount.SmtpAddress;
                    }
                }

                if (string.IsNullOrEmpty(sEmailAddress))
                {

                    if ((mail.SenderEmailType != null) &&
                            (mail.SenderEmailType.ToLower() == "ex"))
                    {

                        // MAPIOBJECT is read by late binding through InvokeMember, with
                        // case-insensitive public field and property flags.
                        oMAPIMessage = mail.GetType().InvokeMember("MAPIOBJECT", oFlags, null, mail, null);
                        // The COM object is created from its class ID and given the raw MAPI
                        // object and the shared session before SenderSMTPAddress is read.
                        oMessage = (Interop.WSMAPIEx.MAPIExMessage)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("182F82F4-FA4F-4AB2-BD39-604DD2A6E8EC")));
                        oMessage.MAPIOBJECT = oMAPIMessage;

                        oMessage.Session = WorkSiteEmailManagement.GlobalMAPIExSession.Instance;
                        sEmailAddress = oMessage.SenderSMTPAddress;
                        if (string.IsNullOrEmpty(sEmailAddress))
                        {
                            WSOutlook.PropertyAccessor PA = mail.PropertyAccessor;
                            if (PA != null)
                            {
                                Debug.Log.Add(LogType.Verbose, "GetSenderSMTPAddress2010 - Smtp address using PA", "zalneLioWrapper");
                                try
                                {
                                    sEmailAddress = PA.GetProperty(PR_SMTP_ADDRESS_W) as string;
                                }
                                catch { }

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(PA);
                                PA = null;
                            }
                        }
                    }
                    else
                    {
                        Debug.Log.Add(LogType.Verbose, "GetSenderSMTPAddress2010 - SenderEMailAddress - " + mail.SenderEmailAddress, "zalneLioWrapper");
                        sEmailAddress = mail.SenderEmailAddress;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log.Add(LogType.Error, "Exception3: " + e.ToString(), "zalneLioWrapper.GetSenderSMTPAddress2010");
            }
            finally
            {
                // On success and on failure alike, the MAPIEx wrapper is detached before it is
                // released, and the raw MAPI object is released separately.
                if (oMessage != null)
                {
                    oMessage.Detach();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMessage);
                    oMessage = null;
                }
                if (oMAPIMessage != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMAPIMessage);
                    oMAPIMessage = null;
                }
            }            


            return sEmailAddress;
        }

        /// <summary>
        /// Resolves the sender's SMTP address for GetRecipientsLists. When Connect.Instance.Version
        /// is 14 or below, the work goes to GetSenderSMTPAddress2010. Otherwise an unsent mail uses
        /// its sending account, and an "ex" sender resolves through its Sender address entry,
        /// either the Exchange user or PR_SMTP_ADDRESS_W. Any other sender type uses
        /// SenderEmailAddress.
        /// </summary>
        private static string GetSenderSMTPAddress(ref WSOutlook.MailItem mail)
        {
            string emailAddress = "";
            
            string PR_SMTP_ADDRESS_W = "http://schemas.microsoft.com/mapi/proptag/0x39FE001F";
            WSOutlook.AddressEntry objAddress = null;


            try
            {
                if (mail == null)
                {
                    return "";
                }
                if (Connect.Instance.Version <= 14)
                    return GetSenderSMTPAddress2010(ref mail);
                
                if (!mail.Sent)
                {
                    WSOutlook.Account oSendAccount = mail.SendUsingAccount;
                    if (oSendAccount != null)
                    {
                        emailAddress = oSendAccount.SmtpAddress;
                    }
                }
                
                if (string.IsNullOrEmpty(emailAddress))
                {
                    if ((mail.SenderEmailType != null) &&
                        (mail.SenderEmailType.ToLower() == "ex"))
                    {
                        objAddress = mail.Sender;
                        // When Sender is null, the mail is saved and Sender is read again.
                        if (objAddress == null)
                        {
                            mail.Save();
                            objAddress = mail.Sender;
                        }
                        if (objAddress != null)
                        {
                            // A cached entry ID returns at once, releasing the entry first, so the
                            // caching block below is skipped.
                            if (s_mapAddressBook.Contains(objAddress.ID))
                            {
                                string strID = objAddress.ID;
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objAddress);
                                objAddress = null;
                                return s_mapAddressBook[strID].ToString();
                            }
                            else
                            {
                                // Only Exchange user and remote user entries go through
                                // GetExchangeUser; every other entry type reads the MAPI property.
                                if ((objAddress.AddressEntryUserType == WSOutlook.OlAddressEntryUserType.olExchangeUserAddressEntry) ||
                                     (objAddress.AddressEntryUserType == WSOutlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry))
                                {
                                    WSOutlook.ExchangeUser exchangeUser = objAddress.GetExchangeUser();
                                    if (exchangeUser != null)
                                    {
                                        emailAddress = exchangeUser.PrimarySmtpAddress;
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(exchangeUser);
                                        exchangeUser = null;
                                    }
                                }
                                else
                                {
                                    emailAddress = objAddress.PropertyAccessor.GetProperty(PR_SMTP_ADDRESS_W) as string;
                                }
                            }                           
                        }
                    }
                    else
                    {
                        emailAddress = mail.SenderEmailAddress;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception leaves emailAddress as far as it got; the caching and release below
                // still run.
                Debug.Log.Add(LogType.Error, e.ToString(), "zalneLioWrapper.GetSenderSMTPAddress");
            }

            // Cache sender's SMTP address
            if (!string.IsNullOrEmpty(emailAddress))
            {
                // An address entry means the cache key is its ID. Without one, as for an account
                // address or SenderEmailAddress, the address itself is the key.
                if (objAddress != null)
                {
                    Debug.Log.Add(LogType.Verbose, "AddressBook EMail =  " + emailAddress, "zalneLioWrapper.GetSMTPAddress");
                    if (!s_mapAddressBook.Contains(objAddress.ID))
                    {
                        s_mapAddressBook.Add(objAddress.ID, emailAddress);
                    }
                }
                else if (!s_mapAddressBook.Contains(emailAddress))
                {
                    s_mapAddressBook.Add(emailAddress, emailAddress);
                }
            }

            if (objAddress != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objAddress);
                objAddress = null;
            }

            return emailAddress;
        }
		
        /// <summary>
        /// Finds filing locations for a mail and shows them on oFilingToolbar. The search stops at
        /// the first source that returns results. With a luggage tag in the subject it tries the
        /// tag, then the tag with firm ID, then the server when IsForce is set. Without a tag it
        /// tries the folder the mail was opened from, then the conversation index, then the actor
        /// list. A null result means nothing was found or an exception occurred.
        /// </summary>
        public Hashtable[] GetFilingSuggestion(ref MailHandler oMail, DMS dms, ref DalvaVel.FilingToolbar oFilingToolbar)
        {
            Hashtable htGetParams = new Hashtable();
            Hashtable[] htLocations = null;

            string sLocationMoniker = string.Empty;
            string mConversationThread = string.Empty;

            string SenderAddress = string.Empty;
            bool Isnotsend = false;
            try
            {
                // With a setting of 1, or of 2 without IsForce, no search runs, but the code still
                // reaches ExitMethod. There a null list is sent to the toolbar and the stored
                // suggestions are cleared.
                if (1 != RegistryHandler.DisableDefaultSuggestion())
                {
                    Debug.Log.Add(0, "GetFilingSuggestion begin", "EFSWrapper");
                    Initialize();
                    if (!IsForce && RegistryHandler.DisableDefaultSuggestion() == 2)
                    {
                        Debug.Log.Add(LogType.Verbose, "DefaultSuggestion is disabled.", "zalneLioWrapper.GetFilingSuggestion");
                    }
                    else if ((oMail == null) || (oMail.MailItem == null))
                    {
                        Debug.Log.Add(LogType.Error, "Invalid param - oMail", "zalneLioWrapper.GetFilingSuggestion");
                    }
                    else
                    {
                        // Reuse needs four things: a stored entry ID equal to this mail's, a
                        // toolbar, the registry RefreshSuggestions flag off, and a saved mail
                        // item. The inner test fails only when IsForce is set, the setting is 2
                        // and nothing is stored. A stored list is returned straight away, skipping
                        // the logging at ExitMethod. A null one is sent to the toolbar and the
                        // search runs again.
                        if ((!string.IsNullOrEmpty(m_sEntryID)) && (string.Compare(m_sEntryID, oMail.EntryID) == 0) && (null != oFilingToolbar) && (!RefreshSuggestions) && (oMail.MailItem.Saved))
                        {
                            if (!IsForce || RegistryHandler.DisableDefaultSuggestion() != 2 || m_htLastSuggestions != null)
                            {
                                Debug.Log.Add(4, "******* Use Previous Suggestion*******************", "zalneLioWrapper::GetFilingSuggestion");
                                oFilingToolbar.AddResultToFS(ref m_htLastSuggestions);
                                if (m_htLastSuggestions != null)
                                {
                                    return m_htLastSuggestions;
                                }
                            }
                        }

                        Debug.Log.Add(4, "******* Previous Suggestion not found ***********", "zalneLioWrapper::GetFilingSuggestion");
                        // Clears the registry flag, so a forced refresh applies to one call only.
                        RefreshSuggestions = false;
                       
                        //1. Try tag in subject first
                        Debug.Log.Add(4, "******* Searching luggage tag in subject...", "zalneLioWrapper::GetFilingSuggestion");
                        
                        string sSubject = oMail.Subject;
                        WorkSiteEmailManagement.LuggageTag tag = new WorkSiteEmailManagement.LuggageTag();
                        // The result of Parse decides the path. With a valid tag, steps 2 to 4 are
                        // never tried, even when the tag finds nothing.
                        bool luggageTagFound = tag.Parse(sSubject, ref m_oLog);
                        if (luggageTagFound)
                        {
                            Debug.Log.Add(4, "##Subject contains a valid luggage tag. Trying to get filing location from luggage tag...", "zalneLioWrapper::GetFilingSuggestion");

                            SetInputParam(ref htGetParams, DalvaVel.Constants.LUGGAGE_TAG, tag.Tag);
                            htLocations = m_SingletonEFS.GetHistoricalSuggestions(htGetParams);
                            
                            
                            // The firm ID retry, and the server query beneath it, run only when
                            // the tag lookup returns null or no locations.
                            if (htLocations == null || 0 == htLocations.Count())
                            {
                                Debug.Log.Add(4, "##### Trying to get filing location using other firmID = " + tag.TagWithFirmID, "zalneLioWrapper::GetFilingSuggestion");
                                SetInputParam(ref htGetParams, DalvaVel.Constants.LUGGAGE_TAG, tag.TagWithFirmID);
                                htLocations = m_SingletonEFS.GetHistoricalSuggestions(htGetParams);

                                // The same test applies here. The server is queried only when both
                                // local tag lookups find nothing and IsForce is set.
                                if (htLocations == null || 0 == htLocations.Count())
                                {
                                    if (IsForce)
                                    {
                                        Debug.Log.Add(4, "No filing locations in local cache database. Querying server for the same...", "zalneLioWrapper::GetFilingSuggestion");
                                        IManDatabase oDB = null;
                                        // The server lookup uses the tag's firm ID, database name
                                        // and folder ID. oDB is filled in by the call.
                                        htLocations = Utilities.GetFilingLocationFromLuggageTag(dms, ref oDB, Debug.Log, tag.FirmId, tag.DatabaseName, tag.FolderId);

                                        if (htLocations != null && htLocations.Count() > 0)
                                        {
                                            goto ExitMethod;
                                        }
                                    }
                                    Debug.Log.Add(4, "******* Completed Searching luggage tag in subject...", "zalneLioWrapper::GetFilingSuggestion");
                                }
                            }
                        }  
                        else
                        {
                            Debug.Log.Add(4, "##Subject does not contain a valid luggage tag. Skip.", "zalneLioWrapper::GetFilingSuggestion");

                            //2. Pass MONIKER value to htLocations
                            sLocationMoniker = string.Empty;

                            // Isnotsend holds MailItem.Sent. An unsent mail gets its folder
                            // moniker from Connect.GetOpenedFromWorkSiteMoniker; a sent one gets
                            // it from the handler's OpenedFromWorkSiteFolder.
                            Isnotsend = oMail.MailItem.Sent;
                            if (!Isnotsend)
                                sLocationMoniker = Connect.GetOpenedFromWorkSiteMoniker(oMail.MailItem);
                            else
                                sLocationMoniker = oMail.OpenedFromWorkSiteFolder;

                            if (!string.IsNullOrEmpty(sLocationMoniker))
                            {
                                // The moniker is turned into locations directly, without the
                                // business object.
                                htLocations = Utilities.GetFilingLocationFromMoniker(dms, sLocationMoniker);

                                if (htLocations != null && 0 < htLocations.Count())
                                {
                                    goto ExitMethod;
                                }
                            }

                            // 3. Pass Conversational Index and get results
                            mConversationThread = oMail.ConversationalIndex;

                            if (!string.IsNullOrEmpty(mConversationThread))
                            {
                                SetInputParam(ref htGetParams, DalvaVel.Constants.CONVERSATION_THREAD, mConversationThread);
                                htLocations = m_SingletonEFS.GetHistoricalSuggestions(htGetParams);

                                // A non-empty result for the conversation thread ends the search;
                                // otherwise the people-based lookup in step 4 runs.
                                if (htLocations != null && 0 < htLocations.Count())
                                {
                                    goto ExitMethod;
                                }
                                
                                
                            }

                            // 4. Pass Recipient List SMTP addresses and get results
                            SetInputParam(ref htGetParams, DalvaVel.Constants.CONVERSATION_THREAD, "");
                            // The conversation key was set to an empty string just above, so the
                            // actor query does not carry the thread value from step 3.
                            List<string> registeredDomains = dms.EmailDomains();
                            SenderAddress = string.Empty;
                            string actors = string.Empty;
                            Debug.Log.Add(LogType.Verbose, "GetRecipientsLists 1", "zalneLioWrapper.GetFilingSuggestion");
                            // For a sent mail with Connect.s_bOnline set, actors are read through
                            // MAPIEx from the mail's MAPIOBJECT. Otherwise GetRecipientsLists
                            // walks the Outlook recipients.
                            if ((Connect.s_bOnline) && (oMail.MailItem.Sent))
                            {
                                //MAIL IS ONLY SENT.
                                Interop.WSMAPIEx.MAPIExMessage oMessageEx = (Interop.WSMAPIEx.MAPIExMessage)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("182F82F4-FA4F-4AB2-BD39-604DD2A6E8EC")));
                                oMessageEx.MAPIOBJECT = oMail.MailItem.MAPIOBJECT;
                                oMessageEx.Session = WorkSiteEmailManagement.GlobalMAPIExSession.Instance;
                                Debug.Log.Add(LogType.Verbose, "GetRecipientsLists Mapi - 1", "zalneLioWrapper.GetFilingSuggestion");
                                actors = GetRecipientsLists(ref oMessageEx, ref registeredDomains);
                                Debug.Log.Add(LogType.Verbose, "GetRecipientsLists Mapi - 2", "zalneLioWrapper.GetFilingSuggestion");
                                oMessageEx.Detach();
                            }
                            else
                            {                               
                                Debug.Log.Add(LogType.Verbose, "GetRecipientsLists Mapi - 3", "zalneLioWrapper.GetFilingSuggestion");
                                actors = GetRecipientsLists(ref oMail, ref SenderAddress, ref registeredDomains);
                                Debug.Log.Add(LogType.Verbose, "GetRecipientsLists Mapi - 4", "zalneLioWrapper.GetFilingSuggestion");
                            }
                            Debug.Log.Add(LogType.Verbose, "Actors - " + actors, "zalneLioWrapper.GetFilingSuggestion");

                            // An empty actor string skips the query, leaving whatever step 3
                            // produced (null or an empty array).
                            if (!string.IsNullOrEmpty(actors))
                            {
                                SetInputParam(ref htGetParams, DalvaVel.Constants.ACTORS, actors);
                                htLocations = m_SingletonEFS.GetHistoricalSuggestions(htGetParams);
                            }
                        }
                    }
                }    
                  
            // Every path except the early reuse return and an exception arrives here, including
            // the disabled cases.
            ExitMethod:
                if ((htLocations != null) && (htLocations.Count() > 0))
                {
                    string message = "";
                    Debug.Log.Add(LogType.Info, "Email Subject: " + oMail.Subject, "zalneLioWrapper.GetFilingSuggestion");
                    for (int i = 0; i < htLocations.Length; i++)
                    {
                        Hashtable oResult = htLocations[i];
                        if (oResult != null)
                        {
                            try
                            {
                                if (oResult.Contains(DalvaVel.Constants.FOLDER_PATH))
                                {
                                    // Paths are joined with "; ", and the position in the array
                                    // decides whether a separator is added.
                                    if (i > 0)
                                    {
                                        message += "; ";
                                    }
                                    message += oResult[DalvaVel.Constants.FOLDER_PATH].ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.Log.Add(LogType.Error, "Exception when reading FolderPath: " + ex.ToString(), "zalneLioWrapper.GetFilingSuggestion");
                            }
                        }
                    }
                    Debug.Log.Add(LogType.Info, "Suggestions: " + message, "zalneLioWrapper.GetFilingSuggestion");
                }
                // Stored state is updated only when a toolbar is given, so a call without one
                // neither shows nor remembers the result.
                if (null != oFilingToolbar)
                {
                    oFilingToolbar.AddResultToFS(ref htLocations);
                    m_htLastSuggestions = htLocations;
                    m_sEntryID = oMail.EntryID;
                }
            }
            catch (Exception e)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace, "zalneLioWrapper.GetFilingSuggestion");
            }

            Debug.Log.Add(0, "GetFilingSuggestion end", "EFSWrapper");
            return htLocations;
        }

        /// <summary>
        /// Adds Key with Value, or overwrites the value already present. This lets htGetParams be
        /// reused across the lookups in GetFilingSuggestion with each key present once. A null
        /// InputParams is ignored, and exceptions are logged.
        /// </summary>
        private void SetInputParam(ref Hashtable InputParams, string Key, string Value)
        {
            try
            {
                if (InputParams != null)
                {
                    if (InputParams[Key] == null)
                    {
                        InputParams.Add(Key, Value);
                    }
                    else
                    {
                        InputParams[Key] = Value;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace, "zalneLioWrapper.SetInputParam");
            }
        }

        /// <summary>
        /// Removes one location from the suggestions for a mail's conversation and actors, then
        /// rebuilds the toolbar list. The record holds the moniker, conversation index, database,
        /// workspace name, folder name and folder ID, plus actors read through MAPIEx.
        /// m_htLastSuggestions is cleared before GetFilingSuggestion runs so the reuse branch
        /// cannot return the old list. Returns the business object's result, or -1 after an
        /// exception.
        /// </summary>
        public int RemoveSuggestion(ref WSOutlook.MailItem oMailItem, string sLocationMoniker, string databaseName, string workspaceName, string folderName, string folderID, ref DalvaVel.FilingToolbar oFTB)
        {
            int nReturn = 0;
            try
            {
                Debug.Log.Add(0, "Initializing", "test2");
                Initialize();
                MailHandler oMailHandler = new MailHandler(false, m_oLog, oMailItem);

                Hashtable htRemovParams = new Hashtable();
                htRemovParams.Add(DalvaVel.Constants.MONIKER, sLocationMoniker);
                htRemovParams.Add(DalvaVel.Constants.CONVERSATION_THREAD, oMailHandler.ConversationalIndex);
                htRemovParams.Add(DalvaVel.Constants.DATABSE, databaseName);
                htRemovParams.Add(DalvaVel.Constants.WORKSPACE_NAME, workspaceName);
                htRemovParams.Add(DalvaVel.Constants.FOLDER_NAME, folderName);
                htRemovParams.Add(DalvaVel.Constants.FOLDERID, folderID);

                // Without a DMS the registered-domain list is empty, so no recipient is filtered
                // out for belonging to one.
                DMS dms = Connect.Instance.DMS;
                List<string> registeredDomains;
                if (dms != null)
                {
                    registeredDomains = dms.EmailDomains();
                }
                else
                {
                    registeredDomains = new List<string>();
                }
                
                
                string actors = string.Empty;

                // Get list of Actors
                Interop.WSMAPIEx.MAPIExMessage oMessageEx = (Interop.WSMAPIEx.MAPIExMessage)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("182F82F4-FA4F-4AB2-BD39-604DD2A6E8EC")));
                // Actors here are always read through MAPIEx, whether or not the mail was sent.
                oMessageEx.MAPIOBJECT = oMailItem.MAPIOBJECT;
                oMessageEx.Session = WorkSiteEmailManagement.GlobalMAPIExSession.Instance;
                actors = GetRecipientsLists(ref oMessageEx, ref registeredDomains); 
                oMessageEx.Detach();

                htRemovParams.Add(DalvaVel.Constants.ACTORS, actors);


                nReturn = m_SingletonEFS.RemoveSuggestion(htRemovParams);
                m_htLastSuggestions = null;
                // Refreshes oFTB with a new search, using its DMS cast to DMS.
                GetFilingSuggestion(ref oMailHandler, (DMS)oFTB.DMS, ref oFTB);
            }
            catch (Exception e)
            {
                nReturn = -1;
                Debug.Log.Add(0, "Exception: " + e.ToString(), "zalneLioWrapper.RemoveSuggestion");
            }

            return nReturn;
        }

        /// <summary>
        /// Rewrites each stored location with its current folder path. It reads all locations from
        /// the business object and shows frm as a progress dialog owned by the foreground window.
        /// Then, for each location with a moniker, it resolves the folder through dms and calls
        /// UpdateLocation. A null dms or a null location list does nothing.
        /// </summary>
        public void DoDBUpgrade(DMS dms,WorkSiteEmailManagement.DBUpgradeForm frm)
        {
            try
            {
                Debug.Log.Add(0, "Initializing", "test3");
                Initialize();
                if (dms != null)
                {
                    Hashtable[] locations = m_SingletonEFS.GetLocations();
                    if (locations != null)
                    {
                        // Reparent the form
                        IntPtr hParent = EMMPanel.NativeMethods.GetForegroundWindow();
                        if (hParent != IntPtr.Zero)
                        {     
                            IWin32Window dialogOwner = null;
                            dialogOwner = new WindowWrapper(hParent);
                            frm.Show(dialogOwner);
                            
                        }
                        frm.InitializeEx();
                        // DoEvents processes pending window messages so the progress text can
                        // repaint between steps.
                        Application.DoEvents();
                        frm.Initialize(locations.Length);
                        frm.SetProgress( string.Empty);
                        Application.DoEvents();
                        for (int i=0;i<locations.Length;i++)
                        {
                            Hashtable location = locations[i];
                            if (location != null)
                            {
                                // Each of the five keys must hold a non-null value. Calling
                                // ToString on a missing one throws outside the inner try, and the
                                // outer catch then ends the whole upgrade.
                                string Moniker = location[DalvaVel.Constants.MONIKER].ToString();
                                string WSname = location[DalvaVel.Constants.WORKSPACE_NAME].ToString();
                                string FolderName = location[DalvaVel.Constants.FOLDER_NAME].ToString();
                                string Client = location[DalvaVel.Constants.CLIENT].ToString();
                                string Matter = location[DalvaVel.Constants.MATTER].ToString();
                                if (!string.IsNullOrEmpty(Moniker))
                                {
                                    // A failure for a single location, such as a moniker that no
                                    // longer resolves, is swallowed and the loop continues.
                                    try
                                    {
                                        IManFolder folder = dms.GetObjectByID(Moniker);
                                        string FolderPath = dms.GetFolderPath(folder);
                                        string sProgress = string.Format("Updating location for '{0}\\..\\{1}'", WSname, FolderName);
                                        frm.SetProgress(sProgress);

                                        Application.DoEvents();
                                        UpdateLocation(Moniker, WSname, FolderName, Client, Matter, FolderPath);
                                    }
                                    catch { }
                                } 
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                Debug.Log.Add(0, "Exception: " + e.Message + e.StackTrace, "zalneLioWrapper.DoDBUpgrade");
            }
        }

        /// <summary>
        /// Passes one location's moniker, workspace, folder name, client, matter and folder path to
        /// the business object and returns its result. -1 means the business object was missing or
        /// an exception occurred.
        /// </summary>
        public int UpdateLocation(string sLocationMoniker, string sWorkSpaceName, string sFolderName, string sClient, string sMatter, string sFolderPath)
        {
            int nReturn = -1;
            try
            {
                Debug.Log.Add(0, "Initializing", "test4");
                Initialize();

                if (m_SingletonEFS != null)
                {
                    Hashtable htAddLocationParams = new Hashtable();
                    htAddLocationParams.Add(DalvaVel.Constants.MONIKER, sLocationMoniker);
                    htAddLocationParams.Add(DalvaVel.Constants.WORKSPACE_NAME, sWorkSpaceName);
                    htAddLocationParams.Add(DalvaVel.Constants.FOLDER_NAME, sFolderName);
                    htAddLocationParams.Add(DalvaVel.Constants.CLIENT, sClient);
                    htAddLocationParams.Add(DalvaVel.Constants.MATTER, sMatter);
                    htAddLocationParams.Add(DalvaVel.Constants.FOLDER_PATH, sFolderPath);


                    nReturn = m_SingletonEFS.UpdateLocation(htAddLocationParams);
                }
            }
            catch (Exception e)
            {
                nReturn = -1;
                Debug.Log.Add(0, "Exception: " + e.Message + e.StackTrace, "zalneLioWrapper.UpdateLocation");
            }

            return nReturn;
        }

		
		/// <summary>
		/// Caches filing metadata for a message filed to oFolder, read through MAPIEx rather than
		/// through an Outlook item. It builds one record like AddToFilingSuggestions, but makes its
		/// own luggage tag from the firm ID, database name and folder ID. Returns true only when
		/// CacheEmailMetaData was reached without an exception. Validation failures go to the Log
		/// parameter; exceptions go to Debug.Log.
		/// </summary>
		public bool AddToSuggestion(ref Interop.WSMAPIEx.MAPIExMessage oMessage, ref IManFolder oFolder, ref Debug Log)
        {
            bool retVal = false;
            Hashtable[] InputParams = null;
            IManWorkspace oWS = null;
            IManDatabase oDB = null;
            IManCustomAttribute custom1 = null;
            IManCustomAttribute custom2 = null;

            try
            {
                Debug.Log.Add(0, "Initializing", "test5");
                Initialize();

                if (m_SingletonEFS == null)
                {
                    Log.Add(LogType.Error, "m_SingletonEFS not initialized", "zalneLioWrapper.AddToSuggestion");
                    return retVal;
                }
                if (oMessage == null)
                {
                    Log.Add(LogType.Error, "Invalid input param (oMessage)", "zalneLioWrapper.AddToSuggestion");
                    return retVal;
                }
                if (oFolder == null)
                {
                    Log.Add(LogType.Error, "Invalid input param (oFolder)", "zalneLioWrapper.AddToSuggestion");
                    return retVal;
                }
                // oWS may be null; only a null database stops the call.
                oWS = oFolder.Workspace;
                oDB = oFolder.Database;

                if (oDB == null)
                {
                    Log.Add(LogType.Error, "Failed to retrive the database from the folder", "zalneLioWrapper.AddToSuggestion");
                    return retVal;
                }
                InputParams = new Hashtable[1];
                if (InputParams == null)
                {
                    Log.Add(LogType.Error, "Failed to create new HashTable array", "zalneLioWrapper.AddToSuggestion");
                    return retVal;
                }
                InputParams[0] = new Hashtable();
                if (InputParams[0] == null)
                {
                    Log.Add(LogType.Error, "Failed to create new HashTable", "zalneLioWrapper.AddToSuggestion");
                    return retVal;
                }

                string convThread = oMessage.ConversationIndex;
                if (convThread != null && convThread.Length > 44)
                {
                    // Keeps only the first 44 characters of the conversation index, so replies in
                    // one conversation share a thread key with the message that started it. An
                    // index of 44 characters or fewer is kept whole.
                    convThread = convThread.Substring(0, 44);
                }

                string SenderAddress = oMessage.SenderSMTPAddress;
                DMS dms = Connect.Instance.DMS;
                List<string> registeredDomains;
                if (dms != null)
                {
                    registeredDomains = dms.EmailDomains();
                }
                else
                {
                    registeredDomains = new List<string>();
                }
                // Get the recipient list
                string recipientList = string.Empty;
                recipientList = GetRecipientsLists(ref oMessage, ref registeredDomains);
                // Removes the ignored address from the actor text, leaving its separators in
                // place.
                if (!string.IsNullOrEmpty(_ignoreEmailAddress))
                {
                    recipientList = recipientList.Replace(_ignoreEmailAddress, "");
                }

                InputParams[0].Add(DalvaVel.Constants.ACTORS, recipientList);

                string subject = oMessage.Subject;

                InputParams[0].Add(DalvaVel.Constants.CONVERSATION_THREAD, convThread);
                InputParams[0].Add(DalvaVel.Constants.MSG_SUBJECT, subject);
                InputParams[0].Add(DalvaVel.Constants.MONIKER, oFolder.ObjectID);
                InputParams[0].Add(DalvaVel.Constants.FOLDER_NAME, oFolder.Name);


                string folderPath = "";
                try
                {
                    folderPath = GetFolderPath(oFolder);
                    InputParams[0].Add(DalvaVel.Constants.FOLDER_PATH, folderPath);
                }
                catch { }

                string workspaceName = string.Empty;
                string client = string.Empty;

                string matter = string.Empty;


                // Without a workspace, the workspace name, client and matter are stored empty.
                if (oWS != null)
                {
                    workspaceName = oWS.Name;
                    object oAttribute = oWS.GetAttributeByID(RegistryHandler.Custom1);

                    if (oAttribute is string)
                    {
                        client = (string)oAttribute;
                    }
                    else if (oAttribute is IManCustomAttribute)
                    {
                        custom1 = (IManCustomAttribute)oAttribute;
                        if (custom1 != null)
                        {
                            client = custom1.Name;
                        }
                    }
                    object oAttribute2 = oWS.GetAttributeByID(RegistryHandler.Custom2);
                    if (oAttribute2 is string)
                    {
                        matter = (string)oAttribute2;
                    }
                    else if (oAttribute2 is IManCustomAttribute)
                    {
                        custom2 = (IManCustomAttribute)oAttribute2;
                        if (custom2 != null)
                        {
                            matter = custom2.Name;
                        }
                    }
                }

                InputParams[0].Add(DalvaVel.Constants.WORKSPACE_NAME, workspaceName);
                InputParams[0].Add(DalvaVel.Constants.CLIENT, client);
                InputParams[0].Add(DalvaVel.Constants.MATTER, matter);
                InputParams[0].Add(DalvaVel.Constants.DATABSE, oDB.Name);
                InputParams[0].Add(DalvaVel.Constants.FOLDERID, oFolder.FolderID);

                String LuggageTagString = "";
                // Tag format: '[', the firm ID, '-', the database name, then '.FIDX' for a private
                // message or '.FID' otherwise, then the folder ID and ']'. Example: firm ID F1,
                // database DB1, folder 123, not private, gives "[F1-DB1.FID123]".
                LuggageTagString = String.Format("[{0}-{1}", RegistryHandler.FirmID, oDB.Name);
                bool isPrivateMessage = oMessage.FileAsPrivate;
                if (isPrivateMessage)
                {
                    LuggageTagString += ".FIDX" + oFolder.FolderID;//Folder id is same as Ifind object id
                }
                else
                {
                    LuggageTagString += ".FID" + oFolder.FolderID;//Folder id is same as Ifind object id
                }


                LuggageTagString += "]";


                InputParams[0].Add(DalvaVel.Constants.LUGGAGE_TAG, LuggageTagString);

                m_SingletonEFS.CacheEmailMetaData(InputParams);

                retVal = true;
            }
            catch (Exception e)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "zalneLioWrapper.AddToSuggestion");
                retVal = false;
            }
            finally
            {
                // Releases the database, workspace and any custom-attribute COM objects fetched
                // here. oFolder and oMessage belong to the caller and are left alone.
                if (oDB != null)
                {
                    Marshal.ReleaseComObject(oDB);
                    oDB = null;
                }
                if (oWS != null)
                {
                    Marshal.ReleaseComObject(oWS);
                    oWS = null;
                }
                if (custom1 != null)
                {
                    Marshal.ReleaseComObject(custom1);
                    custom1 = null;
                }
                if (custom2 != null)
                {
                    Marshal.ReleaseComObject(custom2);
                    custom2 = null;
                }

            }

            return retVal;
        }

        /// <summary>
        /// Empties the toolbar display by passing it a null list. The stored m_htLastSuggestions
        /// and entry ID are untouched, so a later GetFilingSuggestion for the same saved mail can
        /// show them again.
        /// </summary>
        public void ClearSuggestions(ref DalvaVel.FilingToolbar oFilingToolbar, bool bEnabled)
        {
            if (null != oFilingToolbar)
            {
                Hashtable[] InputParams = null;
                oFilingToolbar.AddResultToFS(ref InputParams);
            }
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Returns the shared business object after calling Initialize.
        /// </summary>
        public zalneLio.efsBusinessObject zalneLio
        {
            get
            {
                Initialize();
                return m_SingletonEFS;
            }
        }

        /// <summary>
        /// Sets the address that AddToFilingSuggestions and AddToSuggestion strip from their actor
        /// strings; GetFilingSuggestion and RemoveSuggestion do not use it. An empty string turns
        /// the stripping off.
        /// </summary>
        public void ignore_user_email_for_suggestions(string emailAddress)
        {
            _ignoreEmailAddress = emailAddress;
        }

        string _ignoreEmailAddress = "";
        #endregion

        #region REFRESH_SUGGESTIONS

        /// <summary>
        /// Drops the stored suggestion list, so the next GetFilingSuggestion searches again even
        /// for the same mail.
        /// </summary>
        public void ResetFullHistory()
        {
            m_htLastSuggestions = null;
        }

        /// <summary>
        /// Per-user registry flag that makes GetFilingSuggestion ignore the stored list. The getter
        /// returns true only for a value that converts to 1; a missing key or value, or a read
        /// error, gives false. The setter writes 1 or 0 as a DWORD and does nothing when the key is
        /// absent, since OpenSubKey does not create it.
        /// </summary>
        private bool RefreshSuggestions
        {
            get
            {
                bool bReturn = false;
                try
                {
                    Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\BulkLoader\\", false);
                    if (rootKey != null)
                    {
                        object oValue = rootKey.GetValue("RefreshSuggestions");
                        if (oValue != null)
                        {
                            bReturn = (System.Convert.ToInt32(oValue) == 1);
                        }
                        rootKey.Close();
                    }
                }
                catch (Exception e)
                {
                    Debug.Log.Add(LogType.Error, "Exception: " + e.ToString(), "zalneLioWrapper.get_RefreshSuggestion");
                }

                return bReturn;
            }
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\BulkLoader\\", true);
                    if (rootKey != null)
                    {
                        rootKey.SetValue("RefreshSuggestions", (value ? 1 : 0), Microsoft.Win32.RegistryValueKind.DWord);
                        rootKey.Close();
                    }
                }
                catch (Exception e)
                {
                    Debug.Log.Add(LogType.Error, "Exception: " + e.ToString(), "zalneLioWrapper.set_RefreshSuggestion");
                }
            }
        }
        /// <summary>
        /// Entry ID of the mail whose suggestions are stored. Setting it changes which mail the
        /// reuse branch in GetFilingSuggestion matches.
        /// </summary>
        public string PrevEntryID
        {
            get
            {
                return m_sEntryID;
            }
            set
            {
                m_sEntryID = value;
            }
        }
        #endregion
    }

    #endregion
}

/*
 * Handles the Outlook side of filing: it finds an Outlook Application object, opens a Redemption
 * RDOSession on its MAPI session, and uses them to delete filed messages, undo filing marks,
 * remove emptied source folders, label folders by item type, read default folder names and look up
 * the user's SMTP address. State is static and process-wide: GetOutlookApp caches OutlookApp,
 * InitializeOutlook builds objRDOSession from it, and user addresses are cached once found.
 * GetOutlookApp must therefore precede InitializeOutlook, which must precede DeleteItemByEntryID;
 * CurrentLoggedInOutlookUser runs both itself when no session exists. Errors are logged and
 * swallowed.
 */
namespace EmailFiler
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using Redemption;
    using EmailFiler.EmailFilerRes;
    using Microsoft.Office.Interop.Outlook;
    using Exception = System.Exception;
    using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;

    public class OutlookHelper
    {
        private const int MF_BYCOMMAND = 0;
        private const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Access Tag of PT_MESSAGE_CLASS property
        /// </summary>
        private const int PR_MESSAGE_CLASS = 0x1A0001E;
        //Property Tag for the filing icon
        private const int PR_ICON_INDEX = 0x10800003;

        private LogManager m_LogManager;
        /// <summary>
        /// Application object shared by all instances. It is written only by GetOutlookApp and read
        /// by InitializeOutlook, so it must be set before a session can be opened.
        /// </summary>
        internal static Microsoft.Office.Interop.Outlook.Application OutlookApp;
        /// <summary>
        /// Set from the major version number parsed in GetOutlookApp, for example 16 for a version
        /// string beginning with 16.
        /// </summary>
        internal static OutlookVersions OutlookVersion { get; set; }

        /// <summary>
        /// The three name fields keep the last name GetDefaultFolderName read for the matching
        /// default folder; SentFolderName reads a fresh value each time instead of using them.
        /// </summary>
        private string m_sDraftsFolderName = string.Empty;
        private string m_sSentFolderName = string.Empty;
        private string m_sInboxFolderNanme = string.Empty;

        public OutlookHelper()
        {
            try
            {
                m_LogManager = LogManager.GetInstance();
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "Constructor Err : " + Ex.Message, "OutlookHelper");
            }
        }

        /// <summary>
        /// Hands back an Application through the ref parameter. A cached one is returned at once.
        /// Otherwise the running instance is tried, then a new one is created, then the reference
        /// is swapped for the object a matching COM add-in exposes, and the result is cached.
        /// </summary>
        public static void GetOutlookApp(ref Microsoft.Office.Interop.Outlook.Application outlookApp_)
        {
            try
            {
                // Cache hit: later calls skip the COM lookups, version parsing and add-in search.
                if (OutlookApp != null)
                {
                    outlookApp_ = OutlookApp;
                    return;
                }

                try
                {
                    // GetActiveObject throws when no instance is running; the inner catch logs it
                    // so the null check below falls through to creating one.
                    outlookApp_ = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                }
                catch (Exception Ex)
                {
                    LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_ERROR, "Error: " + Ex.ToString(), "OutlookHelper.GetOutlookApp");
                }

                if (outlookApp_ == null)
                {
                    LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_DEBUG, "Could not get active Outlook application object. Creating new object.", "OutlookHelper.GetOutlookApp");

                    // Creates a COM object from a fixed class ID and casts it to Application; if
                    // creation fails, the outer catch logs it and nothing is cached.
                    outlookApp_ = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(
                        Type.GetTypeFromCLSID(new Guid("{0006F03A-0000-0000-C000-000000000046}")));
                }

                if (outlookApp_ != null)
                {
                    LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_DEBUG, "Trying to get application object from FileSite add-in.", "OutlookHelper.GetOutlookApp");

                    var comAddins = outlookApp_.COMAddIns;
                    string strVersion = outlookApp_.Version;
                    // The major version is the text before the first dot, so 16.0.0.1234 gives 16.
                    // A version with no dot makes IndexOf return -1 and Substring throw, which the
                    // outer catch logs before anything is cached.
                    int nVersion = Convert.ToInt32(strVersion.Substring(0, strVersion.IndexOf('.')));

                    OutlookVersion = (OutlookVersions)nVersion;
                    string strAddInProgId = "";
                    // Version 12 looks for a different add-in ProgID than every other version.
                    if (nVersion == 12)
                    {
                        strAddInProgId = "IWRibbon.Connect";
                    }
                    else
                    {
                        strAddInProgId = "imFileSite.Connect";
                    }
                    // The first add-in whose ProgId matches supplies the Application reference; if
                    // none matches, the object found above is kept and cached.
                    foreach (Microsoft.Office.Core.COMAddIn comAddin in comAddins)
                    {
                        if (comAddin.ProgId == strAddInProgId)
                        {
                            LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_DEBUG, "Got application object from FileSite add-in.", "OutlookHelper.GetOutlookApp");
                            outlookApp_ = comAddin.Object as Microsoft.Office.Interop.Outlook.Application;
                            break;
                        }
                    }

                    OutlookApp = outlookApp_;
                }
            }
            catch (Exception Ex)
            {
                LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_ERROR, "Error: " + Ex.ToString(), "OutlookHelper.GetOutlookApp");
            }
        }


        /// <summary>
        /// Requires OutlookApp to be set by GetOutlookApp. When it is null, objRDOSession has
        /// already been replaced by a new session with no MAPIOBJECT before the exception is
        /// logged.
        /// </summary>
        public static void InitializeOutlook()
        {
            try
            {
                objRDOSession = new RDOSession();
                // Attaching Outlook's MAPIOBJECT makes the RDO session work on the profile Outlook
                // is already logged on to, without a separate logon.
                objRDOSession.MAPIOBJECT = OutlookApp.Session.MAPIOBJECT;
            }
            catch (Exception Ex)
            {
                LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_ERROR, "InitializeOutlook Err : " + Ex.Message + Ex.StackTrace, "OutlookHelper");
            }
        }

        /// <summary>
        /// This function returns the name of the Sent Folder
        /// </summary>
        public string SentFolderName
        {
            // Goes through GetOutlookApp and the MAPI namespace on every read rather than using
            // m_sSentFolderName.
            get
            {
                return GetDefaultFolderName(OlDefaultFolders.olFolderSentMail);
            }
        }

        /// <summary>
        /// This function returns the default folder name
        /// </summary>
        /// <param name="DefFolder">DefFolder : Outlook default folders</param>
        /// <returns>Name of the Default Folder</returns>
        public string GetDefaultFolderName(OlDefaultFolders DefFolder)
        {
            string strFolderName = string.Empty;
            MAPIFolder objFolder = null;
            MAPIFolder objSentFolder = null;
            MAPIFolder objInbox = null;
            try
            {
                Microsoft.Office.Interop.Outlook.Application outlookApp_ = null;
                // Outlook is reached through the static cache; if no Application can be found, the
                // method returns an empty name.
                OutlookHelper.GetOutlookApp(ref outlookApp_);

                if (outlookApp_ != null)
                {

                    NameSpace objNameSpace = outlookApp_.GetNamespace("MAPI");

                    if (objNameSpace != null)
                    {
                        // Only Sent Items, Inbox and Drafts are handled, and each also stores its
                        // name in the matching field; any other OlDefaultFolders value returns an
                        // empty string.
                        switch (DefFolder)
                        {
                            case OlDefaultFolders.olFolderSentMail:
                                objSentFolder = objNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);
                                if (objSentFolder != null)
                                {
                                    strFolderName = m_sSentFolderName = objSentFolder.Name;
                                }
                                break;
                            case OlDefaultFolders.olFolderInbox:
                                objInbox = objNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
                                if (objInbox != null)
                                {
                                    strFolderName = m_sInboxFolderNanme = objInbox.Name;
                                }
                                break;
                            case OlDefaultFolders.olFolderDrafts:
                                objFolder = objNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderDrafts);
                                if (objFolder != null)
                                {
                                    strFolderName = m_sDraftsFolderName = objFolder.Name;

                                }
                                break;
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "Exception: " + Ex.Message + Ex.StackTrace,
                                 "OutlookHelper.GetDefaultFolderName");
            }
            finally
            {
                // Releases the COM wrapper for whichever folder the switch fetched, on success or
                // after an exception, so the folder reference is not held until garbage
                // collection.
                if (objFolder != null)
                {
                    Marshal.ReleaseComObject(objFolder);
                    objFolder = null;
                }
                if (objSentFolder != null)
                {
                    Marshal.ReleaseComObject(objSentFolder);
                    objSentFolder = null;
                }
                if (objInbox != null)
                {
                    Marshal.ReleaseComObject(objInbox);
                    objInbox = null;
                }
            }
            return strFolderName;
        }

        /// <summary>
        /// This function deletes the Email using entryID, StoreID
        /// </summary>
        /// <param name="strEntryID">strEntryID</param>
        /// <param name="strStoreID">strStoreID</param>
        /// <param name="bPermanentlyDelete">bPermanentlyDelete</param>
        public void DeleteItemByEntryID(String strEntryID, String strStoreID, bool bPermanentlyDelete)
        {
            RDOMail objRDOMessage = null;

            try
            {
                // Both IDs must be non-empty, otherwise nothing happens. The lookup uses the
                // static objRDOSession, so InitializeOutlook must have run; if it has not, the
                // null reference is caught and logged.
                if (!string.IsNullOrEmpty(strEntryID) && !string.IsNullOrEmpty(strStoreID))
                {
                    objRDOMessage = objRDOSession.GetMessageFromID(strEntryID, strStoreID);
                    // A true flag passes dfSoftDelete and a false flag passes dfMoveToDeletedItems
                    // to Redemption's Delete.
                    if (bPermanentlyDelete)
                    {
                        objRDOMessage.Delete(redDeleteFlags.dfSoftDelete);
                    }
                    else
                    {
                        objRDOMessage.Delete(redDeleteFlags.dfMoveToDeletedItems);
                    }
                }

                objRDOMessage = null;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "DeleteItemByEntryID Err : " + Ex.Message, "OutlookHelper");
            }
        }


        /// <summary>
        /// This function deletes the specified Email from the Outlook
        /// </summary>
        /// <param name="objMailItem">MAil item, which has to be deleted from Outlook</param>
        /// <param name="bPermanentlyDeleteOnMove">Bool value, which is used to delete the Email permanently from outlook</param>
        public void DeleteItem(ref MailItem objMailItem, bool bPermanentlyDeleteOnMove)
        {
            // There is no try block here: a null mail item throws to the caller before the IDs are
            // read. The ref parameter is not reassigned.
            DeleteItemByEntryID(objMailItem.EntryID, objMailItem.StoreID, bPermanentlyDeleteOnMove);
        }


        /// <summary>
        /// This function returns the folder extension
        /// </summary>
        /// <param name="outlookSourceFolder">Outlook Source Folder</param>
        /// <returns>FolderType - Extension</returns>
        public string GetFolderTypeExtension(MAPIFolder outlookSourceFolder)
        {
            string strFolderExtension = string.Empty;
            try
            {
                // The class is upper-cased and trimmed, so IPM.Appointment maps to "
                // (appointment)". Mail folders and any class not listed get an empty string, and a
                // null DefaultMessageClass throws into the catch, which also returns empty. Each
                // suffix begins with a space.
                string strDefaultMsgClass = outlookSourceFolder.DefaultMessageClass.ToUpper().Trim();
                switch (strDefaultMsgClass)
                {
                    case "IPM.TASK":
                        strFolderExtension = " (task)";
                        break;
                    case "IPM.APPOINTMENT":
                        strFolderExtension = " (appointment)";
                        break;
                    case "IPM.STICKYNOTE":
                        strFolderExtension = " (stickynote)";
                        break;
                    case "IPM.CONTACT":
                        strFolderExtension = " (contact)";
                        break;
                    case "IPM.ACTIVITY":
                        strFolderExtension = " (journal)";
                        break;
                }
                return strFolderExtension;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetFolderTypeExtension Err : " + Ex.Message, "OutlookHelper");
                return string.Empty;
            }
        }

        /// <summary>
        /// This function removes the Source Folder from the heierarchy of the Folder in the outlook
        /// </summary>
        /// <param name="mapiFolder">Outlook Source Folder</param>
        ///<param name="bMoveOperation">bMoveOperation value</param>
        public void RemoveSourceFolder(ref MAPIFolder mapiFolder, bool bMoveOperation, bool bFolderMove)
        {
            int nFolderCount = 0;
            MAPIFolder objSubFolder = null;
            try
            {
                // Nothing is removed unless both flags are true; & on two bools gives the same
                // result as && here, though both sides are evaluated.
                if (bMoveOperation & bFolderMove)
                {
                    if (mapiFolder != null)
                    {
                        // Subfolders are visited only when this folder holds no items, so a folder
                        // that still has items keeps its whole subtree.
                        if (mapiFolder.Items.Count == 0)
                        {
                            nFolderCount = mapiFolder.Folders.Count;
                            // Outlook's Folders collection is 1-based and shrinks as children are
                            // deleted, so counting down from Count keeps each remaining index
                            // valid.
                            for (; nFolderCount >= 1; nFolderCount--)
                            {
                                objSubFolder = mapiFolder.Folders[nFolderCount];
                                RemoveSourceFolder(ref objSubFolder, bMoveOperation, bFolderMove);
                            }
                        }

                        // Counts are re-read after the recursion. For example, an empty folder
                        // whose two subfolders are both empty loses child 2, then child 1, then
                        // has 0 folders and 0 items and is deleted itself; if either child kept an
                        // item, the parent stays. An exception in a child is caught inside that
                        // child's call, so the loop continues with the next index.
                        if (mapiFolder.Folders.Count == 0 && mapiFolder.Items.Count == 0)
                        {
                            mapiFolder.Delete();
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "RemoveSourceFolder Err : " + Ex.Message, "OutlookHelper");
            }
        }

        /// <summary>
        /// This function cleansup the message properties after filing. This is to avoid resaving (Which the end user can do by mistake after a file)
        /// </summary>
        /// <param name="objMessageItem">Mesage item of Redemption</param>
        public void CleanUpMessage(ref RDOMail objMessageItem)
        {

            try
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_DEBUG, "CleanUpMessage called", "OutlookHelper");


                if (objMessageItem != null)
                {
                    // Original class and icon are restored from their named properties before the
                    // clearing calls below erase those same properties; reversing the order would
                    // leave nothing to restore. The restore runs only when the field read here
                    // passes IsWorkSiteMessageClass. If that field is null, ToString throws and
                    // the catch skips the whole cleanup.
                    if (IsWorkSiteMessageClass(((objMessageItem.Fields[0x1A001F])).ToString()))
                    {
                        RestoreOneProp(ref objMessageItem, "FilingOriginalClass", MAPI_PROP_TYPE.PT_UNICODE, PR_MESSAGE_CLASS);
                        RestoreOneProp(ref objMessageItem, "FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG, PR_ICON_INDEX);
                    }
                    // The seven named properties are cleared whatever the message class; each is
                    // looked up by name and type, and one that cannot be resolved is skipped.
                    ClearMapiProp(ref objMessageItem, "FilingFolder", MAPI_PROP_TYPE.PT_UNICODE);
                    ClearMapiProp(ref objMessageItem, "FilingStatus", MAPI_PROP_TYPE.PT_UNICODE);
                    ClearMapiProp(ref objMessageItem, "FilingStatusCode", MAPI_PROP_TYPE.PT_LONG);
                    ClearMapiProp(ref objMessageItem, "FilingDocumentID", MAPI_PROP_TYPE.PT_UNICODE);
                    ClearMapiProp(ref objMessageItem, "FilingDate", MAPI_PROP_TYPE.PT_SYSTIME);
                    ClearMapiProp(ref objMessageItem, "FilingOriginalClass", MAPI_PROP_TYPE.PT_UNICODE);
                    ClearMapiProp(ref objMessageItem, "FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG);

                }

            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "CleanUpMessage Err : " + Ex.Message, "OutlookHelper");
            }
        }

        /// <summary>
        /// This function restores a message property from the specified named property
        /// </summary>
        /// <param name="objMessageItem">Outlook message object</param>
        /// <param name="strSourcePropName">Named property holding the value</param>
        /// <param name="lSourcePropType">Property Type</param>
        /// <param name="nDestinationPropTag">Property tag to restore</param>
        private void RestoreOneProp(ref RDOMail objMessageItem, string strSourcePropName, MAPI_PROP_TYPE lSourcePropType, int nDestinationPropTag)
        {
            try
            {
                // A tag of 0 means the name lookup failed, and the property is left alone.
                int nSourcePropTag = HrGetPropTag(ref objMessageItem, strSourcePropName, lSourcePropType);
                if (nSourcePropTag != 0)
                {
                    object SourceProp = null;

                    SourceProp = (objMessageItem.Fields[nSourcePropTag]);
                    // A null or empty source value is not copied, so the target property keeps its
                    // current value.
                    if ((SourceProp != null) && (SourceProp.ToString() != ""))
                    {
                        objMessageItem.set_Fields(nDestinationPropTag, SourceProp);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "RestoreOneProp Err : " + Ex.Message, "OutlookHelper");
            }

        }

        /// <summary>
        /// This function finds the Prop Tag for the specified Mapi property
        /// </summary>
        /// <param name="objMessageItem">Outlook message object</param>
        /// <param name="strPropName">Prop Name</param>
        /// <param name="lType">Prop Type</param>
        /// <returns>nPropTag - Message property tag</returns>
        private int HrGetPropTag(ref RDOMail objMessageItem, string strPropName, MAPI_PROP_TYPE lType)
        {
            int nPropTag = 0;
            try
            {
                // The name is resolved within a fixed property-set GUID, and the type value is
                // added to the returned tag to give the tag used to index Fields. If the lookup
                // throws, 0 is returned, which RestoreOneProp and ClearMapiProp treat as not
                // found.
                nPropTag = objMessageItem.GetIDsFromNames("{00020329-0000-0000-C000-000000000046}", strPropName);
                nPropTag = nPropTag + (int)lType;
            }

            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "HrGetPropTag Err : " + Ex.Message, "OutlookHelper");
            }

            return nPropTag;
        }


        /// <summary>
        /// This function deletes the specified Email property
        /// </summary>
        private void ClearMapiProp(ref RDOMail objMessageItem, string strPropertyName, MAPI_PROP_TYPE lPropType)
        {
            int nPropTag = 0;
            try
            {
                nPropTag = HrGetPropTag(ref objMessageItem, strPropertyName, lPropType);
                if (nPropTag != 0)
                {
                    // Writes null to the resolved field.
                    objMessageItem.set_Fields(nPropTag, null);
                }

            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "ClearMapiProp Err : " + Ex.Message, "OutlookHelper");
            }
        }




        /// <summary>
        /// This function used to find if the given Outlook Item type is work site add-in supported message type
        /// </summary>
        /// <param name="strMsgClass">Mail item class name</param>
        /// <returns>true/false</returns>
        private bool IsWorkSiteMessageClass(string strMsgClass)
        {
            // Compares only the first 21 characters, as returned by StringHelper.Left and
            // upper-cased. Any class beginning with IPM.Note.WorkSite.Ems in any letter case
            // matches, for example IPM.Note.WorkSite.Ems.Filed.
            return StringHelper.Left(strMsgClass, 21).ToUpper() == "IPM.NOTE.WORKSITE.EMS";
        }

        /// <summary>
        /// Static Redemption session shared by all instances. It is created by InitializeOutlook
        /// and used by DeleteItemByEntryID and CurrentLoggedInOutlookUser.
        /// </summary>
        private static RDOSession objRDOSession = null;
        /// <summary>
        /// Cached SMTP address of the logged-in user; the getter fills it once a non-empty address
        /// is found.
        /// </summary>
        internal static string m_sCurrentLoggedInOutlookUser = string.Empty;

        internal static string CurrentLoggedInOutlookUser
        {
            get
            {
                string sUserEmail = string.Empty;

                try
                {
                    if (!string.IsNullOrEmpty(m_sCurrentLoggedInOutlookUser))
                    {
                        sUserEmail = m_sCurrentLoggedInOutlookUser;
                        return sUserEmail;
                    }

                    // With no session yet, the getter connects itself: it finds Outlook and, only
                    // if that succeeds, opens the RDO session. Without Outlook it returns empty.
                    if (objRDOSession == null)
                    {
                        Microsoft.Office.Interop.Outlook.Application outlookApp_ = null;
                        OutlookHelper.GetOutlookApp(ref outlookApp_);

                        if (outlookApp_ == null)                    
                        {
                            return sUserEmail;
                        }

                        OutlookHelper.InitializeOutlook();

                    }

                    // An empty result here is not cached, so the next read tries again.
                    if (objRDOSession == null || objRDOSession.CurrentUser == null)
                    {
                        return sUserEmail;
                    }

                    sUserEmail = m_sCurrentLoggedInOutlookUser = GetSMTPAddress(objRDOSession.CurrentUser);
                }
                catch (Exception ex)
                {
                    LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_ERROR, "Error: " + ex.ToString(), "OutlookHelper.CurrentLoggedInOutlookUser.get");
                }
                return sUserEmail;
            }
        }

        /// <summary>
        /// Maps address-entry EntryID to the resolved address and is shared by all callers; 200 is
        /// only the initial capacity.
        /// </summary>
        static private Hashtable s_mapAddressBook = new Hashtable(200);
        internal static string GetSMTPAddress(RDOAddressEntry addressEntry)
        {
            string strOutput = String.Empty;

            try
            {
                if (null == addressEntry)
                {
                    LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_ERROR, "ERROR: Address Entry is NULL", "OutlookHelper.GetSMTPAddress");
                    return strOutput;
                }

                // Cached entries return without reading the address entry's other properties.
                if (s_mapAddressBook.Contains(addressEntry.EntryID))
                {
                    strOutput = s_mapAddressBook[addressEntry.EntryID].ToString();
                    return strOutput;
                }

                // Entries whose Type is ex in any letter case use SMTPAddress; every other type,
                // such as SMTP, returns Address as stored.
                if (addressEntry.Type != null && "ex" == addressEntry.Type.ToLower())
                {
                    strOutput = addressEntry.SMTPAddress;
                }
                else
                {
                    strOutput = addressEntry.Address;
                }

                // Only non-empty results are cached, so an entry that resolves to nothing is
                // looked up again next time. The Contains check above keeps Add from meeting an
                // existing key.
                if (false == String.IsNullOrEmpty(strOutput))
                {
                    s_mapAddressBook.Add(addressEntry.EntryID, strOutput);
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().Add((int)LogManager.LogLevel.LOG_ERROR, "Error: " + ex.ToString(), "OutlookHelper.GetSMTPAddress");
            }

            return strOutput;
        }
    }
}

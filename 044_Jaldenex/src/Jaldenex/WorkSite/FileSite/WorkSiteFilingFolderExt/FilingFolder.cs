/*
 * Turns an Outlook mail folder into a filing folder linked to a WorkSite folder. It creates or
 * reuses an Outlook subfolder whose name carries a configurable suffix, under a chosen or default
 * parent, then writes an email-management folder mapping for it into the WorkSite database. The
 * full constructor stores the session, database and target values and reads registry settings;
 * Load (or Execute itself in no-UI mode) runs Initialize to propose the default location; OK runs
 * Execute, which validates the name, creates the folder and calls CreateiManFolderRelationship or
 * UpdateiManFolderRelationship, once more for an optional docketing subfolder. Those methods
 * resolve the mailbox owner through Redemption to a WorkSite user for the mapping. Fields such as
 * selectedOutlookfolder, folderEntryID, storeID, worksiteDatabaseName and folderFilingOptions
 * carry state between these steps, cancelFolderRelationship lets FormClosing keep the dialog open,
 * and FormClosed releases the COM objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using RenreDex;
using Com.Jaldenex.WorkSite.weldaVo;
using VelteTix.Worksite.Common.EmailAssist;
using Jaldenex.WorkSite.FileSite.EmailFilingFolders;

namespace Jaldenex.WorkSite.FileSite.WorkSiteFilingFolderExt
{
    /// <summary>
    /// The text boxes, check boxes, buttons, tooltips and help provider used here are inherited
    /// from LocalizableFilingFolder; this class adds behavior to them.
    /// </summary>
    public class FilingFolder : LocalizableFilingFolder
    {
        /// <summary>
        /// Values are compared with the numeric index parsed from each registered send-and-file
        /// custom action; of these members only FileAsPrivate is checked in this class.
        /// </summary>
        private enum enumFilingOptions
        {
            SendOnlyAndSkipFiling = 6001,
            SendAndFile = 6002,
            DeleteAfterSending = 6003,
            FileAsPrivate = 6004,
            SendFileAndPrint = 6005,
            SendFileApprove = 6006
        }
        /// <summary>
        /// Read from the EFSDelegate registry value as an integer, so 0, 1 and 2 map to these
        /// members in declaration order. eLogOnly makes both relationship methods return before
        /// writing any mapping; eReplaceAuthor puts the mailbox owner's WorkSite user in the
        /// mapping's UserID and the session user in PR_OPERATOR.
        /// </summary>
        private enum DelegateAction
        {
            eNothing,
            eLogOnly,
            eReplaceAuthor
        }
        
#region Variables
        /// <summary>
        /// Session and database handed in by the full constructor; FilingFolder_FormClosed releases
        /// both, so they are usable here only while the form is open.
        /// </summary>
        private IManSession m_oSession = null;
        private IManDatabase m_oDatabase = null;
        /// <summary>
        /// Stays eReplaceAuthor when the registry key or the EFSDelegate value is absent.
        /// </summary>
        private DelegateAction m_eEFSDelegate = DelegateAction.eReplaceAuthor;
        private string tooltipTitle;
        /// <summary>
        /// Parent Outlook folder under which the filing folder is created; set by the constructor,
        /// by createDefaultFolderLocation or by the location picker, and released in FormClosed.
        /// </summary>
        private Outlook.MAPIFolder selectedOutlookfolder = null;
        /// <summary>
        /// Created during construction of every instance, before either constructor body runs, and
        /// released in FilingFolder_FormClosed.
        /// </summary>
        private Outlook.Application outlookApp = new Outlook.Application();
        /// <summary>
        /// Shared namespace field: several methods overwrite it with a fresh GetNamespace result,
        /// and getMailBoxName and IsAllowedStoreID release it and set it to null before returning,
        /// so it must not be relied on across calls.
        /// </summary>
        private Outlook.NameSpace nms = null;
        private string folderName;
        private string folderPath;
        /// <summary>
        /// folderEntryID and storeID identify the Outlook folder created by Execute; the
        /// relationship methods and AppendOutlookFolderSuffix read them, so Execute must set them
        /// before calling those methods.
        /// </summary>
        private string folderEntryID;
        private string storeID;
        /// <summary>
        /// While true, FilingFolder_FormClosing cancels the close so the dialog stays open; Execute
        /// sets it on failure and the Cancel button clears it.
        /// </summary>
        private bool cancelFolderRelationship;
        private string worksiteObjectMoniker;
        private string worksiteFolderName;
        private int worksiteFolderID;
        /// <summary>
        /// Defaults for server and account settings; ReadServerSettings overwrites all four from
        /// the registry whenever the EMM key exists, leaving null for any value not stored there.
        /// </summary>
        private string emserverURL = "http://emserver.example:8103/EmailMgmt/ClientServices/Unsecured";
        private string worksiteServerName = "worksite-server.example";
        private string worksiteUserName = "sampleuser";
        private string worksitePassword = "<password>";
        /// <summary>
        /// Appended to the created Outlook folder's name; the full constructor replaces this
        /// default with getFolderSuffix().
        /// </summary>
        private string folderSuffix = " [WorkSite]";
        private bool _noUI;
        /// <summary>
        /// Becomes true once the user opens the folder picker, even if the pick is cancelled;
        /// FormClosing deletes an empty location folder only while it is false.
        /// </summary>
        private bool locationPicked = false;
        private bool _leaveMessagesInOutlook = true; 
        private bool _fileAsPrivate = true;        
        /// <summary>
        /// Collects the check box choices; its ToString() result is split into the mapping's
        /// OtherProperties by FillOtherProperties.
        /// </summary>
        private FolderFilingOptions folderFilingOptions = new FolderFilingOptions();
        /// <summary>
        /// Empty until Execute or a relationship method assigns the database name; both
        /// mapping-existence checks return false without a lookup while it is empty.
        /// </summary>
        private string worksiteDatabaseName = "";
#endregion Variables

#region Constructor        
        /// <summary>
        /// Only creates the tooltips and wires handlers; the full constructor chains here before
        /// filling its fields, so the handlers already exist when the text boxes are filled.
        /// </summary>
        public FilingFolder()
        {
            InitializeMoreComponents();
            AddEvents();
        }
        /// <summary>
        /// Load triggers Initialize, OK triggers Execute, Cancel clears the close-blocking flag,
        /// and the three check boxes keep folderFilingOptions in step with the UI.
        /// </summary>
        private void AddEvents()
        {
            textBoxName.TextChanged += new EventHandler(textBoxName_TextChanged);
            textBoxName.Leave += new EventHandler(textBoxName_Leave);            
            textBoxName.MouseHover +=new EventHandler(textBoxName_MouseHover);
            textBoxLocation.MouseHover += new EventHandler(textBoxLocation_MouseHover);
            textBoxFileMessagesTo.MouseHover +=new EventHandler(textBoxFileMessagesTo_MouseHover);
            buttonLocation.Click +=new EventHandler(buttonLocation_Click);
            checkBoxLeaveMessage.CheckedChanged += new EventHandler(checkBoxLeaveMessage_CheckedChanged);
            checkBoxOnlyFileMessages.CheckedChanged +=new EventHandler(checkBoxOnlyFileMessages_CheckedChanged);
            checkBoxFileMessages.CheckedChanged += new EventHandler(checkBoxFileMessages_CheckedChanged);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonDefaultEmailProfile.Click += new EventHandler(buttonDefaultEmailProfile_Click);
            this.HelpButtonClicked += new CancelEventHandler(FilingFolder_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(FilingFolder_FormClosing);
            this.FormClosed += new FormClosedEventHandler(FilingFolder_FormClosed);
            this.Load +=new EventHandler(FilingFolder_Load);
        }
        /// <summary>
        /// Fills the dialog from the caller's values, then reads the folder suffix, resource
        /// strings and server settings. outlookFolder may be null, in which case Initialize builds
        /// the default location. Because the name box is filled here, before Load runs Initialize,
        /// Initialize can enable OK at once when both location and name are present.
        /// </summary>
        public FilingFolder(  bool noUI,
                                    bool leaveMessagesInOutlook, 
                                    bool fileAsPrivate,  
                                    int showtoFromExternalPartiesOption, 
                                    IManSession session, 
                                    IManDatabase database, 
                                    string workSiteFullFolderPath, 
                                    string exchangeFolderName, 
                                    string tooltipMessage,
                                    string worksiteFolderName,
                                    string worksiteObjectID,
                                    int folderID,
                                    Outlook.MAPIFolder outlookFolder) : this()
        {
            textBoxFileMessagesTo.Text = workSiteFullFolderPath;
            textBoxName.Text = exchangeFolderName;
            tooltipTitle = tooltipMessage;
            this.worksiteFolderName = worksiteFolderName;
            worksiteObjectMoniker = worksiteObjectID;
            cancelFolderRelationship = false;
            worksiteFolderID = folderID;
            // Read before any folder is created, because Execute names the new folder with this
            // value and AppendOutlookFolderSuffix uses it to recognise names that already carry
            // it.
            folderSuffix = getFolderSuffix();
            _noUI = noUI;
            _leaveMessagesInOutlook = leaveMessagesInOutlook;
            _fileAsPrivate = fileAsPrivate;
            selectedOutlookfolder = outlookFolder;
            InitializeResourceStrings();
            ReadServerSettings();
            // Zero hides the external-parties option; any other value shows it.
            if (showtoFromExternalPartiesOption == 0)
            {
                checkBoxOnlyFileMessages.Visible = false;
            }
            else
            {
                checkBoxOnlyFileMessages.Visible = true;
            }
            m_oSession = session;
            m_oDatabase = database;

            // Optional per-user override of the delegate behavior. The value is cast straight to
            // int, so one stored as anything but a DWORD throws InvalidCastException out of the
            // constructor; an int outside 0 to 2 becomes an undefined enum value that matches no
            // check and so is treated like eNothing when mappings are written.
            RegistryKey rkeyfilesite = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM");
            if (rkeyfilesite != null)
            {
                object value = rkeyfilesite.GetValue("EFSDelegate");
                if (value != null)
                {
                    m_eEFSDelegate = (DelegateAction)(int)value;
                    Debug.AddToLog(0, "EFSDelegate = " + m_eEFSDelegate, "FilingFolder::FilingFolder()");
                }
                rkeyfilesite.Close();
            }
        }
#endregion Constructor

#region Private/Protected Methods        
        /// <summary>
        /// Returns the install root from the custom registry reader, or an empty string when the
        /// read throws or yields null or empty; callers test for empty to skip help setup.
        /// </summary>
        public string getEMMInstallationPath()
        {
            string strEMMInstallPath = "";
            try
            {
                IRegReadWrapper EMMInstallPath = new ReadRegCustomClass();
                strEMMInstallPath = EMMInstallPath.QueryStringValue("Common\\InstallRoot\\path","");
            }
            catch
            {
                strEMMInstallPath = "";
            }
            if (string.IsNullOrEmpty(strEMMInstallPath))
            {
                strEMMInstallPath = "";
            }
            return strEMMInstallPath;
        }
        public bool getFileAsPrivateState()
        {
            bool fileAsPrivateState = false;
            string customActionString = getSendFileCustomActions();
            if (customActionString != null)
            {
                string[] customActions = customActionString.Split(new char[] { ',' });
                if (customActions != null && customActions.Length > 0)
                {
                    for (int i = 0; i < customActions.Length; ++i)
                    {
                        string strCustomAction = customActions[i].Trim();
                        int atb = strCustomAction.IndexOf('@');
                        int atbLast = strCustomAction.LastIndexOf('@');
                        if (atb >= 0 && atbLast >= 0)
                        {
                            string customActionName = strCustomAction.Substring(atbLast + 1);
                            string strIndex = strCustomAction.Substring(atb + 1, atbLast - 1);
                            customActionName = customActionName.Trim();
                            int customActionIndex = Convert.ToInt32(strIndex.Trim());
                            if (customActionIndex == (int)enumFilingOptions.FileAsPrivate)
                            {
                                fileAsPrivateState = true;
                                break;
                            }
                        }
                    }
                }
            }
            return fileAsPrivateState;
        }
        /// <summary>
        /// Returns true only when the HKCU FileSite value EnableDocketingSystem is exactly 1; a
        /// missing key or value, a non-integer value (the cast throws and is caught) or any other
        /// read error gives false.
        /// </summary>
        public bool getEnableDocketingSystem()
        {
            int enableDocking = 0;
            try
            {
                RegistryKey userRoot = Registry.CurrentUser;
                if (userRoot != null)
                {
                    RegistryKey emKey = null;

                    emKey = userRoot.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\FileSite\\");
                    if (emKey != null)
                    {
                        enableDocking = emKey.GetValue("EnableDocketingSystem") == null ? 0 : (int)emKey.GetValue("EnableDocketingSystem");
                        emKey.Close();
                    }
                    userRoot.Close();
                }
            }
            catch
            {
                enableDocking = 0;
            }
            if (enableDocking != 1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the list through the custom registry reader first; when the HKLM Actions key
        /// exists, its Commands value replaces that result, becoming empty if Commands is missing.
        /// Any exception yields an empty string.
        /// </summary>
        public string getSendFileCustomActions()
        {
            string sendFileCustomActions = string.Empty;
            try
            {
                IRegReadWrapper SendAndFilePath = new ReadRegCustomClass();
                sendFileCustomActions = SendAndFilePath.QueryStringValue("EMM\\SendAndFile\\Actions\\Commands", "");
                RegistryKey rkey = Registry.LocalMachine;
                if (rkey != null)
                {
                    RegistryKey rkeysendandfile = rkey.OpenSubKey("SOFTWARE\\Jaldenex\\WorkSite\\8.0\\EMM\\SendAndFile\\Actions", false);
                    {
                        if (rkeysendandfile != null)
                        {
                            sendFileCustomActions = rkeysendandfile.GetValue("Commands") == null ? string.Empty : (string)rkeysendandfile.GetValue("Commands");
                            rkeysendandfile.Close();
                        }
                        rkey.Close();
                    }
                }
            }
            catch
            {
                sendFileCustomActions = string.Empty;
            }
            return sendFileCustomActions;
        }
        /// <summary>
        /// Starts from ' [WorkSite]' and takes FolderSuffix from HKCU Config when present; a
        /// missing, empty or unreadable value keeps the default. A suffix with neither '[' nor ']'
        /// is wrapped, so 'Filed' becomes ' [Filed]'; one that already has either bracket is
        /// returned unchanged.
        /// </summary>
        public string getFolderSuffix()
        {
            string folderSuffix = " [WorkSite]";
            int firstIndex;
            int lastIndex;
            try
            {
                RegistryKey userKey = Registry.CurrentUser;
                if (userKey != null)
                {
                    RegistryKey emSubKey = null;
                    emSubKey = userKey.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config\\");
                    if (emSubKey != null)
                    {
                        folderSuffix = emSubKey.GetValue("FolderSuffix") == null ? " [WorkSite]" : (string)emSubKey.GetValue("FolderSuffix");
                        emSubKey.Close();
                    }
                    userKey.Close();
                }
            }
            catch
            {
                folderSuffix = " [WorkSite]";
            }
            if (string.IsNullOrEmpty(folderSuffix))
            {
                folderSuffix = " [WorkSite]";
            }
            firstIndex = -1;
            lastIndex = -1;
            firstIndex = folderSuffix.IndexOf('[');
            lastIndex = folderSuffix.LastIndexOf(']');
            if (firstIndex == -1 && lastIndex == -1)
            {
                folderSuffix = " [" + folderSuffix + "]";
            }
            return folderSuffix;
        }
        /// <summary>
        /// Called from the full constructor. Each field is overwritten even when its value is
        /// absent, becoming null, and there is no catch, so a registry error propagates out of the
        /// constructor.
        /// </summary>
        protected void ReadServerSettings()
        {
            RegistryKey userKey = Registry.CurrentUser;
            if (userKey != null)
            {
                RegistryKey emSubKey = userKey.OpenSubKey("SOFTWARE\\Jaldenex\\WorkSite\\8.0\\EMM");
                if (emSubKey != null)
                {
                    worksiteServerName = (string)emSubKey.GetValue("WorkSiteServer");
                    worksiteUserName = (string)emSubKey.GetValue("WorkSiteUserName");
                    worksitePassword = (string)emSubKey.GetValue("WorkSitePassword");
                    emserverURL = (string)emSubKey.GetValue("EMServerURL");
                    emSubKey.Close();
                }
                userKey.Close();
            }
        }
        /// <summary>
        /// The MouseHover handlers call Show with the boxes' current text, so the text set here
        /// only reflects what the boxes hold during construction.
        /// </summary>
        private void InitializeMoreComponents()
        {
            tooltipExchangeLocation = new ToolTip();
            tooltipExchangeLocation.SetToolTip(textBoxLocation, textBoxLocation.Text);
            tooltipFileMessagesTo = new ToolTip();
            tooltipFileMessagesTo.SetToolTip(textBoxFileMessagesTo, textBoxFileMessagesTo.Text);
            tooltipExchangeName = new ToolTip();
            tooltipExchangeName.SetToolTip(textBoxName, textBoxName.Text);
        }
        /// <summary>
        /// Replaces designer text with resource strings; only the full constructor calls it, so an
        /// instance built with the parameterless constructor keeps the designer text.
        /// </summary>
        private void InitializeResourceStrings()
        {
            this.Text = WorkSiteFilingFolderCmd.Properties.Resources.FilingFolderTitle;
            this.labelName.Text = WorkSiteFilingFolderCmd.Properties.Resources.ExchangeFolderName;
            this.labelLocation.Text = WorkSiteFilingFolderCmd.Properties.Resources.ExchangeFolderLocation;
            this.labelFileMessagesTo.Text = WorkSiteFilingFolderCmd.Properties.Resources.FileMessagesTo;
            this.labelFilingOptions.Text = WorkSiteFilingFolderCmd.Properties.Resources.FilingOptions;
            this.checkBoxLeaveMessage.Text = WorkSiteFilingFolderCmd.Properties.Resources.LeaveMessageInOutlookAfterFiling;
            this.checkBoxFileMessages.Text = WorkSiteFilingFolderCmd.Properties.Resources.FileMessagesAsPrivate;
            this.checkBoxOnlyFileMessages.Text = WorkSiteFilingFolderCmd.Properties.Resources.OnlyFileMessages;
            this.labelDefaultProfile.Text = WorkSiteFilingFolderCmd.Properties.Resources.DefaultProfile;
            this.labelProfileComments.Text = WorkSiteFilingFolderCmd.Properties.Resources.DefaultProfileComments;
            this.buttonDefaultEmailProfile.Text = WorkSiteFilingFolderCmd.Properties.Resources.DefaultEmailProfileButton;
            this.buttonOK.Text = WorkSiteFilingFolderCmd.Properties.Resources.OKButton;
            this.buttonCancel.Text = WorkSiteFilingFolderCmd.Properties.Resources.CancelButton;
        }
        /// <summary>
        /// Looks up the email-folder mapping for entryID in the database named by
        /// worksiteDatabaseName. Returns false without a lookup when there is no session or the
        /// name is empty, and logs and returns false when the lookup throws.
        /// </summary>
        protected bool IsiManFolderRelationshipAlreadyExists(string entryID)
        {
            Debug.AddToLog(0, "Enter IsiManFolderRelationshipAlreadyExists()", "AddToFilingFolders");
            bool bRelationshipExists = false;
            try
            {

                if ((m_oSession != null) && (worksiteDatabaseName != ""))
                {
                    try
                    {
                        IManDatabaseEM worksiteDB = (IManDatabaseEM)m_oSession.Databases.ItemByName(worksiteDatabaseName);
                        if (worksiteDB != null)
                        {
                            if (worksiteDB.EMFolderMappingForEMFolder(entryID) != null)
                            {
                                bRelationshipExists = true;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.AddToLog(0, "Exception : " + ex.Message + ex.StackTrace, "IsIManFolderRelationshipalreadyexists");
                    }
                }
            }
            catch (System.Exception ex)
            {
                bRelationshipExists = false;
                Debug.AddToLog(0, "Exception @IsiManFolderRelationshipAlreadyExists(): " + ex.Message, "AddToFilingFolders");
            }
            Debug.AddToLog(0, "Exit IsiManFolderRelationshipAlreadyExists()", "AddToFilingFolders");
            return bRelationshipExists;
        }
        /// <summary>
        /// Performs the same lookup as IsiManFolderRelationshipAlreadyExists but swallows lookup
        /// errors silently; only an error outside the inner try reaches the message box.
        /// </summary>
        protected bool IsFolderMappingExists(string entryID)
        {
            bool mappingExists = false;
            try
            {
                if ((m_oSession != null) && (worksiteDatabaseName != ""))
                {
                    try
                    {
                        IManDatabaseEM worksiteDB = (IManDatabaseEM)m_oSession.Databases.ItemByName(worksiteDatabaseName);
                        if (worksiteDB != null)
                        {
                            if (worksiteDB.EMFolderMappingForEMFolder(entryID) != null)
                            {
                                mappingExists = true;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch(System.Exception ex)
            {
                MessageBox.Show(ex.Message, WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);            
                mappingExists = false;
            }
            return mappingExists;
        }
        /// <summary>
        /// Attaches a Redemption session to Outlook's MAPI session, then walks the stores, numbered
        /// from 1, for a primary or delegate Exchange mailbox whose entry ID matches storeID. On a
        /// match it returns the owner's alias and appends the owner's addresses to Addresses.
        /// Returns an empty string when no store matches by either route.
        /// </summary>
        protected string getMailBoxOwner(string storeID, ref List<string> Addresses)
        {
            string mailboxOwnerAlias = "";
            Outlook.NameSpace nms = outlookApp.GetNamespace("MAPI");
            if (nms != null)
            {
                RDOSession rdoSession = new RDOSessionClass();
                if (rdoSession != null)
                {
                    rdoSession.MAPIOBJECT = nms.MAPIOBJECT;
                    RDOStores Stores = rdoSession.Stores;
                    bool bFound = false;
                        for (int i = 1; i <= rdoSession.Stores.Count; ++i)
                        {
                            RDOStore store = rdoSession.Stores[i];

                            if (store != null)
                            {
                                // Only Exchange mailbox stores have an owner, so other store kinds
                                // are skipped before the cast to RDOExchangeMailboxStore.
                                if ((TxStoreKind.skPrimaryExchangeMailbox == store.StoreKind) || (TxStoreKind.skDelegateExchangeMailbox == store.StoreKind))
                                {
                                    RDOExchangeMailboxStore mbx = (RDOExchangeMailboxStore)rdoSession.Stores[i];
                                    if (mbx != null)
                                    {
                                        if (mbx.CompareEntryIDs(storeID, store.EntryID))
                                        {
                                            mailboxOwnerAlias = mbx.Owner.Alias;
                                            RDOAddressEntry MailboxOwner = mbx.Owner;
                                            if (MailboxOwner == null)
                                            {
                                                break;
                                            }
                                            PopulateAddresses(ref MailboxOwner, ref Addresses);
                                            bFound = true;
                                            break;
                                        }
                                    }
                                }
                             }
                        }
                    // Fallback when the scan found nothing: opens the store directly from the
                    // storeID field, which is also what both callers pass as the parameter, and
                    // repeats the mailbox-kind check.
                    if (!bFound)
                    {
                        RDOStore store = rdoSession.GetStoreFromID(this.storeID, null);
                        if (store != null)
                        {
                            if ((TxStoreKind.skPrimaryExchangeMailbox == store.StoreKind) || (TxStoreKind.skDelegateExchangeMailbox == store.StoreKind))
                            {
                                RDOExchangeMailboxStore mbx = (RDOExchangeMailboxStore)store;
                                if (mbx != null)
                                {
                                    mailboxOwnerAlias = mbx.Owner.Alias;
                                    RDOAddressEntry MailboxOwner = mbx.Owner;
                                    if (MailboxOwner != null)
                                    {
                                        PopulateAddresses(ref MailboxOwner, ref Addresses);
                                        bFound = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return mailboxOwnerAlias;
        }
       
        /// <summary>
        /// Searches each database in turn, from index 1, for a user whose first admin email address
        /// equals one of the given addresses, trying addresses in list order within each database.
        /// The first hit ends both loops, so the name comes from the lowest-numbered database and
        /// earliest matching address. Returns empty when nothing matches; an exception part-way
        /// ends the search and also returns what was found so far, which is empty.
        /// </summary>
        private string GetWorkSitUserForEmailAddress(ref List<string> sEmailAddresses)
        {
            string sUsername = "";
            try
            {
                IManSession session = m_oSession;
                INRTDMS pDMS;
                pDMS = (INRTDMS)session.DMS;
                // Widens the session's timeout and search row limit before searching; both stay
                // set on the shared session after the method returns.
                session.Timeout=(99999);
                session.MaxRowsForSearch=(9999);
                int dbCount = session.Databases.Count;
                bool bDone = false;
                for (int j = 1;!bDone && j <= dbCount; j++)
                {
                    INRTDatabase iManDatabase = (INRTDatabase)session.Databases.ItemByIndex(j);
                    if (iManDatabase != null)
                    {
                        foreach (string sEmailAddress in sEmailAddresses)
                        {
                            Debug.AddToLog(0, "Searching for WorkSite user with email " + sEmailAddress, "FileToWorkSiteTabPage");
                            // Fresh parameters per address, released right after FindUsers so none
                            // accumulate across the loop.
                            INRTUserParameters pParameters = pDMS.CreateUserParameters();
                            pParameters.Add(Com.Jaldenex.WorkSite.weldaVo.UserAttributeID.ADMIN_EMAIL_ADDRESS1, sEmailAddress);
                            object skippedServers = new object();
                            IManUsers results = (Com.Jaldenex.WorkSite.weldaVo.IManUsers)iManDatabase.FindUsers((Com.Jaldenex.WorkSite.weldaVo.NRTUserParameters)pParameters, ref skippedServers);
                            if (pParameters != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pParameters);
                                pParameters = null;
                            }
                            if (results != null && results.Count > 0)
                            {
                                sUsername = results.ItemByIndex(1).Name;
                                Debug.AddToLog(0, "Found user " + sUsername + " with email address " + sEmailAddress, "FileToWorkSiteTabPage");
                                bDone = true;
                                break;
                            }

                        }

                    }
                }
            }
            catch
            {
                Debug.AddToLog(0, "Caught exception", "FileToWorkSiteTabPage.GetWorkSitUserForEmailAddress");
            }


            return sUsername;
        }
        /// <summary>
        /// Adds the owner's SMTP address and, when the owner's address contains '/O=', a second
        /// address built from the alias and the segment after it. For alias 'user1' and address
        /// '/O=ORG/OU=GROUP/CN=X' the text between '/O=' and the next '/' is 'ORG', giving
        /// 'user1@ORG'. If no '/' follows, Substring throws and the method returns false, with the
        /// SMTP address already added.
        /// </summary>
        private bool PopulateAddresses(ref RDOAddressEntry addrEntry, ref List<string> sAddresses)
        {
            bool bRet = false;
            try
            {
                string sEmailAddress = addrEntry.SMTPAddress;
                sAddresses.Add(sEmailAddress);
                Debug.AddToLog(0, "Mailbox Owner (Name): " + addrEntry.Name, "FileToWorkSiteTabPage");
                Debug.AddToLog(0, "Mailbox Owner Email(SMTPAddress): " + sEmailAddress, "FileToWorkSiteTabPage");
                if (addrEntry.NTAccountName != null && addrEntry.NTAccountName.Length > 0)
                {
                    Debug.AddToLog(0, "Mailbox Owner (NTAccount Name): " + addrEntry.NTAccountName, "");
                }
                string sCanonicalEmailAddress = addrEntry.Address;
                Debug.AddToLog(0, "Mailbox Owner (Canonical Address): " + sCanonicalEmailAddress, "FileToWorkSiteTabPage");
                int oIndex = sCanonicalEmailAddress.IndexOf("/O=");
                if (-1 != oIndex)
                {
                    oIndex += 3;
                    int slashIndex = sCanonicalEmailAddress.IndexOf("/", oIndex);
                    sAddresses.Add(addrEntry.Alias + "@" + sCanonicalEmailAddress.Substring(oIndex, slashIndex - oIndex));
                }
                bRet = true;

            }
            catch(System.Exception ex)
            {
                bRet = false;
                Debug.AddToLog(0, "Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage");
            }
            return bRet;
        }
        /// <summary>
        /// True when GetUser returns a user; any exception counts as not valid.
        /// </summary>
        protected bool IsValidWorkSiteUser(IManDatabase db, string userName)
        {
            bool isValid = false;
            try
            {
                IManUser user = db.GetUser(userName);
                if (user != null)
                {
                    isValid = true;
                }
            }
            catch
            {
                isValid = false;
            }
            return isValid;
        }
        /// <summary>
        /// Overload for a plain filing folder, written without the docketing PR_CUSTOM25 property.
        /// </summary>
        protected void UpdateiManFolderRelationship(string entryID)
        {
            UpdateiManFolderRelationship(entryID, false);
        }
        /// <summary>
        /// Rewrites the existing mapping found by the folderEntryID field, pointing it at entryID
        /// with the current options. The owner lookup runs first, even in eLogOnly mode, where the
        /// method then returns before touching the mapping. If no mapping exists for folderEntryID,
        /// nothing is written. All errors are logged and swallowed, so callers cannot tell whether
        /// the update happened.
        /// </summary>
        protected void UpdateiManFolderRelationship(string entryID, bool bAddCustom25)
        {
            
            try
            {
                Debug.AddToLog(0, "Enter UpdateiManFolderRelationship()", "AddToFilingFolders");
                List<string> Addresses = new List<string>();
                // Addresses is filled here and consumed on the next line to find the WorkSite user
                // whose email matches the mailbox owner.
                string mailBoxOwner = getMailBoxOwner(storeID, ref Addresses);
                string excUserName = GetWorkSitUserForEmailAddress(ref Addresses);
                if (DelegateAction.eLogOnly == m_eEFSDelegate)
                {
                    return; //Don't store this relationship!
                }
                if ((m_oSession != null) && (m_oDatabase != null))
                {
                    IManDatabaseEM folderDB = (IManDatabaseEM)m_oDatabase;
                    if (folderDB != null)
                    {
                        IEMFolderMapping folderMap;
                        folderMap = folderDB.EMFolderMappingForEMFolder(folderEntryID);
                        if (folderMap != null)
                        {
                            // Every mapping written here is enabled, for the Outlook client, with
                            // simple filing requests, sync state '0' and status unknown.
                            folderMap.ClientType = EMClientType.olOutlook;
                            folderMap.EMFolder = entryID;
                            folderMap.Mailbox = storeID;
                            folderMap.Enabled = true;
                            folderMap.RequestType = EMFilingRequestType.olFileSimple;
                            folderMap.SyncState = "0";
                            folderMap.StatusCode = Com.Jaldenex.WorkSite.weldaVo.EMFolderMappingStatus.olStatusUnknown;
                            // The owner's WorkSite user becomes UserID only in eReplaceAuthor mode
                            // and only when the search found one; otherwise the logged-on session
                            // user owns the mapping.
                            if ((DelegateAction.eReplaceAuthor == m_eEFSDelegate) && (String.Empty != excUserName))
                            {
                                folderMap.UserID = excUserName;
                                Debug.AddToLog(0, "(EFSDelegate.ReplaceAuthor) Setting folderMap.UserID to " + excUserName,
                                    "FilingFolder.UpdateiManRelationship");
                            }
                            else
                            {
                                folderMap.UserID = m_oSession.UserID;
                                Debug.AddToLog(0, "Setting folderMap.UserID to " + m_oSession.UserID,
                                    "FilingFolder.UpdateiManRelationship");
                            }

                            //set the profile metadata on the folderMap.Profile for use by URLParser to build email message url
                            Com.Jaldenex.WorkSite.weldaVo.IManProfile ProfileView = folderMap.Profile;
                            // Fills the mapping's profile in place through the ref argument before
                            // Update sends it.
                            ProfileMetaData.FillProfileMetaData(ref ProfileView);

                            // OtherProperties receives the filing options first, then PR_OPERATOR
                            // in eReplaceAuthor mode, then optionally PR_CUSTOM25, in that order.
                            string otherProperties = folderFilingOptions.ToString();
                            ManStrings pOtherProperties = folderMap.OtherProperties;
                            FillOtherProperties(otherProperties, ref pOtherProperties);

                            if (DelegateAction.eReplaceAuthor == m_eEFSDelegate)
                            {
                                if (pOtherProperties != null)
                                {
                                    pOtherProperties.Add("PR_OPERATOR=" + m_oSession.UserID);
                                    Debug.AddToLog(0, "Setting PR_OPERATOR in other properties to " + m_oSession.UserID,
                                        "FilingFolder.UpdateiManRelationship");
                                }
                                else
                                {
                                    Debug.AddToLog(0, "Failed to get FilingRequest.OtherProperties", "FilingFolder.UpdateiManFolderRelationship");
                                }
                            }

                            // The single & evaluates getEnableDocketingSystem on every call, even
                            // when bAddCustom25 is false; the property is added only when
                            // docketing is enabled, the caller asked for it and OtherProperties
                            // exists. The value is the docketing check box state as 'True' or
                            // 'False'.
                            if (getEnableDocketingSystem() & bAddCustom25 && pOtherProperties != null)
                            {
                                pOtherProperties.Add("PR_CUSTOM25=" + checkBoxNotifyDocketingSystem.Checked.ToString());
                            }

                            // Here only the check box choice in folderFilingOptions decides the
                            // operation; the constructor's leaveMessagesInOutlook argument is
                            // consulted only by CreateiManFolderRelationship.
                            if (folderFilingOptions.LeaveMessagesInOutlook)
                            {
                                folderMap.Operation = Com.Jaldenex.WorkSite.weldaVo.EMOperation.olLeaveMessage;
                            }
                            else
                            {
                                folderMap.Operation = Com.Jaldenex.WorkSite.weldaVo.EMOperation.olDeleteMessage;
                            }
                            folderMap.FolderID = worksiteFolderID;
                            // Records the database name before Update so later existence checks
                            // look in the database this mapping belongs to.
                            worksiteDatabaseName = m_oDatabase.Name;
                            folderMap.Update();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.AddToLog(0, "Exception @UpdateiManFolderRelationship(): " + ex.Message, "AddToFilingFolders");
            }

            Debug.AddToLog(0, "Exit UpdateiManFolderRelationship()", "AddToFilingFolders");
        }
        /// <summary>
        /// Overload for a plain filing folder, written without the docketing PR_CUSTOM25 property.
        /// </summary>
        protected void CreateiManFolderRelationship(string entryID)
        {
            CreateiManFolderRelationship(entryID, false);
        }
        /// <summary>
        /// Creates a new mapping for entryID in m_oDatabase, filling it the same way as the update
        /// path, then renames and re-icons the Outlook folder through AppendOutlookFolderSuffix. In
        /// eLogOnly mode it returns before creating anything; errors are logged and swallowed.
        /// </summary>
        protected void CreateiManFolderRelationship(string entryID, bool bAddCustom25)
        {
            try
            {
                Debug.AddToLog(0, "Enter CreateiManFolderRelationship()", "AddToFilingFolders");
                List<string> Addresses = new List<string>();
                string mailBoxOwner = getMailBoxOwner(storeID, ref Addresses);
                string excUserName = GetWorkSitUserForEmailAddress(ref Addresses);
                if (DelegateAction.eLogOnly == m_eEFSDelegate)
                {
                    return; //Don't store this relationship!
                }

                if ((m_oSession != null) && (m_oDatabase != null))
                {
                    IManDatabaseEM folderDB = (IManDatabaseEM)m_oDatabase;
                    if (folderDB != null)
                    {
                        IEMFolderMapping folderMap;
                        folderMap = folderDB.CreateFolderMapping();
                        if (folderMap != null)
                        {
                            folderMap.ClientType = EMClientType.olOutlook;
                            folderMap.EMFolder = entryID;
                            folderMap.Mailbox = storeID;
                            folderMap.Enabled = true;
                            folderMap.RequestType = EMFilingRequestType.olFileSimple;
                            folderMap.SyncState = "0";
                            folderMap.StatusCode = Com.Jaldenex.WorkSite.weldaVo.EMFolderMappingStatus.olStatusUnknown;
                            if ((DelegateAction.eReplaceAuthor == m_eEFSDelegate) && (String.Empty != excUserName))
                            {
                                folderMap.UserID = excUserName;
                                Debug.AddToLog(0, "(EFSDelegate.ReplaceAuthor) Setting folderMap.UserID to " + excUserName,
                                    "FilingFolder.UpdateiManRelationship");
                            }
                            else
                            {
                                folderMap.UserID = m_oSession.UserID;
                                Debug.AddToLog(0, "Setting folderMap.UserID to " + m_oSession.UserID,
                                    "FilingFolder.UpdateiManRelationship");
                            }

                            //set the profile metadata on the folderMap.Profile for use by URLParser to build email message url
                            Com.Jaldenex.WorkSite.weldaVo.IManProfile ProfileView = folderMap.Profile;
                            ProfileMetaData.FillProfileMetaData(ref ProfileView);

                            string otherProperties = folderFilingOptions.ToString();
                            ManStrings pOtherProperties = folderMap.OtherProperties;

                            FillOtherProperties(otherProperties, ref pOtherProperties);

                            if (DelegateAction.eReplaceAuthor == m_eEFSDelegate)
                            {
                                if (pOtherProperties != null)
                                {
                                    pOtherProperties.Add("PR_OPERATOR=" + m_oSession.UserID);
                                    Debug.AddToLog(0, "Setting PR_OPERATOR in other properties to " + m_oSession.UserID,
                                        "FilingFolder.UpdateiManRelationship");
                                }
                                else
                                {
                                    Debug.AddToLog(0, "Failed to get FilingRequest.OtherProperties", "FilingFolder.UpdateiManFolderRelationship");
                                }
                            }

                            if (getEnableDocketingSystem() & bAddCustom25 && pOtherProperties != null)
                            {
                                pOtherProperties.Add("PR_CUSTOM25=" + checkBoxNotifyDocketingSystem.Checked.ToString());
                            }

                            // Leave mode applies if either the check box or the constructor's
                            // leaveMessagesInOutlook argument asks for it; delete mode needs both
                            // to be false.
                            if (folderFilingOptions.LeaveMessagesInOutlook || _leaveMessagesInOutlook)
                            {
                                folderMap.Operation = Com.Jaldenex.WorkSite.weldaVo.EMOperation.olLeaveMessage;
                            }
                            else
                            {
                                folderMap.Operation = Com.Jaldenex.WorkSite.weldaVo.EMOperation.olDeleteMessage;
                            }
                            folderMap.FolderID = worksiteFolderID;
                            
                            folderMap.Update();

                            // Set only after Update succeeds; if Update throws, the name stays as
                            // it was and the suffix step is skipped.
                            worksiteDatabaseName = m_oDatabase.Name;

                            // Acts on the folder given by folderEntryID and storeID, whichever
                            // entryID was passed in.
                            AppendOutlookFolderSuffix();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.AddToLog(0, "Exception @CreateiManFolderRelationship(): " + ex.Message, "AddToFilingFolders");
            }

            Debug.AddToLog(0, "Exit CreateiManFolderRelationship()", "AddToFilingFolders");
        }
        /// <summary>
        /// Splits properties on '|' and adds every segment that contains '=' and does not contain
        /// 'message-delete'. Segments naming email-foldername or email-folderpath go through
        /// String.Format with folderName or folderPath as {0}, so 'email-foldername={0}' with
        /// folderName 'Matters' becomes 'email-foldername=Matters'. When properties is non-null,
        /// otherProperties is used without a null check.
        /// </summary>
        protected void FillOtherProperties(string properties, ref ManStrings otherProperties)
        {
            if (properties != null)
            {
                string[] arguments = properties.Split("|".ToCharArray());

                foreach (string argument in arguments)
                {
                    if (argument.Length > 0 && argument.IndexOf("=") != -1 && !argument.Contains("message-delete"))
                    {
                        if (argument.Contains("email-foldername"))
                        {
                            string modifiedArgument = String.Format(argument, folderName);
                            otherProperties.Add(modifiedArgument);
                        }
                        else if (argument.Contains("email-folderpath"))
                        {
                            string modifiedArgument = String.Format(argument, folderPath);
                            otherProperties.Add(modifiedArgument);
                        }

                        else
                        {
                            otherProperties.Add(argument);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Loads the embedded folder icon at the system small-icon size, makes its bitmap
        /// transparent and converts it to an OLE picture through AxHost2. Returns null if any step
        /// throws.
        /// </summary>
        public stdole.IPictureDisp getFolderIcon()// converts Icon file into StdPicture
        {
            stdole.IPictureDisp folderIconPicture = null;
            try
            {
                Bitmap bm = null;
                ResourceManager res = new ResourceManager("WorkSiteFilingFolderCmd.Properties.Resources", GetType().Assembly);

                Icon ico = new Icon(WorkSiteFilingFolderCmd.Properties.Resources._32_FolderWorksite1, SystemInformation.SmallIconSize);

                bm = ico.ToBitmap();
                if (bm != null)
                {
                    bm.MakeTransparent();
                    folderIconPicture = AxHost2.Convert(bm);
                }
            }
            catch
            {

            }
            return folderIconPicture;
        }
        /// <summary>
        /// Appends folderSuffix to the created folder's name unless the name already contains it
        /// anywhere, so repeated calls do not stack suffixes. For Outlook whose major version is 14
        /// or above it also sets the custom folder icon.
        /// </summary>
        protected void AppendOutlookFolderSuffix()
        {
            Outlook.NameSpace nms = outlookApp.GetNamespace("MAPI");
            if (nms != null)
            {
                Outlook.MAPIFolder designated = nms.GetFolderFromID(folderEntryID, storeID);
                if (designated != null)
                {
                    if (designated.Name.IndexOf(folderSuffix) == -1)
                    {
                        designated.Name = designated.Name + folderSuffix;
                    }
                    string strVersion = outlookApp.Version;

                    if (int.Parse(strVersion.Substring(0, strVersion.IndexOf('.'))) >= 14) //Outlook2010 or later
                    {
                        try
                        {
                            try
                            {
                                stdole.StdPicture folderIconPicture = (stdole.StdPicture)(this.getFolderIcon());
                                if (folderIconPicture != null)
                                {
                                    designated.SetCustomIcon(folderIconPicture);
                                }
                            }
                            catch (Exception)
                            {
                                //use default icon for messages
                            }
                        }
                        catch { };
                    }
                }
            }
        }
        /// <summary>
        /// Case-insensitive exact name match over a 1-based Outlook collection. Non-matching
        /// subfolders are released as they are passed; the match is returned through selectedFolder
        /// and left for the caller to release. When nothing matches, selectedFolder keeps whatever
        /// it held.
        /// </summary>
        private bool getFolderExists(Outlook.Folders folders, string folderName, ref Outlook.MAPIFolder selectedFolder)
        {
            bool exists = false;
            for (int i = 1; i <= folders.Count; i++)
            {
                Outlook.MAPIFolder subfolder = folders[i];
                if (subfolder != null)
                {
                    if (String.Compare(subfolder.Name, folderName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        selectedFolder = subfolder;
                        exists = true;
                        break;
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(subfolder);
                        subfolder = null;
                    }
                }
            }
            return exists;
        }
        /// <summary>
        /// Finds or creates the default location from a backslash path, storing it in
        /// selectedOutlookfolder. For \Mailbox\Inbox\WorkSite Filing Folders the split gives '',
        /// 'Mailbox', 'Inbox', 'WorkSite Filing Folders', so index 2 picks the Inbox and index 3
        /// names the subfolder. Without a mailbox name, \Inbox\WorkSite Filing Folders splits into
        /// three parts, index 2 is 'WORKSITE FILING FOLDERS', and the default case uses the last
        /// part under the Inbox. A path with fewer than three parts throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void createDefaultFolderLocation(string location)
        {
            //divide the string.
            string[] strlist = location.Split("\\".ToCharArray());
            if (strlist != null)
            {
                if (outlookApp != null)
                {
                    nms = outlookApp.GetNamespace("MAPI");
                    if (nms != null)
                    {
                        // Uppercased so the switch matches the default-folder names regardless of
                        // case.
                        string defaultfolder = strlist[2].ToString().ToUpper();
                        switch (defaultfolder)
                        {
                            case "INBOX":
                                {
                                    Outlook.MAPIFolder inbox = nms.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                                    if (inbox != null)
                                    {
                                        Outlook.Folders folders = inbox.Folders;
                                        if (!getFolderExists(folders, strlist[3], ref selectedOutlookfolder))
                                        {
                                            // Added with the Inbox folder type, so the new folder
                                            // holds mail items.
                                            selectedOutlookfolder = inbox.Folders.Add(strlist[3], Outlook.OlDefaultFolders.olFolderInbox);
                                        }
                                    }
                                }
                                break;
                            case "DRAFTS":
                                {
                                    Outlook.MAPIFolder draft = nms.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDrafts);
                                    if (draft != null)
                                    {
                                        Outlook.Folders folders = draft.Folders;
                                        if (!getFolderExists(folders, strlist[3], ref selectedOutlookfolder))
                                        {
                                            selectedOutlookfolder = draft.Folders.Add(strlist[3], Outlook.OlDefaultFolders.olFolderDrafts);
                                        }
                                    }
                                }
                                break;
                            case "SENT ITEMS":
                                {
                                    Outlook.MAPIFolder sentItems = nms.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail);
                                    if (sentItems != null)
                                    {
                                        Outlook.Folders folders = sentItems.Folders;
                                        if (!getFolderExists(folders, strlist[3], ref selectedOutlookfolder))
                                        {
                                            selectedOutlookfolder = sentItems.Folders.Add(strlist[3], Outlook.OlDefaultFolders.olFolderSentMail);
                                        }
                                    }
                                }
                                break;
                            default:
                                {
                                    Outlook.MAPIFolder inbox = nms.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                                    if (inbox != null)
                                    {
                                        Outlook.Folders folders = inbox.Folders;
                                        if (!getFolderExists(folders, strlist[strlist.Length - 1], ref selectedOutlookfolder))
                                        {
                                            selectedOutlookfolder = inbox.Folders.Add(strlist[strlist.Length - 1], Outlook.OlDefaultFolders.olFolderInbox);
                                        }
                                    }
                                    else
                                    {
                                        // Reached only when the default Inbox cannot be obtained;
                                        // the location is cleared and OK disabled.
                                        MessageBox.Show(WorkSiteFilingFolderCmd.Properties.Resources.InvalidFolder, WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        textBoxLocation.Text = "";
                                        buttonOK.Enabled = false;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the name of the first primary Exchange mailbox store, or empty when there is
        /// none. Releases the store, the Redemption session and the namespace, leaving the shared
        /// nms field null.
        /// </summary>
        private string getMailBoxName()
        {
            string mailBoxName = "";
            if (outlookApp != null)
            {
                nms = outlookApp.GetNamespace("MAPI");
                if (nms != null)
                {
                    RDOSession rdoSession = new RDOSessionClass();
                    if (rdoSession != null)
                    {
                        rdoSession.MAPIOBJECT = nms.MAPIOBJECT;
                        for (int i = 1; i <= rdoSession.Stores.Count; ++i)
                        {
                            RDOStore store = rdoSession.Stores[i];
                            if (store != null)
                            {
                                if (TxStoreKind.skPrimaryExchangeMailbox == store.StoreKind)
                                {
                                    mailBoxName = store.Name;
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(store);
                                    store = null;
                                    break;
                                }
                            }

                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoSession);
                        rdoSession = null;
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(nms);
                    nms = null;

                }
            }
            return mailBoxName;
        }
        /// <summary>
        /// True only when rootfolderName equals, ignoring case, the full path of one of the
        /// namespace's top-level folders, that is, of a store root.
        /// </summary>
        private bool IsRootFolderSelected(string rootfolderName)
        {
            Outlook.NameSpace nms = outlookApp.GetNamespace("MAPI");
            bool BisSelected = false;
            if (nms != null)
            {
                for (int i = 1; i <= nms.Folders.Count; i++)
                {
                    Outlook.MAPIFolder folder = nms.Folders[i];
                    if (folder != null)
                    {
                        if(folder.FullFolderPath.ToUpper() == rootfolderName.ToUpper())
                        {
                            BisSelected = true;
                            break;
                        }
                    }
                }
            }
            return BisSelected;
        }
        /// <summary>
        /// True when the folder's default item class is IPM.Note, ignoring case, so it holds mail;
        /// an error reading the class counts as false.
        /// </summary>
        private bool IsDefaultMessageClass(Outlook.MAPIFolder folder)
        {
            bool flag = false;
            try
            {
                if (folder.DefaultMessageClass.ToLower() == "IPM.Note".ToLower())
                {
                    flag = true;
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// Reports whether the name would clash with a built-in Outlook folder at the chosen
        /// location. Each resolved default folder with a different name sets the flag false; the
        /// first with the same name decides and stops the loop: true if rootfolderName is empty or
        /// is a store root, false otherwise. So 'Inbox' directly under a mailbox root is rejected,
        /// while 'Inbox' inside \Mailbox\Inbox is allowed. If no default folder resolves, or there
        /// is no namespace, the flag stays true.
        /// </summary>
        private bool IsDefaultFolderName(string mapiFolderName, string rootfolderName)
        {
            bool flag = true;
            Outlook.OlDefaultFolders[] arrDefaultFolders = new Outlook.OlDefaultFolders[] { Outlook.OlDefaultFolders.olFolderInbox,
                                                                                 Outlook.OlDefaultFolders.olFolderDeletedItems,
                                                                                 Outlook.OlDefaultFolders.olFolderDrafts,
                                                                                 Outlook.OlDefaultFolders.olFolderJournal,
                                                                                 Outlook.OlDefaultFolders.olFolderJunk,
                                                                                 Outlook.OlDefaultFolders.olFolderOutbox,
                                                                                 Outlook.OlDefaultFolders.olFolderSentMail,
                                                                                 Outlook.OlDefaultFolders.olFolderCalendar,
                                                                                 Outlook.OlDefaultFolders.olFolderConflicts,
                                                                                 Outlook.OlDefaultFolders.olFolderContacts,
                                                                                 Outlook.OlDefaultFolders.olFolderLocalFailures,
                                                                                 Outlook.OlDefaultFolders.olFolderNotes,
                                                                                 Outlook.OlDefaultFolders.olFolderServerFailures,
                                                                                 Outlook.OlDefaultFolders.olFolderSyncIssues,
                                                                                 Outlook.OlDefaultFolders.olFolderTasks,
                                                                                 Outlook.OlDefaultFolders.olPublicFoldersAllPublicFolders
            };
            nms = outlookApp.GetNamespace("MAPI");
            if (nms != null)
            {
                for (int i = 0; i < arrDefaultFolders.Length; ++i)
                {
                    // Default folders the current profile cannot provide throw here and are
                    // skipped.
                    try
                    {
                        Outlook.MAPIFolder folder = nms.GetDefaultFolder(arrDefaultFolders[i]);

                        if (folder != null)
                        {
                            if (folder.Name.ToUpper() != mapiFolderName.ToUpper())
                            {
                                flag = false;
                            }
                            else
                            {
                                if (rootfolderName != "")
                                {
                                    if (IsRootFolderSelected(rootfolderName))
                                    {
                                        flag = true;
                                    }
                                    else
                                    {
                                        flag = false;
                                    }
                                }
                                else
                                {
                                    flag = true;
                                }
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Allows only folders whose store is a primary or delegate Exchange mailbox. A store
        /// matches when Redemption reports equal entry IDs or the ID strings are equal ignoring
        /// case. Releases each matched store, the session and the shared nms before returning.
        /// </summary>
        private bool IsAllowedStoreID(ref Outlook.MAPIFolder selectedFolder)
        {
            bool allowed = false;
            nms = outlookApp.GetNamespace("MAPI");
            if (nms != null)
            {
                RDOSession rdoSession = new RDOSessionClass();
                if (rdoSession != null)
                {
                    rdoSession.MAPIOBJECT = nms.MAPIOBJECT;
                    for (int i = 1; i <= rdoSession.Stores.Count; i++)
                    {
                        RDOStore store = rdoSession.Stores[i];
                        if (store != null)
                        {
                            if (store.CompareEntryIDs(selectedFolder.StoreID, store.EntryID) ||
                                String.Compare(selectedFolder.StoreID, store.EntryID, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if ((TxStoreKind.skPrimaryExchangeMailbox == store.StoreKind) || (TxStoreKind.skDelegateExchangeMailbox == store.StoreKind))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(store);
                                    store = null;
                                    allowed = true;
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(store);
                                    store = null;
                                }
                            }
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoSession);
                    rdoSession = null;
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(nms);
                nms = null;
            }
            return allowed;
        }
        /// <summary>
        /// Writes value as the HKCU EMM DWORD HideFolderCreate, so the string must convert to an
        /// integer; '1' is stored as 1. A missing key means nothing is written, and any error is
        /// ignored.
        /// </summary>
        public void ResetHideFolderCreateRegistryKey(string value)
        {
            try
            {
                RegistryKey userKey = Registry.CurrentUser;
                if (userKey != null)
                {
                    RegistryKey emSubKey = userKey.OpenSubKey("SOFTWARE\\Jaldenex\\WorkSite\\8.0\\EMM", true);
                    if (emSubKey != null)
                    {
                        emSubKey.SetValue("HideFolderCreate", value, RegistryValueKind.DWord);
                        emSubKey.Close();
                    }
                    userKey.Close();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Valid only when the trimmed name is non-empty, a parent folder is selected, and the name
        /// does not clash with a built-in folder there. A clash shows a warning and selects the
        /// name for editing; a missing parent or empty name returns false without a message.
        /// </summary>
        private bool ValidateFolderName()
        {
            bool bIsvalid = false;
            nms = outlookApp.GetNamespace("MAPI");
            string mapiFolderName = textBoxName.Text.Trim();
            if(nms != null && selectedOutlookfolder != null)
            {
                if (!IsDefaultFolderName(mapiFolderName,selectedOutlookfolder.FullFolderPath))
                {
                    if (mapiFolderName.Length > 0)
                    {
                        bIsvalid = true;
                    }
                }
                else
                {
                    bIsvalid = false;
                    MessageBox.Show(WorkSiteFilingFolderCmd.Properties.Resources.InvalidFolderMessage, WorkSiteFilingFolderCmd.Properties.Resources.MessageBoxCaptionFileSite,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxName.Focus();
                    textBoxName.Select(0, textBoxName.Text.Length);
                }
            }
            if (mapiFolderName.Length == 0)
            {
                bIsvalid = false;
            }
            return bIsvalid;
        }
#endregion Private/Protected Methods

#region Event Handlers        
        /// <summary>
        /// Runs the default-email-profile command against the current session, passed as a
        /// one-element DispatchWrapper array under SelectedNRTSessions together with this window's
        /// handle. Execute runs only when Update reports the command enabled. The COM objects are
        /// released on the success path; any error is shown in a message box.
        /// </summary>
        private void buttonDefaultEmailProfile_Click(object sender, System.EventArgs e)
        {
            try
            {
                Com.Jaldenex.Worksite.iManExt.DefaultEmailProfileCmd defaultProfileCmd = new Com.Jaldenex.Worksite.iManExt.DefaultEmailProfileCmdClass();
                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                IManSession session = m_oSession;
                List<DispatchWrapper> listSessions = new List<DispatchWrapper>();
                DispatchWrapper[] dispatchWrapperNRTSessions = null;
                listSessions.Add(new DispatchWrapper(session));
                if (listSessions.Count > 0)
                {
                    dispatchWrapperNRTSessions = new DispatchWrapper[listSessions.Count];
                    listSessions.CopyTo(dispatchWrapperNRTSessions);
                }

                contextItems.Add("SelectedNRTSessions", dispatchWrapperNRTSessions);
                contextItems.Add("ParentWindow", this.Handle);
                defaultProfileCmd.Initialize(contextItems);
                defaultProfileCmd.Update();
                if (Com.Jaldenex.Worksite.iManExt.ResultType.RESULT_ENABLED == defaultProfileCmd.Status)
                {
                    defaultProfileCmd.Execute();
                }
                if (contextItems != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(contextItems);
                    contextItems = null;
                }
                if (defaultProfileCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(defaultProfileCmd);
                    defaultProfileCmd = null;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
        }
        /// <summary>
        /// These three handlers keep folderFilingOptions in step with the check boxes; the
        /// relationship methods later serialize it into the mapping's OtherProperties.
        /// </summary>
        private void checkBoxLeaveMessage_CheckedChanged(object sender, System.EventArgs e)
        {            
            folderFilingOptions.LeaveMessagesInOutlook = checkBoxLeaveMessage.Checked;
        }
        private void checkBoxFileMessages_CheckedChanged(object sender, System.EventArgs e)
        {
            folderFilingOptions.FileMessagesAsPrivate = checkBoxFileMessages.Checked;
        }
        private void checkBoxOnlyFileMessages_CheckedChanged(object sender, System.EventArgs e)
        {
            folderFilingOptions.FileExternalPartiesMessages = checkBoxOnlyFileMessages.Checked;
        }
        /// <summary>
        /// Lets the user pick the parent folder. The pick must pass, in order, the Exchange mailbox
        /// check, the built-in name check and the mail-folder check before its path fills the
        /// location box, and OK is enabled only if the name then validates. A built-in name clash
        /// shows no message here. Cancelling the picker leaves selectedOutlookfolder null and still
        /// marks the location as picked.
        /// </summary>
        private void buttonLocation_Click(object sender, System.EventArgs e)
        {
            nms = outlookApp.GetNamespace("MAPI");
            if (nms != null)
            {        
                selectedOutlookfolder = nms.PickFolder();
                locationPicked = true;
                if (selectedOutlookfolder != null)
                {
                    if (IsAllowedStoreID(ref selectedOutlookfolder))
                    {
                        if (!IsDefaultFolderName(textBoxName.Text, selectedOutlookfolder.FullFolderPath))
                        {                            
                            if (IsDefaultMessageClass(selectedOutlookfolder))
                            {
                                textBoxLocation.Text = selectedOutlookfolder.FullFolderPath;   
                                if (textBoxLocation.Text.Length > 0)
                                {
                                    if (ValidateFolderName())
                                    {
                                        buttonOK.Enabled = true;
                                    }
                                }
                            }
                            else
                            {
                                MessageBox.Show(String.Format(WorkSiteFilingFolderCmd.Properties.Resources.PickFolderNotAllowed, selectedOutlookfolder.Name),
                                    WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);                    
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(WorkSiteFilingFolderCmd.Properties.Resources.ValidationLocation, WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);                        
                    }
                }
            }            
        }
        /// <summary>
        /// Tooltips are shown on demand with the current text, so they follow edits; an empty box
        /// shows nothing.
        /// </summary>
        private void textBoxLocation_MouseHover(object sender, EventArgs e)
        {
            if (textBoxLocation.Text != "")
            {
                tooltipExchangeLocation.Show(textBoxLocation.Text, textBoxLocation);
            }
        }
        /// <summary>
        /// Shows the tooltip text passed to the constructor rather than the box's contents.
        /// </summary>
        private void textBoxFileMessagesTo_MouseHover(object sender, System.EventArgs e)
        {
            if (tooltipTitle != "")
            {
                tooltipFileMessagesTo.Show(tooltipTitle, textBoxFileMessagesTo);
            }
        }
        private void textBoxName_MouseHover(object sender, System.EventArgs e)
        {
            if (textBoxName.Text != "")
            {
                tooltipExchangeName.Show(textBoxName.Text, textBoxName);
            }
        }
        /// <summary>
        /// Main action, run by OK or by a caller directly in no-UI mode. It validates the name,
        /// finds or creates the suffixed subfolder under selectedOutlookfolder, records its IDs and
        /// path, then writes a mapping unless one already exists. cancelFolderRelationship is left
        /// true after a failed validation or an existing mapping, which keeps the form open. Any
        /// exception is shown in a message box.
        /// </summary>
        public void Execute()
        {
            try
            {
                // In no-UI mode Initialize runs here, since otherwise it runs from the Load event.
                if (_noUI)
                {
                    Initialize();
                }
                cancelFolderRelationship = false;
                if (!ValidateFolderName())
                {
                    cancelFolderRelationship = true;
                    return;
                }
                if (textBoxName.Text != "")
                {
                    ResetHideFolderCreateRegistryKey("1");
                    Cursor cursorBackup = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    if (selectedOutlookfolder != null)
                    {
                        folderName = textBoxName.Text.Trim();
                        Outlook.MAPIFolder newlyCreatedFolder = null;
                        Outlook.Folders outlookSelectedFolders = selectedOutlookfolder.Folders;
                        // For name 'Matters' and the default suffix the folder looked for, and
                        // added under the parent when absent, is 'Matters [WorkSite]'.
                        if (!getFolderExists(outlookSelectedFolders, folderName + folderSuffix, ref newlyCreatedFolder))
                        {
                            newlyCreatedFolder = selectedOutlookfolder.Folders.Add(folderName + folderSuffix, Outlook.OlDefaultFolders.olFolderInbox);
                        }
                        // These fields are what the relationship methods,
                        // AppendOutlookFolderSuffix and the public properties read next.
                        folderEntryID = newlyCreatedFolder.EntryID;
                        storeID = newlyCreatedFolder.StoreID;
                        folderPath = newlyCreatedFolder.FullFolderPath;
                        worksiteDatabaseName = m_oDatabase.Name;
                        Debug.AddToLog(0, "Read database name...", "AddToFilingFolders");
                        Debug.AddToLog(0, "Checking whether folder mapping already exists", "AddToFilingFolders");
                        // An existing mapping for this Outlook folder stops filing: the user is
                        // warned and the form stays open with the name selected.
                        if(IsiManFolderRelationshipAlreadyExists(folderEntryID))
                        {
                            Debug.AddToLog(0, "Folder mapping already exists...", "AddToFilingFolders");
                            Debug.AddToLog(0, WorkSiteFilingFolderCmd.Properties.Resources.MultipleFilingWarningMessage, "AddToFilingFolders");
                            MessageBox.Show(WorkSiteFilingFolderCmd.Properties.Resources.MultipleFilingWarningMessage, 
                                WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            cancelFolderRelationship = true;
                            textBoxName.Select();
                        }
                        else
                        {
                        if (!IsFolderMappingExists(folderEntryID))
                        {
                            CreateiManFolderRelationship(folderEntryID);
                        }
                        else
                        {
                            UpdateiManFolderRelationship(folderEntryID);
                        }

                        Debug.AddToLog(0, "Save database name...", "AddToFilingFolders");
                        // With docketing checked, a ' [Docketing] ' subfolder is added inside the
                        // new folder and mapped with bAddCustom25 set, so PR_CUSTOM25 is written
                        // when docketing is enabled in the registry.
                        if (checkBoxNotifyDocketingSystem.Checked && outlookApp != null)
                        {
                            Outlook.MAPIFolder newlyCreatedDocketingFolder = outlookApp.Session.GetFolderFromID(folderEntryID, storeID);
                            if (newlyCreatedDocketingFolder != null)
                            {
                                Outlook.MAPIFolder notificationFolder = newlyCreatedDocketingFolder.Folders.Add(newlyCreatedDocketingFolder.Name + " [Docketing] ", Outlook.OlDefaultFolders.olFolderInbox);
                                if (notificationFolder != null)
                                {
                                    string notificationFolderEntryId = notificationFolder.EntryID;
                                    if (!IsFolderMappingExists(notificationFolderEntryId))
                                    {
                                        CreateiManFolderRelationship(notificationFolderEntryId, true);
                                    }
                                    else
                                    {
                                        UpdateiManFolderRelationship(notificationFolderEntryId, true);
                                    }
                                }
                            }
                        }
                        }
                        // Releases only the created folder's wrapper; selectedOutlookfolder stays
                        // held until FormClosed.
                        if (newlyCreatedFolder != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(newlyCreatedFolder);
                            newlyCreatedFolder = null;
                        }
                    }

                    this.Cursor = cursorBackup;
                }
                else
                {
                    MessageBox.Show(WorkSiteFilingFolderCmd.Properties.Resources.ValidationExchangeFolder,
                        WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, WorkSiteFilingFolderCmd.ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);                                
            }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            Execute();
        }
        /// <summary>
        /// OK is enabled only while the name holds a non-whitespace character; the Leave handler
        /// below applies the same rule.
        /// </summary>
        private void textBoxName_TextChanged(object sender, System.EventArgs e)
        {
            string folderName = textBoxName.Text;
            if (folderName != "")
            {
                folderName = folderName.Trim();
                if (folderName == "")
                {
                    buttonOK.Enabled = false;
                }
                else
                {
                    buttonOK.Enabled = true;
                }
            }
            else
            {
                buttonOK.Enabled = false;
            }
        }
        private void textBoxName_Leave(object sender, EventArgs e)
        {
            string folderName = textBoxName.Text;
            if (folderName != "")
            {
                folderName = folderName.Trim();
                if (folderName == "")
                {
                    buttonOK.Enabled = false;
                }
                else
                {
                    buttonOK.Enabled = true;
                }
            }
            else
            {
                buttonOK.Enabled = false;
            }
        }        

        #endregion Event Handlers

        #region Public Methods

        /// <summary>
        /// True when HKCU Config 'File As Private' is a positive integer; a missing key or value,
        /// or any read error, gives false.
        /// </summary>
        public bool EnableFileAsPrivate()
        {
            int filingAsPrivate = 0;
            try
            {
                RegistryKey userKey = Registry.CurrentUser;
                if (userKey != null)
                {
                     RegistryKey emSubKey = userKey.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config");
                    if (emSubKey != null)
                    {
                        filingAsPrivate = emSubKey.GetValue("File As Private") != null ? (int)emSubKey.GetValue("File As Private") : 0;
                        emSubKey.Close();
                    }
                }
            }
            catch
            {
            }
            return (filingAsPrivate > 0 ? true : false);

        }

        /// <summary>
        /// Defaults to true: a missing key or value, or a read error, leaves 1, and only a stored
        /// zero or negative value gives false.
        /// </summary>
        public bool getLeaveMessagesAferFiling()
        {
            int leaveMessageAferFiling = 1;
            try
            {
                RegistryKey userKey = Registry.CurrentUser;
                if (userKey != null)
                {
                    RegistryKey emSubKey = userKey.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config");
                    if (emSubKey != null)
                    {
                        leaveMessageAferFiling = emSubKey.GetValue("Leave messages in Outlook after filing") != null ? (int)emSubKey.GetValue("Leave messages in Outlook after filing") : 1;
                        emSubKey.Close();
                    }

                }

            }
            catch
            {
             
            }
            return (leaveMessageAferFiling > 0 ? true : false);

        }
        /// <summary>
        /// Sets the dialog's defaults; runs from Load and, in no-UI mode, from Execute. It proposes
        /// \&lt;mailbox&gt;\Inbox\WorkSite Filing Folders as the location, finding or creating that
        /// folder when needed, loads the leave-messages default, wires help when the install path
        /// is known, and shows the file-as-private and docketing options only when the registry
        /// enables them.
        /// </summary>
        private void Initialize()
        {
            Bitmap tBitmap = new Bitmap(pictureBoxWorksiteLOGO.Image);
            if (tBitmap != null)
            {
                tBitmap.MakeTransparent();
                pictureBoxWorksiteLOGO.Image = (Image)tBitmap;
            }
            string outlookinboxfolder = "\\Inbox\\WorkSite Filing Folders";
            string outlookMailBoxName = getMailBoxName();
            if (outlookMailBoxName != "")
            {
                textBoxLocation.Text = "\\" + outlookMailBoxName + outlookinboxfolder;
            }
            else
            {
                textBoxLocation.Text = outlookinboxfolder;
            }

            ResetHideFolderCreateRegistryKey("1");
               
            // With UI the default location is always built, replacing any folder passed to the
            // constructor; in no-UI mode a supplied folder is kept.
            if (!_noUI || selectedOutlookfolder == null)
            {
                createDefaultFolderLocation(textBoxLocation.Text);
            }
            if (textBoxLocation.Text.Length > 0 && textBoxName.Text.Length > 0)
            {
                buttonOK.Enabled = true;
            }


            // Setting Checked raises CheckedChanged, and so updates folderFilingOptions, only when
            // the value actually changes.
            checkBoxLeaveMessage.Checked = getLeaveMessagesAferFiling();

            string emminstallationpath = getEMMInstallationPath();
            if (emminstallationpath != "")
            {
                string chmPath = string.Format("{0}\\EMM.chm", emminstallationpath);
                helpProvider1.HelpNamespace = chmPath;
                helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
                helpProvider1.SetHelpKeyword(this, @"/Specify_a_WorkSite_Folder_to_be_the_Destination_Filing_Folder_for_a_Specific_Outlook.htm");
            }

            // The private option is hidden unless the FileAsPrivate custom action is registered;
            // when shown, it starts checked if the user setting asks for it.
            if (!getFileAsPrivateState())
            {
                checkBoxFileMessages.Visible = false;
            }
            else if (EnableFileAsPrivate())
            {
                checkBoxFileMessages.Checked = true;
            }
            if (getEnableDocketingSystem())
            {
                checkBoxNotifyDocketingSystem.Visible = true;
            }
        }
        #endregion Public Methods

        private void FilingFolder_Load(object sender, System.EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Releases every COM object this form holds, including the session and database passed to
        /// the constructor, and clears the fields so none are used through this form afterward.
        /// </summary>
        private void FilingFolder_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_oSession != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_oSession);
                m_oSession = null;
            }
            if (m_oDatabase != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_oDatabase);
                m_oDatabase = null;
            }
            if (nms != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(nms);
                nms = null;
            }
            if (selectedOutlookfolder != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedOutlookfolder);
                selectedOutlookfolder = null;
            }
            if (outlookApp != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookApp);
                outlookApp = null;
            }
        }

        /// <summary>
        /// Clears the flag so FilingFolder_FormClosing lets the form close even after a failed
        /// Execute.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            cancelFolderRelationship = false;
        }

        /// <summary>
        /// When the dialog really closes, the location folder is deleted if it has no subfolders
        /// and was not picked by the user.
        /// That removes a default folder created for a dialog that ended with nothing added under
        /// it.
        /// </summary>
        private void FilingFolder_FormClosing(object sender, FormClosingEventArgs e)
        {
            // cancelFolderRelationship, left true by a failed Execute, cancels this close and
            // keeps the form open.
            if (cancelFolderRelationship)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }
            if (!e.Cancel)
            {
                if (!locationPicked && selectedOutlookfolder != null && selectedOutlookfolder.Folders != null
                    && selectedOutlookfolder.Folders.Count == 0)
                {
                    selectedOutlookfolder.Delete();
                }
            }
        }

        /// <summary>
        /// These four properties expose what Execute recorded about the created Outlook folder;
        /// each stays null until Execute sets it.
        /// </summary>
        public string FolderEntryID
        {
            get
            {
                return folderEntryID;
            }
            set
            {
                folderEntryID = value;
            }
        }

        public string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                folderName = value;
            }
        }

        public string FolderPath
        {
            get
            {
                return folderPath;
            }
            set
            {
                folderPath = value;
            }
        }

        public string StoreID
        {
            get
            {
                return storeID;
            }
            set
            {
                storeID = value;
            }
        }

        private void FilingFolder_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Opens the installed help file at this dialog's topic; nothing happens when the install
        /// path is unknown.
        /// </summary>
        private void FilingFolder_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            string emminstallationpath = getEMMInstallationPath();
            if (emminstallationpath != "")
            {
                string chmPath = string.Format("{0}EMM.chm", emminstallationpath);
                Help.ShowHelp(this, chmPath, @"/Specify_a_WorkSite_Folder_to_be_the_Destination_Filing_Folder_for_a_Specific_Outlook.htm");
            }
        }

        /// <summary>
        /// Subclasses AxHost only to reach its protected static GetIPictureDispFromPicture; the
        /// private constructor keeps it from being instantiated.
        /// </summary>
        internal class AxHost2 : AxHost
        {
            private AxHost2() : base(null) { }
            public static stdole.IPictureDisp Convert(Image image)
            {
                return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
            }
        }
    }
}

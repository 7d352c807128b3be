/*
 * Drives a Windows Forms dialog that links one Outlook folder, identified by its folder entry ID
 * and store ID, to a DMS folder through an email-management folder mapping. The browse handler
 * first resolves the mailbox owner's DMS user. It then lets the user pick a workspace, folder or
 * folder shortcut, checks write access and stores the chosen folder's moniker, folder ID and
 * server in fields. CreateLink reads those fields and the filing options collected from the
 * checkboxes into folderFilingOptions, creates the mapping, renames the Outlook folder with a
 * suffix and subscribes to item-add events. When the docketing checkbox is set, CreateLink also
 * adds a docketing subfolder with its own mapping. A registry value read at construction decides
 * whether mappings are written at all and whose user ID they carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using System.Threading;
using Com.Jaldenex.WorkSite.weldaVo;
using Redemption;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using WorkSiteEmailManagement.Properties;
using System.Drawing;
using Interop.quadeZo;
using System.Threading.Tasks;
using weldaVo.Worksite.Common.EmailAssist;
using EMM;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    /// <summary>
    /// Call our custom dialog form to allow the user to create a 'link'
    /// between the chosen WorkSite folder and the selected Outlook folder.
    /// </summary>
    public class FileToWorkSiteOptions : LocalizableFileToWorkSiteOptions
    {
        /// <summary>
        /// Values map to 0, 1 and 2 in declaration order, which is how the EFSDelegate registry
        /// DWORD is read in the parameterized constructor. eLogOnly makes both relationship methods
        /// return before touching the DMS. eReplaceAuthor puts the mailbox owner's DMS user on the
        /// mapping and adds a PR_OPERATOR property. eNothing does neither of those things but still
        /// writes mappings with the session user.
        /// </summary>
        enum DelegateAction { eNothing, eLogOnly, eReplaceAuthor };
        /// <summary>
        /// Defaults to eReplaceAuthor, which stays in force when the EMM key or its EFSDelegate
        /// value is absent; only the parameterized constructor can overwrite it.
        /// </summary>
        DelegateAction m_eEFSDelegate = DelegateAction.eReplaceAuthor;

        /// <summary>
        /// Connection defaults. The default constructor replaces server, user name, password and
        /// service URL from the HKCU EMM key when it exists, and the parameterized constructor
        /// replaces user name, password and URL from its arguments. The server name is rewritten
        /// again by getDatabase and by every accepted browse selection.
        /// </summary>
        String worksiteServerName = "dmsserver.example";
        String worksiteUserName = "sampleuser";
        String worksitePassword = "<password>";
        /// <summary>
        /// Filled only by getDatabase when it resolves the selected folder's database.
        /// </summary>
        String worksiteDatabaseName = "";
        String emserverURL = "http://emserver.example:8103/EmailMgmt/ClientServices/Unsecured";
        /// <summary>
        /// Text appended to the Outlook folder name by AppendOutlookFolderSuffix, which also
        /// searches for it to detect a folder that already carries it; the parameterized
        /// constructor replaces it with its suffix argument.
        /// </summary>
        String folderSuffix = DalvaVel.Constants.DEFAULT_FOLDER_SUFFIX;

        /// <summary>
        /// Mailbox owner name
        /// </summary>
        private string MailboxOwnerName
        {
            // Empty until InitWorkUserDetails resolves the owner; a non-empty value is what stops
            // later calls from repeating the lookup.
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// WorkSite user mapped to mailbox owner
        /// </summary>
        private string WorkUserForMailboxOwner
        {
            // Stays empty when no DMS user matches any of the owner's addresses. While it is empty
            // the browse handler refuses to open the picker, and the relationship methods fall
            // back to the session user.
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Serialises InitWorkUserDetails between the background task started from Load and the
        /// synchronous call made by the browse handler, so only one lookup runs at a time and the
        /// second caller sees the first caller's result.
        /// </summary>
        private object MailboxOwnerLock = new object();

        /// <summary>
        /// Reset to false at the start of each CreateiManFolderRelationship call and set true only
        /// after the mapping update and Outlook rename have run; read through LINK_SUCCESS.
        /// </summary>
        private bool m_bSuccessfullyLinked = false;
        /// <summary>
        /// Supplies the folder icon image and the item-add subscription; when it is null the
        /// subscription step in CreateiManFolderRelationship is skipped.
        /// </summary>
        private Connect _cnt;
        /// <summary>
        /// Full server/database/.../folder path built by CreateFullFolderPath for the last accepted
        /// selection, shown as a tooltip on hover.
        /// </summary>
        private string tooltipFullFolderPath;
        /// <summary>
        /// Selection state written together by the browse handler, or by CreateLink in automation
        /// mode. The folder ID goes into the mapping's FolderID, and the moniker lets getDatabase
        /// find the folder's database.
        /// </summary>
        private int worksiteFolderID;
        private string worksiteObjectMoniker;
        private string worksiteFolderName;

        /// <summary>
        /// Automation overrides set only by CreateLink when called with automation true; they stay
        /// on the instance for any later call.
        /// </summary>
        private bool _automation =false;
        private bool _leaveMessagesInOutlookAfterFiling = false;
        private bool _fileAsPrivate = false;

        /// <summary>
        /// Collects the checkbox choices through the CheckedChanged handlers; its ToString output
        /// becomes the mapping's other-properties list via FillOtherProperties.
        /// </summary>
        private FolderFilingOptions folderFilingOptions;
        private string folderName;
        /// <summary>
        /// The entry ID and store ID together identify the linked Outlook folder in every
        /// GetFolderFromID call made here.
        /// </summary>
        private string folderEntryID;
        private string storeID;
        /// <summary>
        /// Every DMS lookup goes through this object; the DMS property can replace it after
        /// construction.
        /// </summary>
        private DMS Dms;
        private Debug Log;
        /// <summary>
        /// Captured by CreateFullFolderPath from the chosen folder's workspace and cleared at the
        /// start of each browse. The default-profile button uses it in preference to Dms.Session,
        /// and the finalizer releases it.
        /// </summary>
        private IManSession currentlySelectedWorkSiteSession;
        private Outlook.Application outlookApp;
        /// <summary>
        /// Folder expected to hold EMM.chm for the two help paths; an empty string disables both.
        /// </summary>
        private string installationDirectory;
        private RegistryHandler registryHandler;
        /// <summary>
        /// Written by getMailBoxOwner and read by the browse handler to choose its warning text; it
        /// keeps its zero value, UnknownMailboxType, when no matching Exchange store is found.
        /// </summary>
        private MailboxTypes MailboxType;

        /// <summary>
        /// Constructor
        /// </summary>
        public FileToWorkSiteOptions()
            : base()
        {
            // Read the default server settings
            ReadServerSettings();

            // The default constructor wires the handlers but never assigns folderFilingOptions,
            // the Outlook application, Dms or the log. The browse and linking paths therefore rely
            // on the parameterized constructor or on later assignment.
            AddEvents();
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="registry"></param>
        /// <param name="showToFromExternalPartiesOption"></param>
        /// <param name="app"></param>
        /// <param name="folderName"></param>
        /// <param name="folderEntryID"></param>
        /// <param name="storeid"></param>
        /// <param name="dms"></param>
        /// <param name="log"></param>
        /// <param name="worksiteUserName"></param>
        /// <param name="worksitePassword"></param>
        /// <param name="emServerURL"></param>
        /// <param name="suffix"></param>
        public FileToWorkSiteOptions(Connect cnt, ref RegistryHandler registry, int showToFromExternalPartiesOption,
            ref Outlook.Application app, string folderName, string folderEntryID, string storeid, DMS dms, Debug log,
            ref string worksiteUserName, ref string worksitePassword, ref string emServerURL, ref string suffix, string installationDirectory)
        {
            // Pass on the registry to the child components
            base.InitializeMoreComponents();

            // Initialize the localized resources
            InitializeResourceStrings();

            // Setup the events
            AddEvents();

            // Sizes the profile icon to the system icon size, for example 32 by 32 pixels at
            // standard DPI, before converting it to a bitmap for the picture box.
            pictureBoxEmailProfile.Image = new System.Drawing.Icon(Resources.email_alternate, SystemInformation.IconSize).ToBitmap();

            // Created before Load can fire, so the CheckedChanged handlers triggered by Load's
            // registry presets have an options object to write into.
            folderFilingOptions = new FolderFilingOptions();

            // Remember these off for future use
            this.folderName = folderName;
            // The entry and store IDs locate the Outlook folder for the rename, property
            // formatting and subscriptions. Dms and Log back every DMS call, and the suffix is
            // applied when a link is created.
            this.folderEntryID = folderEntryID;
            this.storeID = storeid;
            this.Dms = dms;
            this.Log = log;
            this.outlookApp = app;
            this.folderSuffix = suffix;
            this.installationDirectory = installationDirectory;

            // Remember these off for future use
            this.registryHandler = registry;
            this._cnt = cnt;

            // Disable the checkbox for Receive message...
            if (showToFromExternalPartiesOption == 0)
            {
                // A showToFromExternalPartiesOption of 0 hides the external-parties checkbox; any
                // other value, such as 1 or -1, shows it.
                checkBoxOnlyFileMessages.Visible = false;
            }
            else
            {
                checkBoxOnlyFileMessages.Visible = true;
            }

            // These arguments override the field initialiser defaults; ReadServerSettings is not
            // called on this path.
            this.worksiteUserName = worksiteUserName;
            this.worksitePassword = worksitePassword;
            this.emserverURL = emServerURL;

            // Read the delegate filing action
            Microsoft.Win32.RegistryKey reghkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM");

            // OpenSubKey returns null when the key is missing, which keeps the eReplaceAuthor
            // default. The path matches the one in ReadServerSettings apart from letter case,
            // which the registry ignores.
            if (reghkey != null)
            {
                Object o = reghkey.GetValue("EFSDelegate");
                if (o != null)
                {
                    // The stored DWORD is cast straight to the enum. For example, 1 gives
                    // eLogOnly, 2 gives eReplaceAuthor and 0 gives eNothing.
                    m_eEFSDelegate = (DelegateAction)((Int32)o);
                }
                reghkey.Close();
            }

            // Runs after the designer components exist, since it reads and replaces the logo
            // picture box image.
            MakeTransparent();
        }

        /// <summary>
        /// Setup the events
        /// </summary>
        private void AddEvents()
        {
            // Each constructor calls this exactly once; a second call would attach every handler
            // again and run each one twice per event. Hooking CheckedChanged here, before Load, is
            // what lets Load's registry presets reach folderFilingOptions.
            this.checkBoxLeaveMessage.CheckedChanged += new EventHandler(this.checkBoxLeaveMessage_CheckedChanged);
            this.checkBoxOnlyFileMessages.CheckedChanged += new EventHandler(this.checkBoxOnlyFileMessages_CheckedChanged);
            this.checkBoxFileMessages.CheckedChanged += new EventHandler(this.checkBoxFileMessages_CheckedChanged);
            this.buttonBrowseWorkSiteFolder.Click += new EventHandler(this.buttonBrowseWorkSiteFolder_Click);
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonDefaultEmailProfile.Click += new EventHandler(this.buttonDefaultEmailProfile_Click);
            this.checkBoxNotifyDocketingSystem.CheckStateChanged += new EventHandler(checkBoxNotifyDocketingSystem_CheckStateChanged);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FileToWorkSiteOptions_HelpButtonClicked);
            this.Load += new EventHandler(FileToWorkSiteOptions_Load);
            this.MouseHover += new EventHandler(FileToWorkSiteOptions_MouseHover);
        }

        /// <summary>
        /// Transparent Background
        /// </summary>
        private void MakeTransparent()
        {
            //if the given image object is null, load the given image
            if (pictureBoxWorkSiteLogo.Image == null)
            {
                // Falls back to the embedded logo resource when the designer left the picture box
                // empty.
                pictureBoxWorkSiteLogo.Image = Resources.logo_filesite;
            }
            // The image is copied into a new Bitmap, transparency is applied to that copy, and the
            // copy then replaces the picture box image.
            Bitmap bmpPic = new Bitmap(pictureBoxWorkSiteLogo.Image);
            if (bmpPic != null)
            {
                bmpPic.MakeTransparent();
                pictureBoxWorkSiteLogo.Image = bmpPic;
                bmpPic = null;
            }
        }

        /// <summary>
        /// Releases the COM session captured by CreateFullFolderPath when the form is finalized.
        /// </summary>
        ~FileToWorkSiteOptions()
        {
            if (currentlySelectedWorkSiteSession != null)
            {
                Marshal.ReleaseComObject(currentlySelectedWorkSiteSession);
                currentlySelectedWorkSiteSession = null;
            }
        }

        /// <summary>
        /// Initialize the localized resources
        /// </summary>
        private void InitializeResourceStrings()
        {
            // Called only from the parameterized constructor; the default constructor keeps the
            // designer text.
            this.Text = Resources.LinkToNewFolder;
            labelFilingLocation.Text = Resources.FilingLocations;
            labelFilingMessages.Text = Resources.FileMessagesTo;
            labelFilingOptions.Text = Resources.FilingOptions;
            buttonBrowseWorkSiteFolder.Text = Resources.buttonBrowse;
            buttonCancel.Text = Resources.buttonCancel;
            buttonOK.Text = Resources.buttonOK;
            buttonDefaultEmailProfile.Text = Resources.buttonDefaultEmailProfile;
            labelDefaultProfile.Text = Resources.DefaultProfile;
            labelProfileComments.Text = Resources.DefaultProfileComments;
            checkBoxLeaveMessage.Text = Resources.LeaveMessagesInOutlookAfterFiling;
            checkBoxFileMessages.Text = Resources.FileMessagesAsPrivate;
        }

        /// <summary>
        /// Resolves the database used for new mappings and for user lookups. With a folder moniker
        /// and Dms available, it looks the folder up, records its database name and server name in
        /// fields and returns that database. Otherwise, or if anything in the lookup throws, it
        /// returns the session's preferred database. That fallback reads this.Dms.Session, so Dms
        /// must be set before any caller runs.
        /// </summary>
        private IManDatabase getDatabase()
        {
            try
            {
                this.Log.Add(Debug.Model.Level.eDebug, "Enter getDatabase", "FileToWorkSiteTabPage::getDatabase()");

                if (worksiteObjectMoniker != "" && this.Dms != null)
                {
                    // A moniker that no longer resolves yields a null folder, which also leads to
                    // the preferred-database fallback.
                    IManFolder folder = this.Dms.GetObjectByID(worksiteObjectMoniker.ToString());

                    //get the db reference from the selected folder
                    if (folder != null)
                    {
                        Log.Add(Debug.Model.Level.eDebug, "Got database reference", "FileToWorkSiteTabPage::getDatabase()");

                        worksiteDatabaseName = folder.Database.Name;
                        worksiteServerName = folder.Database.Session.ServerName;

                        return folder.Database;
                    }
                }
            }
            catch
            {
                Log.Add(Debug.Model.Level.eUnused4, "Unknown exception", "FileToWorkSiteTabPage::getDatabase()");
            }
            Log.Add(Debug.Model.Level.eDebug, "Got preferred database reference", "FileToWorkSiteTabPage::getDatabase()");
            Log.Add(Debug.Model.Level.eDebug, "Exit getDatabase", "FileToWorkSiteTabPage::getDatabase()");

            return this.Dms.Session.PreferredDatabase;
        }

        /// <summary>
        /// Read the server settings from the registry
        /// </summary>
        protected void ReadServerSettings()
        {
            // Check if the key exist in CU hive or not.
            Microsoft.Win32.RegistryKey reghkey = Microsoft.Win32.Registry.CurrentUser;
            // Reads the four connection values from HKCU. GetValue returns null for a missing
            // value, so that field becomes null rather than keeping its initialiser default. When
            // the key does not exist, all defaults remain.
            if (reghkey != null)
            {
                // open the SOFTWARE key in CU hive.
                Microsoft.Win32.RegistryKey rk = reghkey.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM");
                if (rk != null)
                {
                    this.worksiteServerName = (string)rk.GetValue("WorkSiteServer");
                    this.worksiteUserName = (string)rk.GetValue("WorkSiteUserName");
                    this.worksitePassword = (string)rk.GetValue("WorkSitePassword");
                    this.emserverURL = (string)rk.GetValue("EMServerURL");
                    rk.Close();
                }
                reghkey.Close();
            }
        }

        /// <summary>
        /// Checks whether Folder Mapping exists or not.
        /// </summary>
        /// <param name="entryID"></param>
        /// <returns></returns>
        protected bool IsFolderMappingExists(string entryID)
        {
            // Searches every database in Dms.Databases for a mapping already attached to the
            // Outlook entry ID and returns true at the first hit. Databases without the
            // email-management interface are skipped. An exception from one database is swallowed
            // so the search continues with the next; an exception outside the loop is logged and
            // yields false. With no databases the result is false.
            bool bMappingExists = false;
            this.Log.Add(Debug.Model.Level.eDebug, "***Enter IsFolderMappingExists() ", "FileToWorkSiteOptions::IsFolderMappingExists***");
            try
            {              
                // Get the list of all available iManDatabase and retrieve their folder mappings and compare with entryId
                if (Dms != null && Dms != null && Dms.Databases != null && Dms.Databases.Count > 0)
                {
                    for (int i = 0; i < Dms.Databases.Count; i++)
                    {
                        try
                        {
                            // The 'as' casts give null instead of throwing for a database that
                            // lacks the email-management interface.
                            IManDatabaseEM databaseEM = Dms.Databases[i] as IManDatabaseEM;
                            IManDatabase database = Dms.Databases[i] as IManDatabase;

                            /* Check whether this iman database is EM enabled or not. Only 
                             * opeartion on IManDatabaseEM folders are permitted. */
                            if (databaseEM != null)
                            {
                                // Returns the mapping whose EMFolder matches the entry ID, or null
                                // when the folder is not linked in this database.
                                IEMFolderMapping existingFolderMapping = databaseEM.EMFolderMappingForEMFolder(entryID);
                                if (existingFolderMapping != null)
                                {
                                    bMappingExists = true;
                                    break;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                this.Log.Add(Debug.Model.Level.eUnused4, "Exception...." + e.Message + e.StackTrace, "FileToWorkSiteOptions::IsFolderMappingExists");
                bMappingExists = false;
            }
            this.Log.Add(Debug.Model.Level.eDebug, "***Exit IsFolderMappingExists() ", "FileToWorkSiteOptions::IsFolderMappingExists***");
            return bMappingExists;
        }

        /// <summary>
        /// Equivalent to passing false, so this overload never writes PR_CUSTOM25.
        /// </summary>
        protected void UpdateiManFolderRelationship(string entryID)
        {
            UpdateiManFolderRelationship(entryID, false);
        }

        /// <summary>
        /// Rewrites an existing mapping for the given Outlook entry ID with the current dialog
        /// state, using the same field assignments as CreateiManFolderRelationship. Unlike
        /// creation, it clears OtherProperties before refilling them and does not apply the
        /// automation overrides itself. It also skips the Outlook rename, the success flag and the
        /// item-add subscription. Nothing is written when no mapping exists for the ID, and any
        /// exception is logged and swallowed.
        /// </summary>
        protected void UpdateiManFolderRelationship(string entryID, bool bAddCustom25)
        {
            this.Log.Add(Debug.Model.Level.eDebug, "Enter UpdateiManFolderRelationship()", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");

            // In log-only mode neither the lookup nor the update happens, and the Exit log line at
            // the end is skipped as well.
            if (m_eEFSDelegate == DelegateAction.eLogOnly)
            {
                return;
            }

            try
            {
                this.Log.Add(Debug.Model.Level.eDebug, "Get IManDatabaseEM reference pointer", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");
                // getDatabase returns an IManDatabase. The explicit cast asks the COM object for
                // the email-management interface and throws when the database does not provide it;
                // the catch below logs that.
                IManDatabaseEM databaseEM = (IManDatabaseEM)getDatabase();
                this.Log.Add(Debug.Model.Level.eDebug, "Got IManDatabaseEM reference pointer", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");

                if (databaseEM != null)
                {
                    this.Log.Add(Debug.Model.Level.eDebug, "IManDatabaseEM is valid...", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");

                    this.Log.Add(Debug.Model.Level.eDebug, "Creating Folder Mapping...", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");

                    // The mapping is looked up by the entryID argument, the same ID that is
                    // written to EMFolder below.
                    IEMFolderMapping folderMap = databaseEM.EMFolderMappingForEMFolder(entryID);

                    if (folderMap != null)
                    {
                        this.Log.Add(Debug.Model.Level.eDebug, "Valid folder mapping...", "FileToWorkSiteOptions::UpdateiManFolderRelationship");

                        // Fill in the info on what we are linking together
                        folderMap.ClientType = EMClientType.EMClientTypeOutlook;
                        folderMap.EMFolder = entryID;
                        folderMap.Mailbox = this.storeID;

                        folderMap.Enabled = true;
                        // Creation and update write the same enabled state, a SyncState of "0" and
                        // an OK status code, whether the mapping is new or already existed.
                        folderMap.SyncState = "0";
                        folderMap.StatusCode = EMFolderMappingStatus.EMFolderMappingStatusOK;

                        // The mailbox owner's DMS user is used only in eReplaceAuthor mode and
                        // only after InitWorkUserDetails found one; otherwise the logged-in
                        // session user owns the mapping. Example: EFSDelegate 2 with a resolved
                        // owner gives the owner's user, while EFSDelegate 0 always gives the
                        // session user.
                        if (m_eEFSDelegate == DelegateAction.eReplaceAuthor
                            && !string.IsNullOrEmpty(this.WorkUserForMailboxOwner))
                        {
                            folderMap.UserID = this.WorkUserForMailboxOwner;
                        }
                        else
                        {
                            folderMap.UserID = this.Dms.Session.UserID;
                        }

                        folderMap.RequestType = EMFilingRequestType.EMFilingRequestTypeSingle;

                        // FillProfileMetaData receives the mapping's profile by ref and fills it
                        // in place before Update submits the mapping.
                        IManProfile profile = folderMap.Profile;                      

                        // Record the WorkSite profile meta data info
                        ProfileMetaData.FillProfileMetaData(ref profile);

                        // Clear any existing other properties
                        if (!folderMap.OtherProperties.Empty)
                        {
                            // Clearing first keeps a repeated update from appending a second copy
                            // of each property to the list left by the earlier write.
                            folderMap.OtherProperties.Clear();
                        }

                        // This text will be parsed later when the filing transaction gets
                        // picked up by the filing addin DLL
                        string allowedProperties = folderFilingOptions.ToString();

                        ManStrings otherProps = folderMap.OtherProperties;

                        FillOtherProperties(allowedProperties, ref otherProps);

                        // PR_OPERATOR records the session user who set up the link. When UserID
                        // holds the mailbox owner, the mapping keeps both identities.
                        if (m_eEFSDelegate == DelegateAction.eReplaceAuthor)
                        {
                            if (otherProps != null)
                            {
                                otherProps.Add(@"PR_OPERATOR=" + Dms.Session.UserID);
                            }
                            else
                            {
                                Log.Add(Debug.Model.Level.eDebug, "Failed to get FilingRequest.OtherProperties", "FileToWorkSiteOptions.UpdateiManFolderRelationship");
                            }
                        }

                        // Added only when the registry enables docketing and the caller asked for
                        // it. The value is bool.ToString of the checkbox, giving PR_CUSTOM25=True
                        // or PR_CUSTOM25=False.
                        if (RegistryHandler.getEnableDocketingSystem() && bAddCustom25 && otherProps != null)
                        {
                            otherProps.Add(@"PR_CUSTOM25=" + checkBoxNotifyDocketingSystem.Checked);
                        }

                        // Apply the leave messages in outlook option
                        if (folderFilingOptions.LeaveMessagesInOutlook)
                        {
                            folderMap.Operation = EMOperation.EMOperationPull_LeaveMessageInOutlook;
                        }
                        else
                        {
                            folderMap.Operation = EMOperation.EMOperationPull_DeleteMessageInOutlook;
                        }

                        // Now tell the dms where the correct folder path is
                        // We do this since the dms component cannot create the folder path fast enough for us in the async call.
                        folderMap.FolderID = this.worksiteFolderID;

                        // Submit all the changes
                        this.Log.Add(Debug.Model.Level.eDebug, "Calling folderMap.Update()...", "FileToWorkSiteOptions::UpdateiManFolderRelationship");
                        folderMap.Update();
                        this.Log.Add(Debug.Model.Level.eDebug, "Successfully update folderMap", "FileToWorkSiteOptions::UpdateiManFolderRelationship");
                    }
                }
                else
                {
                    this.Log.Add(Debug.Model.Level.eDebug, "IManDatabaseEM is invalid", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");
                }
            }
            catch (System.Exception e)
            {

                this.Log.Add(Debug.Model.Level.eUnused4,
                            "Error: System exception - " + e.Message + e.StackTrace,
                            "FileToWorkSiteOptions::UpdateiManFolderRelationship()");
            }

            this.Log.Add(Debug.Model.Level.eDebug, "Exit UpdateiManFolderRelationship()", "FileToWorkSiteOptions::UpdateiManFolderRelationship()");
        }

        /// <summary>
        /// Finds the Exchange store whose entry ID matches storeID, returns its owner's display
        /// name, appends the owner's addresses to sAddresses and sets MailboxType. A primary
        /// mailbox, or a delegate store whose lowercased name contains the localized Archive or
        /// Archives text, counts as PrimaryOrArchiveMailbox; any other delegate store is
        /// DelegageMailbox. If enumeration finds nothing, a direct GetStoreFromID lookup repeats
        /// the same classification. When neither finds an owner, it returns an empty string, adds
        /// no addresses and leaves MailboxType unchanged.
        /// </summary>
        protected string getMailBoxOwner(string storeID, ref List<string> sAddresses)
        {
            string sOwnerName = "";

            // Need to get access to the current mapi session, hence need outlook object
            Outlook.NameSpace mapiSession = outlookApp.GetNamespace("MAPI");
            if (mapiSession != null)
            {
                // The RDO session adopts Outlook's MAPIOBJECT, so the store enumeration below sees
                // the same logged-on profile as the Outlook namespace.
                Redemption.RDOSession mapi = RedemptionLoader.new_RDOSession();

                if (mapi != null)
                {
                    // We do this so we are referring to the same mapi session object
                    mapi.MAPIOBJECT = mapiSession.MAPIOBJECT;

                    RDOStores stores = mapi.Stores;
                    RDOStore aStore;
                    bool success = false;

                    // Stores are read by index from 1 through Count inclusive. The first store
                    // with a matching entry ID ends the loop, including a match whose Owner is
                    // null; in that case success stays false and the fallback lookup runs.
                    for (int i = 1; i <= mapi.Stores.Count; i++)
                    {
                        aStore = mapi.Stores[i];
                        if (aStore != null)
                        {
                            if (aStore.StoreKind == TxStoreKind.skPrimaryExchangeMailbox
                                || aStore.StoreKind == TxStoreKind.skDelegateExchangeMailbox)
                            {
                                RDOExchangeMailboxStore mailboxStore = (RDOExchangeMailboxStore)mapi.Stores[i];

                                // CompareEntryIDs asks MAPI whether two entry IDs name the same
                                // store, instead of comparing the strings directly.
                                if (mailboxStore != null && mailboxStore.CompareEntryIDs(storeID, aStore.EntryID))
                                {
                                    RDOAddressEntry rdoAddressEntry = mailboxStore.Owner;
                                    if (rdoAddressEntry == null)
                                    {
                                        break;
                                    }

                                    sOwnerName = rdoAddressEntry.Name;
                                    PopulateAddresses(ref rdoAddressEntry, ref sAddresses);
                                    success = true;

                                    // Set to primary-or-archive first. The checks below change it
                                    // to delegate only for a delegate store whose name lacks both
                                    // archive words. Example: if Resources.Archive is "Archive", a
                                    // delegate store named "Online Archive - Team" lowercases to
                                    // contain "archive" and stays PrimaryOrArchiveMailbox.
                                    MailboxType = MailboxTypes.PrimaryOrArchiveMailbox;

                                    //ME mailbox is always a primary or An Archive mailbox.
                                    if (TxStoreKind.skDelegateExchangeMailbox != aStore.StoreKind)
                                    {
                                        break;
                                    }

                                    string strMailboxName = mailboxStore.Name.ToLower();
                                    if (strMailboxName.Contains(Resources.Archive.ToLower())
                                        || strMailboxName.Contains(Resources.Archives.ToLower()))
                                    {
                                        // This is an archive mailbox
                                        break;
                                    }

                                    MailboxType = MailboxTypes.DelegageMailbox;
                                    break;
                                }
                            }
                        }
                    }

                    // Work around, in FindMyDelegatorStoreByEntryID case where we inject a fake
                    // delegator store, need an additional lookup here, since the mailbox name enumeration on this object always seem
                    // to fail regardless of the underlying reason.
                    if (!success)
                    {
                        // Reads this.storeID rather than the parameter; InitWorkUserDetails passes
                        // this.storeID, so both hold the same value on that path.
                        RDOStore store = mapi.GetStoreFromID(this.storeID);

                        if (store != null)
                        {
                            if (store.StoreKind == TxStoreKind.skPrimaryExchangeMailbox
                                || store.StoreKind == TxStoreKind.skDelegateExchangeMailbox)
                            {
                                RDOExchangeMailboxStore mailboxStore = (RDOExchangeMailboxStore)store;

                                if (mailboxStore != null)
                                {
                                    RDOAddressEntry rdoAddressEntry = mailboxStore.Owner;

                                    if (rdoAddressEntry != null)
                                    {
                                        sOwnerName = rdoAddressEntry.Name;
                                        PopulateAddresses(ref rdoAddressEntry, ref sAddresses);
                                        success = true;

                                        MailboxType = MailboxTypes.PrimaryOrArchiveMailbox;

                                        //ME mailbox is always a primary or An Archive mailbox.
                                        if (TxStoreKind.skDelegateExchangeMailbox == store.StoreKind)
                                        {
                                            // The same archive-name test as in the loop, written
                                            // the other way round: only a delegate store without
                                            // either archive word becomes DelegageMailbox.
                                            string strMailboxName = mailboxStore.Name.ToLower();
                                            if (!strMailboxName.Contains(Resources.Archive.ToLower())
                                                && !strMailboxName.Contains(Resources.Archives.ToLower()))
                                            {
                                                MailboxType = MailboxTypes.DelegageMailbox;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Empty when the MAPI namespace, the RDO session or a matching store with an owner
            // could not be obtained.
            return sOwnerName;
        }

        /// <summary>
        ///      Gets worksite user for the given email addresses
        /// </summary>
        /// <param name="sEmailAddresses">List of email addresses for the mailbox owner</param>
        /// <returns>Name of the corresponding worksite user, empty if no user exists for the given email addresses</returns>
        private string GetWorkSitUserForEmailAddress(ref List<string> sEmailAddresses)
        {
            // Searches each database of the session behind getDatabase for a user whose email
            // attribute equals one of the given addresses and returns the first match's name.
            // Databases form the outer loop and addresses the inner one, so the first database
            // with any match wins, even if a later database matches an earlier address. Example:
            // for [smtp, alias@org], where database 1 matches neither and database 2 matches
            // alias@org, database 2's user is returned. An empty list, no match or any exception
            // gives an empty string.
            string sUserName = "";
            try
            {
                IManSession session = getDatabase().Session;
                INRTDMS pINRTDMS = (INRTDMS)session.DMS;

                IManUser users = null;

                // Raises the timeout and the search row cap for the searches below; these settings
                // stay on the session after the method returns.
                session.Timeout = 99999;
                session.MaxRowsForSearch = 9999;

                int iDatabasecount = session.Databases.Count;
                bool success = false;
                // The !success test in the loop condition ends the database loop right after the
                // inner break on a match.
                for (int index = 1; !success && index <= iDatabasecount; index++)
                {
                    INRTDatabase nrtdb = (INRTDatabase)session.Databases.ItemByIndex(index);
                    if (nrtdb != null)
                    {
                        foreach (string sEmailAddress in sEmailAddresses)
                        {
                            Log.Add(Debug.Model.Level.eDebug, "Searching for WorkSite user with email " + sEmailAddress, "");
                            INRTUserParameters nrtUserParams = pINRTDMS.CreateUserParameters();
                            nrtUserParams.Add(UserAttributeID.EMAIL_ADDRESS, sEmailAddress);
                            // FindUsers takes a by-ref paging hint; only the first page of results
                            // is ever examined.
                            object pNextHint = new object();
                            IManUsers pMatchingUsers = (IManUsers)nrtdb.FindUsers((NRTUserParameters)nrtUserParams, ref pNextHint);
                            if (nrtUserParams != null)
                            {
                                Marshal.ReleaseComObject(nrtUserParams);
                                nrtUserParams = null;
                            }
                            if (pMatchingUsers != null)
                            {
                                int count = pMatchingUsers.Count;
                                if (count != 0)
                                {
                                    // When an address matches several users, only the first one at
                                    // index 1 is taken.
                                    users = pMatchingUsers.ItemByIndex(1);
                                    sUserName = users.Name;
                                    Marshal.ReleaseComObject(users);
                                    users = null;
                                    Log.Add(Debug.Model.Level.eDebug, "Found user " + sUserName + " with email address " + sEmailAddress, "FileToWorkSiteOptions.GetWorkSitUserForEmailAddress");
                                    success = true;
                                    break;
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(pMatchingUsers);
                                    pMatchingUsers = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(Debug.Model.Level.eUnused4, "Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteOptions.GetWorkSitUserForEmailAddress");
            }

            return sUserName;
        }

        /// <summary>
        /// Adds up to two addresses for the owner: the SMTP address, then an alias@organisation
        /// form cut from the Exchange address. Example: Address "/O=CORP/OU=SITE/CN=x" with Alias
        /// "abc" gives start 3, end 7 and the entry "abc@CORP". An Address without "/O=" adds only
        /// the SMTP entry. If any step throws, the method logs, returns false and keeps whatever
        /// was already added.
        /// </summary>
        private bool PopulateAddresses(ref RDOAddressEntry addrEntry, ref List<string> sAddresses)
        {
            bool success = false;
            try
            {
                //Primary Email Address of the user
                string sMailboxOwnerAddress = addrEntry.SMTPAddress;
                // The SMTP address is always first in the list, so the user search tries it before
                // the organisation form.
                sAddresses.Add(sMailboxOwnerAddress);

                Log.Add(Debug.Model.Level.eDebug, "Mailbox Owner (Name): " + addrEntry.Name, "");
                Log.Add(Debug.Model.Level.eDebug, "Mailbox Owner Email(SMTPAddress): " + sMailboxOwnerAddress, "");

                /* Some throw away logging... Seems very less chance of having a mailbox owner with an email
                 * address belonging to different Exchange domains */
                if (addrEntry.NTAccountName != null && addrEntry.NTAccountName.Length > 0)
                {
                    Log.Add(Debug.Model.Level.eDebug, "Mailbox Owner (NTAccount Name): " + addrEntry.NTAccountName, "");
                }

                //There are other formats that a mailbox owner is represented in within the WorkSite ACLs, enumerate and populate them.
                string sMailboxOwnerCanonicalAddress = addrEntry.Address;
                Log.Add(Debug.Model.Level.eDebug, "Mailbox Owner (Canonical Address): " + sMailboxOwnerCanonicalAddress, "");
                int temp = sMailboxOwnerCanonicalAddress.IndexOf("/O=");
                if (-1 != temp)
                {
                    // Moves past the three characters of "/O=" so the substring starts at the
                    // organisation name.
                    temp += 3;//to take into account the strlen("/O=");
                    // The organisation name runs up to the next '/', so end - temp is its length.
                    int end = sMailboxOwnerCanonicalAddress.IndexOf("/", temp);
                    sAddresses.Add(addrEntry.Alias + "@" + sMailboxOwnerCanonicalAddress.Substring(temp, end - temp));
                }
                success = true;
            }
            catch (System.Exception e)
            {
                success = false;
                Log.Add(Debug.Model.Level.eUnused4, "Exception: " + e.Message + e.StackTrace, "");
            }
            return success;
        }

        /// <summary>
        /// True when the database returns a user object for the name; a null result or any
        /// exception from GetUser gives false.
        /// </summary>
        protected bool IsValidWorkSiteUser(IManDatabase db, string userName)
        {
            bool bRet = false;

            try
            {
                IManUser iManUser = db.GetUser(userName);

                if (iManUser != null)
                {
                    bRet = true;
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Equivalent to passing false, so this overload never writes PR_CUSTOM25.
        /// </summary>
        protected void CreateiManFolderRelationship(string entryID)
        {
            CreateiManFolderRelationship(entryID, false);
        }

        /// <summary>
        /// Creates a new mapping between the given Outlook entry ID and the selected DMS folder. It
        /// then renames the dialog's Outlook folder with the suffix and subscribes to item-add
        /// events on the mapped folder. It reads the selection fields set by browse or CreateLink,
        /// the EFSDelegate mode, folderFilingOptions and the automation overrides, so those must be
        /// in place first. LINK_SUCCESS becomes true only once the update and rename finish;
        /// log-only mode and any earlier exception leave it false.
        /// </summary>
        protected void CreateiManFolderRelationship(string entryID, bool bAddCustom25)
        {
            this.Log.Add(Debug.Model.Level.eDebug, "Enter CreateiManFolderRelationship",
                            "FileToWorkSiteOptions::CreateiManFolderRelationship");
            try
            {
                // Reset first, so a failed or skipped attempt never reports the result of an
                // earlier call.
                m_bSuccessfullyLinked = false;

                if (m_eEFSDelegate == DelegateAction.eLogOnly)
                {
                    return;
                }

                this.Log.Add(Debug.Model.Level.eDebug, "Get IManDatabaseEM interface", "FileToWorkSiteOptions::CreateiManFolderRelationship");
                IManDatabaseEM databaseEM = (IManDatabaseEM)getDatabase();

                if (databaseEM != null)
                {
                    this.Log.Add(Debug.Model.Level.eDebug, "Valid IMandatabaseEM interface", "FileToWorkSiteOptions::CreateiManFolderRelationship");

                    // Unlike the update path, a new mapping object is created here, and
                    // OtherProperties are filled without a Clear step.
                    IEMFolderMapping folderMap = databaseEM.CreateFolderMapping();

                    if (folderMap != null)
                    {
                        this.Log.Add(Debug.Model.Level.eDebug, "Folder map created...", "FileToWorkSiteOptions::CreateiManFolderRelationship");

                        // Fill in the info on what we are linking together
                        folderMap.ClientType = EMClientType.EMClientTypeOutlook;
                        folderMap.EMFolder = entryID;
                        folderMap.Mailbox = this.storeID;

                        folderMap.Enabled = true;
                        folderMap.SyncState = "0";
                        folderMap.StatusCode = EMFolderMappingStatus.EMFolderMappingStatusOK;

                        if (m_eEFSDelegate == DelegateAction.eReplaceAuthor
                            && !string.IsNullOrEmpty(this.WorkUserForMailboxOwner))
                        {
                            folderMap.UserID = this.WorkUserForMailboxOwner;
                        }
                        else
                        {
                            folderMap.UserID = this.Dms.Session.UserID;
                        }

                        folderMap.RequestType = EMFilingRequestType.EMFilingRequestTypeSingle;

                        IManProfile profile = folderMap.Profile;

                        // Record the WorkSite profile meta data info
                        ProfileMetaData.FillProfileMetaData(ref profile);

                        // Automation mode pushes its file-as-private choice into
                        // folderFilingOptions before ToString serialises it, replacing whatever
                        // the checkbox set.
                        if (_automation)
                        {
                            folderFilingOptions.FileMessagesAsPrivate = _fileAsPrivate;
                        }

                        // This text will be parsed later when the filing transaction gets
                        // picked up by the filing addin DLL
                        string allowedProperties = folderFilingOptions.ToString();

                        ManStrings otherProps = folderMap.OtherProperties;

                        FillOtherProperties(allowedProperties, ref otherProps);

                        if (m_eEFSDelegate == DelegateAction.eReplaceAuthor)
                        {
                            if (otherProps != null)
                            {
                                otherProps.Add(@"PR_OPERATOR=" + Dms.Session.UserID);
                            }
                            else
                            {
                                Log.Add(Debug.Model.Level.eDebug, "Failed to get FilingRequest.OtherProperties", "FileToWorkSiteOptions.CreateiManFolderRelationship");
                            }
                        }


                        if (RegistryHandler.getEnableDocketingSystem() && bAddCustom25 && otherProps != null)
                        {
                            otherProps.Add(@"PR_CUSTOM25=" + checkBoxNotifyDocketingSystem.Checked);
                        }

                        // Apply the leave messages in outlook option
                        if ((folderFilingOptions.LeaveMessagesInOutlook || _leaveMessagesInOutlookAfterFiling) == true)
                        {
                            // Messages stay in Outlook when either the checkbox option or the
                            // automation override is true. For example, automation with
                            // leaveMessagesInOutlookAfterFiling true keeps messages even when the
                            // checkbox is clear.
                            folderMap.Operation = EMOperation.EMOperationPull_LeaveMessageInOutlook;
                        }
                        else
                        {
                            folderMap.Operation = EMOperation.EMOperationPull_DeleteMessageInOutlook;
                        }

                        // Now tell the dms where the correct folder path is
                        // We do this since the dms component cannot create the folder path fast enough for us in the async call.
                        folderMap.FolderID = this.worksiteFolderID;

                        // Submit all the changes
                        this.Log.Add(Debug.Model.Level.eDebug, "Calling folderMap.Update()...", "FileToWorkSiteOptions::CreateiManFolderRelationship");

                        // The Outlook-side steps below run only after this returns; an exception
                        // here skips the rename, the success flag and the subscription.
                        folderMap.Update();

                        this.Log.Add(Debug.Model.Level.eDebug, "Successfully update folderMap", "FileToWorkSiteOptions::CreateiManFolderRelationship");

                        // Create the link on the Outlook side
                        AppendOutlookFolderSuffix();

                        // Flag we were successful
                        m_bSuccessfullyLinked = true;

                        /* Subscribe for Move Email event post filing */
                        if (_cnt != null)
                        {
                            // The subscription watches the folder named by the entryID argument,
                            // which on a docketing call is the docketing subfolder. The rename
                            // step above always targets the dialog's own folder.
                            NameSpace outlookMapiSession = outlookApp.GetNamespace("MAPI");
                            if (outlookMapiSession != null)
                            {
                                Outlook.MAPIFolder folder = outlookMapiSession.GetFolderFromID(entryID, this.storeID);

                                if (folder != null)
                                {
                                    // The success flag is already set at this point, so an
                                    // exception from the subscription is logged while LINK_SUCCESS
                                    // still reports true.
                                    _cnt.SubscribeItemAdd(folder, folderMap);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                this.Log.Add(Debug.Model.Level.eUnused4,
                            "Error: system exception - " + e.Message,
                            "FileToWorkSiteOptions::CreateiManFolderRelationship");
            }

            this.Log.Add(Debug.Model.Level.eDebug, "Exit CreateiManFolderRelationship",
                            "FileToWorkSiteOptions::CreateiManFolderRelationship");
        }

        /// <summary>
        /// Reflects only the latest CreateiManFolderRelationship call. When CreateLink finds an
        /// existing mapping it makes no such call, so the flag keeps its earlier value; a docketing
        /// creation call overwrites the main folder's result.
        /// </summary>
        public bool LINK_SUCCESS
        {
            get { return m_bSuccessfullyLinked; }
        }

        /// <summary>
        /// Add option -msg[suffix]
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="otherProperties"></param>
        protected void FillOtherProperties(string properties, ref ManStrings otherProperties)
        {
            // Splits the '|'-separated options text and adds each non-empty name=value entry,
            // skipping any entry that contains "message-delete". Entries mentioning
            // email-foldername or email-folderpath go through string.Format with the Outlook
            // folder's name or full path as argument 0. Example: "email-foldername={0}" for a
            // folder named "Clients" becomes "email-foldername=Clients". The folder looked up is
            // always this.folderEntryID, so a mapping built for the docketing subfolder receives
            // the main folder's name and path. Null text adds nothing.
            if (properties != null)
            {
                // Split the "otherProperties"
                string[] props = properties.Split("|".ToCharArray());
                foreach (string prop in props)
                {
                    // Do not add empty strings or none option profile data
                    if (prop.Length > 0 && prop.IndexOf("=") != -1 && prop.Contains("message-delete") == false)
                    {
                        // If strings contains email-foldername, grab the outlook foldername from
                        // the configured entryID record...

                        if (prop.Contains("email-foldername"))
                        {
                            // When the Outlook folder cannot be resolved, the entry is dropped
                            // rather than added with an unfilled placeholder.
                            NameSpace outlookMapiSession = outlookApp.GetNamespace("MAPI");
                            if (outlookMapiSession != null)
                            {
                                Outlook.MAPIFolder folder = outlookMapiSession.GetFolderFromID(this.folderEntryID, this.storeID);

                                if (folder != null)
                                {
                                    String strFolderName = folder.Name;

                                    String strProperty = String.Format(prop, strFolderName);

                                    otherProperties.Add(strProperty);
                                }
                            }
                        }
                        else if (prop.Contains("email-folderpath"))
                        {
                            NameSpace outlookMapiSession = outlookApp.GetNamespace("MAPI");
                            if (outlookMapiSession != null)
                            {
                                Outlook.MAPIFolder folder = outlookMapiSession.GetFolderFromID(this.folderEntryID, this.storeID);

                                if (folder != null)
                                {
                                    String strFolderPath = folder.FullFolderPath;

                                    String strProperty = String.Format(prop, strFolderPath);

                                    otherProperties.Add(strProperty);
                                }
                            }
                        }
                        else
                        {
                            // All other entries are added unchanged, with no formatting applied.
                            otherProperties.Add(prop);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames the dialog's Outlook folder by applying FOLDER_SUFFIX_FORMAT to its current name
        /// and the suffix, unless the name already contains the suffix, so repeated links do not
        /// stack suffixes. For Outlook major version 14 or later, it then sets the custom icon
        /// obtained from the connect object. Icon failures are swallowed and the folder keeps its
        /// default icon.
        /// </summary>
        protected void AppendOutlookFolderSuffix()
        {
            NameSpace outlookMapiSession = outlookApp.GetNamespace("MAPI");
            if (outlookMapiSession != null)
            {
                Outlook.MAPIFolder folder = outlookMapiSession.GetFolderFromID(this.folderEntryID, this.storeID);

                if (folder != null)
                {
                    // Do not add the suffix if suffix already exists..(Detects multiple files requests)
                    if (folder.Name.IndexOf(this.folderSuffix) == -1)
                    {
                        // Format:
                        // Personal Folder (parent)\New Folder{worksite}    (folder name)
                        folder.Name = string.Format(DalvaVel.Constants.FOLDER_SUFFIX_FORMAT, folder.Name, folderSuffix);
                    }

                    string strOutlookVersion = RegistryHandler.OutlookVersion;
                    // Takes the major version before the first '.'. For example, "16.0.0.1234"
                    // gives Substring(0, 2) = "16", which passes the 14 check, while "12.0" gives
                    // 12 and skips the icon.
                    int iVersion = System.Int32.Parse(strOutlookVersion.Substring(0, strOutlookVersion.IndexOf('.')));

                    if (iVersion >= 14)
                    {
                        try
                        {
                            try
                            {
                                // Sets custom folder icon for this Filing folder, if it is not set already
                                stdole.StdPicture ndIcon = (stdole.StdPicture)_cnt.getImages("FolderWorksite");

                                if (ndIcon != null)
                                {
                                    folder.SetCustomIcon(ndIcon);
                                }

                            }
                            catch (System.Exception)
                            {
                                // silently swallow the exception -- will live with default blank icon right now
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a '/'-separated path by walking up from the folder, prepending each folder or
        /// workspace name, then prepending the database name and the server name. Example: folder
        /// Mail inside folder Matters inside workspace W1 (which has no parent), database DB on
        /// server S, gives "S/DB/W1/Matters/Mail". As a side effect it stores the session of the
        /// folder's workspace database in currentlySelectedWorkSiteSession and releases the
        /// workspace and database references it obtained.
        /// </summary>
        protected string CreateFullFolderPath(IManDocumentFolder folder)
        {
            //since we have to go up the folder hierarchy construct the path backwards first
            String folderName = folder.Name;
            IManObject parentObject = folder.Parent;

            while (parentObject != null)
            {
                // Parents of any other type add no name, but the walk still continues through
                // them.
                if (parentObject.ObjectType.ObjectType == imObjectType.imFolder)
                {
                    IManDocumentFolder parentFolderAsDocumentFolder = (IManDocumentFolder)parentObject;

                    if (parentFolderAsDocumentFolder != null)
                    {
                        folderName = parentFolderAsDocumentFolder.Name + "/" + folderName;
                    }
                }
                else if (parentObject.ObjectType.ObjectType == imObjectType.imWorkspace)
                {
                    IManWorkspace parent = (IManWorkspace)parentObject;

                    if (parent != null)
                    {
                        folderName = parent.Name + "/" + folderName;
                    }
                }
                // Each parent is treated as an IManFolder to reach its own Parent; the loop ends
                // when Parent is null.
                IManFolder commonParent = (IManFolder)parentObject;
                if (commonParent != null)
                {
                    parentObject = commonParent.Parent;
                }
                else
                {
                    parentObject = null;
                }
            };

            IManDatabase parentDb = folder.Database;
            if (parentDb != null)
            {
                folderName = parentDb.Name + "/" + folderName;
                IManSession parentSession = parentDb.Session;
                if (parentSession != null)
                {                   
                    folderName = parentSession.ServerName + "/" + folderName;
                }
            }

            IManWorkspace workspace = folder.Workspace;

            if (workspace != null)
            {
                IManDatabase parentDb2 = workspace.Database;

                if (parentDb2 != null)
                {
                    IManSession parentSession2 = parentDb2.Session;

                    if (parentSession2 != null)
                    {
                        // The default-profile button uses this session until the next browse
                        // clears the field or the finalizer releases it.
                        currentlySelectedWorkSiteSession = parentSession2;
                    }

                    Marshal.ReleaseComObject(parentDb2);
                    parentDb2 = null;
                }

                Marshal.ReleaseComObject(workspace);
                workspace = null;
            }

            return folderName;
        }

        /// <summary>
        /// When the user presses F2 while in the filing text box launch the dialog
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F2 in the location text box opens the same flow as the Browse button; returning true
            // keeps the key from reaching the text box.
            if (keyData == Keys.F2 && this.textBoxFileMessages.Focused)
            {
                // Launch the browse dialog when user presses F2
                buttonBrowseWorkSiteFolder_Click(null, null);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shows our weldaVo command interface call from within here...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDefaultEmailProfile_Click(object sender, EventArgs e)
        {
            // Runs the default-email-profile command against one session: the one captured by the
            // last browse when present, otherwise Dms.Session. The command executes only when
            // Update reports CMD_OK. Nothing happens when Dms has no sessions, and exceptions are
            // logged.
            try
            {
                if (this.Dms.Sessions != null && this.Dms.Sessions.Count > 0)
                {
                    //launch the command interface to set the default email profile.
                    Com.Jaldenex.Worksite.iManExt.DefaultEmailProfileCmd cmd = new Com.Jaldenex.Worksite.iManExt.DefaultEmailProfileCmdClass();
                    IManSession session = null;

                    if (currentlySelectedWorkSiteSession != null)
                    {
                        session = currentlySelectedWorkSiteSession;
                    }
                    else
                    {
                        session = this.Dms.Session;
                    }

                    Com.Jaldenex.Worksite.iManExt.ContextItems ctxtEmbedIManSiteUIs = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                    List<DispatchWrapper> nrtSessionsList = new List<DispatchWrapper>();
                    DispatchWrapper[] selectedSessions = null;

                    // Exactly one session is added, so the Count check below always builds a
                    // one-element array.
                    nrtSessionsList.Add(new DispatchWrapper(session));

                    if (nrtSessionsList.Count > 0)
                    {
                        selectedSessions = new DispatchWrapper[nrtSessionsList.Count];
                        nrtSessionsList.CopyTo(selectedSessions);
                    }

                    // The command reads the wrapped session under SelectedNRTSessions and receives
                    // the dialog handle as ParentWindow.
                    ctxtEmbedIManSiteUIs.Add("SelectedNRTSessions", selectedSessions);
                    ctxtEmbedIManSiteUIs.Add("ParentWindow", this.Handle);

                    cmd.Initialize(ctxtEmbedIManSiteUIs);

                    cmd.Update();

                    if (cmd.Status == Com.Jaldenex.Worksite.iManExt.ACommand.Status.CMD_OK)
                    {
                        cmd.Execute();
                    }

                    Marshal.ReleaseComObject(ctxtEmbedIManSiteUIs);
                    ctxtEmbedIManSiteUIs = null;

                    Marshal.ReleaseComObject(cmd);
                    cmd = null;
                }
            }
            catch (System.Exception err)
            {
                this.Log.Add(Debug.Model.Level.eUnused4,
                            "Error: system exception - " + err.Message,
                            "FileToWorkSiteOptions::buttonDefaultEmailProfile_Click");
            }
        }

        /// <summary>
        /// Returns the display name of a folder, a workspace or a shortcut's resolved target.
        /// Shortcut targets of other types, any other object type and any exception (which is
        /// logged) give an empty string.
        /// </summary>
        private string GetTargetFolderName(ref IManObject iManObject)
        {
            string strTargetName = string.Empty;

            try
            {
                switch (iManObject.ObjectType.ObjectType)
                {
                    case imObjectType.imFolderShortcut:
                        IManFolderShortcut iManFolderShortcut = iManObject as IManFolderShortcut;
                        if (iManFolderShortcut != null)
                        {
                            switch (iManFolderShortcut.TargetType.ObjectType)
                            {
                                case imObjectType.imWorkspace:
                                    IManFolder iManTargetFolder = iManFolderShortcut.Resolve();
                                    if (iManTargetFolder != null)
                                    {
                                        IManWorkspace iManWorkspace = (IManWorkspace)iManTargetFolder;
                                        if (iManWorkspace != null)
                                        {
                                            strTargetName = iManWorkspace.Name;
                                        }
                                    }
                                    break;
                                case imObjectType.imFolder:
                                case imObjectType.imWorkFolder:
                                    IManFolder iManTargetFolder1 = iManFolderShortcut.Resolve();
                                    if (iManTargetFolder1 != null)
                                    {
                                        strTargetName = iManTargetFolder1.Name;
                                    }
                                    break;
                            }
                        }
                        break;
                    case imObjectType.imFolder:
                        strTargetName = ((IManFolder)iManObject).Name;
                        break;
                    case imObjectType.imWorkspace:
                        IManWorkspace iManEMFolder = iManObject as IManWorkspace;
                        if (iManEMFolder != null)
                        {
                            strTargetName = iManEMFolder.Name;
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(Debug.Model.Level.eUnused4, "Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage.GetTargetFolderName");
            }

            return strTargetName;
        }

        /// <summary>
        /// Returns true if any of five tests passes: an explicit user ACL with at least Change
        /// right; a group ACL with at least Change right for one of the user's groups; public
        /// default visibility; membership in the NRTADMIN group; or ownership by name, ignoring
        /// case. A null argument is logged and gives false, and so does any exception.
        /// </summary>
        private bool IsTargetAccessible(ref IManObject iManObject, ref IManUser iManUser)
        {
            bool bIsAccessible = false;
            bool bUserInACL = false;
            bool bUserInACLViaGroup = false;
            bool bTargetPublic = false;
            bool bIsAdminMember = false;
            bool bIsTargetOwner = false;

            try
            {
                if (iManObject == null)
                {
                    Log.Add(Debug.Model.Level.eError, "Error: Invalid argument passed: iManObject", "FileToWorkSiteOptions.IsTargetAccessible");
                }
                else if (iManUser == null)
                {
                    Log.Add(Debug.Model.Level.eError, "Error: Invalid argument passed: iManUser", "FileToWorkSiteOptions.IsTargetAccessible");
                }
                else
                {
                    IManFolder iManFolder = (IManFolder)iManObject;
                    if (iManFolder == null)
                    {
                        Log.Add(Debug.Model.Level.eError, "Error: Failed to cast iManObjct to IManFolder", "FileToWorkSiteOptions.IsTargetAccessible");
                    }
                    else
                    {
                        // Records whether the user appears in the user ACLs at all, whatever right
                        // that entry grants.
                        bool bUserACL = false;

                        //First check whether the user has explicit permissions to save under the target folder
                        foreach (IManUserACL userAcl in iManFolder.Security.UserACLs)
                        {
                            if (userAcl.User.Name == iManUser.Name)
                            {
                                bUserACL = true;
                                // Rights are compared as integers, so any right whose enum value
                                // is at or above imSecRightChange counts as write access.
                                if ((int)imSecurityRight.imSecRightChange <= (int)userAcl.Right)
                                {
                                    bUserInACL = true;
                                    break;
                                }
                            }
                        }

                        //If the filing user does not have explicit permissions to save under the target folder...check groups
                        if (!bUserACL)
                        {
                            //Iterate through the list of group ACls on the filing folder going thru the current ACL...
                            foreach (IManGroupACL groupAcl in iManFolder.Security.GroupACLs)
                            {
                                //Within this ACL entry, does the current user belong to the group?
                                foreach (IManGroup group in iManUser.Groups)
                                {
                                    // Groups are consulted only when the user has no user ACL
                                    // entry. A user listed with a right below Change skips this
                                    // loop entirely, so a read-only user entry blocks access
                                    // through a group with Change right, leaving only the public,
                                    // admin and owner tests.
                                    if (group.Name == groupAcl.Group.Name)
                                    {
                                        //Yes, does the group to which the user belongs have write permissions
                                        if ((int)imSecurityRight.imSecRightChange <= (int)groupAcl.Right)
                                        {
                                            //all is well user C is in the user ACL...indirectly via his membership in the group
                                            bUserInACLViaGroup = true;
                                        }
                                    }
                                }
                            }
                        }

                        //Check if target security type is Private public in which user has permissions
                        bTargetPublic = (imSecurityType.imSecPublic == iManFolder.Security.DefaultVisibility);

                        //Check membership inadmin group
                        try
                        {
                            IManGroup pAdminGroup = null;
                            // A null result and an exception from ItemByName both count as not
                            // being a member.
                            pAdminGroup = iManUser.Groups.ItemByName("NRTADMIN");
                            bIsAdminMember = (null != pAdminGroup);
                        }
                        catch
                        {
                            bIsAdminMember = false;
                        }

                        //Check if owner
                        if (0 == string.Compare(iManFolder.Owner.Name, iManUser.Name, true))
                        {
                            // The owner comparison ignores case (the true argument), unlike the
                            // ACL name checks above, which use exact string equality.
                            bIsTargetOwner = true;
                        }
                    }
                }

                bIsAccessible = (bUserInACL || bUserInACLViaGroup || bTargetPublic
                        || bIsAdminMember || bIsTargetOwner);
            }
            catch (System.Exception ex)
            {
                bIsAccessible = false;
                Log.Add(Debug.Model.Level.eUnused4, "Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteOptions.IsTargetAccessible");
            }

            return bIsAccessible;
        }

        /// <summary>
        /// Browse button pressed, ask the core to allow the user to select a workspace,
        /// nrtfolder, or nrtfoldershortcut only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBrowseWorkSiteFolder_Click(object sender, EventArgs e)
        {
            // Lets the user pick the DMS destination and records it in the text box and selection
            // fields. It requires a DMS user for the mailbox owner, then runs the browse command
            // over every open session, limited to single selection. For a workspace or a shortcut
            // to one, the workspace's default email folder becomes the destination; a folder or a
            // folder shortcut is used as is. Each destination needs Change or Delete access and
            // permission to change profile definitions; otherwise a warning is shown and nothing
            // is recorded.
            try
            {
                // Runs the owner lookup synchronously. If the background task started in Load
                // still holds MailboxOwnerLock, this call waits for it and then finds the name
                // already set.
                InitWorkUserDetails();

                if (string.IsNullOrEmpty(this.WorkUserForMailboxOwner))
                {
                    string Message1 = Resources.IncompleteAccountWarningSelf;

                    // The self wording is used only for a primary or archive mailbox. A delegate
                    // mailbox, and the unknown type left when no store matched, both get the
                    // delegate text with the owner name filled in twice; that name is empty in the
                    // unknown case.
                    if (MailboxTypes.PrimaryOrArchiveMailbox != this.MailboxType)
                    {
                        Message1 = string.Format(Resources.IncompleteAccountWarningDelegate, this.MailboxOwnerName, this.MailboxOwnerName);
                    }

                    MessageBox.Show(this, Message1, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Cleared so that the default-profile button falls back to Dms.Session unless this
                // browse captures a new session through CreateFullFolderPath.
                currentlySelectedWorkSiteSession = null;

                //Check to see if the admin user has cached the database.
                if (this.Dms.Sessions != null && this.Dms.Sessions.Count > 0)
                {
                    if (this.Dms.Sessions.Count > 0)
                    {
                        IManBrowseCmd cmdFileBrowse = new IManBrowseCmdClass();

                        Com.Jaldenex.Worksite.iManExt.ContextItems ctxtEmbedIManSiteUIs = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                        List<DispatchWrapper> nrtSessionsList = new List<DispatchWrapper>();
                        DispatchWrapper[] selectedSessions = null;

                        // Every open session is offered to the picker, whereas the default-profile
                        // command receives only one.
                        foreach (IManSession session in this.Dms.Sessions)
                        {
                            nrtSessionsList.Add(new DispatchWrapper(session));
                        }

                        if (nrtSessionsList.Count > 0)
                        {
                            selectedSessions = new DispatchWrapper[nrtSessionsList.Count];
                            nrtSessionsList.CopyTo(selectedSessions);
                        }

                        ctxtEmbedIManSiteUIs.Add("SelectedNRTSessions", selectedSessions);
                        ctxtEmbedIManSiteUIs.Add("Refresh", false);

                        // Only these three object types are selectable, matching the three cases
                        // of the switch below.
                        int[] objectTypes = { (int)imObjectType.imWorkspace, (int)imObjectType.imFolderShortcut, (int)imObjectType.imFolder };
                        ctxtEmbedIManSiteUIs.Add("ParentWindow", this.Handle);
                        ctxtEmbedIManSiteUIs.Add("IManExt2.BrowseCmd.SelectableObjectTypes", objectTypes);
                        ctxtEmbedIManSiteUIs.Add("IManExt2.BrowseCmd.WindowTitle", Resources.titleSelectDestination);
                        // With single selection, only objectArray[0] is read below.
                        ctxtEmbedIManSiteUIs.Add("IManExt2.MultiFileSelection", false);
                        ctxtEmbedIManSiteUIs.Add("IManExt.ShowReadWriteFoldersOnly", true);
                        cmdFileBrowse.Initialize(ctxtEmbedIManSiteUIs);

                        cmdFileBrowse.Update();

                        if (cmdFileBrowse.Status == ACommand.Status.CMD_OK)
                        {
                            cmdFileBrowse.Execute();

                            // After Execute, the IManExt.Refresh context item is read as a bool. A
                            // true value leads to reading the selection, while false leaves every
                            // field untouched.
                            bool bCancel = (bool)ctxtEmbedIManSiteUIs.Item("IManExt.Refresh");

                            if (bCancel)
                            {
                                // OK is enabled as soon as the picker returns true, before the
                                // selection is validated below.
                                buttonOK.Enabled = true;

                                // See what we have selected...
                                object[] objectArray = (object[])ctxtEmbedIManSiteUIs.Item("IManExt2.BrowseCmd.SelectedObjects");
                                if (objectArray != null)
                                {
                                    // Only the first selected object is used; a value that is not
                                    // an IManObject leaves everything unchanged.
                                    IManObject iManObject = objectArray[0] as IManObject;
                                    if (iManObject != null)
                                    {
                                        switch (iManObject.ObjectType.ObjectType)
                                        {
                                            case imObjectType.imFolderShortcut:
                                                IManFolderShortcut iManFolderShortcut = iManObject as IManFolderShortcut;
                                                if (iManFolderShortcut != null)
                                                {
                                                    switch (iManFolderShortcut.TargetType.ObjectType)
                                                    {
                                                        // A shortcut to a workspace is resolved and checked
                                                        // like a selected workspace. The default-folder
                                                        // command, however, receives the shortcut object
                                                        // itself under DestinationObject.
                                                        case imObjectType.imWorkspace:
                                                            IManFolder iManTargetFolder = iManFolderShortcut.Resolve();
                                                            if (iManTargetFolder != null)
                                                            {
                                                                IManWorkspace iManWorkspace = (IManWorkspace)iManTargetFolder;
                                                                if (iManWorkspace != null)
                                                                {
                                                                    // Only Change or Delete effective access passes; any
                                                                    // other value, such as read-only, leads to the
                                                                    // permission warning.
                                                                    AccessRight accessRight = iManWorkspace.EffectiveAccess;

                                                                    // This is user read/write bit
                                                                    if (accessRight == AccessRight.imFrChange || accessRight == AccessRight.imFrDelete)
                                                                    {
                                                                        // The database must also allow changing profile
                                                                        // definitions before the selection is accepted.
                                                                        if (iManWorkspace.Database != null && iManWorkspace.Database.IsOperationAllowed(imDatabaseOperation.imDBOpChangeProfileDefinitions))
                                                                        {
                                                                            const string destObjectKey = @"DestinationObject";
                                                                            const string destFolderKey = @"NewDestinationObject";

                                                                            // The command takes the selection under
                                                                            // DestinationObject and returns the folder to file
                                                                            // into under NewDestinationObject. If reading that
                                                                            // item throws, destinationFolder stays null and
                                                                            // nothing is recorded.
                                                                            GetDefaultEmailFolderCmd cmd = new GetDefaultEmailFolderCmdClass();
                                                                            Com.Jaldenex.Worksite.iManExt.ContextItems ctx = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                                                                            ctx.Add(destObjectKey, iManObject);

                                                                            cmd.Initialize(ctx as Interop.quadeZo.IContextItems);
                                                                            cmd.Update();
                                                                            cmd.Execute();

                                                                            object destinationFolder = null;

                                                                            try
                                                                            {
                                                                                destinationFolder = ctx.Item(destFolderKey);
                                                                            }
                                                                            catch
                                                                            {
                                                                            }

                                                                            if (destinationFolder != null)
                                                                            {
                                                                                IManFolder defaultFolder = (IManFolder)destinationFolder;
                                                                                if (defaultFolder != null)
                                                                                {
                                                                                    // Builds the tooltip path and, as a side effect,
                                                                                    // captures the folder's session for the
                                                                                    // default-profile button.
                                                                                    tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)defaultFolder);

                                                                                    IManDatabase iManDB = defaultFolder.Database;

                                                                                    string strTargetName = string.Empty;

                                                                                    IManFolder parentFolder = defaultFolder.Parent;

                                                                                    if (parentFolder != null)
                                                                                    {
                                                                                        // "..." marks a folder nested below another folder.
                                                                                        // Example: in workspace W1, a default folder Email
                                                                                        // directly under W1 shows "W1/Email", while Email
                                                                                        // inside another folder shows "W1.../Email". The
                                                                                        // database name replaces the workspace name when the
                                                                                        // workspace is null.
                                                                                        if (parentFolder.ObjectType.ObjectType == imObjectType.imFolder)
                                                                                        {
                                                                                            // Some sub folder

                                                                                            strTargetName = string.Format("{0}.../{1}",
                                                                                                (iManWorkspace != null) ? iManWorkspace.Name : iManDB.Name,
                                                                                                defaultFolder.Name);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Doc app root folder

                                                                                            strTargetName = string.Format("{0}/{1}",
                                                                                                (iManWorkspace != null) ? iManWorkspace.Name : iManDB.Name,
                                                                                                defaultFolder.Name);
                                                                                        }

                                                                                        Marshal.ReleaseComObject(parentFolder);
                                                                                        parentFolder = null;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        strTargetName = string.Format("{0}/{1}",
                                                                                                (iManWorkspace != null) ? iManWorkspace.Name : iManDB.Name,
                                                                                                defaultFolder.Name);
                                                                                    }

                                                                                    if (iManDB != null)
                                                                                    {
                                                                                        Marshal.ReleaseComObject(iManDB);
                                                                                        iManDB = null;
                                                                                    }

                                                                                    // The text box shows the short name and its Tag
                                                                                    // holds the object ID. The fields below are what
                                                                                    // CreateiManFolderRelationship and getDatabase read
                                                                                    // later.
                                                                                    textBoxFileMessages.Text = strTargetName;
                                                                                    textBoxFileMessages.Tag = defaultFolder.ObjectID;

                                                                                    //Set these variables as well to avoid later callbacks to DMS
                                                                                    this.worksiteFolderName = strTargetName;
                                                                                    this.worksiteObjectMoniker = defaultFolder.ObjectID;
                                                                                    this.worksiteFolderID = defaultFolder.FolderID;
                                                                                    this.worksiteServerName = defaultFolder.Database.Session.ServerName;
                                                                                }

                                                                                Marshal.ReleaseComObject(defaultFolder);
                                                                                defaultFolder = null;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            //should never get here...but who knows...ever the suspicious kind, 
                                                                            var msg = string.Format(Resources.FolderPermissionWarningMessage, iManWorkspace.Name);
                                                                            // The warning names the workspace and focus returns
                                                                            // to the location box; the text box and selection
                                                                            // fields keep their previous values.
                                                                            MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                            this.textBoxFileMessages.Focus();
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        //should never get here...but who knows...ever the suspicious kind, 
                                                                        var msg = string.Format(Resources.FolderPermissionWarningMessage, iManWorkspace.Name);
                                                                        MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                        this.textBoxFileMessages.Focus();
                                                                    }
                                                                }
                                                                // The resolved workspace and target are released
                                                                // whether or not the selection was accepted; the
                                                                // shortcut itself is released after the inner
                                                                // switch.
                                                                Marshal.ReleaseComObject(iManWorkspace);
                                                                iManWorkspace = null;
                                                                Marshal.ReleaseComObject(iManTargetFolder);
                                                                iManTargetFolder = null;
                                                            }
                                                            break;
                                                        case imObjectType.imFolder:
                                                        case imObjectType.imWorkFolder:

                                                            // A shortcut to a folder or work folder uses the
                                                            // resolved folder directly, with no
                                                            // default-email-folder lookup.
                                                            IManFolder iManTargetFolder1 = iManFolderShortcut.Resolve();
                                                            if (iManTargetFolder1 != null)
                                                            {
                                                                // Since we can always read a folder if it got selected, no need to worry about read rights or write rights...
                                                                AccessRight accessRight = iManTargetFolder1.EffectiveAccess;
                                                                if (accessRight == AccessRight.imFrChange || accessRight == AccessRight.imFrDelete)
                                                                {
                                                                    if (iManTargetFolder1.Database != null && iManTargetFolder1.Database.IsOperationAllowed(imDatabaseOperation.imDBOpChangeProfileDefinitions))
                                                                    {
                                                                        //Fill the tooltipFullFolderPath string that contains the full path for the selected folder
                                                                        //This will be used to pop up the tooltip on mouse hover event

                                                                        tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)iManTargetFolder1);

                                                                        IManWorkspace parentWorkspace = null;
                                                                        try
                                                                        {
                                                                            // Workspace and Database are each read in their own
                                                                            // try, so a folder without a workspace still gets a
                                                                            // display name from its database.
                                                                            parentWorkspace = iManTargetFolder1.Workspace;
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        IManDatabase iManDB = null;
                                                                        try
                                                                        {
                                                                            iManDB = iManTargetFolder1.Database;
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        string strTargetName = string.Empty;

                                                                        // The display-name rule is the same as in the
                                                                        // workspace branch: "..." appears only when the
                                                                        // parent is itself a folder.
                                                                        IManFolder parentFolder = iManTargetFolder1.Parent;

                                                                        if (parentFolder != null)
                                                                        {
                                                                            if (parentFolder.ObjectType.ObjectType == imObjectType.imFolder)
                                                                            {
                                                                                // Some sub folder

                                                                                strTargetName = string.Format("{0}.../{1}",
                                                                                    (parentWorkspace != null) ? parentWorkspace.Name : iManDB.Name,
                                                                                    iManTargetFolder1.Name);
                                                                            }
                                                                            else
                                                                            {
                                                                                // Doc app root folder

                                                                                strTargetName = string.Format("{0}/{1}",
                                                                                    (parentWorkspace != null) ? parentWorkspace.Name : iManDB.Name,
                                                                                    iManTargetFolder1.Name);
                                                                            }

                                                                            Marshal.ReleaseComObject(parentFolder);
                                                                            parentFolder = null;
                                                                        }
                                                                        else
                                                                        {
                                                                            strTargetName = string.Format("{0}/{1}",
                                                                                            (parentWorkspace != null) ? parentWorkspace.Name : iManDB.Name,
                                                                                            iManTargetFolder1.Name);
                                                                        }

                                                                        if (iManDB != null)
                                                                        {
                                                                            Marshal.ReleaseComObject(iManDB);
                                                                            iManDB = null;
                                                                        }

                                                                        if (parentWorkspace != null)
                                                                        {
                                                                            Marshal.ReleaseComObject(parentWorkspace);
                                                                            parentWorkspace = null;
                                                                        }

                                                                        textBoxFileMessages.Text = strTargetName;
                                                                        textBoxFileMessages.Tag = iManTargetFolder1.ObjectID;

                                                                        //Set these variables as well to avoid later callbacks to DMS
                                                                        this.worksiteFolderName = strTargetName;
                                                                        this.worksiteObjectMoniker = iManTargetFolder1.ObjectID;
                                                                        this.worksiteFolderID = iManTargetFolder1.FolderID;
                                                                        this.worksiteServerName = iManTargetFolder1.Database.Session.ServerName;
                                                                    }
                                                                    else
                                                                    {
                                                                        //should never get here...but who knows...ever the suspicious kind, 
                                                                        var msg = string.Format(Resources.FolderPermissionWarningMessage, iManTargetFolder1.Name);
                                                                        MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                        this.textBoxFileMessages.Focus();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    //should never get here...but who knows...ever the suspicious kind, 
                                                                    var msg = string.Format(Resources.FolderPermissionWarningMessage, iManTargetFolder1.Name);
                                                                    MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                    this.textBoxFileMessages.Focus();
                                                                }
                                                                Marshal.ReleaseComObject(iManTargetFolder1);
                                                                iManTargetFolder1 = null;
                                                            }
                                                            break;
                                                    }
                                                    Marshal.ReleaseComObject(iManFolderShortcut);
                                                    iManFolderShortcut = null;
                                                }
                                                break;
                                            // A directly selected workspace follows the same steps
                                            // as a shortcut to a workspace, with the workspace
                                            // itself passed as DestinationObject.
                                            case imObjectType.imWorkspace:
                                                IManWorkspace iManEMFolder = iManObject as IManWorkspace;
                                                if (iManEMFolder != null)
                                                {
                                                    // Since we can always read a folder if it got selected, no need to worry about read rights or write rights...
                                                    AccessRight accessRight = iManEMFolder.EffectiveAccess;

                                                    // This is user read/write bit
                                                    if (accessRight == AccessRight.imFrChange || accessRight == AccessRight.imFrDelete)
                                                    {
                                                        if (iManEMFolder.Database != null && iManEMFolder.Database.IsOperationAllowed(imDatabaseOperation.imDBOpChangeProfileDefinitions))
                                                        {
                                                            const string destObjectKey = @"DestinationObject";
                                                            const string destFolderKey = @"NewDestinationObject";

                                                            GetDefaultEmailFolderCmd cmd = new GetDefaultEmailFolderCmdClass();
                                                            Com.Jaldenex.Worksite.iManExt.ContextItems ctx = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                                                            ctx.Add(destObjectKey, iManObject);

                                                            cmd.Initialize(ctx as Interop.quadeZo.IContextItems);
                                                            cmd.Update();
                                                            cmd.Execute();

                                                            object destinationFolder = null;

                                                            try
                                                            {
                                                                destinationFolder = ctx.Item(destFolderKey);
                                                            }
                                                            catch
                                                            {
                                                            }

                                                            if (destinationFolder != null)
                                                            {
                                                                IManFolder defaultFolder = (IManFolder)destinationFolder;
                                                                if (defaultFolder != null)
                                                                {
                                                                    tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)defaultFolder);

                                                                    IManDatabase iManDB = defaultFolder.Database;

                                                                    string strTargetName = string.Empty;

                                                                    IManFolder parentFolder = defaultFolder.Parent;

                                                                    if (parentFolder != null)
                                                                    {
                                                                        if (parentFolder.ObjectType.ObjectType == imObjectType.imFolder)
                                                                        {
                                                                            // Some sub folder

                                                                            strTargetName = string.Format("{0}.../{1}",
                                                                                (iManEMFolder != null) ? iManEMFolder.Name : iManDB.Name,
                                                                                defaultFolder.Name);
                                                                        }
                                                                        else
                                                                        {
                                                                            // Doc app root folder

                                                                            strTargetName = string.Format("{0}/{1}",
                                                                                (iManEMFolder != null) ? iManEMFolder.Name : iManDB.Name,
                                                                                defaultFolder.Name);
                                                                        }

                                                                        Marshal.ReleaseComObject(parentFolder);
                                                                        parentFolder = null;
                                                                    }
                                                                    else
                                                                    {
                                                                        strTargetName = string.Format("{0}/{1}",
                                                                                (iManEMFolder != null) ? iManEMFolder.Name : iManDB.Name,
                                                                                defaultFolder.Name);
                                                                    }

                                                                    if (iManDB != null)
                                                                    {
                                                                        Marshal.ReleaseComObject(iManDB);
                                                                        iManDB = null;
                                                                    }

                                                                    textBoxFileMessages.Text = strTargetName;
                                                                    textBoxFileMessages.Tag = defaultFolder.ObjectID;

                                                                    //Set these variables as well to avoid later callbacks to DMS
                                                                    this.worksiteFolderName = strTargetName;
                                                                    this.worksiteObjectMoniker = defaultFolder.ObjectID;
                                                                    this.worksiteFolderID = defaultFolder.FolderID;
                                                                    this.worksiteServerName = defaultFolder.Database.Session.ServerName;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            //should never get here...but who knows...ever the suspicious kind, 
                                                            var msg = string.Format(Resources.FolderPermissionWarningMessage, iManEMFolder.Name);
                                                            MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            this.textBoxFileMessages.Focus();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //should never get here...but who knows...ever the suspicious kind, 
                                                        var msg = string.Format(Resources.FolderPermissionWarningMessage, iManEMFolder.Name);
                                                        MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        this.textBoxFileMessages.Focus();
                                                    }

                                                    Marshal.ReleaseComObject(iManEMFolder);
                                                    iManEMFolder = null;
                                                }
                                                break;
                                            // A directly selected folder follows the same steps as
                                            // a shortcut to a folder, without any resolve step.
                                            case imObjectType.imFolder:
                                                IManDocumentFolder iManDocumentFolder = iManObject as IManDocumentFolder;

                                                if (iManDocumentFolder != null)
                                                {
                                                    // Since we can always read a folder if it got selected, no need to worry about read rights or write rights...
                                                    AccessRight accessRight = iManDocumentFolder.EffectiveAccess;

                                                    // This is user read/write bit
                                                    if (accessRight == AccessRight.imFrChange || accessRight == AccessRight.imFrDelete)
                                                    {
                                                        if (iManDocumentFolder.Database != null && iManDocumentFolder.Database.IsOperationAllowed(imDatabaseOperation.imDBOpChangeProfileDefinitions))
                                                        {
                                                            //Fill the tooltipFullFolderPath string that contains the full path for the selected folder
                                                            //This will be used to pop up the tooltip on mouse hover event

                                                            tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)iManDocumentFolder);

                                                            IManWorkspace parentWorkspace = null;
                                                            try
                                                            {
                                                                parentWorkspace = iManDocumentFolder.Workspace;
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            IManDatabase iManDB = null;
                                                            try
                                                            {
                                                                iManDB = iManDocumentFolder.Database;
                                                            }
                                                            catch
                                                            {
                                                            }

                                                            string strTargetName = string.Empty;

                                                            IManFolder parentFolder = iManDocumentFolder.Parent;

                                                            if (parentFolder != null)
                                                            {
                                                                if (parentFolder.ObjectType.ObjectType == imObjectType.imFolder)
                                                                {
                                                                    // Some sub folder

                                                                    strTargetName = string.Format("{0}.../{1}",
                                                                        (parentWorkspace != null) ? parentWorkspace.Name : iManDB.Name,
                                                                        iManDocumentFolder.Name);
                                                                }
                                                                else
                                                                {
                                                                    // Doc app root folder

                                                                    strTargetName = string.Format("{0}/{1}",
                                                                        (parentWorkspace != null) ? parentWorkspace.Name : iManDB.Name,
                                                                        iManDocumentFolder.Name);
                                                                }

                                                                Marshal.ReleaseComObject(parentFolder);
                                                                parentFolder = null;
                                                            }
                                                            else
                                                            {
                                                                strTargetName = string.Format("{0}/{1}",
                                                                    (parentWorkspace != null) ? parentWorkspace.Name : iManDB.Name,
                                                                    iManDocumentFolder.Name);
                                                            }

                                                            if (iManDB != null)
                                                            {
                                                                Marshal.ReleaseComObject(iManDB);
                                                                iManDB = null;
                                                            }

                                                            if (parentWorkspace != null)
                                                            {
                                                                Marshal.ReleaseComObject(parentWorkspace);
                                                                parentWorkspace = null;
                                                            }

                                                            textBoxFileMessages.Text = strTargetName;
                                                            textBoxFileMessages.Tag = iManDocumentFolder.ObjectID;

                                                            //Set these variables as well to avoid later callbacks to DMS
                                                            this.worksiteFolderName = strTargetName;
                                                            this.worksiteObjectMoniker = iManDocumentFolder.ObjectID;
                                                            this.worksiteFolderID = iManDocumentFolder.FolderID;
                                                            this.worksiteServerName = iManDocumentFolder.Database.Session.ServerName;
                                                        }
                                                        else
                                                        {
                                                            //should never get here...but who knows...ever the suspicious kind, 
                                                            var msg = string.Format(Resources.FolderPermissionWarningMessage, iManDocumentFolder.Name);
                                                            MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            this.textBoxFileMessages.Focus();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //should never get here...but who knows...ever the suspicious kind, 
                                                        var msg = string.Format(Resources.FolderPermissionWarningMessage, iManDocumentFolder.Name);
                                                        MessageBox.Show(msg, Resources.WorkSite_SubMenu_Caption,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        this.textBoxFileMessages.Focus();
                                                    }

                                                    Marshal.ReleaseComObject(iManDocumentFolder);
                                                    iManDocumentFolder = null;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        if (ctxtEmbedIManSiteUIs != null)
                        {
                            Marshal.ReleaseComObject(ctxtEmbedIManSiteUIs);
                            ctxtEmbedIManSiteUIs = null;
                        }
                        if (cmdFileBrowse != null)
                        {
                            Marshal.ReleaseComObject(cmdFileBrowse);
                            cmdFileBrowse = null;
                        }
                    }
                }
            }
            catch (AccessViolationException err1)
            {
                // Access violations are logged with their stack trace; all other exceptions below
                // are logged with their message only.
                this.Log.Add(Debug.Model.Level.eUnused4,
                            "Exception: " + err1.Message + err1.StackTrace,
                            "FileToWorkSiteOptions::buttonBrowseWorkSiteFolder_Click");
            }
            catch (System.Exception err)
            {
                this.Log.Add(Debug.Model.Level.eUnused4,
                            "Error: system exception - " + err.Message,
                            "FileToWorkSiteOptions::buttonBrowseWorkSiteFolder_Click");
            }
        }

        /// <summary>
        /// Shows the full path from the last accepted selection as a tooltip anchored to the
        /// location text box, which itself holds only the short name.
        /// </summary>
        private void FileToWorkSiteOptions_MouseHover(object sender, EventArgs e)
        {
            //tooltipFullFolderPath contains the full path to the selected folder
            if (tooltipFullFolderPath != "")
            {
                ToolTiptoolTipfileMessages.Show(tooltipFullFolderPath, this.textBoxFileMessages);
            }
        }

        /// <summary>
        /// Links the dialog's Outlook folder, either from OK or programmatically with automation
        /// true. In automation mode the overrides and an IManFolder destination replace the dialog
        /// state; a destination of another type keeps the browse selection. A mapping is created
        /// only when the folder has none, so an existing link stays unchanged. When the docketing
        /// checkbox is checked, a docketing subfolder gets its own mapping with PR_CUSTOM25. The
        /// cursor is restored in finally, and any exception is swallowed.
        /// </summary>
        public void CreateLink(bool automation = false, object destinationFolder = null, bool leaveMessagesInOutlookAfterFiling = false, bool fileAsPrivate = false)
        {
            var _cursor = this.Cursor;

            this.Cursor = Cursors.WaitCursor;

            try
            {
                Outlook.Application outlook = null;

                if (automation == true)
                {
                    // These fields persist on the instance, so a later non-automation call on the
                    // same dialog still sees them.
                    _automation = automation;
                    _leaveMessagesInOutlookAfterFiling = leaveMessagesInOutlookAfterFiling;
                    _fileAsPrivate = fileAsPrivate;

                    IManFolder folder = destinationFolder as IManFolder;
                    if (folder != null)
                    {
                        this.worksiteFolderID = folder.FolderID;
                        this.worksiteFolderName = folder.Name;
                        this.worksiteObjectMoniker = folder.ObjectID;
                    }
                }

                /* Create weldaVo Folder relationship */
                if (!IsFolderMappingExists(this.folderEntryID))
                {
                    this.CreateiManFolderRelationship(this.folderEntryID);
                }

                outlook = this.outlookApp;

                /* Create docketing system folder for the folder created. */
                if (checkBoxNotifyDocketingSystem.Checked == true && outlookApp != null)
                {
                    // Look up the linked Outlook folder by its entryid
                    Outlook.MAPIFolder folder = this.outlookApp.Session.GetFolderFromID(this.folderEntryID, this.storeID);

                    // When the main mapping was just created, AppendOutlookFolderSuffix has
                    // already renamed this folder, so the subfolder name includes the suffix. For
                    // a folder now named N, the new subfolder is named N + " [Docketing] ",
                    // trailing space included.
                    if (folder != null)
                    {
                        // Create docketingsystem folder
                        Outlook.MAPIFolder docketingSystemFolder = folder.Folders.Add(folder.Name + " [Docketing] ", Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                        if (docketingSystemFolder != null)
                        {
                            // Check and create the folder mapping for the docketing system folder
                            String docketingFolderEntryID = docketingSystemFolder.EntryID;

                            // Create the weldaVo mapping for the folder we just created
                            if (!IsFolderMappingExists(docketingFolderEntryID))
                            {
                                // bAddCustom25 is true for both create and update, so PR_CUSTOM25
                                // carries the checkbox state when docketing is enabled in the
                                // registry. The create call also overwrites LINK_SUCCESS with the
                                // docketing result.
                                this.CreateiManFolderRelationship(docketingFolderEntryID, true);
                            }
                            else
                            {
                                this.UpdateiManFolderRelationship(docketingFolderEntryID, true);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.Cursor = _cursor;
            }
        }

        /// <summary>
        /// Empty location text blocks linking with a warning; any other text proceeds to CreateLink
        /// with the interactive defaults.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Validate user was asked to create the document if not, tell him to do so
            if (this.textBoxFileMessages.Text == "")
            {
                MessageBox.Show(Resources.msgSelectFilingLocation2, Resources.WorkSite_SubMenu_Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.CreateLink();
        }

        /// <summary>
        /// Each checkbox handler copies its state into folderFilingOptions, which is serialised
        /// only when a mapping is written, so the state at the time of linking is what counts.
        /// </summary>
        private void checkBoxFileMessages_CheckedChanged(object sender, EventArgs e)
        {
            this.folderFilingOptions.FileMessagesAsPrivate = checkBoxFileMessages.Checked;
        }

        private void checkBoxLeaveMessage_CheckedChanged(object sender, EventArgs e)
        {
            this.folderFilingOptions.LeaveMessagesInOutlook = checkBoxLeaveMessage.Checked;
        }

        private void checkBoxOnlyFileMessages_CheckedChanged(object sender, EventArgs e)
        {
            this.folderFilingOptions.FileExternalPartiesMessages = checkBoxOnlyFileMessages.Checked;
        }

        /// <summary>
        /// Applies registry presets to the checkboxes, sets up F1 help, shows the docketing option
        /// when enabled and starts the background owner lookup. Setting Checked fires the handlers
        /// wired in the constructor only when the value changes. A true preset therefore reaches
        /// folderFilingOptions, while a false preset leaves it untouched.
        /// </summary>
        private void FileToWorkSiteOptions_Load(object sender, EventArgs e)
        {
            // Preset the default filing choice to use...
            checkBoxLeaveMessage.Checked = RegistryHandler.getLeaveMessagesAferFiling();

            // F1 context help
            if (installationDirectory != "")
            {
                // The help file path is the installation folder followed by EMM.chm; the same path
                // is built in the help-button handler.
                string helpFile = string.Format(@"{0}\EMM.chm", installationDirectory);
                helpProvider1.HelpNamespace = helpFile;
                helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
                helpProvider1.SetHelpKeyword(this, "/Create_a_New_Outlook_Folder_and_Make_It_a_Filing_Folder.htm");
            }

            if (RegistryHandler.getFileAsPrivateState() == false)
            {
                // A false file-as-private state hides the checkbox and leaves the option unset;
                // otherwise EnableFileAsPrivate decides whether it starts checked.
                checkBoxFileMessages.Visible = false;
            }
            else if (RegistryHandler.EnableFileAsPrivate())
            {
                checkBoxFileMessages.Checked = true;
            }

            if (RegistryHandler.getEnableDocketingSystem())
            {
                // This only ever makes the docketing checkbox visible, so its designer visibility
                // applies when docketing is disabled.
                checkBoxNotifyDocketingSystem.Visible = true;
            }

            /* Initailize the worksite user from email */
            InitWorkUserDetailsAsyn();
        }

        /// <summary>
        /// Fire-and-forget async void. Load returns at once while the owner lookup runs on a
        /// thread-pool thread, and InitWorkUserDetails catches exceptions raised by the lookup
        /// itself.
        /// </summary>
        private async void InitWorkUserDetailsAsyn()
        {
            await Task.Run(() => { this.InitWorkUserDetails(); });
        }

        /// <summary>
        /// Resolves the mailbox owner's display name, then that owner's DMS user from the owner's
        /// addresses, while holding MailboxOwnerLock. The work runs only while MailboxOwnerName is
        /// empty. Once a pass finds an owner, later calls return at once, even if no DMS user was
        /// found, and WorkUserForMailboxOwner then stays empty for the dialog's life. If no owner
        /// was found, the next call tries again.
        /// </summary>
        private void InitWorkUserDetails()
        {
            Log.Add(Debug.Model.Level.eDebug, "Enter", "FileToWorkSiteOptions.InitWorkUserDetails");
            try
            {
                lock (this.MailboxOwnerLock)
                {
                    if (string.IsNullOrEmpty(this.MailboxOwnerName))
                    {
                        List<string> sAddresses = new List<string>();
                        // The owner lookup fills sAddresses and the user lookup consumes it; an
                        // empty list gives an empty user name.
                        this.MailboxOwnerName = getMailBoxOwner(this.storeID, ref sAddresses);
                        this.WorkUserForMailboxOwner = GetWorkSitUserForEmailAddress(ref sAddresses);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(Debug.Model.Level.eUnused4, ex.ToString(), "FileToWorkSiteOptions.InitWorkUserDetails");
            }

            Log.Add(Debug.Model.Level.eDebug, "Exit", "FileToWorkSiteOptions.InitWorkUserDetails");
        }

        /// <summary>
        /// Replacing this after construction changes the object used by getDatabase,
        /// IsFolderMappingExists, the user lookup and the browse flow.
        /// </summary>
        public DMS DMS
        {
            get { return this.Dms; }
            set { this.Dms = value; }
        }

        /// <summary>
        /// UnknownMailboxType is the zero value a form holds before getMailBoxOwner classifies the
        /// store; the browse warning treats it like a delegate mailbox.
        /// </summary>
        private enum MailboxTypes
        {
            UnknownMailboxType = 0,
            PrimaryOrArchiveMailbox,
            DelegageMailbox
        }

        /// <summary>
        /// Opens the same topic and EMM.chm path that Load assigns to F1; nothing opens when
        /// installationDirectory is empty.
        /// </summary>
        private void FileToWorkSiteOptions_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (installationDirectory != "")
            {
                string helpFile = string.Format(@"{0}\EMM.chm", installationDirectory);
                Help.ShowHelp(this, helpFile, "/Create_a_New_Outlook_Folder_and_Make_It_a_Filing_Folder.htm");
            }
        }

        /// <summary>
        /// The docketing checkbox has no immediate effect; CreateLink and the relationship methods
        /// read its Checked state when they run.
        /// </summary>
        private void checkBoxNotifyDocketingSystem_CheckStateChanged(object sender, EventArgs e)
        {
        }
    }
}

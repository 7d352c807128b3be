/*
 * Outlook property-page tab that links an Outlook folder to a DMS folder by creating, updating or
 * removing IEMFolderMapping records. Load finds the page site and restores the existing mapping
 * into the controls. It then resolves the mailbox owner to a DMS user on a background task, and
 * later mapping writes can store that user as the mapping's UserID. Browsing fills the target
 * fields that getDatabase and the mapping methods read, while option checkboxes write into
 * folderFilingOptions. Apply, or SaveState under automation, runs CreateLink or RemoveLink. These
 * also rename the Outlook folder with a suffix, subscribe or unsubscribe item-add events and can
 * recurse through subfolders.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Configuration;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using System.ServiceModel;

using System.Security.AccessControl;

using System.Xml.Serialization;

using Redemption;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;

using WorkSiteEmailManagement;


namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    /// <summary>
    /// Exposed to COM so Outlook can host it as a property page through the Outlook.PropertyPage
    /// members Dirty, Caption, Apply and GetPageInfo. The Guid attribute fixes its COM class
    /// identity, so changing it breaks existing registrations.
    /// </summary>
    [ComVisible(true)]
    [Guid("50106BD9-6499-411c-ADC0-84B28975F85D")]
    public class FileToWorkSiteTabPage : LocalizableFileToWorkSiteTabPage, Outlook.PropertyPage
    {
        /// <summary>
        /// The container for every visible control. ReplaceDummyControls creates it and swaps it in
        /// for the designer placeholder panel1_Dummy, so it is null until that call, and AddEvents
        /// must run after it.
        /// </summary>
        private FileToWorkSiteTabPageBackgroundPanel panel1;

        /// <summary>
        /// One entry per mapping listed in the multiple-mappings dialog; it pairs the database with
        /// the mapping row. EnumerateAndShowFolderMappings creates these and passes them to
        /// FolderMappingsForm together with the matching entries of _arrDatabase, _arrFolderPath
        /// and _arrLinkOwner.
        /// </summary>
        internal class TagData
        {
            public IManDatabaseEM database;
            public IEMFolderMapping folderMap;

            public TagData()
            {
            }
        }

        /// <summary>
        /// True when there are unsaved changes. Only SetDirtyFlag sets it, and only while a target
        /// folder is shown. Apply clears it after a successful SaveState, and DisableApplyButton
        /// clears it after a restore or an unlink.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Outlook's page site, fetched by GetPropertyPageSite during Load. It is null before then
        /// and in automation, which is why RestoreiManState takes the Outlook application from _cnt
        /// when automated. Calling OnStatusChange on it makes Outlook read Dirty again.
        /// </summary>
        private Outlook.PropertyPageSite ppSite;
        /// <summary>
        /// Current filing options for the page. The checkbox handlers write into it, and the create
        /// and update methods serialize it with ToString into the mapping's OtherProperties. The
        /// restore paths replace it with an instance parsed from the server mapping, so keep a
        /// reference to it only for the span of one call.
        /// </summary>
        FolderFilingOptions folderFilingOptions;
        /// <summary>
        /// Full server/database/workspace/folder path from CreateFullFolderPath, shown as the text
        /// box tooltip. The text box itself shows the shorter form from getDmsContainerName or from
        /// the browse code.
        /// </summary>
        string tooltipFullFolderPath;
        /// <summary>
        /// Server of the selected or linked target. IsFolderMappingExists compares each database's
        /// session server with it, and getDatabase(name, server) needs it to be non-empty.
        /// Browsing, the restore paths and getDatabase() all set it.
        /// </summary>
        string worksiteServerName;
        /// <summary>
        /// Database of the target. It starts empty, so the first RestoreiManState skips the
        /// single-database lookup and scans every database. getDatabase() records it, and so does
        /// browsing through a workspace shortcut.
        /// </summary>
        string worksiteDatabaseName = "";
        /// <summary>
        /// Passed in by the caller; the user name is read only as log text in the constructor.
        /// </summary>
        string worksiteUserName;
        string worksitePassword;

        /// <summary>
        /// FolderID of the DMS target, written into the FolderID of every mapping this page creates
        /// or updates. Browsing, the restore paths and SaveState's automation destination set it.
        /// It is reset to 0 when restore finds no mapping anywhere.
        /// </summary>
        int worksiteFolderID;
        /// <summary>
        /// Object ID of the DMS target. getDatabase() resolves the target's database from it, and
        /// MapAllSubFolders resolves the parent DMS folder from it through getFolderReference. It
        /// is null until first set.
        /// </summary>
        string worksiteObjectMoniker;
        /// <summary>
        /// Display text of the target: the container-style path shown in textBoxFileMessages and
        /// named in CreateLink's replace-mapping prompt.
        /// </summary>
        string worksiteFolderName;

        /// <summary>
        /// The Outlook folder this page edits, as given by the caller. Its name goes into user
        /// messages. The entry ID and store ID locate the folder through GetFolderFromID, and the
        /// entry ID is the key for every mapping lookup on the server.
        /// </summary>
        string folderName;
        string folderEntryID;
        string storeID;

        /// <summary>
        /// Text appended to a linked Outlook folder's name. IsOutlookFolderSuffixExists treats the
        /// folder as linked whenever this text appears anywhere in the name. The constructor
        /// replaces this default with the caller's suffix.
        /// </summary>
        string folderSuffix = DalvaVel.Constants.DEFAULT_FOLDER_SUFFIX;

        /// <summary>
        /// Outlook application given by the caller; every MAPI namespace and folder lookup on this
        /// page goes through it, except RestoreiManState under automation.
        /// </summary>
        Outlook.Application outlookApp = null;
        /// <summary>
        /// DMS wrapper that provides Databases, Sessions and the default Session. Most lookups loop
        /// over its Databases, so a null Dms means no mapping is ever found.
        /// </summary>
        weldaVo.Worksite.Common.EmailAssist.DMS Dms;
        /// <summary>
        /// Logger whose first argument is a level; 0 is used for errors and 4 for trace lines
        /// throughout this page.
        /// </summary>
        weldaVo.Worksite.Common.EmailAssist.Debug Log;

        /// <summary>
        /// Session recorded by CreateFullFolderPath from the workspace database of the folder it
        /// walks. Browsing clears it when it starts, and the finalizer releases it.
        /// </summary>
        IManSession currentlySelectedWorkSiteSession;

        /// <summary>
        /// Folder of the installed add-in. Load points the help provider at a help file in it; an
        /// empty value leaves help unset.
        /// </summary>
        string installationDirectory;

        /// <summary>
        /// How delegate filing is handled, read from the registry in the constructor. With
        /// eLogOnly, CreateiManFolderRelationship and UpdateiManFolderRelationship return without
        /// touching the server. With eReplaceAuthor, the mapping is stamped with the mailbox
        /// owner's user and PR_OPERATOR is added.
        /// </summary>
        DelegateAction m_eEFSDelegate = DelegateAction.eReplaceAuthor;

        /// <summary>
        /// Values follow declaration order, so the registry integer maps 0 to eNothing, 1 to
        /// eLogOnly and 2 to eReplaceAuthor. eNothing still writes mappings but skips both author
        /// steps.
        /// </summary>
        enum DelegateAction
        {
            eNothing = 0,
            eLogOnly,
            eReplaceAuthor
        }

        /// <summary>
        /// One-shot timer that Apply creates when SaveState fails. m_Timer_Elapsed disposes it and
        /// calls SetDirtyFlag.
        /// </summary>
        System.Timers.Timer m_Timer;

        /// <summary>
        /// Parallel lists built by EnumerateAndShowFolderMappings: entry i of each list describes
        /// the same mapping (database name, full path, owner, TagData). They are rebuilt on every
        /// scan and handed together to FolderMappingsForm, so add to all four or to none.
        /// </summary>
        private ArrayList _arrDatabase = null;
        private ArrayList _arrFolderPath = null;
        private ArrayList _arrLinkOwner = null;
        private ArrayList _arrTagData = null;

        /// <summary>
        /// Last TagData created during a scan; reset to null at the start of
        /// EnumerateAndShowFolderMappings.
        /// </summary>
        private TagData td = null;

        /// <summary>
        /// Cache of the mailbox owner's display name from getMailBoxOwner. InitWorkUserDetails runs
        /// its lookup only while this is empty, so once a name is found the lookup is not repeated,
        /// even if no DMS user matched.
        /// </summary>
        private string MailboxOwnerName { get; set; } = string.Empty;
        /// <summary>
        /// DMS user name matched to the owner's email addresses. Empty means unresolved: the
        /// file-items radio button and browsing refuse to continue outside Load, and mapping writes
        /// leave UserID untouched.
        /// </summary>
        private string WorkUserForMailboxOwner { get; set; } = string.Empty;
        /// <summary>
        /// Guards the two fields above. InitWorkUserDetails runs on the thread pool from Load and
        /// on the UI thread from the radio button, browsing and SaveState, and the lock makes a
        /// second caller wait for the first lookup to finish.
        /// </summary>
        private object MailboxOwnerLock = new object();

        /// <summary>
        /// Add-in connection object. When it is null, CreateiManFolderRelationship skips the
        /// duplicate-folder check, no item-add subscription changes, and the progress form is never
        /// shown. RestoreiManState takes the Outlook application from it under automation.
        /// </summary>
        weldaVo.Worksite.Common.EmailAssist.Connect _cnt = null;
        /// <summary>
        /// True while an automated call runs. SaveState sets it and clears it at the end; ViewLink
        /// sets it and leaves it set. It forces new mappings to be enabled, keeps the subfolder
        /// progress form hidden and skips DisableApplyButton after a scan.
        /// </summary>
        bool m_automation = false;
        /// <summary>
        /// Automation overrides captured by SaveState. The first leaves messages in Outlook (copy
        /// instead of move), the second files as private, and the third maps all subfolders. The
        /// third also decides whether the subfolder checkbox is shown.
        /// </summary>
        bool m__leaveMessagesinOutlookAfterFiling = false;
        bool m_fileAsPrivate = false;
        bool m_mapAllSubfolders = false;

        /// <summary>
        /// getAttributeIDFromName strips this prefix to get a profile attribute number.
        /// UpdateProfileOnFolder rebuilds names as prefix plus number, so attribute 25 is written
        /// as iMan___25.
        /// </summary>
        const string IMAN_NAMESPACE = "iMan___"; //"iMan" is the prefix added to User defined attributes in iMan database

        /// <summary>
        /// Kind of mailbox behind storeID, set by getMailBoxOwner. Any value other than
        /// PrimaryOrArchiveMailbox, including the starting UnknownMailboxType, selects the delegate
        /// wording in the incomplete-account messages.
        /// </summary>
        enum MailboxTypes
        {
            UnknownMailboxType = 0,
            PrimaryOrArchiveMailbox,
            DelegageMailbox
        };

        MailboxTypes MailboxType = MailboxTypes.UnknownMailboxType;
        /// <summary>
        /// True only while Load runs. It lets the file-items radio handler enable the filing
        /// controls without the synchronous owner lookup, because Load starts a background lookup
        /// at its end.
        /// </summary>
        bool PageLoading = false;
        /// <summary>
        /// Number of descendant Outlook folders, counted in Load only when subfolder mapping is
        /// allowed. It is the progress form's maximum, so it stays 0 otherwise.
        /// </summary>
        long _subfoldersCount = 0;

        // Form to show during folder mapping work
        private WorkSiteEmailManagement.FormProgress frmProgress = new WorkSiteEmailManagement.FormProgress();

        #region Constructor
        /// <summary>
        /// Parameterless form used for COM creation. It runs only the base constructor, so none of
        /// the control wiring, defaults or registry reads of the other constructor happen.
        /// </summary>
        public FileToWorkSiteTabPage()
        {
        }

        // constructor
        public FileToWorkSiteTabPage(weldaVo.Worksite.Common.EmailAssist.Connect cnt, int showToFromExternalPartiesOption,
                                    string folderName, string folderEntryID, string storeID,
                                    ref Outlook.Application outlookApp, weldaVo.Worksite.Common.EmailAssist.DMS dms, weldaVo.Worksite.Common.EmailAssist.Debug log, 
                                    ref string worksiteUserName, ref string worksitePassword, 
                                    ref string emServerURL, ref string suffix,
                                    string installationDirectory, bool mapAllSubfolders)
        {
            // Must come first: it creates panel1, which AddEvents hooks and into which the
            // designer controls are moved.
            ReplaceDummyControls();

            // Handlers are attached before the initial control states below are set, so those
            // assignments can raise them. SetDirtyFlag ignores them because the target text box is
            // still empty.
            AddEvents();
            InitializeMoreComponents();
            InitializeResourceStrings();

            // A new page starts clean with default options; RestoreiManState replaces both during
            // Load.
            isDirty = false;
            folderFilingOptions = new FolderFilingOptions();
            this.folderSuffix = suffix;
            this._cnt = cnt;
            this.m_mapAllSubfolders = mapAllSubfolders;
            // Every filing control starts disabled. The file-items radio handler enables them
            // during Load or once the mailbox owner has been resolved to a DMS user.
            buttonBrowseWorkSiteFolder.Enabled = false;
            checkBoxLeaveMessage.Enabled = false;
            checkBoxFileMessages.Enabled = false;
            checkBoxOnlyFileMessages.Enabled = false;
            checkBoxDonotfilemessages.Enabled = false;
            this.installationDirectory = installationDirectory;
            checkBoxMapAllSubfolders.Enabled = false;
            checkBoxMapAllSubfolders.Checked = false;
            checkBoxNotifyDocketingSystem.Enabled = false;

            // A value of 0 hides the external-parties checkbox. The next checkbox then moves into
            // its slot, and the reset button moves to that row at its own X position, closing the
            // gap.
            if (showToFromExternalPartiesOption == 0)
            {
                checkBoxOnlyFileMessages.Visible = false;
                checkBoxDonotfilemessages.Location = checkBoxOnlyFileMessages.Location;
                buttonReset.Location = new System.Drawing.Point(buttonReset.Location.X, checkBoxDonotfilemessages.Location.Y);
            }
            else
            {
                checkBoxOnlyFileMessages.Visible = true;
            }

            // When the registry turns this option off, its checkbox is hidden too. The reset
            // button is then aligned with the last visible checkbox row, which depends on whether
            // the external-parties checkbox is shown.
            if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getDoNotFileMessagesAlreadyInTheFolderOption() == 0)
            {
                checkBoxDonotfilemessages.Visible = false;
                if (showToFromExternalPartiesOption == 0)
                    buttonReset.Location = new System.Drawing.Point(buttonReset.Location.X, checkBoxFileMessages.Location.Y);
                else
                    buttonReset.Location = new System.Drawing.Point(buttonReset.Location.X, checkBoxOnlyFileMessages.Location.Y);
            }

            // Outlook folder identity and services used by the rest of the page; Log must be set
            // before the log call below.
            this.folderName = folderName;
            this.folderEntryID = folderEntryID;
            this.storeID = storeID;

            this.outlookApp = outlookApp;
            this.Dms = dms;
            this.Log = log;
            this.worksiteUserName = worksiteUserName;
            this.worksitePassword = worksitePassword;

            Log.Add(4, this.worksiteUserName, "FileToWorkSiteTabPage::FileToWorkSiteTabPage()");

            // Default EFS Delegate mode for replacing author is as shown below; editable only by administrator
            Microsoft.Win32.RegistryKey rkEMM = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM");
            // The registry value is optional. When present it must be a DWORD, because the
            // unboxing cast accepts only a boxed int, and it is cast to DelegateAction without a
            // range check. For example, a stored 1 selects eLogOnly, so this page never writes a
            // mapping.
            if (null != rkEMM)
            {
                Object o = rkEMM.GetValue("EFSDelegate");
                if (null != o)
                {
                    this.m_eEFSDelegate = (DelegateAction)(int)o;

                    Log.Add(4, "EFSDelegate = " + this.m_eEFSDelegate, "FileToWorkSiteTabPage::FileToWorkSiteTabPage()");
                }

                // The key is closed only when it was opened; a missing key or value keeps the
                // eReplaceAuthor default.
                rkEMM.Close();
            }
        }

        /// <summary>
        /// Overriding method to handle the keys pressed event.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Intercept the F1 key.
            if (keyData == Keys.F1)
            {
                // Returning true marks F1 as handled, so it is not passed on to the base class or
                // the focused control.
                return true;
            }
           
            return base.ProcessCmdKey(ref msg, keyData);

        }

        /// <summary>
        /// Method to handle the events for the tab page controls
        /// </summary>
        private void AddEvents()
        {
            // Hooks every control handler in code. Checkbox handlers mark the page dirty and copy
            // their state into folderFilingOptions, and F2 on the text box or the browse button
            // opens the folder browser.
            this.checkBoxMapAllSubfolders.CheckedChanged += new System.EventHandler(this.checkBoxMapAllSubfolders_CheckedChanged);
            this.checkBoxNotifyDocketingSystem.CheckedChanged += new System.EventHandler(this.checkBoxNotifyDocketingSystem_CheckedChanged);
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            this.checkBoxDonotfilemessages.CheckedChanged += new System.EventHandler(this.checkBoxDonotfilemessages_CheckedChanged);
            this.checkBoxLeaveMessage.CheckedChanged += new System.EventHandler(this.checkBoxLeaveMessage_CheckedChanged);
            this.checkBoxOnlyFileMessages.CheckedChanged += new System.EventHandler(this.checkBoxOnlyFileMessages_CheckedChanged);
            this.checkBoxFileMessages.CheckedChanged += new System.EventHandler(this.checkBoxFileMessages_CheckedChanged);
            this.buttonBrowseWorkSiteFolder.Click += new System.EventHandler(this.buttonBrowseWorkSiteFolder_Click);
            this.buttonBrowseWorkSiteFolder.KeyUp += new System.Windows.Forms.KeyEventHandler(this.buttonBrowseWorkSiteFolder_KeyUp);
            this.textBoxFileMessages.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxFileMessages_KeyUp);
            this.textBoxFileMessages.MouseHover += new System.EventHandler(this.textBoxFileMessages_MouseHover);
            this.radioButtonFileItems.CheckedChanged += new System.EventHandler(this.radioButtonFileItems_CheckedChanged);
            this.radioButtonDoNotFile.CheckedChanged += new System.EventHandler(this.radioButtonDoNotFile_CheckedChanged);
            // Load drives the first restore of mapping state, so the controls must already be
            // wired when it fires.
            this.Load += new System.EventHandler(this.FileToWorkSiteTabPage_Load);

            // panel1 exists only after ReplaceDummyControls, which the constructor calls before
            // this method.
            panel1.VisibleChanged += new EventHandler(panel1_VisibleChanged);

        }

        /// <summary>
        /// Swaps the designer's placeholder panel for a FileToWorkSiteTabPageBackgroundPanel at the
        /// same child index and moves the designer controls into it. Docking and DPI scaling then
        /// come from the new panel.
        /// </summary>
        private void ReplaceDummyControls()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableFileToWorkSiteTabPage));
            // Layout is suspended while the controls move and resumed at the end, so it is
            // recalculated once.
            this.SuspendLayout();
            // With AutoScaleMode set to Dpi below, sizes scale relative to a 96 DPI design base.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);

            // Replace dummy panel with designed panel
            int nIndex = Controls.IndexOf(this.panel1_Dummy);
            Controls.Remove(this.panel1_Dummy);
            panel1 = new FileToWorkSiteTabPageBackgroundPanel();
            Controls.Add(panel1);
            // Restores the placeholder's z-order position, captured before it was removed.
            this.Controls.SetChildIndex(panel1, nIndex);

            // Adding a control to panel1's collection removes it from its current parent, so each
            // designer control ends up only inside the new panel.
            panel1.Controls.Add(this.labelFilingLocationSeparator);
            panel1.Controls.Add(this.labelFilingOptionsSeparator);
            panel1.Controls.Add(this.labelLineSeparator);
            panel1.Controls.Add(this.checkBoxMapAllSubfolders);
            panel1.Controls.Add(this.checkBoxNotifyDocketingSystem);
            panel1.Controls.Add(this.labelSynchDateValue);
            panel1.Controls.Add(this.labelSynchStatusValue);
            panel1.Controls.Add(this.labelLastSynchDate);
            panel1.Controls.Add(this.labelLastSynchStatus);
            panel1.Controls.Add(this.buttonReset);
            panel1.Controls.Add(this.labelFilingStatus);
            panel1.Controls.Add(this.pictureBoxWorkSiteLogo);
            panel1.Controls.Add(this.checkBoxDonotfilemessages);
            panel1.Controls.Add(this.checkBoxLeaveMessage);
            panel1.Controls.Add(this.checkBoxOnlyFileMessages);
            panel1.Controls.Add(this.checkBoxFileMessages);
            panel1.Controls.Add(this.labelFilingOptions);
            panel1.Controls.Add(this.buttonBrowseWorkSiteFolder);
            panel1.Controls.Add(this.textBoxFileMessages);
            panel1.Controls.Add(this.labelFilingMessages);
            panel1.Controls.Add(this.labelFilingLocation);

            panel1.Controls.Add(this.radioButtonFileItems);
            panel1.Controls.Add(this.radioButtonDoNotFile);

            panel1.Controls.Add(this.pictureBoxIncompleteAccount);
            panel1.Controls.Add(this.richTextIncompleteAccount);

            // Fills the page; the location and size are the designed values before docking resizes
            // the panel.
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(586, 674);
            panel1.TabIndex = 0;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Fixed height for the incomplete-account warning text; Load sets its width from the
            // panel.
            richTextIncompleteAccount.Height = 70;
            this.ResumeLayout();
        }

        /// <summary>
        /// Runs on the finalizer thread during garbage collection and releases the session
        /// reference kept by CreateFullFolderPath.
        /// </summary>
        ~FileToWorkSiteTabPage()
        {
            if (null != currentlySelectedWorkSiteSession)
            {
                Marshal.ReleaseComObject(currentlySelectedWorkSiteSession);
                currentlySelectedWorkSiteSession = null;
            }
        }

        #endregion

        #region Outlook Propertypage Members

        /// <summary>
        /// Outlook Property Page dirty flag
        /// </summary>
        public bool Dirty
        {
            // Outlook reads this after OnStatusChange to decide whether Apply is enabled.
            get { return isDirty; }
        }

        #region Outlook Property Page Tab caption
        /// <summary>
        /// Outlook Property Page Tab caption.
        /// </summary>	
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(
                        System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.DesignerSerializationVisibility(
                        System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description(
                        "The text displayed in the caption of the property page.")]
        [DispId(-518)]
        public string Caption
        {
            // The tab text comes from the resources, so it follows the UI language.
            get
            {
                return WorkSiteEmailManagement.Properties.Resources.FileToWorkSiteTabPageCaption;
            }
        }
        #endregion

        /// <summary>
        /// Apply Button
        /// </summary>
        public void Apply()
        {
            // Nothing is saved unless the page is dirty. SaveState(false) takes the interactive
            // path, chosen by the radio buttons.
            if (isDirty)
            {
                if (SaveState(false))
                {
                    // Cleared only on success. A declined save, such as answering No to replacing
                    // an existing mapping, keeps the page dirty.
                    isDirty = false;
                }
                else
                {
                    // On failure, a one-shot timer calls SetDirtyFlag about 50 ms later, so
                    // OnStatusChange is raised again after Apply has returned to Outlook.
                    m_Timer = new System.Timers.Timer();
                    m_Timer.Interval = 50;
                    m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
                    m_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Help
        /// </summary>
        /// <param name="HelpFile"></param>
        /// <param name="HelpContext"></param>
        public void GetPageInfo(ref string HelpFile, ref int HelpContext)
        {
            // Reports a fixed help location and context 0 to Outlook; the page's own help provider
            // is set up in Load.
            HelpFile = "http://www.vendor.example";
            HelpContext = 0;
        }

        #endregion

        /// <summary>
        ///  Get hold of the PropertyPageSite object.
        /// </summary>
        protected void GetPropertyPageSite()
        {
            // First get the assembly path of the current (this) assembly,
            // then replace it with the path of the 
            // System.Windows.Form.UnsafeNativeMethods.

            // Get a Type from mscorlib.dll so we can get to the assembly.
            Type object_type = typeof(object);
            string path = object_type.Assembly.CodeBase;
            path = System.Text.RegularExpressions.Regex.Replace(path,
                "mscorlib.dll", "System.Windows.Forms.dll");
            path = System.Text.RegularExpressions.Regex.Replace(path,
                "file:///", "");
            path = AssemblyName.GetAssemblyName(path).FullName;

            // The internal UnsafeNativeMethods.IOleObject interface is reached by reflection.
            // Invoking its GetClientSite on this control returns the OLE client site that Outlook
            // supplied when it hosted the page.
            Type native_type = Type.GetType(
                Assembly.CreateQualifiedName(path,
                "System.Windows.Forms.UnsafeNativeMethods"));
            Type ole_type = native_type.GetNestedType("IOleObject");

            // Get the GetClientSite method.
            MethodInfo get_client_site =
                ole_type.GetMethod("GetClientSite");

            object result = null;

            result = get_client_site.Invoke(this, null);

            // The cast throws when the host is not an Outlook property page site. Load's catch
            // then logs it, and the rest of Load, including the state restore, is skipped.
            ppSite = (Outlook.PropertyPageSite)result;
        }

        /// <summary>
        /// Creates Complete weldaVo Folder Path
        /// </summary>
        /// <param name="folder">IManFolder</param>
        /// <returns>complete weldaVo destination folder path</returns>
        /// <remarks>Updated for iShare</remarks>
        protected string CreateFullFolderPath(IManDocumentFolder folder)
        {
            // Starts from the folder's own name, prepends each ancestor folder and workspace, then
            // the database and the server. For example, folder Emails under folder Matters in
            // workspace Client A of database DB1 on server srv gives srv/DB1/Client
            // A/Matters/Emails.
            string FullPath = folder.Name;

            // Full path is <server>/<database>/<workspace>/<folder>/.../<subfolder>

            try
            {
                IManObject parent = folder.Parent;

                // Walks up until Parent is null. Only folder and workspace ancestors add a
                // segment; other ancestor types are passed through without adding a name.
                while (null != parent)
                {

                    if (parent.ObjectType.ObjectType == imObjectType.imOTFolder)
                    {
                        IManDocumentFolder pfolder = (IManDocumentFolder)parent;
                        if (pfolder != null)
                        {
                            FullPath = pfolder.Name + "/" + FullPath;
                        }
                    }
                    else if (parent.ObjectType.ObjectType == (imObjectType)ewObjectType.ewOTWorkspace)
                    {
                        IManWorkspace pworkspace = (IManWorkspace)parent;
                        if (pworkspace != null)
                        {
                            FullPath = pworkspace.Name + "/" + FullPath;
                        }
                    }

                    // Each ancestor is cast to IManFolder to reach its Parent. A COM failure here
                    // or anywhere below ends in the empty catch, which returns the path built so
                    // far.
                    IManFolder parentFolder = (IManFolder)(parent);
                    if (null != parentFolder)
                    {
                        parent = parentFolder.Parent;
                    }
                    else
                    {
                        parent = null;
                    }
                }


                // Database and server come from the folder itself after the walk, so they end up
                // left of every folder segment.
                IManDatabase database = folder.Database;
                if (null != database)
                {
                    FullPath = database.Name + "/" + FullPath;

                    //Get the administrative server name
                    IManSession session = database.Session;
                    if (null != session)
                    {
                        FullPath = session.ServerName + "/" + FullPath;

                        // Session and database references are released as soon as their names have
                        // been read.
                        Marshal.ReleaseComObject(session);
                        session = null;
                    }

                    Marshal.ReleaseComObject(database);
                    database = null;
                }

                // Separate from building the path: this records the session of the folder's
                // workspace database in currentlySelectedWorkSiteSession. A folder without a
                // workspace leaves that field unchanged.
                IManWorkspace workspace = folder.Workspace;
                if (null != workspace)
                {
                    IManDatabase db = workspace.Database;
                    if (null != db)
                    {
                        IManSession session = db.Session;
                        if (null != session)
                        {
                            currentlySelectedWorkSiteSession = session;
                        }

                        Marshal.ReleaseComObject(db);
                        db = null;
                    }

                    Marshal.ReleaseComObject(workspace);
                    workspace = null;
                }
            }
            catch
            {
            }

            return FullPath;
        }

        /// <summary>
        /// Set's the isdirty flag and the calls Property Page site on Statuschange
        /// </summary>
        protected void SetDirtyFlag()
        {
            // Marks the page dirty only while a target is shown, so toggling options before a
            // folder is chosen does not enable Apply. Errors from the site are ignored.
            if ((null != textBoxFileMessages) && (textBoxFileMessages.Text != ""))
            {
                isDirty = true;

                try
                {
                    if (null != ppSite)
                    {
                        ppSite.OnStatusChange();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Disables the Apply Button
        /// </summary>
        protected void DisableApplyButton()
        {
            // Used after restoring state or unlinking so the page starts clean. Unlike
            // SetDirtyFlag, it calls the site without a null check, so GetPropertyPageSite must
            // have run first.
            isDirty = false;

            ppSite.OnStatusChange();
        }

        /// <summary>
        /// Resets the last synch state
        /// </summary>
        protected void ResetSynchState()
        {
            // Clears the stored sync checkpoint, then writes the mapping to the server right away:
            // a new mapping if none exists for the folder, otherwise an update. With
            // EnableSynchData false, both writers store SyncState 0.
            try
            {
                if (null != folderFilingOptions)
                {
                    folderFilingOptions.SynchData = string.Empty;
                    folderFilingOptions.EnableSynchData = false;
                    if (false == IsFolderMappingExists(this.folderEntryID))
                    {
                        CreateiManFolderRelationship(worksiteFolderID, folderEntryID);
                    }
                    else
                    {
                        UpdateiManFolderRelationship(folderEntryID);
                    }
                }
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // Communication failures are logged apart from other errors; the user sees nothing
                // in either case.
                Log.Add(0, "Error: communication exception - " + cex.Message, "FileToWorkSiteTabPage::ResetSynchState");
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: Systen.Exception exception - " + ex.Message, "FileToWorkSiteTabPage::ResetSynchState");
            }
        }

        /// <summary>
        /// Breaks the Folder link between Worksite folder and the Outlook Folder.
        /// </summary>
        /// <param name="entryID">FolderMappings Collection</param>
        protected void BreakiManFolderRelationship(string entryID, IManDatabase db)
        {
            // Removes the mapping for entryID from one database: db when given, otherwise
            // getDatabase(). A db that is not an IManDatabaseEM gives null, and then nothing
            // happens. RemoveLink and EnumerateSubfolders call this once per database, so only the
            // database holding the mapping acts.
            Log.Add(4, "Enter BreakiManFolderRelationship()", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");

            try
            {
                Log.Add(4, "Get IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");

                IManDatabaseEM database = null;

                if (null == db)
                {
                    database = (IManDatabaseEM)getDatabase();
                }
                else
                {
                    database = db as IManDatabaseEM;
                }

                Log.Add(4, "Got IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");


                if (null != database)
                {
                    Log.Add(4, "Valid IManDatabaseEM", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");
                    Log.Add(4, "Get folder mapping using Folder ENtry ID", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");
                    Log.Add(4, "Folder Entry ID: " + entryID, "FileToWorkSiteTabPage::BreakiManFolderRelationship()");

                    //Get the existing Folder Mapping from Server
                    IEMFolderMapping existingFolderMap = database.EMFolderMappingForEMFolder(entryID);

                    // Without a mapping in this database, the method falls through to the exit log
                    // and returns.
                    if (null != existingFolderMap)
                    {
                        Log.Add(4, "Valid IEMFolderMapping for Outlook folder entryID", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");
                        bool RemoveStatus = false;

                        try
                        {
                            // A failed remove is logged and leaves the Outlook folder, the
                            // subscription and the UI untouched.
                            database.RemoveFolderMapping(existingFolderMap);
                            RemoveStatus = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Add(0, "Error: " + ex.ToString(), "FileToWorkSiteTabPage::BreakiManFolderRelationship()");
                        }

                        if (RemoveStatus)
                        {
                            // After a successful remove, the Connect object drops the item-add
                            // subscription for the page's Outlook folder. The suffix is then
                            // removed from the folder named by entryID.
                            if (_cnt != null)
                            {
                                Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                                if (null != oNS)
                                {
                                    Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(this.folderEntryID, this.storeID);
                                    if (null != oFolder)
                                    {
                                        _cnt.UnSubscribeItemAdd(oFolder, existingFolderMap);
                                    }
                                }
                            }

                            RemoveOutlookFolderSuffix(entryID);

                            // Clearing the text box makes later SetDirtyFlag calls do nothing
                            // until a new folder is chosen.
                            textBoxFileMessages.Text = string.Empty;

                            //Disable all further editable options on the UI
                            checkBoxLeaveMessage.Checked = false;
                            checkBoxOnlyFileMessages.Checked = false;
                            checkBoxFileMessages.Checked = false;
                            checkBoxDonotfilemessages.Checked = false;
                            buttonBrowseWorkSiteFolder.Enabled = false;
                            checkBoxLeaveMessage.Enabled = false;
                            checkBoxFileMessages.Enabled = false;
                            checkBoxOnlyFileMessages.Enabled = false;
                            checkBoxDonotfilemessages.Enabled = false;

                            // Resets the dirty state so Outlook greys out Apply after the unlink.
                            DisableApplyButton();
                        }
                        // Returns as soon as a mapping was found in this database, whether or not
                        // its removal succeeded.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: system exception - " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::BreakiManFolderRelationship");
            }

            Log.Add(4, "Exit BreakiManFolderRelationship()", "FileToWorkSiteTabPage::BreakiManFolderRelationship()");
        }


        /// <summary>
        /// Determines if a folder mapping exists for a givem Folder ENTRY ID.
        /// </summary>
        /// <param name="entryID">FolderEntryid</param>
        /// <returns>true if Folder already has a folder mapping</returns>
        protected bool IsFolderMappingExists(string entryID)
        {
            // Scans every database in Dms for a mapping keyed by entryID and stops at the first
            // hit. An error in one database is swallowed and the scan goes on; a failure of the
            // whole scan yields false.
            bool bExistingFolder = false;

            Log.Add(4, "***Enter IsFolderMappingExists() ", "FileToWorkSiteTabPage::IsFolderMappingExists***");

            try
            {
                if ((null != Dms) && (null != Dms.Databases) && (Dms.Databases.Count > 0))
                {
                    for (int i = 0; i < Dms.Databases.Count; i++)
                    {
                        // 663962: Custom property should not be added to folder mapping when it is deleted in SDS.
                        try
                        {
                            IManDatabaseEM existingDB = Dms.Databases[i] as IManDatabaseEM;

                            IManDatabase db = Dms.Databases[i] as IManDatabase;
                            if (null != existingDB)
                            {
                                if ((null != db) && (null != db.Session))
                                {
                                    // While worksiteServerName is still null, every database with
                                    // a session fails this test and is skipped, so the result is
                                    // false until browsing, restoring or getDatabase() sets the
                                    // server.
                                    if (db.Session.ServerName != worksiteServerName)
                                    {
                                        // When in a proxy/cross domain docs@open environment, we will have multiple databases with the same name
                                        // on different servers, so skip any that are not the same as the server for the folder we are working with/
                                        continue;
                                    }
                                }

                                //Get the existing Folder Mapping from Server
                                IEMFolderMapping existingFolderMap = existingDB.EMFolderMappingForEMFolder(entryID);

                                if (null != existingFolderMap)
                                {
                                    bExistingFolder = true;
                                    break;
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception...." + ex.Message, "FileToWorkSiteTabPage::IsFolderMappingExists");

                bExistingFolder = false;
            }

            Log.Add(4, "***Exit IsFolderMappingExists() ", "FileToWorkSiteTabPage::IsFolderMappingExists***");

            return bExistingFolder;
        }

        /// <summary>
        /// Forceful deletion af the folder mapping.
        /// </summary>
        /// <param name="entryID">FolderENTRYID that needs to be path to be removed</param>
        /// <returns>true on succesful path</returns>
        protected bool DeleteiManFolderRelationship(string entryID, IManDatabase db)
        {
            // Same removal as BreakiManFolderRelationship, but without UI changes and with a
            // result. It returns false only when the remove or the lookup throws. A missing EM
            // database or a missing mapping also returns true, so CreateLink and
            // EnumerateSubfolders go on to create the new mapping.
            Log.Add(4, "Enter DeleteiManFolderRelationship()", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");

            try
            {
                Log.Add(4, "Get IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");

                IManDatabaseEM database = null;

                // A null db, for example from getDatabase(name, server) with empty names, falls
                // back to getDatabase(), the database of the current target folder.
                if (null == db)
                {
                    database = (IManDatabaseEM)getDatabase();
                }
                else
                {
                    database = db as IManDatabaseEM;
                }

                Log.Add(4, "Got IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");


                if (null != database)
                {
                    Log.Add(4, "Valid IManDatabaseEM", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");
                    Log.Add(4, "Get folder mapping using Folder ENtry ID", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");
                    Log.Add(4, "Folder Entry ID: " + entryID, "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");

                    //Get the existing Folder Mapping from Server
                    IEMFolderMapping existingFolderMap = database.EMFolderMappingForEMFolder(entryID);

                    if (null != existingFolderMap)
                    {
                        Log.Add(4, "Valid IEMFolderMapping for Outlook folder entryID", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");
                        bool RemoveStatus = false;

                        try
                        {
                            database.RemoveFolderMapping(existingFolderMap);
                            RemoveStatus = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Add(0, "Error: " + ex.ToString(), "FileToWorkSiteTabPage::BreakiManFolderRelationship()");
                        }

                        if (RemoveStatus)
                        {
                            if (_cnt != null)
                            {
                                Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                                if (null != oNS)
                                {
                                    Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(this.folderEntryID, this.storeID);
                                    if (null != oFolder)
                                    {
                                        _cnt.UnSubscribeItemAdd(oFolder, existingFolderMap);
                                    }
                                }
                            }

                            // Only the suffix is removed here; the caller recreates the mapping,
                            // and CreateiManFolderRelationship appends the suffix again.
                            RemoveOutlookFolderSuffix(entryID);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: system exception - " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::DeleteiManFolderRelationship");
                return false;
            }

            Log.Add(4, "Exit DeleteiManFolderRelationship()", "FileToWorkSiteTabPage::DeleteiManFolderRelationship()");


            return true;
        }

        /// <summary>
        /// Rewrites the existing mapping for entryID from the page's current settings and the
        /// target in worksiteFolderID, in the database getDatabase() returns. It does nothing under
        /// eLogOnly or when that database holds no mapping for entryID. Errors are logged and not
        /// rethrown.
        /// </summary>
        protected void UpdateiManFolderRelationship(string entryID, bool bAddCustom25 = false)
        {
            Log.Add(4, "Enter UpdateiManFolderRelationship()", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");

            if (DelegateAction.eLogOnly == this.m_eEFSDelegate)
            {
                return;
            }

            try
            {
                Log.Add(4, "Get IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");

                // 764490 -  EOFAULT after creating, deleting and recreating same folder.
                // The prior code passed database name, and saved server name.  For a public
                // database, the above combination may have changed since our last iteration
                // of the filing folder dialog.  However, the mapping being updated is for
                // the same folder, so the database name can't have changed since we first
                // created the folder mapping.
                IManDatabaseEM database = (IManDatabaseEM)getDatabase(); 

                Log.Add(4, "Got IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");

                if (null != database)
                {
                    Log.Add(4, "IManDatabaseEM is valid...", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");
                    Log.Add(4, "Creating Folder Mapping...", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");

                    //Get the existing Folder Mapping from Server
                    IEMFolderMapping folderMapping = database.EMFolderMappingForEMFolder(entryID);

                    if (null != folderMapping)
                    {
                        Log.Add(4, "Valid folder mapping", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");

                        // When EnableSynchData is on (checkBoxDonotfilemessages), getSynchData
                        // takes a fresh checkpoint of the folder's current contents; otherwise the
                        // checkpoint is cleared.
                        if (folderFilingOptions.EnableSynchData)
                        {
                            folderFilingOptions.SynchData = getSynchData(outlookApp);
                        }
                        else
                        {
                            folderFilingOptions.SynchData = "";
                        }

                        Log.Add(4, "Populating IEMFolderMapping data)", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");
                        folderMapping.ClientType = EMClientType.emNativeEM;
                        folderMapping.EMFolder = entryID;
                        folderMapping.Mailbox = storeID;
                        // Enabled follows the file-items radio button.
                        folderMapping.Enabled = this.radioButtonFileItems.Checked;

                        // SyncState is reset here and replaced further down when a checkpoint
                        // exists; empty and 0 both mean no checkpoint.
                        folderMapping.SyncState = "0";

                        // Marks the mapping pending; the status label below is derived from this
                        // code.
                        folderMapping.StatusCode = EMFolderMappingStatus.emfsPENDING;

                        // With eReplaceAuthor and a resolved owner, the mapping is stamped with
                        // the owner's DMS user. Otherwise UserID keeps whatever the server mapping
                        // already held.
                        if (DelegateAction.eReplaceAuthor == this.m_eEFSDelegate && string.Empty != WorkUserForMailboxOwner)
                        {
                            folderMapping.UserID = WorkUserForMailboxOwner;
                            Log.Add(4, "(EFSDelegate.ReplaceAuthor) Setting folderMap.UserID to " + WorkUserForMailboxOwner, "FileToWorkSiteTabPage.UpdateiManRelationship");

                        }
                        else
                        {
                            Log.Add(0, "Could not get UserID", "FileToWorkSiteTabPage.UpdateiManRelationship");
                        }
                        folderMapping.RequestType = EMFilingRequestType.emFileMessages;
                        // ProfileMetaData.FillProfileMetaData receives the mapping's profile by
                        // reference to fill it before the commit.
                        IManProfile folderProfile = folderMapping.Profile;
                        ProfileMetaData.FillProfileMetaData(ref folderProfile);

                        // OtherProperties is emptied before it is refilled, so saving again does
                        // not duplicate entries.
                        if (!folderMapping.OtherProperties.Empty)
                        {
                            folderMapping.OtherProperties.Clear();
                        }

                        // folderFilingOptions.ToString gives the options as pipe-separated
                        // name=value pairs, which FillOtherProperties splits, filters and expands
                        // into the collection.
                        string str = folderFilingOptions.ToString();
                        ManStrings myProperties = folderMapping.OtherProperties;
                        FillOtherProperties(str, ref myProperties);

                        if (DelegateAction.eReplaceAuthor == this.m_eEFSDelegate)
                        {
                            if (null != myProperties)
                            {
                                // PR_OPERATOR records the user of the current DMS session, next to
                                // UserID, which names the mailbox owner.
                                myProperties.Add("PR_OPERATOR=" + this.Dms.Session.UserID);
                                Log.Add(4, "Setting PR_OPERATOR in other properties to " + this.Dms.Session.UserID, 
                                        "FileToWorkSiteTabPage.UpdateiManRelationship");
                            }
                            else
                            {
                                Log.Add(4, "Failed to get FilingRequest.OtherProperties", "FileToWorkSiteOptions.UpdateiManFolderRelationship");
                            }
                        }

                        // PR_CUSTOM25 is added only when docketing is enabled in the registry and
                        // the caller asks for it; only the docketing child of CreateLink does. Its
                        // value is True or False, from bool.ToString.
                        if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getEnableDocketingSystem() && bAddCustom25 
                            && null != myProperties)
                        {
                            myProperties.Add("PR_CUSTOM25=" + checkBoxNotifyDocketingSystem.Checked.ToString());
                        }

                        // Copy leaves filed messages in Outlook; move takes them out.
                        if (folderFilingOptions.LeaveMessagesInOutlook)
                        {
                            folderMapping.Operation = EMOperation.emOpCopy;
                        }
                        else
                        {
                            folderMapping.Operation = EMOperation.emOpMove;
                        }

                        folderMapping.FolderID = worksiteFolderID;
                        // A real checkpoint replaces the 0 set above; an empty checkpoint and 0
                        // are both stored as 0.
                        if (folderFilingOptions.SynchData != "" && folderFilingOptions.SynchData != "0")
                        {
                            folderMapping.SyncState = folderFilingOptions.SynchData;
                        }
                        else
                        {
                            folderMapping.SyncState = "0";
                        }

                        Log.Add(4, "Finished Populating IEMFolderMapping data", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");


                        Log.Add(4, "Calling IEMFolderMapping::Update()", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");
                        // Commits all fields in one call. An exception skips the subscription and
                        // label updates below.
                        folderMapping.Update();
                        Log.Add(4, "IEMFolderMapping::Update() done successfully", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");

                        // Update outlook event subscription
                        if (_cnt != null)
                        {
                            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                            if (null != oNS)
                            {
                                Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(entryID, this.storeID);
                                if (null != oFolder)
                                {
                                    _cnt.SubscribeItemAdd(oFolder, folderMapping);
                                }
                            }
                        }



                        // A disabled mapping leaves the status label as it was; otherwise each of
                        // the four status codes maps to its FolderMapping.Status name.
                        if (folderMapping.Enabled)
                        {
                            if (folderMapping.StatusCode == EMFolderMappingStatus.emfsFAILED)
                                labelSynchStatusValue.Text = FolderMapping.Status.Failed.ToString();

                            else if (folderMapping.StatusCode == EMFolderMappingStatus.emfsPENDING)
                                labelSynchStatusValue.Text = FolderMapping.Status.Initialized.ToString();

                            else if (folderMapping.StatusCode == EMFolderMappingStatus.emfsSUCCESSFUL)
                                labelSynchStatusValue.Text = FolderMapping.Status.Succeeded.ToString();

                            else if (folderMapping.StatusCode == EMFolderMappingStatus.emfsUNKNOWN)
                                labelSynchStatusValue.Text = FolderMapping.Status.Unknown.ToString();
                        }

                    }
                }
                else
                {
                    Log.Add(4, "IManDatabaseEM is invalid", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");
                }
            }
            catch (Exception ex)
            {
		        Log.Add(0, "Error: System exception - " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");
            }
            Log.Add(4, "Exit UpdateiManFolderRelationship()", "FileToWorkSiteTabPage::UpdateiManFolderRelationship()");
        }

        /// <summary>
        /// Finds the mailbox store whose entry ID equals this.storeID and returns its owner's
        /// display name. It also fills Addresses with the owner's addresses and sets MailboxType.
        /// It returns an empty string when no matching mailbox store or owner is found.
        /// </summary>
        protected string getMailBoxOwner(string storeID, ref List<string> Addresses)
        {
            Log.Add(4, "Enter", "FileToWorkSiteTabPage.getMailBoxOwner");

            string mailBoxOwner = "";

            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
            string sMailboxName = String.Empty;
            if (null != oNS)
            {
                // A Redemption session attached to Outlook's own MAPI session through MAPIOBJECT,
                // so both work on the same logon.
                RDOSession oSession = EMM.RedemptionLoader.new_RDOSession();
                if (null != oSession)
                {
                    oSession.MAPIOBJECT = oNS.MAPIOBJECT;
                    RDOStores oStores = oSession.Stores;
                    bool bStoreFound = false;
                    // Stores are 1-based; only primary and delegate mailbox stores are compared
                    // with storeID.
                    for (int i = 1; i <= oSession.Stores.Count; ++i)
                    {
                        RDOStore oStore = oSession.Stores[i];
                        if (null != oStore)
                        {
                            if ((TxStoreKind.skPrimaryExchangeMailbox == oStore.StoreKind) ||
                                (TxStoreKind.skDelegateExchangeMailbox == oStore.StoreKind))
                            {
                                RDOExchangeMailboxStore oExchangeMailboxStore = (RDOExchangeMailboxStore)oSession.Stores[i];
                                if ((null != oExchangeMailboxStore) && (this.storeID == oExchangeMailboxStore.EntryID))
                                {
                                    sMailboxName = oExchangeMailboxStore.Name;
                                    // try to get email address from the mailbox store
                                    RDOAddressEntry oAddrEntry = oExchangeMailboxStore.Owner;
                                    // A store without an owner ends the loop with bStoreFound
                                    // still false, so the direct lookup below is tried.
                                    if (null == oAddrEntry)
                                    {
                                        break;
                                    }

                            
                                    mailBoxOwner = oAddrEntry.Name;

                                    PopulateAddresses(ref oAddrEntry, ref Addresses);

                                    bStoreFound = true;

                                    // A primary store stays PrimaryOrArchiveMailbox. A delegate
                                    // store becomes DelegageMailbox unless its lower-cased name
                                    // contains the localized Archive or Archives text, in which
                                    // case it also stays PrimaryOrArchiveMailbox.
                                    MailboxType = MailboxTypes.PrimaryOrArchiveMailbox;

                                    if (TxStoreKind.skDelegateExchangeMailbox != oStore.StoreKind)
                                    {
                                        break;
                                    }
                                    string sLowercaseMailbox = oExchangeMailboxStore.Name.ToLower();
                                    if (sLowercaseMailbox.Contains(WorkSiteEmailManagement.Properties.Resources.Archive.ToLower()) ||
                                        sLowercaseMailbox.Contains(WorkSiteEmailManagement.Properties.Resources.Archives.ToLower()))
                                    {
                                        break;
                                    }
                                    MailboxType = MailboxTypes.DelegageMailbox;
                                    break;
                                }
                            }
                        }
                    }

                    // Fallback when the enumeration found nothing: the store is opened directly by
                    // ID and classified by the same rules.
                    if (false == bStoreFound)
                    {
                        RDOStore oStore = oSession.GetStoreFromID(this.storeID);
                        if (null != oStore)
                        {
                            if ((TxStoreKind.skPrimaryExchangeMailbox == oStore.StoreKind) ||
                                (TxStoreKind.skDelegateExchangeMailbox == oStore.StoreKind))
                            {

                                RDOExchangeMailboxStore oExchangeMailboxStore = (RDOExchangeMailboxStore)oStore;
                                if (null != oExchangeMailboxStore)
                                {
                                    sMailboxName = oExchangeMailboxStore.Name;

                                    // try to get email address from the mailbox store
                                    RDOAddressEntry oAddrEntry = oExchangeMailboxStore.Owner;
                                    if (null != oAddrEntry)
                                    {
                                         mailBoxOwner = oAddrEntry.Name;

                 
                                        PopulateAddresses(ref oAddrEntry, ref Addresses);

                                        bStoreFound = true;
                                        MailboxType = MailboxTypes.PrimaryOrArchiveMailbox;
                                        if (TxStoreKind.skDelegateExchangeMailbox == oStore.StoreKind)
                                        {
                                            string sLowercaseMailbox = oExchangeMailboxStore.Name.ToLower();
                                            if (!(sLowercaseMailbox.Contains(WorkSiteEmailManagement.Properties.Resources.Archive.ToLower()) ||
                                                sLowercaseMailbox.Contains(WorkSiteEmailManagement.Properties.Resources.Archives.ToLower())))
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
            Log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Verbose, "MailboxName: " + sMailboxName + " mailBoxOwner: " + mailBoxOwner, "");
            Log.Add(4, "Exit", "FileToWorkSiteTabPage.getMailBoxOwner");
            return mailBoxOwner;
        }

        /// <summary>
        /// Maps email addresses to a DMS user name by searching user records. Databases form the
        /// outer loop and addresses the inner one, so the first database that matches any address
        /// wins, and within it the first address in list order. It returns an empty string when
        /// nothing matches or on any exception.
        /// </summary>
        private string GetWorkSitUserForEmailAddress(ref List<string> sEmailAddresses)
        {
            string sWorkSiteUser = "";
            Log.Add(4, "Enter", "FileToWorkSiteTabPage.GetWorkSitUserForEmailAddress");
            try
            {
                // The session of getDatabase()'s result is searched: the target folder's session,
                // or the preferred database's session when no target is set.
                IManSession oWorkSiteSession = getDatabase().Session; // no error checking, simply crash if fails
                INRTDMS oWorkSiteDMS = (INRTDMS) oWorkSiteSession.DMS;
                IManUser oUser = null;

                // Session limits are raised before the searches; the values are used as given.
                oWorkSiteSession.Timeout = 99999;
                oWorkSiteSession.MaxRowsForSearch = 9999;

                // iterate over all accessible databases and try to find the user by email address
                int nTotalDBs = oWorkSiteSession.Databases.Count;

                bool bUserFound = false;
                // Databases are 1-based, and the loop stops as soon as a user is found.
                for (int j = 1; j <= nTotalDBs && !bUserFound; j++)
                {
                    INRTDatabase oWorkSiteDatabase = (INRTDatabase) oWorkSiteSession.Databases.ItemByIndex(j);
                    if (null != oWorkSiteDatabase)
                    {
                        foreach (string sEmailAddress in sEmailAddresses)
                        {
                            Log.Add(4, "Searching for WorkSite user with email " + sEmailAddress,
                                "FileToWorkSiteTabPage");

                            INRTUserParameters oUserParams = oWorkSiteDMS.CreateUserParameters();
                            oUserParams.Add(UserAttributeID.imUserEmail, sEmailAddress);
                            object totalSearchableRecords = new object();

                            // Each search takes one email address; the parameter object is
                            // released right after the search.
                            IManUsers oUsersFound = (IManUsers)oWorkSiteDatabase.FindUsers((Com.Jaldenex.WorkSite.weldaVo.NRTUserParameters) oUserParams, ref totalSearchableRecords);
                            if (null != oUserParams)
                            {
                                Marshal.ReleaseComObject(oUserParams);
                                oUserParams = null;
                            }
                                                
                            if (null != oUsersFound)
                            {
                                if (oUsersFound.Count != 0)
                                {
                                    // Only the first matching user is taken when several share the
                                    // address.
                                    oUser =  oUsersFound.ItemByIndex(1);
                                    sWorkSiteUser = oUser.Name;
                                    Marshal.ReleaseComObject(oUser);
                                    oUser = null;

                                    Log.Add(0, "Found user " + sWorkSiteUser + " with email address " + sEmailAddress, "FileToWorkSiteTabPage.GetWorkSitUserForEmailAddress");

                                    bUserFound = true;
                                    break;
                                }
                                Marshal.ReleaseComObject(oUsersFound);
                                oUsersFound = null;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Add(0,"Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage.GetWorkSitUserForEmailAddress");
            }
            Log.Add(4, "Exit", "FileToWorkSiteTabPage.GetWorkSitUserForEmailAddress");
            return sWorkSiteUser;
        }

        /// <summary>
        /// Adds the owner's SMTP address, then a second address built from the alias and the
        /// organization segment of the owner's address. Returns false when anything throws;
        /// addresses added before the failure stay in the list.
        /// </summary>
        private bool PopulateAddresses(ref RDOAddressEntry addrEntry, ref List<string> sAddresses)
        {
            bool bSuccess = false;
            try
            {
                string addSMTP = addrEntry.SMTPAddress;
                sAddresses.Add(addSMTP);

                Log.Add(4, "Mailbox Owner (Name): " + addrEntry.Name, "FileToWorkSiteTabPage");
                Log.Add(4, "Mailbox Owner Email(SMTPAddress): " + addSMTP, "FileToWorkSiteTabPage");

                if (addrEntry.NTAccountName != null && addrEntry.NTAccountName.Length > 0)
                {
                    Log.Add(4, "Mailbox Owner (NTAccount Name): " + addrEntry.NTAccountName, "");
                }

                string mailboxOwnerCanonicalAddress = addrEntry.Address; //something like /o=MyOrganization/ou=Administrative Group (EXCHANGE),cn=Recipients,cn=MyUser

                Log.Add(4, "Mailbox Owner (Canonical Address): " + mailboxOwnerCanonicalAddress, "FileToWorkSiteTabPage");
                //here, we extract from a canonical address such as "/o=MyOrg/ou=Administrative Group(EXCHANGE)/cn=Recipients/cn=User" the organization address, i.e. "MyOrg" here
                int iIndex = mailboxOwnerCanonicalAddress.IndexOf("/O=");
                if (-1 != iIndex)
                {
                    iIndex += 3;
                    // If no slash follows the organization, iIndex2 is -1 and Substring throws, so
                    // only the SMTP address is kept and the method returns false.
                    int iIndex2 = mailboxOwnerCanonicalAddress.IndexOf("/", iIndex);

                    sAddresses.Add(addrEntry.Alias + "@" + mailboxOwnerCanonicalAddress.Substring(iIndex, iIndex2 - iIndex));
                }

                bSuccess = true;
            }
            catch (Exception e)
            {
                bSuccess = false;
                Log.Add(0, "Exception: " + e.Message + e.StackTrace, "FileToWorkSiteTabPage");
            }
            return bSuccess;
        }

        protected bool IsValidWorkSiteUser(IManDatabase db, string userName)
        {
            bool bValidUser = false;
            try
            {
                IManUser user = db.GetUser(userName);
                if (null != user)
                {
                    bValidUser = true;
                }
            }
            catch
            {
                bValidUser = false;
            }

            return bValidUser;
        }


        /// <summary>
        /// Creates the mapping between worksite foldr and outlook folder
        /// </summary>
        /// <param name="worksiteFolderID">Folder ID of weldaVo folder</param>
        /// <param name="entryID">EntryID of Outlook Folder</param>
        protected void CreateiManFolderRelationship(int worksiteFolderID, string entryID, bool bAddCustom25 = false)
        {
            // Builds a new mapping from the Outlook folder entryID to DMS folder worksiteFolderID
            // in the target's database and commits it. It then renames the Outlook folder with the
            // suffix, refreshes the status labels and subscribes item-add events. Under eLogOnly
            // it returns without writing anything.
            Log.Add(4, "Enter CreateiManFolderRelationship()", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

            if (DelegateAction.eLogOnly == this.m_eEFSDelegate)
            {
                return;
            }

            // If the parent Outlook folder already has a sibling named like this folder plus the
            // suffix, the rename after a new mapping would clash. The user is warned and nothing
            // is written. This check runs only when _cnt is set.
            if ((_cnt != null) && (IsOutlookFolderExists()))
            {
                string strWarningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.folderExists,folderName, folderSuffix);

                System.Windows.Forms.MessageBox.Show(strWarningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                return;
            }

            try
            {
                Log.Add(4, "Get IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

                IManDatabaseEM database = (IManDatabaseEM)getDatabase();

                Log.Add(4, "Got IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

                if (null != database)
                {
                    Log.Add(4, "IManDatabaseEM is valid...", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");
                    Log.Add(4, "Creating Folder Mapping...", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

                    // A new, empty mapping; every field below is set before Update commits it.
                    IEMFolderMapping folderMapping = database.CreateFolderMapping();
                    if (null != folderMapping)
                    {
                        Log.Add(4, "Valid folder mapping", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

                        if (folderFilingOptions.EnableSynchData)
                        {
                            folderFilingOptions.SynchData = getSynchData(outlookApp);
                        }
                        else
                        {
                            folderFilingOptions.SynchData = "";
                        }

                        Log.Add(4, "Populating IEMFolderMapping data)", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

                        folderMapping.ClientType = EMClientType.emNativeEM;
                        folderMapping.EMFolder = entryID;
                        folderMapping.Mailbox = storeID;
                        // Automated links are always enabled; interactive ones follow the
                        // file-items radio button.
                        if (m_automation)
                        {
                            folderMapping.Enabled = true;
                        }
                        else
                        {
                            folderMapping.Enabled = this.radioButtonFileItems.Checked;
                        }

                        folderMapping.SyncState = "0";

                        folderMapping.StatusCode = EMFolderMappingStatus.emfsPENDING;

                        // A new mapping gets a UserID only with eReplaceAuthor and a resolved
                        // owner.
                        if (DelegateAction.eReplaceAuthor == this.m_eEFSDelegate && string.Empty != WorkUserForMailboxOwner)
                        {
                            folderMapping.UserID = WorkUserForMailboxOwner;
                            Log.Add(4, "(EFSDelegate.ReplaceAuthor) Setting folderMap.UserID to " + WorkUserForMailboxOwner, "FileToWorkSiteTabPage.UpdateiManRelationship");

                        }
                        else
                        {
                            Log.Add(4, "Could not get UserID", "FileToWorkSiteTabPage.CreateiManRelationship");
                        }



                        folderMapping.RequestType = EMFilingRequestType.emFileMessages;

                        IManProfile folderProfile = folderMapping.Profile;
                        ProfileMetaData.FillProfileMetaData(ref folderProfile);

                        // Under automation, the private flag comes from SaveState's argument
                        // instead of the checkbox.
                        if (m_automation)
                        {
                            folderFilingOptions.FileMessagesAsPrivate = m_fileAsPrivate;
                        }
                        string str = folderFilingOptions.ToString();
                        ManStrings myProperties = folderMapping.OtherProperties;

                        FillOtherProperties(str, ref myProperties);


                        if (DelegateAction.eReplaceAuthor == this.m_eEFSDelegate)
                        {
                            if (null != myProperties)
                            {
                                myProperties.Add("PR_OPERATOR=" + this.Dms.Session.UserID);
                                Log.Add(4, "Setting PR_OPERATOR in other properties to " + this.Dms.Session.UserID,
                                        "FileToWorkSiteTabPage.UpdateiManRelationship");
                            }
                            else
                            {
                                Log.Add(4, "Failed to get FilingRequest.OtherProperties", "FileToWorkSiteOptions.CreateiManFolderRelationship");
                            }
                        }

                        if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getEnableDocketingSystem() && bAddCustom25 && null != myProperties)
                        {
                            myProperties.Add("PR_CUSTOM25=" + checkBoxNotifyDocketingSystem.Checked.ToString());
                        }

                        // Copy is chosen when either the page option or SaveState's automation
                        // flag asks to leave messages in Outlook.
                        if ((folderFilingOptions.LeaveMessagesInOutlook) || this.m__leaveMessagesinOutlookAfterFiling)
                        {
                            folderMapping.Operation = EMOperation.emOpCopy;
                        }
                        else
                        {
                            folderMapping.Operation = EMOperation.emOpMove;
                        }

                        folderMapping.FolderID = worksiteFolderID;
                        if (folderFilingOptions.SynchData != "" && folderFilingOptions.SynchData != "0")
                        {
                            folderMapping.SyncState = folderFilingOptions.SynchData;
                        }
                        else
                        {
                            folderMapping.SyncState = "0";
                        }

                        Log.Add(4, "Finished Populating IEMFolderMapping data", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");


                        Log.Add(4, "Calling IEMFolderMapping::Update()", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");
                        folderMapping.Update();
                        Log.Add(4, "IEMFolderMapping::Update() done successfully", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");

                        // Suffix and icon are applied only after the server has accepted the
                        // mapping.
                        AppendOutlookFolderSuffix(entryID);

                        if (folderMapping.Enabled)
                        {
                            if (folderMapping.StatusCode == EMFolderMappingStatus.emfsFAILED)
                                labelSynchStatusValue.Text = FolderMapping.Status.Failed.ToString();

                            else if (folderMapping.StatusCode == EMFolderMappingStatus.emfsPENDING)
                                labelSynchStatusValue.Text = FolderMapping.Status.Initialized.ToString();

                            else if (folderMapping.StatusCode == EMFolderMappingStatus.emfsSUCCESSFUL)
                                labelSynchStatusValue.Text = FolderMapping.Status.Succeeded.ToString();

                            else if (folderMapping.StatusCode == EMFolderMappingStatus.emfsUNKNOWN)
                                labelSynchStatusValue.Text = FolderMapping.Status.Unknown.ToString();
                            
                            // Last sync time is shown as a long date plus a short time in the
                            // current culture.
                            String cDate = folderMapping.LastSync.ToLongDateString() + " " + folderMapping.LastSync.ToShortTimeString();
                            labelSynchDateValue.Text = cDate;

                        }

                        // The filing status block is shown whether or not the mapping is enabled.
                        labelFilingStatus.Visible = true;
                        labelLineSeparator.Visible = true;
                        labelLastSynchStatus.Visible = true;
                        labelLastSynchDate.Visible = true;
                        labelSynchStatusValue.Visible = true;
                        labelSynchDateValue.Visible = true;

                        if (_cnt != null)
                        {
                            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                            if (null != oNS)
                            {
                                Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(entryID, this.storeID);
                                if (null != oFolder)
                                {
                                    // Registers the Outlook folder named by entryID with the
                                    // Connect object together with the new mapping.
                                    _cnt.SubscribeItemAdd(oFolder, folderMapping);
                                }
                            }
                        }

                    }
                }
                else
                {
                    Log.Add(4, "IManDatabaseEM is invalid", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged and not rethrown, so callers such as CreateLink see no
                // failure.
                Log.Add(0, "Error: System exception - " + ex.Message, "FileToWorkSiteTabPage::CreateiManFolderRelationship");
            }
            Log.Add(4, "Exit CreateiManFolderRelationship()", "FileToWorkSiteTabPage::CreateiManFolderRelationship()");
        }

        /// <summary>
        /// Logic to show the page when view link is selected
        /// </summary>
        public void ViewLink(bool automation)
        {
            // Automation entry point: records the flag and restores the page from the server,
            // discarding the filing-status result. m_automation stays set afterwards until
            // SaveState clears it.
            m_automation = automation;
            bool showFilingStatus = false;
            RestoreiManState(out showFilingStatus, automation);
        }

        /// <summary>
        /// Creates the Other Properties of the FolderMapping
        /// </summary>
        /// <param name="properties">Properties added by Filig oRules</param>
        /// <param name="otherProperties">FolderMapping OtherProperties Collection</param>
        protected void FillOtherProperties(string properties, ref ManStrings otherProperties)
        {
            // Splits the serialized options on | and adds each usable pair to otherProperties.
            // Empty pieces, pieces without = and any piece containing message-delete are skipped;
            // a null string adds nothing.
            if (properties != null)
            {
                string[] props = properties.Split("|".ToCharArray());
                foreach (string prop in props)
                {
                    //Skipping the message-delete attribute when create or modify the 
                    //weldaVo folder from Outlook	
                    if ((prop.Length > 0) && (prop.IndexOf("=") != -1) && !prop.Contains("message-delete"))
                    {
                        // Pairs naming the email folder name or path are format strings whose {0}
                        // is replaced by the Outlook folder's name or full path. For example,
                        // email-foldername={0} for a folder named Clients becomes
                        // email-foldername=Clients. A pair without a placeholder is added
                        // unchanged, and the pair is dropped when no folder is returned.
                        if (prop.Contains("email-foldername"))
                        {
                            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                            if (null != oNS)
                            {
                                Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(this.folderEntryID, this.storeID);
                                if ((null != oFolder))
                                {
                                    string folderName = oFolder.Name;
                                    string strNewProp = string.Format(prop, folderName);
                                    otherProperties.Add(strNewProp);
                                }
                            }
                        }
                        else if (prop.Contains("email-folderpath"))
                        {
                            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                            if (null != oNS)
                            {
                                Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(this.folderEntryID, this.storeID);
                                if ((null != oFolder))
                                {
                                    string folderPath = oFolder.FullFolderPath;
                                    string strNewProp = string.Format(prop, folderPath);
                                    otherProperties.Add(strNewProp);
                                }
                            }
                        }
                        else
                        {
                            otherProperties.Add(prop);
                        }
                    }

                }

            }
        }
        /// <summary>
        /// Checks whether an Outlook folder ENTRYID is valid.
        /// </summary>
        /// <returns></returns>
        public bool IsOutlookFolderExists()
        {
            // Returns true when the current folder's parent already holds a folder named by
            // FOLDER_SUFFIX_FORMAT from this folder's name and the suffix; that is the name a new
            // link would rename the folder to. Any failure gives false.
            bool bSubFolderExists = false;
            try
            {
                //Get the Namespace
                Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                if (null != oNS)
                {
                    //Get the Current Folder
                    Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(this.folderEntryID, this.storeID);

                    if (null != oFolder)
                    {
                        //Get the Parent Folder
                        Outlook.MAPIFolder oPFolder = (Outlook.MAPIFolder)oFolder.Parent;
                        if (null != oPFolder)
                        {
                            //Looking for the subfolder 
                            Outlook.MAPIFolder oSubFolder = oPFolder.Folders[string.Format(DalvaVel.Constants.FOLDER_SUFFIX_FORMAT, oFolder.Name, folderSuffix)];
                            // Reached only when the name was found; a missing name makes the
                            // Folders indexer throw, and the catch below returns false.
                            if (null != oSubFolder)
                            {
                                bSubFolderExists = true;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return bSubFolderExists;
        }

        /// <summary>
        /// Append configured suffix to the Outlook folder name.
        /// </summary>
        /// <param name="entryID">Folder EntryID</param>
        protected void AppendOutlookFolderSuffix(string entryID)
        {
            //Get the Namespace
            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
            // Marks the Outlook folder named by entryID as linked: it appends the suffix to the
            // name and, on Outlook major version 14 or later, sets the custom folder icon.
            if (null != oNS)
            {
                //Get the Current Folder
                Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(entryID, this.storeID);
                // The suffix is added only once: a name that already contains it, compared
                // case-sensitively, is left alone, so repeated links do not stack suffixes.
                if ((null != oFolder) && oFolder.Name.IndexOf(folderSuffix) == -1)
                {
                    oFolder.Name = string.Format(DalvaVel.Constants.FOLDER_SUFFIX_FORMAT, oFolder.Name, folderSuffix);

                    // Let us add a folder icon to indicate that this folder is enabled for filing
                    // from Outlook Client....
                    string version = weldaVo.Worksite.Common.EmailAssist.RegistryHandler.OutlookVersion;
                    // The major version is the text before the first dot; for example, 16.0.x
                    // gives 16.
                    int verNo = int.Parse(version.Substring(0, version.IndexOf('.')));
                    if (verNo >= 14) //Outlook 2010 or later
                    {
                        try
                        {
                            // 488544 : If there is any error creating the image, we will not put a image on Folder.
                            try
                            {
                                // Icon errors are ignored so the rename still stands. With _cnt
                                // null this call throws, and the folder just gets no icon.
                                stdole.StdPicture folderPic = (stdole.StdPicture)this._cnt.getImages("FolderWorksite");
                                if (null != folderPic)
                                {
                                    oFolder.SetCustomIcon(folderPic);
                                }
                            }
                            catch (Exception) { }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Checks for whether an Outlook Folder ENTRY ID is valid.
        /// </summary>
        /// <returns></returns>
        protected bool IsOutlookFolderSuffixExists()
        {
            // True when the suffix occurs anywhere in the current folder name, ignoring case;
            // lookup failures give false. The restore paths use it to decide whether the Outlook
            // folder still looks linked.
            bool bIsOutlookFolderValid = false;
            try
            {
                Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                if (null != oNS)
                {
                    Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(this.folderEntryID, this.storeID);
                    if (null != oFolder)
                    {
                        string sOutlookFolder = oFolder.Name;
                        int i_suff_pos = sOutlookFolder.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                        if (i_suff_pos >= 0)
                        {
                            bIsOutlookFolderValid = true;
                        }
                    }
                }
            }
            catch
            {
                bIsOutlookFolderValid = false;
            }
            return bIsOutlookFolderValid;
        }

        /// <summary>
        /// Removes Suffix from the outlook folder.
        /// </summary>
        /// <param name="entryID"></param>
        protected void RemoveOutlookFolderSuffix(string entryID)
        {
            //Get the Namespace
            Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
            // Undoes AppendOutlookFolderSuffix for the folder named by entryID; a folder without
            // the suffix is left alone.
            if (null != oNS)
            {
                //Get the Current Folder
                Outlook.MAPIFolder oFolder = oNS.GetFolderFromID(entryID, this.storeID);
                if (null != oFolder)
                {
                    // Cuts the name at the first case-insensitive match of the suffix and trims
                    // it, so anything after the suffix is dropped too. For example, with suffix
                    // [F], Clients [F] becomes Clients.
                    string currentName = oFolder.Name;
                    int i_suff_pos = currentName.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                    if (i_suff_pos >= 0)
                    {
                        string folderName = currentName.Substring(0, i_suff_pos);
                        oFolder.Name = folderName.Trim();

                        // Let us remove the folder icon to remove the flag that this folder is enabled for filing
                        // from Outlook Client....
                        string version = weldaVo.Worksite.Common.EmailAssist.RegistryHandler.OutlookVersion;
                        int verNo = Convert.ToInt32(version.Substring(0, version.IndexOf('.')));
                        if (verNo >= 14) //Outlook 2010 or later
                        {
                            try
                            {
                                // Passing null removes the custom icon; errors are ignored.
                                oFolder.SetCustomIcon(null);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets IManDocumentfolder for given Object ID
        /// </summary>
        /// <param name="monikerID">Object ID</param>
        /// <returns>iManDocumentFolder object.. returns null if the folder reference does not exists or the user doesnt have privileges </returns>
        /// <remarks>Updated for iSahre</remarks>
        protected IManDocumentFolder getFolderReference(string monikerID)
        {
            // Tries each session's DMS in turn and returns the first object found for monikerID.
            // Per-session failures are ignored, and null means no session could resolve it.
            IManDocumentFolder retVal = null;

            try
            {
                for (int i = 0; i < DMS.Sessions.Count; i++)
                {
                    IManSession session = DMS.Sessions[i];
                    if (null != session)
                    {
                        IManDMS oDms = session.DMS;
                        if (null != oDms)
                        {
                            try
                            {
                                retVal = (IManDocumentFolder)oDms.GetObjectBySID(monikerID);
                                if (null != retVal)
                                {
                                    break;
                                }
                            }
                            catch
                            {
                                retVal = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: System exception - " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::getFolderReference()");
            }
            
            return retVal;
        }


        /// <summary>
        /// This is the function called from the propertypage site.
        /// </summary>
        /// <remarks>Updated for iSahre</remarks>
        protected bool CreateLink(bool automation)
        {
            // Interactive and automated linking both end here. A folder without a mapping is
            // linked directly. An existing mapping is replaced only after the user confirms, and
            // declining returns false so Apply keeps the page dirty.
            bool bApply = true;

            // If a mapping already exists, display a pop-up asking if you want to remove the old mapping 
            // and map to the new folder or to Cancel.
            if (!IsFolderMappingExists(this.folderEntryID))
            {
                CreateiManFolderRelationship(worksiteFolderID, folderEntryID);
            }
            else
            {
                //Display a pop-up asking if you want to remove the old mapping and map to the new folder or to Cancel.
                string message = string.Format(WorkSiteEmailManagement.Properties.Resources.UpdateFolderMapping, this.worksiteFolderName);
                DialogResult Result = System.Windows.Forms.MessageBox.Show(message,
                                                WorkSiteEmailManagement.Properties.Resources.WorkSiteConfirmation,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                if (Result == DialogResult.Yes)
                {
                    // Deletion looks in the database recorded for the target. Empty names give
                    // null, and DeleteiManFolderRelationship then falls back to getDatabase().
                    IManDatabase oDatabase = getDatabase(worksiteDatabaseName, worksiteServerName);

                    if (DeleteiManFolderRelationship(this.folderEntryID, oDatabase))
                    {
                        CreateiManFolderRelationship(worksiteFolderID, folderEntryID);
                    }
                }
                else
                {
                    bApply = false;
                }


            }

            if (bApply)
            {
                Outlook.Application oApplication = _cnt.OutlookApplicationObject;

                // With docketing requested, a child Outlook folder named after this one plus
                // [Docketing] is added as a mail folder (olFolderInbox as the type) and linked to
                // the same DMS folder with PR_CUSTOM25 set.
                if (this.checkBoxNotifyDocketingSystem.Checked && null != outlookApp)
                {
                    Outlook.MAPIFolder oFolder = outlookApp.Session.GetFolderFromID(this.folderEntryID, this.storeID);
                    if (null != oFolder)
                    {
                        // Enable option to file to both the docketing and unmanaged non-docketed folder
                        Outlook.MAPIFolder oDockFolder = oFolder.Folders.Add(oFolder.Name + " [Docketing] ", 
                                                               Outlook.OlDefaultFolders.olFolderInbox);

                        if (null != oDockFolder)
                        {
                            string oDockFolderID = oDockFolder.EntryID;

                            // The child gets its own mapping, created or updated in place, so the
                            // folder and its docketing child both file to the same target.
                            if (!IsFolderMappingExists(oDockFolderID))
                            {
                                CreateiManFolderRelationship(worksiteFolderID, oDockFolderID, true);
                            }
                            else
                            {
                                UpdateiManFolderRelationship(oDockFolderID, true);
                            }
                        }
                    }
                }
            }



            // Automated linking maps the subfolders when its caller asks for it, whatever the checkbox says.
            if (this.checkBoxMapAllSubfolders.Checked || (automation && m_mapAllSubfolders)) 
            {
                MapAllSubFolders();
            }

            return bApply;
        }

        /// <summary>
        /// Breaks the link for the page's Outlook folder in every database and, when asked, for all
        /// its subfolders. Returns false only when the user declines the confirmation.
        /// </summary>
        protected bool RemoveLink(bool automation)
        {
            bool bApply = true;
    
            // Automation skips the confirmation by starting from Yes; a No from the user leaves
            // everything linked and returns false.
            DialogResult result = DialogResult.Yes;
            if (!automation)
            {
                result = MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.RemoveLinkFolderWarningMessage,
                                                         WorkSiteEmailManagement.Properties.Resources.WorkSiteConfirmation, MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Question);
            }
            if (result == DialogResult.Yes)
            {
                // Breaking is attempted in every database, since the mapping may live in any of
                // them; databases without it do nothing.
                if (null != Dms && null != Dms.Databases && Dms.Databases.Count > 0)
                {
                    for (int i = 0; i < Dms.Databases.Count; i++)
                    {
                        IManDatabaseEM existingDB = Dms.Databases[i] as IManDatabaseEM;
                        IManDatabase db = Dms.Databases[i] as IManDatabase;
                        string name = db.Name;
                        BreakiManFolderRelationship(this.folderEntryID, db);
                    }
                }
            }
            else
            {
                bApply = false;
            }

            // For now, remove mapping from subfolders *after* we remove the parent.  Later
            // we should ask permission before removing and possibly break out this logic,
            // so subfolder mapping removal is separate from parent mapping removal.
            if ((checkBoxMapAllSubfolders.Checked || automation) && bApply)
            {
                UnmapAllSubfolders();
            }

            return bApply;

        }

        /// <summary>
        /// Saves the state to Server and Outlook.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Updated for iSahre</remarks>
        public bool SaveState(bool automation  = false, LinkFolderType linkType = LinkFolderType.None, 
                              object destinationFolder = null, bool leaveMessagesInOutlookAfterFiling = false, bool fileAsPrivate = false, bool mapAllSubFolders = true)
        {
            // Single save entry point, used by Apply and by automation. It stores the automation
            // overrides in fields that CreateiManFolderRelationship and CreateLink read, then
            // creates or removes the link. It returns false only when the user declined.
            bool bApply = true;

            m_automation = automation;
            // Apply calls SaveState(false), so these take their defaults there: mapAllSubFolders
            // becomes true and replaces the constructor value.
            m__leaveMessagesinOutlookAfterFiling = leaveMessagesInOutlookAfterFiling;
            m_fileAsPrivate = fileAsPrivate;
            m_mapAllSubfolders = mapAllSubFolders;

            // Automation has no page load to resolve the owner, so the owner is resolved
            // synchronously here before any mapping is written.
            if (automation)
                InitWorkUserDetails(false);

            if (!automation)
            {
                // Interactive saves follow the radio buttons; with neither checked nothing is
                // saved and the result is true.
                if (radioButtonDoNotFile.Checked)
                {
                    bApply = RemoveLink(automation);
                }
                else if (radioButtonFileItems.Checked)
                {
                    bApply = CreateLink(automation);
                }
            }
            else
            {
                // Automated saves follow linkType. Create needs destinationFolder to be an
                // IManFolder, whose ID, name and object ID become the target. Any other
                // destination, or LinkFolderType.None, saves nothing and returns true.
                if (linkType == LinkFolderType.Remove)
                    bApply = RemoveLink(automation);
                else if (linkType == LinkFolderType.Create)
                {
                    IManFolder destination = destinationFolder as IManFolder;
                    if (null != destination)
                    {
                        worksiteFolderID = destination.FolderID;
                        worksiteFolderName = destination.Name;
                        worksiteObjectMoniker = destination.ObjectID;
                        bApply = CreateLink(automation);
                    }
                }
            }
            // Automation mode lasts only for this call.
            this.m_automation = false;
            return bApply;
        }

        // Find count of subfolders
        protected void EnumSubfoldersCount(Outlook.MAPIFolder folder, ref long lcount, bool clearMap = false )
        {
            // Adds the number of all descendant folders to lcount, depth-first, without counting
            // the starting folder. For example, two children, one of which has three children of
            // its own, add 5. An error ends the count of the level where it happened, and totals
            // already added are kept.
            try
            {
                if (null != folder.Folders && folder.Folders.Count == 0)
                    return;

                Outlook.Folders childFolders = folder.Folders;
                if (null != childFolders)
                {
                    int totalCount = folder.Folders.Count;
                    for (int i = 1; i <= totalCount; ++i)
                    {
                        lcount += 1;
                        Outlook.MAPIFolder childFolder = childFolders[i];
                        if (null != childFolder)
                        {
                            EnumSubfoldersCount(childFolder, ref lcount, clearMap);
                        }
                    }
                    
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
        }

        // Get the WorkSite folder name for the objectID provided
        protected string getWorkSiteFolderName(string objID)
        {
            string retVal = "";

            try
            {
                if (!string.IsNullOrEmpty(objID))
                {
                    IManFolder folder = Dms.GetObjectByID(worksiteObjectMoniker);
                    if (null != folder)
                    {
                        retVal = folder.Name;
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Creates a COM object from a ProgID and returns it as ICommand. Returns null when the
        /// ProgID is not registered, creation fails or the object lacks ICommand.
        /// </summary>
        public ICommand CreateCmd(string sProgID)
        {
            System.Type t = null;
            ICommand newCMD = null;
            try
            {
                t = Type.GetTypeFromProgID(sProgID);
                if (t != null)
                {
                    Object o = Activator.CreateInstance(t);
                    newCMD = o as ICommand;
                }
            }
            catch
            {
            }
            return newCMD;
        }

        // Search the folder first (maybe its deleted?)
        protected IManDocumentFolder SearchFolders(IManDocumentFolder parentDocFolder, string wsFolderName)
        {
            // Looks for an existing child of parentDocFolder whose name, or description when the
            // registry option says so, equals wsFolderName. One hit is returned, and several open
            // a folder-selection command so the user can pick one. None, or any error, returns
            // null, and CreateWorkSiteFolder then creates a new folder.
            IManDocumentFolder retFolder = null;
            IManDatabase database = null;
            IManWorkArea workAreaObj = null;
            IManFolderSearchParameters newSearchParams = null;
            IManFolders newFolders = null;

            try
            {
                if (null != parentDocFolder)
                {
                    database = parentDocFolder.Database;
                    workAreaObj = database.Session.WorkArea;
                    newSearchParams = database.Session.DMS.CreateFolderSearchParameters();
                    

                    if (null != workAreaObj)
                    {
                        // The search is limited to the parent's own database and, through the
                        // parent ID, to its direct children.
                        ManStrings wsdbList = new ManStrings();
                       
                        wsdbList.Add(database.Name);

                        string id = parentDocFolder.FolderID.ToString(); 
                        newSearchParams.Add(imFolderAttributeID.imFolderParentID, id);
                        if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.UseFolderDescriptionForSearch)
                        {
                            newSearchParams.Add(imFolderAttributeID.imFolderDescription, wsFolderName);
                        }
                        else
                        {
                            newSearchParams.Add(imFolderAttributeID.imFolderName, wsFolderName);
                        }
      
                        newFolders = workAreaObj.SearchFolders(wsdbList, newSearchParams);

                        if (null != newFolders)
                        {
                            if (newFolders.Count == 1)
                            {
                                retFolder = newFolders.ItemByIndex(1) as IManDocumentFolder;
                            }
                            else if (newFolders.Count > 1) // We may wants to do a FDL/FSL for this search
                            {
                                // The command receives the found folders, a title and a message
                                // through its context and returns the chosen folder as
                                // NewDestinationObject. No pick gives null, either directly or
                                // through the catch below.
                                ICommand folderSelectCmd = CreateCmd("quadeZo.FolderSelectionCmd");
                                if (null != folderSelectCmd)
                                {
                                    ContextItems folderCtx = new ContextItemsClass();

                                    List<DispatchWrapper> wrappers = new List<DispatchWrapper>();
                                    DispatchWrapper[] arrObjs = null;

                                    wrappers.Add(new DispatchWrapper(newFolders));

                                    if (wrappers.Count > 0)
                                    {
                                        arrObjs = new DispatchWrapper[wrappers.Count];
                                        wrappers.CopyTo(arrObjs);
                                    }

                                    folderCtx.Add("SelectedIManObjects", arrObjs);
                                    folderCtx.Add("Title", "Select Folder");

                                    string message = string.Format("The selected folder '{0}' contains more than one '{1} folder. You need to select one '{2}' folder from the below list: ", parentDocFolder.Name,
                                        wsFolderName, wsFolderName);
                                    folderCtx.Add("WarningMessage", message);

                                    folderSelectCmd.Initialize(folderCtx);
                                    folderSelectCmd.Update();
                                    folderSelectCmd.Execute();

                                    retFolder = folderCtx.Item("NewDestinationObject") as IManDocumentFolder;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Failure is OK
            }
            return retFolder;
        }

        // Create a workspace folder to house a file
        //Returns the created Folder or the parent folder if create error is seen.
        protected IManDocumentFolder CreateWorkSiteFolder(IManDocumentFolder parentDocFolder, string wsFolderName)
        {
            // Returns the DMS folder matching an Outlook subfolder under parentDocFolder, reusing
            // one found by SearchFolders or creating a new one. It returns null when
            // parentDocFolder or its subfolder collection is null. On an exception it returns
            // whatever had been found or created before the failure.
            IManDocumentFolder newFolder = null;

            try
            {
                string wsfolderNameWithoutSuffix = wsFolderName;

                // Clean up if folder name already suffixed
                int i_suff_pos = wsfolderNameWithoutSuffix.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                // A suffixed Outlook name is trimmed back to its base name; with suffix [F],
                // Clients [F] becomes Clients.
                if (i_suff_pos >= 0)
                {
                    wsFolderName = wsfolderNameWithoutSuffix.Substring(0, i_suff_pos);
                    wsFolderName = wsFolderName.Trim();
                }

                if (null != parentDocFolder)
                {
                    IManDocumentFolders subfolders = (IManDocumentFolders)parentDocFolder.SubFolders;
                    if (null != subfolders)
                    {
                        bool isRootFolder = false;
                        bool setInherit = true;
                        bool folderCreated = false;
                        imSecurityType newType = imSecurityType.imSTPersonal;

                        //if the folder already exist, do not create a new one...
                        newFolder = SearchFolders(parentDocFolder, wsFolderName);
                        // Security for a new folder: it takes the parent's default visibility and
                        // inherits. Under a root-level parent with a negative ID, it becomes
                        // personal and does not inherit.
                        if (null == newFolder)
                        {
                            // Update 47598: Default visibility for folders created in iSHARE
                            IManSecurity parentSecurity = parentDocFolder.Security;
                            if (parentDocFolder.ObjectType.ObjectType == imObjectType.imOTFolder)
                            {
                                if (parentDocFolder.IsRootLevelFolder && parentDocFolder.FolderID < 0)
                                {
                                    isRootFolder = true;
                                }
                            }
                            if (!isRootFolder && (parentSecurity != null))
                            {
                                newType = parentSecurity.DefaultVisibility;
                            }
                            else
                            {
                                newType = imSecurityType.imSTPersonal;
                                setInherit = false;


                            }
                            // If the parent's visibility is not personal and the database does not
                            // allow publishing folders, the new folder also falls back to personal
                            // without inheritance.
                            if (parentSecurity.DefaultVisibility != imSecurityType.imSTPersonal)
                            {
                                // Check if publish access is available
                                if (!parentDocFolder.Database.IsOperationAllowed(imDatabaseOperation.imdoPublishFolder))
                                {
                                    setInherit = false;
                                    newType = imSecurityType.imSTPersonal;
                                }
                            }

                            // Inheriting folders take their security from the parent; the other
                            // kind gets its rights copied by UpdateSecurityOnNewFolder below. The
                            // name doubles as the description.
                            if (setInherit)
                            {
                                newFolder = subfolders.AddNewDocumentFolderInheriting(wsFolderName, wsFolderName);
                            }
                            else
                            {
                                newFolder = subfolders.AddNewDocumentFolder(wsFolderName, wsFolderName);
                            }
                            folderCreated = true;
                        }
                        // Profile attributes are copied to found and created folders alike, and
                        // Update then commits the security and profile changes together.
                        if (null != newFolder)
                        {
                            // An existing folder keeps its own visibility and rights.
                            if (folderCreated)
                                UpdateSecurityOnNewFolder(parentDocFolder, newFolder, setInherit, newType);
                            UpdateProfileOnFolder(parentDocFolder, newFolder);
                            newFolder.Update();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception @ : " + ex.Message + ex.StackTrace, "CreateWorkSiteFolder");
            }
            return newFolder;
        }



        //473561: Fixed the profile attribute not being replicated between Outlook and ERM.
        private imProfileAttributeID getAttributeIDFromName(string name)
        {
            // Converts an additional-property name such as iMan___25 to attribute ID 25, matching
            // the prefix case-insensitively. Names without the prefix at the start, or with
            // nothing after it, give the sentinel -1. A non-numeric remainder makes
            // Convert.ToInt32 throw.
            imProfileAttributeID retVal = (imProfileAttributeID)(-1);
            if (name.Length > 0)
            {
                string uName = name.ToUpper();
                string iManName = IMAN_NAMESPACE.ToUpper();
                int nPos = uName.IndexOf(iManName, 0);

                if (nPos == 0)
                {
                    string newStr = uName.Substring(iManName.Length, (uName.Length - iManName.Length));
                    if (newStr != "")
                    {
                        retVal = (imProfileAttributeID)Convert.ToInt32(newStr);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Copies visibility and every user and group ACL from the parent to a newly created folder
        /// that does not inherit. An inheriting folder is left alone because its rights follow the
        /// parent. The caller commits with Update afterwards.
        /// </summary>
        protected void UpdateSecurityOnNewFolder(IManDocumentFolder spParentDocFolder, IManDocumentFolder spNewDocFolder, bool inherit, imSecurityType securityType)
        {
            try
            {
                IManSecurity newSecurity = spNewDocFolder.Security;
                IManSecurity parentSecurity = spParentDocFolder.Security;

                if (null != parentSecurity && null != newSecurity)
                {
                    if (newSecurity.Inherited)
                    {
                        return;
                    }

                    newSecurity.DefaultVisibility = securityType;
                    IManUserACLs parentUserACLs = parentSecurity.UserACLs;
                    IManGroupACLs parentGRPACLs;
                    if (null != parentUserACLs)
                    {
                        // i holds the count, and j runs 1-based over the ACL entries.
                        for (long i = parentUserACLs.Count, j = 1; j <= i; j++)
                        {
                            IManUserACL userACL = parentUserACLs.ItemByIndex((int)j);
                            if (null != userACL)
                            {
                                string userName = (null != userACL.User) ? userACL.User.Name : "";
                                imAccessRight right = userACL.Right;

                                IManUserACLs destUserACLS = newSecurity.UserACLs;
                                if (null != destUserACLS)
                                {
                                    try
                                    {
                                        // Entries without a user name are skipped, and a failed
                                        // add is ignored so the rest are still copied; the group
                                        // loop below follows the same rule.
                                        if (!string.IsNullOrEmpty(userName))
                                            destUserACLS.Add(userName, right);
                                    }
                                    catch 
                                    {
                                    }
                                }
                            }
                        }
                    }

                    parentGRPACLs = parentSecurity.GroupACLs;
                    if (null != parentGRPACLs)
                    {
                        for (long i = parentGRPACLs.Count, j = 1; j <= i; j++)
                        {
                            IManGroupACL grpACL = parentGRPACLs.ItemByIndex((int)j);
                            if (null != grpACL)
                            {

                                string groupName = (null != grpACL.Group) ? grpACL.Group.Name : "";
                                imAccessRight right = grpACL.Right;

                                IManGroupACLs destGRPACLS = newSecurity.GroupACLs;
                                if (null != destGRPACLS)
                                {
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(groupName))
                                            destGRPACLS.Add(groupName, right);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception @ : " + ex.Message + ex.StackTrace, "UpdateSecurityOnNewFolderref");
            }
        }

        //This is the code that writes the attrributes on the ERM folder.
        protected void UpdateProfileOnFolder(IManDocumentFolder spParentDocFolder, IManDocumentFolder spNewDocFolder)
        {
            // Copies the parent's prefixed profile attributes to the new folder, rebuilding each
            // name as the prefix plus the attribute number. Names that do not parse are logged as
            // warnings and skipped. An exception ends the copy for the remaining properties.
            try
            {
                IManAdditionalProperties parentFolderProps = spParentDocFolder.AdditionalProperties;
                if (null != parentFolderProps)
                {
                    for (long i = parentFolderProps.Count, j = 1; j <= i; j++)
                    {
                        IManAdditionalProperty parentFolderProp = parentFolderProps.ItemByIndex((int)j);
                        if (null != parentFolderProp)
                        {
                            string name = parentFolderProp.Name;
                            imProfileAttributeID attributeID = getAttributeIDFromName(name);
                            if (((imProfileAttributeID)(-1)) == attributeID)
                            {
                                Log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Warn, "Invalid Attribute on parent folder: " + name, "FileToWorkSiteTabPage.UpdateProfileOnFolder");
                            }
                            else
                            {
                                string value = parentFolderProp.Value;
                                IManAdditionalProperties destFolderProps = spNewDocFolder.AdditionalProperties;
                                if (null != destFolderProps)
                                {
                                    string attrName = string.Format("{0}{1}", IMAN_NAMESPACE, (int)attributeID);
                                    //This condition is to fix IManAddtionalProperty not taking unicode strings unlike the profile
                                    //Fix only for the Yes/No option of Forcecheckin and Privilegeddata field.
                                    if (((int)attributeID >= (int)imProfileAttributeID.imProfileForceCheckIn) &&
                                        ((int)attributeID <= (int)imProfileAttributeID.imProfilePrivilegedData))
                                    {
                                        if ((String.Compare(value, "YES", true) == 0) || (String.Compare(value, "Y", true) == 0))
                                        {
                                            value = "Y";
                                        }
                                        else if ((String.Compare(value, "NO", true) == 0) || (String.Compare(value, "N", true) == 0))
                                        {
                                            value = "N";
                                        }
                                    }
                                    // Adds the rebuilt name with the possibly normalized value;
                                    // Update in CreateWorkSiteFolder commits it.
                                    IManAdditionalProperty newFolderProp = destFolderProps.Add(attrName, value);
                                    if (null != newFolderProp)
                                    {
                                        string str2 = newFolderProp.Name;
                                        string val = newFolderProp.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception @ : " + ex.Message + ex.StackTrace, "UpdateProfileOnFolder");
            }
        }

        //This is where the populate the folders and map them.
        protected void EnumerateSubfolders(Outlook.MAPIFolder folder, IManDocumentFolder docFolder, bool clearMap)
        {
            // Walks the Outlook subfolders of folder depth-first, alongside docFolder, the DMS
            // folder for the same level. With clearMap, each child's mapping is broken in every
            // database. Otherwise a matching DMS child folder is found or created and the Outlook
            // child is mapped to it, replacing any existing mapping.
            try
            {
                // Do nothing if folder has no subfolders
                if (null != folder.Folders && folder.Folders.Count == 0)
                    return;

                Outlook.Folders childFolders = folder.Folders;
                if (null != childFolders)
                {
                    // Children are 1-based, as in every Outlook collection.
                    int totalCount = folder.Folders.Count;
                    for (int i = 1; i <= totalCount; ++i)
                    {
                        IManDocumentFolder destFolder = null;
                        Outlook.MAPIFolder childFolder = childFolders[i];
                        if (null != childFolder)
                        {
                            string workingFolderName = childFolder.Name;
                            string eid = childFolder.EntryID;
                            // Interactive runs advance the progress form and stop at this level
                            // when Cancel was clicked. Each level above stops at its next child
                            // for the same reason, so a cancel unwinds the whole walk.
                            if (null != _cnt && _cnt.Automation == false)
                            {
                                frmProgress.SetProgress();
                                if (frmProgress.CancelClicked)
                                {
                                    break;
                                }
                            }
                            bool skipFolder = false;
                            // With the registry option on, an already mapped child is left as it
                            // is, and its own children go under the current DMS folder.
                            if (IsFolderMappingExists(eid) && weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getSkipPreviouslyMarkedSubfolders())
                            {
                                skipFolder = true;
                                destFolder = docFolder;
                            }

                            if (clearMap && !skipFolder)
                            {
                                if (null != _cnt && _cnt.Automation == false)
                                {
                                    string statusmessage = string.Format("Unlinking Outlook Folder '{0}'... ", workingFolderName);
                                    frmProgress.UpdateStatus(statusmessage);
                                }

                                // Unmapping breaks the child's mapping in every database, as
                                // RemoveLink does for the parent.
                                if (null != Dms && null != Dms.Databases && Dms.Databases.Count > 0)
                                {
                                    for (int j = 0; j < Dms.Databases.Count; j++)
                                    {
                                        IManDatabaseEM existingDB = Dms.Databases[j] as IManDatabaseEM;
                                        IManDatabase db = Dms.Databases[j] as IManDatabase;
                                        string name = db.Name;
                                        BreakiManFolderRelationship(eid, db);
                                    }
                                }
                            }
                            else if (null != docFolder && !skipFolder)
                            {
                                // A child whose DMS folder cannot be found or created is not
                                // mapped. Its descendants receive a null docFolder, so nothing
                                // below it is mapped either.
                                destFolder = CreateWorkSiteFolder(docFolder, workingFolderName);
                                if (null != destFolder)
                                {
                                    int newFolderId = destFolder.FolderID;
                                    if (null != _cnt && _cnt.Automation == false)
                                    {
                                        string statusmessage = string.Format("Linking Outlook Folder '{0}' to WorkSite Folder '{1}'... ", workingFolderName, destFolder.Name);
                                        frmProgress.UpdateStatus(statusmessage);
                                    }

                                    // Check for if there is an existing folder mapping and if required, update it, else create 
                                    // a new mapping.
                                    if (false == IsFolderMappingExists(eid))
                                    {
                                        CreateiManFolderRelationship(newFolderId, eid);
                                    }
                                    else
                                    {
                                        // An existing mapping is deleted from the target's
                                        // recorded database before the new one is created; if the
                                        // deletion fails, the child keeps its old mapping.
                                        IManDatabase oDatabase = getDatabase(worksiteDatabaseName, worksiteServerName);

                                        if (DeleteiManFolderRelationship(eid, oDatabase))
                                        {
                                            CreateiManFolderRelationship(newFolderId, eid);
                                        }
                                    }
                                }
                            }

                            // DoEvents lets the progress form repaint and its Cancel button be
                            // clicked during the walk.
                            if (null != _cnt && _cnt.Automation == false)
                                Application.DoEvents();
                            // Recursion continues for skipped and unmapped children as well; in
                            // unmap mode docFolder is not needed, so every descendant is unlinked.
                            EnumerateSubfolders(childFolder, destFolder, clearMap);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(0, "Exception : " + e.Message + e.StackTrace, "EnumerateSubfolders");
            }
        }

        /// <summary>
        /// Unlinks every descendant Outlook folder of the page's folder, with a modeless progress
        /// form in interactive runs. The form's maximum is _subfoldersCount from Load, which is 0
        /// when counting was not allowed.
        /// </summary>
        protected void UnmapAllSubfolders()
        {
            Cursor origCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Show the progress form as a non-modal popup
                // Tell the form how much we will need to advance
                if (_cnt != null && _cnt.Automation == false)
                {
                    this.frmProgress = new WorkSiteEmailManagement.FormProgress();
                    this.frmProgress.Init((int)_subfoldersCount, 1, 1, 1);
                    this.frmProgress.Location = this.Location;
                    this.frmProgress.Show(this);
                    Application.DoEvents();
                }

                //Get the Current Parent Folder
                Outlook.MAPIFolder oFolder = outlookApp.Session.GetFolderFromID(this.folderEntryID, this.storeID);

                if (null != oFolder)
                {
                    IManDocumentFolder newFolder = null;
                    // A null DMS folder is enough for unmapping, which never creates folders.
                    EnumerateSubfolders(oFolder, newFolder, true);
                }
                frmProgress.Close();
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "UnmapAllSubfolders");
            }
            finally
            {
                // The cursor is restored even when the walk throws.
                this.Cursor = origCursor;
            }
        }

        /// <summary>
        /// Maps every descendant Outlook folder to a mirrored DMS folder tree rooted at the current
        /// target. The progress form is created for interactive Connect sessions but shown only
        /// outside automation.
        /// </summary>
        protected void MapAllSubFolders()
        {
            Cursor origCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Show the progress form as a non-modal popup
                // Tell the form how much we will need to advance
                if (_cnt != null && _cnt.Automation == false)
                {
                    this.frmProgress = new WorkSiteEmailManagement.FormProgress();
                    this.frmProgress.Init((int)_subfoldersCount, 1, 1, 1);
                    this.frmProgress.Location = this.Location;
                    if (!m_automation)
                    {
                        this.frmProgress.Show(this);
                    }
                    Application.DoEvents();
                }

                //Get the Current Parent Folder
                Outlook.NameSpace ns = outlookApp.Session;
                if (null != ns)
                {
                    Outlook.MAPIFolder oFolder = ns.GetFolderFromID(this.folderEntryID, this.storeID);
                    if (null != oFolder)
                    {
                        // The DMS parent is the target in worksiteObjectMoniker; if no session
                        // resolves it, nothing is mapped.
                        IManDocumentFolder parentIMN = getFolderReference(this.worksiteObjectMoniker);
                        if (null != parentIMN)
                        {
                            EnumerateSubfolders(oFolder, parentIMN, false);
                        }
                    }
                }
                frmProgress.Close();
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "MapAllSubfolders");
            }
            finally
            {
                this.Cursor = origCursor;
            }
        }

        /// <summary>
        /// Counts the descendants of the page's Outlook folder for the progress bar. Failures are
        /// logged and return the count reached so far, which is 0 when the folder is missing.
        /// </summary>
        private long FindSubfoldersCount()
        {
                    
            long lcount = 0;
            Cursor origCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                //Get the Current Parent Folder
                Outlook.NameSpace ns = outlookApp.Session;
                if (null != ns)
                {
                    Outlook.MAPIFolder oFolder = ns.GetFolderFromID(this.folderEntryID, this.storeID);
                    if (null != oFolder)
                    {
                        EnumSubfoldersCount(oFolder,ref lcount);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "FindSubfoldersCount");
            }
            finally
            {
                this.Cursor = origCursor;
            }

            return lcount;
        }


        protected void NotifyIconPaint()
        {
            bool bHWNDFound = false;

            if (null != _cnt)
            {
                //Explorer Object
                int nCount;
                nCount = _cnt.ACTIVEEXPLORERS.Count;

                for (int i = 0; i < nCount; i++)
                {
                    IntPtr hWndDocumentPanel = IntPtr.Zero;

                    //Get explorer object from collection
                    weldaVo.Worksite.Common.EmailAssist.ExplorerWrapper oExplorer = _cnt.ACTIVEEXPLORERS.getExplorerEx(i);

                    if (null != oExplorer)
                    {
                        //here, below is a quick hack to find the 2010 main explorer's internal HWND to which we'll postmessage the repaint notification
                        //so as to quickly refresh our add-in exacxtly when a filing occurs (otherwise, it gets updated few seconds later)
                        IntPtr hWnd = EMMPanel.NativeMethods.FindWindowEx(oExplorer.HWND, System.IntPtr.Zero, "NetUINativeHWNDHost", "NUIDocumentWindow");
                        if (IntPtr.Zero != hWnd)
                        {
                            hWndDocumentPanel = EMMPanel.NativeMethods.FindWindowEx(hWnd, System.IntPtr.Zero, "NetUIHWND", "");
                            if (IntPtr.Zero != hWndDocumentPanel)
                            {
                                bHWNDFound = true;
                                const uint WM_PAINT = 0x000F;
                                EMMPanel.NativeMethods.PostMessage(hWndDocumentPanel, WM_PAINT, System.IntPtr.Zero, System.IntPtr.Zero);
                            }
                        }
                        if (!bHWNDFound)
                        {
                            const uint WM_PAINT = 0x000F;
                            EMMPanel.NativeMethods.PostMessage(oExplorer.HWND, WM_PAINT, System.IntPtr.Zero, System.IntPtr.Zero);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a folder's short display name. It is workspace/folder when the parent is not a
        /// folder, and workspace.../folder when the folder sits deeper; the database name stands in
        /// when there is no workspace. For example, Emails inside a subfolder of workspace Client A
        /// gives Client A.../Emails. Returns an empty string on failure.
        /// </summary>
        protected string getDmsContainerName(IManDocumentFolder folder)
        {
            string retVal = "";

            try
            {
                if (null != folder)
                {
                    IManWorkspace maybeWorkspace = null;
                    // Workspace and database are read separately, and their failures are ignored,
                    // so either may be null.
                    try
                    {
                        maybeWorkspace = folder.Workspace;
                    }
                    catch { }

                    IManDatabase maybeDatabase = null;
                    try
                    {
                        maybeDatabase = folder.Database;
                    }
                    catch { }

                    IManFolder parent = folder.Parent;
                    if (null != parent)
                    {
                        if (parent.ObjectType.ObjectType == imObjectType.imOTFolder)
                        {
                            retVal = String.Format("{0}.../{1}", maybeWorkspace != null ? maybeWorkspace.Name : maybeDatabase.Name, folder.Name);
                        }
                        else
                        {
                            retVal = String.Format("{0}/{1}", maybeWorkspace != null ? maybeWorkspace.Name : maybeDatabase.Name, folder.Name);
                        }

                        Marshal.ReleaseComObject(parent);
                        parent = null;
                    }
                    else
                    {
                        retVal = String.Format("{0}/{1}", maybeWorkspace != null ? maybeWorkspace.Name : maybeDatabase.Name, folder.Name);
                    }

                    if (null != maybeDatabase)
                    {
                        Marshal.ReleaseComObject(maybeDatabase);
                        maybeDatabase = null;
                    }
                    if (null != maybeWorkspace)
                    {
                        Marshal.ReleaseComObject(maybeWorkspace);
                        maybeWorkspace = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: System exception - " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::getDmsContainerName()");
            }
            return retVal;
        }

        /// <summary>
        /// Restores the current user interface based on the folder settings
        /// </summary>
        protected void RestoreiManState(out bool showFilingStatus,bool automation = false)
        {
            // Loads the page from the server mapping for folderEntryID. With a known database name
            // and Dms, that database is read first; otherwise, or when it has no mapping,
            // EnumerateAndShowFolderMappings scans every database. When nothing is found anywhere,
            // a stale suffix is removed with a warning and the page is reset to do-not-file.
            // showFilingStatus reports whether a mapping was shown.
            Log.Add(4, "***Enter RestoreiManState() ", "FileToWorkSiteTabPage::RestoreiManState***");

            showFilingStatus = false;
            try
            {
                Outlook.Application app = null;
                if (automation)
                {
                    app = _cnt.OutlookApplicationObject;
                }
                else
                {
                    app = ppSite.Application;
                }
                Log.Add(4, "Worksite database name: " + worksiteDatabaseName, "FileToWorkSiteTabPage::RestoreiManState()");
                Log.Add(4, "Get IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::RestoreiManState()");

                if (Dms != null)
                {
                    // Empty on the first call, because worksiteDatabaseName starts empty and only
                    // getDatabase() or browsing through a workspace shortcut set it; Load
                    // therefore takes the scan branch.
                    if (worksiteDatabaseName != "")
                    {
                        IManDatabaseEM existingDB = null;

                        existingDB = (IManDatabaseEM)Dms.GetDatabase(worksiteDatabaseName);

                        Log.Add(4, "Got IManDatabaseEM reference pointer", "FileToWorkSiteTabPage::RestoreiManState()");

                        if (null != existingDB)
                        {
                            Log.Add(4, "IManDatabaseEM is valid...", "FileToWorkSiteTabPage::RestoreiManState()");
                            Log.Add(4, "get existing Folder Mapping from database...", "FileToWorkSiteTabPage::RestoreiManState()");


                            //Get the existing Folder Mapping from Server
                            IEMFolderMapping existingFolderMap = existingDB.EMFolderMappingForEMFolder(folderEntryID);

                            if (null != existingFolderMap)
                            {
                                Log.Add(4, "Valid folderMappings from Server ", "FileToWorkSiteTabPage::RestoreiManState");
                                Log.Add(4, "Populating folderMappings... ", "FileToWorkSiteTabPage::RestoreiManState");

                                // Checking the radio button runs its handler. During Load,
                                // PageLoading spares the owner lookup; under ViewLink the lookup
                                // runs synchronously.
                                radioButtonFileItems.Checked = true;

                                // Options are rebuilt from the mapping's OtherProperties, then
                                // LeaveMessagesInOutlook and the sync flags are overridden from
                                // the mapping's own fields.
                                folderFilingOptions = new FolderFilingOptions(existingFolderMap.OtherProperties);


                                //Fill the folderMappings Structure

                                if (existingFolderMap.Operation == EMOperation.emOpCopy)
                                {
                                    folderFilingOptions.LeaveMessagesInOutlook = true;
                                }
                                else if (existingFolderMap.Operation == EMOperation.emOpMove)
                                {
                                    folderFilingOptions.LeaveMessagesInOutlook = false;
                                }

                                //Populate Profile
                                ProfileMetaData profile = new ProfileMetaData(existingFolderMap.Profile);

                                folderFilingOptions.SynchData = existingFolderMap.SyncState;

                                // A stored checkpoint other than empty or 0 turns on the option
                                // that skips messages already in the folder.
                                if ((existingFolderMap.SyncState != "") && existingFolderMap.SyncState != "0")
                                {
                                    folderFilingOptions.EnableSynchData = true;
                                }
                                else
                                {
                                    folderFilingOptions.EnableSynchData = false;
                                }
                                worksiteFolderID = existingFolderMap.FolderID;
                                worksiteFolderName = existingFolderMap.FolderName;

                                // These reads throw for a mapping whose DMS folder is gone. Here
                                // that ends the restore in the outer catch; the scan path handles
                                // the same case with prompts.
                                worksiteObjectMoniker = existingFolderMap.Folder.ObjectID;
                                worksiteServerName = existingFolderMap.Folder.Database.Session.ServerName;

                                // A linked folder shows Reset enabled and the existing-messages
                                // checkbox disabled; the Reset handler swaps the two.
                                buttonReset.Enabled = true;
                                checkBoxDonotfilemessages.Enabled = false;

                                Log.Add(4, "Before calling getFolderReference() ", "FileToWorkSiteTabPage::RestoreiManState");
                                // The folder is read through the mapping; both display forms are
                                // rebuilt from it, and the reference is released.
                                IManDocumentFolder folder = (IManDocumentFolder)existingFolderMap.Folder;
                                Log.Add(4, "After calling getFolderReference() ", "FileToWorkSiteTabPage::RestoreiManState");

                                if (null != folder)
                                {
                                    Log.Add(4, "Before calling getDmsContainerName() ", "FileToWorkSiteTabPage::RestoreiManState");
                                    worksiteFolderName = getDmsContainerName(folder);
                                    Log.Add(4, "After calling getDmsContainerName() ", "FileToWorkSiteTabPage::RestoreiManState");

                                    Log.Add(4, "Before calling CreateFullFolderPath() ", "FileToWorkSiteTabPage::RestoreiManState");
                                    //Query FilesitesFolders to Find Full Folder Path
                                    tooltipFullFolderPath = CreateFullFolderPath(folder);
                                    Log.Add(4, "After calling CreateFullFolderPath() ", "FileToWorkSiteTabPage::RestoreiManState");

                                    Marshal.ReleaseComObject(folder);
                                    folder = null;
                                }

                                // A disabled mapping shows Disabled whatever its status code;
                                // other codes map one to one.
                                if (!existingFolderMap.Enabled)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Disabled.ToString();
                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsFAILED)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Failed.ToString();

                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsPENDING)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Initialized.ToString();

                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsSUCCESSFUL)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Succeeded.ToString();

                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsUNKNOWN)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Unknown.ToString();

                                string cDate = existingFolderMap.LastSync.ToLongDateString() + " " + existingFolderMap.LastSync.ToShortTimeString();
                                labelSynchDateValue.Text = cDate;

                                showFilingStatus = true;

                                // An enabled link whose Outlook folder has lost its suffix gets it
                                // back.
                                if ( false == IsOutlookFolderSuffixExists() && null != existingFolderMap && existingFolderMap.Enabled )
                                {
                                    AppendOutlookFolderSuffix(folderEntryID);
                                }
                                

                            }
                            else
                            {
                                // This database holds no mapping, so the full scan decides; only
                                // when it finds nothing is the page reset.
                                if (EnumerateAndShowFolderMappings(out showFilingStatus) == false)
                                {
                                    if (IsOutlookFolderSuffixExists())
                                    {
                                        MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.brokenLinkWarningMessage,
                                                        WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        RemoveOutlookFolderSuffix(folderEntryID);
                                    }

                                    radioButtonDoNotFile.Checked = true;

                                    // Options and target fields go back to their unlinked state.
                                    folderFilingOptions = new FolderFilingOptions();
                                    worksiteObjectMoniker = string.Empty;
                                    worksiteFolderID = 0;
                                    worksiteFolderName = string.Empty;
                                    worksiteServerName = string.Empty;
                                    Log.Add(4, "InValid folderSettings from Server...", "FileToWorkSiteTabPage::RestoreiManState");
                                }
                            }
                            Log.Add(4, "Updating user interface elements...", "FileToWorkSiteTabPage::RestoreiManState");

                            // Copying the options into the checkboxes fires their CheckedChanged
                            // handlers, which may set isDirty; DisableApplyButton at the end
                            // clears it.
                            textBoxFileMessages.Text = worksiteFolderName;
                            checkBoxLeaveMessage.Checked = folderFilingOptions.LeaveMessagesInOutlook;
                            checkBoxOnlyFileMessages.Checked = folderFilingOptions.FileExternalPartiesMessages;
                            checkBoxFileMessages.Checked = folderFilingOptions.FileMessagesAsPrivate;
                            // The docketing checkbox is restored only when the feature is enabled
                            // in the registry.
                            if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getEnableDocketingSystem())
                            {
                                checkBoxNotifyDocketingSystem.Checked = folderFilingOptions.NotifyDocketingSystem;
                            }
                            // The existing-messages checkbox mirrors whether a real checkpoint is
                            // stored.
                            if (folderFilingOptions.SynchData != "" && folderFilingOptions.SynchData != "0")
                            {
                                checkBoxDonotfilemessages.Checked = true;
                            }
                            else
                            {
                                checkBoxDonotfilemessages.Checked = false;
                            }
                            DisableApplyButton();
                        }

                        else
                        {
                            if (EnumerateAndShowFolderMappings(out showFilingStatus) == false)
                            {
                                if (IsOutlookFolderSuffixExists())
                                {
                                    MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.brokenLinkWarningMessage,
                                                    WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    RemoveOutlookFolderSuffix(folderEntryID);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (EnumerateAndShowFolderMappings(out showFilingStatus) == false)
                        {
                            if (IsOutlookFolderSuffixExists())
                            {
                                MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.brokenLinkWarningMessage,
                                                WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                RemoveOutlookFolderSuffix(folderEntryID);
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Add(0, "Error: System exception - " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::RestoreiManState");
            }

            Log.Add(4, "***Exit RestoreiManState() ", "FileToWorkSiteTabPage::RestoreiManState***");
        }

        /// <summary>
        /// Scans every database for a mapping of folderEntryID. The first mapping found drives the
        /// page as in RestoreiManState, and later ones are only collected. With more than one,
        /// FolderMappingsForm lists them all, and on OK the scan runs again to refresh the page.
        /// Returns whether a mapping was shown, or true after handling a mapping whose DMS folder
        /// is gone.
        /// </summary>
        private bool EnumerateAndShowFolderMappings(out bool showFilingStatus )
        {
            Cursor origCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            showFilingStatus = false;
            bool mapFoundAndDisplayed = false;

            int existingMapsFound = 0;
            td = null;

            try
            {
                // The lists are recreated on every call, including the recursive refresh after the
                // dialog.
                _arrDatabase = new ArrayList();
                _arrFolderPath = new ArrayList();
                _arrLinkOwner = new ArrayList();
                _arrTagData = new ArrayList();

                WorkSiteEmailManagement.FolderMappingsForm folderMappingsDialog = 
                                    new WorkSiteEmailManagement.FolderMappingsForm();

                folderMappingsDialog.Initialize(folderName, Dms, this.folderEntryID, this);

                Log.Add(4, "***Begin EnumerateAndShowFolderMappings...", "FileToWorkSiteTabPage::EnumerateAndShowFolderMappings");

                if (null != Dms && null != Dms.Databases && Dms.Databases.Count > 0)
                {
                    // Every database is checked, without the server filter that
                    // IsFolderMappingExists applies.
                    for (int j = 0; j < Dms.Databases.Count; j++)
                    {
                        IManDatabaseEM existingDB = Dms.Databases[j] as IManDatabaseEM;
                        IManDatabase db = Dms.Databases[j] as IManDatabase;

                        if (null != existingDB)
                        {
                            //Get the existing Folder Mapping from Server
                            IEMFolderMapping existingFolderMap = existingDB.EMFolderMappingForEMFolder(folderEntryID);

                            string databaseName = "";
                            string owner = "";

                            //Fill the folderMappings Structure
                            if (null != existingFolderMap)
                            {
                                existingMapsFound++;
                                // After the first mapping, further ones go only into the lists for
                                // the dialog; those whose folder is null are left out.
                                if (mapFoundAndDisplayed == true)
                                {
                                    IManDocumentFolder folder = (IManDocumentFolder)existingFolderMap.Folder;

                                    if(null == folder)
                                    {
                                            continue;
                                    }

                                    databaseName = existingFolderMap.Database.Name;
                                    string wsName = getDmsContainerName(folder);

                                    string path = CreateFullFolderPath(folder);
                                    owner = existingFolderMap.UserID;

                                    _arrDatabase.Add(databaseName);
                                    _arrFolderPath.Add(path);
                                    _arrLinkOwner.Add(owner);
                                    td = new TagData();

                                    td.database = existingFolderMap.Database as IManDatabaseEM; 
                                    td.folderMap = existingFolderMap;
                                    _arrTagData.Add(td);

                                    continue;
                                }

                                Log.Add(4, "Valid folderMappings from Server ", "FileToWorkSiteTabPage::RestoreiManState");
                                Log.Add(4, "Populating folderMappings... ", "FileToWorkSiteTabPage::RestoreiManState");
                                radioButtonFileItems.Checked = true;
                                folderFilingOptions = new FolderFilingOptions(existingFolderMap.OtherProperties);

                                //Fill the folderMappings Structure
                                if (existingFolderMap.Operation == EMOperation.emOpCopy)
                                {
                                    folderFilingOptions.LeaveMessagesInOutlook = true;
                                }
                                else if (existingFolderMap.Operation == EMOperation.emOpMove)
                                {
                                    folderFilingOptions.LeaveMessagesInOutlook = false;
                                }
                                //Populate Profile
                                ProfileMetaData profile = new ProfileMetaData(existingFolderMap.Profile);
                                folderFilingOptions.SynchData = existingFolderMap.SyncState;
                                // As in RestoreiManState, "" and "0" both mean no sync
                                // checkpoint.
                                if ((existingFolderMap.SyncState != "") && existingFolderMap.SyncState != "0")
                                {
                                    folderFilingOptions.EnableSynchData = true;
                                }
                                else
                                {
                                    folderFilingOptions.EnableSynchData = false;
                                }
                                worksiteFolderID = existingFolderMap.FolderID;

                            
                                //669365: unable to link to folder that has been deleted in SDS and purged after unlinking
                                try
                                {
                                    worksiteFolderName = existingFolderMap.FolderName;
                                    worksiteObjectMoniker = existingFolderMap.Folder.ObjectID;
                                    worksiteServerName = existingFolderMap.Folder.Database.Session.ServerName;
                                }
                                catch (System.Runtime.InteropServices.COMException e)
                                {
                                    //this is the case where folder is either removed from the database or is purged. Once folder is removed, we will not be able to fetch
                                    //the info since existingFolderMap.Folder.FolderID would throw a comexception
                                    string errmsg = e.Message;

                                    Log.Add(4, "****Error : " + errmsg, "FileToWorkSiteTabPage::RestoreiManState");
                                    // The HRESULT is converted to a status code, and only
                                    // not-allowed and no-record are handled. Other COM errors fall
                                    // through, and the mapping is shown with whatever could be
                                    // read.
                                    WorkSiteEmailManagement.IManStatus.Code errorCode = WorkSiteEmailManagement.IManStatus.HresultToStatusCode(e.ErrorCode);
                                    if (errorCode == WorkSiteEmailManagement.IManStatus.Code.NRC_OPERATION_NOT_ALLOWED ||
                                        errorCode == WorkSiteEmailManagement.IManStatus.Code.NRC_NO_RECORD)
                                    {
                                        string ViewObject = "";
                                        
                                        // A mapping owned by another user, compared
                                        // case-insensitively by user ID, is only reported. The
                                        // scan then ends reporting true, so RestoreiManState skips
                                        // its broken-link cleanup.
                                        if (string.Compare(db.Session.UserID, existingFolderMap.UserID, StringComparison.OrdinalIgnoreCase) != 0)
                                        {
                                            ViewObject = String.Format(WorkSiteEmailManagement.Properties.Resources.NoRecordFoundNewWarningMessage, folderName, existingFolderMap.UserID);
                                            System.Windows.Forms.MessageBox.Show(ViewObject,
                                                        WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                                            return true;
                                        }
                                        System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.NoRecordFoundWarningMessage,
                                                        WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                       System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);

                                        // On Yes, the stale mapping is removed through the
                                        // database's mapping collection, the suffix is dropped,
                                        // the filing controls are disabled and the page is set to
                                        // do-not-file. On No, the mapping is shown as far as it
                                        // can be read.
                                        if (Result == System.Windows.Forms.DialogResult.Yes)
                                        {
                                            //We do not have a corresponding database here, so remove the mapping through the mappings collection.
                                            try
                                            {
                                                IEMFolderMappings mappings = existingDB.EMFolderMappings;
                                                if (mappings.ContainsEMFolder(existingFolderMap.EMFolder))
                                                {
                                                    mappings.Remove(existingFolderMap);
                                                }

                                            }
                                            catch
                                            { }


                                            if (IsOutlookFolderSuffixExists())
                                            {
                                                RemoveOutlookFolderSuffix(folderEntryID);
                                            }
                                            buttonBrowseWorkSiteFolder.Enabled = false;
                                            checkBoxLeaveMessage.Enabled = false;
                                            checkBoxFileMessages.Enabled = false;
                                            checkBoxOnlyFileMessages.Enabled = false;
                                            checkBoxDonotfilemessages.Enabled = false;
                                            checkBoxMapAllSubfolders.Enabled = false;
                                            checkBoxNotifyDocketingSystem.Enabled = false;
                                            if (!m_mapAllSubfolders)
                                            {
                                                checkBoxMapAllSubfolders.Visible = false;
                                            }
                                            radioButtonDoNotFile.Checked = true;
                                            return true;
                                        }
                                    }
                                }


                                // Same display steps as RestoreiManState; lookups that throw COM
                                // errors leave the earlier text in place.
                                buttonReset.Enabled = true;
                                checkBoxDonotfilemessages.Enabled = false;
                                try
                                {

                                    Log.Add(4, "Before calling getFolderReference() ", "FileToWorkSiteTabPage::RestoreiManState");
                                    IManDocumentFolder folder = (IManDocumentFolder)existingFolderMap.Folder;
                                    Log.Add(4, "After calling getFolderReference() ", "FileToWorkSiteTabPage::RestoreiManState");

                                    if (null != folder)
                                    {
                                        Log.Add(4, "Before calling getDmsContainerName() ", "FileToWorkSiteTabPage::RestoreiManState");
                                        worksiteFolderName = getDmsContainerName(folder);
                                        Log.Add(4, "After calling getDmsContainerName() ", "FileToWorkSiteTabPage::RestoreiManState");

                                        Log.Add(4, "Before calling CreateFullFolderPath() ", "FileToWorkSiteTabPage::RestoreiManState");
                                        //Query FilesitesFolders to Find Full Folder Path
                                        tooltipFullFolderPath = CreateFullFolderPath(folder);
                                        Log.Add(4, "After calling CreateFullFolderPath() ", "FileToWorkSiteTabPage::RestoreiManState");

                                    }
                                }
                                catch (System.Runtime.InteropServices.COMException)
                                {
                                }

                                // Database name and owner feed the dialog list; if they cannot be
                                // read, empty strings are listed.
                                try
                                {
                                    databaseName = existingFolderMap.Database.Name;
                                    owner = existingFolderMap.UserID;
                                }
                                catch
                                {
                                }

                                if (!existingFolderMap.Enabled)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Disabled.ToString();
                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsFAILED)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Failed.ToString();

                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsPENDING)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Initialized.ToString();

                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsSUCCESSFUL)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Succeeded.ToString();

                                else if (existingFolderMap.StatusCode == EMFolderMappingStatus.emfsUNKNOWN)
                                    labelSynchStatusValue.Text = FolderMapping.Status.Unknown.ToString();

                                string cDate = existingFolderMap.LastSync.ToLongDateString() + " " + existingFolderMap.LastSync.ToShortTimeString();
                                labelSynchDateValue.Text = cDate;
                                showFilingStatus = true;

                                // The displayed mapping goes into the lists as entry 0, so the
                                // dialog shows it with the others.
                                _arrDatabase.Add(databaseName);
                                _arrFolderPath.Add(tooltipFullFolderPath);
                                _arrLinkOwner.Add(owner);
                                td = new TagData();

                                td.database = existingFolderMap.Database as IManDatabaseEM;
                                td.folderMap = existingFolderMap;
                                _arrTagData.Add(td);

                                mapFoundAndDisplayed = true; // We've found at least one and are keeping track of them
                            }

                            // Runs for this database and every later one once a mapping is shown,
                            // applying the same values again. Automation skips DisableApplyButton
                            // because there is no page site.
                            if (mapFoundAndDisplayed)
                            {
                                //Updating UI with now info loaded
                                textBoxFileMessages.Text = worksiteFolderName;
                                checkBoxLeaveMessage.Checked = folderFilingOptions.LeaveMessagesInOutlook;
                                checkBoxOnlyFileMessages.Checked = folderFilingOptions.FileExternalPartiesMessages;
                                checkBoxFileMessages.Checked = folderFilingOptions.FileMessagesAsPrivate;

                                if (folderFilingOptions.SynchData != "" && folderFilingOptions.SynchData != "0")
                                {
                                    checkBoxDonotfilemessages.Checked = true;
                                }
                                else
                                {
                                    checkBoxDonotfilemessages.Checked = false;
                                }
                                if (!m_automation)
                                {
                                    DisableApplyButton();
                                }
                            }

                        }
                    }
                }

                // Any mapping found means the Outlook folder should carry the suffix.
                if (existingMapsFound >= 1)
                {
                   if (false == IsOutlookFolderSuffixExists() )
                   {
                       AppendOutlookFolderSuffix(folderEntryID);
                   }
                }

                // Several mappings for one Outlook folder can exist across databases; the dialog
                // lists all of them from the parallel lists.
                if (existingMapsFound > 1)
                {
                    Log.Add(4, "Multiple folder mappings exists...Show ALL mappings...", "FileToWorkSiteTabPage::EnumerateAndShowFolderMappings");

                    folderMappingsDialog.InsertFolderLocations(_arrDatabase,
                                                                     _arrFolderPath,
                                                                     _arrLinkOwner,
                                                                     _arrTagData);

                    // Modal over this page. On OK the page is refreshed by scanning again, which
                    // shows the dialog again if several mappings remain.
                    DialogResult result = folderMappingsDialog.ShowDialog(this);

                    if (result == DialogResult.OK)
                    {
                        //Update The dialog
                        EnumerateAndShowFolderMappings(out showFilingStatus);
                    }
                }

                Log.Add(4, "***End EnumerateAndShowFolderMappings...", "FileToWorkSiteTabPage::EnumerateAndShowFolderMappings");

            }
             
            catch (Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage::EnumerateAndShowFolderMappings");
            }
            finally
            {
                this.Cursor = origCursor;
            }

            return mapFoundAndDisplayed;
        }

        /// <summary>
        /// PropertyPageActivate
        /// To be called on Visible Changed event of panel.
        /// </summary>
        /// <remarks>Updated for iSahre</remarks>
        private void FileToWorkSiteTabPage_Load(object sender, EventArgs e)
        {
            // Load sequence: fetch the page site, adjust the layout for registry options, set up
            // subfolder mapping, restore the server state, then start the background owner lookup.
            // PageLoading stays true throughout and is cleared in finally.
            try
            {
                PageLoading = true;

                GetPropertyPageSite();

                // When docketing is off, its checkbox stays hidden and the subfolder checkbox
                // takes its place.
                if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getEnableDocketingSystem())
                {
                    checkBoxNotifyDocketingSystem.Visible = true;
                }
                else
                {
                    checkBoxMapAllSubfolders.Location = checkBoxNotifyDocketingSystem.Location;
                }

                // When subfolder mapping is allowed, the registry default decides the checkbox.
                // OPTION_NOTREQUIRED forces it off and disabled, any other value above 0 checks
                // it, and 0 or below leaves it unchecked but enabled. The descendant count for the
                // progress bar is taken now.
                if(m_mapAllSubfolders)
                {
                    if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.MapSubFoldersDefaultState == (int)weldaVo.Worksite.Common.EmailAssist.RegistryHandler.MapSubFoldersOption.OPTION_NOTREQUIRED)
                    {
                        checkBoxMapAllSubfolders.Checked = false;
                        checkBoxMapAllSubfolders.Enabled = false;
                    }
                    else
                    {
                        checkBoxMapAllSubfolders.Checked = (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.MapSubFoldersDefaultState > 0 ? true : false);
                        checkBoxMapAllSubfolders.Enabled = true;
                    }
                    // Find count of subfolders
                    _subfoldersCount = FindSubfoldersCount();
                }

                // Restore State
                bool showFilingStatus = false;

                // The restore runs while PageLoading is true, so the file-items radio handler
                // enables the controls without waiting for the owner lookup.
                RestoreiManState(out showFilingStatus);

                // Without subfolder mapping, the checkbox is hidden altogether.
                if (!m_mapAllSubfolders)
                {
                    checkBoxMapAllSubfolders.Visible = false;
                }

                MakeTransparent();

                // Help is wired to a file in the installation folder only when that folder is
                // known.
                if ( installationDirectory != "" )
                {
                    string HelpFile = string.Format(@"{0}\EMM.chm", installationDirectory);
                    helpProvider1.HelpNamespace = HelpFile;
                    helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
                    helpProvider1.SetHelpKeyword(this, @"/Edit_an_Existing_Outlook_Folder_to_Make_It_a_Filing_Folder.htm");
                }

                // With file-as-private turned off in the registry, its checkbox is hidden. The
                // next checkbox moves into its row, and the reset button moves to that row at its
                // own X position.
                if (false == weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getFileAsPrivateState())
                {
                    checkBoxFileMessages.Visible = false;
                    checkBoxDonotfilemessages.Location = checkBoxFileMessages.Location;
                    System.Drawing.Point p = checkBoxFileMessages.Location;
                    p.X = buttonReset.Location.X;
                    buttonReset.Location = p;
                }
                else if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.EnableFileAsPrivate())
                {
                    // This runs after the restore, so the registry default wins over the restored
                    // value, and the checkbox handler copies it into folderFilingOptions.
                    checkBoxFileMessages.Checked = true;
                }
                checkBoxMapAllSubfolders.Text = WorkSiteEmailManagement.Properties.Resources.MapAllSubfolders;
                // The warning text width follows the panel with a 50-pixel margin.
                richTextIncompleteAccount.Width = panel1.Width - 50;

                // move incomplete account detection to a task
                InitWorkUserDetailsAsyn(showFilingStatus);
            }
            catch (Exception ex)
            {
                Log.Add(0, ex.ToString(), "FileToWorkSiteTabPage.FileToWorkSiteTabPage_Load");
            }
            finally
            {
                // The owner lookup may still be running after this point; it reaches the UI only
                // through BeginInvoke.
                PageLoading = false;
            }
        }

        // we dont need the return value so we can use 'async void'
        private async void InitWorkUserDetailsAsyn(bool showFilingStatus)
        {
            // The slow owner lookup runs on a thread-pool thread. InitWorkUserDetails catches its
            // own exceptions, so nothing escapes this async void method.
            await System.Threading.Tasks.Task.Run(() => { InitWorkUserDetails(showFilingStatus); });
        }

        /// <summary>
        /// Resolves the mailbox owner and the matching DMS user once and caches both. With no match
        /// it shows the incomplete-account warning; with a match and showFilingStatus it reveals
        /// the filing status labels. Control changes are queued with BeginInvoke because this may
        /// run off the UI thread.
        /// </summary>
        private void InitWorkUserDetails(bool showFilingStatus)
        {
            Log.Add(4, "Enter", "FileToWorkSiteTabPage.InitWorkUserDetails");

            try
            {
                // A UI-thread caller blocks here while the background lookup from Load holds the
                // lock, then returns at once if that lookup found an owner name.
                lock (MailboxOwnerLock)
                {
                    if (string.IsNullOrEmpty(MailboxOwnerName))
                    {

                        // Get Mailbox Owner
                        List<string> addresses = new List<string>();

                        MailboxOwnerName = getMailBoxOwner(storeID, ref addresses);

                        // find the user in WorkSite by its email address (this can be slow)
                        WorkUserForMailboxOwner = GetWorkSitUserForEmailAddress(ref addresses);

                        if (string.IsNullOrEmpty(WorkUserForMailboxOwner))
                        {
                            ShowIncompleteAccountWarning();
                        }
                        else if (showFilingStatus)
                        {
                            // need to explicitly set visible to true in the form thread to
                            // make sure good behavior with visible ancestors
                            this.BeginInvoke(new Action(() => { labelFilingStatus.Visible = true; }));
                            this.BeginInvoke(new Action(() => { labelLineSeparator.Visible = true; }));
                            this.BeginInvoke(new Action(() => { labelLastSynchStatus.Visible = true; }));
                            this.BeginInvoke(new Action(() => { labelLastSynchDate.Visible = true; }));
                            this.BeginInvoke(new Action(() => { labelSynchStatusValue.Visible = true; }));
                            this.BeginInvoke(new Action(() => { labelSynchDateValue.Visible = true; }));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(0, e.ToString(), "FileToWorkSiteTabPage.InitWorkUserDetails");
            }

            Log.Add(4, "Exit", "FileToWorkSiteTabPage.InitWorkUserDetails");
        }

        /// <summary>
        /// Makes sure the logo has an image, then replaces it with a copy in which the default
        /// transparent color is made transparent.
        /// </summary>
        private void MakeTransparent()
        {
            if (pictureBoxWorkSiteLogo.Image == null)//To fix an exception being seen commonly in the log files for imge null
                {
                pictureBoxWorkSiteLogo.Image = WorkSiteEmailManagement.Properties.Resources.logo_filesite;
            }
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(pictureBoxWorkSiteLogo.Image);
            if (null != bmp)
            {
                bmp.MakeTransparent();
                pictureBoxWorkSiteLogo.Image = bmp;
                bmp = null;
            }
        }

        /// <summary>
        /// Returns a sync checkpoint for the page's Outlook folder: an Exchange synchronizer
        /// started from an empty state over IPM.Note items, whose resulting SyncData is the state
        /// after reading the folder's current items. Returns an empty string on failure, which the
        /// mapping writers store as 0.
        /// </summary>
        private string getSynchData(Outlook.Application outlookApp)
        {
            string syncData = "";
            Cursor origCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                Outlook.NameSpace oNS = outlookApp.GetNamespace("MAPI");
                if (null != oNS)
                {
                    RDOSession oSession = EMM.RedemptionLoader.new_RDOSession();
                    if (null != oSession)
                    {
                        oSession.MAPIOBJECT = oNS.MAPIOBJECT;

                        // Only messages of class IPM.Note take part in the synchronization.
                        string strFilter = "MessageClass = 'IPM.Note'";
                        RDOFolder2 oFolder = (RDOFolder2)oSession.GetFolderFromID(folderEntryID, this.storeID, rdoFlagIcon.olNoFlagIcon);
                        if (null != oFolder)
                        {
                            RDOFolderSynchronizer oSync = oFolder.ExchangeSynchonizer;
                            if (null != oSync)
                            {
                                RDOSyncMessagesCollection oCollection = oSync.SyncItems(syncData, strFilter);
                                if (null != oCollection)
                                {
                                    syncData = oCollection.SyncData;
                                    Marshal.ReleaseComObject(oCollection);
                                    oCollection = null;
                                }

                                Marshal.ReleaseComObject(oSync);
                                oSync = null;
                            }

                            Marshal.ReleaseComObject(oFolder);
                            oFolder = null;
                        }

                        // The helper session, the synchronizer objects and the namespace are
                        // released before returning; the cursor is restored whether or not an
                        // error occurred.
                        Marshal.ReleaseComObject(oSession);
                        oSession = null;
                    }

                    Marshal.ReleaseComObject(oNS);
                    oNS = null;
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: system exception - " + ex.Message, "FileToWorkSiteTabPage::getSynchData");
            }
            this.Cursor = origCursor;
            return syncData;
        }


        /// <summary>
        /// One-shot: the timer is stopped, unhooked and disposed before SetDirtyFlag runs, so it
        /// fires once per failed Apply.
        /// </summary>
        private void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_Timer.Stop();
            m_Timer.Elapsed -= new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
            m_Timer.Dispose();
            m_Timer = null;

            SetDirtyFlag();
        }

        /// <summary>
        /// When the panel's visibility changes, focus goes to whichever radio button is checked.
        /// </summary>
        private void panel1_VisibleChanged(object sender, EventArgs e)
        {
            if (radioButtonDoNotFile.Checked)
            {
                ActiveControl = radioButtonDoNotFile;
            }
            else if (radioButtonFileItems.Checked)
            {
                ActiveControl = radioButtonFileItems;
            }
        }

        #region Events

        /// <summary>
        /// Clears the sync checkpoint on the server now, not on Apply, then lets the user choose
        /// the option again.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            ResetSynchState();
            checkBoxDonotfilemessages.Enabled = true;
            buttonReset.Enabled = false;
        }

        private void buttonDefaultEmailProfile_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Add(0, "Enter buttonDefaultEmailProfile_Click()", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");
                Log.Add(0, "Checking DMS session", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");

                if (Dms.Sessions != null && Dms.Sessions.Count > 0)
                {
                    Log.Add(0, "Valid DMS Session...", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");
                    DefaultEmailProfileCmd profileCmd = new DefaultEmailProfileCmdClass();

                    IManSession session = null;
                    if (null != currentlySelectedWorkSiteSession)
                    {
                        session = currentlySelectedWorkSiteSession;
                    }
                    else
                    {
                        session = Dms.Session;
                    }

                    ContextItems profileCtx = new ContextItemsClass();
                    Log.Add(0, "Creating Dispatch Wrapper list...", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");

                    List<DispatchWrapper> wrappers = new List<DispatchWrapper>();
                    DispatchWrapper[] arrObjs = null;

                    wrappers.Add(new DispatchWrapper(session));
                    Log.Add(0, "Adding session into Dispatch Wrapper list...", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");

                    if (wrappers.Count > 0)
                    {
                        arrObjs = new DispatchWrapper[wrappers.Count];
                        wrappers.CopyTo(arrObjs);
                    }

                    Log.Add(0, "DONE adding session into Dispatch Wrapper list...", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");

                    profileCtx.Add("SelectedNRTSessions", arrObjs);
                    profileCtx.Add("ParentWindow", this.Handle);

                    ((ICommand)profileCmd).Initialize(profileCtx);
                    ((ICommand)profileCmd).Update();

                    if (((ICommand)profileCmd).Status == (int)weldaVo.Worksite.Common.EmailAssist.CmdStatus.CmdSTEnabled)
                    {
                        ((ICommand)profileCmd).Execute();
                    }
                    Marshal.ReleaseComObject(profileCtx);
                    profileCtx = null;

                    Marshal.ReleaseComObject(profileCmd);
                    profileCmd = null;
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: system exception - " + ex.Message, "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");
            }

            Log.Add(0, "Exit buttonDefaultEmailProfile_Click()", "FileToWorkSiteTabPage::buttonDefaultEmailProfile_Click");
        }

        #endregion
        /// <summary>
        /// Runs on both check and uncheck and always disables the filing controls; the subfolder
        /// checkbox is also hidden when subfolder mapping is not allowed.
        /// </summary>
        private void radioButtonDoNotFile_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDirtyFlag();
            buttonBrowseWorkSiteFolder.Enabled = false;
            checkBoxLeaveMessage.Enabled = false;
            checkBoxFileMessages.Enabled = false;
            checkBoxOnlyFileMessages.Enabled = false;
            checkBoxDonotfilemessages.Enabled = false;
            checkBoxMapAllSubfolders.Enabled = false;
            checkBoxNotifyDocketingSystem.Enabled = false;
            if (!m_mapAllSubfolders)
            {
                checkBoxMapAllSubfolders.Visible = false;
            }
        }

        /// <summary>
        /// Acts only when the button becomes checked. Outside Load, the owner lookup runs
        /// synchronously. Filing is enabled only during Load or when a DMS user was found;
        /// otherwise an error is shown and the page goes back to do-not-file.
        /// </summary>
        private void radioButtonFileItems_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rd = (RadioButton)sender;
            if (rd.Checked == true)
            {
                // Do this before we enable file messages because RestoreiManState will load stale options
                if (false == PageLoading)
                {
                    InitWorkUserDetails(false);
                }

                if (!string.IsNullOrEmpty(WorkUserForMailboxOwner) || PageLoading)
                {
                    
                    SetDirtyFlag();
                    buttonBrowseWorkSiteFolder.Enabled = true;
                    checkBoxLeaveMessage.Enabled = true;
                    checkBoxFileMessages.Enabled = true;
                    checkBoxOnlyFileMessages.Enabled = true;
                    checkBoxDonotfilemessages.Enabled = true;
                    // The subfolder checkbox follows the registry default: OPTION_NOTREQUIRED
                    // unchecks and disables it, and any other value only enables it.
                    if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.MapSubFoldersDefaultState == (int)weldaVo.Worksite.Common.EmailAssist.RegistryHandler.MapSubFoldersOption.OPTION_NOTREQUIRED)
                    {
                        checkBoxMapAllSubfolders.Checked = false;
                        checkBoxMapAllSubfolders.Enabled = false;
                    }
                    else
                    {
                        checkBoxMapAllSubfolders.Enabled = true;
                    }
                    checkBoxNotifyDocketingSystem.Enabled = true;
                    // Leave-in-Outlook starts from the registry default. During a restore this
                    // runs before the checkboxes are filled from the restored options, so the
                    // restored value replaces it.
                    checkBoxLeaveMessage.Checked = weldaVo.Worksite.Common.EmailAssist.RegistryHandler.getLeaveMessagesAferFiling();
                    if ( false == m_mapAllSubfolders)
                    {
                        checkBoxMapAllSubfolders.Visible = false;
                    }
                
                }
                else
                {
                    ShowIncompleteAccountError();
                    radioButtonDoNotFile.Checked = true;
                }
            }
        }

        /// <summary>
        /// Only marks the page dirty; CreateLink and RemoveLink read the checkbox itself at save
        /// time.
        /// </summary>
        private void checkBoxMapAllSubfolders_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDirtyFlag();
        }

        /// <summary>
        /// Is the given target iManObject accessible by the current user
        /// </summary>
        /// <remarks>Updated for iSahre</remarks>
        private bool IsTargetAccessible(ref IManObject iManObject, ref IManUser iManUser)
        {
            bool bIsTargetAccesible = false;

            bool bIsViaUserACL = false;
            bool bIsViaGroupACL = false;
            bool bIsViaPublic = false;
            bool bIsViaSuper = false;
            bool bIsViaOwner = false;

            try
            {
                if (null == iManObject)
                {
                    Log.Add(1, "Error: Invalid argument passed: iManObject", "FileToWorkSiteOptions.IsTargetAccessible");
                    return bIsTargetAccesible;
                }

                if (null == iManUser)
                {
                    Log.Add(1, "Error: Invalid argument passed: iManUser", "FileToWorkSiteOptions.IsTargetAccessible");
                    return bIsTargetAccesible;
                }
                IManFolder iManTarget = iManObject as IManFolder;

                if (null == iManTarget)
                {
                    Log.Add(1, "Error: Failed to cast iManObjct to IManFolder", "FileToWorkSiteOptions.IsTargetAccessible");
                    return bIsTargetAccesible;
                }



                bool bFoundAuserACL = false;
                foreach (IManUserACL acl in iManTarget.Security.UserACLs)
                {
                    if ( acl.User.Name == iManUser.Name )
                    {
                        bFoundAuserACL = true;
                        if ( (int)imAccessRight.imRightReadWrite <= (int)acl.Right)
                        {
                            bIsViaUserACL = true;
                            break;
                        }
                    }
                }

                if (false == bFoundAuserACL)
                {
                    foreach (IManGroupACL group_acl in iManTarget.Security.GroupACLs)
                    {
                        foreach (IManGroup user_grp in iManUser.Groups)
                        {
                            if ((user_grp.Name == group_acl.Group.Name) && ((int)imAccessRight.imRightReadWrite <= (int)group_acl.Right))
                            {
                                bIsViaGroupACL = true;
                            }
                        }
                    }
                }

                bIsViaPublic = imSecurityType.imSTAllUsers == iManTarget.Security.DefaultVisibility;

                try // Fix for Defect #7576
                {
                    IManGroup nrtadmin = null;
                    nrtadmin = iManUser.Groups.ItemByName("NRTADMIN");
                    bIsViaSuper = (null != nrtadmin);
                }
                catch
                {
                    bIsViaSuper = false;
                }


                if (string.Compare(iManTarget.Owner.Name, iManUser.Name, true) == 0)
                {
                    bIsViaOwner = true;
                }
                bIsTargetAccesible = bIsViaUserACL || bIsViaGroupACL || bIsViaPublic || bIsViaSuper || bIsViaOwner;
            }
            catch (Exception ex)
            {
                bIsTargetAccesible = false;
                Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteOptions.IsTargetAccessible");
            }

            return bIsTargetAccesible;
        }

        /// <summary>
        /// Gets name of the target iManObject
        /// </summary>
        /// <remarks>Updated for iSahre</remarks>
        private string GetTargetFolderName(ref IManObject iManObject)
        {
            string iManTargetName = string.Empty;
            try
            {
                imObjectType iManObjectType = iManObject.ObjectType.ObjectType;
                switch (iManObjectType)
                {

                    case imObjectType.imOTDocumentFolderShortcut:
                        {
                            IManFolderShortcut iManFolderShortcut = iManObject as IManFolderShortcut;
                            if (null == iManFolderShortcut)
                            {
                                break;
                            }

                            if ((imObjectType)ewObjectType.ewOTWorkspace == iManFolderShortcut.TargetType.ObjectType)
                            {
                                IManFolder iManLinkedFolder = iManFolderShortcut.Resolve();
                                if (null == iManLinkedFolder)
                                {
                                    break;
                                }

                                IManWorkspace iManLinkedWorkspace = iManLinkedFolder as IManWorkspace;
                                if (null == iManLinkedWorkspace)
                                {
                                    break;
                                }

                                iManTargetName = iManLinkedWorkspace.Name;
                                break;
                            }

                            if (imObjectType.imOTDocumentFolder == iManFolderShortcut.TargetType.ObjectType
                                || imObjectType.imOTFolder == iManFolderShortcut.TargetType.ObjectType)
                            { 
                                IManFolder iManLinkedFolder = iManFolderShortcut.Resolve();
                                if (null == iManLinkedFolder)
                                {
                                    break;
                                }

                                iManTargetName = iManLinkedFolder.Name;
                            }

                            break;
                        }
                  
                        case imObjectType.imOTFolder:
                            {
                                iManTargetName = ((IManFolder)iManObject).Name;
                                break;
                            }

                        case (imObjectType)ewObjectType.ewOTWorkspace:
                            {
                                IManWorkspace iManWorkspace = iManObject as IManWorkspace;
                                if (null == iManWorkspace)
                                {
                                    break;
                                }

                                iManTargetName = iManWorkspace.Name;

                                break;
                            }

                } //end switch
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "FileToWorkSiteTabPage.GetTargetFolderName");
            }

            return iManTargetName;
        }

        /// <summary>
        /// Returns the database of the folder named by worksiteObjectMoniker and records its
        /// database and server names in the fields. Without a target, or on any error, it returns
        /// the preferred database of the default session. A null moniker throws inside the try and
        /// also ends there.
        /// </summary>
        private IManDatabase getDatabase()
        {
            try
            {
                Log.Add(4, "Enter getDatabase", "FileToWorkSiteTabPage::getDatabase()");
                if (worksiteObjectMoniker != "" && Dms != null)
                {
                    IManFolder folder = Dms.GetObjectByID(worksiteObjectMoniker.ToString());
                    if (null != folder)
                    {
                        Log.Add(4, "Got database reference", "FileToWorkSiteTabPage::getDatabase()");
                        worksiteDatabaseName = folder.Database.Name;
                        worksiteServerName = folder.Database.Session.ServerName;
                        Log.Add(4, "** DATABASE : " + worksiteDatabaseName, "FileToWorkSiteTabPage::getDatabase()");
                        return folder.Database;
                    }
                }
            }
            catch
            {
                Log.Add(0, "Unknown exception", "FileToWorkSiteTabPage::getDatabase()");
            }
            Log.Add(4, "Got preferred database reference", "FileToWorkSiteTabPage::getDatabase()");
            Log.Add(4, "Exit getDatabase", "FileToWorkSiteTabPage::getDatabase()");
            return Dms.Session.PreferredDatabase;
        }

        /// <summary>
        /// Looks up a database by name on a given server. Either name empty, a null Dms or a failed
        /// lookup gives null.
        /// </summary>
        private IManDatabase getDatabase(string databaseName, string serverName)
        {
            IManDatabase iManDB = null;

            try
            {
                Log.Add(0, "Enter getDatabase", "FileToWorkSiteTabPage::getDatabase(databaseName,serverName)");
                if (databaseName != "" && serverName != "" && Dms != null)
                {
                    iManDB = Dms.GetDatabase(databaseName, serverName);
                }
            }
            catch
            {
                Log.Add(0, "Unknown exception", "FileToWorkSiteTabPage::getDatabase(databaseName,serverName)");
            }
            Log.Add(0, "Got preferred database reference", "FileToWorkSiteTabPage::getDatabase(databaseName,serverName)");
            Log.Add(0, "Exit getDatabase", "FileToWorkSiteTabPage::getDatabase(databaseName,serverName)");

            return iManDB;
        }


        #region Control events


        /// <summary>
        /// Same action as F2 on the text box or the browse button.
        /// </summary>
        private void buttonBrowseWorkSiteFolder_Click(object sender, System.EventArgs e)
        {
            BrowseWorkSiteLocation();
        }

        /// <summary>
        /// Lets the user pick a workspace, folder shortcut or folder in a browse dialog over every
        /// session, then checks access and UI-browse permission. The result becomes the new target:
        /// text box text and tag, worksiteFolderName, worksiteObjectMoniker, worksiteFolderID and
        /// worksiteServerName. Workspaces resolve to their default email folder first. A resolved
        /// owner is required.
        /// </summary>
        private void BrowseWorkSiteLocation()
        {
            try
            {
                Log.Add(4, "Enter buttonBrowseWorkSiteFolder_Click", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");

                // Do not do any work if work user could not be detected
                InitWorkUserDetails(false /*do not show filing mapping status*/);
                if (string.IsNullOrEmpty(WorkUserForMailboxOwner))
                {
                    ShowIncompleteAccountError();
                } 
                else
                {
                    // Cleared so that CreateFullFolderPath records the session of the newly chosen
                    // folder.
                    currentlySelectedWorkSiteSession = null;

                    Log.Add(4, "Checking DMS Session...", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
                    
                    if (null != Dms.Sessions && Dms.Sessions.Count > 0)
                    {
                        Log.Add(4, "DMS session is valid", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
                        Log.Add(4, "Creating BROWSECMD objects...", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");

                        Com.Jaldenex.Worksite.iManExt2.IManBrowseCmd browseCmd = new Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass();
                        ContextItems browseCtx = new ContextItemsClass();

                        List<DispatchWrapper> wrappers = new List<DispatchWrapper>();
                        DispatchWrapper[] arrObjs = null;

                        Log.Add(4, "Adding session into Dispatch Wrapper", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
                        // Every session is offered, so the user can browse any connected server.
                        foreach (IManSession session in Dms.Sessions)
                        {
                            wrappers.Add(new DispatchWrapper(session));
                        }
                        Log.Add(4, "DONE adding session into Dispatch Wrapper", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");

                        Log.Add(4, "Creating Dispatch Wrapper List...", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
                        if (wrappers.Count > 0)
                        {
                            arrObjs = new DispatchWrapper[wrappers.Count];
                            wrappers.CopyTo(arrObjs);
                        }
                        Log.Add(4, "DONE creating Dispatch Wrapper List", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");

                        browseCtx.Add("SelectedNRTSessions", arrObjs);
                        browseCtx.Add("Refresh", false);

                        int[] selectableTypes;
                        // Workspaces, folder shortcuts and folders are selectable
                        selectableTypes = new int[] {((int)ewObjectType.ewOTWorkspace), 
                                                 ((int)imObjectType.imOTDocumentFolderShortcut),  
                                                 ((int)imObjectType.imOTFolder)};

                        browseCtx.Add("ParentWindow", this.Handle);
                        browseCtx.Add("IManExt2.BrowseCmd.SelectableObjectTypes", selectableTypes);
                        browseCtx.Add("IManExt2.BrowseCmd.WindowTitle", WorkSiteEmailManagement.Properties.Resources.titleSelectDestination);
                        browseCtx.Add("IManExt2.MultiFileSelection", false);

                        // Asks the browser to list only folders the user can write to; the access
                        // checks below still apply.
                        browseCtx.Add("IManExt.ShowReadWriteFoldersOnly", true);
                        ((ICommand)browseCmd).Initialize(browseCtx);

                        ((ICommand)browseCmd).Update();
                        if (((ICommand)browseCmd).Status == (int)weldaVo.Worksite.Common.EmailAssist.CmdStatus.CmdSTEnabled)
                        {
                            Log.Add(4, "Calling BROWSECMD.Execute()...", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
                            ((ICommand)browseCmd).Execute();
                            Log.Add(4, "Executed successfully", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
                            // A true IManExt.Refresh means there is a selection to process; with
                            // multiple selection off, only element 0 is read.
                            bool bRefresh = (bool)browseCtx.Item("IManExt.Refresh");
                            if (bRefresh == true)
                            {
                                object[] selectedObjs = (object[])browseCtx.Item("IManExt2.BrowseCmd.SelectedObjects");

                                if (null != selectedObjs)
                                {
                                    IManObject oManObj = selectedObjs[0] as IManObject;

                                    if (null != oManObj)
                                    {
                                        //Use the resolved folder instead of fully qualified folder
                                        //to get the objid for usage later.
                                        imObjectType oManObjType = oManObj.ObjectType.ObjectType;

                                        switch (oManObjType)
                                        {
                                            //Shortcut in other Folder
                                            case imObjectType.imOTDocumentFolderShortcut:
                                                {
                                                    IManFolderShortcut shortcutFolder = oManObj as IManFolderShortcut;
                                                    if (null == shortcutFolder)
                                                    {
                                                        break;
                                                    }

                                                    // A shortcut to a workspace is resolved and handled
                                                    // like a workspace: its rights are checked, and the
                                                    // default email folder inside it becomes the target.
                                                    if ((imObjectType)ewObjectType.ewOTWorkspace == shortcutFolder.TargetType.ObjectType)
                                                    {
                                                        IManFolder baseFolder = shortcutFolder.Resolve();
                                                        if (null == baseFolder)
                                                        {
                                                            break;
                                                        }

                                                        IManWorkspace wsFolder = baseFolder as IManWorkspace;
                                                        if (wsFolder != null)
                                                        {
                                                            AccessRight wrtAccess = wsFolder.EffectiveAccess;
                                                            // None or read-only access rejects the pick with a
                                                            // warning, focus returns to the text box, and the
                                                            // previous target stays.
                                                            if ((wrtAccess == AccessRight.imPrivilegeNone) ||
                                                                (wrtAccess == AccessRight.imPrivilegeRead))
                                                            {
                                                                string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, wsFolder.Name);
                                                                MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                                this.textBoxFileMessages.Focus();
                                                            }
                                                            else
                                                            {
                                                                // The database must also allow UI browsing.
                                                                // GetDefaultEmailFolderCmd then receives the
                                                                // selected shortcut as DestinationObject and returns
                                                                // the resolved folder as NewDestinationObject, which
                                                                // is missing when none was found.
                                                                if ((null != wsFolder.Database) && wsFolder.Database.IsOperationAllowed(imDatabaseOperation.imdoUIBrowse))
                                                                {
                                                                    string destOperation = "DestinationObject";
                                                                    string newDestOperation = "NewDestinationObject";

                                                                    Interop.quadeZo.GetDefaultEmailFolderCmd iGetDefaultEmailFolderCmd = new Interop.quadeZo.GetDefaultEmailFolderCmdClass();
                                                                    IContextItems oContextItems = new ContextItemsClass();

                                                                    oContextItems.Add(destOperation, oManObj);

                                                                    ((Interop.quadeZo.ICommand)iGetDefaultEmailFolderCmd).Initialize(oContextItems as Interop.quadeZo.IContextItems);
                                                                    ((Interop.quadeZo.ICommand)iGetDefaultEmailFolderCmd).Update();
                                                                    ((Interop.quadeZo.ICommand)iGetDefaultEmailFolderCmd).Execute();

                                                                    object resolvedFolder = null;
                                                                    try
                                                                    {
                                                                        resolvedFolder = oContextItems.Item(newDestOperation);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (null != resolvedFolder)
                                                                    {
                                                                        IManFolder destFolder = (IManFolder)resolvedFolder;
                                                                        if (null != destFolder)
                                                                        {

                                                                            // The tooltip gets the full path; the text box gets
                                                                            // the short workspace-plus-folder form built below.
                                                                            tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)destFolder);

                                                                            IManDatabase database = destFolder.Database;

                                                                            string pathStr;
                                                                            IManFolder topwsFolder = destFolder.Parent;
                                                                            if (null != topwsFolder)
                                                                            {
                                                                                // The 'Topics' is a node in a virtual database,
                                                                                // which is an invalid folder...
                                                                                if (topwsFolder.ObjectType.ObjectType == imObjectType.imOTFolder)
                                                                                {
                                                                                    // For example, folder Emails whose parent is another
                                                                                    // folder in workspace Client A shows as Client
                                                                                    // A.../Emails; directly under the workspace it shows
                                                                                    // as Client A/Emails.
                                                                                    pathStr = string.Format("{0}.../{1}", wsFolder != null ? wsFolder.Name : database.Name, destFolder.Name);
                                                                                }
                                                                                else
                                                                                {
                                                                                    pathStr = string.Format("{0}/{1}", wsFolder != null ? wsFolder.Name : database.Name, destFolder.Name);
                                                                                }
                                                                                Marshal.ReleaseComObject(topwsFolder);
                                                                                topwsFolder = null;
                                                                            }
                                                                            else
                                                                            {
                                                                                pathStr = string.Format("{0}/{1}", wsFolder != null ? wsFolder.Name : database.Name, destFolder.Name);
                                                                            }

                                                                            if (null != database)
                                                                            {
                                                                                Marshal.ReleaseComObject(database);
                                                                                database = null;
                                                                            }

                                                                            // The object ID is stored both as the text box tag
                                                                            // and as the moniker that getDatabase and
                                                                            // getFolderReference use later.
                                                                            textBoxFileMessages.Text = pathStr;
                                                                            textBoxFileMessages.Tag = destFolder.ObjectID as string;
                                                                            worksiteFolderName = pathStr;
                                                                            worksiteObjectMoniker = destFolder.ObjectID as string;
                                                                            worksiteFolderID = destFolder.FolderID;
                                                                            worksiteServerName = destFolder.Database.Session.ServerName;

                                                                            // Record the database of the selected folder
                                                                            worksiteDatabaseName = destFolder.Database.Name;
                                                                        }
                                                                        Marshal.ReleaseComObject(destFolder);
                                                                        destFolder = null;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, wsFolder.Name);
                                                                    MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                                    this.textBoxFileMessages.Focus();
                                                                }
                                                            }
                                                            Marshal.ReleaseComObject(wsFolder);
                                                            wsFolder = null;
                                                        }
                                                        Marshal.ReleaseComObject(baseFolder);
                                                        baseFolder = null;
                                                        break;
                                                    }


                                                    //shortcut in public folder or topics for single workspace shortcuts in other workspaces
                                                    if (shortcutFolder.TargetType.ObjectType != imObjectType.imOTDocumentFolder 
                                                        && shortcutFolder.TargetType.ObjectType != imObjectType.imOTFolder)
                                                    {
                                                        break;
                                                    }

                                                    {
                                                        // A shortcut to a folder is resolved, and the folder
                                                        // itself becomes the target after the same access
                                                        // and UI-browse checks.
                                                        IManFolder resolvedFolder = shortcutFolder.Resolve();
                                                        if (null == resolvedFolder)
                                                        {
                                                            break;
                                                        }

                                                        AccessRight effectiveFolderAccess = resolvedFolder.EffectiveAccess;
                                                        if ((effectiveFolderAccess == AccessRight.imPrivilegeNone) ||
                                                            (effectiveFolderAccess == AccessRight.imPrivilegeRead))
                                                        {
                                                            string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, resolvedFolder.Name);
                                                            MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                            this.textBoxFileMessages.Focus();
                                                        }
                                                        else
                                                        {
                                                            if ((null != resolvedFolder.Database) && resolvedFolder.Database.IsOperationAllowed(imDatabaseOperation.imdoUIBrowse))
                                                            {
                                                                tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)resolvedFolder);

                                                                IManWorkspace maybeDb = null;
                                                                try
                                                                {
                                                                    maybeDb = resolvedFolder.Workspace;
                                                                }
                                                                catch { }

                                                                IManDatabase database = null;
                                                                try
                                                                {
                                                                    database = resolvedFolder.Database;
                                                                }
                                                                catch { }

                                                                string pathStr;
                                                                IManFolder topwsFolder = resolvedFolder.Parent;

                                                                if (null != topwsFolder)
                                                                {
                                                                    // The 'Topics' is a node in a virtual database,
                                                                    // which is an invalid folder...
                                                                    if (topwsFolder.ObjectType.ObjectType == imObjectType.imOTFolder)
                                                                    {
                                                                        pathStr = string.Format("{0}.../{1}", maybeDb != null ? maybeDb.Name : database.Name, resolvedFolder.Name);
                                                                    }
                                                                    else
                                                                    {
                                                                        pathStr = string.Format("{0}/{1}", maybeDb != null ? maybeDb.Name : database.Name, resolvedFolder.Name);
                                                                    }
                                                                    Marshal.ReleaseComObject(topwsFolder);
                                                                    topwsFolder = null;
                                                                }
                                                                else
                                                                {
                                                                    pathStr = string.Format("{0}/{1}", maybeDb != null ? maybeDb.Name : database.Name, resolvedFolder.Name);
                                                                }
                                                            
                                                                if (null != database)
                                                                {
                                                                    Marshal.ReleaseComObject(database);
                                                                    database = null;
                                                                }

                                                                if (null != maybeDb)
                                                                {
                                                                    Marshal.ReleaseComObject(maybeDb);
                                                                    maybeDb = null;
                                                                }

                                                                textBoxFileMessages.Text = pathStr;
                                                                textBoxFileMessages.Tag = resolvedFolder.ObjectID as string;
                                                                worksiteFolderName = pathStr;
                                                                worksiteObjectMoniker = resolvedFolder.ObjectID as string;
                                                                worksiteFolderID = resolvedFolder.FolderID;
                                                                worksiteServerName = resolvedFolder.Database.Session.ServerName;
                                                            } 
                                                            else
                                                            {
                                                                string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, resolvedFolder.Name);
                                                                MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                                this.textBoxFileMessages.Focus();
                                                            }
                                                        }
                                                        Marshal.ReleaseComObject(resolvedFolder);
                                                        resolvedFolder = null;
                                                    }
                                                    Marshal.ReleaseComObject(shortcutFolder);
                                                    shortcutFolder = null;
                                                    break;
                                                }

                                            // Document folder
                                            case imObjectType.imOTFolder:
                                                {
                                                    Log.Add(0, "wbesite folder  = " + this.worksiteFolderName + "ws folder selected = " + ((IManDocumentFolder)oManObj).Name, "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click()");
                                                    IManDocumentFolder iManDocumentFolder = oManObj as IManDocumentFolder;
                                                    if (null != iManDocumentFolder)
                                                    {
                                                        AccessRight iAccessRight = iManDocumentFolder.EffectiveAccess;

                                                        // For a plain folder, access must be exactly write
                                                        // or subscribe, unlike the other branches, which
                                                        // reject only none and read.
                                                        if ( (AccessRight.imPrivilegeWrite == iAccessRight )
                                                         || ( AccessRight.imPrivilegeSubscribe == iAccessRight ) )
                                                        {
                                                            if ((null != iManDocumentFolder.Database) && iManDocumentFolder.Database.IsOperationAllowed(imDatabaseOperation.imdoUIBrowse))
                                                            {
                                                                tooltipFullFolderPath = CreateFullFolderPath(iManDocumentFolder);

                                                                IManWorkspace maybeDb = null;
                                                                try
                                                                {
                                                                    maybeDb = iManDocumentFolder.Workspace;
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                IManDatabase database = null;
                                                                try
                                                                {
                                                                    database = iManDocumentFolder.Database;
                                                                }
                                                                catch { }

                                                                string path;
                                                                IManFolder topwsFolder = iManDocumentFolder.Parent;
                                                                if (null != topwsFolder)
                                                                {
                                                                    // The 'Topics' is a node in a virtual database,
                                                                    // which is an invalid folder...
                                                                    if (topwsFolder.ObjectType.ObjectType == imObjectType.imOTFolder)
                                                                    {
                                                                        path = string.Format("{0}.../{1}", maybeDb != null ? maybeDb.Name : database.Name, iManDocumentFolder.Name);
                                                                    }
                                                                    else
                                                                    {
                                                                        path = string.Format("{0}/{1}", maybeDb != null ? maybeDb.Name : database.Name, iManDocumentFolder.Name);
                                                                    }
                                                                    Marshal.ReleaseComObject(topwsFolder);
                                                                    topwsFolder = null;
                                                                }
                                                                else
                                                                {
                                                                    path = string.Format("{0}/{1}", maybeDb != null ? maybeDb.Name : database.Name, iManDocumentFolder.Name);
                                                                }

                                                                if (null != database)
                                                                {
                                                                    Marshal.ReleaseComObject(database);
                                                                    database = null;
                                                                }

                                                                if (null != maybeDb)
                                                                {
                                                                    Marshal.ReleaseComObject(maybeDb);
                                                                    maybeDb = null;
                                                                }


                                                                textBoxFileMessages.Text = path; 
                                                                textBoxFileMessages.Tag = iManDocumentFolder.ObjectID as string;
                                                                worksiteFolderName = path; 
                                                                worksiteObjectMoniker = iManDocumentFolder.ObjectID as string;
                                                                worksiteFolderID = iManDocumentFolder.FolderID;
                                                                worksiteServerName = iManDocumentFolder.Database.Session.ServerName;
                                                            } 
                                                            else
                                                            {
                                                                string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, 
                                                                    iManDocumentFolder.Name);
                                                                MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                                this.textBoxFileMessages.Focus();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, iManDocumentFolder.Name);
                                                            MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                            this.textBoxFileMessages.Focus();
                                                        }
                                                        Marshal.ReleaseComObject(iManDocumentFolder);
                                                        iManDocumentFolder = null;
                                                    }
                                                    break;
                                                }

                                            // Workspace
                                            case (imObjectType)ewObjectType.ewOTWorkspace:
                                                {
                                                    // A workspace picked directly goes through the same
                                                    // default-email-folder lookup as a workspace
                                                    // shortcut, but worksiteDatabaseName is not recorded
                                                    // here.
                                                    IManWorkspace wsFolder = oManObj as IManWorkspace;
                                                    if (null != wsFolder)
                                                    {
                                                        AccessRight wrtAccess = wsFolder.EffectiveAccess;
                                                        if ((wrtAccess == AccessRight.imPrivilegeNone) ||
                                                            (wrtAccess == AccessRight.imPrivilegeRead))
                                                        {
                                                            string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, wsFolder.Name);
                                                            MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                            this.textBoxFileMessages.Focus();
                                                        }
                                                        else
                                                        {
                                                            if ((null != wsFolder.Database) && wsFolder.Database.IsOperationAllowed(imDatabaseOperation.imdoUIBrowse))
                                                            {
                                                                string destOperation = "DestinationObject";
                                                                string newDestOperation = "NewDestinationObject";

                                                                Interop.quadeZo.GetDefaultEmailFolderCmd iGetDefaultEmailFolderCmd = new Interop.quadeZo.GetDefaultEmailFolderCmdClass();
                                                                IContextItems oContextItems = new ContextItemsClass();

                                                                oContextItems.Add(destOperation, oManObj);

                                                                ((Interop.quadeZo.ICommand)iGetDefaultEmailFolderCmd).Initialize(oContextItems as Interop.quadeZo.IContextItems);
                                                                ((Interop.quadeZo.ICommand)iGetDefaultEmailFolderCmd).Update();
                                                                ((Interop.quadeZo.ICommand)iGetDefaultEmailFolderCmd).Execute();

                                                                object resolvedFolder = null;
                                                                try
                                                                {
                                                                    resolvedFolder = oContextItems.Item(newDestOperation);
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                if (null != resolvedFolder)
                                                                {
                                                                    IManFolder destFolder = (IManFolder)resolvedFolder;
                                                                    if (null != destFolder)
                                                                    {
                                                                        tooltipFullFolderPath = CreateFullFolderPath((IManDocumentFolder)destFolder);

                                                                        IManDatabase database = destFolder.Database;

                                                                        string pathStr;
                                                                        IManFolder topwsFolder = destFolder.Parent;
                                                                        if (null != topwsFolder)
                                                                        {
                                                                            // The 'Topics' is a node in a virtual database,
                                                                            // which is an invalid folder...
                                                                            if (topwsFolder.ObjectType.ObjectType == imObjectType.imOTFolder)
                                                                            {
                                                                                pathStr = string.Format("{0}.../{1}", wsFolder != null ? wsFolder.Name : database.Name, destFolder.Name);
                                                                            }
                                                                            else
                                                                            {
                                                                                pathStr = string.Format("{0}/{1}", wsFolder != null ? wsFolder.Name : database.Name, destFolder.Name);
                                                                            }
                                                                            Marshal.ReleaseComObject(topwsFolder);
                                                                            topwsFolder = null;
                                                                        }
                                                                        else
                                                                        {
                                                                            pathStr = string.Format("{0}/{1}", wsFolder != null ? wsFolder.Name : database.Name, destFolder.Name);
                                                                        }

                                                                        if (null != database)
                                                                        {
                                                                            Marshal.ReleaseComObject(database);
                                                                            database = null;
                                                                        }

                                                                        textBoxFileMessages.Text = pathStr;
                                                                        textBoxFileMessages.Tag = destFolder.ObjectID as string;
                                                                        worksiteFolderName = pathStr;
                                                                        worksiteObjectMoniker = destFolder.ObjectID as string;
                                                                        worksiteFolderID = destFolder.FolderID;
                                                                        worksiteServerName = destFolder.Database.Session.ServerName;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                string warningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, wsFolder.Name);
                                                                MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                                                this.textBoxFileMessages.Focus();
                                                            }
                                                        }
                                                        Marshal.ReleaseComObject(wsFolder);
                                                        wsFolder = null;
                                                    }

                                                    break;
                                                }
                                        }
                                    }
                                }
                                // Runs for every processed selection, including a pick rejected by
                                // the checks above; SetDirtyFlag still needs the text box to hold
                                // a target.
                                SetDirtyFlag();
                            }
                        }

                        // The browse context and command are released whether or not anything was
                        // chosen.
                        if (null != browseCtx)
                        {
                            Marshal.ReleaseComObject(browseCtx);
                            browseCtx = null;
                        }
                        if (null != browseCmd)
                        {
                            Marshal.ReleaseComObject(browseCmd);
                            browseCmd = null;
                        }
                    }
                }
            }
            catch (AccessViolationException av)
            {
                Log.Add(0, "Exception: " + av.Message + av.StackTrace, "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
            }
            catch (Exception ex)
            {
                Log.Add(0, "Error: system exception - " + ex.Message, "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
            }
            Log.Add(4, "Exit buttonBrowseWorkSiteFolder_Click", "FileToWorkSiteTabPage::buttonBrowseWorkSiteFolder_Click");
        }

        /// <summary>
        /// Each option checkbox marks the page dirty and copies its state into folderFilingOptions,
        /// which the mapping writers serialize.
        /// </summary>
        private void checkBoxLeaveMessage_CheckedChanged(object sender, EventArgs e)
        {
            SetDirtyFlag();
            folderFilingOptions.LeaveMessagesInOutlook = checkBoxLeaveMessage.Checked;
        }

        /// <summary>
        /// Saved as FileMessagesAsPrivate, except when automation creates a mapping, where
        /// SaveState's argument replaces it.
        /// </summary>
        private void checkBoxFileMessages_CheckedChanged(object sender, EventArgs e)
        {
            SetDirtyFlag();
            folderFilingOptions.FileMessagesAsPrivate = checkBoxFileMessages.Checked;
        }

        /// <summary>
        /// Restored from and saved with the mapping options; the docketing child's PR_CUSTOM25
        /// reads the checkbox directly.
        /// </summary>
        private void checkBoxNotifyDocketingSystem_CheckedChanged(object sender, EventArgs e)
        {
            SetDirtyFlag();
            folderFilingOptions.NotifyDocketingSystem = checkBoxNotifyDocketingSystem.Checked;
        }


        /// <summary>
        /// Turning this on makes the next mapping write take a fresh checkpoint with getSynchData;
        /// turning it off stores 0.
        /// </summary>
        private void checkBoxDonotfilemessages_CheckedChanged(object sender, EventArgs e)
        {
            SetDirtyFlag();
            folderFilingOptions.EnableSynchData = checkBoxDonotfilemessages.Checked;
        }

        /// <summary>
        /// Serialized with the other options into OtherProperties.
        /// </summary>
        private void checkBoxOnlyFileMessages_CheckedChanged(object sender, EventArgs e)
        {
            SetDirtyFlag();
            folderFilingOptions.FileExternalPartiesMessages = checkBoxOnlyFileMessages.Checked;
        }

        /// <summary>
        /// Shows the full path built by CreateFullFolderPath over the text box.
        /// </summary>
        private void textBoxFileMessages_MouseHover(object sender, EventArgs e)
        {
            if (tooltipFullFolderPath != "")
            {
                ToolTiptoolTipfileMessages.Show(this.tooltipFullFolderPath, this.textBoxFileMessages);
            }
        }

        /// <summary>
        /// F2 opens the browser only while file items is selected; the browse button's handler
        /// below follows the same rule.
        /// </summary>
        private void textBoxFileMessages_KeyUp(object sender, KeyEventArgs e)
        {
            if (radioButtonFileItems.Checked && e.KeyCode == Keys.F2)
            {
                BrowseWorkSiteLocation();
            }
        }

        private void buttonBrowseWorkSiteFolder_KeyUp(object sender, KeyEventArgs e)
        {
            if (radioButtonFileItems.Checked && e.KeyCode == Keys.F2)
            {
                BrowseWorkSiteLocation();
            }
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Exposes the DMS wrapper; getFolderReference reads sessions through this property.
        /// </summary>
        public weldaVo.Worksite.Common.EmailAssist.DMS DMS
        {
            get
            {
                return Dms;
            }

            set
            {
                Dms = value;
            }
        }

        /// <summary>
        /// Shows the incomplete-account notice in the page: it hides the filing status block and
        /// shows the warning text and icon. Any mailbox type other than primary or archive gets the
        /// delegate wording, filled with the owner's name.
        /// </summary>
        private void ShowIncompleteAccountWarning()
        {
           Log.Add(4, "Enter", "FileToWorkSiteTabPage.ShowIncompleteAccountWarning");
            try
            {
                string sWarningMessage = WorkSiteEmailManagement.Properties.Resources.IncompleteAccountWarningSelf;
                if (MailboxTypes.PrimaryOrArchiveMailbox != MailboxType)
                {
                    sWarningMessage = string.Format (WorkSiteEmailManagement.Properties.Resources.IncompleteAccountWarningDelegate,
                                                                                                   MailboxOwnerName,
                                                                                                   MailboxOwnerName);
                } 
                // need to explicitly set properties of visible items to false in the form thread to
                // make sure good behievor with visible ancestors
                this.BeginInvoke(new Action(() => { labelFilingStatus.Visible = false; }));
                this.BeginInvoke(new Action(() => { labelLineSeparator.Visible = false; }));
                this.BeginInvoke(new Action(() => { labelLastSynchStatus.Visible = false; }));
                this.BeginInvoke(new Action(() => { labelLastSynchDate.Visible = false; }));
                this.BeginInvoke(new Action(() => { labelSynchStatusValue.Visible = false; }));
                this.BeginInvoke(new Action(() => { labelSynchDateValue.Visible = false; }));

                this.BeginInvoke(new Action(() => { richTextIncompleteAccount.Text = sWarningMessage; }));
                this.BeginInvoke(new Action(() => { pictureBoxIncompleteAccount.Visible = true; }));
                this.BeginInvoke(new Action(() => { richTextIncompleteAccount.Visible = true; }));
            }
            catch (Exception e)
            {
                Log.Add(0, e.ToString(), "FileToWorkSiteTabPage.ShowIncompleteAccountWarning");
            }
            Log.Add(4, "Exit", "FileToWorkSiteTabPage.ShowIncompleteAccountWarning");
        }

        /// <summary>
        /// Modal variant, used when the user tries to turn filing on or to browse without a
        /// resolved owner. It runs on the UI thread, so it shows the message box directly.
        /// </summary>
        private void ShowIncompleteAccountError()
        {
            string sWarningMessage = WorkSiteEmailManagement.Properties.Resources.IncompleteAccountWarningSelf;
            if (MailboxTypes.PrimaryOrArchiveMailbox != MailboxType)
            {
                sWarningMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.IncompleteAccountWarningDelegate,
                                                                                               MailboxOwnerName,
                                                                                               MailboxOwnerName);
            }
            MessageBox.Show(this, 
                    sWarningMessage,
                     WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, 
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }
        #endregion
    }
}

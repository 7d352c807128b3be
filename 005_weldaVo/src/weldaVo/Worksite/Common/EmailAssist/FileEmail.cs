/*
 * Part of the send-and-file dialog: it fills the recent-searches menu, highlights the default
 * email folder of the selected workspace, reacts to a search-language pick and lays out the
 * locations tree on resize. HighlightWorkspace needs SelectedWorkspace and the registry settings;
 * a match sets DefaultEmailFolder and objDefaultEmailFolder, then the folder's display path plus
 * the workspace's client and matter go to FillBrowseLocationsTreeView. Nested types sort folders
 * by name, hold tree tag data and number filing options, tabs and icons. ImportFlags loads filing
 * and security settings through static RegistryHandler calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.Editors;
using Com.Jaldenex.WorkSite.weldaVo;
using RenreDex;
using Microsoft.Win32;
using Jaldenex.WorkSite.EMOutlook;

namespace weldaVo.Worksite.Common.EmailAssist
{
    using Microsoft.Office.Interop.Outlook;
    using office = Microsoft.Office.Core;
    using Jaldenex.WorkSite.Services.Preferences;
    using Jaldenex.Utilities.Logging.DebugService;
    using System.Diagnostics;

    public partial class SendFileDialog
    {
        #region variables

        /// <summary>
        /// Sorter handed to IManObjectSort consumers that orders folders by name; ComVisible(false)
        /// keeps this type out of COM exposure.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public class CManObjectSort : IManObjectSort
        {

            #region IManObjectSort Members

            /// <summary>
            /// Returns true only when Obj1's name sorts strictly before Obj2's, so equal names give
            /// false. Both arguments are cast to IManFolder, so any other object type throws
            /// InvalidCastException.
            /// </summary>
            public bool Less(Com.Jaldenex.WorkSite.weldaVo.IManObject Obj1, Com.Jaldenex.WorkSite.weldaVo.IManObject Obj2)
            {
                IManFolder folder1 = (IManFolder)Obj1;
                IManFolder folder2 = (IManFolder)Obj2;

                // Case-sensitive, culture-aware comparison because ignoreCase is false; for
                // example "Alpha" against "beta" gives a negative value, so Less returns true.
                int comparedvalue = string.Compare(folder1.Name, folder2.Name, false);

                if (comparedvalue < 0)
                {
                    return true;
                }
                else
                    return false;
            }
            public CManObjectSort()
            {
            }
            #endregion
        }

        #endregion

        public void PopulateRecentSearches()
        {
            // A null array leaves the current menu untouched.
            string[] arrayRecentSearches = GetRecentSearches();

            if (arrayRecentSearches != null)
            {
                // The old entries are cleared only when there is at least one new search, so an
                // empty array also keeps the existing menu.
                if (arrayRecentSearches.Length > 0)
                {
                    sendAndFileSearchBoxControl1.RECENT_SEARCHES.SubItems.Clear();
                }
                foreach (string searchString in arrayRecentSearches)
                {
                    ButtonItem btItem = new ButtonItem();
                    if (btItem != null)
                    {
                        // Name, text and tooltip are all the search string itself, so a repeated
                        // search yields items sharing one Name.
                        btItem.Name = searchString;
                        btItem.Text = searchString;
                        btItem.Tooltip = searchString;

                        btItem.HotTrackingStyle = eHotTrackingStyle.Underline;
                        // Each added item is also wired to item_Click so choosing it acts on that
                        // search.
                        sendAndFileSearchBoxControl1.RECENT_SEARCHES.SubItems.Add(btItem);

                        // EMM 8.9 FT
                        btItem.Click += new EventHandler(item_Click);
                    }
                }// end foreach 
            }  // End of - if (arrayRecentSearches != null) {
        }
        // EMM 8.9 FT : Start
        private void HighlightWorkspace()
        {
            IManWorkspace workspace = this.SelectedWorkspace;

            if (workspace != null)
            {
                Com.Jaldenex.WorkSite.weldaVo.AccessRight rightsAccess = workspace.EffectiveAccess;

                // Highlighting goes ahead only for write or edit access; any other right leaves
                // the tree as it is.
                if (rightsAccess == AccessRight.IMAN_ACCESS_WRITE || rightsAccess == AccessRight.IMAN_ACCESS_EDIT)
                {
                    string oPatternFolderName = registry.EmailSaveFolder;
                    IManFolder objFolder = null;
                    bool exactMatch = true;

                    IManObject wsCommonObject = workspace;

                    // IsDefaultEmailFolder works through its ref arguments and, when it returns
                    // true, leaves the matching folder in objFolder.
                    if (IsDefaultEmailFolder(ref wsCommonObject, ref objFolder, ref exactMatch))
                    {
                        //  highlight only when win workspace is the default email folder
                        DefaultEmailFolder = true;
                        objDefaultEmailFolder = objFolder;
                    }

                    // DefaultEmailFolder is only ever set to true in this method, so a true value
                    // from an earlier call also lets this block run.
                    if (DefaultEmailFolder == true)
                    {
                        // get display path
                        objFolder = this.ObjDefaultEmailFolder;

                        IManDatabase objDatabase = objFolder.Database;
                        string strDisplayPath = "";
                        // The display path is built from the folder together with its own
                        // database.
                        strDisplayPath = GetDisplayPath(objFolder, objDatabase);

                        #region EMM 8.4.1 SP2 : Search List
                        #region IWOV-13020 : To use client and matter values from Wsp/Folder profile
                        string strClient = "";
                        string strMatter = "";

                        if (workspace != null)
                        {
                            // Client and matter come from the workspace profile attributes custom1
                            // and custom2, cast straight to string.
                            strClient = (String)workspace.GetAttributeValueByID(custom1);
                            strMatter = (String)workspace.GetAttributeValueByID(custom2);
                        }

                        IManObject objTemp = null;

                        // The outer check already ensures workspace is non-null, so objTemp is the
                        // workspace here.
                        if (workspace != null)
                        {
                            objTemp = workspace;
                        }
                        else
                        {
                            objTemp = objFolder;
                        }
                        if (objFolder != null)
                        {
                            // The folder ID is passed as text along with the folder and the
                            // workspace object.
                            FillBrowseLocationsTreeView(strDisplayPath, strClient, strMatter, objFolder.FolderID.ToString(), objFolder, objTemp);
                        }
                        #endregion
                        #endregion
                    }
                } // end - if (rightsAccess == AccessRight.IMAN_ACCESS_WRITE || rightsAccess == AccessRight.IMAN_ACCESS_EDIT)
            } // end - if (workspace != null)
        }

        // EMM 8.9 FT : Live Update of Client and Matter text fields 
        public void FocusTextBoxClient()
        {
            textBoxClient.Focus();
        }

        // EMM 8.10 : Accessed to weldaVo.Worksite.Common.EmailAssist.SendFileDialog.Browse() by WSM
        public bool Browse()
        {
            // Returns whatever BrowseWorkSiteLocation reports, driven by the registry's AutoBrowse
            // setting.
            return BrowseWorkSiteLocation(registry.AutoBrowse);
        }
        /// <summary>
        /// Pairs a read-write flag with an untyped list of values.
        /// </summary>
        internal class CRoleField
        {
            public bool rwFlag = false;
            public System.Collections.ArrayList values = new System.Collections.ArrayList();
        }
        /// <summary>
        /// enumeration for filing options
        /// </summary>
        private enum enumFilingOptions : int
        {
            /// <summary>
            /// Members after Cancel count up from 6000: SendOnlyAndSkipFiling is 6001, SendAndFile
            /// 6002, and so on up to SendFileDeleteAndPrint at 6008, while Docket is pinned to 5011
            /// outside that run.
            /// </summary>
            Cancel = 6000,
            SendOnlyAndSkipFiling,
            SendAndFile,
            DeleteAfterSending,
            FileAsPrivate,
            SendFileAndPrint,
            SendFileApprove,
            SendFileDeleteApprove,
            SendFileDeleteAndPrint,
            Docket = 5011  		//IWOV-15154--DOCKET USER FLOW CHANGE
        }

        private enum enumTabPage : int
        {
            /// <summary>
            /// Values 0, 1 and 2 follow the order SuggestRecent, ClientMatter, Browse.
            /// </summary>
            SuggestRecent = 0,
            ClientMatter,
            Browse
        };
        public enum OutlookVersion { Outlook2003 = 11, Outlook2007 = 12, Outlook2010 = 14 }
        private enum IconsBitmapIndex
        {
            TYPE_INVALID = -1,  /* (IManObject)->GetIconBitmapIndex(IM_ICON_SIZE_16) will return this value for *
                                 * session objects. The calling application is responsible for the appropriate * 
                                 * bitmap (could be an enumeration)                                             */

            MY_IDB_SESSION = 0,
            /// <summary>
            /// Each member counts up from MY_IDB_SESSION at 0, so the member order is the bitmap
            /// index order and inserting one shifts every later index.
            /// </summary>
            MY_IDB_DATABSE,
            MY_IDB_MY_WORKSPACES,
            MY_IDB_WORKSPACE,
            MY_IDB_MY_FOLDERS,
            MY_IDB_FOLDER,
            MY_IDB_WORKLIST,
            MY_IDB_CHECKOUT_DOCS,
            MY_IDB_SEARCH_HISTORY,
            MY_IDB_RECENT_SEARCH,
            MY_IDB_SEARCH_FOLDER,
            MY_IDB_MY_MATTERS,
            MY_IDB_MY_FAVORITES,
            MY_IDB_MATTER_WORKLIST,
            MY_IDB_EXPLORER,
            MY_IDB_MATTER_CATEGORY,
            MY_IDB_OTHER_MATTERS,
            MY_IDB_FAVORITE_CATEGORY,
            MY_IDB_SHORTCUT_WORKSPACE,
            MY_IDB_SHORTCUT_FOLDER,
            MY_IDB_TAB,            //IWOV-14912
            MY_IDB_BROKEN_LINK,
            MY_IDB_OTHER_WORKSPACES,
            MY_IDB_OTHER_FOLDERS,
            MY_IDB_SHORTCUT_SEARCH_FOLDER,
            MY_IDB_JALDENEX_ROOT,
            MY_IDB_JALDENEX_OFFSITE_ROOT,
            MY_IDB_FOLDER_NI,
            MY_IDB_SHORTCUT_FOLDER_NI,
            MY_IDB_SEARCH_FOLDER_NI,
            MY_IDB_TAB_NI,
            MY_IDB_WS_SYNCH        //IWOV-14912

        };

        /// <summary>
        /// Holds the interface object, folder, tag text and moniker kept with an item; fileable
        /// starts as true.
        /// </summary>
        internal class TagData
        {
            public object interfaceObject;
            public object objFolder;
            public string tagItem;
            public string moniker;
            public bool fileable = true;
        }

        /// <summary>
        /// Groups an object with its ID, database, workspace, folder name, client and matter
        /// strings.
        /// </summary>
        internal class TagItems
        {
            public object objData;
            public string objID;
            public string database;
            public string workspace;
            public string foldername;

            public string client;
            public string matter;
        }
        private delegate void InvokeCloseCallback();

        private void buttonXLanguages_Click(object sender, EventArgs e)
        {
            try
            {
                ButtonItem btItem = sender as ButtonItem;
                if (btItem != null && btItem.Checked == true)
                {

                    // The chosen button's Tag is the language key handed to the IDOL key object.
                    IIDOLLanguageKeys idolLangKeyrs = new IDOLLanguageKeysClass();

                    if (idolLangKeyrs != null && btItem.Tag != null)
                    {
                        idolLangKeyrs.SetSelectedKey(btItem.Tag.ToString());
                    }

                    // A fresh button is passed by ref; when IsSearchLanguagesSelected returns
                    // true, the button it hands back through the ref is unchecked.
                    ButtonItem BTIsSearchLanguagesSelected = new ButtonItem();
                    BTIsSearchLanguagesSelected.HotTrackingStyle = eHotTrackingStyle.Underline;

                    if (IsSearchLanguagesSelected(btItem, ref BTIsSearchLanguagesSelected) == true)
                    {
                        BTIsSearchLanguagesSelected.Checked = false;
                    }

                    string strTolltip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, btItem.Text);
                    this.buttonXLanguages.Tooltip = strTolltip;

                    // The key is stored before DoSearch so the rerun search uses the new language.
                    m_selectedLangKey = btItem.Tag.ToString();
                    if (sendAndFileSearchBoxControl1 != null)
                    {
                        this.sendAndFileSearchBoxControl1.DoSearch();
                    }
                }

            } // end - try{
            catch (System.Exception ex)
            {
                // Failures are only logged with message and stack trace; nothing is rethrown, so
                // the dialog stays open.
                Log.Add(Debug.ERROR, "Error : " + ex.Message + " - " + ex.StackTrace, "FileEmail::btItem_Click()");
            }
        }

        private void SendFileDialog_SizeChanged(object sender, EventArgs e)
        {

            if (advTreeWorkSpaceLocations != null && this.groupBoxClientMatterOptionsSeparator != null)
            {
                // The 5-pixel gap scales with DPI using integer division: at 144 DPI, 5 * 144 / 96
                // gives 7.
                int spacer = 5;
                spacer = (spacer * this._currentDPI) / 96;
                // Both branches apply the same layout: separator under the search box, tree as
                // wide as the separator and ending one gap above the Browse button.
                if (toggleLookUp == false)
                {
                    this.groupBoxClientMatterOptionsSeparator.Location = new System.Drawing.Point(this.sendAndFileSearchBoxControl1.Location.X, this.sendAndFileSearchBoxControl1.Bottom + spacer);
                    advTreeWorkSpaceLocations.Width = groupBoxClientMatterOptionsSeparator.Width;
                    // For example, Browse at Y 400, tree at Y 100 and a gap of 5 give a tree
                    // height of 295.
                    advTreeWorkSpaceLocations.Height = buttonBrowse.Location.Y - advTreeWorkSpaceLocations.Location.Y - spacer;
                }
                else
                {
                    this.groupBoxClientMatterOptionsSeparator.Location = new System.Drawing.Point(this.sendAndFileSearchBoxControl1.Location.X, this.sendAndFileSearchBoxControl1.Bottom + spacer);
                    advTreeWorkSpaceLocations.Width = groupBoxClientMatterOptionsSeparator.Width;
                    advTreeWorkSpaceLocations.Height = buttonBrowse.Location.Y - advTreeWorkSpaceLocations.Location.Y - spacer;
                }
            }
        }
    }

    #region Import Flags
    /// <summary>
    /// An import flags object can be used to control import type of actions 
    /// such as a drag and drop.  these settings are optional and override local 
    /// WSM advanced options.  There is currently no option for a local security 
    /// template the user would need to set the template explicitly as well.
    /// </summary>
    public class ImportFlags
    {
        public bool FileAsPrivate;
        public bool UseFolderProfileDefaults;
        public bool UseFolderSecurity;
        public string EmailSecurityTemplate = string.Empty;
        public LocalSecurityTemplate LocalSecTemplate; //Exception for WSM Promote this for folder/local security for emails
        /// <summary>
        /// Custom25 starts at -1 until a caller sets it.
        /// </summary>
        public int Custom25 = -1;
        public void Load()
        {
            // Load overwrites these flags from static RegistryHandler calls; FileAsPrivate and
            // Custom25 are not touched.
            UseFolderProfileDefaults = RegistryHandler.UseFolderProfileDefaultsForEmails();
            UseFolderSecurity = RegistryHandler.UseFolderSecurity();

            EmailSecurityTemplate = RegistryHandler.GetEmailSecurityTemplate();
            // The local template is fetched only when the email template is null or empty, and
            // that same empty value is passed to the lookup.
            if (string.IsNullOrEmpty(EmailSecurityTemplate))
                LocalSecTemplate = RegistryHandler.GetLocalSecurityTemplate(EmailSecurityTemplate);

        }
    }
    #endregion
}

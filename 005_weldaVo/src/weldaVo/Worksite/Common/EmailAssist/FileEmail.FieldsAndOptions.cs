/*
 * Holds the state and setup for a form that sends an email and files it into a document-management
 * location picked from a tree of databases, workspaces and folders. The constructor stores the
 * DMS, registry, mail and log handlers and builds the form's image lists and search box. Path
 * helpers turn folders into backslash paths, and getSelectedIManFolder turns the selected tree
 * node's tag into a folder while recording saveFolder and the moniker. LoadSendFileCustomActions
 * reads the filing actions from the registry and passes each one to AddFilingOptions, which either
 * adds a toolbar toggle or sets up the split send button. Toggle clicks go through btItem_Click,
 * and the approve menu item copies the toggle states into fields before calling DoSendAndFile.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Dynamic;
using System.Runtime.Remoting.Messaging;
using System.Text;
using EMMPanel;
using EMMPanelConstants;
using DevComponents.DotNetBar;

using Microsoft.Office.Interop;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;

using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.WorkSite.iManExt;
using System.Linq;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class FileEmail : System.Windows.Forms.Form
    {
        #region Private Variables

        /// <summary>
        /// Set once in the constructor and also passed by reference to the search box control,
        /// which can therefore replace this field.
        /// </summary>
        private RegistryHandler registry;
        /// <summary>
        /// Copied from the constructor's SendFile argument; nothing in this part of the class reads
        /// it.
        /// </summary>
        private bool send;

        /// <summary>
        /// Document Manager instance that will be used to open the Dododocuments and to check-in files
        /// to the Database/WorkSPace/Folders etc.,
        /// </summary>
        private DMS dms;
        /// <summary>
        /// The mail handler passed to the constructor, kept as the same reference.
        /// </summary>
        private MailHandler mail = null;
        /// <summary>
        /// Logging sink used by every catch block here; it is null until the constructor assigns
        /// it.
        /// </summary>
        private Debug Log;
        //Saving the Folder Number is needed to query the Parent IManFolder from the IManDatabase.
        private int saveFolder;
        /// <summary>
        /// Written only in offsite mode, from the moniker stored in the selected node's tag data.
        /// </summary>
        private string savefolderMonikerID = null;
        private bool _multipleDefaultEmailFolder;
        /// <summary>
        /// Filled once from registry.GetSearchParams() while the form is being built.
        /// </summary>
        private Array searchParams;
        /// <summary>
        /// Starts false in the constructor.
        /// </summary>
        bool ok;
        /// <summary>
        /// Not assigned anywhere in this part of the class.
        /// </summary>
        private int optionMode;
        // The IManWorkSpace Class Instance that references the Coresponding Workspace of weldaVo
        private IManWorkspace workspace;
        // The IManFolder Class Instance that references the Coresponding Default EMail Folder of weldaVo
        private IManFolder objDefaultEmailFolder;
        /// <summary>
        /// Not assigned anywhere in this part of the class.
        /// </summary>
        string delimitString;

        /// <summary>
        /// Holds the Hashtable passed to the constructor as the same object, not a copy, so changes
        /// made by either side are visible to both.
        /// </summary>
        System.Collections.Hashtable locations;
        /// <summary>
        /// move mirrors the delete-after-sending toggle and approve becomes true, when the approve
        /// menu item is clicked.
        /// </summary>
        bool move, approve;

        /// <summary>
        /// Copied from the HasBCC argument of the constructor.
        /// </summary>
        private bool hasBCC;
        /// <summary>
        /// count comes from the constructor argument; cacheHeight is the form height read right
        /// after InitializeComponent, so it holds the designer height.
        /// </summary>
        int count, cacheHeight;
        /// <summary>
        /// Set to false in the constructor.
        /// </summary>
        bool includeHeader;

        // To update the Attachment File, before updating the parent document
        // The invalidFilingLocation contains information whether the Default email
        // folder has been changed or not.
        private bool invalidFilingLOcation;

        #endregion Private Variables

        #region Form Controls

        /// <summary>
        /// Designer container that owns the components created by InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Image list that the constructor fills with workspace, database, selected-database and
        /// folder icons under string keys.
        /// </summary>
        private System.Windows.Forms.ImageList sendFileImageList;
        private System.Windows.Forms.ToolStripMenuItem toolStripAllDatabases;
        private System.Windows.Forms.ToolStripMenuItem toolStripChooseDatabase;
        private System.Windows.Forms.Button buttonBrowse;
        /// <summary>
        /// Initialized in the constructor with this form and references to the DMS, log and
        /// registry fields.
        /// </summary>
        private Jaldenex.WorkSite.EMOutlook.SendAndFileSearchBoxControl sendAndFileSearchBoxControl1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSendAndFile;
        /// <summary>
        /// Location tree; its ImageList is replaced in the constructor by the strip loaded from the
        /// install folder.
        /// </summary>
        private WorkSiteEmailManagement.CustomizedAdvTree advTreeWorkSpaceLocations;
        private DevComponents.AdvTree.ColumnHeader columHeaderWorkspaceLocations;
        private DevComponents.AdvTree.NodeConnector nodeConnector3;
        private DevComponents.DotNetBar.ElementStyle elementStyle3;
        private System.Windows.Forms.Label labelClient;
        private System.Windows.Forms.Label labelMatter;
        private System.Windows.Forms.Button buttonFind;
        private System.Windows.Forms.TextBox textBoxClient;
        private System.Windows.Forms.Button buttonClient;
        private System.Windows.Forms.TextBox textBoxMatter;
        private System.Windows.Forms.Button buttonMatter;
        private System.Windows.Forms.Button buttonLookUp;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Context menu declared with the form's other designer controls.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSendFileDelete;
        /// <summary>
        /// Shown, and given its caption, when the registry action list contains
        /// SendOnlyAndSkipFiling; hidden again when the split button takes over.
        /// </summary>
        private System.Windows.Forms.Button buttonSendOnly;
        private System.Windows.Forms.GroupBox groupBoxFilingOptionsSeparator;
        /// <summary>
        /// Shown for SendAndFile entries in the registry action list, in the same way as
        /// buttonSendOnly.
        /// </summary>
        private System.Windows.Forms.Button buttonNewSendAndFile;
        private System.Windows.Forms.Label labelFilingLocation;
        /// <summary>
        /// Panel that receives the toolbar toggles built by AddFilingOptions; AddVisualStyle sets
        /// its style.
        /// </summary>
        private DevComponents.DotNetBar.ItemPanel itemPanel1;
        private DevComponents.DotNetBar.ButtonX buttonXLanguages;
        private DevComponents.DotNetBar.ButtonItem buttonItemAnyLanguages;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSendAndFileDropDown;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSendOnly;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSendAndFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSendFileApprove;
        /// <summary>
        /// Made visible in place of the two plain send buttons only when the SendFileApprove action
        /// is loaded and the filing option is enabled in the registry.
        /// </summary>
        private Jaldenex.WorkSite.Controls.SplitButton splitButtonSendAndFile;
        /// <summary>
        /// Panel that holds the client and matter controls.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel panelClientMatter;

        #endregion Form Controls

        #region Public and Private Properties

        /// <summary>
        /// Starts null; nothing in this part of the class assigns it.
        /// </summary>
        private IManDatabase m_selectedDatabase = null;

        /// <summary>
        /// Built in the constructor from the strip bitmap and handed to the location tree.
        /// </summary>
        System.Windows.Forms.ImageList m_imageList = null;

        private const string IMAN_NAMESPACE = "iMan___";

        /// <summary>
        /// Starts null; nothing in this part of the class assigns it.
        /// </summary>
        DevComponents.AdvTree.Node m_oPrevNode = null;

        bool m_bPrevDeleteAfterSending = false;
        bool m_bPrevFileAsPrivate = false;
        bool m_bPrevPrint = false;
        bool m_bPrevCustom = false;

        /// <summary>
        /// Decides in getSelectedIManFolder whether a folder is fetched through the offsite DMS by
        /// moniker or straight from the database by number.
        /// </summary>
        bool m_bOffsite = false;

        /// <summary>
        /// Starts false; nothing in this part of the class assigns it.
        /// </summary>
        bool bBrowseCmdCancelled = false;

        /// <summary>
        /// Starts null; nothing in this part of the class assigns it.
        /// </summary>
        private IManWorkspace m_selectedWorkSpace = null;
        /// <summary>
        /// Written by btItem_Click with the clicked button's Checked state before the filing
        /// handlers are fired, and read again afterwards.
        /// </summary>
        bool previousState = false;

        // Flag to indicate, whether user has selected a search item or not in suggested locations.
        bool recentSearchItem = false;
        /// <summary>
        /// Starts null; nothing in this part of the class assigns it.
        /// </summary>
        string folderToSearch = null;

        /// <summary>
        /// Fixed string values kept as fields; this part of the class does not read them.
        /// </summary>
        private string s_strMoniker = "Moniker";
        private string s_strWorkspace = "WorkspaceName";
        private string s_strFolder = "FolderName";
        private string s_strDatabase = "Database";
        private string s_strClient = "Client";
        private string s_strMatter = "Matter";

        /// <summary>
        /// The three tree root nodes start null; nothing in this part of the class assigns them.
        /// </summary>
        DevComponents.AdvTree.Node suggestedLocationsNode = null;
        DevComponents.AdvTree.Node recentLocationsNode = null;
        DevComponents.AdvTree.Node workspaceLocationsNode = null;

        /// <summary>
        /// Starts false; nothing in this part of the class assigns it.
        /// </summary>
        bool cancelButtonClicked = false;
        bool toggleLookUp = false;

        /// <summary>
        /// References to the toolbar toggles created by AddFilingOptions; each one stays null
        /// unless its action appears in the registry list, which is why every click handler checks
        /// for null before reading Checked.
        /// </summary>
        ButtonItem btDeleteAfterSending = null;
        ButtonItem btPrint = null;
        ButtonItem btFileAsPrivate = null;
        ButtonItem btCustom = null;
        ButtonItem btDocket = null;

        /// <summary>
        /// Set in the constructor, true only when the registry value is exactly 1.
        /// </summary>
        bool m_bShowFullPathOnMouseHover = false;
        /// <summary>
        /// Reset to an empty string in the constructor.
        /// </summary>
        string destinationfolderName = "";

        /// <summary>
        /// Custom1 caption
        /// </summary>
        private imProfileAttributeID custom1 = imProfileAttributeID.imProfileCustom1;

        /// <summary>
        /// Custom2 caption
        /// </summary>
        private imProfileAttributeID custom2 = imProfileAttributeID.imProfileCustom2;
        /// <summary>
        /// Default captions from resources; the constructor runs ReadCustomCaptionsFromDatabase
        /// afterwards.
        /// </summary>
        private string custom1Caption = WorkSiteEmailManagement.Properties.Resources.Client;
        private string custom2Caption = WorkSiteEmailManagement.Properties.Resources.Matter;

        /// <summary>
        /// Starts empty; nothing in this part of the class fills it.
        /// </summary>
        private Dictionary<imProfileAttributeID, object> dictRoles = new Dictionary<imProfileAttributeID, object>();

        /// <summary>
        /// Both colors start as orange and the constructor replaces them with fixed ARGB values.
        /// </summary>
        private System.Drawing.Color colorSelection = Color.Orange;
        private System.Drawing.Color colorMouseHover = Color.Orange;

        /// <summary>
        /// Starts as "*"; nothing in this part of the class changes it.
        /// </summary>
        private string m_selectedLangKey = @"*";

        /// <summary>
        /// Both lists start empty; nothing in this part of the class fills them.
        /// </summary>
        private ArrayList databasesList = new ArrayList();
        private ArrayList selectedDBs = new ArrayList();

        /// <summary>
        /// Both start as SendOnlyAndSkipFiling; AddFilingOptions replaces them with the registry
        /// default or last-used action when the split button is enabled, and the approve menu item
        /// sets currentFilingAction to SendFileApprove.
        /// </summary>
        private enumFilingOptions filingOptions = enumFilingOptions.SendOnlyAndSkipFiling;
        private enumFilingOptions currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
        /// <summary>
        /// Starts false; the constructor also sets the DefaultEmailFolder property to false.
        /// </summary>
        private bool defaultEmailFolder = false;
        /// <summary>
        /// Starts false; nothing in this part of the class changes it.
        /// </summary>
        private bool deleteAfterSending = false;
        /// <summary>
        /// print, fileAsPrivate and bDocket are overwritten by the approve menu item from the
        /// current toolbar toggle states.
        /// </summary>
        private bool print = false;
        private bool fileAsPrivate = false;
        private bool bDocket = false;
        
        /// <summary>
        /// autoCompleteCustom1 and autoCompleteCustom2 start null; nothing in this part of the
        /// class sets them.
        /// </summary>
        private object autoCompleteCustom1 = null;
        private object autoCompleteCustom2 = null;
        /// <summary>
        /// Candidate lists, one per custom field, created empty with the form.
        /// </summary>
        private WorkSiteEmailManagement.CandidateList custom1CandidateList = new WorkSiteEmailManagement.CandidateList();
        private WorkSiteEmailManagement.CandidateList custom2CandidateList = new WorkSiteEmailManagement.CandidateList();

        /// <summary>
        /// Native auto-complete interface references for the two custom fields; all six start null
        /// and nothing in this part of the class assigns them.
        /// </summary>
        private EMMPanel.NativeMethods.IAutoComplete iAutoCompleteCustom1 = null;
        private EMMPanel.NativeMethods.IAutoComplete2 iAutoComplete2Custom1 = null;
        private EMMPanel.NativeMethods.IAutoCompleteDropDown iAutoCompleteDropDownCustom1 = null;
        private EMMPanel.NativeMethods.IAutoComplete iAutoCompleteCustom2 = null;
        private EMMPanel.NativeMethods.IAutoComplete2 iAutoComplete2Custom2 = null;
        private EMMPanel.NativeMethods.IAutoCompleteDropDown iAutoCompleteDropDownCustom2 = null;

        /// <summary>
        /// Starts empty; nothing in this part of the class fills it.
        /// </summary>
        private Dictionary<imProfileAttributeID, String> customAttributesMap = new Dictionary<imProfileAttributeID, String>();

        /// <summary>
        /// Public and writable, starting at 50; nothing in this part of the class reads it.
        /// </summary>
        public int LIMIT_MAX_RESULTS = 50;
        /// <summary>
        /// Starts true; nothing in this part of the class changes it.
        /// </summary>
        private bool m_bUIDisplayed = true;
        /// <summary>
        /// Capacity 10, but the constructor adds seven controls in order: client label, text box
        /// and button, then matter label, text box and button, then the find button.
        /// </summary>
        ArrayList m_oPanelClientMatter = new ArrayList(10);
        /// <summary>
        /// Both aliases start empty; nothing in this part of the class changes them.
        /// </summary>
        private string clientAlias = "";
        private string matterAlias = "";

        /// <summary>
        /// Both values start empty; nothing in this part of the class changes them.
        /// </summary>
        private string _client = "";
        private string _matter = "";
        /// <summary>
        /// Starts at 10000; nothing in this part of the class reads it.
        /// </summary>
        int randomStrings = 10000;
        /// <summary>
        /// Both flags start true; nothing in this part of the class changes them.
        /// </summary>
        private bool queryCustom1Attributes = true;
        private bool queryCustom2Attributes = true;

        #endregion Public and Private Properties

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="Dms">DMS reference that was created!</param>
        /// <param name="Registry">Registry Handler</param>
        /// <param name="Mail">Sending email</param>
        /// <param name="log">Logging</param>
        internal FileEmail(DMS Dms, RegistryHandler Registry, MailHandler Mail, Debug log, bool SendFile, System.Collections.Hashtable Locations, int Count, bool HasBCC)
        {
            // Any exception below is logged and swallowed, so the form can still be returned half
            // set up, for example with an empty image list when the icon file is missing.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                #region Client Matter Controls

                // The client and matter controls are collected in display order so they can be
                // handled as one group.
                m_oPanelClientMatter.Add(labelClient);
                m_oPanelClientMatter.Add(textBoxClient);
                m_oPanelClientMatter.Add(buttonClient);

                m_oPanelClientMatter.Add(labelMatter);
                m_oPanelClientMatter.Add(textBoxMatter);
                m_oPanelClientMatter.Add(buttonMatter);

                m_oPanelClientMatter.Add(buttonFind);
                #endregion Client Matter Controls

                includeHeader = false;

                // Plain copies of the arguments come after InitializeComponent so that cacheHeight
                // reads the designer height.
                send = SendFile;
                this.workspace = null;

                cacheHeight = this.Height;
                registry = Registry;
                // Read only once here; later changes in the registry are not seen by this form.
                searchParams = registry.GetSearchParams();

                dms = Dms;

                mail = Mail;
                Log = log;
                this.hasBCC = HasBCC;
                this.ok = false;

                // The cast keeps the caller's Hashtable as the same object.
                this.locations = (Hashtable)Locations;
                this.count = Count;

                // Default-folder state is reset before any folder has been chosen.
                MultipleDefaultEmailFolder = false;
                this.DefaultEmailFolder = false;
                objDefaultEmailFolder = null;
                destinationfolderName = string.Empty;

                // **************************** Defaults Email Folder Option ***************************/
                colorSelection = System.Drawing.Color.FromArgb(254, 193, 103);
                colorMouseHover = System.Drawing.Color.FromArgb(255, 219, 89);

                // The registry values replace the field initializer defaults before the resource
                // strings and the custom captions are read.
                custom1 = RegistryHandler.Custom1;
                custom2 = RegistryHandler.Custom2;
                InitializeResourceStrings();
                ReadCustomCaptionsFromDatabase();

                string _strIconPath = registry.WorksiteInstallPath;
                _strIconPath = _strIconPath.TrimEnd('\\');//Trimming the path of the "\\" at end, so that the file exists correctly.
                // For example, an install path "D:\App\" becomes "D:\App" and then
                // "D:\App\iOutlook\iman_ico.bmp"; without the trim the path would contain a
                // doubled backslash.
                _strIconPath += "\\iOutlook\\iman_ico.bmp";
                // If the bitmap file cannot be loaded, the Bitmap constructor throws, the catch
                // below logs it and every later step of the constructor is skipped.
                Bitmap icon = new Bitmap(_strIconPath);

                m_imageList = new ImageList();
                m_imageList.ColorDepth = ColorDepth.Depth32Bit;
                // AddStrip cuts the bitmap into images of the list's ImageSize, so the tree's
                // image indexes are positions within this strip.
                m_imageList.Images.AddStrip(icon);

                this.advTreeWorkSpaceLocations.ImageList = m_imageList;

                // dms and registry are passed as the form's fields, so the control can replace
                // them; log is the constructor parameter, so a replacement would not reach the Log
                // field.
                sendAndFileSearchBoxControl1.Initialize(this, ref dms, ref log, ref registry);
                // Any registry value other than 1 leaves the full path off on hover.
                m_bShowFullPathOnMouseHover = RegistryHandler.ShowFullPathOnMouseHover() == 1;

                System.Drawing.Icon dbIcon = WorkSiteEmailManagement.Properties.Resources.Database;
                System.Drawing.Icon dbSelectedIcon = WorkSiteEmailManagement.Properties.Resources.selectedwsdby;
                System.Drawing.Icon folderIcon = WorkSiteEmailManagement.Properties.Resources.folder1;
                System.Drawing.Icon workspaceIcon = WorkSiteEmailManagement.Properties.Resources.ws;

                // Icons are scaled to the system small-icon size and stored under string keys so
                // they can be looked up by name rather than by index.
                sendFileImageList.Images.Add("workspace", new Icon(workspaceIcon, SystemInformation.SmallIconSize));
                sendFileImageList.Images.Add("database", new Icon(dbIcon, SystemInformation.SmallIconSize));
                sendFileImageList.Images.Add("database_selected", new Icon(dbSelectedIcon, SystemInformation.SmallIconSize));
                sendFileImageList.Images.Add("folder", new Icon(folderIcon, SystemInformation.SmallIconSize));

                // Form, language button and send menu icons are all converted at the small-icon
                // size.
                this.Icon = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize);
                this.buttonXLanguages.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.regional_settings48, SystemInformation.SmallIconSize).ToBitmap();
                toolStripMenuItemSendOnly.Image = (new Icon(WorkSiteEmailManagement.Properties.Resources.send_email, SystemInformation.SmallIconSize)).ToBitmap();
                toolStripMenuItemSendAndFile.Image = (new Icon(WorkSiteEmailManagement.Properties.Resources.send_filing, SystemInformation.SmallIconSize)).ToBitmap();
            }
            catch(Exception e)
            {
                // Log is assigned part way through the try block, so this line depends on the
                // failure happening after that point.
                Log.Add(0, "ERROR: FileEmail() - " + e.Message + "-" + e.StackTrace, "FileEmail");
            }
        }
    
        #endregion Constructor

        /// <summary>
        /// Builds a display path for a database or folder. A database gives "\Name". A folder
        /// "Mail" whose parent "Client" is a root-level folder gives "\Client\Mail" after the walk
        /// up, then "\\Client\Mail" when it has a parent and a workspace, or "\\DB\Client\Mail"
        /// when either is missing. Any failure returns the path built so far, and an object of
        /// neither type returns an empty string.
        /// </summary>
        private string GetFilingPath(IManObject oDestination)
        {
            string strPath = string.Empty;
            try
            {
                // SupportsType is tested in this order, so an object supporting both types is
                // treated as a database.
                if (oDestination.ObjectType.SupportsType(imObjectType.imTypeDatabase))
                {
                    IManDatabase objDatabase = oDestination as IManDatabase;
                    strPath = @"\" + objDatabase.Name;
                }
                else if (oDestination.ObjectType.SupportsType(imObjectType.imTypeFolder))
                {
                    IManFolder ifolder = oDestination as IManFolder;
                    strPath = @"\" + ifolder.Name;
                    IManFolder parentFolder = ifolder;
                    #region folderpath construction
                    // The walk stops at the first root-level folder, including that folder's own
                    // name; a folder that is itself root-level adds no parents.
                    while (parentFolder != null && !parentFolder.IsRootLevelFolder)
                    {
                        parentFolder = parentFolder.Parent;
                        if (parentFolder != null)
                        {
                            strPath = @"\" + parentFolder.Name + strPath;
                        }

                    }
                    #endregion

                    #region Adding //dbname
                            
                    try
                    {
                        // A folder with no parent or workspace gets the database name as its
                        // leading part; otherwise only one more backslash is added, giving the
                        // double backslash in front of the top folder name.
                        if (ifolder.Parent == null || ifolder.Workspace == null)
                        {
                            strPath = @"\\" + ifolder.Database.Name + strPath;
                        }
                        else
                        {
                            strPath = @"\" + strPath;
                        }
                    }
                    catch
                    {
                        // If reading Parent or Workspace throws, the database prefix is used as if
                        // both were missing.
                        strPath = @"\\" + ifolder.Database.Name + strPath;
                    }
                    #endregion
                }
            }
            catch
            {

            }
            // Errors in the outer try block are swallowed, so callers cannot tell a partial path
            // from a full one.
            return strPath;
        }

        #region Private Functions

        /// <summary>
        /// Returns "\DB" followed by the folder chain. When folder.Path is available its entries
        /// are appended in order. Otherwise a document folder under a workspace "WS" gives
        /// "\DB\WS\F": the workspace parent adds a bare backslash and no name. A workspace object
        /// gives "\DB\Name". Any other type, or any exception, returns what has been built so far.
        /// </summary>
        private string getFullPath(IManFolder folder)
        {
            string completePath = @"\";
            completePath += folder.Database.Name;

            try
            {
                IManFolders path = folder.Path;
                if (path != null)
                {                    
                    // ItemByIndex is one-based, so loop index 0 reads the first path entry.
                    for (int index = 0; index < path.Count; ++index)
                    {
                        completePath += @"\";
                        IManFolder pathFolder = path.ItemByIndex(index + 1);
                        IManWorkspace workspace = pathFolder.Workspace;
                        completePath += pathFolder.Name;
                    }
                }
                else
                {
                    // With no Path collection, only document folders and workspaces are handled;
                    // other folder types yield just "\DB".
                    if (folder.ObjectType.ObjectType == imObjectType.imTypeDocumentFolder)
                    {
                        string tempPath = @"\";
                        // Prefers the workspace name and falls back to the database name when the
                        // folder has no workspace.
                        tempPath += folder.Workspace != null ? folder.Workspace.Name : folder.Database.Name;

                        IManFolder parentFolder = folder.Parent;

                        while (parentFolder != null)
                        {
                            tempPath += @"\";

                            // Workspace parents add only the separator, so the folder's own name
                            // follows that trailing backslash directly.
                            if (parentFolder.ObjectType.ObjectType != imObjectType.imTypeWorkspace)
                            {
                                tempPath += parentFolder.Name;
                            }

                            parentFolder = parentFolder.Parent;
                        }

                        completePath += tempPath;
                        completePath += folder.Name;
                    }
                    else if (folder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
                    {
                        // A workspace is placed straight under the database name.
                        completePath += @"\";
                        completePath += folder.Name;
                    }

                }
            }
            catch (Exception)
            {

            }

            // Exceptions are swallowed above, so a partial path comes back the same way as a full
            // one.
            return completePath;
        }

        /// <summary>
        /// Helper Function to get the Selected IManFolder object of the AdvTree Controls Selected Node.
        /// Also calculates the SaveFolder Number and stores in the private member variable saveFolder.
        /// </summary>
        /// <param name="selectedNode">Selected Node of the Advanced Tree Control</param>
        /// <returns>IManFolder Corresponding to the Selected Node of the AdvTreeControl</returns>
        private IManFolder getSelectedIManFolder(DevComponents.AdvTree.Node selectedNode)
        {
            IManFolder selectedFolder = null;
            if (selectedNode != null)
            {
                // The node Tag must be a TagItems value; any other tag type makes the cast throw,
                // and this method has no catch.
                TagData td = getTagData((TagItems)selectedNode.Tag);

                if (td != null)
                {
                    // No folder object in the tag data means the node stands for a database, so
                    // the folder is looked up by the number in the tag.
                    if (td.objFolder == null)
                    {
                        //This means the selected node is the Database Object so handle it differently
                        IManDatabase selectedDB = (IManDatabase)td.interfaceObject;

                        if (selectedDB != null)
                        {
                            string tagItem = td.tagItem;
                            // The folder number follows ".FID" or ".FIDX": "x.FID123" gives
                            // index+4 and "123", and "x.FIDX45" gives index+5 and "45". A tag with
                            // neither marker or with non-numeric text makes int.Parse throw.
                            int index = tagItem.IndexOf(".FID");
                            int adjustValue = 4;
                            if (tagItem.Contains(".FIDX") == true)
                            {
                                adjustValue = 5;
                            }

                            // saveFolder is written even when no folder is returned, so callers
                            // see the last parsed number.
                            saveFolder = int.Parse(tagItem.Substring(index + adjustValue));

                            // A number of zero or less returns null without any lookup.
                            if (saveFolder > 0)
                            {
                                // Offsite mode looks up the folder by moniker through the offsite
                                // DMS and needs a non-empty moniker; otherwise the result stays
                                // null.
                                if (m_bOffsite == true)
                                {
                                    if (td.moniker != null && td.moniker != "" && dms != null)
                                    {
                                        selectedFolder = (IManFolder)this.dms.GetOffSiteDMS().GetObjectBySID(td.moniker);
                                        this.savefolderMonikerID = td.moniker;
                                    }
                                }
                                else
                                {
                                    // Onsite, the folder comes from the database by its number.
                                    selectedFolder = selectedDB.GetFolder(saveFolder);
                                }
                            }
                        }
                    }
                    else
                    {
                        string tagItem = td.tagItem;
                        int index = tagItem.IndexOf(".FID");
                        int adjustValue = 4;

                        if (tagItem.Contains(".FIDX") == true)
                        {
                            adjustValue = 5;
                        }

                        // Same ".FID" or ".FIDX" parsing as the database branch, with the same
                        // exceptions on tags that do not match.
                        saveFolder = int.Parse(tagItem.Substring(index + adjustValue));
                        if (saveFolder > 0)
                        {
                            // For a folder node, offsite mode only records the moniker; the folder
                            // object from the tag is returned in both modes.
                            if (m_bOffsite == true && td.moniker != null && td.moniker != "")
                            {
                                this.savefolderMonikerID = td.moniker;
                            }

                            // The as cast returns null instead of throwing when the stored object
                            // is not an IManFolder.
                            selectedFolder = td.objFolder as IManFolder;
                        }
                    }
                }
            }
            return selectedFolder;
        }

        /// <summary>
        /// The version string must contain a dot, because Substring(0, -1) throws when IndexOf
        /// finds none. Each version branch and the fallback assign the same Office2007 style, so
        /// the chosen branch does not change the result, and nothing happens when itemPanel1 is
        /// null.
        /// </summary>
        private void AddVisualStyle()
        {
            string strOutlookVersion = RegistryHandler.OutlookVersion;
            // For "14.0" the text before the first dot gives 14.
            int  OFFICE_VERSION_2010 = int.Parse(strOutlookVersion.Substring(0, strOutlookVersion.IndexOf('.')));

            if (15 == OFFICE_VERSION_2010)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = eDotNetBarStyle.Office2007;
                    return;
                }
            }
            else if (14 == OFFICE_VERSION_2010)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                    return;
                }
            }
            else if (12 == OFFICE_VERSION_2010)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                    return;
                }
            }
            else if (11 == OFFICE_VERSION_2010)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                }
                return;
            }
            //Default
            if (this.itemPanel1 != null)
            {
                this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            }
        }
        #endregion Private Functions

        /// <summary>
        /// load all the send File Custom Actions from the Registry
        /// </summary>
        private void LoadSendFileCustomActions()
        {
            // One try covers the whole list, so a bad entry, such as a non-numeric ID, logs an
            // error and skips every entry after it.
            try
            {
                if (registry != null)
                {
                    // Read Options from registry.
                    string actions = RegistryHandler.getSendFileCustomActions();
                    Log.Add(4, "Reading actions from registry... -" + actions, "LoadSendFileCustomActions");
                    if (actions != null)
                    {
                        // The registry value is a comma-separated list, and each entry is trimmed
                        // before parsing.
                        string[] arrayActions = actions.Split(',');
                        if (arrayActions != null && arrayActions.Length > 0)
                        {
                            for (int i = 0; i < arrayActions.Length; i++)
                            {
                                string strOption = arrayActions[i].Trim();
                                Log.Add(4, "Action " + (i + 1).ToString() + ": " + strOption, "LoadSendFileCustomActions");
                                // Entries with no '@' are skipped; the menu text is whatever
                                // follows the last '@'.
                                int firstAtIndex = strOption.IndexOf('@');
                                int lastAtIndex = strOption.LastIndexOf('@');
                                if (firstAtIndex >= 0 && lastAtIndex >= 0)
                                {
                                    string menuText = strOption.Substring(lastAtIndex + 1);
                                    // The raw text is tried as a resource name first, so a
                                    // matching resource gives the localized caption.
                                    GetMenuText(ref menuText);

                                    // For "@7@Label", the first '@' is at 0 and the last at 2, so
                                    // menuText is "Label" and menuID is Substring(1, 1), which is
                                    // "7".
                                    string menuID = strOption.Substring(firstAtIndex + 1, lastAtIndex - 1);
                                    menuText = menuText.Trim();
                                    menuID = menuID.Trim();
                                    Log.Add(4, "MenuText: " + menuText + "  MenuID: " + menuID, "LoadSendFileCustomActions");

                                    // The ID is cast to the enum without a range check, so a
                                    // number outside the defined values still passes through.
                                    enumFilingOptions filingOption = (enumFilingOptions)(Convert.ToInt32(menuID));

                                    if (filingOption == enumFilingOptions.SendOnlyAndSkipFiling)
                                    {
                                        // Entry order matters: a later SendFileApprove entry with
                                        // filing enabled hides this button again, while a
                                        // SendOnlyAndSkipFiling entry listed after it shows the
                                        // button once more.
                                        buttonSendOnly.Visible = true;
                                        buttonSendOnly.Text = menuText;
                                    }
                                    if (filingOption == enumFilingOptions.SendAndFile)
                                    {
                                        buttonNewSendAndFile.Visible = true;
                                        buttonNewSendAndFile.Text = menuText;
                                    }

                                    // Every entry is passed on, but AddFilingOptions acts only on
                                    // its five toolbar options and ignores the two plain send
                                    // options.
                                    AddFilingOptions(filingOption, menuText);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "ERROR: FileEmail.FileEmail -" + ex.Message + "-" + ex.StackTrace, "LoadSendFileCustomActions");
            }
        }

        /// <summary>
        /// Add the Menu item(s) from the options based on selection on the registry
        /// </summary>
        /// <param name="filingOption">Selected option from the registry</param>
        /// <param name="menuText">corresponding menu text for the option</param>
        private void AddFilingOptions(enumFilingOptions filingOption, string menuText)
        {
            // Creates a toolbar toggle for the delete, print, private, approve and docket actions,
            // storing each in its bt field so the click handlers can read its Checked state. With
            // the filing option enabled, the approve action instead turns on the split send button
            // and is not added to the panel; other actions are ignored.
            ButtonItem newButton;
            bool MSG_SEPARATOR = false;
            try
            {
                /* Bug#81647 : Currently hide options except Delete, Print ,fileAsPrivate , Docket and SendFileApprove
                 * as they were implemented in later versions of Worksite production. While keeping the base code 
                 * it self to fix other issues. so hiding selective client requested options w/o removing any code 
                 * SendAndFile, SendOnlyAndSkipFiling.*/

                if (filingOption == enumFilingOptions.DeleteAfterSending || filingOption == enumFilingOptions.FileAsPrivate ||
                    filingOption == enumFilingOptions.SendFileAndPrint || filingOption == enumFilingOptions.SendFileApprove||
                    filingOption == enumFilingOptions.Docket)
                {
                    newButton = new ButtonItem();
                    // The Tag carries the action, and btItem_Click casts it back to the enum.
                    newButton.Tag = filingOption;
                    newButton.Name = menuText;
                    newButton.Text = menuText;

                    newButton.Style = eDotNetBarStyle.Office2007;
                    newButton.ButtonStyle = eButtonStyle.ImageAndText;
                    // AutoCheckOnClick makes each click flip Checked; btItem_Click then adjusts
                    // that state after the filing handlers have run.
                    newButton.AutoCheckOnClick = true;
                    newButton.CheckedChanged += new EventHandler(btItem_CheckedChanged);
                    newButton.Click += new EventHandler(btItem_Click);

                    newButton.Visible = true;
                    newButton.ThemeAware = true;
                    newButton.HotTrackingStyle = eHotTrackingStyle.Image;

                    switch (filingOption)
                    {
                        case enumFilingOptions.DeleteAfterSending:
                            Bitmap bmpDelete = (new Icon(WorkSiteEmailManagement.Properties.Resources.Delete, SystemInformation.SmallIconSize)).ToBitmap();
                            bmpDelete.MakeTransparent();
                            newButton.Image = bmpDelete;
                            newButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.FilingToolbarDeleteTooltip;
                            btDeleteAfterSending = newButton;
                            break;
                        case enumFilingOptions.SendFileAndPrint:
                            Bitmap printImage = (new Icon(WorkSiteEmailManagement.Properties.Resources.print2, SystemInformation.SmallIconSize)).ToBitmap();
                            printImage.MakeTransparent();
                            newButton.Image = printImage;
                            newButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.titlePrint;
                            btPrint = newButton;

                            // The version is parsed here as well, so a version string without a
                            // dot throws and the catch below skips adding this button.
                            string OutlookVersion = RegistryHandler.OutlookVersion;
                            int OFFICE_VERSION_2010 = int.Parse(OutlookVersion.Substring(0, OutlookVersion.IndexOf('.')));//When using "11.0" this value will be 11. and when "14.0" it will be 14.
                            break;
                        case enumFilingOptions.FileAsPrivate:
                            Bitmap bmpAsPrivate = (new Icon(WorkSiteEmailManagement.Properties.Resources.key, SystemInformation.SmallIconSize)).ToBitmap();
                            newButton.Image = bmpAsPrivate;
                            newButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.titleFileAsPrivate;
                            btFileAsPrivate = newButton;
                            break;
                        case enumFilingOptions.SendFileApprove:
                            // With the filing option enabled, approve moves from the toolbar into
                            // the split button menu beside send-only and send-and-file.
                            if (registry.getEnableFilingOption())
                            {
                                buttonSendOnly.Visible = false;
                                buttonNewSendAndFile.Visible = false;
                                splitButtonSendAndFile.Visible = true;

                                splitButtonSendAndFile.Text = WorkSiteEmailManagement.Properties.Resources.SendAndFile;

                                Bitmap bmpSendOnly = (new Icon(WorkSiteEmailManagement.Properties.Resources.send_email, SystemInformation.SmallIconSize)).ToBitmap();
                                Bitmap bmpSendAndFile = (new Icon(WorkSiteEmailManagement.Properties.Resources.send_filing, SystemInformation.SmallIconSize)).ToBitmap();
                                Bitmap bmpSendAndApporve = (new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize)).ToBitmap();

                                toolStripMenuItemSendOnly.Image = bmpSendOnly;
                                toolStripMenuItemSendAndFile.Image = bmpSendAndFile;
                                toolStripMenuItemSendFileApprove.Image = bmpSendAndApporve;

                                toolStripMenuItemSendOnly.ToolTipText = WorkSiteEmailManagement.Properties.Resources.tooltipSendOnly;
                                toolStripMenuItemSendAndFile.ToolTipText = WorkSiteEmailManagement.Properties.Resources.tooltipSendfile;
                                toolStripMenuItemSendFileApprove.ToolTipText = WorkSiteEmailManagement.Properties.Resources.tooltipSendfileApprove;

                                // The menu item click handlers are attached here and not in the
                                // constructor, so they exist only when this branch runs, and they
                                // are attached again each time it runs.
                                this.toolStripMenuItemSendOnly.Click += new System.EventHandler(this.toolStripMenuItemSendOnly_Click);
                                this.toolStripMenuItemSendAndFile.Click += new System.EventHandler(this.toolStripMenuItemSendAndFile_Click);
                                this.toolStripMenuItemSendFileApprove.Click += new System.EventHandler(toolStripMenuItemSendFileApprove_Click);

                                toolStripMenuItemSendFileApprove.Text = menuText;

                                // Get the Default Filing Action from the Registry
                                enumFilingOptions defaultFilingAction = (enumFilingOptions)(registry.getDefaultFilingAction());
                                // Negative registry values are ignored, leaving
                                // SendOnlyAndSkipFiling from the field initializers.
                                if ((int)defaultFilingAction >= 0)
                                {
                                    currentFilingAction = defaultFilingAction;
                                    filingOptions = defaultFilingAction;
                                }

                                // Get the last used action from the registry and queue if it's enabled in the registry.
                                if (registry.getEnableLastFilingAction())
                                {
                                    enumFilingOptions lastFilingAction = (enumFilingOptions)(registry.getLastFilingAction());
                                    if ((int)lastFilingAction >= 0)
                                    {
                                        currentFilingAction = lastFilingAction;
                                        filingOptions = lastFilingAction;
                                    }
                                }

                                // The split button shows the caption, image and tooltip of the
                                // current action; any other action keeps the SendAndFile caption
                                // set above.
                                if (currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
                                {
                                    splitButtonSendAndFile.Text = WorkSiteEmailManagement.Properties.Resources.SendOnly;
                                    splitButtonSendAndFile.Image = toolStripMenuItemSendOnly.Image;
                                    toolTip1.SetToolTip(splitButtonSendAndFile, WorkSiteEmailManagement.Properties.Resources.tooltipSendOnly);
                                }
                                else if (currentFilingAction == enumFilingOptions.SendAndFile)
                                {
                                    splitButtonSendAndFile.Text = WorkSiteEmailManagement.Properties.Resources.SendAndFile;
                                    splitButtonSendAndFile.Image = toolStripMenuItemSendAndFile.Image;
                                    toolTip1.SetToolTip(splitButtonSendAndFile, WorkSiteEmailManagement.Properties.Resources.tooltipSendfile);
                                }
                                else if (currentFilingAction == enumFilingOptions.SendFileApprove)
                                {
                                    splitButtonSendAndFile.Text = menuText;
                                    splitButtonSendAndFile.Image = toolStripMenuItemSendFileApprove.Image;
                                    toolTip1.SetToolTip(splitButtonSendAndFile, WorkSiteEmailManagement.Properties.Resources.tooltipSendfileApprove);
                                }

                            }
                            else
                            {
                                // Without the filing option, approve becomes a plain toolbar
                                // toggle stored in btCustom, so btItem_Click reports it as the
                                // custom flag.
                                Bitmap bmpApprove = (new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize)).ToBitmap();
                                bmpApprove.MakeTransparent();
                                newButton.Image = bmpApprove;
                                newButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.titleCustom;
                                btCustom = newButton;
                            }
                            break;

                        case enumFilingOptions.Docket:
                            {
                                Bitmap bmpDocket = (WorkSiteEmailManagement.Properties.Resources.Worksite).ToBitmap();
                                bmpDocket.MakeTransparent();
                                newButton.Image = bmpDocket;
                                // This tooltip is a fixed English literal, unlike the resource
                                // tooltips used for the other actions.
                                newButton.Tooltip = "Docket";
                                btDocket = newButton;
                                break;
                            }
                        default:
                            break;
                    }

                    // MSG_SEPARATOR is never set to true here, so this branch always runs.
                    if (!MSG_SEPARATOR)
                    {
                        // The approve button is left off the panel when the split button carries
                        // it; in every other case the new button is added.
                        if (registry.getEnableFilingOption())
                        {
                            if (filingOption != enumFilingOptions.SendFileApprove)
                            {
                                this.itemPanel1.Items.Add(newButton);
                            }
                        }
                        else
                        {
                            this.itemPanel1.Items.Add(newButton);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "ERROR: FileEmail.FileEmail -" + ex.Message + "-" + ex.StackTrace, "AddFilingOptions");
            }
        }

        /// <summary>
        /// Replaces the text with the localized resource of the same name when one exists and is
        /// not empty; otherwise the text stays as it came from the registry. Lookup errors are
        /// logged and leave the text unchanged.
        /// </summary>
        private void GetMenuText(ref string strMenuText)
        {
            try
            {
                string strLocalizedMenu = WorkSiteEmailManagement.Properties.Resources.ResourceManager.GetString(strMenuText);

                if (!string.IsNullOrEmpty(strLocalizedMenu))
                {
                    strMenuText = strLocalizedMenu;
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "ERROR: GetMenuText -"+ex.Message, "FileEmail");
            }
        }

        //Common for all the filing options, since all would land here
        private void btItem_Click(object sender, System.EventArgs e)
        {
            // Each toggle's flag counts only when its button exists, is enabled and is checked;
            // the docket toggle is not included in what this handler passes on.
            ButtonItem item = sender as ButtonItem;
            if (item != null)
            {
                bool deleteEmailorDocument = false;
                bool bPrint = false;
                // This local fileAsPrivate hides the field of the same name, so this handler does
                // not change the field.
                bool fileAsPrivate = false;
                bool bCustom = false;

                // Every button built by AddFilingOptions carries an enumFilingOptions Tag, so this
                // cast succeeds for them.
                enumFilingOptions _filingOptions = (enumFilingOptions)(item.Tag);
                if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                {
                    deleteEmailorDocument = true;
                }
                if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                {
                    fileAsPrivate = true;
                }
                if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                {
                    bPrint = true;
                }
                if (btCustom != null && btCustom.Enabled && btCustom.Checked)
                {
                    bCustom = true;
                }

                bool OnFilingState = true;
                bool _abortFilingOperation = false;
                // The handlers may change the flags by ref or ask to abort; abort unchecks the
                // button, otherwise it is kept checked when both the handler and this click say so.
                previousState = item.Checked;
                this.Fire_OnFilingOptionsProgId(ref deleteEmailorDocument, ref bPrint, ref fileAsPrivate, ref bCustom, ref _filingOptions, ref _abortFilingOperation, ref OnFilingState);
                if (_abortFilingOperation)
                {
                    item.Checked = false;
                }
                else if (OnFilingState && previousState)
                {
                    // When neither branch applies, Checked stays as AutoCheckOnClick left it.
                    item.Checked = true;
                }
            }
        }
        #region menu item events of applying file  option
        private void toolStripMenuItemSendFileApprove_Click(object sender, EventArgs e)
        {
            // Every flag is set in both branches, so a value left over from an earlier click
            // cannot carry into this send.
            if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
            {
                move = true;
            }
            else
            {
                move = false;
            }
            if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
            {
                fileAsPrivate = true;
            }
            else
            {
                fileAsPrivate = false;
            }

            if (btPrint != null && btPrint.Enabled && btPrint.Checked)
            {
                print = true;
            }
            else
            {
                print = false;
            }
            // Unlike btItem_Click, this handler reads the docket toggle but not btCustom.
            if (btDocket != null && btDocket.Enabled && btDocket.Checked)
            {
                bDocket = true;
            }
            else
            {
                bDocket = false;
            }
            // All flags and the current action are assigned before DoSendAndFile runs.
            approve = true;
            currentFilingAction = enumFilingOptions.SendFileApprove;
            DoSendAndFile();
        }

        #endregion
    }
}

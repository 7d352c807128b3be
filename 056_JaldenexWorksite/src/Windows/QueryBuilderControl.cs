/*
 * Hosts a panel of search fields and turns what the user types into them into a query string of
 * caption:value pairs, raised through QueryBuilderTextChanged together with the scope object held
 * in CommonData.SCOPEOBJECT. RefreshView builds the fields from an XML list of profile attribute
 * ids: a combo box for date and boolean fields, a criteria text control for everything else, plus
 * one show combo box and one scope field. SetTextForControls goes the other way: it parses a typed
 * query and clears any field that no longer agrees with it. Lookup buttons and keyboard shortcuts
 * open COM selection or browse commands, append the picks to a field and record them for
 * autocomplete. Typing in autocomplete fields fills a borderless popup list from per-user registry
 * history, and a NativeWindow hook on the form hides the list on outside clicks or when the form
 * moves. Session must be set before RefreshView, which otherwise returns without building
 * anything.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using Microsoft.Win32;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using Jaldenex.Worksite.Common;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Nearly every method catches and discards all exceptions. A failure therefore ends that
    /// method quietly, state stays as far as it had got, and callers see no error, so check shared
    /// flags such as bInternalUpdate, bHandled and bCanShutDown when changing the order of steps.
    /// </summary>
    public class QueryBuilderControl : UserControl
    {
        #region enum declarations
        /// <summary>
        /// Up and Down in ProcessCmdKey set List, and UpdateList sets it briefly around
        /// programmatic selection changes. HideList sets it back to Text.
        /// </summary>
        public enum EntryMode
        {
            Text,
            List
        };
        #endregion

        #region private Member Variables
        /// <summary>
        /// RefreshView compares the attribute ids read from the query builder XML with these
        /// values. ScopeAttributeId picks the scope criteria field and ShowAttributeId the show
        /// combo box. The keyword-file XPath queries filter on the same numbers written as text.
        /// </summary>
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ScopeAttributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)2002;
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ShowAttributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)2003;
        /// <summary>
        /// These values go into focusedAttrId when the show box or scope field takes focus, and
        /// DefaultFocusAttributeId is its starting value. SetFocustoCorrectControl tests the show
        /// and scope values before it searches the fields for a matching attribute id.
        /// </summary>
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ShowFocusAttributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)23;
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ScopeFocusAttributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)72;
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID DefaultFocusAttributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)99;

        /// <summary>
        /// These type codes are compared with an object's ObjectType.ObjectType in the scope browse
        /// handler and in GetObjectNameDescription. The same codes are passed to the browse dialog
        /// as the only selectable object types.
        /// </summary>
        private const int ObjectTypeDatabase = 24;
        private const int ObjectTypeDocumentFolder = 32;
        private const int ObjectTypeFolder = 51;
        private const int ObjectTypeFolderShortcut = 55;
        private const int ObjectTypeTab = 125;
        private const int ObjectTypeWorkspace = 141;

        /// <summary>
        /// Assigned through the Session property. Every lookup, query parse and RefreshView reads
        /// PreferredDatabase from it.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManSession session = null;
        /// <summary>
        /// Non-null only while the popup is shown. ShowList creates it once per showing, and
        /// HideList releases it and sets it back to null.
        /// </summary>
        private WinHook hook = null;
        Com.Jaldenex.WorkSite.weldaVo.IManDMS manDms = new Com.Jaldenex.WorkSite.weldaVo.ManDMSClass();
        /// <summary>
        /// Each array has 100 slots. RefreshView fills both from slot 0, and numberOfTextControls
        /// and numberOfComboControls say how many slots the current view uses. Some loops walk
        /// every slot instead and skip the null ones.
        /// </summary>
        QueryBuilderCriteriaControl[] items = new QueryBuilderCriteriaControl[100];
        QueryBuilderComboBox[] ComboBoxitems = new QueryBuilderComboBox[100];
        /// <summary>
        /// RefreshView sets its view type and database, and then asks it for the caption of
        /// imProfileType for the type control's label.
        /// </summary>
        Jaldenex.Worksite.Common.WSCaptions captionManager = new Jaldenex.Worksite.Common.WSCaptions();
        /// <summary>
        /// Created once with the instance and reused by every RefreshView, which clears the panel
        /// and adds this same object back as its first control.
        /// </summary>
        QueryBuilderTypeControl typeCtrl = new QueryBuilderTypeControl();
        /// <summary>
        /// Maps each attribute that has a lookup dialog to the COM ProgID of its lookup command.
        /// RefreshView enables the lookup button only for attributes listed here, and both lookup
        /// handlers index this dictionary directly.
        /// </summary>
        Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string> dictMetadataFields =
            new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string>();
        /// <summary>
        /// Holds the current user's role restrictions per attribute and is rebuilt by
        /// InitializeRoleValues whenever a session is set. A lookup passes the stored values as a
        /// restriction only when the entry is writable.
        /// </summary>
        Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, Object> dictRoles =
            new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, object>();
        /// <summary>
        /// RefreshView creates these two only when the field list contains ShowAttributeId or
        /// ScopeAttributeId. They stay null otherwise, and several methods test for that.
        /// </summary>
        QueryBuilderComboBox showComboBox = null;
        QueryBuilderCriteriaControl scopeCriteria = null;
        /// <summary>
        /// Read through ViewType. The search type handler sets it, and RefreshView reads it.
        /// </summary>
        private WSCaptions.ViewTypes viewType;
        /// <summary>
        /// Caption-to-value pairs from the last parsed query. Keys whose value is written from a
        /// field are removed in DetailedSearchControl_TextBoxTextChanged, so later rebuilds take
        /// those values from the fields.
        /// </summary>
        private NameValueCollection dictCaptionValues = null;

        /// <summary>
        /// Stays true until the first search type change. That first change only clears the flag,
        /// so the initial selection does not relabel the fields.
        /// </summary>
        bool bInitial = true;

        /// <summary>
        /// Used only by SetTextForControls, which reads ParseString's pairs and the FullTextString
        /// left over after parsing.
        /// </summary>
        QueryBuilderParser parser = new QueryBuilderParser();

        /// <summary>
        /// The free text of the query, meaning the part without caption:value pairs. Every rebuilt
        /// query string starts with it.
        /// </summary>
        string strFullTextString = String.Empty;
        /// <summary>
        /// Sub-folder of the install root that is checked first for customised keyword files and
        /// for the default query builder file.
        /// </summary>
        const string CustomConfigFileDirectory = @"CustomConfiguration\";
        /// <summary>
        /// True while SetTextForControls changes fields. It stops the shared text-changed handler
        /// from raising QueryBuilderTextChanged for changes that came from the parsed query itself.
        /// </summary>
        private bool bInternalUpdate = false;
        

        public string InstallRootPath = @"SOFTWARE\Jaldenex\WorkSite\8.0\Common\InstallRoot";
        public string InstallPathKey = "path";

        /// <summary>
        /// The field that last took focus, recorded by the Enter handlers and read by
        /// SetFocustoCorrectControl.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID focusedAttrId = DefaultFocusAttributeId;
        /// <summary>
        /// Set to false while the search type handler relabels the fields, and set back to true
        /// afterwards.
        /// </summary>
        public bool bEvents = true;

        /// <summary>
        /// True between this control's Enter and Leave events.
        /// </summary>
        public bool bQueryBuilderFocus = false;

        /// <summary>
        /// These counts mark the end of the used slots in items and ComboBoxitems, and RefreshView
        /// sets them.
        /// </summary>
        int numberOfTextControls = 0;

        int numberOfComboControls = 0;

        /// <summary>
        /// The show caption, read once in the constructor. It is assigned to the show combo box
        /// when that box is created and again after a search type change.
        /// </summary>
        string strShowCaption = string.Empty;

        /// <summary>
        /// Attributes whose text fields offer autocomplete. The scope id is added as a boxed int,
        /// which ArrayList.Contains never finds equal to a boxed enum value, so the text-changed
        /// handler also compares ids as integers.
        /// </summary>
        ArrayList autoCompleteProfileList = new ArrayList();
        /// <summary>
        /// Registry sub-key names per attribute, appended to strStartAutoCompleteKey to read
        /// document autocomplete history. The scope entry is keyed by int, and HandleSpecialValues
        /// appends it to strAutoCompleteRegKey instead.
        /// </summary>
        Hashtable hashAttributeValues = new Hashtable();
        /// <summary>
        /// A second table of sub-key names, appended to strAutoCompleteRegKey. Its values are
        /// merged after the values found through hashAttributeValues.
        /// </summary>
        Hashtable WShashAttributeValues = new Hashtable();
        /// <summary>
        /// Both keys are opened under HKEY_CURRENT_USER. The first one is the second one plus a
        /// Search sub-key.
        /// </summary>
        string strStartAutoCompleteKey = @"Software\Jaldenex\WorkSite\8.0\iManExt\AutoCompleteEx\Search\";
        string strAutoCompleteRegKey = @"Software\Jaldenex\WorkSite\8.0\iManExt\AutoCompleteEx\";
        /// <summary>
        /// The word being completed, set by UpdateMatchValue. FilterValueList matches entry
        /// prefixes against it, and ReplaceText skips that many typed characters before inserting
        /// the chosen entry.
        /// </summary>
        string strMatchText = string.Empty;
        /// <summary>
        /// Candidate entries for the popup. They are cleared and refilled on each autocomplete
        /// request, before filtering.
        /// </summary>
        AutoCompleteEntryCollection valueitems = new AutoCompleteEntryCollection();
        /// <summary>
        /// Maps the display text of a scope entry (name&lt;description&gt;) to the object it was
        /// resolved from, so picking the entry can set CommonData.SCOPEOBJECT. Entries are
        /// overwritten but never removed.
        /// </summary>
        Hashtable hashDisplayMoniker = new Hashtable();
        /// <summary>
        /// Lowercased scope captions from the keyword file. When no scope field exists, parsed keys
        /// found in this list are left out of the rebuilt query.
        /// </summary>
        ArrayList listScopeCaptions = new ArrayList();
        /// <summary>
        /// The keyword file path, relative to the install root. InitializeKeywordFileNames replaces
        /// it with a language sub-folder path.
        /// </summary>
        private string strKeywordFileName = @"QSKeywords.xml";

        /// <summary>
        /// Set when the scope field's text changes, so that ReplaceText inserts a scope object
        /// instead of plain text. ReplaceText clears it after inserting.
        /// </summary>
        private bool bScopeControl = false;
        /// <summary>
        /// Raised while code writes into a field, so that the resulting text-changed event does not
        /// start autocomplete again.
        /// </summary>
        private bool bHandled = false;
        /// <summary>
        /// The field the popup belongs to. ShowList sets it, and ReplaceText and GetLastFoundChar
        /// read it.
        /// </summary>
        private QueryBuilderCriteriaControl currentCriteriaControl = null;
        private EntryMode mode;
        /// <summary>
        /// False while a modal lookup or browse command is running. CanShutDown exposes it.
        /// </summary>
        private bool bCanShutDown = true;
        /// <summary>
        /// The install root, read from the registry helper in the constructor. Every keyword and
        /// default configuration path is built on it.
        /// </summary>
        public string m_InstallRootPath = string.Empty;
        /// <summary>
        /// AutoComplete overwrites X with the caret position, so the popup follows the caret. Y
        /// adds to the fixed 2-pixel gap below the field.
        /// </summary>
        private Point popOffset = new Point(12, 0);
        /// <summary>
        /// List_DrawItem uses these colours to fill and write the highlighted entry of the popup
        /// list.
        /// </summary>
        private Color popSelectBackColor = SystemColors.Highlight;
        private Color popSelectForeColor = SystemColors.HighlightText;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ListBox autoCompleteListBox;
        private System.Windows.Forms.Form autoCompletePopup;
        #endregion

        /// <summary>
        /// Lets a host check whether a lookup or browse dialog started from this control is still
        /// open.
        /// </summary>
        public bool CanShutDown
        {
            get
            {
                return bCanShutDown;
            }
        }
        #region public properties

        /// <summary>
        /// The unfiltered candidates that FilterValueList narrows down for the popup. Assigning
        /// this property replaces the collection that InitializeAutoCompleteValues clears and
        /// refills.
        /// </summary>
        [EditorAttribute(typeof(AutoCompleteEntryCollection.AutoCompleteEntryCollectionEditor),
        typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        
       
        public AutoCompleteEntryCollection ValueItems
        {
            get
            {
                return valueitems;
            }
            set
            {
                valueitems = value;
                
            }
        }

        [Description("The popup defaults to the lower left edge of the textbox.")]
        public Point PopupOffset
        {
            get
            {
                return popOffset;
            }
            set
            {
                popOffset = value;
            }
        }

        public Color PopupSelectionBackColor
        {
            get
            {
                return popSelectBackColor;
            }
            set
            {
                popSelectBackColor = value;
            }
        }

        public Color PopupSelectionForeColor
        {
            get
            {
                return popSelectForeColor;
            }
            set
            {
                popSelectForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
       Browsable(false)]
        public EntryMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        /// <summary>
        /// -1 sizes the popup to this control's width. UpdateList sets the width on every refresh
        /// to the widest measured entry plus 20 pixels.
        /// </summary>
        [Browsable(true),
        Description("The width of the popup (-1 will auto-size the popup to the width of the textbox).")]
        public int PopupWidth
        {
            get
            {
                return autoCompletePopup.Width;
            }
            set
            {
                if (value == -1)
                {
                    autoCompletePopup.Width = this.Width;
                }
                else
                {
                    autoCompletePopup.Width = value;
                }
            }
        }

        public FlowDirection PanelFlowDirection
        {
            get
            {
                return flowLayoutPanel1.FlowDirection;
            }
            set
            {
                flowLayoutPanel1.FlowDirection = value;
            }
        }
        /// <summary>
        /// Setting a non-null session rebuilds the role restrictions immediately. A null session
        /// leaves dictRoles as it was.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManSession Session
        {
            get
            {
                return session;
            }
            set
            {
                session = value;
                if (session != null)
                {
                    InitializeRoleValues();
                }
            }
        }


      



        #endregion

        #region Constructor

        /// <summary>
        /// The order of these steps matters. The install root must be known before keyword paths
        /// are resolved, InitializeKeywordFileNames must run before ReadShowCaption and
        /// InitializeScopeCaptions read that file, and InitializeComponent must create the list box
        /// and popup before they are configured below.
        /// </summary>
        public QueryBuilderControl()
        {
            RenreDex.ReadRegCustomClass regCls = new RenreDex.ReadRegCustomClass();
            if (regCls != null)
            {
                m_InstallRootPath = regCls.InstallRootPath;
            }

            InitializeComponent();

            InitializeKeywordFileNames();
           

            // typeCtrl is created with the field initializers, so these three subscriptions happen
            // once per instance.
            typeCtrl.LookupTypeClicked += new EventHandler(ctrl_LookupTypeClicked);
            typeCtrl.TypeCtrlShortCutKeyPressed +=new EventHandler(typeCtrl_TypeCtrlShortCutKeyPressed);
            typeCtrl.ExpandQueryBuilderEvent += new EventHandler(QueryBuilderControl_ExpandQueryBuilderEvent);

            // Attributes missing from this table get no lookup button. A keyboard shortcut on such
            // a field makes the handler's indexer throw, and the handler ends quietly.
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileAuthor, "IManExt.AuthorLookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileOperator, "IManExt.OperatorLookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileLastUser, "IManExt.LastUserLookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType, "IManExt.TypeLookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileClass, "IManExt.ClassLookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileSubclass, "IManExt.SubClassLookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom1, "IManExt.Custom1LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom2, "IManExt.Custom2LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom3, "IManExt.Custom3LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom4, "IManExt.Custom4LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom5, "IManExt.Custom5LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom6, "IManExt.Custom6LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom7, "IManExt.Custom7LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom8, "IManExt.Custom8LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom9, "IManExt.Custom9LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom10, "IManExt.Custom10LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom11, "IManExt.Custom11LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom12, "IManExt.Custom12LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom29, "IManExt.Custom29LookupCmd");
            dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom30, "IManExt.Custom30LookupCmd");


            // Cached so the show caption survives caption refreshes without reading the keyword
            // file again.
            strShowCaption = ReadShowCaption();
          
            typeCtrl.SelectedViewType = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT;
            typeCtrl.ComboBoxText = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT;


            // Both tables must be filled before any text-changed event can ask for autocomplete
            // values.
            InitializeAutoComplete();
            InitializeRegKeys();

            // Sorted keeps the popup list alphabetical whatever order the entries were added in.
            autoCompleteListBox.Sorted = true;
            autoCompletePopup.Visible = false;

            InitializeScopeCaptions();
        }
        /// <summary>
        /// Chooses the keyword file by language. It uses the install language from the registry
        /// helper when one is set, and otherwise the two-letter code of the current UI culture.
        /// Only fr, de, es, pt and zh have their own sub-folder file; any other code, or an
        /// exception, keeps QSKeywords.xml. For example, an install language of "DE" is lowered to
        /// "de" and selects de\QSKeywords_de.xml.
        /// </summary>
        private void InitializeKeywordFileNames()
        {
            try
            {
                var regCls = new RenreDex.ReadRegCustomClass();
                var lang = regCls.InstallLanguage;
                var deflang = string.IsNullOrWhiteSpace(lang) ? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName : lang.ToLower();
                if (deflang == "fr")
                    strKeywordFileName = @"fr\QSKeywords_fr.xml";
                else if (deflang == "de")
                    strKeywordFileName = @"de\QSKeywords_de.xml";
                else if (deflang == "es")
                    strKeywordFileName = @"es\QSKeywords_es.xml";
                else if (deflang == "pt")
                    strKeywordFileName = @"pt\QSKeywords_pt.xml";
                else if (deflang == "zh")
                    strKeywordFileName = @"zh\QSKeywords_zh.xml";

            }
            catch
            {
            }
        }
        /// <summary>
        /// Collects the lowercased text of every child of the first DocumentCaptions keyword whose
        /// attributeId matches ScopeAttributeId into listScopeCaptions. A missing file, a missing
        /// keyword or any parse error leaves the list as it was.
        /// </summary>
        private void InitializeScopeCaptions()
        {
            try
            {
                //Read from the file
                string strPath = GetCustomizedOrDefaultPath(strKeywordFileName);
                System.IO.FileInfo fInfo = new System.IO.FileInfo(strPath);
                if (!fInfo.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                XmlReader reader = XmlReader.Create(strPath, settings);
                if (reader == null)
                    return;

                XmlDocument doc = new XmlDocument();
                // With no resolver, loading the document fetches no external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(strPath);


                string path = "/Keywords/DocumentCaptions/keyword[@attributeId = '2002']";


                XmlNodeList nodeList = doc.SelectNodes(path);
                if (nodeList.Count == 0)
                    return;

                // Only the first matching keyword is read, and each of its child nodes holds one
                // caption.
                nodeList = nodeList[0].ChildNodes;
                foreach (XmlNode node in nodeList)
                {
                    listScopeCaptions.Add(node.InnerText.ToLower());
                }
                reader.Close();


            }
            catch
            {
            }


        }
        /// <summary>
        /// Fills the two tables of registry sub-key names used to read autocomplete history. The
        /// keys are boxed enum values except the scope entry, which is keyed by int, so looking up
        /// the scope id as an enum finds nothing in either table. A duplicate key would make Add
        /// throw and leave the rest unfilled.
        /// </summary>
        private void InitializeRegKeys()
        {
            try
            {
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileAuthor, "0");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileClass, "3");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom1, "6");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom2, "7");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom3, "8");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom4, "9");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom5, "10");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom6, "11");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom7, "12");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom8, "13");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom9, "14");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom10, "15");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom11, "16");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom12, "17");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileSubclass, "4");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType, "5");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileOperator, "1");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom29, "18");
                hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom30, "19");
                hashAttributeValues.Add((int)ScopeAttributeId, @"5311\RecentFolders");

                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileAuthor, "312");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileSubclass, "4010");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom1, "316");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom2, "318");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom3, "320");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom4, "322");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom5, "3360");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom6, "3361");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom7, "3362");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom8, "3363");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom9, "3364");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom10, "3365");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom11, "3366");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom12, "3367");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom29, "4020");
                WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom30, "4030");
                WShashAttributeValues.Add((int)ScopeAttributeId, @"5311WS\RecentDatabases");
            }
            catch
            {
            }


        }
        /// <summary>
        /// Lists the attributes whose fields get autocomplete. The scope id goes in as an int,
        /// which DetailedSearchControl_TextBoxTextChanged allows for with its separate integer
        /// comparison.
        /// </summary>
        private void InitializeAutoComplete()
        {
            try
            {
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileAuthor);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileOperator);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileClass);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileSubclass);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom29);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom30);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom1);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom2);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom3);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom4);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom5);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom6);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom7);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom8);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom9);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom10);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom11);
                autoCompleteProfileList.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom12);
                autoCompleteProfileList.Add((int)ScopeAttributeId);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the show caption, or an empty string if reading the keyword file fails.
        /// </summary>
        private string ReadShowCaption()
        {
            string sReturnValue = String.Empty;

            try
            {
                sReturnValue = GetShowCaption();
                

            }
            catch
            {
            }
            return sReturnValue;
        }

        /// <summary>
        /// Runs the type lookup command as a modal selection dialog and appends the picks to the
        /// type control's text. The context items give the command the calling object, the
        /// preferred database and permission for multiple selection. If the command creation fails,
        /// iSelectCmd is null and nothing is shown. Both the type control's lookup button and its
        /// keyboard shortcut come here.
        /// </summary>
        private void ctrl_LookupTypeClicked(object sender, EventArgs e)
        {
            try
            {
                ICommand iSelectCmd = (ICommand)COMCreateObject("IManExt.TypeLookupCmd");
                ContextItems contextItems = new ContextItemsClass();
                contextItems.Add("IManExt.CallingObject", this);
                contextItems.Add("IManExt.SelectionDlg.Object", session.PreferredDatabase);
                contextItems.Add("IManExt.SelectionDlg.MultipleSelection", true);
                contextItems.Add("IManExt.SelectionDlg.SearchCriteria", true);
                contextItems.Add("IManExt.SelectionDlg.ShowEnabledOnly", false);

                try
                {
                    // Indexing a Dictionary with a missing key throws. The inner catch then adds
                    // no restriction, so a type lookup without a role entry is unrestricted. The
                    // legal values are passed only when the role marks the field writable.
                    CRoleField availValues = (CRoleField)dictRoles[Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType];
                    if (availValues != null && availValues.rwFlag)
                    {
                        String[] values = new String[availValues.values.Count];
                        for (int i = 0; i < availValues.values.Count; i++)
                            values[i] = (String)availValues.values[i];
                        contextItems.Add("IManExt.SelectionDlg.RestrictToItems", values);
                    }
                }
                catch
                {

                }
                if (iSelectCmd != null)
                {
                    iSelectCmd.Initialize(contextItems);
                    iSelectCmd.Update();
                    // Update lets the command work out its status. If the command is not active,
                    // the handler returns before bCanShutDown is cleared, so there is nothing to
                    // restore.
                    if (iSelectCmd.Status != (int)CommandStatus.nrActiveCommand)
                        return;

                    // Cleared only around the modal Execute. Both the normal path and the catch
                    // set it back to true.
                    bCanShutDown = false;
                    iSelectCmd.Execute();

                    // The sender is the type control, directly or passed on by the shortcut
                    // handler. Focus goes back to its text box once the dialog closes.
                    QueryBuilderTypeControl docTypeCtrl = (QueryBuilderTypeControl)sender;
                    if (docTypeCtrl != null)
                    {
                        docTypeCtrl.SetTextBoxFocus();
                    }

                    // When the command sets the Refresh item to true, the selected string is
                    // appended with a single ';' separator and its commas are turned into ';'. For
                    // example, existing text "DOC" with "MEMO,LETTER" returned becomes
                    // "DOC;MEMO;LETTER".
                    if ((bool)contextItems.Item("IManExt.Refresh"))
                    {
                        string strReplace = (string)contextItems.Item("IManExt.SelectedString");
                        if (typeCtrl.ComboBoxText.Length > 0)
                        {
                            if (typeCtrl.ComboBoxText[typeCtrl.ComboBoxText.Length - 1] != ';')
                            {
                                typeCtrl.ComboBoxText += ";";
                            }
                            strReplace = strReplace.Replace(',', ';');
                            typeCtrl.ComboBoxText += strReplace;
                        }
                        else
                        {
                            strReplace = strReplace.Replace(',', ';');
                            typeCtrl.ComboBoxText = strReplace;
                        }
                        // Each selected object is recorded under imProfileType in the autocomplete
                        // registry, so it appears in later suggestions.
                        Object[] selectedObjects = (Object[])contextItems.Item("IManExt.SelectionDlg.SelectedObjects");
                        for (int index = 0; index < selectedObjects.GetLength(0); index++)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject = (Com.Jaldenex.WorkSite.weldaVo.IManObject)selectedObjects[index];
                            if (imanObject != null)
                            {
                                CommonData.AddToAutoCompleteRegistry(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType, imanObject);
                            }
                        }

                        // Rebuilds and raises the query string with the new type text. Because the
                        // sender is not a criteria field, no autocomplete is attempted.
                        DetailedSearchControl_TextBoxTextChanged(sender, e);
                    }

                    bCanShutDown = true;
                }
            }
            catch
            {
                bCanShutDown = true;
            }
        }
        /// <summary>
        /// Rebuilds dictRoles from the search values of the current user's role in the preferred
        /// database. Each field id gets one CRoleField holding the Writeable flag and the legal
        /// values, and IManStrings is read from index 1 to Count. For ids from imProfileCustom21 to
        /// imProfileCustom24 inclusive, by enum order, only the flag is kept and the values are
        /// skipped. A repeated field id makes Add throw and stops the rebuild.
        /// </summary>
        private void InitializeRoleValues()
        {
            try
            {
                dictRoles.Clear();
                String currUser = session.UserID;
                foreach (Com.Jaldenex.WorkSite.weldaVo.IManRoleSearchProfile ra
                    in session.PreferredDatabase.GetUser(currUser).Role.SearchValues)
                {
                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID = ra.FieldID;
                    CRoleField sRa = new CRoleField();
                    sRa.rwFlag = ra.Writeable;

                    Com.Jaldenex.WorkSite.weldaVo.IManStrings availValues = ra.LegalValues;
                    for (int i = 1; i <= availValues.Count; i++)
                    {
                        String value = availValues.ItemByIndex(i);
                        if ((attrID < Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom21) ||
                         (attrID > Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom24))
                            sRa.values.Add(value);
                    }

                    dictRoles.Add(attrID, sRa);

                }


            }
            catch
            {

            }
        }

        void Login()
        {

        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Text For the Query Builder Control
        /// </summary>
        /// <param name="strText"></param>
        public void SetTextForControls(string strText)
        {
            // Pushes a typed query back into the fields. An empty string clears the parsed pairs,
            // every field and the free text. Text without a ':' counts as free text only and
            // leaves dictCaptionValues from the last parse in place. Any other text is parsed, and
            // fields that disagree with it are cleared. bInternalUpdate stays raised while the
            // fields change, so no QueryBuilderTextChanged is raised along the way.
            try
            {
                bInternalUpdate = true;
                if (strText.Length == 0)
                {
                    
                    if (dictCaptionValues != null)
                    {
                        dictCaptionValues.Clear();
                    }
                    ClearAllTextBoxes();
                    strFullTextString = string.Empty;
                    bInternalUpdate = false;
                    return;
                }
                if (!strText.Contains(":"))
                {
                    strFullTextString = strText;
                    bInternalUpdate = false;
                    return;
                }

            
                // dictCaptionValues is replaced as a whole, so pairs from an earlier parse survive
                // only if the new text contains them again.
                dictCaptionValues = parser.ParseString(session.PreferredDatabase, strText, viewType);
                strFullTextString = parser.FullTextString;

                UpdateTextBoxesIfRequired(dictCaptionValues);

                bInternalUpdate = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Empties every criteria field and combo box in the panel and resets the type control to
        /// the default document text. The type control is neither kind of field, so both casts give
        /// null for it and it is skipped.
        /// </summary>
        private void ClearAllTextBoxes()
        {
            try
            {
                foreach (Control ctrl in flowLayoutPanel1.Controls)
                {
                    typeCtrl.ComboBoxText = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT;
                    QueryBuilderCriteriaControl textBoxCtrl = ctrl as QueryBuilderCriteriaControl;
                    if (textBoxCtrl == null)
                    {
                        QueryBuilderComboBox comboCtrl = ctrl as QueryBuilderComboBox;
                        if (comboCtrl != null)
                        {
                            comboCtrl.Value = String.Empty;
                        }
                    }
                    else
                        textBoxCtrl.Value = string.Empty;
                }
            }
            catch { }
        }

        /// <summary>
        /// Reconciles the fields with the parsed pairs without filling them in. For each key, only
        /// the first comma-separated value counts. A field whose caption, with spaces removed and
        /// case ignored, equals the key is cleared when its value differs; keys themselves are not
        /// stripped of spaces. Every field whose caption matched no key is then cleared, and the
        /// type control falls back to the default text. For example, a parsed author "smith" leaves
        /// "smith" in place but clears "jones".
        /// </summary>
        private void UpdateTextBoxesIfRequired(NameValueCollection dictCaptionValues)
        {
            try
            {
                bool bType = false;

                if (dictCaptionValues  != null)
                {
                    NameValueCollection dict = dictCaptionValues;
                    ArrayList textControls = new ArrayList();
                    ArrayList comboControls = new ArrayList();
                    foreach (string strtKey in dict.Keys)
                    {
                        string[] values = dict[strtKey].Split(',');
                        if (values.GetLength(0) == 0)
                            continue;
                        string newStr = values[0];
                        
                        // The type control's label is compared with spaces removed on both sides.
                        // If its text differs, it is reset to the default document text rather
                        // than set to the parsed value.
                        if (strtKey.Replace(" ", "").ToLower() == typeCtrl.labelcaption.Replace(" ", "").ToLower())
                        {
                            bType = true;
                            if (typeCtrl.ComboBoxText != newStr)
                            {
                                typeCtrl.ComboBoxText = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT;
                            }
                        }
                        else
                        {

                            // Only the first numberOfTextControls slots belong to the current
                            // view, and the first caption match ends the search.
                            for (int i = 0; i < numberOfTextControls; i++)
                            {
                                QueryBuilderCriteriaControl item = items[i];
                                if (item != null)
                                {
                                    string strItemCaption = item.Caption;
                                    strItemCaption = strItemCaption.Replace(" ", "");

                                    if (strtKey.ToLower() == strItemCaption.ToLower())
                                    {
                                        textControls.Add(strtKey.ToLower());
                                        if (item.Value != newStr)
                                        {
                                            item.Value = String.Empty;
                                        }
                                        break;
                                    }
                                }
                            }



                            for (int i = 0; i < numberOfComboControls; i++)
                            {
                                QueryBuilderComboBox comboBox = ComboBoxitems[i];
                                if (comboBox != null)
                                {
                                    string strCaption = comboBox.LabelCaption;
                                    strCaption = strCaption.Replace(" ", "");
                                    if (strtKey.ToLower() == strCaption.ToLower())
                                    {
                                        comboControls.Add(strtKey.ToLower());
                                        if (comboBox.Value != newStr)
                                        {
                                            comboBox.Value = String.Empty;
                                        }
                                        break;
                                    }
                                }
                            }

                            // The show box and the scope field live outside the arrays, so they
                            // are tested separately and recorded in the same match lists.
                            if (showComboBox != null && strtKey.ToLower() == showComboBox.LabelCaption.Replace(" ", "").ToLower())
                            {
                                comboControls.Add(strtKey.ToLower());
                                if(newStr!=showComboBox.Value)
                                    showComboBox.Value = String.Empty;

                            }
                            if (scopeCriteria != null && strtKey.ToLower() == scopeCriteria.Caption.Replace(" ", "").ToLower())
                            {
                                textControls.Add(strtKey.ToLower());
                                if (newStr != scopeCriteria.Value)
                                    scopeCriteria.Value = String.Empty;
                            }
                        }
                    }
                    // No parsed key named the type, so the type control goes back to the default
                    // document text.
                    if (!bType)
                    {
                        typeCtrl.ComboBoxText = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT;
                    }
                    // This pass walks all 100 slots, skipping the empty ones. It clears every
                    // field whose caption was not matched above.
                    foreach (QueryBuilderCriteriaControl item in items)
                    {
                        if (item != null)
                        {
                            if (!textControls.Contains(item.Caption.Replace(" ", "").ToLower()))
                            {
                                item.Value = String.Empty;
                            }
                        }
                       
                    }
                    foreach (QueryBuilderComboBox comboBox in ComboBoxitems)
                    {
                        if (comboBox != null)
                        {
                            if (!comboControls.Contains(comboBox.LabelCaption.Replace(" ", "").ToLower()))
                            {
                                comboBox.Value = String.Empty;
                            }
                        }
                       
                    }
                    if (showComboBox != null)
                    {
                        if (!comboControls.Contains(showComboBox.LabelCaption.Replace(" ", "").ToLower()))
                        {
                            showComboBox.Value = String.Empty;
                        }
                    }
                    if (scopeCriteria != null)
                    {
                        if (!textControls.Contains(scopeCriteria.Caption.Replace(" ", "").ToLower()))
                        {
                            scopeCriteria.Value = String.Empty;
                        }
                    }
                    

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised with this control as sender whenever Enter is pressed in any field, in the type
        /// control, in the show box or in the scope field.
        /// </summary>
        public event EventHandler EnterKeyPressed;

        /// <summary>
        /// Updated the Query Builder Control, Delete all the existing controls
        /// and Create new fields based on the new Combo box Item chosen.
        /// </summary>
        public void RefreshView()
        {
            // Rebuilds the panel for the current ViewType in two passes over the same dictionary.
            // The first pass creates and wires the controls, storing text fields and combo boxes
            // in separate arrays. The second adds them to the panel in field order with fresh
            // counters, so fields author, date, class appear in that order while items holds
            // author and class. The type control always comes first. Without a session nothing
            // changes.
            try
            {
                if (session == null)
                    return;
                flowLayoutPanel1.Controls.Clear();
                typeCtrl.Enter += new EventHandler(typeCtrl_GotFocus);
                typeCtrl.ComboBoxTextChanged += new EventHandler(typeCtrl_ComboBoxTextChanged);
                typeCtrl.SelectedViewType = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT.ToString();
                typeCtrl.ComboBoxText = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT.ToString();

                typeCtrl.SearchTypeSelectionChanged += new EventHandler(ctrl_SearchTypeSelectionChanged);
                typeCtrl.EnterKeyPressed += new EventHandler(typeCtrl_EnterKeyPressed);

                // captionManager keeps this view type and, a few steps later, the preferred
                // database, so that it can give the type control's caption.
                captionManager.ViewType = ViewType;

                Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType> selectedFields = null;

                // Reads the user's configuration file first and then the default file. The result
                // is null when neither yields a field, and then only the type control is shown.
                selectedFields = GetValuesFromXmlFile(session.PreferredDatabase, captionManager.ViewType);

                captionManager.Database = session.PreferredDatabase;
                string strCaption;
                WSCaptions.CaptionDataTypes lDataType;

                // The type control's label is the imProfileType caption for the current view.
                // DetailedSearchControl_TextBoxTextChanged and UpdateTextBoxesIfRequired compare
                // parsed keys with it.
                captionManager.GetCaptionFromProfileAttributeID(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType, out strCaption, out lDataType);
                typeCtrl.labelcaption = strCaption;
                flowLayoutPanel1.Controls.Add(typeCtrl);

            
                int iTextControls = 0;
                int iCombo = 0;

                if (selectedFields != null)
                {

                        foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID in selectedFields.Keys )
                        {
                            CaptionDataType captionData = selectedFields[attrID];
                            WSCaptions.CaptionDataTypes lDataTyp = captionData.lDataType;
                            // The show box and the scope field are single instances held in
                            // fields, so they take no array slot and do not count in either total.
                            if (attrID == ShowAttributeId)
                            {
                                // The label set from GetShowCaption is replaced a few statements
                                // later by strShowCaption, the copy cached in the constructor.
                                showComboBox = new QueryBuilderComboBox(true, false);
                                this.showComboBox.ComboBoxTextChanged +=new EventHandler(showComboBox_ComboBoxTextChanged);
                                this.showComboBox.LabelCaption = GetShowCaption();
                                this.showComboBox.ExpandQueryBuilderEvent +=new EventHandler(showComboBox_ExpandQueryBuilderEvent);
                                showComboBox.AttributeId = attrID;
                                this.showComboBox.Enter += new EventHandler(showComboBox_Enter);
                                this.showComboBox.EnterKeyPressed +=new EventHandler(showComboBox_EnterKeyPressed);
                                showComboBox.LabelCaption = strShowCaption;

                            }
                            else if (attrID == ScopeAttributeId)
                            {
                                // The scope field keeps its keyword-file caption and has its own
                                // handlers. Those handlers raise bScopeControl and open a browse
                                // dialog instead of a lookup command.
                                this.scopeCriteria = new QueryBuilderCriteriaControl(GetScopeCaption());
                                scopeCriteria.LookupButtonEnabled = true;
                                this.scopeCriteria.Caption = GetScopeCaption();
                                this.scopeCriteria.TextBoxTextChanged +=
                                    new EventHandler(scopeCriteria_TextBoxTextChanged);
                                this.scopeCriteria.AttributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)attrID;
                                this.scopeCriteria.LookupClicked +=
                                    new EventHandler(scopeCriteria_LookupClicked);
                                this.scopeCriteria.KeyboardShortCutClicked +=
                                    new EventHandler(scopeCriteria_KeyboardShortCutClicked);
                                this.scopeCriteria.Enter +=
                                    new EventHandler(scopeCriteria_Enter);
                                this.scopeCriteria.ExpandQueryBuilderEvent +=
                                    new EventHandler(scopeCriteria_ExpandQueryBuilderEvent);
                                this.scopeCriteria.EnterKeyPressed +=
                                    new EventHandler(scopeCriteria_EnterKeyPressed);

                                this.scopeCriteria.QueryBuilderLostFocus +=
                                    new EventHandler(scopeCriteria_LostFocus);


                            }

                        
                            else if (lDataTyp == WSCaptions.CaptionDataTypes.DataType_BOOL)
                            {
                                // Boolean and date fields both become combo boxes and differ only
                                // in the second constructor flag. Their text changes and Enter key
                                // go to the same handlers.
                                ComboBoxitems[iCombo] = new QueryBuilderComboBox(false,true);
                                this.ComboBoxitems[iCombo].ComboBoxTextChanged +=
                                    new EventHandler(QueryBuilderControl_ComboBoxTextChanged);
                                this.ComboBoxitems[iCombo].LabelCaption = captionData.strCaption;
                                this.ComboBoxitems[iCombo].ExpandQueryBuilderEvent +=
                                    new EventHandler(QueryBuilderControl_ExpandQueryBuilderEvent);
                                this.ComboBoxitems[iCombo].AttributeId =
                                    (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)attrID;
                                this.ComboBoxitems[iCombo].Enter += new EventHandler(this.QueryBuilderControlCombo_Enter);

                                this.ComboBoxitems[iCombo].EnterKeyPressed +=
                                    new EventHandler(this.QueryBuilderControl_EnterKeyPressed);

                                iCombo++;
                            }

                             else if (lDataTyp == WSCaptions.CaptionDataTypes.DataType_DATE)
                            {
                                ComboBoxitems[iCombo] = new QueryBuilderComboBox(false,false);
                                this.ComboBoxitems[iCombo].ComboBoxTextChanged +=
                                    new EventHandler(QueryBuilderControl_ComboBoxTextChanged);
                                this.ComboBoxitems[iCombo].LabelCaption = captionData.strCaption;
                                this.ComboBoxitems[iCombo].ExpandQueryBuilderEvent +=
                                    new EventHandler(QueryBuilderControl_ExpandQueryBuilderEvent);
                                this.ComboBoxitems[iCombo].AttributeId =
                                    (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)attrID;
                                this.ComboBoxitems[iCombo].EnterKeyPressed +=
                                    new EventHandler(this.QueryBuilderControl_EnterKeyPressed);
                                this.ComboBoxitems[iCombo].Enter += new EventHandler(this.QueryBuilderControlCombo_Enter);
                                
                               
                                 iCombo++;

                            }

                            else
                            {
                                // Any other data type becomes a criteria text field. Only
                                // attributes listed in dictMetadataFields get a lookup button and
                                // a lost-focus handler that hides the popup.
                                items[iTextControls] = new QueryBuilderCriteriaControl(captionData.strCaption);
                                if (dictMetadataFields.ContainsKey(
                                        (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)attrID))
                                {
                                    items[iTextControls].LookupButtonEnabled = true;
                                    items[iTextControls].QueryBuilderLostFocus +=
                                        new EventHandler(QueryBuilderControl_LostFocus);
                                }
                                this.items[iTextControls].TextBoxTextChanged +=
                                    new EventHandler(this.DetailedSearchControl_TextBoxTextChanged);

                                 
                                this.items[iTextControls].AttributeId =
                                    (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)attrID;
                                this.items[iTextControls].LookupClicked +=
                                    new EventHandler(this.DetailedSearchControl_LookupClicked);
                                this.items[iTextControls].KeyboardShortCutClicked +=
                                    new EventHandler(this.QueryBuilderControl_KeyboardShortCutClicked);
                                this.items[iTextControls].Enter += new EventHandler(this.QueryBuilderControl_GotFocus);
                                this.items[iTextControls].ExpandQueryBuilderEvent +=
                                    new EventHandler(this.QueryBuilderControl_ExpandQueryBuilderEvent);

                                this.items[iTextControls].EnterKeyPressed +=
                                    new EventHandler(
                                        this.QueryBuilderControl_EnterKeyPressed);

                                  iTextControls++;
                            }

                        }
                }

                // These totals bound the matching loops in UpdateTextBoxesIfRequired.
                numberOfComboControls = iCombo;

                numberOfTextControls = iTextControls;

                if (selectedFields != null)
                {

                    // Fresh counters walk the arrays in the order the first pass filled them.
                    iTextControls = 0;
                    iCombo = 0;
                    foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID in selectedFields.Keys)
                    {
                        if (attrID == ShowAttributeId)
                        {
                            flowLayoutPanel1.Controls.Add(showComboBox);
                        }

                        else if (attrID == ScopeAttributeId)
                        {
                            flowLayoutPanel1.Controls.Add(this.scopeCriteria);
 
                        }
                        else
                        {
                            CaptionDataType captionData = selectedFields[attrID];
                            // The | operator evaluates both comparisons and gives the same result
                            // as ||. The test must match the first pass's data-type split exactly,
                            // or iCombo and iTextControls would drift away from the array
                            // contents.
                            if ((captionData.lDataType == WSCaptions.CaptionDataTypes.DataType_DATE) |
                                (captionData.lDataType == WSCaptions.CaptionDataTypes.DataType_BOOL))
                            {
                                flowLayoutPanel1.Controls.Add(this.ComboBoxitems[iCombo]);
                                iCombo++;
                            }
                            else
                            {
                                flowLayoutPanel1.Controls.Add(items[iTextControls]);
                                iTextControls++;
                            }

                        }

                    }
                }

                    // Each control's width comes from the column arithmetic of its kind. The type
                    // control, criteria fields and combo boxes are each measured on a new instance
                    // of that kind.
                    foreach (Control c in flowLayoutPanel1.Controls)
                    {
                        if (c is QueryBuilderTypeControl)
                        {
                            c.Width = GetPreferredWidthForTypeItem();
                        }
                        else if (c is QueryBuilderCriteriaControl)
                            c.Width = GetPreferredWidthForItem();
                        else if (c is QueryBuilderComboBox)
                        {
                            c.Width = GetPreferredWidthForComboItem();
                        }
                    }
                    // The panel's minimum width is the first control's minimum width plus 25, and
                    // the first control is the type control added above.
                    Size controlsSize = flowLayoutPanel1.MinimumSize;
                    controlsSize.Width = flowLayoutPanel1.Controls[0].MinimumSize.Width + 25;
                    flowLayoutPanel1.MinimumSize = controlsSize;

                    if (flowLayoutPanel1.Controls.Count == 0)
                        return;
                    // The control's height becomes the bottom of the last panel control plus 10.
                    // For example, a last control at Y 90 that is 30 high gives 130.
                    // SizeChangedEvent then tells the host the new width and height.
                    Control ctrl = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                    if (ctrl != null)
                    {
                        int height = ctrl.Location.Y;
                        height += ctrl.Height + 10;
                        this.Height = height;
                    }
                    if (SizeChangedEvent != null)
                    {
                        QueryBuilderSizeArgs args =
                            new QueryBuilderSizeArgs(this.Width, this.Height);
                        SizeChangedEvent(this, args);

                    }

                    typeCtrl.SelectedViewType = Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT;

            }
            catch
            {


            }

        }

        /// <summary>
        /// Prefers a copy in CustomConfiguration under the install root. Language file names such
        /// as fr\QSKeywords_fr.xml lose their first three characters, the language folder, so the
        /// custom copy is looked for directly as CustomConfiguration\QSKeywords_fr.xml. The
        /// fallback path under the install root keeps the sub-folder. The custom copy is used only
        /// if it can be opened for reading.
        /// </summary>
        private string GetCustomizedOrDefaultPath(string strKeywordFileName)
        {
            string strPath = m_InstallRootPath;
            string strCustomFilePath = System.IO.Path.Combine(strPath, CustomConfigFileDirectory);
            if (strKeywordFileName.Contains("\\QSKeywords_"))
                strCustomFilePath = System.IO.Path.Combine(strCustomFilePath, strKeywordFileName.Substring(3));
            else
                strCustomFilePath = System.IO.Path.Combine(strCustomFilePath, strKeywordFileName);
            if (DoesCustomConfigFileExist(strCustomFilePath))
            {
                strPath = strCustomFilePath;
            }
            else
            {
                strPath = System.IO.Path.Combine(strPath, strKeywordFileName);
            }
            return strPath;
        }

        /// <summary>
        /// Returns the text of the first child of the first keyword whose attributeId matches
        /// ShowAttributeId. The // steps let DocumentCaptions sit anywhere below Keywords and the
        /// keyword anywhere below DocumentCaptions. The result is empty when the file, the keyword
        /// or its child is missing, or when loading throws.
        /// </summary>
        private string GetShowCaption()
        {
            string strReturnValue = "";
            try
            {
                //Read from the file
                 string strPath = GetCustomizedOrDefaultPath(strKeywordFileName);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                XmlReader reader = XmlReader.Create(strPath, settings);
                if (reader == null)
                    return strReturnValue;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);


                string path = "/Keywords//DocumentCaptions//keyword[@attributeId= '2003']";


                XmlNodeList nodes = null;

                nodes = xmlDoc.SelectNodes(path);

                if (nodes == null || nodes.Count == 0)
                    return strReturnValue;
                if (nodes[0].ChildNodes.Count == 0)
                    return strReturnValue;
                strReturnValue = nodes[0].ChildNodes[0].InnerText;
                reader.Close();


            }
            catch
            {
            }

            return strReturnValue;
        }

        /// <summary>
        /// Same lookup as GetShowCaption, but for the keyword whose attributeId matches
        /// ScopeAttributeId. RefreshView and RefreshCaptions call it each time, so edits to the
        /// file show up at the next rebuild.
        /// </summary>
        private string GetScopeCaption()
        {
           string strReturnValue = "";
            try
            {
                 //Read from the file
                 string strPath = GetCustomizedOrDefaultPath(strKeywordFileName);
                 
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                XmlReader reader = XmlReader.Create(strPath, settings);
                if (reader == null)
                    return strReturnValue;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);


                string path = "/Keywords//DocumentCaptions//keyword[@attributeId= '2002']";


                XmlNodeList nodes = null;

                nodes = xmlDoc.SelectNodes(path);

                if (nodes == null || nodes.Count == 0)
                    return strReturnValue;
                if (nodes[0].ChildNodes.Count == 0)
                    return strReturnValue;
                strReturnValue = nodes[0].ChildNodes[0].InnerText;
                reader.Close();


            }
            catch
            {
            }

            return strReturnValue;
        }

        /// <summary>
        /// Attached only to fields that have a lookup button. Leaving such a field closes any open
        /// suggestion list.
        /// </summary>
        void QueryBuilderControl_LostFocus(object sender, EventArgs e)
        {
            // hide the autocomplete popup
            try
            {
                HideList();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Leaving the scope field closes its suggestion list in the same way.
        /// </summary>
        void scopeCriteria_LostFocus(object sender, EventArgs e)
        {
            // hide the autocomplete popup
            try
            {
                HideList();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Passes Enter in the scope field on as this control's EnterKeyPressed, so the host always
        /// sees this control as the sender.
        /// </summary>
        void scopeCriteria_EnterKeyPressed(object sender, EventArgs e)
        {
            try
            {
                if (EnterKeyPressed != null)
                {
                    EnterKeyPressed(this, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raises this control's ExpandQueryBuilderEvent when the scope field raises its own.
        /// </summary>
        void scopeCriteria_ExpandQueryBuilderEvent(object sender, EventArgs e)
        {
            try
            {
                if (ExpandQueryBuilderEvent != null)
                {
                    ExpandQueryBuilderEvent(this, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records the scope focus value, not ScopeAttributeId, because SetFocustoCorrectControl
        /// handles the scope field by that value.
        /// </summary>
        void scopeCriteria_Enter(object sender, EventArgs e)
        {
            focusedAttrId = ScopeFocusAttributeId;
        }

        /// <summary>
        /// The scope field's keyboard shortcut opens the same browse dialog as its lookup button.
        /// </summary>
        void scopeCriteria_KeyboardShortCutClicked(object sender, EventArgs e)
        {
            try
            {
                scopeCriteria_LookupClicked(sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a modal browse dialog limited to the six object types, then puts the first picked
        /// object into the scope field. The chosen object becomes CommonData.SCOPEOBJECT, is
        /// inserted with its name and a context name (server, workspace or database), is recorded
        /// in the scope history, and the query is rebuilt. bCanShutDown is false while the dialog
        /// is open.
        /// </summary>
        void scopeCriteria_LookupClicked(object sender, EventArgs e)
        {
            try
            {
                IContextItems WSContextItems1 = new ContextItemsClass();
                Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass imanBrowseCommand = new IManBrowseCmdClass();
                System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper> dispWrapSessions = new System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper>();
                System.Runtime.InteropServices.DispatchWrapper[] dispElements = null;
                // The session is wrapped in a DispatchWrapper so COM interop passes it as an
                // IDispatch. The list always holds this one session, so the array has one element.
                dispWrapSessions.Add(new System.Runtime.InteropServices.DispatchWrapper(session));
                if (dispWrapSessions.Count > 0)
                {
                    dispElements = new System.Runtime.InteropServices.DispatchWrapper[dispWrapSessions.Count];
                    dispWrapSessions.CopyTo(dispElements);
                }
                WSContextItems1.Add("SelectedNRTSessions", dispElements);
                WSContextItems1.Add("IManExt.Refresh", false);
                int[] intArray1 = { ObjectTypeWorkspace,
                                      ObjectTypeFolderShortcut,
                                      ObjectTypeFolder,
                                      ObjectTypeTab,
                                      ObjectTypeDocumentFolder,
                                      ObjectTypeDatabase };
                WSContextItems1.Add(WSContextItems.g_bstrSelectableObjectTypes, intArray1);
                WSContextItems1.Add(WSContextItems.g_bstrWindowTitle, "Choose Folder/Workspace/Database");
                WSContextItems1.Add("IManExt2.MultiFileSelection", false);
                imanBrowseCommand.Initialize(WSContextItems1 as ContextItems);
                bCanShutDown = false;
                imanBrowseCommand.Execute();
                Object[] selectedObjects = (Object[])WSContextItems1.Item(WSContextItems.g_bstrSelectedObjects);
                if (selectedObjects != null)
                {

                    // Raised for the whole insert, so the field's text change does not start
                    // autocomplete while the object is written.
                    bHandled = true;
                    // Only the first selected object is used, and multiple selection is switched
                    // off above.
                    Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject = selectedObjects[0] as Com.Jaldenex.WorkSite.weldaVo.IManObject;
                    if (imanObject != null)
                    {
                        // An object whose type code is none of the six constants is ignored, and
                        // the field is left unchanged.
                        int objectType = (int)imanObject.ObjectType.ObjectType;
                        switch (objectType)
                        {
                            case ObjectTypeDatabase:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManDatabase db = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                                    if (db != null)
                                    {
                                        Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = imanObject;
                                        this.scopeCriteria.InsertObject("Criteriadb", db.Name, session.ServerName);
                                        Jaldenex.Worksite.Common.CommonData.AddScopeToRegistryKey(imanObject);
                                        this.scopeCriteria_TextBoxTextChanged(sender, e);
                                    }
                                }
                                break;
                            case ObjectTypeTab:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManTab tab = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                                    if (tab != null)
                                    {
                                        Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = imanObject;
                                        scopeCriteria.InsertObject("Criteriatab", tab.Name, tab.Workspace.Name);
                                        Jaldenex.Worksite.Common.CommonData.AddScopeToRegistryKey(imanObject);
                                        this.scopeCriteria_TextBoxTextChanged(sender, e);
                                    }
                                }
                                break;
                            case ObjectTypeDocumentFolder:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                                    if (docFolder != null)
                                    {
                                        Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = imanObject;
                                        scopeCriteria.InsertObject("CriteriaDocFolder", docFolder.Name, docFolder.Database.Name);
                                        Jaldenex.Worksite.Common.CommonData.AddScopeToRegistryKey(imanObject);
                                        this.scopeCriteria_TextBoxTextChanged(sender, e);
                                    }
                                }
                                break;
                            case ObjectTypeFolder:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                    if (folder != null)
                                    {
                                        Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = imanObject;
                                        scopeCriteria.InsertObject("CriteriaFolder", folder.Name, folder.Workspace.Name);
                                        Jaldenex.Worksite.Common.CommonData.AddScopeToRegistryKey(imanObject);
                                        this.scopeCriteria_TextBoxTextChanged(sender, e);
                                    }
                                }
                                break;
                            case ObjectTypeWorkspace:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace ws = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                    if (ws != null)
                                    {
                                        Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = imanObject;
                                        scopeCriteria.InsertObject("Criteriaworkspace", ws.Name, ws.Database.Name);
                                        Jaldenex.Worksite.Common.CommonData.AddScopeToRegistryKey(imanObject);
                                        this.scopeCriteria_TextBoxTextChanged(sender, e);
                                    }
                                 }
                                break;
                            case ObjectTypeFolderShortcut:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut shortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                                    if (shortcut != null)
                                    {
                                        // A shortcut is shown as the folder it resolves to, with
                                        // that folder's workspace name, or its database name when
                                        // it has no workspace. SCOPEOBJECT still holds the
                                        // shortcut itself.
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = shortcut.Resolve();
                                        if (folder != null)
                                        {
                                            Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = imanObject;
                                            if (folder.Workspace != null)
                                            {
                                                scopeCriteria.InsertObject("CriteriaFolder", folder.Name, folder.Workspace.Name);
                                            }
                                            else
                                            {
                                                scopeCriteria.InsertObject("CriteriaFolder", folder.Name, folder.Database.Name);
                                            }
                                            Jaldenex.Worksite.Common.CommonData.AddScopeToRegistryKey(imanObject);
                                            this.scopeCriteria_TextBoxTextChanged(sender, e);

                                        }
                                    }
                                }
                                break;

                        }
                        bHandled = false;
                    }
                }
                // Gives focus back to the text box of the field whose button opened the dialog.
                QueryBuilderCriteriaControl ctrl = sender as QueryBuilderCriteriaControl;
                if (ctrl != null)
                {
                    ctrl.SetTextBoxFocus();
                }
                bCanShutDown = true;
            }
            catch
            {
                bHandled = false;
                bCanShutDown = true;
            }
        }

        /// <summary>
        /// Marks the change as coming from the scope field before the shared handler runs, so that
        /// a list pick is inserted as a scope object.
        /// </summary>
        void scopeCriteria_TextBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.bScopeControl = true;
                this.DetailedSearchControl_TextBoxTextChanged(sender, e);
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Enter in an ordinary field or combo box is passed on with this control as the sender.
        /// </summary>
        void QueryBuilderControl_EnterKeyPressed(object sender, EventArgs e)
        {
            try
            {
                if (EnterKeyPressed != null)
                {
                    EnterKeyPressed(this, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter in the show box is passed on in the same way.
        /// </summary>
        void showComboBox_EnterKeyPressed(object sender, EventArgs e)
        {
            try
            {
                if (EnterKeyPressed != null)
                {
                    EnterKeyPressed(this, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter in the type control is passed on in the same way.
        /// </summary>
        void typeCtrl_EnterKeyPressed(object sender, EventArgs e)
        {
            try
            {
                if (EnterKeyPressed != null)
                {
                    EnterKeyPressed(this, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records the show focus value, which SetFocustoCorrectControl uses to focus showComboBox.
        /// </summary>
        void showComboBox_Enter(object sender, EventArgs e)
        {
            focusedAttrId = ShowFocusAttributeId;
        }

        /// <summary>
        /// Raises this control's ExpandQueryBuilderEvent when the show box raises its own.
        /// </summary>
        void showComboBox_ExpandQueryBuilderEvent(object sender, EventArgs e)
        {
            try
            {
                if (ExpandQueryBuilderEvent != null)
                {
                    ExpandQueryBuilderEvent(this, e);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// A change of the show value rebuilds the query. The sender is not a criteria field, so no
        /// autocomplete runs.
        /// </summary>
        void showComboBox_ComboBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.DetailedSearchControl_TextBoxTextChanged(sender, e);
            }
            catch 
            {
            }

        }

        /// <summary>
        /// Raised with this control as sender whenever a field, the type control, the show box or
        /// the scope field raises its own ExpandQueryBuilderEvent.
        /// </summary>
        public event EventHandler ExpandQueryBuilderEvent;

        void QueryBuilderControl_ExpandQueryBuilderEvent(object sender, EventArgs e)
        {
            try
            {
                if (ExpandQueryBuilderEvent != null)
                {
                    ExpandQueryBuilderEvent(this,e);
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// The sender is the type control, not a criteria field, so the shared handler skips
        /// autocomplete and only rebuilds the query.
        /// </summary>
        void typeCtrl_ComboBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.DetailedSearchControl_TextBoxTextChanged(sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Date and boolean combo boxes likewise only trigger a query rebuild.
        /// </summary>
        void QueryBuilderControl_ComboBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.DetailedSearchControl_TextBoxTextChanged(sender, e);
            }
            catch { }

        }

        /// <summary>
        /// Records the combo box's attribute id so SetFocustoCorrectControl can return to it.
        /// </summary>
        void QueryBuilderControlCombo_Enter(object sender, EventArgs e)
        { 
            QueryBuilderComboBox ctrl =(QueryBuilderComboBox)sender;
            if (ctrl != null)
            {
                focusedAttrId = ctrl.AttributeId;
            }
            
        }

        /// <summary>
        /// Records the text field's attribute id for SetFocustoCorrectControl.
        /// </summary>
        void QueryBuilderControl_GotFocus(object sender, EventArgs e)
        {
            QueryBuilderCriteriaControl ctrl = (QueryBuilderCriteriaControl)sender;
            if (ctrl != null)
            {
                focusedAttrId = ctrl.AttributeId;
            }
        }

        /// <summary>
        /// Records imProfileType, which SetFocustoCorrectControl maps back to the type control.
        /// </summary>
        void typeCtrl_GotFocus(object sender, EventArgs e)
        {
            QueryBuilderTypeControl ctrl = (QueryBuilderTypeControl)sender;
            if(ctrl!=null)
            {
                focusedAttrId = Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType;
            }
        }

        /// <summary>
        /// This is to calcule the width taken up for each of the combo box item
        /// </summary>
        /// <returns></returns>
        private int GetPreferredWidthForComboItem()
        {
            // Builds a throwaway combo box only to read its default and minimum widths. If the
            // panel fits at least one default-width item, it is split into as many equal columns
            // as fit, minus 10 pixels: a 620-pixel panel and 200-pixel items give 3 columns of
            // 196. Otherwise columns are counted by minimum width. A panel narrower than one
            // minimum width gets exactly that minimum width.
            int i = 0;

            try
            {

                int flowWidth = flowLayoutPanel1.Width;
                QueryBuilderComboBox cont = new QueryBuilderComboBox(false, false);
                int itemWidth = cont.Width;
                if (flowWidth >= itemWidth)
                {
                    int noOfColumns = flowWidth / itemWidth;
                    i = (flowWidth / noOfColumns) - 10;
                }
                else
                {
                    int noOfColumnsRequired = flowWidth / cont.MinimumSize.Width;
                    if (noOfColumnsRequired < 1)
                        i = cont.MinimumSize.Width;
                    else
                        i = (flowWidth / noOfColumnsRequired) - 10;

                }
            }
            catch
            {
            }
            return i;
        }

        /// <summary>
        /// Calculates the width that the Type Control Will take up.
        /// </summary>
        /// <returns></returns>
        private int GetPreferredWidthForTypeItem()
        {
            // Same column arithmetic as GetPreferredWidthForComboItem, measured on a new type
            // control.
            int i = 0;
            try
            {
                int flowWidth = flowLayoutPanel1.Width;
                QueryBuilderTypeControl cont = new QueryBuilderTypeControl();
                int itemWidth = cont.Width;
                if (flowWidth >= itemWidth)
                {
                    int noOfColumns = flowWidth / itemWidth;
                    i = (flowWidth / noOfColumns) - 10;
                }
                else
                {
                    int noOfColumnsRequired = flowWidth / cont.MinimumSize.Width;
                    if (noOfColumnsRequired < 1)
                        i = cont.MinimumSize.Width;
                    else
                        i = (flowWidth / noOfColumnsRequired) - 10;

                }
            }
            catch
            {
            }
            return i;

        }


        /// <summary>
        /// The width that the other controls might take up on the query builder control.
        /// </summary>
        /// <returns></returns>
        private int GetPreferredWidthForItem()
        {
            // Same column arithmetic again, measured on a new criteria field with an empty
            // caption.
            int i = 0;
            try
            {
                int flowWidth = flowLayoutPanel1.Width;
                QueryBuilderCriteriaControl cont = new QueryBuilderCriteriaControl("");
                int itemWidth = cont.Width;
                if (flowWidth >= itemWidth)
                {
                    int noOfColumns = flowWidth / itemWidth;
                    i = (flowWidth / noOfColumns) - 10;
                }
                else
                {
                    int noOfColumnsRequired = flowWidth / cont.MinimumSize.Width;
                    if (noOfColumnsRequired < 1)
                        i = cont.MinimumSize.Width;
                    else
                        i = (flowWidth / noOfColumnsRequired) - 10;

                }
            }
            catch
            { }
            return i;

        }


        /// <summary>
        /// The type control's keyboard shortcut opens the same type lookup as its button.
        /// </summary>
        void typeCtrl_TypeCtrlShortCutKeyPressed(object sender, EventArgs e)
        {
            try
            {
                ctrl_LookupTypeClicked(sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the lookup command registered for the field's attribute and appends the picks to
        /// that field. The attribute comes from the CriteriaArgs, not from the control. Unlike
        /// DetailedSearchControl_LookupClicked, focus is not put back in the text box afterwards.
        /// An attribute missing from dictMetadataFields makes the indexer throw, and the catch ends
        /// the handler with bCanShutDown true.
        /// </summary>
        void QueryBuilderControl_KeyboardShortCutClicked(object sender, EventArgs e)
        {
            try
            {
                QueryBuilderCriteriaControl queryBuilderCtrl = (QueryBuilderCriteriaControl)sender;
                if (queryBuilderCtrl == null)
                    return;
                Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID profileAttributeID = ((CriteriaArgs)e).AttributeId;
                string strDictValue = dictMetadataFields[profileAttributeID];
                
                if (strDictValue == null)
                    return;

                ICommand iSelectCmd = (ICommand)COMCreateObject(strDictValue);
                ContextItems contextItems = new ContextItemsClass();
                contextItems.Add("IManExt.CallingObject", this);
                contextItems.Add("IManExt.SelectionDlg.Object", session.PreferredDatabase);
                contextItems.Add("IManExt.SelectionDlg.MultipleSelection", true);
                contextItems.Add("IManExt.SelectionDlg.SearchCriteria", true);
                contextItems.Add("IManExt.SelectionDlg.ShowEnabledOnly", false);
                // Subclass, Custom2 and Custom30 lookups receive the current value of their parent
                // field (Class, Custom1 and Custom29 respectively) as the ParentAlias context
                // item.
                if (profileAttributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileSubclass)
                {
                    SetClass(contextItems);
                }
                else if(profileAttributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom2)
                {
                    SetClient(contextItems);
                }
                else if (profileAttributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom30)
                {
                    SetPractice(contextItems);
                }
                try
                {
                    // A missing role entry throws, and the inner catch leaves the dialog
                    // unrestricted. Values are passed only for writable entries.
                    CRoleField availValues = (CRoleField)dictRoles[profileAttributeID];
                    if (availValues != null && availValues.rwFlag)
                    {
                        String[] values = new String[availValues.values.Count];
                        for (int i = 0; i < availValues.values.Count; i++)
                            values[i] = (String)availValues.values[i];

                        contextItems.Add("IManExt.SelectionDlg.RestrictToItems", values);
                    }
                }
                catch
                {

                }
                if (iSelectCmd != null)
                {
                    iSelectCmd.Initialize(contextItems);
                    iSelectCmd.Update();
                    if (iSelectCmd.Status != (int)CommandStatus.nrActiveCommand)
                        return;

                    bCanShutDown = false;
                    iSelectCmd.Execute();

                    // Appends the returned string with one ';' separator and turns its commas into
                    // ';'. For example, "smith" with "JONES,BROWN" returned becomes
                    // "smith;JONES;BROWN", and a trailing ';' already present is not doubled.
                    if ((bool)contextItems.Item("IManExt.Refresh"))
                    {

                        string strReplace = (string)contextItems.Item("IManExt.SelectedString");
                        if (queryBuilderCtrl.Value.Length > 0)
                        {
                            if (queryBuilderCtrl.Value[queryBuilderCtrl.Value.Length - 1] != ';')
                            {
                                queryBuilderCtrl.Value += ";";
                            }
                            strReplace = strReplace.Replace(',', ';');
                            queryBuilderCtrl.Value += strReplace;
                        }
                        else
                        {
                            strReplace = strReplace.Replace(',', ';');
                            queryBuilderCtrl.Value = strReplace;
                        }
                        // Every selected object is recorded under the field's attribute, so it
                        // appears in that field's suggestions later.
                        Object[] selectedObjects = (Object[])contextItems.Item("IManExt.SelectionDlg.SelectedObjects");

                        for (int index = 0; index < selectedObjects.GetLength(0); index++)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject = (Com.Jaldenex.WorkSite.weldaVo.IManObject)selectedObjects[index];
                            if (imanObject != null)
                            {
                                CommonData.AddToAutoCompleteRegistry(profileAttributeID, imanObject);
                            }

                        }
                    }
                }

                bCanShutDown = true;
            }
            catch
            {
                bCanShutDown = true;
            }
        }

        /// <summary>
        /// Handles the lookup button. It builds the same selection dialog, parent alias and role
        /// restriction as the keyboard shortcut handler and appends the picks the same way. The
        /// difference is that it gives focus back to the field's text box at the end.
        /// </summary>
        void DetailedSearchControl_LookupClicked(object sender, EventArgs e)
        {
            try
            {
                QueryBuilderCriteriaControl queryBuilderCtrl = (QueryBuilderCriteriaControl)sender;
                if (queryBuilderCtrl == null)
                    return;
                Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID profileAttributeID = ((CriteriaArgs)e).AttributeId;
                string strDictValue = dictMetadataFields[(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)profileAttributeID];
                ICommand iSelectCmd = (ICommand)COMCreateObject(strDictValue);
                ContextItems contextItems = new ContextItemsClass();
                contextItems.Add("IManExt.CallingObject", this);
                contextItems.Add("IManExt.SelectionDlg.Object", session.PreferredDatabase);
                contextItems.Add("IManExt.SelectionDlg.MultipleSelection", true);
                contextItems.Add("IManExt.SelectionDlg.SearchCriteria", true);
                contextItems.Add("IManExt.SelectionDlg.ShowEnabledOnly", false);
                if (profileAttributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileSubclass)
                {
                    SetClass(contextItems);
                }
                else if (profileAttributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom2)
                {
                    SetClient(contextItems);
                }
                else if (profileAttributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom30)
                {
                    SetPractice(contextItems);
                }
                try
                {
                    CRoleField availValues = (CRoleField)dictRoles[profileAttributeID];
                    if (availValues != null && availValues.rwFlag)
                    {
                        String[] values = new String[availValues.values.Count];
                        for (int i = 0; i < availValues.values.Count; i++)
                            values[i] = (String)availValues.values[i];

                        contextItems.Add("IManExt.SelectionDlg.RestrictToItems", values);
                    }
                }
                catch
                {

                }
                if (iSelectCmd != null)
                {
                    iSelectCmd.Initialize(contextItems);
                    iSelectCmd.Update();
                    if (iSelectCmd.Status != (int)CommandStatus.nrActiveCommand)
                        return;

                    bCanShutDown = false;
                    iSelectCmd.Execute();

                    if ((bool)contextItems.Item("IManExt.Refresh"))
                    {

                        string strReplace = (string)contextItems.Item("IManExt.SelectedString");
                        if (queryBuilderCtrl.Value.Length > 0)
                        {
                            if (queryBuilderCtrl.Value[queryBuilderCtrl.Value.Length - 1] != ';')
                            {
                                queryBuilderCtrl.Value += ";";
                            }
                            strReplace = strReplace.Replace(',', ';');
                            queryBuilderCtrl.Value += strReplace;
                        }
                        else
                        {
                            strReplace = strReplace.Replace(',', ';');
                            queryBuilderCtrl.Value = strReplace;
                        }
                        Object[] selectedObjects = (Object[])contextItems.Item("IManExt.SelectionDlg.SelectedObjects");

                        for (int index = 0; index < selectedObjects.GetLength(0); index++)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject = (Com.Jaldenex.WorkSite.weldaVo.IManObject)selectedObjects[index];
                            if (imanObject != null)
                            {
                                CommonData.AddToAutoCompleteRegistry(profileAttributeID, imanObject);
                            }

                        }
                    }
                }
                // Runs even when the command was not active, apart from the early return, so the
                // caret is back in the field after the dialog.
                if (queryBuilderCtrl != null)
                {
                    queryBuilderCtrl.SetTextBoxFocus();
                }

                bCanShutDown = true;
            }
            catch
            {
                bCanShutDown = true;
            }
        }

        /// <summary>
        /// Scans items in slot order for the first field with imProfileCustom29 and passes its text
        /// as ParentAlias. An empty text, or no such field, adds nothing.
        /// </summary>
        private void SetPractice(ContextItems cntItems)
        {
            try
            {
                string strParentAlias = string.Empty;
                for (int index = 0; index < items.GetLength(0); index++)
                {

                    QueryBuilderCriteriaControl item = items[index];
                    if (item.AttributeId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom29)
                    {
                        strParentAlias = item.Value;
                        break;
                    }
                }
                if (strParentAlias.Length > 0)
                {
                    cntItems.Add("IManExt.SelectionDlg.ParentAlias", strParentAlias);

                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Same scan for imProfileCustom1, the parent of Custom2 lookups.
        /// </summary>
        private void SetClient(ContextItems cntItems)
        {
            try
            {
                string strParentAlias = string.Empty;
                for (int index = 0; index < items.GetLength(0); index++)
                {

                    QueryBuilderCriteriaControl item = items[index];
                    if (item.AttributeId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileCustom1)
                    {
                        strParentAlias = item.Value;
                        break;
                    }
                }
                if (strParentAlias.Length > 0)
                {
                    cntItems.Add("IManExt.SelectionDlg.ParentAlias", strParentAlias);

                }
            }
            catch
            {
                        }
        }
        /// <summary>
        /// Same scan for imProfileClass, the parent of Subclass lookups.
        /// </summary>
        private void SetClass(ContextItems cntItems)
                    {
            try
            {
                string strParentAlias = string.Empty;
                for (int index = 0; index < items.GetLength(0); index++)
                {

                    QueryBuilderCriteriaControl item = items[index];
                    if (item.AttributeId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileClass)
                    {
                        strParentAlias = item.Value;
                        break;
                    }
                }
                if (strParentAlias.Length > 0)
                {
                    cntItems.Add("IManExt.SelectionDlg.ParentAlias", strParentAlias);

                }
            }
            catch
            {
                        }
        }

        /// <summary>
        /// Resolves a ProgID to a COM type and creates an instance. It returns null when the ProgID
        /// is unknown or creation throws, and the lookup handlers test for that null before using
        /// the command.
        /// </summary>
        public object COMCreateObject(string sProgID)
        {
            try
            {
                Type type = Type.GetTypeFromProgID(sProgID);
                if (type != null)
                {
                    return Activator.CreateInstance(type);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Left-clicking an entry selects it and applies it at once. Finding the entry by its
        /// rectangle avoids depending on the list's own selection, which may not have changed yet
        /// during MouseDown.
        /// </summary>
        void autoCompleteListBox_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    for (int i = 0; i < autoCompleteListBox.Items.Count; i++)
                    {
                        if (autoCompleteListBox.GetItemRectangle(i).Contains(e.X, e.Y))
                        {
                            autoCompleteListBox.SelectedIndex = i;
                            SelectCurrentItem();
                        }
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns the last non-space character before the caret in the current popup field. It
        /// returns '@' when there is none, when the caret is at the start, or when no field is
        /// current. For "smith; " with the caret at the end, it skips the space and returns ';'.
        /// </summary>
        char GetLastFoundChar()
        {
            char chLastFoundChar = '@';
            try
            {
                if (currentCriteriaControl != null && currentCriteriaControl.CriteriaBox != null)
                {
                    QueryRichTextBox richTxt = currentCriteriaControl.CriteriaBox;
                    int begin = richTxt.SelectionStart - 1;

                    while (begin >= 0 && richTxt.Text[begin] == ' ')
                    {
                        begin--;
                    }
                    if (begin >= 0)
                    {
                        chLastFoundChar = richTxt.Text[begin];
                    }
                }

            }
            catch
            {
            }
            return chLastFoundChar;
        }
        /// <summary>
        /// Applies the highlighted entry to the current field and hides the popup. An entry
        /// containing '&lt;' is a name&lt;description&gt; object entry, and ReplaceText inserts it
        /// differently. Nothing happens when no entry is selected.
        /// </summary>
        protected virtual void SelectCurrentItem()
        {
            try
            {
                if (autoCompleteListBox.SelectedIndex == -1)
                {
                    return;
                }

                if (autoCompleteListBox.SelectedItem != null)
                {
                    // select the highlighted item and set its' text to
                    // the current word on the textbox
                    bool bObject = false;
                    string[] strItems = autoCompleteListBox.SelectedItem.ToString().Split('<');
                    if (strItems.GetLength(0) > 1)
                    {
                        bObject = true;
                    }
                    ReplaceText(autoCompleteListBox.SelectedItem.ToString(), bObject);
                }
                else
                {
                   // try getting the selecteditem from the items array
                    string strItem = autoCompleteListBox.Items[autoCompleteListBox.SelectedIndex].ToString();
                    bool bObject = false;
                    string[] strItems = strItem.Split('<');
                    if (strItems.GetLength(0) > 1)
                    {
                        bObject = true;
                    }
                    ReplaceText(strItem, bObject);
                }

                HideList();


            }
            catch 
            {
            }
        }

        /// <summary>
        /// Returns, lowercased, the part of the selected entry beyond the typed match text. Object
        /// entries are first cut at '&lt;'. With match "jo" and entry "Jones" it returns "nes"; an
        /// entry no longer than the match gives an empty result.
        /// </summary>
        private StringBuilder GetRestOfCharacter(bool bObject)
        {
            StringBuilder sbRetStr = new StringBuilder();
            try
            {
                string strItem = string.Empty;
                if (autoCompleteListBox.SelectedItem != null)
                {
                    strItem = autoCompleteListBox.SelectedItem.ToString();
                }
                else
                {
                    strItem = autoCompleteListBox.Items[autoCompleteListBox.SelectedIndex].ToString();
                }
                
                if (bObject)
                {
                    string[] strItems = strItem.Split('<');
                    if (strItems.GetLength(0) > 1)
                    {
                        strItem = strItems[0];
                        
                    }
                   
                }

                for (int i = strMatchText.Length; i < strItem.Length; i++)
                {
                    sbRetStr.Append(strItem[i].ToString().ToLower());
                }
            }
            catch 
            {
            }
            return sbRetStr;
        }

        /// <summary>
        /// Writes the chosen entry into the current field. Scope entries become a single inserted
        /// object, and other entries replace the word being typed inside the ';'-separated value
        /// list. bHandled is raised around each write, so the write does not start autocomplete
        /// again.
        /// </summary>
        private void ReplaceText(string replaceText, bool bObject)
        {
            try
            {
                // Scope branch. The full display text is the key into hashDisplayMoniker, and the
                // object found there becomes CommonData.SCOPEOBJECT. The field is then emptied and
                // one object is inserted: its first text is the part before '<' and its second the
                // part between '<' and the last character, so "Matters<Finance>" gives "Matters"
                // and "Finance".
                if (bScopeControl)
                {
                    if (currentCriteriaControl == null ||
                currentCriteriaControl.CriteriaBox == null)
                        return;

                    QueryRichTextBox textBox = currentCriteriaControl.CriteriaBox;
                    bHandled = true;
                    Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT = (Com.Jaldenex.WorkSite.weldaVo.IManObject)hashDisplayMoniker[replaceText];
                    textBox.Text = string.Empty;

                    int begin = textBox.SelectionStart-1;

                    while (begin >= 0 && textBox.Text[begin] != ';')
                    {
                        begin--;
                    }


                    string[] strItems = replaceText.Split('<');
                    string strTempDispMoniker = string.Empty;
                    string strTempMoniker = string.Empty;
                    if (strItems.GetLength(0) > 1)
                    {
                        strTempDispMoniker = strItems[0];
                        strTempMoniker = strItems[1].Substring(0,strItems[1].Length-1);
                        
                    }
                   
                   
                    currentCriteriaControl.CriteriaBox.InsertObject("queryBuilderObject", strTempDispMoniker, strTempMoniker,true,true,false,false);
                   

                    textBox.SelectionStart = textBox.Text.Length;
                    begin++;
                    bHandled = false;
                    bScopeControl = false;
                }
                else
                {


                    if (currentCriteriaControl == null ||
                         currentCriteriaControl.CriteriaBox == null)
                        return;

                    QueryRichTextBox textBox = currentCriteriaControl.CriteriaBox;


                    // Finds the start of the value under the caret. It walks back to the nearest
                    // ';' without testing index 0, keeps everything before it, adds the ';' back
                    // along with any following spaces, then skips the typed match text.
                    int begin = textBox.SelectionStart - 1;

                    StringBuilder sb = new StringBuilder();
                    bool bFlag = false;

                    while (begin > 0 && textBox.Text[begin] != ';')
                    {
                        begin--;
                    }
                    if (begin > 0 && textBox.Text[begin] == ';')
                    {
                        bFlag = true;
                    }
                    for (int index = 0; index < begin; index++)
                    {
                        sb.Append(textBox.Text[index]);
                    }

                    if (bFlag)
                    {
                        sb.Append(";");
                        begin++;
                    }


                    while (textBox.Text[begin] == ' ')
                    {
                        sb.Append(" ");
                        begin++;
                    }

                    // For "smith;jo" with the caret at 8, match "jo" and entry "Jones": the walk
                    // stops at the ';' at 5 and "smith;" is kept. begin moves to 6 and then past
                    // "jo" to 8, "jones" is appended, and nothing follows, giving "smith;jones".
                    // nLength, here 11, is added to SelectionStart. Plain entries are always
                    // inserted lowercased.
                    if (!bObject)
                    {
                        replaceText = replaceText.ToLower();
                        begin += strMatchText.Length;
                        int nInitial = begin;

                        for (int index = 0; index < replaceText.Length; index++)
                        {
                            sb.Append(replaceText[index]);
                            begin++;
                        }
                        int nLength = sb.ToString().Length;

                        for (int index = nInitial; index < textBox.Text.Length; index++)
                        {
                            sb.Append(textBox.Text[index]);
                        }

                        bHandled = true;
                        textBox.Text = sb.ToString();
                        textBox.SelectionStart += nLength;
                    }
                    else
                    {
                        // Object entries insert only their display part before '<', lowercased and
                        // with any '>' removed, so "Smith<Firm>" enters "smith". The description
                        // part is not written into the field.
                        string[] strItems = replaceText.Split('<');
                        string strTempDispMoniker = string.Empty;
                        if (strItems.GetLength(0) > 1)
                        {
                            strTempDispMoniker = strItems[0];
                        }
                        strTempDispMoniker = strTempDispMoniker.Replace(">", "");
                        strTempDispMoniker = strTempDispMoniker.ToLower();
                        replaceText = replaceText.ToLower();
                        begin += strMatchText.Length;
                        int nInitial = begin;

                        for (int index = 0; index < strTempDispMoniker.Length; index++)
                        {
                            if (replaceText[index] == '<')
                                break;
                            sb.Append(strTempDispMoniker[index]);
                            begin++;
                        }
                        int nLength = sb.ToString().Length;

                        for (int index = nInitial; index < textBox.Text.Length; index++)
                        {
                            sb.Append(textBox.Text[index]);
                        }

                        bHandled = true;
                        textBox.Text = sb.ToString();
                        textBox.SelectionStart += nLength;
                    }



                    bHandled = false;
                }
            }
            catch
            {
                bHandled = false;
            }
        }

        /// <summary>
        /// Up and Down move the popup selection and are consumed even when the popup is hidden.
        /// Escape hides the popup. Tab and Return choose the highlighted entry only while the popup
        /// is visible. For any other key the base result is discarded and false is returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Up:
                        Mode = EntryMode.List;
                        if (autoCompleteListBox.SelectedIndex > 0)
                        {
                            autoCompleteListBox.SelectedIndex--;
                        }
                        return true;
                    case Keys.Down:
                        Mode = EntryMode.List;
                        if (autoCompleteListBox.SelectedIndex < autoCompleteListBox.Items.Count - 1)
                        {
                            autoCompleteListBox.SelectedIndex++;
                        }
                        return true;
                    case Keys.Escape:
                        HideList();
                        return true;
                    case Keys.Tab:
                    case Keys.Return:
                        if (autoCompletePopup.Visible)
                        {
                            SelectCurrentItem();
                            return true;
                        }
                        break;
                    default:
                        base.ProcessCmdKey(ref msg, keyData);
                        break;
                }
            }
            catch 
            {
            }
            return false;
        }

        /// <summary>
        /// Owner-draws the popup list. An item whose state is exactly Selected gets the popup
        /// selection colours; every other item gets the default background and the item's own fore
        /// colour.
        /// </summary>
        void List_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                if (e.State == DrawItemState.Selected)
                {
                    if (e.Index != -1)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(PopupSelectionBackColor),
                            e.Bounds);
                        e.Graphics.DrawString(autoCompleteListBox.Items[e.Index].ToString(), e.Font,
                                              new SolidBrush(PopupSelectionForeColor), e.Bounds, StringFormat.GenericDefault);

                    }

                }
                else
                {
                    if (e.Index != -1)
                    {
                        e.DrawBackground();
                        e.Graphics.DrawString(autoCompleteListBox.Items[e.Index].ToString(), e.Font,
                                              new SolidBrush(e.ForeColor), e.Bounds, StringFormat.GenericDefault);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides whether to show the popup for the field being typed in. The x position of the
        /// last typed character in the text box becomes PopupOffset.X, so the popup opens under the
        /// caret. When the last non-space character before the caret is ';', no new value has begun
        /// and the popup is hidden. Otherwise the match text is updated and the popup is hidden
        /// first, so that ShowList takes its full positioning path.
        /// </summary>
        void AutoComplete(QueryBuilderCriteriaControl criteriaControl)
        {
            try
            {
                // if we don't have any text in the textbox we can't do anything
                QueryRichTextBox textBox = criteriaControl.CriteriaBox;


                if (textBox != null && textBox.Text.Length > 0)
                {
                    int CaretPos = textBox.SelectionStart - 1;

                    Point pt = textBox.GetPositionFromCharIndex(CaretPos);
                    popOffset.X = pt.X;

                    Int32 begin;

                    begin = textBox.SelectionStart;

                    if (begin > 0)
                    {
                        char chLastFoundChar = GetLastFoundChar();
                        if (chLastFoundChar == ';')
                        {
                            HideList();
                        }
                        else
                        {
                            UpdateMatchValue(criteriaControl);
                            autoCompletePopup.Visible = false;
                            ShowList(criteriaControl);
                        }
                    }
                    else
                    {
                        HideList();
                    }


                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Fills valueitems for one attribute. Scope values come from HandleSpecialValues alone.
        /// Every other attribute gets document history first and workspace history second, with one
        /// shared list that stops repeated names.
        /// </summary>
        private void InitializeAutoCompleteValues(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId)
        {
            try
            {
                valueitems.Clear();
                if (HandleSpecialValues(attrId))
                {
                    return;
                }
                ArrayList listValues = new ArrayList();

                AddDocRegValues(attrId, ref listValues);
                AddWSRegValues(attrId, ref listValues);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every value under strAutoCompleteRegKey plus the attribute's sub-key from
        /// WShashAttributeValues. Each stored string is shown whole, but duplicates are judged on
        /// the part before '&lt;' against listValues, which AddDocRegValues filled first. An
        /// attribute with no entry in the table, or with a missing key, adds nothing.
        /// </summary>
        private void AddWSRegValues(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId, 
            ref ArrayList listValues)
        {
            try
            {
                string strAttrName = WShashAttributeValues[attrId] as string;
                if (strAttrName != null)
                {
                    string strPath = strAutoCompleteRegKey;
                    strPath += strAttrName;

                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey(strPath);
                    if (subKey != null)
                    {
                        string[] regValues = subKey.GetValueNames();


                        foreach (string str in regValues)
                        {
                            string strValue = subKey.GetValue(str) as string;
                            string[] strItems = strValue.Split('<');
                            if (!listValues.Contains(strItems[0]))
                            {

                                AutoCompleteEntry entry = new AutoCompleteEntry();
                                entry.DisplayName = strValue;

                                valueitems.Add(entry);
                                listValues.Add(strItems[0]);
                            }
                        }

                        subKey.Close();
                    }

                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every value under strStartAutoCompleteKey plus the attribute's sub-key from
        /// hashAttributeValues. Each value becomes one entry, and the part before '&lt;' goes into
        /// listValues so that the workspace history cannot repeat it.
        /// </summary>
        private void AddDocRegValues(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId, 
            ref ArrayList listValues)
        {
            try
            {
                string strAttrName = hashAttributeValues[attrId] as string;
                if (strAttrName != null)
                {
                    string strPath = strStartAutoCompleteKey;
                    strPath += strAttrName;

                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey(strPath);
                    if (subKey != null)
                    {
                        string[] regValues = subKey.GetValueNames();


                        foreach (string str in regValues)
                        {
                            string strValue = subKey.GetValue(str) as string;
                            string[] strItems = strValue.Split('<');
                            if (!listValues.Contains(strItems[0]))
                            {

                                AutoCompleteEntry entry = new AutoCompleteEntry();
                                entry.DisplayName = strValue;

                                valueitems.Add(entry);
                                listValues.Add(strItems[0]);
                            }
                        }

                        subKey.Close();
                    }

                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Returns false for every attribute except the scope id, which leaves the ordinary
        /// registry reads to the caller. For the scope id it reads two history keys, resolves each
        /// stored value through Session.DMS.GetObjectBySID, and lists each resolvable object as
        /// name&lt;description&gt;, remembering the object per display text in hashDisplayMoniker.
        /// Values that fail to resolve are dropped. Returning true stops the ordinary reads.
        /// </summary>
        private bool  HandleSpecialValues(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId)
        {
            bool bReturnValue = false;
            try
            {
                if (attrId == ScopeAttributeId)
                {
                    ArrayList listValues = new ArrayList();
                    // The int cast is needed because the scope entries were stored under int keys.
                    string strAttrName = (string)hashAttributeValues[(int)ScopeAttributeId];
                    if (strAttrName != null)
                    {
                        string strPath = strAutoCompleteRegKey;
                        strPath += strAttrName;

                        RegistryKey subKey = Registry.CurrentUser.OpenSubKey(strPath);
                        if (subKey != null)
                        {
                            string[] regValues = subKey.GetValueNames();


                            foreach (string str in regValues)
                            {
                                string strValue = subKey.GetValue(str) as string;


                                Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject = null;

                                try
                                {
                                    imanObject = Session.DMS.GetObjectBySID(strValue) as Com.Jaldenex.WorkSite.weldaVo.IManObject;
                                }
                                catch
                                {
                                }
                                if (imanObject != null)
                                {
                                    string strName = string.Empty;
                                    string strDesc = string.Empty;
                                    GetObjectNameDescription(imanObject, out strName, out strDesc);
                                    string strDispMoniker = strName + "<" + strDesc + ">";
                                    // Duplicates are judged on the raw registry value, shared
                                    // across both keys. Two different objects with the same
                                    // display text keep only the later object in
                                    // hashDisplayMoniker.
                                    if (!listValues.Contains(strValue))
                                    {

                                        AutoCompleteEntry entry = new AutoCompleteEntry();
                                        entry.DisplayName = strDispMoniker;
                                        if (hashDisplayMoniker.Contains(strDispMoniker))
                                        {
                                            hashDisplayMoniker[strDispMoniker] = imanObject;
                                        }
                                        else
                                        {
                                            hashDisplayMoniker.Add(strDispMoniker, imanObject);
                                        }
                                        valueitems.Add(entry);
                                        listValues.Add(strValue);
                                    }
                                }
                            }

                            subKey.Close();
                        }
                    }

                    // For WSProfile values

                    strAttrName = (string)WShashAttributeValues[(int)ScopeAttributeId];
                    if (strAttrName != null)
                    {
                        string strPath = strAutoCompleteRegKey;
                        strPath += strAttrName;

                        RegistryKey subKey = Registry.CurrentUser.OpenSubKey(strPath);
                        if (subKey != null)
                        {
                            string[] regValues = subKey.GetValueNames();


                            foreach (string str in regValues)
                            {
                                string strValue = subKey.GetValue(str) as string;


                                Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject = null;

                                try
                                {
                                    imanObject = Session.DMS.GetObjectBySID(strValue) as Com.Jaldenex.WorkSite.weldaVo.IManObject;
                                }
                                catch
                                {
                                }
                                if (imanObject != null)
                                {
                                    string strName = string.Empty;
                                    string strDesc = string.Empty;
                                    GetObjectNameDescription(imanObject, out strName, out strDesc);
                                    string strDispMoniker = strName + "<" + strDesc + ">";
                                    if (!listValues.Contains(strValue))
                                    {

                                        AutoCompleteEntry entry = new AutoCompleteEntry();
                                        entry.DisplayName = strDispMoniker;
                                        if (hashDisplayMoniker.Contains(strDispMoniker))
                                        {
                                            hashDisplayMoniker[strDispMoniker] = imanObject;
                                        }
                                        else
                                        {
                                            hashDisplayMoniker.Add(strDispMoniker, imanObject);
                                        }
                                        valueitems.Add(entry);
                                        listValues.Add(strValue);
                                    }
                                }
                            }

                            subKey.Close();
                        }
                    }
                    bReturnValue = true;
                    return bReturnValue;


                }
            }
            catch 
            {
            }
            return bReturnValue;

        }

        /// <summary>
        /// Gives a name and a context name for each object type: a database's server name, a tab's,
        /// document folder's or folder's workspace name, and a workspace's or shortcut's database
        /// name. Any other type, or any failure, leaves both empty, which still produces a
        /// "&lt;&gt;" entry in HandleSpecialValues.
        /// </summary>
        private void GetObjectNameDescription(Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject, out string strName, out string strDesc)
        {
            strName = string.Empty;
            strDesc = string.Empty;
            try
            {
                if (imanObject != null)
                {
                    int objectType = (int)imanObject.ObjectType.ObjectType;
                    switch (objectType)
                    {
                        case ObjectTypeDatabase:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDatabase db = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                                if (db != null)
                                {
                                    strName = db.Name;
                                    strDesc = db.Session.ServerName;
                                }
                            }
                            break;
                        case ObjectTypeTab:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManTab tab = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                                if (tab != null)
                                {
                                    strName = tab.Name;
                                    strDesc = tab.Workspace.Name;
                                }
                            }
                            break;
                        case ObjectTypeDocumentFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                                if (docFolder != null)
                                {
                                    strName = docFolder.Name;
                                    strDesc = docFolder.Workspace.Name;
                                }
                            }
                            break;
                        case ObjectTypeFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                if (folder != null)
                                {
                                    strName = folder.Name;
                                    strDesc = folder.Workspace.Name;
                                }
                            }
                            break;
                        case ObjectTypeWorkspace:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManWorkspace ws = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                if (ws != null)
                                {
                                    strName = ws.Name;
                                    strDesc = ws.Database.Name;
                                }
                            }
                            break;
                        case ObjectTypeFolderShortcut:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut shortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                                if (shortcut != null)
                                {
                                    strName = shortcut.Name;
                                    strDesc = shortcut.Database.Name;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Shows or refreshes the popup for a field. The first showing resets the selection, fills
        /// the list and places the popup below the field. If the list is empty the popup stays
        /// hidden. An already visible popup only has its list refreshed.
        /// </summary>
        protected virtual void ShowList(QueryBuilderCriteriaControl criteriaControl)
        {
            try
            {
                if (criteriaControl == null ||
                    criteriaControl.CriteriaBox == null)
                    return;

                currentCriteriaControl = criteriaControl;
                QueryRichTextBox textBox = criteriaControl.CriteriaBox;
                if (!autoCompletePopup.Visible)
                {
                    autoCompleteListBox.SelectedIndex = -1;
                    UpdateList();
                    // set the popup location to be just under the top of the current word
                    Point abs = PointToScreen(new Point(0, 0));
                    // For example, this control at screen X 300, the field at X 10, its text box
                    // at X 80 and a caret offset of 40 put the popup's left edge at 430. The top
                    // sits 2 pixels plus PopupOffset.Y below the field's bottom edge.
                    abs.X += criteriaControl.Location.X + textBox.Location.X +
                        PopupOffset.X;

                    abs.Y += criteriaControl.Location.Y + criteriaControl.Height +
                        PopupOffset.Y + 2;
                    autoCompletePopup.Location = abs;
                    if (autoCompleteListBox.Items.Count > 0)
                    {
                        // The popup is owned by the window of the field's parent. The hook goes on
                        // the form that owns the field, so clicks, moves and resizes anywhere on
                        // that form can close the list. Focus() then takes focus back from the
                        // popup to this control.
                        autoCompletePopup.Show(new WindowWrapper(criteriaControl.Parent.Handle));
                        if (hook == null)
                        {
                            hook = new WinHook(currentCriteriaControl);
                            hook.AssignHandle(currentCriteriaControl.Parent.FindForm().Handle);
                        }

                        Focus();

                    }
                }
                else
                {
                    autoCompletePopup.Visible = true;
                    UpdateList();
                }
            }
            catch 
            {
            }
        }

       


        /// <summary>
        /// Keeps an entry if any of its match strings starts, ignoring case, with strMatchText,
        /// either in the display part before '&lt;' or in the part between '&lt;' and the last
        /// character. An empty match text keeps every entry. For example, "fi" keeps
        /// "Matters&lt;Finance&gt;" through "Finance".
        /// </summary>
        protected virtual AutoCompleteEntryCollection FilterValueList(AutoCompleteEntryCollection list)
        {
            AutoCompleteEntryCollection retList = new AutoCompleteEntryCollection();
            try
            {
                foreach (IAutoCompleteEntry item in list)
                {
                    foreach (string strVal in item.MatchStrings)
                    {
                        string[] strValues = strVal.Split('<');
                        string strTempDispMoniker = strValues[0];
                        string strTempActualMoniker = string.Empty;
                        if (strValues.GetLength(0) > 1)
                        {
                            strTempActualMoniker = strValues[1];
                            strTempActualMoniker = strTempActualMoniker.Substring(0, strTempActualMoniker.Length - 1);
                        }
                        if (strTempDispMoniker.ToUpper().StartsWith(strMatchText.ToUpper()) ||
                            (strTempActualMoniker.Length > 0 &&
                               strTempActualMoniker.ToUpper().StartsWith(strMatchText.ToUpper())) ||
                            strMatchText.Length == 0)
                        {
                            retList.Add(item);
                            break;
                        }
                    }
                }
            }
            catch 
            {
            }
            return retList;

        }

        /// <summary>
        /// Refills the list from the filtered entries and restores the old selection if it
        /// survived. The height shows at most 8 rows plus 3 pixels, with 2 more for a FixedSingle
        /// or 4 for a Fixed3D border on this control: 12 matches at 15 pixels a row with
        /// FixedSingle give 8*15+3+2 = 125. The width is the widest measured entry plus 20. An
        /// empty result hides the popup.
        /// </summary>
        protected virtual void UpdateList()
        {
            try
            {
                object oldSelected = autoCompleteListBox.SelectedItem;
                autoCompleteListBox.Items.Clear();
                autoCompleteListBox.Items.AddRange(FilterValueList(ValueItems).ToObjectArray());

                float widthNeeded = 0.0f;

                for (int index = 0; index < autoCompleteListBox.Items.Count; index++)
                {
                    System.String strItem = autoCompleteListBox.Items[index].ToString();

                    SizeF temp = Graphics.FromHwnd(Handle).MeasureString(
                       strItem, autoCompleteListBox.Font);
                    if (temp.Width > widthNeeded)
                    {
                        widthNeeded = temp.Width;
                    }
                }
                if (oldSelected != null && autoCompleteListBox.Items.Contains(oldSelected))
                {
                    EntryMode oldMode = Mode;
                    Mode = EntryMode.List;
                    autoCompleteListBox.SelectedItem = oldSelected;
                    Mode = oldMode;
                }
                if (autoCompleteListBox.Items.Count == 0)
                {
                    HideList();
                }
                else
                {
                    int count = autoCompleteListBox.Items.Count;
                    // show a maximum of 8 items
                    if (count > 8)
                    {
                        count = 8;
                    }

                    autoCompletePopup.Height = count * autoCompleteListBox.ItemHeight + 3;
                    
                    switch (BorderStyle)
                    {
                        case BorderStyle.FixedSingle:
                            autoCompletePopup.Height += 2;
                            break;
                        case BorderStyle.Fixed3D:
                            autoCompletePopup.Height += 4;
                            break;
                        case BorderStyle.None:
                            break;
                    }
                    PopupWidth = Convert.ToInt32(widthNeeded) + 20;


                    // When nothing is selected, the first entry is selected, so that Up, Down, Tab
                    // and Return act on it at once.
                    if (autoCompleteListBox.Items.Count > 0 && autoCompleteListBox.SelectedIndex == -1)
                    {
                        // make sure one item is selected so we can do a more sensible user experience based
                        // on up and down arrow keys
                        EntryMode oldMode = Mode;
                        Mode = EntryMode.List;
                        autoCompleteListBox.SelectedIndex = 0;
                        Mode = oldMode;
                    }

                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Can be called when the popup is already hidden; it still resets Mode to Text and drops
        /// the hook. ReleaseHandle gives the form back its own window procedure.
        /// </summary>
        public virtual void HideList()
        {
            try
            {
                Mode = EntryMode.Text;

                if (hook != null)
                {
                    hook.ReleaseHandle();

                }
                hook = null;
                autoCompletePopup.Hide();
                autoCompletePopup.Visible = false;
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Collects the characters between the caret and the nearest ';' before it, skipping any
        /// '(', then trims and reverses them. For "smith; (jo" with the caret at the end, the walk
        /// gathers "oj " and the result is "jo". Right after a ';', or with nothing typed, the
        /// match text is empty.
        /// </summary>
        private void UpdateMatchValue(QueryBuilderCriteriaControl criteriaControl)
        {
            try
            {
                if (criteriaControl == null ||
                    criteriaControl.CriteriaBox == null)
                    return;

                QueryRichTextBox textBox = criteriaControl.CriteriaBox;

                StringBuilder sbPrev = new StringBuilder();
                Int32 begin = textBox.SelectionStart - 1;

                while (begin >= 0 && textBox.Text[begin] != ';')
                {
                    if (textBox.Text[begin] == '(')
                        begin--;
                    else
                    {
                        sbPrev.Append(textBox.Text[begin]);
                        begin--;
                    }
                }
                if (sbPrev.ToString().Length > 0)
                {
                    char[] strReverse = sbPrev.ToString().Trim().ToCharArray();
                    System.Array.Reverse(strReverse);

                    string strText = new string(strReverse);
                    strMatchText = strText;
                }
                else
                {
                    strMatchText = string.Empty;
                }
            }
            catch 
            {
            }

        }


        /// <summary>
        /// Raised with the rebuilt query string and CommonData.SCOPEOBJECT whenever a field, the
        /// type control or the show box changes, except during SetTextForControls.
        /// </summary>
        public event EventHandler QueryBuilderTextChanged;

        /// <summary>
        /// The shared text-changed handler, and the only place the query string is built. For
        /// criteria fields it first runs autocomplete or hides the popup. Then, unless the change
        /// came from SetTextForControls, it joins the free text, the parsed pairs, the type control
        /// and the fields into one string and raises QueryBuilderTextChanged.
        /// </summary>
        void DetailedSearchControl_TextBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                QueryBuilderCriteriaControl textBoxCtrl = sender as QueryBuilderCriteriaControl;
                if (textBoxCtrl != null)
                {
                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID profileAttrId = textBoxCtrl.AttributeId;
                    // The scope id is compared as an int because its list entry is a boxed int.
                    // bHandled blocks autocomplete for text written by code, and an empty field
                    // hides the popup.
                    if (
                        (autoCompleteProfileList.Contains(profileAttrId)
                        || (int)profileAttrId == (int)ScopeAttributeId)
                        && !bHandled && textBoxCtrl.CriteriaBox.Text.Length > 0)
                    {
                        InitializeAutoCompleteValues(profileAttrId);
                        AutoComplete(textBoxCtrl);
                    }
                    else
                    {
                        HideList();
                    }
                }
                if (bInternalUpdate)
                    return;
                ArrayList arrTempList = new ArrayList();
                bool bAddTypeCtrlValue = false;
                // A lone ':' left over as free text is dropped so that it does not start the
                // query.
                if (strFullTextString.Trim() == ":")
                    strFullTextString = "";
                string strQueryString = strFullTextString;

                ArrayList arrCaptionList = new ArrayList();
                if (dictCaptionValues != null)
                {
                    // Parsed pairs come first, in their parsed order. A key equal to the scope
                    // field's caption (lowercased, spaces removed) is left out, or, when there is
                    // no scope field, a key found in the keyword file's scope captions.
                    foreach (string strKeyValue in dictCaptionValues.Keys)
                    {
                        if (scopeCriteria != null)
                        {
                            if (strKeyValue == scopeCriteria.Caption.Replace(" ", "").ToLower())
                                continue;
                        }
                        else
                        {
                            if (listScopeCaptions.Contains(strKeyValue.ToLower()))
                                continue;
                        }
                        // A key naming the type control takes the control's current text, wrapped
                        // in parentheses when it contains a space. An empty type text drops the
                        // pair.
                        if (strKeyValue.Trim().ToLower() == typeCtrl.labelcaption.ToLower())
                        {

                            string strTypeCtrlValue = typeCtrl.ComboBoxText;
                            if (strTypeCtrlValue.Trim().Length != 0)
                            {
                                if (strQueryString.Length > 0)
                                    strQueryString += " ";
                                strQueryString += (typeCtrl.labelcaption.Replace(" ", "")).ToLower();
                                strQueryString += ":";
                                if (typeCtrl.ComboBoxText.Trim().Contains(" "))
                                    strQueryString += "(";

                                strQueryString += typeCtrl.ComboBoxText.Trim();

                                if (typeCtrl.ComboBoxText.Trim().Contains(" "))
                                    strQueryString += ")";
                                bAddTypeCtrlValue = true;
                            }

                        }
                        else
                        {

                            // Any other key takes the matching field's value when that value is
                            // non-empty. With no matching field, or an empty one, the first parsed
                            // value is used. Each pair is the caption without spaces, lowercased,
                            // then ':' and the value, so caption "Last User" with "jo smith" gives
                            // "lastuser:(jo smith)".
                            bool bWritten = false;

                            arrCaptionList.Add(strKeyValue.ToLower());

                            foreach (Control ctrl in flowLayoutPanel1.Controls)
                            {
                                string strProfileCaption = string.Empty;
                                string strProfileValue = string.Empty;
                                QueryBuilderComboBox profileCombo = null;
                                QueryBuilderCriteriaControl profileCtrl = ctrl as QueryBuilderCriteriaControl;
                                if (profileCtrl == null)
                                {
                                    profileCombo = ctrl as QueryBuilderComboBox;
                                    if (profileCombo == null)
                                        continue;
                                    strProfileCaption = profileCombo.LabelCaption;
                                    strProfileValue = profileCombo.Value;
                                }
                                else
                                {
                                    strProfileCaption = profileCtrl.Caption;
                                    strProfileValue = profileCtrl.Value;
                                }
                                if ((strProfileCaption.Replace(" ", "")).ToLower()
                                    == (strKeyValue.Replace(" ", "")).ToLower())
                                {
                                    if (strProfileValue.Trim().Length > 0)
                                    {
                                        if (strQueryString.Length > 0)
                                        {
                                            strQueryString += " ";
                                        }

                                        strQueryString += strProfileCaption.Replace(" ", "").ToLower();
                                        strQueryString += ":";
                                        if (strProfileValue.Trim().Contains(" "))
                                            strQueryString += "(";

                                        strQueryString += strProfileValue.Trim();

                                        if (strProfileValue.Trim().Contains(" "))
                                            strQueryString += ")";

                                        bWritten = true;

                                        arrTempList.Add(strKeyValue);
                                        break;
                                    }
                                    else
                                    {
                                        break;
                                    }

                                }



                            }
                            if (!bWritten)
                            {
                                if (strQueryString.Length > 0)
                                    strQueryString += " ";
                                string strCorrectedKey = (dictCaptionValues[strKeyValue].Split(','))[0];
                                strQueryString += strKeyValue.Replace(" ", "").ToLower();
                                strQueryString += ":";
                                if (strCorrectedKey.Contains(" "))
                                    strQueryString += "(";


                                strQueryString += dictCaptionValues[strKeyValue].Split(',')[0];

                                if (strCorrectedKey.Contains(" "))
                                    strQueryString += ")";

                            }
                        }
                    }
                }


                // Pairs taken from fields are removed from dictCaptionValues. From the next
                // rebuild on, the final loop below emits them in panel order instead.
                if (dictCaptionValues != null)
                {
                    foreach (string str in arrTempList)
                    {
                        try
                        {
                            dictCaptionValues.Remove(str);
                        }
                        catch
                        {
                        }
                    }
                }


                // The type is added here when no parsed pair covered it and its text differs,
                // ignoring case, from the default document text. An empty type text adds nothing.
                if (!bAddTypeCtrlValue && typeCtrl.ComboBoxText.ToLower() !=
                    Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT.ToLower() &&
                    typeCtrl.ComboBoxText.Length > 0)
                {
                    if (strQueryString.Length > 0)
                        strQueryString += " ";
                    strQueryString += (typeCtrl.labelcaption.Replace(" ", "")).ToLower();
                    strQueryString += ":";
                    if (typeCtrl.ComboBoxText.Trim().Contains(" "))
                        strQueryString += "(";
                    strQueryString += typeCtrl.ComboBoxText.Trim();

                    if (typeCtrl.ComboBoxText.Trim().Contains(" "))
                        strQueryString += ")";
                }

                // Finally, every field whose caption was not a parsed key adds its trimmed,
                // non-empty value. The type control is neither kind of field and is skipped.
                foreach (Control ctrl in flowLayoutPanel1.Controls)
                {
                    string strProfileCaption = string.Empty;
                    string strProfileValue = string.Empty;
                    QueryBuilderComboBox profileCombo = null;
                    QueryBuilderCriteriaControl profileCtrl = ctrl as QueryBuilderCriteriaControl;
                    if (profileCtrl == null)
                    {
                        profileCombo = ctrl as QueryBuilderComboBox;
                        if (profileCombo == null)
                            continue;
                        strProfileCaption = profileCombo.LabelCaption;
                        strProfileValue = profileCombo.Value;
                    }
                    else
                    {
                        strProfileCaption = profileCtrl.Caption;
                        strProfileValue = profileCtrl.Value;
                    }
                    if (!arrCaptionList.Contains((strProfileCaption.Replace(" ", "")).ToLower()))
                    {
                        if (strProfileValue.Trim().Length > 0)
                        {
                            if (strQueryString.Length > 0)
                            {
                                strQueryString += " ";
                            }

                            strQueryString += strProfileCaption.Replace(" ", "").ToLower();
                            strQueryString += ":";
                            if (strProfileValue.Trim().Contains(" "))
                                strQueryString += "(";

                            strQueryString += strProfileValue.Trim();
                            if (strProfileValue.Trim().Contains(" "))
                                strQueryString += ")";
                        }
                    }

                }
                if (QueryBuilderTextChanged != null)
                {
                    QueryBuilderArgs args = new QueryBuilderArgs(strQueryString, Jaldenex.Worksite.Common.CommonData.SCOPEOBJECT);
                    QueryBuilderTextChanged(this, args);
                }
            }
            catch
            {
            }
        }

        string UpdateFromTextBox(string strCaption, string strValue)
        {
            string strRetValue = strValue;
            try
            {
                foreach (QueryBuilderCriteriaControl item in items)
                {
                    if (item != null)
                    {
                        if (item.Caption.ToLower() == strCaption.ToLower() && strValue != item.Value)
                        {

                            strRetValue = item.Value;
                        }
                    }
                }
            }
            catch 
            {
            }
            return strRetValue;
        }

        /// <summary>
        /// Maps the chosen search type to a view: document and office types give DocView, email
        /// gives EmailView, IDS_WS gives WorkSpaceView, and anything else gives DocView without
        /// relabelling. The first call only clears bInitial. Later recognised choices relabel the
        /// fields while bEvents is false, rebuild the query string, and set the show caption again.
        /// </summary>
        void ctrl_SearchTypeSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                QueryBuilderTypeControl ctrl = (QueryBuilderTypeControl)sender;
                if (ctrl != null)
                {
                    bool bFlag = false;
                    if (ctrl.SelectedViewType.ToLower() == Worksite.Windows.Properties.LocalizableResources.IDS_DOCUMENT.ToLower())
                    {
                        ViewType = WSCaptions.ViewTypes.DocView;
                        bFlag = true;
                    }
                    else if (ctrl.SelectedViewType.ToLower() == Worksite.Windows.Properties.LocalizableResources.IDS_EMAIL.ToLower())
                    {
                        ViewType = WSCaptions.ViewTypes.EmailView;
                        bFlag = true;
                    }
                    else if (ctrl.SelectedViewType.ToLower() == Worksite.Windows.Properties.LocalizableResources.IDS_OFFICE.ToLower())
                    {
                        ViewType = WSCaptions.ViewTypes.DocView;
                        bFlag = true;
                    }
                    else if (ctrl.SelectedViewType.ToLower() == Worksite.Windows.Properties.LocalizableResources.IDS_WS.ToLower())
                    {
                        ViewType = WSCaptions.ViewTypes.WorkSpaceView;
                        bFlag = true;
                    }
                    else
                    {
                        ViewType = WSCaptions.ViewTypes.DocView;
                    }
                    if (!bInitial & bFlag)
                    {
                        this.bEvents = false;
                        
                        RefreshCaptions(session.PreferredDatabase, ViewType);
                        this.bEvents = true;
                        this.DetailedSearchControl_TextBoxTextChanged(sender, e);
                        if (showComboBox != null)
                            showComboBox.LabelCaption = strShowCaption;
                    }
                    else
                    {
                        bInitial = false;
                    }

                    


                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Relabels the existing fields for a view without rebuilding them. Each field and combo
        /// box gets the caption of its attribute id from a new WSCaptions for the given database
        /// and view. The field whose caption equals the scope field's keeps the keyword-file scope
        /// caption, and any combo box matching the show box keeps strShowCaption. Widths, minimum
        /// width and height are then recomputed as in RefreshView.
        /// </summary>
        private void RefreshCaptions(Com.Jaldenex.WorkSite.weldaVo.IManDatabase iManDatabase,
            WSCaptions.ViewTypes ViewType)
        {
            try
            {
                WSCaptions captionManager = new WSCaptions();
                captionManager.Database = iManDatabase;
                captionManager.ViewType = ViewType;


                string strCaption;
                WSCaptions.CaptionDataTypes lDataType;
                foreach (Control item in flowLayoutPanel1.Controls)
                {
                    if (!(item is QueryBuilderTypeControl))
                    {
                        if (item is QueryBuilderCriteriaControl)
                        {
                            QueryBuilderCriteriaControl textControl = (QueryBuilderCriteriaControl)item;
                            Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attributeID = textControl.AttributeId;
                            captionManager.GetCaptionFromProfileAttributeID(attributeID, out strCaption, out lDataType);
                            if (textControl != null)
                            {
                                if (this.scopeCriteria != null)
                                {
                                    if (textControl.Caption.ToLower().Replace(" ", "")
                                        == this.scopeCriteria.Caption.ToLower().Replace(" ", ""))
                                    {
                                       textControl.Caption = this.GetScopeCaption();
                                    }
                                    else
                                    {
                                        textControl.Caption = strCaption;
                                    }
                                }
                                else
                                {
                                    textControl.Caption = strCaption;
                                }
                           }
                        }
                        else if (item is QueryBuilderComboBox)
                        {
                            QueryBuilderComboBox comboControl = (QueryBuilderComboBox)item;
                            Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attributeID = comboControl.AttributeId;
                            captionManager.GetCaptionFromProfileAttributeID(attributeID, out strCaption, out lDataType);
                            if (comboControl != null)
                            {
                                if (this.showComboBox != null)
                                {
                                    if (comboControl.LabelCaption.ToLower().Replace(" ", "")
                                        == this.showComboBox.LabelCaption.ToLower().Replace(" ", ""))
                                    {
                                        comboControl.LabelCaption = this.strShowCaption;
                                    }
                                    else
                                    {
                                        comboControl.LabelCaption = strCaption;
                                    }
                                }
                                else
                                {
                                    comboControl.LabelCaption = strCaption;
                                }
                            }
                        }
                    }

                }

                foreach (Control c in flowLayoutPanel1.Controls)
                {
                    if (c is QueryBuilderTypeControl)
                    {
                        c.Width = GetPreferredWidthForTypeItem();
                    }
                    else if (c is QueryBuilderCriteriaControl)
                        c.Width = GetPreferredWidthForItem();
                    else if (c is QueryBuilderComboBox)
                    {
                        c.Width = GetPreferredWidthForComboItem();
                    }
                }
                Size controlsSize = flowLayoutPanel1.MinimumSize;
                controlsSize.Width = flowLayoutPanel1.Controls[0].MinimumSize.Width + 25;
                flowLayoutPanel1.MinimumSize = controlsSize;
                if (flowLayoutPanel1.Controls.Count == 0)
                    return;
                Control ctrl = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                if (ctrl != null)
                {
                    int height = ctrl.Location.Y;
                    height += ctrl.Height + 10;
                    this.Height = height;
                }
                if (SizeChangedEvent != null)
                {
                    QueryBuilderSizeArgs args =
                        new QueryBuilderSizeArgs(this.Width, this.Height);
                    SizeChangedEvent(this, args);

                }
            }
            catch 
            {
            }
        }


        /// <summary>
        /// Only stores the value. The fields change when RefreshView or the search type handler
        /// runs.
        /// </summary>
        public WSCaptions.ViewTypes ViewType
        {
            get
            {
                return viewType;
            }
            set
            {
                viewType = value;
            }
        }
        #region Event handlers

                


        void DetailedSearchControl_Load(object sender, EventArgs e)
        {
            try
            {
                autoCompletePopup.Hide();

                // The popup's app-window extended style is cleared and the tool-window extended
                // style is set, so the borderless popup does not appear as a separate application
                // window.
                uint WS_EX_APPWINDOW = 0x00040000;
                // Reading Handle creates the popup's window if it has none, so the new extended
                // style is in place before ShowList first shows the popup.
                uint nFlags = Jaldenex.Worksite.Windows.WIN32.GetWindowLong(autoCompletePopup.Handle, Jaldenex.Worksite.Windows.WIN32.GWL_EXSTYLE);

                nFlags = nFlags & ~(WS_EX_APPWINDOW);
                nFlags |= Jaldenex.Worksite.Windows.WIN32.WS_EX_TOOLWINDOW;

                Jaldenex.Worksite.Windows.WIN32.SetWindowLong(autoCompletePopup.Handle, Jaldenex.Worksite.Windows.WIN32.GWL_EXSTYLE, nFlags);

            }
            catch 
            {}
        }

        /// <summary>
        /// Caption and data type for one attribute id. RefreshView picks the kind of control from
        /// lDataType.
        /// </summary>
        private struct CaptionDataType
        {
            public string strCaption;
            public WSCaptions.CaptionDataTypes lDataType;
        }

        /// <summary>
        /// Read From the Xml file and returns the Dictionary
        /// with key as the profile attribute Id and the value as the caption
        /// of the control 
        /// </summary>
        /// <returns></returns>
       
        private Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType> GetValuesFromXmlFile(
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase preferredDb, WSCaptions.ViewTypes viewType)
        {
            // ReadFromConfigFile is tried first, and the default file is read only when it returns
            // false. Both fill the same dictionary through ref, and the user file counts as read
            // only when it is parsed to the end.
            Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType> dictReturnValue = null;
            try
            {
                //if not found in  application data returns false  and reads from installpath
                if (!ReadFromConfigFile(preferredDb, ref dictReturnValue,viewType))
                {
                    ReadFromDefaultFile(preferredDb, ref dictReturnValue, viewType);
                }

            }
            catch
            {
            }
            return dictReturnValue;
        }


        /// <summary>
        /// Any failure to open the file for reading, whether it is missing, locked or access is
        /// denied, counts as absent.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath) 
        {
            try
            {
                FileStream fileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                fileStream.Close();
                return true;
            }
            catch 
            {
            }
            return false;
        }
       


        /// <summary>
        /// Reads DefaultQueryBuilder.xml from CustomConfiguration when it can be opened there, and
        /// otherwise from the install root. Each property element below QueryBuilder holds one
        /// integer attribute id. Its caption and data type come from WSCaptions for the given view
        /// and database, ids with a null caption are skipped, and entries are added in document
        /// order. Non-numeric text or a repeated id throws, and the entries read before it are
        /// kept.
        /// </summary>
        private void ReadFromDefaultFile(Com.Jaldenex.WorkSite.weldaVo.IManDatabase preferredDb, 
            ref Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType> dictReturnValue,
            WSCaptions.ViewTypes viewType)
        {
            try
            {
                string strPath = m_InstallRootPath;
                
                
             
                string strCustomFilePath = System.IO.Path.Combine(strPath, CustomConfigFileDirectory,"DefaultQueryBuilder.xml");
                if (DoesCustomConfigFileExist(strCustomFilePath))
                {
                    strPath = strCustomFilePath;
                }
                else
                {
                    strPath = System.IO.Path.Combine(strPath, "DefaultQueryBuilder.xml");
                }
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                XmlReader reader = XmlReader.Create(strPath, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);


                string path = "/Configuration//QueryBuilder//property";

                WSCaptions wsCaptions = new WSCaptions();
                wsCaptions.ViewType = viewType;
                wsCaptions.Database = preferredDb;

                XmlNodeList nodes = xmlDoc.SelectNodes(path);
                 foreach (XmlNode node in nodes)
                {

                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)Convert.ToInt32(node.InnerText);
                
                    string strCaption = string.Empty;
                    WSCaptions.CaptionDataTypes lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    wsCaptions.GetCaptionFromProfileAttributeID(attrID, out strCaption, out lDataType);

                    if (strCaption != null)
                    {
                        if (dictReturnValue == null)
                        {
                            dictReturnValue = new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType>();
                        }
                        CaptionDataType captionData = new CaptionDataType();
                        captionData.lDataType = lDataType;
                        captionData.strCaption = strCaption;
                        dictReturnValue.Add(attrID, captionData);

                    }
                }
                reader.Close();


            }
            catch
            {
            }

        }

       

        /// <summary>
        /// Reads QueryBuilder.xml from a Config folder under the user's application data folder, in
        /// the same format as the default file. It returns true only after every property has been
        /// read, even when none yields a field. A missing file makes XmlReader.Create throw, so the
        /// method returns false.
        /// </summary>
        private bool ReadFromConfigFile(Com.Jaldenex.WorkSite.weldaVo.IManDatabase preferredDb, ref Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType> dictReturnValue, WSCaptions.ViewTypes ViewType)
        {
            bool bReturnValue = false;
            try
            {
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Jaldenex";
                strPath += @"\QuickSearch\Config\";
                strPath += "QueryBuilder.xml";

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                XmlReader reader = XmlReader.Create(strPath, settings);
                if (reader == null)
                    return bReturnValue;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);


                string path = "/Configuration//QueryBuilder//property";

                WSCaptions wsCaptions = new WSCaptions();
                wsCaptions.ViewType = ViewType;
                wsCaptions.Database = preferredDb;

                XmlNodeList nodes = xmlDoc.SelectNodes(path);
                foreach (XmlNode node in nodes)
                {

                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)Convert.ToInt32(node.InnerText);
                    
                    string strCaption = string.Empty;
                    WSCaptions.CaptionDataTypes lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    wsCaptions.GetCaptionFromProfileAttributeID(attrID, out strCaption, out lDataType);

                    if (strCaption != null)
                    {
                        if (dictReturnValue == null)
                        {
                            dictReturnValue = new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, CaptionDataType>();
                        }
                        CaptionDataType captionData = new CaptionDataType();
                        captionData.lDataType = lDataType;
                        captionData.strCaption = strCaption;
                        dictReturnValue.Add(attrID, captionData);

                    }
                }
                bReturnValue = true;
                reader.Close();


            }
            catch
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Raised after every layout pass with the control's new width and height, so the host can
        /// resize around it.
        /// </summary>
        public event EventHandler SizeChangedEvent;

        

        #endregion


        /// <summary>
        /// Reflows widths and height as RefreshView does, but leaves the panel's minimum width
        /// alone and passes the original sender to SizeChangedEvent instead of this control.
        /// </summary>
        void QueryBuilderControl_Resize(object sender, EventArgs e)
        {
            try
            {
                foreach (Control c in flowLayoutPanel1.Controls)
                {
                    if (c is QueryBuilderTypeControl)
                    {
                        c.Width = GetPreferredWidthForTypeItem();
                    }
                    else if (c is QueryBuilderCriteriaControl)
                        c.Width = GetPreferredWidthForItem();
                    else if (c is QueryBuilderComboBox)
                    {
                        c.Width = GetPreferredWidthForComboItem();
                    }
                }
                if (flowLayoutPanel1.Controls.Count == 0)
                    return;
                Control ctrl = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                if (ctrl != null)
                {
                    int height = ctrl.Location.Y;
                    height += ctrl.Height + 10;
                    this.Height = height;
                }
                if (SizeChangedEvent != null)
                {
                    QueryBuilderSizeArgs args =
                        new QueryBuilderSizeArgs(this.Width, this.Height);
                    SizeChangedEvent(sender, args);

                }
            }
            catch 
            {
            }

        }

        /// <summary>
        /// Layout is recomputed each time the control becomes visible, because the panel's width
        /// may have changed while it was hidden.
        /// </summary>
        void QueryBuilderControl_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.Visible)
                {
                    QueryBuilderControl_Resize(sender, e);
                }
            }
            catch 
            {
            }
        }


        /// <summary>
        /// Tracks whether focus is anywhere inside this control.
        /// </summary>
        void QueryBuilderControl_Enter(object sender, EventArgs e)
        {
            bQueryBuilderFocus = true;
        }

        void QueryBuilderControl_Leave(object sender, EventArgs e)
        {
            bQueryBuilderFocus = false;
        }


        /// <summary>
        /// Puts focus back on the control that last had it, using focusedAttrId. The type, show and
        /// scope values map to their own controls; otherwise the first text field, then the first
        /// combo box, with a matching attribute id is focused. If nothing matches, focus stays
        /// where it is.
        /// </summary>
        public void SetFocustoCorrectControl()
        {
            try
            {
                if (focusedAttrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileType)
                {
                    typeCtrl.Focus();
                }
                else if (focusedAttrId == ShowFocusAttributeId)
                {
                    showComboBox.Focus();
                }
                else if (focusedAttrId == ScopeFocusAttributeId)
                {
                    this.scopeCriteria.Focus();
                }
                else
                {
                    bool bFocussed = false;
                    foreach (QueryBuilderCriteriaControl ctrl in this.items)
                    {
                        if (ctrl != null)
                        {
                            if (ctrl.AttributeId == focusedAttrId)
                            {
                                ctrl.Focus();
                                bFocussed = true;
                                break;
                            }
                        }
                    }
                    if (!bFocussed)
                    {
                        foreach (QueryBuilderComboBox ctrl in this.ComboBoxitems)
                        {
                            if (ctrl != null)
                            {
                                if (ctrl.AttributeId == focusedAttrId)
                                {
                                    ctrl.Focus();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch 
            {
            }
        }

      
        
       

#region Dispose
        /// <summary>
        /// Detaches the list box handlers wired in InitializeComponent, whether or not disposing is
        /// true. Removing with a new delegate works because delegates compare equal by target and
        /// method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            this.autoCompleteListBox.DrawItem -=
                new DrawItemEventHandler(List_DrawItem);
            this.autoCompleteListBox.MouseDown -=
                new MouseEventHandler(autoCompleteListBox_MouseDown);
            base.Dispose(disposing);
        }
#endregion

        #region Component Designer generated code
        /// <summary>
        /// Creates the flow panel and a borderless popup form holding the owner-drawn list box. The
        /// popup is not among this control's children, so ShowList places it in screen coordinates.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilderControl));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.autoCompleteListBox = new System.Windows.Forms.ListBox();
            this.autoCompletePopup = new System.Windows.Forms.Form();
            this.autoCompletePopup.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // autoCompleteListBox
            // 
            this.autoCompleteListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.autoCompleteListBox.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.autoCompleteListBox, "autoCompleteListBox");
            this.autoCompleteListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.autoCompleteListBox.Name = "autoCompleteListBox";
            this.autoCompleteListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.List_DrawItem);
            this.autoCompleteListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.autoCompleteListBox_MouseDown);
            // 
            // autoCompletePopup
            // 
            resources.ApplyResources(this.autoCompletePopup, "autoCompletePopup");
            this.autoCompletePopup.Controls.Add(this.autoCompleteListBox);
            this.autoCompletePopup.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.autoCompletePopup.Name = "autoCompletePopup";
            this.autoCompletePopup.ShowIcon = false;
            this.autoCompletePopup.ShowInTaskbar = false;
            // 
            // QueryBuilderControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "QueryBuilderControl";
            this.Load += new System.EventHandler(this.DetailedSearchControl_Load);
            this.VisibleChanged += new System.EventHandler(this.QueryBuilderControl_VisibleChanged);
            this.Enter += new System.EventHandler(this.QueryBuilderControl_Enter);
            this.Leave += new System.EventHandler(this.QueryBuilderControl_Leave);
            this.Resize += new System.EventHandler(this.QueryBuilderControl_Resize);
            this.autoCompletePopup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Nested Class
        /// <summary>
        /// The WindowHook class that extends the NativeWindow class.
        /// So that the base class behavior is modified when our
        /// control receives messages. So, when the user clicks elsewhere
        /// or the window is moved or resized we close the popup.
        /// </summary>
        private class WinHook : NativeWindow
        {
            /// <summary>
            /// The field whose text box area counts as inside. A press anywhere else on the form
            /// calls this field's HideList.
            /// </summary>
            private QueryBuilderCriteriaControl tb;

            public WinHook(QueryBuilderCriteriaControl tbox )
            {
                try
                {
                    tb = tbox;
                }
                catch
                {
                }

            }
            /// <summary>
            /// Watches the messages of the form it is attached to. A mouse press, whose LParam
            /// packs x in the low 16 bits and y in the high 16, is turned into screen coordinates
            /// through the form; if it falls outside the field's text box, HideList is called. A
            /// move or resize always calls HideList. WM_PARENTNOTIFY repeats the press test using
            /// the message code carried in WParam. Every message still goes on to base.WndProc.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                try
                {
                    int msg = m.Msg;
                    switch (msg)
                    {
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.NCLBUTTONDOWN:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.NCRBUTTONDOWN:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.NCMBUTTONDOWN:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.LBUTTONDOWN:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.LBUTTONDBLCLK:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.RBUTTONDOWN:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.RBUTTONDBLCLK:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.MBUTTONDOWN:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.MBUTTONDBLCLK:
                            Point screenPoint = tb.CriteriaBox.FindForm().PointToScreen(new Point((int)m.LParam));
                            Point clientPoint = tb.CriteriaBox.PointToScreen(new Point(0, 0));
                            Rectangle rc = new Rectangle(clientPoint, tb.CriteriaBox.Size);
                            if (!rc.Contains(screenPoint))
                            {
                                tb.HideList();
                            }
                            break;
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.MOVE:
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.SIZE:
                            tb.HideList();
                            break;
                        case (int)Jaldenex.Worksite.Windows.WIN32.WM.PARENTNOTIFY:
                            msg = (int)m.WParam;

                            switch (msg)
                            {
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.NCLBUTTONDOWN:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.NCRBUTTONDOWN:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.NCMBUTTONDOWN:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.LBUTTONDOWN:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.LBUTTONDBLCLK:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.RBUTTONDOWN:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.RBUTTONDBLCLK:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.MBUTTONDOWN:
                                case (int)Jaldenex.Worksite.Windows.WIN32.WM.MBUTTONDBLCLK:
                                    screenPoint = tb.CriteriaBox.FindForm().PointToScreen(new Point((int)m.LParam));
                                    clientPoint = tb.CriteriaBox.PointToScreen(new Point(0, 0));
                                    rc = new Rectangle(clientPoint, tb.CriteriaBox.Size);
                                    if (!rc.Contains(screenPoint))
                                    {
                                        tb.HideList();
                                    }
                                    break;
                            }

                            break;
                    }
                }
                catch
                {
                }
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// The role restriction for one field. rwFlag holds the role's Writeable flag and values
        /// holds its legal values; lookups pass the values as a restriction only when rwFlag is
        /// true.
        /// </summary>
        private class CRoleField
        {

            public bool rwFlag;
            public ArrayList values = new ArrayList();
            public CRoleField()
            {
            }
        }

        #endregion

        #region events
        public delegate void SetTextEvent(string strText);
        #endregion
    }
}

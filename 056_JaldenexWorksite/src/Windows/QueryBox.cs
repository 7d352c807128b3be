/*
 * Provides a search box whose rich text box mixes free text with keyword:value pairs and embedded
 * scope objects. It shows a pop-up list of keyword or value completions and turns the text into
 * profile or workspace search parameters through a keyword parser. Captions come from the server
 * when Session is set and from a localized keyword XML file; value suggestions come from per-user
 * registry keys. Caption tables, recent searches, default databases and the current scope live in
 * the shared CommonData class. Each edit restarts a timer whose tick, like the Return key, raises
 * SearchTimerTicked; recent searches and default databases are kept as XML under application data.
 */
namespace Jaldenex.Worksite.Windows
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.Win32;
    using Jaldenex.Worksite.Common;
    using Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// Class representing the Query Control
    /// </summary>
    public class QueryBox : UserControl
    {
        #region Delegates
        /// <summary>
        /// Signatures used with Control.Invoke so the text box can be read or changed from a thread
        /// other than the one that created it; each matches one of the GetText, SetText/AddText,
        /// SetTextBoxSelection, GetTextLength or SetTextBoxSelectionStart helpers.
        /// </summary>
        private delegate void SetSearchText(string strText);
        private delegate string GetSearchText();
        private delegate void SetSelection(int selectionStart, int selectionLength);
        private delegate int GetSearchTextLength();
        private delegate void SetSelectionStart(int selectionStart);
        #endregion Delegates

        #region Enums

        /// <summary>
        /// Whether the user is moving through the pop-up list or typing. ProcessCmdKey switches to
        /// List on Up and Down, HideList returns to Text, and UpdateList sets List only for the
        /// moment it selects the first row.
        /// </summary>
        public enum EntryMode
        {
            Text = 0,
            List = 1
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after every accepted text change, with a SearchEventArgs carrying the current
        /// text, once auto-complete has run and the timer has been restarted.
        /// </summary>
        public event System.EventHandler SearchTextChanged;
        /// <summary>
        /// Asks the host to run the search. The timer raises it with a SearchEventArgs whose
        /// Searched flag the handler may set, the Return key raises it with the KeyEventArgs, and
        /// RequestSearch raises it with plain EventArgs, so handlers must not assume one argument
        /// type.
        /// </summary>
        public event System.EventHandler SearchTimerTicked;
        /// <summary>
        /// Raised by ProcessCmdKey for Up or Down when the pop-up list is closed or the selection
        /// is already at its first or last row, so the host can take the arrow key.
        /// </summary>
        public event System.Windows.Forms.KeyEventHandler SearchTextBoxKeyDownEvent;
        /// <summary>
        /// Raised for Ctrl+Alt+W, after which the key press is suppressed.
        /// </summary>
        public event System.EventHandler ExpandQueryBuilderEvent;
        /// <summary>
        /// Raised when the menu button is clicked; the event arguments are null.
        /// </summary>
        public event EventHandler ShowSearchOption;

        #endregion

        #region Private Variables

        /// <summary>
        /// Scope parameters kept by SetSearchScope; created from the DMS object on first use and
        /// holding at most one folder moniker path entry.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters m_searchParameters = null;
        private Com.Jaldenex.WorkSite.weldaVo.IManDMS m_imanDms = null;
        private Com.Jaldenex.WorkSite.weldaVo.IManSession m_LoggedSession = null;
        /// <summary>
        /// Attribute of the keyword whose values were last offered in the list; UpdateValueEntries
        /// overwrites it on each value lookup.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID m_currentAttrId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)76;
        /// <summary>
        /// Parameter sets handed to the host through ProfileSearchParameter and
        /// WorkspaceSearchParameter. GetSearchProfileParameters creates them on first use, clears
        /// them on later calls and then replaces them with the parser's results.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters m_returnprofileSearchParameters = null;
        private Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters m_returnworkspaceSearchParameters = null;
        // local search default databases path
        private string _defaultdatabaseXmlPath = string.Empty;

        /// <summary>
        /// Subfolder of the install root that GetCustomizedOrDefaultPath checks first for a
        /// customized keyword file.
        /// </summary>
        private static string strCustomConfigDir = @"CustomConfiguration\";
        /// <summary>
        /// Once Session is set, each key of the shared caption table becomes one entry here;
        /// FilterList narrows it for the pop-up list.
        /// </summary>
        private AutoCompleteEntryCollection m_keyworditems = new AutoCompleteEntryCollection();
        private string m_strMonikerScope = string.Empty;
        private string m_strXmlFilePath = string.Empty;
        private string m_strFolderId = string.Empty;
        private string m_strDbId = string.Empty;
        /// <summary>
        /// Whether the last parse found full-text criteria; reset at the start of each
        /// GetSearchProfileParameters call.
        /// </summary>
        private bool _bFullTextFound = false;
        private string m_queryBuilderString = string.Empty;
        private string m_queryBoxString = string.Empty;
        /// <summary>
        /// Set by user edits and by the shortcut keys, cleared when a search is requested; the
        /// timer raises SearchTimerTicked only while it is true.
        /// </summary>
        private bool m_bTextChanged = false;
        /// <summary>
        /// True while GetSearchProfileParameters rewrites the text, so those programmatic edits do
        /// not mark the text as changed by the user.
        /// </summary>
        private bool m_bInternalTextChange = false;
        /// <summary>
        /// Backing field for SearchInProgress, which also swaps the clear button image.
        /// </summary>
        private bool m_searchInProgress = false;
        /// <summary>
        /// Paths of the user's client preference file and of the default one used when the first
        /// cannot be opened; both are set by InitializeDirectories.
        /// </summary>
        private string m_strXmlClientPreference = string.Empty;
        private string m_strXmlDefaultClientPreference = string.Empty;
        /// <summary>
        /// Captions for the type, show, modified and scope keywords used when shortcut keys and
        /// scope objects are written into the text.
        /// </summary>
        private string m_strTypeCaption = string.Empty;
        private string m_strShowCaption = string.Empty;
        private string m_strModifiedCaption = string.Empty;
        private string m_strScopeCaption = string.Empty;
        /// <summary>
        /// Shortcut code to lowercased localized value tables: m_valueCaption for type and show
        /// values, m_DatevalueCaption for date values.
        /// </summary>
        private NameValueCollection m_valueCaption = new NameValueCollection();
        private NameValueCollection m_DatevalueCaption = new NameValueCollection();
        /// <summary>
        /// True when the next recorded search must be inserted as a new recent-search entry; false
        /// means it overwrites the newest entry. The Clear button and leaving the control set it
        /// back to true.
        /// </summary>
        private bool m_bNewItem = true;
        /// <summary>
        /// Maps each scope suggestion's display text, in name&lt;description&gt; form, to its
        /// object, so ReplaceText can set the scope from the chosen list row.
        /// </summary>
        private Hashtable m_hashDisplayMoniker = new Hashtable();
        /// <summary>
        /// Text of the last search that was requested; the timer compares it, trimmed, with the
        /// current text so the same query is not searched twice.
        /// </summary>
        private string m_lastSearchString = string.Empty;
        /// <summary>
        /// When a host sets this before moving focus away, the next Leave does not start a new
        /// recent-search entry; that Leave then clears the flag again.
        /// </summary>
        public bool m_bUnnecessaryFocusChange = false;
        private bool m_bCanShutDown = true;
        // To invoke Installation root path from registry
        public string m_InstallRootPath = string.Empty;
        /// <summary>
        /// Selects what UpdateList filters: true for keyword captions, false for values of the
        /// keyword before the caret.
        /// </summary>
        private bool m_bKeywordList = true;
        /// <summary>
        /// True while lookup or browse results are written into the text, so the TextChanged
        /// handler skips auto-complete for those edits.
        /// </summary>
        private bool m_bHandled = false;
        /// <summary>
        /// When true the TextChanged handler returns at once; InsertObject, AppendScopeObject and
        /// InsertScopeObject set it while embedding an object.
        /// </summary>
        private bool m_ignoreTextChange = false;
        /// <summary>
        /// Set when the current value list holds scope objects, so ReplaceText embeds the chosen
        /// object instead of typing its name.
        /// </summary>
        private bool m_bScopeKeyword = false;
        private bool m_bObjectScopeSelected = false;
        /// <summary>
        /// Base key under the current user for document value suggestions; AddValuesFromDocRegKey
        /// appends the per-attribute subkey from CommonData.hashAttributeValues.
        /// </summary>
        private string m_strStartAutoCompleteKey = @"Software\Jaldenex\WorkSite\8.0\iManExt\AutoCompleteEx\Search\";
        /// <summary>
        /// Base key for workspace and scope value suggestions; the subkeys come from
        /// CommonData.WShashAttributeValues and from the scope entry of hashAttributeValues.
        /// </summary>
        private string m_strAutoCompleteRegKey = @"Software\Jaldenex\WorkSite\8.0\iManExt\AutoCompleteEx\";
        private string m_strTemp = string.Empty;
        /// <summary>
        /// Word fragment before the caret that the pop-up list is filtered by; UpdateMatchValue
        /// sets it and GetRestOfCharacter completes it.
        /// </summary>
        private string m_strMatchText = string.Empty;
        /// <summary>
        /// Whether text changes restart the search timer; set through SetTimerSupported.
        /// </summary>
        private bool _bTimerSupported = true;
        /// <summary>
        /// Colours used by List_DrawItem for the selected row, exposed as PopupSelectionBackColor
        /// and PopupSelectionForeColor.
        /// </summary>
        private Color popSelectBackColor = System.Drawing.SystemColors.Highlight;
        private Color popSelectForeColor = System.Drawing.SystemColors.HighlightText;
        /// <summary>
        /// Position of the pop-up relative to the control's lower-left corner; AutoComplete moves X
        /// to the caret so the list opens under the word being typed.
        /// </summary>
        private Point popOffset = new Point(12,0);
        /// <summary>
        /// Value suggestions for the current keyword, rebuilt by UpdateValueEntries each time a
        /// value list is needed.
        /// </summary>
        private AutoCompleteEntryCollection valueitems = new AutoCompleteEntryCollection();
        /// <summary>
        /// Email attributes whose captions ConstructAllKeywords reads in the email view.
        /// </summary>
        private ArrayList m_listEmailAttributes = new ArrayList();
        /// <summary>
        /// Workspace attributes whose captions ConstructAllKeywords reads in the workspace view.
        /// </summary>
        private ArrayList m_listWSAttributes = new ArrayList();
        /// <summary>
        /// Attributes whose document-view captions are not added as keywords; filled by
        /// InitializeDiscardedAndEmailAttrs and checked in ConstructAllKeywords.
        /// </summary>
        private ArrayList m_listDiscardedAttributes = new ArrayList();
        /// <summary>
        /// Lowercased suggestion values read from the keyword XML for the show keyword, date and
        /// time attributes, boolean attributes and the type keyword, one list each.
        /// </summary>
        private ArrayList m_showValues = new ArrayList() ;
        private ArrayList m_dateValues = new ArrayList();
        private ArrayList m_booleanValues = new ArrayList();
        private ArrayList m_typeValues = new ArrayList();
        /// <summary>
        /// Maps attributes that have a lookup dialog to the ProgID of the COM command that
        /// ExecuteLookupCommand creates for them.
        /// </summary>
        private Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string> m_dictMetadataFields = new Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string>();
        /// <summary>
        /// Full path of RecentSearches.xml, built once by InitializeRecentSearch and reused by
        /// SaveAllRecentSearches.
        /// </summary>
        private string m_strRecentSearchXmlPath = string.Empty;
        /// <summary>
        /// Lowercased scope keyword captions from the keyword XML; IsScopeKeyword and
        /// IsKeywordScope test words against it.
        /// </summary>
        private ArrayList m_listScopeCaptions = new ArrayList();
        /// <summary>
        /// Keyword file name relative to the install root; InitializeKeywordFileNames may replace
        /// it with a path inside a language subfolder.
        /// </summary>
        private string strKeywordFileName = "QSKeywords.xml";
        /// <summary>
        /// Subclass of the host form's window that exists only while the pop-up is shown, so clicks
        /// elsewhere or moving the form close the list.
        /// </summary>
        private WinHook m_hook = null;
        /// <summary>
        /// Supplies the install root, install language and the default-to-all-databases setting.
        /// </summary>
        private RenreDex.ReadRegCustomClass ReadRegCustom = null;
        private EntryMode mode;

        #endregion

        #region Public Properties

        /// <summary>
        /// Copied from the parser in GetSearchProfileParameters and reset to false at the start of
        /// every call.
        /// </summary>
        public bool FullTextFound
        {
            get { return _bFullTextFound; }
            set { _bFullTextFound = value; }
        }
        
        /// <summary>
        /// Returns a value indicating whether the thread can close.
        /// </summary>
        public bool CanShutDown
        {
            // False only while an F2 lookup started from queryTextBox_KeyUp is running.
            get { return m_bCanShutDown; }
        }

        /// <summary>
        /// Gets or sets the key of the AutoCompleteEntry collection.
        /// </summary>
        [Editor(typeof(AutoCompleteEntryCollection.AutoCompleteEntryCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public AutoCompleteEntryCollection KeywordItems
        {
            get { return this.m_keyworditems; }
            set { this.m_keyworditems = value;}
        }

        /// <summary>
        /// Gets or sets the value key of the AutoCompleteEntry collection.
        /// </summary>
        [Editor(typeof(AutoCompleteEntryCollection.AutoCompleteEntryCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public AutoCompleteEntryCollection ValueItems
        {
            get { return this.valueitems; }
            set { this.valueitems = value;}
        }

        /// <summary>
        /// When true, TextChanged events from the text box are ignored entirely.
        /// </summary>
        public bool IgnoreTextChange
        {
            get { return m_ignoreTextChange; }
            set { m_ignoreTextChange = value; }
        }

        /// <summary>
        /// Gets or sets the mode, Text or List.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public EntryMode Mode
        {
            get { return this.mode;}
            set { this.mode = value; }
        }
        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public QueryBox()
        {
            // The install root and install language come from this reader, and the keyword file
            // name must be chosen before InitializeScopeCaptions, and later the Session setter,
            // read that file.
            ReadRegCustom = new RenreDex.ReadRegCustomClass();
            if (ReadRegCustom != null)
            {
                m_InstallRootPath = ReadRegCustom.InstallRootPath;
            }
            InitializeKeywordFileNames();
            // InitializeComponent creates the controls that the event wiring and tooltips below
            // rely on; InitializeDirectories then sets the preference file paths.
            InitializeComponent();
            InitializeDirectories();
            InitializeShortcuts();
            InitializeValueKeys();
            InitializeMetadataValues();
            InitializeRecentSearch();
            InitializeScopeCaptions();
            
            // Rich text controls
            this.queryTextBox.ObjectRemoved +=	new EventHandler(queryTextBox_ObjectRemoved);
            // Sorting keeps the pop-up rows alphabetical whatever order the collections were
            // filled in.
            autoCompleteListBox.Sorted = true;
            toolTip1.SetToolTip(this.btnMenu, Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TOOLTIP_SHOWSEARCHMENU);
            toolTip1.SetToolTip(this.btnClear, Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TOOLTIP_CLEARSEARCH);
        }

        #endregion

        #region Private & Internal Methods
        /// <summary>
        /// Chooses the keyword file from the install language, or from the current UI language when
        /// none is set. For fr, de, es, pt and zh it points into that language's subfolder, e.g. de
        /// gives de\QSKeywords_de.xml; any other language keeps QSKeywords.xml, and an error also
        /// keeps it.
        /// </summary>
        private void InitializeKeywordFileNames()
        {
            try
            {
                // Default language is English
                string strLocale = ReadRegCustom.InstallLanguage;
                // The install language is lowercased to match the comparisons below; a culture's
                // two-letter ISO name is already lowercase.
                string strLanguageName = string.IsNullOrWhiteSpace(strLocale) ? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName : strLocale.ToLower();

                // For language support, append two letter ISO abbreviation to QSKeywords in local application data folder
                if (strLanguageName == "fr")
                {
                    strKeywordFileName = @"fr\QSKeywords_fr.xml";
                }
                else if (strLanguageName == "de")
                {
                    strKeywordFileName = @"de\QSKeywords_de.xml";
                }
                else if (strLanguageName == "es")
                {
                    strKeywordFileName = @"es\QSKeywords_es.xml";
                }
                else if (strLanguageName == "pt")
                {
                    strKeywordFileName = @"pt\QSKeywords_pt.xml";
                }
                else if (strLanguageName == "zh")
                {
                    strKeywordFileName = @"zh\QSKeywords_zh.xml";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports whether the file can be opened for reading; a missing file, a locked file or
        /// denied access all give false.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                FileStream fStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                fStream.Close();
                return true;
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// Builds the keyword file path, preferring a copy in CustomConfiguration under the install
        /// root. There a localized name loses its language folder, e.g. fr\QSKeywords_fr.xml is
        /// looked for as CustomConfiguration\QSKeywords_fr.xml, while the fallback keeps the
        /// folder: installRoot\fr\QSKeywords_fr.xml.
        /// </summary>
        private string GetCustomizedOrDefaultPath(string strKeywordFileName)
        {
            string strPath = m_InstallRootPath;
            string strCustomPath = Path.Combine(strPath, strCustomConfigDir);

            // Remove localization subfolder
            if (strKeywordFileName.Contains(@"\QSKeywords_"))
            {
                // Substring(3) drops the two-letter language code and the backslash after it.
                strCustomPath = Path.Combine(strCustomPath, strKeywordFileName.Substring(3));
            }
            else
            {
                strCustomPath = Path.Combine(strCustomPath, strKeywordFileName);
            }
            
            if (DoesCustomConfigFileExist(strCustomPath))
            {
                strPath = strCustomPath;
            }
            else
            {
                strPath = Path.Combine(strPath, strKeywordFileName);
            }

            return strPath;
        }

        /// <summary>
        /// Reads the captions that mean scope from the first keyword element whose attributeId is
        /// 2002, the value of AttributeIDs.attributeScope, storing each child's text lowercased. A
        /// missing file or no matching element leaves the list empty.
        /// </summary>
        private void InitializeScopeCaptions()
        {
            try
            {
                string strXmlPath = GetCustomizedOrDefaultPath(strKeywordFileName);
                FileInfo fInfo = new FileInfo(strXmlPath);
                if (!fInfo.Exists)
                {
                    return;
                }
                XmlReaderSettings xSettings = new XmlReaderSettings();
                xSettings.IgnoreWhitespace = true;
                XmlReader rReader = XmlReader.Create(strXmlPath, xSettings);
                if (rReader == null)
                {
                    return;
                }
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(strXmlPath);
                string strXPath = @"/Keywords/DocumentCaptions/keyword[@attributeId = '2002']";
                XmlNodeList nList = xdoc.SelectNodes(strXPath);
                if (nList.Count == 0)
                {
                    return;
                }
                nList = nList[0].ChildNodes;
                foreach (XmlNode node in nList)
                {
                    m_listScopeCaptions.Add(node.InnerText.ToLower());
                }
                rReader.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the shared recent-search list from RecentSearches.xml under the user's roaming
        /// application-data folder, creating the config folders when absent. A per-user registry
        /// value, when present and an integer, replaces the maximum number of entries; otherwise
        /// the existing CommonData maximum stays. Only that many RecentSearch elements are read, in
        /// file order, which is newest first because new entries are inserted at index 0.
        /// </summary>
        private void InitializeRecentSearch()
        {
            try
            {
                CommonData.stackRecentSearches.Clear();

                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\ExpressSearch");
                if (rKey != null)
                {
                    try
                    {
                        // The unboxing cast throws when the value is absent or not a DWORD, and
                        // the inner catch then keeps the current maximum.
                        CommonData.MAXITEMSINRECENTSEARCH = (int)rKey.GetValue("RecentSearchItemstoPersist");
                    }
                    catch
                    {
                    }
                    
                    if (rKey != null)
                    {
                        rKey.Close();
                    }
                }
                
                string strDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                // The separator is added only when the folder path does not already end in a
                // backslash, so the vendor folder name is always preceded by exactly one.
                if (strDataPath.LastIndexOf(@"\") != (strDataPath.Length - 1))
                {
                    strDataPath += @"\Jaldenex";
                }
                else
                {
                    strDataPath += @"Jaldenex";
                }
                if (!Directory.Exists(strDataPath))
                {
                    Directory.CreateDirectory(strDataPath);
                }
                strDataPath += @"\QuickSearch\Config";
                if (!Directory.Exists(strDataPath))
                {
                    Directory.CreateDirectory(strDataPath);
                }
                // Appended to the empty initial value, which gives the right path because the
                // constructor calls this method once.
                m_strRecentSearchXmlPath += (strDataPath + @"\" + @"RecentSearches.xml");
                int count = 0;
                if (IsXmlFileExist(m_strRecentSearchXmlPath))
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(m_strRecentSearchXmlPath);
                    XmlNodeList nodeList = xdoc.SelectNodes(@"/RecentSearches//RecentSearch");
                    foreach (XmlNode node in nodeList)
                    {
                        // With a maximum of 10 and 15 stored elements, only the first 10 are
                        // loaded.
                        if (count >= CommonData.MAXITEMSINRECENTSEARCH)
                        {
                            break;
                        }
                        CommonData.stackRecentSearches.Add(node.InnerText);
                        count++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false when the file does not exist or does not parse as XML; callers treat false
        /// as a cue to recreate the file.
        /// </summary>
        private bool IsXmlFileExist(string strPath)
        {
            bool bReturn = true;
            try
            {
                FileInfo fInfo = new FileInfo(strPath);
                if (!fInfo.Exists)
                {
                    return (!bReturn);
                }
                XmlDocument xdoc = new XmlDocument();
                try
                {
                    xdoc.Load(strPath);
                }
                catch
                {
                    bReturn = false;
                }
            }
            catch
            {
            }

            return bReturn;
        }

        /// <summary>
        /// Registers the ProgID of the lookup command for each attribute that has one;
        /// BringLookupDialog reaches ExecuteLookupCommand only for attributes also present in
        /// CommonData.hashAttributeValues.
        /// </summary>
        private void InitializeMetadataValues()
        {
            try
            {
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeAuthor, @"IManExt.AuthorLookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeOperator,@"IManExt.OperatorLookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeLastUser,@"IManExt.LastUserLookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeType,@"IManExt.TypeLookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeClass,@"IManExt.ClassLookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeSubclass,@"IManExt.SubClassLookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom1,@"IManExt.Custom1LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom2,@"IManExt.Custom2LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom3,@"IManExt.Custom3LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom4,@"IManExt.Custom4LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom5,@"IManExt.Custom5LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom6,@"IManExt.Custom6LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom7,@"IManExt.Custom7LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom8,@"IManExt.Custom8LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom9,@"IManExt.Custom9LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom10,@"IManExt.Custom10LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom11,@"IManExt.Custom11LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom12,@"IManExt.Custom12LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom29,@"IManExt.Custom29LookupCmd");
                m_dictMetadataFields.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom30,@"IManExt.Custom30LookupCmd");
            }
            catch
            {
            }
        }


        /// <summary>
        /// Deleting the embedded object from the text also drops the shared scope, so the next
        /// parse is no longer given that scope object.
        /// </summary>
        private void queryTextBox_ObjectRemoved(object sender, EventArgs e)
        {
            try
            {
                CommonData.SCOPEOBJECT = null;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides which pop-up list to show for the caret position and rebuilds it. When
        /// IsValueList finds the caret inside a value, suggestions for that keyword are loaded;
        /// otherwise keyword captions are used. The list is hidden and shown again unless the last
        /// character is a space: 'au' lists captions starting with au, 'author:' lists every value
        /// for author, 'author: ' shows nothing. A caret at position 0 makes the character lookup
        /// throw, and the catch leaves the list as it was.
        /// </summary>
        private void AutoComplete()
		{
            try
            {
			    int iIndex = 0;
                char lastChar = '@';
                iIndex = queryTextBox.SelectionStart;
                lastChar = queryTextBox.Text[iIndex-1];
			    int	i = queryTextBox.SelectionStart;
                // The caret's x pixel position becomes the pop-up's horizontal offset.
                Point pt = queryTextBox.GetPositionFromCharIndex(queryTextBox.SelectionStart);
                popOffset.X = pt.X;

                bool bValueList = IsValueList();
                UpdateMatchValue(bValueList);

                if (bValueList && !m_bObjectScopeSelected)
                {
                    UpdateValueEntries();
                    m_bKeywordList = false;
                }
                else
                {
                    m_bObjectScopeSelected = false;
                    m_bKeywordList = true;
                }
                
                HideList();
                char lastFoundChar = GetLastFoundChar();

                // Text of length 1 shows the list regardless of the other two tests.
                if ((m_bKeywordList && (lastChar != ' ')) || (queryTextBox.Text.Length == 1) || (bValueList && (lastChar != ' ')))
                {
                    ShowList();
                }
            }
            catch
            {
            }
		}

        /// <summary>
        /// Walks left from the caret to the nearest ':', ';' or space. A ':' or ';' means a value
        /// is being typed; for 'author:jo' the walk passes o and j and stops on ':'. At a space,
        /// unless a scope keyword is active, further spaces are skipped and a ':' or ';' before
        /// them still counts, as in 'author: jo'. Otherwise an unclosed '(' further left means a
        /// parenthesised value. 'memo' or 'abc def' gives false.
        /// </summary>
        private bool IsValueList()
        {
            bool bValueList = false;
            try
            {
                int iStartIndex = queryTextBox.SelectionStart - 1;
                char lastFoundChar = '@';
                lastFoundChar = queryTextBox.Text[iStartIndex];
                while ((lastFoundChar != ':') && lastFoundChar != ';' && lastFoundChar != ' ')
                {
                    if (iStartIndex < 0)
                    {
                        break;
                    }
                    lastFoundChar = queryTextBox.Text[iStartIndex];
                    iStartIndex--;
                }
                if (lastFoundChar == ':' || lastFoundChar == ';')
                {
                    bValueList = true;
                }
                else if (lastFoundChar == ' ')
                {
                    if (m_bScopeKeyword)
                    {
                        bValueList = false;
                    }
                    else
                    {
                        if (iStartIndex >= 0)
                        {
                            // Move back to find the last non space character
                            while (iStartIndex >= 0)
                            {
                                if (queryTextBox.Text[iStartIndex] != ' ')
                                {
                                    break;
                                }
                                iStartIndex--;
                            }

                            if (iStartIndex >= 0)
                            {
                                lastFoundChar = queryTextBox.Text[iStartIndex];
                                if (lastFoundChar == ';' || lastFoundChar == ':')
                                {
                                    bValueList = true;
                                }
                                else
                                {
                                    // Check if this is part of a scope object
                                    bool bScope = false;
                                    while (iStartIndex >= 0)
                                    {
                                        if ((queryTextBox.Text[iStartIndex]) == '(')
                                        {
                                            bScope = true;
                                            break;
                                        }
                                        if (queryTextBox.Text[iStartIndex] == ')')
                                        {
                                            bScope = false;
                                            break;
                                        }
                                        iStartIndex--;
                                    }
                                    bValueList = bScope;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return bValueList;
        }

        /// <summary>
        /// Fills the shared tables mapping attributes to registry subkey names for value
        /// suggestions: hashAttributeValues for document searches, read under
        /// m_strStartAutoCompleteKey, and WShashAttributeValues for workspace searches, read under
        /// m_strAutoCompleteRegKey. The scope entries are keyed by the boxed int of
        /// AttributeIDs.attributeScope in one table and by the string 2002 in the other, and
        /// HandleSpecialValues looks them up with exactly those key types.
        /// </summary>
        private void InitializeValueKeys()
        {
            try
            {
                //Initialize to attribute Ids and value keys. Explicitly Registered in iManExt

                //Shared
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeAuthor, @"0");//Author
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeClass, @"3");//Class
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom1, @"6");//Custom 1
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom2, @"7");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom3, @"8");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom4, @"9");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom5, @"10");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom6, @"11");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom7, @"12");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom8, @"13");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom9, @"14");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom10, @"15");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom11, @"16");//Custom 11
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom12, @"17");//Custom 12
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeSubclass, @"4");//SubClass
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeType, @"5");//Type
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeOperator, @"1");//Operator
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom29, @"18");
                CommonData.hashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom30, @"19");
               
                // GenericFolder
                CommonData.hashAttributeValues.Add((int)AttributeIDs.attributeScope, @"5311\RecentFolders");//Recent Folders
                
                //Workspace
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeAuthor, @"312");//Author
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeSubclass, @"4010");//SubClass
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom1, @"316");//Custom 1
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom2, @"318");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom3, @"320");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom4, @"322");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom5, @"3360");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom6, @"3361");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom7, @"3362");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom8, @"3363");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom9, @"3364");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom10, @"3365");
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom11, @"3366");//Custom 11
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom12, @"3367");//Custom 12
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom29, @"4020");//Custom 29
                CommonData.WShashAttributeValues.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCustom30, @"4030");//Custom 30

                // GenericWorkspace
                CommonData.WShashAttributeValues.Add(@"2002",@"5311WS\RecentDatabases");//Recent Workspaces Custom databases
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the instance lists that ConstructAllKeywords reads: email attributes captioned
        /// from the email view, workspace attributes from the workspace view, and the attributes
        /// whose document-view captions are left out of the keyword table. Each call appends to the
        /// lists without clearing them.
        /// </summary>
        private void InitializeDiscardedAndEmailAttrs()
        {
            try
            {
                // Email attributes are added to cover the worst scenario when the user hasn't configured ExpressSearch in GC.
                // Initialize with the two types of email captions
                m_listEmailAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeEmailFrom);
                m_listEmailAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeEmailRecipients);
                m_listEmailAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeEmailSubject);
                m_listEmailAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeEmailSent);
                m_listEmailAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeEmailReceived);
                m_listEmailAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeEmailRead);
                
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)99);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)23);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)74);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)22);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)108);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)107);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)106);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)109);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)77);
                m_listDiscardedAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)69);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)70);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)71);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)60);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)72);
                m_listDiscardedAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCaption);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)73);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)62);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)63);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)64);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)65);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)66);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)67);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)68);
                m_listDiscardedAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeWSName);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)17);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)98);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)85);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)82);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)103);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)111);
                m_listDiscardedAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeWSComments);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)14);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)21);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)19);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)80);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)101);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)15);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)79);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)16);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)97);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)100);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)20);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)75);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)105);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)104);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)110);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)12);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)78);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)84);
                m_listDiscardedAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeType);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)76);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)81);
                m_listDiscardedAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeLastUser);
                m_listDiscardedAttributes.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)96);
                
                m_listWSAttributes.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeAuthor);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the shared caption-to-attribute table for the preferred database: document-view
        /// captions first, then the email and workspace lists, then captions from the keyword XML.
        /// Server captions lose their spaces and every key is lowercased, e.g. 'Client Name'
        /// becomes 'clientname'. A caption already present is never replaced, so server captions
        /// win over XML ones with the same text. Finally every key becomes a keyword auto-complete
        /// entry.
        /// </summary>
        private void ConstructAllKeywords()
        {
            try
            {
                Jaldenex.Worksite.Common.WSCaptions iWSCaptions = new Jaldenex.Worksite.Common.WSCaptions();
                iWSCaptions.Database = m_LoggedSession.PreferredDatabase;
        
                // Document View
                iWSCaptions.ViewType = Common.WSCaptions.ViewTypes.DocView;

                Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string> optionsDocDict = new System.Collections.Generic.Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string>();
                iWSCaptions.GetAllCaptions(out optionsDocDict);
                foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId in optionsDocDict.Keys)
                {
                    string strCaption = optionsDocDict[attrId];
                    // The type and last-revision captions replace the localized defaults from
                    // InitializeShortcuts, so the shortcut keys write the server's captions.
                    if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeType)
                    {
                        m_strTypeCaption = strCaption;   
                    }
                    else if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeLastRevision)
                    {
                        m_strModifiedCaption = strCaption;
                    }

                    if (!m_listDiscardedAttributes.Contains(attrId))
                    {
                        strCaption = RemoveSpacesFromCaption(strCaption);
                        if (!CommonData.hashCaptionsAttributes.ContainsKey(strCaption.ToLower()))
                        {
                            CommonData.hashCaptionsAttributes.Add(strCaption.ToLower(), attrId);
                        }
                    }
                }

                // Email View
                iWSCaptions.ViewType = Common.WSCaptions.ViewTypes.EmailView;

                for (int i = 0; i < m_listEmailAttributes.Count; i++)
                {
                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)m_listEmailAttributes[i];
                    string strCaption = string.Empty;
                    Common.WSCaptions.CaptionDataTypes captiondatatype;
                    captiondatatype = Common.WSCaptions.CaptionDataTypes.DataType_BSTR;
                    iWSCaptions.GetCaptionFromProfileAttributeID(attrId, out strCaption, out captiondatatype);
                    strCaption = RemoveSpacesFromCaption(strCaption);
                    if (!CommonData.hashCaptionsAttributes.ContainsKey(strCaption.ToLower()))
                    {
                        CommonData.hashCaptionsAttributes.Add(strCaption.ToLower(), attrId);
                    }
                }

                // WorkSpace View
                iWSCaptions.ViewType = Common.WSCaptions.ViewTypes.WorkSpaceView;

                for (int i = 0; i < m_listWSAttributes.Count; i++)
                {
                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)m_listWSAttributes[i];
                    string strCaption = string.Empty;
                    Common.WSCaptions.CaptionDataTypes captiondatatype;
                    captiondatatype = Common.WSCaptions.CaptionDataTypes.DataType_BSTR;
                    iWSCaptions.GetCaptionFromProfileAttributeID(attrId, out strCaption, out captiondatatype);
                    strCaption = RemoveSpacesFromCaption(strCaption);
                    if (!CommonData.hashCaptionsAttributes.ContainsKey(strCaption.ToLower()))
                    {
                        CommonData.hashCaptionsAttributes.Add(strCaption.ToLower(), attrId);
                    }
                }

				//Load Default Properties from xml file
			
				LoadDefaultPropertiesFromXmlFile(m_LoggedSession.PreferredDatabase);

                // Runs after all captions are in the table, so every source is offered as a
                // keyword.
                LoadAutoCompleteEntries();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds one keyword entry for each key of the shared caption table; KeywordItems is not
        /// cleared first, so each call appends.
        /// </summary>
        private void LoadAutoCompleteEntries()
        {
            try
            {
                foreach (string key in CommonData.hashCaptionsAttributes.Keys)
                {
                    AutoCompleteEntry entry = new AutoCompleteEntry();
                    entry.DisplayName = key;
                    this.KeywordItems.Add(entry);
                }
            }
            catch
            { 
            }
        }

		/// <summary>
		/// Adds the XML document and email captions to the shared table, lowercased and mapped to
		/// each element's base-10 attributeId, then loads the show, date, boolean and type value
		/// lists. Unlike server captions these keep their spaces. A keyword element without
		/// attributeId throws, and the catch then skips every later section of the file.
		/// </summary>
		private void LoadDefaultPropertiesFromXmlFile(IManDatabase preferredDb)
		{
            try
            {
                string strXmlPath = GetCustomizedOrDefaultPath(strKeywordFileName);
                FileInfo fInfo = new FileInfo(strXmlPath);
                if (!fInfo.Exists)
                {
                    return;
                }
                XmlReaderSettings xSettings = new XmlReaderSettings();
                xSettings.IgnoreWhitespace = true;
                XmlReader rReader = XmlReader.Create(strXmlPath, xSettings);
                if (rReader == null)
                {
                    return;
                }
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(strXmlPath);

                // Document captions
                XmlNodeList nList = xdoc.SelectNodes("//Keywords/DocumentCaptions/keyword");
                foreach (XmlNode node in nList)
                {
                    Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attr = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)Convert.ToInt32(node.Attributes["attributeId"].Value, 10);
                    foreach (XmlNode item in node.ChildNodes)
                    {
                        string strCaption = item.InnerText;
                        if (!CommonData.hashCaptionsAttributes.ContainsKey(strCaption.ToLower()))
                        {
                            CommonData.hashCaptionsAttributes.Add(strCaption.ToLower(), attr);
                        }
                    }
                }

                //Email captions
                nList = xdoc.SelectNodes("//Keywords/EmailCaptions/keyword");
                foreach (XmlNode node in nList)
                {
                    if (node != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attr = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)Convert.ToInt32(node.Attributes["attributeId"].Value, 10);
                        foreach (XmlNode item in node.ChildNodes)
                        {
                            string strCaption = item.InnerText;
                            if (!CommonData.hashCaptionsAttributes.ContainsKey(strCaption.ToLower()))
                            {
                                CommonData.hashCaptionsAttributes.Add(strCaption.ToLower(), attr);
                            }
                        }
                    }
                }
                
                // Load values from XML for "Show" keyword
                nList = xdoc.SelectNodes("//Keywords/ShowValues/ShowValue/Value");
                foreach (XmlNode valueNode in nList)
                {
                    string strValue = valueNode.InnerText.ToLower();
                    m_showValues.Add(strValue);
                }

                // Load values from XML for "Date" keywords
                nList = xdoc.SelectNodes("//Keywords/DateValues/DateValue/Value");
                foreach (XmlNode valueNode in nList)
                {
                    string strValue = valueNode.InnerText.ToLower();
                    m_dateValues.Add(strValue);
                }

                // Load values for "Boolean" keyword from XML
                nList = xdoc.SelectNodes("//Keywords/BooleanValues/BooleanValue/Value");
                foreach (XmlNode valueNode in nList)
                {
                    string strValue = valueNode.InnerText.ToLower();
                    m_booleanValues.Add(strValue);
                }

                // Load values for "Type" keyword from XML
                nList = xdoc.SelectNodes("//Keywords/TypeValues/TypeValue/Value");
                foreach (XmlNode valueNode in nList)
                {
                    string strValue = valueNode.InnerText.ToLower();
                    m_typeValues.Add(strValue);
                }

                rReader.Close();
            }
            catch
            {
            }
		}

        /// <summary>
        /// Fills the shortcut tables from lowercased localized resources. m_valueCaption maps codes
        /// 1 to 4 to type values and checkedout, worklist and normal to show values;
        /// m_DatevalueCaption maps 1 to 8 to the date resources from today through last year. The
        /// type and modified captions set here are defaults that ConstructAllKeywords replaces with
        /// the server's.
        /// </summary>
        private void InitializeShortcuts()
        {
            try
            {
                //Type Value Shortcuts
                m_valueCaption.Add("1", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TYPE_EMAIL.ToLower());
                m_valueCaption.Add("2", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TYPE_DOCUMENT.ToLower());
                m_valueCaption.Add("3", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TYPE_OFFICE.ToLower());
                m_valueCaption.Add("4", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TYPE_WS.ToLower());
                
                //Show Value Shortcuts
                m_valueCaption.Add("checkedout", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SHOW_CO.ToLower());
                m_valueCaption.Add("worklist", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SHOW_WL.ToLower());
                m_valueCaption.Add("normal", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SHOW_MYSTUFF.ToLower());
                m_strShowCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SHOW_CAPTION.ToLower();
                m_strTypeCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TYPE_CAPTION.ToLower();
                m_strModifiedCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_MODIFIED_CAPTION.ToLower();
                m_strScopeCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SCOPE_CAPTION.ToLower();
                

                //Date Value Shortcuts
                m_DatevalueCaption.Add("1", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_TODAY.ToLower());
                m_DatevalueCaption.Add("2", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_YESTERDAY.ToLower());
                m_DatevalueCaption.Add("3", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_THIS_WEEK.ToLower());
                m_DatevalueCaption.Add("4", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_LAST_WEEK.ToLower());
                m_DatevalueCaption.Add("5", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_THIS_MONTH.ToLower());
                m_DatevalueCaption.Add("6", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_LAST_MONTH.ToLower());
                m_DatevalueCaption.Add("7", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_THIS_YEAR.ToLower());
                m_DatevalueCaption.Add("8", Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_LAST_YEAR.ToLower());
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Sets the time interval for the timer to take over for AutoTrigger of query search.
        /// </summary>
        /// <param name="nSeconds">time interval in seconds</param>
        public void SetTimerInterval(int nSeconds)
        {
            try
            {
                // Seconds become milliseconds, e.g. 3 gives 3000; zero or a negative value makes
                // the Timer setter throw, which the catch ignores.
                searchTimer.Interval = nSeconds * 1000;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets whether the timer for AutoTrigger of query search is supported.
        /// </summary>
        /// <param name="bTimerSupported">whether the timer is supported</param>
        public void SetTimerSupported(bool bTimerSupported)
        {
            // Only governs the restart on text changes; once started by Load, the timer keeps
            // ticking because the tick handler restarts it.
            _bTimerSupported = bTimerSupported;
        }

        public Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters WorkspaceSearchParameter
        {
            get
            {
                // Null until the first GetSearchProfileParameters call.
                return m_returnworkspaceSearchParameters;
            }
        }

        public Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters ProfileSearchParameter
        {
            get
            {
                return m_returnprofileSearchParameters;
            }
        }

        /// <summary>
        /// Gets or sets the query text in the container.
        /// </summary>
        public string SearchText
        {
            get
            {
                return queryTextBox.Text;
            }
            set
            {
                // While the prompt label is showing, setting the text first hides it.
                if (this.labelSearchPrompt.Visible == true)
                {
                    this.labelSearchPrompt.Visible = false;
                    queryTextBox.Text = value;
                }
                else
                {
                    // An empty value while the control is unfocused also resets the last search
                    // string directly.
                    if ((value == string.Empty) &&
                        (!this.Focused))
                    {
                        // allow text clear before focus, although it's hidden
                        queryTextBox.Text = string.Empty;
                        m_lastSearchString = string.Empty;
                    }
                    else
                    {
                        queryTextBox.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DMSObject.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManDMS DMSObject
        {
            get
            {
                // Used to create parameter sets and resolve object IDs; GetSearchProfileParameters
                // and SetSearchScope need it.
                return m_imanDms;                
            }
            set
            {
                m_imanDms = value;
            }
        }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManSession Session
        {
            get
            {
                return m_LoggedSession;
            }
            set
            {
                // Assigning a session builds the keyword captions and auto-complete entries from
                // its preferred database; the DMS object has to be set as well before
                // GetSearchProfileParameters can create parameter sets.
                m_LoggedSession = value;
                // Initialize Captions
                InitializeDiscardedAndEmailAttrs();
     
                // Construct the all keywords and enter into the registry for auto complete feature.
                ConstructAllKeywords();
           }
        }

        /// <summary>
        /// Sets the profile parameters.
        /// </summary>
        /// <param name="preferredDb">The preferred DB.</param>
        /// <param name="dictProfileAttributeValues">The manager options.</param>
        /// <param name="workspaceSearch">if set to <c>true</c> [workspace search].</param>
        /// <param name="bEmailOnlySearch">if set to <c>true</c> [b email only search].</param>
        /// <param name="bCheckedOutSearch">if set to <c>true</c> [b checked out search].</param>
        /// <param name="bWorklistSearch">if set to <c>true</c> [b worklist search].</param>
        public void GetSearchProfileParameters(Com.Jaldenex.WorkSite.weldaVo.IManDatabase preferredDb,Dictionary<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, string> dictProfileAttributeValues, 
            ref bool workspaceSearch,ref bool bEmailOnlySearch, ref bool bCheckedOutSearch, 
            ref bool bWorklistSearch, ref bool bDatabaseIncluded, ref Com.Jaldenex.WorkSite.weldaVo.IManStrings imanDatabases, 
            ref Com.Jaldenex.WorkSite.weldaVo.IManFolder imanFolder, bool bDoSearch)
        {
            // Parses the text into search parameters and reports the search kind through the ref
            // flags. With a null dictionary the text is parsed once and the parser's results
            // returned. With a dictionary the first parse runs in registration mode; then scope
            // keywords are stripped, each entry is appended as keyword:value, a chosen folder or
            // database becomes the embedded scope, the text is parsed again normally and recorded
            // as a recent search. Any exception clears m_bInternalTextChange.
            try
            {
                _bFullTextFound = false;
                imanFolder = null;
                if (m_returnprofileSearchParameters == null)
                {
                    // Parameter sets are reused between calls and cleared rather than recreated.
                    m_returnprofileSearchParameters = m_imanDms.CreateProfileSearchParameters();
                }
                else
                {
                    m_returnprofileSearchParameters.Clear();
                }
                if (m_returnworkspaceSearchParameters == null)
                {
                    m_returnworkspaceSearchParameters = m_imanDms.CreateWorkspaceSearchParameters();
                }
                else
                {
                    m_returnworkspaceSearchParameters.Clear();
                }
                // A new parser for each call, given the session, the DMS object and the current
                // shared scope.
                Search.WSKeywordParser wParser = new Search.WSKeywordParser();
                // Set Session 
                wParser.Session = m_LoggedSession;
                wParser.DMSObject = m_imanDms;
                wParser.ScopeObject = CommonData.SCOPEOBJECT;
                
                bEmailOnlySearch = false;
                string strText = GetInternalSearchText();
                bool bInsertIntoRegistry = false;

                // A dictionary from the caller switches the parser into its registration mode for
                // the first pass.
                if(dictProfileAttributeValues != null)
                {
                    bInsertIntoRegistry = true;
                }
                wParser.ParseQuery(strText, preferredDb, 
                    ref bEmailOnlySearch, bInsertIntoRegistry, string.Empty, false);
                imanFolder = wParser.Folder;

                _bFullTextFound = wParser.FullTextFound;

                if (bInsertIntoRegistry == false)
                {
                    // Only the null-dictionary path returns here; the folder, full-text flag and
                    // email flag were already set by the parse.
                    m_returnprofileSearchParameters = wParser.ProfileSearchParameters;
                    m_returnworkspaceSearchParameters = wParser.WorkspaceSearchParameters;
                    bWorklistSearch = wParser.IsWorklistSearch;
                    workspaceSearch = wParser.IsWorkspaceSearch;
                    bCheckedOutSearch = wParser.IsCheckedOutSearch;
                    bDatabaseIncluded = wParser.IsDatabasesIncluded;
                    imanDatabases = wParser.IManDatabases;
                    return;
                }
                else
                {
                    bWorklistSearch = wParser.IsWorklistSearch;
                    workspaceSearch = wParser.IsWorkspaceSearch;
                    bCheckedOutSearch = wParser.IsCheckedOutSearch;
                    bDatabaseIncluded = wParser.IsDatabasesIncluded;
                    imanDatabases = wParser.IManDatabases;
                    Jaldenex.Worksite.Common.WSCaptions iWSCaptions = new Jaldenex.Worksite.Common.WSCaptions();
                    iWSCaptions.Database = preferredDb;
                    // Attribute captions are taken from the view that matches the search kind:
                    // workspace, email only, or document.
                    if (workspaceSearch == true)
                    {
                        // Workspace view
                        iWSCaptions.ViewType = Common.WSCaptions.ViewTypes.WorkSpaceView;
                    }
                    else if (bEmailOnlySearch == true)
                    {
                        // Email view
                        iWSCaptions.ViewType = Common.WSCaptions.ViewTypes.EmailView;
                    }
                    else
                    {
                        // Document View
                        iWSCaptions.ViewType = Common.WSCaptions.ViewTypes.DocView;
                    }
                    if(dictProfileAttributeValues != null)
                    {
                        // Keeps the rewrite from counting as a user change; GetQueryText then
                        // removes scope keywords from the text and reports whether one was there.
                        m_bInternalTextChange = true;
                        bool bScopeSpecified = GetQueryText(queryTextBox.Text);
                        bool bDatabaseSelected = false;
                        bool bFolderSelected = false;
                        IManFolder scopeFolder = null;
                        IManDatabase scopeDatabase = null;
                        foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId in dictProfileAttributeValues.Keys)
                        {
                            // Comments are appended as plain text, a folder moniker path becomes a
                            // folder or database scope, a database name becomes a database scope,
                            // the type is written after the type caption, and any other attribute
                            // is written as its space-free caption, a colon and the value, e.g. '
                            // clientname:123'.
                            if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeWSComments)
                            {
                                // This means Save Search was clicked , Save Search Text as Comments
                                string strComments = dictProfileAttributeValues[attrId];
                                queryTextBox.Text += " ";

                                queryTextBox.Text += strComments;
                            }
                            else if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath)
                            {
                                // Check If this is a scope object selection or scope database selection
                                string strScopeId = dictProfileAttributeValues[attrId];
                                // Check if Folder
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder iFolder = null;
                                try
                                {
                                    // The ID is tried as a folder first; a failed lookup or cast
                                    // leaves iFolder null, and the same ID is then tried as a
                                    // database.
                                    iFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)m_imanDms.GetObjectByID(strScopeId);
                                }
                                catch
                                {
                                }
                                if (iFolder != null)
                                {
                                    bFolderSelected = true;
                                    scopeFolder = iFolder;
                                    m_strFolderId = strScopeId;
                                }
                                else
                                {
                                    // Check if preferredDB
                                    Com.Jaldenex.WorkSite.weldaVo.IManDatabase iDB = null;
                                    try
                                    {
                                        iDB = (Com.Jaldenex.WorkSite.weldaVo.IManDatabase)m_imanDms.GetObjectByID(strScopeId);
                                    }
                                    catch
                                    {
                                    }
                                    if (iDB != null)
                                    {
                                        bDatabaseSelected = true;
                                        scopeDatabase = iDB;
                                        m_strDbId = strScopeId;
                                    }
                                }

                            }
                            else if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeWSName)
                            {
                                string strName = dictProfileAttributeValues[attrId];
                                // The database is looked up by name in the session, and m_strDbId
                                // keeps the name rather than an object ID.
                                IManDatabase iDB = Session.Databases.ItemByName(strName);
                                m_strDbId = strName;
                                bDatabaseSelected = true;
                                scopeDatabase = iDB;
                            }
                            else if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeType)
                            {
                                // Add Search Text as Type
                                string strComments = dictProfileAttributeValues[attrId];
                                queryTextBox.Text += " ";
                                queryTextBox.Text += m_strTypeCaption.ToLower();
                                queryTextBox.Text += " :";
                                queryTextBox.Text += strComments;
                            }
                            else
                            {
                                // Transform to the current captions and give result
                                string strCaption;
                                Common.WSCaptions.CaptionDataTypes captionDataType;
                                    
                                iWSCaptions.GetCaptionFromProfileAttributeID(attrId, out strCaption, out captionDataType);

                                string strText1 = RemoveSpacesFromCaption(strCaption);
                                queryTextBox.Text += " ";
                                queryTextBox.Text += strText1;
                                queryTextBox.Text += ":";
                                queryTextBox.Text += dictProfileAttributeValues[attrId];
                            }
                        }
                        // A folder scope is written as the scope caption, a colon and the embedded
                        // folder, and the parser is given the folder for its second pass.
                        if (bFolderSelected)
                        {
                            imanFolder = scopeFolder;
                            // Insert the selected Folder as the scope object
                            if (!string.IsNullOrEmpty(queryTextBox.Text))
                            {
                                queryTextBox.Text += " ";
                            }
                            queryTextBox.Text += m_strScopeCaption.ToLower();
                            queryTextBox.Text += ":";
                            InsertObject(scopeFolder, false);

                            CommonData.SCOPEOBJECT = scopeFolder;
                            // For Explicitly Registration
                            wParser.FolderID = scopeFolder.ObjectID;
                            wParser.ScopeObject = scopeFolder;
                            bFolderSelected = false;
                        }
                        // A scope found in the original text is put back after the new entries,
                        // using the shared scope object.
                        if (bScopeSpecified)
                        {
                            // Insert the lookup selcted object as the scope
                            if (!string.IsNullOrEmpty(queryTextBox.Text))
                            {
                                queryTextBox.Text += " ";
                            }
                            queryTextBox.Text += m_strScopeCaption.ToLower();
                            queryTextBox.Text += ":";
                            InsertObject(CommonData.SCOPEOBJECT, false);
                        }
                        // A database scope is added last; if a folder was also chosen both appear
                        // in the text, and the shared scope ends up as the database.
                        if (bDatabaseSelected)
                        {
                            // Insert the selcted Database as the scope object
                            if (!string.IsNullOrEmpty(queryTextBox.Text))
                            {
                                queryTextBox.Text += " ";
                            }
                            queryTextBox.Text += m_strScopeCaption.ToLower();
                            queryTextBox.Text += ":";
                            InsertObject(scopeDatabase, false);
                            
                            CommonData.SCOPEOBJECT = scopeDatabase;
                            // For Explicit Registration
                            wParser.DatabaseID = scopeDatabase.ObjectID;
                            wParser.ScopeObject = scopeDatabase;
                            bDatabaseSelected = false;
                        }
                        // The rewritten text is parsed again in normal mode, and its results
                        // replace those of the first pass.
                        strText = GetInternalSearchText();

                        wParser.ParseQuery(strText, preferredDb, 
                            ref bEmailOnlySearch, false, string.Empty, false);
                        imanFolder = wParser.Folder;
                        bWorklistSearch = wParser.IsWorklistSearch;
                        workspaceSearch = wParser.IsWorkspaceSearch;
                        bCheckedOutSearch = wParser.IsCheckedOutSearch;
                        bDatabaseIncluded = wParser.IsDatabasesIncluded;
                        imanDatabases = wParser.IManDatabases;
                        m_returnprofileSearchParameters = wParser.ProfileSearchParameters;
                        m_returnworkspaceSearchParameters = wParser.WorkspaceSearchParameters;
                        // Clearing the flag before calling the TextChanged handler directly makes
                        // it mark the text as changed, rerun auto-complete and raise
                        // SearchTextChanged.
                        m_bInternalTextChange = false;
                        EventArgs args = new EventArgs();
                        winTextBox1_TextBoxArea_TextChanged(this.queryTextBox, args);
                        // Recording the text as the last search keeps the timer from searching it
                        // again.
                        if (bDoSearch == true)
                        {
                            m_lastSearchString = queryTextBox.Text;
                        }

                        // Recent-search rule shared with the timer and the Return key: a new item
                        // is inserted at the front and the oldest entry dropped past the maximum,
                        // e.g. 10 entries with a maximum of 10 become 11 and then 10 again;
                        // otherwise the newest entry is overwritten.
                        if (m_bNewItem == false)
                        {
                            //FIFO
                            if (CommonData.stackRecentSearches.Count == 0)
                            {
                                InsertNewItemIntoStack();
                            }
                            else
                            {
                                ChangeFirstIteminStack();
                            }
                        }
                        else
                        {
                            InsertNewItemIntoStack();
                            if (CommonData.stackRecentSearches.Count > CommonData.MAXITEMSINRECENTSEARCH)
                            {
                                CommonData.stackRecentSearches.RemoveAt(CommonData.stackRecentSearches.Count-1);
                            }
                            m_bNewItem = false;
                        }
                    }
                }
            }
            catch
            {
                m_bInternalTextChange = false;
            }
        }

        /// <summary>
        /// Call to Requery.
        /// </summary>
        public void RequestSearch()
        {
            // Clears the changed flag first so the timer does not run the same search again, then
            // raises SearchTimerTicked with plain EventArgs; the recent-search list is not updated
            // here.
            try
            {
                m_bTextChanged = false;
                EventArgs args = new EventArgs();
                if (this.SearchTimerTicked != null)
                {
                    this.SearchTimerTicked(this, args);
                }
            }
            catch
            {
            }
        }

        public IManStrings GetDefaultDatabases()
        {
            return CommonData.defaultDatabases;
        }

        public bool DefaultDatabaseContains(string name)
        {
            return CommonData.defaultDatabases.Contains(name);
        }

        public void RemoveDatabasefromDefault(string name)
        {
            try
            {
                CommonData.defaultDatabases.RemoveByString(name);
                // Removing the last default database puts the preferred one back when the session
                // is connected, so the list is left empty only without a connected session.
                if (CommonData.defaultDatabases.Count == 0)
                {
                    if ((m_LoggedSession != null) && (m_LoggedSession.Connected == true))
                    {
                        CommonData.defaultDatabases.Add(m_LoggedSession.PreferredDatabase.Name);
                    }
                }
            }
            catch
            {
            }
        }

        public string GetDefaultDatabasebyindex(int i)
        {
            // The index is passed straight through; SaveDefaultDatabases iterates 1 to Count, so
            // indexes are used one-based.
            return CommonData.defaultDatabases.ItemByIndex(i);
        }

        public int GetDefaultDatabasesCount()
        {
            return CommonData.defaultDatabases.Count;
        }

        public void AddNametoDefaultDatabase(string name)
        {
            CommonData.defaultDatabases.Add(name);
        }
        /// <summary>
        /// Drops only the space character, e.g. 'Client Name' becomes 'ClientName'; tabs and other
        /// whitespace stay. A null caption gives an empty string through the catch.
        /// </summary>
        private string RemoveSpacesFromCaption(string strCaption)
        {
            string strNewCaption = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < strCaption.Length; i++)
                {
                    if (strCaption[i] != ' ')
                    {
                        sb.Append(strCaption[i]);
                    }
                }
                strNewCaption = sb.ToString();
            }
            catch
            {
            }

            return strNewCaption;
        }

        /// <summary>
        /// Reads the text length on the control's thread, going through Invoke when called from
        /// another thread; any error gives 0.
        /// </summary>
        private int InternalGetSearchTextLength()
        {
            int textLength = 0;
            try
            {
                if (queryTextBox.InvokeRequired == true)
                {
                    textLength = (int)queryTextBox.Invoke(new GetSearchTextLength(GetTextLength));
                }
                else
                {
                    textLength = GetTextLength();
                }
            }
            catch
            {
            }

            return textLength;
        }

        private int GetTextLength()
        {
            int textLength = 0;
            try
            {
                textLength = queryTextBox.Text.Length;
            }
            catch
            {
            }

            return textLength;
        }

        private void InternalSetSelectionLength(int selectionlength, int startSelection)
        {
            try
            {
                queryTextBox.Text += "Xyz"; // dummy to set the selection length
                if (queryTextBox.InvokeRequired == true)
                {
                    queryTextBox.Invoke(new SetSelection(SetTextBoxSelection), selectionlength, startSelection);
                }
                else
                {
                    SetTextBoxSelection(selectionlength, startSelection);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A zero length only collapses the selection; otherwise the range starting at
        /// startSelection is selected and underlined, the same style SetSearchScope gives a scope
        /// folder name.
        /// </summary>
        private void SetTextBoxSelection(int selectionlength, int startSelection)
        {
            try
            {
                if (selectionlength == 0)
                {
                    queryTextBox.SelectionLength = selectionlength;
                }
                else
                {
                    queryTextBox.SelectionLength = selectionlength;
                    queryTextBox.SelectionStart = startSelection;
                    queryTextBox.SelectionFont = new Font(queryTextBox.Font, FontStyle.Underline);
                }
            }
            catch
            {
            }
        }

        private void InternalSetSelectionStart(int selectionStart)
        {
            try
            {
                if (queryTextBox.InvokeRequired == true)
                {
                    queryTextBox.Invoke(new SetSelectionStart(SetTextBoxSelectionStart), selectionStart);
                }
                else
                {
                    SetTextBoxSelectionStart(selectionStart);
                }
            }
            catch
            {
            }
        }

        private void SetTextBoxSelectionStart(int selectionStart)
        {
            try
            {
                queryTextBox.SelectionStart = selectionStart;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends text on the control's thread.
        /// </summary>
        private void AddInternalText(string strText)
        {
            try
            {
                if (queryTextBox.InvokeRequired == true)
                {
                    queryTextBox.Invoke(new SetSearchText(AddText), strText);
                }
                else
                {
                    AddText(strText);
                }
            }
            catch
            {
            }
        }

        private void AddText(string strText)
        {
            try
            {
                queryTextBox.Text += strText;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Also appends, through SetText, rather than replacing the text; unlike AddInternalText it
        /// lets an exception from Invoke reach the caller.
        /// </summary>
        private void SetInternalText(string strText)
        {
            if (queryTextBox.InvokeRequired == true)
            {
                queryTextBox.Invoke(new SetSearchText(SetText), strText);
            }
            else
            {
                SetText(strText);
            }
        }

        private void SetText(string strText)
        {
            try
            {
                queryTextBox.Text += strText;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the text from the control's thread, going through Invoke when called from
        /// another thread.
        /// </summary>
        private string GetInternalSearchText()
        {
            string strretVal = string.Empty;
            if (queryTextBox.InvokeRequired == true)
            {
                strretVal = (string)queryTextBox.Invoke(new GetSearchText(GetText));
            }
            else
            {
                strretVal = GetText();
            }
            return strretVal;
        }

        private string GetText()
        {
            return queryTextBox.Text;
        }

        /// <summary>
        /// Method to stop timer.
        /// </summary>
        public void StopSearchTimer()
        {
            // Ticks stop until RestartSearchTimer or, when the timer is supported, a text change
            // starts it again.
            searchTimer.Stop();
        }


        /// <summary>
        /// Method to set search scope.
        /// </summary>
        public void SetSearchScope(Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters profileParameters)
        {
            try
            {
                // Without the DMS object nothing happens. Only the folder moniker path in the
                // given parameters is used: the folder is resolved by SID, 'scope:' and its name
                // are appended with the name underlined, and the path is stored in
                // m_searchParameters, replacing any earlier one. A folder that does not resolve
                // returns before anything is stored.
                if (m_imanDms == null)
                {
                    return;
                }
                if (m_searchParameters == null)
                {
                    m_searchParameters = m_imanDms.CreateProfileSearchParameters();
                }
                // Sets Scope
                if (profileParameters.Contains(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath))
                {
                    if (m_searchParameters.Contains(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath))
                    {
                        m_searchParameters.RemoveByAttribute(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath);
                    }
                    Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameter profileParameter = profileParameters.ItemByAttribute(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath);
                    if(profileParameter != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder iFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)m_imanDms.GetObjectBySID(profileParameter.Value);
                        // Update textbox by inserting scope
                        if (iFolder == null)
                        {
                            return;
                        }
                        queryTextBox.Text += "scope:";
                        m_strMonikerScope = profileParameter.Value;
                        int iStartIndex = queryTextBox.Text.Length;
                        queryTextBox.Text += iFolder.Name;
                        int iSelectionLength = queryTextBox.Text.Length - iStartIndex;
                        queryTextBox.SelectionLength = iSelectionLength;
                        queryTextBox.SelectionStart = iStartIndex;
                        queryTextBox.SelectionFont = new Font(queryTextBox.Font, FontStyle.Underline);
                        // The selection is collapsed and the caret moved to the end of the text
                        // after the underline is applied.
                        queryTextBox.SelectionLength = 0;
                        queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    }
                    // form profile parameters
                    m_searchParameters.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeFolderMonikerPath, profileParameter.Value);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method to restart Timer.
        /// </summary>
        public void RestartSearchTimer()
        {
            // Stopping before starting makes a full interval begin again from now.
            searchTimer.Stop();
            searchTimer.Start();
        }

        /// <summary>
        /// Can keep track of on going searches
        /// </summary>
        public bool SearchInProgress
        {
            get
            {
                return m_searchInProgress;
            }
            set
            {
                // The clear button shows one image while a search runs and the normal clear image
                // otherwise.
                m_searchInProgress = value;
                Bitmap bmp;
                if (m_searchInProgress == true)
                {
                    System.Resources.ResourceManager rm = Jaldenex.Worksite.Windows.Properties.LocalizableResources.ResourceManager;
                    bmp = GetBitmapFromResource(Jaldenex.Worksite.Windows.Properties.LocalizableResources.btnClear2);
                    this.btnClear.Image = (System.Drawing.Image)bmp;
                }
                else
                {
                    System.Resources.ResourceManager rm = Jaldenex.Worksite.Windows.Properties.LocalizableResources.ResourceManager;
                    bmp = GetBitmapFromResource(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDI_M_CLEAR);
                    this.btnClear.Image = (System.Drawing.Image)bmp;
                }
            }
        }

        /// <summary>
        /// Can keep track of Search Option menu visible property
        /// </summary>
        public bool SearchOptionsMenuVisible
        {
            get
            {
                // AdjustUIComponents reads this to decide whether to leave room for the menu
                // button.
                return this.btnMenu.Visible;
            }
            set
            {
                if(btnMenu.Visible != value)
                {
                    this.btnMenu.Visible = value;
                }
            }
        }
        #endregion

        #region Private methods and Event Handlers

        /// <summary>
        /// Creates the QuickSearch Config folder under the user's roaming application-data folder,
        /// CreateDirectory doing nothing for folders that already exist, and derives from it the
        /// paths of DefaultDatabases.xml and the two client preference files.
        /// </summary>
        private void InitializeDirectories()
        {
            try
            {
                String strDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                if (strDataPath.LastIndexOf(@"\") != (strDataPath.Length - 1))
                {
                    strDataPath += @"\Jaldenex";
                }
                else
                {
                    strDataPath += @"Jaldenex";
                }

                DirectoryInfo dirInfo=System.IO.Directory.CreateDirectory(strDataPath);
                strDataPath += @"\QuickSearch\Config\";
                dirInfo=System.IO.Directory.CreateDirectory(strDataPath);

                _defaultdatabaseXmlPath = strDataPath + @"DefaultDatabases.xml";

                string strSettingsXmlPath = strDataPath + @"ExpressSearchSettings.xml";
                this.m_strXmlClientPreference = strDataPath + @"ClientPreferences.xml";
                this.m_strXmlDefaultClientPreference = strDataPath + @"DefaultClientPreference.xml";
                strDataPath += @"ExpressSearchSettings.xml";
            }
            catch
            {
            }
        }

        /// <summary>
        ///Sizes the components
        /// </summary>
        private void AdjustUIComponents()
        {
            // Lays out the box for its current size: the text box is centred vertically, the
            // buttons and search icon become squares whose odd side matches the client height and
            // are aligned right, and list rows are scaled by the icon size relative to 32 pixels,
            // e.g. 48-pixel icons give 1.5. Only the Load handler calls this.
            this.SuspendLayout();
            //Adjusting for high dpi
            float factor = (float)(SystemInformation.IconSize.Height / 32f);
            this.labelSearch.Visible = true;
            this.btnClear.Visible = false;
			this.btnClear.FlatAppearance.MouseDownBackColor = ProfessionalColors.ButtonPressedHighlight;
			this.btnClear.FlatAppearance.MouseOverBackColor = ProfessionalColors.ButtonSelectedHighlight;
			this.btnMenu.FlatAppearance.MouseDownBackColor = ProfessionalColors.ButtonPressedHighlight;
			this.btnMenu.FlatAppearance.MouseOverBackColor = ProfessionalColors.ButtonSelectedHighlight;
            //Center the text
            queryTextBox.Location = new Point(queryTextBox.Left, (this.Height - queryTextBox.Font.Height) / 2 - 1);
            // The top is (Height - font height) / 2 - 1, e.g. (25 - 15) / 2 - 1 = 4, and the
            // height fills the rest of the control.
            queryTextBox.Size = new Size(queryTextBox.Width, this.Height - queryTextBox.Top);
			// A SearchBoxHintText value under the local-machine options key replaces the localized
			// prompt; an empty or absent value keeps it.
			using (Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\ExpressSearch\Options", false))
			{
				if (rKey != null)
				{
					string strHintText = rKey.GetValue("SearchBoxHintText", string.Empty) as string;
					if (!String.IsNullOrEmpty(strHintText))
					{
						labelSearchPrompt.Text = strHintText;
					}
				}
			}
            if (queryTextBox.Text == string.Empty)
            {
                labelSearchPrompt.Visible = true;
            }

            btnClear.Image = GetBitmapFromResource(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDI_M_CLEAR);

            btnMenu.Image = GetBitmapFromResource(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDI_M_DROPDOWN);

            Bitmap bmp = GetBitmapFromResource(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDI_M_SEARCH);
            labelSearch.Image = bmp;

            int iHeight = this.ClientRectangle.Height;

            // Make it odd
            if ((iHeight % 2) == 0)
            {
                // An even height such as 24 becomes 25.
                iHeight++;
            }
            btnClear.Size = new Size(iHeight, iHeight);
            btnMenu.Size = new Size(iHeight, iHeight);
            labelSearch.Size = new Size(iHeight, iHeight);
            // With the menu button shown, the text box width leaves room for the clear and menu
            // buttons and for its left margin on both sides; the search icon takes the clear
            // button's place, since AdjustButtonsAppearance shows only one of the two.
            if (SearchOptionsMenuVisible)
            {
                queryTextBox.Size = new Size(this.ClientRectangle.Width - btnClear.Width - btnMenu.Width - queryTextBox.Left - queryTextBox.Left, queryTextBox.Height);
                btnClear.Location = new Point(this.ClientRectangle.Width - btnClear.Width - btnMenu.Width, 0);

                //Center search icon
                labelSearch.Location = new Point(this.ClientRectangle.Width - labelSearch.Width - btnMenu.Width, 0);
                btnMenu.Location = new Point(this.ClientRectangle.Width - btnMenu.Width, 0);
            }
            else
            {
                // Without the menu both buttons have the same size, so subtracting btnMenu.Width
                // puts the clear button and the icon flush right.
                queryTextBox.Size = new Size(this.ClientRectangle.Width - btnClear.Width - queryTextBox.Left - queryTextBox.Left, queryTextBox.Height);
                btnClear.Location = new Point(this.ClientRectangle.Width - btnMenu.Width, 0);

                //Center search icon
                labelSearch.Location = new Point(this.ClientRectangle.Width - btnMenu.Width, 0);
            }

            // Row height scaled by the icon factor, e.g. 15 pixels at 1.5 gives 22 after
            // truncation.
            this.autoCompleteListBox.ItemHeight = (int)(autoCompleteListBox.ItemHeight * factor);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Event Handler for the Clear button. Clears the query text and the scope object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            // Clearing also ends the current recent-search entry and drops the scope, so the next
            // search starts a new entry with no scope.
            try
            {
                queryTextBox.Text = string.Empty;
                m_lastSearchString = string.Empty;
                m_bNewItem = true;
                CommonData.SCOPEOBJECT = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Icons are redrawn at the system small-icon size; bitmaps are made transparent in place
        /// and returned as the same object. Null gives null, and any other type throws an invalid
        /// cast.
        /// </summary>
        public static Bitmap GetBitmapFromResource(Object Image)
        {
            Object imgObj = Image;
            Bitmap icon = null;

            if (imgObj != null)
            {
                if (imgObj is System.Drawing.Icon)
                {
                    icon = (new Icon((Icon)imgObj, SystemInformation.SmallIconSize)).ToBitmap();
                }
                else
                {
                    Bitmap bmp = (System.Drawing.Bitmap)imgObj;
                    bmp.MakeTransparent();
                    icon = (Bitmap)imgObj;
                }
            }
            return icon;
        }

        /// <summary>
        /// Event Handler for the Search control 'Load' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchEditBox_Load(object sender, EventArgs e)
        {
            // Sets the localized prompt, lays out the controls, starts the search timer and makes
            // the pop-up form a tool window without the app-window style, so it gets no taskbar
            // button of its own; focus then moves to the control.
            try
            {
                this.labelSearchPrompt.Text = Properties.LocalizableResources.IDS_SEARCHCUETEXT;
                this.AdjustUIComponents();
                searchTimer.Start();
                autoCompletePopup.Hide();
                uint style = WIN32.GetWindowLong(autoCompletePopup.Handle, WIN32.GWL_EXSTYLE);
                // Remove WS_EX_APPWINDOW and add WS_EX_TOOLWINDOW
                style &= ~WIN32.WS_EX_APPWINDOW;
                style |= WIN32.WS_EX_TOOLWINDOW;
                WIN32.SetWindowLong(autoCompletePopup.Handle, WIN32.GWL_EXSTYLE, style);
                Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets a 3-second default, then reads the client preferences, falling back to the default
        /// preferences file when the reader cannot be created. If AutomaticStartProperty/Enabled is
        /// 1, the Seconds element sets the interval, e.g. 5 gives 5000 ms; any other value keeps 3
        /// seconds.
        /// </summary>
        private void SetTimeIntervalForSearchTimer()
        {
            // check for automatic start of query on first time the client is loaded.
            try
            {
                SetTimerInterval(3);
                XmlReaderSettings xSettings = new XmlReaderSettings();
                xSettings.IgnoreWhitespace = true;
                XmlReader rReader = null;
                try
                {
                    rReader = XmlReader.Create(this.m_strXmlClientPreference, xSettings);
                }
                catch
                {
                }
                if (rReader == null)
                {
                    rReader = XmlReader.Create(this.m_strXmlDefaultClientPreference, xSettings);
                }
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(rReader);
                XmlNodeList nodeList = xdoc.SelectNodes(@"/ClientPreferences//AutomaticStartProperty//Enabled");
                if (nodeList.Count == 0)
                {
                    // No such nodes. Hence ignore.
                    return;
                }
                XmlNode node = nodeList[0];
                if (node.InnerText == "1")
                {
                    nodeList = xdoc.SelectNodes(@"/ClientPreferences//AutomaticStartProperty//Seconds");
                    if (nodeList.Count == 0)
                    {
                        // Unexpected format, just ignore
                        return;
                    }
                    node = nodeList[0];
                    SetTimerInterval(Convert.ToInt32(node.InnerText));
                }
                rReader.Close();
            }
            catch
            {
            }
        }
    
        /// <summary>
        /// Event Handler for the TextBox1 'TextChanged' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void winTextBox1_TextBoxArea_TextChanged(object sender, System.EventArgs e)
        {
            // Runs for every edit not suppressed by IgnoreTextChange: shows or hides
            // auto-complete, marks user edits as changed, resets the last search when the box is
            // emptied, swaps the search icon and clear button, restarts the timer so a search
            // waits for a full interval without edits, and raises SearchTextChanged.
            try
            {
                if (m_ignoreTextChange == true)
                {
                    return;
                }
                // Blank text, or text inserted by a lookup or browse result, hides the list and
                // returns to keyword mode.
                if ((queryTextBox.Text.Trim().Length > 0) && (!m_bHandled))
                {
                    AutoComplete();
                }
                else
                {
                    HideList();
                    m_bKeywordList = true;
                }
                if (!m_bInternalTextChange)
                {
                    m_bTextChanged = true;
                }

                if (queryTextBox.Text.Length == 0)
                {
                    m_lastSearchString = string.Empty;
                }

                AdjustButtonsAppearance(queryTextBox.Text.Length == 0);

                // Timer to be effective only if supported.
                if (_bTimerSupported == true)
                {
                    searchTimer.Stop();
                    searchTimer.Start();
                }

                Jaldenex.Worksite.Windows.SearchEventArgs www = new Jaldenex.Worksite.Windows.SearchEventArgs(queryTextBox.Text);
                if (this.SearchTextChanged != null)
                {
                    this.SearchTextChanged(this, www);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills valueitems for the keyword before the nearest ':' left of the caret. For 'author :
        /// jo' it steps back past ':' and the spaces and reads 'author', maps the lowercased
        /// caption to its attribute and asks HandleSpecialValues for show, scope, date and boolean
        /// lists; other attributes read the document registry key, then the workspace one. The type
        /// keyword also gets the XML type values. A caption absent from the table makes the
        /// unboxing cast throw, leaving the list empty.
        /// </summary>
        private void UpdateValueEntries()
        {
            try
            {
                valueitems.Clear();
                StringBuilder strBuider = new StringBuilder();
                int iIndex = queryTextBox.SelectionStart - 1;
                for (; iIndex >= 0 && queryTextBox.Text[iIndex] != ':'; iIndex--)
                {
                }
                iIndex--;
                for (;
                    queryTextBox.Text[iIndex] == ' '; iIndex--)
                {
                }
                for (;
                    iIndex >= 0 && queryTextBox.Text[iIndex] != ' '; iIndex--)
                {
                    strBuider.Append(queryTextBox.Text[iIndex]);
                }
                char[] charArray = strBuider.ToString().Trim().ToCharArray();
                Array.Reverse(charArray);
                string strCaption = new string(charArray);
                Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId = Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeCaption;
                attrId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)CommonData.hashCaptionsAttributes[strCaption.ToLower()];
                m_currentAttrId = attrId;
                m_bScopeKeyword = false;
                // Check if the Show, ScopeFolder, Date, Boolean keywords. Ignore the other keywords with "Type". 
                if (!HandleSpecialValues(attrId))
                {
                    ArrayList regValueList = new ArrayList();
                    AddValuesFromDocRegKey(attrId, ref regValueList);
                    AddValuesFromWSRegKey(attrId, ref regValueList);
                }
                if (attrId == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.attributeType)
                {
                    for (int i = 0; i < this.m_typeValues.Count; i++)
                    {
                        AutoCompleteEntry entry1 = new AutoCompleteEntry();
                        entry1.DisplayName = m_typeValues[i].ToString();
                        valueitems.Add(entry1);
                    }
                }
            }
            catch
            {
            }
        }

        // Read and gets values from Custom Workspace registry
        private void AddValuesFromWSRegKey(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId, ref ArrayList listValues)
        {
            // Reads every value under the workspace suggestion key for the attribute, if one is
            // registered, and adds it as an entry. Values are stored as name or name<description>;
            // listValues holds names already added, so a name seen under the document key is not
            // added again, e.g. 'val<other>' is skipped after 'val<desc>'. A value that is not a
            // string makes Split throw and ends the loop.
            try
            {
                // Read and gets values from Workspace registry
                string strkey = string.Empty;
                strkey = (string)CommonData.WShashAttributeValues[attrId];

                if (strkey != null)
                {
                    string strFullKey = m_strAutoCompleteRegKey;
                    strFullKey += strkey;
                    RegistryKey rKey = Registry.CurrentUser.OpenSubKey(strFullKey);
                    if (rKey != null)
                    {
                        foreach (string strVal in rKey.GetValueNames())
                        {
                            string strValue = rKey.GetValue(strVal) as string;
                            string[] strParts = strValue.Split(new char[] { '<' });
                            if (!listValues.Contains(strParts[0]))
                            {
                                AutoCompleteEntry entry = new AutoCompleteEntry();
                                entry.DisplayName = strValue;
                                valueitems.Add(entry);
                                listValues.Add(strParts[0]);
                            }
                        }
                        rKey.Close();
                    }
                }
            }
            catch
            {
            }
        }

        // Read and gets values from Custom Document registry
        private void AddValuesFromDocRegKey(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId, ref ArrayList listValues)
        {
            // Same as the workspace reader but under m_strStartAutoCompleteKey; it runs first, so
            // a name present under both keys shows the document entry.
            try
            {
                //Read and gets values from Document registry
                string strkey = string.Empty;
                strkey = (string)CommonData.hashAttributeValues[attrId];
                if (strkey != null)
                {
                    string strFullKey = m_strStartAutoCompleteKey;
                    strFullKey += strkey;
                    RegistryKey rKey = Registry.CurrentUser.OpenSubKey(strFullKey);
                    if (rKey != null)
                    {
                        foreach (string strVal in rKey.GetValueNames())
                        {
                            string strValue = rKey.GetValue(strVal) as string;
                            string[] strParts = strValue.Split(new char[] { '<' });
                            if (!listValues.Contains(strParts[0]))
                            {
                                AutoCompleteEntry entry = new AutoCompleteEntry();
                                entry.DisplayName = strValue;
                                valueitems.Add(entry);
                                listValues.Add(strParts[0]);
                            }
                        }
                        rKey.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills valueitems for keywords whose values are fixed or are objects, returning true when
        /// it did: the show keyword gets the XML show values, the scope keyword gets recent scope
        /// objects, and date, time and boolean attributes get their XML lists. Any other attribute
        /// returns false so the caller reads registry suggestions.
        /// </summary>
        private bool HandleSpecialValues(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId)
        {
            bool bHandled = false;
            try
            {
                if (attrId == (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)AttributeIDs.attributeShow)
                {
                    for (int i = 0; i < this.m_showValues.Count; i++)
                    {
                        AutoCompleteEntry entry = new AutoCompleteEntry();
                        entry.DisplayName = m_showValues[i].ToString();
                        valueitems.Add(entry);
                    }
                    bHandled = true;
                    return true;
                }
                // Scope suggestions are object IDs stored in the registry. Each one that still
                // resolves through the session is shown as name<description>, and
                // m_hashDisplayMoniker keeps the object for that text so choosing it can set the
                // scope; IDs that no longer resolve are skipped.
                if (attrId == (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)AttributeIDs.attributeScope)
                {
                    ArrayList listValues = new ArrayList();
                    m_bScopeKeyword = true;
                    string strkey = string.Empty;
                    strkey = (string)CommonData.hashAttributeValues[(int)AttributeIDs.attributeScope];

                    if (strkey != null)
                    {
                        string strFullKey = m_strAutoCompleteRegKey;
                        strFullKey += strkey;
                        RegistryKey rKey = Registry.CurrentUser.OpenSubKey(strFullKey);
                        if (rKey != null)
                        {
                            foreach (string strVal in rKey.GetValueNames())
                            {
                                string strValue = rKey.GetValue(strVal) as string;
                                IManObject iScopeObject = null;
                                try
                                {
                                    iScopeObject = Session.DMS.GetObjectBySID(strValue) as IManObject;
                                }
                                catch
                                {
                                }
                                if (iScopeObject != null)
                                {
                                    string strName = string.Empty;
                                    string strDesc = string.Empty;
                                    GetObjectNameDescription(iScopeObject, ref strName, ref strDesc);
                                    string strDisplay = strName + "<" + strDesc + ">";
                                    if (!listValues.Contains(strValue))
                                    {
                                        AutoCompleteEntry entry = new AutoCompleteEntry();
                                        entry.DisplayName = strDisplay;
                                        if (m_hashDisplayMoniker.Contains(strDisplay))
                                        {
                                            m_hashDisplayMoniker[strDisplay] = iScopeObject;
                                        }
                                        else
                                        {
                                            m_hashDisplayMoniker.Add(strDisplay, iScopeObject);
                                        }
                                        valueitems.Add(entry);
                                        listValues.Add(strValue);
                                    }
                                }
                            }
                        }
                    }

                    // The workspace table keys the scope entry by the string 2002, so the int is
                    // converted to its string form; listValues is shared with the loop above, so
                    // an ID in both keys appears once.
                    strkey = (string)CommonData.WShashAttributeValues[((int)AttributeIDs.attributeScope).ToString()];

                    if (strkey != null)
                    {
                        string strFullKey = m_strAutoCompleteRegKey;
                        strFullKey += strkey;
                        RegistryKey rKey = Registry.CurrentUser.OpenSubKey(strFullKey);
                        if (rKey != null)
                        {
                            foreach (string strVal in rKey.GetValueNames())
                            {
                                string strValue = rKey.GetValue(strVal) as string;
                                IManObject iScopeObject = null;
                                try
                                {
                                    iScopeObject = Session.DMS.GetObjectBySID(strValue) as IManObject;
                                }
                                catch
                                {
                                }
                                if (iScopeObject != null)
                                {
                                    string strName = string.Empty;
                                    string strDesc = string.Empty;
                                    GetObjectNameDescription(iScopeObject, ref strName, ref strDesc);
                                    string strDisplay = strName + "<" + strDesc + ">";
                                    if (!listValues.Contains(strValue))
                                    {
                                        AutoCompleteEntry entry = new AutoCompleteEntry();
                                        entry.DisplayName = strDisplay;
                                        if (m_hashDisplayMoniker.Contains(strDisplay))
                                        {
                                            m_hashDisplayMoniker[strDisplay] = iScopeObject;
                                        }
                                        else
                                        {
                                            m_hashDisplayMoniker.Add(strDisplay, iScopeObject);
                                        }
                                        valueitems.Add(entry);
                                        listValues.Add(strValue);
                                    }
                                }
                            }
                        }
                    }
                    bHandled = true;
                    return true;
                }

                // For every other attribute the data type decides, and date and time share one
                // list.
                Common.WSCaptions.CaptionDataTypes attrDataType = Common.WSCaptions.GetAttributeDataType(attrId);
                if (attrDataType == Common.WSCaptions.CaptionDataTypes.DataType_DATE ||
                    attrDataType == Common.WSCaptions.CaptionDataTypes.DataType_TIME)
                {
                    for (int i = 0; i < this.m_dateValues.Count; i++)
                    {
                        AutoCompleteEntry entry = new AutoCompleteEntry();
                        entry.DisplayName = m_dateValues[i].ToString();
                        valueitems.Add(entry);
                    }
                    bHandled = true;
                }
                else if (attrDataType == Common.WSCaptions.CaptionDataTypes.DataType_BOOL)
                {
                    for (int i = 0; i < this.m_booleanValues.Count; i++)
                    {
                        AutoCompleteEntry entry = new AutoCompleteEntry();
                        entry.DisplayName = m_booleanValues[i].ToString();
                        valueitems.Add(entry);
                    }
                    bHandled = true;
                }
            }
            catch
            {
            }
            return bHandled;
        }
        
        /// <summary>
        /// Collects the characters between the caret and the nearest ':', space or ';' to its left,
        /// skipping any '(' on the way, e.g. 'author:(jo' gives 'jo' and 'memo' gives 'memo'. The
        /// result filters the pop-up list, and an empty fragment lets every entry through.
        /// </summary>
        private void UpdateMatchValue(bool bValueList)
        {
            try
            {
                StringBuilder strBuider = new StringBuilder();
                int iIndex = queryTextBox.SelectionStart - 1;
                while (iIndex >= 0 && queryTextBox.Text[iIndex] != ':' && queryTextBox.Text[iIndex] != ' ' && queryTextBox.Text[iIndex] != ';')
                {
                    if (queryTextBox.Text[iIndex] == '(')
                    {
                        iIndex--;
                        continue;
                    }
                    strBuider.Append(queryTextBox.Text[iIndex]);
                    iIndex--;
                }
                if (strBuider.ToString().Length > 0)
                {
                    char[] charArray = strBuider.ToString().Trim().ToCharArray();
                    Array.Reverse(charArray);
                    string strValue = new string(charArray);
                    m_strMatchText = strValue;
                }
                else
                {
                    m_strMatchText = string.Empty;
                }
            }
            catch
            {
            }
        }

        private void AdjustButtonsAppearance(bool showSearchIcon)
        {
            // With empty text the search icon replaces the clear button, and focus first moves to
            // the text box if the clear button had it; with text the clear button shows and the
            // menu button takes the clear button's shaded background.
            if (showSearchIcon == true)
            {
                if (btnClear.Focused == true)
                {
                    queryTextBox.Focus();
                }
                btnClear.Visible = false;
                labelSearch.Visible = true;
                this.btnMenu.BackColor = SystemColors.Window;
            }
            else
            {
                labelSearch.Visible = false;
                btnClear.Visible = true;
                this.btnMenu.BackColor = Color.FromArgb(223, 227, 235);
            }
        }

        /// <summary>
        /// Writes the shared recent-search list to RecentSearches.xml as RecentSearch elements
        /// under a RecentSearches root, replacing the old contents. A missing or unparsable file is
        /// recreated with an empty root first; null or empty entries are skipped.
        /// </summary>
        public void SaveAllRecentSearches()
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                XmlNode headerNode = null;
                if (!IsXmlFileExist(m_strRecentSearchXmlPath))
                {
                    File.Create(m_strRecentSearchXmlPath).Close();
                    XmlTextWriter xTextWriter = new XmlTextWriter(m_strRecentSearchXmlPath, null);
                    //xml doc
                    xTextWriter.WriteStartDocument();
                    //header node
                    xTextWriter.WriteStartElement(@"RecentSearches");
                    xTextWriter.WriteEndElement();

                    xTextWriter.WriteEndDocument();

                    xTextWriter.Close();
                    xdoc.Load(m_strRecentSearchXmlPath);
                    XmlNodeList nList = xdoc.SelectNodes(@"/RecentSearches");
                    if(nList.Count >0)
                    {
                        headerNode = nList[0];
                        if (headerNode != null)
                        {
                            headerNode.RemoveAll();
                        }
                    }
                }
                else
                {
                    xdoc.Load(m_strRecentSearchXmlPath);
                    XmlNodeList nList = xdoc.SelectNodes(@"/RecentSearches");
                    if (nList.Count > 0)
                    {
                        headerNode = nList[0];
                        if (headerNode != null)
                        {
                            headerNode.RemoveAll();
                        }
                    }
                }
                if (headerNode == null)
                {
                    return;
                }
                for (int i = 0; i < CommonData.stackRecentSearches.Count; i++)
                {
                    string strSearch = CommonData.stackRecentSearches[i] as string;
                    if ((strSearch != null) && strSearch.Length > 0)
                    {
                        XmlNode newChild = xdoc.CreateNode("element", "RecentSearch", "");
                        newChild.InnerText = strSearch;
                        headerNode.AppendChild(newChild);
                    }
                }
                xdoc.Save(m_strRecentSearchXmlPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the automatic search. While the pop-up is open, while the trimmed text equals the
        /// last searched text, or while no user edit happened, it only restarts the timer.
        /// Otherwise it records the text as the last search, clears the changed flag and raises
        /// SearchTimerTicked. The last search string is updated before the changed flag is checked.
        /// </summary>
        private void searchTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.autoCompleteListBox.Visible == true)
                {
                    searchTimer.Stop();
                    searchTimer.Start();
                    return;
                }
                if ((m_lastSearchString.Trim().CompareTo(queryTextBox.Text.Trim()) == 0))
                {
                    searchTimer.Stop();
                    searchTimer.Start();
                    return;
                }
                else
                {
                    m_lastSearchString = queryTextBox.Text;
                }

                if (!m_bTextChanged || this.autoCompleteListBox.Visible == true)
                {
                    searchTimer.Stop();
                    searchTimer.Start();
                    return;
                }
                m_bTextChanged = false;
                if (this.SearchTimerTicked != null)
                {
                    SearchEventArgs args = new SearchEventArgs(queryTextBox.Text);
                    this.SearchTimerTicked(this, args);
                    // The handler reports through Searched whether a search ran; only then is the
                    // query recorded as a recent search.
                    if (args.Searched == true)
                    {
                        if (m_bNewItem == false)
                        {
                            //FIFO
                            if (CommonData.stackRecentSearches.Count == 0)
                            {
                                InsertNewItemIntoStack();
                            }
                            else
                            {
                                ChangeFirstIteminStack();
                            }
                        }
                        else
                        {
                            InsertNewItemIntoStack();
                            if (CommonData.stackRecentSearches.Count > CommonData.MAXITEMSINRECENTSEARCH)
                            {
                                CommonData.stackRecentSearches.RemoveAt(CommonData.stackRecentSearches.Count - 1);
                            }
                            m_bNewItem = false;
                        }
                    }
                }
                searchTimer.Stop();
                searchTimer.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites the newest recent-search entry with the current query, in the form
        /// ExtractScope produces.
        /// </summary>
        private void ChangeFirstIteminStack()
        {
            try
            {
                string strQuery = ExtractScope(queryTextBox.Text);
                CommonData.stackRecentSearches[0] = strQuery;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Puts the current query at the front of the recent-search list; callers trim the tail to
        /// the maximum.
        /// </summary>
        private void InsertNewItemIntoStack()
        {
            try
            {
                string strQuery = ExtractScope(queryTextBox.Text);
                CommonData.stackRecentSearches.Insert(0, strQuery);
            }
            catch
            {
            }
        }

        private string ExtractScope(string strQuery)
        {
            string strRetVal = strQuery;
            try
            {
                StringBuilder sbrQuery = new StringBuilder();
                string strMoniker = string.Empty;
                for (int i = 0; i < strQuery.Length; i++)
                {
                    if (strQuery[i] == ':')
                    {
                        sbrQuery.Append(strQuery[i]);
                        if ((IsScopeKeyword(strQuery, i)) && (CommonData.SCOPEOBJECT != null))
                        {
                            strMoniker = CommonData.SCOPEOBJECT.ObjectID;
                            string strName = string.Empty;
                            string strDesc = string.Empty;
                            GetObjectNameDescription(CommonData.SCOPEOBJECT, ref strName, ref strDesc);
                            sbrQuery.Append(strName);
                            sbrQuery.Append(@"<");
                            sbrQuery.Append(strDesc);
                            sbrQuery.Append(@">");
                        }
                    }
                    else
                    {
                        sbrQuery.Append(strQuery[i]);
                    }
                }
                if (strMoniker.Length > 0)
                {
                    strRetVal = strMoniker;
                    strRetVal += @"@";
                    strRetVal += sbrQuery.ToString();
                }
                else
                {
                    strRetVal = sbrQuery.ToString();
                }
            }
            catch
            {
            }

            return strRetVal;
        }

        /// <summary>
        /// "strQuery" consists of query string without scope object
        /// here "i" ':' index and returns the status of whether specified keyword is scope or not
        /// </summary>
        /// <param name="strQuery"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public bool IsScopeKeyword(string strQuery, int startIndex)
        {
            // Reads the word that ends just before the ':' at startIndex, skipping spaces between
            // them, and checks it against the lowercased scope captions; the comparison is
            // case-sensitive, so 'Scope:' does not match a stored 'scope'. A ':' at index 0 drives
            // the index negative, and the catch returns false.
            bool bRetVal = false;
            try
            {
                startIndex--;
                int i = startIndex;
                for (; strQuery[i] == ' '; i--)
                {
                }
                StringBuilder strBuider = new StringBuilder();
                for (;
                    i >= 0 && strQuery[i] != ' '; i--)
                {
                    strBuider.Append(strQuery[i]);
                }
                char[] charArray = strBuider.ToString().Trim().ToCharArray();
                Array.Reverse(charArray);
                string strCaption = new string(charArray);
                if (m_listScopeCaptions.Contains(strCaption))
                {
                    bRetVal = true;
                }
            }
            catch
            {
            }
            return bRetVal;
        }

        private bool IsTimeOutSupported()
        {
            // Reads AutomaticStartProperty/Enabled from the client preferences, or from the
            // default file when the reader cannot be created. A value of 0 or an absent element
            // gives false, any other value true, and a read failure keeps true.
            bool bRetVal = true;
            try
            {
                XmlReaderSettings xSettings = new XmlReaderSettings();
                xSettings.IgnoreWhitespace = true;
                XmlReader rReader = null;
                try
                {
                    rReader = XmlReader.Create(this.m_strXmlClientPreference, xSettings);
                }
                catch
                {
                }
                if (rReader == null)
                {
                    rReader = XmlReader.Create(this.m_strXmlDefaultClientPreference, xSettings);
                }
                string strTimeOut = "0";
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(rReader);
                string strTag = @"/ClientPreferences//AutomaticStartProperty//" + "Enabled";
                XmlNodeList nList = xdoc.SelectNodes(strTag);
                if (nList.Count > 0)
                {
                    strTimeOut = nList[0].InnerText;
                }
                if (strTimeOut == "0")
                {
                    bRetVal = false;
                }
                rReader.Close();
            }
            catch
            {
            }
            return bRetVal;
        }

        /// <summary>
        /// Event Handler for the SearchTextBox 'PreviewKeyDown' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void queryTextBox_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Hands the key to the rich text box's own preview handling.
            queryTextBox.QueryRichTextBox_PreviewKeyDown(sender, e);
        }

        private void queryTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Back and Delete go to the rich text box. F2 opens a lookup when the last
                // non-space character before the caret is ':', ';' or '(', and CanShutDown reports
                // false while that modal lookup runs.
                Keys iKeys = e.KeyCode;
                switch (iKeys)
                {
                    case Keys.Back:
                    case Keys.Delete:
                        queryTextBox.QueryRichTextBox_KeyUp(sender, e);
                        break;
                    case Keys.F2:
                        m_bCanShutDown = false;
                        char iChar = GetLastFoundChar();
                        if ((iChar == ':') || (iChar == ';') || iChar == '(')
                        {
                            BringLookupDialog(iChar);
                        }
                        m_bCanShutDown = true;
                        break;
                    default: break;
                }
            }
            catch
            {
                m_bCanShutDown = true;
            }
        }
        
        /// <summary>
        /// Call BringLookupDialog to process.
        /// </summary>
        /// <param name="lastFoundChar"></param>
        private void BringLookupDialog(char lastFoundChar)
        {
            // Finds the keyword before the nearest ':' left of the caret, e.g. 'author:jo' gives
            // 'author', and opens the scope browser for the scope keyword or the lookup command
            // for attributes with a registered value key. Unlike UpdateValueEntries it does not
            // skip spaces before the ':', and a caption absent from the table makes the cast
            // throw, so nothing opens.
            try
            {
                StringBuilder strBuider = new StringBuilder();
                int iIndex = queryTextBox.SelectionStart - 1;
                for (; iIndex >= 0 && queryTextBox.Text[iIndex] != ':'; iIndex--)
                {
                }
                iIndex--;
                if (iIndex > 0)
                {
                    for (;
                        iIndex >= 0 && queryTextBox.Text[iIndex] != ' '; iIndex--)
                    {
                        strBuider.Append(queryTextBox.Text[iIndex]);
                    }
                }
                char[] charArray = strBuider.ToString().Trim().ToCharArray();
                Array.Reverse(charArray);
                string strCaption = new string(charArray);
                Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)CommonData.hashCaptionsAttributes[strCaption.ToLower()];
                // Check if the Scope. Ignore other keywords
                if (attrId == (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)AttributeIDs.attributeScope)
                {
                    HideList();
                    BringScopeLookup();
                }
                else if (CommonData.hashAttributeValues.ContainsKey(attrId))
                {
                    HideList();
                    ExecuteLookupCommand(attrId);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Executes the lookup command by the keyword.
        /// </summary>
        /// <param name="attrId">The AttributeId for the corresponding keyword.</param>
        private void ExecuteLookupCommand(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrId)
        {
            // Runs the lookup dialog registered for the attribute with the preferred database,
            // multiple selection and search criteria enabled; a disabled command does nothing. On
            // refresh the selected string replaces the selection with commas turned into ';', the
            // separator IsValueList recognises, e.g. 'a,b' becomes 'a;b', and each selected object
            // is stored in the auto-complete registry. An attribute with no entry throws
            // KeyNotFoundException, which the catch absorbs.
            try
            {
                string strLookupClass = m_dictMetadataFields[attrId];
                if (strLookupClass == null)
                {
                    return;
                }
                
                Com.Jaldenex.Worksite.iManExt.ICommand iCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)COMCreateObject(strLookupClass);
                Com.Jaldenex.Worksite.iManExt.ContextItems iContext;
                iContext = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                iContext.Add("IManExt.CallingObject", this);
                iContext.Add("IManExt.SelectionDlg.Object", this.m_LoggedSession.PreferredDatabase);
                iContext.Add("IManExt.SelectionDlg.MultipleSelection", true);
                iContext.Add("IManExt.SelectionDlg.SearchCriteria", true);
                iContext.Add("IManExt.SelectionDlg.ShowEnabledOnly", false);
                if (iCommand != null)
                {
                    iCommand.Initialize(iContext);
                    iCommand.Update();
                    if (iCommand.Status != (int)Com.Jaldenex.Worksite.iManExt.CommandStatus.cmdEnabled)
                    {
                        return;
                    }
                    
                    iCommand.Execute();
                    
                    if ((bool)iContext.Item("IManExt.Refresh") == true)
                    {
                        string strValue = (string)iContext.Item("IManExt.SelectedString");
                        strValue = strValue.Replace(',', ';');
                        // m_bHandled keeps the TextChanged handler from reopening auto-complete
                        // for the inserted text.
                        m_bHandled = true;
                        UpdateTextBox(strValue);
                        m_bHandled = false;
                        // Get selected Objects in SelectionDlg and update the AutoComplete Registry.
                        object[] obj = (object[])iContext.Item("IManExt.SelectionDlg.SelectedObjects");
                        for(int i=0;i<obj.GetLength(0);i++)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManObject imObj=(Com.Jaldenex.WorkSite.weldaVo.IManObject)obj[i];
                            if (imObj != null)
                            {
                                CommonData.AddToAutoCompleteRegistry(attrId, imObj);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function processes to get the scope objects lookup.
        /// </summary>
        private void BringScopeLookup()
        {
            // Opens the browse command for the session, allowing one workspace, folder shortcut,
            // folder, tab, document folder or database. The first selected object becomes the
            // shared scope, is embedded at the caret with its name and container, and is stored in
            // the registry for scope suggestions. A folder shortcut is shown by its resolved
            // folder but stored as the shortcut.
            try
            {
                Com.Jaldenex.Worksite.iManExt.IContextItems context = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass cmd = new Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass();

                // The session is wrapped in DispatchWrapper so COM receives it as IDispatch inside
                // the array.
                List<System.Runtime.InteropServices.DispatchWrapper> list = new List<System.Runtime.InteropServices.DispatchWrapper>();
                System.Runtime.InteropServices.DispatchWrapper[] wrappers = null;
                list.Add(new System.Runtime.InteropServices.DispatchWrapper(Session));

                if (list.Count > 0)
                {
                    wrappers = new System.Runtime.InteropServices.DispatchWrapper[list.Count];
                    list.CopyTo(wrappers);
                }

                context.Add("SelectedNRTSessions", wrappers);

                context.Add("IManExt.Refresh", false);

                int[] iObjectsToSelect = new int[] { 
                        (int)Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeWorkspace,
                        (int)Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolderShortcut,
                        (int)Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolder,
                        (int)Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeTab,
                        (int)Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDocFolder,
                        (int)Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDatabase
                    };

                context.Add(WSContextItems.g_bstrSelectableObjectTypes, iObjectsToSelect);
                context.Add(WSContextItems.g_bstrWindowTitle, "Choose Folder/Workspace/Database");
                context.Add("IManExt2.MultiFileSelection", false);

                ((Com.Jaldenex.Worksite.iManExt.ICommand)cmd).Initialize(context as Com.Jaldenex.Worksite.iManExt.ContextItems);
                ((Com.Jaldenex.Worksite.iManExt.ICommand)cmd).Execute();

                //Check for selected objects.
                object[] obj = (object[])context.Item(WSContextItems.g_bstrSelectedObjects);

                if (obj != null)
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManObject iObject = obj[0] as Com.Jaldenex.WorkSite.weldaVo.IManObject;
                    if (iObject != null)
                    {
                        m_bHandled = true;

                        switch (iObject.ObjectType.ObjectType)
                        {
                            case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDatabase:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManDatabase database = iObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                                    if (database != null)
                                    {
                                        CommonData.SCOPEOBJECT = iObject;
                                        this.queryTextBox.InsertObject("queryBoxdb", database.Name, this.Session.ServerName, true, true, false, false);
                                        CommonData.AddScopeToRegistryKey(iObject);
                                    }
                                }
                                break;
                            case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeTab:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManTab tab = iObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                                    if (tab != null)
                                    {
                                        CommonData.SCOPEOBJECT = iObject;
                                        this.queryTextBox.InsertObject("queryBoxtab", tab.Name, tab.Workspace.Name, true, true, false, false);
                                        CommonData.AddScopeToRegistryKey(iObject);
                                    }
                                }
                                break;
                            case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDocFolder:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = iObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                                    if (docFolder != null)
                                    {
                                        CommonData.SCOPEOBJECT = iObject;
                                        this.queryTextBox.InsertObject("queryBoxDocFolder", docFolder.Name, docFolder.Database.Name, true, true, false, false);
                                        CommonData.AddScopeToRegistryKey(iObject);
                                    }
                                }
                                break;
                            case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolder:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = iObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                    if (folder != null)
                                    {
                                        CommonData.SCOPEOBJECT = iObject;
                                        this.queryTextBox.InsertObject("queryBoxFolder", folder.Name, folder.Workspace.Name, true, true, false, false);
                                        CommonData.AddScopeToRegistryKey(iObject);
                                    }
                                }
                                break;
                            case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeWorkspace:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace = iObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                    if (workspace != null)
                                    {
                                        CommonData.SCOPEOBJECT = iObject;
                                        this.queryTextBox.InsertObject("queryBoxworkspace", workspace.Name, workspace.Database.Name, true, true, false, false);
                                        CommonData.AddScopeToRegistryKey(iObject);
                                    }
                                }
                                break;
                            case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolderShortcut:
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fShortcut = iObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                                    if (fShortcut != null)
                                    {
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolder folder1 = fShortcut.Resolve();
                                        if (folder1 != null)
                                        {
                                            CommonData.SCOPEOBJECT = iObject;
                                            this.queryTextBox.InsertObject("QueryBoxFolder", folder1.Name, folder1.Workspace.Name, true, true, false, false);
                                            CommonData.AddScopeToRegistryKey(iObject);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                m_bHandled = false;
            }
            catch
            {
                m_bHandled = false;
            }
        }

        /// <summary>
        /// Sets string to current string.
        /// </summary>
        /// <param name="str"></param>
        private void UpdateTextBox(string str)
        {
            // Replaces the current selection, or inserts at the caret when nothing is selected.
            try
            {
                queryTextBox.SelectedText = str;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the new object instance for the specified ProgID. Creates an instance of the 
        /// specified type for the given ProgID
        /// </summary>
        /// <param name="sProgID">The progID of the COM Class</param>
        /// <returns>Object instance is returned</returns>        
        public object COMCreateObject(string sProgID)
        {
            // Returns null when the ProgID is not registered or the instance cannot be created.
            try
            {
                Type type = Type.GetTypeFromProgID(sProgID);
                if (type != null)
                {// creates object instance for the progID
                    return Activator.CreateInstance(type);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// To get the last found character.
        /// </summary>
        /// <returns></returns>
        private char GetLastFoundChar()
        {
            // Returns the character left of the caret after skipping spaces, e.g. 'author: ' gives
            // ':'. The loop stops at index 0 without testing it, and a caret at 0 reads index -1,
            // which throws and returns '@', a character no caller looks for.
            char iLastChar = '@';
            try
            {
                int iIndex = queryTextBox.SelectionStart - 1;
                for (; iIndex > 0 && queryTextBox.Text[iIndex] == ' '; iIndex--)
                {
                }
                iLastChar = queryTextBox.Text[iIndex];
            }
            catch
            {
            }
            return iLastChar;
        }
        
        /// <summary>
        /// Event handler for handling search text accelerator keys
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchTextBox_TextBoxArea_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Handles accelerators: Return searches at once, several Ctrl and Ctrl+Alt chords
            // insert a keyword:value pair for common type, show and modified values, and Alt+D or
            // Ctrl+A selects all. Each handled chord suppresses the key press so the character
            // never reaches the text. The chords are tested one after another, and the Alt checks
            // keep Ctrl+W and Ctrl+Alt+W apart.
            try
            {
                if((e.KeyCode == Keys.W && e.Control && !e.Shift && e.Alt))
                {
                    if (this.ExpandQueryBuilderEvent != null)
                    {
                        this.ExpandQueryBuilderEvent(this, e);
                    }
                    e.SuppressKeyPress=true;
                }
                // Return while the pop-up is open is left to the list. Otherwise the text is
                // recorded as the last search so the timer will not repeat it, SearchTimerTicked
                // is raised with the key arguments, and a non-empty query is recorded as a recent
                // search whether or not the host searched.
                if (e.KeyCode == Keys.Return)
                {
                    m_bTextChanged = false;
                    if (autoCompleteListBox.Visible == true)
                    {
                        e.SuppressKeyPress = true;
                        return;
                    }
                    m_lastSearchString = queryTextBox.Text;
                    if (this.SearchTimerTicked != null)
                    {
                        this.SearchTimerTicked(this, e);
                    }
                    if (queryTextBox.Text.Length > 0)
                    {
                        if (m_bNewItem == false)
                        {
                            //FIFO
                            if (CommonData.stackRecentSearches.Count == 0)
                            {
                                InsertNewItemIntoStack();
                            }
                            else
                            {
                                ChangeFirstIteminStack();
                            }
                        }
                        else
                        {
                            InsertNewItemIntoStack();
                            if (CommonData.stackRecentSearches.Count > CommonData.MAXITEMSINRECENTSEARCH)
                            {
                                CommonData.stackRecentSearches.RemoveAt(CommonData.stackRecentSearches.Count - 1);
                            }
                            m_bNewItem = false;

                        }
                    }
                    e.SuppressKeyPress = true;
                }
                // Each insert deletes the selection, then inserts the caption, a colon and the
                // shortcut value, e.g. Ctrl+M puts the type value registered under code 1 after
                // the type caption, with a leading space when text already exists; the caret then
                // moves to the end of the whole text.
                if ((e.KeyCode == Keys.M && e.Control && !e.Shift && !e.Alt))
                {
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialString("1", m_strTypeCaption);
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                if ((e.KeyCode == Keys.O && e.Control && !e.Shift && !e.Alt))
                {
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialString("3", m_strTypeCaption);
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                if ((e.KeyCode == Keys.W && e.Control && !e.Shift && !e.Alt))
                {
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialString("4", m_strTypeCaption);
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                if ((e.KeyCode == Keys.H && e.Control && !e.Shift && !e.Alt))
                {
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialString("checkedout", m_strShowCaption);
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                if ((e.KeyCode == Keys.L && e.Control && !e.Shift && !e.Alt))
                {
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialString("worklist", m_strShowCaption);
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                if ((e.KeyCode == Keys.S && e.Control && !e.Shift && !e.Alt))
                {
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialString("normal", m_strShowCaption);
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                // Alt+D and Ctrl+A select the whole text.
                if ((e.KeyCode == Keys.D && !e.Control && !e.Shift && e.Alt) ||
                    (e.KeyCode == Keys.A && e.Control && !e.Shift && !e.Alt))
                {
                    m_bTextChanged = true;
                    queryTextBox.SelectionStart = 0;
                    queryTextBox.SelectionLength = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                // Ctrl+Alt+M and Ctrl+Alt+Y insert the modified caption with date codes 6 and 8,
                // the last-month and last-year resources.
                if ((e.KeyCode == Keys.M && e.Control && !e.Shift && e.Alt))
                {
                    m_bTextChanged = true;
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialDateString("6", m_strModifiedCaption);
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
                if ((e.KeyCode == Keys.Y && e.Control && !e.Shift && e.Alt))
                {
                    m_bTextChanged = true;
                    queryTextBox.SelectedText = string.Empty;
                    queryTextBox.SelectedText = AddSpecialDateString("8", m_strModifiedCaption);
                    queryTextBox.SelectionStart = queryTextBox.Text.Length;
                    e.SuppressKeyPress = true;
                }
            }
            catch
            {
            }
        }

        public void AddQueryToRecentSearch()
        {
            // Same recent-search rule as the timer and the Return key, for hosts that run a search
            // themselves; empty text is not recorded.
            try
            {
                if(queryTextBox.Text.Length == 0)
                {
                    return;
                }
                if (m_bNewItem == false)
                {
                    //FIFO
                    if (CommonData.stackRecentSearches.Count == 0)
                    {
                        InsertNewItemIntoStack();
                    }
                    else
                    {
                        ChangeFirstIteminStack();
                    }
                }
                else
                {
                    InsertNewItemIntoStack();
                    if (CommonData.stackRecentSearches.Count > CommonData.MAXITEMSINRECENTSEARCH)
                    {
                        CommonData.stackRecentSearches.RemoveAt(CommonData.stackRecentSearches.Count - 1);
                    }
                    m_bNewItem = false;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// To add special date like this week, this month , this year.
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="strTypeCaption"></param>
        /// <returns></returns>
        private string AddSpecialDateString(string strValue, string strTypeCaption)
        {
            // Builds ' caption:value' from m_DatevalueCaption, with the leading space only when
            // the box already has text and parentheses around a value containing a space, e.g.
            // 'modified:(last month)' for a value such as 'last month'. An unknown code gives an
            // empty string.
            string strRetVal = string.Empty;
            try
            {
                string strValue1 = m_DatevalueCaption[strValue];
                if (strValue1 == null)
                {
                    return string.Empty;
                }
                if (queryTextBox.Text.Length > 0)
                {
                    strRetVal += " ";
                }
                strRetVal += strTypeCaption;
                strRetVal += ":";
                if (strValue1.ToLower().Contains(" "))
                {
                    strRetVal += "(";
                }
                strRetVal += strValue1;
                if (strValue1.ToLower().Contains(" "))
                {
                    strRetVal += ")";
                }
            }
            catch
            {
            }
            return strRetVal;
        }

        /// <summary>
        /// Function adds special string to query edit box.
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="strTypeCaption"></param>
        /// <returns></returns>
        private string AddSpecialString(string strValue, string strTypeCaption)
        {
            // Same construction from m_valueCaption, used for the type and show shortcuts, e.g.
            // code checkedout after the show caption.
            string strRetVal = string.Empty;
            try
            {
                string strValue1 = m_valueCaption[strValue];
                if (strValue1 == null)
                {
                    return string.Empty;
                }
                if (queryTextBox.Text.Length > 0)
                {
                    strRetVal += " ";
                }
                strRetVal += strTypeCaption;
                strRetVal += ":";
                if (strValue1.ToLower().Contains(" "))
                {
                    strRetVal += "(";
                }
                strRetVal += strValue1;
                if (strValue1.ToLower().Contains(" "))
                {
                    strRetVal += ")";
                }
            }
            catch
            {
            }
            return strRetVal;
        }

        private void SearchEditBox_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// To set focus to Text Box -SearchPrompt
        /// </summary>
        public void SetTextBoxFocus()
        {
            // Hides the prompt label, then gives the text box focus.
            if (this.labelSearchPrompt.Visible == true)
            {
                labelSearchPrompt.Visible = false;
            }
            queryTextBox.Focus();

        }

        public void SetQueryBuilderText(string strQueryBuilderText)
        {

        }

        private void QueryBox_Leave(object sender, EventArgs e)
        {
            // Leaving the control normally makes the next recorded search a new entry; a host that
            // sets m_bUnnecessaryFocusChange suppresses that once.
            if (m_bUnnecessaryFocusChange == false)
            {
                m_bNewItem = true;
            }
            else
            {
                m_bUnnecessaryFocusChange = false;
            }
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            if (this.ShowSearchOption != null)
            {
                this.ShowSearchOption(this, null);
            }
        }

        private void QueryBox_Enter(object sender, EventArgs e)
        {
        }

        private void queryTextBox_Enter(object sender, EventArgs e)
        {
            if (labelSearchPrompt.Visible)
            {
                labelSearchPrompt.Visible = false;
            }
        }

        private void queryTextBox_Leave(object sender, EventArgs e)
        {
            // The prompt reappears only when the box is left empty.
            if (queryTextBox.Text == string.Empty)
            {
                labelSearchPrompt.Visible = true;
            }
        }

        private void labelSearchPrompt_Click(object sender, EventArgs e)
        {
            queryTextBox.Focus();
        }

        public System.Collections.ArrayList GetRecentSearchStrings()
        {
            return CommonData.stackRecentSearches;
        }

        private void autoCompleteListBox_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // A left click selects and commits the row under the pointer, the mouse
                // counterpart of Return or Tab in ProcessCmdKey.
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
            catch { }
        }

        private void List_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // Owner drawing: when State is exactly Selected the row uses the configurable
                // selection colours, otherwise the default background and the list's fore colour;
                // index -1 draws nothing.
                Color backcolor = e.BackColor;
                if (e.State == DrawItemState.Selected)
                {
                    if (e.Index != -1)
                    {
                        e.Graphics.FillRectangle(new System.Drawing.SolidBrush(PopupSelectionBackColor), e.Bounds);
                        e.Graphics.DrawString(autoCompleteListBox.Items[e.Index].ToString(), e.Font, new System.Drawing.SolidBrush(PopupSelectionForeColor), e.Bounds, StringFormat.GenericDefault);
                    }
                }
                else
                {
                    if (e.Index != -1)
                    {
                        e.DrawBackground();
                        e.Graphics.DrawString(autoCompleteListBox.Items[e.Index].ToString(), e.Font, new System.Drawing.SolidBrush(e.ForeColor), e.Bounds, StringFormat.GenericDefault);
                    }
                }
            }
            catch { }
        }
        
        public void SetParent(Form par)
        {
        }

        /// <summary>
        /// Updates the list of items.
        /// </summary>
        protected virtual void UpdateList()
        {
            // Refills the list from keywords or values filtered by the match text, then sizes the
            // pop-up. Width is the widest measured row plus 20, to which PopupWidth adds 10;
            // height is at most 8 rows plus a border allowance from this control's own
            // BorderStyle. E.g. 12 matches with 15-pixel rows and FixedSingle give 8 × 15 + 2 =
            // 122 pixels. No matches hide the list.
            try
            {
                IAutoCompleteEntry item = (IAutoCompleteEntry)autoCompleteListBox.SelectedItem;
                autoCompleteListBox.Items.Clear();

                if (m_bKeywordList)
                {
                    autoCompleteListBox.Items.AddRange(FilterList(KeywordItems).ToObjectArray());
                }
                else
                {
                    autoCompleteListBox.Items.AddRange(FilterValueList(ValueItems).ToObjectArray());
                }

                //Resize the width of the popup to match the size of the list-items
                float need = 0;
                for (int i = 0; i < autoCompleteListBox.Items.Count; i++)
                {
                    string strText = autoCompleteListBox.Items[i].ToString();
                    SizeF sz = System.Drawing.Graphics.FromHwnd(this.Handle).MeasureString(strText, autoCompleteListBox.Font);
                    if (sz.Width > need)
                        need = sz.Width;
                }

                //Resize the height of the popup to match the amount of items in it, limited to 8 items
                if (autoCompleteListBox.Items.Count == 0)
                {
                    HideList();
                    return;
                }
                else
                {
                    int count = autoCompleteListBox.Items.Count;

                    if (count > 8)
                    {
                        count = 8;
                    }
                    autoCompletePopup.Height = count * autoCompleteListBox.ItemHeight;

                    switch (BorderStyle)
                    {
                        case BorderStyle.FixedSingle:
                            autoCompletePopup.Height += 2;
                            break;
                        case BorderStyle.Fixed3D:
                            autoCompletePopup.Height += 4;
                            break;
                        case BorderStyle.None: break;
                        default: break;//Some other formborder style, cannot automatically handle its size
                    }

                    PopupWidth = Convert.ToInt32(need) + 20;

                    // With nothing selected the first row is selected, Mode being List only while
                    // that happens.
                    if (autoCompleteListBox.Items.Count > 0 && autoCompleteListBox.SelectedIndex == -1)
                    {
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

        [Browsable(true), Description("The width of the popup (-1 will auto-size the popup to the width of the textbox).")]
        public int PopupWidth
        {
            get { return autoCompletePopup.Width; }
            set
            {
                // -1 matches the control's width; any other value gets 10 extra pixels.
                if (value == -1)
                    autoCompletePopup.Width = this.Width;
                else
                    autoCompletePopup.Width = value + 10;
            }
        }

        [Description("The popup defaults to the lower left edge of the textbox.")]
        public Point PopupOffset
        {
            get { return popOffset;}
            set { popOffset = value; }
        }

        public Color PopupSelectionBackColor
        {
            get { return popSelectBackColor; }
            set { popSelectBackColor = value; }
        }

        public Color PopupSelectionForeColor
        {
            get { return popSelectForeColor; }
            set { popSelectForeColor = value; }
        }

        /// <summary>
        /// Keeps an entry when any match string starts with the match text, ignoring case, or when
        /// the match text is empty, but not a string equal to it. With 'au', 'author' is kept; once
        /// 'author' is typed in full it is dropped.
        /// </summary>
        protected virtual AutoCompleteEntryCollection FilterList(AutoCompleteEntryCollection list)
        {
            AutoCompleteEntryCollection entry = new AutoCompleteEntryCollection();
            try
            {
                foreach (IAutoCompleteEntry iace in list)
                {
                    foreach (string str in iace.MatchStrings)
                    {
                        if (str.ToUpper().StartsWith(m_strMatchText.ToUpper()) || m_strMatchText.Length == 0)
                        {
                            if (str.ToLower().CompareTo(m_strMatchText.ToLower()) != 0)
                            {
                                entry.Add(iace);
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return entry;
        }

        /// <summary>
        /// Like FilterList for value entries stored as name&lt;description&gt;: an entry matches
        /// when its name or its description starts with the match text, and an exact name match is
        /// skipped. E.g. 'val&lt;Sample&gt;' matches both 'va' and 'sa'.
        /// </summary>
        protected virtual AutoCompleteEntryCollection FilterValueList(AutoCompleteEntryCollection list)
        {
            AutoCompleteEntryCollection entry = new AutoCompleteEntryCollection();
            try
            {
                foreach (IAutoCompleteEntry iace in list)
                {
                    foreach (string str in iace.MatchStrings)
                    {
                        string[] strParts = str.Split(new char[] { '<' });
                        string strValue = strParts[0];
                        string strDesc = string.Empty;
                        if (strParts.GetLength(0) > 1)
                        {
                            strDesc = strParts[1];
                            strDesc = strDesc.Substring(0, strDesc.Length - 1);
                        }
                        if (strValue.ToUpper().StartsWith(m_strMatchText.ToUpper()) ||
                            (strDesc.Length > 0 && strDesc.ToUpper().StartsWith(m_strMatchText.ToUpper())) ||
                            m_strMatchText.Length == 0)
                        {

                            if (strValue.ToLower().CompareTo(m_strMatchText.ToLower()) != 0)
                            {
                                entry.Add(iace);
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return entry;
        }

        /// <summary>
        /// Main function to show the list based on filter matches. 
        /// </summary>
        protected virtual void ShowList()
        {
            // When the pop-up is hidden, the selection is reset, the list rebuilt, the pop-up
            // placed below the control shifted by PopupOffset and shown owned by the parent
            // window; the form hook is installed once and focus returns here so typing continues.
            // When it is already visible the list is only rebuilt.
            try
            {
                if (!autoCompletePopup.Visible)
                {
                    autoCompleteListBox.SelectedIndex = -1;
                    UpdateList();
                    Point P = this.PointToScreen(new Point(0, 0));

                    P.X = P.X + PopupOffset.X;
                    P.Y = P.Y + (this.Height + PopupOffset.Y);
                    autoCompletePopup.Location = P;

                    if (autoCompleteListBox.Items.Count > 0)
                    {
                        autoCompletePopup.Show(new WindowWrapper(this.Parent.Handle));

                        if (null == this.m_hook)
                        {
                            this.m_hook = new WinHook(this);
                            this.m_hook.AssignHandle(FindForm().Handle);
                        }

                        this.Focus();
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
        /// Hides the list.
        /// </summary>
        protected virtual void HideList()
        {
            // Returns to text mode, releases the form hook and hides the pop-up; when nothing is
            // shown only Mode changes.
            try
            {
                this.Mode = QueryBox.EntryMode.Text;
                if (null != this.m_hook)
                {
                    this.m_hook.ReleaseHandle();
                }
                this.m_hook = null;
                autoCompletePopup.Hide();
                autoCompletePopup.Visible = false;
            }
            catch
            {
            }
        }
   
        /// <summary>
        /// Call to select the current item from the list.
        /// </summary>
        protected virtual void SelectCurrentItem()
        {
            try
            {
                // Commits the selected row; a row containing '<' is a name<description> object
                // entry, which ReplaceText writes using the name.
                if (autoCompleteListBox.SelectedIndex == -1)
                {
                    return;
                }
                if (autoCompleteListBox.SelectedItem != null)
                {
                    bool bObject = false;
                    if ((autoCompleteListBox.SelectedItem.ToString().Split(new char[] { '<' })).GetLength(0) > 1)
                    {
                        bObject = true;
                    }
                    ReplaceText(autoCompleteListBox.SelectedItem.ToString(),bObject);
                }
                else
                {
                    string strReplaceText = autoCompleteListBox.Items[autoCompleteListBox.SelectedIndex].ToString();
                    bool bObject = false;
                    if ((strReplaceText.Split(new char[] { '<' })).GetLength(0) > 1)
                    {
                        bObject = true;
                    }
                    ReplaceText(strReplaceText, bObject);
                }
            }
            catch
            {
            }
        }

        private StringBuilder GetRestOfCharacter(bool bObject)
        {
            // Returns the untyped rest of the chosen entry, lowercased: with match text 'au' and
            // entry 'author' it gives 'thor'. For an object entry only the name before '<' counts.
            // Keyword filtering keeps only entries starting with the match text, which this relies
            // on.
            StringBuilder strRetVal = new StringBuilder();
            try
            {
                string strText = string.Empty;
                if (autoCompleteListBox.SelectedItem != null)
                {
                    strText = autoCompleteListBox.SelectedItem.ToString();
                }
                else
                {
                    strText = autoCompleteListBox.Items[autoCompleteListBox.SelectedIndex].ToString();
                }
                if (bObject)
                {
                    string[] strParts = strText.Split(new char[] { '<' });
                    string strName = string.Empty;
                    string strDesc = string.Empty;
                    if (strParts.GetLength(0) > 1)
                    {
                        strText = strParts[0];
                    }
                }
                for (int i = m_strMatchText.Length; i < strText.Length ; i++)
                {
                    strRetVal.Append(strText[i].ToString().ToLower());
                }
            }
            catch
            {
            }
            return strRetVal;
        }

        /// <summary>
        /// Call to replace the edit text from current filter to selected item.
        /// </summary>
        /// <param name="replaceText"></param>
        private void ReplaceText(string replaceText, bool bObject)
        {
            // Writes the chosen entry into the text in one of three ways, depending on which list
            // is shown: the rest of a keyword plus ':', an embedded scope object, or a value
            // replacing the typed fragment.
            try
            {
                // Insert a ':' at the selected place. when keywordlist is populated.
                //Insert the selcetd keyword value
                if (m_bKeywordList == true)
                {
                    // Completing a keyword immediately reruns auto-complete, so after 'au' plus
                    // 'thor:' the value list for author opens.
                    string strValue = GetRestOfCharacter(bObject).ToString();
                    queryTextBox.SelectedText = strValue + @":";
                    EnableAutoComplete();
                    m_bHandled = false;
                }
                else if(m_bScopeKeyword == true)
                {
                    // Insert the selected scope object view
                    m_bHandled = true;
                    // The object comes from the display-text table filled by HandleSpecialValues.
                    // The typed fragment back to ':', '(' or ';' is removed and the object
                    // embedded in its place with its name and description, then it becomes the
                    // shared scope; 'scope:rep' loses 'rep' before Reports is embedded.
                    IManObject iImanObject = (IManObject)m_hashDisplayMoniker[replaceText];
                    int iSelectionCount = queryTextBox.SelectionStart - 1;
                    int iOldSelectionCount = iSelectionCount;
                    int iParenthesisIndex = queryTextBox.Text.LastIndexOf('(');
                    StringBuilder sBuilder = new StringBuilder();
                    int iCounter = 0;
                    while (iSelectionCount > 0 && queryTextBox.Text[iSelectionCount] != ':' && queryTextBox.Text[iSelectionCount] != '(' &&
                        queryTextBox.Text[iSelectionCount] != ';')
                    {
                        iSelectionCount--;
                        iCounter++;
                    }
                    queryTextBox.Text = queryTextBox.Text.Remove(iSelectionCount + 1, iCounter);
                    // Inserting the selected Value. Set start selection to this index and use InsertObject and it should be fine.
                    string[] strParts = replaceText.Split(new char[] { '<' });
                    string strName = string.Empty;
                    string strDesc = string.Empty;
                    if (strParts.GetLength(0) > 1)
                    {
                        strName = strParts[0];
                        strDesc = strParts[1].Substring(0, strParts[1].Length - 1);
                    }
                    queryTextBox.SelectionStart = iSelectionCount + 1;
                    queryTextBox.InsertObject("queryBoxObject", strName, strDesc, true, true, false, false);
                    queryTextBox.SelectionStart = iSelectionCount + 2;
                    CommonData.SCOPEOBJECT = iImanObject;
                    iSelectionCount++;
                    m_bHandled = false;
                    m_bScopeKeyword = false;
                }
                else
                {
                    // For ordinary values only the name before '<' is written. The walk back also
                    // stops at a space, and the fragment found is selected and replaced: in
                    // 'author:jo' the fragment at index 7, length 2, becomes the chosen name, and
                    // a name containing a space is wrapped in parentheses.
                    string[] strParts = replaceText.Split(new char[] { '<' });
                    string strName = string.Empty;
                    string strDesc = string.Empty;
                    if (strParts.GetLength(0) > 0)
                    {
                        strName = strParts[0];
                    }
                    int iSelectionCount = queryTextBox.SelectionStart - 1;
                    int iOldSelectionCount = iSelectionCount;
                    int iParenthesisIndex = queryTextBox.Text.LastIndexOf('(');
                    int iCounter = 0;
                    while (iSelectionCount > 0 && queryTextBox.Text[iSelectionCount] != ':' && queryTextBox.Text[iSelectionCount] != '(' &&
                        queryTextBox.Text[iSelectionCount] != ';' && queryTextBox.Text[iSelectionCount] != ' ')
                    {
                        iSelectionCount--;
                        iCounter++;
                    }
                    if (strName.Contains(" "))
                    {
                        strName = @"(" + strName + @")";
                        queryTextBox.Select(iSelectionCount + 1, iCounter);
                        queryTextBox.SelectionStart = iSelectionCount + 1;
                        queryTextBox.SelectedText = strName;
                    }
                    else
                    {
                        queryTextBox.Select(iSelectionCount + 1, iCounter);
                        queryTextBox.SelectionStart = iSelectionCount + 1;
                        queryTextBox.SelectedText = strName;
                    }
                    m_bHandled = false;
                }
            }
            catch
            {
            }
        }

        private void EnableAutoComplete()
        {
            // Reruns auto-complete after a keyword has been completed, or hides the list and
            // returns to keyword mode when the text is empty.
            try
            {
                if (queryTextBox.Text.Length > 0)
                {
                    AutoComplete();
                }
                else
                {
                    HideList();
                    m_bKeywordList = true;
                }
            }
            catch
            {
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Up and Down move through the open pop-up and, past either end or when it is
                // closed, raise SearchTextBoxKeyDownEvent; both keys are consumed. Escape hides
                // the list. Return and Tab commit the row only while the pop-up is open; otherwise
                // they return false and reach the text box, whose KeyDown handles Return. Other
                // keys go to the base class and then false is returned.
                switch (keyData)
                {
                    case Keys.Up:
                        {
                            this.Mode = QueryBox.EntryMode.List;
                            if ((autoCompleteListBox.SelectedIndex > 0) && autoCompletePopup.Visible)
                            {
                                autoCompleteListBox.SelectedIndex = autoCompleteListBox.SelectedIndex - 1;
                            }
                            else
                            {
                                if (this.SearchTextBoxKeyDownEvent != null)
                                {
                                    KeyEventArgs kb = new System.Windows.Forms.KeyEventArgs(keyData);
                                    this.SearchTextBoxKeyDownEvent.Invoke(this, kb);
                                }
                            }
                            return true;
                        }
                    case Keys.Down:
                        {
                            this.Mode = QueryBox.EntryMode.List;
                            if ((autoCompleteListBox.SelectedIndex < autoCompleteListBox.Items.Count - 1) && autoCompletePopup.Visible)
                            {
                                autoCompleteListBox.SelectedIndex = autoCompleteListBox.SelectedIndex + 1;
                            }
                            else
                            {
                                if (this.SearchTextBoxKeyDownEvent != null)
                                {
                                    KeyEventArgs kb = new System.Windows.Forms.KeyEventArgs(keyData);
                                    this.SearchTextBoxKeyDownEvent.Invoke(this, kb);
                                }
                            }
                            return true;
                        }
                    case Keys.Escape:
                        this.HideList();
                        return true;
                    case Keys.Return:
                    case Keys.Tab:
                        {
                            if (autoCompletePopup.Visible)
                            {
                                this.SelectCurrentItem();
                                return true;
                            }
                            break;
                        }
                    default:
                         base.ProcessCmdKey(ref msg, keyData);break;
                }
            }
            catch
            { }
            return false;
        }

        public void SetTopMost(bool bValue)
        {
            // Keeps the pop-up above other windows or releases it, then puts focus back on the
            // control.
            autoCompletePopup.TopMost = bValue;
            Focus();
        }

        public void HideAutoCompleteList()
        {
            HideList();
        }

        private void GetObjectNameDescription(IManObject imanObject, ref string strName, ref string strDesc)
        {
            // Supplies the name and container text used for scope entries: a database shows its
            // server, a tab or folder its workspace, a document folder or workspace its database,
            // and a folder shortcut its own name and database. Other object types and null leave
            // both strings unchanged.
            try
            {
                if (imanObject != null)
                {
                    switch (imanObject.ObjectType.ObjectType)
                    {
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDatabase:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDatabase database = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                                if (database != null)
                                {
                                    strName = database.Name;
                                    strDesc = database.Session.ServerName;
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeTab:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManTab tab = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                                if (tab != null)
                                {
                                    strName = tab.Name;
                                    strDesc = tab.Workspace.Name;
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDocFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                                if (docFolder != null)
                                {
                                    strName = docFolder.Name;
                                    strDesc = docFolder.Database.Name;
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                if (folder != null)
                                {
                                    strName = folder.Name;
                                    strDesc = folder.Workspace.Name;
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeWorkspace:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                if (workspace != null)
                                {
                                    strName = workspace.Name;
                                    strDesc = workspace.Database.Name;
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolderShortcut:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fShortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                                if (fShortcut != null)
                                {
                                    strName = fShortcut.Name;
                                    strDesc = fShortcut.Database.Name;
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

        public void InsertObject(Com.Jaldenex.WorkSite.weldaVo.IManObject imanObject, bool bIncludeCaption)
        {
            // Embeds an object at the end of the text with TextChanged ignored; the finally block
            // restores that even on failure. With bIncludeCaption the scope caption and ':' are
            // appended first. The label is the object's name and the second text its container; a
            // folder shortcut is resolved and shown with its workspace, or its database when it
            // has none. The shared scope is not changed here.
            m_ignoreTextChange = true;
            try
            {
                if (bIncludeCaption)
                {
                    this.queryTextBox.Text += m_strScopeCaption.ToLower() + ":";
                }
                // Adding the text length to the start moves the caret to the end of the text.
                this.queryTextBox.SelectionStart += this.queryTextBox.Text.Length;
                if (imanObject != null)
                {
                    switch (imanObject.ObjectType.ObjectType)
                    {
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDatabase:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDatabase database = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                                if (database != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxdb", database.Name, this.Session.ServerName, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeTab:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManTab tab = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                                if (tab != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxtab", tab.Name, tab.Workspace.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDocFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                                if (docFolder != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxDocFolder", docFolder.Name, docFolder.Database.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                if (folder != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxFolder", folder.Name, folder.Workspace.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeWorkspace:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                if (workspace != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxworkspace", workspace.Name, workspace.Database.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolderShortcut:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fShortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                                if (fShortcut != null)
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolder folder1 = fShortcut.Resolve();
                                    if (folder1 != null)
                                    {
                                        if (folder1.Workspace != null)
                                        {
                                            this.queryTextBox.InsertObject("QueryBoxFolder", folder1.Name, folder1.Workspace.Name, true, true, false, false);
                                        }
                                        else
                                        {
                                            this.queryTextBox.InsertObject("QueryBoxFolder", folder1.Name, folder1.Database.Name, true, true, false, false);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            finally
            {
                m_ignoreTextChange = false;
            }
        }

        private void queryTextBox_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void queryTextBox_SelectionChanged(object sender, EventArgs e)
        {
            HideList();
        }

        public void AppendScopeObject(string strMoniker, Com.Jaldenex.WorkSite.weldaVo.IManDMS dmsObject, string strValue)
        {
            // Embeds a scope given by moniker at the end of the text. If it resolves, the object
            // becomes the shared scope and is shown by type as in InsertObject; otherwise strValue
            // in name<description> form is shown, e.g. 'Reports<Team>' gives label Reports and
            // description Team, and the shared scope stays as it was.
            try
            {
                m_ignoreTextChange = true;
                queryTextBox.SelectionStart += queryTextBox.Text.Length;
                IManObject imanObject = null;
                try
                {
                    imanObject = (IManObject)dmsObject.GetObjectByID(strMoniker);
                }
                catch
                {
                }
                if (imanObject != null)
                {
                    CommonData.SCOPEOBJECT = imanObject;
                    switch (imanObject.ObjectType.ObjectType)
                    {
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDatabase:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDatabase database = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                                if (database != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxdb", database.Name, this.Session.ServerName, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeTab:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManTab tab = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                                if (tab != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxtab", tab.Name, tab.Workspace.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDocFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                                if (docFolder != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxDocFolder", docFolder.Name, docFolder.Database.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolder:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                if (folder != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxFolder", folder.Name, folder.Workspace.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeWorkspace:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                                if (workspace != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxworkspace", workspace.Name, workspace.Database.Name, true, true, false, false);
                                }
                            }
                            break;
                        case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolderShortcut:
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fShortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                                if (fShortcut != null)
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolder folder1 = fShortcut.Resolve();
                                    if (folder1 != null)
                                    {
                                        this.queryTextBox.InsertObject("QueryBoxFolder", folder1.Name, folder1.Workspace.Name, true, true, false, false);
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    string[] strValues = strValue.Split(new char[] { '<' });
                    string strName = strValues[0];
                    string strDesc = string.Empty;
                    if (strValues.Length > 1)
                    {
                        strDesc = strValues[1].Substring(0, strValues[1].Length - 1);
                    }
                    queryTextBox.InsertObject("QueryBoxObject", strName, strDesc, true, true, false, false);
                }
                m_ignoreTextChange = false;
            }
            catch
            {
                m_ignoreTextChange = false;
            }
        }

        private void InsertScopeObject()
        {
            // Embeds the shared scope object at the caret with the same per-type labels while
            // TextChanged is ignored; there is no try here, so a caller's catch clears
            // m_ignoreTextChange if this throws, as InitializeSearchText does.
            m_ignoreTextChange = true;
            IManObject imanObject = CommonData.SCOPEOBJECT;
            if (imanObject != null)
            {
                switch (imanObject.ObjectType.ObjectType)
                {
                    case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDatabase:
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManDatabase database = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                            if (database != null)
                            {
                                this.queryTextBox.InsertObject("QueryBoxdb", database.Name, this.Session.ServerName, true, true, false, false);
                            }
                        }
                        break;
                    case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeTab:
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManTab tab = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManTab;
                            if (tab != null)
                            {
                                this.queryTextBox.InsertObject("QueryBoxtab", tab.Name, tab.Workspace.Name, true, true, false, false);
                            }
                        }
                        break;
                    case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeDocFolder:
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder docFolder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                            if (docFolder != null)
                            {
                                this.queryTextBox.InsertObject("QueryBoxDocFolder", docFolder.Name, docFolder.Database.Name, true, true, false, false);
                            }
                        }
                        break;
                    case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolder:
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                            if (folder != null)
                            {
                                this.queryTextBox.InsertObject("QueryBoxFolder", folder.Name, folder.Workspace.Name, true, true, false, false);
                            }
                        }
                        break;
                    case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeWorkspace:
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                            if (workspace != null)
                            {
                                this.queryTextBox.InsertObject("QueryBoxworkspace", workspace.Name, workspace.Database.Name, true, true, false, false);
                            }
                        }
                        break;
                    case Com.Jaldenex.WorkSite.weldaVo.imObjectType.imObjectTypeFolderShortcut:
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fShortcut = imanObject as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                            if (fShortcut != null)
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder1 = fShortcut.Resolve();
                                if (folder1 != null)
                                {
                                    this.queryTextBox.InsertObject("QueryBoxFolder", folder1.Name, folder1.Workspace.Name, true, true, false, false);
                                }
                            }
                        }
                        break;
                }
            }
            m_ignoreTextChange = false;
        }

        /// <summary>
        /// To get query text without scope keyword.
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        private bool GetQueryText(string strText)
        {
            // Replaces the text box contents with the text minus every scope keyword and its ':',
            // and returns whether one was found. For 'memo scope:' the ':' at index 10 finds
            // 'scope' with iStartIndex 4, so characters 4 to 9 are cut and 'memo' remains; a
            // keyword at the very start gives iStartIndex -1 and everything before the ':' is cut.
            bool bScopeEncountered = false;
            try
            {
                StringBuilder sb = new StringBuilder();
                bool bScopeSpecified = false;
                string strScopeCapt = string.Empty;
                int iStartIndex = 0;
                string strValueAfterScopeKeyword = string.Empty;
                for (int i = 0; i < strText.Length ; i++)
                {
                    if (strText[i] == ':')
                    {
                        if (IsScopeKeywordSpecified(strText, i, ref strScopeCapt, ref iStartIndex))
                        {
                            bScopeSpecified = true;
                            if (iStartIndex >= 0)
                            {
                                sb = sb.Remove(iStartIndex, i - iStartIndex);
                            }
                            else
                            {
                                sb =sb.Remove(0, i);
                            }
                        }
                        else
                        {
                            sb.Append(strText[i].ToString());
                        }
                    }
                    else
                    {
                        sb.Append(strText[i].ToString());
                    }
                }
                queryTextBox.Text = sb.ToString().Trim();
                bScopeEncountered = bScopeSpecified;
            }
            catch
            {
            }
            return bScopeEncountered;
        }

        /// <summary>
        /// To Initialize text in the text box.
        /// </summary>
        /// <param name="strText"></param>
        public void InitializeSearchText(string strText)
        {
            // Loads a stored query. Scope keywords are removed as in GetQueryText; if one was
            // found, the last caption seen is appended with ':' after the remaining text and the
            // shared scope object embedded after it. E.g. 'scope: memo' becomes 'memo scope:'
            // followed by the scope object.
            try
            {
                StringBuilder sb = new StringBuilder();
                int iStartIndex = 0;
                bool bScopeSpecified = false;
                string strScopeCapt = string.Empty;
                string strValueAfterScopeKeyword = string.Empty;
                for (int i = 0; i < strText.Length ; i++)
                {
                    if (strText[i] == ':')
                    {
                        if (IsScopeKeywordSpecified(strText, i, ref strScopeCapt, ref iStartIndex))
                        {
                            bScopeSpecified = true;
                            strValueAfterScopeKeyword = strScopeCapt;
                            if (iStartIndex >= 0)
                            {
                                sb = sb.Remove(iStartIndex, i - iStartIndex);
                            }
                            else
                            {
                                sb = sb.Remove(0, i);
                            }
                        }
                        else
                        {
                            sb.Append(strText[i].ToString());
                        }
                    }
                    else
                    {
                        sb.Append(strText[i].ToString());
                    }
                }
                queryTextBox.Text = sb.ToString().Trim();
                if (bScopeSpecified == true)
                {
                    // Append Scope caption before inserting scope object.
                    if (!string.IsNullOrEmpty(queryTextBox.Text))
                    {
                        queryTextBox.Text += " ";
                    }
                    queryTextBox.Text += strValueAfterScopeKeyword;
                    queryTextBox.Text += ":";
                    queryTextBox.SelectionStart += queryTextBox.Text.Length;
                    InsertScopeObject();
                }
            }
            catch
            {
                m_ignoreTextChange = false;
            }
        }

        /// <summary>
        /// To see if next character specifies any scope keyword
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool IsScopeKeywordSpecified(string strText, int i, ref string strScopeCapt, ref int iStartIndex)
        {
            // Reads the word before the ':' at i, skipping spaces, returns it through strScopeCapt
            // and reports whether it is a scope caption. When no spaces separate word and ':',
            // iStartIndex ends one position before the word, e.g. 4 for 'memo scope:', and -1 when
            // the word starts the text.
            bool bRetval = false;
            try
            {
                i--;
                iStartIndex = i;
                StringBuilder strBuider = new StringBuilder();
                while (i >= 0 && strText[i] == ' ')
                {
                    i--;
                }
                while (i >= 0 && strText[i] != ' ')
                {
                    strBuider.Append(strText[i]);
                    i--;
                    iStartIndex = iStartIndex - 1;
                }
                char[] charArray = strBuider.ToString().Trim().ToCharArray();
                Array.Reverse(charArray);
                string strCaption = new string(charArray);
                bRetval = IsKeywordScope(strCaption);
                strScopeCapt=strCaption;
            }
            catch
            {
            }
            return bRetval;
        }

        /// <summary>
        /// To check if the word is a scope keyword.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool IsKeywordScope(string p)
        {
            // Case-insensitive test against both the XML scope captions and the localized scope
            // caption.
            if ((m_listScopeCaptions.Contains(p.ToLower())) || (m_strScopeCaption.ToLower().CompareTo(p.ToLower()) == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Initialize list of defaults only when no default database is present.
        /// </summary>
        /// <param name="session"></param>
        public void InitializeDatabaseIfEmpty(IManSession session)
        {
            // Fills the default databases only when the list is empty: every session database when
            // the DefaulttoAllDB registry value is 1, otherwise just the preferred database.
            try
            {
                if (CommonData.defaultDatabases.Count == 0)
                {
                    if (!this.IsDefaultToAllDB())
                    {
                        CommonData.defaultDatabases.Add(session.PreferredDatabase.Name);
                    }
                    else
                    {
                        foreach (IManDatabase database in session.Databases)
                        {
                            CommonData.defaultDatabases.Add(database.Name);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private bool IsDefaultToAllDB()
        {
            bool bRetVal = false;
            if (ReadRegCustom.QueryDWORDValue(@"iManExtSearch\DefaulttoAllDB", 0) == 1)
            {
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// To clear default databases
        /// </summary>
        public void ClearDefaultDatabases()
        {
            try
            {
                CommonData.defaultDatabases.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        ///CLear the current scope object.
        /// </summary>
        public void ClearScopeObject()
        {
            CommonData.SCOPEOBJECT = null;
        }

        public void SetFocusToTextBox(bool bScope)
        {
            // Either way the caret goes to the end of the text.
            queryTextBox.Focus();
            if (bScope)
            {
                queryTextBox.SelectionStart = queryTextBox.Text.Length;
            }
            else
            {
                queryTextBox.SelectionStart = queryTextBox.Text.Length;
            }
        }
        
        /// <summary>
        /// To load the default Databses from custom xml stored in app data folder
        /// </summary>
        /// <param name="nRTSession"></param>
        public void LoadDefaultDatabases(NRTSession nRTSession)
        {
            // Replaces the default databases with those stored for the session's server in
            // DefaultDatabases.xml, laid out as scope/Databases[@server]/Database, keeping only
            // names the server still has. A missing or unreadable file leaves the list empty,
            // which InitializeDatabaseIfEmpty can then fill.
            try
            {
                CommonData.defaultDatabases.Clear();

                // Default databases implementation changes
                if (IsXmlFileExist(_defaultdatabaseXmlPath))
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(_defaultdatabaseXmlPath);
                    string strXPath = "/scope/Databases[@server='";
                    strXPath += (((INRTSession2)nRTSession).ServerName);
                    strXPath += "']";
                    XmlNode nRoot = xdoc.SelectSingleNode(strXPath);
                    if (nRoot != null)
                    {
                        foreach (XmlNode node in nRoot.ChildNodes)
                        {
                            if (IsValidDatabase(nRTSession, node.InnerText))
                            {
                                CommonData.defaultDatabases.Add(node.InnerText);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private bool IsValidDatabase(NRTSession nRTSession, string strDB)
        {
            bool bRetVal = false;
            try
            {
                // A name is valid when the session's database collection returns an item for it; a
                // null item or an exception from the lookup gives false.
                if (((INRTDatabases)((INRTSession2)nRTSession).Databases).Item(strDB) != null)
                {
                    bRetVal = true;
                }
            }
            catch
            {
            }
            return bRetVal;
        }

        /// <summary>
        /// To save the default DataBases to custom xml stored in application data folder.
        /// </summary>
        /// <param name="nRTSession"></param>
        public void SaveDefaultDatabases(NRTSession nRTSession)
        {
            // Rewrites this server's entry in DefaultDatabases.xml: an absent or unparsable file
            // is recreated with an empty scope root, existing Databases elements for the server
            // are removed, and one new element listing every default database is appended, leaving
            // other servers' entries intact. A null session does nothing.
            try
            {
                if (nRTSession == null)
                {
                    return;
                }
                XmlDocument xdoc = new XmlDocument();
                string strxPath = string.Empty;
                if (!IsXmlFileExist(_defaultdatabaseXmlPath))
                {
                    File.Create(_defaultdatabaseXmlPath).Close();
                    XmlTextWriter xTextWriter = new XmlTextWriter(_defaultdatabaseXmlPath, null);
                    //xml doc
                    xTextWriter.WriteStartDocument();
                    //header node
                    xTextWriter.WriteStartElement(@"scope");
                    xTextWriter.WriteEndElement();

                    xTextWriter.WriteEndDocument();

                    xTextWriter.Close();
                    xdoc.Load(_defaultdatabaseXmlPath);
                }
                else
                {
                    xdoc.Load(_defaultdatabaseXmlPath);
                    strxPath = "/scope/Databases[@server='";
                    strxPath += (((INRTSession2)nRTSession).ServerName);
                    strxPath += "']";
                    XmlNodeList nList = xdoc.SelectNodes(strxPath);
                    XmlNode nRoot = xdoc.SelectSingleNode("/scope");
                    foreach (XmlNode node in nList)
                    {
                        nRoot.RemoveChild(node);
                    }
                }

                XmlNode parentNode = xdoc.SelectSingleNode(@"/scope");
                if (parentNode == null)
                {
                    return;
                }
                XmlNode headerNode = xdoc.CreateNode("element", "Databases", "");
                XmlAttribute attr = xdoc.CreateAttribute(@"server");
                attr.Value = ((INRTSession2)nRTSession).ServerName;
                headerNode.Attributes.Append(attr);
                parentNode.AppendChild(headerNode);
                strxPath = "/scope/Databases[@server='";
                strxPath += (((INRTSession2)nRTSession).ServerName);
                strxPath += "']";
                headerNode = xdoc.SelectSingleNode(strxPath);
                if (headerNode == null)
                {
                    return;
                }
                // ItemByIndex is read from 1 to Count inclusive, so the list is indexed from one.
                for (int j = 1; j <= CommonData.defaultDatabases.Count; j++)
                {
                    string strDB = CommonData.defaultDatabases.ItemByIndex(j);
                    XmlNode newChild = xdoc.CreateNode("element", "Database", "");
                    newChild.InnerText = strDB;
                    headerNode.AppendChild(newChild);
                }
                xdoc.Save(_defaultdatabaseXmlPath);
            }
            catch
            {
            }
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer searchTimer;
        private QueryRichTextBox queryTextBox;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnMenu;
        private System.Windows.Forms.Label labelSearch;
        private System.Windows.Forms.Label labelSearchPrompt;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ListBox autoCompleteListBox;
        private System.Windows.Forms.Form autoCompletePopup;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Besides disposing the designer components, the list box handlers are detached.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            this.autoCompleteListBox.DrawItem -= new System.Windows.Forms.DrawItemEventHandler(this.List_DrawItem);
            this.autoCompleteListBox.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.autoCompleteListBox_MouseDown);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the timer starts at 3000 ms, the pop-up is a borderless form kept out
        /// of the taskbar holding an owner-drawn list, and the text box events are wired to the
        /// handlers in this class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBox));
            this.searchTimer = new System.Windows.Forms.Timer(this.components);
            this.btnClear = new System.Windows.Forms.Button();
            this.btnMenu = new System.Windows.Forms.Button();
            this.labelSearch = new System.Windows.Forms.Label();
            this.labelSearchPrompt = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.autoCompleteListBox = new System.Windows.Forms.ListBox();
            this.autoCompletePopup = new System.Windows.Forms.Form();
            this.queryTextBox = new QueryRichTextBox(this.components);
            this.autoCompletePopup.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchTimer
            // 
            this.searchTimer.Interval = 3000;
            this.searchTimer.Tick += new System.EventHandler(this.searchTimer_Tick);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.BackColor = System.Drawing.Color.FromArgb(223, 227, 235);
            this.btnClear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(193, 204, 228);
            this.btnClear.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnClear.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnClear.Name = "btnClear";
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.UseMnemonic = false;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnMenu
            // 
            resources.ApplyResources(this.btnMenu, "btnMenu");
            this.btnMenu.BackColor = System.Drawing.SystemColors.Window;
            this.btnMenu.FlatAppearance.BorderColor = System.Drawing.SystemColors.Window;
            this.btnMenu.FlatAppearance.BorderSize = 0;
            this.btnMenu.ForeColor = System.Drawing.SystemColors.MenuText;
            this.btnMenu.Name = "btnMenu";
            this.toolTip1.SetToolTip(this.btnMenu, resources.GetString("btnMenu.ToolTip"));
            this.btnMenu.UseMnemonic = false;
            this.btnMenu.UseVisualStyleBackColor = false;
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // labelSearch
            // 
            resources.ApplyResources(this.labelSearch, "labelSearch");
            this.labelSearch.Name = "labelSearch";
            // 
            // labelSearchPrompt
            // 
            resources.ApplyResources(this.labelSearchPrompt, "labelSearchPrompt");
            this.labelSearchPrompt.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.labelSearchPrompt.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelSearchPrompt.Name = "labelSearchPrompt";
            this.labelSearchPrompt.Click += new System.EventHandler(this.labelSearchPrompt_Click);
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
            // queryTextBox
            // 
            resources.ApplyResources(this.queryTextBox, "queryTextBox");
            this.queryTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.queryTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.queryTextBox.DetectUrls = false;
            this.queryTextBox.Name = "queryTextBox";
            this.queryTextBox.SelectionChanged += new System.EventHandler(this.queryTextBox_SelectionChanged);
            this.queryTextBox.TextChanged += new System.EventHandler(this.winTextBox1_TextBoxArea_TextChanged);
            this.queryTextBox.Enter += new System.EventHandler(this.queryTextBox_Enter);
            this.queryTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_TextBoxArea_KeyDown);
            this.queryTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.queryTextBox_KeyUp);
            this.queryTextBox.Leave += new System.EventHandler(this.queryTextBox_Leave);
            this.queryTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.queryTextBox_MouseDown);
            this.queryTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.queryTextBox_PreviewKeyDown);
            // 
            // QueryBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.labelSearch);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.labelSearchPrompt);
            this.Controls.Add(this.queryTextBox);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "QueryBox";
            this.Load += new System.EventHandler(this.SearchEditBox_Load);
            this.Enter += new System.EventHandler(this.QueryBox_Enter);
            this.Leave += new System.EventHandler(this.QueryBox_Leave);
            this.Resize += new System.EventHandler(this.SearchEditBox_Resize);
            this.autoCompletePopup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Subclasses the host form's window while the pop-up is open, so a mouse click outside the
        /// QueryBox's screen rectangle, or a move or resize of the form, hides the pop-up.
        /// WM_PARENTNOTIFY covers clicks on child controls, which do not reach the form as ordinary
        /// mouse messages. Every message is still passed on to the form.
        /// </summary>
        private class WinHook : NativeWindow
        {
            private const int WM_MOVE = 0x0003;
            private const int WM_SIZE = 0x0005;
            private const int WM_NCLBUTTONDOWN = 0x00A1;
            private const int WM_NCRBUTTONDOWN = 0x00A4;
            private const int WM_NCMBUTTONDOWN = 0x00A7;
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;
            private const int WM_RBUTTONDOWN = 0x0204;
            private const int WM_RBUTTONDBLCLK = 0x0206;
            private const int WM_MBUTTONDOWN = 0x0207;
            private const int WM_MBUTTONDBLCLK = 0x0209;
            private const int WM_PARENTNOTIFY = 0x0210;

            QueryBox tb;
            public WinHook(QueryBox tbox)
            {
                try
                {
                    tb = tbox;
                }
                catch
                {
                }
            }

            protected override void WndProc(ref Message m)
            {
                try
                {
                    int msg = m.Msg;
                    switch (msg)
                    {
                        case WM_NCLBUTTONDOWN:
                        case WM_NCRBUTTONDOWN:
                        case WM_NCMBUTTONDOWN:
                        case WM_LBUTTONDOWN:
                        case WM_LBUTTONDBLCLK:
                        case WM_RBUTTONDOWN:
                        case WM_RBUTTONDBLCLK:
                        case WM_MBUTTONDOWN:
                        case WM_MBUTTONDBLCLK:
                            {
                                // LParam packs x in the low word and y in the high word; the point
                                // is taken as form client coordinates and converted to screen
                                // coordinates for the test.
                                Point point = tb.FindForm().PointToScreen(new Point((int)m.LParam));
                                Point controlSP;

                                controlSP = tb.PointToScreen(new Point(0, 0));
                                Rectangle rectangle = new Rectangle(controlSP, tb.Size);
                                if (!rectangle.Contains(point))
                                {
                                    tb.HideList(); // Hide auto complete list so that it won't interfere with the intended operation
                                }
                            }
                            break;
                        case WM_MOVE:
                        case WM_SIZE:
                            tb.HideList();
                            break;
                        case WM_PARENTNOTIFY:
                            // For WM_PARENTNOTIFY the mouse message is carried in WParam and the
                            // click point in LParam.
                            msg = (int)m.WParam;
                            switch (msg)
                            {
                                case WM_NCLBUTTONDOWN:
                                case WM_NCRBUTTONDOWN:
                                case WM_NCMBUTTONDOWN:
                                case WM_LBUTTONDOWN:
                                case WM_LBUTTONDBLCLK:
                                case WM_RBUTTONDOWN:
                                case WM_RBUTTONDBLCLK:
                                case WM_MBUTTONDOWN:
                                case WM_MBUTTONDBLCLK:
                                    {
                                        Point point = tb.FindForm().PointToScreen(new Point((int)m.LParam));
                                        Point controlSP;

                                        controlSP = tb.PointToScreen(new Point(0, 0));
                                        Rectangle rectangle = new Rectangle(controlSP, tb.Size);
                                        if (!rectangle.Contains(point))
                                        {
                                            tb.HideList(); // Hide auto complete list so that it won't interfere with the intended operation
                                        }
                                        break;
                                    }
                            }
                            break;
                    }
                }
                catch
                {
                }
                // Always forwarded, so the form still handles the click that closed the list.
                base.WndProc(ref m);
            }
        }
    }

    /// <summary>
    /// Carries the query text to SearchTextChanged and SearchTimerTicked handlers; a
    /// SearchTimerTicked handler sets Searched to tell the timer a search ran, which is what adds
    /// the query to the recent searches.
    /// </summary>
    public class SearchEventArgs : System.EventArgs
    {
        private string m_strText;
        private bool m_bSearched = false;
        
        public SearchEventArgs(string strText)
            : base()
        {
            m_strText = strText;
        }

        public SearchEventArgs(string strText, bool bSearched)
            : base()
        {
            m_strText = strText;
            m_bSearched = bSearched;
        }

        public bool Searched
        {
            get { return m_bSearched; }
            set { m_bSearched = value; }
        }

        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }
    }
    /// The valid AttrubuteIds exclusive to ExpressSearch
    public enum AttributeIDs
    {
        /// <summary>
        /// Get or Set Show Keyword of the attribute in a search box
        /// </summary>
        attributeShow = 2003,
        /// <summary>
        /// Get or Set Scope Keyword of the attribute in a search box
        /// </summary>
        attributeScope = 2002
    }
}

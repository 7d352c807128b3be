/*
 * Keeps the column layout and window settings of a list view in per-user XML files, and falls back
 * to read-only default files under the install root when a user file has no value. Construction
 * resolves all file paths, builds one XmlHelper per file, and loads the selected and available
 * column lists for the document, email and workspace views. The ViewType property then decides
 * which pair of lists and which parser each column method acts on, so it must be set before those
 * calls. Add, remove, width and sort edits change only the in-memory lists until SaveAll rewrites
 * the current view's file, while move and group-by edits go straight to the parsers. The window
 * and miner settings are read and written through their properties on the miner settings file, and
 * only AutoFit caches its read.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Com.Jaldenex.WorkSite.weldaVo;
using System.IO;

using IMANEXTLib;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    /// <summary>
    /// Each instance resolves its paths again and reloads the columns of all three views from disk
    /// when it is built, so separate instances do not share in-memory edits.
    /// </summary>
    public class WSOptions
    {
        #region private vars

        private Hashtable _tableGrpSelIndexToProperty = new Hashtable();
        /// <summary>
        /// Set through Session and passed to the group-by dialog in ShowGroupByDlg.
        /// </summary>
        Com.Jaldenex.WorkSite.weldaVo.IManSession _iManSession;
        /// <summary>
        /// Each view has a selected list and an available list that form a pair. AddColumn and
        /// RemoveColumn move a WSColumn object between the two lists, and SaveAll writes both of
        /// them to the view's user file.
        /// </summary>
        private List<WSColumn> _DocumentSelXMLTable = new List<WSColumn>();
        private List<WSColumn> _DocumentAvXMLTable = new List<WSColumn>();

        private List<WSColumn> _EmailSelXMLTable = new List<WSColumn>();
        private List<WSColumn> _EmailAvXMLTable = new List<WSColumn>();

        /// <summary>
        /// Refilled from the group-by file on every get of GroupByCols, for the current view only.
        /// </summary>
        private List<WSColumn> _GroupBySelXMLTable = new List<WSColumn>();

        private List<WSColumn> _WspaceSelXMLTable = new List<WSColumn>();
        private List<WSColumn> _WspaceAvXMLTable = new List<WSColumn>();

        /// <summary>
        /// new ViewTypes() is the zero value, which is Document, so a fresh instance acts on the
        /// document lists until ViewType is set.
        /// </summary>
        private ViewTypes _viewType = new ViewTypes();
        /// <summary>
        /// Per-user file paths inside the Config folder, filled by InitializeFiles. They stay empty
        /// if that method throws before reaching them.
        /// </summary>
        private string DocumentXMLFilePath = string.Empty;
        private string EmailXMLFilePath = string.Empty;
        private string WspaceXMLFilePath = string.Empty;
        private string QueryBuilderXMLFilePath = string.Empty;
        private string MinerSettingsXMLFilePath = string.Empty;
        private string GroupByXMLFilePath = string.Empty;

        /// <summary>
        /// Install-root files, or their CustomConfiguration replacements, read when a user file
        /// lacks a section or a setting.
        /// </summary>
        private string DefaultQueryBuilderXMLFilePath = string.Empty;
        private string DefaultDocumentXMLFilePath = string.Empty;
        private string DefaultEmailXMLFilePath = string.Empty;
        private string DefaultWspaceXMLFilePath = string.Empty;
        private string DefaultMinerSettingsXMLFilePath = string.Empty;
        private string DefaultGroupByXMLFilePath = string.Empty;
        
        // parsers to parse xml files
        protected XmlHelper DocumentxmlParser;
        protected XmlHelper EmailxmlParser;
        private XmlHelper WspacexmlParser;
        private XmlHelper QueryBuilderxmlParser;
        protected XmlHelper MinerSettingsParser;
        private XmlHelper GroupByxmlParser;

        /// <summary>
        /// The Default parsers are only read from in this class. All writes go through the per-user
        /// parsers.
        /// </summary>
        private XmlHelper DefaultDocumentxmlParser;
        private XmlHelper DefaultEmailxmlParser;
        private XmlHelper DefaultWspacexmlParser;
        private XmlHelper DefaultQueryBuilderxmlParser;
        private XmlHelper DefaultMinerSettingsParser;
        private XmlHelper DefaultGrpxmlParser;

        private string strProperty = string.Empty;
        public string _ColNewWidth = string.Empty;
        private string _strMoveColAttr = string.Empty;
        private string _strSortCol = string.Empty;
        private string _strAddColAttr = string.Empty;
        /// <summary>
        /// Section names taken from the default document file in Initialize and reused for the
        /// document, email and workspace files alike.
        /// </summary>
        private string SelXMLSection = string.Empty;
        private string AvXMLSection = string.Empty;
        /// <summary>
        /// Filled from the session whenever Session is assigned.
        /// </summary>
        private IManDatabase preferredDb;

        private int _MaxRows;
        private string _ApplicaitonName = "DeskSite";
        private string _strDocumentNode = "Document";
        private string _strEmailNode = "Email";
        private string _strWorkSpaceNode = "WorkSpace";
        /// <summary>
        /// -1 means the value has not been read yet, and 0 or 1 is the cached AutoFit value.
        /// </summary>
        private int _autoFit = -1;
        private DockStyle _QuickViewPosition;
        private int _AutostartSeconds;
        private bool _bAutoStartEnabled;
        /// <summary>
        /// Ends in a backslash because it is joined straight to a file name.
        /// </summary>
        private const string CustomConfigFileDirectory = @"CustomConfiguration\";

        /// <summary>
        /// Backing fields for the window settings. Each get overwrites them from the file, so they
        /// hold only the last value read or written.
        /// </summary>
        private FormWindowState _FormState;
        private Point _FormLocation;
        private Size _FormSize;

        #endregion

        #region CONTRUCTORS
        public WSOptions()
        {
         
            Initialize();
           
        }
      
       public WSOptions(string application)
       {
           // The name becomes a folder under the per-user settings root, so each application keeps
           // its own Config files. The default constructor keeps the preset name.
           _ApplicaitonName = application;
           Initialize();
       }

        #endregion

        #region private functions

        /// <summary>
        /// The order matters: paths first, then the parsers built on those paths, then the section
        /// names, then the three column loads that need both.
        /// </summary>
        private void Initialize()
        {
            // If this throws partway, the later paths stay empty and the XmlHelper instances below
            // are built with an empty path.
            InitializeFiles();
            DocumentxmlParser = new XmlHelper(DocumentXMLFilePath);
            EmailxmlParser = new XmlHelper(EmailXMLFilePath);

            QueryBuilderxmlParser = new XmlHelper(QueryBuilderXMLFilePath);
            WspacexmlParser = new XmlHelper(WspaceXMLFilePath);
            MinerSettingsParser = new XmlHelper(MinerSettingsXMLFilePath);
            GroupByxmlParser = new XmlHelper(GroupByXMLFilePath);

            DefaultDocumentxmlParser = new XmlHelper(DefaultDocumentXMLFilePath);
            DefaultEmailxmlParser = new XmlHelper(DefaultEmailXMLFilePath);

            DefaultQueryBuilderxmlParser = new XmlHelper(DefaultQueryBuilderXMLFilePath);
            DefaultWspacexmlParser = new XmlHelper(DefaultWspaceXMLFilePath);
            DefaultGrpxmlParser = new XmlHelper(DefaultGroupByXMLFilePath);
            DefaultMinerSettingsParser = new XmlHelper(DefaultMinerSettingsXMLFilePath);
            // All three column loads read their sections by these names, so they must be set
            // before the Read calls below.
            SelXMLSection = DefaultDocumentxmlParser.SelString;
            AvXMLSection = DefaultDocumentxmlParser.AvString;
            strProperty = DefaultDocumentxmlParser.PropString;

            // Group-by columns are not loaded here. GroupByCols reads them on demand for whichever
            // view is current.
            ReadDocColsFromXML();
            ReadEmailColsFromXML();
            ReadWspaceColsFromXML();


        }

        /// <summary>
        /// Builds the per-user paths under
        /// LocalApplicationData\Jaldenex\&lt;application&gt;\Config\ and creates the folders if
        /// they are missing. It then picks a default file for each settings type. A file in
        /// CustomConfiguration under the install root is used when it can be opened, and otherwise
        /// the file in the install root itself. Any exception is swallowed, so the paths assigned
        /// after the failing step stay empty.
        /// </summary>
        private void InitializeFiles()
        {
            try
            {
                string strJaldenexLocalSettings = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                // Adds the separator only when the folder does not already end with one. For
                // example, "C:\Data" gives "C:\Data\Jaldenex" and "C:\Data\" gives
                // "C:\Data\Jaldenex".
                if (!strJaldenexLocalSettings.LastIndexOf("\\").Equals(strJaldenexLocalSettings.Length - 1))
                {
                    strJaldenexLocalSettings = strJaldenexLocalSettings + "\\Jaldenex";
                }
                else
                {
                    strJaldenexLocalSettings = strJaldenexLocalSettings + "Jaldenex";
                }

                if (!System.IO.Directory.Exists(strJaldenexLocalSettings))
                {
                    System.IO.Directory.CreateDirectory(strJaldenexLocalSettings);
                }
                // The separator is needed because the folder never ends in one after the name is
                // added. With the default name this gives ...\<application>\Config\, and the
                // trailing backslash lets the file names below be appended directly.
                strJaldenexLocalSettings = strJaldenexLocalSettings + "\\" + _ApplicaitonName + "\\Config\\";
                if (!System.IO.Directory.Exists(strJaldenexLocalSettings))
                {
                    // Creates the per-application Config folder that all six user paths point
                    // into.
                    System.IO.Directory.CreateDirectory(strJaldenexLocalSettings);
                }
                // Built with an empty path only to read the file-name properties.
                XmlHelper helper = new XmlHelper(string.Empty);
                EmailXMLFilePath = strJaldenexLocalSettings + @"" + helper.EmailXMLFile;
                DocumentXMLFilePath = strJaldenexLocalSettings + @"" + helper.DocumentXMLFile;
                QueryBuilderXMLFilePath = strJaldenexLocalSettings + @"" + helper.QueryBuilderXMLFile;
                WspaceXMLFilePath = strJaldenexLocalSettings + @"" + helper.WorkSpaceXMLFile;
                MinerSettingsXMLFilePath = strJaldenexLocalSettings + @"" + helper.MinerSettingsXMLFile;
                GroupByXMLFilePath = strJaldenexLocalSettings + @"" + helper.GroupByXMLFile;

                // read from registry
                // get localized folder
                RenreDex.IRegReadSpecialized reg = new RenreDex.ReadRegCustomClass();
                // Joined straight to CustomConfigFileDirectory and to file names, so this root
                // must already end with a separator.
                string strLocalizedRootPath = reg.InstallRootPath;

                // if a custom config file doesnt exist we use thedefault one
                // else use the custom one

                string strCustomfile = strLocalizedRootPath + CustomConfigFileDirectory + helper.DefaultQueryBuilderXMLFile;

                // In the else branch the field still holds string.Empty, so the result is just the
                // install root followed by the file name.
                if (DoesCustomConfigFileExist(strCustomfile))
                    DefaultQueryBuilderXMLFilePath = strCustomfile;
                else
                    DefaultQueryBuilderXMLFilePath = DefaultQueryBuilderXMLFilePath + strLocalizedRootPath + helper.DefaultQueryBuilderXMLFile;


                // Each remaining settings type repeats the same choice between the custom file and
                // the install-root file, using its own file name.
                strCustomfile = strLocalizedRootPath + CustomConfigFileDirectory + helper.DefaultDocumentXMLFile;

                if (DoesCustomConfigFileExist(strCustomfile))
                    DefaultDocumentXMLFilePath = strCustomfile;
                else
                    DefaultDocumentXMLFilePath = DefaultDocumentXMLFilePath + strLocalizedRootPath + helper.DefaultDocumentXMLFile;


                strCustomfile = strLocalizedRootPath + CustomConfigFileDirectory + helper.DefaultWorkSpaceXMLFile;

                if (DoesCustomConfigFileExist(strCustomfile))
                    DefaultWspaceXMLFilePath = strCustomfile;
                else
                    DefaultWspaceXMLFilePath = DefaultWspaceXMLFilePath + strLocalizedRootPath + helper.DefaultWorkSpaceXMLFile;

                strCustomfile = strLocalizedRootPath + CustomConfigFileDirectory + helper.DefaultEmailXMLFile;

                if (DoesCustomConfigFileExist(strCustomfile))
                    DefaultEmailXMLFilePath = strCustomfile;
                else
                    DefaultEmailXMLFilePath = DefaultEmailXMLFilePath + strLocalizedRootPath + helper.DefaultEmailXMLFile;

                strCustomfile = strLocalizedRootPath + CustomConfigFileDirectory + helper.DefaultGroupByXMLFile;

                if (DoesCustomConfigFileExist(strCustomfile))
                    DefaultGroupByXMLFilePath = strCustomfile;
                else
                    DefaultGroupByXMLFilePath = DefaultGroupByXMLFilePath + strLocalizedRootPath + helper.DefaultGroupByXMLFile;


                strCustomfile = strLocalizedRootPath + CustomConfigFileDirectory + helper.DefaultMinerSettingsXMLFile;

                if (DoesCustomConfigFileExist(strCustomfile))
                    DefaultMinerSettingsXMLFilePath = strCustomfile;
                else
                    DefaultMinerSettingsXMLFilePath = DefaultMinerSettingsXMLFilePath + strLocalizedRootPath + helper.DefaultMinerSettingsXMLFile;

            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }


        }

        /// <summary>
        /// Tests for the file by opening it for read and closing it at once. A file that exists but
        /// cannot be opened, because it is locked for writing elsewhere or denied by permissions,
        /// counts as missing. A malformed or empty path also gives false.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                fs.Close();
                return true;
            }
            catch
            { }            
            return false;
        }
                     
        #endregion

        #region public functions

        /// <summary>
        /// The setter reads PreferredDatabase right away, so it needs a non-null session. The value
        /// is kept in preferredDb.
        /// </summary>
        public IManSession Session { get { return _iManSession; } set { _iManSession = value; preferredDb = _iManSession.PreferredDatabase; } }

        /// <summary>
        /// Moves the first selected column whose AttrId matches to the end of the current view's
        /// available list and returns true. It returns false when nothing matches or when the view
        /// is not one of the three column views.
        /// </summary>
        public bool RemoveColumn(imProfileAttributeID attrid)
        {
            bool bRemovedCol = false;
            try
            {
                // The int casts compare the same values as the direct enum comparisons used
                // elsewhere. Document_iWS9 also passes this test because it equals Document.
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    foreach (WSColumn col in _DocumentSelXMLTable)
                    {
                        if (attrid == col.AttrId)
                        {
                            _DocumentAvXMLTable.Add(col);
                            // Removing from the list being enumerated works only because the loop
                            // breaks right away. One more MoveNext on the changed list would throw
                            // InvalidOperationException.
                            _DocumentSelXMLTable.Remove(col);

                            bRemovedCol = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (_viewType == ViewTypes.Email)
                    {
                        foreach (WSColumn col in _EmailSelXMLTable)
                        {
                            if (attrid == col.AttrId)
                            {
                                _EmailAvXMLTable.Add(col);
                                _EmailSelXMLTable.Remove(col);
                                bRemovedCol = true;
                                break;
                            }
                        }
                    }
                    else if (_viewType == ViewTypes.WorkSpace)
                    {
                        foreach (WSColumn col in _WspaceSelXMLTable)
                        {
                            if (attrid == col.AttrId)
                            {
                                _WspaceAvXMLTable.Add(col);
                                _WspaceSelXMLTable.Remove(col);
                                bRemovedCol = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc) { exc.Message.ToString(); }

            return bRemovedCol;

        }

        /// <summary>
        /// Appends every selected column to the available list in display order, then empties the
        /// selected list. For example, selected A, B and available C become selected empty and
        /// available C, A, B.
        /// </summary>
        public bool RemoveColumns()
        {
            try
            {

                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    foreach (WSColumn col in _DocumentSelXMLTable)
                    {
                        _DocumentAvXMLTable.Add(col);
                    }
                    // Clear comes after the loop because the list cannot change while it is being
                    // enumerated.
                    _DocumentSelXMLTable.Clear();
                    return true;
                }
                else
                {
                    if (_viewType.Equals(ViewTypes.Email))
                    {
                        foreach (WSColumn col in _EmailSelXMLTable)
                        {
                            _EmailAvXMLTable.Add(col);
                        }
                        _EmailSelXMLTable.Clear();
                        return true;
                    }
                    else if (_viewType.Equals(ViewTypes.WorkSpace))
                    {
                        foreach (WSColumn col in _WspaceSelXMLTable)
                        {
                            _WspaceAvXMLTable.Add(col);
                        }
                        _WspaceSelXMLTable.Clear();
                        return true;
                    }
                }
            }
            catch (Exception exc) { exc.Message.ToString(); }
            return true;
        }

        /// <summary>
        /// Goes through SelectedCols, so it edits the WSColumn object shared with the current
        /// view's selected list, and the change reaches disk only through SaveAll. For other view
        /// types SelectedCols is null, the foreach throws NullReferenceException, and the catch
        /// leaves the result false.
        /// </summary>
        public bool SetWidth(imProfileAttributeID attrid, int iWidth)
        {
            bool bSetWidth = false;
            try
            {

                foreach (WSColumn col in this.SelectedCols)
                {
                    if (attrid == col.AttrId)
                    {
                        col.Width = iWidth;
                        bSetWidth = true;
                        break;
                    }
                }
                return bSetWidth;
            }
            catch (Exception exc) { exc.Message.ToString(); }
            return bSetWidth;

        }

        /// <summary>
        /// Reorders the columns in the view's user file through its parser, not in the in-memory
        /// lists. The parser supplies the result, and other view types leave it false.
        /// </summary>
        public bool MoveAfter(imProfileAttributeID Moveattrid, imProfileAttributeID MoveAfterattrid)
        {
            bool bMoveAfter = false;
            try
            {
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    bMoveAfter = DocumentxmlParser.MoveAfterInSelectionNode(Moveattrid, MoveAfterattrid);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    bMoveAfter = EmailxmlParser.MoveAfterInSelectionNode(Moveattrid, MoveAfterattrid);
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    bMoveAfter = WspacexmlParser.MoveAfterInSelectionNode(Moveattrid, MoveAfterattrid);

                }
            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
            return bMoveAfter;
        }

        /// <summary>
        /// Mirror of MoveAfter that places the moved column before the target, again only through
        /// the parser.
        /// </summary>
        public bool MoveBefore(imProfileAttributeID Moveattrid, imProfileAttributeID MoveBeforeattrid)
        {
            bool bMoveBefore = false;
            try
            {
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    bMoveBefore = DocumentxmlParser.MoveBeforeInSelectionNode(Moveattrid, MoveBeforeattrid);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    bMoveBefore = EmailxmlParser.MoveBeforeInSelectionNode(Moveattrid, MoveBeforeattrid);
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    bMoveBefore = WspacexmlParser.MoveBeforeInSelectionNode(Moveattrid, MoveBeforeattrid);

                }
            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
            return bMoveBefore;
        }

        /// <summary>
        /// Marks the first matching selected column as sorted and sets its direction. Other columns
        /// keep their bSorted flag, so turning off an older sort column is left to SetSortedColumn.
        /// </summary>
        public bool SortColumn(imProfileAttributeID attrid, bool bAsc)
        {
            bool bSortWidth = false;
            try
            {

                foreach (WSColumn col in this.SelectedCols)
                {
                    if (attrid == col.AttrId)
                    {
                        col.bSorted = true;
                        col.bAsc = bAsc;
                        bSortWidth = true;
                        break;
                    }
                }
                return bSortWidth;
            }
            catch (Exception exc) { exc.Message.ToString(); }
            return true;

        }

        /// <summary>
        /// Changes only the sorted flag and leaves bAsc as it was, so a column switched off and
        /// later back on keeps its old direction.
        /// </summary>
        public bool SetSortedColumn(imProfileAttributeID attrid, bool bSortCol)
        {
            bool bSetSortCol = false;
            try
            {

                foreach (WSColumn col in this.SelectedCols)
                {
                    if (attrid == col.AttrId)
                    {
                        col.bSorted = bSortCol;
                        bSetSortCol = true;
                        break;
                    }
                }
                return bSetSortCol;
            }
            catch (Exception exc) { exc.Message.ToString(); }
            return true;

        }

        /// <summary>
        /// Reverse of RemoveColumn: moves the first available column with the AttrId to the end of
        /// the selected list, so a newly added column shows last.
        /// </summary>
        public bool AddColumn(imProfileAttributeID attrid)
        {
            bool bAddedCol = false;
            try
            {
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    foreach (WSColumn col in _DocumentAvXMLTable)
                    {
                        if (attrid == col.AttrId)
                        {
                            _DocumentSelXMLTable.Add(col);
                            // As in RemoveColumn, the break right after Remove stops the
                            // enumeration from continuing over the changed list.
                            _DocumentAvXMLTable.Remove(col);
                            bAddedCol = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (_viewType == ViewTypes.Email)
                    {
                        foreach (WSColumn col in _EmailAvXMLTable)
                        {
                            if (attrid == col.AttrId)
                            {
                                _EmailSelXMLTable.Add(col);
                                _EmailAvXMLTable.Remove(col);
                                bAddedCol = true;
                                break;
                            }
                        }
                    }
                    else if (_viewType == ViewTypes.WorkSpace)
                    {
                        foreach (WSColumn col in _WspaceAvXMLTable)
                        {
                            if (attrid == col.AttrId)
                            {
                                _WspaceSelXMLTable.Add(col);
                                _WspaceAvXMLTable.Remove(col);
                                bAddedCol = true;
                                break;
                            }
                        }
                        return bAddedCol;
                    }
                }

            }
            catch (Exception exc) { exc.Message.ToString(); }
            return true;
        }

        /// <summary>
        /// Edits the group-by file directly, in the section named after the view. The three ifs
        /// cannot both match because the view holds one value, and views without a section return
        /// false.
        /// </summary>
        public bool RemoveGroupByColumn(imProfileAttributeID attrid)
        {
            bool bAddedCol = false;
            try
            {
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    bAddedCol = GroupByxmlParser.RemoveGroupByColAttr(attrid, _strDocumentNode);
                }
                if (_viewType == ViewTypes.Email)
                {
                    bAddedCol = GroupByxmlParser.RemoveGroupByColAttr(attrid, _strEmailNode);
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    bAddedCol = GroupByxmlParser.RemoveGroupByColAttr(attrid, _strWorkSpaceNode);
                }
            }
            catch (Exception exc) { exc.Message.ToString(); }
            return bAddedCol;
        }

        /// <summary>
        /// Picks the node the same way as RemoveGroupByColumn. The next GroupByCols get reads the
        /// section again through this same parser.
        /// </summary>
        public bool AddGroupByColumn(imProfileAttributeID attrid)
        {
            bool bAddedCol = false;
            try
            {
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    bAddedCol = GroupByxmlParser.AddGroupByColAttr(attrid, _strDocumentNode);
                }
                if (_viewType == ViewTypes.Email)
                {
                    bAddedCol = GroupByxmlParser.AddGroupByColAttr(attrid, _strEmailNode);
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    bAddedCol = GroupByxmlParser.AddGroupByColAttr(attrid, _strWorkSpaceNode);
                }
            }
            catch (Exception exc) { exc.Message.ToString(); }
            return bAddedCol;
        }

        /// <summary>
        /// Read again on every get. A stored 0 is treated like a missing value and falls through to
        /// the default file. For example, if the user file gives 0 and the default gives 500, the
        /// getter returns 500, so setting 0 reads back as the default. The setter writes only the
        /// per-user file.
        /// </summary>
        public int MaxRows
        {
            get
            {
                _MaxRows = MinerSettingsParser.GetMaxRows();
                // check if the xml file exists or not else we set to default
                if (_MaxRows == 0)
                {
                    // read from default xml file
                    // i.e. from config folder
                    _MaxRows = DefaultMinerSettingsParser.GetMaxRows();
                }

                return _MaxRows;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _MaxRows = value;
                MinerSettingsParser.WriteMaxRows(_MaxRows);

            }
        }
        /// <summary>
        /// Uses the same fallback as MaxRows, so 0 from the user file means the default file's
        /// value is returned.
        /// </summary>
        public int AutostartSeconds
        {
            get
            {
                _AutostartSeconds = MinerSettingsParser.GetAutostartSeconds();
                // check if the xml file exists or not else we set to default
                if (_AutostartSeconds == 0)
                {
                    // read from default xml file
                    // i.e. from config folder
                    _AutostartSeconds = DefaultMinerSettingsParser.GetAutostartSeconds();
                }

                return _AutostartSeconds;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _AutostartSeconds = value;
                MinerSettingsParser.WriteAutostartSeconds(_AutostartSeconds);

            }
        }
        /// <summary>
        /// The bool result of the Get call decides the fallback, not the value read. A stored false
        /// is kept, and only a false return from the user-file read sends the lookup to the default
        /// file.
        /// </summary>
        public bool AutoStartEnabled
        {
            get
            {
                bool bQuery= false; bQuery = MinerSettingsParser.GetAutoStartEnabled(out _bAutoStartEnabled);
                // check if the xml file exists or not else we set to default
                if (!bQuery)
                {
                    // read from default xml file
                    // i.e. from config folder
                    DefaultMinerSettingsParser.GetAutoStartEnabled(out _bAutoStartEnabled);
                }

                return _bAutoStartEnabled;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _bAutoStartEnabled = value;
                MinerSettingsParser.WriteAutoStartEnabled(_bAutoStartEnabled);

            }
        }

        /// <summary>
        /// Uses the same return-value fallback as AutoStartEnabled. If the default read also
        /// returns false, the getter returns whatever that call left in the out field.
        /// </summary>
        public DockStyle QuickViewPosition
        {
            get
            {
                bool bQuery= false; bQuery = MinerSettingsParser.GetQuickViewPosition(out _QuickViewPosition);
                // check if the xml file exists or not else we set to default
                if (!bQuery)
                {
                    // read from default xml file
                    // i.e. from config folder
                    DefaultMinerSettingsParser.GetQuickViewPosition(out _QuickViewPosition);
                }

                return _QuickViewPosition;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _QuickViewPosition = value;
                MinerSettingsParser.WriteQuickViewPosition(_QuickViewPosition);

            }
        }

        /// <summary>
        /// Location, size and state follow the same pattern. Each setter calls the write on the
        /// per-user miner settings file on every assignment.
        /// </summary>
        public Point FormLocation
        {
            get
            {
                bool bQuery = false; bQuery = MinerSettingsParser.GetFormLocation(out _FormLocation);
                // check if the xml file exists or not else we set to default
                if (!bQuery)
                {
                    // read from default xml file
                    // i.e. from config folder
                    DefaultMinerSettingsParser.GetFormLocation (out _FormLocation);
                }

                return _FormLocation;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _FormLocation = value;
                MinerSettingsParser.WriteFormLocation(_FormLocation);

            }
        }

        public Size FormSize
        {
            get
            {
                bool bQuery = false; bQuery = MinerSettingsParser.GetFormSize(out _FormSize);
                // check if the xml file exists or not else we set to default
                if (!bQuery)
                {
                    // read from default xml file
                    // i.e. from config folder
                    DefaultMinerSettingsParser.GetFormSize(out _FormSize);
                }

                return _FormSize;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _FormSize = value;
                MinerSettingsParser.WriteFormSize(_FormSize);

            }
        }
        public FormWindowState FormState
        {
            get
            {
                bool bQuery = false; bQuery = MinerSettingsParser.GetFormState(out _FormState);
                // check if the xml file exists or not else we set to default
                if (!bQuery)
                {
                    // read from default xml file
                    // i.e. from config folder
                    DefaultMinerSettingsParser.GetFormState(out _FormState);
                }

                return _FormState;
            }

            set
            {
                // we need to write settings back to xml file
                // we only save theselction m,aking sure that a new xml file is created
                _FormState = value;
                MinerSettingsParser.WriteFormState(_FormState);

            }
        }
        
        /// <summary>
        /// Has no fallback to the default file and returns whatever GetFont puts in the out
        /// parameter.
        /// </summary>
        public Font Font
        {
            get
            {
                Font font = null; MinerSettingsParser.GetFont(out font);
                return font;
            }

            set
            {
                MinerSettingsParser.WriteFont(value);
            }

        }
        public ViewTypes ViewType { get { return _viewType; } set { _viewType = value; } }

        /// <summary>
        /// Reads the file on the first get and caches the result, and any nonzero stored value
        /// counts as true. For example, a stored 2 caches 1 and returns true. Later gets use the
        /// cache and do not read the file again, while the setter updates both the cache and the
        /// file.
        /// </summary>
        public bool AutoFit
        {
            get
            {
                if (_autoFit == -1)
                {
                    _autoFit = MinerSettingsParser.GetAutoFit() == 0 ? 0 : 1;
                }

                return !(_autoFit == 0);
            }
            set 
            {
                _autoFit = value ? 1 : 0;
                MinerSettingsParser.WriteAutoFit(_autoFit);
            }
        }

        /// <summary>
        /// Hands out the view's live selected list rather than a copy, so edits by the caller
        /// change what SaveAll writes. For other view types the out list is a new empty one, and
        /// the method returns true in every case.
        /// </summary>
        public bool GetSelectedCols(out List<WSColumn> tableSelCols)
        {
            List<WSColumn> selCols = new List<WSColumn>();
            try
            {
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    selCols = _DocumentSelXMLTable;
                }
                else if (_viewType == ViewTypes.Email)
                {
                    selCols = _EmailSelXMLTable;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    selCols = _WspaceSelXMLTable;
                }
            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
            tableSelCols = selCols;

            return true;
        }

        /// <summary>
        /// Clear runs on the list handed out by the previous get, before the read, so a caller
        /// still holding that list sees it emptied. After ReadGroupColsFromXML the field may refer
        /// to the list produced by LoadListfromNode, and that field is what is returned.
        /// </summary>
        public List<WSColumn> GroupByCols
        {
            get
            {
                List<WSColumn> grpByCols = new List<WSColumn>();
                _GroupBySelXMLTable.Clear();
                ReadGroupColsFromXML();
                grpByCols = _GroupBySelXMLTable;
                return grpByCols;
            }
        }

        /// <summary>
        /// Returns the current view's live selected list, or null for QueryBuilder, None and
        /// GroupBy.
        /// </summary>
        public List<WSColumn> SelectedCols
        {
            get
            {
                try
                {
                    List<WSColumn> selCols = new List<WSColumn>();
                    if ((int)_viewType == (int)ViewTypes.Document)
                    {
                        selCols = _DocumentSelXMLTable;
                        return selCols;
                    }
                    else
                    {
                        if (_viewType == ViewTypes.Email)
                        {
                            selCols = _EmailSelXMLTable;
                            return selCols;
                        }
                        else if (_viewType == ViewTypes.WorkSpace)
                        {
                            selCols = _WspaceSelXMLTable;
                            return selCols;
                        }
                    }
                }
                catch (Exception exc)
                {
                    exc.Message.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Persists the current view, reloads its selected columns from the file just written, and
        /// gives them to the dialog as its available list along with the view and the session.
        /// </summary>
        public DialogResult ShowGroupByDlg()
        {
            DialogResult dlgResult = DialogResult.None;
            try
            {
                WSGroupByDlg dlgGroupBy = new WSGroupByDlg();
                // Saving must come first, because the reload below replaces the list from disk and
                // would otherwise lose unsaved column edits.
                this.SaveAll();
                if (_viewType == ViewTypes.Document)
                {
                    _DocumentSelXMLTable.Clear();
                    ReadDocColsFromXML();
                    dlgGroupBy.AvailableList = _DocumentSelXMLTable;
                }
                if (_viewType == ViewTypes.Email)
                {
                    _EmailSelXMLTable.Clear();
                    ReadEmailColsFromXML();
                    dlgGroupBy.AvailableList = _EmailSelXMLTable;
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    _WspaceSelXMLTable.Clear();
                    ReadWspaceColsFromXML();
                    dlgGroupBy.AvailableList = _WspaceSelXMLTable;
                }
                dlgGroupBy.ViewType = _viewType;
                dlgGroupBy.SetSession = _iManSession;
                
                dlgResult = dlgGroupBy.ShowDialog();
            }
            catch (Exception exc) { exc.Message.ToString(); }

            return dlgResult;
        }

        /// <summary>
        /// Deletes the view's user file and writes both sections again from the in-memory lists, so
        /// the file matches memory. For views other than the three column views nothing is written.
        /// </summary>
        public void SaveAll()
        {
            string strSelSectionNode = string.Empty;
            if (_viewType == ViewTypes.Document)
            {
                DocumentxmlParser.DeleteXML();
                DocumentxmlParser.WriteTableToSectionXmlFile(SelXMLSection, _DocumentSelXMLTable);
                DocumentxmlParser.WriteTableToSectionXmlFile(AvXMLSection, _DocumentAvXMLTable);
                strSelSectionNode = _strDocumentNode;
            }
            if (_viewType == ViewTypes.Email)
            {
                EmailxmlParser.DeleteXML();
                EmailxmlParser.WriteTableToSectionXmlFile(SelXMLSection, _EmailSelXMLTable);
                EmailxmlParser.WriteTableToSectionXmlFile(AvXMLSection, _EmailAvXMLTable);
                strSelSectionNode = _strEmailNode;
            }
            if (_viewType == ViewTypes.WorkSpace)
            {
                WspacexmlParser.DeleteXML();
                WspacexmlParser.WriteTableToSectionXmlFile(SelXMLSection, _WspaceSelXMLTable);
                WspacexmlParser.WriteTableToSectionXmlFile(AvXMLSection, _WspaceAvXMLTable);
                strSelSectionNode = _strWorkSpaceNode;
            }
        }

        /// <summary>
        /// Returns DialogResult.None without showing anything.
        /// </summary>
        public DialogResult ShowPreference()
        {
            DialogResult dlgResult = DialogResult.None;
            return dlgResult;
        }

        #endregion

        #region private memeber functions

        /// <summary>
        /// Uses the user file only when both sections are present. If either section is missing,
        /// both lists come from the default file, which keeps the pair consistent. If neither file
        /// has both sections, the lists keep their earlier contents.
        /// </summary>
        private void ReadWspaceColsFromXML()
        {
            try
            {
                // if xml exists read cols from that else read defaults
                XmlNodeList xmlSelCols = WspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                XmlNodeList xmlAvCols = WspacexmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                if (xmlSelCols != null && xmlAvCols != null)
                {
                    // The out argument makes the field refer to whatever list the parser assigns,
                    // so references handed out earlier may no longer be the field's list.
                    WspacexmlParser.LoadListfromNode(xmlSelCols, out _WspaceSelXMLTable);
                    WspacexmlParser.LoadListfromNode(xmlAvCols, out _WspaceAvXMLTable);

                }
                else
                {
                    xmlSelCols = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    xmlAvCols = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                    if (xmlSelCols != null && xmlAvCols != null)
                    {
                        DefaultWspacexmlParser.LoadListfromNode(xmlSelCols, out _WspaceSelXMLTable);
                        DefaultWspacexmlParser.LoadListfromNode(xmlAvCols, out _WspaceAvXMLTable);
                    }
                }
                // if a default xml doesnt exist write the file now so that we can get the default name etc
                if (!WspacexmlParser.CreateDefaultXmlIfNotExists())
                {
                    // These writes run only when CreateDefaultXmlIfNotExists returns false. They
                    // store the lists just loaded, whether from the user file or from the
                    // defaults, into the per-user file.
                    WspacexmlParser.WriteTableToSectionXmlFile(SelXMLSection, _WspaceSelXMLTable);
                    WspacexmlParser.WriteTableToSectionXmlFile(AvXMLSection, _WspaceAvXMLTable);
                }
            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
        }
        /// <summary>
        /// Same steps as the workspace load, applied to the document file and the document lists.
        /// </summary>
        private void ReadDocColsFromXML()
        {
            try
            {
                // if xml exists read cols from that else read defaults
                XmlNodeList xmlSelCols = DocumentxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                XmlNodeList xmlAvCols = DocumentxmlParser.ReadChildNodesFromXmlFile(AvXMLSection);

                if (xmlSelCols != null && xmlAvCols != null)
                {
                    DocumentxmlParser.LoadListfromNode(xmlSelCols, out _DocumentSelXMLTable);
                    DocumentxmlParser.LoadListfromNode(xmlAvCols, out _DocumentAvXMLTable);
                    
                }
                else
                {
                    xmlSelCols = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    xmlAvCols = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                    if (xmlSelCols != null && xmlAvCols != null)
                    {
                        DefaultDocumentxmlParser.LoadListfromNode(xmlSelCols, out _DocumentSelXMLTable);
                        DefaultDocumentxmlParser.LoadListfromNode(xmlAvCols, out _DocumentAvXMLTable);
                    }
                }
                // if a default xml doesnt exist write the file now so that we can get the default name etc
                if (!DocumentxmlParser.CreateDefaultXmlIfNotExists())
                {
                    DocumentxmlParser.WriteTableToSectionXmlFile(SelXMLSection, _DocumentSelXMLTable);
                    DocumentxmlParser.WriteTableToSectionXmlFile(AvXMLSection, _DocumentAvXMLTable);
                }
            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
        }

        /// <summary>
        /// Same steps as the workspace load, applied to the email file and the email lists.
        /// </summary>
        private void ReadEmailColsFromXML()
        {
            try
            {
                // if xml exists read cols from that else read defaults
                XmlNodeList xmlSelCols = EmailxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                XmlNodeList xmlAvCols = EmailxmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                if (xmlSelCols != null && xmlAvCols != null)
                {
                    EmailxmlParser.LoadListfromNode(xmlSelCols, out _EmailSelXMLTable);
                    EmailxmlParser.LoadListfromNode(xmlAvCols, out _EmailAvXMLTable);

                }
                else
                {
                    xmlSelCols = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    xmlAvCols = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                    if (xmlSelCols != null && xmlAvCols != null)
                    {
                        DefaultEmailxmlParser.LoadListfromNode(xmlSelCols, out _EmailSelXMLTable);
                        DefaultEmailxmlParser.LoadListfromNode(xmlAvCols, out _EmailAvXMLTable);
                    }
                }
                // if a default xml doesnt exist write the file nowso that we can get the default name etc
                if (!EmailxmlParser.CreateDefaultXmlIfNotExists())
                {
                    EmailxmlParser.WriteTableToSectionXmlFile(SelXMLSection, _EmailSelXMLTable);
                    EmailxmlParser.WriteTableToSectionXmlFile(AvXMLSection, _EmailAvXMLTable);
                }

            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
        }

        /// <summary>
        /// Picks the group-by section for the current view. Views without a section return early
        /// and leave _GroupBySelXMLTable as the caller left it. Unlike the column loads, only one
        /// section is read, with the default group-by file as the fallback.
        /// </summary>
        private void ReadGroupColsFromXML()
        {
            try
            {
                string strGrpByNode = string.Empty;
                if ((int)_viewType == (int)ViewTypes.Document)
                {
                    strGrpByNode = _strDocumentNode;
                }
                if (_viewType == ViewTypes.Email)
                {
                    strGrpByNode = _strEmailNode;
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    strGrpByNode = _strWorkSpaceNode;
                }
                if (strGrpByNode.Length == 0)
                {
                    return;
                }
                List<WSColumn> availableCols = new List<WSColumn>();
                _tableGrpSelIndexToProperty.Clear();
                // if xml exists read cols from that else read defaults
                XmlNodeList xmlSelCols = GroupByxmlParser.ReadChildNodesFromXmlFile(strGrpByNode);
                if (xmlSelCols != null)
                {
                    GroupByxmlParser.LoadListfromNode(xmlSelCols, out _GroupBySelXMLTable);
                }
                else
                {
                    xmlSelCols = DefaultGrpxmlParser.ReadChildNodesFromXmlFile(strGrpByNode);
                    if (xmlSelCols != null)
                    {
                        DefaultGrpxmlParser.LoadListfromNode(xmlSelCols, out _GroupBySelXMLTable);
                    }
                }

                // if atleast one is relected is there write the selection to xml
                if (!GroupByxmlParser.CreateDefaultXmlIfNotExists())
                {
                    // An empty selection is not written, so the user file never gets an empty
                    // section from this path.
                    if (_GroupBySelXMLTable.Count != 0)
                    {
                        GroupByxmlParser.WriteTableToSectionXmlFile(strGrpByNode, _GroupBySelXMLTable);
                    }
                }

            }
            catch (Exception exc)
            {
                exc.Message.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Document_iWS9 is an alias with the value 0, so it compares equal to Document everywhere.
        /// Only Document, Email and WorkSpace have column lists, and the column methods change
        /// nothing for the other values.
        /// </summary>
        public enum ViewTypes
        {
            Document = 0,
            Email = 1,
            WorkSpace = 2,
            QueryBuilder = 3,
            None = 4,
            GroupBy = 5,
            Document_iWS9 = Document,
        }
    }
}

/*
 * Keeps per-user view preferences for the document, email and workspace result lists in XML files
 * under the user's application-data folder. It also keeps group-by columns and window and miner
 * settings there, and falls back to default XML files under the install root. The constructor
 * first resolves every path and then wraps each file in its own XmlHelper, one for the user copy
 * and one for the default. ViewType must be set before the column, sort and width edits and the
 * group-by reads and edits, because each of them works only on the parser for the current view.
 * Reads try the user file first and then the default file, in places seeding the user file from
 * the default, while writes go only to the user file. Exceptions are caught and dropped
 * throughout, so failures come back as false, null, an empty list or a default value instead of an
 * error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using RenreDex;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    #region Class WSOptions

    /// <summary>
    /// WSOptions class provides access to the saved column, group-by and window preferences
    ///  for the document, email and workspace views
    ///  the preferences are stored in a xml file ..not in the registry
    /// </summary>
    public class WSOptions
    {
        #region Private Data Members

        // Currently selected profile attributes
        private List<WSColumn> _tableDocSelIndexToProperty = new List<WSColumn>();
        /// <summary>
        /// Like the document list above, one list per view. The read methods replace these fields
        /// with lists loaded from XML, and SelectedCols, GetSelectedCols and ShowGroupByDlg hand
        /// out these same instances, not copies.
        /// </summary>
        private List<WSColumn> _tableEmailSelIndexToProperty = new List<WSColumn>();
        private List<WSColumn> _tableWspaceSelIndexToProperty = new List<WSColumn>();
        /// <summary>
        /// A single list shared by all views; it holds the group-by columns of whichever view
        /// ReadGroupColsFromXML read last.
        /// </summary>
        private List<WSColumn> _tableGrpSelIndexToProperty = new List<WSColumn>();

        // Groupby dialog
        private WSGroupByDlg frmGrpBy = new WSGroupByDlg();

        /// <summary>
        /// Starts as None, so until a caller sets ViewType every per-view method skips all of its
        /// branches.
        /// </summary>
        private WSOptions.ViewTypes _viewType = WSOptions.ViewTypes.None;

        /// <summary>
        /// Document is 0 and the rest count on from it, so Email is 1 and GroupBy is 5. Only
        /// Document, Email and WorkSpace are handled by the column and group-by methods below.
        /// </summary>
        public enum ViewTypes
        {
            Document = 0,
            Email,
            WorkSpace,
            QueryBuilder,
            None,
            GroupBy,
        }

        /// <summary>
        /// Paths of the per-user copies in the QuickSearch Config folder under application data.
        /// They are filled in by InitializeFiles and stay string.Empty if it fails before reaching
        /// them.
        /// </summary>
        private string DocumentXMLFilePath = string.Empty;
        private string EmailXMLFilePath = string.Empty;
        private string WspaceXMLFilePath = string.Empty;
        private string QueryBuilderXMLFilePath = string.Empty;
        private string MinerSettingsXMLFilePath = string.Empty;
        private string GroupByXMLFilePath = string.Empty;

        /// <summary>
        /// Paths of the default files: the copy in the custom configuration folder when it can be
        /// opened, otherwise the file directly under the install root.
        /// </summary>
        private string DefaultQueryBuilderXMLFilePath = string.Empty;
        private string DefaultDocumentXMLFilePath = string.Empty;
        private string DefaultEmailXMLFilePath = string.Empty;
        private string DefaultWspaceXMLFilePath = string.Empty;
        private string DefaultMinerSettingsXMLFilePath = string.Empty;
        private string DefaultGroupByXMLFilePath = string.Empty;

        /// <summary>
        /// Parsers over the user files; these are the only ones written to.
        /// </summary>
        private XmlHelper DocumentxmlParser;
        private XmlHelper EmailxmlParser;
        private XmlHelper WspacexmlParser;
        private XmlHelper QueryBuilderxmlParser;
        private XmlHelper MinerSettingsParser;
        private XmlHelper GroupByxmlParser;

        /// <summary>
        /// Parsers over the default files; code here only reads from them, to fill gaps in the user
        /// files or to seed them.
        /// </summary>
        private XmlHelper DefaultDocumentxmlParser;
        private XmlHelper DefaultEmailxmlParser;
        private XmlHelper DefaultWspacexmlParser;
        private XmlHelper DefaultQueryBuilderxmlParser;
        private XmlHelper DefaultMinerSettingsParser;
        private XmlHelper DefaultGrpxmlParser;

        /// <summary>
        /// Set through Session and passed on to the group-by dialog when it is shown.
        /// </summary>
        private IManSession _iManSession;
        private IManDatabase preferredDb;

        string strProperty = string.Empty;
        public string _ColNewWidth = string.Empty;
        private string _strMoveColAttr = string.Empty;
        private string _strSortCol = string.Empty;
        private string _strAddColAttr = string.Empty;

        private string SelXMLSection = string.Empty;
        private string AvXMLSection = string.Empty;

        /// <summary>
        /// Each getter overwrites these backing fields with a fresh read from the files, so they
        /// hold the last value read or written and are not a cache.
        /// </summary>
        private int _MaxRows;
        private DockStyle _QuickViewPosition;
        private int _AutostartSeconds;
        private bool _bAutoStartEnabled;
        /// <summary>
        /// The exception is _autoFit, which caches: -1 means not yet read, and after the first read
        /// or write it holds 0 or 1.
        /// </summary>
        private int _autoFit = -1;   // Autofit

        // Custom configuration
        private const string CustomConfigFileDirectory = @"CustomConfiguration\";

        //Screen Dimensions.
        private FormWindowState _FormState;
        private Point _FormLocation;
        private Size _FormSize;

        #endregion Private Data Members

        #region Constructor/Deconstructor

        
        /// <summary>
        /// InitializeFiles must run first because each XmlHelper below is built from a path field,
        /// and those fields are string.Empty until then.
        /// </summary>
        public WSOptions()
        {
            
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

   
            //Default XMLSections
            SelXMLSection = DefaultDocumentxmlParser.SelString;
            // The selected and available section names come from the default document file but are
            // used for the email and workspace files as well.
            AvXMLSection = DefaultDocumentxmlParser.AvString;
            strProperty = DefaultDocumentxmlParser.PropString;
        }//End of WSOptions()

        /// <summary>
        /// Builds the per-user Config folder, creating it when missing, and derives the six user
        /// file paths from it. It then picks each default path, preferring a readable file in the
        /// custom configuration folder.
        /// </summary>
        private void InitializeFiles()
        {
            try
            {
                // Example: "C:\AppData\Roaming" becomes "C:\AppData\Roaming\Jaldenex", then
                // "C:\AppData\Roaming\Jaldenex\QuickSearch\Config\".
                string strValue = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The folder path may or may not end with a backslash, so the separator is added
                // only when missing; either way the result is the same "...\Jaldenex" folder.
                if (strValue.LastIndexOf("\\") != (strValue.Length - 1))
                {
                    strValue = strValue + "\\Jaldenex";
                }
                else
                {
                    strValue = strValue + "Jaldenex";
                }

                //Create directory if it does not exist
                if (!Directory.Exists(strValue))
                {
                    // Directory.CreateDirectory also creates any missing parent folders, so this
                    // call and the one below cannot fail because an intermediate folder is absent.
                    Directory.CreateDirectory(strValue);
                }

                //2. Then the Sub-folder Quick Search folder is checked for existence,
                //and  then Config folder, and if it doesn't exist it will be created.
                strValue = strValue + "\\QuickSearch\\Config\\";

                // The Config path ends in a backslash, so the file names below can be appended by
                // plain string concatenation.
                if (!Directory.Exists(strValue))
                {
                    Directory.CreateDirectory(strValue);
                }

                // Built on an empty path only to read the file-name properties; it is never used
                // to load a document.
                XmlHelper xmlHelper = new XmlHelper(string.Empty);

                // User files are always taken from the application-data folder; there is no custom
                // or install-root override for them.
                EmailXMLFilePath = strValue + xmlHelper.EmailXMLFile;
                DocumentXMLFilePath = strValue + xmlHelper.DocumentXMLFile;
                QueryBuilderXMLFilePath = strValue + xmlHelper.QueryBuilderXMLFile;
                WspaceXMLFilePath = strValue + xmlHelper.WorkSpaceXMLFile;
                MinerSettingsXMLFilePath = strValue + xmlHelper.MinerSettingsXMLFile;
                GroupByXMLFilePath = strValue + xmlHelper.GroupByXMLFile;

                ReadRegCustomClass rrcc = new ReadRegCustomClass();
                string strPath = string.Empty;

                if(rrcc!=null)
                {
                    // Base folder for every default file. If it is empty, Path.Combine yields
                    // paths relative to the process's current directory, such as
                    // "CustomConfiguration\" plus the file name.
                    strPath = rrcc.InstallRootPath;
                }
                

                //Default Configuration files
                //Custom configuration overrides the default when present
                string strConfigFile = Path.Combine(strPath, CustomConfigFileDirectory, xmlHelper.DefaultQueryBuilderXMLFile);
                // The same test repeats for each default file. When the CustomConfiguration copy
                // can be opened for reading it wins; otherwise the file directly under the install
                // root is used, whether or not that one exists.
                if (DoesCustomConfigFileExist(strConfigFile))
                {
                    DefaultQueryBuilderXMLFilePath = strConfigFile;
                }
                else
                {
                    DefaultQueryBuilderXMLFilePath = Path.Combine(strPath, xmlHelper.DefaultQueryBuilderXMLFile);
                }//end if

                strConfigFile = Path.Combine(strPath, CustomConfigFileDirectory, xmlHelper.DefaultDocumentXMLFile);
                if (DoesCustomConfigFileExist(strConfigFile))
                {
                    DefaultDocumentXMLFilePath = strConfigFile;
                }
                else
                {
                    DefaultDocumentXMLFilePath = Path.Combine(strPath, xmlHelper.DefaultDocumentXMLFile);
                }//end if

                strConfigFile = Path.Combine(strPath, CustomConfigFileDirectory, xmlHelper.DefaultWorkSpaceXMLFile);
                if (DoesCustomConfigFileExist(strConfigFile))
                {
                    DefaultWspaceXMLFilePath = strConfigFile;
                }
                else
                {
                    DefaultWspaceXMLFilePath = Path.Combine(strPath, xmlHelper.DefaultWorkSpaceXMLFile);
                }//end if

                strConfigFile = Path.Combine(strPath, CustomConfigFileDirectory, xmlHelper.DefaultEmailXMLFile);
                if (DoesCustomConfigFileExist(strConfigFile))
                {
                    DefaultEmailXMLFilePath = strConfigFile;
                }
                else
                {
                    DefaultEmailXMLFilePath = Path.Combine(strPath, xmlHelper.DefaultEmailXMLFile);
                }//end if

                strConfigFile = Path.Combine(strPath, CustomConfigFileDirectory, xmlHelper.DefaultGroupByXMLFile);
                if (DoesCustomConfigFileExist(strConfigFile))
                {
                    DefaultGroupByXMLFilePath = strConfigFile;
                }
                else
                {
                    DefaultGroupByXMLFilePath = Path.Combine(strPath, xmlHelper.DefaultGroupByXMLFile);
                }//end if

                strConfigFile = Path.Combine(strPath, CustomConfigFileDirectory, xmlHelper.DefaultMinerSettingsXMLFile);
                if (DoesCustomConfigFileExist(strConfigFile))
                {
                    DefaultMinerSettingsXMLFilePath = strConfigFile;
                }
                else
                {
                    DefaultMinerSettingsXMLFilePath = Path.Combine(strPath, xmlHelper.DefaultMinerSettingsXMLFile);
                }//end if
            }
            catch (Exception ex)
            {
                // An exception here stops the method, so every path not yet assigned stays
                // string.Empty, and the constructor still builds parsers over those empty paths.
                ex.Message.ToString();
            }
        }//end of InitializeFiles()

        // Custom configuration
        private bool DoesCustomConfigFileExist(string strPath)
        {
            // Returns true only if the file can actually be opened for reading.
            try
            {
                // The file is opened read-only and closed at once. A missing file, a missing
                // folder, a sharing lock or denied access all land in the catch and count as "no
                // custom file".
                FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                fs.Close();
                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion Constructor/Deconstructor

        #region Public Properties

        /// <summary>
        /// Gets or Sets the weldaVoSession object
        /// </summary>
        public IManSession Session
        {
            // The setter reads PreferredDatabase right away, so assigning null throws a
            // NullReferenceException.
            set
            {
                _iManSession = value;
                preferredDb = _iManSession.PreferredDatabase;
            }//end set
            get
            {
                return _iManSession;
            }//end get
        }//end pubic property Session

        #endregion Public Properties


        #region Public functions

        /// <summary>
        /// Removes the attribute from the selection node of the current view's user file; other
        /// view types change nothing.
        /// </summary>
        public bool RemoveColumn(imProfileAttributeID attrid)
        {
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    DocumentxmlParser.RemoveColInSelectionNode(attrid);
                    return true;
                }
                else if (_viewType == ViewTypes.Email)
                {
                    EmailxmlParser.RemoveColInSelectionNode(attrid);
                    return true;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    WspacexmlParser.RemoveColInSelectionNode(attrid);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return true;
        }//end of RemoveCol

        /// <summary>
        /// Stores a new width for the column in the current view's user file. For the Document view
        /// the parser's result is returned; with no matching view, or on an exception, the result
        /// is false.
        /// </summary>
        public bool SetWidth(imProfileAttributeID attrid, Int32 iWidth)
        {
            bool bStatus = false;
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    bStatus = DocumentxmlParser.SetWidth(attrid, iWidth);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    bStatus = EmailxmlParser.SetWidth(attrid, iWidth);
                    return true;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    bStatus = WspacexmlParser.SetWidth(attrid, iWidth);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return bStatus;
        }//end of SetWidth

        /// <summary>
        /// Moves the first column to just after the second in the current view's selection node and
        /// returns the parser's result. It returns false for other view types or when the parser
        /// throws.
        /// </summary>
        public bool MoveAfter(imProfileAttributeID Moveattrid, imProfileAttributeID MoveAfterattrid)
        {
            bool bStatus = false;
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    bStatus = DocumentxmlParser.MoveAfterInSelectionNode(Moveattrid, MoveAfterattrid);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    bStatus = EmailxmlParser.MoveAfterInSelectionNode(Moveattrid, MoveAfterattrid);
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    bStatus = WspacexmlParser.MoveAfterInSelectionNode(Moveattrid, MoveAfterattrid);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return bStatus;
        }//end of MoveAfter

        /// <summary>
        /// Counterpart of MoveAfter: places the first column just before the second. It returns the
        /// parser's result, or false when no view matches or an exception is caught.
        /// </summary>
        public bool MoveBefore(imProfileAttributeID Moveattrid, imProfileAttributeID MoveBeforeattrid)
        {
            bool bStatus = false;
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    bStatus = DocumentxmlParser.MoveBeforeInSelectionNode(Moveattrid, MoveBeforeattrid);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    bStatus = EmailxmlParser.MoveBeforeInSelectionNode(Moveattrid, MoveBeforeattrid);
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    bStatus = WspacexmlParser.MoveBeforeInSelectionNode(Moveattrid, MoveBeforeattrid);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return bStatus;
        }//end of MoveBefore

        /// <summary>
        /// Records the sort direction for the column in the current view's user file; bAsc true
        /// means ascending.
        /// </summary>
        public bool SortColumn(imProfileAttributeID attrid, bool bAsc)
        {
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    DocumentxmlParser.SortColumnAttr(attrid, bAsc);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    EmailxmlParser.SortColumnAttr(attrid, bAsc);
                    return true;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    WspacexmlParser.SortColumnAttr(attrid, bAsc);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return true;
        }

        /// <summary>
        /// Sets or clears the flag that marks this attribute as the sorted column in the current
        /// view's user file.
        /// </summary>
        public bool SetSortedColumn(imProfileAttributeID attrid, bool bSortCol)
        {
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    DocumentxmlParser.SetSortedColumnAttr(attrid, bSortCol);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    EmailxmlParser.SetSortedColumnAttr(attrid, bSortCol);
                    return true;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    WspacexmlParser.SetSortedColumnAttr(attrid, bSortCol);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return true;
        }

        /// <summary>
        /// Adds the attribute to the selection of the current view's user file; other view types
        /// change nothing.
        /// </summary>
        public bool AddColumn(imProfileAttributeID attrid)
        {
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    DocumentxmlParser.AddColumnAttr(attrid);
                }
                else if (_viewType == ViewTypes.Email)
                {
                    EmailxmlParser.AddColumnAttr(attrid);
                    return true;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    WspacexmlParser.AddColumnAttr(attrid);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return true;
        }

        /// <summary>
        /// All three views share one group-by file, and the section names "Document", "Email" and
        /// "WorkSpace" select the view. They must match the names used in ReadGroupColsFromXML. At
        /// most one of the separate if blocks can match, since _viewType holds a single value.
        /// </summary>
        public bool RemoveGroupByColumn(imProfileAttributeID attrid)
        {
            bool bStatus = false;
            try
            {
                if (_viewType == ViewTypes.Document)
                {

                    bStatus = GroupByxmlParser.RemoveGroupByColAttr(attrid, "Document");

                }
                if (_viewType == ViewTypes.Email)
                {
                    bStatus = GroupByxmlParser.RemoveGroupByColAttr(attrid, "Email");
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    bStatus = GroupByxmlParser.RemoveGroupByColAttr(attrid, "WorkSpace");
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return bStatus;
        }//end of RemoveGroupByCol

        /// <summary>
        /// Adds a group-by column under the current view's section of the shared group-by file. It
        /// returns the parser's result, or false when no view matches or an exception is caught.
        /// </summary>
        public bool AddGroupByColumn(imProfileAttributeID attrid)
        {
            bool bStatus = false;
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    bStatus = GroupByxmlParser.AddGroupByColAttr(attrid, "Document");
                }
                if (_viewType == ViewTypes.Email)
                {
                    bStatus = GroupByxmlParser.AddGroupByColAttr(attrid, "Email");
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    bStatus = GroupByxmlParser.AddGroupByColAttr(attrid, "WorkSpace");
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return bStatus;
        }//end of AddGroupByCol

        #endregion Public functions

        #region Public properties

        /// <summary>
        /// A zero from the user file is treated as unset and the default file is read instead. The
        /// fallback is not written back: if the user file yields 0 and the default yields 250,
        /// every get returns 250 and the user file keeps 0. The setter writes any value, including
        /// 0, which then falls back again on the next get.
        /// </summary>
        public int MaxRows
        {
            get
            {
                _MaxRows = MinerSettingsParser.GetMaxRows();
                if (_MaxRows == 0)
                {
                    _MaxRows = DefaultMinerSettingsParser.GetMaxRows();
                }
                return _MaxRows;
            }
            set
            {
                _MaxRows = value;
                MinerSettingsParser.WriteMaxRows(_MaxRows);
            }
        }

        /// <summary>
        /// Same fallback as MaxRows: a zero from the user file means the default file's value is
        /// returned, and nothing is written back.
        /// </summary>
        public int AutostartSeconds
        {
            get
            {
                _AutostartSeconds = MinerSettingsParser.GetAutostartSeconds();
                if (_AutostartSeconds == 0)
                {
                    _AutostartSeconds = DefaultMinerSettingsParser.GetAutostartSeconds();
                }
                return _AutostartSeconds;
            }
            set
            {
                _AutostartSeconds = value;
                MinerSettingsParser.WriteAutostartSeconds(_AutostartSeconds);
            }
        }

        /// <summary>
        /// GetAutoStartEnabled reports through its return value whether the user file held a
        /// setting; only when it did not is the default file consulted.
        /// </summary>
        public bool AutoStartEnabled
        {
            get
            {
                if (!MinerSettingsParser.GetAutoStartEnabled(out _bAutoStartEnabled))
                {
                    DefaultMinerSettingsParser.GetAutoStartEnabled(out _bAutoStartEnabled);
                }
                return _bAutoStartEnabled;
            }
            set
            {
                _bAutoStartEnabled = value;
                MinerSettingsParser.WriteAutoStartEnabled(_bAutoStartEnabled);
            }
        }
        
         //To get and set the docked window position
        public DockStyle QuickViewPosition
        {
            // Same fallback pattern: the default file's docking position is read only when the
            // user file has none. The setter writes only to the user file.
            get
            {
                if (!MinerSettingsParser.GetQuickViewPosition(out _QuickViewPosition))
                {
                    DefaultMinerSettingsParser.GetQuickViewPosition(out _QuickViewPosition);
                }
                return _QuickViewPosition;
            }//end of get

            set
            {
                _QuickViewPosition = value;
                MinerSettingsParser.WriteQuickViewPosition(_QuickViewPosition);
            }//end of set
        }//end of QuickViewP


        /// <summary>
        /// To retrieve location of the form
        /// </summary>
        public Point FormLocation
        {
            // The saved window location comes from the user file, or from the default file when
            // the user file reports none.
            get
            {
                if (!MinerSettingsParser.GetFormLocation(out _FormLocation))
                {
                    DefaultMinerSettingsParser.GetFormLocation(out _FormLocation);
                }
                return _FormLocation;
            }
            set
            {
                _FormLocation = value;
                MinerSettingsParser.WriteFormLocation(_FormLocation);
            }

        }//End of FormLocation

        /// <summary>
        /// To retrieve Size of the form
        /// </summary>
        public Size FormSize
        {
            // The window size follows the same pattern: user file first, default file when the
            // user file reports no size.
            get
            {
                if (!MinerSettingsParser.GetFormSize(out _FormSize))
                {
                    DefaultMinerSettingsParser.GetFormSize(out _FormSize);
                }
                return _FormSize;
            }
            set
            {
                _FormSize = value;
                MinerSettingsParser.WriteFormSize(_FormSize);
            }

        }//End of FormSize

        /// <summary>
        /// To retrieve State of the form
        /// </summary>
        public FormWindowState FormState
        {
            // The window state follows the same pattern: user file first, default file when the
            // user file reports no state.
            get
            {
                if (!MinerSettingsParser.GetFormState(out _FormState))
                {
                    DefaultMinerSettingsParser.GetFormState(out _FormState);
                }
                return _FormState;
            }
            set
            {
                _FormState = value;
                MinerSettingsParser.WriteFormState(_FormState);
            }
        }//End of FormState

        //Gets/Sets the value of the AutoFit
        public bool AutoFit
        {
            // The value is read from the user file only on the first get and then cached, with no
            // default-file fallback. Any nonzero value maps to 1: if GetAutoFit returns 5,
            // _autoFit becomes 1 and the getter returns true. Later changes made to the file by
            // other code are not seen.
            get
            {
                if (_autoFit == -1)
                {
                    _autoFit = MinerSettingsParser.GetAutoFit() == 0 ? 0 : 1;
                }
                if (_autoFit != 0)
                {
                    return true;
                }
                return false;
            }
            // The setter updates the cache and writes 1 or 0 to the user file, so the next get
            // reflects it without rereading.
            set
            {
                if (value == true)
                {
                    _autoFit = 1;
                }
                else
                {
                    _autoFit = 0;
                }
                MinerSettingsParser.WriteAutoFit(_autoFit);                
            }
        }//End of AutoFit

        #endregion Public properties

        #region Public View/Selected Columns properties



        /// <summary>
        /// Changing the view reloads nothing; the next read method called for that view loads its
        /// columns from XML.
        /// </summary>
        public ViewTypes ViewType
        {
            set
            {
                _viewType = value;
            }
            get
            {
                return _viewType;
            }

        }

        /// <summary>
        /// Reloads the current view's columns from XML on each call and hands back the internal
        /// list. For views other than the three column views, the out list is a new empty list. The
        /// return value is true on every path, so the out list is what tells callers what was
        /// found.
        /// </summary>
        public bool GetSelectedCols(out List<WSColumn> tableSelCols)
        {
            List<WSColumn> tableTemp = new List<WSColumn>();
            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    ReadDocColsFromXML();
                    tableTemp = _tableDocSelIndexToProperty;
                }
                else if (_viewType == ViewTypes.Email)
                {
                    ReadEmailColsFromXML();
                    tableTemp = _tableEmailSelIndexToProperty;
                }
                else if (_viewType == ViewTypes.WorkSpace)
                {
                    ReadWspaceColsFromXML();
                    tableTemp = _tableWspaceSelIndexToProperty;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            tableSelCols = tableTemp;
            return true;
        }

        /// <summary>
        /// Reloads the group-by columns on each get. For other view types the reader returns before
        /// clearing, so the list from the view read last is returned unchanged.
        /// </summary>
        public List<WSColumn> GroupByCols
        {
            get
            {
                List<WSColumn> SelCols = new List<WSColumn>();
                ReadGroupColsFromXML();
                return _tableGrpSelIndexToProperty;
            }//end of Get Property
        }

        /// <summary>
        /// Read current Selected Cols From XML file
        /// </summary>
        public List<WSColumn> SelectedCols
        {
            // Returns the internal list for the current view after a fresh read. It returns null
            // for other view types or if an exception escapes the reader, unlike GetSelectedCols,
            // which gives an empty list in that case.
            get
            {
                try
                {
                    List<WSColumn> SelCols = new List<WSColumn>();

                    if (_viewType == ViewTypes.Document)
                    {
                        ReadDocColsFromXML();
                        return _tableDocSelIndexToProperty;
                    }
                    else if (_viewType == ViewTypes.Email)
                    {
                        ReadEmailColsFromXML();
                        return _tableEmailSelIndexToProperty;
                    }
                    else if (_viewType == ViewTypes.WorkSpace)
                    {
                        ReadWspaceColsFromXML();
                        return _tableWspaceSelIndexToProperty;
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                return null;
            }//end of Get Property
        }//end of SelectedCols

        #endregion Public View/Selected Columns properties


        
        /// <summary>
        /// Shows no preference form; always returns DialogResult.None
        /// </summary>
        public DialogResult ShowPreference()
        {
            
            return DialogResult.None;
        }

        
        /// <summary>
        /// Show GroupbySetting Dialog
        /// </summary>
        public DialogResult ShowGroupByDlg()
        {
            // Offers the current view's selected columns, not its available section, as the
            // dialog's available list. It then passes the view and session and shows the dialog
            // modally. The same dialog instance is reused, so for other view types it keeps
            // whatever list an earlier call set. An exception yields DialogResult.None.
            DialogResult dlgRes = DialogResult.None;

            try
            {
                if (_viewType == ViewTypes.Document)
                {
                    _tableDocSelIndexToProperty.Clear();
                    ReadDocColsFromXML();
                    frmGrpBy.AvailableList = _tableDocSelIndexToProperty;
                }

                if (_viewType == ViewTypes.Email)
                {
                    _tableEmailSelIndexToProperty.Clear();
                    ReadEmailColsFromXML();
                    frmGrpBy.AvailableList = _tableEmailSelIndexToProperty;
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    _tableWspaceSelIndexToProperty.Clear();
                    ReadWspaceColsFromXML();
                    frmGrpBy.AvailableList = _tableWspaceSelIndexToProperty;
                }

                frmGrpBy.ViewType = _viewType;
                frmGrpBy.SetSession = _iManSession;
                dlgRes = frmGrpBy.ShowDialog();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return dlgRes;
        }//end of ShowGroupbySetting()


        /// <summary>
        /// Loads the workspace selected columns from the user file, or else from the default file.
        /// When the user section is missing and CreateDefaultXmlIfNotExists returns false, it
        /// copies both the selected and available sections from the default into the user file.
        /// Unlike the document reader, that seeding step runs even when the default section was
        /// also missing.
        /// </summary>
        private void ReadWspaceColsFromXML()
        {
            try
            {
                List<WSColumn> tableWorkSpaceSelIndexToProperty = new List<WSColumn>();                

                // Clear empties the list object that earlier calls handed out, so callers still
                // holding it see it emptied. If neither file yields a section, the field keeps
                // this cleared list.
                _tableWspaceSelIndexToProperty.Clear();
                XmlNodeList selList = WspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                if (selList != null)
                {
                    WspacexmlParser.LoadListfromNode(selList, out tableWorkSpaceSelIndexToProperty);
                    _tableWspaceSelIndexToProperty = tableWorkSpaceSelIndexToProperty;
                }
                else
                {
                    //file doesnt exist! Create from Default
                    selList = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    if (selList != null)
                    {
                        DefaultWspacexmlParser.LoadListfromNode(selList, out tableWorkSpaceSelIndexToProperty);
                        _tableWspaceSelIndexToProperty = tableWorkSpaceSelIndexToProperty;
                    }

                    // Seeding copies the selected and available sections as whole tables, so the
                    // user file starts as a copy of the default's column layout.
                    if (!WspacexmlParser.CreateDefaultXmlIfNotExists())
                    {
                        Hashtable tableWorkSpaceSelIndexToProperty1 = new Hashtable();
                        Hashtable tableWorkSpaceAvIndexToProperty = new Hashtable();

                        DefaultWspacexmlParser.LoadTablefromSection(SelXMLSection, out tableWorkSpaceSelIndexToProperty1);
                        WspacexmlParser.WriteTableToSectionXmlFile(SelXMLSection, tableWorkSpaceSelIndexToProperty1);

                        DefaultWspacexmlParser.LoadTablefromSection(AvXMLSection, out tableWorkSpaceAvIndexToProperty);
                        WspacexmlParser.WriteTableToSectionXmlFile(AvXMLSection, tableWorkSpaceAvIndexToProperty);
                    }
                }
            }//End of try

            catch (Exception ex)
            {
                ex.Message.ToString();
            }//End of catch
        }//End of ReadWspaceCols

        /// <summary>
        /// Same flow as the workspace reader, but the out call loads straight into the field, and
        /// seeding of the user file happens only when the default file supplied a selected section.
        /// </summary>
        private void ReadDocColsFromXML()
        {
            try
            {
                _tableDocSelIndexToProperty.Clear();
                XmlNodeList selList = DocumentxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                if (selList != null)
                {
                    DocumentxmlParser.LoadListfromNode(selList, out _tableDocSelIndexToProperty);
                }
                else
                {
                    //file doesnt exist! Create from Default
                    selList = DefaultDocumentxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    if (selList != null)
                    {
                        DefaultDocumentxmlParser.LoadListfromNode(selList, out _tableDocSelIndexToProperty);

                        if (!DocumentxmlParser.CreateDefaultXmlIfNotExists())
                        {
                            Hashtable tableDocumentSelIndexToProperty = new Hashtable();
                            Hashtable tableDocumentAvIndexToProperty = new Hashtable();
                            DefaultDocumentxmlParser.LoadTablefromSection(SelXMLSection, out tableDocumentSelIndexToProperty);
                            DocumentxmlParser.WriteTableToSectionXmlFile(SelXMLSection, tableDocumentSelIndexToProperty);
                            DefaultDocumentxmlParser.LoadTablefromSection(AvXMLSection, out tableDocumentAvIndexToProperty);
                            DocumentxmlParser.WriteTableToSectionXmlFile(AvXMLSection, tableDocumentAvIndexToProperty);
                        }
                    }
                }
            }//End of try

            catch (Exception ex)
            {
                ex.Message.ToString();
            }//End of catch
        }//End of ReadDocCols

        /// <summary>
        /// Email version of the same flow. As in the document reader, the user file is seeded only
        /// when the default file supplied a selected section.
        /// </summary>
        private void ReadEmailColsFromXML()
        {
            try
            {
                List<WSColumn> tableEmailSelIndexToProperty = new List<WSColumn>();                

                _tableEmailSelIndexToProperty.Clear();
                XmlNodeList selList = EmailxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                if (selList != null)
                {
                    EmailxmlParser.LoadListfromNode(selList, out tableEmailSelIndexToProperty);
                    _tableEmailSelIndexToProperty = tableEmailSelIndexToProperty;
                }
                else
                {
                    //file doesnt exist! Create from Default
                    selList = DefaultEmailxmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    if (selList != null)
                    {
                        DefaultEmailxmlParser.LoadListfromNode(selList, out tableEmailSelIndexToProperty);
                        _tableEmailSelIndexToProperty = tableEmailSelIndexToProperty;

                        if (!EmailxmlParser.CreateDefaultXmlIfNotExists())
                        {
                            Hashtable tableEmailSelIndexToProperty1 = new Hashtable();
                            Hashtable tableEmailAvIndexToProperty = new Hashtable();

                            DefaultEmailxmlParser.LoadTablefromSection(SelXMLSection, out tableEmailSelIndexToProperty1);
                            EmailxmlParser.WriteTableToSectionXmlFile(SelXMLSection, tableEmailSelIndexToProperty1);

                            DefaultEmailxmlParser.LoadTablefromSection(AvXMLSection, out tableEmailAvIndexToProperty);
                            EmailxmlParser.WriteTableToSectionXmlFile(AvXMLSection, tableEmailAvIndexToProperty);
                        }
                    }
                }
            }//End of try

            catch (Exception ex)
            {
                ex.Message.ToString();
            }//End of catch
        }//End of ReadEmailCols

        /// <summary>
        /// Picks the group-by section from the view, returning early for other view types before
        /// anything is cleared. It then loads that section from the user group-by file, or from the
        /// default file when the user section is missing.
        /// </summary>
        private void ReadGroupColsFromXML()
        {

            try
            {
                string strXMLSection = string.Empty;
                if (_viewType == ViewTypes.Document)
                {
                    strXMLSection = "Document";
                }
                if (_viewType == ViewTypes.Email)
                {
                    strXMLSection = "Email";
                }
                if (_viewType == ViewTypes.WorkSpace)
                {
                    strXMLSection = "WorkSpace";
                }
                if (strXMLSection.Length == 0)
                {
                    return;
                }

                List<WSColumn> tableGrpSelIndexToProperty = new List<WSColumn>();             

                _tableGrpSelIndexToProperty.Clear();
                XmlNodeList selList = GroupByxmlParser.ReadChildNodesFromXmlFile(strXMLSection);
                if (selList != null)
                {
                    GroupByxmlParser.LoadListfromNode(selList, out tableGrpSelIndexToProperty);
                    _tableGrpSelIndexToProperty = tableGrpSelIndexToProperty;
                }
                else
                {
                    //file doesnt exist! Create from Default
                    selList = DefaultGrpxmlParser.ReadChildNodesFromXmlFile(strXMLSection);
                    if (selList != null)
                    {
                        DefaultGrpxmlParser.LoadListfromNode(selList, out tableGrpSelIndexToProperty);
                        _tableGrpSelIndexToProperty = tableGrpSelIndexToProperty;
                    }

                    // The group-by file has one section per view and no available section, so
                    // seeding copies only that view's section from the default.
                    if (!GroupByxmlParser.CreateDefaultXmlIfNotExists())
                    {
                        Hashtable tableGrpSelIndexToProperty1 = new Hashtable();
                        DefaultGrpxmlParser.LoadTablefromSection(strXMLSection, out tableGrpSelIndexToProperty1);
                        GroupByxmlParser.WriteTableToSectionXmlFile(strXMLSection, tableGrpSelIndexToProperty1);
                    }
                }
            }//End of try
            catch (Exception ex)
            {
                ex.Message.ToString();
            }//End of catch
        }//End of ReadGroupCols

    }//end of Class WSOptions
    #endregion Class WSOptions
}

/*
 * Runs one quick search against a document management session, fills a single-column result grid,
 * and then resizes and moves the main form to fit the grid. The caller sets the form, split
 * container, grid, query box and spinner through the properties, then calls Search. Search may run
 * off the UI thread, so every grid or form change goes through Invoke whenever InvokeRequired is
 * true. Search reads the criteria and search kind from the query box and picks one source: the
 * checked-out list, the worklist, a workspace search or a document search. It adds result rows
 * from index 1 and appends link rows after them. Row limits and field lists come from XML files
 * located in the constructor, and results are also published to shared fields on Common.
 */
using System;
using System.Xml;
using System.Collections;
using SourceGrid2;
using Jaldenex.Worksite.Search;
using SourceGrid2.VisualModels;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Jaldenex.Worksite.Common;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using Properties = WorkSiteExpressSearch.Properties;

namespace WSExpressSearch
{
    /// <summary>
    /// Holds references to the controls it updates, but the constructor sets none of them. The
    /// form, grid, split container and query box must be assigned before Search runs; the spinner
    /// may stay null.
    /// </summary>
    class WSSearchThread
    {
        /// <summary>
        /// Spinner shown during a search. DisableCircle hides it when a search finishes, is
        /// refused, or fails.
        /// </summary>
        private PictureBox loadCircle;
        WorkSiteExpressSearch.QuickSearchMainForm mainForm;
        SplitContainer splitContainer;
        ResultGrid resultGrid;
        Jaldenex.Worksite.Windows.QueryBox queryBox;
        bool bResultExpanded = false;
        /// <summary>
        /// Extra height added to the split container height when ExpandMainForm computes the new
        /// main form size.
        /// </summary>
        int expansionHeight = 0;
        /// <summary>
        /// Subfolder of the install root. ResultFields.xml and DefaultExpressSearchSettings.xml are
        /// looked for here first, then in the install root itself.
        /// </summary>
        private const string CustomConfigFileDirectory = "CustomConfiguration\\";

        IManProfileSearchParameters searchParameters = null;
        string searchString = string.Empty;
        bool bShowMessageBox = false;

        /// <summary>
        /// Registry path under HKEY_CURRENT_USER. SetAllVersionsFlag reads its Versions value into
        /// the session's AllVersions flag.
        /// </summary>
        string strVersionPath = @"Software\Jaldenex\WorkSite\8.0\Common\General\Display Defaults";
        string strVersionsKey = "Versions";
        /// <summary>
        /// Per-user settings file path, set by InitializeDirectories. GetMaxRowsToSearch prefers
        /// this file over DefaultXmlFile when it exists and parses.
        /// </summary>
        string strXmlFilePath = string.Empty;
        string DefaultXmlFile = string.Empty;
        /// <summary>
        /// Name/value pairs read from ResultFields.xml. The collection is cleared at the start of
        /// each search before it is refilled.
        /// </summary>
        NameValueCollection nmFieldsValues = new NameValueCollection();

        /// <summary>
        /// Its Enabled flag decides whether an extra link row follows the results. Its URL builder
        /// is called when that link is clicked.
        /// </summary>
        WSJaldenexUniversalSearch IUS = new WSJaldenexUniversalSearch();

        /// <summary>
        /// Resolves both settings file paths once, so GetMaxRowsToSearch can use them on every
        /// Search call.
        /// </summary>
        public WSSearchThread()
        {
            InitializeDirectories();
        }

        public bool ShowMessageBox
        {
            get { return bShowMessageBox; }
            set { bShowMessageBox = value; }
        }

        public int ExpansionHeight
        {
            get { return this.expansionHeight; }
            set { this.expansionHeight = value; }
        }

        public bool ResultPaneExpanded
        {
            get { return this.bResultExpanded; }
            set { this.bResultExpanded = value; }
        }

        public Jaldenex.Worksite.Windows.QueryBox QueryBox
        {
            get { return this.queryBox; }
            set { this.queryBox = value; }
        }

        public string SearchString
        {
            get { return this.searchString; }
            set { this.searchString = value; }
        }

        public WorkSiteExpressSearch.QuickSearchMainForm MainForm
        {
            get { return this.mainForm; }
            set { this.mainForm = value; }
        }

        public SplitContainer Container
        {
            get { return this.splitContainer; }
            set { this.splitContainer = value; }
        }

        public ResultGrid SearchResultGrid
        {
            get { return this.resultGrid; }
            set { this.resultGrid = value; }
        }

        public PictureBox PinWheel
        {
            get { return this.loadCircle; }
            set { this.loadCircle = value; }
        }

        public void Search()
        {
            try
            {
                // Shared state from the previous search is reset first, so the row-id map and the
                // kept document list never mix results from two searches.
                Common.FullTextFound = false;
                Common._imanDocuments = null;
                Common.bWorkspaceSearch = false;
                Common.gridRowIdentifier.Clear();

                WSLogger.LogMsg("INFO: Search Thread started");

                WSLogger.LogMsg("INFO: Parser Started");   
                WSLogger.LogMsg("INFO: Parser Ended");   

                // The session comes from the database chosen by nrtGetNRTDatabase. If that method
                // returns null, reading Session throws and the general catch below resets the
                // grid.
                IManSession imanSession = ((IManDatabase)nrtGetNRTDatabase()).Session;

                if (imanSession == null)
                {
                    return;
                }
                
                queryBox.DMSObject = (IManDMS)Common.DMSObject;
                
                bool bOwnership = false;
                bool bIsWorkspaceSearch = false;
                bool bIsCOLSearch = false;
                bool bIsWorklistSearch = false;
                bool bIsLibrarySearch = false;
                IManStrings imstrDatabases = null;
                IManFolder imanFolder = null;

                // The ref arguments receive the search kind flags and the database list. The
                // parameter objects used below are read from the query box after this call.
                queryBox.GetSearchProfileParameters((IManDatabase)((INRTSession2)Common.Session).PreferredDatabase, null, ref bIsWorkspaceSearch, ref bOwnership, ref bIsCOLSearch, ref bIsWorklistSearch, ref bIsLibrarySearch, ref imstrDatabases, ref imanFolder, true);

                IManProfileSearchParameters imanProfilesParameter = queryBox.ProfileSearchParameter;
                IManFolderSearchParameters imanFolderParameter = null;

                // get the flag whether a full text search was performed
                Common.FullTextFound = queryBox.FullTextFound;
                if (bIsWorkspaceSearch)
                {
                    imanFolderParameter = queryBox.WorkspaceSearchParameter;
                }
                // A search without profile parameters is dropped, unless it is a checked-out or
                // worklist search. The timer and spinner are stopped and the button is shown
                // again, and no message is displayed.
                if (imanProfilesParameter == null && !(bIsCOLSearch || bIsWorklistSearch))
                {
                    StopSearchTimer();

                    if (loadCircle != null)
                        DisableCircle(loadCircle);

                    ShowSearchButton();
                    return;
                }
                // Publishes the session and search text to Common so code outside this class can
                // use the current search.
                Common.imanSession = imanSession;
                Common.CurrentSearchParameters = this.searchParameters;
                Common.SearchText = this.SearchString;
                SetAllVersionsFlag();
                // The session limit is raised to one above the configured row count. The add loops
                // still stop at iMaxRowsToSearch rows, so a larger result set makes InsertMoreLink
                // see count + 1 above the limit. Example: with a limit of 25 and 26 hits, 25 rows
                // are shown and row 26 gets the IDS_SEE_MORE_RESULTS link. The old limit is
                // restored after the grid is filled.
                int currentMaxSearchRows = imanSession.MaxRowsForSearch;
                int iMaxRowsToSearch = GetMaxRowsToSearch();
                imanSession.MaxRowsForSearch = iMaxRowsToSearch + 1;

                IManDatabases databases = imanSession.Databases;
                System.Collections.IEnumerator databasesEnumerator = null;

                // Library searches use the databases named in the query; all other searches use
                // the query box defaults. Either list is copied name by name into a ManStrings for
                // the search calls.
                if (bIsLibrarySearch)
                {
                   databasesEnumerator = imstrDatabases.GetEnumerator();
                }
                else
                {
                    databasesEnumerator = queryBox.GetDefaultDatabases().GetEnumerator();
                }

                
                ManStrings imstrDefaultDatabases = new ManStrings();
                while (databasesEnumerator.MoveNext())
                {
                    string dbName = (string)databasesEnumerator.Current;
                    imstrDefaultDatabases.Add(dbName);
                }


                // The full-text permission check covers only plain document searches with a
                // full-text term. If any listed database refuses full text, the whole search is refused.
                if ((!bIsCOLSearch) && (!bIsWorklistSearch) && (!bIsWorkspaceSearch) && Common.FullTextFound)
                {
                    if (!this.IsFullTextSearchAllowed(imanSession, imstrDefaultDatabases))
                    {
                        StopSearchTimer();

                        if (loadCircle != null)
                            DisableCircle(loadCircle);

                        ShowSearchButton();
                        ErrorHandling.DisplayError(MainForm.Handle, Properties.LocalizableResources.IDS_FULLTEXTSEARCHNOTALLOWED);
                        return;
                    }
                }

                // A library search with no criteria stops here after hiding the spinner. The
                // message appears only when ShowMessageBox is true.
                if (bIsLibrarySearch && imanProfilesParameter.Count == 0)
                {
                    if (loadCircle != null)
                        DisableCircle(loadCircle);

                    ShowSearchButton();
                    if (ShowMessageBox)
                        ErrorHandling.DisplayError(MainForm.Handle, Properties.LocalizableResources.IDS_SPECIFY_SEARCH_CRITERIA);
                    return;
                }
                // Clears the grid and adds back a single hidden header row, so result rows start
                // at index 1.
                this.CleanRows();
                this.InsertColumns(Properties.LocalizableResources.IDS_DOCUMENT_NAME);
                // Uses the last selected language key, falling back to the default key when that
                // one is empty.
                string strlastSelDb = WSLanguageKey.GetLastSelectedLangKey();
                if (strlastSelDb.Length <= 0)
                {
                    strlastSelDb = WSLanguageKey.GetDefaultLangKey();
                }

                // An empty key, or "*" in any letter case, adds no language criterion. Any other
                // key is added to the profile criteria before the search runs.
                if (strlastSelDb.Length > 0 && !(string.Equals(strlastSelDb,"*", System.StringComparison.OrdinalIgnoreCase)))
                {
                    if (imanProfilesParameter != null)
                    imanProfilesParameter.Add(imProfileAttributeID.imProfileLanguage, strlastSelDb);
                }
                int count = 0;
                IManContents imanContents = null;
                IManFolders imanFolders = null;
                
                // Exactly one source runs. The checked-out and worklist branches read the work
                // area lists directly and pass no criteria. The workspace branch first adds the
                // workspace subtype and profile class from Common to the criteria.
                if (bIsCOLSearch)
                {
                   imanContents = imanSession.WorkArea.CheckedOutList;
                }
                else if (bIsWorklistSearch)
                {
                   imanContents = imanSession.WorkArea.Worklist;
                }
                else if (bIsWorkspaceSearch)
                {
                    IManWorkArea ima = imanSession.WorkArea;
                    imanFolderParameter.Add(imFolderAttributeID.imFolderSubType, Common.workspaceSubType);
                    imanProfilesParameter.Add(imProfileAttributeID.imProfileClass, Common.workspaceProfileClass);
                    imanFolders = ima.SearchProfiledFolders(imstrDefaultDatabases, imanProfilesParameter, imanFolderParameter);
                }
                else
                {
                    imanContents = imanSession.SearchDocuments(imstrDefaultDatabases, imanProfilesParameter, true);
                }
                // Only the branch that ran sets its variable, so both being null means that source
                // returned nothing. The header then shows the no-results text.
                if (imanContents == null && imanFolders == null)
                {
                    ChangeColumnName(Properties.LocalizableResources.IDS_NO_RESULTS_FOUND);
                    return;
                }
                IManDocuments resultDocs = null;
                // Only a plain document search result is treated as IManDocuments. That list is
                // kept in Common._imanDocuments after its rows are added.
                if (!(bIsWorkspaceSearch || bIsCOLSearch || bIsWorklistSearch))
                {
                    resultDocs = (IManDocuments)imanContents;
                }
                bool bExtraFieldNames = false;
                nmFieldsValues.Clear();
                // The pairs are loaded only when the resolved ResultFields.xml exists.
                // bExtraFieldNames is true only when at least one pair was read.
                if (IsXmlConfigurationFileExist())
                {
                    ReadXmlValues(nmFieldsValues);
                    if (nmFieldsValues.Count > 0)
                        bExtraFieldNames = true;
                }

                // Each fill method advances count through its ref parameter, so after this block
                // count equals the number of result rows added.
                if (bIsCOLSearch || bIsWorklistSearch)
                {
                    AddWorklistDocumentsToGrid(imanContents, ref count, iMaxRowsToSearch, bExtraFieldNames);
                }
                else if (bIsWorkspaceSearch)
                {
                    AddWorkspacesToGrid(imanFolders, ref count, iMaxRowsToSearch, bExtraFieldNames);
                }
                else
                {
                    AddDocumentsToGrid(resultDocs, ref count, iMaxRowsToSearch, bExtraFieldNames);
                    Common._imanDocuments = resultDocs;

                }
               
              
               

                // Link rows go directly after the last result row: the More link at count + 1, and
                // the IUS link at count + 2 when enabled. Example: 7 results fill rows 1 to 7 and
                // the links take rows 8 and 9.
                if (count > 0)
                {
                    AddMoreLink(count + 1, iMaxRowsToSearch);

                    if (IUS.Enabled)
                    {
                        AddUniversalSearchLink(count + 2); 
                    }

                }

                this.Grid_AutoSize(false);
                imanSession.MaxRowsForSearch = currentMaxSearchRows;

                // Zero rows shows IDS_NO_RESULTS_FOUND. Otherwise the count is formatted into
                // IDS_LEADING_X_RESULTS; for example, 12 rows passes "12".
                if (count == 0)
                {
                    ChangeColumnName(Properties.LocalizableResources.IDS_NO_RESULTS_FOUND);
                }
                else
                {
                    string columnName = string.Format(Properties.LocalizableResources.IDS_LEADING_X_RESULTS, count.ToString());
                    ChangeColumnName(columnName);

                }
                DisableCircle(loadCircle);
                SetMainFormCorrectFocus();


                // With results, the first data row gets focus. With none, the main form's Actions
                // drop-down handler is run instead.
                if (count > 0)
                {
                    this.SetFirstRowHighlight();
                }
                else
                {
                    this.SetGridContextItems();
                }

                this.SetQuerBoxFocus();

                // ExpandSearchForm resizes the form before RelocateForm checks its bounds, so any
                // upward shift uses the new height.
                this.ShowSearchButton();
                this.ExpandSearchForm();
                this.RelocateForm();

                WSLogger.LogMsg("INFO: Search Thread ended");
            }
            catch (COMException comEx)
            {
                WSLogger.LogMsg("ERROR: Exception thrown by Search thread.Exception is");
                WSLogger.LogMsg(comEx.Message);
                
                
                if (loadCircle != null)
                {
                    DisableCircle(loadCircle);
                }
                
                if (resultGrid != null)
                {
                    CleanRows();
                    InsertColumns(Properties.LocalizableResources.IDS_DOCUMENT_NAME);
                    Grid_AutoSize(false);
                }
                this.RelocateForm();
                ShowSearchButton();
                ErrorHandling.DisplayError(IntPtr.Zero, Properties.LocalizableResources.IDS_SEARCH_FAILED, comEx.Message);

            }
            catch (Exception ex)
            {
                WSLogger.LogMsg("ERROR: Exception thrown by Search thread.Exception is");
                WSLogger.LogMsg(ex.Message);
                if (loadCircle != null)
                {
                    DisableCircle(loadCircle);
                }
                
                if (resultGrid != null)
                {
                    CleanRows();
                    InsertColumns(Properties.LocalizableResources.IDS_DOCUMENT_NAME);
                    Grid_AutoSize(false);
                }
                this.RelocateForm();
                ShowSearchButton();

            }
        }

        /// <summary>
        /// Runs the main form's Actions_DropDownOpening on the UI thread. Errors from it are
        /// ignored.
        /// </summary>
        private void SetGridContextItems()
        {
            try
            {
                if (mainForm.InvokeRequired)
                {
                    mainForm.Invoke(new RemoveAllRowsDelegate(SetContexts));
                }
                else
                {
                    SetContexts();
                }
            }
            catch
            {
            }
        }
        private void SetContexts()
        {
            try
            {
                mainForm.Actions_DropDownOpening(this, null);
            }
            catch
            {
            }
        }
        /// <summary>
        /// A Versions value of 1 sets AllVersions to true; any other integer sets it to false. A
        /// missing key returns with the flag unchanged. A missing or non-integer value makes the
        /// cast throw, and the catch also leaves the flag unchanged.
        /// </summary>
        private void SetAllVersionsFlag()
        {
            
            try
            {
                RegistryKey ImanKey = Registry.CurrentUser.OpenSubKey(strVersionPath);
                if(ImanKey == null)
                    return;

                if ((int)ImanKey.GetValue(strVersionsKey) == 1)
                {
                    ((INRTSession2)Common.Session).AllVersions = true;
                }
                else
                {
                    ((INRTSession2)Common.Session).AllVersions = false;
                }
                ImanKey.Close();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Marshals InsertUniversalSearchLink to the grid's thread. Without a grid it does nothing.
        /// </summary>
        private void AddUniversalSearchLink(int p)
        {
            try
            {
                if (this.resultGrid == null)
                {
                    return;
                }

                if (resultGrid.InvokeRequired)
                {

                    resultGrid.Invoke(new AddMoreLinkDelegate(InsertUniversalSearchLink), new object[] { p });
                }
                else
                {
                    InsertUniversalSearchLink(p);
                }
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// Adds one blue, underlined link row with an icon at nRowNumber and tags it "IUS". Result
        /// rows carry object IDs in Tag instead.
        /// </summary>
        private void InsertUniversalSearchLink(int nRowNumber)
        {
            try
            {
                SourceGrid2.VisualModels.Common linkViewShowPane = new SourceGrid2.VisualModels.Common(false);
                linkViewShowPane.ForeColor = System.Drawing.Color.Blue;
                linkViewShowPane.Border = SourceGrid2.RectangleBorder.NoBorder;
                linkViewShowPane.Font = new System.Drawing.Font(this.resultGrid.Font, FontStyle.Underline);
                Bitmap bmp = Common.GetBitmapFromResource(WorkSiteExpressSearch.Properties.LocalizableResources.universal_search_16);
                linkViewShowPane.Image = bmp;
                linkViewShowPane.SelectionBackColor = SystemColors.Highlight;
                linkViewShowPane.SelectionBorder = SourceGrid2.RectangleBorder.NoBorder;
                linkViewShowPane.ForeColor = System.Drawing.Color.Blue;
                // Setting RowsCount to n and then calling InsertRow(n) drops any rows past n and
                // leaves n + 1 rows, with the new row last. Example: a grid with header plus rows
                // 1 to 8 and n = 9 gets the link as row 9.
                this.resultGrid.RowsCount = nRowNumber;
                this.resultGrid.InsertRow(nRowNumber);
                this.resultGrid[nRowNumber, 0] = new SourceGrid2.Cells.Real.Link(WorkSiteExpressSearch.Properties.LocalizableResources.IDS_UNIVERSAL_SEARCH, new SourceGrid2.PositionEventHandler(IUS_Click));
                this.resultGrid[nRowNumber, 0].Tag = "IUS";
                this.resultGrid[nRowNumber, 0].VisualModel = linkViewShowPane; 
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the URL that IUS builds from the query box text. UseShellExecute passes the URL to
        /// the shell instead of starting it as a program; failures are ignored.
        /// </summary>
        private void IUS_Click(object sender, SourceGrid2.PositionEventArgs e)
        {
            try
            {
                ProcessStartInfo sInfo = new ProcessStartInfo(IUS.BuildVivisimoURL(queryBox.SearchText));
                sInfo.UseShellExecute = true;

                System.Diagnostics.Process.Start(sInfo);
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Runs the main form's SetRightFocus on the UI thread. Errors are ignored.
        /// </summary>
        private void SetMainFormCorrectFocus()
        {
            try
            {
                if (mainForm.InvokeRequired)
                {
                    mainForm.Invoke(new RemoveAllRowsDelegate(SetFocusCorrect));
                }
                else
                {
                    SetFocusCorrect();
                }
            }
            catch
            {
            }
        }
        private void SetFocusCorrect()
        {
            mainForm.SetRightFocus();
        }
        /// <summary>
        /// Each property element anywhere under a root properties element gives one pair: the
        /// attrId attribute is the name and the inner text is the value. NameValueCollection.Add
        /// keeps repeated names under one key. An element without attrId throws, but pairs added
        /// before it stay in the collection.
        /// </summary>
        private void ReadXmlValues(NameValueCollection nmFieldsValues)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                string xmlPath = string.Empty;
                
                RenreDex.ReadRegCustomClass regp = new RenreDex.ReadRegCustomClass();
                if (regp != null)
                    xmlPath = regp.InstallRootPath;


                // Path.Combine joins the install root, the custom folder and the file name.
                // Example: root C:\App gives C:\App\CustomConfiguration\ResultFields.xml, with
                // C:\App\ResultFields.xml as the fallback.
                string strPath = Path.Combine(xmlPath, CustomConfigFileDirectory, "ResultFields.xml");
                if (DoesCustomConfigFileExist(strPath))
                {
                    xmlPath = strPath;
                }
                else
                {
                    xmlPath = System.IO.Path.Combine(xmlPath, "ResultFields.xml");
                }
                XmlReader reader = null;
                reader = XmlReader.Create(xmlPath, settings);
                if (reader == null)
                    return;

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                string strXpath = @"/properties//property";
                foreach (XmlNode nodeValue in doc.SelectNodes(strXpath))
                {
                    string name = nodeValue.Attributes["attrId"].Value;

                    string attrValue = nodeValue.InnerText;
                    nmFieldsValues.Add(name, attrValue);
                   
                 }
                reader.Close();
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Tests for the file by opening it for reading. It returns true only if the open succeeds,
        /// so a file that exists but cannot be opened counts as absent.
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
            { 
            }
            return false;
        }
        /// <summary>
        /// Resolves ResultFields.xml the same way ReadXmlValues does and returns false when the
        /// resolved file does not exist. With XmlResolver set to null, loading does not fetch
        /// external resources, and load errors are swallowed.
        /// </summary>
        private bool IsXmlConfigurationFileExist()
        {
            bool bRet = false;
            try
            {
                string xmlPath = string.Empty;

                RenreDex.ReadRegCustomClass regp = new RenreDex.ReadRegCustomClass();
                if (regp != null)
                    xmlPath = regp.InstallRootPath;

                string strPath = Path.Combine(xmlPath, CustomConfigFileDirectory, "ResultFields.xml");
                if (DoesCustomConfigFileExist(strPath))
                {
                    xmlPath = strPath;
                }
                else
                {
                    xmlPath = System.IO.Path.Combine(xmlPath, "ResultFields.xml");
                }

                FileInfo fInfo = new FileInfo(xmlPath);
                if (!fInfo.Exists)
                    return bRet;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try {
                    doc.Load(xmlPath);
                    }
                    catch {
                    }
                if (doc != null)
                {
                    bRet = true;
                }

            }
            catch
            { 
            }
            return bRet;
        }
        /// <summary>
        /// Adds checked-out or worklist documents as rows, capped at iMaxRowsForSearch. Any failure
        /// ends the fill, keeping the rows added so far.
        /// </summary>
        private void AddWorklistDocumentsToGrid(IManContents contents, ref int numberofDocsRetrieved, int iMaxRowsForSearch, bool bAddExtraFields)
        {
            try
            {
                foreach (IManContent content in contents)
                {
                    // The test is true once count reaches the limit. A limit of 25 stops after 25
                    // rows; a limit of 0 adds none.
                    if (numberofDocsRetrieved > (iMaxRowsForSearch - 1))
                    {
                        break;
                    }

                    IManDocument imanDoc = (IManDocument)content;
                    if (imanDoc != null)
                    {
                        // The lock-state attribute marks the row as checked out, which selects the
                        // overlaid icon in AddRow.
                        bool strCheckedOut = (bool)imanDoc.GetAttributeByID(imProfileAttributeID.imProfileDocLockState);
                        string document_name = imanDoc.Description;
                        if (document_name.Length == 0)
                            document_name = Properties.LocalizableResources.IDS_UNTITLED;
                        // The row key joins number, version and database name. Example: document
                        // 1234, version 2 in database DB1 gives "1234_2_DB1", mapped to row 1
                        // because row 0 is the header.
                        string docNumber = imanDoc.Number.ToString();
                        docNumber += "_";
                        docNumber += imanDoc.Version.ToString();
                        docNumber += "_";
                        docNumber += imanDoc.Database.Name;
                        Common.gridRowIdentifier.Add(docNumber, numberofDocsRetrieved + 1);

                        string strDocumentName = Common.InsertDocMetadataValues(imanDoc, document_name);
                        string strDocMiniProfile = Common.GetDocMiniProfileValue(imanDoc);
                        string strApplicationExt = imanDoc.Type.ApplicationExtension;


                        this.InsertRow(strDocumentName, strDocMiniProfile, numberofDocsRetrieved + 1, strApplicationExt, imanDoc.ObjectID, strCheckedOut, false);
                        numberofDocsRetrieved += 1;
                    }
                }

            }
            catch
            { 
            }

        }
        /// <summary>
        /// Adds workspaces as rows, capped like the document fill. Rows get no extension and the
        /// workspace flag, so AddRow shows the workspace icon; no row-id keys are recorded.
        /// </summary>
        private void AddWorkspacesToGrid(IManFolders folders, ref int numberofDocsRetrieved, int iMaxRowsForSearch, bool bAddExtraFields)
        {
            try
            {
                foreach (IManWorkspace imanWorkspace in folders)
                {
                    string folder_name = imanWorkspace.Name;
                    if (folder_name.Length == 0)
                        folder_name = Properties.LocalizableResources.IDS_UNTITLED;
                    if (numberofDocsRetrieved > (iMaxRowsForSearch - 1))
                    {
                        break;
                    }

                    string strDocumentName = Common.InsertWSMetadataValues(imanWorkspace, folder_name);
                    string strDocMiniProfile = Common.GetWSMiniProfileValue(imanWorkspace);

                    this.InsertRow(strDocumentName, strDocMiniProfile, numberofDocsRetrieved + 1, "", imanWorkspace.ObjectID, false, true);
                    numberofDocsRetrieved += 1;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Adds document search results as rows. The limit is checked before each item, so a result
        /// set of limit + 1 stops one item short of the end.
        /// </summary>
        private void AddDocumentsToGrid(IManDocuments docs, ref int numberofDocsRetrieved, int iMaxRowsForSearch, bool bAddExtraFields)
        {
            try
            {
                System.Collections.IEnumerator currentEnum = docs.GetEnumerator();
                while (currentEnum.MoveNext())
                {

                    if (numberofDocsRetrieved > (iMaxRowsForSearch - 1))
                    {
                        break;
                    }

                    IManDocument imanDoc = (IManDocument)currentEnum.Current;
                    if (imanDoc != null)
                    {
                        bool strCheckedOut = (bool)imanDoc.GetAttributeByID(imProfileAttributeID.imProfileDocLockState);
                        string document_name = imanDoc.Description;
                        if (document_name.Length == 0)
                            document_name = Properties.LocalizableResources.IDS_UNTITLED;
                        string strApplicationExt = imanDoc.Type.ApplicationExtension;
                        string docNumber = imanDoc.Number.ToString();
                        docNumber += "_";
                        docNumber += imanDoc.Version.ToString();
                        docNumber += "_";
                        docNumber += imanDoc.Database.Name;
                        Common.gridRowIdentifier.Add(docNumber, numberofDocsRetrieved + 1);

                        string strDocumentName = Common.InsertDocMetadataValues(imanDoc, document_name);
                        string strDocMiniProfile =  Common.GetDocMiniProfileValue(imanDoc);

                         this.InsertRow(strDocumentName, strDocMiniProfile, numberofDocsRetrieved + 1, strApplicationExt, imanDoc.ObjectID, strCheckedOut, false);
                        numberofDocsRetrieved += 1;
                    }
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Marshals RelocateMainForm to the form's thread. Unlike the other wrappers, this one does
        /// not catch Invoke errors, so they reach Search's handlers.
        /// </summary>
        private void RelocateForm()
        {
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new SetHighlightDelegate(RelocateMainForm));
            }
            else
            {
                RelocateMainForm();
            }
        }
        /// <summary>
        /// Moves the form up only when its bottom is within 5 pixels of the working area bottom or
        /// past it, and its top is more than 10 pixels below the area top. Example: area 0 to 1040,
        /// form 700 to 1100: overflow 60, new top 640. A form 30 to 1200 would move to -130, so it
        /// is clamped to 10.
        /// </summary>
        private void RelocateMainForm()
        {
            try
            {
                if (mainForm != null)
                {
                    Rectangle r = Screen.PrimaryScreen.WorkingArea;
                    if(mainForm.Bounds.Bottom > r.Bottom - 5)
                    {
                        if (mainForm.Bounds.Top > r.Top + 10)
                        { 

                            int extended = mainForm.Bounds.Bottom - r.Bottom;
                            int newtop = mainForm.Bounds.Top - extended;
                            if (newtop < r.Top + 10)
                            {
                                newtop = r.Top + 10;
                            }
                             
                            mainForm.Top = newtop;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marshals ExpandMainForm to the form's thread. Invoke errors are not caught here.
        /// </summary>
        private void ExpandSearchForm()
        {
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new SetHighlightDelegate(ExpandMainForm));
            }
            else
            {
                ExpandMainForm();
            }
        }
        private void ExpandMainForm()
        {
            try
            {
                // When only the header row exists, a centred "NoResults" row is added at index 1.
                // The grid then always has one visible row to size against.
                if (this.resultGrid.Rows.Count == 1)
                {

                    SourceGrid2.VisualModels.Common commonView = new SourceGrid2.VisualModels.Common(false);
                    commonView.ForeColor = Color.Blue;
                    commonView.BackColor = Color.White;
                    commonView.Font = Fonts.trebuchetFont;
                    commonView.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                    commonView.Border = RectangleBorder.NoBorder;

                    this.resultGrid.RowsCount = 1;
                    this.resultGrid.InsertRow(1);


                    this.resultGrid[1, 0] = new GridCell();
                    GridCell temp = (GridCell)resultGrid[1, 0];

                    temp.Tag = "NoResults";

                    temp.VisualModel = commonView;
                    temp.Value = WorkSiteExpressSearch.Properties.LocalizableResources.IDS_NO_RESULTS_FOUND;
                    temp.ToolTipText = (string)temp.Value;

                }
                // Sums every row height, including the zero-height header, and adds 2. Example:
                // five rows of 20 pixels give a grid height of 102.
                int height = 0;
                for (int i = 0; i < this.resultGrid.Rows.Count; i++)
                {
                    height = height + this.resultGrid.Rows[i].Height;
                }
                this.resultGrid.Height = height + 2;
                // With the query builder expanded, the split container must also fit Panel1, the
                // splitter, the margin and 5 more pixels. The form height is then the split
                // container height plus expansionHeight.
                if (this.mainForm.QueryBuilderExpanded)
                {
                    this.splitContainer.Height = this.mainForm.Panel1Height + this.resultGrid.Height + this.mainForm.SplitterWidth + this.mainForm.ResultGridMargin + 5;
                }
                else
                {
                    this.splitContainer.Height = this.resultGrid.Height + this.mainForm.ResultGridMargin;
                }
                this.mainForm.Size = new Size(this.mainForm.Width, this.splitContainer.Height + this.expansionHeight);

                this.mainForm.ResultFormExpanded = true;
            }
            catch
            {
            }

        }


        /// <summary>
        /// Marshals SetHighlight to the grid's thread.
        /// </summary>
        private void SetFirstRowHighlight()
        {
            if (resultGrid.InvokeRequired)
            {
                resultGrid.Invoke(new SetHighlightDelegate(SetHighlight));
            }
            else
            {
                SetHighlight();
            }
        }
        private void SetHighlight()
        {
            try
            {
                if (this.resultGrid.Rows.Count > 0)
                {
                    Position currentPosition = new Position(1, 0);
                    // Set on the query box just before the grid takes focus at row 1, column 0,
                    // the first data row below the header.
                    queryBox.m_bUnnecessaryFocusChange = true;
                    this.resultGrid.SetFocusCell(currentPosition);

                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Marshals ColumnNameChange to the grid's thread when the main form needs Invoke. Without
        /// a grid it does nothing.
        /// </summary>
        private void ChangeColumnName(string columnName)
        {
            try
            {
                if (this.resultGrid == null)
                {
                    return;
                }
                if (mainForm.InvokeRequired)
                {
                    resultGrid.Invoke(new ChangeColumnNameDelegate(ColumnNameChange), new object[] { columnName });
                }
                else
                {
                    ColumnNameChange(columnName);
                }
            }
            catch
            {
            }
        }
        private void ColumnNameChange(string columnName)
        {
        }
        /// <summary>
        /// Marshals AutoSize_Grid with its flag to the grid's thread. Without a grid it does
        /// nothing.
        /// </summary>
        private void Grid_AutoSize(bool bOneExtraRow)
        {
            try
            {
                if (this.resultGrid == null)
                {
                    return;
                }
                if (resultGrid.InvokeRequired)
                {
                    resultGrid.Invoke(new AutoSizeGridDelegate (AutoSize_Grid), new object[] { bOneExtraRow });
                }
                else
                {
                    AutoSize_Grid(bOneExtraRow);
                }
            }
            catch
            {
            }
        }
        private void AutoSize_Grid(bool bOneExtraRow)
        {
        }
        /// <summary>
        /// Marshals InsertMoreLink with both arguments to the grid's thread. Without a grid it does
        /// nothing.
        /// </summary>
        private void AddMoreLink(int nRowNumber, int iMaxRowsForSearch)
        {
            try
            {
                if (this.resultGrid == null)
                {
                    return;
                }
                if (resultGrid.InvokeRequired)
                {
                    resultGrid.Invoke(new AddWSMinerLinkDelegate (InsertMoreLink), new object[2] { nRowNumber, iMaxRowsForSearch });
                }
                else
                {
                    InsertMoreLink(nRowNumber, iMaxRowsForSearch);
                }
            }
            catch
            { 
            }
           
        }
        /// <summary>
        /// An Icon is redrawn at the system small-icon size and converted to a bitmap. Any other
        /// non-null object is cast to Bitmap, made transparent in place, and returned as the same
        /// object. Null gives null, and other types throw on the cast.
        /// </summary>
        private System.Drawing.Bitmap GetBitmapFromResource(Object Image)
        {
            Object img = Image;
            System.Drawing.Bitmap bitmap = null;
            if (img != null)
            {
                if (img is System.Drawing.Icon)
                {
                    bitmap = new System.Drawing.Icon(img as System.Drawing.Icon, System.Windows.Forms.SystemInformation.SmallIconSize).ToBitmap();
                }
                else
                {
                    System.Drawing.Bitmap imagae = (System.Drawing.Bitmap)img;
                    imagae.MakeTransparent();
                    bitmap = imagae;
                }
            }

            return bitmap;
        }
        private void InsertMoreLink(int nRowNumber, int iMaxRowsForSearch)
        {
            try
            {
                // The link row uses blue, underlined grid text and the resource image, with the
                // system highlight colour when selected.
                SourceGrid2.VisualModels.Common linkViewShowPane = new SourceGrid2.VisualModels.Common(false);
                linkViewShowPane.ForeColor = System.Drawing.Color.Blue;
                linkViewShowPane.Border = SourceGrid2.RectangleBorder.NoBorder;
                linkViewShowPane.Font = new System.Drawing.Font(this.resultGrid.Font, FontStyle.Underline);
                Bitmap bmp = this.GetBitmapFromResource(WorkSiteExpressSearch.Properties.LocalizableResources.WSminer_16);
                linkViewShowPane.Image = bmp;
                linkViewShowPane.SelectionBackColor = SystemColors.Highlight;
                linkViewShowPane.SelectionBorder = SourceGrid2.RectangleBorder.NoBorder;
                linkViewShowPane.ForeColor = System.Drawing.Color.Blue;

                this.resultGrid.RowsCount = nRowNumber;
                this.resultGrid.InsertRow(nRowNumber);
                // The label depends on whether the link row lies past the limit. Example: with a
                // limit of 25, 10 results put the link at row 11, which is 25 or less, so it shows
                // IDS_SHOW_IN_MINER. 25 results put it at row 26 and show IDS_SEE_MORE_RESULTS.
                if (nRowNumber <= iMaxRowsForSearch)
                    this.resultGrid[nRowNumber, 0] = new SourceGrid2.Cells.Real.Link(WorkSiteExpressSearch.Properties.LocalizableResources.IDS_SHOW_IN_MINER, new SourceGrid2.PositionEventHandler(this.MoreLink_Click));
                else
                    this.resultGrid[nRowNumber, 0] = new SourceGrid2.Cells.Real.Link(WorkSiteExpressSearch.Properties.LocalizableResources.IDS_SEE_MORE_RESULTS, new SourceGrid2.PositionEventHandler(this.MoreLink_Click));
                // Both labels share the "ShowAll" tag and the MoreLink_Click handler.
                this.resultGrid[nRowNumber, 0].Tag = "ShowAll";
                this.resultGrid[nRowNumber, 0].VisualModel = linkViewShowPane;
           
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marshals all seven row values to AddRow on the grid's thread.
        /// </summary>
        private void InsertRow(string strDocumentName, string strMiniProfile, int nRowNumber, string strExtension, string strId, bool bCheckedOut, bool bWorkspaceSearch)
        {
            if (this.resultGrid.InvokeRequired)
            {
                resultGrid.Invoke(new AddRowsDelagate(AddRow), new object[7] { strDocumentName, strMiniProfile, nRowNumber, strExtension, strId, bCheckedOut, bWorkspaceSearch });
            }
            else
            {
                AddRow(strDocumentName, strMiniProfile, nRowNumber, strExtension, strId, bCheckedOut, bWorkspaceSearch);
            }
        }
        /// <summary>
        /// Truncates the grid to rowNumber rows and inserts the new row last, so rows must be added
        /// in increasing order from 1. The cell's Tag takes the object ID and its tooltip the mini
        /// profile.
        /// </summary>
        private void AddRow(string docName, string strMiniProfile, int rowNumber, string strExtension, string strId, bool bCheckedOut, bool bWorkspaceSearch)
        {
            try
            {
                this.Grid_AutoSize(true);
                this.resultGrid.RowsCount = rowNumber;
                this.resultGrid.InsertRow(rowNumber);
                this.resultGrid[rowNumber, 0] = new GridCell();
                GridCell temp = (GridCell)resultGrid[rowNumber, 0];

                Image img = null;

                Icons thumbStorage = new Icons();
                if (!bWorkspaceSearch)
                {
                    if (strExtension.Length > 0)
                    {
                        // The icon cache key is the extension, with "CheckedOut" appended for
                        // locked documents. Example: a locked docx uses "docxCheckedOut", so both
                        // icon variants are cached separately.
                        string strHashKey = strExtension;

                        if (bCheckedOut)
                        {
                            strHashKey += "CheckedOut";
                        }
                        if (Icons.IsIconPresentinCache(strHashKey))
                        {
                            img = (Image)Icons.GetValueForKey(strHashKey);
                        }
                        else
                        {
                            // A made-up file name carrying only the extension is passed to
                            // Shell32.GetFileIcon.
                            img = Shell32.GetFileIcon("abc." + strExtension, true, false).ToBitmap();
                            if (bCheckedOut)
                            {
                                // The checked-out overlay is drawn onto the new bitmap before
                                // caching, so the cached image under the CheckedOut key already
                                // carries it.
                                Graphics g = Graphics.FromImage(img);
                                Icons.checkedoutImageList.Draw(g, 0, 0, 0);
                            }
                            Icons.AddToHashTable(strHashKey, img);
                        }
                    }
                }
                else
                {
                    // The using block disposes the workspace icon after its bitmap copy is taken.
                    using (System.Drawing.Icon ic = new System.Drawing.Icon(Properties.LocalizableResources.Workspace, SystemInformation.SmallIconSize))
                    {
                        img = ic.ToBitmap();
                    }
                }
                SourceGrid2.VisualModels.Common common3 = new SourceGrid2.VisualModels.Common(false);
                common3.ForeColor = System.Drawing.Color.Black;
                // Even rows are white and odd rows light grey, so row 1 is grey and row 2 is
                // white.
                if ((rowNumber % 2) == 0)
                {
                    common3.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    common3.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
                }
                common3.Image = img;
                common3.Font = Fonts.trebuchetFont;
                common3.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                common3.Border = RectangleBorder.NoBorder;

                // With ellipsis trimming and word wrap off, long names stay on one line and end in
                // an ellipsis.
                StringFormat format = new StringFormat();
                format.Trimming = StringTrimming.EllipsisCharacter;
                common3.StringFormat = format;
                common3.WordWrap = false;

                temp.Tag = strId;

                temp.VisualModel = common3;
                temp.Value = docName;
                temp.ToolTipText = strMiniProfile;

            }
            catch
            { 
            }
        }

        /// <summary>
        /// Marshals AddColumn to the grid's thread. Errors are ignored.
        /// </summary>
        private void InsertColumns(string columnName)
        {
            try
            {
                if (this.resultGrid.InvokeRequired)
                {
                    resultGrid.Invoke(new AddColumnsDelegate(AddColumn), new object[] { columnName });
                }
                else
                {
                    AddColumn(columnName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marshals the main form's StopSearchTimer to the grid's thread. Errors are ignored.
        /// </summary>
        private void StopSearchTimer()
        {
            try
            {
                if (this.resultGrid.InvokeRequired)
                {
                    resultGrid.Invoke(new RemoveAllRowsDelegate(StopTimer));
                }
                else
                {
                    StopTimer();
                }
            }
            catch
            {
            }
        }
        private void StopTimer()
        {
            MainForm.StopSearchTimer();
        }
        /// <summary>
        /// Sets the grid to one column with row 0 as a fixed header cell holding columnName.
        /// </summary>
        private void AddColumn(string columnName)
        {
            try
            {
                this.resultGrid.AutoScroll = false;
                SourceGrid2.VisualModels.Common linkViewShowPane = new SourceGrid2.VisualModels.Common(false);
                linkViewShowPane.BackColor = System.Drawing.Color.FromArgb(179, 212, 255);
                linkViewShowPane.ForeColor = System.Drawing.Color.Black;
                linkViewShowPane.Font = Fonts.trebuchetFont;
                linkViewShowPane.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                this.resultGrid.FixedRows = 1;
                this.resultGrid.ColumnsCount = 1;
                
                this.resultGrid.InsertRow(0);


                this.resultGrid[0, 0] = new  SourceGrid2.Cells.Real.ColumnHeader(columnName);
                this.resultGrid[0, 0].VisualModel = linkViewShowPane;
                // A header height of zero hides the header, but it remains the fixed row, so data
                // rows still start at 1. The column width is the grid width minus one pixel.
                this.resultGrid.Rows[0].Height = 0;
                this.resultGrid.Columns[0].Width = this.resultGrid.Width - 1;
                this.Grid_AutoSize(false);
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Marshals RemoveRows to the grid's thread. Without a grid it does nothing.
        /// </summary>
        private void CleanRows()
        {
            try
            {
                if (this.resultGrid == null)
                {
                    return;
                }
                if (this.resultGrid.InvokeRequired)
                {
                    resultGrid.Invoke(new RemoveAllRowsDelegate(RemoveRows));
                }
                else
                {
                    RemoveRows();
                }
            }
            catch
            {
            }
        }
        private void RemoveRows()
        {
            try
            {
                if (this.resultGrid.Rows.Count > 0)
                {
                    // Rows are removed from last to first, so the indices still to be removed stay
                    // valid.
                    for (int j = this.resultGrid.Rows.Count - 1; j >= 0; j--)
                    {
                        this.resultGrid.RemoveCell(j, 0);
                        this.resultGrid.Rows.Remove(j);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Clicking either More link calls the main form's SendMessageToKeeper. Errors are ignored.
        /// </summary>
        private void MoreLink_Click(object sender, SourceGrid2.PositionEventArgs e)
        {
            try
            {
                this.mainForm.SendMessageToKeeper();
            }
            catch
            { 
            }
        }
       
        /// <summary>
        /// Creates the per-user folder under the application data folder, then the
        /// QuickSearch\Config subfolder. It also resolves the per-user and default settings file
        /// paths. Any failure leaves the paths as they were.
        /// </summary>
        private void InitializeDirectories()
        {
            try
            {
                //Check for the Main directory for Jaldenex and create if not present
                string strMainDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                // The "Jaldenex" folder is appended with a separator only when the AppData path
                // does not already end in one.
                if (strMainDirPath.LastIndexOf("\\") != (strMainDirPath.Length - 1))
                    strMainDirPath += "\\Jaldenex";
                else
                    strMainDirPath += "Jaldenex";
                if (!System.IO.Directory.Exists(strMainDirPath))
                {
                    System.IO.Directory.CreateDirectory(strMainDirPath);
                }

                //Check whether directory for Quick Search settings is present and create if not present
                strMainDirPath += "\\QuickSearch\\Config\\";
                if (!System.IO.Directory.Exists(strMainDirPath))
                {
                    System.IO.Directory.CreateDirectory(strMainDirPath);
                }

                // User settings go to
                // %AppData%\Jaldenex\QuickSearch\Config\ExpressSearchSettings.xml. The
                // install-root default is used when that file is missing.
                strMainDirPath += "ExpressSearchSettings.xml";
                strXmlFilePath = strMainDirPath;

                // The default settings file is looked for in the install root's custom folder
                // first, then in the install root.
                RenreDex.ReadRegCustomClass regp = new RenreDex.ReadRegCustomClass();
                if (regp != null)
                    DefaultXmlFile = regp.InstallRootPath;

               string strPath = Path.Combine(DefaultXmlFile, CustomConfigFileDirectory, "DefaultExpressSearchSettings.xml");
                if (DoesCustomConfigFileExist(strPath))
                {
                    DefaultXmlFile = strPath;
                }
                else
                {
                    DefaultXmlFile = System.IO.Path.Combine(DefaultXmlFile, "DefaultExpressSearchSettings.xml");
                }
            }
            catch
            { 
            }
        }
        /// <summary>
        /// Puts focus back in the main form's text box, on the UI thread when needed.
        /// </summary>
        private void SetQuerBoxFocus()
        {
            
            try
            {
                if (this.mainForm != null)
                {
                    if (this.mainForm.InvokeRequired)
                    {
                        mainForm.Invoke(new SetMainFormFocusDelegate(SetMainFocus), new object[] { mainForm });
                    }
                    else
                    {
                        SetMainFocus(mainForm);
                    }
                }

            }
            catch
            { 
            }
        }
        /// <summary>
        /// Runs ShowButton on the form's thread. Errors are ignored.
        /// </summary>
        private void ShowSearchButton()
        {
            try
            {
                if (this.mainForm.InvokeRequired)
                {
                    mainForm.Invoke(new SetMainFormFocusDelegate(ShowButton), new object[] { mainForm });
                }
                else
                {
                    ShowButton(mainForm);
                }
            }
            catch
            {
            }
            
        }
        private void ShowButton(WorkSiteExpressSearch.QuickSearchMainForm mainFr)
        {
        }
        
        /// <summary>
        /// Reads the row limit from the per-user settings when that file exists and parses,
        /// otherwise from the default file. A missing node, a non-numeric value or a read error
        /// leaves 0, which makes every fill loop add no rows.
        /// </summary>
        private int GetMaxRowsToSearch()
        {
            string xmlPath = string.Empty;
            if (IsXmlFileExist(this.strXmlFilePath))
            {
                xmlPath = this.strXmlFilePath;
            }
            else
            {
                xmlPath = this.DefaultXmlFile;
            }
            int maxRows = 0;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(xmlPath, settings);
                if (reader == null)
                    return maxRows;

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                // Takes the first NumResults element found anywhere below a General element under
                // the root Configuration. Its text is parsed as a base-10 integer.
                string strXpath = "/Configuration//General//NumResults";
                XmlNodeList nodesFarExtensions = doc.SelectNodes(strXpath);
                if (nodesFarExtensions.Count > 0)
                {
                    maxRows = Convert.ToInt32(nodesFarExtensions[0].InnerText, 10);
                }
                reader.Close();

            }
            catch
            { 
            }
            return maxRows;
        }
        /// <summary>
        /// Returns false when the file is missing or its content does not load as XML. External
        /// resources are not resolved while loading.
        /// </summary>
        private bool IsXmlFileExist(string strPath)
        {
            bool bRet = true;
            try
            {
                FileInfo fInfo = new FileInfo(strPath);
                if (!fInfo.Exists)
                {
                    return !bRet;
                }

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(strPath);
                }
                catch
                {
                    bRet = false;

                }

            }
            catch
            {
            }
            return bRet;
        }

        /// <summary>
        /// Calls the form's SetFocusToTextBox. Errors are ignored.
        /// </summary>
        private void SetMainFocus(WorkSiteExpressSearch.QuickSearchMainForm mainFr)
        {
            
            try
            {
                mainFr.SetFocusToTextBox();
            }
            catch
            { 
            }
        }

        private ManStrings SetDatabasesToIManSession(IManSession imanSession)
        {
            ManStrings returnStrings = new ManStrings();
            try
            {
                System.Collections.IEnumerator databasesEnumerator = imanSession.Databases.GetEnumerator();
                
                while (databasesEnumerator.MoveNext())
                {
                    IManDatabase database = (IManDatabase)databasesEnumerator.Current;
                    returnStrings.Add(database.Name);
                }

            }
            catch
            { 
            }
            return returnStrings;

        }
        /// <summary>
        /// Finds the current user by the session's user ID in the preferred database. It returns
        /// that user's preferred database when one is set, and the session's preferred database
        /// otherwise. Any exception returns null.
        /// </summary>
        private INRTDatabase nrtGetNRTDatabase()
        {
            INRTDatabase nrtDatabaseRet = null;
            try
            {
                INRTDatabase nrtDatabase = ((INRTSession2)Common.Session).PreferredDatabase;
                object pSearchStatus = new object();

                NRTUsers nrtUsers = nrtDatabase.SearchUsersEx(nrtDatabase.Session.UserID, SearchAttributeType.imSearchUserName,
                    true,
                    NOSType.nosTypeUser,
                    ref pSearchStatus);


                int nCount = nrtUsers.Count;

                NRTUser nrtUser = null;
                if (nCount == 1)
                {
                    // The user collection is indexed from 1, so Item(1) is its only entry when the
                    // count is one.
                    nrtUser = nrtUsers.Item(1);
                }
                else
                {
                    System.Collections.IEnumerator nrtUserEnumerator = nrtUsers.GetEnumerator();
                    NRTUser tempUser = null;

                    while (nrtUserEnumerator.MoveNext())
                    {
                        tempUser = (NRTUser)nrtUserEnumerator.Current;

                        if (tempUser.ID == nrtDatabase.Session.UserID)
                        {
                            break;
                        }
                    }
                    nrtUser = tempUser;

                }

                if (nrtUser != null)
                {
                    if (nrtUser.HasPreferredDatabase)
                    {
                        nrtDatabaseRet = nrtUser.PreferredDatabase;
                    }
                    else
                    {
                        nrtDatabaseRet = nrtDatabase;
                    }
                }
                else
                {
                    nrtDatabaseRet = nrtDatabase;
                }

            }
            catch
            { }

            return nrtDatabaseRet;
        }

        /// <summary>
        /// Hides the spinner on its own thread. A null spinner throws inside the try and is
        /// ignored.
        /// </summary>
        private void DisableCircle(PictureBox loadCircle)
        {
            try
            {
                if (loadCircle.InvokeRequired)
                {
                    loadCircle.Invoke(new StopCircleDelegate(DisableCircleFn), new object[] { loadCircle });
                }
                else
                {
                    DisableCircleFn(loadCircle);
                }
            }
            catch
            {
            }
        }
        private void DisableCircleFn(PictureBox loadCircle)
        {
            try
            {
                loadCircle.Visible = false;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Returns false as soon as one named database refuses full-text operations. An empty list
        /// returns true, and an exception keeps the result reached so far.
        /// </summary>
        private bool IsFullTextSearchAllowed(IManSession session, IManStrings dbs)
        {
            bool bRet = true;
            try
            {
                foreach (string dbName in dbs)
                {
                    if (!session.Databases.ItemByName(dbName).IsOperationAllowed(
                            imDatabaseOperation.imAllowFullText))
                    {
                        bRet = false;
                        break;
                    }

                }
                    
            }
            catch
            { 
            }
            return bRet;
        }

        /// <summary>
        /// Delegates used to marshal calls with Invoke. RemoveAllRowsDelegate and
        /// SetHighlightDelegate also serve any other method with no parameters, and
        /// AddMoreLinkDelegate carries the IUS link insert.
        /// </summary>
        private delegate void AddColumnsDelegate(string columnName);
        private delegate void AddMoreLinkDelegate(int nRowNumber);
        private delegate void AddRowsDelagate(string docName, string strMiniProfile, int rowNumber, string strExtension, string strId, bool bCheckedOut, bool bWorkspaceSearch);
        private delegate void AddWSMinerLinkDelegate(int nRowNumber, int iMaxRowsForSearch);
        private delegate void AutoSizeGridDelegate(bool bOneExtraRow);
        private delegate void ChangeColumnNameDelegate(string columnName);
        private delegate void DisableButtonDeletgate(bool bDisable);
        private delegate void RemoveAllRowsDelegate();
        private delegate void SetHighlightDelegate();
        private delegate void SetMainFormFocusDelegate(WorkSiteExpressSearch.QuickSearchMainForm mainFr);
        private delegate void StopCircleDelegate(PictureBox circle);
    }
}

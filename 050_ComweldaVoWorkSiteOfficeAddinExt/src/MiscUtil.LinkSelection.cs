/*
 * Records history events for Office files and lets the user pick documents to link, replace or
 * insert. It also reads menu, option and filter settings from the registry and configuration. The
 * insert flow runs SelectLink, then takes the checkout path or calls ExportLink, then records the
 * link in a CLinkCollection or a link profile manager. IsLinkInWeldaVo combines three tests: a
 * profile check, a path-layout check built from DirectoryIsweldaVo, DriveAndDirectoryAreweldaVo
 * and IsNumeric, and a read-only link check. Class fields such as wordApplication, _ReadRegCustom
 * and _fileUtil are shared state read here. Most failures are logged and shown to the user rather
 * than rethrown.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt {
    using System;
using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using Com.Jaldenex.Worksite.iManExt;
    using Com.Jaldenex.Worksite.IManExProfile;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using RenreDex;
    using Microsoft.Win32;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Visio;
    using Microsoft.Office.Interop.Word;
    using System.Runtime.InteropServices;
    using WorkSiteOfficeAddinExt.Properties;
    using Microsoft.Office.Core;

    public partial class MiscUtil {
        #region statics

        /// <summary>
        /// If the file resolves to a document, records a history event for it; if not, decides from
        /// the "Mail Local Attachment" menu setting whether the local file may proceed. Returns
        /// true when history was updated or the setting allows the file, and false on an empty
        /// name, a hidden menu item or a caught exception. Because this method is static, _logEvent
        /// and _ReadRegCustom used here must be static fields.
        /// </summary>
        internal static bool RecordAuditTrialStatic(WSCache wsCache,
                                                    object applicationObject,
                                                    string applicationName,
                                                    string FileName,
                                                     EnumAttemptFileOperation enumAttFileOps,
                                                    string param) {
            // An empty or null name returns before the try, so the finally block below does not
            // run and Office windows and the cursor are left untouched.
            if (string.IsNullOrEmpty(FileName))
                return false;

            
            try {
                // A non-null result means the path resolves to a document, so its history can be
                // updated from the file name directly.
                object oManDocument = OnlineGetDocumentFromFilename(FileName);
                if (oManDocument != null) {
                    BeginWaitCursor();
                    // The event passed is the integer constant OFFICE_VERSION_2003 cast to
                    // HistEvent, the same cast that RecordAuditTrial uses for XPS printing.
                    UpdateDocumentHistoryGivenFileName(applicationObject, FileName, (HistEvent)OFFICE_VERSION_2003);
                    EndWaitCursor();
                    return true;
                }
                else {
                    // it was a new document.

                    if (!CanWeShowThisMenuItemStatic("Mail Local Attachment")) {
                        // The %1 token in the resource text is replaced with the full file name
                        // before the box is shown.
                        MessageBox.Show(LocalizableResources.IDS_MSG_INFO16.Replace("%1", FileName),
                                        LocalizableResources._WORKSITE,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);
                        return false;
                    }
                    return true;
                }
                  
            }
            catch (Exception ex) {
                _logEvent.LogErrorEvent(ex + "[OnlineOps][OnlineSendMailAttachment]");
            }
            finally {
                // Runs on every exit from the try, including both returns and the catch, so Office
                // windows are re-enabled and the wait cursor is reset.
                EnableOfficeWindows(true);
                EndWaitCursor();
            }
            // Reached only after a caught exception, because every branch inside the try returns.
            return false;
        }

        /// <summary>
        ///   Update the history for a document.
        ///   
        /// There are options that are used from the update method. Basically we can receive the user
        /// name of a print person from the first query and get that name injected into the update method
        /// to get it placed in the update. This may have to be considered a per-case analysis. The print
        /// method is the only one that really needs this as far as the Microsoft Office applications are
        /// concerned.
        /// </summary>
        /// <param name="applicationName">This is the type of application being used.</param>
        internal bool RecordAuditTrial(WSCache wsCache,
                                        object applicationObject,
                                        string applicationName,
                                        string FileName,
                                         EnumAttemptFileOperation enumAttFileOps,
                                        string param) {
            if (string.IsNullOrEmpty(FileName))
                return false;
            

            // Starts true so that history is recorded unless OnlineGetPrintingDocumentFromFilename
            // clears the flag through its ref parameter.
            bool boolNeedToCheckIn = true;
            BeginWaitCursor();
            // The wait cursor starts before the lookup, and each return below calls EndWaitCursor
            // to pair with it.
            IManDocument nrDoc = OnlineGetPrintingDocumentFromFilename(FileName, ref boolNeedToCheckIn) as IManDocument;

            // When the file does not resolve to a document or no check-in is needed, nothing is
            // recorded and the method still returns true. False comes only from an empty name or
            // an unsupported operation.
            if (nrDoc != null && boolNeedToCheckIn) {
                HistEvent hEvent = HistEvent.ieHeNone;
                switch (enumAttFileOps) {
                    // we cannot depend on ieHeSaved for any save operations, 
                    // there are too many ways that save operations are performed
                    // we could interpret what is going on in the CMyAddInCore
                    // OnConnection call but that seems rather flaky.

                    case EnumAttemptFileOperation.ieicPrintedAsPDF:
                        // Only the two print operations produce an event: PDF maps to
                        // OFFICE_VERSION_XP and XPS maps to OFFICE_VERSION_2003, each cast to
                        // HistEvent.
                        hEvent = (HistEvent)OFFICE_VERSION_XP;
                        break;
                    case EnumAttemptFileOperation.ieicPrintedAsXPS:
                        hEvent = (HistEvent)OFFICE_VERSION_2003;
                        break;
                    // Any other operation, saves included, records nothing and reports false after
                    // restoring the cursor.
                    default:
                        EndWaitCursor();
                        return false;
                }

                // param must be empty or an integer string: an empty value gives 0, and "3" gives
                // 3 through Convert.ChangeType. The document is passed on as NRTDocument.
                UpdateDocumentHistory(applicationObject, nrDoc as NRTDocument, hEvent,
                    applicationName,
                    String.IsNullOrEmpty(param)? 0 : (int)Convert.ChangeType(param, typeof(int)));
            }

            
            EndWaitCursor();
            return true;
        }

        /// <summary>
        /// Instance form of CanWeShowThisMenuItemStatic with the same logic. A value of "N" under
        /// the current-user menu settings key hides the item. Only when that value is missing or
        /// empty does the method ask _ReadRegCustom under integration\MenuSettings. Example: a
        /// registry value "Y" returns true without the fallback, while no value plus a fallback "N"
        /// returns false.
        /// </summary>
        internal bool CanWeShowThisMenuItem(string strKey) {
            bool functionReturnValue = true;
            string val = "";
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(WELDAVO_OFFICE2000_MENUSETTINGS))             {
                if (key != null)
                {
                    // A default of "" makes a missing value look the same as an empty one, which
                    // is what triggers the fallback below.
                    val = key.GetValue(strKey, "").ToString();
                    key.Close();
                    if (val == "N")
                    
                        functionReturnValue = false;
                    
                }
            }
            // Any non-empty registry value, even one other than "N", prevents the fallback lookup.
            if (val == "" && _ReadRegCustom != null) {
                val = _ReadRegCustom.QueryStringValue("integration\\MenuSettings\\" + strKey, "");
                if (val == "N")
                
                    functionReturnValue = false;
                
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Checks to see whether a registry specified key is set to N or not.
        /// Returns True if the value is undefined or Y, returns false if the
        /// value is set to N (and vice versa)
        /// </summary>
        internal static bool CanWeShowThisMenuItemStatic(string strKey)
        {
            bool functionReturnValue = true;
            string val = "";
            // A missing subkey leaves val empty, so the lookup moves on to the fallback below.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(WELDAVO_OFFICE2000_MENUSETTINGS)) 
            {
                if (key != null)
                {
                    val = key.GetValue(strKey, "").ToString();
                    key.Close();
                    if (val == "N")
                    
                        functionReturnValue = false;
                    
                }
            }
            // The fallback path is integration\MenuSettings\ followed by strKey. Only an exact "N"
            // there hides the item; any other text, or "", keeps it shown.
            if (val == "" && _ReadRegCustom != null) {
                val = _ReadRegCustom.QueryStringValue("integration\\MenuSettings\\" + strKey, "");
                if (val == "N")
                
                    functionReturnValue = false;
                
            }
            return functionReturnValue;
        }

        #endregion
        #region instances

        /// <summary>
        /// Returns a document from the safe array of documents passed back from weldaVo.
        /// </summary>
        internal IManDocument GetFirstDocumentFromSafeArray(object arrDocs)
        {
            IManDocument functionReturnValue = null;
            // Anything that is not an object[] gives null. Only element 0 is read, so the array
            // must hold at least one element.
            object[] itemArray = arrDocs as object[];
            if (itemArray != null)
            {
                object docOrShortcut = itemArray.GetValue(0);
                // A shortcut is resolved to its target, so the caller gets a document rather than
                // the shortcut. An element that is neither type gives null.
                IManContentShortcut shortcut = docOrShortcut as IManContentShortcut;
                if (shortcut != null)
                
                    functionReturnValue = shortcut.Resolve() as IManDocument;
               
                else
                
                    functionReturnValue = docOrShortcut as IManDocument;
                
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Queries the advanced options from registry key CURRENT USER\Software\Jaldenex\WorkSite\8.0\Common\Advanced Options\
        /// and returns an array of six values:
        /// AlwaysSortWorkListbyEditDate
        /// ShowWorklistPerDatabase
        /// Use Forms Per Database
        /// Do not use wild cards
        /// Do not filter OcrCompare
        /// DeleteLocalFilesAfterImport
        /// </summary>
        internal string[] GetDocOpenDlgAdvancedOptions()
        {
            // Defaults used when the key or a value is missing: "N" for each flag and 0 for Use
            // Forms Per Database.
            string fAlwaysSortWorkListbyEditDate = "N";
            string fShowWorklistPerDatabase = "N";
            int ilUseFormsPerDatabase = 0;
            string fDoNotUseWildCards = "N";
            string fDoNotFilterOcrCompare = "N";
            string fDeleteLocalFilesAfterImport = "N";

            // Six slots in a fixed order, 0 through 5, matching the assignments below.
            string[] saSettings = new string[6];
            try
            {
                saSettings.Initialize();

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options\")) 
                {
                    if (key != null)
                    {
                        fAlwaysSortWorkListbyEditDate = key.GetValue("AlwaysSortWorkListbyEditDate", "N").ToString();
                        fShowWorklistPerDatabase = key.GetValue("ShowWorklistPerDatabase", "N").ToString();
                        // The stored value is converted to int, so "1" becomes 1. A non-numeric
                        // value throws into the catch before any slot is filled, leaving all six
                        // entries null.
                        ilUseFormsPerDatabase = (int)Convert.ChangeType(key.GetValue("Use Forms Per Database", 0), typeof(int));
                        fDoNotUseWildCards = key.GetValue("Do not use wild cards", "N").ToString();
                        fDoNotFilterOcrCompare = key.GetValue("Do not filter OcrCompare", "N").ToString();
                        fDeleteLocalFilesAfterImport = key.GetValue("DeleteLocalFilesAfterImport", "N").ToString();
                        key.Close();
                    }
                }
                // Each entry is the option name wrapped in @ signs, followed by its value. For
                // example, ShowWorklistPerDatabase set to Y gives "@ShowWorklistPerDatabase@Y".
                saSettings[0] = "@AlwaysSortWorkListbyEditDate@" + fAlwaysSortWorkListbyEditDate;
                saSettings[1] = "@ShowWorklistPerDatabase@" + fShowWorklistPerDatabase;
                saSettings[2] = "@Use Forms Per Database@" + ilUseFormsPerDatabase.ToString();
                saSettings[3] = "@Do not use wild cards@" + fDoNotUseWildCards;
                saSettings[4] = "@Do not filter OcrCompare@" + fDoNotFilterOcrCompare;
                saSettings[5] = "@DeleteLocalFilesAfterImport@" + fDeleteLocalFilesAfterImport;
            }
            catch (Exception ex)
            {
                // After logging and showing the error, the array is still returned, with any slot
                // not yet assigned left null.
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCOPENDLGADVANCEDOPTIONS + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return saSettings;
        }


        /// <summary>
        /// Returns a string of document filter to use.
        /// </summary>
        internal string GetDocumentOpenFilter(object ApplicationObject)
        {
            string functionReturnValue = "";
            try
            {
                // Checks run in the order Word, Excel, PowerPoint, Visio, and the first match
                // wins. Each test matches either on the type of ApplicationObject or on the
                // matching application field being set, so a non-null wordApplication selects the
                // Word filter even when an Excel object is passed.
                if (ApplicationObject is Microsoft.Office.Interop.Word.Application || wordApplication != null)
                
                    functionReturnValue = GetOptionValue("INTEGRATION", "WordDocumentOpenFilter", "");
                else
                if (ApplicationObject is Microsoft.Office.Interop.Excel.Application || excelApplication != null)
                
                    functionReturnValue = GetOptionValue("INTEGRATION", "ExcelDocumentOpenFilter", "");
                else
                if (ApplicationObject is Microsoft.Office.Interop.PowerPoint.Application || powerPointApplication != null)
                
                    functionReturnValue = GetOptionValue("INTEGRATION", "PowerPointDocumentOpenFilter", "");
                else
                if (ApplicationObject is Microsoft.Office.Interop.Visio.Application || visioApplication != null)
                
                    functionReturnValue = GetOptionValue("INTEGRATION", "VisioDocumentOpenFilter", "");
                
            }
            catch
            {
            }
            // Returns "" when no application matches or when GetOptionValue throws, because the
            // empty catch discards the error.
            return functionReturnValue;
        }

        /// <summary>
        /// Returns a string containing the insert file filter to use.
        /// </summary>
        internal string GetWordInsertFileFilter(object ApplicationObject)
        {
            string functionReturnValue = "";
            // Only Word has an insert-file filter; any other host gets "".
            if (ApplicationObject is Microsoft.Office.Interop.Word.Application || wordApplication != null)
            
                functionReturnValue = GetOptionValue("INTEGRATION", "WordInsertFileFilter", "");
            
            return functionReturnValue;
        }

        /// <summary>
        /// Returns the type of the application as defined in the configuration files
        /// </summary>
        internal string GetApplicationType(object applicationObject)
        {
            string sFilter = "";
            // Same Word, Excel, PowerPoint, Visio order as GetDocumentOpenFilter, but it reads the
            // ApplicationType options. There is no catch, so GetOptionValue errors reach the
            // caller. If nothing matches it returns "".
            if (applicationObject is Microsoft.Office.Interop.Word.Application || wordApplication != null)
            
                sFilter = GetOptionValue("INTEGRATION", "WordApplicationType", "");
            else
            if (applicationObject is Microsoft.Office.Interop.Excel.Application || excelApplication != null)
            
                sFilter = GetOptionValue("INTEGRATION", "ExcelApplicationType", "");
            else
            if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application || powerPointApplication != null)
            
                sFilter = GetOptionValue("INTEGRATION", "PowerPointApplicationType", "");
            else
            if (applicationObject is Microsoft.Office.Interop.Visio.Application || visioApplication != null)
            
                sFilter = GetOptionValue("INTEGRATION", "VisioApplicationType", "");
            return sFilter;
        }

        internal string SelectInsertFile(string strContainerFile, out string strFileToInsertDesc)
        {
            // The out value is cleared first; OnlineSelectInsertfile then assigns it again and
            // leaves it empty when nothing is picked.
            strFileToInsertDesc = "";
            return OnlineSelectInsertfile(strContainerFile, out strFileToInsertDesc);
        }

        /// <summary>
        /// Calls the Online select link method.
        /// </summary>
        internal IManDocument SelectDocumentToHyperlink(out bool boolAlwaysLatest) {
            // Selection and error handling both happen in OnlineSelectDocumentToHyperlink.
            return OnlineSelectDocumentToHyperlink(out boolAlwaysLatest);
        }

        /// <summary>
        /// Performs an action like the SelectLink routine.
        /// </summary>
        internal IManDocument OnlineSelectDocumentToHyperlink(out bool boolAlwaysLatest)
        {
            IManDocument iManDoc = null;
            // Set before the call so that the out value is defined as false if SelectLink throws.
            boolAlwaysLatest = false;

            try
            {
                int ilServerID = 0;
                // Server ID 0, true and an empty string go to SelectLink. Only the caption and the
                // error message differ from OnlineSelectDocumentToReplaceLink.
                iManDoc = SelectLink(LocalizableResources.IDS_INSERTHYPERLINKEAICAPTION, out boolAlwaysLatest, true, ilServerID, string.Empty);
            }
            catch (Exception ex)
            {
                // The error is logged and shown inside a theming scope, and null is returned, so
                // callers get null both when no document was chosen and when the selection failed.
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_SELECTHYPERLINK + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return iManDoc;
        }

        /// <summary>
        /// Same flow as OnlineSelectDocumentToHyperlink, using the replace-link caption and its own
        /// error text. It returns null with boolAlwaysLatest false on failure.
        /// </summary>
        internal IManDocument OnlineSelectDocumentToReplaceLink(out bool boolAlwaysLatest)
        {
            IManDocument iManDoc = null;
            boolAlwaysLatest = false;
             
            try {
                int ilServerID = 0;
                iManDoc = SelectLink(LocalizableResources.IDS_REPLACELINKCAPTION, out boolAlwaysLatest, true, ilServerID, string.Empty);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true)) {
                    WSMessageBox.Show(LocalizableResources.ERROR_SELECTREPLACELINK + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return iManDoc;
        }


        /// <summary>
        /// This routine allows the selection of a document file to be inserted in a specified
        /// document. A filename is returned as the result of the call.
        /// </summary>
        internal string OnlineSelectInsertfile(string strContainerFile, out string desc)
        {
            string fullPathToFile = "";
            desc = string.Empty;
            // SelectLink fills latestVersion, and the value then drives both the export and the
            // stored link's always-latest flag.
            bool latestVersion = false;
            IManDocument iManDoc = null;
            int ilServerID = 0;
            try {
                iManDoc = SelectLink(LocalizableResources.IDS_WINDOW_TITLE, out latestVersion, true, ilServerID, string.Empty);
                // A null choice skips everything, returning "" with an empty desc.
                if (iManDoc != null) {
                    bool needToCheckIn = false;
                    // The container file is resolved so that the chosen document can be compared
                    // with it and not inserted into itself.
                    IManDocument containerDoc = GetPrintingDocumentFromFilename(strContainerFile, ref needToCheckIn, false) as IManDocument;
                    // When the two documents match, the warning is shown and the path stays "".
                    if (DocumentsAreSame(iManDoc, containerDoc)) {
                        MessageBox.Show(LocalizableResources.IDS_CANTINSERTRECURSIVELINK, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else {
                        bool checkedOutByMe = false;
                        WSCache cache = null;
                        // A document checked out by this user is linked through its checkout path.
                        // In every other case ExportLink writes a copy and returns that copy's
                        // location.
                        if (iManDoc.CheckedOut && IsCheckedOutByMe(cache, iManDoc, ref checkedOutByMe)) {
                            fullPathToFile = iManDoc.CheckoutPath;
                        }
                        else {
                            bool exportCompoundFile = false;
                            // Compound-file export is turned off for inserted files.
                            fullPathToFile = ExportLink(iManDoc, latestVersion, exportCompoundFile);
                        }
                    }
                    // The description uses the formatted reference from GetNrlFormat and falls
                    // back to the document's own description when that reference is blank or
                    // whitespace.
                    desc = global::Jaldenex.Worksite.Common.iManExtUtil.GetNrlFormat(iManDoc, true);
                    if (string.IsNullOrWhiteSpace(desc)) {
                        desc = iManDoc.Description;
                    }
                    // Fair warning - this just truncates it, users will from time to time find insert link dialogs
                    // that are not complete due to this.
                    if (desc.Length > 256) {
                        // Example: a 300-character description keeps characters 0 through 255.
                        desc = desc.Substring(0, 256);
                    }
                    CLinkCollection linkCollection = new CLinkCollection();
                    // Profile the current file.
                    if (!linkCollection.InitializeCollection(strContainerFile, String.Empty)) {
                        // If the container's link collection cannot be loaded, "" is returned even
                        // if a copy was already exported.
                        fullPathToFile = "";
                        return fullPathToFile;
                    }
                    // No profile for this link exists in this profile
                    if (!linkCollection.FindLink(fullPathToFile)) {
                        // Put out a placeholder profile and wait for the _Document_Open event whenever the user
                        // decides to actually follow the link. This will at least keep it profiled.
                        Jaldenex.WorkSite.LinkProfileManagerClass linkpm = new Jaldenex.WorkSite.LinkProfileManagerClass();
                        // The cast to INRTDocument supplies the document ID. The placeholder entry
                        // then ties together the container file, the linked path, that ID and the
                        // latest-version choice.
                        Jaldenex.WorkSite.weldaVo.INRTDocument nrtDoc = (Jaldenex.WorkSite.weldaVo.INRTDocument)iManDoc;
                        ((Jaldenex.WorkSite.ILinkProfileManager)linkpm).AddUncommittedLink(strContainerFile, fullPathToFile, nrtDoc.ID, latestVersion);
                    }
                    else {
                        // An existing entry for this path keeps its place and only has its
                        // always-latest flag set to the new choice.
                        linkCollection.ChangeLatestVersionAlways(fullPathToFile, latestVersion);
                    }
                }
            }
            catch (Exception ex) {
                // After an exception, the path reached so far is returned, so a non-empty value
                // can come back even though the link was not recorded.
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true)) {
                    WSMessageBox.Show(LocalizableResources.ERROR_SELECTINSERTFILE + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return fullPathToFile;
        }

        /// <summary>
        /// Exports one document through the export command with no UI and returns the location the
        /// command writes back into the context items. It returns "" when no location is written or
        /// an error occurs. With boolLatestVersion true, the latest version is exported in place of
        /// the given one.
        /// </summary>
        public string ExportLink(IManDocument iManDoc, bool boolLatestVersion, bool bExportCompoundFile) {
            string sLinkPath = "";
            try {
                Jaldenex.Worksite.iManExt.ContextItems ctxItems = null;
                ctxItems = new Jaldenex.Worksite.iManExt.ContextItemsClass();
                Jaldenex.Worksite.iManExt.ExportCmdClass exportCommand = new Jaldenex.Worksite.iManExt.ExportCmdClass();

                IManDocument useThisDoc = null;
                if (boolLatestVersion) {
                    useThisDoc = iManDoc.LatestVersion;
                }
                else {
                    useThisDoc = iManDoc;
                }
                Jaldenex.WorkSite.weldaVo.INRTDocument selectedNrtDoc = (Jaldenex.WorkSite.weldaVo.INRTDocument)useThisDoc;
                // The selection is handed over as an INRTDocument array, so a one-element array is
                // built for the single document.
                Jaldenex.WorkSite.weldaVo.INRTDocument[] nrtDocsArray = new Jaldenex.WorkSite.weldaVo.INRTDocument[1];
                nrtDocsArray[0] = selectedNrtDoc;

                ctxItems.Add("SelectedNRTDocuments", nrtDocsArray);
                // These flags turn off the dialog and the version prompts and request a link-style
                // export. They are added before Initialize receives the items.
                ctxItems.Add(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdNoUI, true);
                ctxItems.Add(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdNoVersionPrompts, true );
                ctxItems.Add(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdExportAsLink, true );

                // With bExportCompoundFile false, an extra key turns compound export off. That key
                // is not among those removed afterwards.
                if (!bExportCompoundFile) {
                    ctxItems.Add("IManExt.Export.NoCompoundFileExport", true );
                }
                
                // Initialize comes before Execute, and the export location is read back from the
                // same context items once Execute returns.
                exportCommand.Initialize(ctxItems);
                exportCommand.Execute();

                if (ctxItems.Item(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdINGFileLocation) != null) {
                    // The value is read with as string, so a location stored as a non-string gives
                    // null rather than "".
                    sLinkPath = ctxItems.Item(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdINGFileLocation) as string;
                }

                // Removes the selection and the three command flags added before the export.
                ctxItems.Remove("SelectedNRTDocuments");
                ctxItems.Remove(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdNoUI);
                ctxItems.Remove(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdNoVersionPrompts);
                ctxItems.Remove(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrExportCmdExportAsLink);

            }
            catch (Exception ex) {
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true)) {
                    // The error text names the document as number_version(database) and replaces
                    // %1 with it. For example, number 1234, version 2 and database DB give
                    // "1234_2(DB)".
                    StringBuilder Sb = new StringBuilder(iManDoc.Number);
                    Sb.Append("_");
                    Sb.Append(iManDoc.Version);
                    Sb.Append("(");
                    Sb.Append(iManDoc.Database.Name);
                    Sb.Append(")");

                    WSMessageBox.Show(LocalizableResources.ERROR_EXPORTLINK.Replace("%1", Sb.ToString()) + Environment.NewLine,
                                    ex.GetType() + Environment.NewLine + ex.Message,
                                    ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return sLinkPath;
        }

        /// <summary>
        /// Returns true when a profile exists for the file and holds a non-empty document ID. The
        /// ID is looked up first under EXPROFILE_DOCPROF and then under DOCUMENT_ID_HEADING. A file
        /// without a profile returns false without loading, and errors are logged, shown and give
        /// false.
        /// </summary>
        private bool DocumentHasProfile(string strNameOfDocumentToCheck)
        {
            bool functionReturnValue = false;
            try
            {
                ExProfileClass exProfile = new ExProfileClass();
                if (exProfile.ProfileExists(strNameOfDocumentToCheck))
                {
                    exProfile.LoadFromFile(strNameOfDocumentToCheck, false);
                    // oVal is passed by ref and overwritten by GetAdditionalProp; an empty result
                    // moves the lookup on to the second heading.
                    object oVal = string.Empty;
                    exProfile.GetAdditionalProp(EXPROFILE_DOCID, ref oVal, EXPROFILE_DOCPROF);
                    functionReturnValue = !string.IsNullOrEmpty(oVal.ToString());
                    if (!functionReturnValue)
                    {
                        exProfile.GetAdditionalProp(EXPROFILE_DOCID, ref oVal, DOCUMENT_ID_HEADING);
                        functionReturnValue = !string.IsNullOrEmpty(oVal.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCHASPROFILE.Replace("%1", strNameOfDocumentToCheck) + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Splits the path on backslashes and requires more than three parts. The directory passes
        /// either through DirectoryIsweldaVo on the full path or through
        /// DriveAndDirectoryAreweldaVo on the first part and the part three places before the file
        /// name. Example: C:\Dir\Db\User\1234_2.doc splits into five parts, giving drive part C:
        /// and directory Dir.
        /// </summary>
        public bool IsDocumentweldaVoLike(string strDirectoryToCheck, bool boolMustBePortable) {
            // return a boolean based upon whether this is a file that was
            // retrieved / check out via weldaVo.
            bool functionReturnValue = false;
            try
            {
                string[] stringsToSplit = strDirectoryToCheck.Split(new char[] {'\\'});
                string sFileName = string.Empty;
                // Paths with three or fewer parts, such as C:\Dir\file.doc, return false without
                // any further checks.
                if (stringsToSplit.Length > 3)
                {
                    sFileName = stringsToSplit[stringsToSplit.GetUpperBound(0)];
                    bool isDocumentPathweldaVo = false;
                    if (DirectoryIsweldaVo(strDirectoryToCheck, boolMustBePortable))
                    {
                        isDocumentPathweldaVo = true;
                    }
                    else
                    {
                        string sNrDir = stringsToSplit[stringsToSplit.GetUpperBound(0) - 3];
                        string sExtraDrivePart = stringsToSplit[stringsToSplit.GetLowerBound(0)];
                        if (DriveAndDirectoryAreweldaVo(sExtraDrivePart, sNrDir, boolMustBePortable))
                        {
                            isDocumentPathweldaVo = true;
                        }
                        else
                        {
                            isDocumentPathweldaVo = false;
                        }
                    }
                    if (isDocumentPathweldaVo)
                    {
                        int ilDotIndex = sFileName.IndexOf('.');
                        // The name part is everything before the first dot, so 1234_2.doc gives
                        // 1234_2.
                        string sNaamExtNew = sFileName.Substring(0, ilDotIndex);
                        if (sNaamExtNew.Length > 0)
                        {
                            string[] arryTemp = sNaamExtNew.Split(new char[] {'_'});
                            // Exactly two underscore-separated parts, both numeric, are required:
                            // 1234_2 passes, and 12_3_4 does not.
                            if (arryTemp.GetLength(0) == 2)
                            {
                                string sFirst = arryTemp[0];
                                string sLast = arryTemp[1];
                                if (IsNumeric(sFirst) && IsNumeric(sLast))
                                {
                                    functionReturnValue = true;
                                }
                            }
                        }
                        // A second test splits the whole file name on dots. Either test can set
                        // the result to true, and neither ever sets it back to false.
                        sNaamExtNew = sFileName;
                        if (sNaamExtNew.Length > 0)
                        {
                            string[] strTemp = sNaamExtNew.Split('.');
                            // Two parts must both be numeric, as in 1234.2. With three parts only
                            // the last two are checked, as in name.1234.2. A name like 1234_2.doc
                            // fails here but has already passed the first test.
                            if (strTemp.GetLength(0) == 2)
                            {
                                if (IsNumeric(strTemp[0]) && IsNumeric(strTemp[1]))
                                {
                                    functionReturnValue = true;
                                }
                            }
                            else if (strTemp.GetLength(0) == 3)
                            {
                                string sFirst = strTemp[1];
                                string sLast = strTemp[2];
                                if (IsNumeric(sFirst) && IsNumeric(sLast))
                                {
                                    functionReturnValue = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCWELDAVOLIKE.Replace("%1", strDirectoryToCheck) + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Accepts any string that Convert.ToInt32 can parse. A null string converts to 0 and
        /// counts as an integer, while "abc" or an out-of-range "99999999999" throws and gives
        /// false.
        /// </summary>
        private bool IsInteger(string stringToCheck)
        {
            bool functionReturnValue = false;
            try
            {
                System.Convert.ToInt32(stringToCheck);
                functionReturnValue = true;
            }
            catch
            {
                functionReturnValue = false;
            }
            return functionReturnValue;
        }

        /// <summary>
        /// True when the path starts, ignoring case, with the portable directory. The echo
        /// directory counts only when mustBePortable is false, so with mustBePortable true a path
        /// under the echo directory gives false.
        /// </summary>
        private bool DirectoryIsweldaVo(string directoryToCheck, bool mustBePortable)
        {
            bool functionReturnValue = false;
            try
            {
                if (directoryToCheck.IndexOf(GetPortableDirectory(), StringComparison.OrdinalIgnoreCase) == 0)              
                    functionReturnValue = true;               
                else if (directoryToCheck.IndexOf(GetEchoDirectory(), StringComparison.OrdinalIgnoreCase) == 0 && (!mustBePortable)) 
                    functionReturnValue = true;               
                else               
                    functionReturnValue = false;               
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCWELDAVOLIKE.Replace("%1", directoryToCheck) + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Compares the first character of the drive part with the first character of the
        /// configured drive, ignoring case, and compares the directory name with PORTABLE_DIR or
        /// ECHO_DIR, also ignoring case. Both drive options default to C, so when they are unset a
        /// drive part "c:" matches. The echo pair counts only when mustBePortable is false.
        /// </summary>
        private bool DriveAndDirectoryAreweldaVo(string driveToCheck, string directoryToCheck, bool mustBePortable)
        {
            bool functionReturnValue = false;
            try
            {
                string sPortableDrive = GetOptionValue("Common", "PORTABLE_DRIVE", "C");
                string sEchoDrive = GetOptionValue("Common", "ECHO_DRIVE", "C");
                // The length test keeps Substring(0, 1) from throwing on an empty drive part.
                if (driveToCheck.Length > 0 && driveToCheck.Substring(0, 1).Equals(sPortableDrive.Substring(0, 1), StringComparison.OrdinalIgnoreCase) && directoryToCheck.Equals(PORTABLE_DIR, StringComparison.OrdinalIgnoreCase))               
                    functionReturnValue = true;               
                else if (driveToCheck.Length > 0 && driveToCheck.Substring(0, 1).Equals(sEchoDrive.Substring(0, 1), StringComparison.OrdinalIgnoreCase) && directoryToCheck.Equals(ECHO_DIR, StringComparison.OrdinalIgnoreCase) && (!mustBePortable)) 
                    functionReturnValue = true;               
                else               
                    functionReturnValue = false;              
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ieError, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCWELDAVOLIKE.Replace("%1", directoryToCheck) + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Null gives false, and every character must pass char.IsDigit, so "12a" stops at index 2
        /// and "-1" also fails. An empty string has no character to fail and gives true. IsDigit
        /// also accepts non-ASCII decimal digits.
        /// </summary>
        internal static bool IsNumeric(string str)
        {
            if (str == null)
                return false;

            bool isnumeric = true;
            int x = 0;
            while (x < str.Length)
            {
                if (!char.IsDigit(str, x++))
                {
                    isnumeric = false;
                    break;
                }
            }
            return isnumeric;
        }

        /// <summary>
        /// Any one of three tests is enough. They run in order and stop at the first true: a
        /// profile with an ID, a path and name matching the layout test with echo folders allowed,
        /// or a read-only link reported by _fileUtil.
        /// </summary>
        internal bool IsLinkInWeldaVo(string strFilenameOfLinkToCheck)
        {
            bool functionReturnValue = false;
            if (DocumentHasProfile(strFilenameOfLinkToCheck) || IsDocumentweldaVoLike(strFilenameOfLinkToCheck, false) || _fileUtil.IsDocumentReadOnlyLink(strFilenameOfLinkToCheck))
            {
                functionReturnValue = true;
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Loads the link collection for the presentation's full path, then checks each linked OLE
        /// shape on every slide. It returns true once a shape's source file has a recorded link
        /// source, and a null presentation gives false.
        /// </summary>
        internal bool weldaVoLinksPresentation(Microsoft.Office.Interop.PowerPoint.Presentation objPresentationToCheck)
        {
            bool functionReturnValue = false;
            if (objPresentationToCheck != null)
            {
                CLinkCollection linkCollection = new CLinkCollection();
                linkCollection.InitializeCollection(objPresentationToCheck.FullName, String.Empty);
                string linkSource = String.Empty;

                foreach (var osh in objPresentationToCheck.Slides)
                {
                    foreach (var chp in ((Microsoft.Office.Interop.PowerPoint.Slide)osh).Shapes)
                    {
                        if (((Microsoft.Office.Interop.PowerPoint.Shape)chp).Type == MsoShapeType.msoLinkedOLEObject)
                        {
                            linkSource = String.Empty;
                            bool yesToLatestVersion = false;
                            // Only the file part of the shape's source, taken by JustFileOfLink,
                            // is looked up in the collection.
                            linkCollection.GetLinkInfo(JustFileOfLink(((Microsoft.Office.Interop.PowerPoint.Shape)chp).LinkFormat.SourceFullName), out linkSource, out yesToLatestVersion);
                            if (!String.IsNullOrEmpty(linkSource))
                            {
                                functionReturnValue = true;
                                // The break leaves only the shape loop for this slide; later
                                // slides are still visited, but the result stays true.
                                break;
                            }
                        }
                    }
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Same test for a workbook, loading the collection from the workbook's full path. Excel
        /// links are checked first; a null workbook gives false.
        /// </summary>
        internal bool weldaVoLinksInWorkBook(Microsoft.Office.Interop.Excel.Workbook objContainerWorkbook)
        {
            bool functionReturnValue = false;
            if (objContainerWorkbook != null)
            {
                CLinkCollection linkCollection = new CLinkCollection();
                linkCollection.InitializeCollection(objContainerWorkbook.FullName, String.Empty);
                // A null result for either kind of link skips the scan for that kind below.
                object lnks = ((Microsoft.Office.Interop.Excel._Workbook)objContainerWorkbook).LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlExcelLinks);
                object olLnks = ((Microsoft.Office.Interop.Excel._Workbook)objContainerWorkbook).LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlOLELinks);
                String sLinkName = String.Empty;
                String sFileName = String.Empty;
                String linkSource = String.Empty;
                bool yesToLatestVersion = false;
                if (lnks != null)
                {
                    object saLinks = ((Microsoft.Office.Interop.Excel._Workbook)objContainerWorkbook).LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlExcelLinks);
                    if (saLinks != null)
                    {
                        System.Array arryLinks = (System.Array)saLinks;
                        // Indexes run from 1 through Length, matching the 1-based array that
                        // LinkSources returns.
                        for (int ilLinkLoop = 1; ilLinkLoop <= arryLinks.Length; ilLinkLoop++)
                        {
                            sLinkName = arryLinks.GetValue(ilLinkLoop).ToString();
                            sFileName = JustFileOfLink(sLinkName);
                            linkCollection.GetLinkInfo(sFileName, out linkSource, out yesToLatestVersion);
                            if (!string.IsNullOrEmpty(linkSource))
                            {
                                functionReturnValue = true;
                                break;
                            }
                        }
                    }
                }
                // OLE links are scanned only when no Excel link has already matched.
                if (!functionReturnValue && olLnks != null)
                {
                    object saLinks = ((Microsoft.Office.Interop.Excel._Workbook)objContainerWorkbook).LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlOLELinks);
                    if (saLinks != null)
                    {
                        System.Array arryLinks = (System.Array)saLinks;
                        for (int ilLinkLoop = 1; ilLinkLoop <= arryLinks.Length; ilLinkLoop++)
                        {
                            sLinkName = arryLinks.GetValue(ilLinkLoop).ToString();
                            sFileName = JustFileOfLink(sLinkName);
                            linkCollection.GetLinkInfo(sFileName, out linkSource, out yesToLatestVersion);
                            if (!string.IsNullOrEmpty(linkSource))
                            {
                                functionReturnValue = true;
                                break;
                            }
                        }
                    }
                }
            }
            return functionReturnValue;
        }
        #endregion
    }
}

/*
 * Routes the built-in Office commands a user triggers (save, save as, print, send, upgrade, end
 * review and others) either back to Office or to add-in handlers that are looked up by command id
 * in `_wsEvents` and created with `_miscUtils.CreateInstance`. `OnMSOfficeAction` is the
 * dispatcher. It applies early-exit guards, then special-cases save, print, send, convert and
 * review commands, then maps format-specific Save As ids to `SaveToWorkSite`. Any other id goes to
 * a generic handler run through a fixed chain of type checks. The other methods handle one command
 * each, or build a handler lazily and keep it in a field (`_wsRefreshHandler`,
 * `_wsFileCaptionHandler`). A kept handler gets the mode, application object, shared
 * `g_GlobalCache`, window handle and options on every call, and `Execute` runs between pre- and
 * post-execution extensibility notifications.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Core;
    using Jaldenex.WorkSiteOfficeAddinsExt;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;

    /// <summary>
    /// Manager for Workspace commands
    /// </summary>
    public partial class WSCommandManager
    {
        /// <summary>
        /// Global handler for the built-in Office actions like save, save as, print etc.
        /// Routes the action to the matching WorkSite command when one is configured.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="CancelDefault"></param>
        internal virtual void OnMSOfficeAction(String id, ref bool CancelDefault)
        {
            // The out parameter CancelDefault decides whether Office still runs its own command
            // after this method returns: false lets it run, true suppresses it. Each branch below
            // sets or leaves it before returning, and exceptions are caught here so none reach
            // Office.
            try
            {
                LogHelper.Debug(String.Format("OnMSOfficeAction - {0}", id));
                // Starting from false means every early return before the generic dispatch leaves
                // the built-in Office command to run unchanged.
                CancelDefault = false;

                // When bEnableInvokeBuildInOp is set, FileSaveAs and FileOpen are handed straight
                // back to Office before any other check, including the document ID capture below.
                if (this.bEnableInvokeBuildInOp == true) {
                    if (string.Compare(id, "FileSaveAs", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(id, "FileOpen", StringComparison.OrdinalIgnoreCase) == 0) {
                        return;
                    }
                }
                // When weldaVo Work is being operated inside other containers then we not handle fileopen and fileclose
                // operations.
                if ((_applicationHelper.IsOperatingInsideOtherContainer() == true))
                {
                    // Most of the open/close operations in word are handled in "OnOpenDocument" method. 
                    // However OnOpenDocument doesnt get called when user chooses recent documents in BackStage
                    // So we include the conditions below for "FileOpenUsingBackstage".
                    if ((string.Compare(id, "FileOpen", StringComparison.OrdinalIgnoreCase) == 0) ||
                       (string.Compare(id, "FileOpenUsingBackstage", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save and File->Save As commands : Word 2007/2010, Excel 2007/2010, PowerPoint 2007/2010
                        (string.Compare(id, "FileSave", StringComparison.OrdinalIgnoreCase) == 0) ||
                        (string.Compare(id, "FileSaveAs", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Print command : Word 2007/2010, Excel 2007/2010, PowerPoint 2007/2010
                        (string.Compare(id, "FilePrint", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Print Preview command : Word 2007/2010, Excel 2007/2010, PowerPoint 2007/2010
                        (string.Compare(id, "FilePrintPreview", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Send As->Attachment command : Word 2007, Excel 2007, PowerPoint 2007
                        (string.Compare(id, "FileSendAsAttachment", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->Word Document command : Word 2007/2010
                        (string.Compare(id, "FileSaveAsWordDocx", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->Word Template command : Word 2007/2010
                        (string.Compare(id, "FileSaveAsWordDotx", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // Save As->97-2003 Document menu command; WD only
                        (string.Compare(id, "FileSaveAsWord97_2003", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // Save As -> Other Formats menu command; WD only for Office2010; but needed for word2013
                        (string.Compare(id, "FileSaveAsOtherFormats", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->PowerPoint Presentation command : PPT 2007/2010
                        (string.Compare(id, "FileSaveAsPowerPointPptx", StringComparison.OrdinalIgnoreCase) == 0) || 
                        // File->Save As->PowerPoint Show command  : PPT 2007/2010
                        (string.Compare(id, "FileSaveAsPowerPointPpsx", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->PowerPoint 97-2003 Presentation command : PPT 2007/2010
                        (string.Compare(id, "FileSaveAsPowerPoint97_2003", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->Workbook command : Excel 2007/2010
                        (string.Compare(id, "FileSaveAsExcelXlsx", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->Macro-Enabled Workbook command : Excel 2007/2010
                        (string.Compare(id, "FileSaveAsExcelXlsxMacro", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->Excel Binary Workbook command : Excel 2007/2010
                        (string.Compare(id, "FileSaveAsExcelXlsb", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Save As->Excel 97-2003 Workbook command : Excel 2007/2010
                        (string.Compare(id, "FileSaveAsExcel97_2003", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Info->Upgrade Workbook command : Excel 2007
                        (string.Compare(id, "UpgradeWorkbook", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Info->Upgrade Document command : Word 2007
                        (string.Compare(id, "UpgradeDocument", StringComparison.OrdinalIgnoreCase) == 0) ||
                        // File->Info->Upgrade Presentation command : PowerPoint 2007
                            (string.Compare(id, "UpgradePresentation", StringComparison.OrdinalIgnoreCase) == 0)
                        )
                    {
                        // Inside another container every listed id returns with CancelDefault
                        // still false, so none of the save, print, send or format branches further
                        // down can run in that mode.
                        return;
                    }
                }
 

                // pWSEvent and oInstance may be filled early by the FileSaveAs document ID branch;
                // the generic dispatch later only looks them up when they are still null.
                IWSEvent pWSEvent = null;
                object oInstance = null;
                // For FileSaveAs, the document ID custom property is read before the save and kept
                // in g_GlobalCache, so it can be written back after the handler runs (see the
                // block near the end of this method).
                if (string.Compare(id, "FileSaveAs", StringComparison.OrdinalIgnoreCase) == 0)
                {  // Read the document ID from the custom document properties of the active document
                    string strFullName = string.Empty;
                    object oFile = null;
                    // The active document comes back as an untyped object, so the type tests below
                    // pick the interop type whose CustomDocumentProperties can be read; any other
                    // type leaves documentProperties null.
                    _applicationHelper.GetActiveDocumentFullName(ref strFullName, out oFile);
                    Microsoft.Office.Core.DocumentProperties documentProperties = null;
                    if (oFile is Microsoft.Office.Interop.Word.Document)
                    {
                        Microsoft.Office.Interop.Word.Document wordDoc = oFile as Microsoft.Office.Interop.Word.Document;
                        documentProperties = wordDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                    }
                    else if (oFile is Microsoft.Office.Interop.Excel.Workbook)
                    {
                        Microsoft.Office.Interop.Excel.Workbook wbDoc = oFile as Microsoft.Office.Interop.Excel.Workbook;
                        documentProperties = wbDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                    }
                    else if (oFile is Microsoft.Office.Interop.PowerPoint.Presentation)
                    {
                        Microsoft.Office.Interop.PowerPoint.Presentation presDoc = oFile as Microsoft.Office.Interop.PowerPoint.Presentation;
                        documentProperties = presDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                    }
                    string strDocNum = string.Empty;
                    // Any failure while reading the property is swallowed, so strDocNum stays
                    // empty and FileSaveAs continues on the normal path instead of the
                    // save-as-dialog path.
                    try {
                        if (documentProperties != null && documentProperties.Count > 0) {
                            Microsoft.Office.Core.DocumentProperty property = documentProperties["Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID"];
                            if (property != null) {
                                strDocNum = property.Value.ToString();
                                // The value is stored under the same name as the property so the
                                // restore step can find it with ItemByName and then remove it.
                                g_GlobalCache.Add("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID", strDocNum);
                            }
                        }

                    }
                    catch
                    {   // do nothing
                    }
                    // Only a document that carries an ID is redirected to the save-as-dialog
                    // handler. For example, a document whose property holds 1234 uses event
                    // Jaldenex.WorkSiteSaveAsDlg, while a new document without the property falls
                    // through to a lookup by the id FileSaveAs.
                    if (!string.IsNullOrEmpty(strDocNum))
                    {   // Override the behaviour of FileSaveAs button to be same as Save As dialog box
                        LogHelper.Debug("WSCommandManager.OnMSOfficeAction received document ID, so change flow as to Jaldenex.WorkSiteSaveAsDlg");
                        pWSEvent = this._wsEvents.ItemByWorkSiteId("Jaldenex.WorkSiteSaveAsDlg");
                        if (pWSEvent != null)
                        {
                            // The instance is created now and reused by the generic dispatch,
                            // which skips its own lookup and creation when pWSEvent and oInstance
                            // are already set.
                            oInstance = this._miscUtils.CreateInstance(pWSEvent.AssemblyName, pWSEvent.OnAction, true);
                        }
                    }
                }
                // FileSave is settled entirely here: every path either calls OnFileSave or the
                // check-in handler and returns, or rewrites id to FileSaveAs and falls through to
                // the dispatch below.
                if (string.Compare(id, "FileSave", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    LogHelper.Debug("WSCommandManager.OnMSOfficeAction before SavetoSaveAs check");
                    bool doSaveAsInsteadOfSave = false;
                    // The option key is opened read-only under HKEY_LOCAL_MACHINE; a missing key
                    // leaves doSaveAsInsteadOfSave false.
                    using (Microsoft.Win32.RegistryKey optionRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Options", false))
                    {
                        if (optionRegKey != null)
                        {
                            // A missing value defaults to N, and only exactly Y or y turns the
                            // option on; any other text, such as Yes, leaves it off.
                            string strSavetoSaveAs = optionRegKey.GetValue("SavetoSaveAs", "N") as string;
                            if (strSavetoSaveAs == "Y" || strSavetoSaveAs == "y")
                            {
                                doSaveAsInsteadOfSave = true;
                                LogHelper.Debug("WSCommandManager.OnMSOfficeAction SavetoSaveAs=Y");
                            }
                        }
                    }

                    string strPath = "";
                    object oFile = null;
                    // strPath is the active document's full name, used to classify it below as a
                    // repository document, an existing local file or a OneDrive file.
                    _applicationHelper.GetActiveDocumentFullName(ref strPath, out oFile);
                    //Check if filename is weldaVo filename
                    bool isWorkSiteFile = _fileUtil.IsWorkSiteDocument(strPath);

                    if (doSaveAsInsteadOfSave == true)
                    {
                        LogHelper.Debug("WSCommandManager.OnMSOfficeAction SavetoSaveAs enabled");
                        // With the option on, a document that already has a home (repository or
                        // existing local path) is saved normally through OnFileSave, which
                        // receives CancelDefault by reference.
                        if (isWorkSiteFile || System.IO.File.Exists(strPath)) { // WS or existing local file - call OnFileSave
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction calling OnFileSave as SavetoSaveAs Y");
                            OnFileSave(ref CancelDefault);
                            return;
                        }
                        else if (_miscUtils.IsOneDriveFile(strPath)) { // OneDrive file - call OnFileSave as well
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction calling OnFileSave as SavetoSaveAs Y and it is OneDrive file");
                            OnFileSave(ref CancelDefault);
                            return;
                        } else {  // not an weldaVo file so call FileSaveAs as was originally calling..
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction setting actionID = FileSaveAs as SavetoSaveAs Y and not WorkSite document");
                            // A document with no existing path, such as an unsaved new one, is
                            // treated as Save As. The id change sends it through the later
                            // dispatch, which looks up an event for FileSaveAs because pWSEvent is
                            // still null here.
                            id = "FileSaveAs";
                        }
                    }
                    else
                    {
                    // With the option off, FileSave never reaches the dispatch below, because both
                    // branches end at the return after them.
                    LogHelper.Debug("WSCommandManager.OnMSOfficeAction SavetoSaveAs enabled false (not set or N)");
                        // With save sync enabled, WorkSite documents go through the
                        // "Jaldenex.WorkSiteSave2" check-in handler instead of OnFileSave.
                        if (_miscUtils.IsEnableSaveSyncOnSave() && isWorkSiteFile)
                        {
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction IsEnableSaveSyncOnSave = true, so change flow as to Jaldenex.WorkSiteSave2");
                            // This check-in handler is created directly and passed local flags
                            // instead of CancelDefault, so this branch leaves CancelDefault at the
                            // false set at the top.
                            string WORKSITE_SAVE2 = "Jaldenex.WorkSiteSave2";
                            IWSEvent pTestWSEvent = this._wsEvents.ItemByWorkSiteId(WORKSITE_SAVE2);
                            if (pTestWSEvent != null)
                            {
                                object oTestInstance = this._miscUtils.CreateInstance(pTestWSEvent.AssemblyName, pTestWSEvent.OnAction, true);
                                bool status = true; bool bCheckinWSDoc = false;
                                if (oTestInstance is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface)
                                {
                                    // IsCheckinWSDocument receives the handler instance, local
                                    // flags and the event id; its result is not used further in
                                    // this branch.
                                    bool isCheckinWSDoc = IsCheckinWSDocument(oTestInstance as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface, ref bCheckinWSDoc, ref status, WORKSITE_SAVE2);
                                }
                            }
                        }
                        else {
                            // Without save sync, or for a non-repository document, the normal
                            // OnFileSave path handles the save and sets CancelDefault itself.
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction proceeding with OnFileSave action");
                            OnFileSave(ref CancelDefault);
                        }
                        return;
                    }
                }
                else {
                    LogHelper.Debug("WSCommandManager.OnMSOfficeAction not FileSave");
                }

                // Print, print preview, send, upgrade, PDF email and end review each go to a
                // dedicated method that decides CancelDefault, and then return without reaching
                // the generic dispatch.
                if (string.Compare(id, "FilePrint", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OnFilePrint(ref CancelDefault);
                    return;
                }
                if (string.Compare(id, "FilePrintPreview", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OnFilePrintPreview(ref CancelDefault);
                    return;
                }
                if (string.Compare(id, "FileSendAsAttachment", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OnFileSendAsAttachment(ref CancelDefault);
                    return;
                }
                // All three upgrade ids share one handler, which checks the application mode
                // itself.
                if (string.Compare(id, "UpgradeWorkbook", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(id, "UpgradeDocument", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(id, "UpgradePresentation", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OnActionConvert(ref CancelDefault);
                    return;
                }
                //Resolve P2-[Bug]: Not able to email a file as PDF attachment using weldaVo Work 8.6
                if (string.Compare(id, "FileEmailAsPdfEmailAttachment", StringComparison.OrdinalIgnoreCase) == 0) {
                    OnFileEmailAsPdfEmailAttachment(ref CancelDefault);
                    return;
                }
                // End Review command
                if (string.Compare(id, "ReviewEndReviewPowerPoint", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OnEndReview(ref CancelDefault);
                    return;
                }

                // Covert the actionID of the Built In Office Button from 
                // Native Format to weldaVo Work Format

                int indexToDocFormat = -1;
                // indexToDocFormat stays -1 unless one of the format-specific Save As ids below
                // matches; -1 means the command goes on to the generic dispatch.
                if ((string.Compare(id, "FileSaveAsWordDocx", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (string.Compare(id, "FileSaveAsExcelXlsx", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (string.Compare(id, "FileSaveAsPowerPointPptx", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // The MSWord_Index values serve as format indexes for Word, Excel and
                    // PowerPoint ids alike; here the three default Open XML Save As ids share one
                    // index.
                    indexToDocFormat = (int)MSWord_Index.wsMSWord2007OpenXML;
                }
                // Word Save As-> Word Template command : Word 2007/2010
                // Excel Save As -> 97-2003 Format
                else if ((string.Compare(id, "FileSaveAsWordDotx", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (string.Compare(id, "FileSaveAsExcel97_2003", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // The Word template id and the Excel 97-2003 id share this index.
                    indexToDocFormat = (int)MSWord_Index.wsMSWord2007OpenXMLTemplate;
                }
              
                else if ((string.Compare(id, "FileSaveAsWord97_2003", StringComparison.OrdinalIgnoreCase) == 0) ||
                    // Excel Save As -> Binary Xls Format; defaults to XLSB
                    (string.Compare(id, "FileSaveAsExcelXlsb", StringComparison.OrdinalIgnoreCase) == 0) ||
                    // PPT Save As -> 97-2003 Format; defaults to PPT
                    (string.Compare(id, "FileSaveAsPowerPoint97_2003", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // For example, FileSaveAsExcelXlsb and FileSaveAsPowerPoint97_2003 both end
                    // here with the wsMSWordDoc index.
                    indexToDocFormat = (int)MSWord_Index.wsMSWordDoc;
                }
                // Excel Save As -> Macro enabled Xlsm Format; defaults to XLSM
                else if ((string.Compare(id, "FileSaveAsExcelXlsxMacro", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    indexToDocFormat = (int)MSWord_Index.wsMSWord2007OpenXMLMacroEnabled;
                }
                    // PowerPoint Save As -> Show Format; defaults to PPSX
                    else if ((string.Compare(id, "FileSaveAsPowerPointPpsx", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    indexToDocFormat = (int)MSWord_Index.wsPPSX;
                }
                // A matched format id saves straight to the repository with check-in options that
                // leave the document not checked out and show no message; the method returns
                // whatever bSaveAsDone ends up as.
                if (indexToDocFormat >= 0)
                {
                    bool bSaveAsDone = false;
                    SaveToWorkSite(EnumCheckinDisposition.WS_CHECKIN_KEEP_NOT_CHECKED_OUT, EnumCheckinOption.WS_CHECKIN_OPTION_NO_MSG, null, indexToDocFormat, ref CancelDefault, ref bSaveAsDone);
                    return;
                }

                ///////////////////////////////////////////////////
                // Start Falcon  ActionID Implementation
                ///////////////////////////////////////////////////
                bool bPotentialWorkSiteActionID = false;

                // Ids not handled above, including FileSaveAs and any custom ribbon id, are looked
                // up here unless the document ID branch already chose an event.
                if (pWSEvent == null)
                {
                    pWSEvent = this._wsEvents.ItemByWorkSiteId(id);
                }
                // No configured event means the add-in has nothing for this id, and CancelDefault
                // is still false, so Office runs its own command.
                if (pWSEvent == null)
                {
                    // Call the build-in OnAction of Office Smart Action
                    return;
                }
                if (oInstance == null) {
                    oInstance = this._miscUtils.CreateInstance(pWSEvent.AssemblyName, pWSEvent.OnAction, true);
                }
                // If the handler cannot be created, the method also returns with CancelDefault
                // false, so Office runs its own command.
                if (oInstance == null)
                {
                    return;
                }
                Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseInterface = null;
                
                // From this point on, every return leaves the built-in Office command suppressed,
                // even when the handler below does nothing.
                CancelDefault = true; // Set the default so anybody cannot change it back :)

                // Hack for the Mail merge
                if (oInstance is WSMailMerge)
                {
                    // The mail merge object is a single instance kept in _wsMailMerge: the
                    // previous one is closed and replaced, and the freshly created oInstance is
                    // only used to detect this case.
                    if (null != _wsMailMerge)
                    {
                        _wsMailMerge.Close();
                    }
                    _wsMailMerge = null;
                    _wsMailMerge = new WSMailMerge();
                    HandleMailMerge(_wsMailMerge);
                    return;
                }

                // Any handler that is not an IWSBaseInterface stops here with a message naming its
                // OnAction; CancelDefault stays true, so neither the handler nor Office acts.
                if (oInstance is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface)
                {
                    baseInterface = oInstance as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                }
                else
                {
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDB_UNSUPPORTED_INTERFACE.
                        Replace("%1", pWSEvent.OnAction),
                        Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE);
                    return;
                }

                // Set the property for status changed 
                baseInterface.StatusChanged = false;

                // Hook up the extensibility object if any
                Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandNotifications commandNotifications = baseInterface as Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandNotifications;
                // Removing each handler before adding it keeps at most one subscription of
                // OnStatusChanged and OnSnapConnect on this instance when the same object is
                // hooked up again.
                if (commandNotifications != null)
                {
                    commandNotifications.OnStatusChanged -= new System.EventHandler(OnStatusChanged);
                    commandNotifications.OnSnapConnect -= new System.EventHandler(OnSnapConnect);

                    commandNotifications.OnStatusChanged += new System.EventHandler(OnStatusChanged);
                    commandNotifications.OnSnapConnect += new System.EventHandler(OnSnapConnect);
                }

                // Check - If performing session weblogin/logout command
                bool bMakeCallback = IsWSSession(baseInterface, ref bPotentialWorkSiteActionID);

                // Check - Open Command button is issued from checkout file in web or checkedin file in web
                if (!bMakeCallback)
                {
                    // Each Is check runs only while no earlier check has claimed the command, so
                    // the order decides which handler type wins: session, open files, check-in,
                    // files handler, file handler, then footer.
                    bMakeCallback = IsWSOpenFiles(baseInterface, ref bPotentialWorkSiteActionID, ref CancelDefault);
                }

                // Check - If performing checkin command
                if (!bMakeCallback)
                {
                    // The original id is passed so the check-in handling can tell which command
                    // triggered it.
                    bMakeCallback = IsCheckinWSDocument(baseInterface, ref bPotentialWorkSiteActionID, ref CancelDefault, id);
                }

                // Check whether the local source is selected to save the document 
                if (!bMakeCallback)
                {
                    bMakeCallback = IsWSFilesHandler(baseInterface, ref bPotentialWorkSiteActionID, ref CancelDefault);
                }

                // Check whether file has the extension for workspace
                if (!bMakeCallback)
                {
                    bMakeCallback = IsWSFileHandler(baseInterface, ref bPotentialWorkSiteActionID, ref CancelDefault, null);
                }

                // Insert docnum into page using footer 
                if (!bMakeCallback)
                {
                    // These checks can also set bPotentialWorkSiteActionID, which both blocks the
                    // base command below and skips the cache update after it.
                    bMakeCallback = IsWSInsertFooter(baseInterface, ref bPotentialWorkSiteActionID, ref CancelDefault);
                }

                // The base command if any
                if ((!bMakeCallback) && (bPotentialWorkSiteActionID == false))
                {
                    // When NON weldaVo file is open and user clicks save from WS toolbar, 
                    // then check if a doc is open (atleast the new doc)
                    // if there is no open document revert to base action
                    if (pWSEvent.OnAction.ToLower().Contains("wslocalsave") ||
                        (id.Contains("FileSaveAs") &&
                        (_enumApplicationMode == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.PowerPoint ||
                        _enumApplicationMode == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.Other)))
                    {
                        // Local save commands, and FileSaveAs in PowerPoint or Other mode, need an
                        // open document. If IsSaveAllowed refuses, the method returns with
                        // CancelDefault true and no handler runs. The id test here is a
                        // case-sensitive substring match, so for example FileSaveAsOtherFormats
                        // also qualifies.
                        if  (!_applicationHelper.IsSaveAllowed(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, false))
                        {
                           return;
                        }
                    }

                    // HandleBaseInterface runs the generic handler only when no specialized check
                    // claimed the command.
                    HandleBaseInterface(baseInterface, ref bPotentialWorkSiteActionID, ref CancelDefault);
                }

                // Update the global cache
                if (!bPotentialWorkSiteActionID)
                {
                    // The handler's WSCache is merged back into the shared cache, so values set by
                    // this command are visible to later ones.
                    UpdateGlobalCache(baseInterface.WSCache);

                    // If the commands status does not exists, force an update !
                    if (baseInterface.StatusChanged == true)
                    {
                        // StatusChanged set during execution triggers a UI update so ribbon state
                        // reflects the new document status; resetting it afterwards keeps the next
                        // command from refreshing for a stale change.
                        this.OnStartUpdateUI();
                    }

                    // Now set the status as false
                    baseInterface.StatusChanged = false;
                }

                // End
                baseInterface = null;

                // Write the document ID captured before Save As back into the custom document properties
                if (string.Compare(id, "FileSaveAs", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The document ID read before Save As is restored onto whatever document is
                    // active now. This runs only if control reaches this point; returns earlier in
                    // the dispatch skip it.
                    object objDocNum = this.g_GlobalCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                    if (objDocNum != null)
                    {
                        string strFullName = string.Empty;
                        object oFile = null;
                        // The active document is fetched again because Save As may have changed
                        // which document object and name are active.
                        _applicationHelper.GetActiveDocumentFullName(ref strFullName, out oFile);
                        Microsoft.Office.Core.DocumentProperties documentProperties = null;
                        if (oFile is Microsoft.Office.Interop.Word.Document)
                        {
                            Microsoft.Office.Interop.Word.Document wordDoc = oFile as Microsoft.Office.Interop.Word.Document;
                            documentProperties = wordDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        }
                        else if (oFile is Microsoft.Office.Interop.Excel.Workbook)
                        {
                            Microsoft.Office.Interop.Excel.Workbook wbDoc = oFile as Microsoft.Office.Interop.Excel.Workbook;
                            documentProperties = wbDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        }
                        else if (oFile is Microsoft.Office.Interop.PowerPoint.Presentation)
                        {
                            Microsoft.Office.Interop.PowerPoint.Presentation presDoc = oFile as Microsoft.Office.Interop.PowerPoint.Presentation;
                            documentProperties = presDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        }
                        try
                        {
                            // The ID is written only when a property of that name still exists;
                            // failures are ignored so the Save As result stands.
                            if (documentProperties != null && documentProperties.Count > 0)
                            {
                                Microsoft.Office.Core.DocumentProperty property = documentProperties["Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID"];
                                if (property != null)
                                {
                                    property.Value = objDocNum;
                                }
                            }
                        }
                        catch
                        {
                            // do nothing
                        }
                        // Removing the entry keeps a later FileSaveAs from restoring an ID that
                        // belongs to a different document.
                        this.g_GlobalCache.RemoveByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                    }
                }
            }
            catch (COMException ex)
            {
                // This one COM error code is ignored without logging or a message; every other
                // COMException is logged and shown to the user.
                if (ex.ErrorCode != -2146827284)
                {
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);

                    // The message names the command id; EnableThemingInScope wraps the dialog so
                    // it is shown with visual styles on.
                    string strFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_OFFICEACTION.Replace("%1", id);
                    using (EnableThemingInScope enableThemes = new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strFormat + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            catch (Exception ex)
            {
                // Fallback for uncaught exceptions
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);

                // Non-COM exceptions always get the same log entry and dialog, with the exception
                // type, message and full stack trace.
                string strFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_OFFICEACTION.Replace("%1", id);
                using (EnableThemingInScope enableThemes = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strFormat + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return;
        }

        /// <summary>
        /// End Review command
        /// </summary>
        /// <param name="CancelDefault"></param>
        protected virtual void OnEndReview(ref bool CancelDefault)
        {
            // End review always suppresses the built-in command and hands the work to the
            // application helper.
            CancelDefault = true;
            _applicationHelper.OnEndReview();

            // Both compare-documents ribbon controls are invalidated so Office re-queries their
            // state once the review has ended.
            _wsRibbon.InvalidateControl("Jaldenex.WorkSiteCompareDocuments");
            _wsRibbon.InvalidateControl("Jaldenex.WorkSiteCompareDocuments2");
        }

        /// <summary>
        /// File->Print Preview command :Word 2007/2010, Excel 2007/2010, PowerPoint2007/2010
        /// </summary>
        /// <param name="CancelDefault"></param>
        protected virtual void OnFilePrintPreview(ref bool CancelDefault)
        {
            // If the ADDIN is operating inside other container, then the ADDIN should *not*
            // invoke the build-in commands.
            if (_applicationHelper.IsOperatingInsideOtherContainer() == true)
            {
                // Each guard returns without touching CancelDefault, so the caller's false stays
                // and Office shows its own print preview.
                return;
            }

            // A zero document count stops here; the resource passed in is the text
            // GetDocumentCount receives for that case.
            if (0 == this._applicationHelper.GetDocumentCount(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE))
            {
                return;
            }

            // Only Word and Other modes use the add-in preview; Excel and PowerPoint keep the
            // built-in one.
            if (this._enumApplicationMode != EnumApplicationMode.Word && this._enumApplicationMode != EnumApplicationMode.Other)
            {
                return;
            }

            string strPath;
            object oFile;
            strPath = "";
            oFile = null;
            _applicationHelper.GetActiveDocumentFullName(ref strPath, out oFile);
            //Check if filename is weldaVo filename
            if (this._fileUtil.IsWorkSiteDocument(strPath) == false)
            {
                // Not a WorkSite File.
                return;
            }

            // Only repository documents reach the helper's preview, which may set CancelDefault.
            this._applicationHelper.OnPrintPreview(ref CancelDefault);
        }

        /// <summary>
        /// File->Send As->Attachment: Word 2007, Excel 2007, PowerPoint 2007
        /// </summary>
        /// <param name="CancelDefault"></param>
        protected virtual void OnFileSendAsAttachment(ref bool CancelDefault)
        {
            // The send command is forwarded by name to the shared OnWorkSiteAction path, which
            // decides CancelDefault.
            this.OnWorkSiteAction("FileSendAsAttachment", ref CancelDefault);

        }

        /// <summary>
        /// Email as PDF attachment command
        /// </summary>
        /// <param name="CancelDefault"></param>
        private void OnFileEmailAsPdfEmailAttachment(ref bool CancelDefault)
        {
            // The PDF email command is forwarded by its Office id to OnWorkSiteAction, like send
            // as attachment above.
            this.OnWorkSiteAction("FileEmailAsPdfEmailAttachment", ref CancelDefault);
        }

        /// <summary>
        /// Info->Upgrade Document command : Word 2007
        /// Info->Upgrade Workbook command : Excel 2007
        /// Info->Upgrade Presentation command : PowerPoint 2007
        /// </summary>
        /// <param name="CancelDefault"></param>
        protected virtual void OnActionConvert(ref bool CancelDefault)
        {
            // PowerPoint upgrades and documents already in 2007 format are left to Office with
            // CancelDefault unchanged.
            if (this._enumApplicationMode == EnumApplicationMode.PowerPoint)
            {
                return;
            }

            if (this._applicationHelper.IsActiveDocumentIn2007Format())
            {
                return;
            }

            try
            {
                // Only repository documents are intercepted; for local files the method ends
                // without changing CancelDefault.
                if (this._fileUtil.IsWorkSiteDocument(this._applicationHelper.GetActiveDocumentFullName()) == true)
                {
                    // bIsWorkSiteFile starts true and the conversion plugin may clear it. If no
                    // plugin exists it stays true, and the user gets the cannot-convert warning.
                    bool bIsWorkSiteFile = true;

                    Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface wsBasePlugin =
                        GetFileConversionHandler();
                    if (wsBasePlugin != null)
                    {
                        wsBasePlugin.Execute(ref bIsWorkSiteFile);
                    }

                    // For repository documents, Office's own upgrade is always suppressed, whether
                    // or not the conversion goes ahead.
                    CancelDefault = true;

                    if (bIsWorkSiteFile == true)
                    {
                        MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CANNOTCONVERTWORKSITEDOCUMENT,
                                        Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // A false flag from the plugin means the conversion is allowed, and the
                        // helper finishes the post-conversion steps.
                        _applicationHelper.OnPostActionConvert();
                    }
                }
            }
            catch
            {
                // Any exception shows the same cannot-convert warning. If it was thrown before
                // CancelDefault was set, Office's upgrade still runs.
                MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CANNOTCONVERTWORKSITEDOCUMENT,
                                Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Fire the pre command executed. Allows extensibility objects to be invoked
        /// </summary>
        /// <param name="baseObject"></param>
        internal virtual void FirePreCommandExecute(Object baseObject)
        {
            // A baseObject that is not an IWSBaseInterface reaches the extensibility call as null.
            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseInterface =
                baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
            this.GetWSExtensibility().FireCommandPreExecution(baseInterface);
            baseObject = baseInterface;
        }

        /// <summary>
        /// Fire the post command executed. Allows extensibility objects to be invoked
        /// </summary>
        /// <param name="Cancel"></param>
        /// <param name="baseObject"></param>
        internal virtual void FirePostCommandExecute(bool Cancel, Object baseObject)
        {
            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseInterface =
                              baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;

            // The cancel flag from Execute picks which extensibility notification fires: the
            // cancel one for true, the OK one for false.
            if (Cancel == true)
            {
                this.GetWSExtensibility().FireCommandPostOnCancel(baseInterface);
            }
            else
            {
                this.GetWSExtensibility().FireCommandPostOnOK(baseInterface);
            }
            baseObject = baseInterface;

        }

        /// <summary>
        /// Methods to round trip moniker
        /// Used by - Third Party Integration Products - used to provide and receive moniker
        /// </summary>
        /// <param name="strMoniker"></param>
        internal virtual void OnRefreshWSObject(string strMoniker)
        {
            try
            {
                // The refresh handler is created once and kept in _wsRefreshHandler. If the
                // created object is not an IWSFileHandler, the field stays null and creation is
                // tried again on the next call.
                if (this._wsRefreshHandler == null)
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent pRefreshEvent = this._wsEvents.ItemByWorkSiteId("OnRefreshWSObject");
                    if (pRefreshEvent == null)
                    {
                        return;
                    }
                    object oInvokeInstance =
                        this._miscUtils.CreateInstance(
                        pRefreshEvent.AssemblyName,
                        pRefreshEvent.OnAction,
                        false);

                    if (oInvokeInstance is Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler)
                    {
                        this._wsRefreshHandler = oInvokeInstance as Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler;
                    }

                    if (this._wsRefreshHandler == null)
                    {
                        return;
                    }
                }

                // The context properties are set on every call, not only at creation, because the
                // shared cache, window handle and options may have changed since the handler was
                // built.
                if (this._wsRefreshHandler != null)
                {
                    //Set the options after setting the Application mode
                    (this._wsRefreshHandler as
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ApplicationMode = this._enumApplicationMode;

                    (this._wsRefreshHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ApplicationObject = applicationObject;
                    (this._wsRefreshHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).WSCache = g_GlobalCache;
                    (this._wsRefreshHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ParentWindowHandle = this._miscUtils.GetHWnd();
                    (this._wsRefreshHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ApplicationMode = this._enumApplicationMode;
                    (this._wsRefreshHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).WSOptions = this._wsOptions;

                    //Set the parameters
                    Com.weldaVo.WorkSiteAddinInterfaces.WSFile pWsFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile();
                    // Set the FullName
                    pWsFile.FullName = strMoniker;
                    // A moniker refresh has no live Office document, so the WSFile carries only
                    // the moniker string as FullName.
                    pWsFile.Object = null;
                    this._wsRefreshHandler.ActiveFile = pWsFile;
                    (this._wsRefreshHandler as
                              Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).StatusChanged = false;

                    bool bCancelCaptionChange = false;
                    // Execute is bracketed by the pre and post notifications so extensibility
                    // objects see the refresh like any other command; its result is not used.
                    this.FirePreCommandExecute(this._wsRefreshHandler);
                    bool result = (this._wsRefreshHandler as
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).Execute(ref bCancelCaptionChange);
                    this.FirePostCommandExecute(bCancelCaptionChange, this._wsRefreshHandler);

                }
            }
            catch(Exception ex)
            {
                // Failures are only logged here, with no message box, unlike OnOpenDocument.
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);

            }
        }

        /// <summary>
        /// Called when a document is opened
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="oFile"></param>
        /// <param name="checkActiveFile"></param>
        /// <returns></returns>
        internal virtual string OnOpenDocument(string fileName, object oFile, bool checkActiveFile)
        {
            try
            {
                // The caption handler is built lazily from the OnWSOpenDocument event and kept in
                // _wsFileCaptionHandler; while none can be built, every call returns an empty
                // string.
                if (this._wsFileCaptionHandler == null)
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent pOpenEvent = this._wsEvents.ItemByWorkSiteId("OnWSOpenDocument");
                    if (pOpenEvent == null)
                    {
                        return string.Empty;
                    }
                    object oInvokeInstance =
                        this._miscUtils.CreateInstance(
                        pOpenEvent.AssemblyName,
                        pOpenEvent.OnAction,
                        false);

                    if (oInvokeInstance is Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler)
                    {
                        this._wsFileCaptionHandler = oInvokeInstance as Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler;
                    }

                    if (this._wsFileCaptionHandler == null)
                    {
                        return string.Empty;
                    }
                }

                if (this._wsFileCaptionHandler != null)
                {
                    // With checkActiveFile set, an empty document collection returns an empty
                    // caption before the handler runs.
                    if (checkActiveFile)
                    {   // checks for the number of open docs
                        if (this._applicationHelper.GetDocumentCount(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) == 0)
                        {
                            return string.Empty;
                        }
                    }

                    //Set the options after setting the Application mode
                    (this._wsFileCaptionHandler as
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ApplicationMode = this._enumApplicationMode;

                    (this._wsFileCaptionHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ApplicationObject = this.applicationObject;
                    (this._wsFileCaptionHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).WSCache = this.g_GlobalCache;
                    (this._wsFileCaptionHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ParentWindowHandle
                        = this._miscUtils.GetHWnd();
                    (this._wsFileCaptionHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).ApplicationMode = this._enumApplicationMode;
                    (this._wsFileCaptionHandler as
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).WSOptions
                        = this._wsOptions;

                    //Set the parameters
                    Com.weldaVo.WorkSiteAddinInterfaces.WSFile pWsFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile();
                    // Set the FullName
                    pWsFile.FullName = fileName;
                    // Unlike the refresh path, the WSFile here carries the opened Office document
                    // object as well as its name.
                    pWsFile.Object = oFile;
                    this._wsFileCaptionHandler.ActiveFile = pWsFile;
                    (this._wsFileCaptionHandler as
                              Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).StatusChanged = false;

                    bool bCancelCaptionChange = false;
                    // The handler's Execute runs between the pre and post extensibility
                    // notifications, and the cancel flag it sets picks which post notification
                    // fires.
                    this.FirePreCommandExecute(this._wsFileCaptionHandler);
                    bool result = (this._wsFileCaptionHandler as
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).Execute(ref bCancelCaptionChange);
                    this.FirePostCommandExecute(bCancelCaptionChange, this._wsFileCaptionHandler);

                    // A caption is returned only when the handler reports StatusChanged. The flag
                    // is reset first so the next open starts clear; otherwise the method returns
                    // an empty string.
                    if ((this._wsFileCaptionHandler as
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).StatusChanged == true)
                    {
                        (this._wsFileCaptionHandler as
                                Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).StatusChanged = false;
                        return (this._wsFileCaptionHandler as
                            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface).Caption;
                    }
                }

            }
            catch(Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);

                // The error dialog names the file that was being opened, and the method still
                // returns an empty caption.
                string strFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCOPEN.Replace("%1", fileName);
                using (EnableThemingInScope enableThemes = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strFormat + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return string.Empty;
        }
    }
}

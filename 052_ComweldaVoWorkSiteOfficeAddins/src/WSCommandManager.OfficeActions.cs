/*
 * Routes Office ribbon and built-in command IDs to the add-in's own handlers and runs registered
 * handler objects against the active document. OnMSOfficeAction is the entry point. It drops IDs
 * that must not be processed and sends save, print, send, upgrade and save-as-format IDs to
 * dedicated methods. Any other ID has its registered event looked up; the handler built by
 * _miscUtils.CreateInstance is passed down a chain of Is* interface checks until one claims it. A
 * document ID read from custom properties before Save As is parked in g_GlobalCache and written
 * back after the save, so those two steps must keep that order. OnRefreshWSObject and
 * OnOpenDocument each build and cache one file handler lazily, load it with shared state, and wrap
 * its Execute between FirePreCommandExecute and FirePostCommandExecute.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Microsoft.Office.Core;
    using Microsoft.Win32;
    using Excel = Microsoft.Office.Interop.Excel;
    using ppt = Microsoft.Office.Interop.PowerPoint;
    using Word = Microsoft.Office.Interop.Word;

    /// <summary>
    /// WorkSite COM Add-in command manager
    /// </summary>
    public partial class WSCommandManager
    {
        #region Interop

        /// <summary>
        /// Handle to Office action events.
        /// Please note, the names are similar to Control ID which are present in .exd & customUI xml files
        /// </summary>
        /// <param name="id">Id of the event</param>
        /// <param name="CancelDefault">Should the default be cancelled</param>
        internal virtual void OnMSOfficeAction(string id, ref bool CancelDefault)
        {
            // The whole dispatch sits in one try, so any failure ends as a log entry and a message
            // box and never propagates back into the Office host.
            try
            {
                LogHelper.Debug(string.Format("OnMSOfficeAction - {0}", id));
                // Starting from false means Office runs its built-in command unless a later branch
                // sets CancelDefault to true; the generic handler path further down does that for
                // every registered command it takes over.
                CancelDefault = false;
                // When bEnableInvokeBuildInOp is set, FileSaveAs and FileOpen return here with
                // CancelDefault still false, so Office shows its own dialogs untouched.
                if (bEnableInvokeBuildInOp)
                {
                    if (String.Compare(id, "FileSaveAs", true) == 0 || String.Compare(id, "FileOpen", true) == 0)
                    {
                        // Return as there is no need to process further 
                        return;
                    }
                }
                
                // When IsOperatingInsideOtherContainer is true, each ID in the list below exits
                // with CancelDefault false and the built-in Office behavior runs; IDs not listed
                // still fall through to normal dispatch.
                if(_applicationHelper.IsOperatingInsideOtherContainer())
                {
                    if (String.Compare(id, "FileOpen", true) == 0 ||
                                   String.Compare(id, "FileOpenUsingBackstage", true) == 0 ||
                                   String.Compare(id, "FileSave", true) == 0 ||
                                   String.Compare(id, "FileSaveAs", true) == 0 ||
                                   String.Compare(id, "FilePrint", true) == 0 ||
                                   String.Compare(id, "FilePrintPreview", true) == 0 ||
                                   String.Compare(id, "FileSendAsAttachment", true) == 0 ||
                                   String.Compare(id, "FileSaveAsWordDocx", true) == 0 ||
                                   String.Compare(id, "FileSaveAsWordDotx", true) == 0 ||
                                   String.Compare(id, "FileSaveAsWord97_2003", true) == 0 ||
                                   String.Compare(id, "FileSaveAsOtherFormats", true) == 0 ||
                                   String.Compare(id, "FileSaveAsPowerPointPptx", true) == 0 ||
                                   String.Compare(id, "FileSaveAsPowerPointPpsx", true) == 0 ||
                                   String.Compare(id, "FileSaveAsPowerPoint97_2003", true) == 0 ||
                                   String.Compare(id, "FileSaveAsExcelXlsx", true) == 0 ||
                                   String.Compare(id, "FileSaveAsExcelXlsxMacro", true) == 0 ||
                                   String.Compare(id, "FileSaveAsExcelXlsb", true) == 0 ||
                                   String.Compare(id, "FileSaveAsExcel97_2003", true) == 0 ||
                                   String.Compare(id, "UpgradeWorkbook", true) == 0 ||
                                   String.Compare(id, "UpgradeDocument", true) == 0 ||
                                   String.Compare(id, "UpgradePresentation", true) == 0)
                    {
                        //if we are operating inside another container, GlobalTree can't work, so don't process the action.
                        return;
                    }
                   
                }

                // The FileSaveAs branch can fill evt and objectCreatedFromRegistry in advance. The
                // generic dispatch only looks them up while they are still null, and that is how a
                // Save As is sent to a different registered event.
                IWSEvent evt = null;
                object objectCreatedFromRegistry = null;

                // Check for "FileSaveAs" only for Word,Excel and PowerPoint  
                if (String.Compare(id, "FileSaveAs", true) == 0)
                {
                    string fileName = string.Empty;
                    object activeDoc = null;
                    // Only activeDoc is used in this branch; fileName is filled but not read.
                    _applicationHelper.GetActiveDocumentFullName(ref fileName, out activeDoc);
                    Microsoft.Office.Core.DocumentProperties officeProperties = null;
                    // Custom properties are read from whichever of the three Office document types
                    // activeDoc is; any other type, or null, leaves officeProperties null and the
                    // ID lookup is skipped.
                    if (activeDoc is Microsoft.Office.Interop.Word.Document)
                    {
                        Microsoft.Office.Interop.Word.Document wordDoc = activeDoc as Microsoft.Office.Interop.Word.Document;
                        officeProperties = wordDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                    }
                    else if (activeDoc is Microsoft.Office.Interop.Excel.Workbook)
                    {
                        Microsoft.Office.Interop.Excel.Workbook xlBook = activeDoc as Microsoft.Office.Interop.Excel.Workbook;
                        officeProperties = xlBook.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                    }
                    else if (activeDoc is Microsoft.Office.Interop.PowerPoint.Presentation)
                    {
                        Microsoft.Office.Interop.PowerPoint.Presentation pptPres = activeDoc as Microsoft.Office.Interop.PowerPoint.Presentation;
                        officeProperties = pptPres.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                    }

                    string internalId = string.Empty;

                    // The empty catch means a missing property or any COM failure while reading
                    // leaves internalId empty, and Save As then continues as an ordinary
                    // registered action.
                    try
                    {
                        // Checking Count first avoids indexing an empty property collection.
                        if ((null != officeProperties) && (officeProperties.Count > 0))
                        {
                            DocumentProperty objDocId = officeProperties["Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID"];
                            if (null != objDocId)
                            {
                                // The cache key is the same name as the property, and the
                                // post-Save-As block at the end of the try reads this entry back.
                                internalId = objDocId.Value.ToString();
                                // Store the value in cache to retrieve in PostSaveAs
                                g_GlobalCache.Add("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID", internalId);
                            }
                        }
                    }
                    catch { }

                    // A non-empty ID reroutes Save As to the registered Save As dialog event; if
                    // that event is not registered, evt stays null and the generic lookup later
                    // uses the plain id.
                    if (!string.IsNullOrEmpty(internalId)) // wsdocument id found
                    {
                        LogHelper.Debug("WSCommandManager.OnMSOfficeAction received document ID, so change flow as to Jaldenex.WorkSiteSaveAsDlg");
                        evt = _wsEvents.ItemByWorkSiteId("Jaldenex.WorkSiteSaveAsDlg");
                        if (evt != null)
                        {
                            objectCreatedFromRegistry = _miscUtils.CreateInstance(evt.AssemblyName, evt.OnAction, true);
                        }
                    }
                }

                if (String.Compare(id, "FileSave", true) == 0)
                {
                    LogHelper.Debug("WSCommandManager.OnMSOfficeAction before SavetoSaveAs check");

                    // If SavetoSaveAs is enabled through registry setting, then , Do SaveAs insted of save 
                    // This is Disabled by default and can be enabled through regsitry.
                    bool isEnabledSaveToSaveAs = false;
                    // The Options key is opened read-only; a missing key or missing value leaves
                    // the flag false, because the GetValue default is "N".
                    using (RegistryKey rogOptions = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Options", false))
                    {
                        if (null != rogOptions)
                        {
                            // A value that is not a string gives null through the as-cast. Only
                            // "Y" or "y" enables the option, so a value such as "Yes" leaves it
                            // off.
                            string sVal = rogOptions.GetValue("SavetoSaveAs", "N") as string;
                            if ((sVal == "Y") || (sVal == "y"))
                            {
                                isEnabledSaveToSaveAs = true;
                                LogHelper.Debug("WSCommandManager.OnMSOfficeAction SavetoSaveAs=Y");
                            }
                        }
                    }

                    string fileName = "";
                    object activeDoc = null;
                    _applicationHelper.GetActiveDocumentFullName(ref fileName, out activeDoc);
                    // isWSDoc is worked out once here and used by both the SavetoSaveAs branch and
                    // the save-sync branch.
                    bool isWSDoc = _fileUtil.IsWorkSiteDocument(fileName);
                    if (isEnabledSaveToSaveAs)
                    {
                        LogHelper.Debug("WSCommandManager.OnMSOfficeAction SavetoSaveAs enabled");
                        // With SavetoSaveAs on, these documents still get a plain save through
                        // OnFileSave and return: one that IsWorkSiteDocument accepts, one that
                        // exists on disk, or one that IsOneDriveFile accepts. Only a document
                        // matching none of the three falls through.
                        if (isWSDoc || File.Exists(fileName))
                        {
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction calling OnFileSave as SavetoSaveAs Y");
                            OnFileSave(ref CancelDefault);
                            return;
                        }
                        else if (_miscUtils.IsOneDriveFile(fileName))
                        {
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction calling OnFileSave as SavetoSaveAs Y and it is OneDrive file");
                            OnFileSave(ref CancelDefault);
                            return;
                        }
                        LogHelper.Debug("WSCommandManager.OnMSOfficeAction setting actionID = FileSaveAs as SavetoSaveAs Y and not WorkSite document");
                        // From here on id is "FileSaveAs". The generic lookup below resolves the
                        // FileSaveAs event, the save-allowed check for Save As applies, and the
                        // post-Save-As block runs. The custom-property capture above has already
                        // been passed and does not run for this call.
                        id = "FileSaveAs"; // if this is not a WS docs continue...
                    }
                    else
                    {
                        LogHelper.Debug("WSCommandManager.OnMSOfficeAction SavetoSaveAs enabled false (not set or N)");
                        // Here, any call is directed to WorkSiteSave2 when IsEnableSaveSyncOnSave() is enabled

                        if (_miscUtils.IsEnableSaveSyncOnSave() && isWSDoc)
                        {
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction IsEnableSaveSyncOnSave = true, so change flow as to Jaldenex.WorkSiteSave2");
                            string newID = "Jaldenex.WorkSiteSave2";
                            IWSEvent evt2 = _wsEvents.ItemByWorkSiteId(newID);
                            if (null != evt2)
                            {
                                // If the Save2 event is not registered, or its object does not
                                // implement IWSBaseInterface, nothing runs and the method returns.
                                object objFromRegistry = _miscUtils.CreateInstance(evt2.AssemblyName, evt2.OnAction, true);
                                bool isConnectingNewSession = true;
                                bool isCheckinCancelled = false;
                                if (objFromRegistry is IWSBaseInterface)
                                {
                                    bool retCode = IsCheckinWSDocument(objFromRegistry as IWSBaseInterface, ref isCheckinCancelled, ref isConnectingNewSession, newID);
                                }
                            }
                        }
                        else
                        {
                            LogHelper.Debug("WSCommandManager.OnMSOfficeAction proceeding with OnFileSave action");
                            OnFileSave(ref CancelDefault);
                        }
                        return;
                    }
                }
                else
                {
                    LogHelper.Debug("WSCommandManager.OnMSOfficeAction not FileSave");
                }

                // Print, print preview, send-as-attachment, upgrade, email-as-PDF and end-review
                // IDs each go to one dedicated method and return, so none of them reach the
                // registered-event lookup.
                if (String.Compare(id, "FilePrint", true) == 0)
                {
                    // FilePrint OnAction
                    OnFilePrint(ref CancelDefault);
                    return;
                }

                if (String.Compare(id, "FilePrintPreview", true) == 0)
                {
                    OnFilePrintPreview(ref CancelDefault);
                    return;
                }

                if (String.Compare(id, "FileSendAsAttachment", true) == 0)
                {
                    OnFileSendAsAttachment(ref CancelDefault);
                    return;
                }
                
                if (String.Compare(id, "UpgradeWorkbook", true) == 0 ||
                    String.Compare(id, "UpgradeDocument", true) == 0 ||
                    String.Compare(id, "UpgradePresentation", true) == 0)
                {
                    OnActionConvert(ref CancelDefault);
                    return;
                }

                if (String.Compare(id, "FileEmailAsPdfEmailAttachment", true) == 0)
                {
                    OnFileEmailAsPdfEmailAttachment(ref CancelDefault);
                    return;
                }

                if (String.Compare(id, "ReviewEndReviewPowerPoint", true) == 0)
                {
                    OnEndReview(ref CancelDefault);
                    return;
                }

                // Convert Save as WorkSite Document to Save As WorkSite Document - Word, Excel & PowerPoint
                int SaveChoice = -1;
                // SaveChoice maps each format-specific save-as ID to the number passed to
                // SaveToWorkSite, and -1 means no match. FileSaveAsExcelXlsb gives 2, like the
                // Word and PowerPoint 97-2003 IDs, while FileSaveAsExcel97_2003 gives 3, like
                // FileSaveAsWordDotx. FileSaveAsPowerPointPpsx gives 7.
                if (String.Compare(id, "FileSaveAsWordDocx", true) == 0 ||
                    String.Compare(id, "FileSaveAsExcelXlsx", true) == 0 ||
                    String.Compare(id, "FileSaveAsPowerPointPptx", true) == 0)
                    SaveChoice = 0;
                else if (String.Compare(id, "FileSaveAsWordDotx", true) == 0 ||
                    String.Compare(id, "FileSaveAsExcel97_2003", true) == 0)
                    SaveChoice = 3;
                else if (String.Compare(id, "FileSaveAsWord97_2003", true) == 0 ||
                    String.Compare(id, "FileSaveAsExcelXlsb", true) == 0 ||
                    String.Compare(id, "FileSaveAsPowerPoint97_2003", true) == 0)
                    SaveChoice = 2;
                else if (String.Compare(id, "FileSaveAsExcelXlsxMacro", true) == 0)
                    SaveChoice = 1;
                else if (String.Compare(id, "FileSaveAsPowerPointPpsx", true) == 0)
                    SaveChoice = 7;

                if (SaveChoice >= 0)
                {
                    bool sessiondoesnotexist = false;
                    // A format save always checks in with Keep and New and a null third argument;
                    // sessiondoesnotexist is a local whose value is discarded after the call.
                    SaveToWorkSite(EnumCheckinDisposition.Keep, EnumCheckinOption.New, null, SaveChoice, ref CancelDefault, ref sessiondoesnotexist);
                    return;
                }

                // isHandled is shared by the whole Is* chain below; once any step sets it,
                // HandleBaseInterface and the cache update are skipped.
                bool isHandled = false;

                // Make a note that CancelDefault is set to 'true' at below.
                if (null == evt)
                {
                    // An unknown id returns here with CancelDefault still false, so Office runs
                    // its own command.
                    evt = _wsEvents.ItemByWorkSiteId(id);
                }
                if (evt == null)
                {
                    return;
                }
                if (null == objectCreatedFromRegistry)
                {
                    // If CreateInstance yields null, the method returns, again with CancelDefault
                    // false.
                    objectCreatedFromRegistry = _miscUtils.CreateInstance(evt.AssemblyName, evt.OnAction, true);
                }
                if (objectCreatedFromRegistry == null)
                {
                    return;
                }

                IWSBaseInterface iBase = null;
                // From here the add-in owns the command. Even the mail-merge path and the
                // unsupported-interface message suppress Office's built-in action.
                CancelDefault = true;
                // MailMerge dropdown
                if (objectCreatedFromRegistry is WSMailMerge)
                {
                    // The previous mail-merge window, if any, is closed and replaced by a fresh
                    // WSMailMerge; the object from CreateInstance is used only for the type test.
                    if (_wsMailMerge != null) 
                        _wsMailMerge.Close();
                    _wsMailMerge = null;
                    _wsMailMerge = new WSMailMerge();
                    HandleMailMerge(_wsMailMerge);
                    return;
                }
                else if (objectCreatedFromRegistry is IWSBaseInterface)
                {
                    iBase = objectCreatedFromRegistry as IWSBaseInterface;
                }
                else
                {
                    // The handler type is neither mail merge nor IWSBaseInterface. The message has
                    // %1 replaced by evt.OnAction so the user sees which handler was refused.
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDB_UNSUPPORTED_INTERFACE.Replace("%1", evt.OnAction), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE);
                    return;
                }

                // StatusChanged is reset before running, so a true value afterwards reflects only
                // this execution and decides whether OnStartUpdateUI runs.
                iBase.StatusChanged = false;
                IWSCommandNotifications iBase2 = (object)iBase as IWSCommandNotifications;
                if (null != iBase2)
                {
                    // Detaching before attaching means a handler object that is reused across
                    // calls does not gain a second subscription of these methods; removing a
                    // delegate that was never added does nothing.
                    iBase2.OnStatusChanged -= new EventHandler(this.OnStatusChanged);
                    iBase2.OnSnapConnect -= new EventHandler(this.OnSnapConnect);
                    iBase2.OnStatusChanged += new EventHandler(this.OnStatusChanged);
                    iBase2.OnSnapConnect += new EventHandler(this.OnSnapConnect);
                }

                // Each Is* step tests iBase for one more specific interface, and the first that
                // returns true stops the rest. A handler implementing several of them is therefore
                // claimed by the earliest match in this order.
                bool isInterfaceHandled = IsWSSession(iBase, ref isHandled);

                if (!isInterfaceHandled)
                {
                    isInterfaceHandled = IsWSOpenFiles(iBase, ref isHandled, ref CancelDefault);
                }

                if (!isInterfaceHandled)
                {
                    isInterfaceHandled = IsCheckinWSDocument(iBase, ref isHandled, ref CancelDefault, id);
                }


                if (!isInterfaceHandled)
                {
                    isInterfaceHandled = IsWSFilesHandler(iBase, ref isHandled, ref CancelDefault);
                }

                if (!isInterfaceHandled)
                {
                    isInterfaceHandled = IsWSFileHandler(iBase, ref isHandled, ref CancelDefault, null);
                }

                if (!isInterfaceHandled)
                {
                    isInterfaceHandled = IsWSInsertFooter(iBase, ref isHandled, ref CancelDefault);
                }

                // The generic HandleBaseInterface path runs only when no specific interface
                // matched and nothing marked the command handled.
                if (!isInterfaceHandled && !isHandled)
                {
                    // Local-save handlers (OnAction containing "wslocalsave" in any case) and Save
                    // As IDs in Custom or WorkSiteNative mode must pass IsSaveAllowed. A refusal
                    // returns with CancelDefault already true. id.Contains is case-sensitive,
                    // unlike the String.Compare checks elsewhere.
                    if (evt.OnAction.ToLower().Contains("wslocalsave") || 
                        (id.Contains("FileSaveAs") && (_enumApplicationMode == EnumApplicationMode.Custom || _enumApplicationMode == EnumApplicationMode.WorkSiteNative)))
                    {
                        if (_applicationHelper.IsSaveAllowed(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, false) == false)
                            return;
                    }

                    HandleBaseInterface(iBase, ref isHandled, ref CancelDefault);
                }

                if (!isHandled)
                {
                    // The handler's own WSCache is merged into the global cache, and the UI
                    // refresh is triggered only when the handler reported a status change.
                    this.UpdateGlobalCache(iBase.WSCache);

                    if (true == iBase.StatusChanged)
                    {
                        OnStartUpdateUI();
                    }
                    iBase.StatusChanged = false;
                }

                iBase = null;

                // Set the DocID property post SaveAs
                if (String.Compare(id, "FileSaveAs", true) == 0)
                {
                    // The ID cached before Save As is written onto the document that is active
                    // after the save. Only an existing property is updated; none is created.
                    object workSiteId = g_GlobalCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                    if (null != workSiteId)
                    {
                        string fileName = string.Empty;
                        object activeDoc = null;
                        _applicationHelper.GetActiveDocumentFullName(ref fileName, out activeDoc);
                        Microsoft.Office.Core.DocumentProperties officeProperties = null;
                        if (activeDoc is Microsoft.Office.Interop.Word.Document)
                        {
                            Microsoft.Office.Interop.Word.Document wordDoc = activeDoc as Microsoft.Office.Interop.Word.Document;
                            officeProperties = wordDoc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        }
                        else if (activeDoc is Microsoft.Office.Interop.Excel.Workbook)
                        {
                            Microsoft.Office.Interop.Excel.Workbook xlBook = activeDoc as Microsoft.Office.Interop.Excel.Workbook;
                            officeProperties = xlBook.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        }
                        else if (activeDoc is Microsoft.Office.Interop.PowerPoint.Presentation)
                        {
                            Microsoft.Office.Interop.PowerPoint.Presentation pptPres = activeDoc as Microsoft.Office.Interop.PowerPoint.Presentation;
                            officeProperties = pptPres.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        }

                        try
                        {
                            if ((null != officeProperties) && (officeProperties.Count > 0))
                            {
                                DocumentProperty objDocId = officeProperties["Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID"];
                                if (null != objDocId)
                                    objDocId.Value = workSiteId;
                            }
                        }
                        catch { }

                        // The cache entry is removed even when the property write failed or found
                        // no property, so a later Save As does not reuse a stale ID.
                        g_GlobalCache.RemoveByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                    }

                }

            }
            catch (COMException ex)
            {
                // A COM exception with exactly this ErrorCode is dropped without logging or a
                // message. Any other COM failure is logged as fatal and shown with its full stack
                // trace, as in the general catch below.
                if (ex.ErrorCode != unchecked((int)0x800A03EC))
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    string errMessage = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_OFFICEACTION.Replace("%1", id);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every other exception is logged and shown; the method never rethrows, so Office
                // never sees an exception from a command click.
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                string errMessage = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_OFFICEACTION.Replace("%1", id);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// End review is always taken over by the add-in. After the helper ends the review, the two
        /// compare-documents ribbon controls are invalidated so their ribbon state can be
        /// refreshed.
        /// </summary>
        protected virtual void OnEndReview(ref bool CancelDefault)
        {
            CancelDefault = true;
            this._applicationHelper.OnEndReview();
            _wsRibbon.InvalidateControl("Jaldenex.WorkSiteCompareDocuments");
            _wsRibbon.InvalidateControl("Jaldenex.WorkSiteCompareDocuments2");
        }

        /// <summary>
        /// The guards run in this order: container check, at least one open document, mode
        /// WorkSiteNonNative or Custom, then a document IsWorkSiteDocument accepts. Failing any of
        /// them returns with CancelDefault untouched, so Office's own preview runs. Only a document
        /// passing all four reaches OnPrintPreview, which decides CancelDefault.
        /// </summary>
        protected virtual void OnFilePrintPreview(ref bool CancelDefault)
        {
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                return;
            }

            // GetDocumentCount receives the no-active-document message resource; a count of zero
            // ends the preview handling here.
            if (_applicationHelper.GetDocumentCount(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE) == 0)
                return;
            if (_enumApplicationMode != EnumApplicationMode.WorkSiteNonNative && _enumApplicationMode != EnumApplicationMode.Custom)
                return;

            string fileName = "";
            object activeDoc = null;
            _applicationHelper.GetActiveDocumentFullName(ref fileName, out activeDoc);

            if (!_fileUtil.IsWorkSiteDocument(fileName))
                return;

            _applicationHelper.OnPrintPreview(ref CancelDefault);
        }

        /// <summary>
        /// Send-as-attachment is forwarded to OnWorkSiteAction under the same fixed ID, which then
        /// owns CancelDefault.
        /// </summary>
        protected virtual void OnFileSendAsAttachment(ref bool CancelDefault)
        {
            this.OnWorkSiteAction("FileSendAsAttachment", ref CancelDefault);
        }


        /// <summary>
        /// The purpose of OnFileEmailAsPdfEmailAttachment is to support the direct invokation of  macro without  requiring clicking on UI button.
        /// </summary>
        /// <param name="CancelDefault"></param>
        private void OnFileEmailAsPdfEmailAttachment(ref bool CancelDefault)
        {
            // Forwarded to OnWorkSiteAction under its fixed ID, so the same path runs whether the
            // command comes from the ribbon or from a direct invocation.
            this.OnWorkSiteAction("FileEmailAsPdfEmailAttachment", ref CancelDefault);
        }

        /// <summary>
        /// Conversion is left to Office in WorkSiteNative mode, when the active document is already
        /// in 2007 format, and for any document IsWorkSiteDocument rejects. In those cases
        /// CancelDefault keeps its incoming value.
        /// </summary>
        protected virtual void OnActionConvert(ref bool CancelDefault)
        {
            if (_enumApplicationMode == EnumApplicationMode.WorkSiteNative)
                return;

            if (_applicationHelper.IsActiveDocumentIn2007Format())
                return;

            try
            {
                String name = _applicationHelper.GetActiveDocumentFullName();
                if (_fileUtil.IsWorkSiteDocument(name))
                {
                    // success starts true and the handler's Execute may change it. A true result,
                    // including when no handler exists, shows IDS_CANNOTCONVERTWORKSITEDOCUMENT; a
                    // false result calls OnPostActionConvert.
                    bool success = true;
                    IWSBaseInterface fileConversionObject = GetFileConversionHandler();
                    if (null != fileConversionObject)
                    {
                        fileConversionObject.Execute(ref success);
                    }
                    CancelDefault = true;
                    if (success)
                    {
                        System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CANNOTCONVERTWORKSITEDOCUMENT,
                                                             Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        this._applicationHelper.OnPostActionConvert();
                    }
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CANNOTCONVERTWORKSITEDOCUMENT,
                                                     Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The object is cast to IWSBaseInterface, giving null if it does not implement it, and
        /// handed to the extensibility object's pre-execution notification.
        /// </summary>
        internal virtual void FirePreCommandExecute(object baseObject)
        {
            IWSBaseInterface iBase = baseObject as IWSBaseInterface;
            Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility wsEx = this.GetWSExtensibility();
            wsEx.FireCommandPreExecution(iBase);
            baseObject = iBase;
        }

        /// <summary>
        /// Cancel, taken from the handler's Execute, picks between the post-cancel and post-OK
        /// notifications, so exactly one of them fires per call.
        /// </summary>
        internal virtual void FirePostCommandExecute(bool Cancel, object baseObject)
        {
            IWSBaseInterface iBase = baseObject as IWSBaseInterface;
            Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility wsEx = this.GetWSExtensibility();
            if (Cancel)
                wsEx.FireCommandPostOnCancel(iBase);
            else
                wsEx.FireCommandPostOnOK(iBase);
            baseObject = iBase;
        }

        /// <summary>
        /// On the first call, _wsRefreshHandler is created from the "OnRefreshWSObject" registered
        /// event and then reused. A missing event or an object that is not IWSFileHandler returns
        /// quietly, and the next call tries again.
        /// </summary>
        internal virtual void OnRefreshWSObject(string strMoniker)
        {
            try
            {
                if (null == this._wsRefreshHandler)
                {
                    IWSEvent evt = _wsEvents.ItemByWorkSiteId("OnRefreshWSObject");
                    if (evt == null)
                    {
                        return;
                    }
                    object objectCreatedFromRegistry = _miscUtils.CreateInstance(evt.AssemblyName, evt.OnAction, false);
                    if (objectCreatedFromRegistry is IWSFileHandler)
                    {
                        this._wsRefreshHandler = objectCreatedFromRegistry as IWSFileHandler;
                    }
                    if (null == this._wsRefreshHandler)
                    {
                        return;
                    }
                }
                if (null != this._wsRefreshHandler)
                {
                    // State is pushed into the cached handler on every call, so mode, cache,
                    // options and window handle reflect the current moment rather than the time it
                    // was created.
                    this._wsRefreshHandler.ApplicationMode = _enumApplicationMode;
                    this._wsRefreshHandler.ApplicationObject = this.applicationObject;
                    this._wsRefreshHandler.WSCache = this.g_GlobalCache;
                    this._wsRefreshHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    this._wsRefreshHandler.ApplicationMode = _enumApplicationMode;
                    this._wsRefreshHandler.WSOptions = this._wsOptions;


                    // The moniker is wrapped as a WSFile with no Office object attached; the
                    // handler receives only the name.
                    WSFile oFile = new WSFile();
                    oFile.FullName = strMoniker;
                    oFile.Object = null;
                    this._wsRefreshHandler.ActiveFile = (IWSFile)oFile;

                    this._wsRefreshHandler.StatusChanged = false;

                    // Execute's return value is not used; cancel only selects which post
                    // notification fires, and the handler's cache is not merged back.
                    bool cancel = false;
                    FirePreCommandExecute(this._wsRefreshHandler);
                    bool handled = this._wsRefreshHandler.Execute(ref cancel);
                    FirePostCommandExecute(cancel, this._wsRefreshHandler);
                    // For file handlers, do not bother about updating global cache
                }
            }
            catch (Exception ex)
            {
                // Refresh failures are only logged as fatal, with no message box, unlike
                // OnOpenDocument.
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
        }

        /// <summary>
        /// Returns the caption a lazily created and cached "OnWSOpenDocument" file handler produces
        /// for the file. An empty string is returned when no handler is registered, when the object
        /// is not IWSFileHandler, when checkActiveFile finds no open document, when the handler
        /// leaves StatusChanged false, or after an exception.
        /// </summary>
        internal virtual string OnOpenDocument(string fileName, object oFile, bool checkActiveFile)
        {
            try
            {
                // Internal helper function
                if (null == this._wsFileCaptionHandler)
                {
                    IWSEvent evt = _wsEvents.ItemByWorkSiteId("OnWSOpenDocument");
                    if (evt == null)
                    {
                        // there will be no handler for OnOpenDocument
                        return string.Empty;
                    }
                    object objectCreatedFromRegistry = _miscUtils.CreateInstance(evt.AssemblyName, evt.OnAction, false);
                    if (objectCreatedFromRegistry is IWSFileHandler)
                    {
                        this._wsFileCaptionHandler = objectCreatedFromRegistry as IWSFileHandler;
                    }
                    if (null == this._wsFileCaptionHandler)
                    {
                        return string.Empty;
                    }
                }
                if (null != this._wsFileCaptionHandler)
                {
                    // With checkActiveFile false, the handler runs even when no document is open,
                    // so callers can ask for a caption before the document window exists.
                    if (checkActiveFile && (_applicationHelper.GetDocumentCount(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) == 0))
                    {
                        return string.Empty;
                    }
                    this._wsFileCaptionHandler.ApplicationMode = _enumApplicationMode;
                    this._wsFileCaptionHandler.ApplicationObject = this.applicationObject;
                    this._wsFileCaptionHandler.WSCache = this.g_GlobalCache;
                    this._wsFileCaptionHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    this._wsFileCaptionHandler.ApplicationMode = _enumApplicationMode;
                    this._wsFileCaptionHandler.WSOptions = this._wsOptions;

                    WSFile oFile2 = new WSFile();
                    oFile2.FullName = fileName;
                    // Unlike the refresh path, the caller's Office document object is attached, so
                    // the handler can work with the live document as well as its name.
                    oFile2.Object = oFile;
                    this._wsFileCaptionHandler.ActiveFile = (IWSFile)oFile2;

                    this._wsFileCaptionHandler.StatusChanged = false;

                    bool cancel = false;
                    FirePreCommandExecute(this._wsFileCaptionHandler);
                    bool handled = this._wsFileCaptionHandler.Execute(ref cancel);
                    FirePostCommandExecute(cancel, this._wsFileCaptionHandler);
                    // The caption counts only when the handler set StatusChanged during this
                    // Execute. The flag is cleared again before returning so it does not carry
                    // into the next call.
                    if (true == this._wsFileCaptionHandler.StatusChanged)
                    {
                        this._wsFileCaptionHandler.StatusChanged = false;
                        return this._wsFileCaptionHandler.Caption;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                // The error text has %1 replaced by the file name being opened, and the full stack
                // trace is shown alongside the exception type and message.
                string errMessage = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCOPEN.Replace("%1", fileName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return string.Empty;
        }

        #endregion Interop
    }
}

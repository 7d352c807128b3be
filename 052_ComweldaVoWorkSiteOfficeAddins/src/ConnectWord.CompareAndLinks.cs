/*
 * Compares, merges and links documents inside Word for the add-in class, using the Word
 * application object in m_wdApp. Each method checks its input, looks up the target documents or
 * the file on disk, and then calls Word interop on the active document or selection. The compare
 * and merge paths first raise FireMergeDocuments on the object returned by
 * _wsCmdMgr.GetWSExtensibility() with an operation code, and a listener can cancel there before
 * Word is touched. Failures are logged through LogHelper and shown in a WSMessageBox inside an
 * EnableThemingInScope block. A COM error equal to ERR_COMMAND_FAILED is shown as a
 * missing-converter message instead. The shared state is m_wdApp, _wsCmdMgr, _fileUtil and the
 * class-level missing value that the later methods pass for optional COM parameters.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Com.Jaldenex.WorkSite;
using Com.Jaldenex.Worksite.IManExProfile;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using System.IO;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Finds the original and revised documents named in options, raises the merge event with
        /// the compare operation, and runs Word's CompareDocuments on the pair. It returns false
        /// when a listener cancels or when either document cannot be found. Each document is either
        /// taken from the documents already open in Word or opened from its path.
        /// </summary>
        internal virtual Boolean CompareDocument(ICompareWSOptions options)
        {
            try
            {
                // Boxed into object because Documents.Open takes every parameter by ref as object.
                // The value is read before the application option is set to false below, and it is
                // passed as the ConfirmConversions argument of both Open calls.
                object oldConfirmConversions = (object)m_wdApp.Options.ConfirmConversions;
                m_wdApp.Options.ConfirmConversions = false;
                // The original's ReadOnly flag goes into the third Open parameter. The revised
                // document gets its own flag later, so each file opens with its own read-only
                // setting.
                object originalReadOnlyOption = Convert.ChangeType(options.OriginalDocument.ReadOnly, typeof(Object));
                // This boxed false is passed in the fourteenth Open position, which is Word's
                // DocumentDirection parameter.
                object documentDirection = Convert.ChangeType(false, typeof(Object));
                object addToRecentFiles = false;
                // Type.Missing makes interop use Word's default for every optional Open parameter
                // that is not set explicitly.
                object missing = Type.Missing;
                Microsoft.Office.Interop.Word.Document originalWordDocument = null;
                string docName = options.OriginalDocument.FullName;
                // A name with this prefix refers to a document that is already open. The text
                // after the 10 characters of ":InMemory:" is matched against open documents
                // instead of being opened from disk.
                string indicator = ":InMemory:";
                object fileName = null;

                // Example: ":InMemory:C:\Temp\Draft.docx" is reduced to "C:\Temp\Draft.docx". The
                // first open document whose FullName gives 0 from string.CompareTo is used; that
                // comparison depends on the current culture and on letter case. If nothing
                // matches, originalWordDocument stays null.
                if (docName.StartsWith(indicator))
                {
                    foreach (Microsoft.Office.Interop.Word.Document doc in m_wdApp.Documents)
                    {
                        string tmpDocName = docName.Remove(0, indicator.Length);
                        if (doc.FullName.CompareTo(tmpDocName) == 0)
                        {
                            originalWordDocument = doc;
                            break;
                        }
                    }
                }
                else
                {
                    // A name without the prefix is opened from disk. The ref arguments fill Open's
                    // parameters by position: file, conversion confirmation, read-only,
                    // add-to-recent-files false, and defaults for the rest except
                    // DocumentDirection.
                    fileName = options.OriginalDocument.FullName;
                    originalWordDocument = m_wdApp.Documents.Open(
                                        ref fileName,
                                        ref oldConfirmConversions,
                                        ref originalReadOnlyOption,
                                        ref addToRecentFiles,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref documentDirection,
                                        ref missing,
                                        ref missing);
                }

                // docName and fileName are reused for the revised document, which is resolved with
                // the same prefix lookup or Open call as the original.
                docName = options.RevisedDocument.FullName;
                object revisedReadOnlyOption = Convert.ChangeType(options.RevisedDocument.ReadOnly, typeof(Object));
                Microsoft.Office.Interop.Word.Document revisedWordDocument = null;
                if (docName.StartsWith(indicator))
                {

                    foreach (Microsoft.Office.Interop.Word.Document doc in m_wdApp.Documents)
                    {
                        string tmpDocName = docName.Remove(0, indicator.Length);
                        if (doc.FullName.CompareTo(tmpDocName) == 0)
                        {
                            revisedWordDocument = doc;
                            break;
                        }
                    }
                }
                else
                {
                    fileName = options.RevisedDocument.FullName;
                    revisedWordDocument = m_wdApp.Documents.Open(
                                        ref fileName,
                                        ref oldConfirmConversions,
                                        ref revisedReadOnlyOption,
                                        ref addToRecentFiles,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref documentDirection,
                                        ref missing,
                                        ref missing);
                }
                // The same operation code is used by CompareMergeDocument for
                // EnumAttemptFileOperation.COMPARE, so listeners cannot tell the two call paths
                // apart by this code alone.
                int operation = (int)FmtExEventOperationType.FmtExEventOperation_Compare;
                Boolean shouldCancel = false;
                // Listeners receive the original Word document and only the path of the revised
                // document. This event runs before the null check below, so a listener can receive
                // null when an in-memory name matched no open document. Setting shouldCancel makes
                // the method return false before anything is compared.
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments(originalWordDocument, options.RevisedDocument.FullName, operation, ref shouldCancel);
                if (shouldCancel)
                    return false;
                // When the revised document is missing, the message names the revised document.
                // Otherwise it names the original. If both are missing, only the revised one is
                // reported. The text is a prefix resource, then the document name, then the
                // ERROR_DOC_COMPARE_NOTFOUND suffix.
                if (revisedWordDocument == null || originalWordDocument == null)
                {
                    string strException = (revisedWordDocument == null) ? LocalizableResources.ERROR_DOC_COMPARE_REVISED + options.RevisedDocument.Name : LocalizableResources.ERROR_DOC_COMPARE_OR + options.OriginalDocument.Name;
                            strException += LocalizableResources.ERROR_DOC_COMPARE_NOTFOUND;
                    System.Windows.Forms.MessageBox.Show(strException,
                                                         LocalizableResources._WORKSITE,
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return false;
                }
                // The options are forwarded by position to Application.CompareDocuments:
                // destination, granularity, the comparison flags, the revised author, and whether
                // to ignore all comparison warnings.
                Microsoft.Office.Interop.Word.Document tempWordDoc = m_wdApp.CompareDocuments(originalWordDocument,
                                                                                         revisedWordDocument,
                                                                                          options.destination,
                                                                                          options.GranularityLevel,
                                                                                          options.CompareFormatting,
                                                                                          options.CompareCaseChanges,
                                                                                          options.CompareWhiteSpace,
                                                                                          options.CompareTables,
                                                                                          options.CompareHeaders,
                                                                                          options.CompareFootnotes,
                                                                                          options.CompareFields,
                                                                                          options.CompareFields,
                                                                                          options.CompareComments,
                                                                                          options.CompareMoves,
                                                                                          options.RevisedAuthor,
                                                                                          options.ignoreAllComparisonWarnings);
            }
            catch (Exception exc)
            {
                // Any failure from lookup, opening or comparing is logged with full details. The
                // dialog text comes from ERROR_DOCCOMPARE with %1 replaced by the revised
                // document's path.
                LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                string exceptionTemplate = LocalizableResources.ERROR_DOCCOMPARE.Replace("%1", options.RevisedDocument.FullName);
                using( new EnableThemingInScope( true ) )
                {
                    WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace( exc ) );
                }
            }
            // The cancel and not-found returns above leave before this line. It is reached after a
            // finished comparison and after a caught exception.
            m_wdApp.ScreenUpdating = true;
            return true;
            }
            /// <summary>
            /// Merges or compares the file at wsFile.FullName into Word's active document, as
            /// chosen by enumAttemptFileOperation. It returns true only when the chosen Word call
            /// and the view reset finish without an exception.
            /// </summary>
            internal virtual Boolean CompareMergeDocument(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
                
                // A null file, null path or empty path returns false with no message. A path that
                // is not on disk shows IDB_FILE_NOT_EXIST with %1 replaced by the path.
                if (wsFile == null || wsFile.FullName == null || wsFile.FullName.Length == 0)
                    return false;

                if (!System.IO.File.Exists(wsFile.FullName))
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.IDB_FILE_NOT_EXIST.Replace("%1", wsFile.FullName),
                                                         LocalizableResources._WORKSITE,
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }

                Microsoft.Office.Interop.Word._Document wdDoc = null;
                Boolean bReturn = false;
                try
                {
                    // The active document is both the merge or compare target and the document
                    // handed to the extensibility event.
                    wdDoc = m_wdApp.ActiveDocument;

                    // The three merge targets are boxed for the ref parameters of Merge.
                    // WDCOMPAREDOC uses the selected target held in oWdCompleteMergeTarget,
                    // MergeCurrentDoc uses the current one and MergeNewDocument uses a new one.
                    object oWdCompleteMergeTarget = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetSelected;
                    object oWdMergeTrgetCurrent = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetCurrent;
                    object oWdMergeTargetNew = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetNew;
                    object oDetectFormatChanges = true;
                    object oUseFormattingFrom = false;
                    // Formatting is taken from a prompt, so Word asks the user which document's
                    // formatting to keep.
                    object wdFormatTarget = Microsoft.Office.Interop.Word.WdUseFormattingFrom.wdFormattingFromPrompt;
                    Boolean shouldCancel = false;
                    int operation = 0;
                    // Each handled enum value maps to its own extensibility operation code. Any
                    // other value leaves operation at 0. In that case no Merge or Compare call
                    // below runs, yet the view reset still runs and the method returns true.
                    switch (enumAttemptFileOperation)
                    {
                        case EnumAttemptFileOperation.WDCOMPAREDOC:
                            operation = (int)FmtExEventOperationType.FmtExEventOperation_CompareDocuments;
                            break;
                        case EnumAttemptFileOperation.MergeCurrentDoc:
                            operation = (int)FmtExEventOperationType.FmtExEventOperation_MergeCurrent;
                            break;
                        case EnumAttemptFileOperation.MergeNewDocument:
                            operation = (int)FmtExEventOperationType.FmtExEventOperation_MergeNew;
                            break;
                        case EnumAttemptFileOperation.COMPARE:
                            operation = (int)FmtExEventOperationType.FmtExEventOperation_Compare;
                            break;

                    }
                    // Raised before any change to the document, so a listener that sets
                    // shouldCancel stops the operation and the method returns false.
                    // ScreenUpdating is not touched on that path.
                    _wsCmdMgr.GetWSExtensibility().FireMergeDocuments(wdDoc, wsFile.FullName, operation, ref shouldCancel);
                    if (shouldCancel)
                        return false;
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.WDCOMPAREDOC)
                    {
                        // Merge's ref arguments fill, by position, the merge target, format-change
                        // detection set to true, the wdFormatTarget prompt value, and then the
                        // false held in oUseFormattingFrom.
                        wdDoc.Merge(wsFile.FullName, ref oWdCompleteMergeTarget, ref oDetectFormatChanges, ref wdFormatTarget, ref oUseFormattingFrom);
                    }
                    else if (enumAttemptFileOperation == EnumAttemptFileOperation.MergeCurrentDoc)
                    {
                        wdDoc.Merge(wsFile.FullName, ref oWdMergeTrgetCurrent, ref oDetectFormatChanges, ref wdFormatTarget, ref oUseFormattingFrom);
                    }
                    else if (enumAttemptFileOperation == EnumAttemptFileOperation.MergeNewDocument)
                    {
                        wdDoc.Merge(wsFile.FullName, ref oWdMergeTargetNew, ref oDetectFormatChanges, ref wdFormatTarget, ref oUseFormattingFrom);

                    }
                    else if (enumAttemptFileOperation == EnumAttemptFileOperation.COMPARE)
                    {

                        // COMPARE calls Document.Compare and not Merge. Its arguments by position
                        // are the author as missing, the new-document target, format detection
                        // true, oWdViewType false and oUseFormattingFrom false, then two defaults.
                        object oWdViewType = false;

                        wdDoc.Compare(wsFile.FullName, ref missing, ref oWdMergeTargetNew, ref oDetectFormatChanges, ref oWdViewType, ref oUseFormattingFrom, ref missing, ref missing);
                    }


                    // After any of the branches, the active window is set to show no source
                    // documents, so the merge or compare result is shown without the source panes.
                    wdDoc.Application.ActiveWindow.ShowSourceDocuments = Microsoft.Office.Interop.Word.WdShowSourceDocuments.wdShowSourceDocumentsNone;
                    // Set only after every Word call above has finished, so an exception leaves
                    // the result false.
                    bReturn = true;
                }
                catch (Exception exc)
                {
                    LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                    string exceptionTemplate = LocalizableResources.ERROR_DOCCOMPARE.Replace("%1", wsFile.FullName);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
                // Runs after success and after a caught exception, but not after the cancel return
                // above.
                m_wdApp.ScreenUpdating = true;
                return bReturn;
            }


            /// <summary>
            /// For INSERTLINK, inserts a linked OLE object for the file at the current selection of
            /// the active window. Other operation values do nothing. Errors are reported and not
            /// rethrown.
            /// </summary>
            internal virtual void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
                
                // Returns without a message when no file is given or when Word has no open
                // document.
                if (wsFile == null)
                    return;

                if (m_wdApp.Documents.Count == 0)
                    return;

                // File.Exists returns false for a null, empty or absent path, so such a file is
                // skipped silently.
                if (System.IO.File.Exists(wsFile.FullName))
                {
                    try
                    {
                        switch (enumAttemptFileOperation)
                        {
                           
                            case EnumAttemptFileOperation.INSERTLINK:
                                {
                                    // Linked objects are added only when
                                    // _fileUtil.IsWorkSiteDocument accepts the active document's
                                    // path. Otherwise the user sees
                                    // IDS_OLELINKSONLYINWELDAVODOCUMENTS and nothing is inserted.
                                    if (!_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                                    {
                                        System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE,
                                                                             System.Windows.Forms.MessageBoxButtons.OK, 
                                                                             System.Windows.Forms.MessageBoxIcon.Asterisk);
                                        return;
                                    }

                                    object fileName = wsFile.FullName;
                                    object linkToFile = true;
                                    object saveWithDocument = false;

                                    // By position, the class type is missing, then the file name,
                                    // link-to-file true, and the false held in saveWithDocument in
                                    // Word's DisplayAsIcon slot. The icon and range arguments use
                                    // defaults, so the object goes at the selection.
                                    m_wdApp.ActiveWindow.Selection.InlineShapes.AddOLEObject(
                                        ref missing, ref fileName,
                                        ref linkToFile, ref saveWithDocument, 
                                        ref missing, ref missing, ref missing, ref missing);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    catch (COMException exc)
                    {
                        //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                        if (exc.ErrorCode == ERR_COMMAND_FAILED)
                        {
                            // An error code matching ERR_COMMAND_FAILED shows only the
                            // missing-converter message and is not logged. The two characters
                            // backslash and r in the resource text are turned into line breaks
                            // first.
                            string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                            System.Windows.Forms.MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            // Any other COM error is logged and shown using ERROR_INSERTLINK, with
                            // %1 replaced by the file path.
                            LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                            using (new EnableThemingInScope(true))
                            {
                                string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        // Exceptions that are not COMException get the same logging and the same
                        // ERROR_INSERTLINK dialog.
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }
                }
            }

            /// <summary>
            /// Applies the same guards as InsertLink: no file, no open document or no file on disk
            /// returns at once. Errors in the guarded block are logged and shown, except that
            /// ERR_COMMAND_FAILED shows the missing-converter message.
            /// </summary>
            internal virtual void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
               
            if (wsFile == null)
                return;

            if (m_wdApp.Documents.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException exc)
                {
                    //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                    if (exc.ErrorCode == ERR_COMMAND_FAILED)
                    {
                        // Same converter message handling as InsertLink, with the literal
                        // backslash-r pairs turned into line breaks.
                        string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                        System.Windows.Forms.MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            // Unlike the insert methods, the dialog title here is the exception
                            // type name and the body is its message, with no localized template.
                            WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }

                }
                catch (Exception exc)
                {
                    LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
                
            }
        }
            /// <summary>
            /// Uses the same guards and error reporting as EditLinks for the given file and
            /// operation value.
            /// </summary>
            internal virtual void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
               
            if (wsFile == null)
                return;

            if (m_wdApp.Documents.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException exc)
                {
                    //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                    if (exc.ErrorCode == ERR_COMMAND_FAILED)
                    {
                        string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }

                }
                catch (Exception exc)
                {
                    LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
                
            }
        }
            /// <summary>
            /// Uses the same guards and error reporting as EditLinks for the given file and
            /// operation value.
            /// </summary>
            internal virtual void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
            if (wsFile == null)
                return;

            if (m_wdApp.Documents.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException exc)
                {
                    //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                    if (exc.ErrorCode == ERR_COMMAND_FAILED)
                    {
                        string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }

                }
                catch (Exception exc)
                {
                    LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
                
            }
        }
            /// <summary>
            /// For INSERTHYPERLINK, adds a hyperlink at the current selection that points at
            /// wsFile.ParentName. Where the link text and the file name go depends on the kind of
            /// selection.
            /// </summary>
            internal virtual void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
               
                if (wsFile == null)
                    return;

                if (m_wdApp.Documents.Count == 0)
                    return;

                // This gate checks ParentName, not the file on disk. An empty ParentName returns
                // silently.
                if (wsFile.ParentName.Length > 0)
                {
                    try
                    {
                        switch (enumAttemptFileOperation)
                        {

                            case EnumAttemptFileOperation.INSERTHYPERLINK:
                                {

                                    // The selection's range is the anchor. Its text becomes the
                                    // visible link text unless TextToDisplay is set below.
                                    Microsoft.Office.Interop.Word.Range selRange = m_wdApp.Application.Selection.Range;
                                    Object subAddress = wsFile.ParentName;
                                    Object screenTip = wsFile.Name;
                                    // No selection, normal text and an insertion point take the
                                    // first branch. Every other selection type takes the second
                                    // branch.
                                    if (m_wdApp.Selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdNoSelection ||
                                        m_wdApp.Selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionNormal ||
                                        m_wdApp.Selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionIP)
                                    {
                                        // Hyperlinks.Add takes arguments by position: Address is
                                        // ParentName and ScreenTip is the file name. A non-empty
                                        // RootFolderName then replaces the display text. Example:
                                        // RootFolderName "Matters" makes the link read "Matters".
                                        Microsoft.Office.Interop.Word.Hyperlink hyperlink = m_wdApp.ActiveDocument
                                            .Hyperlinks.Add(selRange, ref subAddress, ref missing, ref screenTip, ref missing, ref missing);
                                        if (wsFile.RootFolderName.Length > 0)
                                            hyperlink.TextToDisplay = wsFile.RootFolderName;
                                    }
                                    else
                                    {
                                        // Here the file name lands in the SubAddress position, no
                                        // screen tip is given, and the display text stays as Word
                                        // sets it.
                                        m_wdApp.ActiveDocument.Hyperlinks.Add(selRange, ref subAddress, ref screenTip, ref missing, ref missing, ref missing);
                                    }

                                }
                                break;
                            default:
                                break;
                        }		// end of the switch statement
                    }
                    catch (COMException exc)
                    {
                        //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                        if (exc.ErrorCode == ERR_COMMAND_FAILED)
                        {
                            // Same missing-converter handling as the other insert methods. Other
                            // errors below use ERROR_INSERTLINK with the file path.
                            string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                            MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                            using (new EnableThemingInScope(true))
                            {
                                string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }
                }
                
            }

            /// <summary>
            /// For INSERTLINKASICON, inserts a linked OLE object shown as an icon at the selection,
            /// with an icon and a label worked out from the file.
            /// </summary>
            internal virtual void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
               
                if (wsFile == null)
                    return;

                if (m_wdApp.Documents.Count == 0)
                    return;

                if (System.IO.File.Exists(wsFile.FullName))
                {
                    try
                    {
                        switch (enumAttemptFileOperation)
                        {
                            case EnumAttemptFileOperation.INSERTLINKASICON:
                                {
                                    // Unlike InsertLink, a document that is not a WorkSite
                                    // document makes this return with no message.
                                    if (!_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                                        return;

                                    object fileName = wsFile.FullName;
                                    object linkToFile = true;
                                    object displayIcon = true;

                                    LinkHelper l = new LinkHelperClass();
                                    string iconFilePath;
                                    int iconIndex;
                                    // LinkHelper.GetIconFilePath supplies the icon file and the
                                    // index within it. Both are boxed for the ref parameters of
                                    // AddOLEObject.
                                    l.GetIconFilePath(wsFile.FullName, out iconFilePath, out iconIndex);
                                    object IconPath = iconFilePath;
                                    object IconIndex = iconIndex;
                                    object defaultDescriptionName = null;
                                    // When DefaultDescription is empty or whitespace, the label is
                                    // built from the path. Example: "C:\cache\owner\Folder_7.lnk"
                                    // gives segment "owner" before the last one and "Folder"
                                    // before the first underscore of the last one, so the label is
                                    // "owner,Folder".
                                    if (String.IsNullOrWhiteSpace(wsFile.DefaultDescription))
                                    {
                                        try
                                        {
                                            String[] splitStringFileName = wsFile.FullName.Split(Convert.ToChar("\\"));
                                            // A path with no backslash has upper bound 0.
                                            // GetValue(-1) then throws, the catch below shows an
                                            // error, and the label stays null.
                                            String userName = (String)splitStringFileName.GetValue(splitStringFileName.GetUpperBound(0) - 1);
                                            String showFolderFileName = (String)splitStringFileName.GetValue(splitStringFileName.GetUpperBound(0));
                                            String[] showFolderFileData = showFolderFileName.Split(Convert.ToChar("_"));
                                            String folderName = (String)showFolderFileData.GetValue(showFolderFileData.GetLowerBound(0));
                                            defaultDescriptionName = userName + "," + folderName;
                                        }
                                        catch (Exception exc)
                                        {
                                            // This error is shown but not logged, and execution
                                            // goes on. AddOLEObject still runs, with a null label.
                                            string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                            using (new EnableThemingInScope(true))
                                            {
                                                WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        defaultDescriptionName = wsFile.DefaultDescription;
                                    }
                                    // By position: link-to-file true, display-as-icon true, the
                                    // icon file, the icon index and the label. The range argument
                                    // uses the default, so the object goes at the selection.
                                    m_wdApp.ActiveWindow.Selection.InlineShapes.AddOLEObject(
                                        ref missing, ref fileName,
                                        ref linkToFile, ref displayIcon,
                                        ref IconPath, ref IconIndex, ref defaultDescriptionName, ref missing);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    catch (COMException exc)
                    {
                        //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                        if (exc.ErrorCode == ERR_COMMAND_FAILED)
                        {
                            // Same missing-converter handling. Other COM errors and general
                            // exceptions are logged and shown with ERROR_INSERTLINK.
                            string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                            MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                            using (new EnableThemingInScope(true))
                            {
                                string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            string exceptionTemplate = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }
                }
                
            }


            /// <summary>
            /// Inserts the file's content at the selection for INSERTFILE, or adds an IncludeText
            /// field that points at the file for INSERTLINK. Any other operation value matches no
            /// case and does nothing.
            /// </summary>
            internal virtual void InsertFile(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
                
                if (wsFile == null)
                    return;

                if (m_wdApp.Documents.Count == 0)
                    return;

                // Read once before the switch. It is written back after the INSERTFILE call and in
                // both catch blocks, because an exception from InsertFile skips the normal
                // write-back.
                bool oldConfirmConversions = m_wdApp.Options.ConfirmConversions;

                if (System.IO.File.Exists(wsFile.FullName))
                {
                    try
                    {
                        switch (enumAttemptFileOperation)
                        {
                            case EnumAttemptFileOperation.INSERTFILE:
                                {
                                    object linkToFile = true;
                                    // Selection.InsertFile takes arguments by position, so the
                                    // true held in linkToFile lands in Word's ConfirmConversions
                                    // parameter. Range, Link and Attachment use defaults.
                                    m_wdApp.Selection.InsertFile(wsFile.FullName, ref missing, ref linkToFile, ref missing, ref missing);
                                    m_wdApp.Options.ConfirmConversions = oldConfirmConversions;
                                    // Checked again after the insert. Only a file that still
                                    // exists and that _fileUtil reports as read-only is cleaned
                                    // up.
                                    if (System.IO.File.Exists(wsFile.FullName) && _fileUtil.IsReadOnly(wsFile.FullName))
                                    {
                                        // The attribute is set to Normal first because File.Delete
                                        // throws UnauthorizedAccessException on a read-only file.
                                        System.IO.File.SetAttributes(wsFile.FullName, FileAttributes.Normal);
                                        System.IO.File.Delete(wsFile.FullName);
                                        // After the file is deleted, a profile object is loaded
                                        // from the same path and Delink(true) is called on it.
                                        ExProfileClass exProfile = new ExProfileClass();
                                        exProfile.LoadFromFile(wsFile.FullName, false);
                                        exProfile.Delink(true);
                                    }
                                }
                                break;
                            case EnumAttemptFileOperation.INSERTLINK:
                                {
                                    // Same WorkSite-document check as InsertLink, with the same
                                    // message and early return.
                                    if (!_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                                    {
                                        System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE,
                                                                             System.Windows.Forms.MessageBoxButtons.OK,
                                                                             System.Windows.Forms.MessageBoxIcon.Asterisk);
                                        return;
                                    }
                                    // Marks the file so that it is not checked in while the
                                    // include field points to it, and clears the mark afterwards,
                                    // also when adding the field throws.
                                    _fileUtil.SetShouldNotBeCheckedIn(wsFile.FullName);
                                    try
                                    {
                                        Microsoft.Office.Interop.Word.Range selRange = m_wdApp.Application.Selection.Range;
                                        Object fieldType = Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludeText;
                                        // The IncludeText field is added at the selection with no
                                        // field text. Its source is then set through
                                        // LinkFormat.SourceFullName to the file path.
                                        Microsoft.Office.Interop.Word.Field includeDocField = m_wdApp.ActiveDocument.Fields.Add(selRange, ref fieldType, ref missing, ref missing);
                                        includeDocField.LinkFormat.SourceFullName = wsFile.FullName;
                                    }
                                    finally
                                    {
                                        _fileUtil.UnsetShouldNotBeCheckedIn(wsFile.FullName);
                                    }
                                }
                                break;
                        }		// end of the switch statement
                    }
                    catch (COMException exc)
                    {
                        // Restores the option here because an exception from InsertFile means the
                        // write-back inside the switch never ran.
                        m_wdApp.Options.ConfirmConversions = oldConfirmConversions;
                        //Check if the conversion is not supported by the program - if so then show appropriate message else show error message box
                        if (exc.ErrorCode == ERR_COMMAND_FAILED)
                        {
                            string errorMessage = LocalizableResources.IDS_MISSING_CONVERTER;
                            MessageBox.Show(errorMessage.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else if (exc.ErrorCode == -2146822496)
                        {
                            // A second specific COM error code shows IDS_INVALID_CONTENT filled
                            // through String.Format with just the file name. Example:
                            // "C:\x\Brief.docx" gives "Brief.docx".
                            string errorMessage = LocalizableResources.IDS_INVALID_CONTENT;
                            MessageBox.Show(String.Format(errorMessage, Path.GetFileName(wsFile.FullName.ToString())), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            // Any remaining COM error is logged and shown using ERROR_INSERTFILE,
                            // with %1 replaced by the full path.
                            LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                            using (new EnableThemingInScope(true))
                            {
                                string exceptionTemplate = LocalizableResources.ERROR_INSERTFILE.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        // The same restore as for COM errors, followed by logging and the
                        // ERROR_INSERTFILE dialog.
                        m_wdApp.Options.ConfirmConversions = oldConfirmConversions;
                        LogHelper.PublishException(ExceptionType.MESSAGE_AND_EXCEPTION_DETAILS, exc);
                        using (new EnableThemingInScope(true))
                        {
                            string exceptionTemplate = LocalizableResources.ERROR_INSERTFILE.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(exceptionTemplate, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                        }
                    }
                }

            }
        }
}

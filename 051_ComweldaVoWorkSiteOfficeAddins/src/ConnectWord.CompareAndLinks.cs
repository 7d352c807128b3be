/*
 * Runs Word compare, merge and link commands for WorkSite files inside the ConnectWord add-in,
 * driving Word through m_wdApp. The two-document compare and combine paths resolve each side to a
 * document already open in Word, when its name carries an in-memory prefix, or else to a file
 * opened with Documents.Open. They then let the extensibility layer from _wsCmdMgr cancel before
 * Word is called. The single-file path maps the requested operation to a merge target and a
 * setting code, raises the same extensibility event, and merges or compares into the active
 * document. The link paths insert linked OLE objects, icon links or hyperlinks at the active
 * window's selection, and each path catches failures, logs them through LogHelper and shows a
 * message.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteAddinInterfaces.Util;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord: DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// combines differences 
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        internal virtual bool CombineDocument(ICompareWSOptions options)
        {
            // Everything from opening the documents to the merge runs in one try, so a failure in
            // either Open call or in MergeDocuments is logged and reported by the catch below
            // instead of reaching the caller.
            try
            {
                // Word's current ConfirmConversions setting is boxed and passed to both Open
                // calls, so files that need conversion behave as the user has set Word up; Open
                // takes every argument as ref object, which is why this and the values below are
                // boxed.
                object ConfirmConversion = m_wdApp.Options.ConfirmConversions;
         
                //checking whether attach as readonly is opted 
                //so that Document (Revised) is opened read only for compare
                Microsoft.Office.Interop.Word.Document dwOriginal = null;
                object ReadOnly = Convert.ChangeType(options.OriginalDocument.ReadOnly,typeof(object));
                // This boxed false is passed as the DocumentDirection argument of both Open calls.
                object IsVisible = Convert.ChangeType(false,typeof(object));
                // Passed as AddToRecentFiles so that files opened only for this merge stay out of
                // Word's recent-files list.
                object AddToRecentFiles = false;
               

                String wsTempFilename = options.OriginalDocument.FullName;
                // Names starting with this marker refer to a document already open in Word; the
                // rest of the name is matched against the FullName of each open document instead
                // of being opened from disk.
                String wsInMemory = ":InMemory:";

                // Worked example: :InMemory:C:\Docs\Brief.docx starts with the marker, so the loop
                // strips it to C:\Docs\Brief.docx and takes the first open document whose FullName
                // compares equal; if none matches, dwOriginal stays null.
                if (wsTempFilename.StartsWith(wsInMemory))
                {//get the in memory document
                    foreach (Microsoft.Office.Interop.Word.Document dw in ((Microsoft.Office.Interop.Word._Application)m_wdApp).Documents)
                    {
                        // Removing wsInMemory.Length characters from index 0 drops exactly the
                        // leading marker, which StartsWith has just confirmed is present.
                        String stempPath = wsTempFilename.Remove(0, wsInMemory.Length);
                        // String.CompareTo returns 0 only for equal names; any difference in the
                        // path leaves this document unmatched and the loop moves on.
                        if (((Microsoft.Office.Interop.Word._Document)dw).FullName.CompareTo(stempPath) == 0)
                        {
                            dwOriginal = (Microsoft.Office.Interop.Word.Document)dw;
                            break;
                        }
                    }
                }
                else
                {
                    // The path is boxed into its own object variable because Documents.Open takes
                    // FileName by ref.
                    object wsCheckedOutFileName = options.OriginalDocument.FullName;
                    // Documents.Open both loads the file and returns the Document that becomes the
                    // original side of the merge; named arguments let each ref parameter be
                    // matched by name rather than by position.
                    dwOriginal = m_wdApp.Documents.Open(FileName: ref wsCheckedOutFileName,
                        ConfirmConversions: ref ConfirmConversion,
                        ReadOnly: ref ReadOnly,
                        AddToRecentFiles: ref AddToRecentFiles,
                        PasswordDocument: ref missing,
                        PasswordTemplate: ref missing,
                        Revert: ref missing,
                        WritePasswordDocument: ref missing,
                        WritePasswordTemplate: ref missing,
                        Format: ref missing,
                        Encoding: ref missing,
                        Visible: ref missing,
                        OpenAndRepair: ref missing,
                        DocumentDirection: ref IsVisible,
                        NoEncodingDialog: ref missing,
                        XMLTransform: ref missing);
                }
                
                Microsoft.Office.Interop.Word.Document dwRevised = null;

                // The revised side is resolved the same two ways, reusing wsTempFilename and the
                // marker, whether or not the original side was found.
                wsTempFilename = options.RevisedDocument.FullName;
                if(wsTempFilename.StartsWith(wsInMemory))
                {
                    foreach (Microsoft.Office.Interop.Word.Document dw in ((Microsoft.Office.Interop.Word._Application)m_wdApp).Documents)
                    {
                        String stempPath = wsTempFilename.Remove(0, wsInMemory.Length);
                        if (((Microsoft.Office.Interop.Word._Document)dw).FullName.CompareTo(stempPath) == 0)
                        {
                            dwRevised = (Microsoft.Office.Interop.Word.Document)dw;
                            break;
                        }
                    }
                }
                else
                {
                    object wsRevisedFileName = options.RevisedDocument.FullName;
                    ReadOnly = Convert.ChangeType(options.OriginalDocument.ReadOnly, typeof(object));
                    dwRevised = m_wdApp.Documents.Open(FileName: ref wsRevisedFileName,
                        ConfirmConversions: ref ConfirmConversion,
                        ReadOnly: ref ReadOnly,
                        AddToRecentFiles: ref AddToRecentFiles,
                        PasswordDocument: ref missing,
                        PasswordTemplate: ref missing,
                        Revert: ref missing,
                        WritePasswordDocument: ref missing,
                        WritePasswordTemplate: ref missing,
                        Format: ref missing,
                        Encoding: ref missing,
                        Visible: ref missing,
                        OpenAndRepair: ref missing,
                        DocumentDirection: ref IsVisible,
                        NoEncodingDialog: ref missing,
                        XMLTransform: ref missing);
                }

                // Setting code 4 is the value CompareMergeDocument sends for
                // EnumAttemptFileOperation.COMPARE, so extension handlers see this combine as that
                // kind of operation.
                int settingType = 4;
                bool iscancelled = false;
                // The extensibility event runs before any merge and receives the original
                // document, which may still be null, together with the revised path; a handler
                // that sets iscancelled to true stops the operation.
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments((object)dwOriginal, options.RevisedDocument.FullName, settingType, ref iscancelled);
                if (iscancelled)
                {
                    // This return leaves the try before the ScreenUpdating reset at the end of the
                    // method, and any documents opened above stay open.
                    return false;
                } 

                // MergeDocuments needs both sides; when either lookup found nothing the call is
                // skipped without a message and the method still goes on to return true.
                if (dwOriginal != null && dwRevised != null)
                {
                    ((Microsoft.Office.Interop.Word._Application)m_wdApp).MergeDocuments(dwOriginal, dwRevised, options.destination, options.GranularityLevel,
                        options.CompareFormatting, options.CompareCaseChanges, options.CompareWhiteSpace, options.CompareTables, options.CompareHeaders,
                        options.CompareFootnotes, options.CompareTextboxes, options.CompareFields, options.CompareComments, options.CompareMoves,
                        options.OriginalAuthor, options.RevisedAuthor, options.FormatForm);
                }

            }
            catch (Exception e2)
            {
                // The failure is logged as a warning first, then shown; %1 in the localized text
                // is replaced by the revised document's full name, and the dialog also gets the
                // exception type, message and full stack trace.
                LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                string sMsg = LocalizableResources.ERROR_DOCCOMPARE.Replace("%1", options.RevisedDocument.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(sMsg, e2.GetType().ToString() + System.Environment.NewLine + e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                }
            }
            // Reached after a finished merge, after a skipped merge or after a caught exception;
            // the method returns true on each of these paths.
            m_wdApp.ScreenUpdating = true;
            return true;
        }
        /// <summary>
        /// compare documents both from Attach as and compare command
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        internal virtual bool CompareDocument(ICompareWSOptions options)
        {
            // Runs the same resolve, notify, then call Word sequence as CombineDocument, but ends
            // in CompareDocuments and reports a side that could not be found.
            try
            {
                object ConfirmConversion = m_wdApp.Options.ConfirmConversions;
                object wsCheckedOutFileName = options.OriginalDocument.FullName;
                //checking whether attach as readonly is opted 
                //so that Document (Revised) is opened read only for compare
                object ReadOnly = Convert.ChangeType(options.OriginalDocument.ReadOnly,typeof(object));
                object IsVisible = Convert.ChangeType(false,typeof(object));
                object AddToRecentFiles = false;
                Microsoft.Office.Interop.Word.Document dwOriginal = null;

                String wsTempFilename = options.OriginalDocument.FullName;
                String wsInMemory = ":InMemory:";

                // In-memory names are matched against the documents already open in Word exactly
                // as in CombineDocument; all other names are opened from disk.
                if(wsTempFilename.StartsWith(wsInMemory))
                {//get the in memory document
                    foreach (Microsoft.Office.Interop.Word.Document dw in ((Microsoft.Office.Interop.Word._Application)m_wdApp).Documents)
                    {
                        String stempPath = wsTempFilename.Remove(0, wsInMemory.Length);
                        if (((Microsoft.Office.Interop.Word._Document)dw).FullName.CompareTo(stempPath) == 0)
                        {
                            dwOriginal = (Microsoft.Office.Interop.Word.Document)dw;
                            break;
                        }
                    }
                }
                else
                {
                    wsCheckedOutFileName = options.OriginalDocument.FullName;

                    // The result is cast with as, so a returned object that is not a Document
                    // leaves dwOriginal null, and the null check further down reports it instead
                    // of an exception here.
                    dwOriginal = m_wdApp.Documents.Open(FileName:ref wsCheckedOutFileName , 
                        ConfirmConversions : ref ConfirmConversion,
                        ReadOnly : ref ReadOnly, 
                        AddToRecentFiles: ref AddToRecentFiles,
                        PasswordDocument: ref missing, 
                        PasswordTemplate: ref missing, 
                        Revert :ref missing, 
                        WritePasswordDocument: ref missing,
                        WritePasswordTemplate: ref missing,
                        Format: ref missing, 
                        Encoding: ref missing,
                        Visible: ref missing, 
                        OpenAndRepair: ref missing, 
                        DocumentDirection: ref IsVisible,
                        NoEncodingDialog: ref missing,
                        XMLTransform: ref missing)as Microsoft.Office.Interop.Word.Document;
                }
                
                Microsoft.Office.Interop.Word.Document dwRevised = null;

                wsTempFilename = options.RevisedDocument.FullName;
                if (wsTempFilename.StartsWith(wsInMemory))
                {
                    foreach (Microsoft.Office.Interop.Word.Document dw in ((Microsoft.Office.Interop.Word._Application)m_wdApp).Documents)
                    {
                        String stempPath = wsTempFilename.Remove(0, wsInMemory.Length);
                        if (((Microsoft.Office.Interop.Word._Document)dw).FullName.CompareTo(stempPath) == 0)
                        {
                            dwRevised = (Microsoft.Office.Interop.Word.Document)dw;
                            break;
                        }
                    }
                }
                else
                {
                    object wsRevisedFileName = options.RevisedDocument.FullName;
                    // The revised file is opened with its own ReadOnly flag, reboxed into the same
                    // variable that the original side's Open call used.
                    ReadOnly = Convert.ChangeType(options.RevisedDocument.ReadOnly,typeof(object));

                    dwRevised =  m_wdApp.Documents.Open(FileName: ref wsRevisedFileName , ConfirmConversions : ref ConfirmConversion, ReadOnly : ref ReadOnly , 
                        AddToRecentFiles: ref AddToRecentFiles,
                        PasswordDocument: ref missing, PasswordTemplate: ref missing, Revert :ref missing, WritePasswordDocument: ref missing,
                        WritePasswordTemplate: ref missing, Format: ref missing, Encoding: ref missing,Visible: ref missing , OpenAndRepair: ref missing, 
                        DocumentDirection: ref IsVisible,NoEncodingDialog: ref missing,XMLTransform: ref missing)as Microsoft.Office.Interop.Word.Document;
                }

                // Code 4 is the same value CompareMergeDocument sends for the COMPARE operation.
                int settingType = 4;
                bool iscancelled = false;
                // Extension handlers can stop the compare by setting iscancelled to true; they are
                // notified even when one of the two documents was not found.
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments((object)dwOriginal, options.RevisedDocument.FullName, settingType, ref iscancelled);
                if (iscancelled)
                {
                    return false;
                }

                // When both sides are missing, the revised side is the one reported, because the
                // test checks dwRevised first.
                if (dwRevised == null || dwOriginal == null)
                {
                    // The message is a localized prefix, the missing side's Name rather than its
                    // FullName, then a localized not-found suffix; it is shown as a warning box
                    // and the method returns false.
                    string msg = ((dwRevised == null) ? LocalizableResources.ERROR_DOC_COMPARE_REVISED + options.RevisedDocument.Name : LocalizableResources.ERROR_DOC_COMPARE_OR + options.OriginalDocument.Name);
                    msg += LocalizableResources.ERROR_DOC_COMPARE_NOTFOUND;
                    MessageBox.Show(msg, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                else
                {
                    Microsoft.Office.Interop.Word.Document dwCompare;
                    // Word builds the comparison in the place chosen by options.destination, using
                    // the granularity and the per-element switches from options; only the revised
                    // author is passed, and IgnoreAllComparisonWarnings also comes from options.
                    dwCompare = ((Microsoft.Office.Interop.Word._Application)m_wdApp).CompareDocuments(dwOriginal, dwRevised, options.destination, options.GranularityLevel,
                      options.CompareFormatting, options.CompareCaseChanges, options.CompareWhiteSpace, options.CompareTables, options.CompareHeaders,
                      options.CompareFootnotes, options.CompareTextboxes, options.CompareFields, options.CompareComments, options.CompareMoves,
                      options.RevisedAuthor, options.ignoreAllComparisonWarnings);
                }
            }
            catch (Exception e2)
            {
                // Reported as in CombineDocument: a warning log entry, then a dialog naming the
                // revised document.
                LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                string sMsg = LocalizableResources.ERROR_DOCCOMPARE.Replace("%1", options.RevisedDocument.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(sMsg, e2.GetType().ToString() + System.Environment.NewLine + e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                }
            }
            // Screen updating is switched back on after a compare or a caught exception; the
            // cancel and not-found returns above do not reach this line.
            m_wdApp.ScreenUpdating = true;
            return true;
        }

        /// <summary>
        /// To add Version, CompareAs, Merge 
        /// </summary>
        /// <param name="wsFile"></param>
        /// <param name="enumAttemptFileOperation"></param>
        internal virtual bool CompareMergeDocument(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // A null file or an empty path returns false with no message, while a path that does
            // not exist on disk gets an information box before returning false.
            if (wsFile == null || (wsFile.FullName == null || wsFile.FullName.Length == 0))
            {
                return false;
            }
            else
            {
                if (System.IO.File.Exists(wsFile.FullName) == false)
                {
                    MessageBox.Show(LocalizableResources.IDB_FILE_NOT_EXIST.Replace("%1", wsFile.FullName), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            Microsoft.Office.Interop.Word._Document appCurDocument = null;
            // Declared outside the try so it holds the result for the final return; it stays false
            // unless the try runs to its last line.
            bool successfulUpdate = false;
            try
            {
                appCurDocument = m_wdApp.ActiveDocument as Microsoft.Office.Interop.Word._Document;
                // Each merge target is boxed up front because Document.Merge takes it by ref:
                // Selected is used for VERSIONS, Current for INCORP_DOC, and New for both
                // COMPARE_AS and COMPARE.
                object opMergeDocs = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetSelected;
                object opMergeThisFile = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetCurrent;
                object opCompareAsFile = Microsoft.Office.Interop.Word.WdMergeTarget.wdMergeTargetNew;
                object bDetectFormatChanges = true;
                // bUseFormattingFrom is passed in the last Merge slot, AddToRecentFiles, and in
                // the AddToRecentFiles slot of Compare, so as false it keeps the result out of
                // Word's recent-files list.
                object bUseFormattingFrom = false;
                // wdFormattingFromPrompt makes Word ask the user which document's formatting to
                // keep when the merge runs.
                object useFormattingFrom = Microsoft.Office.Interop.Word.WdUseFormattingFrom.wdFormattingFromPrompt;
                
                //compute for Setting Type for Extensiblity call
                int settingType = 0;
                // The code sent to the extensibility layer is 1 for VERSIONS, 2 for INCORP_DOC, 3
                // for COMPARE_AS, 4 for COMPARE and 0 for any other operation; CompareDocument and
                // CombineDocument send the same 4.
                switch (enumAttemptFileOperation)
                {
                    case EnumAttemptFileOperation.VERSIONS:
                        settingType = 1;
                        break;
                    case EnumAttemptFileOperation.INCORP_DOC:
                        settingType = 2;
                        break;
                    case EnumAttemptFileOperation.COMPARE_AS:
                        settingType = 3;
                        break;
                    case EnumAttemptFileOperation.COMPARE:
                        settingType = 4;
                        break;
                    default:
                        settingType = 0;
                        break;
                }
                // Here successfulUpdate is the cancel flag: a handler that sets it to true makes
                // the method return false before Word is called, and it is set to true for the
                // final return only after the Word call has finished.
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments((object)appCurDocument, wsFile.FullName, settingType, ref successfulUpdate);
                if (successfulUpdate)
                {
                    return false;
                }
               
                // Only these four values act on the document; any other operation goes straight to
                // hiding the source panes, and the method then returns true.
                if (enumAttemptFileOperation == EnumAttemptFileOperation.VERSIONS)
                {   //Version
                    // By position, Merge takes the file name, the merge target, whether to detect
                    // format changes, where formatting comes from, and whether to add to recent
                    // files.
                    appCurDocument.Merge(wsFile.FullName, ref opMergeDocs, ref bDetectFormatChanges, ref useFormattingFrom, ref bUseFormattingFrom);
                }
                else if (enumAttemptFileOperation == EnumAttemptFileOperation.INCORP_DOC)
                {
                    appCurDocument.Merge(wsFile.FullName, ref opMergeThisFile, ref bDetectFormatChanges, ref useFormattingFrom, ref bUseFormattingFrom);
                }
                else if (enumAttemptFileOperation == EnumAttemptFileOperation.COMPARE_AS)
                {
                    appCurDocument.Merge(wsFile.FullName, ref opCompareAsFile, ref bDetectFormatChanges, ref useFormattingFrom, ref bUseFormattingFrom);
                }
                else if (enumAttemptFileOperation == EnumAttemptFileOperation.COMPARE)
                {
                    object optCompWith_ori = false;
                    // Document.Compare takes its arguments by position: file name, author
                    // (missing), target New, detect format changes true, then optCompWith_ori
                    // false in the ignore-all-comparison-warnings slot and bUseFormattingFrom
                    // false in the add-to-recent-files slot, with the last two missing.
                    appCurDocument.Compare(wsFile.FullName, missing, opCompareAsFile/*target*/,
                      bDetectFormatChanges, optCompWith_ori, bUseFormattingFrom, missing, missing);
                }
                // After any branch, the source-document panes are turned off in the active window
                // through the active document's Application, so only the result is shown.
                appCurDocument.Application.ActiveWindow.ShowSourceDocuments = Microsoft.Office.Interop.Word.WdShowSourceDocuments.wdShowSourceDocumentsNone;
                successfulUpdate = true;
            }
            catch (Exception e2)
            {
                LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                // The dialog names wsFile, the file being merged into or compared with the active
                // document.
                string sMsg = LocalizableResources.ERROR_DOCCOMPARE.Replace("%1", wsFile.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(sMsg, e2.GetType().ToString() + System.Environment.NewLine + e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                }
            }
            // Returns true only when the try reached its last line; a caught exception leaves
            // successfulUpdate false.
            m_wdApp.ScreenUpdating = true;
            return successfulUpdate;
        }
        /// <summary>
        /// Insert Link 
        /// </summary>
        /// <param name="wsFile"></param>
        internal virtual void InsertLink(IWSFile wsFile , EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // A null file or no open document returns silently, and a FullName that does not exist
            // as a file also ends the method without any message.
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            if (System.IO.File.Exists(wsFile.FullName) == true)
            {
                try
                {
                    // Only EnumAttemptFileOperation.OLELINK inserts anything; other values pass
                    // through the try with no effect.
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.OLELINK)
                    {
                        // Links are inserted only into an active document whose own path
                        // _fileUtil.IsWorkSiteDocument accepts; otherwise the user gets an
                        // information box and nothing is inserted.
                        if(!_fileUtil.IsWorkSiteDocument(((Microsoft.Office.Interop.Word._Document)m_wdApp.ActiveDocument).FullName))
                        {
                            MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        Object linkToFile = wsFile.FullName;
                        Object displayAsIcon = true;
                        Object linkPreCompare =  false;
                        // AddOLEObject takes ClassType, FileName, LinkToFile, DisplayAsIcon, then
                        // icon file, icon index, icon label and range by position, so the path is
                        // the file, displayAsIcon (true) fills LinkToFile and linkPreCompare
                        // (false) fills DisplayAsIcon: a linked object shown as content at the
                        // selection.
                        m_wdApp.ActiveWindow.Selection.InlineShapes.AddOLEObject(ref missing,
                            ref linkToFile, 
                            ref displayAsIcon,
                            ref linkPreCompare, 
                            ref missing, 
                            ref missing, 
                            ref missing, 
                            ref missing);
                    }
                }
                catch (COMException cE2)
                {
                    // When the COM error carries this code the user sees the localized
                    // missing-converter message and nothing is logged; any other COM error is
                    // logged and shown with the file name.
                    const int CMDFAILED = -2146824090;
                    if (cE2.ErrorCode == CMDFAILED)
                    {
                        string msgstring = LocalizableResources.IDS_MISSING_CONVERTER;
                        // The C# literal "\\r" is the two characters backslash and r, so each such
                        // sequence in the resource text is turned into a real line break before
                        // the box is shown.
                        MessageBox.Show(msgstring.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Warning, cE2, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(sMsg, cE2.GetType().ToString() + System.Environment.NewLine + cE2.Message, ExceptionHelper.GetCompleteStackTrace(cE2));
                        }
                    }
                }
                catch (Exception e2)
                {
                    // Failures other than COM errors always take the logged path with the
                    // file-named dialog.
                    LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(sMsg, e2.GetType().ToString() + System.Environment.NewLine + e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                    }
                }
            }
        }
         
        /// <summary>
        /// To edit the links to a new file
        /// </summary>
        internal virtual void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            if (System.IO.File.Exists(wsFile.FullName) == true)
            {
                try
                {
                }
                catch (COMException cE2)
                {
                    const int CMDFAILED = -2146824090;
                    if (cE2.ErrorCode == CMDFAILED)
                    {
                        string msgstring = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(msgstring.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Warning, cE2, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(cE2.GetType().ToString(), cE2.Message, ExceptionHelper.GetCompleteStackTrace(cE2));
                        }
                    }
                }
                catch (Exception e2)
                {
                    LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(e2.GetType().ToString(), e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                    }
                }
            }
        }
        /// <summary>
        /// To import the links
        /// </summary>
        internal virtual void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            if (System.IO.File.Exists(wsFile.FullName) == true)
            {
                try
                {
                }
                catch (COMException cE2)
                {
                    const int CMDFAILED = -2146824090;
                    if (cE2.ErrorCode == CMDFAILED)
                    {
                        string msgstring = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(msgstring.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Warning, cE2, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(cE2.GetType().ToString(), cE2.Message, ExceptionHelper.GetCompleteStackTrace(cE2));
                        }
                    }
                }
                catch (Exception e2)
                {
                    LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(e2.GetType().ToString(), e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                    }
                }
            }  
        }

        /// <summary>
        /// To replace a link with a new file
        /// </summary>
        internal virtual void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            if (System.IO.File.Exists(wsFile.FullName) == true)
            {
                try
                {
                }
                catch (COMException cE2)
                {
                    const int CMDFAILED = -2146824090;
                    if (cE2.ErrorCode == CMDFAILED)
                    {
                        string msgstring = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(msgstring.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Warning, cE2, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(cE2.GetType().ToString(), cE2.Message, ExceptionHelper.GetCompleteStackTrace(cE2));
                        }
                    }
                }
                catch (Exception e2)
                {
                    LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(e2.GetType().ToString(), e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                    }
                }
            }
        }

        /// <summary>
        /// To add a hyperlink 
        /// </summary>
        /// <param name="wsFile"></param>
        /// <param name="enumAttemptFileOperation"></param>
        internal virtual void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            // The guard is on ParentName being non-empty rather than on FullName existing on disk;
            // ParentName becomes the hyperlink address.
            if (wsFile.ParentName.Length > 0)
            {
                try
                {
                    // Only HYPERLINKDOC adds a link; other values leave the document unchanged.
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.HYPERLINKDOC)
                    {
                        // The link is anchored on the range of the current selection.
                        Microsoft.Office.Interop.Word.Range wsLinkRange =(m_wdApp as Microsoft.Office.Interop.Word._Application).Selection.Range;
                        Object address =wsFile.ParentName ;
                        Object subAddress = wsFile.Name;

                        // Normal selections, an insertion point or no selection take the first
                        // branch; any other selection type takes the second, which passes
                        // wsFile.Name as SubAddress with no screen tip and leaves the display text
                        // to Word.
                        if ((m_wdApp as Microsoft.Office.Interop.Word._Application).Selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionNormal
                            || (m_wdApp as Microsoft.Office.Interop.Word._Application).Selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionIP
                            || (m_wdApp as Microsoft.Office.Interop.Word._Application).Selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdNoSelection)
                        {//show the link as the root folder name
                            // Hyperlinks.Add takes Anchor, Address, SubAddress, ScreenTip,
                            // TextToDisplay and Target by position, so this call leaves SubAddress
                            // missing and passes wsFile.Name as the screen tip; the display text
                            // is then replaced by RootFolderName only when that is not empty.
                            Microsoft.Office.Interop.Word.Hyperlink link = ((Microsoft.Office.Interop.Word._Document)(m_wdApp as Microsoft.Office.Interop.Word._Application).ActiveDocument).Hyperlinks.Add(wsLinkRange, ref address, ref missing, ref subAddress, ref missing, ref missing);
                            if (wsFile.RootFolderName.Length > 0)
                            {
                                link.TextToDisplay = wsFile.RootFolderName;
                            }
                        }
                        else
                        {
                            ((Microsoft.Office.Interop.Word._Document)(m_wdApp as Microsoft.Office.Interop.Word._Application).ActiveDocument).Hyperlinks.Add(wsLinkRange, ref address, ref subAddress, ref missing, ref missing, ref missing);
                        }                        
                    }
                }
                catch (COMException cE2)
                {
                    // Handled as in InsertLink, including the missing-converter message for this
                    // COM error code.
                    const int CMDFAILED = -2146824090;
                    if (cE2.ErrorCode == CMDFAILED)
                    {
                        string msgstring = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(msgstring.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Warning, cE2, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(sMsg, cE2.GetType().ToString() + System.Environment.NewLine + cE2.Message, ExceptionHelper.GetCompleteStackTrace(cE2));
                        }
                    }
                }
                catch (Exception e2)
                {
                    LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(sMsg, e2.GetType().ToString() + System.Environment.NewLine + e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                    }
                }
            }
        }
        /// <summary>
        /// Insert Link as Icon
        /// </summary>
        /// <param name="wsFile"></param>
        internal virtual void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            if (System.IO.File.Exists(wsFile.FullName) == true)
            {
                try
                {
                    // Only OLELINKICON acts; unlike InsertLink, an active document that
                    // IsWorkSiteDocument rejects ends the method with no message.
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.OLELINKICON)
                    {
                        if (!_fileUtil.IsWorkSiteDocument(((Microsoft.Office.Interop.Word._Document)m_wdApp.ActiveDocument).FullName))
                        {
                            return;
                        }

                        Object linkToFile = wsFile.FullName;
                        Object displayAsIcon = true;
                        // By position in AddOLEObject below, displayAsIcon (true) fills LinkToFile
                        // and linkPreCompare (true) fills DisplayAsIcon, so the object is linked
                        // and drawn as an icon.
                        Object linkPreCompare =  true;
                        // linkHelper supplies the icon file path and icon index for
                        // wsFile.FullName; both are boxed below because AddOLEObject takes them by
                        // ref.
                        Com.Jaldenex.WorkSite.ILinkHelper linkHelper = new Com.Jaldenex.WorkSite.LinkHelperClass();
                        string iconPath;
                        int iconPathIndex;
                        linkHelper.GetIconFilePath(wsFile.FullName, out iconPath, out iconPathIndex);
                        object iconFileName = iconPath;
                        object iconIndex = iconPathIndex;
                        object iconLabel = null;
                        // With no DefaultDescription, or one that is only whitespace, the label is
                        // built from the path; otherwise the description is used as it stands.
                        if (string.IsNullOrWhiteSpace(wsFile.DefaultDescription))
                        {
                            try
                            {
                                // Worked example: C:\Temp\12\ABC_1.doc splits on backslash into
                                // C:, Temp, 12 and ABC_1.doc; strVersion is the second-to-last
                                // token 12, and the first underscore token of the last one, ABC,
                                // becomes strExtn, so the label is 12,ABC. A file name with no
                                // underscore gives the whole file name.
                                string[] strtokens = wsFile.FullName.Split(Convert.ToChar(@"\"));
                                // A path with no backslash has upper bound 0, so index -1 throws
                                // here; the inner catch shows the error, iconLabel stays null, and
                                // the object is still inserted below.
                                string strVersion=(string)strtokens.GetValue(strtokens.GetUpperBound(0) - 1);
                                string strDocname = (string)strtokens.GetValue(strtokens.GetUpperBound(0));
                                string[] strDocNameTokens = strDocname.Split(Convert.ToChar("_"));
                                string strExtn= (string)strDocNameTokens.GetValue(strDocNameTokens.GetLowerBound(0));
                                iconLabel = strVersion + "," + strExtn;
                            }
                            catch (Exception e)
                            {
                                using (new EnableThemingInScope(true))
                                {
                                    string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                    WSMessageBox.Show(sMsg, e.GetType().ToString() + System.Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                                }
                            }
                        }
                        else
                        {
                            iconLabel = wsFile.DefaultDescription;
                        }
                        // The icon file, index and label fill the icon slots, and Range is left
                        // missing, so the object lands at the current selection.
                        m_wdApp.ActiveWindow.Selection.InlineShapes.AddOLEObject(ref missing,
                            ref linkToFile, 
                            ref displayAsIcon,
                            ref linkPreCompare, 
                            ref iconFileName, 
                            ref iconIndex, 
                            ref iconLabel, 
                            ref missing);
                    }
                }
                catch (COMException cE2)
                {
                    // Handled as in InsertLink: this COM error code shows the missing-converter
                    // message, and other errors are logged and shown with the file name.
                    const int CMDFAILED = -2146824090;
                    if (cE2.ErrorCode == CMDFAILED)
                    {
                        string msgstring = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(msgstring.Replace("\\r", "\n"), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Warning, cE2, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(sMsg, cE2.GetType().ToString() + System.Environment.NewLine + cE2.Message, ExceptionHelper.GetCompleteStackTrace(cE2));
                        }
                    }
                }
                catch (Exception e2)
                {
                    LogHelper.PublishException(ExceptionType.Warning, e2, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string sMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(sMsg, e2.GetType().ToString() + System.Environment.NewLine + e2.Message, ExceptionHelper.GetCompleteStackTrace(e2));
                    }
                }
            }
        }
    }
}

/*
 * Carries out content and file operations on the Word instance held in m_wdApp: inserting a file
 * as an inline picture, writing text into the first section's footer, saving a document under a
 * new name and format, deriving a display name for an unsaved document, and reading print settings
 * from Word's own print dialog. On the print path, GetFilePrintDialogInfo shows the dialog and
 * passes its page-range text to GetWDPrintedPages. That parser splits the text on commas and
 * dashes and hands each piece to page-counting helpers such as GetDashPortionPages and CheckPS.
 * Several methods fill the shared _miscUtils field from _wsCmdMgr when it is still null, and
 * GetActiveDocumentFullName caches sFileOpenLocation once computed. Failures are logged through
 * LogHelper and reported in message boxes built from LocalizableResources strings, with
 * placeholders such as %1 replaced.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddins.Properties;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Word = Microsoft.Office.Interop.Word;
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Does nothing when the file object is null, when Word has no open documents, or when the
        /// file is not on disk. Of the operation kinds, only WORDXML, TEXT and OTHERS lead to an
        /// insertion at the current selection; any other value passes through with no change.
        /// Errors outside the inner picture try are logged and shown with ERROR_INSERTPICTURE, with
        /// the file path substituted for %1.
        /// </summary>
        internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }
            if (m_wdApp.Documents.Count == 0)
            {
                return;
            }
            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.WORD2007SAVEFORMATINDEX_WORDXML)
                    {
                        // InlineShapes.AddPicture takes LinkToFile and then SaveWithDocument as
                        // its by-reference arguments. This call therefore passes false for
                        // LinkToFile and true for SaveWithDocument, so the picture is embedded in
                        // the document rather than linked to the file.
                        object oLinkToFile = true;
                        object oLockAspectRatio = false;
                        try
                        {
                            // A failed insertion here only shows the not-a-picture message; it is
                            // not logged, and the read-only clean-up below still runs.
                            m_wdApp.Selection.InlineShapes.AddPicture(wsFile.FullName, ref oLockAspectRatio, ref oLinkToFile, ref this.missing);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_NOTAPICTURE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }

                        // When the inserted file is still present and read-only, its attributes
                        // are reset to Normal first, because File.Delete throws
                        // UnauthorizedAccessException for read-only files. The profile object is
                        // then loaded from that same path and Delink(true) is called on it.
                        if (System.IO.File.Exists(wsFile.FullName) && _fileUtil.IsReadOnly(wsFile.FullName))
                        {
                            File.SetAttributes(wsFile.FullName, FileAttributes.Normal);
                            File.Delete(wsFile.FullName);
                            Com.Jaldenex.Worksite.IManExProfile.ExProfileClass exProf = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();
                            exProf.LoadFromFile(wsFile.FullName, false);
                            exProf.Delink(true);
                        }

                    }
                    else if (enumAttemptFileOperation == EnumAttemptFileOperation.WORD2007SAVEFORMATINDEX_TEXT
                        || enumAttemptFileOperation == EnumAttemptFileOperation.WORD2007SAVEFORMATINDEX_OTHERS)
                    {
                        // Linked insertion for these two kinds is refused with an information
                        // message unless _fileUtil recognises the active document's full name as a
                        // WorkSite document.
                        if (!this._fileUtil.IsWorkSiteDocument(this.m_wdApp.ActiveDocument.FullName))
                        {
                            System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }

                        object oLinkToFile = true;
                        object oLockAspectRatio = false;
                        if (enumAttemptFileOperation == EnumAttemptFileOperation.WORD2007SAVEFORMATINDEX_TEXT)
                        {
                            // TEXT passes true in both positions, so the picture is linked to the
                            // file and also saved with the document.
                            m_wdApp.Selection.InlineShapes.AddPicture(wsFile.FullName, ref oLinkToFile, ref oLinkToFile, ref this.missing);
                        }
                        else
                        {
                            // OTHERS passes LinkToFile true and SaveWithDocument false, so the
                            // document keeps only the link to the file.
                            m_wdApp.Selection.InlineShapes.AddPicture(wsFile.FullName, ref oLinkToFile, ref oLockAspectRatio, ref this.missing);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the TEXT and OTHERS insertions, the WorkSite check or the
                    // read-only clean-up ends here. It is published to the log and shown in a
                    // themed dialog with the exception type, message and full stack trace.
                    Com.weldaVo.WorkSiteLib.LogHelper.PublishException(ExceptionType.General, ex);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_INSERTPICTURE.Replace("%1", wsFile.FullName);
                        Com.weldaVo.WorkSiteLib.WSMessageBox.Show(message,
                     ex.GetType().ToString() + Environment.NewLine + ex.Message,
                     Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }
        /// <summary>
        /// insert footer into active document.
        /// </summary>
        /// <param name="sFooter">footer string.</param>
        internal virtual void InsertFooter(string sFooter)
        {
            // Inserts sFooter into the primary footer of the first section at the current page,
            // first asking whether to replace text already there. A null or empty footer string
            // leaves the document untouched, and nothing is inserted when that footer does not
            // exist.
            if (sFooter == null || sFooter.Length == 0)
            {
                return;
            }

            // When the window is split and has more than two panes, the second pane is closed
            // before any footer work; this happens even if the method returns early further down.
            if (m_wdApp.ActiveWindow.View.SplitSpecial != Word.WdSpecialPane.wdPaneNone
                && m_wdApp.ActiveWindow.Panes.Count > 2)
            {
                m_wdApp.ActiveWindow.Panes[2].Close();
            }

            // Normal and outline views are switched to print layout because SeekView, used below
            // to move into the footer, applies to print layout. The view type is not switched back
            // afterwards.
            if (m_wdApp.ActiveWindow.ActivePane.View.Type == Word.WdViewType.wdNormalView
                 || m_wdApp.ActiveWindow.ActivePane.View.Type == Word.WdViewType.wdOutlineView)
            {
                m_wdApp.ActiveWindow.ActivePane.View.Type = Word.WdViewType.wdPrintView;
            }
            // A document with no sections returns here, after the pane and view changes above have
            // already been made.
            long cnt = m_wdApp.ActiveDocument.Sections.Count;
            if (cnt < 1)
            {
                return;
            }

            // The cached helper is taken from the command manager only when still null; other
            // methods in this class reuse the same field.
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }

            if (m_wdApp.ActiveDocument.Sections.Count == 0)
            {
                return;
            }
            // Only the first section's primary footer is examined. If Word reports that it does
            // not exist, the whole insertion is skipped and the view stays where the steps above
            // put it.
            Word.HeaderFooter pHeaderFooter = m_wdApp.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
            if (pHeaderFooter.Exists)
            {
                Word.Font HFFont = m_wdApp.Selection.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font;
                string starr = string.Empty;
                string HeaderFooter = string.Empty;
                HeaderFooter = m_wdApp.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text;
                // starr collects existing footer text that the user may be offered to replace.
                // Word ends a range's text with a paragraph mark, \r, so nPos finds the end of the
                // first footer paragraph. Footer text without any \r goes to the final else
                // branch, which types sFooter with no trailing space.
                int nPos = HeaderFooter.IndexOf("\r");
                if ((nPos >= 0))
                {
                    // The page-number branch runs only when the selection's first section and the
                    // document's first section both report at least one page number in the primary
                    // footer. Otherwise the existing text is everything before the first \r,
                    // provided that mark is not at index 0.
                    if (m_wdApp.Selection.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.Count > 0)
                    {
                        if (m_wdApp.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.Count > 0)
                        {
                            Word.WdPageNumberAlignment iAlignment =
                                m_wdApp.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers[1].Alignment;
                            if ((iAlignment & Word.WdPageNumberAlignment.wdAlignPageNumberLeft) != 0)
                            {
                                starr = HeaderFooter.Substring(nPos);
                                if (starr.Length > 0)
                                {
                                    int nPosCR = starr.IndexOf("\r");
                                    if (nPosCR > 0)
                                    {
                                        starr = starr.Substring(0, starr.IndexOf("\r"));
                                    }
                                    else
                                        starr = "";
                                }
                            }
                            else
                            {
                                // In this branch, the text between the first paragraph mark and a
                                // tab that follows it counts as existing text. Example: for
                                // "Ref\rABC\t5\r" the mark is at 3 and the tab at 7, giving
                                // Substring(4, 3) = "ABC". If the tab comes before the first mark,
                                // starr stays empty.
                                nPos = HeaderFooter.IndexOf("\t");
                                if (nPos >= 0)
                                {
                                    int nPosCR = HeaderFooter.IndexOf("\r");
                                    if (nPosCR > 0 && nPos > nPosCR)
                                    {
                                        starr = HeaderFooter.Substring(nPosCR + 1, nPos - nPosCR - 1);
                                    }
                                    else if (nPosCR < 0)
                                    {
                                        starr = HeaderFooter.Substring(0, nPos);
                                    }
                                }
                                else
                                {
                                    // With no tab, the text before the first paragraph mark
                                    // becomes the candidate, for example "Draft 2" from "Draft
                                    // 2\r". A footer that starts with the mark gives an empty
                                    // candidate.
                                    nPos = HeaderFooter.IndexOf("\r");
                                    int nPosCR = HeaderFooter.IndexOf("\r");
                                    if (nPosCR > 0)
                                    {
                                        starr = HeaderFooter.Substring(0, nPosCR);
                                    }
                                    else
                                        starr = "";
                                    if (nPos == HeaderFooter.Length)
                                    {
                                        if (nPosCR > 0)
                                        {
                                            starr = HeaderFooter.Substring(0, nPosCR);
                                        }
                                        else
                                            starr = "";
                                        if ((starr.Length > 0) && (IsNumeric(starr)))
                                            starr = "";
                                    }
                                }
                            }
                        }
                    }
                    else
                        if (nPos > 0)
                            starr = HeaderFooter.Substring(0, nPos);
                    // Entering the current page's footer moves the selection there; the Yes branch
                    // below extends the selection from that position.
                    m_wdApp.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekCurrentPageFooter;
                    // Existing text triggers a Yes/No/Cancel question in which %0 is replaced by a
                    // line break, %1 by the found text and %2 by the new footer. Yes replaces the
                    // found text, No types the new footer plus a space at the selection, and
                    // Cancel inserts nothing. All three then return to the main document.
                    if ((starr != null) && (starr.Length > 0))
                    {
                        string msg = LocalizableResources.INSERT_FOOTER_MSG_OVERRIDE.Replace("%0", Environment.NewLine).Replace("%1", starr);
                        msg = msg.Replace("%2", sFooter);
                        DialogResult dr = MessageBox.Show(msg, LocalizableResources._WORKSITE,
                                                           MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dr == DialogResult.Yes)
                        {
                            // The selection is extended right by as many characters as the found
                            // text, so for "Draft 2" seven characters are selected and removed
                            // before sFooter is written in their place.
                            object oUnit = Word.WdUnits.wdCharacter;
                            object oCount = (object)starr.Length;
                            object oExtend = Word.WdMovementType.wdExtend;
                            m_wdApp.Selection.MoveRight(ref oUnit, ref oCount, ref oExtend);
                            m_wdApp.Selection.Delete(ref oUnit, ref oCount);
                            m_wdApp.Selection.Text = sFooter;
                        }
                        else if (dr == DialogResult.No)
                        {
                            m_wdApp.Selection.TypeText(sFooter + " ");
                        }
                    }
                    else
                    {
                        // With no candidate text found, the footer is typed followed by a space,
                        // which separates it from any text after the insertion point.
                        m_wdApp.Selection.TypeText(sFooter + " ");
                    }
                }
                else
                {
                    m_wdApp.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekCurrentPageFooter;
                    m_wdApp.Selection.TypeText(sFooter);

                }
                // Every path through an existing footer ends by returning the view to the main
                // document.
                m_wdApp.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekMainDocument;
            }
        }

        /// <summary>
        /// Returns true when every character passes char.IsDigit, which accepts any Unicode decimal
        /// digit, not only ASCII 0-9. Null gives false, but an empty string gives true because the
        /// loop never runs. Example: "12a" fails at index 2 and returns false.
        /// </summary>
        internal virtual bool IsNumeric(string str)
        {
            if (str == null)
            {
                return false;
            }
            bool bReturn = true;
            int iLength = 0;
            while (iLength < str.Length)
            {
                // The index is advanced inside the call, so each character is tested exactly once
                // and the loop cannot stall.
                if (!(char.IsDigit(str, iLength++)))
                {
                    bReturn = false;
                    break;
                }
            }
            return bReturn;
        }


        /// <summary>
        /// handle mail merge menu clicked event by calling dialog to show more details.
        /// </summary>
        /// <param name="mmMerge">menu item details.</param>
        internal virtual void HandleMailMerge(WSMailMerge mmMerge)
        {
            // Shows the mail-merge object after wiring it to this add-in's command manager and
            // Word application. It returns without showing anything for a null argument, or when
            // running inside another container (after a warning). It also returns silently when
            // SnapConnect leaves the connection mode at NOT_CONNECTED or PRE_LOGIN.
            try
            {
                if (mmMerge == null)
                {
                    return;
                }
                if (IsOperatingInsideOtherContainer())
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP,
                        Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                _wsCmdMgr.SnapConnect();
                if (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.NOT_CONNECTED &&
                    _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.PRE_LOGIN)
                {
                    mmMerge.WSCommandManager = _wsCmdMgr;
                    mmMerge.WordApplication = m_wdApp;
                    if (_miscUtils == null)
                    {
                        _miscUtils = _wsCmdMgr.GetMiscUtils();
                    }

                    mmMerge.Show();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the container check, SnapConnect or Show are all reported with
                // the single ERROR_MAILMERGE text plus the exception details.
                LogHelper.PublishException(ExceptionType.General, ex);
                using (new EnableThemingInScope(true))
                {
                    string message = LocalizableResources.ERROR_MAILMERGE;
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(message,
                 ex.GetType().ToString() + Environment.NewLine + ex.Message,
                 Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Saves sDocument to sNewFileName.doc as iFileFormat
        /// rename document window title with new one given.
        /// </summary>
        /// <param name="NewFileName">new file name to save as.</param>
        /// <param name="fileFormat">new file format to save as.</param>
        /// <returns>true if succeeded, otherwise false</returns>
        internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat)
        {
            // Passing null as the document makes the other overload fall back to Word's active
            // document.
            return SaveDocumentWatchFormatInstalled(null, NewFileName, fileFormat);
        }

        /// <summary>
        /// Saves sDocument to sNewFileName.doc as iFileFormat
        /// rename document window title with new one given.
        /// </summary>
        /// <param name="objDocument">word document</param>
        /// <param name="NewFileName">new file name to save as.</param>
        /// <param name="fileFormat">new file format to save as.</param>
        /// <returns>true if succeeded, otherwise false</returns>
        internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
        {
            // Saves the given document, or the active one, under NewFileName using the Word format
            // code fileFormat. Returns true only if the save steps finish without an exception.
            // Names longer than 255 characters are rejected with false and nothing is saved.
            // Failures are logged and reported to the user, not rethrown, so callers only see the
            // boolean.
            LogHelper.Debug(string.Format("SaveDocumentWatchFormatInstalled - new file name: {0}", NewFileName));
            bool ret = false;
            object addToRecent = false;
            object filename = NewFileName;
            object oFileFormat = fileFormat;

            try
            {
                if (NewFileName.Length > 255)
                {
                    int nSuffixPos = NewFileName.LastIndexOf(".");
                    // The shortened name keeps the first 250 characters and adds the text from the
                    // last dot on. For example, a 300-character name ending in ".docx" becomes 250
                    // + 5 = 255 characters. A name with no dot makes LastIndexOf return -1, and
                    // Substring(-1) then throws into the general catch below. This branch does not
                    // save the document and returns false.
                    filename = NewFileName.Substring(0, 250) + NewFileName.Substring(nSuffixPos);
                    LogHelper.Debug("*** New file name is longer than 255 characters, aborting.");
                    return ret;
                }
                else
                {
                    // Anything that is not a Word.Document, including null, falls back to the
                    // active document. If Word has no active document, the resulting error ends in
                    // the catch blocks below.
                    Word.Document doc = objDocument as Word.Document;

                    if (doc == null)
                    {
                        doc = m_wdApp.ActiveDocument;
                    }
                    string oldFilePath = doc.FullName;
                    LogHelper.Debug(string.Format("document to be closed is {0}", oldFilePath));
                    // UpdateLinks is given the old path, and only when the target differs from it
                    // ignoring case; saving under the same name skips it.
                    if (string.Compare(oldFilePath, NewFileName, true) != 0)
                    {
                        UpdateLinks(doc.FullName, EnumUpdateFrom.openFileExistFile);
                    }
                    // The document is converted only when three conditions hold: the INTEGRATION
                    // option MaintainCompatibilityWith97And2003 is present, it equals 0, and the
                    // target code falls in the range FileFormatCodeIs2007In2007 accepts. A
                    // non-numeric option value makes Convert.ToInt32 throw, which the general
                    // catch reports.
                    string sCompatibilityWith97And2003 = _miscUtils.GetOptionValue("INTEGRATION", "MaintainCompatibilityWith97And2003", null);
                    if (!string.IsNullOrEmpty(sCompatibilityWith97And2003) &&
                        Convert.ToInt32(sCompatibilityWith97And2003) == 0 && FileFormatCodeIs2007In2007(fileFormat))
                    {
                        doc.Convert();
                    }
                    LogHelper.Debug(string.Format("save '{0}' as '{1}'", doc.FullName, NewFileName));
                    object compatibilityMode = 0;
                    bool compatibilityChanged = false;
                    // A compatibility mode is chosen only when the format changes between
                    // wdFormatDocument and WORD2007SAVEFORMATINDEX_WORD2003XML. Going to the
                    // latter, the mode becomes 14 for Word 2010 or 15 for Word 2013 and later, and
                    // stays 0 otherwise. Going the other way keeps 0. Any other format pair takes
                    // the plain SaveAs path.
                    if (doc.SaveFormat != fileFormat)
                    {
                        if (doc.SaveFormat == (int)Word.WdSaveFormat.wdFormatDocument && fileFormat == WORD2007SAVEFORMATINDEX_WORD2003XML)
                        {
                            if (MiscUtils.IsWord2010(m_wdApp))
                            {
                                compatibilityMode = 14;
                            }
                            else if (MiscUtils.IsWord2013OrLater(m_wdApp))
                            {
                                compatibilityMode = 15;
                            }
                            compatibilityChanged = true;
                        }
                        else if (doc.SaveFormat == WORD2007SAVEFORMATINDEX_WORD2003XML && fileFormat == (int)Word.WdSaveFormat.wdFormatDocument)
                        {
                            compatibilityChanged = true;
                        }
                    }
                    if (compatibilityChanged)
                    {
                        LogHelper.Debug(string.Format("ConnectWord SaveDocumentWatchFormatInstalled  doc.SaveAs2 {0},  {1}, {2},",
                                         filename ?? "filename is null", oFileFormat ?? "oFileFormat is null", addToRecent ?? "bAddtoRecent is null"));
                        // SaveAs2 accepts CompatibilityMode as its seventeenth argument, which
                        // SaveAs lacks. The arguments passed as missing keep Word's defaults, and
                        // this path has no retry.
                        doc.SaveAs2(ref filename, ref oFileFormat, ref missing, ref missing, ref addToRecent,
                                ref missing, ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref compatibilityMode);
                    }
                    else
                    {
                        // For a writable document, Word's warning before saving a file with
                        // tracked changes or comments is switched off for the save and then
                        // restored to its earlier value, so the save does not stop on that prompt.
                        bool savedPrompted = false;
                        bool promptChanged = false;
                        if (!doc.ReadOnly)
                        {
                            savedPrompted = this.m_wdApp.Options.WarnBeforeSavingPrintingSendingMarkup;
                            this.m_wdApp.Options.WarnBeforeSavingPrintingSendingMarkup = false;
                            promptChanged = true;
                        }
                        LogHelper.Debug(string.Format("ConnectWord SaveDocumentWatchFormatInstalled  doc.SaveAs {0},  {1}, {2},",
                                         filename ?? "filename is null", oFileFormat ?? "oFileFormat is null", addToRecent ?? "bAddtoRecent is null"));
                        bool saveSucceeded = true;

                        // A failed first SaveAs is logged and retried once after a 500 ms pause.
                        // An exception from the second attempt is not caught here; it goes to the
                        // outer catches, and the method returns false.
                        try
                        {
                            doc.SaveAs(ref filename, ref oFileFormat, ref missing, ref missing, ref addToRecent,
                                            ref missing, ref missing, ref missing, ref missing, ref missing,
                                            ref missing, ref missing, ref missing, ref missing, ref missing,
                                            ref missing);
                        }
                        catch (Exception ex)
                        {
                            saveSucceeded = false;
                            LogHelper.PublishException(ExceptionType.General, ex);
                            LogHelper.Debug("doc.SaveAs failed");
                        }
                        if (!saveSucceeded)
                        {
                            Thread.Sleep(500);
                            LogHelper.Debug("doc.SaveAs second attempt");
                            doc.SaveAs(ref filename, ref oFileFormat, ref missing, ref missing, ref addToRecent,
                                           ref missing, ref missing, ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing, ref missing, ref missing,
                                           ref missing);
                            LogHelper.Debug("doc.SaveAs second attempt end");
                        }
                        if (promptChanged)
                        {
                            this.m_wdApp.Options.WarnBeforeSavingPrintingSendingMarkup = savedPrompted;
                        }
                    }
                    // The file-size lookup runs only when debug logging is enabled, since its
                    // result is only logged.
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("new file size: {0}", this._miscUtils.GetFileSize(NewFileName)));
                    }
                    // A remaining lock on the old file is only logged; it does not change the
                    // result.
                    if (_fileUtil.IsFileInUse(oldFilePath))
                    {
                        LogHelper.Debug(string.Format("*** document {0} is not released by Office app after save as new version.", oldFilePath));
                    }
                }
                ret = true;
            }
            catch (COMException comEx)
            {
                // COM errors are published to the log only when debug logging is on. An ErrorCode
                // equal to ERR_COMMAND_FAILED gets a short warning. Any other COM error shows
                // ERROR_DOCSAVEAS with the target name for %1, followed by the full exception
                // text.
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.PublishException(ExceptionType.General, comEx);
                }
                if (comEx.ErrorCode == ERR_COMMAND_FAILED)
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_SAVEAS_COMMAND_FAILED, LocalizableResources._WORKSITE,
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    using (new EnableThemingInScope(true))
                    {
                        string message = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                        System.Windows.Forms.MessageBox.Show(message + Environment.NewLine + comEx.ToString(),
                                                    LocalizableResources._WORKSITE,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Non-COM failures, such as a null NewFileName failing on its Length, are always
                // logged and shown with type, message and stack trace.
                LogHelper.PublishException(ExceptionType.General, ex);
                using (new EnableThemingInScope(true))
                {
                    string message = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(message,
                                                              ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                                              Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            LogHelper.Debug(string.Format("SaveDocumentWatchFormatInstalled - {0}", ret ? "succeeded" : "failed"));
            return ret;
        }
        protected virtual bool FileFormatCodeIs2007In2007(int fileFormat)
        {
            // Casts the integer straight to WdSaveFormat without validation. Returns true for
            // codes from wdFormatXML through wdFormatXMLTemplateMacroEnabled inclusive, or equal
            // to wdFormatFlatXML; the range test depends on the numeric order of those enum
            // members.
            bool is2007Versions = false;
            Word.WdSaveFormat iFileFormat = (Word.WdSaveFormat)fileFormat;
            if ((iFileFormat >= Word.WdSaveFormat.wdFormatXML && iFileFormat <= Word.WdSaveFormat.wdFormatXMLTemplateMacroEnabled) || iFileFormat == Word.WdSaveFormat.wdFormatFlatXML)
            {
                is2007Versions = true;
            }
            return is2007Versions;
        }
        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            // A non-null argument is cast directly, so an object that is not a Word.Document
            // throws InvalidCastException; null yields an empty string.
            if (doc != null)
            {
                Word.Document wdDoc = (Word.Document)doc;
                return wdDoc.FullName;
            }
            else
                return "";
        }
        internal void CloseShowSourceDocuments()
        {
            // Nothing is done while Word is hidden.
            if (m_wdApp.Visible == false)
                return;
            Word.Window win = null;
            // Turns off the display of source documents on the active document's window when it
            // shows any. Any exception, such as having no active document, is swallowed, and the
            // finally block releases the window reference on the way out.
            try
            {
                win = m_wdApp.ActiveDocument.ActiveWindow;
                if (win.ShowSourceDocuments != Word.WdShowSourceDocuments.wdShowSourceDocumentsNone)
                {
                    win.ShowSourceDocuments = Word.WdShowSourceDocuments.wdShowSourceDocumentsNone;
                    this.ComRelease(win);
                }
                return;
            }
            catch
            { }
            finally
            {
                this.ComRelease(win);
            }
        }

        internal bool IsDocEmpty(object objDocument)
        {
            // A null argument and an object that is not a Word.Document both raise
            // ArgumentNullException.
            Word.Document objWorkingDocument = objDocument as Word.Document;
            if (objWorkingDocument == null)
            {
                throw new System.ArgumentNullException();
            }

            bool isEmpty = true;
            // The document counts as empty only if no range in StoryRanges holds non-whitespace
            // text or any shapes. The loop stops at the first story that has either.
            foreach (Word.Range range in objWorkingDocument.StoryRanges)
            {
                if (!string.IsNullOrWhiteSpace(range.Text))
                {
                    isEmpty = false;
                    break;
                }
                if (range.ShapeRange.Count > 0)
                {
                    isEmpty = false;
                    break;
                }
            }

            return isEmpty;
        }
        /// <summary>
        /// get active document name in m_wdApp.
        /// </summary>
        /// <param name="strFileName">get file name of active document.</param>
        /// <param name="oFile">empty object to be verified with null when call in 2007.</param>
        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            // Both outputs are reset first, so with no open documents the caller gets an empty
            // name and a null document.
            oFile = null;
            strFileName = "";
            if (m_wdApp.Documents.Count > 0)
            {
                try
                {
                    // The document object is stored before its name is read. If a later step
                    // throws, oFile is still set while strFileName may be only partly derived; the
                    // exception is logged and not rethrown.
                    oFile = m_wdApp.ActiveDocument;
                    strFileName = m_wdApp.ActiveDocument.FullName;
                    // An empty FullName is replaced by the localized blank-document name, which
                    // then goes through the path check below like any other name.
                    if (strFileName.Length == 0)
                    {
                        strFileName = LocalizableResources.IDS_BLANK_DOCUMENT_NAME;
                    }
                    // If this is a unsaved document or http:/ we should look at the first para.
                    if (strFileName.IndexOf("\\") < 0 && !strFileName.StartsWith("http:") && !strFileName.StartsWith("https:"))
                    {
                        // sFileOpenLocation is worked out once and cached. It is the Common option
                        // PORTABLE_DIRECTORY if set; otherwise the PORTABLE_DRIVE option or the
                        // letter of the first logical drive, joined with :\NrPortbl. Example: a
                        // first drive of C:\ becomes C and then C:\NrPortbl. Here it only limits
                        // how long the name taken from the first paragraph may be.
                        if (sFileOpenLocation == null)
                        {
                            if (_miscUtils == null)
                            {
                                _miscUtils = _wsCmdMgr.GetMiscUtils();
                            }
                            string sPortableDirectory = _miscUtils.GetOptionValue("Common", "PORTABLE_DIRECTORY", null);
                            if (string.IsNullOrEmpty(sPortableDirectory))
                            {
                                string sPortableDrive = _miscUtils.GetOptionValue("Common", "PORTABLE_DRIVE", null);
                                if (string.IsNullOrEmpty(sPortableDrive))
                                {
                                    string[] drives = System.IO.Directory.GetLogicalDrives();
                                    if (drives.GetLength(0) > 0)
                                    {
                                        sPortableDrive = drives.GetValue(drives.GetLowerBound(0)).ToString();
                                        int DrivePos = sPortableDrive.IndexOf(":");
                                        sPortableDrive = DrivePos > 0 ? sPortableDrive.Substring(0, DrivePos) : sPortableDrive;
                                    }
                                }
                                sFileOpenLocation = sPortableDrive + ":\\NrPortbl";
                            }
                            else
                            {
                                sFileOpenLocation = sPortableDirectory;
                            }
                        }

                        if (m_wdApp.ActiveDocument.Paragraphs.Count > 0)
                        {
                            Word.Paragraph firstPara = m_wdApp.ActiveDocument.Paragraphs[1];
                            if (firstPara != null)
                            {
                                Word.Range paraRange = firstPara.Range;
                                if (paraRange != null)
                                {
                                    string newFirstPara = string.Empty;
                                    try
                                    {
                                        newFirstPara = paraRange.Text.Trim();
                                        int i = 0;
                                        // Characters are taken from the trimmed first paragraph
                                        // while they are spaces, letters or digits, up to
                                        // WSEXT_MAX_FILEPATH minus the length of
                                        // sFileOpenLocation. The first other character ends the
                                        // scan. Example: "Memo to Board: Q3" stops at the colon,
                                        // index 13, giving "Memo to Board".
                                        for (i = 0; i < newFirstPara.Length && i < WSEXT_MAX_FILEPATH - sFileOpenLocation.Length; ++i)
                                        {
                                            if (newFirstPara[i] == ' ')
                                            {
                                                continue;
                                            }
                                            else if (!char.IsLetterOrDigit(newFirstPara, i))
                                            {
                                                break;
                                            }
                                        }

                                        newFirstPara = newFirstPara.Substring(0, i);
                                        // trim the space from the last
                                        newFirstPara = newFirstPara.Trim();
                                    }
                                    catch { }
                                    // When the paragraph gives nothing usable, the name is built
                                    // from the document name instead. The scan stops at the first
                                    // character that is neither a space nor a letter; if it
                                    // reaches index 3, the first three characters are kept. The
                                    // rest of the name from the stopping point is appended.
                                    // Example: "Document1" keeps "Doc" at index 3, stops at the
                                    // digit at index 8 and appends "1", giving "Doc1".
                                    if (newFirstPara == null || newFirstPara.Length == 0)
                                    {
                                        int len = strFileName.Length;
                                        try
                                        {
                                            int i = 0;
                                            for (i = 0; i < len; i++)
                                            {
                                                if (strFileName[i] == ' ')
                                                    continue;
                                                else if (!System.Char.IsLetter(strFileName, i))
                                                    break;
                                                else if (i == 3)
                                                    newFirstPara = strFileName.Substring(0, i);
                                            }
                                            // In case it's less than 3.
                                            newFirstPara += strFileName.Substring(i, len - i);
                                        }
                                        catch
                                        {
                                            // Any exception in this fallback makes the full
                                            // document name the result.
                                            newFirstPara = strFileName;
                                        }
                                    }
                                    // The derived text replaces strFileName only when the first
                                    // paragraph and its range were available; otherwise the name
                                    // found above is returned.
                                    strFileName = newFirstPara;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.General, ex);
                }
            }
        }
        /// <summary>
        /// set/get LogPrintHistoryFromDialogThisTime.
        /// </summary>
        internal virtual bool LogPrintHistoryFromDialogThisTime
        {
            // Plain accessor for the flag that GetFilePrintDialogInfo reads, and sets to true when
            // it finds it false.
            get
            {
                return _bLogPrintHistoryFromDialog;
            }
            set
            {
                _bLogPrintHistoryFromDialog = value;
            }
        }

        /// <summary>
        /// customize filePrint dialog to get print copies information by destination printer and printed pages information.
        /// </summary>
        /// <param name="nNumcopies">printed copies.</param>
        /// <param name="nOrder">printed order, 0 from front to back, 1, from back to front.</param>
        /// <param name="pagePrinted">number of actual printed pages , 0 for one printed pages</param>
        /// <returns>true if print or print preview performed, otherwise false.</returns>
        internal virtual bool GetFilePrintDialogInfo(ref int nNumcopies, ref int nOrder,
            ref string strRange, ref int pagePrinted, ref bool CancelDefault)
        {
            // With no open documents the method returns false and leaves every reference argument,
            // CancelDefault included, unchanged.
            if (m_wdApp.Documents.Count == 0)
            {
                return false;
            }
            // fix Bug#4268 [Printing] Printing document with Word printed double copies
            this._bDisableFilePrint = true;
            // The document's Saved flag is captured before the dialog and written back afterwards,
            // so showing the dialog and reading its settings leave the saved state as it was.
            bool bSaved = m_wdApp.ActiveDocument.Saved;
            // Extensibility listeners are notified before the dialog appears.
            _wsCmdMgr.GetWSExtensibility().FireBeforePrintDialog();

            Word.Dialog dlgfilePrint = m_wdApp.Dialogs[Word.WdWordDialog.wdDialogFilePrint];
            // click OK as default to complete compute copies operation.
            bool canPrint = dlgfilePrint.Show(ref missing) == -1;

            CancelDefault = true;   // Cancel the default action always as we do not call it by default
            // When the flag is false, this call reports no print and skips reading the dialog
            // values even if the user pressed OK. It then sets the flag so the next call reads
            // them normally.
            if (!_bLogPrintHistoryFromDialog)
            {
                canPrint = false;
                _bLogPrintHistoryFromDialog = true;
            }
            if (canPrint)
            {
                // Each value is read through GetPropertyHelper; a null result leaves the matching
                // reference argument as the caller passed it. pagePrinted is recomputed only when
                // the Pages field is non-empty, using the order just read.
                string strPages = GetPropertyHelper(dlgfilePrint, "Pages") as string;
                strRange = GetPropertyHelper(dlgfilePrint, "Range") as string;
                object oCopies = GetPropertyHelper(dlgfilePrint, "NumCopies");
                if (oCopies != null)
                {
                    nNumcopies = (int)Convert.ChangeType(oCopies, typeof(int));
                }
                oCopies = GetPropertyHelper(dlgfilePrint, "Order");
                if (oCopies != null)
                {
                    nOrder = (int)Convert.ChangeType(oCopies, typeof(int));
                }
                if (!string.IsNullOrEmpty(strPages))
                {
                    pagePrinted = GetWDPrintedPages(strPages, nOrder);
                }
            }
            m_wdApp.ActiveDocument.Saved = bSaved;
            _bDisableFilePrint = false;
            return canPrint;
        }
        /// <summary>
        /// get the real printed pages with the printed ranges and order.
        /// </summary>
        /// <param name="Pages">the printed pages string in the dialog.</param>
        /// <param name="nOrder">printed order, 0 from front to back, 1, from back to front.</param>
        /// <returns>the real printed pages number.</returns>
        protected virtual int GetWDPrintedPages(string Pages, int nOrder)
        {
            // Counts how many pages a Word page-range string selects, checked against the
            // document's page count. Returns 0 with no documents, an empty string or a zero page
            // count.
            if (m_wdApp.Documents.Count == 0 || string.IsNullOrEmpty(Pages))
            {
                return 0;
            }

            // get total pages of this document.
            int TotalPages = m_wdApp.ActiveDocument.ComputeStatistics(Word.WdStatistic.wdStatisticPages, ref missing);
            if (0 == TotalPages)
            {
                return 0;
            }

            int nPos = Pages.IndexOf(",");
            int nPosDash = Pages.IndexOf("-");
            // A string that starts with a comma gives 0 at once.
            if (0 == nPos || nPos == Pages.Length)
            {
                return 0;
            }
            // int type variable
            // nPageCount, return value of the method
            // nSectionPos, the positon of "s"
            // nPagePos, the positon of "p"
            // nPages  printed pages numbers
            int nPageCount = 0;
            int nSectionPos = 0;
            int nPagePos = 0;
            int nPages = 0;
            // no "," and "-" in pages range string.
            if (nPos < 0 && nPosDash < 0)
            {
                if (IsNumeric(Pages))
                {
                    nPages = GetAvailablePages((int)Convert.ChangeType(Pages, typeof(int)), TotalPages, 0);
                    if (nPages > 0)
                        return GetRealPrintedPages(nPages, nPages, nOrder);
                }
                else
                {
                    return CheckPS(Pages, TotalPages, nOrder);
                }
            }
            // start to parse pages string.
            string OldPages = Pages;
            int iorg = 0;
            // one "-"  there is no "," in pages string.
            if (nPos < 0 && nPosDash >= 0)
            {
                iorg = GetDashPortionPages(nPosDash, OldPages, TotalPages, nOrder);
            }
            else
            {
                // Each pass cuts off the text before the first comma as a token, lowercases the
                // rest and adds the token's count to iorg. Example: in "1,3-5", page 1 is counted
                // first. The rest, "3-5", has no comma, is not numeric and has a dash, so it goes
                // to GetDashPortionPages and the loop ends. A token matching none of the cases
                // stops parsing and returns the sum so far.
                while (nPos >= 0)
                {
                    // retrieve the first range.
                    string subPages = OldPages.Substring(0, nPos).ToLowerInvariant();
                    // all rest ranges.
                    OldPages = OldPages.Substring(nPos + 1).ToLowerInvariant();
                    // Within the token, a number counts as one page. A token without a dash whose
                    // first two characters contain "p" or "s" goes to GetPPosPages or
                    // GetSPosPages, and a token with a dash goes to GetDashPortionPages. For
                    // GetSPosPages an order of 0 is passed as -1; other orders pass unchanged.
                    nPosDash = subPages.IndexOf("-");
                    // fix bug#4293 Get Printed page information bugs
                    if (IsNumeric(subPages) && 0 != nPosDash && subPages.Length != nPosDash)
                    {
                        nPages = GetAvailablePages((int)Convert.ChangeType(subPages, typeof(int)), TotalPages, 0);
                        if (nPages > 0)
                            iorg += GetRealPrintedPages(nPages, nPages, nOrder);
                    }
                    else if (subPages.Substring(0, 2).IndexOf("p") >= 0 && nPosDash < 0)
                    {
                        // if the subpage contains string "p", like "p1s1-p3s2" portion.
                        iorg += GetPPosPages(subPages.IndexOf("p"), subPages.IndexOf("s"), subPages,
                            TotalPages, 0, nOrder);
                    }
                    else if (subPages.Substring(0, 2).IndexOf("s") >= 0 && nPosDash < 0)
                    {
                        // if the subpage contains "s", like "s1-s2" portion.
                        iorg += GetSPosPages(subPages.IndexOf("s"), subPages, nOrder == 0 ? -1 : nOrder);
                    }
                    else if (nPosDash >= 0)
                    {
                        // if subpage only contains "-", like "1-3"
                        iorg += GetDashPortionPages(nPosDash, subPages, TotalPages, nOrder);
                    }
                    else
                        return iorg;
                    // update for the next range.
                    OldPages = OldPages.ToLowerInvariant().Trim();
                    // After each token, the remainder decides the next step. If it is not purely
                    // numeric and has no further comma, it is the last token and is counted by
                    // dash handling, then "p", then "s"; if a comma is left, the loop takes
                    // another pass. A purely numeric remainder is the final page number and is
                    // counted as a single page, which ends the loop.
                    nPos = OldPages.IndexOf(",");
                    nPosDash = OldPages.IndexOf("-");
                    // if no more ","
                    // fix bug#4293 Get Printed page information bugs
                    if (!IsNumeric(OldPages) || 0 == nPosDash || nPosDash == OldPages.Length)
                    {
                        if (nPos < 0)
                        {
                            // if the subpage only contains "-", and the positon less than <len - 1>, like "1-3"
                            if (nPosDash >= 0)
                            {
                                iorg += GetDashPortionPages(nPosDash, OldPages, TotalPages, nOrder);
                            }
                            // if the subpage contains string "p", like "p1s1-p3s2" portion.
                            else if ((nPagePos = OldPages.IndexOf("p")) >= 0)
                            {
                                iorg += GetPPosPages(nPagePos, OldPages.IndexOf("s"), OldPages, TotalPages, 0, nOrder);
                            }
                            // if the subpage contains s, like "s1-s2" portion.	
                            else if ((nSectionPos = OldPages.IndexOf("s")) >= 0)
                            {
                                iorg += GetSPosPages(nSectionPos, OldPages, nOrder == 0 ? -1 : nOrder);
                            }
                            // if the subpage contains no "p", "s" and "-" string, like a single "2" portion.
                            else
                                return iorg;
                        }
                    }
                    else
                    {
                        nPos = OldPages.IndexOf(",");
                        // fix bug#4216 [Printing] unnormal print page mode
                        if (nPos < 0)
                        {
                            if (IsNumeric(OldPages))
                            {
                                nPages = GetAvailablePages((int)Convert.ChangeType(OldPages, typeof(int)), TotalPages, 0);
                                if (nPages > 0)
                                    iorg += GetRealPrintedPages(nPages, nPages, nOrder);
                            }
                            else if ((nPagePos = OldPages.IndexOf("p")) >= 0)
                            {
                                iorg += GetPPosPages(nPagePos, OldPages.IndexOf("s"), OldPages, TotalPages, 0, nOrder);
                            }
                            else
                                return iorg;
                        }
                    }
                }
            }
            // Repeated pages are counted once per appearance, so "1,1" adds the single-page count
            // twice.
            return iorg;
        }

        /// <summary>
        /// get printed pages for the condition : "1-3" or "p1s1-p4s2" or "s1-s2".
        /// </summary>
        /// <param name="nDashPos">the "-" position.</param>
        /// <param name="strRestPages">the string contains dash.</param>
        /// <param name="nTotalPages">the total pages of a document</param>
        /// <param name="nOrder">printed order, 0 from front to back, 1, from back to front.</param>
        /// <returns>printed pages with condition of : "1-3" or "p1s1-p4s2" or "s1-s2".</returns>
        protected virtual int GetDashPortionPages(int nDashPos, string strRestPages, int nTotalPages, int nOrder)
        {
            // Returns 0 for a negative dash position, an empty string or a zero page total. A
            // range with "s" and no "p" is a section range for GetSessionRangePages. Anything else
            // is read as two page ends by GetPageFrom, the start with true and the end with false,
            // and is counted only when the start is above 0.
            if (nDashPos < 0 || string.IsNullOrEmpty(strRestPages) || nTotalPages == 0)
            {
                return 0;
            }
            int iorg = 0;

            int ns = strRestPages.ToLowerInvariant().IndexOf("s");
            int np = strRestPages.ToLowerInvariant().IndexOf("p");
            if (ns >= 0 && np < 0)
            {
                iorg += GetSessionRangePages(strRestPages, nOrder);
            }
            else
            {
                int nPageFrom = GetPageFrom(nDashPos, strRestPages, nTotalPages, true);
                if (nPageFrom > 0)
                {
                    int nPageTo = GetPageFrom(nDashPos, strRestPages, nTotalPages, false);
                    // Reversed ends are swapped so GetRealPrintedPages always receives the lower
                    // page first; "5-3" is counted as 3 to 5.
                    if (nPageFrom < nPageTo)
                    {
                        iorg += GetRealPrintedPages(nPageFrom, nPageTo, nOrder);
                    }
                    else if (nPageFrom == nPageTo)
                    {
                        iorg += GetRealPrintedPages(nPageFrom, nPageTo, nOrder);
                    }
                    else
                    {
                        iorg += GetRealPrintedPages(nPageTo, nPageFrom, nOrder);
                    }
                }
            }
            return iorg;
        }

        /// <summary>
        /// get the printed pages with the range of "s1-s2" or "p1s1-p2s2".
        /// </summary>
        /// <param name="pagesRange">the range string.</param>
        /// <param name="TotalPages">the document total pages.</param>
        /// <param name="printOrder">the printed order, 0 from front to back, 1, from back to front.</param>
        /// <returns>the printed pages .</returns>
        protected virtual int CheckPS(string pagesRange, int TotalPages, int printOrder)
        {
            // Empty input gives 0. A "p" anywhere takes priority, so "p1s2" goes to GetPPosPages
            // with both letter positions. Only when there is no "p" does an "s" send the string to
            // GetSPosPages, with order 0 turned into -1. Text with neither letter gives 0.
            if (string.IsNullOrEmpty(pagesRange))
            {
                return 0;
            }

            // the "p" position.
            int nPagePos = pagesRange.ToLowerInvariant().IndexOf("p");
            // the "s" position.
            int nSectionPos = pagesRange.ToLowerInvariant().IndexOf("s");
            // more than one "p", such as: "p1s1-p2s2" 
            if (nPagePos >= 0)
            {
                return GetPPosPages(nPagePos, nSectionPos, pagesRange, TotalPages, 0, printOrder);
            }
            // more than one "s", such as: "s1-s2" 
            if (nSectionPos >= 0)
            {
                return GetSPosPages(nSectionPos, pagesRange, printOrder == 0 ? -1 : printOrder);
            }
            return 0;
        }
    }
}

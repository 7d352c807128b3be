/*
 * Puts content into the Word session held in m_wdApp: whole files, pictures and footer text at the
 * current selection, a mail-merge dialog, and Save As operations on a document. The insert methods
 * first check that the file exists and a document is open, then branch on an
 * EnumAttemptFileOperation value to embed or link the content, and report failures by logging
 * through LogHelper and showing a message box. InsertFooter parses the existing first-section
 * footer text to decide whether to ask before replacing part of it, while
 * SaveDocumentWatchFormatInstalled updates links, may convert the document, then calls SaveAs or
 * SaveAs2 depending on the old and new formats. The _miscUtils helper is shared state:
 * InsertFooter and HandleMailMerge fill it lazily from _wsCmdMgr, and the save method reads it
 * without filling it. _fileUtil supplies the read-only, in-use and check-in marks used throughout.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Interop.Word;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Inserts a file at the current selection, either as inserted content
        /// (enumAttemptReference) or as an IncludeText field linked to the file
        /// (enumAttemptOLELink); any other operation value does nothing. A null file, no open
        /// documents or a path that does not exist on disk all return silently without a message.
        /// </summary>
        internal virtual void InsertFile(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;
            if (m_wdApp.Documents.Count == 0)
                return;
            // Captured before any Word call so that the success path of the reference branch and
            // both catch blocks can write the same value back.
            bool bConfirmConversions = m_wdApp.Options.ConfirmConversions;
            if (File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.enumAttemptReference)
                    {
                        object bEmbed = true;
                        // In Selection.InsertFile the third argument is ConfirmConversions, so
                        // passing true here asks Word to confirm the file conversion for this one
                        // insertion.
                        m_wdApp.Selection.InsertFile(wsFile.FullName, ref missing, ref bEmbed, ref missing, ref missing);
                        // Writes back the option value read at entry, so
                        // Options.ConfirmConversions ends with its value from before the
                        // insertion.
                        m_wdApp.Options.ConfirmConversions = bConfirmConversions;

                        // After the content is inserted, a read-only local copy is made writable
                        // so File.Delete can remove it, then a profile object is loaded for that
                        // same path and Delink(true) is called on it. A writable copy is left on
                        // disk untouched.
                        if (File.Exists(wsFile.FullName) && _fileUtil.IsReadOnly(wsFile.FullName))
                        {
                            File.SetAttributes(wsFile.FullName, FileAttributes.Normal);
                            File.Delete(wsFile.FullName);
                            Jaldenex.Worksite.IManExProfile.ExProfileClass cls = new Jaldenex.Worksite.IManExProfile.ExProfileClass();
                            cls.LoadFromFile(wsFile.FullName, false);
                            cls.Delink(true);
                        }
                    }
                    else if (enumAttemptFileOperation == EnumAttemptFileOperation.enumAttemptOLELink)
                    {
                        // Linked fields are only allowed when the active document's path passes
                        // the _fileUtil document check; otherwise an information box is shown and
                        // nothing is inserted.
                        if (!_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                        {
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        // Marks the file so it is not checked in while the field is being pointed
                        // at it, and clears the mark afterwards, also when the field calls throw.
                        _fileUtil.SetShouldNotBeCheckedIn(wsFile.FullName);
                        try
                        {
                            // The field is created at the selection's range and then its
                            // LinkFormat.SourceFullName is set, so the field points at the file
                            // path instead of holding a copy of the content.
                            Microsoft.Office.Interop.Word.Range wdRange = m_wdApp.Application.Selection.Range;
                            object oPlaceHolderField = WdFieldType.wdFieldIncludeText;
                            Microsoft.Office.Interop.Word.Field fld = m_wdApp.ActiveDocument.Fields.Add(wdRange, ref oPlaceHolderField, ref missing, ref missing);
                            fld.LinkFormat.SourceFullName = wsFile.FullName;
                        }
                        finally
                        {
                            // Runs whether or not the field calls succeed, so the mark set just
                            // above never outlives this method.
                            _fileUtil.UnsetShouldNotBeCheckedIn(wsFile.FullName);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    // Restored first because this handler shows message boxes, and the option must
                    // be back to its entry value whatever branch follows.
                    m_wdApp.Options.ConfirmConversions = bConfirmConversions;
                    // Three outcomes: ERR_COMMAND_FAILED shows the converter message, the error
                    // code compared next shows the invalid-content message, and every other COM
                    // error is logged and shown with its full stack trace.
                    if (comEx.ErrorCode == ERR_COMMAND_FAILED)
                    {
                        string s = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_MISSING_CONVERTER;
						// The C# literal "\\r" is the two characters backslash and r, so a
						// resource text holding that sequence gets real line breaks before
						// display.
						MessageBox.Show(s.Replace("\\r", "\n"), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else if (comEx.ErrorCode == unchecked((int)0x800A16A0))
                    {
                        string s = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_INVALID_CONTENT;
                        // The message's {0} placeholder gets only the file name, e.g.
                        // "C:\temp\a.doc" is shown as "a.doc".
                        MessageBox.Show(string.Format(s, Path.GetFileName(wsFile.FullName.ToString())), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.Error, comEx, string.Empty);
                        // Theming is enabled only while the error dialog is shown; disposing the
                        // scope at the end of the using block turns it off again.
                        using (EnableThemingInScope enablethemes = new EnableThemingInScope(true))
                        {
                            // The resource's %1 marker is replaced with the full path of the file
                            // that failed.
                            string sErrorMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_INSERTFILE.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(sErrorMsg, comEx.GetType().ToString() + Environment.NewLine + comEx.Message, ExceptionHelper.GetCompleteStackTrace(comEx));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Non-COM failures get the same restore, logging and detailed dialog as the
                    // generic COM case, with no special error codes.
                    m_wdApp.Options.ConfirmConversions = bConfirmConversions;
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                    using (EnableThemingInScope enablethemes = new EnableThemingInScope(true))
                    {
                        string sErrorMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_INSERTFILE.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(sErrorMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }//InsertFile
        /// <summary>
        /// Inserts an image file at the current selection as an embedded picture
        /// (enumAttemptInsertPicture), a linked and stored picture (enumAttemptImageLink) or a
        /// linked-only picture (enumAttemptAttachment). Null file, no open document or a
        /// non-existent path returns silently.
        /// </summary>
        internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;
            if (m_wdApp.Documents.Count == 0)
                return;
            if (File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.enumAttemptInsertPicture)
                    {
                        // AddPicture takes LinkToFile then SaveWithDocument, so false and true
                        // here embed a copy of the picture with no link back to the file.
                        object bEmbed = true;
                        object bLink = false;
                        try
                        {
                            // Any failure of this call, whatever its cause, is treated as "not a
                            // picture": the inner catch shows that message and does not rethrow,
                            // so the outer handler never sees it.
                            m_wdApp.Selection.InlineShapes.AddPicture(wsFile.FullName, ref bLink, ref bEmbed, ref missing);
                        }
                        catch
                        {
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NOTAPICTURE, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Runs even when AddPicture failed above, so a read-only local copy is
                        // always made writable, deleted and passed to a profile object's
                        // Delink(true), as in InsertFile.
                        if (File.Exists(wsFile.FullName) && _fileUtil.IsReadOnly(wsFile.FullName))
                        {
                            File.SetAttributes(wsFile.FullName, FileAttributes.Normal);
                            File.Delete(wsFile.FullName);
                            Jaldenex.Worksite.IManExProfile.ExProfileClass cls = new Jaldenex.Worksite.IManExProfile.ExProfileClass();
                            cls.LoadFromFile(wsFile.FullName, false);
                            cls.Delink(true);
                        }
                    }
                    else if (enumAttemptFileOperation == EnumAttemptFileOperation.enumAttemptImageLink || enumAttemptFileOperation == EnumAttemptFileOperation.enumAttemptAttachment)
                    {
                        // Both linked forms require the active document to pass the same _fileUtil
                        // document check as InsertFile's field link; otherwise an information box
                        // is shown and nothing is inserted.
                        if (!_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                        {
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        object bEmbed = true;
                        object bLink = false;
                        if (enumAttemptFileOperation == EnumAttemptFileOperation.enumAttemptImageLink)
                        {
                            // LinkToFile and SaveWithDocument are both true: the picture keeps its
                            // link to the file and a copy is also stored in the document.
                            m_wdApp.Selection.InlineShapes.AddPicture(wsFile.FullName, ref bEmbed, ref bEmbed, ref missing);
                        }
                        else
                        {
                            // LinkToFile true and SaveWithDocument false: only the link is kept,
                            // so the document shows the picture by reading it from the file path.
                            m_wdApp.Selection.InlineShapes.AddPicture(wsFile.FullName, ref bEmbed, ref bLink, ref missing);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                    using (EnableThemingInScope enablethemes = new EnableThemingInScope(true))
                    {
                        string sErrorMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_INSERTPICTURE.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(sErrorMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }//InsertPicture


        /// <summary>
        /// Writes sFooter into the primary footer of the first section, through the Selection
        /// object while the view is seeked into the footer. If the footer already holds other text,
        /// the user is asked whether to replace it, put the new text before it or cancel. Null or
        /// empty input returns at once, and nothing is written when that footer does not exist.
        /// </summary>
        internal virtual void InsertFooter(string sFooter)
        {
            if (sFooter == null || sFooter.Length == 0)
                return;
            // When the window is split and has more than two panes, the second pane is closed so
            // the active pane used below is the one the footer is edited in.
            if (m_wdApp.ActiveWindow.View.SplitSpecial != WdSpecialPane.wdPaneNone && m_wdApp.ActiveWindow.Panes.Count > 2)
            {
                m_wdApp.ActiveWindow.Panes[2].Close();
            }
            // Normal and outline views are switched to print view so the footer can be reached
            // through SeekView later; other view types are left as they are.
            if (m_wdApp.ActiveWindow.ActivePane.View.Type == WdViewType.wdNormalView || m_wdApp.ActiveWindow.ActivePane.View.Type == WdViewType.wdOutlineView)
            {
                m_wdApp.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }

            long lSections = m_wdApp.ActiveDocument.Sections.Count;
            if (lSections < 1)
                return;
            // Filled lazily from _wsCmdMgr; SaveDocumentWatchFormatInstalled reads _miscUtils
            // without this check, so it depends on a call such as this one having run first.
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }
            if (m_wdApp.ActiveDocument.Sections.Count == 0)
                return; 

            // Only the first section's primary footer is read and tested; the text is later typed
            // into the footer of the page the selection is on.
            Microsoft.Office.Interop.Word.HeaderFooter headfootPri = m_wdApp.ActiveDocument.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
            if (headfootPri.Exists)
            {
                Font fontFooter = m_wdApp.Selection.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font;
                string strNonWELDAVOComponent = "";
                string sOldFooter = "";
                sOldFooter = m_wdApp.ActiveDocument.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text;

                // Word ends each paragraph of a range's text with "\r", so finding one means the
                // footer already has at least one paragraph mark; with none, the else branch at
                // the end simply types sFooter into the footer.
                int nIndex = sOldFooter.IndexOf("\r");
                if (nIndex >= 0)
                {
                    // The page-number parsing runs only when both the selection's section and the
                    // document's first section report page numbers in their primary footers.
                    if (m_wdApp.Selection.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.Count > 0)
                    {
                        if (m_wdApp.ActiveDocument.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.Count > 0)
                        {
                            var pageNumberAlignment = m_wdApp.ActiveDocument.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers[1].Alignment;
                            if ((pageNumberAlignment & WdPageNumberAlignment.wdAlignPageNumberLeft) != 0)
                            {
                                strNonWELDAVOComponent = sOldFooter.Substring(nIndex);
                                if (strNonWELDAVOComponent.Length > 0)
                                {
                                    int nIndexPageNumber = strNonWELDAVOComponent.IndexOf("\r");
                                    if (nIndexPageNumber > 0)
                                    {
                                        strNonWELDAVOComponent = strNonWELDAVOComponent.Substring(0, strNonWELDAVOComponent.IndexOf("\r"));
                                    }
                                    else
                                    {
                                        strNonWELDAVOComponent = "";
                                    }
                                }
                            }
                            else
                            {
                                // With a tab after the first paragraph mark, the text between them
                                // is taken as the existing part: for "A\rB 1\tPage\r" the mark is
                                // at 1 and the tab at 5, so Substring(2, 3) gives "B 1". A tab
                                // before the mark, or a mark at index 0, leaves the part empty.
                                nIndex = sOldFooter.IndexOf("\t");
                                if (nIndex >= 0)
                                {
                                    int nIndexPageNumber = sOldFooter.IndexOf("\r");
                                    if (nIndexPageNumber > 0 && nIndex > nIndexPageNumber)
                                    {
                                        strNonWELDAVOComponent = sOldFooter.Substring(nIndexPageNumber + 1, nIndex - nIndexPageNumber - 1);
                                    }
                                    else if (nIndexPageNumber < 0)
                                        strNonWELDAVOComponent = sOldFooter.Substring(0, nIndex);
                                }
                                else
                                {
                                    // Without a tab, the text before the first paragraph mark is
                                    // taken, e.g. "Matter 7\r" gives "Matter 7"; a footer that
                                    // starts with "\r" gives an empty part.
                                    nIndex = sOldFooter.IndexOf("\r");
                                    int nIndexPageNumber = sOldFooter.IndexOf("\r");
                                    if (nIndexPageNumber > 0)
                                    {
                                        strNonWELDAVOComponent = sOldFooter.Substring(0, nIndexPageNumber);
                                    }
                                    else
                                    {
                                        strNonWELDAVOComponent = "";
                                    }
                                    if (nIndex == sOldFooter.Length)
                                    {
                                        if (nIndexPageNumber > 0)
                                        {
                                            strNonWELDAVOComponent = sOldFooter.Substring(0, nIndexPageNumber);
                                        }
                                        else
                                        {
                                            strNonWELDAVOComponent = "";
                                        }
                                        if (strNonWELDAVOComponent.Length > 0)
                                        {
                                            if (IsNumeric(strNonWELDAVOComponent))
                                            {
                                                strNonWELDAVOComponent = "";
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    else if (nIndex > 0)
                    {
                        strNonWELDAVOComponent = sOldFooter.Substring(0, nIndex);
                    }

                    // Moves the selection into the footer of the current page; all typing and
                    // deleting below acts on that footer until the seek back to the main document.
                    m_wdApp.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekCurrentPageFooter;

                    if (strNonWELDAVOComponent != null && strNonWELDAVOComponent.Length > 0)
                    {
                        // %0 becomes a line break, %1 the existing footer part and %2 the new
                        // footer text, so the user sees both texts before choosing.
                        string strMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.INSERT_FOOTER_MSG_OVERRIDE;
                        strMsg = strMsg.Replace("%0", Environment.NewLine);
                        strMsg = strMsg.Replace("%1", strNonWELDAVOComponent);
                        strMsg = strMsg.Replace("%2", sFooter);
                        DialogResult msgBoxResult = MessageBox.Show(strMsg, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (msgBoxResult == DialogResult.Yes)
                        {
                            // Yes extends the selection rightwards by as many characters as the
                            // old part has, deletes that and writes sFooter in its place. This
                            // only removes the old text when the selection starts right before it,
                            // e.g. a 9-character "Client 42" needs the selection at its first
                            // character.
                            object oWdLength = WdUnits.wdCharacter;
                            object oLength = strNonWELDAVOComponent.Length;
                            object wdMove = WdMovementType.wdExtend;
                            m_wdApp.Selection.MoveRight(ref oWdLength, ref oLength, ref wdMove);
                            m_wdApp.Selection.Delete(ref oWdLength, ref oLength);
                            m_wdApp.Selection.Text = sFooter;
                        }
                        else if (msgBoxResult == DialogResult.No)
                        {
                            // No keeps the old text and types the new footer plus a space at the
                            // selection; Cancel matches neither branch, so nothing is written.
                            m_wdApp.Selection.TypeText(sFooter + " ");
                        }

                    }
                    else
                    {
                        // No existing part was found, so the new text is typed with a trailing
                        // space and no question is asked.
                        m_wdApp.Selection.TypeText(sFooter + " ");
                    }
                }
                else
                {
                    m_wdApp.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekCurrentPageFooter;
                    // A footer with no paragraph mark gets sFooter typed with no trailing space.
                    m_wdApp.Selection.TypeText(sFooter);
                }
                // Reached after every branch inside the Exists check, including Cancel, so the
                // view always leaves the footer before the method returns.
                m_wdApp.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekMainDocument;


            }
        }//InsertFooter

        /// <summary>
        /// Returns true only when every character is a decimal digit as char.IsDigit defines it,
        /// which includes digits of other scripts. An empty string is true because the loop never
        /// runs, null is false, and "12a" stops at index 2 and gives false.
        /// </summary>
        internal virtual bool IsNumeric(string str)
        {
            if (str == null)
                return false;

            bool bIsNumeric = true;
            int i = 0;
            while (i < str.Length)
            {
                if (!char.IsDigit(str, i++))
                {
                    bIsNumeric = false;
                    break;
                }
            }
            return bIsNumeric;
        }//IsNumeric

        /// <summary>
        /// Prepares and shows a mail-merge dialog. Null input returns, a container host shows a
        /// warning, and a session that is not connected or still connecting after SnapConnect
        /// returns without any message.
        /// </summary>
        internal virtual void HandleMailMerge(WSMailMerge mmMerge)
        {
            try
            {
                if (mmMerge == null)
                    return;

                // The merge is refused when the add-in is running inside another application's
                // container, before any connection attempt.
                if (IsOperatingInsideOtherContainer())
                {
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // SnapConnect is called first so the connection mode read next reflects that
                // attempt; only modes other than not-connected and connecting let the dialog open.
                _wsCmdMgr.SnapConnect();
                if (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.enumApplicationNotConnected && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.enumApplicationInConnecting)
                {
                    // The command manager and Word application are set on the dialog before it is
                    // cast to a Windows Forms Control and shown; an object that is not a Control
                    // throws InvalidCastException, which the catch below logs and reports.
                    mmMerge.WSCommandManager = _wsCmdMgr;
                    mmMerge.WordApplication = m_wdApp;

                    if (_miscUtils == null)
                    {
                        _miscUtils = _wsCmdMgr.GetMiscUtils();
                    }
                    ((System.Windows.Forms.Control)mmMerge).Show();
                }
            }
            catch (Exception ex)
            {
                // Every failure in this method, including one from SnapConnect, is logged and
                // shown with the mail-merge error text; the exception is not rethrown.
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (EnableThemingInScope enablethemes = new EnableThemingInScope(true))
                {
                    string sErrorMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_MAILMERGE;
                    WSMessageBox.Show(sErrorMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        #region SaveDocumentWatchFormatInstalled

        /// <summary>
        /// Saves the active document, because a null document object makes the main overload fall
        /// back to m_wdApp.ActiveDocument.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat)
        {
            return SaveDocumentWatchFormatInstalled(null, NewFileName, fileFormat);
        }

        /// <summary>
        /// Saves objDocument, or the active document when it is null or not a Word Document, under
        /// NewFileName in the Word save format fileFormat. Returns true only when every step
        /// finishes; names over 255 characters and any exception give false, exceptions after a
        /// message box.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
        {
            LogHelper.Debug(String.Format("SaveDocumentWatchFormatInstalled - new file name: {0}", NewFileName));
            bool bRet = false;
            object bAddtoRecent = false;
            object oFileName = NewFileName;
            object oFileFormat = fileFormat;
            try
            {
                if (NewFileName.Length > 255)
                {
                    int lastDotIndex = NewFileName.LastIndexOf(@".");
                    // Keeps the first 250 characters plus the extension from the last dot, e.g. a
                    // 300-character name ending ".docx" becomes 255 characters. The shortened name
                    // is only stored in oFileName and never saved, because this branch skips the
                    // whole save and returns false. If the name has no dot,
                    // lastDotIndex is -1 and Substring throws, which the generic catch below
                    // reports.
                    oFileName = NewFileName.Substring(0, 250) + NewFileName.Substring(lastDotIndex);
                    LogHelper.Debug("*** New file name is longer than 255 characters, aborting.");
                    return bRet;
                }
                else
                {
                    // The as-cast means a non-Document object is treated like null and the active
                    // document is saved instead.
                    Microsoft.Office.Interop.Word.Document oDoc = objDocument as Microsoft.Office.Interop.Word.Document;
                    if (oDoc == null)
                    {
                        oDoc = m_wdApp.ActiveDocument;
                    }
                    // The original path is kept to compare with the new name and, after the save,
                    // to check whether Word still holds that file open.
                    string oriPath = oDoc.FullName;
                    LogHelper.Debug(String.Format("document to be closed is {0}", oriPath));
                    // Links are updated only when the target path differs, compared
                    // case-insensitively in the current culture, so re-saving to the same path
                    // skips UpdateLinks.
                    if (String.Compare(oriPath, NewFileName, StringComparison.CurrentCultureIgnoreCase) != 0)
                    {
                        UpdateLinks(oDoc.FullName, EnumUpdateFrom.enumUpdateFromNewDocSaveAs);
                    }

                    // Reads the option through _miscUtils; if _miscUtils was never set, the
                    // NullReferenceException goes to the generic catch and the method returns
                    // false.
                    string maintainCompatFlag = (string)_miscUtils.GetOptionValue("INTEGRATION", "MaintainCompatibilityWith97And2003", null);
					// Convert runs only when the option is set and equals 0 and the target is one
					// of the XML formats; a non-numeric option value makes Convert.ToInt32 throw
					// FormatException, reported by the generic catch.
					if (!String.IsNullOrEmpty(maintainCompatFlag) && System.Convert.ToInt32(maintainCompatFlag) == 0)
					{

						if (FileFormatCodeIs2007In2007(fileFormat))
						{
							oDoc.Convert();
						}
					}

                    LogHelper.Debug(String.Format("save '{0}' as '{1}'", oDoc.FullName, NewFileName));
                    
                    // Passed as SaveAs2's final CompatibilityMode argument; it stays 0 unless the
                    // document-to-WORD2007SAVEFORMATINDEX_WORD2003XML case below sets a version.
                    object overwriteTextConv = 0;
                    bool doSaveAs2 = false;

                    // SaveAs2 is chosen only for a change between wdFormatDocument and
                    // WORD2007SAVEFORMATINDEX_WORD2003XML, in either direction; same-format saves
                    // and all other changes use SaveAs.
                    if (oDoc.SaveFormat != fileFormat)
                    {
                        if (oDoc.SaveFormat == (int)WdSaveFormat.wdFormatDocument && fileFormat == WORD2007SAVEFORMATINDEX_WORD2003XML)
                        {
                            // Word 2010 is tested first and gets the 2010 mode, then 2013 or later
                            // gets the 2013 mode; any other version leaves the mode at 0.
                            if (MiscUtils.IsWord2010(m_wdApp))
                            {
                                overwriteTextConv = (int)WdCompatibilityMode.wdWord2010;
                            }
                            else if (MiscUtils.IsWord2013OrLater(m_wdApp))
                            {
                                overwriteTextConv = (int)WdCompatibilityMode.wdWord2013;
                            }
                            doSaveAs2 = true;
                        }
                        else if (oDoc.SaveFormat == WORD2007SAVEFORMATINDEX_WORD2003XML && fileFormat == (int)WdSaveFormat.wdFormatDocument)
                        {
                            doSaveAs2 = true;
                        }
                    }

                    if (doSaveAs2)
                    {
                        LogHelper.Debug(String.Format("ConnectWord SaveDocumentWatchFormatInstalled  doc.SaveAs2 {0},  {1}, {2},", oFileName ?? "filename is null", oFileFormat ?? "oFileFormat is null", bAddtoRecent ?? "bAddtoRecent is null"));
                        oDoc.SaveAs2(ref oFileName, ref oFileFormat, ref missing, ref missing, ref bAddtoRecent,
                                     ref missing, ref missing, ref missing, ref missing, ref missing,
                                     ref missing, ref missing, ref missing, ref missing, ref missing,
                                     ref missing, ref overwriteTextConv);               
                    }
                    else
                    {
                        // Check if the document is ReadOnly. If it is not ReadOnly disable SaveAs message
                        bool originalValue = false;
                        bool onSaveSet = false;
                        // The markup warning is switched off only for writable documents, and
                        // onSaveSet records that so only a value this method changed is written
                        // back.
                        if (!oDoc.ReadOnly)
                        {
                            originalValue = m_wdApp.Options.WarnBeforeSavingPrintingSendingMarkup;
                            m_wdApp.Options.WarnBeforeSavingPrintingSendingMarkup = false;
                            onSaveSet = true;
                        }
                        LogHelper.Debug(String.Format("ConnectWord SaveDocumentWatchFormatInstalled  doc.SaveAs {0},  {1}, {2},", oFileName ?? "filename is null", oFileFormat ?? "oFileFormat is null", bAddtoRecent ?? "bAddtoRecent is null"));
                        // The first SaveAs failure is logged and swallowed so one retry can
                        // follow; the retry is not caught here, so a second failure goes to the
                        // outer handlers and the method returns false.
                        bool firstSaveAsSucceeded = true;
                        try
                        {
                            oDoc.SaveAs(ref oFileName, ref oFileFormat, ref missing, ref missing,
                                        ref bAddtoRecent, ref missing, ref missing, ref missing, ref missing,
                                        ref missing, ref missing, ref missing, ref missing, ref missing,
                                        ref missing, ref missing);
                        }
                        catch (Exception ioex)
                        {
                            firstSaveAsSucceeded = false;
                            LogHelper.PublishException(ExceptionType.Error, ioex, string.Empty);
                            LogHelper.Debug(String.Format("doc.SaveAs failed"));
                        }

                        if (!firstSaveAsSucceeded)
                        {
                            // if first SaveAs attempt did not succeed, wait 500 milliseconds and try again
                            Thread.Sleep(500);
                            LogHelper.Debug(String.Format("doc.SaveAs second attempt"));
                            oDoc.SaveAs(ref oFileName, ref oFileFormat, ref missing, ref missing,
                                            ref bAddtoRecent, ref missing, ref missing, ref missing, ref missing,
                                            ref missing, ref missing, ref missing, ref missing, ref missing,
                                            ref missing, ref missing);
                            LogHelper.Debug(String.Format("doc.SaveAs second attempt end"));
                        }

                        if (onSaveSet)
                        {
                            m_wdApp.Options.WarnBeforeSavingPrintingSendingMarkup = originalValue;
                        }
                    }

                    if (LogHelper.IsDebugEnabled)
                    {
                        // GetFileSize is only called when debug logging is on, so normal runs skip
                        // that file access.
                        LogHelper.Debug(String.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));
                    }

                    // Only logged: a path still in use after the save does not change the result.
                    if (_fileUtil.IsFileInUse(oriPath))
                    {
                        LogHelper.Debug(String.Format("*** document {0} is not released by Office app after save as new version.", oriPath));
                    }
                }
                // Reached only when no exception was thrown, including the over-length branch
                // being skipped; every catch leaves bRet false.
                bRet = true;
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // COM errors are written to the log only when debug logging is enabled, unlike the
                // generic catch, which always publishes.
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.PublishException(ExceptionType.Error, comEx, string.Empty);
                }
                // ERR_COMMAND_FAILED gets its own message; any other COM error shows the save
                // error with the target path and the whole exception text.
                if (comEx.ErrorCode == ERR_COMMAND_FAILED)
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_SAVEAS_COMMAND_FAILED, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                else
                {
                    using (EnableThemingInScope enablethemes = new EnableThemingInScope(true))
                    {
                        string sErrorMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                        System.Windows.Forms.MessageBox.Show(sErrorMsg + Environment.NewLine + comEx.ToString(), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Also handles the FormatException, NullReferenceException and the Substring
                // failure noted above, always logging and showing the detailed dialog.
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (EnableThemingInScope enablethemes = new EnableThemingInScope(true))
                {
                    string sErrorMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(sErrorMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            LogHelper.Debug(String.Format("SaveDocumentWatchFormatInstalled - {0}", bRet ? "succeeded" : "failed"));
            return bRet;
        }
        /// <summary>
        /// True only for the six listed XML save formats; every other value is false, including
        /// integers that match no WdSaveFormat member, since casting an int to an enum never
        /// throws.
        /// </summary>
        protected virtual bool FileFormatCodeIs2007In2007(int fileFormat)
        {
            bool ret = false;
            WdSaveFormat iFormat = (Microsoft.Office.Interop.Word.WdSaveFormat)fileFormat;
            switch (iFormat)
            {
                case WdSaveFormat.wdFormatXML:
                case WdSaveFormat.wdFormatXMLDocument:
                case WdSaveFormat.wdFormatXMLDocumentMacroEnabled:
                case WdSaveFormat.wdFormatXMLTemplate:
                case WdSaveFormat.wdFormatXMLTemplateMacroEnabled:
                case WdSaveFormat.wdFormatFlatXML:
                    ret = true;
                    break;
            }

            return ret;
        }//FileFormatCodeIs2007In2007
        #endregion SaveDocumentWatchFormatInstalled


        /// <summary>
        /// Returns the FullName of a Word Document object, or "" for null. The direct cast throws
        /// InvalidCastException for any other object type.
        /// </summary>
        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            if (doc != null)
            {
                Microsoft.Office.Interop.Word.Document wordDoc = (Microsoft.Office.Interop.Word.Document)doc;
                return wordDoc.FullName;
            }
            return "";
        }//GetDocumentFullNameFromObject


        /// <summary>
        /// When Word is visible, switches the active document window's source-documents display off
        /// if it is on. Every exception, for example from having no active document, is swallowed,
        /// and the window reference is released in the finally block, which also runs after the
        /// return inside the try.
        /// </summary>
        internal void CloseShowSourceDocuments()
        {
            if (m_wdApp.Visible)
            {
                Microsoft.Office.Interop.Word.Window activeWindow =null;
                try
                {
                    activeWindow = m_wdApp.ActiveDocument.ActiveWindow;
                    if (activeWindow.ShowSourceDocuments != WdShowSourceDocuments.wdShowSourceDocumentNone)
                    {
                        activeWindow.ShowSourceDocuments = WdShowSourceDocuments.wdShowSourceDocumentNone;
                        ComRelease(activeWindow);
                    }
                    return;
                }
                catch{}
                finally { ComRelease(activeWindow); }
            }
        }//CloseShowSourceDocuments

        /// <summary>
        /// Returns true when no story range of the document holds non-whitespace text or shapes.
        /// Null, or an object that is not a Word Document, throws ArgumentNullException.
        /// </summary>
        internal bool IsDocEmpty(object objDocument)
        {
            Microsoft.Office.Interop.Word.Document oDoc = objDocument as Microsoft.Office.Interop.Word.Document;
            if (oDoc == null)
            {
                throw new ArgumentNullException();
            }
            
            bool isEmpty = true;

            foreach (Microsoft.Office.Interop.Word.Range range in oDoc.StoryRanges)
            {
                // Whitespace-only text counts as empty, so a body holding only its final paragraph
                // mark "\r" does not make the document non-empty.
                if (!string.IsNullOrWhiteSpace(range.Text)) { isEmpty = false; break; }

                // A story with no text still makes the document non-empty when it holds at least
                // one shape, e.g. a lone picture in a header.
                if (range.ShapeRange.Count > 0) { isEmpty = false; break; }
            }

            return isEmpty;
        }
    }//ConnectWord

}//Com.weldaVo.WorkSiteOfficeAddins

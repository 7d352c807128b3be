/*
 * Handles closing, saving, opening and comparing Word documents for a document-management
 * connection, working through the Word object model and the command manager _wsCmdMgr. A close
 * runs through CorporateFileCloseHelper, which prompts to save and runs auto-versioning. It then
 * calls RequestCloseBasedOnDocStatus, which settles the read-only state and asks the command
 * manager to close. ManageMailMergeLink is called along the way to detach mail-merge data sources
 * without changing the Saved flag. OpenFiles opens a batch of files after extensibility events may
 * veto each one, then handles Final and read-only-recommended documents. Several methods close a
 * document and reopen it through OpenPreserveConfirmConversions after requesting a withhold, and
 * _miscUtils is created lazily by whichever method needs it first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using System.Diagnostics;
using Extensibility;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;

using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Microsoft.Office.Interop.Word;
using Document = Microsoft.Office.Interop.Word.Document;
using iManExt.WorkSite;
using System.Windows.Forms.VisualStyles;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {

        /// <summary>
        /// Exposes the g_boolDocumentOpenCalled field to other code in the assembly; reads and
        /// writes pass straight through with no checks.
        /// </summary>
        internal bool DocumentOpenCalled
        {
            get { return g_boolDocumentOpenCalled; }
            set { g_boolDocumentOpenCalled = value; }
        }

        /// <summary>
        /// Decides, for a document Word is closing, whether Word may close it (CanWordClose) and
        /// whether it counts as saved (IsDocSaved); a failed save or auto-versioning can also set
        /// Cancel. Documents that are not WorkSite documents get CanWordClose true and IsDocSaved
        /// false at once. An unsaved document prompts the user; a saved one goes straight to
        /// auto-versioning and RequestCloseBasedOnDocStatus. On an exception an error box is shown,
        /// and the flags keep whatever values they had when it was thrown.
        /// </summary>
        protected virtual void CorporateFileCloseHelper(ref bool CanWordClose, ref bool IsDocSaved, ref _Document Doc, ref bool Cancel)
        {
            bool bResult = false;
            try
            {
                // The name is captured before any save because this name, not a later
                // Doc.FullName, is the one handed to HandleAutoVersioning.
                string strDocFullName = Doc.FullName;

                // create Miscellaneous object
                if (_miscUtils == null)
                {
                    // _miscUtils is shared by several methods and is created by whichever of them
                    // runs first.
                    _miscUtils = _wsCmdMgr.GetMiscUtils();
                }

                // Non-WorkSite documents are left entirely to Word.
                if (!_fileUtil.IsWorkSiteDocument(strDocFullName))
                {
                    CanWordClose = true;
                    IsDocSaved = false;
                    return;
                }

                if (Doc.Saved == false)
                {
                    // The prompt gets the extra auto-recovery text only when
                    // IsAutoRecoveryTurnedOn is true; null means no extra text. Yes and OK are
                    // treated alike, and any result other than Yes, OK, No or Cancel leaves the
                    // flags as passed.
                    System.Windows.Forms.DialogResult result = _miscUtils.WantToSaveThis(Doc.Name, (this.IsAutoRecoveryTurnedOn()) ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                    if (result == DialogResult.Yes || result == DialogResult.OK)
                    {

                        // A full name without a directory separator means the document has no file
                        // on disk yet. Setting Cancel false and returning here leaves CanWordClose
                        // and IsDocSaved exactly as the caller passed them.
                        if (Doc.FullName.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0)
                        {
                            // Never saved yet, Word has to ask for a file name.
                            Cancel = false;
                            return;
                        }

                        // A failing save is not rethrown. It sets Cancel, and if Doc.Saved is
                        // still false afterwards, the else branch below reports both flags false.
                        try
                        {
                            Doc.Save();
                        }
                        catch
                        {
                            Cancel = true;
                        }

                        if (Doc.Saved)
                        {
                            // Suppress asking user whether need to merge_document_properties page on closing
                            ManageMailMergeLink(Doc);

                            // ManageMailMergeLink may close mail-merge data sources, but it writes
                            // back the Saved flag it found. The document is saved once more before
                            // the flags are set.
                            Doc.Save();
                            CanWordClose = true;
                            IsDocSaved = true;

                            // The WorkSite check uses the current name, while auto-versioning gets
                            // the name captured at entry. Only a true result leads to the close
                            // request; false turns both flags back to false so Word keeps the
                            // document open.
                            if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                            {
                                bResult = _wsCmdMgr.HandleAutoVersioning(Doc, strDocFullName, ref Cancel);
                                if (bResult)
                                {

                                    RequestCloseBasedOnDocStatus(Doc);

                                }
                                else
                                {
                                    CanWordClose = false;
                                    IsDocSaved = false;
                                }
                            }
                        }
                        else
                        {
                            CanWordClose = false;
                            IsDocSaved = false;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        // Declining to save still lets Word close the document. IsDocSaved is
                        // false when an auto-recovered copy of the document exists and true
                        // otherwise.
                        CanWordClose = true;

                        if (this.IsAutoRecoveredFileExisted(Doc))
                        {
                            IsDocSaved = false;
                        }
                        else
                        {
                            IsDocSaved = true;
                        }

                        // Suppress asking user whether need to merge_document_properties page on closing
                        ManageMailMergeLink(Doc);
                        if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                        {
                            // The third argument asks for auto-versioning after the close, because
                            // HandleAutoVersioning is not run on this path.
                            RequestCloseBasedOnDocStatus(Doc, false, true);
                        }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel keeps the document open in Word.
                        CanWordClose = false;
                        IsDocSaved = false;
                    }
                }
                else
                {
                    // An already saved document starts with both flags true; they are cleared only
                    // if auto-versioning fails.
                    CanWordClose = true;
                    IsDocSaved = true;

                    if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                    {
                        bResult = _wsCmdMgr.HandleAutoVersioning(Doc, strDocFullName, ref Cancel);
                        if (bResult)
                        {

                            RequestCloseBasedOnDocStatus(Doc);

                        }
                        else
                        {
                            CanWordClose = false;
                            IsDocSaved = false;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The error text replaces %1 with the document's full name. The exception type,
                // message and full stack trace are shown with theming enabled for the scope of the
                // box.
                LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                string msg = LocalizableResources.ERROR_DOCCLOSE.Replace("%1", Doc.FullName);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + System.Environment.NewLine,
                        e.GetType().ToString() + System.Environment.NewLine +
                        e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
        }

        /// <summary>
        /// Requests a close with no file-time sync and no forced auto-versioning.
        /// </summary>
        protected virtual void RequestCloseBasedOnDocStatus(_Document Doc)
        {
            RequestCloseBasedOnDocStatus(Doc, false, false);
        }

        /// <summary>
        /// Asks the command manager to close Doc's file, after detaching mail-merge links. The
        /// read-only state it passes lets the file system's read-only attribute override Word's own
        /// ReadOnly flag. RequestClose is called once if the first attempt succeeds; if that
        /// attempt is skipped or throws, the call near the end runs.
        /// </summary>
        protected virtual void RequestCloseBasedOnDocStatus(_Document Doc, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose_)
        {
            LogHelper.Debug("RequestCloseBasedOnDocStatus started");

            // read only
            bool ro = Doc.ReadOnly;
            // Example: Word reports the document as writable but the file is read-only on disk, so
            // ro becomes true and the modify-time sync is switched on. If Word reports read-only
            // but the file is writable, ro becomes false and the sync flag stays as passed.
            if (ro == false)
            {
                if (_fileUtil.IsReadOnly(Doc.FullName))
                {
                    ro = true;
                    bSyncFileModifyTime = true;
                }
            }
            else
            {
                if (_fileUtil.IsReadOnly(Doc.FullName) == false)
                {
                    ro = false;
                }
            }

            LogHelper.Debug("RequestCloseBasedOnDocStatus 02");

            // Every close request made through this method detaches mail-merge links, whichever
            // caller started it.
            ManageMailMergeLink(Doc);

            bool requestCloseDone = false;
            try
            {
                if (Doc.Permission != null)
                {
                    LogHelper.Debug("RequestCloseBasedOnDocStatus PolicyName: " + Doc.Permission.PolicyName);
                }

                // Only documents whose permission policy name equals this exact string, that are
                // read-only and that are WorkSite documents get the close request inside the try.
                // Any exception in this block, including one from reading Doc.Permission, is
                // logged and leaves requestCloseDone false.
                if (Doc.Permission.PolicyName == "Restricted Access")
                {
                    if (ro && _fileUtil.IsWorkSiteDocument(Doc.FullName))
                    {
                        LogHelper.Debug("RequestCloseBasedOnDocStatus Doc.FullName: " + Doc.FullName);
                        LogHelper.Debug("RequestCloseBasedOnDocStatus UndoCheckout false ");
                        _wsCmdMgr.RequestClose(Doc.FullName, ro, false, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
                        LogHelper.Debug("RequestCloseBasedOnDocStatus after RequestClose ");
                        requestCloseDone = true;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("RequestCloseBasedOnDocStatus " + e.Message);
            }

            LogHelper.Debug("RequestCloseBasedOnDocStatus 03");

            // Both calls pass identical arguments, so the flag only records whether the request
            // has already been made.
            if (!requestCloseDone)
            {
                LogHelper.Debug("RequestCloseBasedOnDocStatus false before RequestClose");
                _wsCmdMgr.RequestClose(Doc.FullName, ro, false, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
            }

            LogHelper.Debug("RequestCloseBasedOnDocStatus end");

        }

        /// <summary>
        /// Detaches the document from its mail-merge data source when the misc utilities ask for
        /// that on close, or when the document has no path. In every case it closes an open data
        /// source of a merge document, keeping the Saved flag as it was. The data source and header
        /// names are read first so their leftover files can be cleaned up afterwards. Errors inside
        /// the try are ignored; the reads before it and the cleanup calls after it are outside it.
        /// </summary>
        protected virtual void ManageMailMergeLink(_Document objDocumentToManageLink)
        {
            string szName = objDocumentToManageLink.MailMerge.DataSource.Name;
            string szHeaderName = objDocumentToManageLink.MailMerge.DataSource.HeaderSourceName;
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }
            try
            {
                // An empty Path means the document has never been saved to disk. Setting
                // MainDocumentType to wdNotAMergeDocument turns the document back into a normal
                // one.
                if (_miscUtils.RemoveMergeLinkOnClose() || objDocumentToManageLink.Path == "")
                {
                    if (objDocumentToManageLink.MailMerge != null &&
                        objDocumentToManageLink.MailMerge.MainDocumentType != Word.WdMailMergeMainDocType.wdNotAMergeDocument)
                    {
                        if (objDocumentToManageLink.MailMerge.DataSource != null)
                        {
                            objDocumentToManageLink.MailMerge.DataSource.Close();
                        }
                        objDocumentToManageLink.MailMerge.MainDocumentType = Word.WdMailMergeMainDocType.wdNotAMergeDocument;
                    }
                }
                #region
                // Hide the merge document properties page on document close
                bool boolSaved = objDocumentToManageLink.Saved;
                // If closing the data source changes the Saved flag, the value read just above is
                // written back, so this step never leaves the document looking modified.
                if (objDocumentToManageLink.MailMerge != null &&
                    objDocumentToManageLink.MailMerge.MainDocumentType != Word.WdMailMergeMainDocType.wdNotAMergeDocument
                    && objDocumentToManageLink.MailMerge.DataSource != null)
                {
                    objDocumentToManageLink.MailMerge.DataSource.Close();
                }
                // restore saved flag.
                if (objDocumentToManageLink.Saved != boolSaved)
                {
                    objDocumentToManageLink.Saved = boolSaved;
                }
                #endregion
            }
            catch
            {
            }
            // Cleanup uses the names read at entry and runs even when the try block failed.
            _wsCmdMgr.CleanupLeftoutFile(szName);
            _wsCmdMgr.CleanupLeftoutFile(szHeaderName);
        }

        /// <summary>
        /// Saves Word's active document; the overload describes the return codes.
        /// </summary>
        internal virtual int EnableSaveActiveDocument()
        {
            return EnableSaveActiveDocument(this.GetActiveDocument as Word._Document);
        }

        /// <summary>
        /// Returns 1 when the save leaves the document marked saved. Returns 0 when nothing was
        /// attempted: no document, never saved, or read-only in Word or on disk. Returns -1 when
        /// Saved is still false after saving or the save threw. Errors are logged and shown to the
        /// user, not rethrown.
        /// </summary>
        internal virtual int EnableSaveActiveDocument(_Document doc)
        {
            int docSaved = 1;

            try
            {
                if (doc == null)
                {
                    LogHelper.Debug("CurrDoc is null");
                    return 0;   // returning 0 so that the caller treats it as not successful but not a failure
                }

                // In case the document being saved is read-only or has never been saved then exit
                if (string.IsNullOrEmpty(doc.Path) || doc.ReadOnly || _fileUtil.IsReadOnly(doc.FullName))
                {
                    LogHelper.Debug("Document is Readonly");
                    return 0;
                }

                doc.Save();
                docSaved = (doc.Saved == true ? 1 : -1);
                LogHelper.Debug(String.Format("ConnectWord::EnableSaveActiveDocument() Saved Flag: {0}", docSaved));
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Error, e, string.Empty);

                string msg = LocalizableResources.ERROR_DOCSAVE.Replace("%1", (doc == null ? string.Empty : doc.FullName));

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + System.Environment.NewLine,
                        e.GetType().ToString() + System.Environment.NewLine +
                        e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                }

                docSaved = -1;
            }

            return docSaved;
        }

        /// <summary>
        /// Returns Word's active document as a plain object, or null when there is no Word
        /// application, no open document, or the COM call fails; callers cast the result
        /// themselves.
        /// </summary>
        internal virtual object GetActiveDocument
        {
            get
            {
                if (m_wdApp == null) return null;
                try
                {
                    return (m_wdApp.Documents.Count == 0 ? null : m_wdApp.ActiveDocument);
                }
                catch
                {
                    return null;
                }
            }
        }

        // Utility functions go here
        internal virtual void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            // Opens the files in saFiles in Word for the caller. Without a Word application it
            // returns at once and leaves CancelDefault untouched. Otherwise CancelDefault is set
            // true even for an empty list, so Word's default open is suppressed. The loop runs
            // inside one try: an exception ends it, files after the failing one are not opened,
            // and only the file held in fname at that moment is released from checkout.
            if (m_wdApp == null)
            {
                return;
            }

            CancelDefault = true;

            if (saFiles == null || saFiles.Count == 0)
            {
                return;
            }

            // fname and readOnly are declared outside the try so both catch blocks can name the
            // failed file and decide whether to release it.
            object fname = null;
            bool readOnly = false;

            try
            {
                bool bSynchronizeFileModifyTime = false;

                // Local open of documents is read only by default
                if (wsOpenType == EnumFileOpenType.LOCAL)
                {
                    readOnly = true;
                }

                // Hyperlink opens set the flag that is passed into Documents.Open. It later
                // triggers a close request when Word opens the file under a different name.
                if (wsOpenType == EnumFileOpenType.HYPERLINK)
                {
                    bSynchronizeFileModifyTime = true;
                }

                object objIsReadOnly = System.Convert.ChangeType(readOnly, typeof(object));
                object objSynchronizeFileModifyTime = System.Convert.ChangeType(bSynchronizeFileModifyTime, typeof(object));

                Document activeDocument;

                // This setting is read once before the loop and reused when a document is reopened
                // below; if reading it throws, the value passed stays missing.
                object saveCurrentConfirmConversion = missing;

                try
                {
                    saveCurrentConfirmConversion = m_wdApp.Options.ConfirmConversions;
                }
                catch
                {
                }

                object objAddToRecentFiles = false;
                bool cancel = false;
                for (int i = 0; i < saFiles.Count; i++)
                {
                    fname = saFiles.ItemByIndex(i).FullName;
                    cancel = false;
                    // Both extensibility events share one cancel flag, reset for each file. The
                    // second event sees the first one's value, and the value left after it decides
                    // whether the file is skipped.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen((string)fname, ref cancel);

                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2((string)fname, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref cancel);
                    if (cancel)
                    {
                        continue;
                    }

                    // ConfirmConversions is read again for each file and passed as that open's
                    // conversion-prompt argument.
                    object saveCurrentConfirmConversion2 = missing;
                    try
                    {
                        saveCurrentConfirmConversion2 = m_wdApp.Options.ConfirmConversions;
                    }
                    catch
                    {
                    }

                    // The file opens read-only for LOCAL opens and is not added to Word's recent
                    // files list.
                    activeDocument = m_wdApp.Documents.Open(ref fname, ref saveCurrentConfirmConversion2, ref objIsReadOnly, ref objAddToRecentFiles, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref objSynchronizeFileModifyTime, ref missing, ref missing, ref missing);

                    if (activeDocument == null)
                    {
                        // This message reaches the general catch below, which shows it and
                        // releases the checkout.
                        throw new Exception(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_COULDNOT_OPEN.Replace("%1", fname.ToString()));
                    }

                    if (bSynchronizeFileModifyTime)
                    {
                        var tmpFName = fname.ToString();
                        // Example: the requested file is C:\X\a.docx but Word reports C:\X\a.doc.
                        // The names differ even ignoring case, so if the requested file exists and
                        // is a WorkSite document, the command manager is asked to close that path.
                        if (string.Compare(activeDocument.FullName, tmpFName, true) != 0 && File.Exists(tmpFName) && _fileUtil.IsWorkSiteDocument(tmpFName))
                        {
                            _wsCmdMgr.RequestClose(tmpFName, false, true, false, false, false, false);
                        }
                    }

                    // A document marked Final gets a notice. On Word 2010 or later a Yes answer
                    // clears the Final mark; on earlier versions the notice is information only.
                    if (activeDocument.Final)
                    {
                        string strPromptFinalEdit = LocalizableResources.MARKED_AS_FINAL.Replace("\\n", Environment.NewLine).Replace("%1", LocalizableResources.IDS_DOCUMENT);

                        if (MiscUtils.IsWord2010OrLater(m_wdApp))
                        {
                            if (MessageBox.Show(
                                    strPromptFinalEdit +
                                        LocalizableResources.FINAL_EDIT_ANYWAY.Replace("\\n", Environment.NewLine),
                                    LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Asterisk) == DialogResult.Yes)
                            {
                                activeDocument.Final = false;
                            }
                        }
                        else
                        {
                            MessageBox.Show(
                                strPromptFinalEdit,
                                LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                        }

                    }

                    bool readOnlyRecommended = false;
                    try
                    {
                        readOnlyRecommended = activeDocument.ReadOnlyRecommended;
                    }
                    catch
                    {
                        //Might not work on earlier version of Office.
                    }

                    // The read-only-recommended prompt is handled only when the file was not
                    // opened read-only, is not read-only on disk, and the connection mode is DM_AS
                    // or DM_AS_ONLY. Yes reopens the file read-only, Cancel closes it and ends the
                    // whole method, and any other answer rewrites the file and reopens it
                    // writable.
                    if (readOnlyRecommended && !readOnly)
                    {
                        if (!_fileUtil.IsReadOnly((string)fname))
                        {
                            if ((_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.DM_AS)
                                || (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.DM_AS_ONLY))
                            {
                                DialogResult result = MessageBox.Show(Properties.LocalizableResources.IDS_SHOULD_OPEN_READ_ONLY.Replace("%1", activeDocument.Name), Properties.LocalizableResources._WORKSITE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                if (result == DialogResult.Yes)
                                {
                                    // The unlock path runs only in DM_AS mode for WorkSite
                                    // documents, and only when OnWorkSiteFileUnlock returns true
                                    // while leaving its out value false; otherwise the document
                                    // stays open as Word opened it.
                                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.DM_AS && _fileUtil.IsWorkSiteDocument(activeDocument.FullName))
                                    {
                                        bool nGetRetVal = false;
                                        if (_wsCmdMgr.OnWorkSiteFileUnlock((string)fname, true, EnumAttemptFileOperation.SET_LAST_KNOWN_STATE, ref nGetRetVal)
                                        && nGetRetVal != true)
                                        {
                                            // With Saved set true, the close has nothing pending
                                            // to save even though saveChanges is true. The
                                            // withhold is held only around this close. The file
                                            // then gets the ReadOnly attribute, which replaces its
                                            // other attributes, before the read-only reopen.
                                            activeDocument.Saved = true;
                                            object saveChanges = true;
                                            _wsCmdMgr.RequestWithholdRequestClose(fname.ToString());

                                            ((_Document)activeDocument).Close(ref saveChanges, ref missing, ref missing);
                                            _wsCmdMgr.RemoveWithholdRequestClose(fname.ToString());
                                            System.IO.File.SetAttributes(fname.ToString(), System.IO.FileAttributes.ReadOnly);
                                            object openReadOnly = true;
                                            activeDocument = m_wdApp.Documents.Open(ref fname, ref saveCurrentConfirmConversion, ref openReadOnly, ref objAddToRecentFiles, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                                        }
                                    }
                                }
                                else if (result == DialogResult.Cancel)
                                {
                                    // Cancel uses the same unlock test. When it passes, the
                                    // document is closed and the method returns, so any later
                                    // files in saFiles are not opened.
                                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.DM_AS && _fileUtil.IsWorkSiteDocument((string)fname))
                                    {
                                        bool nGetRetValIgnore = false;
                                        if (_wsCmdMgr.OnWorkSiteFileUnlock((string)fname, true, EnumAttemptFileOperation.SET_LAST_KNOWN_STATE, ref nGetRetValIgnore)
                                            && nGetRetValIgnore != true)
                                        {
                                            activeDocument.Saved = true;
                                            object saveChanges = true;
                                            ((_Document)activeDocument).Close(ref saveChanges, ref missing, ref missing);
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    // The temporary copy goes into the parent of the roaming
                                    // application-data folder. Example: for C:\A\B\Roaming,
                                    // lastIndex falls on the last backslash, so the path becomes
                                    // C:\A\B\. A document named Report.docx is then copied to
                                    // C:\A\B\$Report.docx.
                                    string tempPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                                    int lastIndex = tempPath.LastIndexOf("\\");
                                    if (lastIndex == tempPath.Length - 1)
                                    {
                                        tempPath = tempPath.Substring(0, lastIndex - 1);
                                    }
                                    tempPath = tempPath.Substring(0, lastIndex + 1);

                                    string tempFileName = tempPath + "$" + activeDocument.Name;

                                    // boolDocumentChangingNames is true only while SaveAs runs,
                                    // when the document briefly takes the temporary name.
                                    this.boolDocumentChangingNames = true;
                                    object otempFilename = tempFileName;

                                    // lineEnd is passed as the ReadOnlyRecommended argument, so
                                    // the temporary copy is saved with the recommendation off.
                                    object lineEnd = false;

                                    activeDocument.SaveAs(
                                              ref otempFilename, // FileName
                                              ref missing, // FileFormat
                                              ref missing, // LockComments
                                              ref missing, // Password
                                              ref objAddToRecentFiles, // AddToRecentFiles
                                              ref missing, // WritePassword
                                              ref lineEnd, // ReadOnlyRecommended
                                              ref missing, // EmbedTrueTypeFonts
                                              ref missing, // SaveNativePictureFormat
                                              ref missing, // SaveFormsData
                                              ref missing, // SaveAsAOCELetter
                                              ref missing, // Encoding
                                              ref missing, // InsertLineBreaks
                                              ref missing, // AllowSubstitutions
                                              ref missing, // LineEnding
                                              ref missing); // AddBiDiMarks

                                    this.boolDocumentChangingNames = false;
                                    // The open document now carries the temporary name. It is
                                    // closed, the temporary copy overwrites the original file, and
                                    // the original is reopened writable.
                                    activeDocument.Saved = true;
                                    object saveChanges = true;
                                    ((_Document)activeDocument).Close(ref saveChanges, ref missing, ref missing);

                                    System.IO.File.Copy(tempFileName, (string)fname, true);

                                    object openReadOnly = false;
                                    activeDocument = m_wdApp.Documents.Open(ref fname, ref saveCurrentConfirmConversion, ref openReadOnly, ref objAddToRecentFiles, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

                                    // The recommendation is switched back on and saved into the
                                    // original, then the temporary file is deleted through the
                                    // misc utilities.
                                    activeDocument.ReadOnlyRecommended = true;
                                    activeDocument.Save();

                                    if (_miscUtils == null)
                                    {
                                        _miscUtils = _wsCmdMgr.GetMiscUtils();
                                    }

                                    _miscUtils.DeleteWorkSiteFile(tempFileName, false, true);
                                }
                            }
                        }
                    }

                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // ERR_COMMAND_FAILED is reported with the missing-converter message. With
                // ConfirmConversions off it is logged as a warning and shown with details; with it
                // on, only a plain warning box appears. The second code shows the invalid-content
                // message formatted with the file name. Every other COM error is logged and shown
                // as an open failure.
                if (e.ErrorCode == ERR_COMMAND_FAILED)
                {
                    string szMisconvertLoadMsg;
                    if (!m_wdApp.Options.ConfirmConversions)
                    {
                        LogHelper.PublishException(ExceptionType.Warning, e, string.Empty);
                        szMisconvertLoadMsg = LocalizableResources.IDS_MISSING_CONVERTER.Replace("\\r\\n", Environment.NewLine);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(szMisconvertLoadMsg, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                        }
                    }
                    else
                    {
                        // This section is for when the conversion setting is on
                        string szMissingFilterMsg = LocalizableResources.IDS_MISSING_CONVERTER;
                        MessageBox.Show(szMissingFilterMsg.Replace("\\r\\n", Environment.NewLine),
                            LocalizableResources._WORKSITE,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
                else if (e.ErrorCode == -2146822496)
                {
                    string szfileCorrupt = LocalizableResources.IDS_INVALID_CONTENT;
                    MessageBox.Show(string.Format(szfileCorrupt, System.IO.Path.GetFileName(fname.ToString())),
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    LogHelper.PublishException(ExceptionType.Error, e, string.Empty);

                    string msg = LocalizableResources.ERROR_DOCOPEN.Replace("%1", fname.ToString());
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(msg, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                    }
                }

                // if the document open fails, the document will be kept open for checkout
                // we need to release it from the server and from the cache

                if (System.IO.File.Exists(fname.ToString()) && readOnly == false
                    && _fileUtil.IsWorkSiteDocument(fname.ToString()))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(fname.ToString());
                }
            }
            catch (Exception e)
            {
                // Any non-COM exception is logged and shown as an open failure for the file in
                // fname, then followed by the same release as in the COM case.
                LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                string msg = LocalizableResources.ERROR_DOCOPEN.Replace("%1", fname.ToString());

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg
                        , e.GetType().ToString() + Environment.NewLine + e.Message
                        , ExceptionHelper.GetCompleteStackTrace(e)
                        );
                }

                // if the document open fails, the document will be kept open for checkout
                // we need to release it from the server and from the cache

                if (System.IO.File.Exists(fname.ToString()) && readOnly == false
                    && _fileUtil.IsWorkSiteDocument(fname.ToString()))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(fname.ToString());
                }
            }
        }

        /// <summary>
        /// Does nothing here; being virtual, a derived class can supply shutdown work.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
        }

        /// <summary>
        /// Turns a space-separated list of extensions into a semicolon-separated filter pattern.
        /// Null gives null, and input whose first space is missing or at index 0 is returned whole
        /// with "*." in front. Example: for "doc rtf" the space is found at 3, so "*.doc " is
        /// appended with its trailing space, leaving "rtf"; then ";*.rtf" is appended, giving
        /// "*.doc ;*.rtf".
        /// </summary>
        protected virtual string GetConstructedExtension(string sExt)
        {
            string strStart = "*.";
            if (sExt == null) { return null; }
            if (sExt.IndexOf(" ", 0) <= 0)
            {
                return (strStart + sExt);
            }

            string sFiltExt = "";
            while (sExt != null && sExt.Length > 0)
            {
                int newPos = sExt.IndexOf(" ", 0);
                if (newPos < 0)
                {
                    if (sExt.Length > 0)
                    {
                        if (sFiltExt.Length != 0)
                        {
                            sFiltExt += ";";
                        }
                        sFiltExt += strStart;
                        sFiltExt += sExt;
                    }
                    break;
                }

                string sSubStr = sExt.Substring(0, newPos + 1);
                if (sSubStr != null && sSubStr.Length > 0)
                {
                    if (sFiltExt != null && sFiltExt.Length > 0)
                    {
                        sFiltExt += ";";
                    }
                    sFiltExt += strStart;
                    sFiltExt += sSubStr;
                }

                // Text after the last space is added by the newPos < 0 branch. An input ending in
                // a space stops the loop once sExt becomes empty, so "doc " gives "*.doc ".
                sExt = sExt.Substring(newPos + 1);
            }
            return sFiltExt;
        }

        /// <summary>
        /// Opens a file with Word's conversion prompt switched off, in the given Format and without
        /// adding it to the recent files list. The user's ConfirmConversions setting is restored
        /// whether the open succeeds or fails. A failure is logged and rethrown as a new Exception
        /// that carries only the original message.
        /// </summary>
        internal virtual object OpenPreserveConfirmConversions(object strActiveDocumentFullName, int nFormat)
        {
            bool bConfirmConversions = m_wdApp.Options.ConfirmConversions;
            object objAddToMRU = false;
            object objFormat = nFormat;

            object activeFile = null;
            try
            {
                m_wdApp.Options.ConfirmConversions = false;
                activeFile = m_wdApp.Documents.Open(
                    ref strActiveDocumentFullName,
                    ref missing,
                    ref missing,
                    ref objAddToMRU,
                    ref missing,
                    ref missing,
                    ref missing,
                    ref missing,
                    ref missing,
                    ref objFormat,
                    ref missing,
                    ref missing,
                    ref missing,
                    ref missing,
                    ref missing,
                    ref missing);
                m_wdApp.Options.ConfirmConversions = bConfirmConversions;
            }
            catch (System.Exception e)
            {
                m_wdApp.Options.ConfirmConversions = bConfirmConversions;
                _logEvent.LogErrorEvent(e.ToString());
                throw new Exception(e.Message);
            }
            return activeFile;
        }

        /// <summary>
        /// Returns the number of open Word documents. With none open it returns 0, and if a
        /// non-empty message is given it shows that message with %1 replaced by the document label.
        /// </summary>
        internal virtual int GetWordDocumentCount(string NoDocumentOpenedMeg)
        {
            if (m_wdApp.Documents.Count > 0)
            {
                return m_wdApp.Documents.Count;
            }
            else
            {
                if (NoDocumentOpenedMeg != null && NoDocumentOpenedMeg.Length > 0)
                {
                    MessageBox.Show(NoDocumentOpenedMeg.Replace("%1", LocalizableResources.IDS_DOCUMENT),
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                return 0;
            }
        }

        /// <summary>
        /// Empties the clipboard when the active document is unprotected, and for a saved active
        /// document also closes and reopens it. Returns false when there is no selection, no open
        /// document, or the active document is protected, and true once the clipboard has been
        /// emptied.
        /// </summary>
        internal virtual bool RequestResetClipboardOnFileClose(string FileFullName)
        {
            bool bResult = false;

            // Clear the clipboard whenever we are trying to close the document.
            if (m_wdApp.Selection != null && m_wdApp.Documents.Count > 0)
            {
                _Document wdDoc = m_wdApp.ActiveDocument;
                if (wdDoc == null)
                {
                    return false;
                }

                if (wdDoc.ProtectionType != WdProtectionType.wdNoProtection)
                {
                    return false;
                }

                bResult = true;

                if (_miscUtils == null)
                {
                    _miscUtils = _wsCmdMgr.GetMiscUtils();
                }

                IntPtr HWND = new System.IntPtr(_miscUtils.GetHWnd());
                NativeMethods.OpenClipboard(HWND);
                NativeMethods.EmptyClipboard();
                NativeMethods.CloseClipboard();

                // Only a saved document is cycled. Its save format is mapped to an open type, a
                // withhold is requested for its name, and the context item
                // iManO2K.ResettingClipboard is set only while the close-sources event and the
                // close run. The file is then reopened through OpenPreserveConfirmConversions and
                // marked saved.
                if (wdDoc.Saved)
                {
                    int nFileType;
                    int nWdFormat = wdDoc.SaveFormat;
                    nFileType = GetWordOpenDocumentType(nWdFormat);
                    string szWdFullName = wdDoc.FullName;
                    _wsCmdMgr.RequestWithholdRequestClose(szWdFullName);
                    _wsCmdMgr.GetWSExtensibility().SetContextItem("iManO2K.ResettingClipboard", true);
                    _wsCmdMgr.GetWSExtensibility().FireDocumentCloseSources(m_wdApp.ActiveDocument);
                    ((_Document)m_wdApp.ActiveDocument).Close(ref missing, ref missing, ref missing);
                    _wsCmdMgr.GetWSExtensibility().RemoveContextItem("iManO2K.ResettingClipboard");
                    wdDoc = (_Document)OpenPreserveConfirmConversions(szWdFullName, nFileType);
                    if (wdDoc != null) { wdDoc.Saved = true; }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Closes activeFile and, if the file at strSavedFileName exists, reopens it in the format
        /// the closed document was saved in, marked as saved. Returns the reopened document, or
        /// null when an argument is null or the file is missing.
        /// </summary>
        internal virtual object ReleaseOldDocumentFileHandle(object activeFile, object strSavedFileName)
        {
            if (activeFile == null || strSavedFileName == null)
            {
                return null;
            }

            // To avoid invocation of OnOtherAddInApplicationPreCloseSource for this file
            this._wsCmdMgr.RequestWithholdRequestClose(strSavedFileName.ToString());

            int nFileType = 0;
            int nWdFormat = 0;
            Document wdAciveFile = (Document)activeFile;

            // SaveFormat is read before Close, while the document object is still open, so the
            // reopen can use the same format.
            nWdFormat = wdAciveFile.SaveFormat;
            ((_Document)wdAciveFile).Close(ref missing, ref missing, ref missing);

            nFileType = GetWordOpenDocumentType(nWdFormat);
            if (System.IO.File.Exists(strSavedFileName.ToString()) == true)
            {
                Document doc = (Document)OpenPreserveConfirmConversions(strSavedFileName, nFileType);
                doc.Saved = true;
                return doc;
            }
            return null;
        }

        /// <summary>
        /// Treats a document as embedded in another application when it has a Container and Word's
        /// window is not visible. A null input or any exception gives false.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer(_Document Doc)
        {
            try
            {
                if (Doc == null)
                {
                    return false;
                }
                object objContainer = Doc.Container;
                if (objContainer != null
                    && Doc.Application != null
                    && !Doc.Application.Visible)
                {
                    return true;
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Applies the check to Word's active document; returns false when no document is open or
        /// the call fails.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            if (m_wdApp.Documents.Count == 0)
            {
                return false;
            }
            try
            {
                return IsOperatingInsideOtherContainer((_Document)m_wdApp.ActiveDocument);
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Merges a revised document into an original with MergeDocuments, using the comparison
        /// settings in options. A side whose name starts with :InMemory: is looked up among open
        /// documents; otherwise it is opened from disk. Returns false only when the merge event is
        /// cancelled. Errors are logged and shown, and the method still returns true. Screen
        /// updating is switched back on on every path except cancel.
        /// </summary>
        internal virtual bool CombineDocument(ICompareWSOptions options)
        {
            try
            {
                object defaultValue = m_wdApp.Options.ConfirmConversions;
                bool savedDocFlag = false;
                object readOnlyOriginalDoc = System.Convert.ChangeType(options.OriginalDocument.ReadOnly, typeof(object));
                object revOriginalDocType = System.Convert.ChangeType(savedDocFlag, typeof(object));

                object wordFieldDisplayElement = false;
                string origPath = options.OriginalDocument.FullName;
                string inMemoryPath = ":InMemory:";
                Document origDoc = null;
                object objRevDocType = null;
                // For an :InMemory: name the prefix is stripped and the rest is matched exactly,
                // case-sensitively, against open documents' full names. With no match, origDoc
                // stays null and no merge happens.
                if (origPath.StartsWith(inMemoryPath))
                {
                    // we need to find the target document in the opened documents list.
                    foreach (Document wordDoc in m_wdApp.Documents)
                    {
                        string szFullName = origPath.Remove(0, inMemoryPath.Length);
                        if (wordDoc.FullName.CompareTo(szFullName) == 0)
                        {
                            origDoc = wordDoc;
                            break;
                        }
                    }
                }
                else
                {
                    objRevDocType = options.OriginalDocument.FullName;
                    // The original is opened with the current ConfirmConversions value and its
                    // ReadOnly setting from options, and it is not added to recent files.
                    origDoc = m_wdApp.Documents.Open(ref objRevDocType, ref defaultValue, ref readOnlyOriginalDoc, ref wordFieldDisplayElement, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref revOriginalDocType, ref missing, ref missing);
                }


                Document revDoc = null;
                origPath = options.RevisedDocument.FullName;
                if (origPath.StartsWith(inMemoryPath))
                {
                    // we need to find the target document in the opened documents list.
                    foreach (Document wordDoc in m_wdApp.Documents)
                    {
                        string szFullName = origPath.Remove(0, inMemoryPath.Length);
                        if (wordDoc.FullName.CompareTo(szFullName) == 0)
                        {
                            revDoc = wordDoc;
                            break;
                        }
                    }
                }
                else
                {
                    objRevDocType = options.RevisedDocument.FullName;
                    // The revised document is opened with the original document's ReadOnly setting
                    // from options.
                    readOnlyOriginalDoc = System.Convert.ChangeType(options.OriginalDocument.ReadOnly, typeof(object));
                    revDoc = m_wdApp.Documents.Open(ref objRevDocType, ref defaultValue, ref readOnlyOriginalDoc, ref wordFieldDisplayElement, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref revOriginalDocType, ref missing, ref missing);
                }

                // The merge event receives the original document, the revised file's name and this
                // target value, and may set cancel to stop the merge.
                int nWdCompareTargetRevised = 4;
                bool cancel = false;
                // fire merge documents event for the original document
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments((object)origDoc, options.RevisedDocument.FullName, nWdCompareTargetRevised, ref cancel);
                if (cancel)
                {
                    // the program cancelled this event.
                    return false;
                }
                // The merge runs only when both documents were found or opened.
                if (origDoc != null && revDoc != null)
                {
                    m_wdApp.MergeDocuments(
                        origDoc,
                        revDoc,
                        options.destination,
                        options.GranularityLevel,
                        options.CompareFormatting,
                        options.CompareCaseChanges,
                        options.CompareWhiteSpace,
                        options.CompareTables,
                        options.CompareHeaders,
                        options.CompareFootnotes,
                        options.CompareTextboxes,
                        options.CompareFields,
                        options.CompareComments,
                        options.CompareMoves,
                        options.OriginalAuthor,
                        options.RevisedAuthor,
                        options.FormatForm);
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                string msg = LocalizableResources.ERROR_DOCCOMPARE.Replace("%1", options.RevisedDocument.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg, e.GetType().ToString() + System.Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            m_wdApp.ScreenUpdating = true;
            return true;
        }
    }
}

/*
 * Coordinates how Word documents are saved and closed, and how files are opened, through the
 * document-management command layer `_wsCmdMgr` and the file helper `_fileUtil`. On close,
 * FileSaveOnClose and CorporateFileCloseHelper decide whether to save or prompt and whether to run
 * auto-versioning, then hand the close to RequestCloseBasedOnDocStatus, which derives the
 * undo-checkout flag from the document's and the file's read-only state. ManageMailMergeLink runs
 * on these save and close paths to close or detach mail-merge data sources without dirtying the
 * document. OpenFiles opens each requested file with Documents.Open, lets extensibility hooks skip
 * files, and deals with final and read-only-recommended documents, sometimes by closing and
 * reopening them. `_miscUtils` is fetched lazily from `_wsCmdMgr` by several methods, and
 * close-and-reopen sequences are bracketed by RequestWithholdRequestClose calls.
 */
using System;
using Com.weldaVo.WorkSiteAddinInterfaces;
using WSO14PatcherLib;
using System.IO;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security;
using iManExt;
using iManExtManagedUtil;
using Microsoft.Win32;
using Authentication;
using AuditTrail;
using GeneralUtils;
using FileVersioning;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteLib;
using BrameZaNet;
using System.Diagnostics;
using dortaLia;
using WSRes;
using System.Security.Cryptography;
using System.Windows.Forms;
using stdole;
using System.ComponentModel;
using Com.weldaVo.WeldaVoIntegrationsLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Decides what the close path does from EnableSaveActiveDocument's code. With 0 (no
        /// document, no path yet, or read-only) the document goes to SaveToWorkSiteOnClose, which
        /// may set Cancel through its ref. With -1 (Word's save failed) the user is warned and the
        /// close is cancelled. With 1 (saved) nothing more happens and Cancel stays false.
        /// </summary>
        protected virtual void FileSaveOnClose(Microsoft.Office.Interop.Word._Document Document, ref bool Cancel)
        {
            if (_miscUtils == null) _miscUtils = _wsCmdMgr.GetMiscUtils();

            // Carries the path, the read-only flag and the live COM document into
            // SaveToWorkSiteOnClose.
            WSFile FileParam = new WSFile();
            FileParam.FullName = Document.FullName;
            FileParam.ReadOnly = Document.ReadOnly;
            FileParam.Object = Document;

            // Reset first so that only the -1 branch or SaveToWorkSiteOnClose below can stop the
            // close.
            Cancel = false;

            int nFlag = EnableSaveActiveDocument(Document);

            // For a null, unsaved or read-only document, Word's own save was not attempted; the
            // log text describes this case as saving a new document.
            if (nFlag == 0)
            {
                bool isCollab = false;
                LogHelper.Debug(string.Format("Save {0} as a new document to WorkSite", Document.FullName));
                this._wsCmdMgr.SaveToWorkSiteOnClose(FileParam, EnumCheckinDisposition.enumCheckinAsSameVersion, EnumCheckinOption.enumCheckinOptionNone, null, -1, ref isCollab, ref Cancel);
            }
            else if (nFlag == -1)
            {
                // Reached when Save left Saved false or threw; cancelling keeps the document open
                // so the user's changes stay in Word.
                System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_FILE_CLOSE_WARNING, LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                Cancel = true;
                LogHelper.Debug(string.Format("Failed to save {0}, set Cancel flag to true", Document.FullName));
            }
        }

        //WSO-3066
        protected virtual void CorporateFileCloseHelper(ref bool CanWordClose, ref bool IsDocSaved, ref Microsoft.Office.Interop.Word._Document Doc, ref bool Cancel)
        {
            // Tracks only the result of HandleAutoVersioning; a false result keeps the document
            // open by clearing both output flags. The method's result lives in CanWordClose,
            // IsDocSaved and Cancel: documents that _fileUtil does not recognise may close,
            // reported as not saved; unsaved recognised documents prompt Yes/No/Cancel; saved ones
            // go straight to auto-versioning and RequestCloseBasedOnDocStatus.
            bool boolAutoVersion = false;

            try
            {

                // Captured before any save so HandleAutoVersioning receives the path the document
                // had on entry, even if saving changes FullName.
                string strFullName = Doc.FullName;
                if (_miscUtils == null) _miscUtils = _wsCmdMgr.GetMiscUtils();

                if (!_fileUtil.IsWorkSiteDocument(strFullName))
                {
                    CanWordClose = true;
                    IsDocSaved = false;
                }
                else
                {
                    if (!Doc.Saved) // Ask to Save the document
                    {
                        // The auto-recovery note is appended to the prompt only when
                        // IsAutoRecoveryTurnedOn is true; OK and Yes are treated alike below.
                        System.Windows.Forms.DialogResult nResult = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                        if (nResult == System.Windows.Forms.DialogResult.Yes || nResult == System.Windows.Forms.DialogResult.OK)
                        {
                            // WSO -2621: File property not reflected properly if combined with a template.
                            // Let Word determine if it's a new file or updated file
                            if (Doc.FullName.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0)
                            {
                                // A FullName with no directory separator (for example "Document1")
                                // has never been saved to disk, so Word is left to run its own
                                // save with Cancel false.
                                Cancel = false;
                                return;
                            }

                            //WSO-3066 Word exceptions on save are caught here so that Cancel can be set.
                            try
                            {
                                // A thrown save only sets Cancel; the flow continues, and the
                                // Saved check below decides whether the close proceeds.
                                Doc.Save();
                            }
                            catch
                            {
                                Cancel = true;
                            }

                            // Saved is true here only if the save above succeeded, so this gate
                            // covers both a thrown and a silently failed save.
                            if (Doc.Saved)
                            {
                                // ManageMailMergeLink can switch the document to a non-merge
                                // document before it snapshots Saved, so the document may be dirty
                                // again; the second Save writes that change.
                                ManageMailMergeLink(Doc);
                                Doc.Save();
                                CanWordClose = true;
                                IsDocSaved = true;
                                // Re-checked with the current FullName, since saving may have
                                // changed the name.
                                if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                                {
                                    // Cancel is passed through, so auto-versioning can itself
                                    // cancel the close; a false result keeps Word open and reports
                                    // the document as unsaved.
                                    boolAutoVersion = _wsCmdMgr.HandleAutoVersioning(Doc, strFullName, ref Cancel);
                                    if (boolAutoVersion)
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
                        else if (nResult == System.Windows.Forms.DialogResult.No)
                        {
                            // The user declined to save. The document is still reported as saved
                            // unless an auto-recovered copy exists, in which case IsDocSaved is
                            // false.
                            CanWordClose = true;
                            //WSO-3027, adjusting the doc save status if the file is recovered in traditional link mode
                            if (IsAutoRecoveredFileExisted(Doc))
                            {
                                IsDocSaved = false;
                            }
                            else
                            {
                                IsDocSaved = true;
                            }

                            ManageMailMergeLink(Doc);
                            if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                            {
                                // No HandleAutoVersioning on this path; the close instead passes
                                // boolForceAutoversionAfterClose_ true and does not sync the
                                // file's modified time.
                                RequestCloseBasedOnDocStatus(Doc, false, true); //WSO-998
                            }
                        }
                        else if (nResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            // The dialog's Cancel keeps Word open, but the Cancel parameter itself
                            // is left as it was.
                            CanWordClose = false;
                            IsDocSaved = false;
                        }
                    }
                    else// Already saved
                    {
                        // Mirrors the Yes path after a successful save: close allowed unless
                        // auto-versioning returns false.
                        CanWordClose = true;
                        IsDocSaved = true;
                        if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                        {
                            boolAutoVersion = _wsCmdMgr.HandleAutoVersioning(Doc, strFullName, ref Cancel);
                            if (boolAutoVersion)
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
            }
            catch (System.Exception ex)
            {
                // Any failure is logged and shown with its full stack trace; the output flags keep
                // whatever values were set before the exception.
                LogHelper.PublishException(ExceptionType.SystemError, ex, string.Empty);
                string strMessage1 = LocalizableResources.ERROR_DOCCLOSE.Replace("%1", Doc.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage1 + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }

            }
        }


        //New overload created to trigger Release but not to sync local file's last modified value with weldaVo.
        //WSO-3066
        protected virtual void RequestCloseBasedOnDocStatus(Microsoft.Office.Interop.Word._Document Doc)
        {
            // Release without syncing the modified time and without forced auto-versioning after
            // close.
            RequestCloseBasedOnDocStatus(Doc, false, false);
        }


        /// <summary>
        /// Computes the undo-checkout flag and asks `_wsCmdMgr` to close the file. The flag ends up
        /// equal to the file's read-only state. The modified-time sync is forced on only when Word
        /// had the document open writable but the file on disk is read-only.
        /// </summary>
        protected virtual void RequestCloseBasedOnDocStatus(Microsoft.Office.Interop.Word._Document Doc, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose_)
        {
            bool bUndoCheckout = false;
            LogHelper.Debug("RequestCloseBasedOnDocStatus started");

            // Truth table: Doc.ReadOnly false and file read-only gives undo true and sync true;
            // false and writable gives false; true and writable gives false; true and read-only
            // gives true.
            bUndoCheckout = Doc.ReadOnly;

            if (bUndoCheckout == false)
            {
                // is it able to save as readonly?
                if (_fileUtil.IsReadOnly(Doc.FullName))
                {
                    bUndoCheckout = true;
                    bSyncFileModifyTime = true;
                }
            }
            else if (_fileUtil.IsReadOnly(Doc.FullName) == false)
            {
                bUndoCheckout = false;
            }

            LogHelper.Debug("RequestCloseBasedOnDocStatus 02");

            // Runs the mail-merge cleanup again, as this method is also reached from paths that
            // did not call it.
            ManageMailMergeLink(Doc);

            // Set only when the restricted-policy branch completes RequestClose, so the call below
            // does not run a second time.
            bool isDoneByReleaseWithForceOption = false;
            try
            {
                // Permission is read inside the try, so any failure reading it or its policy is
                // logged and falls through to the ordinary RequestClose.
                if (Doc.Permission != null)
                {
                    LogHelper.Debug("RequestCloseBasedOnDocStatus PolicyName: " + Doc.Permission.PolicyName);
                }
                
                // For a document under the "Restricted Access" policy, the close happens here only
                // when undoing the checkout of a recognised document. The arguments are the same
                // as below. If this call throws, the flag stays false and the call below retries
                // it.
                if (Doc.Permission.PolicyName == "Restricted Access")
                {
                    if (bUndoCheckout && _fileUtil.IsWorkSiteDocument(Doc.FullName))
                    {
                        LogHelper.Debug("RequestCloseBasedOnDocStatus Doc.FullName: " + Doc.FullName);
                        LogHelper.Debug("RequestCloseBasedOnDocStatus UndoCheckout false ");
                        _wsCmdMgr.RequestClose(Doc.FullName, bUndoCheckout, false, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
                        LogHelper.Debug("RequestCloseBasedOnDocStatus after RequestClose ");
                        isDoneByReleaseWithForceOption = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.Error("RequestCloseBasedOnDocStatus " + Ex.Message);
            }

            LogHelper.Debug("RequestCloseBasedOnDocStatus 03");


            // Covers every case the restricted-policy branch did not finish, including errors
            // raised inside it.
            if (isDoneByReleaseWithForceOption == false)
            {
                LogHelper.Debug("RequestCloseBasedOnDocStatus false before RequestClose");
                _wsCmdMgr.RequestClose(Doc.FullName, bUndoCheckout, false, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
            }

            LogHelper.Debug("RequestCloseBasedOnDocStatus end");

        }

        /// <summary>
        /// Closes mail-merge data sources and, when the RemoveMergeLinkOnClose setting is on or the
        /// document has no path, turns the document into a non-merge document. The Saved flag is
        /// snapshotted after that conversion and restored after the data source closes, so only the
        /// conversion can leave the document dirty. Data-source and header-source names are read
        /// first, outside the try, so they can still be passed to CleanupLeftoutFile after the
        /// sources close; errors inside the try are swallowed.
        /// </summary>
        protected virtual void ManageMailMergeLink(Microsoft.Office.Interop.Word._Document objDocumentToManageLink)
        {
            string strDataSourceName = objDocumentToManageLink.MailMerge.DataSource.Name;
            string strHeaderSourceName = objDocumentToManageLink.MailMerge.DataSource.HeaderSourceName;

            if (_miscUtils == null) _miscUtils = _wsCmdMgr.GetMiscUtils();
            try
            {
                // A document with an empty Path has never been saved, so its merge link is always
                // removed.
                if ((_miscUtils.RemoveMergeLinkOnClose() == true) || (objDocumentToManageLink.Path == ""))
                {
                    if (objDocumentToManageLink.MailMerge != null)
                    {
                        if (objDocumentToManageLink.MailMerge.MainDocumentType != WdMailMergeMainDocType.wdNotAMergeDocument)
                        {
                            if (objDocumentToManageLink.MailMerge.DataSource != null)
                            {
                                objDocumentToManageLink.MailMerge.DataSource.Close();
                            }
                            objDocumentToManageLink.MailMerge.MainDocumentType = WdMailMergeMainDocType.wdNotAMergeDocument;
                        }
                    }
                }
                // Snapshot taken after any type change above, so closing the data source below
                // does not alter the caller's Saved state.
                bool boolSaved = objDocumentToManageLink.Saved;

                if (objDocumentToManageLink.MailMerge != null)
                {
                    if (objDocumentToManageLink.MailMerge.MainDocumentType != WdMailMergeMainDocType.wdNotAMergeDocument)
                    {
                        if (objDocumentToManageLink.MailMerge.DataSource != null)
                        {
                            objDocumentToManageLink.MailMerge.DataSource.Close();
                        }
                    }
                }

                if (objDocumentToManageLink.Saved != boolSaved)
                {
                    objDocumentToManageLink.Saved = boolSaved;
                }
            }
            catch
            {
            }
            // Runs whether or not the steps above failed, using the names captured at entry.
            _wsCmdMgr.CleanupLeftoutFile(strDataSourceName);
            _wsCmdMgr.CleanupLeftoutFile(strHeaderSourceName);

        }

        /// <summary>
        /// Exposes the g_boolDocumentOpenCalled field to the assembly as a plain get/set.
        /// </summary>
        internal bool DocumentOpenCalled
        {
            get
            {
                return g_boolDocumentOpenCalled;
            }
            set
            {
                g_boolDocumentOpenCalled = value;
            }
        }
        /// <summary>
        /// GetActiveDocument yields null when there is no Word application, no document, or an
        /// error; that null makes the overload return 0.
        /// </summary>
        internal virtual int EnableSaveActiveDocument()
        {
            return EnableSaveActiveDocument((object)GetActiveDocument as Microsoft.Office.Interop.Word._Document);
        }


        /// <summary>
        /// Returns 0 when there is nothing Word itself can save (null document, no path, read-only
        /// in Word or on disk), 1 when Word's Save leaves Saved true, and -1 when it does not or
        /// throws. FileSaveOnClose branches on exactly these three values.
        /// </summary>
        internal virtual int EnableSaveActiveDocument(Microsoft.Office.Interop.Word._Document doc)
        {
            int nRetVal = 1;

            try
            {
                // A null document returns 0, so callers route it down the same path as an unsaved
                // or read-only document.
                if (doc == null)
                {
                    LogHelper.Debug("CurrDoc is null");
                    return 0;
                }

                // WSO-3066 - Readonly does not work for CFI files since they have attribute set to Normal
                if (string.IsNullOrEmpty(doc.Path) || doc.ReadOnly || _fileUtil.IsReadOnly(doc.FullName))
                {
                    LogHelper.Debug("Document is Readonly");
                    return 0;
                }

                //WSO-3066
                //Need to use Wd Save() instead Save dialog
                doc.Save();

                // Saved is checked after Save because a save can finish without error yet leave
                // the document dirty.
                nRetVal = doc.Saved ? 1 : -1;
                LogHelper.Debug(string.Format("ConnectWord::EnableSaveActiveDocument() Saved Flag: {0}", nRetVal));
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.SystemError, ex, string.Empty);
                // This local string shadows the resource class name within the catch block; "%1"
                // is replaced with the path, or with empty text when there is no document.
                string LocalizableResources = Properties.LocalizableResources.ERROR_DOCSAVE;
                string strMessage1 = LocalizableResources.Replace("%1", doc == null ? string.Empty : doc.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage1 + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
                // Any exception becomes -1, so FileSaveOnClose cancels the close.
                nRetVal = -1;
            }
            return nRetVal;
        }
        
        /// <summary>
        /// ActiveDocument throws when Word has no active document, so the count check and the catch
        /// both reduce to null.
        /// </summary>
        internal virtual object GetActiveDocument
        {
            get
            {
                if (this.m_wdApp == null)
                {
                    return null;
                }
                try
                {
                    return ((this.m_wdApp.Documents.Count == 0) ? null : this.m_wdApp.ActiveDocument);
                }
                catch
                {
                    return null;
                }
            }
        }       

        /// <summary>
        /// Opens each file in saFiles through Word. Extensibility hooks can skip a file, and final
        /// or read-only-recommended documents get extra prompts. CancelDefault becomes true
        /// whenever a Word application exists, even when the list is empty. It stays unchanged only
        /// when there is no application. Errors stop the whole loop and release the file that was
        /// being opened.
        /// </summary>
        internal virtual void OpenFiles(IWSFiles saFiles,
            EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            if (this.m_wdApp == null)
            {
                return;
            }

            bool bReadOnly = false;
            CancelDefault = true;

            if (saFiles == null || saFiles.Count == 0)
                return;

            // Declared outside the try so the catch blocks can name and release the file that
            // failed; it is the boxed path passed by ref to Documents.Open.
            object strOpenFileName = null;
            try
            {
                bool bOpenFromTemplate = false;

                if (wsOpenType == EnumFileOpenType.enumFileOpenReadOnly)
                {
                    bReadOnly = true;
                }
                if (wsOpenType == EnumFileOpenType.enumFileOpenFromTemplate)
                {
                    bOpenFromTemplate = true;
                }

                // Both flags are boxed because the interop Open call takes each argument as a ref
                // object.
                object oReadOnly = System.Convert.ChangeType(bReadOnly, typeof(object));
                object oTemplate = System.Convert.ChangeType(bOpenFromTemplate, typeof(object));

                //WSO-3079
                //Need to use this Doc variable for ReadOnlyRecommended code that is executed.
                Document Doc;
                // Captured once before the loop and used only by the reopen calls in the
                // read-only-recommended branches; if reading it fails, the argument stays missing.
                object oOpenConfirmConversions = missing;
                try
                {
                    oOpenConfirmConversions = this.m_wdApp.Options.ConfirmConversions;
                }
                catch
                {
                }

                // Passed in Open's fourth (AddToRecentFiles) position and SaveAs's fifth, so these
                // opens and saves stay out of Word's recent-file list.
                object omissingVariable = false;
                bool IsCancel = false;

                for (int x = 0; x < saFiles.Count; x++)
                {

                    // Each iteration overwrites strOpenFileName, so after an exception it names
                    // the file being processed.
                    strOpenFileName = saFiles.ItemByIndex(x).FullName;

                    //WSO-2080
                    IsCancel = false;

                    //WSO-1656
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen(strOpenFileName.ToString(), ref IsCancel);
                    // Both before-open hooks share IsCancel, which is reset per file; if either
                    // sets it, only this file is skipped and the loop continues.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2(strOpenFileName.ToString(), _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref IsCancel);

                    if (!IsCancel)//WSO-2080
                    {
                        object oIndivConfirmConversions = missing;
                        //Get latest value due to bug 5.8 - 1104

                        try
                        {
                            // Re-read for every file so the first open uses the current option
                            // value rather than the one captured before the loop.
                            oIndivConfirmConversions = this.m_wdApp.Options.ConfirmConversions;
                        }
                        catch
                        { }

                        Doc = (Document)this.m_wdApp.Documents.Open(
                            ref strOpenFileName,
                            ref oIndivConfirmConversions,
                            ref oReadOnly,
                            ref omissingVariable,
                            ref missing, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing,
                            ref oTemplate,
                            ref missing, ref missing, ref missing
                            );

                        // A null return is turned into an exception so the general catch below
                        // reports it and releases the file.
                        if (Doc == null)
                        {
                            throw new System.Exception(LocalizableResources.IDS_COULDNOT_OPEN.Replace("%1", strOpenFileName.ToString()));
                        }

                        if (bOpenFromTemplate)
                        {
                            // When Word's FullName differs from the requested path
                            // (case-insensitive), the requested file still exists and is
                            // recognised, so it is passed to the seven-argument RequestClose.
                            string strNewFile = strOpenFileName.ToString();

                            //resolved bug 6 - 325
                            if (String.Compare(Doc.FullName, strNewFile, true) != 0)
                            {
                                if (System.IO.File.Exists(strNewFile) && _fileUtil.IsWorkSiteDocument(strNewFile))
                                {
                                    _wsCmdMgr.RequestClose(strNewFile, false, true, false, false, false, false);
                                }
                            }
                        }
                        // Word 2010 or later lets the user clear Final with Yes; older versions
                        // only show the notice.
                        if (Doc.Final == true)
                        {
                            string strErrMsg = LocalizableResources.MARKED_AS_FINAL.Replace(@"\n", Environment.NewLine).Replace("%1",
                                LocalizableResources.IDS_DOCUMENT);
                            if (MiscUtils.IsWord2010OrLater(m_wdApp))
                            {
                                if (MessageBox.Show(strErrMsg + LocalizableResources.FINAL_EDIT_ANYWAY.Replace(@"\n", Environment.NewLine), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                                {
                                    Doc.Final = false;
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(strErrMsg, LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }

                        bool IsReadOnlyRecommend = false;
                        try
                        {
                            // Reading ReadOnlyRecommended can throw; a failure is treated as not
                            // recommended.
                            IsReadOnlyRecommend = Doc.ReadOnlyRecommended;
                        }
                        catch { }

                        // The prompt appears only if the user did not already ask for read-only
                        // and the file on disk is writable.
                        if (IsReadOnlyRecommend && !bReadOnly && !_fileUtil.IsReadOnly(strOpenFileName.ToString()))
                        {
                            // Only the fully connected and allow-read-only-status modes prompt;
                            // other modes leave the document open as is.
                            if ((this._wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enumFullyConnected) || (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enumAllowReadOnlyStatus))
                            {
                                // Yes reopens the file read-only, Cancel closes it and stops, and
                                // No keeps it editable while keeping the recommendation.
                                System.Windows.Forms.DialogResult openReadOnlyResult = System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_SHOULD_OPEN_READ_ONLY.Replace("%1", Doc.Name), LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);


                                if (openReadOnlyResult == System.Windows.Forms.DialogResult.Yes)
                                {
                                    // Read-only reopening happens only in fully connected mode for
                                    // a recognised document; otherwise Yes leaves the document
                                    // open as opened.
                                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enumFullyConnected && _fileUtil.IsWorkSiteDocument(Doc.FullName))
                                    {
                                        //cancel check out
                                        bool bCancel = false;
                                        // The checkout is undone before closing; if the unlock
                                        // fails or is cancelled, the document stays open editable.
                                        bool unlockstatus = _wsCmdMgr.OnWorkSiteFileUnlock(strOpenFileName.ToString(), true, EnumAttemptFileOperation.enumAttemptWorkSiteFileOpen, ref bCancel);

                                        if (unlockstatus && !bCancel)
                                        {
                                            // Marking it saved lets Close with SaveChanges true
                                            // finish without writing or prompting.
                                            Doc.Saved = true;
                                            object omissingVariable2 = true;

                                            // The close is wrapped in RequestWithholdRequestClose
                                            // and RemoveWithholdRequestClose for this path.
                                            _wsCmdMgr.RequestWithholdRequestClose(strOpenFileName.ToString());
                                            Doc.Close(ref omissingVariable2, ref missing, ref missing);
                                            _wsCmdMgr.RemoveWithholdRequestClose(strOpenFileName.ToString());

                                            // SetAttributes replaces all attributes with ReadOnly,
                                            // so the reopened copy matches the read-only state
                                            // _fileUtil checks.
                                            System.IO.File.SetAttributes(strOpenFileName.ToString(), System.IO.FileAttributes.ReadOnly);

                                            // This value sits in Open's ReadOnly position, so the
                                            // file reopens read-only despite the variable's name.
                                            object oTemplateFalse2 = true;
                                            Doc = (Document)this.m_wdApp.Documents.Open(
                                               ref strOpenFileName,
                                               ref oOpenConfirmConversions,
                                               ref oTemplateFalse2,
                                               ref omissingVariable,
                                               ref missing, ref missing, ref missing, ref missing, ref missing,
                                               ref missing, ref missing, ref missing, ref missing,
                                               ref missing, ref missing, ref missing
                                               );
                                        }
                                    }
                                }
                                else if (openReadOnlyResult == System.Windows.Forms.DialogResult.Cancel)
                                {
                                    // Cancel undoes the checkout and closes the document for a
                                    // recognised file in fully connected mode.
                                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enumFullyConnected && _fileUtil.IsWorkSiteDocument(strOpenFileName.ToString()))
                                    {
                                        //cancel check out
                                        bool bCancel = false;
                                        bool unlockstatus = _wsCmdMgr.OnWorkSiteFileUnlock(strOpenFileName.ToString(), true, EnumAttemptFileOperation.enumAttemptWorkSiteFileOpen, ref bCancel);

                                        if (unlockstatus && !bCancel)
                                        {
                                            Doc.Saved = true;
                                            object omissingVariable2 = true;
                                            Doc.Close(ref omissingVariable2, ref missing, ref missing);
                                            // Returns from the whole method, so any files after
                                            // this one in saFiles are not opened.
                                            return;
                                        }
                                    }
                                }
                                else //No case
                                {
                                    {
                                        string sTempEnvPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                                        int idx5 = sTempEnvPath.LastIndexOf("\\");

                                        if (idx5 == sTempEnvPath.Length - 1)
                                        {
                                            sTempEnvPath = sTempEnvPath.Substring(0, idx5 - 1);
                                        }

                                        sTempEnvPath = sTempEnvPath.Substring(0, idx5 + 1);

                                        string strPrimaryFilePath = sTempEnvPath + @"$" + Doc.Name;

                                        // The flag is raised only while SaveAs renames the
                                        // document and is lowered right after it.
                                        boolDocumentChangingNames = true;
                                        object oPrimaryFilePath = strPrimaryFilePath;
                                        object oFalse3 = false;
                                        // The seventh SaveAs argument, ReadOnlyRecommended, is
                                        // false, so the temporary copy is written without the
                                        // recommendation.
                                        Doc.SaveAs(ref oPrimaryFilePath, ref missing, ref missing, ref missing, ref omissingVariable, ref missing, ref oFalse3, ref missing, ref missing, ref missing, ref missing, ref missing,
                                            ref missing, ref missing, ref missing, ref missing
                                            );
                                        boolDocumentChangingNames = false;
                                        //WSO-3066

                                        Doc.Saved = true;
                                        object oTrue = true;
                                        // Closing releases Word's hold on the original file so the
                                        // copy below can overwrite it.
                                        Doc.Close(ref oTrue, ref missing, ref missing);

                                        // The copy without the recommendation replaces the
                                        // original, so the reopen below does not prompt again.
                                        System.IO.File.Copy(strPrimaryFilePath, strOpenFileName.ToString(), true);

                                        // False in the ReadOnly position reopens the file
                                        // editable.
                                        object oFalse = false;
                                        Doc = (Document)this.m_wdApp.Documents.Open(
                                           ref strOpenFileName,
                                           ref oOpenConfirmConversions,
                                           ref oFalse,
                                           ref omissingVariable,
                                           ref missing, ref missing, ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing
                                           );

                                        // The recommendation is put back and saved, so the file on
                                        // disk still recommends read-only for later opens.
                                        Doc.ReadOnlyRecommended = true;
                                        Doc.Save();

                                        if (_miscUtils == null) _miscUtils = _wsCmdMgr.GetMiscUtils();

                                        // Removes the temporary copy once the original has been
                                        // rewritten.
                                        _miscUtils.DeleteWorkSiteFile(strPrimaryFilePath, false, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                //WSO-1798
                if (ce.ErrorCode == ERR_COMMAND_FAILED)
                {
                    // With ConfirmConversions off, the full diagnostic box with stack trace is
                    // shown; with it on, a plain warning.
                    if (!this.m_wdApp.Options.ConfirmConversions)
                    {
                        LogHelper.PublishException(ExceptionType.OtherError, ce, string.Empty);
                        string LocalizableResources = Properties.LocalizableResources.IDS_MISSING_CONVERTER;
                        string strMessage1 = LocalizableResources.Replace(@"\r\n", Environment.NewLine);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(strMessage1, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.LocalizableResources.IDS_MISSING_CONVERTER.Replace(@"\r\n", Environment.NewLine), Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                }
                else if (ce.ErrorCode == -2146822496)
                {
                    // This error code maps to the invalid-content message, which formats the bare
                    // file name into the text.
                    string errorText = Properties.LocalizableResources.IDS_INVALID_CONTENT;
                    MessageBox.Show(string.Format(errorText, Path.GetFileName(strOpenFileName.ToString())), Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);//WSO - 1935
                }
                else
                {
                    LogHelper.PublishException(ExceptionType.SystemError, ce, string.Empty);
                    string LocalizableResources = Properties.LocalizableResources.ERROR_DOCOPEN;
                    string strMessage1 = LocalizableResources.Replace("%1", strOpenFileName.ToString());
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strMessage1, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }

                // Only files opened for editing that still exist and are recognised are released;
                // a read-only open has nothing to give back.
                if (System.IO.File.Exists(strOpenFileName.ToString()) && !bReadOnly && _fileUtil.IsWorkSiteDocument(strOpenFileName.ToString()))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(strOpenFileName.ToString());
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.SystemError, ex, string.Empty);
                string LocalizableResources = Properties.LocalizableResources.ERROR_DOCOPEN;
                string strMessage1 = LocalizableResources.Replace("%1", strOpenFileName.ToString());
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage1, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }

                // Same release rule as the COM path, applied after any other failure.
                if (System.IO.File.Exists(strOpenFileName.ToString()) && !bReadOnly && _fileUtil.IsWorkSiteDocument(strOpenFileName.ToString()))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(strOpenFileName.ToString());
                }
            }

        }

        internal virtual void OnBeginShutdown()
        {
        }

        /// <summary>
        /// Turns a space-separated extension list into a semicolon-separated wildcard filter.
        /// "docx" becomes "*.docx". For "doc docx", the first piece keeps its trailing space,
        /// giving "*.doc ;*.docx". A null input returns null.
        /// </summary>
        protected virtual string GetConstructedExtension(string sExt)
        {
            string sConvExt = "*.";

            if (sExt == null)
                return null;

            // No space after the first character means a single extension, returned directly.
            if (sExt.IndexOf(" ", 0) <= 0)
            {
                return sConvExt + sExt;
            }

            string sRetValue = "";
            while (sExt != null && sExt.Length > 0)
            {
                int idx = sExt.IndexOf(" ", 0);
                if (idx < 0)
                {
                    if (sExt.Length <= 0) break;

                    if (sRetValue.Length > 0) sRetValue += ";";

                    sRetValue = sRetValue + sConvExt + sExt;
                    break;
                }
                else
                {
                    // The substring includes the space at idx, so each piece except the last
                    // carries a trailing space.
                    string sSubExt = sExt.Substring(0, idx + 1);
                    if (sSubExt != null && sSubExt.Length > 0)
                    {
                        if (sRetValue != null && sRetValue.Length > 0) sRetValue += ";";

                        sRetValue += sConvExt;
                        sRetValue += sSubExt;
                    }

                    sExt = sExt.Substring(idx + 1);

                }
            }

            return sRetValue;
        }

        /// <summary>
        /// Opens a file with Word's ConfirmConversions turned off so no converter dialog appears,
        /// then restores the user's setting on both success and failure. nFormat goes in Open's
        /// Format position. On failure, the full exception text is logged and a new exception
        /// carrying only the message is thrown.
        /// </summary>
        internal virtual object OpenPreserveConfirmConversions(
            object strActiveDocumentFullName,
            int nFormat)
        {
            bool bOldBool = this.m_wdApp.Options.ConfirmConversions;

            // Despite its name, this false goes in the AddToRecentFiles position.
            object TrueValue = false;
            object omissingVariable = nFormat;

            object newDocument = null;

            try
            {
                this.m_wdApp.Options.ConfirmConversions = false;
                newDocument = this.m_wdApp.Documents.Open(
                    ref strActiveDocumentFullName,
                    ref missing,
                    ref missing,
                        ref TrueValue,
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref omissingVariable, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                    );
                this.m_wdApp.Options.ConfirmConversions = bOldBool;
            }
            catch (System.Exception ex)
            {
                this.m_wdApp.Options.ConfirmConversions = bOldBool;
                _logEvent.LogErrorEvent(ex.ToString());
                throw new System.Exception(ex.Message);
            }

            return newDocument;
        }


        /// <summary>
        /// Returns the number of open documents. When there are none and a message is given, it
        /// shows that message with "%1" replaced by the document resource text, then returns 0.
        /// </summary>
        internal virtual int GetWordDocumentCount(string NoDocumentOpenedMeg)
        {

            if (this.m_wdApp.Documents.Count > 0)
                return this.m_wdApp.Documents.Count;

            if (NoDocumentOpenedMeg != null && NoDocumentOpenedMeg.Length > 0)
            {
                System.Windows.Forms.MessageBox.Show(NoDocumentOpenedMeg.Replace("%1", LocalizableResources.IDS_DOCUMENT),
                    LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return 0;
        }

        /// <summary>
        /// Returns false when the active document is missing or protected. In the usual case,
        /// empties the clipboard using the window handle from _miscUtils. When the active document
        /// is saved, it is closed and reopened in its saved format and marked saved again. The
        /// result is true whenever the clipboard was emptied, saved or not. If Word has no
        /// selection or no documents, it returns false without touching the clipboard.
        /// </summary>
        internal virtual bool RequestResetClipboardOnFileClose(string FileFullName)
        {
            bool bResult = false;
            if (this.m_wdApp.Selection != null)
            {
                if (this.m_wdApp.Documents.Count > 0)
                {
                    Document activeDocument = this.m_wdApp.ActiveDocument;
                    if (activeDocument == null)
                    {
                        return false;
                    }
                    //WSO-3066
                    if (activeDocument.ProtectionType != WdProtectionType.wdNoProtection)
                    {
                        return false;
                    }

                    bResult = true;

                    if (_miscUtils == null) _miscUtils = _wsCmdMgr.GetMiscUtils();

                    // The clipboard is opened with this handle as owner, emptied and closed right
                    // away.
                    IntPtr hwnd = new IntPtr(_miscUtils.GetHWnd());
                    NativeMethods.OpenClipboard(hwnd);
                    NativeMethods.EmptyClipboard();
                    NativeMethods.CloseClipboard();

                    if (activeDocument.Saved)
                    {
                        int nWordDocumentType;

                        // The format is read before closing, since the document object cannot be
                        // queried after Close, and mapped for the reopen.
                        int nOpenDocumentType = activeDocument.SaveFormat;
                        nWordDocumentType = GetWordOpenDocumentType(nOpenDocumentType);
                        string strSavedFileName = activeDocument.FullName;

                        _wsCmdMgr.RequestWithholdRequestClose(strSavedFileName);

                        //WSO-1040
                        _wsCmdMgr.GetWSExtensibility().SetContextItem("iManO2K.ResettingClipboard", true);
                        _wsCmdMgr.GetWSExtensibility().FireDocumentCloseSources(this.m_wdApp.ActiveDocument);
                        ((Document)this.m_wdApp.ActiveDocument).Close(ref missing, ref missing, ref missing);
                        _wsCmdMgr.GetWSExtensibility().RemoveContextItem("iManO2K.ResettingClipboard");

                        activeDocument = (Document)this.OpenPreserveConfirmConversions(strSavedFileName, nWordDocumentType);
                        if (activeDocument != null)
                        {
                            activeDocument.Saved = true;
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Closes the given document and reopens the same path in its saved format with Saved true,
        /// returning the new document. It returns null when either argument is null or the file no
        /// longer exists after closing.
        /// </summary>
        internal virtual object ReleaseOldDocumentFileHandle(object activeFile, object strSavedFileName)
        {

            if (activeFile == null || strSavedFileName == null)
            {
                return null;
            }

            _wsCmdMgr.RequestWithholdRequestClose(strSavedFileName.ToString());

            int nOpenDocumentType = 0;
            int nWordDocumentType = 0;

            Document activeDocument = (Document)activeFile;

            nOpenDocumentType = activeDocument.SaveFormat;

            activeDocument.Close(ref missing, ref missing, ref missing);

            nWordDocumentType = GetWordOpenDocumentType(nOpenDocumentType);

            if (System.IO.File.Exists(strSavedFileName.ToString()))
            {
                Document doc = (Document)this.OpenPreserveConfirmConversions(
                    strSavedFileName,
                    nWordDocumentType);
                doc.Saved = true;

                return doc;
            }
            return null;
        }

        /// <summary>
        /// True only when the document reports a container and its Word application is not visible.
        /// A null document or any exception while reading these properties gives false.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer(Microsoft.Office.Interop.Word._Document Doc)
        {
            try
            {
                if (Doc == null)
                {
                    return false;
                }
                Object oContainer = Doc.Container;
                if ((oContainer != null) && (Doc.Application != null) && (!Doc.Application.Visible))
                {
                    return true;
                }

            }
            catch (Exception Ex) { }
            return false;
        }


        /// <summary>
        /// Checks the active document; with no documents, or if ActiveDocument throws, the answer
        /// is false.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            if (this.m_wdApp.Documents.Count == 0)
            {
                return false;
            }

            try
            {

                return IsOperatingInsideOtherContainer((Microsoft.Office.Interop.Word._Document)this.m_wdApp.ActiveDocument);

            }
            catch (Exception Ex) { }
            return false;
        }


    }
}

/*
 * Takes over Excel's Save As and workbook-close handling so that workbooks are saved into WorkSite
 * instead of only to disk. Each public entry point tries to connect and reads the connection mode.
 * If the mode is not online, it hands the command back to Excel. Otherwise it wraps the workbook
 * in a WSFile and calls an overload. That overload gets a target path and a checkin object from
 * the command manager, saves the workbook there in the chosen Excel format and checks it in
 * through IWSCheckinDocument2. It then refreshes the active file, caption, UI and global cache.
 * The ref flags CancelDefault and handled tell the caller whether Excel's own command should still
 * run.
 */
using System;
using System.Runtime;
using Office = Microsoft.Office.Core;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;


using Exception = System.Exception;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteCommon;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        /// <summary>
        /// Entry point for saving a local workbook to WorkSite as a new document. Both flags are
        /// set to true before anything else, so every later exit, including the logged exception,
        /// leaves Excel's default command cancelled. Only the not-online branch resets both to
        /// false and returns, so Excel saves normally. The checkin object starts as null and the
        /// save-as type index as -1; the overload fills both through the command manager.
        /// </summary>
        internal virtual bool
        SaveLocalToWorkSite(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // SnapConnect runs before the mode is read, so the check below sees the mode after
                // this connection attempt.
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
                // Every mode other than online, passive modes included, gives the command back to
                // Excel by clearing both flags.
                if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                // Object holds the live workbook. The overload sets it back to null after each
                // step that uses it.
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;
                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                                           ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. Both flags stay true, so Excel's own save
                // stays cancelled and the caller just sees false.
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


        /// <summary>
        /// Shared body for saving as a new WorkSite document. It asks the command manager for the
        /// new path, checkin object and save-as type, maps these to an Excel file format, saves the
        /// workbook under the new path and then checks it in. SetLastLocalSavedTime is recorded
        /// only after a successful check-in. Every early return leaves CancelDefault and handled
        /// true, so Excel does not repeat the save.
        /// </summary>
        internal virtual bool SaveLocalToWorkSite(Excel.Workbook document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, 
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // Get new file name.
                WSFile wsNewFile = new WSFile();
                bool bReadOnly = false;
                // wsCheckinDoc, lSaveAsTypesIndex and wsNewFile come back through ref. On success
                // the checkin object is used below without a null check.
                bool bRet = _wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex,
                                                                ref wsNewFile, ref bReadOnly);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                // A target flagged read-only stops the save just like a failed or cancelled path
                // request.
                if (! bRet || bReadOnly)
                    return false;

                // The Excel save format comes from the user's save-as type choice together with
                // the native file type that the checkin object reports.
                int lNewFormatIndex =
                   GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                // When CancelNoneNativeFileTypeSave returns true, the flow stops before anything
                // is written. It gets only the short file name, not the full path.
                if (CancelNoneNativeFileTypeSave(lNewFormatIndex, wsNewFile.Name))
                    return false;

                // Save Document As.
                bool bSaveAsDone = SaveDocumentAs(document, wsNewFile.FullName, lNewFormatIndex);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bSaveAsDone)
                    return false;

                bReadOnly = false;
                // If the checkin object does not implement IWSCheckinDocument2, the as-cast gives
                // null. The next call then throws and is logged by the catch.
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                // bReadOnly is reset because it was already used as an out value by the path
                // request and is passed by ref again.
                bool bCheckIn = wsCheckinDoc2.CheckinNewDocument(ref bReadOnly);

                if (!bCheckIn)
                {
                    // The workbook has already been written to the new local path. Only the
                    // auxiliary files for that path are removed before the error message is shown.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(wsNewFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                // The checkin object now points at the newly saved file. OnStartUpdateUI below
                // relies on this order.
                wsCheckinDoc.ActiveFile = wsNewFile;
                UpdateWindowCaption(null);

                // We must put this call after wsCheckinDoc.ActiveFile is updated.
                _wsCmdMgr.OnStartUpdateUI();

                // Cache manager will take care of document clean up later.           		
                (wsCheckinDoc as IWSBaseInterface).StatusChanged = false;

                // StatusChanged is cleared first, so the cache pushed to the global cache shows
                // the document as unchanged.
                _wsCmdMgr.UpdateGlobalCache((wsCheckinDoc as IWSBaseInterface).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }



        /// <summary>
        /// Same connect, mode check and wrapping as the local entry point. It differs only in the
        /// overload it calls.
        /// </summary>
        internal virtual bool
        SaveWorkSiteAsNewDocument(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
                if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;
                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                                           ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


               /// <summary>
               /// Saves an open WorkSite workbook as a new document. It has the same path, format
               /// and SaveAs steps as the local flow. After check-in it always records the save
               /// time and re-registers a close request for the original path, whether or not the
               /// check-in succeeded. The caption, UI and cache are updated only on success.
               /// </summary>
               internal virtual bool SaveWorkSiteAsNewDocument(Excel.Workbook document, WSFile wsCurrentFile, 
                   IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex,
                                                       ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // Get new file name.
                WSFile wsNewFile = new WSFile();
                bool bReadOnly = false;
                bool bRet = _wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex,
                                                                ref wsNewFile, ref bReadOnly);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bRet || bReadOnly)
                    return false;

                int lNewFormatIndex = 
                   GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                if (CancelNoneNativeFileTypeSave(lNewFormatIndex, wsNewFile.Name))
                    return false;

                // Save Document As.
                bool bSaveAsDone = SaveDocumentAs(document, wsNewFile.FullName, lNewFormatIndex);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bSaveAsDone)
                    return false;

                // Check in new document.
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bReadOnly = false;
                // This result is checked only after the close request below has been registered,
                // so the original file is queued for closing even when the new document was not
                // checked in.
                bool bCheckIn = wsCheckinDoc2.CheckinNewDocument(ref bReadOnly);
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);

                // Any earlier close request for the original path is removed before one is
                // registered below with the flags chosen here.
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // The third RequestClose argument is true when version control info for the
                // original is 1, when the preserve option is 2, or when it is 1 and the file is
                // unmodified or its new-version flag is not off. Example: preserve option 1,
                // IsWorkSiteFileModified 1, new-version flag off makes all four tests false, so
                // false is passed.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1
                    || _miscUtils.GetPreserveOldVersionInfo() == 2
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)
                    ))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                }

                if (!bCheckIn)
                {
                    // document.FullName and document.Name are read after SaveDocumentAs, so the
                    // message names the workbook as it now stands locally.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    String message = "New document was not added to WorkSite and saved locally as '{0}'. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(String.Format(message, document.Name),
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                wsCheckinDoc.ActiveFile = wsNewFile;
                UpdateWindowCaption(null);

                // We must put this call after wsCheckinDoc.ActiveFile is updated.
                _wsCmdMgr.OnStartUpdateUI();

                // Cache manager will take care of document clean up later.           		
                (wsCheckinDoc as IWSBaseInterface).StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache((wsCheckinDoc as IWSBaseInterface).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


        /// <summary>
        /// Same connect, mode check and wrapping as the other entry points. The checkin object is
        /// still null here, which the overload's first step relies on.
        /// </summary>
        internal virtual bool
        SaveWorkSiteAsNewVersion(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                
                EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
                if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;
                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                                           ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


         /// <summary>
         /// Saves an open WorkSite workbook as a new version. It can first replace the original
         /// with its pending changes, then repeats the new-document flow using
         /// GetFilePathForNewVersion and CheckinNewVersion. It applies the same close-request rule
         /// for the original path afterwards.
         /// </summary>
         internal virtual bool SaveWorkSiteAsNewVersion(Excel.Workbook document, WSFile wsCurrentFile, 
                   IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex,
                                                       ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // A new version is being taken from a modified file whose new-version flag is off,
                // so the pending changes are first checked in over the original. bSaveDoc is false
                // because the workbook is about to be saved to a new path anyway; if that replace
                // fails, no new version is created. The entry point without a checkin object gets
                // one set up here as for replacing the original.
                if (_miscUtils.GetPreserveOldVersionInfo() == 1
                    && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 1
                    && _miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))
                {
                    // The || short-circuits. If a checkin object was passed in, the replace-option
                    // query is skipped. If it was null, it is filled by
                    // GetDocumentReplaceOriginalOption and anything other than REPLACE stops the
                    // flow. A false result from the replace also stops it, and the flags it left
                    // set stay in force.
                    if ((wsCheckinDoc == null && _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.EnumCheckinDisposition_REPLACE)
                        || SaveWorkSiteReplaceOriginal(document, false, wsCheckinDoc, ref CancelDefault, ref handled) == false)
                    {
                        return false;
                    }
                }

                // Get new file name.
                WSFile wsNewFile = new WSFile();
                bool bReadOnly = false;
                // wsCheckinDoc may already have been set by the replace step above. It is passed
                // by ref again and may be replaced here.
                bool bRet = _wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex,
                                                                ref wsNewFile, ref bReadOnly);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bRet || bReadOnly)
                    return false;

                int lNewFormatIndex =
                   GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                if (CancelNoneNativeFileTypeSave(lNewFormatIndex, wsNewFile.Name))
                    return false;

                // Save Document As.
                bool bSaveAsDone = SaveDocumentAs(document, wsNewFile.FullName, lNewFormatIndex);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bSaveAsDone)
                    return false;

                // Check in new version.
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bReadOnly = false;
                // bReadOnly was reset just above because the path request had used it as an out
                // value.
                bool bCheckIn = wsCheckinDoc2.CheckinNewVersion(ref bReadOnly);
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);

                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // Same close-request rule as for a new document: the third argument is true unless
                // the preserve option is 1, the file is modified and its new-version flag is off,
                // and version control info is not 1.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1
                    || _miscUtils.GetPreserveOldVersionInfo() == 2
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))
                    )
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                }

                if (!bCheckIn)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    String message = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(String.Format(message, document.Name), 
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                wsCheckinDoc.ActiveFile = wsNewFile;
                UpdateWindowCaption(null);

                // We must put this call after wsCheckinDoc.ActiveFile is updated.
                _wsCmdMgr.OnStartUpdateUI();

                // Cache manager will take care of document clean up later.
                (wsCheckinDoc as IWSBaseInterface).StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache((wsCheckinDoc as IWSBaseInterface).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


        /// <summary>
        /// Entry point for checking the workbook in over its original WorkSite version.
        /// GetDocumentReplaceOriginalOption fills the checkin object. Any answer other than REPLACE
        /// returns false while both flags are still true, so Excel's default save is cancelled as
        /// well. On REPLACE the workbook is saved in place before check-in.
        /// </summary>
        internal virtual bool 
        SaveWorkSiteReplaceOriginal(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
                if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;
                IWSCheckinDocument wsCheckinDoc = null;

                if (_wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) !=
                    EnumCheckinDisposition.EnumCheckinDisposition_REPLACE)
                {
                    return false;
                }

                return SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc,
                                                   ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


        /// <summary>
        /// Checks the workbook in over its original. It saves in place first only when bSaveDoc is
        /// true; the new-version pre-step passes false. The local path does not change, so
        /// ActiveFile, the caption and the UI refresh are left alone. Only the save time,
        /// StatusChanged and the global cache are updated, and only after a successful check-in.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Excel.Workbook document, bool bSaveDoc, 
                   IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                if (bSaveDoc)
                {
                    document.Save();
                }

                // Both settings are placed on the checkin object before CheckinReplaceOriginal
                // reads them.
                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.EnumCheckinOption_NOT_KEEP_OUT;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinDisposition_REPLACE;

                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bool bReadOnly = false;
                bool bRet = wsCheckinDoc2.CheckinReplaceOriginal(ref bReadOnly);
                if (!bRet)
                {
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The path recorded is the workbook's current path, because a replace does not
                // move the file.
                _wsCmdMgr.SetLastLocalSavedTime(document.FullName);

                // Cache manager will take care of document clean up later.
                (wsCheckinDoc as IWSBaseInterface).StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache((wsCheckinDoc as IWSBaseInterface).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


        /// <summary>
        /// Returns true when Excel reports an active Protected View window. The COM reference is
        /// passed to ComRelease whether or not one was found.
        /// </summary>
        internal virtual bool IsProtectedViewActivated()
        {
            bool isPV = false;

            ProtectedViewWindow pv_window = m_xlApp.ActiveProtectedViewWindow;

            if (pv_window != null)
            {
                isPV = true;
            }

            ComRelease(pv_window);

            return isPV;
        }


        /// <summary>
        /// Handler for Excel's Save As command. Protected View, no open workbooks, a workbook
        /// hosted in another container, passive mode and the passive-online-offline mode all return
        /// without touching either flag, so Excel's own Save As proceeds. Past these checks handled
        /// is set to true. Only a workbook with an empty Path, one never saved, is routed to
        /// SaveBlankToWorkSite; for any other workbook nothing more happens here.
        /// </summary>
        internal virtual void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            try
            {
                if (IsProtectedViewActivated() == true)
                {
                    return;
                }

                // This check comes before ActiveWorkbook is cast and used below.
                if (m_xlApp.Workbooks.Count == 0)
                    return;

                if (IsOperatingInsideOtherContainer((Excel.Workbook)m_xlApp.ActiveWorkbook) == true)
                {
                    return;
                }

                if (_miscUtils.IsPassiveMode() == true)
                {
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EnumApplicationMode_Passive_Online_Offline)
                {
                    return;
                }

                handled = true;

                if (string.IsNullOrEmpty(((Excel.Workbook)m_xlApp.ActiveWorkbook).Path)) // Never saved
                {
                    SaveBlankToWorkSite(m_xlApp.ActiveWorkbook,
                                                     ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }
        }


        /// <summary>
        /// Save As for a workbook already in WorkSite. GetDocumentSaveAsOption returns the
        /// disposition and fills the checkin object and save-as type index. NEW, REPLACE and
        /// VERSION each go to their matching flow; REPLACE saves in place first. Any other
        /// disposition does nothing while both flags stay true, and the called flows' return values
        /// are ignored.
        /// </summary>
        internal virtual void SaveWorkSiteDocumentAs(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
                if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;
                IWSCheckinDocument wsCheckinDoc = null;               
                int lSaveAsTypesIndex = -1;
                bool bCancelled = false;
                EnumCheckinDisposition eCheckInDisposition = _wsCmdMgr.GetDocumentSaveAsOption(
                    wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref bCancelled);

                // On cancel the live workbook reference is cleared like on the other exits. Both
                // flags stay true, so Excel's own dialog does not open either.
                if (bCancelled)
                {
                    wsCurrentFile.Object = null;
                    return;
                }


                if (eCheckInDisposition == EnumCheckinDisposition.EnumCheckinDisposition_NEW)
                {
                    SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                                       ref CancelDefault, ref handled);
                }
                else if (eCheckInDisposition == EnumCheckinDisposition.EnumCheckinDisposition_REPLACE)
                {
                    SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc,
                                                ref CancelDefault, ref handled);
                }
                else if (eCheckInDisposition == EnumCheckinDisposition.EnumCheckinDisposition_VERSION)
                {
                    SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                                           ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }
        }


        /// <summary>
        /// Save As for a local workbook. It uses the same disposition prompt as the WorkSite
        /// variant but handles only NEW and VERSION. A REPLACE answer, like any other, ends with
        /// both flags true and nothing saved.
        /// </summary>
        internal virtual void SaveLocalDocumentAs(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
                if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;
                IWSCheckinDocument wsCheckinDoc = null;               
                int lSaveAsTypesIndex = -1;

                bool bCancelled = false;
                EnumCheckinDisposition eCheckInDisposition = _wsCmdMgr.GetDocumentSaveAsOption(
                    wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref bCancelled);

                if (bCancelled)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                if (eCheckInDisposition == EnumCheckinDisposition.EnumCheckinDisposition_NEW)
                {
                    SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, 
                                         ref CancelDefault, ref handled);
                }
                else if (eCheckInDisposition == EnumCheckinDisposition.EnumCheckinDisposition_VERSION)
                {
                    SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, 
                                        ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }
        }


        /// <summary>
        /// Local counterpart of the new-version flow. It has no preserve-version pre-step and
        /// registers no close request for the original path. Unlike SaveWorkSiteAsNewVersion, it
        /// records the save time only after CheckinNewVersion succeeds.
        /// </summary>
        internal virtual bool SaveLocalAsNewVersion(Excel.Workbook document, WSFile wsCurrentFile, 
                   IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex,
                                                       ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // Get new file name.
                WSFile wsNewFile = new WSFile();
                bool bReadOnly = false;
                bool bRet = _wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex,
                                                                ref wsNewFile, ref bReadOnly);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bRet || bReadOnly)
                    return false;

                int lNewFormatIndex =
                   GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                if (CancelNoneNativeFileTypeSave(lNewFormatIndex, wsNewFile.Name))
                    return false;

                // Save Document As.
                bool bSaveAsDone = SaveDocumentAs(document, wsNewFile.FullName, lNewFormatIndex);
                wsCurrentFile.Object = null; // To avoid document clean up by cache manager
                if (! bSaveAsDone)
                    return false;

                // Check in new version.
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bReadOnly = false;
                bool bCheckIn = wsCheckinDoc2.CheckinNewVersion(ref bReadOnly);
                if (!bCheckIn)
                {
                    // document.FullName here is read after SaveDocumentAs, and auxiliary files for
                    // that path are removed; the workbook itself stays on disk.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    String message = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(String.Format(message, document.Name), 
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);

                wsCheckinDoc.ActiveFile = wsNewFile;
                UpdateWindowCaption(null);

                // We must put this call after wsCheckinDoc.ActiveFile is updated.
                _wsCmdMgr.OnStartUpdateUI();

                // Cache manager will take care of document clean up later.
                (wsCheckinDoc as IWSBaseInterface).StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache((wsCheckinDoc as IWSBaseInterface).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
            }

            return false;
        }


        /// <summary>
        /// Handler for a workbook being closed. handled is set to true up front and stays true on
        /// the Protected View, empty-workbook, container, invisible and embedded exits. The two
        /// passive checks instead set it to false. Past those checks, a never-saved workbook, a
        /// WorkSite document and a read-only workbook each get their own close routine. Any other
        /// local workbook is left to Excel.
        /// </summary>
        internal virtual void OnCloseDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            handled = true;
            
            try
            {
                if (IsProtectedViewActivated() == true)
                {
                    return;
                }

                if ((m_xlApp.Workbooks.Count == 0))
                    return;

                // An exception while reading Container is swallowed and treated like no container.
                // A non-null container ends the handler.
                try
                {
                    object ObjParent = Doc.Container;

                    if (ObjParent != null)
                        return;
                }
                catch
                { }

                if (_miscUtils.IsPassiveMode() == true)
                {
                    handled = false;
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EnumApplicationMode_Passive_Online_Offline)
                {
                    handled = false;
                    return;
                }

                if (!IsDocumentVisible(Doc))
                    return;

                if (IsEmbedded( ref Doc))
                    return;

                // Order matters: an empty Path is tested first, so a never-saved workbook is never
                // checked against WorkSite or for read-only.
                if (String.IsNullOrEmpty(Doc.Path)) // Never saved.
                {
                    CloseBlankDocument(Doc, ref CancelClose, ref handled);
                }
                else if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                {
                    CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
                }
                else if (Doc.ReadOnly)
                {
                    CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
                }
            }
            catch   
            {
                // Any failure keeps the workbook open, and unlike the other handlers nothing is
                // logged.
                CancelClose = true;
            }
        }


        /// <summary>
        /// A workbook counts as visible only when the application is visible, it is not an add-in,
        /// it has at least one window and its first window is visible. Window references obtained
        /// here are released before returning.
        /// </summary>
        internal virtual bool IsDocumentVisible(Excel._Workbook Doc)
        {
            if (!Doc.Application.Visible)
                return false;

            if ( Doc.IsAddin )
                return false;

            bool rtn = true;
            Excel.Windows wins = Doc.Windows;
            if ( wins.Count == 0 )
                rtn = false;
            else
            {
                // Excel collections are 1-based, so index 1 is the first window.
                Excel.Window win = wins[1];
                if ( ! win.Visible )
                    rtn = false;
                ComRelease(win);
            }

            ComRelease(wins);

            return rtn;
        }


        /// <summary>
        /// Close path for a never-saved workbook. A workbook already marked Saved closes without
        /// any prompt. If not online, handled is cleared so Excel prompts itself. Cancel keeps it
        /// open, No marks it Saved so Excel closes it silently, and Yes or OK saves it to WorkSite.
        /// A failed save cancels the close; other dialog results fall through with nothing done.
        /// </summary>
        internal virtual void CloseBlankDocument(Excel._Workbook Doc, 
                           ref bool CancelClose, ref bool handled)
        {
            if (Doc.Saved)
            {
                return;
            }

            _wsCmdMgr.SnapConnect(false);

            EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
            if (eMode != EnumApplicationMode.EnumApplicationMode_Online)
            {
                handled = false;
                return;
            }

            DialogResult iRet;
            string sTypeOfPrompt = null;

            // When auto-recovery is off, sTypeOfPrompt stays null and the prompt call gets null
            // for it.
            if (IsAutoRecoveryTurnedOn())
            {
                sTypeOfPrompt = LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY;
            }

            iRet = _miscUtils.WantToSaveThis(Doc.Name, sTypeOfPrompt);

            if (iRet == DialogResult.Cancel)
            {
                CancelClose = true;
                return;
            }
            else if (iRet == DialogResult.No)
            {
                // Not to save. Set the document to be saved, so that
                // it'll be closed without asking to save.
                Doc.Saved = true;
                return;
            }
            else if (iRet == DialogResult.Yes || iRet == DialogResult.OK)
            {
                // This local flag absorbs SaveBlankToWorkSite's CancelDefault output, which is not
                // used in the close path.
                bool canceldefault = false;
                if (!SaveBlankToWorkSite(Doc as Excel.Workbook, 
                                                ref canceldefault, ref handled))
                {
                    CancelClose = true;
                    return;
                }
                // Doc.FullName is read after the save, so the close request uses the path the
                // workbook now has.
                _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
            }
        }
    }
}

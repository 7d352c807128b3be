/*
 * Handles the open-from-WorkSite and save/check-in commands for the WSCommandManager partial
 * class. OpenFromWorkSite loads a command object with the shared cache, window handle, application
 * object, options and mode. It runs the command between the pre- and post-execute events. It then
 * either runs a separate local-open command or passes the chosen files to the application helper.
 * CheckinDocumentToWorkSite uses the command ID and save-sync settings to decide whether to flag
 * save-sync, do a plain save, or pick a check-in disposition, then calls the SaveToWorkSite
 * overloads, which fill defaults and forward to one full overload. Each command's cache is copied
 * back through UpdateGlobalCache after it runs.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Jaldenex.Worksite;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Microsoft.Win32;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Returns early, leaving CancelDefault as passed in, when running inside another container
        /// or when file operations are refused; the beep is the only feedback. Otherwise
        /// CancelDefault starts true so the host's own open is suppressed, unless the command is
        /// disabled or the application helper clears it.
        /// </summary>
        internal virtual void OpenFromWorkSite(IWSOpenFiles wsOpenFiles, ref bool Cancel,
            ref bool CancelDefault)
        {
            if (this._applicationHelper.IsOperatingInsideOtherContainer())
            {
                // no implementation for other container.
                return;
            }

            if (!this.ShouldAllowFileOperation())
            {
                System.Console.Beep();
                return;
            }

            //first handle the Cancel logic, in order to set Cancel right
            CancelDefault = true;

            IWSFiles files = null;
            EnumFileOpenType enumOpenType = EnumFileOpenType.FileOpenType_UseNativeDialog;
            // bExecuted stays false if Execute throws, so the guard after the try returns before
            // anything is opened.
            bool bExecuted = false;

            try
            {
                // The command gets the shared cache here, and UpdateGlobalCache reads it back
                // after the try even if an exception occurred.
                wsOpenFiles.WSCache = this.g_GlobalCache;

                wsOpenFiles.ParentWindowHandle = this._miscUtils.GetHWnd();

                wsOpenFiles.ApplicationObject = this.applicationObject;
                wsOpenFiles.ApplicationName =
                    this._applicationHelper.GetApplicationName();
                wsOpenFiles.WSOptions = this._wsOptions;
                wsOpenFiles.ApplicationMode =
                    this._enumApplicationMode;
                wsOpenFiles.StatusChanged = false;

                // A disabled command gives the open back to the host by clearing CancelDefault;
                // files stays null, so the method returns at the guard.
                if (!wsOpenFiles.Enabled)
                {
                    CancelDefault = false;
                }
                else
                {
                    this.FirePreCommandExecute(wsOpenFiles);
                    // Execute can set Cancel through the ref, and the post-execute event receives
                    // that value.
                    bExecuted = wsOpenFiles.Execute(ref Cancel);
                    this.FirePostCommandExecute(Cancel, wsOpenFiles);

                    // Files and open type are taken only after a successful, uncancelled run;
                    // otherwise they keep null and the native-dialog default.
                    if (bExecuted && !Cancel)
                    {
                        files = wsOpenFiles.FilesToOpen;
                        enumOpenType = wsOpenFiles.FileOpenType;
                    }
                }

                if (wsOpenFiles.StatusChanged)
                {
                    this.OnStartUpdateUI();
                }

                // Resetting the flag means the next run of the same command object starts with
                // StatusChanged false.
                wsOpenFiles.StatusChanged = false;
            }
            catch (Exception ex)
            {
                // Errors are logged, then a themed message box shows the localized text with the
                // command name, the exception type, its message and the full stack trace.
                LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ERROR, ex, string.Empty);

                string msg = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", wsOpenFiles.Name);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, ex.GetType().ToString()
                        + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            this.UpdateGlobalCache(wsOpenFiles.WSCache);

            // files is only assigned when Execute succeeded, was not cancelled and no later step
            // threw, so it is checked for null before files.Count is read.
            if (Cancel || !bExecuted || ((files == null || files.Count == 0) && enumOpenType !=
                EnumFileOpenType.FileOpenType_UseLocalOpen))
            {
                return;
            }

            // The local-open path does not use files. For example, Execute returning true with
            // FileOpenType_UseLocalOpen and zero files passes the guard and reaches this branch.
            if (enumOpenType == EnumFileOpenType.FileOpenType_UseLocalOpen)
            {
                WSLocalOpen wsLocalOpen = AddinsFactory.NewWSLocalOpen();
                wsLocalOpen.ApplicationObject = this.applicationObject;
                wsLocalOpen.ApplicationName =
                    this._applicationHelper.GetApplicationName();
                wsLocalOpen.ParentWindowHandle = this._miscUtils.GetHWnd();
                wsLocalOpen.ApplicationMode = this._enumApplicationMode;
                wsLocalOpen.WSOptions = this._wsOptions;
                wsLocalOpen.WSCache = this.g_GlobalCache;
                wsLocalOpen.StatusChanged = false;

                // When local open is disabled, CancelDefault is cleared and control falls through
                // to the application helper call at the end.
                if (!wsLocalOpen.Enabled)
                {
                    CancelDefault = false;
                }
                else
                {
                    try
                    {
                        this.FirePreCommandExecute(wsLocalOpen);
                        // bEnableInvokeBuildInOp is true only while the local-open command
                        // executes, and the catch also resets it, so an exception cannot leave it
                        // set.
                        this.bEnableInvokeBuildInOp = true;
                        wsLocalOpen.Execute(ref Cancel);
                        this.bEnableInvokeBuildInOp = false;
                        this.FirePostCommandExecute(Cancel, wsLocalOpen);
                        this.UpdateGlobalCache(wsLocalOpen.WSCache);
                    }
                    catch (Exception ex)
                    {
                        this.bEnableInvokeBuildInOp = false;

                        // A failed local open marks the operation cancelled and shows an error
                        // box. Both outcomes return, so OpenFileInApplication is not reached.
                        Cancel = true;
                        LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_UNKNOWN_ERROR, ex, string.Empty);
                        MessageBox.Show(LocalizableResources.ERROR_LOCALOPEN,
                            LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return;
                }
            }

            // The helper opens the files with the chosen open type and may change CancelDefault
            // for the host.
            this._applicationHelper.OpenFileInApplication(files,
                enumOpenType, ref CancelDefault);
        }

        #region Implement on save event handler

        private void m_FileSaveBtn_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // OnFileSave runs between suspending and resuming the switch manager. The empty catch
            // swallows its exceptions, so ResumeSwitchManager still runs.
            global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            wsApp.SuspendSwitchManager();

            try
            {
                this.OnFileSave(ref CancelDefault);
            }
            catch
            { }

            wsApp.ResumeSwitchManager();
        }

        #endregion

        protected virtual bool CheckinDocumentToWorkSite(IWSCheckinDocument wsCheckinDoc,
            ref bool Cancel, ref bool CancelDefault, string ID)
        {
            LogHelper.Debug(string.Format("CheckinDocumentToWorkSite starts"));
            // CancelDefault starts false so the host's save runs unless a later step sets it.
            CancelDefault = false;
            if (this._applicationHelper.IsOperatingInsideOtherContainer())
            {
                // no implementation for other container.
                return false;
            }

            string strActiveFilePath = string.Empty;
            object objDoc;
            // objDoc is used only by the plain-save branch below; the path decides whether the
            // active file is a WorkSite document.
            this._applicationHelper.GetActiveDocumentFullName(ref strActiveFilePath, out objDoc);
            // A case-insensitive save-sync ID prefix always sets m_bSaveSync. With
            // save-sync-on-save enabled, only the exact ID Jaldenex.WorkSiteSave2 on a WorkSite
            // document sets it. This method never clears it.
            if (!string.IsNullOrWhiteSpace(ID) && ID.ToLower().StartsWith("jaldenex.worksitesavesync"))
            {
                m_bSaveSync = true;
                LogHelper.Debug("WSCommandManager.CheckinDocumentToWorkSite set to m_bSaveSync=" + m_bSaveSync.ToString() + " as SaveAndSync button was pressed");
            }
            else if (this._miscUtils.IsEnableSaveSyncOnSave())
            {
                if (!string.IsNullOrEmpty(strActiveFilePath) && this._fileUtil.IsWorkSiteDocument(strActiveFilePath) && ID == "Jaldenex.WorkSiteSave2")

                {
                    m_bSaveSync = true;
                    LogHelper.Debug("WSCommandManager.CheckinDocumentToWorkSite set to m_bSaveSync=" + m_bSaveSync.ToString() + " as IsEnableSaveSyncOnSave true and " + ID.ToString());
                }
                else
                {
                    LogHelper.Debug("WSCommandManager.OnFileSaveDocument m_bSaveSync=" + m_bSaveSync.ToString() + " as it wasn't changed IsEnableSaveSyncOnSave true and " + ID.ToString());
                }
            }
            else
            {

                LogHelper.Debug("WSCommandManager.OnFileSaveDocument IsEnableSaveSyncOnSave disabled m_bSaveSync=" + m_bSaveSync.ToString() + " as it wasn't changed IsEnableSaveSyncOnSave false and " + ID.ToString());
                // With save-sync-on-save disabled, Jaldenex.WorkSiteSave2 runs OnFileSave. If that
                // leaves CancelDefault false, the document is saved through the helper and
                // CancelDefault is set true so the host does not save it again. The method returns
                // true without a check-in.
                if (ID == "Jaldenex.WorkSiteSave2")
                {
                    OnFileSave(ref CancelDefault);
                    if (!CancelDefault)
                    {
                        this._applicationHelper.SaveDocument(objDoc);
                        CancelDefault = true;
                    }
                    return true;
                }
            }
            // Save-as-dialog IDs on a WorkSite document map SaveAsAction 1 to RemoveOriginal and 2
            // to CheckinAsNewVersion; any other value keeps the original.
            EnumCheckinDisposition checkinType = EnumCheckinDisposition.CheckinDisposition_KeepOriginal;
            if (ID.ToLower().StartsWith("jaldenex.worksitesaveasdlg") &&
                    !string.IsNullOrWhiteSpace(strActiveFilePath) && this._fileUtil.IsWorkSiteDocument(strActiveFilePath))
            {
                switch (SaveAsAction)
                {
                    case 1:
                        checkinType = EnumCheckinDisposition.CheckinDisposition_RemoveOriginal;
                        break;
                    case 2:
                        checkinType = EnumCheckinDisposition.CheckinDisposition_CheckinAsNewVersion;
                        break;
                    default:
                        break;
                }
            }

            if (checkinType != EnumCheckinDisposition.CheckinDisposition_KeepOriginal)
            {
                LogHelper.Debug("WSCommandManager.OnFileSaveDocument checkingType was changed to " + checkinType.ToString() + " according to SaveAsAction regkey");
            }
            // This prefix test is case-sensitive and overrides any save-as choice. For example, an
            // ID starting Jaldenex.SaveAsNewVersion with SaveAsAction 1 still ends as
            // CheckinAsNewVersion.
            if (ID.StartsWith("Jaldenex.SaveAsNewVersion"))
            {
                checkinType = EnumCheckinDisposition.CheckinDisposition_CheckinAsNewVersion;
            }
            // Every path that reaches here checks in with CheckinOption_Save and returns the
            // result of SaveToWorkSite.
            return this.SaveToWorkSite(checkinType, EnumCheckinOption.CheckinOption_Save,
                wsCheckinDoc, ref CancelDefault, ref Cancel);
        }

        internal virtual bool SaveToWorkSite(EnumCheckinDisposition checkinType,
            EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault,
            ref bool Cancel)
        {
            // Passes -1 as saveAsTypeIndex for callers that have no save-as type.
            return this.SaveToWorkSite(checkinType, checkinOption, wsCheckinDoc, -1,
                ref CancelDefault, ref Cancel);
        }

        internal virtual bool SaveToWorkSite(EnumCheckinDisposition checkinType,
            EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex,
            ref bool CancelDefault, ref bool Cancel)
        {
            // Passes no current file and false for the final flag, which SaveToWorkSiteOnClose
            // sets to true.
            return this.SaveToWorkSite(null, checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref CancelDefault, ref Cancel, false);
        }

        internal virtual bool SaveToWorkSiteOnClose(WSFile wsCurrentFile,
            EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex,
            ref bool CancelDefault, ref bool Cancel)
        {
            // Same forwarding as above, but supplies the current file and true for the final flag.
            return this.SaveToWorkSite(wsCurrentFile, checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref CancelDefault, ref Cancel, true);
        }
    }
}

/*
 * Routes Office open and save requests into WorkSite command objects. OpenFromWorkSite gives an
 * IWSOpenFiles command the shared settings (g_GlobalCache, window handle, options, mode) and runs
 * it between pre and post execute events. It then writes the cache back and either runs a
 * WSLocalOpen command or passes the picked files to the application helper.
 * CheckinDocumentToWorkSite uses the control ID and settings to set m_bSaveSync and choose a
 * check-in disposition, then calls SaveToWorkSite. The SaveToWorkSite overloads and
 * SaveToWorkSiteOnClose all reach the eight-argument SaveToWorkSite, with the close variant
 * passing the current file and true.
 */
using System;
using System.Windows.Forms;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        #region Open back Operation 
        internal virtual void OpenFromWorkSite(IWSOpenFiles wsOpenFiles, ref bool Cancel, ref bool CancelDefault)
        {
            // Returns before any command work, leaving Cancel and CancelDefault as the caller
            // passed them.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                return;
            }

            if (!ShouldAllowFileOperation())
            {
                Console.Beep();
                return;
            }

            // Set before the command runs so the built-in open is cancelled; it is set back to
            // false only when the command is disabled.
            CancelDefault = true;
            IWSFiles Files = null;
            // Stays Invalid unless Execute reports done without cancel, so the exit check below
            // returns for a cancelled or failed run.
            EnumFileOpenType enumFileOpenType = EnumFileOpenType.EnumFileOpenTypeInvalid;
            Boolean bDone = false;
            try
            {
                // The command works on the shared cache, and UpdateGlobalCache reads it back after
                // the try block.
                wsOpenFiles.WSCache = g_GlobalCache;
                wsOpenFiles.ParentWindowHandle = _miscUtils.GetHWnd();
                wsOpenFiles.ApplicationObject = applicationObject;
                wsOpenFiles.ApplicationName = _applicationHelper.GetApplicationName();
                wsOpenFiles.WSOptions = _wsOptions;
                wsOpenFiles.ApplicationMode = _enumApplicationMode;
                wsOpenFiles.StatusChanged = false;

                // is command disabled?
                if (!wsOpenFiles.Enabled)
                {
                    // A disabled command leaves bDone false, so the method returns after the cache
                    // update.
                    CancelDefault = false;
                }
                else
                {
                    FirePreCommandExecute(wsOpenFiles);
                    // The post event receives Cancel as Execute left it, so listeners see whether
                    // the user cancelled.
                    bDone = wsOpenFiles.Execute(ref Cancel);
                    FirePostCommandExecute(Cancel, wsOpenFiles);

                    if (bDone && !Cancel)
                    {
                        Files = wsOpenFiles.FilesToOpen;
                        enumFileOpenType = wsOpenFiles.FileOpenType;
                    }
                }
                
                // StatusChanged is cleared before and after the run, so a UI refresh happens only
                // for a change reported by this run.
                if (wsOpenFiles.StatusChanged)
                {
                    OnStartUpdateUI();
                }
                wsOpenFiles.StatusChanged = false;
            }            
            catch (Exception exc)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_TYPE_ERROR_DIALOG, exc, string.Empty);
                string msg = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", wsOpenFiles.Name);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }

            // This runs even after an exception, so cache changes the command made before failing
            // are still kept.
            UpdateGlobalCache(wsOpenFiles.WSCache);

            // Files is set only when Execute succeeded, was not cancelled and no later step threw,
            // so it is checked for null before Files.Count is read. A local open goes ahead even
            // when no repository files were picked.
            if (Cancel || !bDone || ((Files == null || Files.Count == 0) && enumFileOpenType != EnumFileOpenType.EnumFileOpenTypeLocal))
            {
                return;
            }

            // Example: Cancel false, bDone true, zero files, type Local passes the exit check and
            // reaches this branch.
            if (enumFileOpenType == EnumFileOpenType.EnumFileOpenTypeLocal)
            {
                WSLocalOpen wsLocalOpen = AddinsFactory.NewWSLocalOpen();
                wsLocalOpen.ApplicationObject = applicationObject;
                wsLocalOpen.ApplicationName = _applicationHelper.GetApplicationName();
                wsLocalOpen.ParentWindowHandle = _miscUtils.GetHWnd();
                wsLocalOpen.ApplicationMode = _enumApplicationMode;
                wsLocalOpen.WSOptions = _wsOptions;
                wsLocalOpen.WSCache = g_GlobalCache;
                wsLocalOpen.StatusChanged = false;

                // is command disabled?
                if (!wsLocalOpen.Enabled)
                {
                    CancelDefault = false;
                }
                else
                {
                    try
                    {
                        FirePreCommandExecute(wsLocalOpen);
                        // The flag is true only while Execute runs and is cleared on both the
                        // success and failure paths.
                        bEnableInvokeBuildInOp = true;
                        wsLocalOpen.Execute(ref Cancel);
                        bEnableInvokeBuildInOp = false;
                        FirePostCommandExecute(Cancel, wsLocalOpen);

                        UpdateGlobalCache(wsLocalOpen.WSCache);
                    }
                    catch (Exception exc)
                    {
                        bEnableInvokeBuildInOp = false;
                        // A failed local open is reported to the caller as cancelled.
                        Cancel = true;
                        LogHelper.PublishException(ExceptionType.EXCEPTION_TYPE_FATAL_ERROR_DIALOG, exc, string.Empty);
                        MessageBox.Show(LocalizableResources.ERROR_LOCALOPEN, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The method returns here whether the local open succeeded or failed. Only a
                    // disabled local command falls through to OpenFileInApplication, with
                    // CancelDefault false.
                    return;
                }
            }

            // The helper receives the picked repository files and may change CancelDefault.
            _applicationHelper.OpenFileInApplication(Files, enumFileOpenType, ref CancelDefault);
        }
        #endregion

        #region Save Related

        private void m_FileSaveBtn_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // The switch manager is suspended for the save. The empty catch swallows any
            // OnFileSave exception so the resume call below still runs.
            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();

            try
            {
                OnFileSave(ref CancelDefault);
            }
            catch
            {
            }

            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
        }

        protected virtual Boolean CheckinDocumentToWorkSite(IWSCheckinDocument wsCheckinDoc, ref bool Cancel, ref bool CancelDefault, string ID)
        {
            LogHelper.Debug(string.Format("CheckinDocumentToWorkSite starts"));
            // Starts false, and only the Save2 path or SaveToWorkSite set it to true.
            CancelDefault = false;
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                return false;
            }

            string strDocFullName = string.Empty;
            object objCurrentDocTag = null;                       
            // The document tag is kept for SaveDocument on the Save2 path.
            _applicationHelper.GetActiveDocumentFullName(ref strDocFullName, out objCurrentDocTag);

            // The prefix match is case-insensitive. In the other branches m_bSaveSync keeps its
            // previous value unless Save2 matches, as the log lines record.
            if(!String.IsNullOrWhiteSpace(ID) && ID.ToLower().StartsWith("jaldenex.worksitesavesync"))
            {
                m_bSaveSync = true;
                LogHelper.Debug("WSCommandManager.CheckinDocumentToWorkSite set to m_bSaveSync=" + m_bSaveSync.ToString() + " as SaveAndSync button was pressed");
            }
            else if (_miscUtils.IsEnableSaveSyncOnSave())
            {
                // This match on the ID is exact and case-sensitive.
                if (!string.IsNullOrEmpty(strDocFullName) && _fileUtil.IsWorkSiteDocument(strDocFullName) && 
                    ID == "Jaldenex.WorkSiteSave2")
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

                // With save-sync-on-save off, Save2 skips check-in. OnFileSave runs, and if it
                // left CancelDefault false the helper saves the document. CancelDefault is then
                // set true so the built-in save does not run a second time.
                if (ID == "Jaldenex.WorkSiteSave2")
                {
                    OnFileSave(ref CancelDefault);
                    if (!CancelDefault)
                    {
                        _applicationHelper.SaveDocument(objCurrentDocTag);
                        CancelDefault = true;
                    }
                    return true;
                }
            }

            EnumCheckinDisposition checkingType = EnumCheckinDisposition.EnumCheckinDispositionUnknown;           
            
            // SaveAsAction 1 gives Checkin and 2 gives SaveNew; any other value stays Unknown.
            // Example: ID "Jaldenex.WorkSiteSaveAsDlg" on a WorkSite document with SaveAsAction 2
            // gives SaveNew.
            if (ID.ToLower().StartsWith("jaldenex.worksitesaveasdlg") && !string.IsNullOrWhiteSpace(strDocFullName) && _fileUtil.IsWorkSiteDocument(strDocFullName))
            {
                switch (SaveAsAction)
                {
                    case 1:
                        checkingType = EnumCheckinDisposition.EnumCheckinDispositionCheckin;
                        break;
                    case 2:
                        checkingType = EnumCheckinDisposition.EnumCheckinDispositionSaveNew;
                        break;
                }
            }

            if (checkingType != EnumCheckinDisposition.EnumCheckinDispositionUnknown)
            {
                LogHelper.Debug("WSCommandManager.OnFileSaveDocument checkingType was changed to " + checkingType.ToString() + " according to SaveAsAction regkey");
            }

            // This check is case-sensitive and overrides any disposition chosen from SaveAsAction.
            if (ID.StartsWith("Jaldenex.SaveAsNewVersion"))
            {
                checkingType = EnumCheckinDisposition.EnumCheckinDispositionSaveNew;
            }

            // Every check-in from this method passes KeepLocalFileNO.
            return SaveToWorkSite(checkingType, EnumCheckinOption.EnumCheckinOption_KeepLocalFileNO,
                    wsCheckinDoc, ref CancelDefault, ref Cancel);
        }

        internal virtual bool SaveToWorkSite(EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, ref Boolean CancelDefault, ref Boolean Cancel)
        {
            // -1 is the saveAsTypeIndex used when the caller gives none.
            return SaveToWorkSite(checkinType, checkinOption, wsCheckinDoc, -1, ref  CancelDefault, ref  Cancel);
        }

        internal virtual bool SaveToWorkSite(EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex, ref Boolean CancelDefault, ref Boolean Cancel)
        {
            // Passes no current file and false, unlike the close variant below.
            return SaveToWorkSite(null, checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref  CancelDefault, ref  Cancel, false);
        }

        internal virtual bool SaveToWorkSiteOnClose(WSFile wsCurrentFile, EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex, ref Boolean CancelDefault, ref Boolean Cancel)
        {
            // The only overload shown that passes a current file and true.
            return SaveToWorkSite(wsCurrentFile, checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref  CancelDefault, ref  Cancel, true);
        }
        #endregion
    }
}

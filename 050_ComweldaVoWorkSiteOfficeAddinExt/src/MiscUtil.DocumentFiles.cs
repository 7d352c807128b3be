using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;

using WeldaVo = Com.Jaldenex.WorkSite.weldaVo;
using IManExt = Com.Jaldenex.Worksite.iManExt;
using IManExt2 = Com.Jaldenex.Worksite.iManExt2;

using IManCom = Jaldenex.Worksite.Common;
using ExProfile = Com.Jaldenex.Worksite.IManExProfile;
using ILogLib = Com.weldaVo.WorkSiteLib;
using WSAddinInterfaces = Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This class includes the WorkSite document iterators
    /// </summary>
    public partial class MiscUtil
    {
        /// <summary>
        /// Get document from the specified filename
        /// </summary>
        /// <param name="sFileName">document name</param>
        /// <param name="bInClose">boolean to check whether document is in close mode</param>
        /// <returns></returns>
        internal WeldaVo.IManDocument GetDocumentFromDisplayName(string sFileName, bool bInClose)
        {
            // The callee always receives true here whatever the caller passed.
            bInClose = true;
            try
            {
                // Only the online, detached-host and portable modes resolve a document; any other
                // mode, or any exception, gives null.
                switch (_wsApp.ApplicationMode)
                {
                    case IManExt.enumAppMode.enumAppModeWeldaVo:
                    case IManExt.enumAppMode.enumAppModeWeldaVoFromDetachedHost:
                        return OnlineGetDocumentFromDisplayName(sFileName, bInClose);
                    case IManExt.enumAppMode.enumAppModeWeldaVoFromWeldaVoPortable:
                        return GetPortableDocumentFromDisplayName(sFileName);
                    default:
                        break;
                }
            }

            catch (Exception ex)
            {
                _logEvent.LogErrorEvent(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Get document from the specified path
        /// </summary>
        /// <param name="sDocPath">path of the document</param>
        /// <param name="bInClose">boolean to check whether document is in close mode</param>
        /// <returns></returns>
        internal static WeldaVo.NRTDocument GetDocumentFromFilename(string sDocPath, bool bInClose)
        {
            // The callee always receives true here whatever the caller passed.
            bInClose = true;
            try
            {
                // Only the online, detached-host and portable modes resolve a document; any other
                // mode, or any exception, gives null.
                switch (_wsApp.ApplicationMode)
                {
                    case IManExt.enumAppMode.enumAppModeWeldaVo:
                    case IManExt.enumAppMode.enumAppModeWeldaVoFromDetachedHost:
                        return OnlineGetDocumentFromFilename(sDocPath, bInClose);
                    case IManExt.enumAppMode.enumAppModeWeldaVoFromWeldaVoPortable:
                        return GetPortableDocumentFromPath(sDocPath);
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogErrorEvent(ex.ToString());
            }
            return null;
        }

        /// <summary>
        ///  If the checked in file had been deliberately put in the portable directory, ask weldaVo Work to
        ///  move that file to the echo directory
        /// </summary>
        /// <param name="sourceFile">path of the file we're checking in</param>
        internal void MoveDocumentToEcho(string sourceFile)
        {
            try
            {
                // Files that do not resolve to a managed document are left where they are without
                // any message.
                WeldaVo.NRTDocument doc = GetDocumentFromFilename(sourceFile, true);
                if (doc != null)
                {
                    IManExt.IPortableUpdate portableUpdate = new IManExt.PortableUpdateClass();
                    portableUpdate.MoveToEcho(doc);
                }
            }
            catch (Exception e)
            {
                // A failure is logged and shown to the user; it is not passed on to the caller.
                ILogLib.LogHelper.PublishException(ILogLib.ExceptionType.IManWorkConnectorException, e);
                using (new ILogLib.EnableThemingInScope(true))
                {
                    ILogLib.WSMessageBox.Show(Properties.LocalizableResources.ERROR_MOVETOECHO.Replace("%1", sourceFile)
                        + Environment.NewLine,
                            e.GetType() + Environment.NewLine + e.Message,
                            ILogLib.ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
        }

        /// <summary>
        /// Deletes the specified file and the accompanying comment file (if any), as well as
        /// the profile
        /// </summary>
        /// <param name="sDocFile">path of the user's selected document we're checking in</param>
        /// <returns></returns>
        internal static bool DoPortableCleanup(string sDocFile)
        {
            // new version, copy already removed. The file is deleted without prompt.
            bool bSuccess = true;

            // get the comment file BEFORE deleting the document
            string strComFile = _fileUtil.GetCommentFile(sDocFile);
            try
            {
                if (File.Exists(sDocFile))
                {
                    // make sure the file can be deleted
                    if ((File.GetAttributes(sDocFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(sDocFile, FileAttributes.Normal);
                    }

                    // now that we've cleared the read-only flag, we can delete the file
                    File.Delete(sDocFile);
                }
            }
            catch (Exception ex)
            {
                ILogLib.LogHelper.PublishException(ILogLib.ExceptionType.IManWorkConnectorException, ex);
                _logEvent.LogErrorEvent(ex.ToString());
                // Only a failed delete of the document itself makes the method return false.
                bSuccess = false;
            }

            // remove the profile
            try
            {
                ExProfile.ExProfileClass profile = new ExProfile.ExProfileClass();
                // The profile is loaded by the document path after the file may already be gone.
                profile.LoadFromFile(sDocFile, false);
                profile.Delink(true);
            }
            catch (Exception ex)
            {
                ILogLib.LogHelper.PublishException(ILogLib.ExceptionType.IManWorkConnectorException, ex);
                _logEvent.LogErrorEvent(ex.ToString());

                // don't treat as a failure
            }

            // delete the comment file
            try
            {
                if (!String.IsNullOrEmpty(strComFile))
                {
                    if (File.Exists(strComFile))
                    {
                        File.Delete(strComFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ILogLib.LogHelper.PublishException(ILogLib.ExceptionType.IManWorkConnectorException, ex);
                _logEvent.LogErrorEvent(ex.ToString());

                // not a failure
            }
            return bSuccess;
        }

        /// <summary>
        ///Gets the file from Enhanced File Open Command
        /// </summary>
        /// <param name="applicationObject">The application object</param>
        /// <param name="hWnd">The hWnd</param>
        /// <param name="Caption">The caption</param>
        /// <param name="saCommandList">The SACommand List</param>
        /// <param name="singleSelection">indicates whether single selection is enabled</param>
        /// <param name="filterType">Sets filter type</param>
        /// <param name="strForcedReturnCommand">the forced return command description</param>
        /// <param name="defaultLocation">sets/returns the default location</param>
        internal void GetFileFromEnhancedFileOpenCommand(object applicationObject, int hWnd, string Caption, string[] saCommandList, bool singleSelection, bool filterType, string strForcedReturnCommand, string defaultLocation)
        {
            // Results of any earlier dialog are cleared first, so a cancelled or failing command
            // leaves SelectedCommands, SelDocs and DocFolderLocation empty rather than stale.
            _lCmdSelected = null;
            _selDocs = null;
            _folderLocation = string.Empty;

            IManExt.ICommand objICmdFileOpen = null;

            CustomizedCommand objCustomizedCommand = new CustomizedCommand();
            objICmdFileOpen = (IManExt.ICommand)objCustomizedCommand.GetEnhancedFileOpenCommand();

            // Falls back to the standard file open command when no customized one is registered.
            if (objICmdFileOpen == null)
                objICmdFileOpen = new IManExt2.IManFileOpenCmdClass();

            IManExt.ContextItems objContextItems = new IManExt.ContextItemsClass();

            // The flag is inverted: singleSelection true turns multi-selection off.
            objContextItems.Add("IManExt2.MultiFileSelection", !singleSelection);//Multi-select disabled if true
            objContextItems.Add("IManExt2.CommandList", saCommandList);
            objContextItems.Add("ParentWindow", hWnd);
            objContextItems.Add("NRTDMS", IManCom.WSApplication.GetWSApplication().DMS);
            objContextItems.Add("IManExt2.FileOpAdvancedOptions", GetDocOpenDlgAdvancedOptions());

            if (filterType)
                objContextItems.Add("IManExt2.FileOpFilterAppType", GetDocumentOpenFilter(applicationObject));

            if (!String.IsNullOrEmpty(Caption))
                objContextItems.Add("IManExt2.BrowseCmd.WindowTitle", Caption);

            if (IManCom.WSApplication.GetWSApplication().OffSiteDMS != null)
                objContextItems.Add("OffsiteDMS", IManCom.WSApplication.GetWSApplication().OffSiteDMS);

            if (!String.IsNullOrEmpty(strForcedReturnCommand))
                objContextItems.Add("IManExt2.ForcedReturnCommand", strForcedReturnCommand);

            if (!String.IsNullOrEmpty(defaultLocation))
                objContextItems.Add("IManExt2.DefaultLocation", defaultLocation);

            try
            {
                objICmdFileOpen.Initialize(objContextItems);

                // The wait cursor and the disabled Office windows are both undone in the finally
                // block, on success or failure.
                BeginWaitCursor();
                // in the case of existing checkin/checkout interfaces called this way
                // the callers require us to be modal even though they know NUI can be non modal
                EnableOfficeWindows(false);
                objICmdFileOpen.Execute();

                // The forced return command is removed right after Execute so that it is not read
                // back as part of the command's results.
                if (!String.IsNullOrEmpty(strForcedReturnCommand))
                    objContextItems.Remove("IManExt2.ForcedReturnCommand");

                // Each result is read in its own try because a context item the command did not
                // set throws on Item; a missing value then just leaves its field null or empty.
                try
                {
                    _lCmdSelected = objContextItems.Item(IManCom.WSContextItems.g_bstrSelectedCommand);
                }
                catch
                {
                }
                try
                {
                    _selDocs = objContextItems.Item("SelectedIManObjects");
                }
                catch
                {
                }
                try
                {
                    _folderLocation = objContextItems.Item("IManExt2.DocOpenLocation").ToString();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                ILogLib.LogHelper.Debug("GetFileFromEnhancedFileOpenCommand " + ex.Message);
            }
            finally
            {
                EnableOfficeWindows(true);
                EndWaitCursor();
            }
        }

        /// <summary>
        /// Handles checking out via 'Open' as 'weldaVo Work' read-only while also allowing
        /// an option for the user to check out instead as a portable editable file
        /// </summary>
        /// <param name="iManDoc">Document</param>
        /// <param name="bReadOnly">Indicates whether the document is read only</param>
        /// <param name="iManOutDoc">Outgoing parameter indicating the doc ID of the
        /// new portable document checked out from 'weldaVo Work'</param>
        /// <param name="strFolderLocation">Folder location to check out to</param>
        /// <param name="bNoVerPromptContext"></param>
        /// <param name="bEditProtectedViewedFile"></param>
        /// <param name="checkOutToTmp"></param>
        /// <param name="noCancelPrompt"></param>
        /// <param name="hParentWnd"></param>
        /// <param name="bSilentOK"></param>
        /// <returns>The filename of the checked out document.</returns>
        internal string CheckoutToPortableDirectory(WeldaVo.IManDocument iManDoc,
            ref bool bReadOnly, out WeldaVo.IManDocument iManOutDoc, string strFolderLocation,
            bool bNoVerPromptContext, bool bEditProtectedViewedFile, bool checkOutToTmp, bool noCancelPrompt,
            int hParentWnd, bool bSilentOK)
        {
            string strFileSource = string.Empty;
            iManOutDoc = null;

            try
            {
                CustomizedCommand objCustomizedCommand = new CustomizedCommand();
                IManExt.ICommand objICmdOpen = (IManExt.ICommand)objCustomizedCommand.GetOpenCommand();
                if (objICmdOpen == null)
                {
                    objICmdOpen = new IManExt.OpenCmdClass();
                }
                IManExt.ContextItems objContextItems = new IManExt.ContextItemsClass();

                // The command expects an array of documents wrapped for IDispatch, here holding
                // exactly one.
                System.Runtime.InteropServices.DispatchWrapper[] vDocumentArray = new System.Runtime.InteropServices.DispatchWrapper[1];
                vDocumentArray.SetValue(new System.Runtime.InteropServices.DispatchWrapper(iManDoc), 0);
                objContextItems.Add("SelectedNRTDocuments", vDocumentArray);

                // set the argument to empty meaning none selected
                vDocumentArray.SetValue(null, 0);

                // notify that the checkout is from an integration
                objContextItems.Add("IManExt.OpenCmd.Integration", true);

                if (bEditProtectedViewedFile)
                    objContextItems.Add("IManExt.OpenCmd.EditProtectedFile", true);

                //For CI,VCI and When Local Checkout Setting is 3
                if (bNoVerPromptContext)
                {
                    objContextItems.Add("IManExt.CheckoutCmd.NoVersionPrompts", true);
                    objContextItems.Add("IManExt.CheckoutCmd.NoCheckOutVersionPrompts", true);
                    objContextItems.Add("IManExt.OpenCmd.NoCmdUI", true); //DON'T show UI for checkout if Local Checkout Setting is 3
                }
                else
                {
                    objContextItems.Add("IManExt.OpenCmd.NoCmdUI", false);//Always show UI for checkout if above condition is not met
                    if (noCancelPrompt)
                        objContextItems.Add("IManExt.OpenCmd.VersionNoCancelPrompt", true);//Doc Already CheckedOut//No Option to Cancel
                }
                //For All,VCI and docVersionControlInfo = 1 i.e. Preserve Checked Out Modifications on Upgrade
                if ((GetPreserveOldVersionInfo() == 1) || (GetDocumentVersionControlInfo(iManDoc) == 1))
                {
                    objContextItems.Add("IManExt.OpenCmd.NonLatestVersion.ReadOnly", true);
                }
                if (!string.IsNullOrEmpty(strFolderLocation))
                {
                    objContextItems.Add("IManExt2.DocOpenLocation", strFolderLocation);
                }

                if (IManCom.WSApplication.GetWSApplication().OffSiteDMS != null)
                    objContextItems.Add("OffsiteDMS", IManCom.WSApplication.GetWSApplication().OffSiteDMS);

                if (checkOutToTmp)
                    objContextItems.Add("IManExt.CheckoutCmd.CheckoutToTmp", true);

                // A handle of 0 means no parent window is passed to the command.
                if (hParentWnd != 0)
                    objContextItems.Add("ParentWindow", hParentWnd);

                if (bSilentOK)
                    objContextItems.Add("IManExt.OpenCmd.SilentOK", true);

                // Office windows are disabled while the command runs so the dialog behaves
                // modally.
                objICmdOpen.Initialize(objContextItems);
                // in the case of existing checkin/checkout interfaces called this way
                // the callers require us to be modal even though they know NUI can be non modal
                EnableOfficeWindows(false);
                objICmdOpen.Execute();
                EnableOfficeWindows(true);

                // An empty or missing path means the user cancelled or the open failed; the method
                // then returns an empty string and leaves bReadOnly and iManOutDoc untouched.
                string sReturnedPath =
                    TryGetContextItem(objContextItems, "IManExt.OpenCmd.ING.FileLocation") as string;
                if (!string.IsNullOrEmpty(sReturnedPath))
                {
                    strFileSource = sReturnedPath;

                    // see if file was opened ReadOnly
                    var readOnlyFlagObject = TryGetContextItem(objContextItems, "IManExt.OpenCmd.ING.ReadOnly");
                    if (readOnlyFlagObject != null)
                    {
                        // The command returns the flag as a variant, so it is converted rather
                        // than cast; bReadOnly keeps the caller's value when the item is absent.
                        bReadOnly = (bool) Convert.ChangeType(readOnlyFlagObject, typeof(bool));
                    }

                    object newVersions = null;
                    try
                    {
                        newVersions = objContextItems.Item("IManExt.OpenCmd.NewVersion");
                    }
                    catch
                    {
                    }
                    if (newVersions != null)
                    {
                        // Only the first document of the returned array is used; if the open
                        // created a new version, that version becomes the out document instead of
                        // the one passed in.
                        WeldaVo.IManDocument oDoc = GetFirstDocumentFromSafeArray(newVersions);
                        if (oDoc != null)
                        {
                            iManOutDoc = oDoc;
                        }
                    }

                    // The out document falls back to the input only when a file path came back, so
                    // iManOutDoc stays null whenever the open produced no file.
                    if (iManOutDoc == null)
                    {
                        iManOutDoc = iManDoc;
                    }
                }
            }
            catch (Exception ex)
            {
                // Office windows are re-enabled here as well, because an exception from Execute
                // skips the re-enable after it and would leave Office disabled.
                EnableOfficeWindows(true);
                ILogLib.LogHelper.PublishException(ILogLib.ExceptionType.IManWorkConnectorException, ex);
                using (new ILogLib.EnableThemingInScope(true))
                {
                    // The message shows the document as number_version(database); this reads from
                    // iManDoc, so a null document would throw again inside the handler.
                    StringBuilder strDocAndVersion = new StringBuilder(iManDoc.Number);
                    strDocAndVersion.Append("_");
                    strDocAndVersion.Append(iManDoc.Version.ToString());
                    strDocAndVersion.Append("(");
                    strDocAndVersion.Append(iManDoc.Database.Name);
                    strDocAndVersion.Append(")");
                    ILogLib.WSMessageBox.Show(Properties.LocalizableResources.ERROR_CHECKOUTTOPORTABLE.Replace("%1", strDocAndVersion.ToString())
                        + Environment.NewLine,
                            ex.GetType() + Environment.NewLine + ex.Message,
                            ILogLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return strFileSource;
        }

        /// <summary>
        /// Handles getting a file in 'weldaVo Work' read-only while also allowing the user
        /// to choose a location to save it to
        /// </summary>
        /// <param name="iManDoc">Document</param>
        /// <param name="strFolderLocation">Folder location to check out to</param>
        /// <param name="bSilentOK"></param>
        /// <returns>The filename of the checked out document.</returns>
        internal string GetReadOnlyFileinPortableDirectory(WeldaVo.IManDocument iManDoc, string strFolderLocation, bool bSilentOK)
        {
            string strFileSource = string.Empty;

            try
            {
                CustomizedCommand objCustomizedCommand = new CustomizedCommand();
                IManExt.ICommand objICmdOpen = (IManExt.ICommand)objCustomizedCommand.GetOpenCommand();
                if (objICmdOpen == null)
                {
                    objICmdOpen = new IManExt.OpenCmdClass();
                }
                IManExt.ContextItems objContextItems = new IManExt.ContextItemsClass();

                System.Runtime.InteropServices.DispatchWrapper[] vDocumentArray = new System.Runtime.InteropServices.DispatchWrapper[1];
                vDocumentArray.SetValue(new System.Runtime.InteropServices.DispatchWrapper(iManDoc), 0);
                objContextItems.Add("SelectedNRTDocuments", vDocumentArray);

                // set the argument to empty meaning none selected
                vDocumentArray.SetValue(null, 0);

                // Requests a read-only open; no checkout flags are set here.
                objContextItems.Add("IManExt.OpenCmd.Integration.ReadOnly", true);

                if (!string.IsNullOrEmpty(strFolderLocation))
                {
                    objContextItems.Add("IManExt2.DocOpenLocation", strFolderLocation);
                }
                if (bSilentOK)
                    objContextItems.Add("IManExt.OpenCmd.SilentOK", true);

                objICmdOpen.Initialize(objContextItems);
                // in the case of existing checkin/checkout interfaces called this way
                // the callers require us to be modal even though they know NUI can be non modal
                EnableOfficeWindows(false);
                objICmdOpen.Execute();
                EnableOfficeWindows(true);

                // An empty or null result means nothing was opened, and callers then try a plain
                // copy instead.
                strFileSource = TryGetContextItem(objContextItems, "IManExt.OpenCmd.ING.FileLocation") as string;
            }
            catch (Exception ex)
            {
                // Same as the checkout path: an exception from Execute would otherwise leave the
                // Office windows disabled.
                EnableOfficeWindows(true);
                ILogLib.LogHelper.PublishException(ILogLib.ExceptionType.IManWorkConnectorException, ex);
                using (new ILogLib.EnableThemingInScope(true))
                {
                    StringBuilder strDocAndVersion = new StringBuilder(iManDoc.Number);
                    strDocAndVersion.Append("_");
                    strDocAndVersion.Append(iManDoc.Version.ToString());
                    strDocAndVersion.Append("(");
                    strDocAndVersion.Append(iManDoc.Database.Name);
                    strDocAndVersion.Append(")");
                    ILogLib.WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCGETREADONLYTOPORTABLE.Replace("%1", strDocAndVersion.ToString())
                        + Environment.NewLine,
                            ex.GetType() + Environment.NewLine + ex.Message,
                            ILogLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return strFileSource;
        }

        /// <summary>
        ///  If the checked out version is a new version of a pre existing document, clear the 
        ///  flag that (IF set) causes the 'New Check-in' dialog to be bypassed
        /// </summary>
        /// <param name="strFileCheckoutPath">full path of the checked out file</param>
        internal bool SetNewVersionFlagOff(string strFileCheckoutPath, bool bTurnOnFlag, bool bCheckIfWorkSiteDocument = true)
        {
            bool bSuccess = false;

            // With bCheckIfWorkSiteDocument false the managed-document test is skipped and only
            // the path and the profile are checked.
            bool bCheckCheckout = true;
            if (bCheckIfWorkSiteDocument)
            {
                bCheckCheckout = _fileUtil.IsWorkSiteDocument(strFileCheckoutPath);
            }

            if (!String.IsNullOrEmpty(strFileCheckoutPath) & bCheckCheckout)
            {
                ExProfile.ExProfileClass oExProfile = new ExProfile.ExProfileClass();

                // A missing profile is reported to the user with a warning and the method returns
                // false.
                if (!oExProfile.ProfileExists(strFileCheckoutPath))
                {
                    MessageBox.Show(Properties.LocalizableResources.IDS_PRFFILE_NOT_EXIST.Replace("%1", strFileCheckoutPath), Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    oExProfile.LoadFromFile(strFileCheckoutPath, false);
                    if (bTurnOnFlag)
                    {
                        oExProfile.SetAdditionalProp(EXPROFILE_AUTONEWVERSION, "N", EXPROFILE_DOCPROF);
                    }
                    else
                    {
                        oExProfile.SetAdditionalProp(EXPROFILE_AUTONEWVERSION, null, EXPROFILE_DOCPROF);
                    }
                    oExProfile.Save(false);
                    bSuccess = true;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Get online files
        /// </summary>
        /// <param name="wsCache">cache of the active worksite</param>
        /// <param name="applicationObject">application information</param>
        /// <param name="hWnd">handler for the objects</param>
        /// <param name="caption">caption of the dialog box</param>
        /// <param name="saCommandList">list of sub commands</param>
        /// <param name="filterType">check value for the active filter</param>
        /// <param name="singleSelection">check object for single selection of the documents</param>
        /// <param name="strForcedReturnCommand">holds the return command text if any</param>
        /// <param name="bCalledFromInsertFile">boolean value that decides whether invoked from insert file menu or not</param>
        internal void GetOnlineFiles(WSAddinInterfaces.WSCache wsCache, object applicationObject, int hWnd, string caption, string[] saCommandList, bool singleSelection, bool filterType = false, string strForcedReturnCommand = null, bool bCalledFromInsertFile = false)
        {
            GetOnlineFiles2(wsCache, applicationObject, hWnd, caption, saCommandList, singleSelection, filterType, strForcedReturnCommand, bCalledFromInsertFile, string.Empty);
        }

        /// <summary>
        /// Sets/Gets Default location path
        /// </summary>
        /// <param name="wsCache">cache of the active worksite</param>
        /// <param name="applicationObject">application information</param>
        /// <param name="hWnd">handler for the objects</param>
        /// <param name="caption">caption of the dialog box</param>
        /// <param name="saCommandList">list of sub commands</param>
        /// <param name="filterType">check value for the active filter</param>
        /// <param name="singleSelection">check object for single selection of the documents</param>
        /// <param name="strForcedReturnCommand">holds the return command text if any</param>
        /// <param name="bCalledFromInsertFile">boolean value that decides whether invoked from insert file menu or not</param>
        /// <param name="defaultLocation">default path to get the files</param>
        internal void GetOnlineFiles2(WSAddinInterfaces.WSCache wsCache, object applicationObject, int hWnd, string caption, string[] saCommandList, bool singleSelection, bool filterType, string strForcedReturnCommand, bool bCalledFromInsertFile, string defaultLocation)
        {
            WSAddinInterfaces.brameZaensibility objbrameZaensibility = wsCache.ItemByName("brameZaensibility") as WSAddinInterfaces.brameZaensibility;
            // The enhanced dialog stores its results in fields; the classic path receives the
            // extensibility object read from the cache.
            if (IsEnhancedApplicationIntegrationOpen())
            {
                GetFileFromEnhancedFileOpenCommand(applicationObject, hWnd, caption, saCommandList, singleSelection, filterType, strForcedReturnCommand, defaultLocation);
                return;
            }
            else
            {
                ClassiOnlineFileOpen(applicationObject, hWnd, caption, saCommandList, singleSelection, filterType, objbrameZaensibility, bCalledFromInsertFile);
            }
        }

        /// <summary>
        /// On the Enhanced File Open Command, set the selected command objects
        /// </summary>
        /// <param name="pMyInterface">the dual interface that has params for the command selected and the selected dmsDocuments</param>
        private void objOpenDlg_OnOK(object pMyInterface)
        {
            // Any other object type is ignored and leaves the stored selection unchanged.
            Com.Jaldenex.Worksite.iIntegrationDlg.DocOpenDlg objOpenDlg = pMyInterface as Com.Jaldenex.Worksite.iIntegrationDlg.DocOpenDlg;
            if (objOpenDlg != null)
            {
                _lCmdSelected = ((Com.Jaldenex.Worksite.iIntegrationDlg.IDualDocOpenDlg5)objOpenDlg).CommandSelected;
                _selDocs = ((Com.Jaldenex.Worksite.iIntegrationDlg.IDualDocOpenDlg5)objOpenDlg).DocumentList;
            }
        }

        /// <summary>
        /// Sets selected command objects
        /// </summary>
        /// <returns></returns>
        internal object SelectedCommands
        {
            get { return _lCmdSelected; }
        }

        /// <summary>
        /// Get documents list
        /// </summary>
        /// <returns></returns>
        internal object SelDocs
        {
            get { return _selDocs; }
        }

        /// <summary>
        /// Get document folder location
        /// </summary>
        /// <returns></returns>
        internal string DocFolderLocation
        {
            get { return _folderLocation; }
        }

        /// <summary>
        /// Decides what action to be perform based on the enumeration given
        /// </summary>
        /// <param name="oWSCache">Represents WSCache information</param>
        /// <param name="objDocument">Represents Document objet</param>
        /// <param name="activeFile">Represents file to perform the operation</param>
        /// <param name="enumAttFileOps">Enumeration value</param>
        /// <param name="Cancel">boolean value is special case</param>
        /// <returns></returns>
        internal WSAddinInterfaces.WSFile HandleOnlineFileOperation(WSAddinInterfaces.WSCache oWSCache, object objDocument, WSAddinInterfaces.WSFile activeFile, WSAddinInterfaces.EnumAttemptFileOperation enumAttFileOps, ref bool Cancel)
        {
            WSAddinInterfaces.WSFile oFileforAction = null;

            WeldaVo.IManDocument oDoc = objDocument as WeldaVo.IManDocument;
            // Any object that is not a document gives null without trying any operation.
            if (oDoc == null)
            {
                return null;
            }
            switch (enumAttFileOps)
            {
                case WSAddinInterfaces.EnumAttemptFileOperation.UpdateContent:
                    {
                        // We capture here if the User checked Out to WorkSite (ckb_weldaVoCheckout_alt.gif) or Checked Out to Portable (ckb_weldaVoCheckout_portable_alt.gif)
                        if (oDoc.CheckedOut && IsCheckedOutByMe(oWSCache, oDoc, ref Cancel))
                        {
                            // Get checkout path to populate the WorkSite matrix
                            oFileforAction = new WSAddinInterfaces.WSFile();
                            oFileforAction.FullName = oDoc.CheckoutPath;
                            oFileforAction.ReadOnly = false;
                            return oFileforAction;
                        }
                        // We capture here if the User checked Out as New Editable Portable Version (ckb_weldaVoCheckout_new_portable_alt.gif)
                        var strCheckoutPath = GetNewPortableCheckoutPath(objDocument);
                        if (!File.Exists(strCheckoutPath))
                            strCheckoutPath = GetPortableCheckoutPath(objDocument);
                        // An existing portable copy is only reused while it is open somewhere; a
                        // file not in use falls through to a fresh checkout.
                        if (File.Exists(strCheckoutPath) && _fileUtil.IsFileInUse(strCheckoutPath))
                        {
                            // When the portable copy is the file currently active, it is not
                            // returned; processing continues only if the active file is writable,
                            // and a read-only one is refused with a warning.
                            if (string.Compare(activeFile.FullName, strCheckoutPath, StringComparison.OrdinalIgnoreCase) != 0)
                            {//Make sure the opened document is not the same that the one to be check in
                                oFileforAction = new WSAddinInterfaces.WSFile();
                                oFileforAction.FullName = strCheckoutPath;
                                oFileforAction.ReadOnly = (File.GetAttributes(strCheckoutPath) & FileAttributes.ReadOnly)
                                    == FileAttributes.ReadOnly ? true : false;
                                return oFileforAction;
                            }
                            else
                            { //Is the same check it is not read only(we can save it)
                                if (activeFile.ReadOnly)
                                {
                                    MessageBox.Show(Properties.LocalizableResources.IDS_FILE_READONLY_INUSE,
                                        Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return null;
                                }
                            }
                        }

                        // We capture here if the User wants to check out "a new editable version from a read-only version" (ckb_weldaVoCheckout_new_portable_view_alt.gif)
                        bool readOnly = false;
                        WeldaVo.IManDocument iManDoc2 = null;
                        // Here version prompts are shown, unlike OnlineGetFilePathFromDocument,
                        // which passes true to suppress them.
                        string strCheckoutToPortableDirectory = CheckoutToPortableDirectory(oDoc, ref readOnly, out iManDoc2, _folderLocation, false, false, false, false, 0, false);
                        if (String.IsNullOrEmpty(strCheckoutToPortableDirectory) == false)
                        {
                            oFileforAction = new WSAddinInterfaces.WSFile();
                            oFileforAction.FullName = strCheckoutToPortableDirectory;
                            oFileforAction.ReadOnly = readOnly;
                            return oFileforAction;
                        }
                    }
                    // Reached when the checkout produced no file; the method then returns null.
                    break;
                case WSAddinInterfaces.EnumAttemptFileOperation.ExportPaste:
                    // We do not check if the user has a checkout in process because we do not want to lock the document.
                    string strExportLocalCopy = ExportLocalCopy(objDocument);
                    if (String.IsNullOrEmpty(strExportLocalCopy) == false)
                    {
                        oFileforAction = new WSAddinInterfaces.WSFile();
                        oFileforAction.FullName = strExportLocalCopy;
                        oFileforAction.ReadOnly = (File.GetAttributes(strExportLocalCopy) & FileAttributes.ReadOnly)
                            == FileAttributes.ReadOnly ? true : false;
                    }
                    break;
                // Order of attempts: an open portable copy, then a read-only open into the
                // portable folder, then a plain copy to the temp folder.
                default:
                    // Default behavior will always require a WorkSite document being checkout locally so we can work with it.
                    string strFilePath = string.Empty;
                    var strDocCheckoutPath = GetNewPortableCheckoutPath(objDocument);
                    if (!File.Exists(strDocCheckoutPath))
                        strDocCheckoutPath = GetPortableCheckoutPath(objDocument);
                    if (File.Exists(strDocCheckoutPath) && _fileUtil.IsFileInUse(strDocCheckoutPath))
                    {
                        strFilePath = strDocCheckoutPath;
                    }
                    else
                    {
                        strFilePath = GetReadOnlyFileinPortableDirectory(oDoc, _folderLocation, false);
                        // otherwise try copying
                        if (string.IsNullOrEmpty(strFilePath))
                        {
                            strFilePath = GetTemporaryLocation(oDoc);
                            // The copy keeps the read-only attribute, so the result is reported as
                            // read-only below.
                            oDoc.GetCopy(strFilePath, WeldaVo.imGetCopyOptions.imLeaveReadOnly);
                        }
                    }

                    // A file is returned only if it actually exists on disk; otherwise the result
                    // is null.
                    if (File.Exists(strFilePath))
                    {
                        oFileforAction = new WSAddinInterfaces.WSFile();
                        oFileforAction.FullName = strFilePath;
                        oFileforAction.ReadOnly = (File.GetAttributes(strFilePath) & FileAttributes.ReadOnly)
                            == FileAttributes.ReadOnly ? true : false;
                    }
                    break;
            }
            return oFileforAction;
        }

        /// <summary>
        /// Gets FilePath from document
        /// </summary>
        /// <param name="oWSCache">Represents WSCache information</param>
        /// <param name="objDocument">Represents Document objet</param>
        /// <returns></returns>
        internal WSAddinInterfaces.WSFile GetFilePathFromDocument(WSAddinInterfaces.WSCache oWSCache, object objDocument)
        {
            try
            {
                // Only the online, detached-host and portable modes resolve a path; any other
                // mode, or any exception, gives null.
                switch (_wsApp.ApplicationMode)
                {
                    case IManExt.enumAppMode.enumAppModeWeldaVo:
                    case IManExt.enumAppMode.enumAppModeWeldaVoFromDetachedHost:
                        return OnlineGetFilePathFromDocument(oWSCache, objDocument);
                    case IManExt.enumAppMode.enumAppModeWeldaVoFromWeldaVoPortable:
                        return PortableGetFilePathFromDocument(objDocument);
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                _logEvent.LogErrorEvent(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Gets File path from the Portable document
        /// </summary>
        /// <param name="objDocument">Represents Document objet</param>
        /// <returns></returns>
        internal WSAddinInterfaces.WSFile PortableGetFilePathFromDocument(object objDocument)
        {
            // Any object that is not a document of this type gives null.
            WeldaVo.NRTDocument objNRTDoc = objDocument as WeldaVo.NRTDocument;
            if (objNRTDoc == null)
            {
                return null;
            }
            string strDocPath = null;
            bool readOnly = false;

            //Echo files are opened readonly
            if (IsDocumentEcho(objDocument))
            {
                strDocPath = objNRTDoc.GetAttributeByID(WeldaVo.AttributeID.imAttrFullPath) as string;
                if (File.Exists(strDocPath))
                {
                    _fileUtil.IsFileInUse(strDocPath);
                }
                if (!PortableOpenEchoDocument(objNRTDoc, ref readOnly))
                {
                    //Return already existing doc
                    return new WSAddinInterfaces.WSFile { FullName = strDocPath, ReadOnly = readOnly };
                }
                 
                // Reached only after the echo open succeeded, and an empty path at that point is
                // an error.
                if (string.IsNullOrEmpty(strDocPath))
                {
                    throw new Exception(Properties.LocalizableResources.IDS_MSG_INFO18 + "PortableGetFilePathFromDocument");
                }
                return new WSAddinInterfaces.WSFile { FullName = strDocPath, ReadOnly = readOnly };
            }
            else  //check out the doc and return the new path
            {
                // A non-echo document is returned only when its checkout file exists and is not
                // open elsewhere; an in-use file gets a warning and null.
                strDocPath = objNRTDoc.CheckoutPath;
                
                if (File.Exists(strDocPath))
                {
                    if (_fileUtil.IsFileInUse(strDocPath))
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_FILE_READONLY_INUSE, Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                    return new WSAddinInterfaces.WSFile { FullName = strDocPath, ReadOnly = false };
                }
                
            }
            return null;
        }

        /// <summary>
        /// Gets FilePath from document
        /// </summary>
        /// <param name="oWSCache">Represents WSCache information</param>
        /// <param name="objDocument">Represents Document objet</param>
        /// <returns></returns>
        internal WSAddinInterfaces.WSFile OnlineGetFilePathFromDocument(WSAddinInterfaces.WSCache oWSCache, object objDocument)
        {
            WSAddinInterfaces.WSFile oFile = null;
            bool readOnly = false;
            WeldaVo.IManDocument oDoc = objDocument as WeldaVo.IManDocument;
            if (oDoc == null)
            {
                return null;
            }

            // We capture here if the User checked Out to WorkSite (ckb_weldaVoCheckout_alt.gif) or Checked Out to Portable (ckb_weldaVoCheckout_portable_alt.gif)
            if (oDoc.CheckedOut && IsCheckedOutByMe(oWSCache, oDoc, ref readOnly))
            {
                // Get checkout path to populate the WorkSite matrix
                oFile = new WSAddinInterfaces.WSFile();
                oFile.FullName = oDoc.CheckoutPath;
                oFile.ReadOnly = false;
                return oFile;
            }

            // We capture here if the User checked Out as New Editable Portable Version (ckb_weldaVoCheckout_new_portable_alt.gif)
            var strCheckoutPath = GetNewPortableCheckoutPath(objDocument);
            if (!File.Exists(strCheckoutPath))
                strCheckoutPath = GetPortableCheckoutPath(objDocument);
            if (File.Exists(strCheckoutPath) && _fileUtil.IsFileInUse(strCheckoutPath))
            {
                oFile = new WSAddinInterfaces.WSFile();
                oFile.FullName = strCheckoutPath;
                oFile.ReadOnly = (File.GetAttributes(strCheckoutPath) & FileAttributes.ReadOnly)
                    == FileAttributes.ReadOnly ? true : false;
                return oFile;
            }

            // We capture here if the User wants to check out "a new editable version from a read-only version" (ckb_weldaVoCheckout_new_portable_view_alt.gif)
            bool bReadOnly = false;
            WeldaVo.IManDocument iManOutDoc = null;
            // Version prompts and the command UI are suppressed here by passing true for
            // bNoVerPromptContext.
            string strCheckoutToPortableDirectory = CheckoutToPortableDirectory(oDoc, ref bReadOnly, out iManOutDoc, _folderLocation, true, false, false, false, 0, false);
            if (String.IsNullOrEmpty(strCheckoutToPortableDirectory) == false)
            {
                oFile = new WSAddinInterfaces.WSFile();
                oFile.FullName = strCheckoutToPortableDirectory;
                oFile.ReadOnly = bReadOnly;
                // FileType carries the object ID of the document actually opened, which can be a
                // newly created version.
                if (iManOutDoc != null)
                {
                    oFile.FileType = iManOutDoc.ObjectID;
                }
                return oFile;
            }
            return oFile;
        }

        /// <summary>
        /// Exports to local copy
        /// </summary>
        /// <param name="objDoc">Represents Document Object</param>
        /// <returns></returns>
        private string ExportLocalCopy(object objDoc)
        {
            IManExt.ExportCmdClass objICmdExport = new IManExt.ExportCmdClass();
            IManExt.ContextItems objContextItems = new IManExt.ContextItemsClass();

            // The command expects an array of documents wrapped for IDispatch, here holding
            // exactly one.
            System.Runtime.InteropServices.DispatchWrapper[] vDocumentArray = new System.Runtime.InteropServices.DispatchWrapper[1];
            vDocumentArray.SetValue(new System.Runtime.InteropServices.DispatchWrapper(objDoc), 0);
            objContextItems.Add("SelectedNRTDocuments", vDocumentArray);

            // set the argument to empty meaning none selected
            vDocumentArray.SetValue(null, 0);

            objContextItems.Add(IManCom.WSContextItems.g_bstrExportCmdNoUI, true);
            objContextItems.Add(IManCom.WSContextItems.g_bstrExportCmdNoVersionPrompts, true);
            objContextItems.Add(IManCom.WSContextItems.g_bstrExportCmdExportAsLink, true);

            objICmdExport.Initialize(objContextItems);
            // Update is called before Execute so the command state reflects the context items just
            // set.
            objICmdExport.Update();
            objICmdExport.Execute();

            // A null result means the export produced no file location.
            return TryGetContextItem(objContextItems, IManCom.WSContextItems.g_bstrExportCmdINGFileLocation) as string;
        }

        /// <summary>
        /// Returns a full file system path for the location of where the user wants to put the
        /// specified document
        /// </summary>
        /// <param name="objDoc">The document object to get the local copy of.</param>
        /// <returns></returns>
        internal string GetTemporaryLocation(object objDoc)
        {
            string strTempPath = Path.GetTempPath();
            if (objDoc is WeldaVo.NRTDocument)
            {
                // if there is no temp, get drive c
                if (string.IsNullOrEmpty(strTempPath))
                {
                    string[] drives = Directory.GetLogicalDrives();
                    if (drives.GetLength(0) > 0)
                    {
                        strTempPath = drives.GetValue(drives.GetLowerBound(0)).ToString();
                    }
                }
                // Only documents of this type get a file name appended; any other object gets the
                // bare temp folder.
                return Path.Combine(strTempPath, GetWorkSiteFileName(objDoc));
            }
            // For a non-document object the temp folder itself is returned, with no file name.
            return strTempPath;
        }
    }
}

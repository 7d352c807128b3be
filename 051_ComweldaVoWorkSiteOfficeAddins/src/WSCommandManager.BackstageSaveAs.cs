/*
 * Supplies the ribbon callbacks for a custom Backstage view, and the steps that ask a check-in
 * command for a save path or a save disposition. The ribbon getters pass the control id, a
 * callback name and a default to GetWSBackstageViewControlInfo. The action and pressed handlers
 * first load the menu from GetWSBackstageViewOpenMenu with the host application, global cache,
 * options and mode. The four check-in methods share one flow: create the command from the
 * "WSSaveDocument" event when the caller passes null, fill it with the active file, native save-as
 * types and shared state, then call it while the switch manager is suspended, handing the command
 * back through a ref parameter so callers can reuse it. Helpers read an integration option, stamp
 * a local save time into a file profile, and reset per-application connection values in the
 * registry.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.IManExProfile;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Microsoft.Win32;
using stdole;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    //Event Handler Class
    public partial class WSCommandManager
    {
        /// <summary>
        /// WM_USER is the Win32 base for private window message ids, so the two notifications below
        /// get 0x0401 and 0x0402.
        /// </summary>
        internal static uint WM_USER = 0x0400;
        internal static uint WM_DOCUMENT_MODIFY_NOTIFICATION = WM_USER + 1;
        internal static uint WM_DOCUMENT_COAUTHORSHARE_NOTIFICATION = WM_USER + 2;

        #region WorkSite Backstage View implementation

        internal virtual IPictureDisp GetWorkSiteOpenControlImage(IRibbonControl ribbonControl)
        {
            IPictureDisp imageDispatch = null;
            try
            {
                // The null default means that a control with no image spec gets no picture.
                string sImage = GetWSBackstageViewControlInfo<string>(ribbonControl.Id, "GetControlImage", null);
                if (!string.IsNullOrEmpty(sImage))
                {
                    Image img = null;
                    if (sImage.StartsWith("."))
                    {
                        // With SHGFI_USEFILEATTRIBUTES, SHGetFileInfo returns the icon registered
                        // for the extension without opening the file, so the file need not exist.
                        // The temp folder only turns the extension into a path, for example
                        // ".docx" becomes the temp path followed by ".docx".
                        WIN32.SHFILEINFO shfi = new WIN32.SHFILEINFO();
                        string sTempFilePath = Path.GetTempPath();
                        sTempFilePath += sImage;
                        WIN32.SHGetFileInfo(sTempFilePath, 0, out shfi, (uint)Marshal.SizeOf(typeof(WIN32.SHFILEINFO)), WIN32.SHGFI.SHGFI_ICON | WIN32.SHGFI.SHGFI_SMALLICON | WIN32.SHGFI.SHGFI_SHELLICONSIZE | WIN32.SHGFI.SHGFI_USEFILEATTRIBUTES);
                        img = Icon.FromHandle(shfi.hIcon).ToBitmap();
                        // The caller owns the icon handle that SHGetFileInfo returns. ToBitmap
                        // copies its pixels first, so the handle can be destroyed right away.
                        WIN32.DestroyIcon(shfi.hIcon);
                    }
                    else if (sImage.StartsWith("separator@"))
                    {
                        int iMenuLevel = 0;
                        // Substring(10) skips the ten characters of "separator@". If the rest is
                        // not a number, TryParse leaves the level at 0.
                        int.TryParse(sImage.Substring(10), out iMenuLevel);
                        // Scales against a 16-pixel small icon so the height follows the display
                        // scaling. Level 1 with 16-pixel icons gives (1+1)*20*1 = 40 pixels, and
                        // with 24-pixel icons it gives (1+1)*20*1.5 = 60.
                        float scaleFactor = SystemInformation.SmallIconSize.Height/16f;
                        Size separatorImgSize = new Size(1, (int)((iMenuLevel + 1)*20*scaleFactor));
                        Bitmap separatorImg = new Bitmap(separatorImgSize.Width, separatorImgSize.Height);
                        Graphics gs = Graphics.FromImage(separatorImg);
                        // Paints the window background, then draws the shadow-coloured line from y
                        // = 6 down to the bottom, leaving a 6-pixel gap at the top.
                        gs.FillRectangle(SystemBrushes.Window, 0, 0, separatorImgSize.Width, separatorImgSize.Height);
                        gs.DrawLine(SystemPens.ButtonShadow, 0, 6, 0, separatorImgSize.Height);
                       
                        img = separatorImg;
                    }
                    else
                    {
                        bool bResizeImg = false;
                        // The "@small" suffix asks for the image at the system small-icon size. It
                        // is removed before the lookup so the resource name matches.
                        if (sImage.EndsWith("@small"))
                        {
                            sImage = sImage.Replace("@small", "");
                            bResizeImg = true;
                        }
                        var resourceLoader = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ResourceManager;
                        object imgOrIcon = null;
                        // Looks the name up for the current UI culture so localized images are
                        // used. A null result falls through to the file-path attempt below.
                        imgOrIcon = resourceLoader.GetObject(sImage, System.Globalization.CultureInfo.CurrentUICulture);
                        if (imgOrIcon != null)
                        {
                            if (imgOrIcon is Icon)
                            {
                                if (bResizeImg)
                                {
                                    // The Icon(Icon, Size) constructor picks the entry in the icon
                                    // closest to the small-icon size before it is converted to a
                                    // bitmap.
                                    img =
                                        new Icon(imgOrIcon as Icon, SystemInformation.SmallIconSize).
                                            ToBitmap();
                                }
                                else
                                {
                                    img = (imgOrIcon as Icon).ToBitmap();
                                }
                            }
                            else
                            {
                                Bitmap bmp = null;
                                if (bResizeImg)
                                {
                                    // Any resource that is not an Icon is cast to Bitmap, and when
                                    // "@small" was given it is redrawn at the small-icon size.
                                    bmp = new Bitmap((Bitmap) imgOrIcon, SystemInformation.SmallIconSize);
                                }
                                else
                                {
                                    bmp = (Bitmap) imgOrIcon;
                                }
                                bmp.MakeTransparent();
                                img = bmp;
                            }
                        }
                        // Reached when the resource lookup found nothing. The spec is then treated
                        // as a path, and a missing file leaves the image null.
                        if (img == null)
                        {
                            if (File.Exists(sImage))
                            {
                                img = Image.FromFile(sImage);
                            }
                        }
                    }
                    if (img != null)
                    {
                        // The ribbon callback returns IPictureDisp, so the Image is passed through
                        // MyHost.Convert.
                        imageDispatch = MyHost.Convert(img);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException((ExceptionType) (int) LogLevel.LL_ERROR, ex, string.Empty);
            }
            return imageDispatch;
        }

        /// <summary>
        /// Each getter below sends the control id, a callback name and a default. The defaults are
        /// enabled = true, visible = false, pressed = false and an empty screentip or supertip.
        /// </summary>
        internal virtual bool GetWorkSiteOpenControlEnabled(IRibbonControl ribbonControl)
        {
            return GetWSBackstageViewControlInfo<bool>(ribbonControl.Id, "GetControlEnabled", true);
        }

        internal virtual bool GetWorkSiteOpenControlVisible(IRibbonControl ribbonControl)
        {
            return GetWSBackstageViewControlInfo<bool>(ribbonControl.Id, "GetControlVisible", false);
        }

        internal virtual string GetWorkSiteOpenControlSupertip(IRibbonControl ribbonControl)
        {
            return GetWSBackstageViewControlInfo(ribbonControl.Id, "GetControlSupertip", "");
        }

        internal virtual string GetWorkSiteOpenControlScreentip(IRibbonControl ribbonControl)
        {
            return GetWSBackstageViewControlInfo(ribbonControl.Id, "GetControlScreentip", "");
        }
        
        internal virtual bool GetWorkSiteOpenControlPressed(IRibbonControl ribbonControl)
        {
            return GetWSBackstageViewControlInfo<bool>(ribbonControl.Id, "GetControlPressed", false);
        }
        
        /// <summary>
        /// Runs when a Backstage control is clicked. The menu gets the current host state, then
        /// fills _actionParams through its out parameter. A non-empty ActionId is dispatched to
        /// OnWorkSiteAction as an ordinary command. The field is cleared again afterwards so no
        /// later reader sees the last click's values. Exceptions are logged and not rethrown.
        /// </summary>
        internal virtual void OnWorkSiteOpenControlAction(IRibbonControl ribbonControl)
        {
            try
            {
                IWSBackstageViewMenu wsMenu = GetWSBackstageViewOpenMenu();
                if (wsMenu == null)
                    return;
                // The host state is pushed to the menu on every call, so it always works on the
                // current application, cache, options and mode.
                wsMenu.ApplicationObject = applicationObject;
                wsMenu.ApplicationName = _applicationHelper.GetApplicationName();
                wsMenu.WSCache = g_GlobalCache;
                wsMenu.WSOptions = _wsOptions;
                wsMenu.ApplicationMode = _enumApplicationMode;
                _actionParams.ActionType = WSBackstageViewActions.WS_BV_NONE;
                _actionParams.ActionId = string.Empty;
                _actionParams.Location = string.Empty;
                _actionParams.ObjectId = string.Empty;
                wsMenu.OnControlAction(ribbonControl.Id, out _actionParams);
                if (!string.IsNullOrEmpty(_actionParams.ActionId))
                {//Do normal work site actions.
                    // OnWorkSiteAction may set this cancel flag, but it is not read afterwards.
                    bool cancel = false;
                    OnWorkSiteAction(_actionParams.ActionId, ref cancel);
                }
                _actionParams.ActionType = WSBackstageViewActions.WS_BV_NONE;
                _actionParams.ActionId = string.Empty;
                _actionParams.Location = string.Empty;
                _actionParams.ObjectId = string.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException((ExceptionType)(int)LogLevel.LL_ERROR, ex, string.Empty);
            }
        }

        /// <summary>
        /// Passes a toggle's new state to the menu, then invalidates the whole ribbon. That makes
        /// every getter callback run again, so the pressed, enabled and visible states that depend
        /// on the toggle are refreshed.
        /// </summary>
        internal virtual void OnWorkSiteOpenControlPressed(IRibbonControl ribbonControl, bool pressed)
        {
            try
            {
                IWSBackstageViewMenu wsMenu = GetWSBackstageViewOpenMenu();
                if (wsMenu == null)
                    return;
                wsMenu.ApplicationObject = applicationObject;
                wsMenu.ApplicationName = _applicationHelper.GetApplicationName();
                wsMenu.WSCache = g_GlobalCache;
                wsMenu.WSOptions = _wsOptions;
                wsMenu.ApplicationMode = _enumApplicationMode;
                wsMenu.OnControlPressed(ribbonControl.Id, pressed);
                _wsRibbon.Invalidate();
            }
            catch (Exception ex)
            {
                LogHelper.PublishException((ExceptionType)(int)LogLevel.LL_ERROR, ex, string.Empty);
            }
        }

        /// <summary>
        /// Hands the Backstage hide event to the application helper, and does nothing when that
        /// helper has not been created.
        /// </summary>
        internal virtual void OnBackStageHide(object contextObject)
        {

            if (_applicationHelper != null)
            {
                _applicationHelper.HandleBackStageHide(contextObject);
            }
        }

        #endregion

        /// <summary>
        /// Acts only when the file exists and _fileUtil.IsWorkSiteDocument accepts it. It loads the
        /// file's profile and stores the file's last write time, in UTC, as the additional property
        /// "LastSavedTimeUtc" with the tag "LOCAL-TIME".
        /// </summary>
        internal void SetLastLocalSavedTime(string FileName)
        {
            FileInfo _localFileInfo = new FileInfo(FileName);
            if (_localFileInfo.Exists && _fileUtil.IsWorkSiteDocument(FileName))
            {
                ExProfileClass clsExProfile = new ExProfileClass();
                clsExProfile.LoadFromFile(FileName, false);
                DateTime LastSavedTimeUtc = _localFileInfo.LastWriteTimeUtc;
                // Built by hand as month/day/year hour:minute:second with no zero padding and a
                // 24-hour Hour, so the text does not depend on the culture's date format. For
                // example, 9:05:03 in the afternoon is written "21:5:3".
                string LastSavedTimeString = string.Format("{0}/{1}/{2} {3}:{4}:{5}",
                                                        LastSavedTimeUtc.Month,
                                                        LastSavedTimeUtc.Day,
                                                        LastSavedTimeUtc.Year,
                                                        LastSavedTimeUtc.Hour,
                                                        LastSavedTimeUtc.Minute,
                                                        LastSavedTimeUtc.Second);
                clsExProfile.SetAdditionalProp("LastSavedTimeUtc",
                                               LastSavedTimeString, "LOCAL-TIME");

            }
        }

        /// <summary>
        /// Asks the check-in command for where a new document should be saved. It returns true only
        /// when the user did not cancel and the command produced a new file with a non-empty Path,
        /// which is handed back in wsNewFile together with the chosen type index. A missing event
        /// or an empty FullName returns false quietly. Any other exception is logged, shown in a
        /// themed message box and also gives false.
        /// </summary>
        internal virtual bool GetFilePathForNewDocument(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc, ref int lSaveAsTypesIndex, ref WSFile wsNewFile, ref bool Cancel)
        {
            try
            {
                // The command is created lazily from the "WSSaveDocument" event's assembly and
                // OnAction names. An object that is not an IWSCheckinDocument leads to a thrown
                // error whose text has %1 replaced by OnAction, and the catch below reports it.
                if (wsCheckinDoc == null)
                {
                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSSaveDocument");
                    if (wsEvent == null)
                        return false;
                    object wsObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                    if (wsObject is IWSCheckinDocument)
                        wsCheckinDoc = wsObject as IWSCheckinDocument;
                    if (wsCheckinDoc == null)
                        throw new Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", wsEvent.OnAction));
                }

                bool bShowAllTypes = true;
                // This check comes after creation, so even on this early false a newly created
                // command is still returned to the caller through the ref parameter.
                if (string.IsNullOrEmpty(wsFile.FullName))
                    return false;

                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();

                string[] Extensions = null;
                
                wsCheckinDoc.ActiveFile = wsFile;
                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                // This disposition forces the dialog to create a new document rather than a
                // version.
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.E_CHECKIN_SAVEAS_ALWAYS_CREATE_NEWDOC;
                // GetDocumentSaveAsTypes fills Extensions and may change the type index and the
                // show-all flag through ref. The resulting index is copied to the file, to the
                // command's current index and to its original index, so the command can tell
                // whether the user changed the type.
                wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref Extensions, ref lSaveAsTypesIndex, ref bShowAllTypes);
                wsFile.SelectedFileTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.EnableNativeSaveAsTypeSelection = bShowAllTypes;
                wsCheckinDoc.WSCache = g_GlobalCache;
                wsCheckinDoc.WSOptions = _wsOptions;
                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                wsCheckinDoc.ApplicationObject = applicationObject;
                wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();
                wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                wsCheckinDoc.OriginalNativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeExtensions = Extensions;

                IWSBaseInterface wsBase = wsCheckinDoc;
                // Extensibility handlers see the fully configured command before its dialog runs.
                GetWSExtensibility().FireCommandPreGetFileCheckinPath(wsBase);
                wsCheckinDoc = wsBase as IWSCheckinDocument;
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bool bLoginStatus = true;
                // The switch manager is suspended only for the dialog call. The inner catch makes
                // sure Resume always runs, and any throw, including one from a null wsCheckinDoc2
                // when the command is not an IWSCheckinDocument2, counts as a failed call.
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                try
                {
                    bLoginStatus = wsCheckinDoc2.GetFilePathForNewDocument(ref Cancel);
                }
                catch
                {
                    bLoginStatus = false;
                }
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();

                // The post-dialog hooks receive _wsFileCloseHandler, not the command. Cancel
                // decides whether the cancel hook or the OK hook fires, and the result is stored
                // back in the field.
                wsBase = _wsFileCloseHandler;
                if (Cancel)
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(wsBase);
                }
                else
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(wsBase);
                }
                _wsFileCloseHandler = wsBase as IWSFileCloseHandler;


                if (bLoginStatus)
                {
                    // Only a successful call supplies the new file, and its SelectedFileTypeIndex
                    // goes back to the caller as the chosen save format.
                    wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
                    lSaveAsTypesIndex = wsNewFile.SelectedFileTypeIndex;
                }
                // The command's cache is copied into the global cache whatever the outcome, so
                // changes made during the dialog are kept even on cancel.
                UpdateGlobalCache((object) wsCheckinDoc.WSCache);

                if (Cancel || wsNewFile == null || string.IsNullOrEmpty(wsNewFile.Path))
                    return false;
                // Splits the name at its last dot, with the dot kept in the extension. When the
                // part before the dot is longer than WSMPEXT_MAX_FILEPATH it is cut to one
                // character less than that limit and the extension is added back. With a limit of
                // 10, "abcdefghijkl.docx" becomes "abcdefghi.docx". A name with no dot, or whose
                // only dot is the first character, is measured whole and gets no extension back.
                int fileNameLength = wsNewFile.FullName.LastIndexOf(".");
                string sFileExtension = "";
                string sFilePath = wsNewFile.FullName;
                if (fileNameLength > 0)
                {
                    sFileExtension = wsNewFile.FullName.Substring(fileNameLength);
                    sFilePath = wsNewFile.FullName.Substring(0, fileNameLength);
                }
                if (sFilePath.Length > WSMPEXT_MAX_FILEPATH)
                {
                    string temp = sFilePath.Substring(0, WSMPEXT_MAX_FILEPATH - 1);
                    if (temp != null && temp.Length > 0)
                        wsNewFile.FullName = temp + sFileExtension;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException((ExceptionType) (int) LogLevel.LL_ERROR, ex, string.Empty);
                string strErrorMessage = LocalizableResources.ERROR_SAVEOPTION;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMessage + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine +
                        ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same flow as GetFilePathForNewDocument, with the same return rules, hooks,
        /// cache update and name shortening. The differences are that the disposition is set to
        /// E_CHECKIN_NEW_VERSION and the command's GetFilePathForNewVersion is called.
        /// </summary>
        internal virtual bool GetFilePathForNewVersion(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc, ref int lSaveAsTypesIndex, ref WSFile wsNewFile, ref bool Cancel)
        {
            try
            {
                if (wsCheckinDoc == null)
                {
                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSSaveDocument");
                    if (wsEvent == null)
                        return false;
                    object wsObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                    if (wsObject is IWSCheckinDocument)
                        wsCheckinDoc = wsObject as IWSCheckinDocument;
                    if (wsCheckinDoc == null)
                        throw new Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", wsEvent.OnAction));
                }

                bool bShowAllTypes = true;
                if (string.IsNullOrEmpty(wsFile.FullName))
                    return false;

                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();

                string[] Extensions = null;

                wsCheckinDoc.ActiveFile = wsFile;
                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.E_CHECKIN_NEW_VERSION;
                wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref Extensions, ref lSaveAsTypesIndex, ref bShowAllTypes);
                wsFile.SelectedFileTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.EnableNativeSaveAsTypeSelection = bShowAllTypes;
                wsCheckinDoc.WSCache = g_GlobalCache;
                wsCheckinDoc.WSOptions = _wsOptions;
                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                wsCheckinDoc.ApplicationObject = applicationObject;
                wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();
                wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                wsCheckinDoc.OriginalNativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeExtensions = Extensions;

                IWSBaseInterface wsBase = wsCheckinDoc;
                GetWSExtensibility().FireCommandPreGetFileCheckinPath(wsBase);
                wsCheckinDoc = wsBase as IWSCheckinDocument;
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bool bLoginStatus = true;
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                try
                {
                    bLoginStatus = wsCheckinDoc2.GetFilePathForNewVersion(ref Cancel);
                }
                catch
                {
                    bLoginStatus = false;
                }
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();

                wsBase = _wsFileCloseHandler;
                if (Cancel)
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(wsBase);
                }
                else
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(wsBase);
                }
                _wsFileCloseHandler = wsBase as IWSFileCloseHandler;


                if (bLoginStatus)
                {
                    wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
                    lSaveAsTypesIndex = wsNewFile.SelectedFileTypeIndex;
                }
                UpdateGlobalCache((object)wsCheckinDoc.WSCache);

                if (Cancel || wsNewFile == null || string.IsNullOrEmpty(wsNewFile.Path))
                    return false;
                int fileNameLength = wsNewFile.FullName.LastIndexOf(".");
                string sFileExtension = "";
                string sFilePath = wsNewFile.FullName;
                if (fileNameLength > 0)
                {
                    sFileExtension = wsNewFile.FullName.Substring(fileNameLength);
                    sFilePath = wsNewFile.FullName.Substring(0, fileNameLength);
                }
                if (sFilePath.Length > WSMPEXT_MAX_FILEPATH)
                {
                    string temp = sFilePath.Substring(0, WSMPEXT_MAX_FILEPATH - 1);
                    if (temp != null && temp.Length > 0)
                        wsNewFile.FullName = temp + sFileExtension;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException((ExceptionType)(int)LogLevel.LL_ERROR, ex, string.Empty);
                string strErrorMessage = LocalizableResources.ERROR_SAVEOPTION;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMessage + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine +
                        ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return false;
        }

        /// <summary>
        /// Asks the check-in command which save option the user picks and returns that disposition.
        /// It sets up the same state as the path methods but fires no extensibility hooks and does
        /// not touch the global cache. Every exception is swallowed, so a missing event, an empty
        /// name or any failure returns E_CHECKIN_UNKNOWN.
        /// </summary>
        internal virtual EnumCheckinDisposition GetDocumentSaveAsOption(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc, ref int lSaveAsTypesIndex, ref bool Cancel)
        {
            EnumCheckinDisposition disposition = EnumCheckinDisposition.E_CHECKIN_UNKNOWN;
            try
            {
                if (wsCheckinDoc == null)
                {
                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSSaveDocument");
                    if (wsEvent == null)
                        return disposition;
                    object wsObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                    if (wsObject is IWSCheckinDocument)
                        wsCheckinDoc = wsObject as IWSCheckinDocument;
                    if (wsCheckinDoc == null)
                        throw new Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", wsEvent.OnAction));
                }

                bool bShowAllTypes = true;
                if (string.IsNullOrEmpty(wsFile.FullName))
                    return disposition;
                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();

                string[] Extensions = null;

                wsCheckinDoc.ActiveFile = wsFile;
                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                // Starting from E_CHECKIN_UNKNOWN leaves the choice of disposition to the
                // command's dialog.
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.E_CHECKIN_UNKNOWN;
                wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref Extensions, ref lSaveAsTypesIndex, ref bShowAllTypes);
                wsFile.SelectedFileTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.EnableNativeSaveAsTypeSelection = bShowAllTypes;
                wsCheckinDoc.WSCache = g_GlobalCache;
                wsCheckinDoc.WSOptions = _wsOptions;
                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                wsCheckinDoc.ApplicationObject = applicationObject;
                wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();
                wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                wsCheckinDoc.OriginalNativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeExtensions = Extensions;

                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                try
                {
                    disposition = wsCheckinDoc2.GetDocumentSaveAsOption(ref Cancel);
                    // The type index is read back after the dialog because the user may have
                    // changed it there. The line is skipped when the call throws, and the caller's
                    // index then keeps whatever GetDocumentSaveAsTypes set.
                    lSaveAsTypesIndex = wsCheckinDoc.NativeSaveAsTypeIndex;
                }
                catch
                {
                }
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();

            }
            catch
            {
            }
            return disposition;
        }
         
        /// <summary>
        /// Configures the check-in command like the other methods but calls none of its dialogs. It
        /// returns E_CHECKIN_SAVEAS_REPLACE_EXISTING once setup completes, and E_CHECKIN_UNKNOWN
        /// when the event is missing, the name is empty or anything throws.
        /// </summary>
        internal virtual EnumCheckinDisposition GetDocumentReplaceOriginalOption(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc)
        {
            EnumCheckinDisposition disposition = EnumCheckinDisposition.E_CHECKIN_UNKNOWN;
            try
            {
                if (wsCheckinDoc == null)
                {
                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSSaveDocument");
                    if (wsEvent == null)
                        return disposition;
                    object wsObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                    if (wsObject is IWSCheckinDocument)
                        wsCheckinDoc = wsObject as IWSCheckinDocument;
                    if (wsCheckinDoc == null)
                        throw new Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", wsEvent.OnAction));
                }

                // Here the show-all flag starts false and the index starts at -1, since the caller
                // supplies no index. GetDocumentSaveAsTypes may still change both through ref.
                bool bShowAllTypes = false;
                if (string.IsNullOrEmpty(wsFile.FullName))
                    return disposition;

                string[] Extensions = null;
                int lSaveAsTypesIndex = -1;

                wsCheckinDoc.ActiveFile = wsFile;
                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.E_CHECKIN_UNKNOWN;
                wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref Extensions, ref lSaveAsTypesIndex, ref bShowAllTypes);
                wsFile.SelectedFileTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.EnableNativeSaveAsTypeSelection = bShowAllTypes;
                wsCheckinDoc.WSCache = g_GlobalCache;
                wsCheckinDoc.WSOptions = _wsOptions;
                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                wsCheckinDoc.ApplicationObject = applicationObject;
                wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();
                wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                wsCheckinDoc.OriginalNativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeExtensions = Extensions;

                disposition = EnumCheckinDisposition.E_CHECKIN_SAVEAS_REPLACE_EXISTING;

            }
            catch
            {
            }
            return disposition;
        }

        /// <summary>
        /// Defaults to true and becomes false only when the "INTEGRATION" option holds a
        /// "NoZeroByteCreation" item whose text is "0" or "false" in any letter case. "False" gives
        /// false, while "no" or a missing option, collection or item at any level keeps true.
        /// </summary>
        private bool GetNoZeroByteCreation()
        {
            bool bNoZeroByteCreation = true;
            if (_wsOptions != null && _wsOptions.Count > 0)
            {
                object objOption = _wsOptions.ItemByName("INTEGRATION");
                if (objOption != null)
                {
                    WSOption option = objOption as WSOption;
                    if (option != null)
                    {
                        WSOptionKeys options = option.OptionNameValueCollection as WSOptionKeys;
                        if (options != null && options.Count > 0)
                        {
                            WSItem item = options.ItemByName("NoZeroByteCreation") as WSItem;
                            if (item != null && item.Object != null)
                            {
                                if (item.Object.ToString() == "0" || item.Object.ToString().ToLowerInvariant() == "false")
                                {
                                    bNoZeroByteCreation = false;
                                }
                            }
                        }
                    }
                }
            }
            LogHelper.Debug("WSCommandManager.GetNoZeroByteCreation " + bNoZeroByteCreation.ToString());
            return bNoZeroByteCreation;
        }

        /// <summary>
        /// Writes the DWORD value 0 under the registered-server key of each connected session in
        /// the current user's registry. The value name depends on the host: ConnectedWord for Word,
        /// ConnectedExcel for Excel and ConnectedPP for PowerPoint. Any other host writes nothing.
        /// </summary>
        private void UpdateConnectedSessions()
        {
            if (applicationObject != null)
            {
                IManDMS _dms = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS as IManDMS;
                if (_dms != null)
                {
                    IManSessions sessions = _dms.Sessions;
                    if (sessions != null)
                    {
                        foreach (IManSession session in sessions)
                        {
                            if (session.Connected)
                            {
                                // The key name is a fixed path followed by the session's server
                                // name. It is opened writable because SetValue needs that, and a
                                // server with no such key is skipped because OpenSubKey returns
                                // null.
                                using (RegistryKey basekey = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Login\\RegisteredServers\\" + session.ServerName, true))
                                {
                                    if (basekey != null)
                                    {
                                        if (applicationObject is Microsoft.Office.Interop.Word.Application)
                                        {
                                            basekey.SetValue("ConnectedWord", 0, RegistryValueKind.DWord);
                                        }
                                        else if (applicationObject is Microsoft.Office.Interop.Excel.Application)
                                        {
                                            basekey.SetValue("ConnectedExcel", 0, RegistryValueKind.DWord);
                                        }
                                        else if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                                        {
                                            basekey.SetValue("ConnectedPP", 0, RegistryValueKind.DWord);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}

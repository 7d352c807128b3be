/*
 * Routes Office document events (link updates, link closing, document closing, editing of
 * protected files) to handler objects that are created from an event table keyed by string IDs.
 * Each handler is filled with the same shared state (application object, global cache, options,
 * current mode, parent window) and run between FirePreCommandExecute and FirePostCommandExecute.
 * Session status changes swap the context items published on g_objWSExtensibility and then refresh
 * the command buttons. The code also installs and removes the Excel and Word template add-ins,
 * decodes two custom window messages that carry a global atom, and fetches backstage-view labels
 * by reflection. A lock-protected depth counter tracks nested Office event handling, so each Enter
 * call must be matched by one Leave call, and Leave also applies the registry install language to
 * the thread culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using RenreDex;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        #region Update Status

        /// <summary>
        /// Returns the handler's Caption only when the handler set StatusChanged during Execute.
        /// Every other path returns an empty string: no "UpdateLinks" event, a wrong handler type,
        /// no open documents, or an exception. Exceptions are logged and shown in a message box,
        /// not rethrown.
        /// </summary>
        internal virtual string OnUpdateLinks(string fileName, EnumUpdateFrom updateFrom)
        {
            try
            {
                IWSUpdateLinks objInstance = null;

                // Get the supported event information from the config. file.
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("UpdateLinks");

                if (wsEvent == null)
                {
                    return String.Empty;
                }

                // Unlike the other event methods in this class, this one creates its handler
                // through the NoCache variant of instance creation.
                object oInstance = _miscUtils.CreateInstanceNoCache(wsEvent.AssemblyName, wsEvent.OnAction, false);

                // The instance must implement IWSUpdateLinks. A null or any other type leaves
                // objInstance null, and the method returns an empty string.
                if (oInstance is IWSUpdateLinks)
                {
                    objInstance = oInstance as IWSUpdateLinks;
                }

                if (objInstance == null)
                {
                    return String.Empty;
                }

                if (objInstance != null)
                {
                    // Perform the DMS specific logic here.
                    int count = _applicationHelper.GetDocumentCount(WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);
                    // When GetDocumentCount reports zero documents, the handler is never
                    // configured or executed.
                    if (count == 0)
                    {
                        return String.Empty;
                    }
                    objInstance.ApplicationMode = _enumApplicationMode;
                    objInstance.ApplicationObject = applicationObject;
                    objInstance.WSCache = g_GlobalCache;
                    objInstance.ParentWindowHandle = _miscUtils.GetHWnd();
                    objInstance.ApplicationMode = _enumApplicationMode;
                    objInstance.WSOptions = _wsOptions;
                    WSFile activeFile = new WSFile();
                    activeFile.FullName = fileName;
                    // Only the path reaches the update-links handler. Its document object is null,
                    // whereas the close handlers below pass oFile.
                    activeFile.Object = null;
                    objInstance.ActiveFile = activeFile;
                    // Tells the handler which trigger, given by updateFrom, started this update.
                    objInstance.CalledFrom = updateFrom;
                    // Cleared before Execute, so a true value afterwards can only come from this
                    // run.
                    objInstance.StatusChanged = false;

                    // The handler may set this through the ref parameter. The value then goes to
                    // FirePostCommandExecute so listeners can react to a refresh request.
                    bool bRefreshRequested = false;
                    FirePreCommandExecute(objInstance);
                    bool bExecute = objInstance.Execute(ref bRefreshRequested);
                    FirePostCommandExecute(bRefreshRequested, objInstance);

                    // The flag is reset before Caption is returned, so the instance does not keep
                    // reporting a change to later readers.
                    if (objInstance.StatusChanged)
                    {
                        objInstance.StatusChanged = false;
                        return objInstance.Caption;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.DIAGINFO,
                                      ex,
                                      string.Empty);

                // The %1 placeholder in the localized message is replaced with the file name.
                string msg = WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCUPDATELINKS.Replace("%1", fileName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return string.Empty;
        }

        #region CloseLinks

        /// <summary>
        /// Runs the "OnCloseLinks" handler for a closing file and passes both the path and the
        /// document object. Nothing is returned, so the effect lies entirely in the handler and the
        /// pre/post events. A null fileName returns before the event table is consulted.
        /// </summary>
        internal virtual void OnCloseLinks(string fileName, Object oFile)
        {
            if (fileName == null)
            {
                return;
            }


            // Get the supported event information from the config. file.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnCloseLinks");
            // The event lookup above sits outside this try, so an exception from ItemByWorkSiteId
            // reaches the caller instead of the message box below.
            try
            {
                if (wsEvent == null)
                {
                    return;
                }

                object oInstance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);

                IWSFileHandler objInstance = null;
                // Only an IWSFileHandler can be run here. Any other instance type ends the call
                // silently.
                if (oInstance is IWSFileHandler)
                {
                    objInstance = oInstance as IWSFileHandler;
                }

                if (objInstance == null)
                {
                    return;
                }

                if (objInstance != null)
                {
                    // Perform the DMS specific logic here.
                    int count = _applicationHelper.GetDocumentCount(WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);
                    // Zero open documents means the handler is skipped.
                    if (count == 0)
                    {
                        return;
                    }
                    objInstance.ApplicationMode = _enumApplicationMode;
                    objInstance.ApplicationObject = applicationObject;
                    objInstance.WSCache = g_GlobalCache;
                    objInstance.ParentWindowHandle = _miscUtils.GetHWnd();
                    objInstance.ApplicationMode = _enumApplicationMode;
                    objInstance.WSOptions = _wsOptions;
                    WSFile activeFile = new WSFile();
                    activeFile.FullName = fileName;
                    // Gives the handler the live document object, unlike OnUpdateLinks, which
                    // passes null.
                    activeFile.Object = oFile;
                    objInstance.ActiveFile = activeFile;
                    objInstance.StatusChanged = false;

                    bool bRefreshRequested = false;
                    FirePreCommandExecute(objInstance);
                    bool bExecute = objInstance.Execute(ref bRefreshRequested);
                    FirePostCommandExecute(bRefreshRequested, objInstance);

                    // Both this branch and the fall-through end the call; this one only clears the
                    // flag first.
                    if (objInstance.StatusChanged)
                    {
                        objInstance.StatusChanged = false;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.DIAGINFO,
                                         ex,
                                         string.Empty);

                // The localized close-links message receives the file name through %1.
                string msg = WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCCLOSELINKS.Replace("%1", fileName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return;
        }
        #endregion


        #region CloseDocument

        /// <summary>
        /// Same flow as OnCloseLinks, with two differences: files that _fileUtil does not recognise
        /// as repository documents are skipped, and the handler's Caption is returned when it
        /// reports StatusChanged. Missing events, wrong types, no open documents and exceptions all
        /// yield an empty string.
        /// </summary>
        internal virtual string OnCloseDocument(string fileName, Object oFile)
        {
            if (fileName == null)
            {
                return string.Empty;
            }

            // Files outside the repository return before any event lookup or handler creation.
            if (_fileUtil.IsWorkSiteDocument(fileName) == false)
            {
                return string.Empty;
            }

            // Get the supported event information from the config. file.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnWSCloseDocument");

            try
            {
                if (wsEvent == null)
                {
                    return string.Empty;
                }

                // Handler creation goes through the cached CreateInstance call with false as its
                // third argument, the same as for OnCloseLinks.
                object oInstance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);

                IWSFileHandler objInstance = null;
                if (oInstance is IWSFileHandler)
                {
                    objInstance = oInstance as IWSFileHandler;
                }

                if (objInstance == null)
                {
                    return string.Empty;
                }

                if (objInstance != null)
                {
                    // Perform the DMS specific logic here.
                    int count = _applicationHelper.GetDocumentCount(WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);
                    if (count == 0)
                    {
                        return string.Empty;
                    }
                    objInstance.ApplicationMode = _enumApplicationMode;
                    objInstance.ApplicationObject = applicationObject;
                    objInstance.WSCache = g_GlobalCache;
                    objInstance.ParentWindowHandle = _miscUtils.GetHWnd();
                    objInstance.ApplicationMode = _enumApplicationMode;
                    objInstance.WSOptions = _wsOptions;
                    WSFile activeFile = new WSFile();
                    activeFile.FullName = fileName;
                    activeFile.Object = oFile;
                    objInstance.ActiveFile = activeFile;
                    objInstance.StatusChanged = false;

                    bool bRefreshRequested = false;
                    FirePreCommandExecute(objInstance);
                    bool bExecute = objInstance.Execute(ref bRefreshRequested);
                    FirePostCommandExecute(bRefreshRequested, objInstance);

                    // A non-empty return value happens only here, when the handler flagged a
                    // status change during Execute.
                    if (objInstance.StatusChanged)
                    {
                        objInstance.StatusChanged = false;
                        return objInstance.Caption;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.DIAGINFO,
                                         ex,
                                         string.Empty);

                // This message takes no file-name substitution, unlike the two handlers above.
                string msg = WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_COSTRECOVERY;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return string.Empty;

        }
        #endregion


        #region StatusChanged

        /// <summary>
        /// Reacts only when the sender is an IWSSession. Any other sender is ignored, and the
        /// buttons are not updated. When the session's mode differs from the stored one, context
        /// items for the new mode are published first and those of the old mode are removed second.
        /// Then the stored mode is replaced and the mode-switch event fires. For example, moving
        /// from portable to instance mode stores NRTDMS and sets DMS, then removes
        /// PortableNRTSession. Command buttons are refreshed on every session notification, even
        /// when the mode is unchanged.
        /// </summary>
        internal void OnStatusChanged(object sender, EventArgs e)
        {
            IWSSession objInstance = sender as IWSSession;

            if (objInstance != null)
            {
                WSApplication wsapplication = WSApplication.GetWSApplication();
                EnumApplicationMode enumApplicationMode = objInstance.ApplicationMode;
                if (_enumApplicationMode != enumApplicationMode)
                {
                    switch (enumApplicationMode)
                    {
                        case EnumApplicationMode.enum_ONLINE_DISTRIBUTED_MODE:
                        case EnumApplicationMode.enum_ONLINE_INSTANCE_MODE:
                            // The old NRTDMS entry is removed before the new DMS object is stored
                            // under the same key.
                            g_objWSExtensibility.RemoveContextItem("NRTDMS");
                            g_objWSExtensibility.SetContextItem("NRTDMS", wsapplication.DMS);
                            g_objWSExtensibility.DMS = wsapplication.DMS;
                            break;
                        case EnumApplicationMode.enum_ONLINE_PORTABLE_MODE:
                            // Portable mode publishes the portable session object and clears DMS.
                            g_objWSExtensibility.SetContextItem("PortableNRTSession", wsapplication.PortableSession);
                            g_objWSExtensibility.DMS = null;
                            break;
                    }
                    // This switch still sees the previous mode, because the field is not
                    // overwritten until after it.
                    switch (_enumApplicationMode)
                    {
                        case EnumApplicationMode.enum_ONLINE_DISTRIBUTED_MODE:
                        case EnumApplicationMode.enum_ONLINE_INSTANCE_MODE:
                            g_objWSExtensibility.RemoveContextItem("NRTDMS");
                            break;
                        case EnumApplicationMode.enum_ONLINE_PORTABLE_MODE:
                            g_objWSExtensibility.RemoveContextItem("PortableNRTSession");
                            break;
                    }
                    // Overwritten only after both switches, since the second switch depends on the
                    // old value.
                    _enumApplicationMode = enumApplicationMode;
                    g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                    // ApplicationMode on the extensibility object is already set when the switch
                    // event is raised.
                    g_objWSExtensibility.FireOnSwitchConnectMode();
                }
                UpdateCommandButtonsOnStatusChange();
            }
        }
        #endregion


        #region SnapConnect
        /// <summary>
        /// The mode copied to the sender is read after SnapConnect returns, so it reflects whatever
        /// state SnapConnect leaves behind. Senders that are not IWSBaseInterface are left
        /// untouched.
        /// </summary>
        internal virtual void OnSnapConnect(object sender, EventArgs e)
        {
            SnapConnect();
            IWSBaseInterface objInstance = sender as IWSBaseInterface;
            if (objInstance != null)
                objInstance.ApplicationMode = _enumApplicationMode;
        }
        #endregion
        #endregion

        #region Utility Functions
        internal virtual object GetActiveWindow()
        {
            return _applicationHelper.GetActiveWindow();
        }

        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            // The helper fills both values: the caller's strFileName through ref and the document
            // object through out.
            _applicationHelper.GetActiveDocumentFullName(ref strFileName, out oFile);
        }

        /// <summary>
        /// Establish a session silently for a given document if any but only in online mode. 15050291, 14930355, 15089105, 15049252
        /// </summary>
        internal virtual void ConnectAnyRegisteredSession(string strFileName)
        {
            // Only instance mode attempts a silent connection. In every other mode, and for a null
            // or empty path, nothing happens.
            if (_enumApplicationMode == EnumApplicationMode.enum_ONLINE_INSTANCE_MODE)
            {
                if (!string.IsNullOrEmpty(strFileName))
                {
                    IWSSession objInstance = null;

                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnConnectOpenedDocumentSessions");
                    if (wsEvent != null)
                    {
                        // Created through the caching path, since the third argument is true.
                        objInstance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true) as IWSSession;
                        objInstance.ApplicationMode = _enumApplicationMode;
                        objInstance.ApplicationName = g_configMgr.ApplicationName;
                        objInstance.ParentWindowHandle = _miscUtils.GetHWnd();
                        List<string> docList = new List<string>();
                        docList.Add(strFileName);
                        // The single path is exposed to the session handler through the global
                        // cache only for the duration of ConnectServer. The entry is removed right
                        // after the call.
                        g_GlobalCache.Add("OpenedDocumentPathsOnStartupComplete", docList);
                        objInstance.WSCache = g_GlobalCache;
                        bool bRepositoryChanged = false;
                        bool bCoAuthoring = true;   // silently go to co-authoring mode.
                        objInstance.ConnectServer(bCoAuthoring, ref bRepositoryChanged);
                        g_GlobalCache.RemoveByName("OpenedDocumentPathsOnStartupComplete");
                    }
                }

            }

        }

        #endregion

        #region Office Document Addin

        // Install the Word/Excel document addin, currently used for attachments default handling
        protected virtual void InstallOfficeDocumentAddin(object application)
        {
            // Failures are logged with a diagnostic message and never shown to the user.
            try
            {
                if (application != null)
                {
                    // Both add-in files are looked up in a Macros folder under the directory of
                    // the calling assembly.
                    string executablePath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
                    if (application is Microsoft.Office.Interop.Excel.Application)
                    {
                        executablePath += "\\Macros\\iManO2K.xla";
                        // If the .xla file is absent, Excel is left unchanged and no error is
                        // logged.
                        if (File.Exists(executablePath))
                        {
                            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)application;

                            //Bug 7870731: A problem occurs when installing Excel Add-in in certain machines.
                            //In such situations, an attempt to install the Excel add-In results in an error message.
                            //After that, any attempt to open any workbook in Excel causes it to freeze.

                            Microsoft.Office.Interop.Excel.Workbook dummyWkBook = null;

                            try
                            {
                                // The normal path registers the add-in with Excel, then marks it
                                // installed.
                                _xla = excelApp.AddIns.Add(executablePath, Type.Missing);
                                _xla.Installed = true;
                            }
                            catch
                            {
                                // The fallback runs only when Excel has no open workbooks. With
                                // workbooks open, a failed Add is swallowed and _xla keeps its
                                // previous value. The fallback first reuses an add-in already
                                // registered under the same name, and only when none is found does
                                // it open a blank workbook and retry Add.
                                if (excelApp.Workbooks.Count == 0)
                                {
                                    foreach (Microsoft.Office.Interop.Excel.AddIn addIn in excelApp.AddIns)
                                    {
                                        // The comparison ignores case under the invariant culture,
                                        // so any casing of the file name matches.
                                        if (String.Compare(addIn.Name, "imano2k.xla", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            _xla = addIn;
                                            break;
                                        }
                                    }

                                    if (_xla == null)
                                    {
                                        //Create a dummy workbook
                                        dummyWkBook = excelApp.Workbooks.Add(Type.Missing);

                                        // If this retry throws, the exception leaves the inner
                                        // catch and is logged by the outer handler.
                                        _xla = excelApp.AddIns.Add(executablePath, Type.Missing);
                                    }

                                    // Installed is set only when it is not already true.
                                    if (!_xla.Installed)
                                    {
                                        _xla.Installed = true;
                                    }
                                }
                            }

                            //Close the dummy workbook
                            if (dummyWkBook != null)
                            {
                                // SaveChanges is false, so the temporary workbook is discarded
                                // without a save prompt.
                                dummyWkBook.Close(false, Type.Missing, false);
                            }

                        }
                    }
                    else if (application is Microsoft.Office.Interop.Word.Application)
                    {
                        executablePath += "\\Macros\\iManO2K.dot";
                        // As with Excel, a missing .dot file is skipped silently.
                        if (File.Exists(executablePath))
                        {
                            Microsoft.Office.Interop.Word.Application wordApp = (Microsoft.Office.Interop.Word.Application)application;
                            // oExecuablePath carries true into Word's Install argument of
                            // AddIns.Add, so the template is loaded as well as registered.
                            object oExecuablePath = true;
                            _dot = wordApp.AddIns.Add(executablePath, ref oExecuablePath);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.DIAGINFO,
                                         exception,
                                         "Failed to load iManO2k document Addin!");
            }
        }

        // Uninstall the Word/Excel document addin, currently used for attachments default handling
        protected virtual void UninstallOfficeDocumentAddin()
        {
            // Each add-in is marked uninstalled and its reference dropped. A second call finds
            // both fields null and does nothing.
            if (_xla != null)
            {
                _xla.Installed = false;
                _xla = null;
            }

            if (_dot != null)
            {
                _dot.Installed = false;
                _dot = null;
            }
        }

        #endregion

        /// <summary>
        /// True for exactly two IDs, compared ordinally and ignoring case. A null ID compares
        /// unequal to both and gives false.
        /// </summary>
        private Boolean IsExPortAsFixedFormatId(string ID)
        {
            if ((string.Compare(ID, "Jaldenex.WorkSiteSaveAsFixedFormatDoc", StringComparison.OrdinalIgnoreCase) == 0)
                || (string.Compare(ID, "Jaldenex.WorkSiteSaveAsFixedFormatDoc2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                return true;
            }
            return false;
        }



        #region Custom Message

        internal IntPtr CustomWndProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam)
        {
            // Non-virtual entry point for the window procedure. The work is done in the virtual
            // method below, which derived classes can override.
            return CustomWndProcOverridable(hWnd, msg, wParam, lParam);
        }

        internal virtual IntPtr CustomWndProcOverridable(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam)
        {
            // For this message, lParam holds a global atom whose name is a file path. The name is
            // read into a 1024-character buffer; GlobalGetAtomName returns the copied length, or
            // zero on failure.
            if (msg == WM_DOCUMENT_MODIFY_NOTIFICATION)
            {
                // the atom value of the global atom
                String atomFileName;

                const int nameBufferSize = 1024;

                // the name of the global atom
                StringBuilder strLock = new StringBuilder(nameBufferSize);

                int dwSize = nameBufferSize;
                // Global atoms are 16-bit values, so only the low 16 bits of lParam are used.
                dwSize = (int)NativeMethods.GlobalGetAtomName((UInt16)lParam, strLock, dwSize);

                if (dwSize > 0)
                {
                    // The atom is deleted only after a successful read, and before the refresh
                    // runs. A failed read leaves the atom in place and skips the refresh.
                    NativeMethods.GlobalDeleteAtom((UInt16)lParam);
                    atomFileName = strLock.ToString();
                    this.OnRefreshWSObject(atomFileName);

                }
            }
            else if (msg == WM_DOCUMENT_COAUTHORSHARE_NOTIFICATION)
            {
                string lockHolder, authorName;

                lockHolder = authorName = string.Empty;
                const int atomNameSize = 1024;
                // the name of the global atom
                StringBuilder atomNameStrBuilder = new StringBuilder(atomNameSize);

                int atomStrLen = atomNameSize;
                atomStrLen = (int)NativeMethods.GlobalGetAtomName((UInt16)lParam, atomNameStrBuilder, atomStrLen);

                // The atom text is split at the first semicolon. "X;Y" gives lock holder "X" and
                // author "Y", and "X;Y;Z" gives author "Y;Z". Text without a semicolon becomes the
                // lock holder with an empty author. Both parts are trimmed before the handler is
                // called.
                if (atomStrLen > 0)
                {
                    NativeMethods.GlobalDeleteAtom((UInt16)lParam);
                    string atomValue = atomNameStrBuilder.ToString();
                    // Sample atom value should be like "lockholder;authorname".
                    int semicolonOffset = atomValue.IndexOf(';');
                    if (semicolonOffset == -1)
                    {
                        // Compatible with previous release
                        lockHolder = atomValue;
                    }
                    else
                    {
                        lockHolder = atomValue.Substring(0, semicolonOffset);
                        authorName = atomValue.Substring(semicolonOffset + 1);
                    }

                    OnCoauthorShareWSObject(lockHolder.Trim(), authorName.Trim());
                }
            }

            // Every message is passed on to DefWindowProc, including the two handled above, and
            // its result is returned.
            return NativeMethods.CustomWindow.DefWindowProc(hWnd, msg, wParam, lParam);

        }

        #endregion

        #region file Conversion
        /// <summary>
        /// Returns null when the "Jaldenex.FileConversion" event is not configured. Otherwise the
        /// created handler receives the application object, the current mode and the global cache
        /// before it is returned.
        /// </summary>
        protected virtual IWSBaseInterface GetFileConversionHandler()
        {
            IWSBaseInterface objInstance = null;

            // Get the supported event information from the config. file.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("Jaldenex.FileConversion");

            if (wsEvent != null)
            {
                object oInstance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);

                // The instance is converted with an as-cast, so the configuration below assumes
                // the created type implements IWSBaseInterface.
                objInstance = oInstance as IWSBaseInterface;

                objInstance.ApplicationObject = applicationObject;
                objInstance.ApplicationMode = _enumApplicationMode;
                objInstance.WSCache = g_GlobalCache;
            }

            return objInstance;
        }
        #endregion file Conversion End

        /// <summary>
        /// Raises the nesting depth under _thisLock and returns the new depth. Two nested Enter
        /// calls return 1 and 2, and the matching Leave calls return 1 and then 0.
        /// </summary>
        internal virtual Int32 EnterOfficeEventHandling()
        {
            Int32 count = 0;

            lock (_thisLock)
            {
                count = ++_cOfficeEventHandling;
            }
            
            return count;
        }

        /// <summary>
        /// Reads InstallLanguage from the per-user registry key first. A missing key, a missing
        /// value, an empty value, or a value that is not a string falls back to ReadRegCustomClass.
        /// </summary>
        private static string GetLanguageValue()
        {
            string langvalue = string.Empty;
            RegistryKey key = null;
            key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\");
            if (key != null)
            {
                object langObj = key.GetValue("InstallLanguage");
                if (langObj != null)
                {
                    // A non-string registry value becomes null here and is treated as missing by
                    // the check below.
                    langvalue = langObj as string;
                }
            }
            if (string.IsNullOrEmpty(langvalue))
            {
                ReadRegCustomClass readRegCustomClass = new ReadRegCustomClass();
                if (readRegCustomClass != null)
                {
                    langvalue = readRegCustomClass.QueryStringValue(@"Common\InstallRoot\InstallLanguage", null);
                }
            }
            return langvalue;
        }

        /// <summary>
        /// Re-reads the install language on every call and, when it maps to a positive LCID,
        /// applies it to both the culture and the UI culture of the current thread. The blangSet
        /// flag limits the debug logging to the first call, and it becomes true whatever the
        /// outcome. Afterwards the nesting depth is decremented and returned.
        /// </summary>
        internal virtual Int32 LeaveOfficeEventHandling()
        {
            string installLanguage = GetLanguageValue();
            // The null-conditional keeps a null language null, so it takes the not-set branch
            // below.
            string settingslang = installLanguage?.ToLower();

            if (!string.IsNullOrWhiteSpace(settingslang))
            {
                if (!blangSet)
                {
                    LogHelper.Debug("WSCommandManager.LeaveOfficeEventHandling installLanguage=" + settingslang);
                }
                int LCID = LocaleNameToLCID(settingslang, 0);
                // A result of zero or less leaves the thread cultures unchanged.
                if (LCID > 0)
                {
                    if (!blangSet)
                    {
                        LogHelper.Debug("WSCommandManager.LeaveOfficeEventHandling setting lcid " + LCID);
                    }
                    var culture = new System.Globalization.CultureInfo(LCID);
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
                }
            }
            else
            {
                if (!blangSet)
                {
                    LogHelper.Debug("WSCommandManager.LeaveOfficeEventHandling InstallLanguage is not set, skipping setting the language");
                }
            }

            // The diagnostic culture dump is written only during the first call.
            if (!blangSet)
            {
                LogHelper.Debug(string.Format("WSCommandManager.LeaveOfficeEventHandling culture {0} {1}", System.Threading.Thread.CurrentThread.CurrentCulture.Name, System.Threading.Thread.CurrentThread.CurrentCulture.LCID));
                LogHelper.Debug(string.Format("WSCommandManager.LeaveOfficeEventHandling region {0}  {1}", System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern, System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern));
                LogHelper.Debug(string.Format("WSCommandManager.LeaveOfficeEventHandling UI culture {0} {1}", System.Threading.Thread.CurrentThread.CurrentUICulture.Name, System.Threading.Thread.CurrentThread.CurrentUICulture.LCID));
                LogHelper.Debug(string.Format("WSCommandManager.LeaveOfficeEventHandling UI region {0}  {1}", System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern, System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.LongDatePattern));
            }

            blangSet = true;
            Int32 count = 0;

            lock (_thisLock)
            {
                // Decremented under the same lock that Enter and IsInOfficeEventHandling use.
                count = --_cOfficeEventHandling;
            }
            // A negative depth means Leave ran more often than Enter. It is logged but not
            // corrected, and the negative value is returned.
            if (count < 0)
                LogHelper.Error(string.Format("Office event handling count is negative ({0})", count));
            return count;

        }

        internal virtual bool IsInOfficeEventHandling()
        {
            bool bHandling = false;

            lock (_thisLock)
            {
                // Any depth above zero means some Office event handler is still running.
                bHandling = _cOfficeEventHandling > 0;
            }

            return bHandling;
        }

        // It seems Office double events issue happens to auto-close locked files only.
        internal virtual string EditWSProtectedFile(string fileName, Object oFile, ref bool cancelDefault)
        {
            // By default the caller's action proceeds, and the original path is returned
            // unchanged.
            cancelDefault = false;
            string fullPath = fileName;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return fullPath;
            }

            // This just happens to be a sufficiently precise filter to allow using ~ for temp files.
            if (_fileUtil.IsWorkSiteDocument(fileName) == false)
            {
                return fullPath;
            }

            bool bHandled = false;
            // Get the supported event information from the config. file.
            try
            {
                // Unlike the close handlers, this event lookup sits inside the try, so its
                // failures are logged and shown.
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("EditWorkSiteProtectedFile");

                IWSBaseInterface objBase = null;
                if (wsEvent != null)
                {
                    Object targetObj = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                    // Convert to IWSBaseInterface interface object
                    objBase = targetObj as IWSBaseInterface;
                    if (objBase == null)
                    {
                        return fullPath;
                    }

                    // Only handlers that implement IWSFilesHandler can return a replacement path.
                    // Any other type returns the original path.
                    IWSFilesHandler files = objBase as IWSFilesHandler;
                    if (files == null)
                    {
                        return fullPath;
                    }

                    {
                        // Perform the DMS specific logic here.
                        files.ApplicationObject = applicationObject;
                        files.WSCache = g_GlobalCache;
                        files.ParentWindowHandle = _miscUtils.GetHWnd();
                        files.ApplicationMode = _enumApplicationMode;
                        files.WSOptions = _wsOptions;
                        WSFile activeFile = new WSFile();
                        activeFile.FullName = fileName;
                        activeFile.Object = oFile;
                        files.ActiveFile = activeFile;
                        files.StatusChanged = false;

                        bool bRefreshRequested = false;
                        FirePreCommandExecute(files);
                        // A handled result is what allows a replacement path to be taken from
                        // SelectedFiles.
                        bHandled = files.Execute(ref bRefreshRequested);
                        FirePostCommandExecute(bRefreshRequested, files);

                        if (bHandled)
                        {
                            IWSFiles filesReturned = files.SelectedFiles;
                            // A replacement is taken only when exactly one file comes back. Zero
                            // or several files keep the original path.
                            if (filesReturned != null && filesReturned.Count == 1)
                            {
                                IWSFile fileReturned = filesReturned.ItemByIndex(0);
                                if (fileReturned != null)
                                {
                                    fullPath = fileReturned.FullName; // Use t-path for editing.

                                    // A path that differs only in letter case counts as the same
                                    // file, so no reopen happens for it.
                                    if (String.Compare(fileName, fullPath, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        // Reopen for editing. Part of Item 4.
                                        EnumFileOpenType fileopentype = EnumFileOpenType.enumOpenTypeLatest;
                                        // OpenFileInApplication may overwrite bRefreshRequested,
                                        // which then drives both cancelDefault assignments. When a
                                        // reopen happens, the two branches together always leave
                                        // cancelDefault true: false makes this branch set it, and
                                        // true makes the later check set it.
                                        _applicationHelper.OpenFileInApplication(filesReturned, fileopentype, ref bRefreshRequested);
                                        if (!bRefreshRequested)
                                        {
                                            cancelDefault = true;
                                        }

                                        if (m_ProtectedFilesToClose == null)
                                        {
                                            m_ProtectedFilesToClose = new Hashtable();
                                        }

                                        // The original path is both key and value. A path already
                                        // queued is not added again.
                                        if (!m_ProtectedFilesToClose.Contains(fileName))
                                        {
                                            m_ProtectedFilesToClose.Add(fileName, fileName);
                                        }

                                        // Now we need let RequestClose complete gracefully, therefore we start a timer and let the timer handler do the job.
                                        if (_requestClosePVTimer == null)
                                        {
                                            // The timer is created and its Tick handler attached
                                            // only once. Later calls just reset the interval and
                                            // restart it, and a Windows Forms timer ticks on the
                                            // UI thread.
                                            _requestClosePVTimer = new System.Windows.Forms.Timer();
                                            _requestClosePVTimer.Tick += new EventHandler(_requestCloseFileTimer_Tick);
                                        }
                                        _requestClosePVTimer.Interval = 100;
                                        _requestClosePVTimer.Start();
                                    }
                                }
                            }
                        }
                        // A refresh requested by the handler also suppresses the default action,
                        // even when no reopen happened.
                        if (bRefreshRequested)
                        {
                            cancelDefault = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.DIAGINFO,
                                      ex,
                                      string.Empty);

                // Because fullPath may already hold the replacement path when an exception occurs,
                // the caller can still receive it after the error is shown.
                string msg = WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_CLEANUPFILES;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return fullPath;
        }

        internal virtual bool IsStartupCompleted()
        {
            // Returns the current value of _bStartupCompleted.
            return _bStartupCompleted;
        }


        /// <summary>
        /// Retrieves the WorkSiteOpen IWSBackstageViewMenu interface if available
        /// </summary>
        /// <seealso cref="IWSBackstageViewMenu"/>
        private IWSBackstageViewMenu GetWSBackstageViewOpenMenu()
        {
            // Create the open context menu instance if it doesn't already exist
            IWSBackstageViewMenu objInstance = null;

            // Get the supported event information from the config. file.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(BACKSTAGEVIEW_OPENMENU_HANDLER);
            // A missing event configuration returns null before the instance cache is touched.
            if (wsEvent == null)
            {
                return objInstance;
            }

            // The handler is served from _miscUtils' cache of instances keyed by OnAction. A null
            // cache returns null.
            Hashtable instances = this._miscUtils.GetCachedInstance();
            if (instances == null)
            {
                return objInstance;
            }

            if (!string.IsNullOrEmpty(wsEvent.OnAction))
            {
                // When OnAction is not yet cached, the handler is created through the caching path
                // and the cache is re-read. The returned object is whatever the cache holds, and a
                // wrong type gives null.
                if (instances != null && !instances.Contains(wsEvent.OnAction))
                {
                    this._miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                    instances = this._miscUtils.GetCachedInstance();
                }
                objInstance = instances[wsEvent.OnAction] as IWSBackstageViewMenu;
            }

            return objInstance;
        }

        /// <summary>
        /// Gets runtime info for a given IWSBackstageViewMenu control identified by ID
        /// </summary>
        /// <typeparam name="T">The return value of the invoked method</typeparam>
        /// <param name="controlId">The control ID</param>
        /// <param name="methodName">The name of the IWSBackstageViewMenu method to invoke</param>
        /// <param name="defVal">The default value to return if something fails (e.g. invoke)</param>
        internal T GetWSBackstageViewControlInfo<T>(string controlId, string methodName, T defVal)
        {
            // defVal is returned when no handler exists or when any step throws. Such failures
            // include an unknown methodName, where GetMethod returns null and the call fails;
            // exceptions thrown by the handler, which Invoke wraps; and a result that cannot be
            // cast to T.
            T retVal = defVal;

            try
            {
                IWSBackstageViewMenu objInstance = GetWSBackstageViewOpenMenu();
                if (objInstance == null)
                {
                    return retVal;
                }

                // Configure the context menu instance
                objInstance.ApplicationObject = applicationObject;
                objInstance.ApplicationName = _applicationHelper.GetApplicationName();
                objInstance.WSCache = g_GlobalCache;
                objInstance.WSOptions = _wsOptions;
                objInstance.ApplicationMode = _enumApplicationMode;

                // Invoke clickControl callback
                Type type = typeof(IWSBackstageViewMenu);
                MethodInfo clickControlMethod = type.GetMethod(methodName);
                // The named method must take exactly one argument, the control ID string.
                retVal = (T)clickControlMethod.Invoke(objInstance, new object[1] { controlId });
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.DIAGINFO, ex, string.Empty);
            }

            return retVal;
        }

        internal virtual string GetWorkSiteOpenControlLabel(IRibbonControl ribbonControl)
        {
            // An empty label is the fallback when the handler or the call is unavailable.
            return GetWSBackstageViewControlInfo<string>(ribbonControl.Id, "GetControlLabel", "");
        }
    }
}

/*
 * Inserts links to files into the active Excel worksheet, hooks the add-in to Excel's application
 * events, releases COM references, spots embedded workbooks and decides whether a workbook close
 * may go ahead. The insert methods read m_xlApp, which SetupConnection assigns when it registers
 * this object as an event sink. RemoveConnection undoes that registration through the cookie that
 * SetupConnection stored. InternalWorkbookBeforeClose picks a close helper by mode and shares
 * m_arMonitorMarkedSavedDocuments and its hash with later calls. Workbooks are put into that list
 * and hash when their close is allowed, and taken out again when a close is cancelled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Com.Jaldenex.WorkSite;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using PelveVioExt.WorkSite.Interop;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using Shape = Microsoft.Office.Interop.Excel.Shape;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        /// <summary>
        /// Adds a linked OLE object for the file to the active sheet, then refreshes its link. It
        /// returns silently if there is no file, no open workbook or no file on disk. It also does
        /// nothing unless the operation matches the expected value. Every failure is reported to
        /// the user and is not rethrown.
        /// </summary>
        internal virtual void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // only do this is there are WorkSite Documents
            if (wsFile == null)
            {
                return;
            }
            // With no open workbook there is no active sheet to insert into, so the method stops
            // before touching ActiveSheet.
            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }

            if (File.Exists(wsFile.FullName))
            {
                try
                { 
                    // Only the operation equal to this constant, cast to the enum, does any work.
                    // Any other value leaves the try block without changing the sheet.
                    if (enumAttemptFileOperation == (EnumAttemptFileOperation)ConnectExcel.EXCEL2007FORMATINDEX_ADDIN_97)
                    {
                        // The file is flagged before the insert and unflagged in the finally
                        // block. A failed AddOLEObject therefore never leaves the flag set.
                        _fileUtil.SetShouldNotBeCheckedIn(wsFile.FullName);

                        Worksheet wrkSht = (Worksheet)m_xlApp.ActiveSheet;
                        object linkedFile = wsFile.FullName;
                        object linkFile = true;
                        object displAsIcon = false;
                        try
                        {
                            // The arguments are ClassType, Filename, Link and DisplayAsIcon,
                            // followed by icon and position values. ClassType is missing, so the
                            // object type comes from the file. Link true with DisplayAsIcon false
                            // shows the file's content rather than an icon.
                            wrkSht.Shapes.AddOLEObject(missing, linkedFile, linkFile, displAsIcon, missing, missing, missing, missing, missing, missing, missing);
                        }
                        finally
                        {
                            _fileUtil.UnsetShouldNotBeCheckedIn(wsFile.FullName);
                        }

                        string docLinkPath = string.Empty;
                        object linkSrcArray = null;
                        Workbook wkBk = (Workbook)wrkSht.Parent;
                        // LinkSources gives the names of every OLE link in the workbook. When the
                        // workbook has none the result is null and the refresh loop is skipped.
                        linkSrcArray = wkBk.LinkSources(XlLink.xlOLELinks);
                        if (linkSrcArray != null)
                        {
                            Array linkedFiles = (Array)linkSrcArray;
                            // The array Excel returns is 1-based, so the index runs from 1 up to
                            // Length. With three links the loop reads indices 1, 2 and 3.
                            for (int fileIdx = 1; fileIdx <= linkedFiles.Length; fileIdx++)
                            {
                                docLinkPath = linkedFiles.GetValue(fileIdx).ToString();
                                // This is a substring match, so every link whose name contains the
                                // full path is updated. That includes links to the same file
                                // inserted earlier.
                                if (docLinkPath.IndexOf(wsFile.FullName, 0) >= 0)
                                {
                                    wkBk.UpdateLink(docLinkPath, XlLink.xlOLELinks);
                                }
                            }
                        }

                        // The sheet, workbook and link array are released only on the success
                        // path. ComRelease ignores null and swallows release errors.
                        ComRelease(wrkSht);
                        ComRelease(wkBk);
                        ComRelease(linkSrcArray);
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // A COM error with this code only gets a plain warning box and is not logged.
                    // Any other COM error is logged as fatal and shown with its stack trace.
                    if (ex.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                        MessageBox.Show(ex.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                    {
                        LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            // The %1 placeholder in the resource text becomes the file's full
                            // path, and a newline is added before the details.
                            string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            msg = msg + System.Environment.NewLine;
                            WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Non-COM failures are always logged and shown. Unlike COM errors, they have
                    // no warning-only case.
                    LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        msg = msg + System.Environment.NewLine;
                        WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a hyperlink to the selected cells, or to the selected shape or chart. The link
        /// points at the file's parent and uses the file name. It needs a non-empty ParentName
        /// instead of a file on disk, and it only acts when the operation equals the constant plus
        /// 2.
        /// </summary>
        internal virtual void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // only do this is there are WorkSite Documents
            if (wsFile == null)
            {
                return;
            }
            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }

            if (wsFile.ParentName.Length > 0)
            {
                try
                {
                    if (enumAttemptFileOperation == (EnumAttemptFileOperation)ConnectExcel.EXCEL2007FORMATINDEX_ADDIN_97 + 2)
                    {
                        Worksheet wrkSht = (Worksheet)m_xlApp.ActiveSheet;

                        // When cells are selected the cast succeeds and the range path runs. For a
                        // shape, chart or other object, as returns null and the shape path runs
                        // instead.
                        Range rng = m_xlApp.Selection as Range;
                        if (rng != null)
                        {
                            object subAddress = wsFile.Name;
                            // An empty root folder name becomes Type.Missing, so Excel chooses the
                            // display text itself instead of showing an empty string.
                            object rootFolder = string.IsNullOrEmpty(wsFile.RootFolderName) ? Type.Missing : wsFile.RootFolderName;
                            wrkSht.Hyperlinks.Add(rng, wsFile.ParentName, subAddress, wsFile.ParentName, rootFolder); //WSFile Parent(directory), SubAddress(File Name), ScreenTip(Folder Name), TextToDisplay(FolderName),
                            ComRelease(rng);
                        }
                        else
                        {
                            // The selection is read again as a plain object, because its type is
                            // only known at run time.
                            Object selection = m_xlApp.Selection;

                            Object objName = null;
                            try
                            {
                                // Name is read by late binding because the selection may be any
                                // object type. If the object has no Name, the exception is ignored
                                // and objName stays null, which skips the hyperlink.
                                objName = selection.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, selection, null);
                            }
                            catch
                            {
                            }

                            if (objName != null)
                            {
                                string name = objName.ToString();
                                Shape shape = null;
                                // The shape lookup is skipped when the name is empty or the sheet
                                // has no shapes. In that case shape stays null and no hyperlink is
                                // added.
                                if (!String.IsNullOrEmpty(name) && wrkSht.Shapes.Count > 0)
                                {
                                    try
                                    {
                                        shape = (Microsoft.Office.Interop.Excel.Shape)wrkSht.Shapes.Item(name);
                                    }
                                    catch
                                    {
                                        //squash the error
                                    }
                                    if (shape == null)
                                    {
                                        // If no shape has the selection's name, the active chart's
                                        // name is used instead. Its last two space-separated words
                                        // form the shape name. For example, a chart named "Sheet1
                                        // Chart 1" splits into three words, and the lookup uses
                                        // "Chart 1".
                                        Chart tempChart = m_xlApp.ActiveChart;
                                        if (tempChart != null)
                                        {
                                            string[] words = tempChart.Name.Split(' ');
                                            // Only names with more than two words are tried, so a
                                            // two-word chart name like "Chart 1" produces no
                                            // fallback lookup.
                                            if (words.Length > 2)
                                            {
                                                try
                                                {
                                                    shape = (Shape)wrkSht.Shapes.Item(words[words.Length - 2] + @" " + words[words.Length - 1]);
                                                }
                                                catch
                                                {
                                                    //squash the error
                                                }
                                            }
                                        }
                                    }
                                }
                                if (shape != null)
                                {
                                    // In this path the parent name is the address, SubAddress is
                                    // left missing and the file name becomes the ScreenTip. In the
                                    // range path, by contrast, the file name is the sub-address.
                                    wrkSht.Hyperlinks.Add(shape, wsFile.ParentName, missing, wsFile.Name, missing);
                                }

                                // ComRelease ignores null, so this is safe to call when no shape
                                // was found.
                                ComRelease(shape);
                            }
                            ComRelease(objName);
                            ComRelease(selection);
                        }

                        ComRelease(wrkSht);
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // Every COM error here is logged and shown, with no warning-only case for a
                    // cancelled save.
                    LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        msg = msg + System.Environment.NewLine;
                        WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        msg = msg + System.Environment.NewLine;
                        WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same guards as InsertLink: no file, no open workbook, or no file on disk.
        /// Its error dialogs use the exception type as the message and the exception text as
        /// detail, without the file path.
        /// </summary>
        internal virtual void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // only do this is there are WorkSite Documents
            if (wsFile == null)
            {
                return;
            }
            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }

            if (File.Exists(wsFile.FullName))
            {
                try
                { 
                }
                catch (COMException ex)
                {
                    LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a linked OLE object that is shown as an icon. The icon comes from LinkHelper, or
        /// from a generic fallback, and the label is built from the file's path. It only acts when
        /// the operation equals the value of EXCEL2007FORMATCOUNT.
        /// </summary>
        internal virtual void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // only do this is there are WorkSite Documents
            if (wsFile == null)
            {
                return;
            }
            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }

            if (File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == (EnumAttemptFileOperation)ConnectExcel.EXCEL2007FORMATCOUNT)
                    {
                        object path = wsFile.FullName;
                        object oLinkTo = true; // Must be a link
                        object oDisplayIcon = true;
                        LinkHelper oLink = new LinkHelperClass();
                        string pathToClsid;
                        int iconIndex;
                        // GetIconFilePath returns, through its out parameters, the file holding
                        // the icon and the icon's index within it.
                        oLink.GetIconFilePath(wsFile.FullName, out pathToClsid, out iconIndex);
                        object oIconFilename = pathToClsid;
                        object oIconIndex = iconIndex;
                        object oClass = null;
                        try
                        {
                            string strPathInfo = wsFile.FullName;
                            // The path is split on backslashes. The second-to-last segment is
                            // taken as the library and the last as the file name, whose text
                            // before the first underscore is the number. For example,
                            // "...\Lib\123_1.xlsx" gives "Lib,123".
                            string[] arStrPathInfo = strPathInfo.Split(Convert.ToChar(@"\"));
                            // A path without a backslash makes this index -1, which throws. The
                            // catch shows the error, oClass stays null and the insert still goes
                            // ahead without a label.
                            object obj = arStrPathInfo.GetValue(arStrPathInfo.GetUpperBound(0) - 1);
                            string strLibrary = (string)obj;
                            obj = arStrPathInfo.GetValue(arStrPathInfo.GetUpperBound(0));
                            string strFileName = (string)obj;
                            string[] arStrFileInfo = strFileName.Split(Convert.ToChar(@"_"));
                            obj = arStrFileInfo.GetValue(arStrFileInfo.GetLowerBound(0));
                            string strFileNumber = (string)obj;

                            oClass = strLibrary + ',' + strFileNumber;
                        }
                        catch (Exception ex)
                        {
                            // A failure while building the label is shown to the user but not
                            // logged, and the method goes on to insert the object.
                            using (new EnableThemingInScope(true))
                            {
                                string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                msg = msg + System.Environment.NewLine;
                                WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                            }
                        }
                        Worksheet oWkSht = (Worksheet)m_xlApp.ActiveSheet;
                        // When LinkHelper returned no icon path, the packager icon at index 0 is
                        // used instead. Both branches then make the same call with whichever icon
                        // values were set.
                        if (oIconFilename == null || string.IsNullOrEmpty(pathToClsid))
                        {
                            // if for some reason the icon isn't there, use the generic packager icon
                            oIconFilename = "packager.exe";
                            oIconIndex = 0;
                            // The seventh AddOLEObject argument is IconLabel, so the
                            // library-and-number text built above becomes the caption under the
                            // icon.
                            oWkSht.Shapes.AddOLEObject(missing, path, oLinkTo, oDisplayIcon, oIconFilename,
                                                       oIconIndex, oClass, missing, missing, missing, missing);
                        }
                        else
                        {
                            oWkSht.Shapes.AddOLEObject(missing, path, oLinkTo, oDisplayIcon, oIconFilename,
                                                       oIconIndex, oClass, missing, missing, missing, missing);
                        }
                        ComRelease(oWkSht);
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // As in InsertLink, this COM error code gets a warning box only, while other
                    // errors are logged and shown in full.
                    if (ex.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                        MessageBox.Show(ex.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                    {
                        LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            msg = msg + System.Environment.NewLine;
                            WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string msg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        msg = msg + System.Environment.NewLine;
                        WSMessageBox.Show(msg, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        #region IConnectParentPointIDocEvents implementation

        /// <summary>
        /// A non-zero m_Cookie means the sink is already registered, so a repeat call returns at
        /// once without replacing m_xlApp. Otherwise it finds Excel's connection point for the
        /// AppEvents interface and calls Advise to register this object. The cookie that Advise
        /// returns is kept for RemoveConnection.
        /// </summary>
        public virtual void SetupConnection(Microsoft.Office.Interop.Excel.Application app)
        {
            if (m_Cookie != 0)
            {
                return;
            }
            m_xlApp = app;
            Guid id = typeof(AppEvents).GUID;
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer cpc = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)app;
            cpc.FindConnectionPoint(ref id, out m_oConnectionPoint);
            m_oConnectionPoint.Advise(this, out m_Cookie);
        }

        /// <summary>
        /// Runs only when a registration exists. It unregisters with the stored cookie, fully
        /// releases the connection point and resets the cookie to 0, so SetupConnection can connect
        /// again later.
        /// </summary>
        public virtual void RemoveConnection()
        {
            if (m_Cookie != 0)
            {
                m_oConnectionPoint.Unadvise(m_Cookie);
                RecursiveComRelease(m_oConnectionPoint);
                m_oConnectionPoint = null;
                m_Cookie = 0;
            }
        }

        #endregion IConnectParentPointIDocEvents implementation

        #region IDisposable Members

        /// <summary>
        /// Decrements the runtime callable wrapper's reference count once. Null is skipped and any
        /// exception from the release is swallowed, so callers can pass objects without checking
        /// them first.
        /// </summary>
        internal virtual void ComRelease(Object o)
        {
            try
            {
                if (o != null)
                {
                    Marshal.ReleaseComObject(o);
                }
            }
            catch
            {
            }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        /// Calls ReleaseComObject until the count reaches zero. This drops every managed reference
        /// to that wrapper, so any other code still holding it can no longer use it.
        /// </summary>
        internal virtual void RecursiveComRelease(Object o)
        {
            try
            {
                if (o != null)
                {
                    while (Marshal.ReleaseComObject(o) > 0) { }
                }
            }
            catch
            {
            }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        /// Returns true as soon as one check marks the workbook as embedded. The checks are:
        /// IsInplace, a name of "Object", a name containing "Workbook in", "Chart in" or the
        /// localized worksheet text, and finally a non-null Container. An exception from any check,
        /// or no match at all, gives false.
        /// </summary>
        protected virtual bool IsEmbedded(ref Microsoft.Office.Interop.Excel._Workbook oWB)
        {
            // Embedded workbooks have been crashing Excel. No clue why, but we won't deal with them.
            //If workbook IsInplace, then it is an embedded workbook. iWAS-12416
            //Also, Name will not be available if IsInplace = true
            try
            {
                // IsInplace is checked before Name is read, because Name is unavailable for an
                // in-place workbook.
                if (oWB.IsInplace)
                {
                    return true;
                }
                string strName = oWB.Name;
                if (strName == "Object")
                {
                    return true;
                }
                if (strName.IndexOf("Workbook in") != -1 || strName.IndexOf("Chart in") != -1 ||
                    strName.IndexOf(LocalizableResources.IDS_WORKSHEETIN) != -1)
                {
                    return true;
                }
                // The container object is released before returning, so this test leaves no extra
                // reference behind.
                object objContainer = oWB.Container;
                if (objContainer != null)
                {
                    ComRelease(objContainer);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        public virtual void Dispose()
        {
        }

        #endregion IDisposable Members

        #region Event Hander implementation

        protected virtual void ConnectExcel_CommandButtonClick(object sender, ref WorkSiteCommandExecuteCallback e)
        {
        }

        #endregion Event Hander implementation



        /// <summary>
        /// Decides whether Excel may close the workbook and sets Cancel to match. The add-in
        /// workbook itself and workbooks with a pending withhold request are let through at once.
        /// Otherwise the close is cancelled by default, and a mode-specific helper sets the close
        /// and saved flags. Those two flags then decide the final value of Cancel and the
        /// bookkeeping of the monitored-document list.
        /// </summary>
        protected virtual void InternalWorkbookBeforeClose(Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
        {
            // Cancel starts as false so that both early returns below let the close proceed.
            Cancel = false;
            string sLogMessage = @"Excel::WorkbookBeforeClose(Procedure) - Start";
            LogHelper.Debug(sLogMessage);
            //To check event_BeforeSave : bCancel for dm addin,so skip checks for addin
            if (string.Compare(Wb.Name, "pelveVioO2K.xla", StringComparison.OrdinalIgnoreCase) == 0)
                return;
            if (LogHelper.IsDebugEnabled)
            {
                sLogMessage = @"Excel::WorkbookBeforeClose(Procedure) - Initial values";
                sLogMessage = sLogMessage + " - Is workbook weldaVo like : " + _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)).ToString();
                sLogMessage = sLogMessage + " - Is workbook saved : " + Wb.Saved;
                sLogMessage = sLogMessage + " - Length of Workbook path : " + Wb.Path.Length.ToString();
                sLogMessage = sLogMessage + " - Is document requested to withold : " + _wsCmdMgr.IsDocumentRequestedToWithhold(GetCustomFullName(Wb)).ToString();
                sLogMessage = sLogMessage + " - Is in Corporate mode : " + _miscUtils.IsPassiveMode();
                LogHelper.Debug(sLogMessage);
            }

            // SnapConnect runs for workbooks that are already documents. In active mode it also
            // runs for new workbooks with unsaved changes.
            bool bWasAlreadyiWDoc = _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb));
            bool bIsInCorporateMode = _miscUtils.IsPassiveMode();
            if (bWasAlreadyiWDoc || (!bIsInCorporateMode && IsDocumentNew(Wb.FullName) && !Wb.Saved))
            {
                _wsCmdMgr.SnapConnect(); //BUG309812
                if (LogHelper.IsDebugEnabled)
                {
                    sLogMessage = GetCustomFullName(Wb) + " is modified";
                    LogHelper.Debug(sLogMessage);
                }
            }
            // A withhold request is used once. It is removed here and the close is allowed, so the
            // next close of the same workbook goes through the full checks again.
            if (_wsCmdMgr.IsDocumentRequestedToWithhold(GetCustomFullName(Wb)))
            {
                if (LogHelper.IsDebugEnabled)
                {
                    sLogMessage = @"Excel::WorkbookBeforeClose(Procedure)";
                    sLogMessage = sLogMessage + " - Remove the close withhold request for the wokbook : " + GetCustomFullName(Wb);
                    LogHelper.Debug(sLogMessage);
                }
                _wsCmdMgr.RemoveWithholdRequestClose(GetCustomFullName(Wb));
                Cancel = false;
                return;
            }

            bool bCanXLClose = false;
            bool bIsThisDocWasSaved = false;
            // From here on the close stays cancelled unless one of the branches below clears it.
            Cancel = true;
            bool bIsBgClose = false;

            if (_miscUtils == null)
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            // In passive mode, workbooks that are not already documents close at once. The helpers
            // receive bIsBgClose as their fourth argument, not Cancel, so they cannot change
            // Cancel directly.
            if (_miscUtils.IsPassiveMode())
            {
                if (bWasAlreadyiWDoc)
                {
                    sLogMessage = @"Excel::WorkbookBeforeClose(Procedure) - Call CorporateFileCloseHelper";
                    LogHelper.Debug(sLogMessage);
                    CorporateFileCloseHelper(ref bCanXLClose, ref bIsThisDocWasSaved, ref Wb, ref bIsBgClose);
                }
                else
                    Cancel = false;//close doc
            }
            else
            {
                sLogMessage = @"Excel::WorkbookBeforeClose(Procedure) - Call LegalFileCloseHelper";
                LogHelper.Debug(sLogMessage);
                ActiveModeFileCloseHelper(ref bCanXLClose, ref bIsThisDocWasSaved, ref Wb, ref bIsBgClose);
            }

            if (LogHelper.IsDebugEnabled)
            {
                sLogMessage = @"Excel::WorkbookBeforeClose(Procedure)";
                sLogMessage = sLogMessage + " - Can excel close : " + bCanXLClose;
                sLogMessage = sLogMessage + " - Is workbook saved(value of isWorkbookSaved) : " + bIsThisDocWasSaved;
                sLogMessage = sLogMessage + " - Is workbook saved(value of Workbook.Saved) : " + Wb.Saved.ToString();
                LogHelper.Debug(sLogMessage);
            }

            // If the close was allowed and the workbook counts as saved, any workbook with unsaved
            // changes is recorded for a later save and marked saved. This stops Excel from
            // prompting again before it closes.
            if (bCanXLClose && bIsThisDocWasSaved)
            {
                bool bProcessDocument = true;

                if (!Wb.Saved)
                {//BUG504815 - If we are re-saving an unsaved document, then we should not log the document for Re-Marking for Save
                    // A hash entry under the same full name means the workbook is already
                    // monitored, so it is not added a second time.
                    if (m_arMonitorMarkedSavedDocuments.Count > 0 && m_arMonitorMarkedSavedDocumentsHash.ContainsKey(GetCustomFullName(Wb)))
                    {
                        try
                        {
                            Workbook tmp = m_arMonitorMarkedSavedDocumentsHash[GetCustomFullName(Wb)] as Workbook;
                            if (tmp != null)//Wb End up as a clone object. So, ref-comparison is not feasible. 
                                bProcessDocument = false;
                            ComRelease(tmp);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, @"InternalWorkbookBeforeClose");
                            _logEvent.LogErrorEvent(ex.ToString());
                        }
                    }
                    if (bProcessDocument && !Wb.Saved)
                    {
                        //BUG504815 : 
                        try
                        {
                            // The hash is added to before the list. If Add throws on a duplicate
                            // key, the list stays unchanged, and both stay in step.
                            m_arMonitorMarkedSavedDocumentsHash.Add(GetCustomFullName(Wb), Wb);
                            m_arMonitorMarkedSavedDocuments.Add(Wb);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, @"InternalWorkbookBeforeClose");
                            _logEvent.LogErrorEvent(ex.ToString());
                        }
                    }
                    //postpone the Save to the monitor time out event so that we don't keep the user
                    //from exiting Excel and leaving their work unsaved.
                    Wb.Saved = true;
                }
                Cancel = false;
            }
            else if (bCanXLClose && !bIsThisDocWasSaved)
            {
                Cancel = false;
            }
            else if (m_arMonitorMarkedSavedDocuments.Count > 0)//-- Bug710860 --//
            {
                // When the close stays cancelled, every monitored workbook is made dirty again and
                // taken off both the list and the hash. With two entries the loop runs twice, each
                // time removing the entry at index 0.
                while (m_arMonitorMarkedSavedDocuments.Count > 0)
                {
                    try
                    {
                        //since the docs are no longer saved in WorkbookBeforeClose 
                        //(which would happen before we can canel the close) we must 
                        //manually make them dirty so we can still get into the SaveDirtyWorkbooks()
                        //workflow.
                        Workbook oDirtyWb = (Workbook)m_arMonitorMarkedSavedDocuments[0];
                        oDirtyWb.Saved = false;
                        //We should not be calling m_xApp.ActiveWorkbook.Save() which will save 
                        //the last workbook being marked saved in the MonitorMarkedSavedDocuments
                        //and will be missing the corollary m_arMonitorMarkedSavedDocuments.Remove(m_arMonitorMarkedSavedDocuments[0]);
                        //since once we turn around the away that places these documents in this list (WorkbookBeforeClose), we cancel the close.
                        m_arMonitorMarkedSavedDocumentsHash.Remove(GetCustomFullName(oDirtyWb));
                        m_arMonitorMarkedSavedDocuments.Remove(oDirtyWb);
                        ComRelease(oDirtyWb);
                    }
                    catch
                    {
                        // Clearing both collections on any error empties the list, which also
                        // guarantees the while loop ends.
                        m_arMonitorMarkedSavedDocumentsHash.Clear();
                        m_arMonitorMarkedSavedDocuments.Clear();
                    }
                }
            }
            sLogMessage = @"Excel::WorkbookBeforeClose(Procedure) - End";
            LogHelper.Debug(sLogMessage);
        }
        /// <summary>
        /// Handles the close for active mode. A new workbook that is already saved closes as saved.
        /// A new, unsaved workbook closes unsaved when the connection mode is SNAP or NONE. All
        /// other cases go to SaveDirtyWorkbooks.
        /// </summary>
        protected virtual void ActiveModeFileCloseHelper(ref bool CanExcelClose, ref bool IsWorkbookSaved, ref Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
        {
            string xlFullPath = GetCustomFullName(Wb);
            string sLogMessage;
            if (LogHelper.IsDebugEnabled)
            {
                sLogMessage = @"Excel::LegalFileCloseHelper";
                sLogMessage = sLogMessage + " - Workbook Name : " + xlFullPath;
                sLogMessage = sLogMessage + " - Is workbook saved : " + Wb.Saved;
                sLogMessage = sLogMessage + " - Is New workbook : " + IsDocumentNew(xlFullPath);
                LogHelper.Debug(sLogMessage);
            }
            if (IsDocumentNew(xlFullPath))
            {
                if (Wb.Saved)
                {
                    CanExcelClose = true;
                    IsWorkbookSaved = true;
                    return;
                }
                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.SNAP || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.NONE)
                {
                    sLogMessage = @"Excel::LegalFileCloseHelper";
                    sLogMessage = sLogMessage + @" - Locally Save the dirty workbook because weldaVo or Portable is not running";
                    LogHelper.Debug(sLogMessage);
                    CanExcelClose = true;
                    // Here only the caller's background-close flag is cleared and IsWorkbookSaved
                    // is left unchanged. The caller therefore takes its allowed-but-unsaved
                    // branch.
                    Cancel = false;
                    return;
                }
            }

            sLogMessage = @"Excel::LegalFileCloseHelper";
            sLogMessage = sLogMessage + @" - Save the dirty workbook";
            LogHelper.Debug(sLogMessage);

            SaveDirtyWorkbooks(ref CanExcelClose, ref IsWorkbookSaved, Wb, ref Cancel);
        }

        /// <summary>
        /// Asks the user whether to save an unsaved workbook and sets the close and saved flags
        /// from the answer. Add-in workbooks are treated as No without any prompt. An already saved
        /// workbook may always close.
        /// </summary>
        protected virtual void LocalSaveCurrentWorkbook(ref bool CanExcelClose, ref bool IsWorkbookSaved, ref Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            try
            {
                bool bGotoWorksite = false;
                if (!Wb.Saved)
                {
                    DialogResult response;
                    if (Wb.IsAddin)
                    {
                        response = DialogResult.No;
                    }
                    else
                    {
                        try
                        {
                            // The prompt names the file from its full path. If building the
                            // FileInfo throws, Wb.Name is used instead, and the auto-recovery
                            // notice is added when auto-recovery is on.
                            FileInfo xlFI = new FileInfo(GetCustomFullName(Wb));
                            response = _miscUtils.WantToSaveThis(xlFI.Name,
                                            IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                        }
                        catch
                        {
                            response = _miscUtils.WantToSaveThis(Wb.Name,
                                            IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                        }
                    }
                    if (response == DialogResult.Yes)
                    {
                        // After a local save both flags follow Wb.Saved. If ShowLocalSave returns
                        // false, or the answer is neither Yes nor No, the flags keep their
                        // incoming values.
                        if (_wsCmdMgr.ShowLocalSave(ref bGotoWorksite))
                        {
                            if (Wb.Saved)
                            {
                                CanExcelClose = true;
                                IsWorkbookSaved = true;
                            }
                            else
                            {
                                CanExcelClose = false;
                                IsWorkbookSaved = false;
                            }
                        }
                    }
                    else if (response == DialogResult.No) // Say no to close
                    {
                        // Marking the workbook saved on No lets Excel close it without a second
                        // save prompt, and the changes are dropped.
                        Wb.Saved = true;
                        CanExcelClose = true;
                        IsWorkbookSaved = true;
                    }
                }
                else
                {
                    CanExcelClose = true;
                    IsWorkbookSaved = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.FATALEXCEPTION, ex, string.Empty);
                // On failure the error names the workbook's full path, and the flags keep whatever
                // values had been set before the exception.
                string msg = LocalizableResources.ERROR_DOCSAVE.Replace("%1", Wb.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + System.Environment.NewLine, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }
    }
}

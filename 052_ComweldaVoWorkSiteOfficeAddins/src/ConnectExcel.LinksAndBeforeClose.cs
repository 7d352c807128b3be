/*
 * Inserts links to a managed file into the active Excel worksheet and decides whether Excel may
 * close a workbook. InsertLink, InsertHyperLink and InsertLinkAsIcon each check for a file and an
 * open workbook, then add an OLE object or hyperlink to m_xlApp.ActiveSheet, and log and show any
 * error. SetupConnection stores the application in m_xlApp and subscribes this object to Excel's
 * application events through a COM connection point; RemoveConnection undoes this by using the
 * stored cookie. InternalWorkbookBeforeClose sets Cancel with help from the close helpers, and
 * keeps a list and a name-keyed hash of workbooks it has marked as saved, so that a later
 * cancelled close can mark them as dirty again. ComRelease and RecursiveComRelease release the COM
 * wrappers that these methods get from Excel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Exception = System.Exception;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        /// <summary>
        /// Adds the file as a linked OLE object to the active sheet, then updates each OLE link
        /// source in that workbook whose name contains the file's path. It returns without any
        /// message when the file is null, when no workbook is open or when the file is not on disk.
        /// It only acts when the operation value equals the constant cast from
        /// EXCEL2007FORMATINDEX_ADDIN_97.
        /// </summary>
        internal virtual void InsertLink(IWSFile wsFile, Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            // With no open workbook there is no ActiveSheet to add the object to, so the method
            // stops here.
            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }
            // Check if the file being linked exists
            if (File.Exists(wsFile.FullName))
            {
                try
                {
                    // Any other operation value passes through the try block and does nothing.
                    if (enumAttemptFileOperation == (Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation)EXCEL2007FORMATINDEX_ADDIN_97)
                    {
                        // The check-in suppression is set only for the time Excel opens the file
                        // to create the link. The unset call runs even if AddOLEObject throws.
                        _fileUtil.SetShouldNotBeCheckedIn(wsFile.FullName);
                        Microsoft.Office.Interop.Excel.Worksheet oWorkSheet;
                        try
                        {
                            oWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)m_xlApp.ActiveSheet;
                            // Positional arguments are ClassType, Filename, Link and
                            // DisplayAsIcon. Link is true and DisplayAsIcon is false, so the
                            // object stays linked to the file and shows its content; the missing
                            // position and size arguments leave placement to Excel.
                            oWorkSheet.Shapes.AddOLEObject(missing, wsFile.FullName, true, false, missing, missing, missing, missing, missing, missing, missing);
                        }
                        finally
                        {
                            _fileUtil.UnsetShouldNotBeCheckedIn(wsFile.FullName);
                        }
                        string strToFind = string.Empty;

                        // get all links from the workbook
                        object aLinks = null;
                        // The Parent of a worksheet is its workbook, which owns the link sources.
                        Microsoft.Office.Interop.Excel.Workbook objExcelWorkbook = (Microsoft.Office.Interop.Excel.Workbook)oWorkSheet.Parent;
                        // The null check below covers a workbook that has no OLE links.
                        aLinks = objExcelWorkbook.LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlOLELinks);

                        // move through the array of links in our document, if there are any.
                        if (aLinks != null)
                        {
                            Array arrLinks = (Array)aLinks;
                            // The array Excel returns is 1-based, so the loop runs from 1 to
                            // Length; for three links it reads indices 1, 2 and 3.
                            for (int iLink = 1; iLink <= arrLinks.Length; iLink++)
                            {
                                strToFind = arrLinks.GetValue(iLink).ToString();

                                // A substring test, so any link source whose text contains the
                                // full path is updated, not only an exact match.
                                if (strToFind.IndexOf(wsFile.FullName, 0) >= 0)
                                {
                                    objExcelWorkbook.UpdateLink(strToFind, Microsoft.Office.Interop.Excel.XlLink.xlOLELinks);
                                }
                            }
                        }

                        ComRelease(oWorkSheet);
                        ComRelease(objExcelWorkbook);
                        ComRelease(aLinks);
                    }
                }
                catch (COMException comex)
                {
                    // A save that failed or was cancelled is shown as a plain warning and is not
                    // logged; every other COM error is logged and shown with its stack trace.
                    if (comex.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                    {
                        MessageBox.Show(comex.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.COM, comex, string.Empty);

                        using (new EnableThemingInScope(true))
                        {
                            // Display error info just once for debugging purpose
                            string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            // The resource text takes the file path in place of %1.
                            WSMessageBox.Show(strMsg + Environment.NewLine,
                                comex.GetType().ToString() + Environment.NewLine + comex.Message, ExceptionHelper.GetCompleteStackTrace(comex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);

                    using (new EnableThemingInScope(true))
                    {
                        // Display error info just once for debugging purpose
                        string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(strMsg + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a hyperlink to the current selection. The selection can be a cell range or,
        /// through a name lookup, a shape or chart on the active sheet. Address is always the
        /// file's ParentName. The method returns without any message for a null file, for no open
        /// workbook or for an empty ParentName, and it only acts for the XLCompatibility save-as
        /// operation value.
        /// </summary>
        internal virtual void InsertHyperLink(IWSFile wsFile, Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }
            // check if the file name is not blank
            if (wsFile.ParentName.Length > 0)
            {
                try
                {
                    // Other operation values do nothing.
                    if (enumAttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.OfficeAddIn_WSFile_SaveAs_Excel_XLCompatibility)
                    {
                        Microsoft.Office.Interop.Excel.Worksheet oWorkSheet;
                        oWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)m_xlApp.ActiveSheet;

                        // The "as" cast gives null when the selection is a chart, picture or other
                        // object rather than cells, which sends control to the shape branch.
                        var selectedRange = m_xlApp.Selection as Microsoft.Office.Interop.Excel.Range;
                        if (selectedRange != null)
                        {
                            object strFileName = wsFile.Name;
                            // Type.Missing lets Excel use its default display text when the root
                            // folder name is empty.
                            object strRootFolderDescMoniker = string.IsNullOrEmpty(wsFile.RootFolderName) ? Type.Missing : wsFile.RootFolderName;

                            // Arguments map to Anchor, Address, SubAddress, ScreenTip and
                            // TextToDisplay: the file name becomes the sub-address, the ParentName
                            // also serves as the screen tip, and the root folder name is the text
                            // shown.
                            oWorkSheet.Hyperlinks.Add(selectedRange, wsFile.ParentName, strFileName, wsFile.ParentName, strRootFolderDescMoniker);

                            //dispose off
                            ComRelease(selectedRange);
                        }
                        else//selecting a chart or object
                        {
                            object obj = m_xlApp.Selection;
                            object objName = null;
                            try
                            {
                                // The selection's type varies, so Name is read late-bound; a
                                // selection without a Name property throws, the error is ignored
                                // and objName stays null, so no hyperlink is added.
                                objName = obj.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, obj, null);
                            }
                            catch
                            {
                                // ignored
                            }

                            if (objName != null)
                            {
                                string objectName = objName.ToString();
                                Microsoft.Office.Interop.Excel.Shape shape = null;

                                // Shapes.Item throws when no shape has that name; the empty catch
                                // leaves shape null so the chart fallback can run.
                                if (!String.IsNullOrEmpty(objectName) && oWorkSheet.Shapes.Count > 0)
                                {
                                    try
                                    {
                                        shape = oWorkSheet.Shapes.Item(objectName);
                                    }
                                    catch { }

                                    if (shape == null)
                                    {
                                        Microsoft.Office.Interop.Excel.Chart activeChart = m_xlApp.ActiveChart;

                                        if (activeChart != null)
                                        {
                                            // Fallback for a selected chart: the active chart's
                                            // name is split on spaces, and its last two words are
                                            // joined to form a shape name. For example, "Sheet1
                                            // Chart 1" gives "Chart 1". Names of two words or
                                            // fewer are not tried.
                                            string[] chartInfo = activeChart.Name.Split(' ');

                                            if (chartInfo.Length > 2)
                                            {
                                                try
                                                {
                                                    shape = oWorkSheet.Shapes.Item(chartInfo[chartInfo.Length - 2] + " " + chartInfo[chartInfo.Length - 1]);
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }

                                if (shape != null)
                                {
                                    // For a shape, ParentName is the address with no sub-address,
                                    // the file name is the screen tip, and Excel keeps its default
                                    // text.
                                    oWorkSheet.Hyperlinks.Add(shape, wsFile.ParentName, missing, wsFile.Name, missing);
                                }

                                // ComRelease ignores null, so this is fine when no shape was
                                // found.
                                ComRelease(shape);
                            }

                            // objName is usually a string rather than a COM object; ComRelease
                            // swallows the exception that ReleaseComObject raises for it.
                            ComRelease(objName);
                            ComRelease(obj);
                        }
                        ComRelease(oWorkSheet);
                    }
                }
                catch (COMException comex)
                {
                    LogHelper.PublishException(ExceptionType.COM, comex, string.Empty);

                    using (new EnableThemingInScope(true))
                    {
                        // Display error info just once for debugging purpose
                        string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(strMsg + Environment.NewLine,
                            comex.GetType().ToString() + Environment.NewLine + comex.Message, ExceptionHelper.GetCompleteStackTrace(comex));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);

                    using (new EnableThemingInScope(true))
                    {
                        // Display error info just once for debugging purpose
                        string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(strMsg + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        internal virtual void EditLinks(IWSFile wsFile, Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }
            // Check if the file being linked exists
            if (File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException e)
                {
                    LogHelper.PublishException(ExceptionType.COM, e, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                    }
                }
                catch (Exception e)
                {
                    LogHelper.PublishException(ExceptionType.COM, e, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                    }
                }
            }
        }

        /// <summary>
        /// Adds the file to the active sheet as a linked OLE object shown as an icon. It asks the
        /// link helper for the icon file and index, and builds the icon label from the file's path.
        /// The same null, no-workbook and file-exists guards apply, and it only acts when the
        /// operation value equals the constant cast from EXCEL2007FORMATCOUNT.
        /// </summary>
        internal virtual void InsertLinkAsIcon(IWSFile wsFile, Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_xlApp.Workbooks.Count == 0)
            {
                return;
            }
            // Check if the file being linked exists
            if (File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == (Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation)EXCEL2007FORMATCOUNT)
                    {
                        //check if the document has an icon, if not we put in the generic icon
                        object strFullName = wsFile.FullName;
                        object linktofile = true;
                        object displayasicon = true;

                        // The link helper is a COM object that returns the icon file path and icon
                        // index for the given file through out parameters.
                        Com.Jaldenex.WorkSite.LinkHelper objLinkHelper = new Com.Jaldenex.WorkSite.LinkHelperClass();


                        string strPath;
                        int iIcon;
                        objLinkHelper.GetIconFilePath(wsFile.FullName, out strPath, out iIcon);
                        object iconfilename = strPath;
                        object iconindex = iIcon;
                        object iconlabel = null;
                        try
                        {
                            string strDocPath = wsFile.FullName;
                            // The label joins the parent folder name and the file name's text
                            // before its first underscore. For example, a path ending in
                            // \db1\12345_1.xls gives "db1,12345". A path with no backslash makes
                            // the upper bound minus one equal -1, which throws and is handled
                            // below.
                            string[] DocArray = strDocPath.Split(Convert.ToChar("\\"));
                            object fileparent = DocArray.GetValue(DocArray.GetUpperBound(0) - 1);
                            string sDocParent = (string)fileparent;
                            object file = DocArray.GetValue(DocArray.GetUpperBound(0));
                            string sDoc = (string)file;
                            string[] fileName = ((sDoc)).Split(Convert.ToChar("_"));
                            object filegetlowerbound = fileName.GetValue(fileName.GetLowerBound(0));
                            string sFirstPart = (string)filegetlowerbound;
                            iconlabel = sDocParent + "," + sFirstPart;//set label as object_id

                        }
                        catch (Exception e)
                        {
                            // After showing the error the method goes on and still inserts the
                            // object, with iconlabel left null.
                            using (new EnableThemingInScope(true))
                            {
                                // Display error info just once for debugging purpose
                                string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(strMsg + Environment.NewLine,
                                    e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                            }
                        }

                        Microsoft.Office.Interop.Excel.Worksheet oWorkSheet;
                        oWorkSheet = (Microsoft.Office.Interop.Excel.Worksheet)m_xlApp.ActiveSheet;
                        // When the helper returns no icon path, the generic packager.exe icon at
                        // index 0 is used instead.
                        if (iconfilename == null || String.IsNullOrEmpty(strPath))
                        {
                            //Add a new Link as though it were an icon with a generic icon
                            iconfilename = "packager.exe";
                            iconindex = 0;
                            // Link and DisplayAsIcon are both true here, so the file stays linked
                            // and appears as an icon with the computed label.
                            oWorkSheet.Shapes.AddOLEObject(missing, strFullName, linktofile, displayasicon, iconfilename, iconindex, iconlabel, missing, missing, missing,
                                missing);
                        }
                        else
                        {
                            //Add a new Link as though it were an icon
                            oWorkSheet.Shapes.AddOLEObject(missing, strFullName, linktofile, displayasicon, iconfilename, iconindex, iconlabel, missing, missing, missing, missing);
                        }
                        ComRelease(oWorkSheet);
                    }
                }
                catch (COMException comex)
                {
                    // The same error split as InsertLink: a failed or cancelled save shows a
                    // warning only, and other COM errors are logged and shown.
                    if (comex.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                    {
                        MessageBox.Show(comex.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        LogHelper.PublishException(ExceptionType.COM, comex, string.Empty);

                        using (new EnableThemingInScope(true))
                        {
                            // Display error info just once for debugging purpose
                            string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                            WSMessageBox.Show(strMsg + Environment.NewLine,
                                comex.GetType().ToString() + Environment.NewLine + comex.Message, ExceptionHelper.GetCompleteStackTrace(comex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);

                    using (new EnableThemingInScope(true))
                    {
                        // Display error info just once for debugging purpose
                        string strMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(strMsg + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes this object to Excel application events. A non-zero m_Cookie means it is
        /// already subscribed, so a repeat call returns early and leaves both the subscription and
        /// m_xlApp as they are. The cookie from Advise is what RemoveConnection needs for Unadvise.
        /// </summary>
        public virtual void SetupConnection(Microsoft.Office.Interop.Excel.Application app)
        {
            if (m_Cookie != 0)
                return;

            m_xlApp = app;
            // The connection point is looked up by the AppEvents interface ID, so the application
            // delivers its events to this object through that interface.
            Guid riid = typeof(Microsoft.Office.Interop.Excel.AppEvents).GUID;

            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer oCPC =
                (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)app;

            oCPC.FindConnectionPoint(ref riid, out m_oConnectionPoint);

            m_oConnectionPoint.Advise(this, out m_Cookie);
        }

        /// <summary>
        /// Unsubscribes by using the stored cookie, fully releases the connection point and sets
        /// the cookie to zero, so SetupConnection can connect again later. When not connected it
        /// does nothing.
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

        /// <summary>
        /// Decrements the runtime wrapper's reference count once. Null is skipped, and any
        /// exception, such as the ArgumentException for a non-COM argument, is swallowed, so
        /// callers can pass anything.
        /// </summary>
        internal virtual void ComRelease(object o)
        {
            try
            {
                if (o != null)
                {
                    Marshal.ReleaseComObject(o);
                }
            }
            catch { }
            finally
            {
                o = null;
            }
        }


        /// <summary>
        /// Releases the wrapper until its reference count reaches zero. For a count of 3 the calls
        /// return 2, 1 and then 0, and the loop stops. After this, any other reference to the same
        /// wrapper can no longer be used.
        /// </summary>
        internal virtual void RecursiveComRelease(object o)
        {
            try
            {
                if (o != null)
                {
                    // The loop body is empty because the release happens in the loop condition.
                    do
                    {
                    } while (Marshal.ReleaseComObject(o) > 0);
                }
            }
            catch { }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        ///     Determine if this is an embedded workbook
        /// </summary>
        /// <returns>boolean (true: if embedded workbook, false: otherwise)</returns>
        protected virtual bool IsEmbedded(ref Microsoft.Office.Interop.Excel._Workbook oWB)
        {
            try
            {
                // The checks run cheapest first. Any exception, such as a property Excel refuses
                // to give, counts as "not embedded". IsInplace is read before Name, because Name
                // is not available for an in-place workbook.
                if (oWB.IsInplace)
                {
                    return true;
                }
                String sName = oWB.Name;
                // A workbook named exactly "Object" is treated as embedded.
                if (sName == "Object")
                {
                    return true;
                }
                // Names that contain the "Workbook in" or "Chart in" patterns, or the localized
                // worksheet-in text, also count as embedded.
                if (sName.IndexOf("Workbook in") != -1 || sName.IndexOf("Chart in") != -1 || sName.IndexOf(LocalizableResources.IDS_WORKSHEETIN) != -1)	//	Localize
                {
                    return true;
                }

                // A non-null Container means the workbook is hosted by another document; it is
                // released before returning true.
                Object container = oWB.Container;
                if (container != null)
                {
                    ComRelease(container);
                    return true;
                }
            }
            catch { }
            return false;
        }

        #region Handling WorkbookBeforeClose event

        public virtual void Dispose()
        {
        }

        protected virtual void ConnectExcel_CommandButtonClick(object sender, ref Com.weldaVo.WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e)
        {
        }

        /// <summary>
        /// Decides whether Excel may close Wb by setting Cancel. Control flow: the named add-in
        /// workbook is skipped, a connection is triggered for managed or new unsaved documents, a
        /// pending withhold request is consumed, and otherwise Cancel is set to true and a
        /// mode-specific helper fills CanExcelClose and IsWorkbookSaved. Those two flags then
        /// decide whether the workbook is marked saved and tracked, closed as is, or kept open
        /// while earlier tracked workbooks are marked dirty again.
        /// </summary>
        protected virtual void InternalWorkbookBeforeClose(Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
        {
            Cancel = false;

            string sDebug = "Excel::WorkbookBeforeClose(Procedure) - Start";
            LogHelper.Debug(sDebug);

            // The comparison ignores case; this workbook returns with Cancel false and nothing
            // else runs.
            if (string.Compare(Wb.Name, "iManO2K.xla", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return;	// do not proceed with anything
            }

            // These values are gathered only when debug logging is on, because each one calls into
            // the command manager or other helpers.
            if (LogHelper.IsDebugEnabled)
            {
                sDebug = "Excel::WorkbookBeforeClose(Procedure) - Initial values";
                sDebug += " - Is workbook weldaVo like : " + _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb));
                sDebug += " - Is workbook saved : " + Wb.Saved;
                sDebug += " - Length of Workbook path : " + Wb.Path.Length;
                sDebug += " - Is document requested to withold : " + _wsCmdMgr.IsDocumentRequestedToWithhold(GetCustomFullName(Wb));
                sDebug += " - Is in Corporate mode : " + _miscUtils.IsPassiveMode();
                LogHelper.Debug(sDebug);
            }

            // Both flags are computed once here; isDocWorkSiteDocument is reused below to choose
            // the passive-mode path.
            bool isDocWorkSiteDocument = _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb));
            bool isInPassiveMode = _miscUtils.IsPassiveMode();
            // P8-2614 : Calling SnapConnect if there is an unsaved document even if there is no filechange on it.
            if (isDocWorkSiteDocument || (!isInPassiveMode && IsDocumentNew(Wb.FullName) && !Wb.Saved))
            {
                _wsCmdMgr.SnapConnect();
                if (LogHelper.IsDebugEnabled)
                {
                    sDebug = GetCustomFullName(Wb) + " is modified";
                    LogHelper.Debug(sDebug);
                }
            }

            // A withhold request is used once: it is removed and the close goes ahead without any
            // save prompts or helper calls.
            if (_wsCmdMgr.IsDocumentRequestedToWithhold(GetCustomFullName(Wb)))
            {
                if (LogHelper.IsDebugEnabled)
                {
                    sDebug = "Excel::WorkbookBeforeClose(Procedure)";
                    sDebug += " - Remove the close withhold request for the wokbook : " + GetCustomFullName(Wb);
                    LogHelper.Debug(sDebug);
                }
                _wsCmdMgr.RemoveWithholdRequestClose(GetCustomFullName(Wb));
                Cancel = false;
                return;
            }

            bool CanExcelClose = false;
            bool IsWorkbookSaved = false;
            // From here Cancel stays true unless one of the branches below sets it to false, so
            // the workbook stays open by default.
            Cancel = true;
            bool CheckIfuserHasModifyAccess = false;

            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }

            if (_miscUtils.IsPassiveMode())
            {
                if (isDocWorkSiteDocument)
                {
                    sDebug = "Excel::WorkbookBeforeClose(Procedure) - Call CorporateFileCloseHelper";
                    LogHelper.Debug(sDebug);
                    // In passive mode only managed documents go through the helper; any other
                    // workbook closes with Cancel false.
                    CorporateFileCloseHelper(ref CanExcelClose, ref IsWorkbookSaved, ref Wb, ref CheckIfuserHasModifyAccess);
                }
                else
                    Cancel = false;
            }
            else
            {
                sDebug = "Excel::WorkbookBeforeClose(Procedure) - Call LegalFileCloseHelper";
                LogHelper.Debug(sDebug);
                // In active mode every workbook goes through the helper, new or existing.
                ActiveModeFileCloseHelper(ref CanExcelClose, ref IsWorkbookSaved, ref Wb, ref CheckIfuserHasModifyAccess);
            }

            if (LogHelper.IsDebugEnabled)
            {
                sDebug = "Excel::WorkbookBeforeClose(Procedure)";
                sDebug += " - Can excel close : " + CanExcelClose;
                sDebug += " - Is workbook saved(value of isWorkbookSaved) : " + IsWorkbookSaved;
                sDebug += " - Is workbook saved(value of Workbook.Saved) : " + Wb.Saved;
                LogHelper.Debug(sDebug);
            }

            // When closing is allowed and treated as saved but Excel still sees the workbook as
            // dirty, it is marked Saved so that Excel does not prompt again. It is recorded once
            // per custom full name so that a cancelled close can undo the mark later.
            if (CanExcelClose && IsWorkbookSaved)
            {
                bool bAddToArray = true;
                if (!Wb.Saved)
                {
                    //Make sure that if we are processing similar file names then only one of them gets updated in N28C mode
                    if (m_arMonitorMarkedSavedDocuments.Count > 0)
                    {
                        // If a workbook with the same custom full name is already recorded, this
                        // one is not added, but it is still marked Saved below.
                        if (m_arMonitorMarkedSavedDocumentsHash.ContainsKey(GetCustomFullName(Wb)))
                        {
                            try
                            {
                                //Check for duplicate full names
                                Microsoft.Office.Interop.Excel.Workbook oExcelWorkbook = m_arMonitorMarkedSavedDocumentsHash[(GetCustomFullName(Wb))] as Microsoft.Office.Interop.Excel.Workbook;
                                if (oExcelWorkbook != null)
                                    bAddToArray = false;
                                ComRelease(oExcelWorkbook);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.PublishException(ExceptionType.COM, ex, "InternalWorkbookBeforeClose");
                                _logEvent.LogErrorEvent(ex.ToString());
                            }
                        }
                    }

                    // If adding to the hash or list fails, the error is logged and the workbook is
                    // still marked Saved.
                    if (bAddToArray && !Wb.Saved)
                    {
                        try
                        {
                            m_arMonitorMarkedSavedDocumentsHash.Add(GetCustomFullName(Wb), Wb);
                            m_arMonitorMarkedSavedDocuments.Add(Wb);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.PublishException(ExceptionType.COM, ex, "InternalWorkbookBeforeClose");
                            _logEvent.LogErrorEvent(ex.ToString());
                        }
                    }
                    // Setting Saved to true lets Excel close the workbook without its own save
                    // prompt.
                    Wb.Saved = true;
                }

                Cancel = false;
            }
            else if (CanExcelClose && (!IsWorkbookSaved))
            {
                // The close is allowed but not treated as saved: the workbook closes and is not
                // tracked.
                Cancel = false;
            }

            else if (m_arMonitorMarkedSavedDocuments.Count > 0)
            {
                // The close was not allowed, so each workbook marked saved earlier is set dirty
                // again and removed from both collections, taking entries from the front of the
                // list. If one entry fails, both collections are cleared, which also stops the
                // loop from retrying the same entry forever.
                while (m_arMonitorMarkedSavedDocuments.Count > 0)
                {
                    try
                    {
                        Microsoft.Office.Interop.Excel.Workbook oExcelWorkbook = (Microsoft.Office.Interop.Excel.Workbook)m_arMonitorMarkedSavedDocuments[0];
                        oExcelWorkbook.Saved = false;
                        // The hash is keyed by GetCustomFullName, so the entry is removed by the
                        // same name.
                        m_arMonitorMarkedSavedDocumentsHash.Remove(GetCustomFullName(oExcelWorkbook));
                        // The list entry is removed by reference after the hash entry is removed
                        // by name.
                        m_arMonitorMarkedSavedDocuments.Remove(oExcelWorkbook);
                        ComRelease(oExcelWorkbook);
                    }
                    catch
                    {
                        m_arMonitorMarkedSavedDocumentsHash.Clear();
                        m_arMonitorMarkedSavedDocuments.Clear();
                    }

                }
            }

            sDebug = "Excel::WorkbookBeforeClose(Procedure) - End";
            LogHelper.Debug(sDebug);
        }

        /// <summary>
        /// Called in active mode.
        /// Enforces the closing the Excel application only after saving it.
        /// </summary>
        /// <param name="CanExcelClose"></param>
        /// <param name="IsWorkbookSaved"></param>
        /// <param name="Wb"></param>
        protected virtual void ActiveModeFileCloseHelper(ref bool CanExcelClose, ref bool IsWorkbookSaved, ref Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
        {
            string sDebug;
            // The custom full name is computed once, then used both for debug output and for the
            // new-document test.
            string sCustomFullName = GetCustomFullName(Wb);

            if (LogHelper.IsDebugEnabled)
            {
                sDebug = "Excel::LegalFileCloseHelper";
                sDebug += " - Workbook Name : " + sCustomFullName;
                sDebug += " - Is workbook saved : " + Wb.Saved;
                sDebug += " - Is New workbook : " + (IsDocumentNew(sCustomFullName));
                LogHelper.Debug(sDebug);
            }

            // A new, dirty workbook closes locally without any prompt when the connection mode is
            // NO_APP_RUNNING or ERROR. In that case Cancel is set to false and CanExcelClose to
            // true, so the caller lets the close go ahead.
            if (IsDocumentNew(sCustomFullName))
            {
                // A new workbook that is already saved may close with no prompt.
                if (Wb.Saved)
                {
                    CanExcelClose = true;
                    IsWorkbookSaved = true;
                }
                else
                {
                    if ((_wsCmdMgr.GetConnectionMode() == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.NO_APP_RUNNING) ||
                        (_wsCmdMgr.GetConnectionMode() == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.ERROR))
                    {
                        sDebug = "Excel::LegalFileCloseHelper";
                        sDebug += " - Locally Save the dirty workbook because weldaVo or Portable is not running";
                        LogHelper.Debug(sDebug);

                        CanExcelClose = true;
                        Cancel = false;
                        return;
                    }
                    else
                    {
                        sDebug = "Excel::LegalFileCloseHelper";
                        sDebug += " - Locally Save the dirty workbook because weldaVo or Portable is not running";
                        LogHelper.Debug(sDebug);

                        // A new, dirty workbook while the application connection is up is passed
                        // to SaveDirtyWorkbooks, which sets the flags and Cancel.
                        SaveDirtyWorkbooks(ref CanExcelClose, ref IsWorkbookSaved, Wb, ref Cancel);
                        return;
                    }
                }
            }
            else
            {
                sDebug = "Excel::LegalFileCloseHelper";
                sDebug += " - Save the dirty workbook";
                LogHelper.Debug(sDebug);
                // An existing document always goes through SaveDirtyWorkbooks, whether or not it
                // is saved.
                SaveDirtyWorkbooks(ref CanExcelClose, ref IsWorkbookSaved, Wb, ref Cancel);
            }
        }

        /// <summary>
        /// Asks whether to save an unsaved workbook and turns the answer into the two flags. Add-in
        /// workbooks count as No without a prompt. Yes opens the local save, and the flags then
        /// follow whether Wb.Saved is true afterwards. No marks the workbook saved and sets both
        /// flags to true. Any other answer, a false return from ShowLocalSave, or an exception
        /// leaves the flags as the caller passed them.
        /// </summary>
        protected virtual void LocalSaveCurrentWorkbook(ref bool CanExcelClose, ref bool IsWorkbookSaved, ref Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            try
            {
                bool bPromptForSave = false;
                if (!Wb.Saved)
                {
                    DialogResult res;
                    if (Wb.IsAddin)
                    {
                        res = DialogResult.No;
                    }
                    else
                    {
                        try
                        {
                            // FileInfo takes just the file name from the custom full name for the
                            // prompt. If that name is not a valid path it throws, and the
                            // workbook's own Name is used instead. Extra auto-recovery text is
                            // added when auto-recovery is on.
                            FileInfo file = new FileInfo(GetCustomFullName(Wb));
                            res = _miscUtils.WantToSaveThis(file.Name,
                                IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                        }
                        catch
                        {
                            res = _miscUtils.WantToSaveThis(Wb.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                        }
                    }
                    if (res == DialogResult.Yes)
                    {
                        // bPromptForSave is passed as false.
                        if (_wsCmdMgr.ShowLocalSave(ref bPromptForSave))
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
                    else if (res == DialogResult.No)
                    {
                        // Marking the workbook Saved makes Excel discard the changes on close
                        // without asking again.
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
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
                // The error text takes the workbook's full name in place of %1, and the details
                // are logged before they are shown.
                string strErrInSaving = LocalizableResources.ERROR_DOCSAVE.Replace("%1", Wb.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrInSaving + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }
        #endregion
    }
}

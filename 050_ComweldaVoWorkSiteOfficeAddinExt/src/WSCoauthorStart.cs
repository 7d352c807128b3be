/*
 * Starts co-authoring for the document that is open in an Office host. The host first fills the
 * properties (active file, application object, cache, mode, options), then calls Execute. Execute
 * runs PreconditionCheck to resolve and vet the server document, then hands it to the Word, Excel
 * or PowerPoint routine. Each routine saves the open file to a co-authoring checkout path and
 * confirms the copy counts as co-authored; if it does not, it reopens the original and deletes the
 * copy. On success it records the new path on the document and deletes the old local file through
 * CleanupPortable. Failures inside these steps are thrown as exceptions and reported once, by
 * Execute.
 */
using System;
using System.Windows.Forms;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using Com.Jaldenex.WorkSite;
using Delegate = System.Delegate;
using Type = System.Type;
using System.IO;
using Microsoft.Office.Core;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Registered for COM under this ProgId and Guid. ClassInterfaceType.None exposes only the two
    /// implemented interfaces to COM callers, and DefaultMember makes Name the default member.
    /// </summary>
    [ComVisible(true)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorStart")]
    [Guid("7EBE0CE2-E626-4F1F-B8D0-4E44B270F7FE")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSCoauthorStart : IWSFileHandler, IWSBaseInterface
    {
        /// <summary>
        /// Set only through the WSCache property, which casts from object. PreconditionCheck
        /// refuses to run while it is null.
        /// </summary>
        private WSCache m_oWSCache;
        private int m_hParentWnd = 0;
        private IWSFile m_wsFile;
        private object m_applicationObject;
        private bool m_bEnabled = true;
        private bool m_bVisible = true;
        private bool m_bStatusChanged = false;
        /// <summary>
        /// Caption, Image and Mask return these fields, and nothing in the class assigns them, so
        /// all three stay null.
        /// </summary>
        private string m_sCaption = null;
        private string m_sImage = null;
        private string m_sMask = null;
        private bool m_bNoCmdUI = false;
        private WSOptions _wsOptions;
        private MiscUtil _miscUtil = new MiscUtil();
        /// <summary>
        /// Starts as RUN_NONE, so Enabled stays false and PreconditionCheck refuses to run until
        /// the host sets ApplicationMode to RUN_ONLINE.
        /// </summary>
        private EnumApplicationMode _appMode = EnumApplicationMode.RUN_NONE;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile;
        private string m_helpID;

        private FileUtil _fileUtil = new FileUtil();
        private LogEvent _logEvent = new LogEvent();
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        public WSCoauthorStart()
        {
            // The class does not override ToString, so Name gets the full type name, for example
            // "Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorStart".
            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_COAUTHOR_START;
            m_sScreentip = "";
            // Description and Supertip share one localized string, while Screentip is left empty.
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_COAUTHOR_START;
        }

        #region IWSAddinInterface UI

        public string Name
        {
            get { return m_sName; }
        }
        public string Caption
        {
            get { return m_sCaption; }
        }

        public bool Enabled
        {
            // Checks run from the cheapest to the most costly. The host-type test needs no file,
            // and the null check on m_wsFile must come before any FullName access. The disk and
            // document-type checks come next, and the mode check last. Only when every check
            // passes does the stored m_bEnabled flag decide the result.
            get
            {
                // Project and Visio hosts never get the command, whatever their file state.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return false;
                if (m_wsFile == null)
                    return false;
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;
                // Checked before File.Exists and IsWorkSiteDocument, so neither of them is handed
                // a null path.
                if (m_wsFile.FullName == null)
                    return false;
                if (!File.Exists(m_wsFile.FullName))
                    return false;
                if (!_fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
                    return false;
                if (_appMode != EnumApplicationMode.RUN_ONLINE)
                    return false;
                return m_bEnabled;
            }
        }
        public string Image
        {
            get { return m_sImage; }
        }
        public string Mask
        {
            get { return m_sMask; }
        }
        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        public object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }
        public bool Visible
        {
            get { return m_bVisible; }
        }

        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }

            // Also stores the value in the static MiscUtil.WSOptions. Every MiscUtil helper called
            // later therefore sees the same options as this instance.
            set
            {
                MiscUtil.WSOptions = _wsOptions = value;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        public object WSCache
        {
            get { return m_oWSCache; }
            // Any non-null value that is not a WSCache throws InvalidCastException here. A null
            // value passes through and later makes PreconditionCheck stop.
            set { m_oWSCache = (WSCache)value; }
        }

        public string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        public string HelpID
        {
            get { return m_helpID; }
            set { m_helpID = value; }
        }

        public string Label
        {
            get { return m_sLabel; }
        }
        public string Description
        {
            get { return m_sDescription; }
        }
        public string Screentip
        {
            get { return m_sScreentip; }
        }
        public string Supertip
        {
            get { return m_sSupertip; }
        }
        #endregion

        #region IWSFileHandler interface

        /// <summary>
        /// Returns true only when the host-specific routine completes. A null from
        /// PreconditionCheck means that check has already shown a message or written a debug log,
        /// so Execute returns false without a second report. Exceptions from the routines are all
        /// handled in the catch below.
        /// </summary>
        public virtual bool Execute(ref bool Cancel)
        {
            try
            {
                IManDocument oManDoc = PreconditionCheck();
                if (oManDoc == null)
                    return false;

                // Host detection goes in order: Word, then Excel, then PowerPoint. Any other host
                // throws, and the catch below reports it as a co-authoring error for this file.
                if (MiscUtil.IsValidApplication(m_applicationObject, "WORD"))
                {
                    WordCoauthorStart(oManDoc);
                }
                else if (MiscUtil.IsValidApplication(m_applicationObject, "EXCEL"))
                {
                    ExcelCoauthorStart(oManDoc);
                }
                else if (MiscUtil.IsValidApplication(m_applicationObject, "PPT"))
                {
                    PowerPointCoauthorStart(oManDoc);
                }
                else
                {
                    throw new NotImplementedException("co-authoring not implemented for this application");
                }
                // Tells the host that document state changed, so it can refresh its command UI.
                m_bStatusChanged = true;
                return true;
            }
            catch (Exception ex)
            {
                // Logs the exception and then shows one message. The message names the local file
                // and carries the exception type, message and complete stack trace. The routines'
                // own failure paths have already shown a short message before throwing
                // OperationCanceledException, so the user sees two dialogs in that case.
                LogHelper.PublishException(ExceptionType.EXT, ex);
                using (new EnableThemingInScope(true))
                    WSMessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START.Replace("%1", m_wsFile.FullName) + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return false;
        }
        public IWSFile ActiveFile
        {
            set { m_wsFile = value; }
        }

        public bool NoCmdUI
        {
            set { m_bNoCmdUI = value; }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }
        /// <summary>
        /// Returns the resolved server document, or null to stop Execute. Missing file, offline
        /// mode and already co-authored documents are shown to the user, while a missing cache,
        /// non-managed files and checkout failures are only logged. The order matters: m_wsFile
        /// must be non-null before FullName is read, and the server is contacted only after the
        /// mode check passes.
        /// </summary>
        private IManDocument PreconditionCheck()
        {
            IManDocument oManDoc = null;

            if (m_wsFile == null)
            {
                MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT,
                    LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            if (m_oWSCache == null)
            {
                LogHelper.Debug("Execute(): return false, reason: wsCache is null");
                return null;
            }
            if (!_fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
            {
                LogHelper.Debug("Execute(): return false, reason: not a worksite document");
                return null;
            }
            if (_appMode != EnumApplicationMode.RUN_ONLINE)
            {
                MessageBox.Show(LocalizableResources.IDS_SERVER_UNREACHABLE, LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                LogHelper.Debug("Execute(): return false, reason: worksite not running in online mode");
                return null;
            }
            try
            {
                LogHelper.Debug(string.Format("resolve WorkSite document object from file name {0}", m_wsFile.FullName));
                // Maps the local file path back to its server document. A result that is not an
                // IManDocument becomes null and stops here.
                oManDoc = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName) as IManDocument;
                if (oManDoc == null)
                {
                    LogHelper.Debug("Execute(): return false, reason: cannot resolve worksite document");
                    return null;
                }
                // Refreshes the document first, so the checkout and co-authoring checks below read
                // current server state and not cached state.
                oManDoc.Refresh();
                bool isMyOpenedFile = false;
                if (!_miscUtil.IsCheckedOutByMe(m_oWSCache, oManDoc, ref isMyOpenedFile))
                {
                    LogHelper.Debug("Execute(): return false, reason: document not checked out by me");
                    return null;
                }

                // A document that is already co-authored cannot be started again, so the user is
                // told and nothing is changed.
                if (MiscUtil.IsCoauthoredDocument(oManDoc))
                {
                    MessageBox.Show(LocalizableResources.IDS_DOCUMENT_COAUTHORED, LocalizableResources._WORKSITE,
                     MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EXT, ex);
                // Any failure while resolving or refreshing the document shows a generic message
                // and returns null in online mode.
                if (_appMode == EnumApplicationMode.RUN_ONLINE)
                {
                    MessageBox.Show(LocalizableResources.IDS_MSG2, LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
            }
            return oManDoc;
        }

        /// <summary>
        /// Needs the active presentation to be the very file that m_wsFile names, compared without
        /// regard to case. Otherwise it throws, and Execute reports the error.
        /// </summary>
        private void PowerPointCoauthorStart(IManDocument manDoc)
        {
            Microsoft.Office.Interop.PowerPoint.Application powerPointApp = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
            Microsoft.Office.Interop.PowerPoint.Presentation activePresentation = powerPointApp.ActivePresentation;
            if (activePresentation == null || string.Compare(activePresentation.FullName, m_wsFile.FullName, true) != 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // The helper supplies the co-authoring checkout path. An empty result, or a folder
            // that cannot be created, cancels before anything is saved.
            string checkoutPath = _miscUtil.GetCoauthorCheckoutPath(manDoc);   
            if (String.IsNullOrEmpty(checkoutPath) || !_miscUtil.EnsureFolderExistence(checkoutPath))
                throw new OperationCanceledException("failed to create co-authoring checkout path");
            // Saves the presentation to the new path. The third argument is the
            // embed-TrueType-fonts option, here set to msoTriStateMixed.
            activePresentation.SaveAs(checkoutPath, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault,
                                MsoTriState.msoTriStateMixed);
            // Closes the presentation and reopens it from the new path as an editable, windowed
            // presentation. The co-authored state is then checked on the copy that was reopened.
            activePresentation.Close();
            activePresentation = powerPointApp.Presentations.Open(checkoutPath, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoTrue);
            // If the copy does not count as co-authored, the original file is reopened and the
            // copy deleted, leaving the user where they started. For example, document number 1234
            // version 2 puts "#1234v2" in place of %1 in the error message.
            if (!MiscUtil.IsCoauthoredFile(activePresentation.FullName))
            {
                activePresentation.Close();
                activePresentation = powerPointApp.Presentations.Open(m_wsFile.FullName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                if (File.Exists(checkoutPath))
                    File.Delete(checkoutPath);
                MessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START.Replace("%1",
                   String.Format("#{0}v{1}", manDoc.Number, manDoc.Version)), LocalizableResources._WORKSITE,
                   MessageBoxButtons.OK);
                throw new OperationCanceledException("failed to upload document to OneDrive");
            }
            // On success, the server document records the new path as its checkout location. The
            // original file is no longer open, so CleanupPortable can delete it.
            manDoc.CheckoutPath = activePresentation.FullName;
            CleanupPortable();
        }
        
        /// <summary>
        /// Same flow as the PowerPoint routine, with two extra steps after success: the window
        /// caption is fixed and the original path is removed from Excel's recent files. Every Excel
        /// COM object taken here is passed to ComReleaseStatic.
        /// </summary>
        private void ExcelCoauthorStart(IManDocument manDoc)
        {
            Microsoft.Office.Interop.Excel.Application excelApp = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
            Microsoft.Office.Interop.Excel.Workbook activeWorkbook = excelApp.ActiveWorkbook;
            if (activeWorkbook == null || string.Compare(activeWorkbook.FullName, m_wsFile.FullName, true) != 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            string checkoutPath = _miscUtil.GetCoauthorCheckoutPath(manDoc);   
            if (String.IsNullOrEmpty(checkoutPath) || !_miscUtil.EnsureFolderExistence(checkoutPath))
                throw new OperationCanceledException("failed to create co-authoring checkout path");
            // Saves to the checkout path with xlNoChange access and every other argument left at
            // its default.
            activeWorkbook.SaveAs(checkoutPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            Microsoft.Office.Interop.Excel.Workbooks workbooks = excelApp.Workbooks;
            // The first check looks at the workbook straight after SaveAs. Only if that fails is
            // the workbook closed and reopened from the checkout path, so a second chance is taken
            // before the change is undone.
            if (!MiscUtil.IsCoauthoredFile(activeWorkbook.FullName))
            {
                activeWorkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                MiscUtil.ComReleaseStatic(activeWorkbook);
                activeWorkbook = workbooks.Open(checkoutPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            // Still not co-authored after the reopen. The original is restored and the copy
            // deleted, the COM objects are released before the throw, and Execute reports the
            // failure.
            if (!MiscUtil.IsCoauthoredFile(activeWorkbook.FullName)) //something failed, try reopen the original file
            {
                activeWorkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                MiscUtil.ComReleaseStatic(activeWorkbook);
                activeWorkbook = workbooks.Open(m_wsFile.FullName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                if (File.Exists(checkoutPath))
                    File.Delete(checkoutPath);
                MessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START.Replace("%1",
                   String.Format("#{0}v{1}", manDoc.Number, manDoc.Version)), LocalizableResources._WORKSITE,
                   MessageBoxButtons.OK);
                MiscUtil.ComReleaseStatic(activeWorkbook);
                MiscUtil.ComReleaseStatic(workbooks);
                throw new OperationCanceledException("failed to upload document to OneDrive");
            }
            
            Microsoft.Office.Interop.Excel.Windows wbWindows = activeWorkbook.Windows;
            
            // When the workbook has windows, the first one is renamed to the workbook's short
            // name. Excel numbers its windows from 1.
            if (wbWindows.Count > 0 || activeWorkbook.IsAddin)
            {
                Microsoft.Office.Interop.Excel.Window activeWindow = wbWindows[1]; //excel window uses 1 base
                activeWindow.Caption = activeWorkbook.Name; //by default it's using full path since we'll save to a fullpath
                MiscUtil.ComReleaseStatic(activeWindow);
                MiscUtil.ComReleaseStatic(wbWindows);
            }
            MiscUtil.ComReleaseStatic(wbWindows);
            
            // From here on the server treats the co-authored copy as the checked-out file.
            manDoc.CheckoutPath = activeWorkbook.FullName;
            //application code won't update recent file list
            foreach (Microsoft.Office.Interop.Excel.RecentFile recentFile in excelApp.RecentFiles)
            {
                // The search is case-insensitive and stops at the first entry matching the
                // original local path. Any other entries are left as they are.
                if (String.Compare(recentFile.Path, m_wsFile.FullName, true) == 0)
                {
                    recentFile.Delete();
                    break;
                }
            }
            // Cleanup runs before the workbook and Workbooks objects are released. Its file errors
            // are swallowed, so they cannot undo the successful start.
            CleanupPortable();
            MiscUtil.ComReleaseStatic(activeWorkbook);
            MiscUtil.ComReleaseStatic(workbooks);
        }

        /// <summary>
        /// Same flow as the Excel routine. Word interop takes each optional argument by ref, so
        /// every option is held in its own local object set to Missing.Value.
        /// </summary>
        private void WordCoauthorStart(IManDocument manDoc)
        {
            Microsoft.Office.Interop.Word.Application wordApp = m_applicationObject as Microsoft.Office.Interop.Word.Application;
            Microsoft.Office.Interop.Word.Document activeDocument = wordApp.ActiveDocument;
            if (activeDocument == null || string.Compare(activeDocument.FullName, m_wsFile.FullName, true) != 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            string checkoutPath = _miscUtil.GetCoauthorCheckoutPath(manDoc);   
            if (String.IsNullOrEmpty(checkoutPath) || !_miscUtil.EnsureFolderExistence(checkoutPath))
                throw new OperationCanceledException("failed to create co-authoring checkout path");

            // Only bstrPath carries a value. All the other SaveAs2 arguments are Missing.Value, so
            // Word uses its defaults for format, passwords and encoding.
            Object bstrPath = checkoutPath;
            Object varFormat = Missing.Value;
            Object varLockComments = Missing.Value;
            Object varPassword = Missing.Value;
            Object varAddToRecentFiles = Missing.Value;
            Object varWritePassword = Missing.Value;
            Object varReadOnlyRecommended = Missing.Value;
            Object varEmbedTrueTypeFonts = Missing.Value;
            Object varSaveNativePictureFormat = Missing.Value;
            Object varSaveFormsData = Missing.Value;
            Object varSaveAsAOCELetter = Missing.Value;
            Object varEncoding = Missing.Value;
            Object varInsertLineBreaks = Missing.Value;
            Object varAllowSubstitutions = Missing.Value;
            Object varLineEnding = Missing.Value;
            Object varAddBiDiMarks = Missing.Value;
            Object varCompatibilityMode = Missing.Value;
            activeDocument.SaveAs2(ref bstrPath, ref varFormat, ref varLockComments,
                                ref varPassword, ref varAddToRecentFiles, ref varWritePassword,
                                ref varReadOnlyRecommended, ref varEmbedTrueTypeFonts,
                                ref varSaveNativePictureFormat, ref varSaveFormsData,
                                ref varSaveAsAOCELetter, ref varEncoding, ref varInsertLineBreaks,
                                ref varAllowSubstitutions, ref varLineEnding, ref varAddBiDiMarks,
                                ref varCompatibilityMode);
            if (!MiscUtil.IsCoauthoredFile(activeDocument.FullName))
            {
                // Closes with three Missing arguments, which are Word's defaults. The argument
                // names do not match the positions; these locals only serve as Missing
                // placeholders.
                activeDocument.Close(ref varAddToRecentFiles, ref varWritePassword, ref varReadOnlyRecommended);
                Microsoft.Office.Interop.Word.Documents workbooks = wordApp.Documents;
                bstrPath = checkoutPath;
                // The by-ref locals may have been written by the earlier calls, so they are reset
                // to Missing here. That leaves the path as the only argument with a value in the
                // Open call below.
                varWritePassword = varAddToRecentFiles = varLockComments = varPassword = varFormat = varEncoding =
                    varSaveAsAOCELetter = varSaveFormsData = varSaveNativePictureFormat = varEmbedTrueTypeFonts = varReadOnlyRecommended =
                    varAddBiDiMarks = varLineEnding = varAllowSubstitutions = varInsertLineBreaks = Missing.Value;
                // Positional arguments: the first is the file name and the other fifteen are
                // Missing. The local names do not match Word's parameter order.
                activeDocument = workbooks.Open(ref bstrPath, ref varAddToRecentFiles, ref varLockComments, ref varPassword,
                                            ref varFormat, ref varEncoding, ref varSaveAsAOCELetter, ref varSaveFormsData,
                                            ref varSaveNativePictureFormat, ref varEmbedTrueTypeFonts, ref varReadOnlyRecommended,
                                            ref varAddBiDiMarks, ref varLineEnding, ref varAllowSubstitutions, ref varInsertLineBreaks,
                                            ref varWritePassword); //somehow it requires 16 args for Open
            }
            // Reached either after a successful reopen from the checkout path or when the copy is
            // still not co-authored. In the second case the original file is restored and the copy
            // deleted.
            if (!MiscUtil.IsCoauthoredFile(activeDocument.FullName))
            {
                activeDocument.Close(ref varLockComments, ref varPassword, ref varFormat);
                Microsoft.Office.Interop.Word.Documents workbooks = wordApp.Documents;
                // varFormat is reused here to carry the original file's path as Open's first,
                // file-name argument.
                varFormat = m_wsFile.FullName; //reopen original
                varPassword = varLockComments = Missing.Value;
                varEncoding = varSaveAsAOCELetter = varSaveFormsData = varSaveNativePictureFormat = varEmbedTrueTypeFonts
                    = varReadOnlyRecommended = varAddBiDiMarks = varLineEnding = varAllowSubstitutions = varInsertLineBreaks
                    = varWritePassword = varAddToRecentFiles = varCompatibilityMode = Missing.Value;
                activeDocument = workbooks.Open(ref varFormat, ref varPassword, ref varLockComments, ref varEncoding, ref varSaveAsAOCELetter,
                    ref varSaveFormsData, ref varSaveNativePictureFormat, ref varEmbedTrueTypeFonts, ref varReadOnlyRecommended,
                    ref varAddBiDiMarks, ref varLineEnding, ref varAllowSubstitutions, ref varInsertLineBreaks, ref varWritePassword
                    , ref varAddToRecentFiles, ref varCompatibilityMode); //somehow it requires 16 args for Open
                if (File.Exists(checkoutPath))
                    File.Delete(checkoutPath);
                MessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START.Replace("%1",
                    String.Format("#{0}v{1}", manDoc.Number, manDoc.Version)), LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK);
                throw new OperationCanceledException("failed to upload document to OneDrive");
            }
            // Records the new path for the server document. Then the original path is removed from
            // Word's recent files, by a case-insensitive match that stops at the first hit.
            manDoc.CheckoutPath = activeDocument.FullName;

            //application code won't update recent file list
            foreach (Microsoft.Office.Interop.Word.RecentFile recentFile in wordApp.RecentFiles)
            {
                if (String.Compare(recentFile.Path, m_wsFile.FullName, true) == 0)
                {
                    recentFile.Delete();
                    break;
                }
            }
            CleanupPortable();
        }

        /// <summary>
        /// Deletes the original local file and its sibling file with the .prf extension. For
        /// example, "C:\docs\a.docx" also removes "C:\docs\a.prf". The read-only flag is cleared
        /// first, because FileInfo.Delete fails on read-only files.
        /// </summary>
        private void CleanupPortable()
        {
            try
            {
                FileInfo f = new FileInfo(m_wsFile.FullName);
                if (f.Exists)
                {
                    f.IsReadOnly = false;
                    f.Delete();
                }
                f = new FileInfo(Path.ChangeExtension(m_wsFile.FullName, ".prf"));
                if (f.Exists)
                {
                    f.IsReadOnly = false;
                    f.Delete();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}

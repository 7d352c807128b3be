/*
 * Connects a Visio application to the WorkSite add-in and serves the add-in's document requests
 * against that application. SetupConnection stores the Application and subscribes this object to
 * its event connection point, and RemoveConnection or Dispose undoes the subscription. Each event
 * handler wraps its work in an EnterOfficeEventHandling / LeaveOfficeEventHandling pair on the
 * command manager. The remaining methods open, save, copy, locate and inspect Visio documents
 * through m_visioApp. The save-format constants tie a dialog filter index to a file extension, and
 * GetVisioDocumentSaveTypes and GetVisioFileExtension both depend on that shared index order.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using Com.weldaVo.WorkSiteLib;

using Com.weldaVo.WorkSiteAddinInterfaces;

using Microsoft.Win32;
using Microsoft.Office.Interop.Visio;
using Microsoft.Office.Core;
using VisVerbs = Microsoft.Office.Interop.Visio.VisVerbs;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
	[Serializable]
    public partial class ConnectVisio
    {
        // Visio object declarations
        private Microsoft.Office.Interop.Visio.Application m_visioApp;

        /// <summary>
        /// Command manager that the event handlers and open/close operations call into;
        /// OnDisconnection sets it to null.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        /// <summary>
        /// Helper used to test whether a path is a WorkSite document and whether a file carries the
        /// read-only attribute.
        /// </summary>
        private FileUtil _fileUtil;
        private LogEvent _logEvent;

        // Events connection point
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
        /// <summary>
        /// Cookie returned by Advise; zero means no event subscription is active, and both
        /// SetupConnection and RemoveConnection test it before acting.
        /// </summary>
        private int m_Cookie = 0;

        const double OFFICE2007VERSION = 12.0;
        /// <summary>
        /// Size of the parallel filter and extension arrays built in GetVisioDocumentSaveTypes; it
        /// must equal the number of save-format index constants below (0 through 9).
        /// </summary>
        const int VISIO2013FORMATCOUNT = 10;

        /// <summary>
        /// These indexes are positions in both the dialog filter array and the extension array, and
        /// they are also the cases of GetVisioFileExtension; reordering one without the others
        /// pairs a description with the wrong extension.
        /// </summary>
        const int VISIO2013SAVEFORMATINDEX_DRAWING = 0;
        const int VISIO2013SAVEFORMATINDEX_STENCIL = 1;
        const int VISIO2013SAVEFORMATINDEX_TEMPLATE = 2;

        const int VISIO2013SAVEFORMATINDEX_MACROENABLEDDRAWING = 3;
        const int VISIO2013SAVEFORMATINDEX_MACROENABLEDSTENCIL = 4;
        const int VISIO2013SAVEFORMATINDEX_MACROENABLEDTEMPLATE = 5;

        const int VISIO2013SAVEFORMATINDEX_20032010DRAWING = 6;
        const int VISIO2013SAVEFORMATINDEX_2010WEBDRAWING = 7;
        const int VISIO2013SAVEFORMATINDEX_20032010STENCIL = 8;
        const int VISIO2013SAVEFORMATINDEX_20032010TEMPLATE = 9;


        /// <summary>
        /// Extensions are stored without the leading dot; callers add "." when building a file name
        /// or comparing with Path.GetExtension.
        /// </summary>
        const string VISIO2013EXTENSION_DRAWING = "vsdx";
        const string VISIO2013EXTENSION_STENCIL = "vssx";
        const string VISIO2013EXTENSION_TEMPLATE = "vstx";

        const string VISIO2013EXTENSION_MACROENABLEDDRAWING = "vsdm";
        const string VISIO2013EXTENSION_MACROENABLEDSTENCIL = "vssm";
        const string VISIO2013EXTENSION_MACROENABLEDTEMPLATE = "vstm";

        const string VISIO2013EXTENSION_20032010DRAWING = "vsd";
        const string VISIO2013EXTENSION_2010WEBDRAWING = "vdw";
        const string VISIO2013EXTENSION_20032010STENCIL = "vss";
        const string VISIO2013EXTENSION_20032010TEMPLATE = "vst";

        /// <summary>
        /// Refreshes the WorkSite UI after Visio reports a new document, inside the
        /// office-event-handling bracket so the command manager knows the call comes from a Visio
        /// event.
        /// </summary>
        protected virtual void OnDocumentCreated(Microsoft.Office.Interop.Visio.Document doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            _wsCmdMgr.OnStartUpdateUI();
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Same UI refresh as OnDocumentCreated, run when Visio reports that a document was opened.
        /// </summary>
        protected virtual void OnDocumentOpened(Microsoft.Office.Interop.Visio.Document doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            _wsCmdMgr.OnStartUpdateUI();
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Same UI refresh, run when Visio reports a change to a document.
        /// </summary>
        protected virtual void OnDocumentChanged(Microsoft.Office.Interop.Visio.Document doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            _wsCmdMgr.OnStartUpdateUI();
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Before Visio closes a WorkSite document, tells the command manager to close it on the
        /// WorkSite side, then refreshes the UI; documents outside WorkSite only get the UI
        /// refresh.
        /// </summary>
        protected virtual void OnBeforeDocumentClose(Microsoft.Office.Interop.Visio.Document doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            try
            {
                if (doc != null && _fileUtil.IsWorkSiteDocument(doc.FullName))
                {
                    // The switch manager stays suspended while the close request runs, and the
                    // inner catch lets the Resume call below always run even when SnapConnect or
                    // RequestClose throws.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();

                    try
                    {
                        _wsCmdMgr.SnapConnect();
                        // Visio reports ReadOnly as a number, so any nonzero value is passed as
                        // true.
                        _wsCmdMgr.RequestClose(doc.FullName, doc.ReadOnly != 0, false, false, false);
                    }
                    catch { }

                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                }
                _wsCmdMgr.OnStartUpdateUI();
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }

        }
        /// <summary>
        /// Handler for WorkSite command button clicks; its only Visio action is turning screen
        /// updating back on.
        /// </summary>
        protected virtual void ConnectVisio_CommandButtonClick(object sender, ref WorkSiteCommandExecuteCallback e)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            if(m_visioApp != null)
                m_visioApp.ScreenUpdating = 1; //this is done to fix wrong screen refresh from Visio 2013

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Saves the active document and returns a status: 1 when no document is open or the save
        /// leaves it marked as saved, 0 when the document has never been saved to a path or is
        /// read-only, and -1 when an exception occurs or Saved is still false after Save.
        /// </summary>
        internal virtual int EnableSaveActiveDocument()
        {
            try
            {
                if (m_visioApp.Documents.Count == 0)
                {
                    return 1;
                }

                Microsoft.Office.Interop.Visio.Document doc = m_visioApp.ActiveDocument;

                // An empty Path means the document has no file location yet, so Save cannot write
                // it without asking for a name.
                if (doc.Path == "" )
                {
				    return 0;
                }

                if( doc.ReadOnly != 0)
                {
                    return 0;
                }

                doc.Save();
                if (doc.Saved)
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return -1;
        }

        /// <summary>
        /// Decides whether a file should count as read-only: the file-system attribute is checked
        /// first, then the ReadOnly flag of the matching open Visio document. A file that is not
        /// open in Visio and lacks the attribute counts as writable.
        /// </summary>
        internal virtual bool FileReadOnly(string filePathToCheck)
        {
            // Starts as true, so an exception thrown by the attribute check leaves the result
            // read-only.
            bool bReadOnly = true;
            try
            {
                // First check the file's file system attribute, the readonly flag set on the file
                //
                if (_fileUtil.IsReadOnly(filePathToCheck))
                {
                    bReadOnly = true;
                }
                else
                {
                    // Get the Document object
                    Microsoft.Office.Interop.Visio.Document docs = null;
                    try
                    {
                        // Indexing Documents by a name that is not open throws; the catch turns
                        // that into null so the file is treated as not open.
                        docs = m_visioApp.Documents[filePathToCheck];
                    }
                    catch
                    {
                        docs = null;
                    }

                    if (docs != null)
                    {
                        bReadOnly = (docs.ReadOnly != 0);
                    }
                    else
                    {
                        bReadOnly = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return bReadOnly;
        }

        /// <summary>
        /// Open file(s).
        /// </summary>
        internal virtual void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            // check file(s)
            //
            if (saFiles == null || saFiles.Count == 0)
            {
                return;
            }

            string strFile = null;

            try
            {
                // The base open flags 12 are combined with 2 for read-only or 32 for read-write,
                // giving 14 or 44 for OpenEx.
                short iOpenOption = 12;

                // The read-only choice comes from the first file alone and is applied to every
                // file in the list; EXTERNAL opens are always read-only.
                if (wsOpenType == EnumFileOpenType.EXTERNAL ||_fileUtil.IsReadOnly(saFiles.ItemByIndex(0).FullName))
                {
                    iOpenOption = (short)(iOpenOption + 2);	// Open in readonly
                }
                else
                {
                    iOpenOption = (short)(iOpenOption + 32);	// Open in readwrite

                }

                // Loop through Open Dialog selected files if multiselect.
                //
                for (int i = 0; i < saFiles.Count; i++)
                {
                    strFile = saFiles.ItemByIndex(i).FullName;

                    object objRO = false;
                    bool bCancel = false;
                    // Both extensibility events share bCancel, so a handler of either can stop
                    // this file; a cancelled file is skipped and the loop moves on to the next
                    // one.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen(strFile, ref bCancel);
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2(strFile, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bCancel);
                    if (!bCancel)
                    {
                        Microsoft.Office.Interop.Visio.Document doc = m_visioApp.Documents.OpenEx(strFile, iOpenOption);
                        if (doc == null)
                        {
                            // A null result from OpenEx stops the loop, leaving the remaining
                            // files unopened.
                            break;
                        }
                    }
                }
            }
            catch (Exception localException1)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.GENERAL, localException1);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(localException1.GetType().ToString(), localException1.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(localException1));
                }

                // Clean up the release document
                //
                if (System.IO.File.Exists(strFile) && wsOpenType != EnumFileOpenType.EXTERNAL && _fileUtil.IsWorkSiteDocument(strFile))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(strFile.ToString());
                }
            }
        }

        /// <summary>
        /// Drops the references to the helpers and the Visio application; the event subscription is
        /// removed separately by RemoveConnection.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            _wsCmdMgr = null;
            _fileUtil = null;
            _logEvent = null;

            m_visioApp = null;
        }

        /// <summary>
        /// Returns the active Visio document as an object, or null when there is no application, no
        /// open document, or reading it throws.
        /// </summary>
        internal virtual object GetActiveDocument
        {
            get
            {
                if (m_visioApp == null)
                {
                    return null;
                }

                try
                {
                    if (m_visioApp.Documents.Count == 0)
                    {
                        return null;
                    }

                    return m_visioApp.ActiveDocument;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Copies the document's file on disk to newFileName, overwriting an existing target.
        /// Because the copy reads the saved file, unsaved changes are offered a save first: Yes
        /// saves then copies, No copies the last saved version, and Cancel returns false without
        /// copying.
        /// </summary>
        internal virtual bool SaveDocumentCopyAs(object objDocument, string newFileName)
        {
            bool result = false;
            try
            {
                // Get the document
                Microsoft.Office.Interop.Visio.Document doc = objDocument as Microsoft.Office.Interop.Visio.Document;
                if (doc == null)
                {
                    // A non-Document argument becomes an exception so the general handler below
                    // logs and shows it, and the method returns false.
                    throw new ArgumentNullException();
                }
                bool toExecute = false;
                if (!(doc.Saved))
                {
                    System.Windows.Forms.DialogResult res = MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VISIO_COPY_CANCEL_MESSAGE.Replace("\\n", Environment.NewLine), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        doc.Save();
                        toExecute = true;
                    }
                    else if (res == DialogResult.No)
                    {
                        toExecute = true;
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        toExecute = false;
                    }
                }
                else
                {
                    toExecute = true;
                }
                if (toExecute == true)
                {
                    System.IO.File.Copy(doc.FullName, newFileName,true);
                    result = true;
                }
            }
            catch (System.Runtime.InteropServices.COMException exc)
            {
                weldaVo.WorkSiteLib.LogHelper.PublishException(ExceptionType.WORKSITE, exc, "SaveDocumentAsCopy");
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(exc.Message, exc.GetType() + Environment.NewLine + exc.Message, "SaveDocumentAsCopy");
                }
            }
            catch (Exception xc)
            {
                weldaVo.WorkSiteLib.LogHelper.PublishException(ExceptionType.WORKSITE, xc, "SaveDocumentAsCopy");
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(xc.GetType() + Environment.NewLine + xc.Message, "SaveDocumentAsCopy");
                }
            }
            return result;
        }

        internal virtual void OnBeginShutdown()
        {
        }

        /// <summary>
        /// Pulls the extension out of a filter description by taking the text between the first
        /// "(*" and the last ")", in lower case. For "Drawing (*.vsdx)", start points at the dot
        /// and end at the closing parenthesis, giving ".vsdx" with its dot.
        /// </summary>
        private string GetExtensionFromResource(string desc)
        {
            string strExtension = String.Empty;

            if (!String.IsNullOrEmpty(desc))
            {
                // Get everything after the (*
                int start = desc.IndexOf("(*") + 2;

                // Get everything before the )
                int end = desc.LastIndexOf(")");

                // A missing "(*" makes start equal 1 (-1 + 2), so start > 1 rejects it; start <
                // end rejects descriptions where the ")" comes before the "(*".
                if(start > 1 && end > -1 && start < end)
                    strExtension = desc.ToLower().Substring(start, end - start);
            }

            return strExtension;
        }

        /// <summary>
        /// Builds the save dialog filter descriptions and, through the extensions ref, the matching
        /// extension list, both indexed by the save-format constants. It also sets
        /// lSaveAsTypesIndex to the entry whose description extension matches the file's current
        /// extension, and always sets bEnableSaveAsType to true.
        /// </summary>
        internal virtual string[] GetVisioDocumentSaveTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            
            bEnableSaveAsType = true;
            string[] aDialogFilter = new string[VISIO2013FORMATCOUNT];
            aDialogFilter[VISIO2013SAVEFORMATINDEX_DRAWING] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_DRAWING;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_STENCIL] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_STENCIL;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_TEMPLATE] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_TEMPLATE;

            aDialogFilter[VISIO2013SAVEFORMATINDEX_MACROENABLEDDRAWING] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_MACROENABLEDDRAWING;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_MACROENABLEDSTENCIL] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_MACROENABLEDSTENCIL;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_MACROENABLEDTEMPLATE] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_MACROENABLEDTEMPLATE;

            aDialogFilter[VISIO2013SAVEFORMATINDEX_20032010DRAWING] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_20032010DRAWING;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_2010WEBDRAWING] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_2010WEBDRAWING;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_20032010STENCIL] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_20032010STENCIL;
            aDialogFilter[VISIO2013SAVEFORMATINDEX_20032010TEMPLATE] = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_20032010TEMPLATE;

            //Calculate the extension list
            extensions = new string[VISIO2013FORMATCOUNT];
            extensions[VISIO2013SAVEFORMATINDEX_DRAWING] = VISIO2013EXTENSION_DRAWING;
            extensions[VISIO2013SAVEFORMATINDEX_STENCIL] = VISIO2013EXTENSION_STENCIL;
            extensions[VISIO2013SAVEFORMATINDEX_TEMPLATE] = VISIO2013EXTENSION_TEMPLATE;

            extensions[VISIO2013SAVEFORMATINDEX_MACROENABLEDDRAWING] = VISIO2013EXTENSION_MACROENABLEDDRAWING;
            extensions[VISIO2013SAVEFORMATINDEX_MACROENABLEDSTENCIL] = VISIO2013EXTENSION_MACROENABLEDSTENCIL;
            extensions[VISIO2013SAVEFORMATINDEX_MACROENABLEDTEMPLATE] = VISIO2013EXTENSION_MACROENABLEDTEMPLATE;

            extensions[VISIO2013SAVEFORMATINDEX_20032010DRAWING] = VISIO2013EXTENSION_20032010DRAWING;
            extensions[VISIO2013SAVEFORMATINDEX_2010WEBDRAWING] = VISIO2013EXTENSION_2010WEBDRAWING;
            extensions[VISIO2013SAVEFORMATINDEX_20032010STENCIL] = VISIO2013EXTENSION_20032010STENCIL;
            extensions[VISIO2013SAVEFORMATINDEX_20032010TEMPLATE] = VISIO2013EXTENSION_20032010TEMPLATE;

            // A negative incoming index defaults to the current drawing format; an index of zero
            // or more is kept unless the file's extension matches a description below.
            if (lSaveAsTypesIndex < 0)
            {
                lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_DRAWING;
            }

            string tmpFileFullName = FileFullName;

            // lExt > 0 skips names with no dot and names whose only dot is the first character.
            int lExt = tmpFileFullName.LastIndexOf(".");
            if (lExt > 0)
            {
                // strExt keeps its leading dot, for example ".vsd", matching the dotted form
                // GetExtensionFromResource returns.
                string strExt = tmpFileFullName.Substring(lExt).ToLower();
                if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_DRAWING) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_DRAWING;
                }
                // This chain starts with a new if rather than else if, so the drawing match above
                // is a separate test from the stencil-to-template chain; a file matching none of
                // them keeps the earlier index.
                if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_STENCIL) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_STENCIL;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_TEMPLATE) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_TEMPLATE;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_MACROENABLEDDRAWING) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_MACROENABLEDDRAWING;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_MACROENABLEDSTENCIL) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_MACROENABLEDSTENCIL;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_MACROENABLEDTEMPLATE) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_MACROENABLEDTEMPLATE;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_20032010DRAWING) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_20032010DRAWING;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_2010WEBDRAWING) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_2010WEBDRAWING;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_20032010STENCIL) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_20032010STENCIL;
                }
                else if (GetExtensionFromResource(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.VS_20032010TEMPLATE) == strExt)
                {
                    lSaveAsTypesIndex = VISIO2013SAVEFORMATINDEX_20032010TEMPLATE;
                }
            }

            return aDialogFilter;
        }

        /// <summary>
        /// Save format numbers are the same as the filter indexes, so the index is returned
        /// unchanged and fileType is not used.
        /// </summary>
        internal virtual int GetVisioFileSaveFormat(int lSaveAsTypesIndex, string fileType)
        {
            return lSaveAsTypesIndex;
        }

        /// <summary>
        /// Returns the number of open Visio documents; when none are open it returns 0 and, if a
        /// message is given, shows it with "%1" replaced by the localized document word.
        /// </summary>
        internal virtual int GetVisioDocumentCount(string NoDocumentOpenedMeg)
        {
            if (m_visioApp.Documents.Count > 0)
            {
                return m_visioApp.Documents.Count;
            }
            else if (NoDocumentOpenedMeg != null && NoDocumentOpenedMeg.Length > 0)
            {
                MessageBox.Show(NoDocumentOpenedMeg.Replace("%1", Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_DOCUMENT), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return 0;
        }
        /// <summary>
        /// Subscribes this object as the event sink on the connection point found for the given
        /// GUID; the m_Cookie check keeps a second call from advising twice or replacing m_visioApp
        /// while a subscription is active.
        /// </summary>
        public virtual void SetupConnection(Microsoft.Office.Interop.Visio.Application app)
        {   
            if (m_Cookie == 0)
            {
                m_visioApp = app;
                Guid GUID = new Guid("{000D0B00-0000-0000-C000-000000000046}");
                System.Runtime.InteropServices.ComTypes.IConnectionPointContainer container = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_visioApp;
                container.FindConnectionPoint(ref GUID, out m_oConnectionPoint);
                m_oConnectionPoint.Advise(this, out m_Cookie);
            }
        }

        /// <summary>
        /// Unadvises with the stored cookie and resets it to zero so SetupConnection can subscribe
        /// again later; it does nothing when no subscription is active.
        /// </summary>
        public virtual void RemoveConnection()
        {
            if (m_Cookie != 0)
            {
                m_oConnectionPoint.Unadvise(m_Cookie);
                m_oConnectionPoint = null;
                m_Cookie = 0;
            }
        }

        public virtual void Dispose() 
        {
            RemoveConnection();
        }
        /// <summary>
        /// Reports whether the active document is hosted inside another container; a hidden Visio
        /// instance or one with no documents gives false without looking at any document.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            if (!m_visioApp.Visible)
            {
                return false;
            }
            if (m_visioApp.Documents.Count == 0)
            {
                return false;
            }
            try
            {
                return this.IsOperatingInsideOtherContainer(m_visioApp.ActiveDocument);
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// A null Doc means the active document is used. A non-null Container on the document gives
        /// true, and any COM failure while reading it gives false.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer(Microsoft.Office.Interop.Visio.Document Doc)
        {
            if (Doc == null && (m_visioApp.Documents.Count == 0))
            {
                return false;
            }
            try
            {
                if (Doc == null)
                {
                    Doc = m_visioApp.ActiveDocument;
                }

                if (Doc.Container != null)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Imports the file onto the active page, only for the INSERT_PICTURE operation, and only
        /// when a document is open and the file exists on disk.
        /// </summary>
        internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            Microsoft.Office.Interop.Visio.Shape objPicture = null;
            if (wsFile == null)
            {
                return;
            }
            if (m_visioApp.Documents.Count == 0)
            {
                return;
            }
            try
            {
                if (System.IO.File.Exists(wsFile.FullName))
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.INSERT_PICTURE)
                    {
                        objPicture = m_visioApp.ActivePage.Import(wsFile.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                weldaVo.WorkSiteLib.LogHelper.PublishException(ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Saves the active document under NewFileName with the given SaveAsEx flags. A name
        /// without an extension gets the one for fileFormat, for example "C:\plans\site" with
        /// format 0 becomes "C:\plans\site.vsdx"; a format outside 0 to 9 throws inside
        /// GetVisioFileExtension and ends as a shown error and a false result.
        /// </summary>
        public virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, short flag)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(NewFileName)))
                {
                    NewFileName = NewFileName + "." + GetVisioFileExtension(fileFormat);
                }
                m_visioApp.ActiveDocument.SaveAsEx(NewFileName, flag);
                result = true;
            }
            catch (Exception ex)
            {
                weldaVo.WorkSiteLib.LogHelper.PublishException(ExceptionType.OFFICE, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the active document in oFile and its full name in strFileName; strFileName is
        /// cleared first so it ends empty when there is no active document.
        /// </summary>
        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            strFileName = "";
            oFile = m_visioApp.ActiveDocument;
            if (oFile != null)
            {
                strFileName = m_visioApp.ActiveDocument.FullName;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for anything that is not a Visio Document; no
        /// conversion is attempted.
        /// </summary>
        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            Microsoft.Office.Interop.Visio.Document objDocActive = (Microsoft.Office.Interop.Visio.Document)doc;
            return objDocActive.FullName;
        }

        /// <summary>
        /// Returns the full name of the first open document that the file helper reports as a
        /// WorkSite document, or null when none is found or the search throws.
        /// </summary>
        internal virtual string GetFirstOpenWorkSiteDocumentName()
        {
            try
            {
                if (m_visioApp.Documents.Count > 0)
                {
                    // Visio's Documents collection is indexed from 1, so the loop runs from 1 to
                    // Count inclusive.
                    for (int index = 1; index <= m_visioApp.Documents.Count; index++)
                    {
                        object objIndex = index;
                        Microsoft.Office.Interop.Visio.Document objDocument = m_visioApp.Documents[objIndex];
                        if (_fileUtil.IsWorkSiteDocument(objDocument.FullName))
                        {
                            return objDocument.FullName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return null;
        }
        /// <summary>
        /// Derives a description from the active document's name by dropping the last extension, so
        /// "Site.Plan.vsdx" gives "Site.Plan". A name whose only dot is at position 0 is kept
        /// whole; no active document gives an empty string.
        /// </summary>
        internal virtual string GetActiveDocumentDefaultDescription()
        {
            string name = null;
            try
            {
                Microsoft.Office.Interop.Visio.Document doc = (Microsoft.Office.Interop.Visio.Document)this.GetActiveDocument;
                if (doc == null)
                {
                    return string.Empty;
                }
                name = doc.Name;
                int pt = name.LastIndexOf(".");
                if (pt > 0)
                {
                    name = name.Substring(0, pt);
                }
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return name;
        }

        /// <summary>
        /// Saving is allowed only when at least one document is open; promptEnableEditing is not
        /// used, and the no-document message comes from GetVisioDocumentCount.
        /// </summary>
        internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            if (this.GetVisioDocumentCount(msgNoDocumentOpened) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the given document, or the active one when objDocument is not a Document. A target
        /// name equal to the current full name, compared ignoring case, is a plain Save; any other
        /// name goes through SaveAsEx, with the fileFormat extension added when the name has none.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, short flag)
        {
            bool result = false;
            try
            {
                //Get the document
                Microsoft.Office.Interop.Visio.Document doc = objDocument as Microsoft.Office.Interop.Visio.Document;
                if (doc == null)
                    doc = m_visioApp.ActiveDocument;

                //if no change to filename and directory, then just save the file
                if (String.Compare(doc.FullName, NewFileName, true) == 0)
                {
                    doc.Save();
                }
                else
                {
                    if (string.IsNullOrEmpty(System.IO.Path.GetExtension(NewFileName)))
                    {
                        NewFileName = NewFileName + "." + GetVisioFileExtension(fileFormat);
                    }
                    doc.SaveAsEx(NewFileName, flag);
                }
                result = true;
            }
            catch (Exception ex)
            {
                weldaVo.WorkSiteLib.LogHelper.PublishException(ExceptionType.GENERAL, ex);
                using (new EnableThemingInScope(true))
                {
                    // The error text names the target file by replacing "%1" in the localized
                    // save-as message with NewFileName.
                    string Msg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(Msg, ex.GetType().ToString() + Environment.NewLine + ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 1 when the given object is Visio's active document, 0 when it is another
        /// document, and -1 when it is not a Document or reading ActiveDocument throws.
        /// </summary>
        internal virtual int IsActiveDocument(object objDocument)
        {
            int retValue = -1;
            Microsoft.Office.Interop.Visio.Document objDoc = objDocument as Microsoft.Office.Interop.Visio.Document;
            if (objDoc != null)
            {
                try
                {
                    // Both sides are cast to object, so this compares the two references, not
                    // document contents.
                    if ((object)m_visioApp.ActiveDocument == (object)objDoc)
                    {
                        retValue = 1;
                    }
                    else
                    {
                        retValue = 0;
                    }
                }
                catch
                {
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns true when no document is open or the active document's extension is .vsdx in any
        /// case; every other extension, including the macro-enabled ones, gives false, as does a
        /// failure reading the name.
        /// </summary>
        internal virtual bool IsActiveDocumentIn2007Format()
        {
            if (m_visioApp.Documents.Count == 0)
            {
                return true;
            }
            try
            {
                string extStr = System.IO.Path.GetExtension(m_visioApp.ActiveDocument.FullName);
                if (string.Equals(extStr, "." + VISIO2013EXTENSION_DRAWING, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }
            return false;
        }
        
        /// <summary>
        /// Finds an open document whose full name equals fileName ignoring case; an empty name, no
        /// match, or an exception while walking the collection gives null.
        /// </summary>
        internal virtual object GetOfficeObjectByFileName(string fileName)
        {
            Microsoft.Office.Interop.Visio.Document doc = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    foreach (Microsoft.Office.Interop.Visio.Document document in m_visioApp.Documents)
                    {
                        if (string.Compare(document.FullName, fileName, true) == 0)
                        {
                            doc = document;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Debug("Maybe no active document or it is closed already. Noramlly you can ignore this error", e);
                }
            }

            return doc;
        }

        /// <summary>
        /// Maps a save-format index to its extension without the dot, for example 3 gives "vsdm";
        /// any index outside 0 to 9 throws ArgumentOutOfRangeException.
        /// </summary>
        internal virtual string GetVisioFileExtension(int index)
        {
            string result = "";
            switch (index)
            {
                case VISIO2013SAVEFORMATINDEX_DRAWING: result = VISIO2013EXTENSION_DRAWING;
                    break;
                case VISIO2013SAVEFORMATINDEX_STENCIL: result = VISIO2013EXTENSION_STENCIL;
                    break;
                case VISIO2013SAVEFORMATINDEX_TEMPLATE: result = VISIO2013EXTENSION_TEMPLATE;
                    break;
                case VISIO2013SAVEFORMATINDEX_MACROENABLEDDRAWING: result = VISIO2013EXTENSION_MACROENABLEDDRAWING;
                    break;
                case VISIO2013SAVEFORMATINDEX_MACROENABLEDSTENCIL: result = VISIO2013EXTENSION_MACROENABLEDSTENCIL;
                    break;
                case VISIO2013SAVEFORMATINDEX_MACROENABLEDTEMPLATE: result = VISIO2013EXTENSION_MACROENABLEDTEMPLATE;
                    break;  
                case VISIO2013SAVEFORMATINDEX_20032010DRAWING: result = VISIO2013EXTENSION_20032010DRAWING;
                    break;
                case VISIO2013SAVEFORMATINDEX_2010WEBDRAWING: result = VISIO2013EXTENSION_2010WEBDRAWING;
                    break;
                case VISIO2013SAVEFORMATINDEX_20032010STENCIL: result = VISIO2013EXTENSION_20032010STENCIL;
                    break;
                case VISIO2013SAVEFORMATINDEX_20032010TEMPLATE: result = VISIO2013EXTENSION_20032010TEMPLATE;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(String.Format("index out of range: {0}", index));
            }
            return result;
        }

        /// <summary>
        /// Retrieves Visio's Default Save As File Format overriding WorkSite behavior 
        /// </summary>
        /// <returns></returns>
        public int GetVisioDefaultSaveAsFileFormat()
        {
            //Add default Save As format for Visio 2013
            //NOTE: For Visio 2013, the VisDefaultSaveFormats.visDefaultSavePreviousBinary value controls whether Visio
            // should use pre-Visio 2013 file (*.vsd|*.vdw|*.vss|*.vst) extensions or not when using Visio's UI
            // to execute a Save As operation.  However, WorkSite bypasses the Save As UI and calls methods in the Visio 
            // object model to complete the operation.  As a result, WorkSite ignores the Visio setting; therefore, 
            // WorkSite users need to specifically indicate they want pre-Visio 2013 file (*.vsd|*.vdw|*.vss|*.vst) extensions
            // for files read from a WorkSite datasource, otherwise the files keep the original pre-Visio 2013 format
            // but is assigned a Visio 2013 extension such as a *.vsdx.  Even VW reports that the file is corrupt,
            // since it stores extensions based on the true file format not the file's extension.

            if (m_visioApp != null && m_visioApp.Documents.Count > 0)
            {
                // Only the previous-binary setting changes the result, to the index of the
                // 2003-2010 drawing format (6); any other setting, or no open document, gives -1.
                if (m_visioApp.Settings.DefaultSaveFormat == VisDefaultSaveFormats.visDefaultSavePreviousBinary)
                    return VISIO2013SAVEFORMATINDEX_20032010DRAWING;
            }

            return -1;
        }


    }
}

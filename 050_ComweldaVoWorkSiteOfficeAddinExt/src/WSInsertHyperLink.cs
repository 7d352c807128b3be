/*
 * Implements a COM-visible command that lets the user pick a WorkSite document and turns it into a
 * hyperlink entry for the host Office application. The host first sets ApplicationObject,
 * ApplicationMode, ActiveFile and WSOptions, then reads Enabled and Visible to show the command,
 * and finally calls Execute. Execute clears the previous result and raises OnSnapConnect. It then
 * checks the host's current selection and has MiscUtil pick the document and build the link and
 * its tooltip. After HyperLinkForm confirms the display text, it stores one WSFile in m_aFiles,
 * which the caller reads back through SelectedFiles.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using WSApplication = Jaldenex.Worksite.Common.WSApplication;
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// The GUID and ProgId fix the COM registration. ClassInterfaceType.None exposes only the
    /// implemented interfaces to COM clients. DefaultMember makes Name the default member for
    /// late-bound callers.
    /// </summary>
    [ComVisible(true), Guid("C4537624-47E6-472d-BF95-6DD02829CCA4"), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSInsertHyperLink")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSInsertHyperLink : IWSFilesHandler, IWSCommandNotifications
    {
        #region data members

        public WSInsertHyperLink()
        {            

            m_caption = null;
            m_sImage = "";
            m_sMask = "";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.AM_DEFAULT;
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            
            _logEvent = new LogEvent();
            // The operations this command declares it handles; a caller can replace the set
            // through AttemptFileOperation.
            m_enumAttFileOps = EnumAttemptFileOperation.AFO_INSERT_HYPERLINK 
                                | EnumAttemptFileOperation.AFO_SAVE_AS
                                | EnumAttemptFileOperation.AFO_PUBLISH_AS;
            // ToString is not overridden in this class, so for this exact type Name is the full
            // type name.
            m_sName = this.ToString();
            m_sLabel = Properties.LocalizableResources.LABEL_INSERTHYPERLINK;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = Properties.LocalizableResources.SUPERTIP_WSINSERTHYPERLINK;
        }

        protected string m_caption;
        protected bool m_enabled;
        protected WSCache m_oWSCache;
        protected int m_hParentWnd;
        protected object m_applicationObject;
        protected bool m_bVisible;
        protected bool m_bStatusChanged;
        protected string m_sImage;
        protected string m_sMask;
        protected WSOptions _wsOptions;
        protected EnumApplicationMode _appMode;
        /// <summary>
        /// Holds the result of the last Execute; it is created on first success and cleared at the
        /// start of every later call.
        /// </summary>
        protected WSFiles m_aFiles;
        protected IWSFile _wsFile;
        protected MiscUtil _miscUtil;
        protected FileUtil _fileUtil;        
        protected LogEvent _logEvent;
        protected EnumAttemptFileOperation m_enumAttFileOps;
        protected string m_helpFile;
        protected string m_helpID;
        protected string m_sApplicationName;
        protected string m_sName;
        protected string m_sLabel;
        protected string m_sDescription;
        protected string m_sScreentip;
        protected string m_sSupertip;

        #endregion

        #region IWSShellCommands Members
        public string Name
        {
            get
            {
                return(m_sName);
            }
           
        }

        public string Caption
        {
            get
            {
                return m_caption;
            }
            
        }
        public virtual bool Enabled
        {
            get
            {
                // Rejects the command when the host has set no active file, or when it is in a
                // multi-document Project or Visio mode.
                if (_wsFile == null || _appMode == EnumApplicationMode.AM_MULTIDOCPROJECT || _appMode == EnumApplicationMode.AM_MULTIDOCVISIO)
                    return false;
                // Project and Visio hosts return the stored flag here, so they skip the open-file
                // count and the embedding check below.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return m_enabled;
                }
                else if (_wsFile == null || _appMode == EnumApplicationMode.AM_MULTIDOCPROJECT)
                    return false;
                // With no document open in the host there is nothing to insert a link into.
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;
                // A host running embedded inside another container never gets the command.
                if (m_applicationObject != null && MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;
                return m_enabled;


            }
        }
        public string Image
        {
            get
            {
                return m_sImage;
            }
        }

        public string Mask
        {
            get
            {
                return m_sMask;
            }
        }
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }

        public bool Visible
        {
            get
            {
                // The command is hidden only when both conditions hold: the host is not using a
                // ribbon control and the mode is multi-document Project. A ribbon host in that
                // mode keeps it visible.
                if (!MiscUtil.IsRibbonControl(m_applicationObject)
                    && _appMode == EnumApplicationMode.AM_MULTIDOCPROJECT)
                {
                    return false;
                }
                return m_bVisible;
            }
        }

        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            // Also assigns the options to MiscUtil's static WSOptions, so setting them here
            // changes what every MiscUtil call sees.
            set 
                { MiscUtil.WSOptions = _wsOptions = value; }
        }

        public EnumApplicationMode ApplicationMode
        {
            set 
            {
                _appMode = value;
            }
        }

        public bool StatusChanged
        {
            get
            {
                return m_bStatusChanged;
            }
            set
            {
                m_bStatusChanged = value;
            }
        }

        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            set
            {
                // The cast throws InvalidCastException for any object that is not a WSCache; null
                // passes through.
                m_oWSCache = (WSCache)value;
            }
        }

        public string HelpFile
        {
            get
            {
                return m_helpFile;
            }
            set
            {
                m_helpFile = value;
            }
        }

        public string HelpID
        {
            get
            {
                return m_helpID;
            }
            set
            {
                m_helpID = value;
            }
        }

        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }

        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }

        public string Supertip
        {
            get
            {
                return m_sSupertip;
            }
        }

        public virtual bool Execute(ref bool Cancel)
        {
            // Clearing first means that an early return never leaves an earlier call's link in
            // SelectedFiles.
            if (m_aFiles != null)
            {
                m_aFiles.Clear();
            }
            // Same embedding rule as Enabled, checked again because Execute can be called without
            // reading Enabled.
            if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                return false;
            try
            {
                Jaldenex.WorkSite.weldaVo.IManDocument pDoc = null;
                bool bPseudoCheckout = false;

                m_bStatusChanged = false;


                // Handlers get this command as sender and null arguments. The mode is recomputed
                // afterwards because a handler may have changed the host state.
                if (OnSnapConnect != null)
                {
                    OnSnapConnect(this, null);
                    _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
                }





                Microsoft.Office.Interop.PowerPoint._Application ppApp = null;
                Microsoft.Office.Interop.Excel.Application xlApp = null;
                // In Excel the selection may be a cell range or some other object, so both cases
                // are handled separately.
                if (m_applicationObject != null && m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                {
                    xlApp = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
                    Object objSel = xlApp.Selection;
                    Microsoft.Office.Interop.Excel.Range rSel = objSel as Microsoft.Office.Interop.Excel.Range;
                    Object rRegion = null;
                    try
                    {
                        if (rSel != null)
                        {
                            // CurrentRegion can throw for some ranges; the empty catch leaves
                            // rRegion null, which the edit check below relies on.
                            rRegion = rSel.CurrentRegion;
                        }
                    }
                    catch
                    {
                    }
                    // For a selection that is not a range, reading its Name by late binding tests
                    // whether it is a usable object. Any failure ends the command with false and
                    // no message.
                    if (rRegion == null && rSel == null && objSel != null)
                    {
                        try
                        {
                            objSel.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, objSel, null);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    // Because a non-null rSel always comes from a non-null objSel, this condition
                    // is true exactly when something is selected.
                    if (rSel != null || (rSel == null && objSel != null))
                    {
                        if (rSel != null && rRegion == null)
                        {
                            // A range whose region could not be read is refused only if it is both
                            // empty and not editable, for example on a protected sheet.
                            if (string.IsNullOrEmpty(rSel.Text) && !rSel.AllowEdit)
                            {
                                // The resource text holds literal backslash sequences, which are
                                // turned into real line breaks before display.
                                MessageBox.Show(Properties.LocalizableResources.MSG_NOT_ALLOWEDIT.Replace("\\r\\n", "\r\n"), 
                                    Properties.LocalizableResources._WORKSITE, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        pDoc = _miscUtil.SelectDocumentToHyperlink(out bPseudoCheckout);
                    }
                    else
                    {
                        MessageBox.Show(Properties.LocalizableResources.MSG_NOTVALID_OP_4_SELECTION, 
                            Properties.LocalizableResources._WORKSITE, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else if (m_applicationObject != null && m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                {
                    ppApp = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                    // Only shape or text selections go on to document selection. Any other
                    // PowerPoint selection leaves pDoc null, so Execute returns false without a
                    // message.
                    if (ppApp.ActiveWindow.Selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes ||
                            ppApp.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText)
                    {
                        pDoc = _miscUtil.SelectDocumentToHyperlink(out bPseudoCheckout);
                    }
                }
                else
                {
                    // Word and any other host go straight to document selection without a
                    // selection check.
                    pDoc = _miscUtil.SelectDocumentToHyperlink(out bPseudoCheckout);
                }
				
                if (pDoc == null)
                    return false;
                // When offsite support is on, a document created locally cannot be linked, so the
                // user is warned and nothing is stored.
                if (WSApplication.GetWSApplication().SupportOffSite && _miscUtil.IsDocLocallyCreated(pDoc))
                {
                    MessageBox.Show(Properties.LocalizableResources.IDS_CANNOTINSERTLOCALHYPERLINK, 
                        Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (pDoc != null)
                {
                    string sResult ;
                    string sDefaultHyperText = "";
                    bool bSelected = false;
                    // The link string and the tooltip are built separately from the same document,
                    // and both receive the pseudo-checkout flag returned by the selection step.
                    sResult = _miscUtil.FormIWL(pDoc, bPseudoCheckout);
                    string toolTip = _miscUtil.FormIWLToolTip(pDoc, bPseudoCheckout);
                    if (xlApp != null)
                    {
                        Microsoft.Office.Interop.Excel.Range rSelection = xlApp.Selection as Microsoft.Office.Interop.Excel.Range;

                        if (rSelection != null)
                        {
                            try
                            {
                                // A single cell's text becomes the default link text as it is.
                                if (rSelection.Cells.Count == 1)
                                {
                                    sDefaultHyperText = (string)rSelection.Text;
                                }
                                else
                                {
                                    string sFirstCellString = "", sSecondCellString = "", sTemp;
                                    // Cells are indexed linearly in range order. The first slot
                                    // keeps being overwritten until a non-empty text arrives, and
                                    // the second slot keeps being overwritten until it is
                                    // non-empty. The loop stops on the first cell after the second
                                    // slot has been filled.
                                    for (int i = 1; i <= rSelection.Cells.Count; i++)
                                    {
                                        sTemp = (rSelection.Cells[i, System.Type.Missing] as Microsoft.Office.Interop.Excel.Range).Text as string;
                                        if (string.IsNullOrEmpty(sFirstCellString))
                                        {
                                            sFirstCellString = sTemp;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(sSecondCellString))
                                            {
                                                break;
                                            }
                                            sSecondCellString = sTemp;
                                        }
                                    }

                                    // A default text is used only when exactly one non-empty cell
                                    // was found. For example, cells "", "A", "", "" give "A",
                                    // while "A", "B" give none.
                                    if (!string.IsNullOrEmpty(sFirstCellString) && string.IsNullOrEmpty(sSecondCellString))
                                    {
                                        sDefaultHyperText = string.Copy(sFirstCellString);
                                    }
                                }
                                // Only a single-cell range counts as a usable selection. A
                                // multi-cell range keeps any default text but cannot have its text
                                // edited in the dialog.
                                if (rSelection.Cells.Count == 1)
                                    bSelected = true;
                                else
                                    bSelected = false;
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            bSelected = false;
                        }
                    }

                    if (ppApp != null)
                    {
                        // Selected PowerPoint text becomes the default text, and an empty
                        // selection still counts as usable. Shape selections are marked unusable.
                        if (ppApp.ActiveWindow.Selection.Type ==
                            Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText)
                        {
                            sDefaultHyperText = ppApp.ActiveWindow.Selection.TextRange.Text;
                            bSelected = true;
                        }
                        else if (ppApp.ActiveWindow.Selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionNone)
                        {
                            sDefaultHyperText = "";
                            bSelected = true;
                        }
                        else
                        {
                            bSelected = false;
                        }
                    }

                    Microsoft.Office.Interop.Word._Application wordApp = null;
                    if (m_applicationObject != null && m_applicationObject is Microsoft.Office.Interop.Word.Application)
                    {
                        wordApp = m_applicationObject as Microsoft.Office.Interop.Word.Application;
                        
                        if (wordApp != null)
                        {
                            // A normal Word selection supplies its text, and no selection or a
                            // bare insertion point counts as usable with empty text. Any other
                            // selection type is marked unusable.
                            if (wordApp.Selection.Type == WdSelectionType.wdSelectionNormal)
                            {
                                sDefaultHyperText = wordApp.Selection.Text;
                                bSelected = true;
                            }
                            else if (wordApp.Selection.Type == WdSelectionType.wdSelectionNone ||
                                (wordApp.Selection.Type == WdSelectionType.wdSelectionIP))
                            {
                                sDefaultHyperText = "";
                                bSelected = true;
                            }
                            else
                            {
                                bSelected = false;
                            }
                        }                        
                    }
                    string sMyHyperlinkText = "";
                    // The dialog always receives the link string; the prefilled text depends on
                    // the selection state worked out above.
                    HyperLinkForm showDialog= new HyperLinkForm();
                    showDialog.SetHyperlink = sResult;
                    bool setTextHyperlink = true;//Flag for setting text of hyperlink
                    if (bSelected)
                    {
                        showDialog.HyperlinkText = sDefaultHyperText;
                        showDialog.SetSelectionInDocument = false;
                    }
                    else
                    {
                        showDialog.SetSelectionInDocument = true;
                        setTextHyperlink = false;//Set flag as cannot or no need set text for this hyperlink
                    }
                    // With no default text or an unusable selection, the document's description
                    // becomes the prefill instead. The selection flag is also reset to false here.
                    if (string.IsNullOrEmpty(sDefaultHyperText) || !bSelected)
                    {
                        if (pDoc != null)
                        {
                            showDialog.SetSelectionInDocument = false;
                            showDialog.HyperlinkText = pDoc.Description;
                        }
                    }

                    // After OK, a usable selection takes whatever text the dialog returns.
                    // Otherwise the default text is kept if there is one, so a multi-cell Excel
                    // range reuses its single non-empty cell.
                    if (showDialog.ShowDialog() == DialogResult.OK)
                    {
                        if (bSelected)
                        {
                            sMyHyperlinkText = showDialog.HyperlinkText;
                        }
                        else if(!string.IsNullOrEmpty(sDefaultHyperText))
                        {
                            sMyHyperlinkText = sDefaultHyperText;
                        }
                    }
                    else
                    {
                        // Cancelling reports success but leaves m_aFiles empty (or null if it was
                        // never created), so the caller finds nothing to insert.
                        return true;
                    }
                    // A usable selection with no text falls back to the link string itself as the
                    // visible text. An unusable selection keeps empty text, because its text is
                    // not meant to be set.
                    if (m_applicationObject != null && string.IsNullOrEmpty(sMyHyperlinkText) && setTextHyperlink)
                    {
                        sMyHyperlinkText = sResult;
                    }
                    // WSFile is used only as a carrier here: RootFolderName holds the display
                    // text, Name the tooltip and ParentName the link string.
                    WSFile pFile = new WSFile();
                    pFile.RootFolderName = sMyHyperlinkText;
                    pFile.Name = toolTip;
                    pFile.ParentName = sResult;
                    // The collection is created lazily, so it stays null until the first
                    // successful insertion.
                    if (m_aFiles == null)
                        m_aFiles = new WSFiles();
                    m_aFiles.Add(pFile);                                    
                }

            }
            catch (Exception e)
            {
                // Any exception is logged, then shown with its type, message and full stack trace
                // inside a theming scope. The command then returns false.
                LogHelper.PublishException(ExceptionType.UnmanagedCodeException, e, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_INSERTLINK + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Holds at most the one entry added by the last successful Execute, and may be null if
        /// none has succeeded yet.
        /// </summary>
        public IWSFiles SelectedFiles
        {
            get
            {
                return m_aFiles;
            }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get
            {
                return m_enumAttFileOps;
            }
            set
            {
                m_enumAttFileOps = value;
            }
        }

        #endregion

        #region DM Set/Get

        public IWSFile ActiveFile
        {
            set
            {

                // Enabled reads this value, and a null value disables the command.
                _wsFile = value;
            }
        }
        #endregion

        #region Private Methods
        private void RemoveContextItem(string sName)
        {
        }
        #endregion

        #region IWSCommandNotifications Members

        public virtual event EventHandler OnStatusChanged
        {
            add
            {
            }
            remove
            {
                
            }
        }

        /// <summary>
        /// A plain event that Execute raises before its host-specific work, whenever at least one
        /// handler is attached.
        /// </summary>
        public virtual event EventHandler OnSnapConnect;
        #endregion
    }
}

/*
 * Runs a mail merge setup dialog for the active Word document. The user picks the main document
 * type, the data source and the header source, and the dialog shows their names in three labels.
 * It also reports label, tooltip, enabled and visible state to the hosting command manager through
 * IWSBaseInterface. The Word application and the command manager must both be set before the form
 * loads, because Load and every handler use them. InitializeLabels is the central refresh: it runs
 * after each change to the merge, and it sets the labels and enables buttons from Word's mail
 * merge state. CloseDialog ends every path that finishes the dialog: it saves the window position
 * to the per-user registry, restores the window that was active at load when asked to, and resets
 * the command manager's mail merge state.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using WdWordDialog = Microsoft.Office.Interop.Word.WdWordDialog;
using WdMailMergeState = Microsoft.Office.Interop.Word.WdMailMergeState;
using WdMailMergeMainDocType = Microsoft.Office.Interop.Word.WdMailMergeMainDocType;
using Word = Microsoft.Office.Interop.Word;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

using ExceptionHelper = Com.weldaVo.WorkSiteLib.ExceptionHelper;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Summary description for WSMailMerge.
    /// </summary>
    [Guid("0AF1A0F2-AC01-4204-8AAD-6D29214EFFAA")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddins.WSMailMerge")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [DefaultMember("Name")]
    public class WSMailMerge : LocalizableWSMailMerge, IWSBaseInterface
    {
		#region Variable declaration

		#region Private variables

        /// <summary>
        /// Passed by ref for every optional COM parameter that should keep Word's default, since
        /// the interop methods need a ref argument in each position.
        /// </summary>
        object missing = System.Type.Missing;
      
		/// <summary>
		/// Where the main document should come from. SetMainMergeDocument sets it from the
		/// MMSelectMain dialog or from the connection mode; iMHornSelNone makes that method stop
		/// without changing anything.
		/// </summary>
		private EnumMMMainDocumentSelection lSelMain;
		/// <summary>
		/// Set to true only by the Envelopes menu item. Cleared on Load, by the Catalog item and
		/// after the envelope dialog has been shown once.
		/// </summary>
		private bool m_bNeedsEnvelopePrompt;
		/// <summary>
		/// The last action the user took. It is passed to MMSelectDataHeaderDoc so that dialog
		/// knows whether it is choosing a data file or a header file, and it is exposed through the
		/// EnumMMSelection property.
		/// </summary>
		private EnumMMSelection m_lMMSelection;
        /// <summary>
        /// The Word window that was active when the form loaded. CloseDialog(true) reactivates it
        /// if another window has become active since.
        /// </summary>
        private Word.Window wndStartingWindow;
        /// <summary>
        /// True only while Load runs InitializeLabels, so the MMEditMainDoc prompt and the wizard
        /// are not raised just by opening the dialog.
        /// </summary>
        private bool bInitWindow;
        /// <summary>
        /// Set through WordApplication or ApplicationObject. Nearly every method dereferences it
        /// without a null check, so it must be assigned before the form is shown.
        /// </summary>
        private Word.Application m_wdApp;

        /// <summary>
        /// Assigning WSCommandManager also fills _wsEvents, _wsOptions and _miscUtils from it, so
        /// these four fields are normally set together.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        private MiscUtils _miscUtils;
        private WSOptions _wsOptions;
        private WSEvents _wsEvents;
        private IWSCache _wsCache;

        private int m_ParentWindowHandle;
        private string m_caption;
        private bool m_StatusChanged;
        private string m_sImage;
        private string m_sMask;
        private bool m_Enabled;
        private bool m_Visible;
        /// <summary>
        /// Read by Enabled and Visible. The EA_MODE_NO_CONNECTION value disables the command and
        /// can hide it.
        /// </summary>
        private EnumApplicationMode _applicationMode;
        private string m_helpFile;
        private string m_helpID;

        private string m_sApplicationName;

        /// <summary>
        /// COM error code that the data and header handlers treat as a cleanup case: the chosen
        /// file is passed to CleanupLeftoutFile instead of an error being reported.
        /// </summary>
        private const int ERR_COMMAND_FAILED = -2146824090;

        /// <summary>
        /// Gates saving the position when the location changes. It stays false until
        /// InitWindowPosition has placed the form, so that initial placement does not overwrite the
        /// saved value. CloseDialog clears it.
        /// </summary>
        private bool m_bRememberPosition;

        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
		#endregion Private variables

		#endregion Variable declaration

		#region Constructor

		/// <summary>
		/// The labels are blanked, the selections are reset to their "none" and "incorrect" values,
		/// the localized ribbon texts are loaded and the control handlers are wired here rather
		/// than in a designer file.
		/// </summary>
		public WSMailMerge()
		{			
            this.lblMainDoc.Text = "";
            this.lblHeaderDoc.Text = "";
            this.lblDataDoc.Text = "";
			this.lSelMain = EnumMMMainDocumentSelection.iMHornSelNone;
			this.m_lMMSelection = EnumMMSelection.iMHornIncorrectSelection;
            this.m_ParentWindowHandle = 0;
            m_Enabled = true;
            m_Visible = true;
            m_StatusChanged = false;
            m_caption = null;
            m_sImage = null;
            m_sMask = null;
            m_sApplicationName = null;

            m_bRememberPosition = false;
            m_bRememberPosition = false;

            // Label, description and supertip come from localized resources. Screentip stays
            // empty.
            m_sLabel = LocalizableResources.LABEL_MAILMERGE;
            m_sScreentip = "";
            m_sSupertip = LocalizableResources.SUPERTIP_WSMAILMERGE;

            // Resource text stores line breaks as the two characters backslash and n, and these
            // are turned into real newlines. Description and Supertip then share the converted
            // string.
            m_sDescription = m_sSupertip = m_sSupertip.Replace("\\n", "\n");
            
            this.LocationChanged += new System.EventHandler(this.WSMailMerge_LocationChanged);
            this.mnuFormLetters.Click += new System.EventHandler(this.mnuFormLetters_Click);
            this.mnuMailingLabel.Click += new System.EventHandler(this.mnuMailingLabel_Click);
            this.mnuEnvelopes.Click += new System.EventHandler(this.mnuEnvelopes_Click);
            this.mnuCatalog.Click += new System.EventHandler(this.mnuCatalog_Click);
            this.mnuRestoreNormalDoc.Click += new System.EventHandler(this.mnuRestoreNormalDoc_Click);
            this.cmdCloseButton.Click += new System.EventHandler(this.cmdCloseButton_Click);
            this.cmdMMMain.Click += new System.EventHandler(this.cmdMMMain_Click);
            this.cmdRunMerge.Click += new System.EventHandler(this.cmdRunMerge_Click);
            this.cmdDataDoc.Click += new System.EventHandler(this.cmdDataDoc_Click);
            this.cmdHeaderDoc.Click += new System.EventHandler(this.cmdHeaderDoc_Click);
            this.Load += new System.EventHandler(this.WSMailMerge_Load);
		}

        /// <summary>
        /// Fires for every move. Once m_bRememberPosition is true, each move the user makes
        /// rewrites the registry value, so the last position survives the next load.
        /// </summary>
        private void WSMailMerge_LocationChanged(object sender, System.EventArgs e)
        {
            // this.Visible here reads the IWSBaseInterface Visible property declared below, not
            // whether the form is on screen.
            if (this.Visible && m_bRememberPosition == true)
            {
                RememberWindowPosition();
            }
        }

        /// <summary>
        /// Restores the saved form position or centres the form on its parent, and only afterwards
        /// turns on position remembering.
        /// </summary>
        private void InitWindowPosition()
        {
            bool bCenter = true;
            
            // Opened read-only. rk is null when the key does not exist yet, for example before the
            // first close, and the form is then centred.
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software" + @"\" + "Jaldenex" + @"\" + "WorkSite" + @"\" + "8.0" + @"\" + "integration" + @"\" + "Window Size"))
            {
                if (rk != null)
                {
                    string winSize;
                    // The value has the form "left|top", as written by RememberWindowPosition; for
                    // example "120|80" gives left 120 and top 80.
                    winSize = rk.GetValue("MM-Main", null) as string;
                    if (!string.IsNullOrEmpty(winSize))
                    {
                        string[] sa = winSize.Split('|');
                        if (sa.Length == 2)
                        {
                            // Convert.ChangeType raises a FormatException when either part is not
                            // numeric text, and nothing in this method catches it.
                            int left = (int)Convert.ChangeType(sa[0], typeof(int));
                            int top = (int)Convert.ChangeType(sa[1], typeof(int));
                            if (left > 0 && top > 0)
                            {
                                // Places the form at the saved coordinates. The saved pair is
                                // used only when both parts are positive; otherwise the form is
                                // centred on its parent.
                                this.SetDesktopLocation(left, top);
                                bCenter = false;
                            }
                        }
                    }
                }
            }

            if (bCenter == true)
            {
                this.CenterToParent();
            }

            // Remembering is switched on only after the form has been placed, so the move above is
            // not itself saved.
            m_bRememberPosition = true;
        }

        /// <summary>
        /// The order matters: the envelope flag is reset, the starting window is captured, the form
        /// is positioned, and the labels are filled with bInitWindow set so no prompt appears while
        /// the form opens.
        /// </summary>
        private void WSMailMerge_Load(object sender, System.EventArgs e)
        {
            this.m_bNeedsEnvelopePrompt = false;

            // With no Word window open, the starting window stays null and CloseDialog skips
            // reactivation.
            if (m_wdApp.Windows.Count > 0)
            {
                this.wndStartingWindow = m_wdApp.ActiveWindow;
            }
            
            InitWindowPosition();

            bInitWindow = true;
            InitializeLabels();
            bInitWindow = false;
        }
		#endregion Constructor
         
        #region Properties

        /// <summary>
        /// Write-only. A value that is not a Word.Application is ignored, and any earlier value
        /// stays in place.
        /// </summary>
        public object WordApplication
        {
            set
            {
                if (value is  Word.Application)
                {
                    m_wdApp = value as Word.Application;
                }
            }
        }
        
        /// <summary>
        /// A null value clears only _wsCmdMgr. The events, options and utilities taken from an
        /// earlier manager are kept.
        /// </summary>
        internal WSCommandManager WSCommandManager
        {
            set
            {
                _wsCmdMgr = value;
                if (_wsCmdMgr != null)
                {
                    _wsEvents = _wsCmdMgr.GetWSEvents();
                    _wsOptions = _wsCmdMgr.GetWSOptions();
                    _miscUtils = _wsCmdMgr.GetMiscUtils();
                }
            }
        }

		internal EnumMMSelection EnumMMSelection
		{
			get	{return (this.m_lMMSelection);}
		}
     
		#endregion Properties
        
       
        #region Specific implementation of IWSBaseInterface

        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

        /// <summary>
        /// Same rule as WordApplication: only a Word.Application replaces m_wdApp.
        /// </summary>
        public object ApplicationObject
        {
            set
            {
                if (value is Word.Application)
                {
                    m_wdApp = value as Word.Application;
                }
            }
        }

        /// <summary>
        /// The setter casts directly, so a non-null object that does not implement IWSCache raises
        /// InvalidCastException. Null is stored as is.
        /// </summary>
        public object WSCache
        {
            get { return _wsCache; }
            set { _wsCache = (IWSCache)value; }
        }

        public int ParentWindowHandle
        {
            set { m_ParentWindowHandle = value; }
        }

        public string Caption
        {
            get { return m_caption; }
        }

        public bool StatusChanged
        {
            get { return m_StatusChanged; }
            set { m_StatusChanged = value; }
        }

        public string Image
        {
            get { return m_sImage; }
        }

        public string Mask
        {
            get { return m_sMask; }
        }

        /// <summary>
        /// The checks run in order: no Word application, no open documents, EA_MODE_NO_CONNECTION,
        /// or running inside another container each give false; otherwise m_Enabled is returned,
        /// which the constructor sets to true. The container check calls _wsCmdMgr without a null
        /// test, so the command manager must be set before this is read.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (m_wdApp == null)
                {
                    return false;
                }

                if (m_wdApp.Documents.Count == 0)
                {
                    return false;
                }

                if (_applicationMode == EnumApplicationMode.EA_MODE_NO_CONNECTION)
                {
                    return false;
                }

                if (_wsCmdMgr.IsOperatingInsideOtherContainer() == true)
                {
                    return false;
                }

                return m_Enabled;
            }
        }

        /// <summary>
        /// Hides the command when the mode is EA_MODE_NO_CONNECTION and the command is not a ribbon
        /// control, or when running inside another container. Without a command manager, m_Visible
        /// is returned. Because this property is declared in this class, this.Visible elsewhere in
        /// the class evaluates these rules.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (_wsCmdMgr != null)
                {

                    if ((_applicationMode == EnumApplicationMode.EA_MODE_NO_CONNECTION && !_wsCmdMgr.IsRibbonControl())
                        || _wsCmdMgr.IsOperatingInsideOtherContainer() == true)
                    {
                        return false;
                    }
                }

                return m_Visible;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set { _applicationMode = value; }
        }

        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            set { _wsOptions = value; }
        }

        /// <summary>
        /// Always returns false and leaves Cancel unchanged.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            // No need to handle this. Mail merge is invoked from its standard command button
            return false;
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
        #endregion Specific implementation of IWSBaseInterface

        #region Control events

        private void cmdCloseButton_Click(object sender, System.EventArgs e)
        {
            this.CloseDialog(true);
        }

        /// <summary>
        /// Callers pass false when a document is about to be activated or has just been opened, so
        /// the starting window must not take focus back. The close button passes true.
        /// </summary>
        private void CloseDialog(bool bSetStartWindow)
        {
            // The position is saved before Close, while Left and Top still describe the form.
            if (this.Visible)
            {
                RememberWindowPosition();
            }

            // Reactivation needs all four conditions: at least one Word window, a captured
            // starting window, the caller asking for it, and a different window currently active.
            if (((m_wdApp).Windows.Count > 0) &&
                (this.wndStartingWindow != null) &&
                (bSetStartWindow == true) &&
                ((m_wdApp.Application).ActiveWindow != this.wndStartingWindow))
            {
                this.wndStartingWindow.Activate();
            }
            
            this.Close();
            // Cleared after closing so later location changes are not saved. The command manager
            // is then told the mail merge dialog is finished.
            m_bRememberPosition = false;
            _wsCmdMgr.ResetMailMerge();
        }

        /// <summary>
        /// CreateSubKey opens the key writable and creates it when missing. For Left 120 and Top 80
        /// it stores "120|80", which InitWindowPosition reads back.
        /// </summary>
        private void RememberWindowPosition()
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software" + @"\" + "Jaldenex" + @"\" + "WorkSite" + @"\" + "8.0" + @"\" + "integration" + @"\" + "Window Size", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (rk != null)
                {
                    rk.SetValue("MM-Main", this.Left.ToString() + "|" + this.Top.ToString());
                }
            }
        }
      
        /// <summary>
        /// Lets the user pick a data source file through MMSelectDataHeaderDoc, attaches it to the
        /// active document, refreshes the labels and removes the replaced data file.
        /// </summary>
        private void cmdDataDoc_Click(object sender, System.EventArgs e)
		{
			MMSelectDataHeaderDoc MM = new MMSelectDataHeaderDoc();
            Word.Window wndActiveDoc;
			string strFileName;
			
			this.m_lMMSelection = EnumMMSelection.iMHornSelDataDoc;

            // The active window is captured before the picker dialog opens and is reactivated
            // before the source is attached, so the source goes to the document that was active at
            // the click.
            wndActiveDoc = m_wdApp.ActiveWindow;

            MM.WSCommandManager = _wsCmdMgr;
			MM.EnumMMSelection = this.m_lMMSelection;
            MM.WSOptions = _wsOptions;
            MM.MiscUtils = _miscUtils;
            MM.WordApplication = m_wdApp;
            MM.ShowDialog();

			strFileName = MM.MMReturnFilename;
			// A null or empty file name means the picker was cancelled, and nothing changes.
			if (strFileName == null || strFileName.Length == 0)
			{
				return;
			}
			
			object readOnly = MM.MMReturnFileIsReadOnly;
            if (strFileName.Length > 0)
			{
                wndActiveDoc.Activate();
                // Word's current ConfirmConversions option is boxed and passed through, so the
                // open follows the user's own setting.
                object confirmConversion = (bool)m_wdApp.Options.ConfirmConversions;
                object dontEncodeObj = (bool)false;
                string prevFileName = null;
				try
				{
                    // The old data source name is read before the new one is opened, so that the
                    // file it replaced can be cleaned up afterwards.
                    prevFileName = (string)m_wdApp.ActiveDocument.MailMerge.DataSource.Name;
					m_wdApp.ActiveDocument.MailMerge.OpenDataSource(strFileName, ref this.missing, 
						ref confirmConversion, ref readOnly, ref this.missing, ref dontEncodeObj, ref this.missing,
						ref this.missing, ref this.missing, ref this.missing, ref this.missing,
						ref this.missing, ref this.missing, ref this.missing, ref this.missing,
                        ref this.missing);
                    InitializeLabels();
                    // The old file is cleaned up only when a name existed and differs from the new
                    // path ignoring case. For example, reopening C:\a.csv as c:\A.CSV keeps the
                    // file.
                    if(!string.IsNullOrEmpty(prevFileName) && 
                        string.Compare(prevFileName, strFileName, true) != 0)
                    {
                        _wsCmdMgr.CleanupLeftoutFile(prevFileName);
                    }
				}
				catch(COMException ce)
				{
                    // This specific COM code is shown to the user as a plain warning with Word's
                    // message, and it is not logged.
                    if (ce.ErrorCode == -2146822366)
                    {
                        MessageBox.Show(ce.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // Other COM codes are logged as critical and shown in the detailed message
                        // box with the stack trace. ERR_COMMAND_FAILED instead passes the newly
                        // chosen file to CleanupLeftoutFile.
                        if (ce.ErrorCode != ERR_COMMAND_FAILED)
                        {
                            LogHelper.PublishException(ExceptionType.Critical, ce);
                            using (new EnableThemingInScope(true))
                            {
                                string userMessage = LocalizableResources.ERROR_MAILMERGE;
                                WSMessageBox.Show(userMessage, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                            }
                        }
                        else
                        {
                            //if returned error code is -2146824090 then 
                            //check if WS doc is opened in OO doc otherwise delete existed data file
                            _wsCmdMgr.CleanupLeftoutFile(strFileName);
                        }
                    }
				}
				catch(Exception exc)
				{
                    // Any non-COM failure is logged and reported the same way as an unexpected COM
                    // error.
                    LogHelper.PublishException(ExceptionType.Critical, exc);
                    using (new EnableThemingInScope(true))
                    {
                        string userMessage = LocalizableResources.ERROR_MAILMERGE;
                        WSMessageBox.Show(userMessage, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                    }
				}
			
			}
        }

        /// <summary>
        /// Same flow as cmdDataDoc_Click, but it uses OpenHeaderSource and HeaderSourceName, and
        /// the special COM code shows an information icon instead of a warning.
        /// </summary>
        private void cmdHeaderDoc_Click(object sender, System.EventArgs e)
        {
            MMSelectDataHeaderDoc MM = new MMSelectDataHeaderDoc();
            Word.Window wndActiveDoc;
            string strFileName;

            this.m_lMMSelection = EnumMMSelection.iMHornSelHeaderDoc;

            wndActiveDoc = m_wdApp.ActiveWindow;
            MM.WSCommandManager = _wsCmdMgr;
            MM.WSOptions = _wsOptions;
            MM.MiscUtils = _miscUtils;
            MM.WordApplication = m_wdApp;
            MM.EnumMMSelection = this.m_lMMSelection;
            MM.ShowDialog();

            // A null or empty name means the picker was cancelled.
            strFileName = MM.MMReturnFilename;
            if (strFileName == null || strFileName.Length == 0)
            {
                return;
            }
            
            object confirmConversion = (bool)m_wdApp.Options.ConfirmConversions;
            object dontEncodeObj = (bool)false;
            object readOnly = MM.MMReturnFileIsReadOnly;
            if (strFileName.Length > 0)
            {
                try
                {
                    // Read inside the try block, so a failure reading the current header is
                    // handled by the same catch blocks as the open itself.
                    string prevHeaderName = (string)m_wdApp.ActiveDocument.MailMerge.DataSource.HeaderSourceName; //Get current header
                    m_wdApp.ActiveDocument.MailMerge.OpenHeaderSource(strFileName, ref this.missing, ref confirmConversion, ref readOnly,
                        ref dontEncodeObj, ref this.missing, ref this.missing, ref this.missing, ref this.missing, ref this.missing,
                        ref this.missing);
                    InitializeLabels();
                    if (!string.IsNullOrEmpty(prevHeaderName) &&
                        string.Compare(prevHeaderName, strFileName, true) != 0)
                    {
                        //if data header is renewed then new object is returned
                        //so get header file name as old header is replaced
                        _wsCmdMgr.CleanupLeftoutFile(prevHeaderName);
                    }
                }
                catch (COMException ce)
                {
                    // The message from Word is shown as is for this code, without logging.
                    if (ce.ErrorCode == -2146822366)
                    {
                        MessageBox.Show(ce.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        if (ce.ErrorCode != ERR_COMMAND_FAILED)
                        {
                            LogHelper.PublishException(ExceptionType.Critical, ce);
                            using (new EnableThemingInScope(true))
                            {
                                string userMessage = LocalizableResources.ERROR_MAILMERGE;
                                WSMessageBox.Show(userMessage, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                            }
                        }
                        else
                        {
                            //if returned error code is -2146824090 then 
                            //check if WS doc is opened in OO doc otherwise delete existed header file
                            _wsCmdMgr.CleanupLeftoutFile(strFileName);
                        }
                    }
                }
                catch (Exception exc)
                {
                    LogHelper.PublishException(ExceptionType.Critical, exc);
                    using (new EnableThemingInScope(true))
                    {
                        string userMessage = LocalizableResources.ERROR_MAILMERGE;
                        WSMessageBox.Show(userMessage, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
            }
        }

        /// <summary>
        /// Opens the main document popup menu. Restore Normal Document is offered only when the
        /// active document can be read and is already a merge document.
        /// </summary>
        private void cmdMMMain_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An inaccessible active document is treated the same as a document that is not a
                // merge document.
                if (MiscUtils.IsActiveDocumentAccessible(m_wdApp))
                {
                    WdMailMergeMainDocType nWDDocType = m_wdApp.Application.ActiveDocument.MailMerge.MainDocumentType;
                    if (nWDDocType == WdMailMergeMainDocType.wdNotAMergeDocument)
                    {
                        mnuRestoreNormalDoc.Enabled = false;
                    }
                    else
                    {
                        mnuRestoreNormalDoc.Enabled = true;
                    }
                }
                else
                {
                    mnuRestoreNormalDoc.Enabled = false;
                }

                // The menu is anchored at (0, button height) relative to the button, so it drops
                // down from its lower left corner.
                System.Drawing.Point mousePt = new Point();
                mousePt.X = 0;
                mousePt.Y = cmdMMMain.Height;
                mnuMainPopup.Show(cmdMMMain, mousePt);
            }
            catch(Exception exc)
            {
                LogHelper.PublishException(ExceptionType.Critical, exc);
                using (new EnableThemingInScope(true))
                {
                    string userMessage = LocalizableResources.ERROR_MAILMERGE;
                    WSMessageBox.Show(userMessage, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
        }

        /// <summary>
        /// Reads the active document's mail merge state and sets the three labels and the enabled
        /// state of the data, header and run buttons to match. In two states it may offer the
        /// MMEditMainDoc prompt and then open Word's wizard.
        /// </summary>
        private void InitializeLabels()
        {
            // Created up front but shown only when a data source is attached, the main document
            // has no merge fields, and the form is not initializing.
            MMEditMainDoc MM2 = new MMEditMainDoc();
           
            // With no Word windows there is no active document, so every label reads none and the
            // three buttons are disabled.
            if (m_wdApp.Application.Windows.Count == 0)
            {
                SetLabelsForNoOpenDocs();
                return;
            }

            Word.Document doc = m_wdApp.ActiveDocument;
            
            // When the active document is itself the data source, EditMainDocument activates its
            // main document. The switch below still reads the state from doc as captured before
            // this call.
            if (doc.MailMerge.State == WdMailMergeState.wdDataSource)
            {
                doc.MailMerge.EditMainDocument();
            }
            
            switch (doc.MailMerge.State)
            {
                // Only a main document exists. Data and header can be chosen, but merging needs a
                // source, so Run stays disabled.
                case WdMailMergeState.wdMainDocumentOnly:
                    this.lblMainDoc.Text = GetDocNameInfo((int)EnumMMDocType.MMINFO_MAINDOC);
                    this.lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    this.lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    if (this.cmdDataDoc.Enabled == false)
                    {
                        this.cmdDataDoc.Enabled = true;
                    }
                    if (this.cmdHeaderDoc.Enabled == false)
                    {
                        this.cmdHeaderDoc.Enabled = true;
                    }
                    if (this.cmdRunMerge.Enabled == true)
                    {
                        this.cmdRunMerge.Enabled = false;
                    }
                    break;
                // Main document with a data source. Run is enabled only when the main document
                // contains merge fields.
                case WdMailMergeState.wdMainAndDataSource:
                    this.lblMainDoc.Text = GetDocNameInfo((int)EnumMMDocType.MMINFO_MAINDOC);
                    this.lblDataDoc.Text = GetDocNameInfo((int) EnumMMDocType.MMINFO_DATADOC);
                    this.lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    if (this.cmdDataDoc.Enabled == false)
                    {
                        this.cmdDataDoc.Enabled = true;
                    }
                    if (this.cmdHeaderDoc.Enabled == false)
                    {
                        this.cmdHeaderDoc.Enabled = true;
                    }

                    if (doc.MailMerge.Fields.Count > 0)
                    {
                        if (this.cmdRunMerge.Enabled == false)
                        {
                            this.cmdRunMerge.Enabled = true;
                        }
                    }
                    else
                    {
                        this.cmdRunMerge.Enabled = false;
                        // Without fields and outside Load, the user is prompted. The envelope
                        // dialog is offered whatever the prompt result was.
                        if (!bInitWindow)
                        {
                            DialogResult result;
                            result = MM2.ShowDialog();
                            this.PromptForCreateEnvelopeIfNeeded();
                            if (result == DialogResult.OK)
                            {
                                // When the result is OK, the form closes without restoring the
                                // starting window, the merge document is activated, and Word's
                                // wizard opens at the current step. For example, WizardState 3
                                // stays 3, and 0 becomes 4.
                                this.CloseDialog(false);
                                doc.Activate();
                                int WizState = (int)doc.MailMerge.WizardState;
                                if (WizState == 0)
                                {
                                    WizState = 4;
                                }
                                object oVal = (object)(WizState);
                                doc.MailMerge.ShowWizard(ref oVal, ref this.missing, ref this.missing, ref this.missing, ref this.missing, ref this.missing, ref this.missing);//CREATE_ENVELOPES_WIZARD_STATE = 4;
                            }
                        }
                    }
                    break;
                // Main document with a header only. Running a merge needs a data source, so Run is
                // disabled.
                case WdMailMergeState.wdMainAndHeader:
                    this.lblMainDoc.Text = GetDocNameInfo((int)EnumMMDocType.MMINFO_MAINDOC);
                    this.lblHeaderDoc.Text = GetDocNameInfo((int)EnumMMDocType.MMINFO_HEADER);
                    this.lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    if (this.cmdDataDoc.Enabled == false)
                    {
                        this.cmdDataDoc.Enabled = true;
                    }
                    if (this.cmdHeaderDoc.Enabled == false)
                    {
                        this.cmdHeaderDoc.Enabled = true;
                    }
                    if (this.cmdRunMerge.Enabled == true)
                    {
                        this.cmdRunMerge.Enabled = false;
                    }
                    break;
                // All three are present. This case matches wdMainAndDataSource, except that a
                // ShowWizard failure is logged and reported here; in that case a failure goes to
                // the caller.
                case WdMailMergeState.wdMainAndSourceAndHeader:
                    this.lblMainDoc.Text = GetDocNameInfo((int) EnumMMDocType.MMINFO_MAINDOC);
                    this.lblDataDoc.Text = GetDocNameInfo((int) EnumMMDocType.MMINFO_DATADOC);
                    this.lblHeaderDoc.Text = GetDocNameInfo((int)EnumMMDocType.MMINFO_HEADER);
                    if (this.cmdDataDoc.Enabled == false)
                    {
                        this.cmdDataDoc.Enabled = true;
                    }
                    if (this.cmdHeaderDoc.Enabled == false)
                    {
                        this.cmdHeaderDoc.Enabled = true;
                    }

                    if (doc.MailMerge.Fields.Count > 0)
                    {
                        if (this.cmdRunMerge.Enabled == false)
                        {
                            this.cmdRunMerge.Enabled = true;
                        }
                    }
                    else
                    {
                        this.cmdRunMerge.Enabled = false;
                        if (!bInitWindow)
                        {
                            DialogResult result;
                            result = MM2.ShowDialog();
                            this.PromptForCreateEnvelopeIfNeeded();
                            if (result == DialogResult.OK)
                            {
                                this.CloseDialog(false);
                                doc.Activate();
                                int WizState = (int)doc.MailMerge.WizardState;
                                if (WizState == 0)
                                {
                                    WizState = 4;
                                }
                                object oVal = (object)(WizState);
                                try
                                {
                                    doc.MailMerge.ShowWizard(ref oVal, ref this.missing, ref this.missing, ref this.missing, ref this.missing, ref this.missing, ref this.missing);
                                }
                                catch (Exception exc)
                                {
                                    LogHelper.PublishException(ExceptionType.Critical, exc);
                                    using (new EnableThemingInScope(true))
                                    {
                                        string userMessage = LocalizableResources.ERROR_MAILMERGE;
                                        WSMessageBox.Show(userMessage, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Reached when the state is still wdDataSource after the EditMainDocument call
                // above. Run is enabled without checking the merge fields.
                case WdMailMergeState.wdDataSource:
                    this.lblMainDoc.Text = GetDocNameInfo((int)EnumMMDocType.MMINFO_MAINDOC);
                    this.lblDataDoc.Text = GetDocNameInfo((int) EnumMMDocType.MMINFO_DATADOC);
                    this.lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    if (this.cmdDataDoc.Enabled == false)
                    {
                        this.cmdDataDoc.Enabled = true;
                    }
                    if (this.cmdHeaderDoc.Enabled == false)
                    {
                        this.cmdHeaderDoc.Enabled = true;
                    }
                    if (this.cmdRunMerge.Enabled == false)
                    {
                        this.cmdRunMerge.Enabled = true;
                    }
                    break;
                // Any other state, for example a document that is not a merge document, shows none
                // everywhere and disables every button until a main document type is chosen.
                default:
                    this.lblMainDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    this.lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    this.lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
                    if (this.cmdDataDoc.Enabled == true)
                    {
                        this.cmdDataDoc.Enabled = false;
                    }
                    if (this.cmdHeaderDoc.Enabled == true)
                    {
                        this.cmdHeaderDoc.Enabled = false;
                    }
                    if (this.cmdRunMerge.Enabled == true)
                    {
                        this.cmdRunMerge.Enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows Word's create envelope dialog at most once per request, then clears the flag so
        /// later calls do nothing until Envelopes is chosen again.
        /// </summary>
        private void PromptForCreateEnvelopeIfNeeded()
        {
            if (this.m_bNeedsEnvelopePrompt == true)
            {
                m_wdApp.Dialogs[WdWordDialog.wdDialogToolsCreateEnvelope].Show(ref this.missing);
                this.m_bNeedsEnvelopePrompt = false;
            }
        }

        /// <summary>
        /// Builds the text for one label. It takes the raw name for the requested kind, lets a
        /// "MailMergeCaption" handler supply a caption, and otherwise shortens long paths. An
        /// unrecognised mergeType leaves the name empty.
        /// </summary>
        private string GetDocNameInfo(int mergeType)
		{
			string strDocName = "";
            switch(mergeType)
			{
				case (int) EnumMMDocType.MMINFO_MAINDOC:
                    strDocName = m_wdApp.ActiveDocument.FullName;
					break;
				case (int) EnumMMDocType.MMINFO_DATADOC:
                    strDocName = m_wdApp.ActiveDocument.MailMerge.DataSource.Name;
					break;
				case (int)EnumMMDocType.MMINFO_HEADER:
                    strDocName = m_wdApp.ActiveDocument.MailMerge.DataSource.HeaderSourceName;
					break;
			}

            string winTitle = "";
            IWSFileHandler _objFileHandler = null;
            // The caption handler is optional. When no such event is registered, or the created
            // object is not an IWSFileHandler, the fallback below builds the text.
            var ccEvent = _wsEvents.ItemByWorkSiteId("MailMergeCaption");
            if(ccEvent != null)
            {
                object _objUnknown = _miscUtils.CreateInstance(ccEvent.AssemblyName, ccEvent.OnAction);
                if (_objUnknown is IWSFileHandler)
                {
                    _objFileHandler = _objUnknown as IWSFileHandler;
                    if (_objFileHandler != null)
                    {
                        // The handler receives the same cache, window handle, connection mode and
                        // options as other commands, together with a file object that carries only
                        // the full name.
                        _objFileHandler.WSCache = _wsCmdMgr.GetGlobalWSCache();
                        _objFileHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                        _objFileHandler.ApplicationMode = _wsCmdMgr.GetConnectionMode();
                        _objFileHandler.WSOptions = _wsOptions;
                        WSFile objFile = new WSFile();
                        objFile.FullName = strDocName;
                        _objFileHandler.ActiveFile = objFile as IWSFile;
                        _objFileHandler.StatusChanged = false;
                        bool bCancel = false;
                        // Pre and post command events wrap Execute the same way as for other
                        // commands. The handler's caption is used only when it sets StatusChanged,
                        // which is then reset.
                        _wsCmdMgr.FirePreCommandExecute(_objFileHandler);
                        bool bHandle = _objFileHandler.Execute(ref bCancel);
                        _wsCmdMgr.FirePostCommandExecute(bCancel, _objFileHandler);
                        if (_objFileHandler.StatusChanged)
                        {
                            _objFileHandler.StatusChanged = false;
                            winTitle = _objFileHandler.Caption;
                        }
                    }
                }
            }

            // Fallback used when no handler caption was produced. Names shorter than 40
            // characters, for example a 39-character path, are returned unchanged.
            if (winTitle.Length == 0)
            {
                int nMaxLength = 40;
                if (strDocName.Length < nMaxLength)
                {
                    return strDocName;
                }
                WSFile objFile = new WSFile();
                objFile.FullName = strDocName;
                // When WSFile yields no file name, the full text is returned rather than a
                // shortened form with an empty tail.
                if (objFile.Name == null || objFile.Name.Length == 0)
                {
                    return strDocName;
                }
                // Shortens long paths to at most 36 leading characters, up to the last backslash,
                // followed by "\...\" and the file name. For a 60-character path whose last
                // backslash within 36 characters is at 30, the result is the first 30 characters
                // plus "\...\name". If there is no backslash in that range, the name is returned
                // unchanged.
                int nFileNamePos = strDocName.Substring(0, nMaxLength - 4).LastIndexOf("\\");
                if (nFileNamePos < 0)
                {
                    return strDocName;
                }
                // The cut excludes the backslash at nFileNamePos, so the inserted "\...\" supplies
                // both separators.
                strDocName = strDocName.Substring(0, nFileNamePos);
                winTitle = strDocName + "\\...\\" + objFile.Name;
            }

            return winTitle;
		}

        /// <summary>
        /// This method sets proper text for Main, Data and Header label in win mail merge.
        /// </summary>
        private void SetLabelsForNoOpenDocs()
        {
          
            lblMainDoc.Text = LocalizableResources.IDS_LABEL_NONE;
            lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
            lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
            // With no document there is nothing to attach a source or header to, and nothing to
            // merge.
            cmdDataDoc.Enabled = false;
            cmdHeaderDoc.Enabled = false;
            cmdRunMerge.Enabled = false;
            
        }

        /// <summary>
        /// After a Yes, turns the active merge document back into a normal document and deletes its
        /// data and header files. No is the default button.
        /// </summary>
        private void mnuRestoreNormalDoc_Click(object sender, System.EventArgs e)
        {
            string activeDocName = m_wdApp.ActiveDocument.Name;
            // The prompt has two placeholders, and both are filled with the active document's
            // name.
            string strPrompt = LocalizableResources.IDS_MSG_RESTORE_MAILMERGE_DOC.Replace("%1", activeDocName);
            strPrompt = strPrompt.Replace("%2", activeDocName);
            if (MessageBox.Show(strPrompt, LocalizableResources._WORKSITE, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
                if (m_wdApp.ActiveDocument.MailMerge.MainDocumentType != WdMailMergeMainDocType.wdNotAMergeDocument)
				{
                    // Both names are captured before the type is reset, because once the document
                    // stops being a merge document its data source is detached.
                    string prevDataFile = (string)m_wdApp.ActiveDocument.MailMerge.DataSource.Name;
                    string prevHeaderFile = (string)m_wdApp.ActiveDocument.MailMerge.DataSource.HeaderSourceName;
                    m_wdApp.ActiveDocument.MailMerge.MainDocumentType = WdMailMergeMainDocType.wdNotAMergeDocument;
					this.InitializeLabels();
                    //file can be deleted now as main doc is no longer a merge document
                    _wsCmdMgr.CleanupLeftoutFile(prevDataFile);
                    _wsCmdMgr.CleanupLeftoutFile(prevHeaderFile);
				}
			}
		}

		#region Private methods

        /// <summary>
        /// Each of the four menu handlers marks the selection as a main document choice and passes
        /// its Word type to SetMainMergeDocument. A catalog never needs an envelope, so the flag is
        /// cleared.
        /// </summary>
        private void mnuCatalog_Click(object sender, System.EventArgs e)
        {
            this.m_lMMSelection = EnumMMSelection.iMHornMainDoc;
            this.SetMainMergeDocument(WdMailMergeMainDocType.wdCatalog);
            m_bNeedsEnvelopePrompt = false;
        }

        private void mnuEnvelopes_Click(object sender, System.EventArgs e)
        {
            this.m_lMMSelection = EnumMMSelection.iMHornMainDoc;
            this.SetMainMergeDocument(WdMailMergeMainDocType.wdEnvelopes);
            // Set after SetMainMergeDocument returns, so the InitializeLabels call inside it does
            // not yet show the envelope dialog; a later refresh does.
            m_bNeedsEnvelopePrompt = true;
        }
        
        /// <summary>
        /// The envelope flag is left as it was.
        /// </summary>
        private void mnuMailingLabel_Click(object sender, System.EventArgs e)
        {

            this.m_lMMSelection = EnumMMSelection.iMHornMainDoc;
            this.SetMainMergeDocument(WdMailMergeMainDocType.wdMailingLabels);
        }

        private void mnuFormLetters_Click(object sender, System.EventArgs e)
        {
            
            this.m_lMMSelection = EnumMMSelection.iMHornMainDoc;
            this.SetMainMergeDocument(WdMailMergeMainDocType.wdFormLetters);
        }
        
        /// <summary>
        /// Decides where the main document comes from and then applies the merge type. With a Word
        /// window open, the MMSelectMain dialog decides. With none open, a connected web or drive
        /// mode selects iMHornSelWorkSite and a disconnected mode selects iMHornSelNew. Any other
        /// mode keeps the previous lSelMain.
        /// </summary>
        private void SetMainMergeDocument(WdMailMergeMainDocType wdMailMergeMainDocType) 
        {
            WdMailMergeMainDocType nOld;
            bool bChangeType = false;
            MMSelectMain MM = new MMSelectMain();

            if (m_wdApp.Windows.Count > 0)
            {
                nOld = m_wdApp.ActiveDocument.MailMerge.MainDocumentType;
                // A type change is flagged only when the document is already a merge document of a
                // different type. For example, envelopes to catalog gives true, a normal document
                // gives false, and the same type gives false.
                if( (int)nOld != (int)WdMailMergeMainDocType.wdNotAMergeDocument && nOld != wdMailMergeMainDocType)
                {
                    bChangeType = true;
                }
                MM.SetOldMergeType(nOld, bChangeType);
                MM.MergeType = wdMailMergeMainDocType;
                MM.WSCommandManager = _wsCmdMgr;
                MM.WordApplication = m_wdApp;
                MM.WSCommandManager = _wsCmdMgr;
                MM.WSOptions = _wsOptions;
                MM.MiscUtils = _miscUtils;

                MM.ShowDialog();

                this.lSelMain = MM.EnumMMMainDocumentSelection;
            }
            else if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EA_MODE_CONNECTED_WEB ||
                     _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EA_MODE_CONNECTED_DRIVE)
            {
                lSelMain = EnumMMMainDocumentSelection.iMHornSelWorkSite;
            }
            else if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EA_MODE_DISCONNECTED)
            {
                lSelMain = EnumMMMainDocumentSelection.iMHornSelNew;
            }

            // iMHornSelNone means the user made no choice, so nothing more happens.
            if (this.lSelMain != EnumMMMainDocumentSelection.iMHornSelNone)
            {
                if (_wsEvents == null)
                {
                    // no interface found to open workSite docs.
                    return;
                }

                bool bDocClosed = false;
                // These two choices open a document through the "WSOpenDocument" handler before
                // the type is applied.
                if (this.lSelMain == EnumMMMainDocumentSelection.iMHornSelWorkSite
                    || this.lSelMain == EnumMMMainDocumentSelection.iMHornSelNew)
                {
                    IWSOpenFiles _objWSOpen = null;
                    IWSEvent _ccEvent = _wsEvents.ItemByWorkSiteId("WSOpenDocument");
                    if (_ccEvent != null)
                    {
                        object _objUnknown =
                            _miscUtils.CreateInstance(_ccEvent.AssemblyName, _ccEvent.OnAction);
                        // A direct cast, so an instance that does not implement IWSOpenFiles
                        // raises InvalidCastException. A missing event leaves the field null and
                        // the method returns.
                        _objWSOpen = (IWSOpenFiles)_objUnknown;
                    }

                    if (_objWSOpen == null)
                    {
                        return;
                    }

                    string wordDocFullName = m_wdApp.ActiveDocument.FullName;
                    bool bphysicalClose = false;
                    bool bphysicalMove = false;
                    // When bphysicalClose comes back true, the method returns and no merge type is
                    // set. Otherwise a document was opened and becomes the target of the type
                    // change.
                    _wsCmdMgr.OpenFromWorkSite(_objWSOpen, ref bphysicalClose, ref bphysicalMove);
                    if (bphysicalClose)
                    {
                        return;
                    }
                    bDocClosed = true;
                }

                // Applied to whichever document is now active. After an open, the form closes
                // instead of refreshing, without reactivating the starting window.
                SetMainDocumentType(wdMailMergeMainDocType, bChangeType);
                if (bDocClosed == false)
                {
                    InitializeLabels();
                }
                else
                {
                    CloseDialog(false);
                }
            }
        }

        /// <summary>
        /// Writes the merge type to the active document. With bChangeType the type is always
        /// overwritten. Without it, only a document that is not a merge document is converted;
        /// otherwise an information message is shown and the type stays. Nothing happens when the
        /// document cannot be accessed.
        /// </summary>
        private void SetMainDocumentType(WdMailMergeMainDocType nWDDocType, bool bChangeType)
        {
            if (MiscUtils.IsActiveDocumentAccessible(m_wdApp))
            {
                if (bChangeType)
                {
                    m_wdApp.ActiveDocument.MailMerge.MainDocumentType = nWDDocType;
                }
                else
                {
                    if (m_wdApp.ActiveDocument.MailMerge.MainDocumentType == WdMailMergeMainDocType.wdNotAMergeDocument)
                    {
                        m_wdApp.ActiveDocument.MailMerge.MainDocumentType = nWDDocType;
                    }
                    else
                    {
                        MessageBox.Show(LocalizableResources.IDS_MSG_MAIL_MERGE_DOC, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        private void cmdRunMerge_Click(object sender, System.EventArgs e)
		{
            // The form closes only when Show returns 1. Any other return value leaves the dialog
            // open.
            if (m_wdApp.Dialogs[WdWordDialog.wdDialogMailMerge].Show(ref this.missing) == 1)
            {
                this.Close();
            }
        }

		#endregion Private methods

        #endregion Control events

        #region IWSBaseInterface Members

        /// <summary>
        /// Explicit implementation that returns the control's Name property.
        /// </summary>
        string IWSBaseInterface.Name
        {
            get { return this.Name; }
        }

        #endregion
    }
}

/*
 * A dialog for choosing a mail-merge data source, a header source, or a source while editing a
 * main document. The caller sets WordApplication, WSCommandManager and EnumMMSelection before
 * showing it, because Load reads all three. Load lists the captions of open Word windows whose
 * documents are saved and are either data-source or normal documents in mail-merge terms. It then
 * labels the prompt, select button and caption by the selection purpose and the connection mode.
 * The select button passes the choice to WSCommandManager.SelectDataHeaderSourceDocument; on
 * success, the chosen name and read-only flag become MMReturnFilename and MMReturnFileIsReadOnly
 * and the form closes. The window position is saved to, and restored from, the per-user registry.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Word.Application;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    #region Turn off Globalization/Localization

    // Localization Comment: MMSelectDataHeaderDoc
    public partial class MMSelectDataHeaderDoc : LocalizableMMSelectDataHeaderDoc
    {
        /// <summary>
        /// Set only through WordApplication. Load enumerates its Windows, so it must hold a Word
        /// Application before the form loads.
        /// </summary>
        private Application m_wdApp;

        /// <summary>
        /// Load and cmdSelect_Click call _wsCmdMgr for the connection mode and the document picker,
        /// so it must be set before the form is shown.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        private MiscUtils _miscUtils;
        private WSOptions _wsOptions;

        // Implementation Comment:
        // These flags indicate the purpose of the selection list box
        // EnumMMSelection.MM_DATA_SOURCE   : This listbox is for
        //                      selecting Data source
        // EnumMMSelection.MM_HEADER_SOURCE : This listbox is for
        //                      selecting Header Source
        // Any other value      : This listbox is for
        //                      selecting the source when editing the main document
        private EnumMMSelection m_lMMSelection;

        /// <summary>
        /// The file name of the Data Source or Header Source the user selected
        /// </summary>
        private string strMMReturnFilename;

        /// <summary>
        /// Indicate whether the selected file is ReadOnly or not
        /// </summary>
        private bool m_boolMMReturnFileIsReadOnly;

        /// <summary>
        /// docHash maps each listed window caption to its document's full path, and _aDocList keeps
        /// the captions in window order for the list box. Both are created on the first Load and
        /// emptied on every Load.
        /// </summary>
        private Hashtable docHash;
        private ArrayList _aDocList;

        #region MMChangeHeaderDoc Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        ///
        public MMSelectDataHeaderDoc()
        {
            // Null means no file has been chosen. Only a successful select replaces it.
            strMMReturnFilename = null;

            // Register the callback functions for this form
            this.LocationChanged += MMSelectDataHeaderDoc_LocationChanged;
            lstOpenDocs.DoubleClick += lstOpenDocs_DoubleClick;
            cmdOpen.Click += cmdOpen_Click;
            cmdSelect.Click += cmdSelect_Click;
            IDCancel.Click += IDCancel_Click;
            this.Load += frmMMSelectDataHeaderDoc_Load;
        }

        /// <summary>
        /// Only moves made while the form is visible are stored, so position changes made while it
        /// is hidden do not overwrite the saved spot.
        /// </summary>
        private void MMSelectDataHeaderDoc_LocationChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.RememberWindowPosition();
            }
        }
        #endregion


        #region Thread safty

        #region OLE object Properties
        /// <summary>
        /// Write-only. A value that is not a Word Application is ignored and leaves any earlier
        /// value in place.
        /// </summary>
        public object WordApplication
        {
            set
            {
                if (value is Application)
                {
                    m_wdApp = value as Application;
                }
            }
        }

        internal WSCommandManager WSCommandManager
        {
            set { _wsCmdMgr = value; }
        }

        internal MiscUtils MiscUtils
        {
            set
            {
                _miscUtils = value;
            }
        }

        public WSOptions WSOptions
        {
            set
            {
                _wsOptions = value;
            }
        }

        /// <summary>
        /// Picks the prompt, button text and caption that Load shows, and the picker caption in
        /// cmdSelect_Click.
        /// </summary>
        public EnumMMSelection EnumMMSelection
        {
            set { m_lMMSelection = value; }
        }
        #endregion

        #region Return values

        /// <summary>
        /// Null after Cancel, or whenever the dialog closes without a successful select, because
        /// Load resets it.
        /// </summary>
        public string MMReturnFilename
        {
            get { return strMMReturnFilename; }
        }

        public bool MMReturnFileIsReadOnly
        {
            get { return m_boolMMReturnFileIsReadOnly; }
        }
        #endregion

        #endregion

        #region Callback functions

        private void frmMMSelectDataHeaderDoc_Load(Object sender, EventArgs e)
        {
            // The collections are reused across loads and cleared, so a reload does not keep
            // entries from an earlier showing.
            if (docHash == null)
            {
                docHash = new Hashtable();
            }
            if (_aDocList == null)
            {
                _aDocList = new ArrayList();
            }
            docHash.Clear();
            _aDocList.Clear();
            lstOpenDocs.Items.Clear();

            // Cleared so that a name from an earlier showing of the same form is not returned
            // again.
            strMMReturnFilename = null;

            InitWindowPosition();

            groupBox1.Text = LocalizableResources.IDS_LABEL_OPENED_DOCS;

            // The purpose chooses the text. For the two source purposes, ONLINE and ONLINE_IFAVAIL
            // use the plain strings and OFFLINE uses the strings ending in 1. Any other mode keeps
            // the existing prompt and button text, but the caption is still set.
            switch (m_lMMSelection)
            {
                case EnumMMSelection.MM_DATA_SOURCE:
                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE ||
                        _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE_IFAVAIL)
                    {
                        txtPrompt.Text = LocalizableResources.IDS_LABEL_SEL_DATASOUCE;
                        cmdSelect.Text = LocalizableResources.IDS_BTN_DATA_SOURCE;
                    }
                	else if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.OFFLINE)
                	{
                        txtPrompt.Text = LocalizableResources.IDS_LABEL_SEL_DATASOUCE1;
                        cmdSelect.Text = LocalizableResources.IDS_BTN_DATA_SOURCE1;
                    }
                    this.Text = LocalizableResources.CAPTION_SEL_DATA_SOURCE;
                    break;
                case EnumMMSelection.MM_HEADER_SOURCE:
                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE ||
                        _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE_IFAVAIL)
                    {
                        txtPrompt.Text = LocalizableResources.IDS_LABEL_SEL_HEADER_SOURCE;
                        cmdSelect.Text = LocalizableResources.IDS_BTN_HEADER_SOURCE;
                    }
                	else if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.OFFLINE)
                	{
                        txtPrompt.Text = LocalizableResources.IDS_LABEL_SEL_HEADER_SOURCE1;
                        cmdSelect.Text = LocalizableResources.IDS_BTN_HEADER_SOURCE1;
                    }
                    this.Text = LocalizableResources.CAPTION_SEL_HEADER_SOURCE;
                    break;
                // Every other purpose is the edit-main-document case, and it reuses the
                // header-source button text.
                default:
                    txtPrompt.Text = LocalizableResources.IDS_LABEL_SEL_DATE_HEADER;
                    cmdSelect.Text = LocalizableResources.IDS_BTN_HEADER_SOURCE;
                    this.Text = LocalizableResources.CAPTION_IDS_EDIT_MAIN_DOC;
                    break;
            }

            // Each window's document is read through COM. It is listed only when its mail-merge
            // state is data source or normal and its Path is non-empty, which excludes documents
            // that have never been saved.
            foreach (Window window in m_wdApp.Windows)
            {
                WdMailMergeState nMergeState = window.Document.MailMerge.State;

                if (nMergeState == WdMailMergeState.wdDataSource ||
                    nMergeState == WdMailMergeState.wdNormalDocument)
                {
                    if (window.Document.Path.Length != 0)
                    {
                        // The caption is both the key and the list text; FullName is the full path
                        // kept for that caption.
                        docHash.Add(window.Caption, window.Document.FullName);
                        _aDocList.Add(window.Caption);
                    }
                }
            }

            // With no eligible document, the list and the Open button are disabled and Load
            // returns before selecting an item. The select button is then the way to pick a
            // source.
            if (_aDocList.Count == 0)
            {
                lstOpenDocs.Enabled = false;
                cmdOpen.Enabled = false;
                return;
            }
            else
            {
                lstOpenDocs.Enabled = true;
                cmdOpen.Enabled = true;
            }

            for (int i = 0;i<_aDocList.Count;i++)
            {
                lstOpenDocs.Items.Add(_aDocList[i]);
            }

            // Index 0 exists here because at least one item was added above. Focus then goes to
            // the Open button.
            lstOpenDocs.SetSelected(0, true);

            cmdOpen.Select();
        }

        /// <summary>
        /// Clearing the name makes MMReturnFilename null, which tells the caller that nothing was
        /// chosen.
        /// </summary>
        private void IDCancel_Click(Object sender, EventArgs e)
        {
            strMMReturnFilename = null;
            this.Close();
        }
        #endregion

        #region Remember/Store user's last position

        /// <summary>
        /// Use the registry to remember the user's last window position
        /// And try using it when making a new window
        /// </summary>
        void RememberWindowPosition()
        {
            // CreateSubKey opens or creates the per-user key. The position is stored as Left|Top,
            // for example "120|80".
            using (RegistryKey wincfg_key = Registry.CurrentUser.CreateSubKey(
                "Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (wincfg_key != null)
                {
                    wincfg_key.SetValue("MM-DataHeader",this.Left.ToString()+"|"+this.Top.ToString());
                }
            }
        }

        void InitWindowPosition()
        {
            using (RegistryKey wincfg_key = Registry.CurrentUser.OpenSubKey(
                "Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (wincfg_key != null)
                {
                    string stored_window_pos = wincfg_key.GetValue("MM-DataHeader", null) as string;
                    if (!String.IsNullOrEmpty(stored_window_pos))
                    {
                        // A stored value is used only when it splits into exactly two parts that
                        // are both greater than zero. For example, "120|80" moves the form to
                        // (120, 80) and keeps its size. "0|80", a missing value or a three-part
                        // string all fall through to CenterToParent. A non-numeric part makes
                        // Convert.ChangeType throw.
                        string[] stored_window_pos_arr = stored_window_pos.Split(new[] { '|' });
                        if (stored_window_pos_arr.Length == 2)
                        {
                            int stored_window_pos_x = (int)Convert.ChangeType(stored_window_pos_arr[0], typeof(int));
                            int stored_window_pos_y = (int)Convert.ChangeType(stored_window_pos_arr[1], typeof(int));
                            if ((stored_window_pos_x > 0) && (stored_window_pos_y > 0))
                            {
                                this.SetDesktopBounds(stored_window_pos_x, stored_window_pos_y, this.Width, this.Height);
                                return;
                            }
                        }
                    }
                }
            }

            CenterToParent();
        }

        #endregion

        /// <summary>
        /// The picker returns the chosen file name in strFilter and its read-only state in
        /// strReadOnly through the ref arguments.
        /// </summary>
        private void cmdSelect_Click(Object sender, EventArgs e)
        {
            string strCaption;

            if (m_lMMSelection == EnumMMSelection.MM_DATA_SOURCE)
            {
                strCaption = LocalizableResources.IDS_SELECTDATASOURCECAPTION;
            }
            else
            {
                strCaption = LocalizableResources.IDS_SELECTDATASOURCECAPTION;
            }

            string strFilter = null;
            bool strReadOnly = false;
            // Only a true result stores the outputs and closes the form. On false the dialog stays
            // open and the return values are left unchanged.
            if (_wsCmdMgr.SelectDataHeaderSourceDocument(this, strCaption, ref strFilter, ref strReadOnly))
            {
                strMMReturnFilename = strFilter;
                m_boolMMReturnFileIsReadOnly = strReadOnly;
                this.Close();
            }
        }
    }
    #endregion
}

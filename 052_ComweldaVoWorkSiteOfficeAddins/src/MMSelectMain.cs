/*
 * A dialog that lets the user choose where the mail-merge main document comes from: the active
 * Word window, or a document picked through the command manager. Before showing it, the caller
 * sets WordApplication, WSCommandManager and MergeType, and calls SetOldMergeType when the merge
 * type is being changed, because Load reads all of these to build the prompt. Each button records
 * the choice in EnumMMMainDocumentSelection, saves the window position and closes the form. The
 * caller reads that property afterwards.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Word.Application;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    #region Turn off Globalization/Localization

    // Localization Comment: MMSelectMain
    internal class MMSelectMain : LocalizableMMSelectMain
    {
        /// <summary>
        /// Holds the result. Until a button is clicked it has the enum's default value, so closing
        /// the dialog any other way returns that default.
        /// </summary>
        private EnumMMMainDocumentSelection m_lMMSelection;
        /// <summary>
        /// The merge type before the change, and the flag that switches Load to the change-type
        /// wording. Only SetOldMergeType sets them.
        /// </summary>
        private WdMailMergeMainDocType m_enumOldMergeType;
        /// <summary>
        /// The target merge type. Load maps it to a label, and a type outside the four handled ones
        /// gives an empty label.
        /// </summary>
        private WdMailMergeMainDocType m_enumMergeType;
        private bool m_bChangeType;

        private Application m_wdApp;
        private WSCommandManager _wsCmdMgr;
        private MiscUtils _miscUtils;
        private WSOptions _wsOptions;

        #region Constructor

        public MMSelectMain()
        {

            // Moves are saved only while the form is visible.
            this.LocationChanged += MMSelectMain_LocationChanged;

            btnActive.Click += btnActive_Click;
            btnSelect.Click += btnSelect_Click;

            this.Load += MMSelectMain_Load;
        }

        private void MMSelectMain_LocationChanged(object sender, EventArgs e)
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
        /// Write-only. A non-Application value is ignored, and Load then fails when it reads
        /// ActiveDocument.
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
            set { _miscUtils = value; }
        }

        internal WSOptions WSOptions
        {
            set { _wsOptions = value; }
        }
        #endregion

        #region Return values
        /// <summary>
        /// Read by the caller after the dialog closes.
        /// </summary>
        internal EnumMMMainDocumentSelection EnumMMMainDocumentSelection
        {
            get { return m_lMMSelection; }
        }
        #endregion
        #endregion

        #region Interface

        /// <summary>
        /// Must be called before the form loads to get the change-type wording. Without it,
        /// m_bChangeType stays false and the active-window wording is used.
        /// </summary>
        internal void SetOldMergeType(WdMailMergeMainDocType nCurrDocType, bool bChangeType)
        {
            m_enumOldMergeType = nCurrDocType;
            m_bChangeType = bChangeType;
        }

        internal WdMailMergeMainDocType MergeType
        {
            set { m_enumMergeType = value; }
        }
        #endregion

        #region Callback functions

        private void btnActive_Click(object sender, EventArgs e)
        {
            m_lMMSelection = EnumMMMainDocumentSelection.MM_ACTIVEWINDOW;
            // The position is saved once more on close, whatever move events have already stored.
            RememberWindowPosition();
            this.Close();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // ONLINE and ONLINE_IFAVAIL choose MM_WORKSITE. Every other mode, not only OFFLINE,
            // chooses MM_PORTABLE.
            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE ||
                _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE_IFAVAIL)
            {
                m_lMMSelection = EnumMMMainDocumentSelection.MM_WORKSITE;
            }
            else
            {
                m_lMMSelection = EnumMMMainDocumentSelection.MM_PORTABLE;
            }

            RememberWindowPosition();
            this.Close();
        }
        #endregion

        #region Remember/Store user's last position

        /// <summary>
        /// Use the registry to remember the user's last window position
        /// And try using it when making a new window
        /// </summary>
        private void InitWindowPosition()
        {
            // Same restore rule as the data/header dialog, under its own value name. "120|80"
            // places the form at (120, 80), and anything not two positive parts centers it on its
            // parent.
            using (RegistryKey wincfg_key = Registry.CurrentUser.OpenSubKey(
                "Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {

                if (wincfg_key != null)
                {
                    string stored_window_pos = wincfg_key.GetValue("MM-SelectMain", null) as string;

                    if (!String.IsNullOrEmpty(stored_window_pos))
                    {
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

        /// <summary>
        /// Stored under "MM-SelectMain", separate from "MM-DataHeader", so each dialog keeps its
        /// own position.
        /// </summary>
        private void RememberWindowPosition()
        {
            using (RegistryKey wincfg_key = Registry.CurrentUser.CreateSubKey(
                "Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (wincfg_key != null)
                {
                    wincfg_key.SetValue("MM-SelectMain", this.Left.ToString() + "|" + this.Top.ToString());
                }
            }
        }
        #endregion

        /// <summary>
        /// Set the caption, button texts and prompt message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MMSelectMain_Load(object sender, EventArgs e)
        {
            // Word raises an error from ActiveDocument when no document is open, so this dialog
            // needs an open document.
            InitWindowPosition();

            this.Text = LocalizableResources.CAPTION_IDS_EDIT_MAIN_DOC;

            string szActiveDocName = m_wdApp.ActiveDocument.Name;

            btnSelect.Text = LocalizableResources.IDS_BTN_SEL_FROM_IMAN;

            string szOldDocType = "";
            string szCurDocType = "";
            string szDocLoc = "";
            // In change-type mode the active-window button reads as a change-type button. %1
            // becomes the active document's name and %2 the label of the old merge type.
            if (m_bChangeType)
            {
                btnActive.Text = LocalizableResources.IDS_BTN_CHANGE_TYPE;
                szOldDocType = szActiveDocName;

                switch (m_enumOldMergeType)
                {
                    case WdMailMergeMainDocType.wdFormLetters:
                        szCurDocType = LocalizableResources.IDS_MM_FORMAT1;
                        break;
                    case WdMailMergeMainDocType.wdMailingLabels:
                        szCurDocType = LocalizableResources.IDS_MM_FORMAT2;
                        break;
                    case WdMailMergeMainDocType.wdEnvelopes:
                        szCurDocType = LocalizableResources.IDS_MM_FORMAT3;
                        break;
                    case WdMailMergeMainDocType.wdCatalog:
                        szCurDocType = LocalizableResources.IDS_MM_FORMAT4;
                        break;
                }
            }
            else
            {
                btnActive.Text = LocalizableResources.IDS_BTN_ACTIVE_WND;
            }

            // The new type's label. In normal mode it fills %1; in change-type mode it fills %3.
            String szNewDocType = "";
            switch (m_enumMergeType)
            {
                case WdMailMergeMainDocType.wdFormLetters:
                    szNewDocType = LocalizableResources.IDS_MM_FORMAT1;
                    break;
                case WdMailMergeMainDocType.wdMailingLabels:
                    szNewDocType = LocalizableResources.IDS_MM_FORMAT2;
                    break;
                case WdMailMergeMainDocType.wdEnvelopes:
                    szNewDocType = LocalizableResources.IDS_MM_FORMAT3;
                    break;
                case WdMailMergeMainDocType.wdCatalog:
                    szNewDocType = LocalizableResources.IDS_MM_FORMAT4;
                    break;
            }

            // Normal mode fills %1 with the new type label, %2 with the active document name and
            // %3 with a location label. For example, changing from form letters to envelopes on
            // Report.docx fills %1 with Report.docx, %2 with the FORMAT1 label and %3 with the
            // FORMAT3 label.
            if (!m_bChangeType)
            {
                szOldDocType = szNewDocType;
                szCurDocType = szActiveDocName;
            }
            else
            {
                szDocLoc = szNewDocType;
            }

            // In change-type mode, online modes build the prompt from IDS_LABEL_SEL_DOC and other
            // modes from IDS_LABEL_SEL_DOC1. In normal mode this block only sets the location
            // label, and the prompt is built further down.
            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE ||
                _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.ONLINE_IFAVAIL)
            {
                if (!m_bChangeType)
                {
                    szDocLoc = LocalizableResources._WORKSITE;
                }
                else
                {
                    string szMessage = LocalizableResources.IDS_LABEL_SEL_DOC;
                    // Replace changes every occurrence of a placeholder, and a placeholder missing
                    // from the resource string simply has no effect.
                    szMessage = szMessage.Replace("%1", szOldDocType);
                    szMessage = szMessage.Replace("%2", szCurDocType);
                    szMessage = szMessage.Replace("%3", szDocLoc);
                    lblPrompt.Text = szMessage;
                }
            }
            else
            {
                if (!m_bChangeType)
                {
                    szDocLoc = LocalizableResources.IDS_PORTABLE;
                }
                else
                {
                    string szMessage = LocalizableResources.IDS_LABEL_SEL_DOC1;
                    szMessage = szMessage.Replace("%1", szOldDocType);
                    szMessage = szMessage.Replace("%2", szCurDocType);
                    szMessage = szMessage.Replace("%3", szDocLoc);
                    lblPrompt.Text = szMessage;
                }
            }

            // Normal mode uses IDS_LABEL_SEL_DOC2 for every connection mode; only the %3 location
            // label differs.
            if (!m_bChangeType)
            {
                string szMessage = LocalizableResources.IDS_LABEL_SEL_DOC2;
                szMessage = szMessage.Replace("%1", szOldDocType);
                szMessage = szMessage.Replace("%2", szCurDocType);
                szMessage = szMessage.Replace("%3", szDocLoc);
                lblPrompt.Text = szMessage;
            }
        }
    }
    #endregion
}

/*
 * A dialog that asks how the mail-merge main document should be chosen. One button keeps the
 * active window, or changes its merge type. The other button picks a document from WorkSite or
 * from the file system, depending on the connection mode. Before showing the form, the caller sets
 * WordApplication and WSCommandManager, and calls SetOldMergeType and MergeType. Load reads all of
 * them to build a prompt by filling the %1, %2 and %3 placeholders of a localized template. After
 * the form closes, the caller reads EnumMMMainDocumentSelection. The form position is saved to and
 * restored from the per-user registry value "MM-SelectMain".
 */
using System;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal class MMSelectMain : LocalizableMMSelectMain
    {
        /// <summary>
        /// Keeps the enum's default value until a button sets it, so closing the form with the
        /// title bar leaves that default for the caller.
        /// </summary>
        private EnumMMMainDocumentSelection m_lMMSelection;
        /// <summary>
        /// Supplied through SetOldMergeType; in change-type mode its label becomes the "to" part
        /// (%2) of the prompt.
        /// </summary>
        private Microsoft.Office.Interop.Word.WdMailMergeMainDocType m_enumOldMergeType;
        /// <summary>
        /// Supplied through MergeType; its label is the "from" part (%1) in normal mode and the
        /// document type (%3) in change-type mode.
        /// </summary>
        private Microsoft.Office.Interop.Word.WdMailMergeMainDocType m_enumMergeType;
        /// <summary>
        /// Selects between two prompt layouts and two captions for btnActive in MMSelectMain_Load.
        /// </summary>
        private bool m_bChangeType;

        //Interop objects
        private Microsoft.Office.Interop.Word.Application m_wdApp;
        private WSCommandManager _wsCmdMgr;
        private MiscUtils _miscUtils;
        private Com.weldaVo.WorkSiteAddinInterfaces.WSOptions _wsOptions;

        public MMSelectMain()
        {
            // Only the two choice buttons close the form with a result; no cancel handler is
            // attached here.
            LocationChanged += new System.EventHandler(MMSelectMain_LocationChanged);
            btnActive.Click += new System.EventHandler(btnActive_Click);
            btnSelect.Click += new System.EventHandler(btnSelect_Click);
            Load += new System.EventHandler(MMSelectMain_Load);
        }

        private void MMSelectMain_LocationChanged(object sender, System.EventArgs e)
        {
            // Skips moves made while the form is hidden, so layout changes before display are not
            // stored.
            if (Visible)
                RememberWindowPosition();
        }

        public object WordApplication
        {
            set
            {
                // Values that are not a Word Application are ignored. If none was ever set, Load
                // fails at m_wdApp.ActiveDocument.
                if ((value is Microsoft.Office.Interop.Word.Application))
                {
                    this.m_wdApp = (Microsoft.Office.Interop.Word.Application)value;
                }
            }

        }

        internal Com.weldaVo.WorkSiteOfficeAddins.WSCommandManager WSCommandManager
        {
            set
            {
                this._wsCmdMgr = value;
            }

        }

        internal Com.weldaVo.WorkSiteOfficeAddins.MiscUtils MiscUtils
        {
            set
            {
                this._miscUtils = value;
            }

        }

        internal Com.weldaVo.WorkSiteAddinInterfaces.WSOptions WSOptions
        {
            set
            {
                this._wsOptions = value;
            }
        }

        /// <summary>
        /// Read after the form closes; it reflects the last button the user pressed.
        /// </summary>
        internal EnumMMMainDocumentSelection EnumMMMainDocumentSelection
        {
            get
            {
                return m_lMMSelection;
            }
        }

        /// <summary>
        /// Must be called before the form loads, because Load reads both values; bChangeType
        /// switches the form into its change-type wording.
        /// </summary>
        internal void SetOldMergeType(Microsoft.Office.Interop.Word.WdMailMergeMainDocType nCurrDocType, bool bChangeType)
        {
            m_enumOldMergeType = nCurrDocType;
            m_bChangeType = bChangeType;
        }

        internal Microsoft.Office.Interop.Word.WdMailMergeMainDocType MergeType
        {
            set
            {
                m_enumMergeType = value;
            }
        }

        private void btnActive_Click(System.Object sender, System.EventArgs e)
        {
            //return the active window
            m_lMMSelection = EnumMMMainDocumentSelection.ENUM_ACTIVEWINDOW;
            // Saves the position at close as well, so it is stored even when the form was never
            // moved.
            RememberWindowPosition();
            this.Close();
        }

        private void btnSelect_Click(System.Object sender, System.EventArgs e)
        {
            // Connected and stand-alone modes select from WorkSite; offline and any other mode
            // fall back to the file system.
            switch (_wsCmdMgr.GetConnectionMode())
            {
                case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_CONNECTED:
                case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_STAND_ALONE:
                    m_lMMSelection = EnumMMMainDocumentSelection.ENUM_WORKSITE;
                    break;
                default:
                    m_lMMSelection = EnumMMMainDocumentSelection.ENUM_FILESYSTEM;
                    break;
            }
            RememberWindowPosition();
            this.Close();
        }

        private void InitWindowPosition()
        {
            // Restores the position stored by RememberWindowPosition as "Left|Top". If the key or
            // value is missing, the value is malformed, or a coordinate is not positive, it
            // centers the form on its parent instead.
            using (Microsoft.Win32.RegistryKey oRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (oRegKey != null)
                {
                    string strPosition = oRegKey.GetValue("MM-SelectMain", null) as string;
                    if (!string.IsNullOrEmpty(strPosition))
                    {
                        string[] arrInfo = strPosition.Split('|');
                        if (arrInfo.Length == 2)
                        {
                            // A non-numeric part makes Convert.ChangeType throw FormatException,
                            // which is not caught here.
                            int iLeft = (int)Convert.ChangeType(arrInfo[0], typeof(int));
                            int iTop = (int)Convert.ChangeType(arrInfo[1], typeof(int));
                            if ((iLeft > 0) && (iTop > 0))
                            {
                                SetDesktopBounds(iLeft, iTop, Width, Height);
                                return;
                            }
                        }
                    }
                }
            }
            CenterToParent();
        }

        private void RememberWindowPosition()
        {
            using (Microsoft.Win32.RegistryKey oRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (oRegKey != null)
                    oRegKey.SetValue("MM-SelectMain", Left.ToString() + "|" + Top.ToString());
            }
        }

        private void MMSelectMain_Load(System.Object sender, System.EventArgs e)
        {
            // Called first so the form is placed before any text is filled in.
            InitWindowPosition();

            this.Text = Properties.LocalizableResources.CAPTION_IDS_EDIT_MAIN_DOC;
            // Word raises an error for ActiveDocument when no document is open, so this form
            // requires an open active document.
            String strActiveDocName = m_wdApp.ActiveDocument.Name;

            btnSelect.Text = Properties.LocalizableResources.IDS_BTN_SEL_FROM_IMAN;

            string strFromDoc = "";
            string strToDoc = "";
            string strDocType = "";

            // In change-type mode the active document is the "from" part and the old type's label
            // is the "to" part; btnActive offers the type change instead of the plain
            // active-window choice.
            if (m_bChangeType == true)
            {
                btnActive.Text = Properties.LocalizableResources.IDS_BTN_CHANGE_TYPE;
                strFromDoc = strActiveDocName;

                // A type outside these four cases leaves strToDoc as an empty string, so %2 is
                // replaced by nothing.
                switch (m_enumOldMergeType)
                {
                    case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdFormLetters:
                        strToDoc = Properties.LocalizableResources.IDS_MM_FORMAT1;
                        break;
                    case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdMailingLabels:
                        strToDoc = Properties.LocalizableResources.IDS_MM_FORMAT2;
                        break;
                    case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdEnvelopes:
                        strToDoc = Properties.LocalizableResources.IDS_MM_FORMAT3;
                        break;
                    case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdCatalog:
                        strToDoc = Properties.LocalizableResources.IDS_MM_FORMAT4;
                        break;
                }
            }
            else
            {
                btnActive.Text = Properties.LocalizableResources.IDS_BTN_ACTIVE_WND;
            }

            string strOldDocType = "";
            // Computed in both modes; the next block decides whether this label fills %1 or %3.
            switch (m_enumMergeType)
            {
                case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdFormLetters:
                    strOldDocType = Properties.LocalizableResources.IDS_MM_FORMAT1;
                    break;
                case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdMailingLabels:
                    strOldDocType = Properties.LocalizableResources.IDS_MM_FORMAT2;
                    break;
                case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdEnvelopes:
                    strOldDocType = Properties.LocalizableResources.IDS_MM_FORMAT3;
                    break;
                case Microsoft.Office.Interop.Word.WdMailMergeMainDocType.wdCatalog:
                    strOldDocType = Properties.LocalizableResources.IDS_MM_FORMAT4;
                    break;
            }

            // In normal mode the roles flip. For example, with MergeType wdMailingLabels, %1
            // becomes the IDS_MM_FORMAT2 label and %2 becomes the active document's name.
            if (m_bChangeType == false)
            {
                strFromDoc = strOldDocType;
                strToDoc = strActiveDocName;
            }
            else
            {
                strDocType = strOldDocType;
            }

            String strPrompt;

            // Here the mode only decides the template or the %3 value. Change-type prompts are
            // finished inside this switch; normal-mode prompts are finished in the block after it.
            switch (_wsCmdMgr.GetConnectionMode())
            {
                case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_CONNECTED:
                case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_STAND_ALONE:
                    if (m_bChangeType == false)
                    {
                        strDocType = Properties.LocalizableResources._WORKSITE;
                    }
                    else
                    {
                        strPrompt = Properties.LocalizableResources.IDS_LABEL_SEL_DOC;
                        // String.Replace replaces every occurrence, and a placeholder missing from
                        // the template is simply left out of the result.
                        strPrompt = strPrompt.Replace("%1", strFromDoc);
                        strPrompt = strPrompt.Replace("%2", strToDoc);
                        strPrompt = strPrompt.Replace("%3", strDocType);
                        this.lblPrompt.Text = strPrompt;
                    }
                break;
                // The explicit offline case and any unknown mode share the portable wording.
                case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_OFFLINE:
                default:
                    if (m_bChangeType == false)
                    {
                        strDocType = Properties.LocalizableResources.IDS_PORTABLE;
                    }
                    else
                    {
                        strPrompt = Properties.LocalizableResources.IDS_LABEL_SEL_DOC1;
                        strPrompt = strPrompt.Replace("%1", strFromDoc);
                        strPrompt = strPrompt.Replace("%2", strToDoc);
                        strPrompt = strPrompt.Replace("%3", strDocType);
                        this.lblPrompt.Text = strPrompt;
                    }
                break;
            }

            // Normal mode always uses the IDS_LABEL_SEL_DOC2 template. For example, in connected
            // mode with wdFormLetters, it fills %1 with the IDS_MM_FORMAT1 label, %2 with the
            // active document name and %3 with the _WORKSITE resource text.
            if (m_bChangeType == false)
            {
                strPrompt = Properties.LocalizableResources.IDS_LABEL_SEL_DOC2;
                strPrompt = strPrompt.Replace("%1", strFromDoc);
                strPrompt = strPrompt.Replace("%2", strToDoc);
                strPrompt = strPrompt.Replace("%3", strDocType);
                this.lblPrompt.Text = strPrompt;
            }
        }
    }
}

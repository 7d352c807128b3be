/*
 * A dialog that lets the user pick a mail-merge data source or header source. When the form loads,
 * it lists eligible open Word documents and chooses its prompt, button and caption texts from the
 * selection kind and the WorkSite connection mode. The select button delegates the choice to the
 * command manager. The caller must set WordApplication, WSCommandManager and EnumMMSelection
 * before showing the form, because Load dereferences them. After the form closes, the caller reads
 * MMReturnFilename and MMReturnFileIsReadOnly, where a null filename means nothing was chosen. The
 * window position is saved under a per-user registry value and restored on the next load.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class MMSelectDataHeaderDoc : LocalizableMMSelectDataHeaderDoc
    {
        private Microsoft.Office.Interop.Word.Application m_wdApp;
        private WSCommandManager _wsCmdMgr;
        private MiscUtils _miscUtils;
        private Com.weldaVo.WorkSiteAddinInterfaces.WSOptions _wsOptions;
        /// <summary>
        /// Chooses the prompt, button and caption texts in Load and the title passed on in
        /// cmdSelect_Click.
        /// </summary>
        private Com.weldaVo.WorkSiteAddinInterfaces.EnumMMSelection m_lMMSelection;
        /// <summary>
        /// Stays null unless cmdSelect_Click gets a confirmed choice, so the caller can treat null
        /// as a cancel.
        /// </summary>
        private String strMMReturnFilename;
        /// <summary>
        /// Meaningful only when strMMReturnFilename is non-null; it is written in the same step.
        /// </summary>
        private bool m_boolMMReturnFileIsReadOnly;

        //save word documents
        private Hashtable docHash;
        /// <summary>
        /// Captions of the listed windows in Word's window order; docHash maps each of these
        /// captions to the document's full path.
        /// </summary>
        private ArrayList _aDocList;

        public MMSelectDataHeaderDoc()
        {
            // Starting at null means closing the form any way other than a confirmed selection
            // reports no file.
            strMMReturnFilename = null;
            this.LocationChanged += new System.EventHandler(MMSelectDataHeaderDoc_LocationChanged);
            this.lstOpenDocs.DoubleClick += new System.EventHandler(this.lstOpenDocs_DoubleClick);
            this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
            this.cmdSelect.Click += new System.EventHandler(this.cmdSelect_Click);
            this.IDCancel.Click += new System.EventHandler(this.IDCancel_Click);
            this.Load += new System.EventHandler(this.frmMMSelectDataHeaderDoc_Load);
        }

        private void MMSelectDataHeaderDoc_LocationChanged(object sender, EventArgs e)
        {
            // The Visible check skips moves made while the form is hidden, so only positions the
            // user could see are stored.
            if (Visible)
                RememberWindowPosition();
        }

        public object WordApplication
        {
            set
            {
                // Values that are not a Word Application are ignored, leaving m_wdApp unchanged
                // and null if never set; Load would then fail when it enumerates m_wdApp.Windows.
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

        public Com.weldaVo.WorkSiteAddinInterfaces.WSOptions WSOptions
        {
            set
            {
                this._wsOptions = value;
            }
        }

        public Com.weldaVo.WorkSiteAddinInterfaces.EnumMMSelection EnumMMSelection
        {
            set
            {
                m_lMMSelection = value;
            }
        }

        /// <summary>
        /// Null after Cancel or after the form closes without a confirmed selection; otherwise this
        /// is the name returned by SelectDataHeaderSourceDocument.
        /// </summary>
        public String MMReturnFilename
        {
            get
            {
                return strMMReturnFilename;
            }
        }

        public bool MMReturnFileIsReadOnly
        {
            get
            {
                return m_boolMMReturnFileIsReadOnly;
            }
        }

        private void frmMMSelectDataHeaderDoc_Load(System.Object sender, System.EventArgs e)
        {
            // The collections are created on first use and cleared, so each load starts from empty
            // state.
            if (docHash == null)
            {
                docHash = new Hashtable();
            }

            if (_aDocList == null)
            {
                _aDocList = new System.Collections.ArrayList();
            }

            docHash.Clear();
            _aDocList.Clear();

            // Reset here as well as in the constructor, so a value from an earlier showing of the
            // same instance cannot leak through.
            strMMReturnFilename = null;
            InitWindowPosition();

            this.groupBox1.Text = Properties.LocalizableResources.IDS_LABEL_OPENED_DOCS;

            switch (m_lMMSelection)
            {
                case EnumMMSelection.ENUM_SEL_DATASOURCE:
                // Stand-alone and connected modes share one set of texts and offline uses the
                // alternate set; any other mode leaves the prompt and button with their designer
                // texts.
                switch (_wsCmdMgr.GetConnectionMode())
                {
                    case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_STAND_ALONE:
                    case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_CONNECTED:
                        this.txtPrompt.Text = Properties.LocalizableResources.IDS_LABEL_SEL_DATASOUCE;
                        this.cmdSelect.Text = Properties.LocalizableResources.IDS_BTN_DATA_SOURCE;
                    break;
                    case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_OFFLINE:
                        this.txtPrompt.Text = Properties.LocalizableResources.IDS_LABEL_SEL_DATASOUCE1;
                        this.cmdSelect.Text = Properties.LocalizableResources.IDS_BTN_DATA_SOURCE1;
                    break;
                }
                this.Text = Properties.LocalizableResources.CAPTION_SEL_DATA_SOURCE;
                break;
                case EnumMMSelection.ENUM_SEL_HEADERSOURCE:
                switch (_wsCmdMgr.GetConnectionMode())
                {
                    case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_STAND_ALONE:
                    case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_CONNECTED:
                        this.txtPrompt.Text = Properties.LocalizableResources.IDS_LABEL_SEL_HEADER_SOURCE;
                        this.cmdSelect.Text = Properties.LocalizableResources.IDS_BTN_HEADER_SOURCE;
                    break;
                    case Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.WORKSITE_OFFLINE:
                        this.txtPrompt.Text = Properties.LocalizableResources.IDS_LABEL_SEL_HEADER_SOURCE1;
                        this.cmdSelect.Text = Properties.LocalizableResources.IDS_BTN_HEADER_SOURCE1;
                    break;
                }
                this.Text = Properties.LocalizableResources.CAPTION_SEL_HEADER_SOURCE;
                break;
                // Any selection value other than data source or header source gets the generic
                // main-document texts.
                default:
                this.txtPrompt.Text = Properties.LocalizableResources.IDS_LABEL_SEL_DATE_HEADER;
                this.cmdSelect.Text = Properties.LocalizableResources.IDS_BTN_HEADER_SOURCE;
                this.Text = Properties.LocalizableResources.CAPTION_IDS_EDIT_MAIN_DOC;
                break;
            }

            Microsoft.Office.Interop.Word.Window doc;
            // Word keeps one window per view, so a document open in two windows is listed twice
            // under different captions.
            foreach (Microsoft.Office.Interop.Word.Window currentDoc in m_wdApp.Windows)
            {
                doc = currentDoc;
                Microsoft.Office.Interop.Word.WdMailMergeState sState = doc.Document.MailMerge.State;
                // Only documents that are plain documents or already serve as a mail-merge data
                // source are offered; main documents and other merge states are skipped.
                if ((sState == Microsoft.Office.Interop.Word.WdMailMergeState.wdDataSource) ||
                    (sState == Microsoft.Office.Interop.Word.WdMailMergeState.wdNormalDocument))
                {
                    // Word gives a document that has never been saved an empty Path, so unsaved
                    // documents are left out.
                    if (doc.Document.Path.Length != 0)
                    {
                        // Captions are the hashtable keys, so two windows with the same caption
                        // would make Hashtable.Add throw ArgumentException.
                        docHash.Add(doc.Caption, doc.Document.FullName);
                        _aDocList.Add(doc.Caption);
                    }
                }
            }

            // If there are no open docs then disable the controls
            if (_aDocList.Count == 0)
            {
                this.lstOpenDocs.Enabled = false;
                this.cmdOpen.Enabled = false;
            }
            else
            {
                this.lstOpenDocs.Enabled = true;
                this.cmdOpen.Enabled = true;
                for (int x = 0; x < _aDocList.Count; x++)
                {
                    this.lstOpenDocs.Items.Add(_aDocList[x]);
                }
                // Index 0 exists because this branch runs only when at least one document was
                // collected; the first entry is preselected and focus goes to the open button.
                this.lstOpenDocs.SetSelected(0, true);
                cmdOpen.Select();
            }
        }

        private void IDCancel_Click(System.Object sender, System.EventArgs e)
        {
            // The caller reads a null MMReturnFilename after Close as the cancel result.
            strMMReturnFilename = null; //Indicate cancel
            this.Close();
        }

        private void RememberWindowPosition()
        {
            // CreateSubKey opens the key or creates it if it is missing. The position is stored as
            // "Left|Top", for example "120|80".
            using (Microsoft.Win32.RegistryKey oRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (oRegKey != null)
                    oRegKey.SetValue("MM-DataHeader", Left.ToString() + "|" + Top.ToString());
            }
        }

        private void InitWindowPosition()
        {
            // OpenSubKey returns null when the key has never been written, and that case falls
            // through to CenterToParent.
            using (Microsoft.Win32.RegistryKey oRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Window Size"))
            {
                if (oRegKey != null)
                {
                    string strPosition = oRegKey.GetValue("MM-DataHeader", null) as string;
                    if (!string.IsNullOrEmpty(strPosition))
                    {
                        string[] arrInfo = strPosition.Split('|');
                        if (arrInfo.Length == 2)
                        {
                            // A part that is not an integer makes Convert.ChangeType throw
                            // FormatException, which is not caught here.
                            int iLeft = (int)Convert.ChangeType(arrInfo[0], typeof(int));
                            int iTop = (int)Convert.ChangeType(arrInfo[1], typeof(int));
                            // Only positive coordinates are restored. A stored "0|80" or a
                            // negative value, such as a window on a monitor left of the primary,
                            // centers the form instead.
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

        private void cmdSelect_Click(System.Object sender, System.EventArgs e)
        {
            string strTitle;
            if (m_lMMSelection == EnumMMSelection.ENUM_SEL_DATASOURCE)
            {
                strTitle = Properties.LocalizableResources.IDS_SELECTDATASOURCECAPTION;
            }
            else
            {
                strTitle = Properties.LocalizableResources.IDS_SELECTDATASOURCECAPTION;
            }

            // Both locals are passed by ref and filled in by SelectDataHeaderSourceDocument. They
            // are copied to the results only when it returns true; on false the dialog stays open
            // for another try.
            string strSelectedFilename = null;
            bool bSelectedFileReadOnly = false;
            //let workSite show the list of documents for the user to choose.
            if (_wsCmdMgr.SelectDataHeaderSourceDocument(this, strTitle, ref strSelectedFilename, ref bSelectedFileReadOnly))
            {
                strMMReturnFilename = strSelectedFilename;
                m_boolMMReturnFileIsReadOnly = bSelectedFileReadOnly;
                this.Close();
            }
        }
    }
}

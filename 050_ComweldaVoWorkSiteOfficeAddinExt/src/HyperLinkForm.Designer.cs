using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using System.Windows.Forms;

    public partial class HyperLinkForm : LocalizableHyperLinkForm
    {
        private bool m_bSelectionInDocument;     //true if this dlg is called to select a hyperlink from selected text of a document

        #region constructor
        public HyperLinkForm()
        {
            m_bSelectionInDocument = false;
        }
        #endregion

        #region properties
        public bool SetSelectionInDocument
        {
            set
            {
                m_bSelectionInDocument = value;
                if (m_bSelectionInDocument)
                {
                    this.txtHyperlinkText.Text = Properties.LocalizableResources.IDS_SELECTIONINDOCUMENT;
                    this.txtHyperlinkText.Enabled = false;
                }
                else
                {
                    this.txtHyperlinkText.Enabled = true;
                }
            }
        }
        public string HyperlinkText
        {
            get
            {
                string strInput = "";
                if (!m_bSelectionInDocument)
                {
                    strInput = this.txtHyperlinkText.Text;
                }
                return strInput;
            }
            set
            {
                if (!m_bSelectionInDocument)
                {
                    this.txtHyperlinkText.Text = value;
                }
            }
        }
        public string SetHyperlink
        {
            set
            {
                this.lblHyperlink.Text = value;
            }
        }
        #endregion
    }
}

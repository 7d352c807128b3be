// Designer half of HyperLinkForm (the Insert Hyperlink dialog), missing from the first commit: its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableHyperLinkForm : Form
    {
        protected internal Label lblHyperlink;
        protected internal TextBox txtHyperlinkText;

        public LocalizableHyperLinkForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblHyperlink = new Label();
            txtHyperlinkText = new TextBox();
            SuspendLayout();
            lblHyperlink.Location = new Point(12, 12);
            lblHyperlink.Size = new Size(200, 23);
            lblHyperlink.Text = "Text to display:";
            Controls.Add(lblHyperlink);
            txtHyperlinkText.Location = new Point(12, 40);
            txtHyperlinkText.Size = new Size(200, 23);
            Controls.Add(txtHyperlinkText);
            ClientSize = new Size(484, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Insert Hyperlink";
            ResumeLayout(false);
        }
    }
}

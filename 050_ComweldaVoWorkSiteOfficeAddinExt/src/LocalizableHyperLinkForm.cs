// Designer half of HyperLinkForm (the Insert Hyperlink dialog): its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableHyperLinkForm : Form
    {
        protected internal Label lblHyperlink;
        protected internal TextBox txtHyperlinkText;
        protected internal Button btnOK;
        protected internal Button btnCancel;

        public LocalizableHyperLinkForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblHyperlink = new Label();
            txtHyperlinkText = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblHyperlink.Location = new Point(12, 12);
            lblHyperlink.Size = new Size(200, 23);
            lblHyperlink.Text = "Text to display:";
            Controls.Add(lblHyperlink);
            txtHyperlinkText.Location = new Point(12, 40);
            txtHyperlinkText.Size = new Size(200, 23);
            Controls.Add(txtHyperlinkText);
            btnOK.Location = new Point(316, 40);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Controls.Add(btnOK);
            btnCancel.Location = new Point(397, 40);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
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

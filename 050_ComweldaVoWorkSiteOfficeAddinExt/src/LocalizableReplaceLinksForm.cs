// Designer half of ReplaceLinksForm (the Replace Links dialog): its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableReplaceLinksForm : Form
    {
        protected internal ListView lstLinks;
        protected internal Button btnReplaceLink;
        protected internal Button btnOK;
        protected internal Button btnCancel;
        protected internal Button btnHelp;
        protected internal HelpProvider helpProvider1;

        public LocalizableReplaceLinksForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lstLinks = new ListView();
            btnReplaceLink = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            btnHelp = new Button();
            helpProvider1 = new HelpProvider();
            SuspendLayout();
            lstLinks.Location = new Point(12, 12);
            lstLinks.Size = new Size(460, 180);
            lstLinks.View = View.Details;
            lstLinks.FullRowSelect = true;
            Controls.Add(lstLinks);
            btnReplaceLink.Location = new Point(12, 202);
            btnReplaceLink.Size = new Size(150, 23);
            btnReplaceLink.Text = "Replace Link";
            Controls.Add(btnReplaceLink);
            btnOK.Location = new Point(12, 230);
            btnOK.Size = new Size(150, 23);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Controls.Add(btnOK);
            btnCancel.Location = new Point(12, 258);
            btnCancel.Size = new Size(150, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnCancel);
            btnHelp.Location = new Point(12, 286);
            btnHelp.Size = new Size(150, 23);
            btnHelp.Text = "Help";
            Controls.Add(btnHelp);
            ClientSize = new Size(484, 326);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Replace Links";
            ResumeLayout(false);
        }
    }
}

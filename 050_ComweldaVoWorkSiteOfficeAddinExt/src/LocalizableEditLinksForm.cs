// Designer half of EditLinksForm (the Edit Links dialog): its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableEditLinksForm : Form
    {
        protected internal ListView lstLinks;
        protected internal Button btnOpenSource;
        protected internal Button btnCheckOut;
        protected internal Button btnDownLoad;
        protected internal Button btnVersions;
        protected internal Button btnHelp;
        protected internal Button btnClose;
        protected internal HelpProvider helpProvider1;
        protected internal ImageList iDocImages;

        public LocalizableEditLinksForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lstLinks = new ListView();
            btnOpenSource = new Button();
            btnCheckOut = new Button();
            btnDownLoad = new Button();
            btnVersions = new Button();
            btnHelp = new Button();
            btnClose = new Button();
            helpProvider1 = new HelpProvider();
            iDocImages = new ImageList();
            SuspendLayout();
            lstLinks.Location = new Point(12, 12);
            lstLinks.Size = new Size(460, 180);
            lstLinks.View = View.Details;
            lstLinks.FullRowSelect = true;
            Controls.Add(lstLinks);
            btnOpenSource.Location = new Point(12, 202);
            btnOpenSource.Size = new Size(150, 23);
            btnOpenSource.Text = "Open Source";
            Controls.Add(btnOpenSource);
            btnCheckOut.Location = new Point(12, 230);
            btnCheckOut.Size = new Size(150, 23);
            btnCheckOut.Text = "Check Out";
            Controls.Add(btnCheckOut);
            btnDownLoad.Location = new Point(12, 258);
            btnDownLoad.Size = new Size(150, 23);
            btnDownLoad.Text = "Download";
            Controls.Add(btnDownLoad);
            btnVersions.Location = new Point(12, 286);
            btnVersions.Size = new Size(150, 23);
            btnVersions.Text = "Versions";
            Controls.Add(btnVersions);
            btnHelp.Location = new Point(12, 314);
            btnHelp.Size = new Size(150, 23);
            btnHelp.Text = "Help";
            Controls.Add(btnHelp);
            btnClose.Location = new Point(12, 342);
            btnClose.Size = new Size(150, 23);
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            Controls.Add(btnClose);
            ClientSize = new Size(484, 382);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "WorkSite Links";
            ResumeLayout(false);
        }
    }
}

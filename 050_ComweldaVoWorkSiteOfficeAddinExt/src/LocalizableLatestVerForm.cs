// Designer half of LatestVerForm (the link-version choice dialog): its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableLatestVerForm : Form
    {
        protected internal Label lblPrompt;
        protected internal Label lblPrompt1;
        protected internal Label lblDocumentDescription;
        protected internal Button btnLatestVersion;
        protected internal Button btnThisVersion;
        protected internal Button btnHelp;
        protected internal HelpProvider helpProvider1;

        public LocalizableLatestVerForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblPrompt = new Label();
            lblPrompt1 = new Label();
            lblDocumentDescription = new Label();
            btnLatestVersion = new Button();
            btnThisVersion = new Button();
            btnHelp = new Button();
            helpProvider1 = new HelpProvider();
            SuspendLayout();
            lblPrompt.Location = new Point(12, 12);
            lblPrompt.Size = new Size(200, 23);
            Controls.Add(lblPrompt);
            lblPrompt1.Location = new Point(12, 40);
            lblPrompt1.Size = new Size(200, 23);
            Controls.Add(lblPrompt1);
            lblDocumentDescription.Location = new Point(12, 68);
            lblDocumentDescription.Size = new Size(200, 23);
            Controls.Add(lblDocumentDescription);
            btnLatestVersion.Location = new Point(12, 96);
            btnLatestVersion.Size = new Size(150, 23);
            btnLatestVersion.Text = "Latest Version";
            Controls.Add(btnLatestVersion);
            btnThisVersion.Location = new Point(12, 124);
            btnThisVersion.Size = new Size(150, 23);
            btnThisVersion.Text = "This Version";
            Controls.Add(btnThisVersion);
            btnHelp.Location = new Point(12, 152);
            btnHelp.Size = new Size(150, 23);
            btnHelp.Text = "Help";
            Controls.Add(btnHelp);
            ClientSize = new Size(484, 192);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Link Version";
            ResumeLayout(false);
        }
    }
}

// Designer half of AboutBox (the About dialog): its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableAboutBox : Form
    {
        protected internal Label lblVersion;
        protected internal Label lblAppMode;
        protected internal PictureBox logoPictureBox;
        protected internal ListView lvwSession;

        public LocalizableAboutBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblVersion = new Label();
            lblAppMode = new Label();
            logoPictureBox = new PictureBox();
            lvwSession = new ListView();
            SuspendLayout();
            lblVersion.Location = new Point(12, 12);
            lblVersion.Size = new Size(200, 23);
            Controls.Add(lblVersion);
            lblAppMode.Location = new Point(12, 40);
            lblAppMode.Size = new Size(200, 23);
            Controls.Add(lblAppMode);
            logoPictureBox.Location = new Point(12, 68);
            logoPictureBox.Size = new Size(120, 60);
            Controls.Add(logoPictureBox);
            lvwSession.Location = new Point(12, 138);
            lvwSession.Size = new Size(460, 180);
            lvwSession.View = View.Details;
            lvwSession.FullRowSelect = true;
            lvwSession.Columns.Add("Session", 200);
            lvwSession.Columns.Add("User", 150);
            Controls.Add(lvwSession);
            ClientSize = new Size(484, 340);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About WorkSite";
            ResumeLayout(false);
        }
    }
}

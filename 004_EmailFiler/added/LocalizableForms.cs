// Designer halves of AbortRetryForm, DupNotificationForm and ProgressBarForm (Forms.cs): their controls and
// layout. The forms wire the buttons and set the texts themselves.
using System.Drawing;
using System.Windows.Forms;

namespace EmailFiler
{
    public class LocalizableAbortRetryForm : Form
    {
        protected Label lblMessage;
        protected TextBox txtDetails;
        protected Button btnRetry;
        protected Button btnSkip;
        protected Button btnCancel;
        protected Button btnDetails;

        public LocalizableAbortRetryForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblMessage = new Label();
            txtDetails = new TextBox();
            btnRetry = new Button();
            btnSkip = new Button();
            btnCancel = new Button();
            btnDetails = new Button();
            SuspendLayout();
            lblMessage.Name = "lblMessage";
            lblMessage.Location = new Point(12, 9);
            lblMessage.Size = new Size(440, 90);
            btnRetry.Name = "btnRetry";
            btnRetry.Location = new Point(12, 105);
            btnRetry.Size = new Size(80, 25);
            btnRetry.Text = "&Retry";
            btnSkip.Name = "btnSkip";
            btnSkip.Location = new Point(98, 105);
            btnSkip.Size = new Size(80, 25);
            btnSkip.Text = "&Skip";
            btnCancel.Name = "btnCancel";
            btnCancel.Location = new Point(184, 105);
            btnCancel.Size = new Size(80, 25);
            btnCancel.Text = "Cancel";
            btnDetails.Name = "btnDetails";
            btnDetails.Location = new Point(352, 105);
            btnDetails.Size = new Size(100, 25);
            btnDetails.Text = "Details >>";
            txtDetails.Name = "txtDetails";
            txtDetails.Location = new Point(12, 140);
            txtDetails.Size = new Size(440, 260);
            txtDetails.Multiline = true;
            txtDetails.ReadOnly = true;
            txtDetails.ScrollBars = ScrollBars.Vertical;
            ClientSize = new Size(464, 412);
            Controls.Add(lblMessage);
            Controls.Add(btnRetry);
            Controls.Add(btnSkip);
            Controls.Add(btnCancel);
            Controls.Add(btnDetails);
            Controls.Add(txtDetails);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "WorkSite";
            ResumeLayout(false);
        }
    }

    public class LocalizableDupNotificationForm : Form
    {
        protected Label lblMessage;
        protected CheckBox chkDontWarn;
        protected Button btnOK;
        protected Button btnCancel;

        public LocalizableDupNotificationForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblMessage = new Label();
            chkDontWarn = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblMessage.Name = "lblMessage";
            lblMessage.Location = new Point(12, 12);
            lblMessage.Size = new Size(330, 50);
            chkDontWarn.Name = "chkDontWarn";
            chkDontWarn.Location = new Point(12, 70);
            chkDontWarn.Size = new Size(330, 20);
            chkDontWarn.Text = "Don't show this message again";
            btnOK.Name = "btnOK";
            btnOK.Location = new Point(176, 100);
            btnOK.Size = new Size(80, 25);
            btnOK.Text = "OK";
            btnCancel.Name = "btnCancel";
            btnCancel.Location = new Point(262, 100);
            btnCancel.Size = new Size(80, 25);
            btnCancel.Text = "Cancel";
            ClientSize = new Size(354, 137);
            Controls.Add(lblMessage);
            Controls.Add(chkDontWarn);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "WorkSite";
            ResumeLayout(false);
        }
    }

    public class LocalizableProgressBarForm : Form
    {
        protected Label lblMessage;
        protected Label lblProgress;
        protected ProgressBar pbStatus;
        protected Button btnCancel;

        public LocalizableProgressBarForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblMessage = new Label();
            lblProgress = new Label();
            pbStatus = new ProgressBar();
            btnCancel = new Button();
            SuspendLayout();
            lblMessage.Name = "lblMessage";
            lblMessage.Location = new Point(79, 13);
            lblMessage.Size = new Size(300, 40);
            lblProgress.Name = "lblProgress";
            lblProgress.Location = new Point(79, 55);
            lblProgress.Size = new Size(300, 15);
            pbStatus.Name = "pbStatus";
            pbStatus.Location = new Point(18, 78);
            pbStatus.Size = new Size(361, 20);
            pbStatus.Minimum = 0;
            pbStatus.Maximum = 100;
            btnCancel.Name = "btnCancel";
            btnCancel.Location = new Point(299, 108);
            btnCancel.Size = new Size(80, 25);
            btnCancel.Text = "Cancel";
            ClientSize = new Size(391, 145);
            Controls.Add(lblMessage);
            Controls.Add(lblProgress);
            Controls.Add(pbStatus);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "WorkSite";
            ResumeLayout(false);
        }
    }
}

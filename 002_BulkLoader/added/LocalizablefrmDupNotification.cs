// Designer half of frmDupNotification (the duplicate warning dialog): its
// controls and layout. frmDupNotification fills txtMessage and reads chkDontWarn.
using System.Drawing;
using System.Windows.Forms;

namespace BulkLoader
{
    public class LocalizablefrmDupNotification : Form
    {
        protected Label txtMessage;
        protected CheckBox chkDontWarn;
        protected Button cmdOK;
        protected Button cmdCancel;

        public LocalizablefrmDupNotification()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            txtMessage = new Label();
            chkDontWarn = new CheckBox();
            cmdOK = new Button();
            cmdCancel = new Button();
            SuspendLayout();
            txtMessage.Name = "txtMessage";
            txtMessage.Location = new Point(12, 12);
            txtMessage.Size = new Size(330, 50);
            chkDontWarn.Name = "chkDontWarn";
            chkDontWarn.Location = new Point(12, 70);
            chkDontWarn.Size = new Size(330, 20);
            chkDontWarn.Text = "Don't show this message again";
            cmdOK.Name = "cmdOK";
            cmdOK.Location = new Point(176, 100);
            cmdOK.Size = new Size(80, 25);
            cmdOK.Text = "OK";
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Location = new Point(262, 100);
            cmdCancel.Size = new Size(80, 25);
            cmdCancel.Text = "Cancel";
            ClientSize = new Size(354, 137);
            Controls.Add(txtMessage);
            Controls.Add(chkDontWarn);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "WorkSite";
            ResumeLayout(false);
        }
    }
}

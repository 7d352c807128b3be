// Designer half of FormSpooling (the filing progress dialog): its controls and
// layout. txtProgress's text is the format FormSpooling fills with the current count ({0}) and the total ({1}).
using System.Drawing;
using System.Windows.Forms;

namespace BulkLoader
{
    public class LocalizableFormSpooling : Form
    {
        protected Label txtProgress;
        protected Button cmdCancel;

        public LocalizableFormSpooling()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            txtProgress = new Label();
            cmdCancel = new Button();
            SuspendLayout();
            txtProgress.Name = "txtProgress";
            txtProgress.Location = new Point(12, 15);
            txtProgress.Size = new Size(280, 20);
            txtProgress.Text = "Filing message {0} of {1}...";
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Location = new Point(112, 45);
            cmdCancel.Size = new Size(80, 25);
            cmdCancel.Text = "Cancel";
            ClientSize = new Size(304, 82);
            Controls.Add(txtProgress);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Filing";
            ResumeLayout(false);
        }
    }
}

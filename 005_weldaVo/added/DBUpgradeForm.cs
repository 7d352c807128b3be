// WorkSiteEmailManagement.DBUpgradeForm: the progress window zalneLioWrapper.DoDBUpgrade
// shows while it upgrades the local filing-history database, one step per filing location.
using System.Drawing;
using System.Windows.Forms;

namespace WorkSiteEmailManagement
{
    public class DBUpgradeForm : Form
    {
        private Label labelProgress;
        private ProgressBar progressBar;

        public DBUpgradeForm()
        {
            this.labelProgress = new Label { Location = new Point(12, 12), Size = new Size(360, 20) };
            this.progressBar = new ProgressBar { Location = new Point(12, 38), Size = new Size(360, 20), Step = 1 };
            this.ClientSize = new Size(384, 70);
            this.Controls.AddRange(new Control[] { this.labelProgress, this.progressBar });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>Before the count is known: the bar runs as a marquee.</summary>
        public void InitializeEx()
        {
            this.progressBar.Style = ProgressBarStyle.Marquee;
            Application.DoEvents();
        }

        /// <summary>The upgrade has count steps.</summary>
        public void Initialize(int count)
        {
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = count > 0 ? count : 1;
            this.progressBar.Value = 0;
            Application.DoEvents();
        }

        /// <summary>One step done; text is what the window shows (empty text only advances).</summary>
        public void SetProgress(string text)
        {
            if (!string.IsNullOrEmpty(text))
                this.labelProgress.Text = text;
            this.progressBar.PerformStep();
            Application.DoEvents();
        }
    }
}

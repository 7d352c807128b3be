// "Search Window" page of the preferences: the search window's settings kept by WSOptions (maximum rows,
// automatic search after typing, fit columns to the window).
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Search;

namespace Jaldenex.Worksite.Windows
{
    public class MinerGeneralControl : UserControl, ISearchPreference
    {
        private WSOptions options;
        private Label lblMaxRows;
        private NumericUpDown nmMaxRows;
        private CheckBox chAutoStart;
        private NumericUpDown nmAutostartSeconds;
        private CheckBox chAutoFit;

        public MinerGeneralControl()
        {
            this.lblMaxRows = new Label();
            this.nmMaxRows = new NumericUpDown();
            this.chAutoStart = new CheckBox();
            this.nmAutostartSeconds = new NumericUpDown();
            this.chAutoFit = new CheckBox();
            this.SuspendLayout();
            this.lblMaxRows.Location = new System.Drawing.Point(8, 26);
            this.lblMaxRows.Size = new System.Drawing.Size(200, 20);
            this.lblMaxRows.Text = "Maximum results:";
            this.nmMaxRows.Location = new System.Drawing.Point(210, 24);
            this.nmMaxRows.Size = new System.Drawing.Size(80, 20);
            this.nmMaxRows.Minimum = 1;
            this.nmMaxRows.Maximum = 100000;
            this.chAutoStart.Location = new System.Drawing.Point(8, 56);
            this.chAutoStart.Size = new System.Drawing.Size(200, 20);
            this.chAutoStart.Text = "Search automatically after (seconds):";
            this.chAutoStart.CheckedChanged += (s, e) => nmAutostartSeconds.Enabled = chAutoStart.Checked;
            this.nmAutostartSeconds.Location = new System.Drawing.Point(210, 56);
            this.nmAutostartSeconds.Size = new System.Drawing.Size(80, 20);
            this.nmAutostartSeconds.Minimum = 1;
            this.nmAutostartSeconds.Maximum = 60;
            this.chAutoFit.Location = new System.Drawing.Point(8, 86);
            this.chAutoFit.Size = new System.Drawing.Size(280, 20);
            this.chAutoFit.Text = "Fit columns to the window";
            this.Controls.Add(this.lblMaxRows);
            this.Controls.Add(this.nmMaxRows);
            this.Controls.Add(this.chAutoStart);
            this.Controls.Add(this.nmAutostartSeconds);
            this.Controls.Add(this.chAutoFit);
            this.Size = new System.Drawing.Size(500, 240);
            this.ResumeLayout(false);
        }

        public void SetCurrentSession(IManSession session)
        {
        }

        public void LoadControl()
        {
            options = new WSOptions();
            nmMaxRows.Value = System.Math.Max(nmMaxRows.Minimum, System.Math.Min(nmMaxRows.Maximum, options.MaxRows));
            nmAutostartSeconds.Value = System.Math.Max(nmAutostartSeconds.Minimum, System.Math.Min(nmAutostartSeconds.Maximum, options.AutostartSeconds));
            chAutoStart.Checked = options.AutoStartEnabled;
            nmAutostartSeconds.Enabled = chAutoStart.Checked;
            chAutoFit.Checked = options.AutoFit;
        }

        public void ApplyChanges()
        {
            if (options == null)
                return;
            options.MaxRows = (int)nmMaxRows.Value;
            options.AutostartSeconds = (int)nmAutostartSeconds.Value;
            options.AutoStartEnabled = chAutoStart.Checked;
            options.AutoFit = chAutoFit.Checked;
        }
    }
}

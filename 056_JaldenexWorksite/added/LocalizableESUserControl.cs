// Designer base of ESUserControl: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableESUserControl : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.NumericUpDown nmNumResults;
        protected System.Windows.Forms.CheckBox chSupportTimeout;
        protected System.Windows.Forms.NumericUpDown nmTimeoutInterval;
        protected System.Windows.Forms.Button button1;

        public LocalizableESUserControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.nmNumResults = new System.Windows.Forms.NumericUpDown();
            this.chSupportTimeout = new System.Windows.Forms.CheckBox();
            this.nmTimeoutInterval = new System.Windows.Forms.NumericUpDown();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.nmNumResults.Name = "nmNumResults";
            this.nmNumResults.Location = new System.Drawing.Point(200, 24);
            this.nmNumResults.Size = new System.Drawing.Size(80, 20);
            this.Controls.Add(this.nmNumResults);
            this.chSupportTimeout.Name = "chSupportTimeout";
            this.chSupportTimeout.Location = new System.Drawing.Point(8, 56);
            this.chSupportTimeout.Size = new System.Drawing.Size(190, 20);
            this.chSupportTimeout.Text = "Stop the search after (seconds):";
            this.Controls.Add(this.chSupportTimeout);
            this.nmTimeoutInterval.Name = "nmTimeoutInterval";
            this.nmTimeoutInterval.Location = new System.Drawing.Point(200, 56);
            this.nmTimeoutInterval.Size = new System.Drawing.Size(80, 20);
            this.Controls.Add(this.nmTimeoutInterval);
            this.button1.Name = "button1";
            this.button1.Location = new System.Drawing.Point(8, 96);
            this.button1.Size = new System.Drawing.Size(190, 24);
            this.button1.Text = "Clear recent searches";
            this.Controls.Add(this.button1);
            this.Size = new System.Drawing.Size(500, 240);
            this.Name = "ESUserControl";
            this.ResumeLayout(false);
        }
    }
}

// Designer base of DateFormOn: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableDateFormOn : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.DateTimePicker dateOn;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;

        public LocalizableDateFormOn()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dateOn = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.dateOn.Name = "dateOn";
            this.dateOn.Location = new System.Drawing.Point(12, 12);
            this.dateOn.Size = new System.Drawing.Size(220, 20);
            this.dateOn.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Controls.Add(this.dateOn);
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new System.Drawing.Point(70, 48);
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Controls.Add(this.btnOK);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(155, 48);
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Controls.Add(this.btnCancel);
            this.ClientSize = new System.Drawing.Size(260, 120);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Name = "DateFormOn";
            this.ResumeLayout(false);
        }
    }
}

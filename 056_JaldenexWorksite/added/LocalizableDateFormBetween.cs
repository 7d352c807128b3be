// Designer base of DateFormBetween: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableDateFormBetween : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.DateTimePicker DtFrom;
        protected System.Windows.Forms.DateTimePicker DtTo;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;

        public LocalizableDateFormBetween()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.DtFrom = new System.Windows.Forms.DateTimePicker();
            this.DtTo = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.DtFrom.Name = "DtFrom";
            this.DtFrom.Location = new System.Drawing.Point(12, 12);
            this.DtFrom.Size = new System.Drawing.Size(220, 20);
            this.DtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Controls.Add(this.DtFrom);
            this.DtTo.Name = "DtTo";
            this.DtTo.Location = new System.Drawing.Point(12, 44);
            this.DtTo.Size = new System.Drawing.Size(220, 20);
            this.DtTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Controls.Add(this.DtTo);
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new System.Drawing.Point(70, 80);
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Controls.Add(this.btnOK);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(155, 80);
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Controls.Add(this.btnCancel);
            this.ClientSize = new System.Drawing.Size(260, 150);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Name = "DateFormBetween";
            this.ResumeLayout(false);
        }
    }
}

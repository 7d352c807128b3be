// Designer base of the add-in's form frmUpdateTOC: its controls (the names frmUpdateTOC uses) in a plain layout.
// The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizablefrmUpdateTOC : Form
    {
        protected RadioButton radioButton1;
        protected RadioButton radioButton2;
        protected Button btnOK;
        protected Button btnCancel;

        public LocalizablefrmUpdateTOC()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.radioButton1.Text = "Update page numbers only";
            this.radioButton1.SetBounds(12, 12, 360, 24);
            this.Controls.Add(this.radioButton1);
            this.radioButton2.Text = "Update entire table";
            this.radioButton2.SetBounds(12, 44, 360, 24);
            this.Controls.Add(this.radioButton2);
            this.btnOK.Text = "OK";
            this.btnOK.SetBounds(12, 76, 120, 24);
            this.btnOK.DialogResult = DialogResult.OK;
            this.Controls.Add(this.btnOK);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.SetBounds(12, 108, 120, 24);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.btnCancel);
            this.ClientSize = new System.Drawing.Size(384, 144);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Update Table of Contents";
        }
    }
}

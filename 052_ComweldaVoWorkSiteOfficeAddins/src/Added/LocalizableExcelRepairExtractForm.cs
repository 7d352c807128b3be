// Designer base of the add-in's form ExcelRepairExtractForm: its controls (the names ExcelRepairExtractForm uses)
// in a plain layout. The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizableExcelRepairExtractForm : Form
    {
        protected PictureBox pictureBox1;
        protected Button buttonRepair;
        protected Button buttonExtract;
        protected Button buttonCancel;

        public LocalizableExcelRepairExtractForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            this.buttonRepair = new Button();
            this.buttonExtract = new Button();
            this.buttonCancel = new Button();
            this.pictureBox1.SetBounds(12, 12, 32, 32);
            this.Controls.Add(this.pictureBox1);
            this.buttonRepair.Text = "Repair";
            this.buttonRepair.SetBounds(12, 52, 120, 24);
            this.Controls.Add(this.buttonRepair);
            this.buttonExtract.Text = "Extract";
            this.buttonExtract.SetBounds(12, 84, 120, 24);
            this.Controls.Add(this.buttonExtract);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.SetBounds(12, 116, 120, 24);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.buttonCancel);
            this.ClientSize = new System.Drawing.Size(384, 152);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Excel";
        }
    }
}

/*
 * Shows a modal warning dialog that offers repair, extract or cancel, mapping those buttons to the
 * Yes, No and Cancel dialog results, and the static Show helper builds the form and returns the
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class ExcelRepairExtractForm : LocalizableExcelRepairExtractForm
    {
        public ExcelRepairExtractForm()
            
        {
             buttonRepair.Click += new EventHandler(buttonRepair_Click);
            buttonExtract.Click += new EventHandler(buttonExtract_Click);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            this.Load += new EventHandler(ExcelRepairExtractPrompt_Load);

        }

        void ExcelRepairExtractPrompt_Load(object sender, EventArgs e)
        {
            pictureBox1.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
        }

        void buttonRepair_Click(object sender, EventArgs e)
        {
            // Repair maps to Yes, so callers of Show test for DialogResult.Yes to take the repair
            // path.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        void buttonExtract_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

    }

    public class ExcelRepairExtractMessageBox
    {
        /// <summary>
        /// Closing the window without clicking a button also makes ShowDialog return Cancel.
        /// </summary>
        public static DialogResult Show()
        {
            ExcelRepairExtractForm _prompt = new ExcelRepairExtractForm();

            return _prompt.ShowDialog();

        }
    }

}

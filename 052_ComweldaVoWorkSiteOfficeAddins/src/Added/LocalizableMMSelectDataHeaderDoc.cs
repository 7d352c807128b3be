// Designer base of the add-in's form MMSelectDataHeaderDoc: its controls (the names MMSelectDataHeaderDoc uses)
// in a plain layout. The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizableMMSelectDataHeaderDoc : Form
    {
        protected Label txtPrompt;
        protected GroupBox groupBox1;
        protected ListBox lstOpenDocs;
        protected Button cmdOpen;
        protected Button cmdSelect;
        protected Button IDCancel;

        public LocalizableMMSelectDataHeaderDoc()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtPrompt = new Label();
            this.groupBox1 = new GroupBox();
            this.lstOpenDocs = new ListBox();
            this.cmdOpen = new Button();
            this.cmdSelect = new Button();
            this.IDCancel = new Button();
            this.txtPrompt.SetBounds(12, 12, 360, 24);
            this.txtPrompt.AutoSize = false;
            this.Controls.Add(this.txtPrompt);
            this.groupBox1.SetBounds(12, 44, 360, 120);
            this.Controls.Add(this.groupBox1);
            this.lstOpenDocs.SetBounds(12, 172, 360, 120);
            this.Controls.Add(this.lstOpenDocs);
            this.cmdOpen.Text = "Open";
            this.cmdOpen.SetBounds(12, 300, 120, 24);
            this.Controls.Add(this.cmdOpen);
            this.cmdSelect.Text = "Select";
            this.cmdSelect.SetBounds(12, 332, 120, 24);
            this.Controls.Add(this.cmdSelect);
            this.IDCancel.Text = "Cancel";
            this.IDCancel.SetBounds(12, 364, 120, 24);
            this.IDCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.IDCancel);
            this.ClientSize = new System.Drawing.Size(384, 400);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Mail merge";
        }
    }
}

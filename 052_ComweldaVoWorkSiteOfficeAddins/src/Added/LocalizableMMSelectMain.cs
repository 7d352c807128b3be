// Designer base of the add-in's form MMSelectMain: its controls (the names MMSelectMain uses) in a plain layout.
// The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizableMMSelectMain : Form
    {
        protected Label lblPrompt;
        protected Button btnActive;
        protected Button btnSelect;

        public LocalizableMMSelectMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label();
            this.btnActive = new Button();
            this.btnSelect = new Button();
            this.lblPrompt.SetBounds(12, 12, 360, 24);
            this.lblPrompt.AutoSize = false;
            this.Controls.Add(this.lblPrompt);
            this.btnActive.Text = "Active window";
            this.btnActive.SetBounds(12, 44, 120, 24);
            this.Controls.Add(this.btnActive);
            this.btnSelect.Text = "Select";
            this.btnSelect.SetBounds(12, 76, 120, 24);
            this.Controls.Add(this.btnSelect);
            this.ClientSize = new System.Drawing.Size(384, 112);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Mail merge";
        }
    }
}

// Designer base of the add-in's form MMEditMainDoc: its controls (the names MMEditMainDoc uses) in a plain layout.
// The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizableMMEditMainDoc : Form
    {
        protected Label lblPromptMsg;
        protected Button IDOK;

        public LocalizableMMEditMainDoc()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPromptMsg = new Label();
            this.IDOK = new Button();
            this.lblPromptMsg.SetBounds(12, 12, 360, 24);
            this.lblPromptMsg.AutoSize = false;
            this.Controls.Add(this.lblPromptMsg);
            this.IDOK.Text = "OK";
            this.IDOK.SetBounds(12, 44, 120, 24);
            this.IDOK.DialogResult = DialogResult.OK;
            this.Controls.Add(this.IDOK);
            this.ClientSize = new System.Drawing.Size(384, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Mail merge";
        }
    }
}

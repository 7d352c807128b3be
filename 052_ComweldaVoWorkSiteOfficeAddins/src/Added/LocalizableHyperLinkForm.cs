// Designer base of the add-in's form HyperLinkForm: its controls (the names HyperLinkForm uses) in a plain layout.
// The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizableHyperLinkForm : Form
    {

        public LocalizableHyperLinkForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ClientSize = new System.Drawing.Size(384, 16);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Hyperlink";
        }
    }
}

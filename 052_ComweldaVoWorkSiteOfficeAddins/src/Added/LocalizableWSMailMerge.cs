// Designer base of the add-in's form WSMailMerge: its controls (the names WSMailMerge uses) in a plain layout.
// The form sets the localized texts itself.
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class LocalizableWSMailMerge : Form
    {
        protected Button cmdMMMain;
        protected Label lblMainDoc;
        protected Button cmdDataDoc;
        protected Label lblDataDoc;
        protected Button cmdHeaderDoc;
        protected Label lblHeaderDoc;
        protected Button cmdRunMerge;
        protected Button cmdCloseButton;
        protected ContextMenuStrip mnuMainPopup;
        protected ToolStripMenuItem mnuFormLetters;
        protected ToolStripMenuItem mnuMailingLabel;
        protected ToolStripMenuItem mnuEnvelopes;
        protected ToolStripMenuItem mnuCatalog;
        protected ToolStripMenuItem mnuRestoreNormalDoc;

        public LocalizableWSMailMerge()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.cmdMMMain = new Button();
            this.lblMainDoc = new Label();
            this.cmdDataDoc = new Button();
            this.lblDataDoc = new Label();
            this.cmdHeaderDoc = new Button();
            this.lblHeaderDoc = new Label();
            this.cmdRunMerge = new Button();
            this.cmdCloseButton = new Button();
            this.mnuMainPopup = new ContextMenuStrip();
            this.mnuFormLetters = new ToolStripMenuItem();
            this.mnuMailingLabel = new ToolStripMenuItem();
            this.mnuEnvelopes = new ToolStripMenuItem();
            this.mnuCatalog = new ToolStripMenuItem();
            this.mnuRestoreNormalDoc = new ToolStripMenuItem();
            this.cmdMMMain.Text = "Main document";
            this.cmdMMMain.SetBounds(12, 12, 120, 24);
            this.Controls.Add(this.cmdMMMain);
            this.lblMainDoc.SetBounds(12, 44, 360, 24);
            this.lblMainDoc.AutoSize = false;
            this.Controls.Add(this.lblMainDoc);
            this.cmdDataDoc.Text = "Data source";
            this.cmdDataDoc.SetBounds(12, 76, 120, 24);
            this.Controls.Add(this.cmdDataDoc);
            this.lblDataDoc.SetBounds(12, 108, 360, 24);
            this.lblDataDoc.AutoSize = false;
            this.Controls.Add(this.lblDataDoc);
            this.cmdHeaderDoc.Text = "Header source";
            this.cmdHeaderDoc.SetBounds(12, 140, 120, 24);
            this.Controls.Add(this.cmdHeaderDoc);
            this.lblHeaderDoc.SetBounds(12, 172, 360, 24);
            this.lblHeaderDoc.AutoSize = false;
            this.Controls.Add(this.lblHeaderDoc);
            this.cmdRunMerge.Text = "Merge";
            this.cmdRunMerge.SetBounds(12, 204, 120, 24);
            this.Controls.Add(this.cmdRunMerge);
            this.cmdCloseButton.Text = "Close";
            this.cmdCloseButton.SetBounds(12, 236, 120, 24);
            this.cmdCloseButton.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.cmdCloseButton);
            this.mnuFormLetters.Text = "Form letters";
            this.mnuMainPopup.Items.Add(this.mnuFormLetters);
            this.mnuMailingLabel.Text = "Mailing labels";
            this.mnuMainPopup.Items.Add(this.mnuMailingLabel);
            this.mnuEnvelopes.Text = "Envelopes";
            this.mnuMainPopup.Items.Add(this.mnuEnvelopes);
            this.mnuCatalog.Text = "Catalog";
            this.mnuMainPopup.Items.Add(this.mnuCatalog);
            this.mnuRestoreNormalDoc.Text = "Restore to normal Word document";
            this.mnuMainPopup.Items.Add(this.mnuRestoreNormalDoc);
            this.ClientSize = new System.Drawing.Size(384, 272);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Mail Merge";
        }
    }
}

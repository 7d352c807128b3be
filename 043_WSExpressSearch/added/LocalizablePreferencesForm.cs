// Designer base of PreferencesForm: its controls and layout. A General page
// (number of results) and a Query Builder page (fields offered, their order); OK, Cancel.
namespace WorkSiteExpressSearch
{
    public class LocalizablePreferencesForm : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.TabControl tabControl1;
        protected System.Windows.Forms.TabPage tabGeneral;
        protected System.Windows.Forms.TabPage tabQueryBuilder;
        protected System.Windows.Forms.Label lblNumResults;
        protected System.Windows.Forms.NumericUpDown nmNumResults;
        protected System.Windows.Forms.Button btnResetGeneral;
        protected System.Windows.Forms.CheckedListBox chLBQueryBuilder;
        protected System.Windows.Forms.Button btnMoveUp;
        protected System.Windows.Forms.Button btnMoveDown;
        protected System.Windows.Forms.Button btnQueryBuilderReset;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;

        public LocalizablePreferencesForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tabQueryBuilder = new System.Windows.Forms.TabPage();
            this.lblNumResults = new System.Windows.Forms.Label();
            this.nmNumResults = new System.Windows.Forms.NumericUpDown();
            this.btnResetGeneral = new System.Windows.Forms.Button();
            this.chLBQueryBuilder = new System.Windows.Forms.CheckedListBox();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnQueryBuilderReset = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nmNumResults)).BeginInit();
            this.SuspendLayout();
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Size = new System.Drawing.Size(364, 300);
            this.tabControl1.TabPages.Add(this.tabGeneral);
            this.tabControl1.TabPages.Add(this.tabQueryBuilder);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Text = "General";
            this.tabQueryBuilder.Name = "tabQueryBuilder";
            this.tabQueryBuilder.Text = "Query Builder";
            this.lblNumResults.Name = "lblNumResults";
            this.lblNumResults.Location = new System.Drawing.Point(12, 18);
            this.lblNumResults.Size = new System.Drawing.Size(180, 20);
            this.lblNumResults.Text = "Number of results to show:";
            this.tabGeneral.Controls.Add(this.lblNumResults);
            this.nmNumResults.Name = "nmNumResults";
            this.nmNumResults.Location = new System.Drawing.Point(200, 16);
            this.nmNumResults.Size = new System.Drawing.Size(60, 20);
            this.nmNumResults.Minimum = 1;
            this.nmNumResults.Maximum = 100;
            this.nmNumResults.Value = 20;
            this.tabGeneral.Controls.Add(this.nmNumResults);
            this.btnResetGeneral.Name = "btnResetGeneral";
            this.btnResetGeneral.Location = new System.Drawing.Point(260, 236);
            this.btnResetGeneral.Size = new System.Drawing.Size(80, 24);
            this.btnResetGeneral.Text = "Reset";
            this.tabGeneral.Controls.Add(this.btnResetGeneral);
            this.chLBQueryBuilder.Name = "chLBQueryBuilder";
            this.chLBQueryBuilder.Location = new System.Drawing.Point(12, 12);
            this.chLBQueryBuilder.Size = new System.Drawing.Size(240, 248);
            this.chLBQueryBuilder.CheckOnClick = true;
            this.tabQueryBuilder.Controls.Add(this.chLBQueryBuilder);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Location = new System.Drawing.Point(260, 12);
            this.btnMoveUp.Size = new System.Drawing.Size(80, 24);
            this.btnMoveUp.Text = "Move Up";
            this.tabQueryBuilder.Controls.Add(this.btnMoveUp);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Location = new System.Drawing.Point(260, 42);
            this.btnMoveDown.Size = new System.Drawing.Size(80, 24);
            this.btnMoveDown.Text = "Move Down";
            this.tabQueryBuilder.Controls.Add(this.btnMoveDown);
            this.btnQueryBuilderReset.Name = "btnQueryBuilderReset";
            this.btnQueryBuilderReset.Location = new System.Drawing.Point(260, 236);
            this.btnQueryBuilderReset.Size = new System.Drawing.Size(80, 24);
            this.btnQueryBuilderReset.Text = "Reset";
            this.tabQueryBuilder.Controls.Add(this.btnQueryBuilderReset);
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new System.Drawing.Point(212, 316);
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "OK";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(297, 316);
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.Text = "Cancel";
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 350);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "PreferencesForm";
            this.Text = "Preferences";
            ((System.ComponentModel.ISupportInitialize)(this.nmNumResults)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

// Designer base of QuickViewFindForm: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableQuickViewFindForm : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.ComboBox cmbSearchText;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.CheckBox chMatchCase;
        protected System.Windows.Forms.CheckBox chFindBackward;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.RadioButton rdFromCursor;
        protected System.Windows.Forms.RadioButton rdEntireScope;

        public LocalizableQuickViewFindForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.cmbSearchText = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chMatchCase = new System.Windows.Forms.CheckBox();
            this.chFindBackward = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdFromCursor = new System.Windows.Forms.RadioButton();
            this.rdEntireScope = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            this.cmbSearchText.Name = "cmbSearchText";
            this.cmbSearchText.Location = new System.Drawing.Point(12, 12);
            this.cmbSearchText.Size = new System.Drawing.Size(260, 21);
            this.Controls.Add(this.cmbSearchText);
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new System.Drawing.Point(284, 10);
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.Text = "Find";
            this.Controls.Add(this.btnOK);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(284, 40);
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Controls.Add(this.btnCancel);
            this.chMatchCase.Name = "chMatchCase";
            this.chMatchCase.Location = new System.Drawing.Point(12, 44);
            this.chMatchCase.Size = new System.Drawing.Size(120, 20);
            this.chMatchCase.Text = "Match case";
            this.Controls.Add(this.chMatchCase);
            this.chFindBackward.Name = "chFindBackward";
            this.chFindBackward.Location = new System.Drawing.Point(12, 68);
            this.chFindBackward.Size = new System.Drawing.Size(120, 20);
            this.chFindBackward.Text = "Search up";
            this.Controls.Add(this.chFindBackward);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Location = new System.Drawing.Point(140, 40);
            this.groupBox2.Size = new System.Drawing.Size(132, 76);
            this.groupBox2.Text = "Origin";
            this.Controls.Add(this.groupBox2);
            this.rdFromCursor.Name = "rdFromCursor";
            this.rdFromCursor.Location = new System.Drawing.Point(8, 18);
            this.rdFromCursor.Size = new System.Drawing.Size(116, 20);
            this.rdFromCursor.Text = "From cursor";
            this.rdFromCursor.Checked = true;
            this.groupBox2.Controls.Add(this.rdFromCursor);
            this.rdEntireScope.Name = "rdEntireScope";
            this.rdEntireScope.Location = new System.Drawing.Point(8, 44);
            this.rdEntireScope.Size = new System.Drawing.Size(116, 20);
            this.rdEntireScope.Text = "Entire scope";
            this.groupBox2.Controls.Add(this.rdEntireScope);
            this.ClientSize = new System.Drawing.Size(380, 170);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.CancelButton = this.btnCancel;
            this.Name = "QuickViewFindForm";
            this.ResumeLayout(false);
        }
    }
}

// Designer base of WSGroupByDlg: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableWSGroupByDlg : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.ListBox lstGrpAvCols;
        protected System.Windows.Forms.Button btnGrpAdd;
        protected System.Windows.Forms.Button btnGrpRemove;
        protected System.Windows.Forms.ListBox lstGrpSelCols;
        protected System.Windows.Forms.Button btnGrpMoveUp;
        protected System.Windows.Forms.Button btnGrpMoveDn;
        protected System.Windows.Forms.Panel panel2;
        protected System.Windows.Forms.Button btnGrpOK;
        protected System.Windows.Forms.Button btnGrpCancel;
        protected System.Windows.Forms.Button btnGrpHelp;
        protected System.Windows.Forms.HelpProvider helpProvider1;

        public LocalizableWSGroupByDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.lstGrpAvCols = new System.Windows.Forms.ListBox();
            this.btnGrpAdd = new System.Windows.Forms.Button();
            this.btnGrpRemove = new System.Windows.Forms.Button();
            this.lstGrpSelCols = new System.Windows.Forms.ListBox();
            this.btnGrpMoveUp = new System.Windows.Forms.Button();
            this.btnGrpMoveDn = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnGrpOK = new System.Windows.Forms.Button();
            this.btnGrpCancel = new System.Windows.Forms.Button();
            this.btnGrpHelp = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            this.panel1.Name = "panel1";
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(520, 240);
            this.Controls.Add(this.panel1);
            this.lstGrpAvCols.Name = "lstGrpAvCols";
            this.lstGrpAvCols.Location = new System.Drawing.Point(8, 24);
            this.lstGrpAvCols.Size = new System.Drawing.Size(150, 200);
            this.lstGrpAvCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.panel1.Controls.Add(this.lstGrpAvCols);
            this.btnGrpAdd.Name = "btnGrpAdd";
            this.btnGrpAdd.Location = new System.Drawing.Point(166, 70);
            this.btnGrpAdd.Size = new System.Drawing.Size(80, 24);
            this.btnGrpAdd.Text = "Add >>";
            this.panel1.Controls.Add(this.btnGrpAdd);
            this.btnGrpRemove.Name = "btnGrpRemove";
            this.btnGrpRemove.Location = new System.Drawing.Point(166, 100);
            this.btnGrpRemove.Size = new System.Drawing.Size(80, 24);
            this.btnGrpRemove.Text = "<< Remove";
            this.panel1.Controls.Add(this.btnGrpRemove);
            this.lstGrpSelCols.Name = "lstGrpSelCols";
            this.lstGrpSelCols.Location = new System.Drawing.Point(254, 24);
            this.lstGrpSelCols.Size = new System.Drawing.Size(150, 200);
            this.lstGrpSelCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.panel1.Controls.Add(this.lstGrpSelCols);
            this.btnGrpMoveUp.Name = "btnGrpMoveUp";
            this.btnGrpMoveUp.Location = new System.Drawing.Point(412, 70);
            this.btnGrpMoveUp.Size = new System.Drawing.Size(80, 24);
            this.btnGrpMoveUp.Text = "Move Up";
            this.panel1.Controls.Add(this.btnGrpMoveUp);
            this.btnGrpMoveDn.Name = "btnGrpMoveDn";
            this.btnGrpMoveDn.Location = new System.Drawing.Point(412, 100);
            this.btnGrpMoveDn.Size = new System.Drawing.Size(80, 24);
            this.btnGrpMoveDn.Text = "Move Down";
            this.panel1.Controls.Add(this.btnGrpMoveDn);
            this.panel2.Name = "panel2";
            this.panel2.Location = new System.Drawing.Point(0, 240);
            this.panel2.Size = new System.Drawing.Size(520, 40);
            this.Controls.Add(this.panel2);
            this.btnGrpOK.Name = "btnGrpOK";
            this.btnGrpOK.Location = new System.Drawing.Point(250, 8);
            this.btnGrpOK.Size = new System.Drawing.Size(80, 24);
            this.btnGrpOK.Text = "OK";
            this.btnGrpOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.panel2.Controls.Add(this.btnGrpOK);
            this.btnGrpCancel.Name = "btnGrpCancel";
            this.btnGrpCancel.Location = new System.Drawing.Point(336, 8);
            this.btnGrpCancel.Size = new System.Drawing.Size(80, 24);
            this.btnGrpCancel.Text = "Cancel";
            this.btnGrpCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.panel2.Controls.Add(this.btnGrpCancel);
            this.btnGrpHelp.Name = "btnGrpHelp";
            this.btnGrpHelp.Location = new System.Drawing.Point(422, 8);
            this.btnGrpHelp.Size = new System.Drawing.Size(80, 24);
            this.btnGrpHelp.Text = "Help";
            this.panel2.Controls.Add(this.btnGrpHelp);
            this.ClientSize = new System.Drawing.Size(520, 300);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "WSGroupByDlg";
            this.ResumeLayout(false);
        }
    }
}

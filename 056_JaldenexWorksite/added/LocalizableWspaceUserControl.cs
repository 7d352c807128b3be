// Designer base of WspaceUserControl: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableWspaceUserControl : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.ListBox lstWspaceAvCols;
        protected System.Windows.Forms.Button btnWspaceAdd;
        protected System.Windows.Forms.Button btnWspaceRemove;
        protected System.Windows.Forms.ListBox lstWspaceSelCols;
        protected System.Windows.Forms.Button btnWspaceMoveUp;
        protected System.Windows.Forms.Button btnWspaceMoveDn;
        protected System.Windows.Forms.Button btnWspaceReset;

        public LocalizableWspaceUserControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstWspaceAvCols = new System.Windows.Forms.ListBox();
            this.btnWspaceAdd = new System.Windows.Forms.Button();
            this.btnWspaceRemove = new System.Windows.Forms.Button();
            this.lstWspaceSelCols = new System.Windows.Forms.ListBox();
            this.btnWspaceMoveUp = new System.Windows.Forms.Button();
            this.btnWspaceMoveDn = new System.Windows.Forms.Button();
            this.btnWspaceReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lstWspaceAvCols.Name = "lstWspaceAvCols";
            this.lstWspaceAvCols.Location = new System.Drawing.Point(8, 24);
            this.lstWspaceAvCols.Size = new System.Drawing.Size(150, 200);
            this.lstWspaceAvCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.Controls.Add(this.lstWspaceAvCols);
            this.btnWspaceAdd.Name = "btnWspaceAdd";
            this.btnWspaceAdd.Location = new System.Drawing.Point(166, 70);
            this.btnWspaceAdd.Size = new System.Drawing.Size(80, 24);
            this.btnWspaceAdd.Text = "Add >>";
            this.Controls.Add(this.btnWspaceAdd);
            this.btnWspaceRemove.Name = "btnWspaceRemove";
            this.btnWspaceRemove.Location = new System.Drawing.Point(166, 100);
            this.btnWspaceRemove.Size = new System.Drawing.Size(80, 24);
            this.btnWspaceRemove.Text = "<< Remove";
            this.Controls.Add(this.btnWspaceRemove);
            this.lstWspaceSelCols.Name = "lstWspaceSelCols";
            this.lstWspaceSelCols.Location = new System.Drawing.Point(254, 24);
            this.lstWspaceSelCols.Size = new System.Drawing.Size(150, 200);
            this.lstWspaceSelCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.Controls.Add(this.lstWspaceSelCols);
            this.btnWspaceMoveUp.Name = "btnWspaceMoveUp";
            this.btnWspaceMoveUp.Location = new System.Drawing.Point(412, 70);
            this.btnWspaceMoveUp.Size = new System.Drawing.Size(80, 24);
            this.btnWspaceMoveUp.Text = "Move Up";
            this.Controls.Add(this.btnWspaceMoveUp);
            this.btnWspaceMoveDn.Name = "btnWspaceMoveDn";
            this.btnWspaceMoveDn.Location = new System.Drawing.Point(412, 100);
            this.btnWspaceMoveDn.Size = new System.Drawing.Size(80, 24);
            this.btnWspaceMoveDn.Text = "Move Down";
            this.Controls.Add(this.btnWspaceMoveDn);
            this.btnWspaceReset.Name = "btnWspaceReset";
            this.btnWspaceReset.Location = new System.Drawing.Point(412, 200);
            this.btnWspaceReset.Size = new System.Drawing.Size(80, 24);
            this.btnWspaceReset.Text = "Reset";
            this.Controls.Add(this.btnWspaceReset);
            this.Size = new System.Drawing.Size(500, 240);
            this.Name = "WspaceUserControl";
            this.ResumeLayout(false);
        }
    }
}

// Designer base of ESEmailMetadataControl: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableESEmailMetadataControl : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.ListBox lstEmailAvCols;
        protected System.Windows.Forms.Button btnEmailAdd;
        protected System.Windows.Forms.Button btnEmailRemove;
        protected System.Windows.Forms.ListBox lsEmailSelCols;
        protected System.Windows.Forms.Button btnEmailMoveUp;
        protected System.Windows.Forms.Button btnEmailMoveDn;
        protected System.Windows.Forms.Button btnEmailReset;

        public LocalizableESEmailMetadataControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstEmailAvCols = new System.Windows.Forms.ListBox();
            this.btnEmailAdd = new System.Windows.Forms.Button();
            this.btnEmailRemove = new System.Windows.Forms.Button();
            this.lsEmailSelCols = new System.Windows.Forms.ListBox();
            this.btnEmailMoveUp = new System.Windows.Forms.Button();
            this.btnEmailMoveDn = new System.Windows.Forms.Button();
            this.btnEmailReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lstEmailAvCols.Name = "lstEmailAvCols";
            this.lstEmailAvCols.Location = new System.Drawing.Point(8, 24);
            this.lstEmailAvCols.Size = new System.Drawing.Size(150, 200);
            this.lstEmailAvCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.Controls.Add(this.lstEmailAvCols);
            this.btnEmailAdd.Name = "btnEmailAdd";
            this.btnEmailAdd.Location = new System.Drawing.Point(166, 70);
            this.btnEmailAdd.Size = new System.Drawing.Size(80, 24);
            this.btnEmailAdd.Text = "Add >>";
            this.Controls.Add(this.btnEmailAdd);
            this.btnEmailRemove.Name = "btnEmailRemove";
            this.btnEmailRemove.Location = new System.Drawing.Point(166, 100);
            this.btnEmailRemove.Size = new System.Drawing.Size(80, 24);
            this.btnEmailRemove.Text = "<< Remove";
            this.Controls.Add(this.btnEmailRemove);
            this.lsEmailSelCols.Name = "lsEmailSelCols";
            this.lsEmailSelCols.Location = new System.Drawing.Point(254, 24);
            this.lsEmailSelCols.Size = new System.Drawing.Size(150, 200);
            this.lsEmailSelCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.Controls.Add(this.lsEmailSelCols);
            this.btnEmailMoveUp.Name = "btnEmailMoveUp";
            this.btnEmailMoveUp.Location = new System.Drawing.Point(412, 70);
            this.btnEmailMoveUp.Size = new System.Drawing.Size(80, 24);
            this.btnEmailMoveUp.Text = "Move Up";
            this.Controls.Add(this.btnEmailMoveUp);
            this.btnEmailMoveDn.Name = "btnEmailMoveDn";
            this.btnEmailMoveDn.Location = new System.Drawing.Point(412, 100);
            this.btnEmailMoveDn.Size = new System.Drawing.Size(80, 24);
            this.btnEmailMoveDn.Text = "Move Down";
            this.Controls.Add(this.btnEmailMoveDn);
            this.btnEmailReset.Name = "btnEmailReset";
            this.btnEmailReset.Location = new System.Drawing.Point(412, 200);
            this.btnEmailReset.Size = new System.Drawing.Size(80, 24);
            this.btnEmailReset.Text = "Reset";
            this.Controls.Add(this.btnEmailReset);
            this.Size = new System.Drawing.Size(500, 240);
            this.Name = "ESEmailMetadataControl";
            this.ResumeLayout(false);
        }
    }
}

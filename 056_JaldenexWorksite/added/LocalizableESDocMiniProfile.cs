// Designer base of ESDocMiniProfile: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableESDocMiniProfile : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.ListBox lstDocAvCols;
        protected System.Windows.Forms.Button btnDocAdd;
        protected System.Windows.Forms.Button btnDocRemove;
        protected System.Windows.Forms.ListBox lstDocSelCols;
        protected System.Windows.Forms.Button btnDocMoveUp;
        protected System.Windows.Forms.Button btnDocMoveDn;
        protected System.Windows.Forms.Button btnDocReset;

        public LocalizableESDocMiniProfile()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstDocAvCols = new System.Windows.Forms.ListBox();
            this.btnDocAdd = new System.Windows.Forms.Button();
            this.btnDocRemove = new System.Windows.Forms.Button();
            this.lstDocSelCols = new System.Windows.Forms.ListBox();
            this.btnDocMoveUp = new System.Windows.Forms.Button();
            this.btnDocMoveDn = new System.Windows.Forms.Button();
            this.btnDocReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lstDocAvCols.Name = "lstDocAvCols";
            this.lstDocAvCols.Location = new System.Drawing.Point(8, 24);
            this.lstDocAvCols.Size = new System.Drawing.Size(150, 200);
            this.lstDocAvCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.Controls.Add(this.lstDocAvCols);
            this.btnDocAdd.Name = "btnDocAdd";
            this.btnDocAdd.Location = new System.Drawing.Point(166, 70);
            this.btnDocAdd.Size = new System.Drawing.Size(80, 24);
            this.btnDocAdd.Text = "Add >>";
            this.Controls.Add(this.btnDocAdd);
            this.btnDocRemove.Name = "btnDocRemove";
            this.btnDocRemove.Location = new System.Drawing.Point(166, 100);
            this.btnDocRemove.Size = new System.Drawing.Size(80, 24);
            this.btnDocRemove.Text = "<< Remove";
            this.Controls.Add(this.btnDocRemove);
            this.lstDocSelCols.Name = "lstDocSelCols";
            this.lstDocSelCols.Location = new System.Drawing.Point(254, 24);
            this.lstDocSelCols.Size = new System.Drawing.Size(150, 200);
            this.lstDocSelCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.Controls.Add(this.lstDocSelCols);
            this.btnDocMoveUp.Name = "btnDocMoveUp";
            this.btnDocMoveUp.Location = new System.Drawing.Point(412, 70);
            this.btnDocMoveUp.Size = new System.Drawing.Size(80, 24);
            this.btnDocMoveUp.Text = "Move Up";
            this.Controls.Add(this.btnDocMoveUp);
            this.btnDocMoveDn.Name = "btnDocMoveDn";
            this.btnDocMoveDn.Location = new System.Drawing.Point(412, 100);
            this.btnDocMoveDn.Size = new System.Drawing.Size(80, 24);
            this.btnDocMoveDn.Text = "Move Down";
            this.Controls.Add(this.btnDocMoveDn);
            this.btnDocReset.Name = "btnDocReset";
            this.btnDocReset.Location = new System.Drawing.Point(412, 200);
            this.btnDocReset.Size = new System.Drawing.Size(80, 24);
            this.btnDocReset.Text = "Reset";
            this.Controls.Add(this.btnDocReset);
            this.Size = new System.Drawing.Size(500, 240);
            this.Name = "ESDocMiniProfile";
            this.ResumeLayout(false);
        }
    }
}

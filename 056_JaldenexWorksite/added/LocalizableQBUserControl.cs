// Designer base of QBUserControl: its controls and layout.
namespace Jaldenex.Worksite.Windows
{
    public class LocalizableQBUserControl : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.CheckedListBox chLBQueryBuilder;
        protected System.Windows.Forms.Button btnMoveUp;
        protected System.Windows.Forms.Button btnMoveDown;
        protected System.Windows.Forms.Button btnQueryBuilderReset;

        public LocalizableQBUserControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.chLBQueryBuilder = new System.Windows.Forms.CheckedListBox();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnQueryBuilderReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.chLBQueryBuilder.Name = "chLBQueryBuilder";
            this.chLBQueryBuilder.Location = new System.Drawing.Point(8, 24);
            this.chLBQueryBuilder.Size = new System.Drawing.Size(300, 200);
            this.chLBQueryBuilder.CheckOnClick = true;
            this.Controls.Add(this.chLBQueryBuilder);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Location = new System.Drawing.Point(316, 70);
            this.btnMoveUp.Size = new System.Drawing.Size(80, 24);
            this.btnMoveUp.Text = "Move Up";
            this.Controls.Add(this.btnMoveUp);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Location = new System.Drawing.Point(316, 100);
            this.btnMoveDown.Size = new System.Drawing.Size(80, 24);
            this.btnMoveDown.Text = "Move Down";
            this.Controls.Add(this.btnMoveDown);
            this.btnQueryBuilderReset.Name = "btnQueryBuilderReset";
            this.btnQueryBuilderReset.Location = new System.Drawing.Point(316, 200);
            this.btnQueryBuilderReset.Size = new System.Drawing.Size(80, 24);
            this.btnQueryBuilderReset.Text = "Reset";
            this.Controls.Add(this.btnQueryBuilderReset);
            this.Size = new System.Drawing.Size(500, 240);
            this.Name = "QBUserControl";
            this.ResumeLayout(false);
        }
    }
}

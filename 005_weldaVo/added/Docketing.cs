// WorkSiteEmailManagement.Docketing: the dialog of the "notify the docketing system"
// filing option: the user confirms and may add comments for the docketing clerk.
using System.Drawing;
using System.Windows.Forms;

namespace WorkSiteEmailManagement
{
    public class Docketing : Form
    {
        private readonly TextBox textBoxComments = new TextBox();

        public Docketing()
        {
            Label label = new Label { Text = "Comments", Location = new Point(12, 12), AutoSize = true };
            textBoxComments.Multiline = true;
            textBoxComments.SetBounds(12, 32, 360, 120);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(216, 162, 75, 24);
            Button cancel = new Button { Text = Properties.Resources.CancelButton ?? "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(297, 162, 75, 24);
            Controls.AddRange(new Control[] { label, textBoxComments, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(384, 198);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Properties.Resources.WorkSite_SubMenu_Caption;
        }

        /// <summary>The user confirmed the notification.</summary>
        public bool RESULT
        {
            get { return DialogResult == DialogResult.OK; }
        }

        /// <summary>The comments for the docketing system.</summary>
        public string COMMENTS
        {
            get { return textBoxComments.Text; }
        }
    }
}

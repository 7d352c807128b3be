// The designer halves of three small dialogs: LocalizableFolderMappingsForm,
// LocalizableFormProgress and LocalizableLinkToWorkSite hold the controls their subclasses fill in.
using System.Drawing;
using System.Windows.Forms;

namespace WorkSiteEmailManagement
{
    /// <summary>Controls of FolderMappingsForm: warning text, the list of links and Save/Cancel.</summary>
    public class LocalizableFolderMappingsForm : Form
    {
        protected Label labelWarningMessage;
        protected PictureBox pictureBoxFolderICon;
        protected ListView listViewLocations;
        protected ColumnHeader columnHeaderDatabase;
        protected ColumnHeader columnHeaderFolderPath;
        protected ColumnHeader columnHeaderLinkOwner;
        protected ImageList imageList1;
        protected Button buttonSave;
        protected Button buttonCancel;

        public LocalizableFolderMappingsForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelWarningMessage = new Label();
            this.pictureBoxFolderICon = new PictureBox();
            this.listViewLocations = new ListView();
            this.columnHeaderDatabase = new ColumnHeader();
            this.columnHeaderFolderPath = new ColumnHeader();
            this.columnHeaderLinkOwner = new ColumnHeader();
            this.imageList1 = new ImageList();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.pictureBoxFolderICon.Location = new Point(12, 12);
            this.pictureBoxFolderICon.Size = new Size(32, 32);
            this.labelWarningMessage.Location = new Point(52, 12);
            this.labelWarningMessage.Size = new Size(420, 40);
            this.listViewLocations.Columns.AddRange(new ColumnHeader[] { this.columnHeaderDatabase, this.columnHeaderFolderPath, this.columnHeaderLinkOwner });
            this.columnHeaderDatabase.Width = 120;
            this.columnHeaderFolderPath.Width = 220;
            this.columnHeaderLinkOwner.Width = 120;
            this.listViewLocations.FullRowSelect = true;
            this.listViewLocations.HideSelection = false;
            this.listViewLocations.MultiSelect = false;
            this.listViewLocations.SmallImageList = this.imageList1;
            this.listViewLocations.View = View.Details;
            this.listViewLocations.Location = new Point(12, 60);
            this.listViewLocations.Size = new Size(460, 150);
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.buttonSave.DialogResult = DialogResult.OK;
            this.buttonSave.Location = new Point(316, 220);
            this.buttonSave.Size = new Size(75, 23);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(397, 220);
            this.buttonCancel.Size = new Size(75, 23);
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(484, 255);
            this.Controls.AddRange(new Control[] { this.pictureBoxFolderICon, this.labelWarningMessage, this.listViewLocations, this.buttonSave, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }

    /// <summary>Controls of FormProgress: a status label, a progress bar and Cancel.</summary>
    public class LocalizableFormProgress : Form
    {
        protected Label labelMarkFolders;
        protected ProgressBar progressBar1;
        protected Button buttonCancel;

        public LocalizableFormProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelMarkFolders = new Label();
            this.progressBar1 = new ProgressBar();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelMarkFolders.Location = new Point(12, 12);
            this.labelMarkFolders.Size = new Size(360, 20);
            this.progressBar1.Location = new Point(12, 38);
            this.progressBar1.Size = new Size(360, 20);
            this.buttonCancel.Location = new Point(297, 68);
            this.buttonCancel.Size = new Size(75, 23);
            this.ClientSize = new Size(384, 101);
            this.Controls.AddRange(new Control[] { this.labelMarkFolders, this.progressBar1, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }

    /// <summary>Controls of LinkToWorkSite: a question icon, the message and Yes/No.</summary>
    public class LocalizableLinkToWorkSite : Form
    {
        protected PictureBox pictureBoxICON;
        protected Label labelWarningMessage;
        protected Button buttonYes;
        protected Button buttonNo;

        public LocalizableLinkToWorkSite()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureBoxICON = new PictureBox();
            this.labelWarningMessage = new Label();
            this.buttonYes = new Button();
            this.buttonNo = new Button();
            this.SuspendLayout();
            this.pictureBoxICON.Location = new Point(12, 12);
            this.pictureBoxICON.Size = new Size(32, 32);
            this.labelWarningMessage.Location = new Point(52, 12);
            this.labelWarningMessage.Size = new Size(320, 50);
            this.buttonYes.DialogResult = DialogResult.Yes;
            this.buttonYes.Location = new Point(216, 72);
            this.buttonYes.Size = new Size(75, 23);
            this.buttonNo.DialogResult = DialogResult.No;
            this.buttonNo.Location = new Point(297, 72);
            this.buttonNo.Size = new Size(75, 23);
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonNo;
            this.ClientSize = new Size(384, 105);
            this.Controls.AddRange(new Control[] { this.pictureBoxICON, this.labelWarningMessage, this.buttonYes, this.buttonNo });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

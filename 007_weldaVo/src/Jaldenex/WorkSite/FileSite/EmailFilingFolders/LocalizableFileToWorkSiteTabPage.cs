/*
 * Builds a user control of WorkSite filing settings: two radio buttons that choose whether to
 * file, a read-only destination path with a browse button, option check boxes, and hidden
 * synch-status and incomplete-account indicators. The constructor only creates and places the
 * controls with English designer text, and the protected fields let subclasses reach each one.
 * InitializeResourceStrings swaps in localized text and InitializeMoreComponents attaches the path
 * tooltip; both run only after construction.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WorkSiteEmailManagement;
using WorkSiteEmailManagement.Properties;

#endregion

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    public class LocalizableFileToWorkSiteTabPage : UserControl
    {
        private IContainer components;
        protected ToolTip ToolTiptoolTipfileMessages;
        protected System.Windows.Forms.HelpProvider helpProvider1;

        protected CheckBox checkBoxLeaveMessage;

        protected CheckBox checkBoxDonotfilemessages;

        protected CheckBox checkBoxFileMessages;

        protected CheckBox checkBoxNotifyDocketingSystem;

        protected CheckBox checkBoxMapAllSubfolders;

        protected CheckBox checkBoxOnlyFileMessages;

        protected Label labelFilingLocation;

        protected Label labelFilingOptions;

        protected Label labelFilingLocationSeparator;

        protected Label labelFilingMessages;

        protected Label labelFilingOptionsSeparator;

        protected Label labelFilingStatus;

        protected Label labelLastSynchDate;

        protected Label labelLastSynchStatus;

        protected Label labelLineSeparator;

        protected Label labelSynchDateValue;

        protected Label labelSynchStatusValue;

        protected Button buttonBrowseWorkSiteFolder;

        protected Button buttonReset;

        protected RadioButton radioButtonDoNotFile;

        protected RadioButton radioButtonFileItems;

        protected TextBox textBoxFileMessages;

        protected PictureBox pictureBoxWorkSiteLogo;

        protected PictureBox pictureBoxIncompleteAccount;

        protected RichTextBox richTextIncompleteAccount;

        protected DummyControl panel1_Dummy;

        public LocalizableFileToWorkSiteTabPage()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Of all the controls created here, only panel1_Dummy is added to Controls. Option rows
        /// sit at 156 plus an offset: Leave message at 156, Private at 175, external parties at 192
        /// (shared with the hidden docketing box), do-not-file at 210, and map subfolders at 229.
        /// </summary>
        private void InitializeComponent()
        {
            helpProvider1 = new System.Windows.Forms.HelpProvider();
            panel1_Dummy = new WorkSiteEmailManagement.DummyControl();
            labelFilingLocationSeparator = new Label();
            labelFilingOptionsSeparator = new Label();
            labelLineSeparator = new Label();
            checkBoxMapAllSubfolders = new CheckBox();
            checkBoxNotifyDocketingSystem = new CheckBox();
            labelSynchDateValue = new Label();
            labelSynchStatusValue = new Label();
            labelLastSynchDate = new Label();
            labelLastSynchStatus = new Label();
            buttonReset = new Button();
            labelFilingStatus = new Label();
            pictureBoxWorkSiteLogo = new PictureBox();
            checkBoxDonotfilemessages = new CheckBox();
            checkBoxLeaveMessage = new CheckBox();
            checkBoxOnlyFileMessages = new CheckBox();
            checkBoxFileMessages = new CheckBox();
            labelFilingOptions = new Label();
            buttonBrowseWorkSiteFolder = new Button();
            textBoxFileMessages = new TextBox();
            labelFilingMessages = new Label();
            labelFilingLocation = new Label();
            radioButtonFileItems = new RadioButton();
            radioButtonDoNotFile = new RadioButton();
            pictureBoxIncompleteAccount = new PictureBox();
            richTextIncompleteAccount = new RichTextBox();

            ((ISupportInitialize)(pictureBoxWorkSiteLogo)).BeginInit();
            SuspendLayout();
            panel1_Dummy.Location = new Point(0, 0);
            panel1_Dummy.Name = "panel1_Dummy";
            panel1_Dummy.Size = new Size(150, 150);
            panel1_Dummy.TabIndex = 0;
            labelFilingLocationSeparator.BorderStyle = BorderStyle.Fixed3D;
            labelFilingLocationSeparator.Location = new Point(165, 63);
            labelFilingLocationSeparator.Name = "labelFilingLocationSeparator";
            labelFilingLocationSeparator.Size = new Size(170, 2);
            labelFilingLocationSeparator.TabIndex = 89;
            labelFilingOptionsSeparator.BorderStyle = BorderStyle.Fixed3D;
            labelFilingOptionsSeparator.Location = new Point(151, 144);
            labelFilingOptionsSeparator.Name = "labelFilingOptionsSeparator";
            labelFilingOptionsSeparator.Size = new Size(170, 2);
            labelFilingOptionsSeparator.TabIndex = 88;
            labelLineSeparator.BorderStyle = BorderStyle.Fixed3D;
            labelLineSeparator.Location = new Point(149, 265);
            labelLineSeparator.Name = "labelLineSeparator";
            labelLineSeparator.Size = new Size(170, 2);
            labelLineSeparator.TabIndex = 87;
            labelLineSeparator.Visible = false;
            checkBoxMapAllSubfolders.AutoSize = true;
            checkBoxMapAllSubfolders.BackColor = Color.Transparent;
            checkBoxMapAllSubfolders.Location = new Point(26, 156 + 73);
            checkBoxMapAllSubfolders.Margin = new Padding(4, 5, 4, 5);
            checkBoxMapAllSubfolders.Name = "checkBoxMapAllSubfolders";
            checkBoxMapAllSubfolders.Size = new Size(123, 19);
            checkBoxMapAllSubfolders.TabIndex = 86;
            checkBoxMapAllSubfolders.Text = "Map all subfolders";
            checkBoxMapAllSubfolders.UseVisualStyleBackColor = false;
            checkBoxNotifyDocketingSystem.AutoSize = true;
            checkBoxNotifyDocketingSystem.BackColor = Color.Transparent;
            checkBoxNotifyDocketingSystem.Location = new Point(26, 156 + 36);
            checkBoxNotifyDocketingSystem.Margin = new Padding(4, 5, 4, 5);
            checkBoxNotifyDocketingSystem.Name = "checkBoxNotifyDocketingSystem";
            checkBoxNotifyDocketingSystem.Size = new Size(157, 19);
            checkBoxNotifyDocketingSystem.TabIndex = 85;
            checkBoxNotifyDocketingSystem.Text = "Notify Docketing System";
            checkBoxNotifyDocketingSystem.UseVisualStyleBackColor = false;
            checkBoxNotifyDocketingSystem.Visible = false;
            labelSynchDateValue.AutoSize = true;
            labelSynchDateValue.BackColor = Color.Transparent;
            labelSynchDateValue.Location = new Point(200, 283 + 24);
            labelSynchDateValue.Margin = new Padding(4, 0, 4, 0);
            labelSynchDateValue.Name = "labelSynchDateValue";
            labelSynchDateValue.Size = new Size(0, 15);
            labelSynchDateValue.TabIndex = 84;
            labelSynchDateValue.Visible = false;
            labelSynchStatusValue.AutoSize = true;
            labelSynchStatusValue.BackColor = Color.Transparent;
            labelSynchStatusValue.Location = new Point(200, 283 + 0);
            labelSynchStatusValue.Margin = new Padding(4, 0, 4, 0);
            labelSynchStatusValue.Name = "labelSynchStatusValue";
            labelSynchStatusValue.Size = new Size(0, 15);
            labelSynchStatusValue.TabIndex = 83;
            labelSynchStatusValue.Visible = false;
            labelLastSynchDate.AutoSize = true;
            labelLastSynchDate.BackColor = Color.Transparent;
            labelLastSynchDate.Location = new Point(20, 283 + 24);
            labelLastSynchDate.Margin = new Padding(4, 0, 4, 0);
            labelLastSynchDate.Name = "labelLastSynchDate";
            labelLastSynchDate.Size = new Size(93, 15);
            labelLastSynchDate.TabIndex = 82;
            labelLastSynchDate.Text = "Last Synch Date:";
            labelLastSynchDate.Visible = false;
            labelLastSynchStatus.AutoSize = true;
            labelLastSynchStatus.BackColor = Color.Transparent;
            labelLastSynchStatus.Location = new Point(20, 283 + 0);
            labelLastSynchStatus.Margin = new Padding(4, 0, 4, 0);
            labelLastSynchStatus.Name = "labelLastSynchStatus";
            labelLastSynchStatus.Size = new Size(101, 15);
            labelLastSynchStatus.TabIndex = 81;
            labelLastSynchStatus.Text = "Last Synch Status:";
            labelLastSynchStatus.Visible = false;
            buttonReset.BackColor = Color.Transparent;
            buttonReset.Enabled = false;
            buttonReset.Location = new Point(263 + 13, 156 + 21);
            buttonReset.Margin = new Padding(4, 5, 4, 5);
            buttonReset.Name = "buttonReset";
            buttonReset.Size = new Size(84, 23);
            buttonReset.TabIndex = 9;
            buttonReset.Text = "&Reset";
            buttonReset.UseVisualStyleBackColor = false;
            labelFilingStatus.AutoSize = true;
            labelFilingStatus.BackColor = Color.Transparent;
            labelFilingStatus.Location = new Point(7, 256);
            labelFilingStatus.Margin = new Padding(4, 0, 4, 0);
            labelFilingStatus.Name = "labelFilingStatus";
            labelFilingStatus.Size = new Size(73, 15);
            labelFilingStatus.TabIndex = 0;
            labelFilingStatus.Text = "Filing status:";
            labelFilingStatus.Visible = false;
            pictureBoxWorkSiteLogo.BackColor = Color.Transparent;
            pictureBoxWorkSiteLogo.Image = Resources.WorkSite_logo;
            pictureBoxWorkSiteLogo.Location = new Point(18, 372);
            pictureBoxWorkSiteLogo.Margin = new Padding(4, 5, 4, 5);
            pictureBoxWorkSiteLogo.Name = "pictureBoxWorkSiteLogo";
            pictureBoxWorkSiteLogo.Size = new Size(131, 32);
            pictureBoxWorkSiteLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxWorkSiteLogo.TabIndex = 78;
            pictureBoxWorkSiteLogo.TabStop = false;
            checkBoxDonotfilemessages.AutoSize = true;
            checkBoxDonotfilemessages.BackColor = Color.Transparent;
            checkBoxDonotfilemessages.Enabled = false;
            checkBoxDonotfilemessages.Location = new Point(26, 156 + 54);
            checkBoxDonotfilemessages.Margin = new Padding(4, 5, 4, 5);
            checkBoxDonotfilemessages.Name = "checkBoxDonotfilemessages";
            checkBoxDonotfilemessages.Size = new Size(442, 19);
            checkBoxDonotfilemessages.TabIndex = 8;
            checkBoxDonotfilemessages.Text = "Do &not file messages already in the folder (Only applies on initial setup or reset)";
            checkBoxDonotfilemessages.UseVisualStyleBackColor = false;
            checkBoxLeaveMessage.AutoSize = true;
            checkBoxLeaveMessage.BackColor = Color.Transparent;
            checkBoxLeaveMessage.Location = new Point(26, 156);
            checkBoxLeaveMessage.Margin = new Padding(4, 5, 4, 5);
            checkBoxLeaveMessage.Name = "checkBoxLeaveMessage";
            checkBoxLeaveMessage.Size = new Size(221, 19);
            checkBoxLeaveMessage.TabIndex = 5;
            checkBoxLeaveMessage.Text = "&Leave message in Outlook after filing";
            checkBoxLeaveMessage.UseVisualStyleBackColor = false;
            checkBoxOnlyFileMessages.AutoSize = true;
            checkBoxOnlyFileMessages.BackColor = Color.Transparent;
            checkBoxOnlyFileMessages.Location = new Point(26, 156 + 36);
            checkBoxOnlyFileMessages.Margin = new Padding(4, 5, 4, 5);
            checkBoxOnlyFileMessages.Name = "checkBoxOnlyFileMessages";
            checkBoxOnlyFileMessages.Size = new Size(251, 19);
            checkBoxOnlyFileMessages.TabIndex = 7;
            checkBoxOnlyFileMessages.Text = "Only file messages to/from &external parties";
            checkBoxOnlyFileMessages.UseVisualStyleBackColor = false;
            checkBoxFileMessages.AutoSize = true;
            checkBoxFileMessages.BackColor = Color.Transparent;
            checkBoxFileMessages.Location = new Point(26, 156 + 19);
            checkBoxFileMessages.Margin = new Padding(4, 5, 4, 5);
            checkBoxFileMessages.Name = "checkBoxFileMessages";
            checkBoxFileMessages.Size = new Size(151, 19);
            checkBoxFileMessages.TabIndex = 6;
            checkBoxFileMessages.Text = "File messages as &Private";
            checkBoxFileMessages.UseVisualStyleBackColor = false;
            labelFilingOptions.AutoSize = true;
            labelFilingOptions.BackColor = Color.Transparent;
            labelFilingOptions.Location = new Point(7, 134);
            labelFilingOptions.Margin = new Padding(4, 0, 4, 0);
            labelFilingOptions.Name = "labelFilingOptions";
            labelFilingOptions.Size = new Size(82, 15);
            labelFilingOptions.TabIndex = 59;
            labelFilingOptions.Text = "Filing options:";
            buttonBrowseWorkSiteFolder.BackColor = Color.Transparent;
            buttonBrowseWorkSiteFolder.Location = new Point(325, 99);
            buttonBrowseWorkSiteFolder.Margin = new Padding(4, 5, 4, 5);
            buttonBrowseWorkSiteFolder.Name = "buttonBrowseWorkSiteFolder";
            buttonBrowseWorkSiteFolder.Size = new Size(35, 23);
            buttonBrowseWorkSiteFolder.TabIndex = 4;
            buttonBrowseWorkSiteFolder.Text = "...";
            buttonBrowseWorkSiteFolder.UseVisualStyleBackColor = false;
            textBoxFileMessages.Location = new Point(29, 99);
            textBoxFileMessages.Margin = new Padding(4, 5, 4, 5);
            textBoxFileMessages.Name = "textBoxFileMessages";
            textBoxFileMessages.ReadOnly = true;
            textBoxFileMessages.Size = new Size(292, 20);
            textBoxFileMessages.TabIndex = 3;
            labelFilingMessages.AutoSize = true;
            labelFilingMessages.BackColor = Color.Transparent;
            labelFilingMessages.Location = new Point(24, 79);
            labelFilingMessages.Margin = new Padding(4, 0, 4, 0);
            labelFilingMessages.Name = "labelFilingMessages";
            labelFilingMessages.Size = new Size(96, 15);
            labelFilingMessages.TabIndex = 56;
            labelFilingMessages.Text = "File &messages to:";
            labelFilingLocation.AutoSize = true;
            labelFilingLocation.BackColor = Color.Transparent;
            labelFilingLocation.Font = new Font("Segoe UI", 9F);
            labelFilingLocation.Location = new Point(7, 53);
            labelFilingLocation.Margin = new Padding(4, 0, 4, 0);
            labelFilingLocation.Name = "labelFilingLocation";
            labelFilingLocation.Size = new Size(85, 15);
            labelFilingLocation.TabIndex = 54;
            labelFilingLocation.Text = "Filing location:";
            pictureBoxIncompleteAccount.BackColor = Color.Transparent;
            pictureBoxIncompleteAccount.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.NoResults, SystemInformation.SmallIconSize).ToBitmap();
            pictureBoxIncompleteAccount.Location = new Point(7, 280);
            pictureBoxIncompleteAccount.Margin = new Padding(4, 5, 4, 5);
            pictureBoxIncompleteAccount.Name = "pictureBoxIncompleteWorkAccount";
            pictureBoxIncompleteAccount.Size = new Size(131, 32);
            pictureBoxIncompleteAccount.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxIncompleteAccount.TabStop = false;
            pictureBoxIncompleteAccount.Visible = false;
            richTextIncompleteAccount.AcceptsTab = false;
            richTextIncompleteAccount.AccessibleRole = AccessibleRole.Default;
            richTextIncompleteAccount.BackColor = SystemColors.ControlLightLight;
            richTextIncompleteAccount.BorderStyle = BorderStyle.None;
            richTextIncompleteAccount.ForeColor = SystemColors.ActiveCaptionText;
            richTextIncompleteAccount.ReadOnly = true;
            richTextIncompleteAccount.Font = new Font("Segoe UI", 9F);
            richTextIncompleteAccount.Location = new Point(27, 280);
            richTextIncompleteAccount.Name = "labelIncompleteWorkAccount";
            richTextIncompleteAccount.Text = "A very long message that keeps repeating itself to check if the lable control wraps around at the end of the dialog.";
            richTextIncompleteAccount.Visible = false;
            radioButtonFileItems.AutoSize = true;
            radioButtonFileItems.BackColor = Color.Transparent;
            radioButtonFileItems.Location = new Point(5, 26);
            radioButtonFileItems.Margin = new Padding(4, 5, 4, 5);
            radioButtonFileItems.Name = "radioButtonFileItems";
            radioButtonFileItems.Size = new Size(208, 19);
            radioButtonFileItems.TabIndex = 2;
            radioButtonFileItems.Text = "&File items in this folder to WorkSite";
            radioButtonFileItems.UseVisualStyleBackColor = false;
            radioButtonDoNotFile.AutoSize = true;
            radioButtonDoNotFile.BackColor = Color.Transparent;
            radioButtonDoNotFile.Checked = true;
            radioButtonDoNotFile.Location = new Point(5, 6);
            radioButtonDoNotFile.Margin = new Padding(4, 5, 4, 5);
            radioButtonDoNotFile.Name = "radioButtonDoNotFile";
            radioButtonDoNotFile.Size = new Size(245, 19);
            radioButtonDoNotFile.TabIndex = 1;
            radioButtonDoNotFile.TabStop = true;
            radioButtonDoNotFile.Text = "&Do not file items in this folder to WorkSite";
            radioButtonDoNotFile.UseVisualStyleBackColor = false;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = SystemColors.Control;
            Controls.Add(panel1_Dummy);
            Font = new Font("Segoe UI", 9F);
            Margin = new Padding(4, 5, 4, 5);
            Name = "LocalizableFileToWorkSiteTabPage";
            Size = new Size(826, 674);
            ((ISupportInitialize)(pictureBoxWorkSiteLogo)).EndInit();
            ResumeLayout(false);

        }

        /// <summary>
        /// The tooltip copies textBoxFileMessages.Text at call time, so call this after the path is
        /// set. Later text changes do not update it, and each call creates another ToolTip.
        /// </summary>
        protected void InitializeMoreComponents()
        {
            ToolTiptoolTipfileMessages = new ToolTip();
            ToolTiptoolTipfileMessages.SetToolTip(textBoxFileMessages, textBoxFileMessages.Text);
        }

        /// <summary>
        /// Overwrites the designer literals on fourteen controls; the docketing, map-subfolders and
        /// incomplete-account controls keep their English text. The fields are assigned only by
        /// InitializeComponent, so this must run after it.
        /// </summary>
        protected void InitializeResourceStrings()
        {
            radioButtonDoNotFile.Text = Resources.DONOTFILEITEMS;
            radioButtonFileItems.Text = Resources.FILEITEMS;
            labelFilingLocation.Text = Resources.FilingLocations;
            labelFilingMessages.Text = Resources.FileMessagesTo;
            labelFilingOptions.Text = Resources.FilingOptions;
            buttonBrowseWorkSiteFolder.Text = Resources.buttonBrowse;
            buttonReset.Text = Resources.buttonReset;
            checkBoxLeaveMessage.Text = Resources.LeaveMessagesInOutlookAfterFiling;
            checkBoxFileMessages.Text = Resources.FileMessagesAsPrivate;
            checkBoxOnlyFileMessages.Text = Resources.OnlyFileMessagesToFromExternalParties;
            checkBoxDonotfilemessages.Text = Resources.DoNotFileMessagesAlreadyInTheFolder;
            labelFilingStatus.Text = Resources.filingstatus;
            labelLastSynchStatus.Text = Resources.LastSynchStatus;
            labelLastSynchDate.Text = Resources.LastSynchDate;
        }
        #endregion
    }
}

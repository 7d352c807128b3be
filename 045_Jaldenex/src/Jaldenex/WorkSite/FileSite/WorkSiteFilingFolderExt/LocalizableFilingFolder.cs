/*
 * Lays out a fixed-size dialog for adding an Exchange folder to filing folders: a folder name box,
 * read-only location and destination boxes, filing option check boxes, and OK and Cancel buttons.
 * The class wires no event handlers; its controls are protected so a derived form can fill them
 * and react to input. The constructor must run InitializeComponent before any control is used,
 * since that method creates every field.
 */
namespace Jaldenex.WorkSite.FileSite.WorkSiteFilingFolderExt
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for LocalizableFilingFolder
    /// </summary>
    public class LocalizableFilingFolder : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ToolTip tooltipExchangeLocation;
        protected System.Windows.Forms.ToolTip tooltipFileMessagesTo;
        protected System.Windows.Forms.ToolTip tooltipExchangeName;
        protected System.Windows.Forms.Label labelName;
        /// <summary>
        /// Editable folder name, capped at 120 characters by MaxLength.
        /// </summary>
        protected System.Windows.Forms.TextBox textBoxName;
        protected System.Windows.Forms.Label labelLocation;
        protected System.Windows.Forms.Label labelFileMessagesTo;
        /// <summary>
        /// Read-only, like textBoxFileMessagesTo, so the user cannot type a value; only code sets
        /// its text.
        /// </summary>
        protected System.Windows.Forms.TextBox textBoxLocation;
        protected System.Windows.Forms.TextBox textBoxFileMessagesTo;
        protected System.Windows.Forms.Button buttonLocation;
        protected System.Windows.Forms.CheckBox checkBoxLeaveMessage;
        protected System.Windows.Forms.CheckBox checkBoxOnlyFileMessages;
        protected System.Windows.Forms.CheckBox checkBoxFileMessages;
        protected System.Windows.Forms.GroupBox groupBoxFilingOptionsSeparator;
        protected System.Windows.Forms.Label labelFilingOptions;
        /// <summary>
        /// Returns DialogResult.Cancel, and as the form's CancelButton it also answers the Esc key.
        /// </summary>
        protected System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Starts disabled and is the AcceptButton, so the dialog cannot be accepted with OK until
        /// something enables it.
        /// </summary>
        protected System.Windows.Forms.Button buttonOK;
        protected System.Windows.Forms.PictureBox pictureBoxWorksiteLOGO;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Label labelDefaultProfile;
        protected System.Windows.Forms.Button buttonDefaultEmailProfile;
        protected System.Windows.Forms.PictureBox pictureBoxEmailProfile;
        protected System.Windows.Forms.Label labelProfileComments;
        protected System.Windows.Forms.HelpProvider helpProvider1;
        /// <summary>
        /// Starts hidden, as do the default-profile label, button, picture and comments, and
        /// groupBox1.
        /// </summary>
        protected System.Windows.Forms.CheckBox checkBoxNotifyDocketingSystem;

        public LocalizableFilingFolder()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose; on the finalizer path
            // they may already be gone, so only the base runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelName = new System.Windows.Forms.Label();
            textBoxName = new System.Windows.Forms.TextBox();
            labelLocation = new System.Windows.Forms.Label();
            labelFileMessagesTo = new System.Windows.Forms.Label();
            textBoxLocation = new System.Windows.Forms.TextBox();
            textBoxFileMessagesTo = new System.Windows.Forms.TextBox();
            buttonLocation = new System.Windows.Forms.Button();
            checkBoxLeaveMessage = new System.Windows.Forms.CheckBox();
            checkBoxOnlyFileMessages = new System.Windows.Forms.CheckBox();
            checkBoxFileMessages = new System.Windows.Forms.CheckBox();
            groupBoxFilingOptionsSeparator = new System.Windows.Forms.GroupBox();
            labelFilingOptions = new System.Windows.Forms.Label();
            buttonCancel = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            labelDefaultProfile = new System.Windows.Forms.Label();
            buttonDefaultEmailProfile = new System.Windows.Forms.Button();
            labelProfileComments = new System.Windows.Forms.Label();
            pictureBoxEmailProfile = new System.Windows.Forms.PictureBox();
            pictureBoxWorksiteLOGO = new System.Windows.Forms.PictureBox();
            helpProvider1 = new System.Windows.Forms.HelpProvider();
            checkBoxNotifyDocketingSystem = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxEmailProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxWorksiteLOGO)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.Location = new System.Drawing.Point(13, 12);
            labelName.Name = "labelName";
            labelName.Size = new System.Drawing.Size(127, 15);
            labelName.TabIndex = 0;
            labelName.Text = "Exchange &folder name:";
            // 
            // textBoxName
            // 
            textBoxName.Location = new System.Drawing.Point(13, 38);
            textBoxName.MaxLength = 120;
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new System.Drawing.Size(418, 23);
            textBoxName.TabIndex = 1;
            // 
            // labelLocation
            // 
            labelLocation.AutoSize = true;
            labelLocation.Location = new System.Drawing.Point(13, 73);
            labelLocation.Name = "labelLocation";
            labelLocation.Size = new System.Drawing.Size(140, 15);
            labelLocation.TabIndex = 2;
            labelLocation.Text = "Exchange folder lo&cation:";
            // 
            // labelFileMessagesTo
            // 
            labelFileMessagesTo.AutoSize = true;
            labelFileMessagesTo.Location = new System.Drawing.Point(13, 134);
            labelFileMessagesTo.Name = "labelFileMessagesTo";
            labelFileMessagesTo.Size = new System.Drawing.Size(96, 15);
            labelFileMessagesTo.TabIndex = 3;
            labelFileMessagesTo.Text = "File &messages to:";
            // 
            // textBoxLocation
            // 
            textBoxLocation.Location = new System.Drawing.Point(13, 99);
            textBoxLocation.Name = "textBoxLocation";
            textBoxLocation.ReadOnly = true;
            textBoxLocation.Size = new System.Drawing.Size(383, 23);
            textBoxLocation.TabIndex = 4;
            // 
            // textBoxFileMessagesTo
            // 
            textBoxFileMessagesTo.Location = new System.Drawing.Point(13, 160);
            textBoxFileMessagesTo.Name = "textBoxFileMessagesTo";
            textBoxFileMessagesTo.ReadOnly = true;
            textBoxFileMessagesTo.Size = new System.Drawing.Size(418, 23);
            textBoxFileMessagesTo.TabIndex = 5;
            // 
            // buttonLocation
            // 
            buttonLocation.Location = new System.Drawing.Point(406, 98);
            buttonLocation.Name = "buttonLocation";
            buttonLocation.Size = new System.Drawing.Size(29, 27);
            buttonLocation.TabIndex = 6;
            buttonLocation.Text = "...";
            buttonLocation.UseVisualStyleBackColor = true;
            // 
            // checkBoxLeaveMessage
            // 
            checkBoxLeaveMessage.BackColor = System.Drawing.Color.Transparent;
            checkBoxLeaveMessage.Location = new System.Drawing.Point(13, 230);
            checkBoxLeaveMessage.Name = "checkBoxLeaveMessage";
            checkBoxLeaveMessage.Size = new System.Drawing.Size(349, 20);
            checkBoxLeaveMessage.TabIndex = 71;
            checkBoxLeaveMessage.Text = "&Leave message in Outlook after filing";
            checkBoxLeaveMessage.UseVisualStyleBackColor = false;
            // 
            // checkBoxOnlyFileMessages
            // 
            checkBoxOnlyFileMessages.BackColor = System.Drawing.Color.Transparent;
            checkBoxOnlyFileMessages.Location = new System.Drawing.Point(13, 283);
            checkBoxOnlyFileMessages.Name = "checkBoxOnlyFileMessages";
            checkBoxOnlyFileMessages.Size = new System.Drawing.Size(384, 20);
            checkBoxOnlyFileMessages.TabIndex = 73;
            checkBoxOnlyFileMessages.Text = "Only file messages to/from &external parties";
            checkBoxOnlyFileMessages.UseVisualStyleBackColor = false;
            // 
            // checkBoxFileMessages
            // 
            checkBoxFileMessages.BackColor = System.Drawing.Color.Transparent;
            checkBoxFileMessages.Location = new System.Drawing.Point(13, 256);
            checkBoxFileMessages.Name = "checkBoxFileMessages";
            checkBoxFileMessages.Size = new System.Drawing.Size(349, 20);
            checkBoxFileMessages.TabIndex = 72;
            checkBoxFileMessages.Text = "File messages as &Private";
            checkBoxFileMessages.UseVisualStyleBackColor = false;
            // 
            // groupBoxFilingOptionsSeparator
            // 
            groupBoxFilingOptionsSeparator.BackColor = System.Drawing.Color.Transparent;
            groupBoxFilingOptionsSeparator.Location = new System.Drawing.Point(178, 198);
            groupBoxFilingOptionsSeparator.Name = "groupBoxFilingOptionsSeparator";
            groupBoxFilingOptionsSeparator.Size = new System.Drawing.Size(257, 9);
            groupBoxFilingOptionsSeparator.TabIndex = 75;
            groupBoxFilingOptionsSeparator.TabStop = false;
            // 
            // labelFilingOptions
            // 
            labelFilingOptions.BackColor = System.Drawing.Color.Transparent;
            labelFilingOptions.Location = new System.Drawing.Point(13, 195);
            labelFilingOptions.Name = "labelFilingOptions";
            labelFilingOptions.Size = new System.Drawing.Size(159, 15);
            labelFilingOptions.TabIndex = 74;
            labelFilingOptions.Text = "Filing options";
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(349, 317);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(87, 27);
            buttonCancel.TabIndex = 79;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Enabled = false;
            buttonOK.Location = new System.Drawing.Point(237, 317);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(87, 27);
            buttonOK.TabIndex = 80;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Location = new System.Drawing.Point(112, 327);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(323, 9);
            groupBox1.TabIndex = 83;
            groupBox1.TabStop = false;
            groupBox1.Visible = false;
            // 
            // labelDefaultProfile
            // 
            labelDefaultProfile.AutoSize = true;
            labelDefaultProfile.BackColor = System.Drawing.Color.Transparent;
            labelDefaultProfile.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelDefaultProfile.Location = new System.Drawing.Point(13, 324);
            labelDefaultProfile.Name = "labelDefaultProfile";
            labelDefaultProfile.Size = new System.Drawing.Size(82, 15);
            labelDefaultProfile.TabIndex = 82;
            labelDefaultProfile.Text = "Default profile";
            labelDefaultProfile.Visible = false;
            // 
            // buttonDefaultEmailProfile
            // 
            buttonDefaultEmailProfile.Location = new System.Drawing.Point(286, 367);
            buttonDefaultEmailProfile.Name = "buttonDefaultEmailProfile";
            buttonDefaultEmailProfile.Size = new System.Drawing.Size(150, 27);
            buttonDefaultEmailProfile.TabIndex = 84;
            buttonDefaultEmailProfile.Text = "&Default E-Mail Profile...";
            buttonDefaultEmailProfile.UseVisualStyleBackColor = true;
            buttonDefaultEmailProfile.Visible = false;
            // 
            // labelProfileComments
            // 
            labelProfileComments.BackColor = System.Drawing.Color.Transparent;
            labelProfileComments.Location = new System.Drawing.Point(61, 362);
            labelProfileComments.Name = "labelProfileComments";
            labelProfileComments.Size = new System.Drawing.Size(218, 61);
            labelProfileComments.TabIndex = 85;
            labelProfileComments.Text = "The default profile specified here will apply to messages filed to WorkSite from this folder.";
            labelProfileComments.Visible = false;
            // 
            // pictureBoxEmailProfile
            // 
            pictureBoxEmailProfile.BackColor = System.Drawing.Color.Transparent;
            pictureBoxEmailProfile.Image = global::WorkSiteFilingFolderCmd.Properties.Resources.email_alternate;
            pictureBoxEmailProfile.Location = new System.Drawing.Point(16, 362);
            pictureBoxEmailProfile.Name = "pictureBoxEmailProfile";
            pictureBoxEmailProfile.Size = new System.Drawing.Size(32, 32);
            pictureBoxEmailProfile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBoxEmailProfile.TabIndex = 86;
            pictureBoxEmailProfile.TabStop = false;
            pictureBoxEmailProfile.Visible = false;
            // 
            // pictureBoxWorksiteLOGO
            // 
            pictureBoxWorksiteLOGO.BackColor = System.Drawing.SystemColors.Control;
            pictureBoxWorksiteLOGO.Image = global::WorkSiteFilingFolderCmd.Properties.Resources.WorkSite_logo;
            pictureBoxWorksiteLOGO.Location = new System.Drawing.Point(14, 307);
            pictureBoxWorksiteLOGO.Name = "pictureBoxWorksiteLOGO";
            pictureBoxWorksiteLOGO.Size = new System.Drawing.Size(150, 32);
            pictureBoxWorksiteLOGO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBoxWorksiteLOGO.TabIndex = 81;
            pictureBoxWorksiteLOGO.TabStop = false;
            // 
            // checkBoxNotifyDocketingSystem
            // 
            checkBoxNotifyDocketingSystem.BackColor = System.Drawing.Color.Transparent;
            checkBoxNotifyDocketingSystem.Location = new System.Drawing.Point(13, 280);
            checkBoxNotifyDocketingSystem.Name = "checkBoxNotifyDocketingSystem";
            checkBoxNotifyDocketingSystem.Size = new System.Drawing.Size(349, 20);
            checkBoxNotifyDocketingSystem.TabIndex = 87;
            checkBoxNotifyDocketingSystem.Text = "Notify Docketing System";
            checkBoxNotifyDocketingSystem.UseVisualStyleBackColor = false;
            checkBoxNotifyDocketingSystem.Visible = false;
            // 
            // LocalizableFilingFolder
            // 
            AcceptButton = buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(464, 416);
            this.Controls.Add(checkBoxNotifyDocketingSystem);
            this.Controls.Add(pictureBoxEmailProfile);
            this.Controls.Add(labelProfileComments);
            this.Controls.Add(buttonDefaultEmailProfile);
            this.Controls.Add(groupBox1);
            this.Controls.Add(labelDefaultProfile);
            this.Controls.Add(pictureBoxWorksiteLOGO);
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(checkBoxLeaveMessage);
            this.Controls.Add(checkBoxOnlyFileMessages);
            this.Controls.Add(checkBoxFileMessages);
            this.Controls.Add(groupBoxFilingOptionsSeparator);
            this.Controls.Add(labelFilingOptions);
            this.Controls.Add(buttonLocation);
            this.Controls.Add(textBoxFileMessagesTo);
            this.Controls.Add(textBoxLocation);
            this.Controls.Add(labelFileMessagesTo);
            this.Controls.Add(labelLocation);
            this.Controls.Add(textBoxName);
            this.Controls.Add(labelName);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "FilingFolder";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Add to Filing Folders";
            ((System.ComponentModel.ISupportInitialize)(pictureBoxEmailProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxWorksiteLOGO)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

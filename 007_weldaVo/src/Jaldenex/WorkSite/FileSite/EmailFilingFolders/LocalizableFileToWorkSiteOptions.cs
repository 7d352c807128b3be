/*
 * Builds a fixed-size dialog for choosing where and how messages are filed. It has a read-only
 * location box with a browse button, filing checkboxes, and OK and Cancel buttons that close the
 * dialog with their DialogResult. The default-profile controls and the docketing checkbox start
 * hidden, partly placed below the 237-pixel-high client area. The controls are protected so that
 * derived forms can wire up behaviour.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
	/// <summary>
	/// Summary description for LocalizableFileToWorkSiteOptions.
	/// </summary>
	public class LocalizableFileToWorkSiteOptions : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.ToolTip ToolTiptoolTipfileMessages;
		protected System.Windows.Forms.CheckBox checkBoxLeaveMessage;
		protected System.Windows.Forms.CheckBox checkBoxOnlyFileMessages;
		protected System.Windows.Forms.CheckBox checkBoxFileMessages;
		protected System.Windows.Forms.Label labelFilingOptions;
		protected System.Windows.Forms.Button buttonBrowseWorkSiteFolder;
		protected System.Windows.Forms.TextBox textBoxFileMessages;
		protected System.Windows.Forms.Label labelFilingMessages;
		protected System.Windows.Forms.Label labelFilingLocation;
		protected System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Starts disabled, so a derived form must enable it before the dialog can be accepted,
		/// either by clicking it or by pressing Enter as the AcceptButton.
		/// </summary>
		protected System.Windows.Forms.Button buttonOK;
		protected System.Windows.Forms.PictureBox pictureBoxEmailProfile;
		protected System.Windows.Forms.Label labelProfileComments;
		protected System.Windows.Forms.Button buttonDefaultEmailProfile;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.Label labelDefaultProfile;
		protected System.Windows.Forms.HelpProvider helpProvider1;
		protected System.Windows.Forms.CheckBox checkBoxNotifyDocketingSystem;
		protected System.Windows.Forms.PictureBox pictureBoxWorkSiteLogo;
		protected System.Windows.Forms.Label labelLineSeparator;
        protected System.Windows.Forms.Label label1;

		public LocalizableFileToWorkSiteOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.checkBoxLeaveMessage = new System.Windows.Forms.CheckBox();
            this.checkBoxOnlyFileMessages = new System.Windows.Forms.CheckBox();
            this.checkBoxFileMessages = new System.Windows.Forms.CheckBox();
            this.labelFilingOptions = new System.Windows.Forms.Label();
            this.buttonBrowseWorkSiteFolder = new System.Windows.Forms.Button();
            this.textBoxFileMessages = new System.Windows.Forms.TextBox();
            this.labelFilingMessages = new System.Windows.Forms.Label();
            this.labelFilingLocation = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelProfileComments = new System.Windows.Forms.Label();
            this.buttonDefaultEmailProfile = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelDefaultProfile = new System.Windows.Forms.Label();
            this.pictureBoxEmailProfile = new System.Windows.Forms.PictureBox();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.checkBoxNotifyDocketingSystem = new System.Windows.Forms.CheckBox();
            this.pictureBoxWorkSiteLogo = new System.Windows.Forms.PictureBox();
            this.labelLineSeparator = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEmailProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWorkSiteLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxLeaveMessage
            // 
            this.checkBoxLeaveMessage.AutoSize = true;
            this.checkBoxLeaveMessage.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxLeaveMessage.Location = new System.Drawing.Point(11, 123);
            this.checkBoxLeaveMessage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxLeaveMessage.Name = "checkBoxLeaveMessage";
            this.checkBoxLeaveMessage.Size = new System.Drawing.Size(221, 19);
            this.checkBoxLeaveMessage.TabIndex = 63;
            this.checkBoxLeaveMessage.Text = "&Leave message in Outlook after filing";
            this.checkBoxLeaveMessage.UseVisualStyleBackColor = false;
            // 
            // checkBoxOnlyFileMessages
            // 
            this.checkBoxOnlyFileMessages.AutoSize = true;
            this.checkBoxOnlyFileMessages.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxOnlyFileMessages.Location = new System.Drawing.Point(11, 168);
            this.checkBoxOnlyFileMessages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxOnlyFileMessages.Name = "checkBoxOnlyFileMessages";
            this.checkBoxOnlyFileMessages.Size = new System.Drawing.Size(251, 19);
            this.checkBoxOnlyFileMessages.TabIndex = 65;
            this.checkBoxOnlyFileMessages.Text = "Only file messages to/from &external parties";
            this.checkBoxOnlyFileMessages.UseVisualStyleBackColor = false;
            // 
            // checkBoxFileMessages
            // 
            this.checkBoxFileMessages.AutoSize = true;
            this.checkBoxFileMessages.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxFileMessages.Location = new System.Drawing.Point(11, 145);
            this.checkBoxFileMessages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxFileMessages.Name = "checkBoxFileMessages";
            this.checkBoxFileMessages.Size = new System.Drawing.Size(151, 19);
            this.checkBoxFileMessages.TabIndex = 64;
            this.checkBoxFileMessages.Text = "File messages as &Private";
            this.checkBoxFileMessages.UseVisualStyleBackColor = false;
            // 
            // labelFilingOptions
            // 
            this.labelFilingOptions.AutoSize = true;
            this.labelFilingOptions.BackColor = System.Drawing.Color.Transparent;
            this.labelFilingOptions.Location = new System.Drawing.Point(9, 93);
            this.labelFilingOptions.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelFilingOptions.Name = "labelFilingOptions";
            this.labelFilingOptions.Size = new System.Drawing.Size(79, 15);
            this.labelFilingOptions.TabIndex = 69;
            this.labelFilingOptions.Text = "Filing options";
            // 
            // buttonBrowseWorkSiteFolder
            // 
            this.buttonBrowseWorkSiteFolder.BackColor = System.Drawing.Color.Transparent;
            this.buttonBrowseWorkSiteFolder.Location = new System.Drawing.Point(460, 55);
            this.buttonBrowseWorkSiteFolder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonBrowseWorkSiteFolder.Name = "buttonBrowseWorkSiteFolder";
            this.buttonBrowseWorkSiteFolder.Size = new System.Drawing.Size(35, 23);
            this.buttonBrowseWorkSiteFolder.TabIndex = 62;
            this.buttonBrowseWorkSiteFolder.Text = "...";
            this.buttonBrowseWorkSiteFolder.UseVisualStyleBackColor = false;
            // 
            // textBoxFileMessages
            // 
            this.textBoxFileMessages.Location = new System.Drawing.Point(11, 55);
            this.textBoxFileMessages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxFileMessages.Name = "textBoxFileMessages";
            this.textBoxFileMessages.ReadOnly = true;
            this.textBoxFileMessages.Size = new System.Drawing.Size(440, 23);
            this.textBoxFileMessages.TabIndex = 61;
            // 
            // labelFilingMessages
            // 
            this.labelFilingMessages.AutoSize = true;
            this.labelFilingMessages.BackColor = System.Drawing.Color.Transparent;
            this.labelFilingMessages.Location = new System.Drawing.Point(11, 35);
            this.labelFilingMessages.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelFilingMessages.Name = "labelFilingMessages";
            this.labelFilingMessages.Size = new System.Drawing.Size(96, 15);
            this.labelFilingMessages.TabIndex = 68;
            this.labelFilingMessages.Text = "File messages to:";
            // 
            // labelFilingLocation
            // 
            this.labelFilingLocation.AutoSize = true;
            this.labelFilingLocation.BackColor = System.Drawing.Color.Transparent;
            this.labelFilingLocation.Location = new System.Drawing.Point(11, 9);
            this.labelFilingLocation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelFilingLocation.Name = "labelFilingLocation";
            this.labelFilingLocation.Size = new System.Drawing.Size(82, 15);
            this.labelFilingLocation.TabIndex = 66;
            this.labelFilingLocation.Text = "Filing location";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(397, 195);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 35);
            this.buttonCancel.TabIndex = 71;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(287, 195);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 35);
            this.buttonOK.TabIndex = 72;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelProfileComments
            // 
            this.labelProfileComments.BackColor = System.Drawing.Color.Transparent;
            this.labelProfileComments.Location = new System.Drawing.Point(68, 368);
            this.labelProfileComments.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProfileComments.Name = "labelProfileComments";
            this.labelProfileComments.Size = new System.Drawing.Size(249, 81);
            this.labelProfileComments.TabIndex = 90;
            this.labelProfileComments.Text = "The default profile specified here will apply to messages filed to WorkSite from " +
    "this folder.";
            this.labelProfileComments.Visible = false;
            // 
            // buttonDefaultEmailProfile
            // 
            this.buttonDefaultEmailProfile.Location = new System.Drawing.Point(325, 374);
            this.buttonDefaultEmailProfile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonDefaultEmailProfile.Name = "buttonDefaultEmailProfile";
            this.buttonDefaultEmailProfile.Size = new System.Drawing.Size(172, 35);
            this.buttonDefaultEmailProfile.TabIndex = 89;
            this.buttonDefaultEmailProfile.Text = "Default E-Mail Profile...";
            this.buttonDefaultEmailProfile.UseVisualStyleBackColor = true;
            this.buttonDefaultEmailProfile.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Location = new System.Drawing.Point(127, 363);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(369, 12);
            this.groupBox1.TabIndex = 88;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // labelDefaultProfile
            // 
            this.labelDefaultProfile.AutoSize = true;
            this.labelDefaultProfile.BackColor = System.Drawing.Color.Transparent;
            this.labelDefaultProfile.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDefaultProfile.Location = new System.Drawing.Point(18, 424);
            this.labelDefaultProfile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDefaultProfile.Name = "labelDefaultProfile";
            this.labelDefaultProfile.Size = new System.Drawing.Size(82, 15);
            this.labelDefaultProfile.TabIndex = 87;
            this.labelDefaultProfile.Text = "Default profile";
            this.labelDefaultProfile.Visible = false;
            // 
            // pictureBoxEmailProfile
            // 
            this.pictureBoxEmailProfile.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxEmailProfile.InitialImage = null;
            this.pictureBoxEmailProfile.Location = new System.Drawing.Point(17, 368);
            this.pictureBoxEmailProfile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBoxEmailProfile.Name = "pictureBoxEmailProfile";
            this.pictureBoxEmailProfile.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxEmailProfile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxEmailProfile.TabIndex = 91;
            this.pictureBoxEmailProfile.TabStop = false;
            this.pictureBoxEmailProfile.Visible = false;
            // 
            // checkBoxNotifyDocketingSystem
            // 
            this.checkBoxNotifyDocketingSystem.AutoSize = true;
            this.checkBoxNotifyDocketingSystem.Location = new System.Drawing.Point(11, 168);
            this.checkBoxNotifyDocketingSystem.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxNotifyDocketingSystem.Name = "checkBoxNotifyDocketingSystem";
            this.checkBoxNotifyDocketingSystem.Size = new System.Drawing.Size(155, 19);
            this.checkBoxNotifyDocketingSystem.TabIndex = 92;
            this.checkBoxNotifyDocketingSystem.Text = "Notify docketing system";
            this.checkBoxNotifyDocketingSystem.UseVisualStyleBackColor = true;
            this.checkBoxNotifyDocketingSystem.Visible = false;
            // 
            // pictureBoxWorkSiteLogo
            // 
            this.pictureBoxWorkSiteLogo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxWorkSiteLogo.Image = global::WorkSiteEmailManagement.Properties.Resources.WorkSite_logo;
            this.pictureBoxWorkSiteLogo.Location = new System.Drawing.Point(12, 195);
            this.pictureBoxWorkSiteLogo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBoxWorkSiteLogo.Name = "pictureBoxWorkSiteLogo";
            this.pictureBoxWorkSiteLogo.Size = new System.Drawing.Size(131, 32);
            this.pictureBoxWorkSiteLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxWorkSiteLogo.TabIndex = 93;
            this.pictureBoxWorkSiteLogo.TabStop = false;
            // 
            // labelLineSeparator
            // 
            this.labelLineSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelLineSeparator.Location = new System.Drawing.Point(216, 101);
            this.labelLineSeparator.Name = "labelLineSeparator";
            this.labelLineSeparator.Size = new System.Drawing.Size(273, 2);
            this.labelLineSeparator.TabIndex = 94;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(215, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(273, 2);
            this.label1.TabIndex = 95;
            // 
            // FileToWorkSiteOptions
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(511, 237);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelLineSeparator);
            this.Controls.Add(this.pictureBoxWorkSiteLogo);
            this.Controls.Add(this.checkBoxNotifyDocketingSystem);
            this.Controls.Add(this.pictureBoxEmailProfile);
            this.Controls.Add(this.labelProfileComments);
            this.Controls.Add(this.buttonDefaultEmailProfile);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelDefaultProfile);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkBoxLeaveMessage);
            this.Controls.Add(this.checkBoxOnlyFileMessages);
            this.Controls.Add(this.checkBoxFileMessages);
            this.Controls.Add(this.labelFilingOptions);
            this.Controls.Add(this.buttonBrowseWorkSiteFolder);
            this.Controls.Add(this.textBoxFileMessages);
            this.Controls.Add(this.labelFilingMessages);
            this.Controls.Add(this.labelFilingLocation);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileToWorkSiteOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Link New Folder Options";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEmailProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWorkSiteLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// Call this after InitializeComponent, because it reads textBoxFileMessages. The tooltip
        /// shows the text the box has at that moment and is not refreshed when the text changes
        /// later.
        /// </summary>
        protected void InitializeMoreComponents()
        {
            this.ToolTiptoolTipfileMessages = new System.Windows.Forms.ToolTip();
            this.ToolTiptoolTipfileMessages.SetToolTip(this.textBoxFileMessages, this.textBoxFileMessages.Text);
        }
		#endregion
	}
}

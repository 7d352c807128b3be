/*
 * Lays out a resizable send-and-file dialog: a Client/Matter search group, a language split
 * button, a browse row for the filing location, a "Filing Options" item panel, and Send Only,
 * Send/File and Cancel buttons along the bottom. The controls are protected fields, so a subclass
 * can reach each one. No event handlers are attached here. Three blank DummyControl instances take
 * the place of a split button, a tree and a search box.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using WorkSiteEmailManagement;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public class LocalizableSendFileDialog : Form
    {
        protected WorkSiteEmailManagement.DummyControl sendAndFileSearchBoxControl1_Dummy;
        protected System.Windows.Forms.Button buttonLookUp;
        protected WorkSiteEmailManagement.DummyControl advTreeWorkSpaceLocations_Dummy;
        protected System.Windows.Forms.GroupBox groupBoxClientMatterOptionsSeparator;
        protected System.Windows.Forms.Label labelClient;
        protected System.Windows.Forms.Label labelMatter;
        protected System.Windows.Forms.Button buttonFind;
        protected System.Windows.Forms.TextBox textBoxClient;
        protected System.Windows.Forms.Button buttonClient;
        protected System.Windows.Forms.TextBox textBoxMatter;
        protected System.Windows.Forms.Button buttonMatter;
        protected DevComponents.DotNetBar.ElementStyle elementStyle3;
        protected System.Windows.Forms.ImageList sendFileImageList;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStripSendFileDelete;
        protected System.Windows.Forms.ToolTip toolTip1;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStripSendAndFileDropDown;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSendOnly;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSendAndFile;
        protected WorkSiteEmailManagement.DummyControl splitButtonSendAndFile_Dummy;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSendFileApprove;
        protected System.Windows.Forms.Button buttonBrowse;
        protected System.Windows.Forms.Label labelFilingLocation;
        protected System.Windows.Forms.Button buttonSendOnly;
        protected System.Windows.Forms.Button buttonNewSendAndFile;
        protected System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Owns the image list, both context menus and the tooltip, which are created with it, so
        /// Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.PictureBox pictureBoxGripSyle;
        protected DevComponents.DotNetBar.ButtonX buttonXLanguages;
      /// <summary>
      /// This is the language button's only sub-item; AutoCheckOnClick flips its checked state on
      /// each click.
      /// </summary>
      protected DevComponents.DotNetBar.ButtonItem buttonItemAnyLanguages;
        protected DevComponents.AdvTree.ColumnHeader columHeaderWorkspaceLocations;
        protected DevComponents.AdvTree.ColumnHeader columnHeaderClientMatter;
        protected DevComponents.DotNetBar.ItemPanel itemPanel1;
        protected DevComponents.DotNetBar.ItemContainer itemContainer1;
        protected DevComponents.DotNetBar.LabelItem labelItem1;

        public LocalizableSendFileDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // When the finalizer calls this with disposing false, the owned components are left
            // alone.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout on the group box, the drop-down menu and the form, and begins init on
        /// the picture box, before setting any property. It resumes them at the end, so layout runs
        /// once. Dpi scaling from a 96 DPI base scales the positions on other displays. Both send
        /// buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonLookUp = new System.Windows.Forms.Button();
            this.buttonXLanguages = new DevComponents.DotNetBar.ButtonX();
            this.buttonItemAnyLanguages = new DevComponents.DotNetBar.ButtonItem();
            groupBoxClientMatterOptionsSeparator = new System.Windows.Forms.GroupBox();
            labelClient = new System.Windows.Forms.Label();
            labelMatter = new System.Windows.Forms.Label();
            buttonFind = new System.Windows.Forms.Button();
            textBoxClient = new System.Windows.Forms.TextBox();
            buttonClient = new System.Windows.Forms.Button();
            textBoxMatter = new System.Windows.Forms.TextBox();
            buttonMatter = new System.Windows.Forms.Button();
            this.sendFileImageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripSendFileDelete = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripSendAndFileDropDown = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSendOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSendAndFile = new System.Windows.Forms.ToolStripMenuItem();
            this. toolStripMenuItemSendFileApprove = new System.Windows.Forms.ToolStripMenuItem();
            this.itemPanel1 = new DevComponents.DotNetBar.ItemPanel();
            this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
            this.itemContainer1 = new DevComponents.DotNetBar.ItemContainer();
            buttonBrowse = new System.Windows.Forms.Button();
            labelFilingLocation = new System.Windows.Forms.Label();
            buttonSendOnly = new System.Windows.Forms.Button();
            buttonNewSendAndFile = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            elementStyle3 = new DevComponents.DotNetBar.ElementStyle();
            pictureBoxGripSyle = new System.Windows.Forms.PictureBox();
            splitButtonSendAndFile_Dummy = new WorkSiteEmailManagement.DummyControl();
            advTreeWorkSpaceLocations_Dummy = new WorkSiteEmailManagement.DummyControl();
            this.columHeaderWorkspaceLocations = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderClientMatter = new DevComponents.AdvTree.ColumnHeader();
            sendAndFileSearchBoxControl1_Dummy = new WorkSiteEmailManagement.DummyControl();
            groupBoxClientMatterOptionsSeparator.SuspendLayout();
            this.contextMenuStripSendAndFileDropDown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxGripSyle)).BeginInit();
            this.SuspendLayout();

            // 
            // buttonLookUp
            // 
            this.buttonLookUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLookUp.Location = new System.Drawing.Point(476, 5);
            this.buttonLookUp.Margin = new System.Windows.Forms.Padding(2);
            this.buttonLookUp.Name = "buttonLookUp";
            this.buttonLookUp.Size = new System.Drawing.Size(32, 26);
            this.buttonLookUp.TabIndex = 79;
            this.buttonLookUp.UseVisualStyleBackColor = true;
            // 
            // buttonXLanguages
            // 
            this.buttonXLanguages.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXLanguages.AutoExpandOnClick = true;
            this.buttonXLanguages.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.buttonXLanguages.Location = new System.Drawing.Point(446, 5);
            this.buttonXLanguages.Margin = new System.Windows.Forms.Padding(2);
            this.buttonXLanguages.Name = "buttonXLanguages";
            this.buttonXLanguages.Size = new System.Drawing.Size(30, 26);
            this.buttonXLanguages.SplitButton = true;
            this.buttonXLanguages.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXLanguages.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemAnyLanguages});
            this.buttonXLanguages.SubItemsExpandWidth = 17;
            this.buttonXLanguages.TabIndex = 75;
            this.buttonXLanguages.Tooltip = "Search Language";
            // 
            // buttonItemAnyLanguages
            // 
            this.buttonItemAnyLanguages.AutoCheckOnClick = true;
            this.buttonItemAnyLanguages.BeginGroup = true;
            this.buttonItemAnyLanguages.Name = "buttonItemAnyLanguages";
            this.buttonItemAnyLanguages.Text = "Any Languages";
            this.buttonItemAnyLanguages.Tooltip = "Any Languages";
            // 
            // groupBoxClientMatterOptionsSeparator
            // 
            groupBoxClientMatterOptionsSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxClientMatterOptionsSeparator.BackColor = System.Drawing.Color.Transparent;
            groupBoxClientMatterOptionsSeparator.Controls.Add(labelClient);
            groupBoxClientMatterOptionsSeparator.Controls.Add(labelMatter);
            groupBoxClientMatterOptionsSeparator.Controls.Add(buttonFind);
            groupBoxClientMatterOptionsSeparator.Controls.Add(textBoxClient);
            groupBoxClientMatterOptionsSeparator.Controls.Add(buttonClient);
            groupBoxClientMatterOptionsSeparator.Controls.Add(textBoxMatter);
            groupBoxClientMatterOptionsSeparator.Controls.Add(buttonMatter);
            groupBoxClientMatterOptionsSeparator.Location = new System.Drawing.Point(17, 38);
            groupBoxClientMatterOptionsSeparator.Margin = new System.Windows.Forms.Padding(2);
            groupBoxClientMatterOptionsSeparator.Name = "groupBoxClientMatterOptionsSeparator";
            groupBoxClientMatterOptionsSeparator.Padding = new System.Windows.Forms.Padding(7, 8, 7, 8);
            groupBoxClientMatterOptionsSeparator.Size = new System.Drawing.Size(492, 82);
            groupBoxClientMatterOptionsSeparator.TabIndex = 81;
            groupBoxClientMatterOptionsSeparator.TabStop = false;
            groupBoxClientMatterOptionsSeparator.Text = "Client - Matter";
            // 
            // labelClient
            // 
            labelClient.AutoSize = true;
            labelClient.Location = new System.Drawing.Point(9, 23);
            labelClient.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelClient.Name = "labelClient";
            labelClient.Size = new System.Drawing.Size(41, 15);
            labelClient.TabIndex = 36;
            labelClient.Text = "&Client:";
            // 
            // labelMatter
            // 
            labelMatter.AutoSize = true;
            labelMatter.Location = new System.Drawing.Point(9, 51);
            labelMatter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelMatter.Name = "labelMatter";
            labelMatter.Size = new System.Drawing.Size(45, 15);
            labelMatter.TabIndex = 37;
            labelMatter.Text = "&Matter:";
            // 
            // buttonFind
            // 
            buttonFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonFind.Location = new System.Drawing.Point(388, 48);
            buttonFind.Margin = new System.Windows.Forms.Padding(2);
            buttonFind.Name = "buttonFind";
            buttonFind.Size = new System.Drawing.Size(78, 26);
            buttonFind.TabIndex = 35;
            buttonFind.Text = "&Find";
            buttonFind.UseVisualStyleBackColor = true;
            // 
            // textBoxClient
            // 
            textBoxClient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            textBoxClient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            textBoxClient.Location = new System.Drawing.Point(91, 23);
            textBoxClient.Margin = new System.Windows.Forms.Padding(2);
            textBoxClient.Name = "textBoxClient";
            textBoxClient.Size = new System.Drawing.Size(242, 23);
            textBoxClient.TabIndex = 31;
            textBoxClient.WordWrap = false;
            // 
            // buttonClient
            // 
            buttonClient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonClient.Enabled = false;
            buttonClient.Location = new System.Drawing.Point(338, 23);
            buttonClient.Margin = new System.Windows.Forms.Padding(2);
            buttonClient.Name = "buttonClient";
            buttonClient.Size = new System.Drawing.Size(28, 23);
            buttonClient.TabIndex = 32;
            buttonClient.Text = "...";
            buttonClient.UseVisualStyleBackColor = true;
            // 
            // textBoxMatter
            // 
            textBoxMatter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            textBoxMatter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            textBoxMatter.Location = new System.Drawing.Point(91, 51);
            textBoxMatter.Margin = new System.Windows.Forms.Padding(2);
            textBoxMatter.Name = "textBoxMatter";
            textBoxMatter.Size = new System.Drawing.Size(242, 23);
            textBoxMatter.TabIndex = 33;
            textBoxMatter.WordWrap = false;
            // 
            // buttonMatter
            // 
            buttonMatter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonMatter.Enabled = false;
            buttonMatter.Location = new System.Drawing.Point(337, 51);
            buttonMatter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            buttonMatter.Name = "buttonMatter";
            buttonMatter.Size = new System.Drawing.Size(28, 23);
            buttonMatter.TabIndex = 34;
            buttonMatter.Text = "...";
            buttonMatter.UseVisualStyleBackColor = true;
            // 
            // sendFileImageList
            // 
            this.sendFileImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.sendFileImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.sendFileImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // contextMenuStripSendFileDelete
            // 
            this.contextMenuStripSendFileDelete.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripSendFileDelete.Name = "contextMenuStripSendFileDelete";
            this.contextMenuStripSendFileDelete.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStripSendFileDelete.Text = "&Send/File";
            // 
            // contextMenuStripSendAndFileDropDown
            // 
            this.contextMenuStripSendAndFileDropDown.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripSendAndFileDropDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSendOnly,
            this.toolStripMenuItemSendAndFile,
            this.toolStripMenuItemSendFileApprove});
            this.contextMenuStripSendAndFileDropDown.Name = "contextMenuStripSendAndFileDropDown";
            this.contextMenuStripSendAndFileDropDown.Size = new System.Drawing.Size(174, 70);
            // 
            // toolStripMenuItemSendOnly
            // 
            this.toolStripMenuItemSendOnly.Name = "toolStripMenuItemSendOnly";
            this.toolStripMenuItemSendOnly.Size = new System.Drawing.Size(173, 22);
            this.toolStripMenuItemSendOnly.Text = "Send &Only";
            // 
            // toolStripMenuItemSendAndFile
            // 
            this.toolStripMenuItemSendAndFile.Name = "toolStripMenuItemSendAndFile";
            this.toolStripMenuItemSendAndFile.Size = new System.Drawing.Size(173, 22);
            this.toolStripMenuItemSendAndFile.Text = "Send/&File";
            // 
            // toolStripMenuItemSendFileApprove
            // 
            this.toolStripMenuItemSendFileApprove.Name = "toolStripMenuItemSendFileApprove";
            this.toolStripMenuItemSendFileApprove.Size = new System.Drawing.Size(173, 22);
            this.toolStripMenuItemSendFileApprove.Text = "Send/File/&Approve";
            // 
            // itemPanel1
            // 
            this.itemPanel1.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.itemPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.itemPanel1.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.itemPanel1.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemPanel1.ContainerControlProcessDialogKey = true;
            this.itemPanel1.DragDropSupport = true;
            this.itemPanel1.FadeEffect = false;
            this.itemPanel1.FitButtonsToContainerWidth = true;
            this.itemPanel1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem1,
            this.itemContainer1});
            this.itemPanel1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.itemPanel1.Location = new System.Drawing.Point(17, 475);
            this.itemPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.itemPanel1.Name = "itemPanel1";
            this.itemPanel1.Size = new System.Drawing.Size(492, 40);
            this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.itemPanel1.TabIndex = 1;
            this.itemPanel1.Text = "itemPanel1";
            // 
            // labelItem1
            // 
            this.labelItem1.BeginGroup = true;
            this.labelItem1.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.labelItem1.Name = "labelItem1";
            this.labelItem1.SingleLineColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelItem1.Text = "<b>Filing Options :</b>";
            // 
            // itemContainer1
            // 
            this.itemContainer1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer1.MultiLine = true;
            this.itemContainer1.Name = "itemContainer1";
            this.itemContainer1.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;

            buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            buttonBrowse.Location = new System.Drawing.Point(17, 429);
            buttonBrowse.Margin = new System.Windows.Forms.Padding(2);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new System.Drawing.Size(100, 27);
            buttonBrowse.TabIndex = 82;
            buttonBrowse.Text = "&Browse...";
            buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // labelFilingLocation
            // 
            labelFilingLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            labelFilingLocation.Location = new System.Drawing.Point(140, 429);
            labelFilingLocation.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelFilingLocation.Name = "labelFilingLocation";
            labelFilingLocation.Size = new System.Drawing.Size(370, 27);
            labelFilingLocation.TabIndex = 83;
            labelFilingLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonSendOnly
            // 
            buttonSendOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonSendOnly.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonSendOnly.Location = new System.Drawing.Point(90, 516);
            buttonSendOnly.Margin = new System.Windows.Forms.Padding(2);
            buttonSendOnly.Name = "buttonSendOnly";
            buttonSendOnly.Size = new System.Drawing.Size(150, 31);
            buttonSendOnly.TabIndex = 84;
            buttonSendOnly.Text = "Send &Only";
            buttonSendOnly.UseVisualStyleBackColor = true;
            buttonSendOnly.Visible = false;

            // 
            // buttonNewSendAndFile
            // 
            buttonNewSendAndFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonNewSendAndFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonNewSendAndFile.Location = new System.Drawing.Point(250, 516);
            buttonNewSendAndFile.Margin = new System.Windows.Forms.Padding(2);
            buttonNewSendAndFile.Name = "buttonNewSendAndFile";
            buttonNewSendAndFile.Size = new System.Drawing.Size(138, 31);
            buttonNewSendAndFile.TabIndex = 85;
            buttonNewSendAndFile.Text = "Send/File";
            buttonNewSendAndFile.UseVisualStyleBackColor = true;
            buttonNewSendAndFile.Visible = false;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(397, 516);
            buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(100, 31);
            buttonCancel.TabIndex = 86;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // elementStyle3
            // 
            this.elementStyle3.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle3.Name = "elementStyle3";
            this.elementStyle3.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // pictureBoxGripSyle
            // 
            pictureBoxGripSyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            pictureBoxGripSyle.Location = new System.Drawing.Point(502, 536);
            pictureBoxGripSyle.Name = "pictureBoxGripSyle";
            pictureBoxGripSyle.Size = new System.Drawing.Size(18, 16);
            pictureBoxGripSyle.TabIndex = 38;
            pictureBoxGripSyle.TabStop = false;
            // 
            // splitButtonSendAndFile_Dummy
            // 
            splitButtonSendAndFile_Dummy.Location = new System.Drawing.Point(0, 0);
            splitButtonSendAndFile_Dummy.Name = "splitButtonSendAndFile_Dummy";
            splitButtonSendAndFile_Dummy.Size = new System.Drawing.Size(150, 150);
            splitButtonSendAndFile_Dummy.TabIndex = 87;
            // 
            // advTreeWorkSpaceLocations_Dummy
            // 
            advTreeWorkSpaceLocations_Dummy.Location = new System.Drawing.Point(0, 0);
            advTreeWorkSpaceLocations_Dummy.Name = "advTreeWorkSpaceLocations_Dummy";
            advTreeWorkSpaceLocations_Dummy.Size = new System.Drawing.Size(150, 150);
            advTreeWorkSpaceLocations_Dummy.TabIndex = 88;

            // 
            // columHeaderWorkspaceLocations
            // 
            this.columHeaderWorkspaceLocations.Name = "columHeaderWorkspaceLocations";
            this.columHeaderWorkspaceLocations.SortingEnabled = false;
            this.columHeaderWorkspaceLocations.Text = "Filing Location(s)";
            this.columHeaderWorkspaceLocations.Width.Absolute = 580;
            // 
            // columnHeaderClientMatter
            // 
            this.columnHeaderClientMatter.Name = "columnHeaderClientMatter";
            this.columnHeaderClientMatter.SortingEnabled = false;
            this.columnHeaderClientMatter.Text = "Client-Matter";
            this.columnHeaderClientMatter.Width.Absolute = 300;

            
            // 
            // sendAndFileSearchBoxControl1_Dummy
            // 
            sendAndFileSearchBoxControl1_Dummy.Location = new System.Drawing.Point(0, 0);
            sendAndFileSearchBoxControl1_Dummy.Name = "sendAndFileSearchBoxControl1_Dummy";
            sendAndFileSearchBoxControl1_Dummy.Size = new System.Drawing.Size(150, 150);
            sendAndFileSearchBoxControl1_Dummy.TabIndex = 89;

            // 
            // LocalizableSendFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(520, 554);
            this.Controls.Add(pictureBoxGripSyle);
            this.Controls.Add(buttonBrowse);
            this.Controls.Add(labelFilingLocation);
            this.Controls.Add(buttonSendOnly);
            this.Controls.Add(buttonNewSendAndFile);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(splitButtonSendAndFile_Dummy);
            this.Controls.Add(advTreeWorkSpaceLocations_Dummy);
            this.Controls.Add(this.buttonXLanguages);
            this.Controls.Add(groupBoxClientMatterOptionsSeparator);
            this.Controls.Add(this.buttonLookUp);

            this.Controls.Add(sendAndFileSearchBoxControl1_Dummy);
            this.Controls.Add(this.itemPanel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(534, 448);
            this.Name = "LocalizableSendFileDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SendFileDialog";

            groupBoxClientMatterOptionsSeparator.ResumeLayout(false);
            groupBoxClientMatterOptionsSeparator.PerformLayout();
            this.contextMenuStripSendAndFileDropDown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBoxGripSyle)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

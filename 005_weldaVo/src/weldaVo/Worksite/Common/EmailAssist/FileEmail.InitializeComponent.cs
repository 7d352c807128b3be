/*
 * Builds the filing-location dialog and handles its search-language menu. InitializeComponent
 * creates every control, lays it out and connects its events to handlers in other parts of the
 * class, so those handlers rely on the fields it fills. Picking a language item stores its key,
 * may uncheck the item returned by IsSearchLanguagesSelected, updates the tooltip and reruns the
 * search box's search. The nested classes hold tree-node data, role-field values and a folder name
 * ordering.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Command;
using Microsoft.Win32;
using DevComponents.AdvTree;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using System.ServiceModel;
using RenreDex;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using Com.Jaldenex.WorkSite.weldaVo;
using Interop.IManDms;
using Com.Jaldenex.WorkSite.weldaVo.exceptions;
using Jaldenex.WorkSite.EMOutlook;
using Helper = TalmeTix.FileEmailHelper;
using static WorkSiteEmailManagement.Native;

namespace weldaVo.Worksite.Common.EmailAssist
{
    using static Logger;
    #region FileEmail form
    /// <summary>
    /// Form for selecting the filing location of an e-mail
    /// </summary>
    public partial class FileEmail : Form
    {
        #region Private Event Handlers
        private void buttonXLanguages_Click(object sender, EventArgs e)
        {
            try
            {
                DevComponents.DotNetBar.ButtonItem btItem = sender as DevComponents.DotNetBar.ButtonItem;
                if (btItem != null)
                {
                    // Unchecked items are ignored, so only a newly chosen language changes state.
                    if (btItem.Checked)
                    {
                        RenreDex.IDOLLanguageKeys idolLangKeys = new RenreDex.IDOLLanguageKeysClass();
                        if (idolLangKeys != null && btItem.Tag != null)
                        {
                            idolLangKeys.SetSelectedKey(btItem.Tag.ToString());
                        }
                        // This item is passed by ref so IsSearchLanguagesSelected can return a
                        // different item, which is unchecked only when that call returns true.
                        ButtonItem anyLanguageMenutem = new ButtonItem();
                        anyLanguageMenutem.HotTrackingStyle = eHotTrackingStyle.Color;
                        if (IsSearchLanguagesSelected(btItem, ref anyLanguageMenutem))
                        {
                            anyLanguageMenutem.Checked = false;
                        }
                        var tooltipmsg = String.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, btItem.Text);
                        buttonXLanguages.Tooltip = tooltipmsg;
                        // The form keeps the same key string that was handed to SetSelectedKey.
                        m_selectedLangKey = btItem.Tag.ToString();
                        if (sendAndFileSearchBoxControl1 != null)
                        {
                            // Reruns the current search so its results follow the new language.
                            sendAndFileSearchBoxControl1.DoSearch();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with their stack trace and otherwise ignored, so the dialog
                // stays open.
                Log.Add(0, "Error : " + ex.Message + " - " + ex.StackTrace, "FileEmail::btItem_Click()");
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The container owns the image list, tooltip and context menus created with it, so
        /// disposing it releases them before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout stays suspended for the whole build, and the tree sits inside BeginInit/EndInit,
        /// so the settings take effect together. Because the form scales by DPI from 96, its
        /// coordinates hold at that DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.sendFileImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripAllDatabases = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripChooseDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.flowLayoutPanelSendAndFile = new System.Windows.Forms.FlowLayoutPanel();
            this.panelClientMatter = new System.Windows.Forms.FlowLayoutPanel();
            this.labelClient = new System.Windows.Forms.Label();
            this.textBoxClient = new System.Windows.Forms.TextBox();
            this.buttonClient = new System.Windows.Forms.Button();
            this.labelMatter = new System.Windows.Forms.Label();
            this.textBoxMatter = new System.Windows.Forms.TextBox();
            this.buttonMatter = new System.Windows.Forms.Button();
            this.buttonFind = new System.Windows.Forms.Button();
            this.groupBoxFilingOptionsSeparator = new System.Windows.Forms.GroupBox();
            this.itemPanel1 = new DevComponents.DotNetBar.ItemPanel();
            this.buttonLookUp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSendOnly = new System.Windows.Forms.Button();
            this.buttonNewSendAndFile = new System.Windows.Forms.Button();
            this.contextMenuStripSendFileDelete = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.labelFilingLocation = new System.Windows.Forms.Label();
            this.buttonXLanguages = new DevComponents.DotNetBar.ButtonX();
            this.contextMenuStripSendAndFileDropDown = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSendOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSendAndFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSendFileApprove = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonItemAnyLanguages = new DevComponents.DotNetBar.ButtonItem();
            this.advTreeWorkSpaceLocations = new WorkSiteEmailManagement.CustomizedAdvTree();
            this.sendAndFileSearchBoxControl1 = new Jaldenex.WorkSite.EMOutlook.SendAndFileSearchBoxControl();
            this.columHeaderWorkspaceLocations = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector3 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle3 = new DevComponents.DotNetBar.ElementStyle();
            this.splitButtonSendAndFile = new Jaldenex.WorkSite.Controls.SplitButton();
            this.groupBoxFilingOptionsSeparator.SuspendLayout();
            this.contextMenuStripSendAndFileDropDown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.advTreeWorkSpaceLocations)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(435, 521);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(101, 25);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // sendFileImageList
            // 
            this.sendFileImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.sendFileImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.sendFileImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStripAllDatabases
            // 
            this.toolStripAllDatabases.Name = "toolStripAllDatabases";
            this.toolStripAllDatabases.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStripChooseDatabase
            // 
            this.toolStripChooseDatabase.Name = "toolStripChooseDatabase";
            this.toolStripChooseDatabase.Size = new System.Drawing.Size(32, 19);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonBrowse.Location = new System.Drawing.Point(11, 415);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(97, 25);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "&Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            this.buttonBrowse.Enter += new System.EventHandler(this.buttonBrowse_Enter);
            // 
            // flowLayoutPanelSendAndFile
            // 
            this.flowLayoutPanelSendAndFile.FlowDirection = System.Windows.Forms.FlowDirection.BottomUp;
            this.flowLayoutPanelSendAndFile.Location = new System.Drawing.Point(10, 168);
            this.flowLayoutPanelSendAndFile.Margin = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanelSendAndFile.Name = "flowLayoutPanelSendAndFile";
            this.flowLayoutPanelSendAndFile.Size = new System.Drawing.Size(839, 446);
            this.flowLayoutPanelSendAndFile.TabIndex = 5;
            // 
            // panelClientMatter
            // 
            this.panelClientMatter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panelClientMatter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelClientMatter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panelClientMatter.Location = new System.Drawing.Point(9, 57);
            this.panelClientMatter.Name = "panelClientMatter";
            this.panelClientMatter.Size = new System.Drawing.Size(829, 90);
            this.panelClientMatter.TabIndex = 2;
            // 
            // labelClient
            // 
            this.labelClient.AutoSize = true;
            this.labelClient.Location = new System.Drawing.Point(5, 43);
            this.labelClient.Name = "labelClient";
            this.labelClient.Size = new System.Drawing.Size(41, 15);
            this.labelClient.TabIndex = 36;
            this.labelClient.Text = "&Client:";
            // 
            // textBoxClient
            // 
            this.textBoxClient.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.textBoxClient.Location = new System.Drawing.Point(71, 43);
            this.textBoxClient.Name = "textBoxClient";
            this.textBoxClient.Size = new System.Drawing.Size(389, 23);
            this.textBoxClient.TabIndex = 37;
            this.textBoxClient.WordWrap = false;
            this.textBoxClient.TextChanged += new System.EventHandler(this.textBoxClient_TextChanged);
            this.textBoxClient.Leave += new System.EventHandler(this.textBoxClient_Leave);
            this.textBoxClient.PreviewKeyDown += new PreviewKeyDownEventHandler(this.textBoxClient_PreviewKeyDown);
            // 
            // buttonClient
            // 
            this.buttonClient.Enabled = false;
            this.buttonClient.Location = new System.Drawing.Point(464, 43);
            this.buttonClient.Name = "buttonClient";
            this.buttonClient.Size = new System.Drawing.Size(24, 20);
            this.buttonClient.TabIndex = 38;
            this.buttonClient.Text = "...";
            this.buttonClient.UseVisualStyleBackColor = true;
            this.buttonClient.Click += new System.EventHandler(this.buttonClient_Click);
            // 
            // labelMatter
            // 
            this.labelMatter.AutoSize = true;
            this.labelMatter.Location = new System.Drawing.Point(5, 75);
            this.labelMatter.Name = "labelMatter";
            this.labelMatter.Size = new System.Drawing.Size(45, 15);
            this.labelMatter.TabIndex = 39;
            this.labelMatter.Text = "&Matter:";
            // 
            // textBoxMatter
            // 
            this.textBoxMatter.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.textBoxMatter.Location = new System.Drawing.Point(71, 75);
            this.textBoxMatter.Name = "textBoxMatter";
            this.textBoxMatter.Size = new System.Drawing.Size(389, 23);
            this.textBoxMatter.TabIndex = 40;
            this.textBoxMatter.WordWrap = false;
            this.textBoxMatter.TextChanged += new System.EventHandler(this.textBoxMatter_TextChanged);
            this.textBoxMatter.Leave += new System.EventHandler(this.textBoxMatter_Leave);
            this.textBoxMatter.PreviewKeyDown += new PreviewKeyDownEventHandler(this.textBoxMatter_PreviewKeyDown);
            // 
            // buttonMatter
            // 
            this.buttonMatter.Enabled = false;
            this.buttonMatter.Location = new System.Drawing.Point(464, 75);
            this.buttonMatter.Name = "buttonMatter";
            this.buttonMatter.Size = new System.Drawing.Size(24, 21);
            this.buttonMatter.TabIndex = 41;
            this.buttonMatter.Text = "...";
            this.buttonMatter.UseVisualStyleBackColor = true;
            this.buttonMatter.Click += new System.EventHandler(this.buttonMatter_Click);
            // 
            // buttonFind
            // 
            this.buttonFind.AutoSize = true;
            this.buttonFind.Location = new System.Drawing.Point(508, 73);
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new System.Drawing.Size(65, 25);
            this.buttonFind.TabIndex = 42;
            this.buttonFind.Text = "&Find";
            this.buttonFind.UseVisualStyleBackColor = true;
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // groupBoxFilingOptionsSeparator
            // 
            this.groupBoxFilingOptionsSeparator.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.groupBoxFilingOptionsSeparator.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxFilingOptionsSeparator.Controls.Add(this.itemPanel1);
            this.groupBoxFilingOptionsSeparator.Location = new System.Drawing.Point(11, 453);
            this.groupBoxFilingOptionsSeparator.Name = "groupBoxFilingOptionsSeparator";
            this.groupBoxFilingOptionsSeparator.Size = new System.Drawing.Size(476, 49);
            this.groupBoxFilingOptionsSeparator.TabIndex = 72;
            this.groupBoxFilingOptionsSeparator.TabStop = false;
            this.groupBoxFilingOptionsSeparator.Text = "Filing Options";
            // 
            // itemPanel1
            // 
            this.itemPanel1.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.itemPanel1.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.itemPanel1.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemPanel1.ContainerControlProcessDialogKey = true;
            this.itemPanel1.DragDropSupport = true;
            this.itemPanel1.ItemClick += new System.EventHandler(this.itemPanel1_Click);
            this.itemPanel1.FitButtonsToContainerWidth = true;
            this.itemPanel1.FadeEffect = false;
            this.itemPanel1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.itemPanel1.Location = new System.Drawing.Point(4, 17);
            this.itemPanel1.Name = "itemPanel1";
            this.itemPanel1.Size = new System.Drawing.Size(469, 28);
            this.itemPanel1.TabIndex = 1;
            this.itemPanel1.Text = "itemPanel1";
            this.itemPanel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.itemPanel1_MouseClick);
            this.itemPanel1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.itemPanel1_MouseDoubleClick);
            // 
            // buttonLookUp
            // 
            this.buttonLookUp.Location = new System.Drawing.Point(549, 11);
            this.buttonLookUp.Name = "buttonLookUp";
            this.buttonLookUp.Size = new System.Drawing.Size(27, 23);
            this.buttonLookUp.TabIndex = 4;
            this.buttonLookUp.UseVisualStyleBackColor = true;
            this.buttonLookUp.Click += new System.EventHandler(this.buttonLookUp_Click);
            // 
            // buttonSendOnly
            // 
            this.buttonSendOnly.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonSendOnly.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSendOnly.Location = new System.Drawing.Point(107, 521);
            this.buttonSendOnly.Name = "buttonSendOnly";
            this.buttonSendOnly.Size = new System.Drawing.Size(152, 25);
            this.buttonSendOnly.TabIndex = 7;
            this.buttonSendOnly.Text = "Send &Only";
            this.toolTip1.SetToolTip(this.buttonSendOnly, "Send and Skip filing");
            this.buttonSendOnly.UseVisualStyleBackColor = true;
            this.buttonSendOnly.Visible = false;
            this.buttonSendOnly.Click += new System.EventHandler(this.buttonSendOnly_Click);
            // 
            // buttonNewSendAndFile
            // 
            this.buttonNewSendAndFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonNewSendAndFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonNewSendAndFile.Location = new System.Drawing.Point(269, 521);
            this.buttonNewSendAndFile.Name = "buttonNewSendAndFile";
            this.buttonNewSendAndFile.Size = new System.Drawing.Size(152, 25);
            this.buttonNewSendAndFile.TabIndex = 8;
            this.buttonNewSendAndFile.Text = "Send/File";
            this.toolTip1.SetToolTip(this.buttonNewSendAndFile, "Send and File");
            this.buttonNewSendAndFile.UseVisualStyleBackColor = true;
            this.buttonNewSendAndFile.Visible = false;
            this.buttonNewSendAndFile.Click += new System.EventHandler(this.buttonNewSendAndFile_Click);
            this.buttonNewSendAndFile.Enter += new System.EventHandler(this.buttonNewSendAndFile_Enter);
            // 
            // contextMenuStripSendFileDelete
            // 
            this.contextMenuStripSendFileDelete.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripSendFileDelete.Name = "contextMenuStripSendFileDelete";
            this.contextMenuStripSendFileDelete.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStripSendFileDelete.Text = "&Send/File";
            // 
            // labelFilingLocation
            // 
            this.labelFilingLocation.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelFilingLocation.Location = new System.Drawing.Point(176, 440);
            this.labelFilingLocation.Name = "labelFilingLocation";
            this.labelFilingLocation.Size = new System.Drawing.Size(332, 13);
            this.labelFilingLocation.TabIndex = 6;
            this.labelFilingLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelFilingLocation.MouseHover += new System.EventHandler(this.labelFilingLocation_MouseHover);
            // 
            // buttonXLanguages
            // 
            this.buttonXLanguages.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXLanguages.AutoExpandOnClick = true;
            this.buttonXLanguages.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXLanguages.Location = new System.Drawing.Point(515, 11);
            this.buttonXLanguages.Name = "buttonXLanguages";
            this.buttonXLanguages.Size = new System.Drawing.Size(35, 23);
            this.buttonXLanguages.SplitButton = true;
            this.buttonXLanguages.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXLanguages.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemAnyLanguages});
            this.buttonXLanguages.SubItemsExpandWidth = 17;
            this.buttonXLanguages.TabIndex = 75;
            this.buttonXLanguages.Tooltip = "Search Language";
            this.buttonXLanguages.Click += new System.EventHandler(this.buttonXLanguages_Click);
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
            // buttonItemAnyLanguages
            // 
            this.buttonItemAnyLanguages.AutoCheckOnClick = true;
            this.buttonItemAnyLanguages.BeginGroup = true;
            this.buttonItemAnyLanguages.Name = "buttonItemAnyLanguages";
            this.buttonItemAnyLanguages.Text = "Any Languages";
            this.buttonItemAnyLanguages.Tooltip = "Any Languages";
            // 
            // advTreeWorkSpaceLocations
            // 
            this.advTreeWorkSpaceLocations.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTreeWorkSpaceLocations.AllowDrop = true;
            this.advTreeWorkSpaceLocations.BackColor = System.Drawing.SystemColors.Window;
            this.advTreeWorkSpaceLocations.BackgroundStyle.Class = "TreeBorderKey";
            this.advTreeWorkSpaceLocations.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advTreeWorkSpaceLocations.Columns.Add(this.columHeaderWorkspaceLocations);
            this.advTreeWorkSpaceLocations.ColumnsVisible = false;
            this.advTreeWorkSpaceLocations.DragDropEnabled = false;
            this.advTreeWorkSpaceLocations.GridColumnLines = false;
            this.advTreeWorkSpaceLocations.ImageList = this.sendFileImageList;
            this.advTreeWorkSpaceLocations.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.advTreeWorkSpaceLocations.Location = new System.Drawing.Point(9, 103);
            this.advTreeWorkSpaceLocations.Name = "advTreeWorkSpaceLocations";
            this.advTreeWorkSpaceLocations.NodesConnector = this.nodeConnector3;
            this.advTreeWorkSpaceLocations.NodeStyle = this.elementStyle3;
            this.advTreeWorkSpaceLocations.PathSeparator = ";";
            this.advTreeWorkSpaceLocations.Size = new System.Drawing.Size(564, 305);
            this.advTreeWorkSpaceLocations.Styles.Add(this.elementStyle3);
            this.advTreeWorkSpaceLocations.TabIndex = 1;
            this.advTreeWorkSpaceLocations.NonSelectableItemReached += new System.EventHandler(this.advTreeWorkSpaceLocations_NonSelectableItemReached);
            this.advTreeWorkSpaceLocations.BeforeExpand += new DevComponents.AdvTree.AdvTreeNodeCancelEventHandler(this.advTreeWorkSpaceLocations_BeforeExpand);
            this.advTreeWorkSpaceLocations.SelectionChanged += new System.EventHandler(this.advTreeWorkSpaceLocations_SelectionChanged);
            this.advTreeWorkSpaceLocations.NodeMouseHover += new DevComponents.AdvTree.TreeNodeMouseEventHandler(this.advTreeWorkSpaceLocations_NodeMouseHover);
            this.advTreeWorkSpaceLocations.KeyUp += new System.Windows.Forms.KeyEventHandler(this.advTreeWorkSpaceLocations_KeyUp);
            this.advTreeWorkSpaceLocations.Leave += new System.EventHandler(this.advTreeWorkSpaceLocations_Leave);
            this.advTreeWorkSpaceLocations.MouseClick += new System.Windows.Forms.MouseEventHandler(this.advTreeWorkSpaceLocations_MouseClick);
            this.advTreeWorkSpaceLocations.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.advTreeWorkSpaceLocations_MouseDoubleClick);
            // 
            // columHeaderWorkspaceLocations
            // 
            this.columHeaderWorkspaceLocations.Name = "columHeaderWorkspaceLocations";
            this.columHeaderWorkspaceLocations.Text = "Column";
            this.columHeaderWorkspaceLocations.Width.Absolute = 280;
            // 
            // nodeConnector3
            // 
            this.nodeConnector3.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle3
            // 
            this.elementStyle3.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle3.Name = "elementStyle3";
            this.elementStyle3.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // sendAndFileSearchBoxControl1
            // 
            this.sendAndFileSearchBoxControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sendAndFileSearchBoxControl1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.sendAndFileSearchBoxControl1.Location = new System.Drawing.Point(9, 11);
            this.sendAndFileSearchBoxControl1.Margin = new System.Windows.Forms.Padding(4);
            this.sendAndFileSearchBoxControl1.MultiLevel = false;
            this.sendAndFileSearchBoxControl1.Name = "sendAndFileSearchBoxControl1";
            this.sendAndFileSearchBoxControl1.Size = new System.Drawing.Size(505, 23);
            this.sendAndFileSearchBoxControl1.TabIndex = 3;
            this.sendAndFileSearchBoxControl1.UserSelected = false;
            // 
            // splitButtonSendAndFile
            // 
            this.splitButtonSendAndFile.AutoSize = true;
            this.splitButtonSendAndFile.ContextMenuStrip = this.contextMenuStripSendAndFileDropDown;
            this.splitButtonSendAndFile.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.splitButtonSendAndFile.Location = new System.Drawing.Point(224, 461);
            this.splitButtonSendAndFile.Name = "splitButtonSendAndFile";
            this.splitButtonSendAndFile.Size = new System.Drawing.Size(151, 29);
            this.splitButtonSendAndFile.SplitMenuStrip = this.contextMenuStripSendAndFileDropDown;
            this.splitButtonSendAndFile.TabIndex = 73;
            this.splitButtonSendAndFile.Text = "Send/File";
            this.splitButtonSendAndFile.UseVisualStyleBackColor = true;
            this.splitButtonSendAndFile.Visible = false;
            this.splitButtonSendAndFile.Click += new System.EventHandler(this.splitButtonSendAndFile_Click);
            this.splitButtonSendAndFile.Enter += new System.EventHandler(this.splitButtonSendAndFile_Enter_1);
            // 
            // FileEmail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(587, 551);
            this.Controls.Add(this.buttonXLanguages);
            this.Controls.Add(this.labelFilingLocation);
            this.Controls.Add(this.groupBoxFilingOptionsSeparator);
            this.Controls.Add(this.buttonSendOnly);
            this.Controls.Add(this.advTreeWorkSpaceLocations);
            this.Controls.Add(this.labelClient);
            this.Controls.Add(this.textBoxClient);
            this.Controls.Add(this.buttonClient);
            this.Controls.Add(this.labelMatter);
            this.Controls.Add(this.textBoxMatter);
            this.Controls.Add(this.buttonMatter);
            this.Controls.Add(this.buttonFind);
            this.Controls.Add(this.buttonLookUp);
            this.Controls.Add(this.buttonNewSendAndFile);
            this.Controls.Add(this.sendAndFileSearchBoxControl1);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.splitButtonSendAndFile);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileEmail";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Select Filing Location";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FileEmail_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.FileEmail_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FileEmail_FormClosing);
            this.Load += new System.EventHandler(this.FileEmail_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FileEmail_HelpRequested);
            this.Disposed += new System.EventHandler(this.FileEmail_Disposed);
            this.groupBoxFilingOptionsSeparator.ResumeLayout(false);
            this.contextMenuStripSendAndFileDropDown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.advTreeWorkSpaceLocations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        internal class TagData
        {
            public Object interfaceObject = null;
            public Object objFolder = null;
            public String tagItem = null;
            public String moniker = null;
            /// <summary>
            /// Defaults to fileable unless code explicitly clears it.
            /// </summary>
            public bool fileable = true;
        }

        internal class TagItems
        {
            public Object objData = null;
            public String objID = null;
            public String database = null;
            public String workspace = null;
            public String foldername = null;
            public String client = null;
            public String matter = null;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public class CManObjectSort : Com.Jaldenex.WorkSite.weldaVo.IManObjectSort
        {
            /// <summary>
            /// Both objects are cast to folders, so a non-folder throws. Returns true only when
            /// Folder1's name sorts strictly before Folder2's in a case-sensitive compare: "Apple"
            /// against "Banana" gives true, while equal names give false.
            /// </summary>
            public bool Less(Com.Jaldenex.WorkSite.weldaVo.IManObject Obj1, Com.Jaldenex.WorkSite.weldaVo.IManObject Obj2)
            {
                Com.Jaldenex.WorkSite.weldaVo.IManFolder Folder1 = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)Obj1;
                Com.Jaldenex.WorkSite.weldaVo.IManFolder Folder2 = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)Obj2;
                int comp;
                comp = System.String.Compare(Folder1.Name, Folder2.Name, false);
                if (comp >= 0)
                    return false;
                return true;
            }
        }

        internal class CRoleField
        {
            public bool rwFlag = new bool();

            /// <summary>
            /// An untyped list, so callers must cast what they read back.
            /// </summary>
            public System.Collections.ArrayList values = new System.Collections.ArrayList();
        }

# endregion Private Methods
    }
    #endregion
}

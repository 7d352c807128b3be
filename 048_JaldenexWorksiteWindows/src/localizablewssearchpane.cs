/*
 * Builds a localizable search pane from two panels: panelDefault holds a toolbar, an image, a
 * label and a flow panel with a placeholder query box and an expand/collapse button, while panelQB
 * holds a placeholder query builder. Text, sizes and positions come from the class's resource file
 * via ApplyResources, keyed by item name. Controls are protected fields so derived classes can
 * reach them; no event handlers are wired here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Jaldenex.Worksite.Windows
{
    public class LocalizableWSSearchPane : UserControl
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ToolStrip toolStripAll;
        protected System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonResultOptions;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonView;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        protected System.Windows.Forms.ToolStripButton toolStripButtonPreference;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        protected System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        protected System.Windows.Forms.ToolStrip toolStripSearchBar;
        protected System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        protected System.Windows.Forms.Label label2;
        /// <summary>
        /// Placeholder in flowLayoutPanel1 ahead of the search bar; its resources are read under
        /// the key queryBox1, not its field name.
        /// </summary>
        protected DummyControl queryBox1_dummy;
        protected System.Windows.Forms.Panel panelQB;
        protected System.Windows.Forms.Panel panelDefault;
        protected DummyControl queryBuilderControl1_dummy;
        protected System.Windows.Forms.ToolStripButton toolStripQBExpandCollapse;
        protected System.Windows.Forms.PictureBox pictureBox1;
        protected System.Windows.Forms.ToolStripMenuItem dummyToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem dummyToolStripMenuItem1;
        protected System.Windows.Forms.ContextMenuStrip searchMenuStrip;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIUS;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemWES;

        public LocalizableWSSearchPane()
        {
            InitializeComponent();
        }

        protected override void Dispose(System.Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Disposes each component registered in the container, such as
                    // searchMenuStrip, before the container itself.
                    foreach (Component component in components.Components)
                    {
                        if (component != null)
                        {
                            component.Dispose();
                        }
                    }

                    components.Dispose();

                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every layout is suspended before properties and children are set and resumed at the end,
        /// and the pane's Name becomes WSSearchPane.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Jaldenex.Worksite.Windows.LocalizableWSSearchPane));
            this.toolStripAll = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonView = new System.Windows.Forms.ToolStripDropDownButton();
            this.dummyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonResultOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.dummyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPreference = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSearchBar = new System.Windows.Forms.ToolStrip();
            this.toolStripQBExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.queryBox1_dummy = new global::Jaldenex.Worksite.Windows.DummyControl();
            this.label2 = new System.Windows.Forms.Label();
            this.panelQB = new System.Windows.Forms.Panel();
            this.queryBuilderControl1_dummy = new global::Jaldenex.Worksite.Windows.DummyControl();
            this.panelDefault = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.searchMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemIUS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemWES = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripAll.SuspendLayout();
            this.toolStripSearchBar.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelQB.SuspendLayout();
            this.panelDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.searchMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripAll
            // 
            resources.ApplyResources(this.toolStripAll, "toolStripAll");
            this.toolStripAll.BackColor = System.Drawing.Color.Transparent;
            this.toolStripAll.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAll.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonView,
            this.toolStripSeparator1,
            this.toolStripDropDownButtonResultOptions,
            this.toolStripSeparator2,
            this.toolStripButtonPreference,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
            this.toolStripAll.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripAll.Name = "toolStripAll";
            // 
            // toolStripDropDownButtonView
            // 
            this.toolStripDropDownButtonView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButtonView, "toolStripDropDownButtonView");
            this.toolStripDropDownButtonView.Name = "toolStripDropDownButtonView";
            // 
            // dummyToolStripMenuItem
            // 
            resources.ApplyResources(this.dummyToolStripMenuItem, "dummyToolStripMenuItem");
            this.dummyToolStripMenuItem.Name = "dummyToolStripMenuItem";
            this.dummyToolStripMenuItem.Tag = "dummy";
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDropDownButtonResultOptions
            // 
            this.toolStripDropDownButtonResultOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonResultOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyToolStripMenuItem1});
            resources.ApplyResources(this.toolStripDropDownButtonResultOptions, "toolStripDropDownButtonResultOptions");
            this.toolStripDropDownButtonResultOptions.Name = "toolStripDropDownButtonResultOptions";
            // 
            // dummyToolStripMenuItem1
            // 
            resources.ApplyResources(this.dummyToolStripMenuItem1, "dummyToolStripMenuItem1");
            this.dummyToolStripMenuItem1.Name = "dummyToolStripMenuItem1";
            this.dummyToolStripMenuItem1.Tag = "dummy";
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonPreference
            // 
            resources.ApplyResources(this.toolStripButtonPreference, "toolStripButtonPreference");
            this.toolStripButtonPreference.Name = "toolStripButtonPreference";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonHelp
            // 
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            // 
            // toolStripSearchBar
            // 
            this.toolStripSearchBar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.toolStripSearchBar, "toolStripSearchBar");
            this.toolStripSearchBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSearchBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripQBExpandCollapse});
            this.toolStripSearchBar.Name = "toolStripSearchBar";
            this.toolStripSearchBar.TabStop = true;
            // 
            // toolStripQBExpandCollapse
            // 
            this.toolStripQBExpandCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripQBExpandCollapse, "toolStripQBExpandCollapse");
            this.toolStripQBExpandCollapse.Name = "toolStripQBExpandCollapse";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.queryBox1_dummy);
            this.flowLayoutPanel1.Controls.Add(this.toolStripSearchBar);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // queryBox1_dummy
            // 
            resources.ApplyResources(this.queryBox1_dummy, "queryBox1");
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Image = Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.Work_Miner_96;
            this.label2.Name = "label2";
            // 
            // panelQB
            // 
            this.panelQB.BackColor = System.Drawing.SystemColors.Control;
            this.panelQB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelQB.Controls.Add(this.queryBuilderControl1_dummy);
            resources.ApplyResources(this.panelQB, "panelQB");
            this.panelQB.Name = "panelQB";
            // 
            // queryBuilderControl1_dummy
            // 
            resources.ApplyResources(this.queryBuilderControl1_dummy, "queryBuilderControl1");
            // 
            // panelDefault
            // 
            this.panelDefault.BackColor = System.Drawing.Color.Transparent;
            this.panelDefault.Controls.Add(this.pictureBox1);
            this.panelDefault.Controls.Add(this.label2);
            this.panelDefault.Controls.Add(this.flowLayoutPanel1);
            this.panelDefault.Controls.Add(this.toolStripAll);
            resources.ApplyResources(this.panelDefault, "panelDefault");
            this.panelDefault.Name = "panelDefault";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.pinwheel_dark_32;
            this.pictureBox1.InitialImage = Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.pinwheel_dark_32;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // searchMenuStrip
            // 
            resources.ApplyResources(this.searchMenuStrip, "searchMenuStrip");
            this.searchMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemIUS,
            this.toolStripMenuItemWES});
            this.searchMenuStrip.Name = "searchMenuStrip";
            // 
            // toolStripMenuItemIUS
            // 
            resources.ApplyResources(this.toolStripMenuItemIUS, "toolStripMenuItemIUS");
            this.toolStripMenuItemIUS.Name = "toolStripMenuItemIUS";
            // 
            // toolStripMenuItemWES
            // 
            resources.ApplyResources(this.toolStripMenuItemWES, "toolStripMenuItemWES");
            this.toolStripMenuItemWES.Name = "toolStripMenuItemWES";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelDefault);
            this.Controls.Add(this.panelQB);
            this.DoubleBuffered = true;
            this.Name = "WSSearchPane";
            this.toolStripAll.ResumeLayout(false);
            this.toolStripAll.PerformLayout();
            this.toolStripSearchBar.ResumeLayout(false);
            this.toolStripSearchBar.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelQB.ResumeLayout(false);
            this.panelQB.PerformLayout();
            this.panelDefault.ResumeLayout(false);
            this.panelDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.searchMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

namespace DalvaVel
{
    partial class FilingTree
    {
        private System.ComponentModel.IContainer components = null;
        private WorkSiteEmailManagement.CustomizedAdvTree advTree1;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.AdvTree.ColumnHeader columnHeader1;
        private DevComponents.AdvTree.ColumnHeader columnHeader2;
        private System.Windows.Forms.TextBox m_idBrowseLocation;
        private System.Windows.Forms.PictureBox m_picBrowse;
        private System.Windows.Forms.Label m_linkBrowse;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilingTree));
            this.m_idBrowseLocation = new System.Windows.Forms.TextBox();
            this.m_linkBrowse = new System.Windows.Forms.Label();
            this.m_picBrowse = new System.Windows.Forms.PictureBox();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.advTree1 = new WorkSiteEmailManagement.CustomizedAdvTree();
            this.columnHeader1 = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeader2 = new DevComponents.AdvTree.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.m_picBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_idBrowseLocation
            // 
            this.m_idBrowseLocation.BackColor = System.Drawing.Color.White;
            this.m_idBrowseLocation.Enabled = false;
            this.m_idBrowseLocation.Location = new System.Drawing.Point(208, 367);
            this.m_idBrowseLocation.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_idBrowseLocation.Name = "m_idBrowseLocation";
            this.m_idBrowseLocation.Size = new System.Drawing.Size(200, 23);
            this.m_idBrowseLocation.TabIndex = 5;
            // 
            // m_linkBrowse
            // 
            this.m_linkBrowse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_linkBrowse.AutoSize = true;
            this.m_linkBrowse.BackColor = System.Drawing.Color.White;
            this.m_linkBrowse.Location = new System.Drawing.Point(242, 370);
            this.m_linkBrowse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_linkBrowse.Name = "m_linkBrowse";
            this.m_linkBrowse.Size = new System.Drawing.Size(99, 15);
            this.m_linkBrowse.TabIndex = 7;
            this.m_linkBrowse.Text = WorkSiteEmailManagement.Properties.Resources.BrowseLocations;
            this.m_linkBrowse.Click += new System.EventHandler(this.BrowseLocation_LinkClicked);
            // 
            // m_picBrowse
            // 
            this.m_picBrowse.Location = new System.Drawing.Point(407, 367);
            this.m_picBrowse.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_picBrowse.Name = "m_picBrowse";
            this.m_picBrowse.Size = new System.Drawing.Size(25, 23);
            this.m_picBrowse.TabIndex = 14;
            this.m_picBrowse.TabStop = false;
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // advTree1
            // 
            this.advTree1.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTree1.AllowDrop = true;
            this.advTree1.BackColor = System.Drawing.SystemColors.Window;
            this.advTree1.BackgroundStyle.Class = "TreeBorderKey";
            this.advTree1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advTree1.Columns.Add(this.columnHeader1);
            this.advTree1.Columns.Add(this.columnHeader2);
            this.advTree1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.advTree1.Location = new System.Drawing.Point(0, 1);
            this.advTree1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.advTree1.Name = "advTree1";
            this.advTree1.NodesConnector = this.nodeConnector1;
            this.advTree1.NodeStyle = this.elementStyle1;
            this.advTree1.PathSeparator = ";";
            this.advTree1.Size = new System.Drawing.Size(432, 355);
            this.advTree1.Styles.Add(this.elementStyle1);
            this.advTree1.TabIndex = 0;
            this.advTree1.Text = "advTree1";
            this.advTree1.NodeMouseLeave += new DevComponents.AdvTree.TreeNodeMouseEventHandler(this.advTree1_NodeMouseLeave);
            this.advTree1.NodeMouseHover += new DevComponents.AdvTree.TreeNodeMouseEventHandler(this.advTree1_NodeMouseHover);
            this.advTree1.SizeChanged += new System.EventHandler(this.advTree1_SizeChanged);
            this.advTree1.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.advTree1_ControlAdded);
            this.advTree1.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.advTree1_ControlRemoved);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Image = ((System.Drawing.Image)(resources.GetObject("columnHeader1.Image")));
            this.columnHeader1.MinimumWidth = 100;
            this.columnHeader1.Name = "columnHeader1";
            this.columnHeader1.SortingEnabled = false;
            this.columnHeader1.Text = "Filing Location(s)";
            this.columnHeader1.Width.Absolute = 300;
            this.columnHeader1.HeaderSizeChanged += new System.EventHandler(this.columnHeader1_HeaderSizeChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Image = ((System.Drawing.Image)(resources.GetObject("columnHeader2.Image")));
            this.columnHeader2.MinimumWidth = 50;
            this.columnHeader2.Name = "columnHeader2";
            this.columnHeader2.SortingEnabled = false;
            this.columnHeader2.Text = "Client-Matter";
            this.columnHeader2.Width.Absolute = 150;
            this.columnHeader2.HeaderSizeChanged += new System.EventHandler(this.columnHeader2_HeaderSizeChanged);
            // 
            // FilingTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(437, 395);
            this.Controls.Add(this.advTree1);
            this.Controls.Add(this.m_picBrowse);
            this.Controls.Add(this.m_linkBrowse);
            this.Controls.Add(this.m_idBrowseLocation);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(100, 100);
            this.Name = "FilingTree";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FilingTree";
            this.Load += new System.EventHandler(this.FilingTree_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_picBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

namespace Jaldenex.WorkSite.EMOutlook
{
    partial class SendAndFileSearchBoxControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.buttonXLocations.Dispose();
                this.buttonItemAllDatabases.Dispose();
                this.buttonXRecentLocations.Dispose();
                this.buttonItemNone.Dispose();
                this.buttonXClearSearch.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {
            this.textBoxLocation = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.buttonXLocations = new DevComponents.DotNetBar.ButtonX();
            this.buttonItemAllDatabases = new DevComponents.DotNetBar.ButtonItem();
            this.buttonXRecentLocations = new DevComponents.DotNetBar.ButtonX();
            this.buttonItemNone = new DevComponents.DotNetBar.ButtonItem();
            this.buttonXClearSearch = new DevComponents.DotNetBar.ButtonX();
            this.m_idSearchDD = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.textBoxLocation.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxLocation.Location = new System.Drawing.Point(68, 2);
            this.textBoxLocation.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.textBoxLocation.Multiline = true;
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.Size = new System.Drawing.Size(651, 22);
            this.textBoxLocation.TabIndex = 0;
            this.textBoxLocation.WordWrap = false;
            this.textBoxLocation.Click += new System.EventHandler(this.textBoxLocation_Click);
            this.textBoxLocation.TextChanged += new System.EventHandler(this.textBoxLocation_TextChanged);
            this.textBoxLocation.Enter += new System.EventHandler(this.textBoxLocation_Enter);
            this.textBoxLocation.Leave += new System.EventHandler(this.textBoxLocation_Leave);
            // 
            // buttonXLocations
            // 
            this.buttonXLocations.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXLocations.AutoExpandOnClick = true;
            this.buttonXLocations.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXLocations.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonXLocations.FadeEffect = false;
            this.buttonXLocations.Location = new System.Drawing.Point(0, 0);
            this.buttonXLocations.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.buttonXLocations.Name = "buttonXLocations";
            this.buttonXLocations.Size = new System.Drawing.Size(40, 26);
            this.buttonXLocations.SplitButton = true;
            this.buttonXLocations.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXLocations.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemAllDatabases});
            this.buttonXLocations.SubItemsExpandWidth = 17;
            this.buttonXLocations.TabIndex = 1;
            // 
            // buttonItemAllDatabases
            // 
            this.buttonItemAllDatabases.AutoCheckOnClick = true;
            this.buttonItemAllDatabases.BeginGroup = true;
            this.buttonItemAllDatabases.Name = "buttonItemAllDatabases";
            this.buttonItemAllDatabases.Text = "All Databases";
            this.buttonItemAllDatabases.Tooltip = "All Databases";
            // 
            // buttonXRecentLocations
            // 
            this.buttonXRecentLocations.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXRecentLocations.AutoExpandOnClick = true;
            this.buttonXRecentLocations.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXRecentLocations.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonXRecentLocations.FadeEffect = false;
            this.buttonXRecentLocations.Location = new System.Drawing.Point(396, 0);
            this.buttonXRecentLocations.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.buttonXRecentLocations.Name = "buttonXRecentLocations";
            this.buttonXRecentLocations.Size = new System.Drawing.Size(40, 26);
            this.buttonXRecentLocations.SplitButton = true;
            this.buttonXRecentLocations.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXRecentLocations.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemNone});
            this.buttonXRecentLocations.SubItemsExpandWidth = 17;
            this.buttonXRecentLocations.TabIndex = 3;
            // 
            // buttonItemNone
            // 
            this.buttonItemNone.Name = "buttonItemNone";
            this.buttonItemNone.Text = "Empty";
            // 
            // buttonXClearSearch
            // 
            this.buttonXClearSearch.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXClearSearch.BackColor = System.Drawing.SystemColors.Control;
            this.buttonXClearSearch.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXClearSearch.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonXClearSearch.FadeEffect = false;
            this.buttonXClearSearch.Location = new System.Drawing.Point(364, 0);
            this.buttonXClearSearch.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.buttonXClearSearch.Name = "buttonXClearSearch";
            this.buttonXClearSearch.Size = new System.Drawing.Size(32, 22);
            this.buttonXClearSearch.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXClearSearch.TabIndex = 4;
            this.buttonXClearSearch.Tooltip = "Clear Search";
            this.buttonXClearSearch.Visible = false;
            // 
            // m_idSearchDD
            // 
            this.m_idSearchDD.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_idSearchDD.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.m_idSearchDD.Location = new System.Drawing.Point(42, 0);
            this.m_idSearchDD.Name = "m_idSearchDD";
            this.m_idSearchDD.Size = new System.Drawing.Size(22, 26);
            this.m_idSearchDD.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_idSearchDD.TabIndex = 2;
            this.m_idSearchDD.Click += new System.EventHandler(this.ShowSearchOptions);
            // 
            // SendAndFileSearchBoxControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_idSearchDD);
            this.Controls.Add(this.buttonXClearSearch);
            this.Controls.Add(this.buttonXRecentLocations);
            this.Controls.Add(this.buttonXLocations);
            this.Controls.Add(this.textBoxLocation);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.Name = "SendAndFileSearchBoxControl";
            this.Size = new System.Drawing.Size(436, 26);
            this.SizeChanged += new System.EventHandler(this.SendAndFileSearchBoxControl_SizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxX textBoxLocation;
        private DevComponents.DotNetBar.ButtonX buttonXLocations;
        private DevComponents.DotNetBar.ButtonItem buttonItemAllDatabases;
        private DevComponents.DotNetBar.ButtonX buttonXRecentLocations;
        private DevComponents.DotNetBar.ButtonItem buttonItemNone;
        private DevComponents.DotNetBar.ButtonX buttonXClearSearch;
        private DevComponents.DotNetBar.ButtonX m_idSearchDD;

    }
}

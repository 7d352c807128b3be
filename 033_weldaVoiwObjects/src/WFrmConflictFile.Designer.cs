namespace weldaVo.iwObjects
{
  partial class WFrmConflictFile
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
        components.Dispose();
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFrmConflictFile));
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnReplace = new System.Windows.Forms.ToolStripButton();
      this.btnSkip = new System.Windows.Forms.ToolStripButton();
      this.btnCompare = new System.Windows.Forms.ToolStripButton();
      this.lblMsg = new System.Windows.Forms.Label();
      this.lblDescription = new System.Windows.Forms.Label();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip1
      // 
      this.toolStrip1.AllowMerge = false;
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnReplace,
            this.btnSkip,
            this.btnCompare});
      this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Stretch = true;
      // 
      // btnReplace
      // 
      resources.ApplyResources(this.btnReplace, "btnReplace");
      this.btnReplace.AutoToolTip = false;
      this.btnReplace.Checked = true;
      this.btnReplace.CheckState = System.Windows.Forms.CheckState.Checked;
      this.btnReplace.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
      this.btnReplace.Name = "btnReplace";
      this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
      // 
      // btnSkip
      // 
      resources.ApplyResources(this.btnSkip, "btnSkip");
      this.btnSkip.AutoToolTip = false;
      this.btnSkip.Name = "btnSkip";
      this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
      // 
      // btnCompare
      // 
      resources.ApplyResources(this.btnCompare, "btnCompare");
      this.btnCompare.AutoToolTip = false;
      this.btnCompare.Name = "btnCompare";
      this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
      // 
      // lblMsg
      // 
      this.lblMsg.AutoEllipsis = true;
      resources.ApplyResources(this.lblMsg, "lblMsg");
      this.lblMsg.Name = "lblMsg";
      // 
      // lblDescription
      // 
      resources.ApplyResources(this.lblDescription, "lblDescription");
      this.lblDescription.Name = "lblDescription";
      // 
      // WFrmConflictFile
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblDescription);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.lblMsg);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "WFrmConflictFile";
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}

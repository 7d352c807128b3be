namespace Jaldenex.Worksite.Offsite
{
  using System.Windows.Forms;

  public class LocalizableWsConflictUserControl : UserControl
  {
    private System.ComponentModel.IContainer components;

    protected DummyUserControl  wsDocumentsUserControl1_dummy;
    protected System.Windows.Forms.RadioButton rdAsLocalCopy;
    protected System.Windows.Forms.RadioButton rdOverwriteOffline;
    protected System.Windows.Forms.RadioButton rdOverwriteOnline;
    protected System.Windows.Forms.RadioButton rdAsNewDoc;
    protected System.Windows.Forms.RadioButton rdAsNewVer;
    protected System.Windows.Forms.GroupBox groupBox1;
    protected System.Windows.Forms.Label label5;
    protected System.Windows.Forms.GroupBox groupBox2;
    protected System.Windows.Forms.Label label8;
    protected System.Windows.Forms.Label label7;
    protected System.Windows.Forms.Button btnOnlineViewDoc;
    protected System.Windows.Forms.Button btnOfflineViewDoc;
    protected System.Windows.Forms.Button btnOnlineViewProfile;
    protected System.Windows.Forms.Button btnResolve;
    protected System.Windows.Forms.Button btnOfflineViewProfile;
    protected System.Windows.Forms.PictureBox pictureBox1;
    protected System.Windows.Forms.Label OfflineModified;
    protected System.Windows.Forms.Label OnlineModified;
    protected System.Windows.Forms.TextBox reason;

    public LocalizableWsConflictUserControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableWsConflictUserControl));
      rdAsLocalCopy = new System.Windows.Forms.RadioButton();
      rdOverwriteOffline = new System.Windows.Forms.RadioButton();
      rdOverwriteOnline = new System.Windows.Forms.RadioButton();
      rdAsNewDoc = new System.Windows.Forms.RadioButton();
      rdAsNewVer = new System.Windows.Forms.RadioButton();
      groupBox1 = new System.Windows.Forms.GroupBox();
      reason = new System.Windows.Forms.TextBox();
      OnlineModified = new System.Windows.Forms.Label();
      OfflineModified = new System.Windows.Forms.Label();
      pictureBox1 = new System.Windows.Forms.PictureBox();
      btnOfflineViewProfile = new System.Windows.Forms.Button();
      btnOfflineViewDoc = new System.Windows.Forms.Button();
      btnOnlineViewProfile = new System.Windows.Forms.Button();
      btnOnlineViewDoc = new System.Windows.Forms.Button();
      label5 = new System.Windows.Forms.Label();
      groupBox2 = new System.Windows.Forms.GroupBox();
      btnResolve = new System.Windows.Forms.Button();
      label8 = new System.Windows.Forms.Label();
      label7 = new System.Windows.Forms.Label();
      wsDocumentsUserControl1_dummy = new DummyUserControl();
      groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
      groupBox2.SuspendLayout();
      SuspendLayout();
      // 
      // rdAsLocalCopy
      // 
      resources.ApplyResources(rdAsLocalCopy, "rdAsLocalCopy");
      rdAsLocalCopy.Name = "rdAsLocalCopy";
      rdAsLocalCopy.TabStop = true;
      rdAsLocalCopy.UseVisualStyleBackColor = true;
      // 
      // rdOverwriteOffline
      // 
      resources.ApplyResources(rdOverwriteOffline, "rdOverwriteOffline");
      rdOverwriteOffline.Name = "rdOverwriteOffline";
      rdOverwriteOffline.TabStop = true;
      rdOverwriteOffline.UseVisualStyleBackColor = true;
      // 
      // rdOverwriteOnline
      // 
      resources.ApplyResources(rdOverwriteOnline, "rdOverwriteOnline");
      rdOverwriteOnline.Name = "rdOverwriteOnline";
      rdOverwriteOnline.TabStop = true;
      rdOverwriteOnline.UseVisualStyleBackColor = true;
      // 
      // rdAsNewDoc
      // 
      resources.ApplyResources(rdAsNewDoc, "rdAsNewDoc");
      rdAsNewDoc.Name = "rdAsNewDoc";
      rdAsNewDoc.TabStop = true;
      rdAsNewDoc.UseVisualStyleBackColor = true;
      // 
      // rdAsNewVer
      // 
      resources.ApplyResources(rdAsNewVer, "rdAsNewVer");
      rdAsNewVer.Name = "rdAsNewVer";
      rdAsNewVer.TabStop = true;
      rdAsNewVer.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(reason);
      groupBox1.Controls.Add(OnlineModified);
      groupBox1.Controls.Add(OfflineModified);
      groupBox1.Controls.Add(pictureBox1);
      groupBox1.Controls.Add(btnOfflineViewProfile);
      groupBox1.Controls.Add(btnOfflineViewDoc);
      groupBox1.Controls.Add(btnOnlineViewProfile);
      groupBox1.Controls.Add(btnOnlineViewDoc);
      groupBox1.Controls.Add(label5);
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.Name = "groupBox1";
      groupBox1.TabStop = false;
      // 
      // reason
      // 
      reason.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(reason, "reason");
      reason.Name = "reason";
      reason.ReadOnly = true;
      // 
      // OnlineModified
      // 
      resources.ApplyResources(OnlineModified, "OnlineModified");
      OnlineModified.Name = "OnlineModified";
      // 
      // OfflineModified
      // 
      resources.ApplyResources(OfflineModified, "OfflineModified");
      OfflineModified.Name = "OfflineModified";
      // 
      // pictureBox1
      // 
      resources.ApplyResources(pictureBox1, "pictureBox1");
      pictureBox1.Name = "pictureBox1";
      pictureBox1.TabStop = false;
      // 
      // btnOfflineViewProfile
      // 
      resources.ApplyResources(btnOfflineViewProfile, "btnOfflineViewProfile");
      btnOfflineViewProfile.Name = "btnOfflineViewProfile";
      btnOfflineViewProfile.UseVisualStyleBackColor = true;
      // 
      // btnOfflineViewDoc
      // 
      resources.ApplyResources(btnOfflineViewDoc, "btnOfflineViewDoc");
      btnOfflineViewDoc.Name = "btnOfflineViewDoc";
      btnOfflineViewDoc.UseVisualStyleBackColor = true;
      // 
      // btnOnlineViewProfile
      // 
      resources.ApplyResources(btnOnlineViewProfile, "btnOnlineViewProfile");
      btnOnlineViewProfile.Name = "btnOnlineViewProfile";
      btnOnlineViewProfile.UseVisualStyleBackColor = true;
      // 
      // btnOnlineViewDoc
      // 
      resources.ApplyResources(btnOnlineViewDoc, "btnOnlineViewDoc");
      btnOnlineViewDoc.Name = "btnOnlineViewDoc";
      btnOnlineViewDoc.UseVisualStyleBackColor = true;
      // 
      // label5
      // 
      resources.ApplyResources(label5, "label5");
      label5.Name = "label5";
      // 
      // groupBox2
      // 
      groupBox2.Controls.Add(btnResolve);
      groupBox2.Controls.Add(label8);
      groupBox2.Controls.Add(label7);
      groupBox2.Controls.Add(rdAsLocalCopy);
      groupBox2.Controls.Add(rdOverwriteOffline);
      groupBox2.Controls.Add(rdOverwriteOnline);
      groupBox2.Controls.Add(rdAsNewDoc);
      groupBox2.Controls.Add(rdAsNewVer);
      resources.ApplyResources(groupBox2, "groupBox2");
      groupBox2.Name = "groupBox2";
      groupBox2.TabStop = false;
      // 
      // btnResolve
      // 
      resources.ApplyResources(btnResolve, "btnResolve");
      btnResolve.Name = "btnResolve";
      btnResolve.UseVisualStyleBackColor = true;
      // 
      // label8
      // 
      resources.ApplyResources(label8, "label8");
      label8.Name = "label8";
      // 
      // label7
      // 
      resources.ApplyResources(label7, "label7");
      label7.Name = "label7";
      // 
      // wsDocumentsUserControl1_dummy
      // 
      wsDocumentsUserControl1_dummy.BackColor = System.Drawing.SystemColors.Info;
      resources.ApplyResources(wsDocumentsUserControl1_dummy, "wsDocumentsUserControl1_dummy");
      wsDocumentsUserControl1_dummy.Name = "wsDocumentsUserControl1_dummy";
      // 
      // LocalizableWsConflictUserControl
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      BackColor = System.Drawing.SystemColors.Control;
      Controls.Add(groupBox2);
      Controls.Add(wsDocumentsUserControl1_dummy);
      Controls.Add(groupBox1);
      Name = "LocalizableWsConflictUserControl";
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      ResumeLayout(false);
    }
    #endregion

  }

  public class LocalizableWsConflictResolutionForm : Form
  {
    private System.ComponentModel.IContainer components;

    protected System.Windows.Forms.Button btnClose;
    protected System.Windows.Forms.Button btnHelp;
    protected System.Windows.Forms.HelpProvider helpProvider1;
    protected DummyUserControl wsConflictUserControl1_dummy;

    public LocalizableWsConflictResolutionForm( )
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableWsConflictResolutionForm));
      btnClose = new System.Windows.Forms.Button();
      btnHelp = new System.Windows.Forms.Button();
      helpProvider1 = new System.Windows.Forms.HelpProvider();
      wsConflictUserControl1_dummy = new DummyUserControl();
      SuspendLayout();
      // 
      // btnClose
      // 
      resources.ApplyResources(btnClose, "btnClose");
      btnClose.Name = "btnClose";
      helpProvider1.SetShowHelp(btnClose, (bool)(resources.GetObject("btnClose.ShowHelp")));
      btnClose.UseVisualStyleBackColor = true;
      // 
      // btnHelp
      // 
      resources.ApplyResources(btnHelp, "btnHelp");
      btnHelp.Name = "btnHelp";
      helpProvider1.SetShowHelp(btnHelp, (bool)(resources.GetObject("btnHelp.ShowHelp")));
      btnHelp.UseVisualStyleBackColor = true;
      // 
      // wsConflictUserControl1_dummy
      // 
      wsConflictUserControl1_dummy.BackColor = System.Drawing.SystemColors.ButtonFace;
      resources.ApplyResources(wsConflictUserControl1_dummy, "wsConflictUserControl1_dummy");
      wsConflictUserControl1_dummy.ForeColor = System.Drawing.SystemColors.MenuText;
      wsConflictUserControl1_dummy.Name = "wsConflictUserControl1_dummy";
      helpProvider1.SetShowHelp(wsConflictUserControl1_dummy, (bool)(resources.GetObject("wsConflictUserControl1_dummy.ShowHelp")));
      // 
      // LocalizableWsConflictResolutionForm
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      Controls.Add(btnHelp);
      Controls.Add(btnClose);
      Controls.Add(wsConflictUserControl1_dummy);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "LocalizableWsConflictResolutionForm";
      helpProvider1.SetShowHelp(this, (bool)(resources.GetObject("$this.ShowHelp")));
      ShowInTaskbar = false;
      ResumeLayout(false);
    }
    #endregion
  }
}

namespace Jaldenex.Worksite.Offsite
{
  using System.Windows.Forms;

  public class LocalizableWsDocumentsUserControl : UserControl
  {
    private System.ComponentModel.IContainer components;

    protected System.Windows.Forms.ListView lstConflicts;

    public LocalizableWsDocumentsUserControl() {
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableWsDocumentsUserControl));
      lstConflicts = new System.Windows.Forms.ListView();
      SuspendLayout();
      // 
      // lstConflicts
      // 
      resources.ApplyResources(lstConflicts, "lstConflicts");
      lstConflicts.FullRowSelect = true;
      lstConflicts.MultiSelect = false;
      lstConflicts.Name = "lstConflicts";
      lstConflicts.Sorting = System.Windows.Forms.SortOrder.Ascending;
      lstConflicts.UseCompatibleStateImageBehavior = false;
      lstConflicts.View = System.Windows.Forms.View.Details;
      // 
      // LocalizableWsDocumentsUserControl
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      Controls.Add(lstConflicts);
      Name = "LocalizableWsDocumentsUserControl";
      ResumeLayout(false);
    }
    #endregion
  }
}

/*
 * Modal dialog asking what to do about a conflicting file. Callers set the caption, message texts
 * and button labels through write-only properties, then read DialogResult once the form closes.
 * Replace yields OK, Skip yields No and Compare yields Cancel. With ShowDialog, closing the window
 * by other means also returns Cancel, so that value alone cannot tell a compare request from a
 * plain close.
 */
namespace weldaVo.iwObjects
{
  using System;
  using System.Windows.Forms;
  using System.Diagnostics.CodeAnalysis;

  [ExcludeFromCodeCoverage]
  public partial class WFrmConflictFile : Form
  {
    #region Fields (3) 

    private ToolStrip toolStrip1;
    private ToolStripButton btnReplace;
    private ToolStripButton btnSkip;
    private ToolStripButton btnCompare;
    private Label lblMsg;
    private Label lblDescription;
    #endregion Fields 

    #region Constructors (1) 

    public WFrmConflictFile()
    {
      InitializeComponent();
    }

    #endregion Constructors 

    #region Properties (6) 

    public string Title
    {
      set { this.Text = value; }
    }

    public string MessageLabel
    {
      set { this.lblMsg.Text = value; }
    }

    public string MessageDescription
    {
      set { this.lblDescription.Text = value; }
    }

    public string ReplaceInfo
    {
      set { this.btnReplace.Text = value; }
    }

    public string SkipInfo
    {
      set { this.btnSkip.Text = value; }
    }

    public string CompareInfo
    {
      set { this.btnCompare.Text = value; }
    }

    #endregion Properties 

    #region Methods (3) 

    // Private Methods (3) 
    private void btnReplace_Click(object sender, EventArgs e)
    {
      // Setting DialogResult before Close is what makes ShowDialog return OK, meaning replace.
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void btnSkip_Click(object sender, EventArgs e)
    {
      // No signals that this file should be skipped.
      this.DialogResult = DialogResult.No;
      this.Close();
    }

    private void btnCompare_Click(object sender, EventArgs e)
    {
      // Cancel is the value used for compare here.
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    #endregion Methods 

  }
}

namespace Jaldenex.Worksite.Offsite
{
  using System.Windows.Forms;

  public class LocalizableWsSyncOptionsForm : Form
  {
    private System.ComponentModel.IContainer components;

    protected System.Windows.Forms.ImageList imageList1;
    protected System.Windows.Forms.Button buttonServers;
    protected System.Windows.Forms.TabControl tabControl1;
    protected System.Windows.Forms.TabPage tabPageItemSelection;
    protected System.Windows.Forms.TabPage tabPageItemFiltering;
    protected System.Windows.Forms.Button buttonOK;
    protected System.Windows.Forms.Button buttonCancel;
    protected System.Windows.Forms.Button buttonHelp;
    protected System.Windows.Forms.RadioButton radioButtonSyncOnly;
    protected System.Windows.Forms.Label label3;
    protected System.Windows.Forms.Button buttonRemove;
    protected System.Windows.Forms.ListView listView1;
    protected System.Windows.Forms.ColumnHeader columnItem;
    protected System.Windows.Forms.ColumnHeader columnPath;
    protected System.Windows.Forms.ContextMenuStrip contextMenuStripServers;
    protected System.Windows.Forms.ImageList imageListWorksite;
    protected System.Windows.Forms.Label label1;
    protected System.Windows.Forms.Button buttonAdd;
    protected System.Windows.Forms.Label labelSize;
    protected System.Windows.Forms.NumericUpDown numericUpDownSize;
    protected System.Windows.Forms.CheckBox checkBoxExcludeOnSize;
    protected System.Windows.Forms.Label labelTime;
    protected System.Windows.Forms.NumericUpDown numericUpDownTime;
    protected System.Windows.Forms.CheckBox checkBoxExcludeOnTime;
    protected System.Windows.Forms.HelpProvider helpProvider1;
    protected System.Windows.Forms.CheckBox checkBoxAutoSync;
    protected System.Windows.Forms.Label labelEnableDateSize;
    protected System.Windows.Forms.Panel panel1;
    protected System.Windows.Forms.RadioButton radioButtonSyncOnlyDocs;
    protected System.Windows.Forms.RadioButton radioButtonSyncAllDocs;

    public LocalizableWsSyncOptionsForm() {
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
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableWsSyncOptionsForm));
      imageList1 = new System.Windows.Forms.ImageList(components);
      buttonServers = new System.Windows.Forms.Button();
      tabControl1 = new System.Windows.Forms.TabControl();
      tabPageItemSelection = new System.Windows.Forms.TabPage();
      label1 = new System.Windows.Forms.Label();
      buttonAdd = new System.Windows.Forms.Button();
      buttonRemove = new System.Windows.Forms.Button();
      listView1 = new System.Windows.Forms.ListView();
      columnItem = new System.Windows.Forms.ColumnHeader();
      columnPath = new System.Windows.Forms.ColumnHeader();
      imageListWorksite = new System.Windows.Forms.ImageList(components);
      tabPageItemFiltering = new System.Windows.Forms.TabPage();
      panel1 = new System.Windows.Forms.Panel();
      radioButtonSyncOnlyDocs = new System.Windows.Forms.RadioButton();
      radioButtonSyncAllDocs = new System.Windows.Forms.RadioButton();
      labelEnableDateSize = new System.Windows.Forms.Label();
      labelSize = new System.Windows.Forms.Label();
      numericUpDownSize = new System.Windows.Forms.NumericUpDown();
      checkBoxExcludeOnSize = new System.Windows.Forms.CheckBox();
      labelTime = new System.Windows.Forms.Label();
      numericUpDownTime = new System.Windows.Forms.NumericUpDown();
      checkBoxExcludeOnTime = new System.Windows.Forms.CheckBox();
      label3 = new System.Windows.Forms.Label();
      radioButtonSyncOnly = new System.Windows.Forms.RadioButton();
      buttonOK = new System.Windows.Forms.Button();
      buttonCancel = new System.Windows.Forms.Button();
      buttonHelp = new System.Windows.Forms.Button();
      contextMenuStripServers = new System.Windows.Forms.ContextMenuStrip(components);
      helpProvider1 = new System.Windows.Forms.HelpProvider();
      checkBoxAutoSync = new System.Windows.Forms.CheckBox();
      tabControl1.SuspendLayout();
      tabPageItemSelection.SuspendLayout();
      tabPageItemFiltering.SuspendLayout();
      panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownTime)).BeginInit();
      SuspendLayout();
      // 
      // imageList1
      // 
      imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      resources.ApplyResources(imageList1, "imageList1");
      imageList1.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // buttonServers
      // 
      resources.ApplyResources(buttonServers, "buttonServers");
      buttonServers.ImageList = imageList1;
      buttonServers.Name = "buttonServers";
      buttonServers.UseVisualStyleBackColor = true;
      // 
      // tabControl1
      // 
      tabControl1.Controls.Add(tabPageItemSelection);
      tabControl1.Controls.Add(tabPageItemFiltering);
      resources.ApplyResources(tabControl1, "tabControl1");
      tabControl1.Name = "tabControl1";
      tabControl1.SelectedIndex = 0;
      // 
      // tabPageItemSelection
      // 
      tabPageItemSelection.Controls.Add(label1);
      tabPageItemSelection.Controls.Add(buttonAdd);
      tabPageItemSelection.Controls.Add(buttonRemove);
      tabPageItemSelection.Controls.Add(listView1);
      resources.ApplyResources(tabPageItemSelection, "tabPageItemSelection");
      tabPageItemSelection.Name = "tabPageItemSelection";
      tabPageItemSelection.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";
      // 
      // buttonAdd
      // 
      resources.ApplyResources(buttonAdd, "buttonAdd");
      buttonAdd.Name = "buttonAdd";
      buttonAdd.UseVisualStyleBackColor = true;
      // 
      // buttonRemove
      // 
      resources.ApplyResources(buttonRemove, "buttonRemove");
      buttonRemove.ImageList = imageList1;
      buttonRemove.Name = "buttonRemove";
      buttonRemove.UseVisualStyleBackColor = true;
      // 
      // listView1
      // 
      listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnItem, columnPath });
      resources.ApplyResources(listView1, "listView1");
      listView1.FullRowSelect = true;
      listView1.Name = "listView1";
      listView1.SmallImageList = imageListWorksite;
      listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
      listView1.UseCompatibleStateImageBehavior = false;
      listView1.View = System.Windows.Forms.View.Details;
      // 
      // columnItem
      // 
      resources.ApplyResources(columnItem, "columnItem");
      // 
      // columnPath
      // 
      resources.ApplyResources(columnPath, "columnPath");
      // 
      // imageListWorksite
      // 
      imageListWorksite.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      resources.ApplyResources(imageListWorksite, "imageListWorksite");
      imageListWorksite.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // tabPageItemFiltering
      // 
      tabPageItemFiltering.Controls.Add(panel1);
      tabPageItemFiltering.Controls.Add(labelEnableDateSize);
      tabPageItemFiltering.Controls.Add(labelSize);
      tabPageItemFiltering.Controls.Add(numericUpDownSize);
      tabPageItemFiltering.Controls.Add(checkBoxExcludeOnSize);
      tabPageItemFiltering.Controls.Add(labelTime);
      tabPageItemFiltering.Controls.Add(numericUpDownTime);
      tabPageItemFiltering.Controls.Add(checkBoxExcludeOnTime);
      tabPageItemFiltering.Controls.Add(label3);
      tabPageItemFiltering.Controls.Add(radioButtonSyncOnly);
      resources.ApplyResources(tabPageItemFiltering, "tabPageItemFiltering");
      tabPageItemFiltering.Name = "tabPageItemFiltering";
      tabPageItemFiltering.UseVisualStyleBackColor = true;
      // 
      // panel1
      // 
      panel1.Controls.Add(radioButtonSyncOnlyDocs);
      panel1.Controls.Add(radioButtonSyncAllDocs);
      resources.ApplyResources(panel1, "panel1");
      panel1.Name = "panel1";
      // 
      // radioButtonSyncOnlyDocs
      // 
      resources.ApplyResources(radioButtonSyncOnlyDocs, "radioButtonSyncOnlyDocs");
      radioButtonSyncOnlyDocs.Checked = true;
      radioButtonSyncOnlyDocs.Name = "radioButtonSyncOnlyDocs";
      helpProvider1.SetShowHelp(radioButtonSyncOnlyDocs, (bool)(resources.GetObject("radioButtonSyncOnlyDocs.ShowHelp")));
      radioButtonSyncOnlyDocs.TabStop = true;
      radioButtonSyncOnlyDocs.UseVisualStyleBackColor = true;
      // 
      // radioButtonSyncAllDocs
      // 
      resources.ApplyResources(radioButtonSyncAllDocs, "radioButtonSyncAllDocs");
      radioButtonSyncAllDocs.Name = "radioButtonSyncAllDocs";
      helpProvider1.SetShowHelp(radioButtonSyncAllDocs, (bool)(resources.GetObject("radioButtonSyncAllDocs.ShowHelp")));
      radioButtonSyncAllDocs.UseVisualStyleBackColor = true;
      // 
      // labelEnableDateSize
      // 
      resources.ApplyResources(labelEnableDateSize, "labelEnableDateSize");
      labelEnableDateSize.Name = "labelEnableDateSize";
      helpProvider1.SetShowHelp(labelEnableDateSize, (bool)(resources.GetObject("labelEnableDateSize.ShowHelp")));
      // 
      // labelSize
      // 
      resources.ApplyResources(labelSize, "labelSize");
      labelSize.Name = "labelSize";
      // 
      // numericUpDownSize
      // 
      resources.ApplyResources(numericUpDownSize, "numericUpDownSize");
      numericUpDownSize.InterceptArrowKeys = false;
      numericUpDownSize.Maximum = new decimal(new int[] { 2097151, 0, 0, 0 });
      numericUpDownSize.Name = "numericUpDownSize";
      numericUpDownSize.Value = new decimal(new int[] { 1024, 0, 0, 0 });
      // 
      // checkBoxExcludeOnSize
      // 
      resources.ApplyResources(checkBoxExcludeOnSize, "checkBoxExcludeOnSize");
      checkBoxExcludeOnSize.Name = "checkBoxExcludeOnSize";
      checkBoxExcludeOnSize.UseVisualStyleBackColor = true;
      // 
      // labelTime
      // 
      resources.ApplyResources(labelTime, "labelTime");
      labelTime.Name = "labelTime";
      // 
      // numericUpDownTime
      // 
      resources.ApplyResources(numericUpDownTime, "numericUpDownTime");
      numericUpDownTime.InterceptArrowKeys = false;
      numericUpDownTime.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
      numericUpDownTime.Name = "numericUpDownTime";
      numericUpDownTime.Value = new decimal(new int[] { 45, 0, 0, 0 });
      // 
      // checkBoxExcludeOnTime
      // 
      resources.ApplyResources(checkBoxExcludeOnTime, "checkBoxExcludeOnTime");
      checkBoxExcludeOnTime.Name = "checkBoxExcludeOnTime";
      checkBoxExcludeOnTime.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      resources.ApplyResources(label3, "label3");
      label3.Name = "label3";
      // 
      // radioButtonSyncOnly
      // 
      resources.ApplyResources(radioButtonSyncOnly, "radioButtonSyncOnly");
      radioButtonSyncOnly.Name = "radioButtonSyncOnly";
      radioButtonSyncOnly.UseVisualStyleBackColor = true;
      // 
      // buttonOK
      // 
      resources.ApplyResources(buttonOK, "buttonOK");
      buttonOK.Name = "buttonOK";
      buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(buttonCancel, "buttonCancel");
      buttonCancel.Name = "buttonCancel";
      buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonHelp
      // 
      resources.ApplyResources(buttonHelp, "buttonHelp");
      buttonHelp.Name = "buttonHelp";
      buttonHelp.UseVisualStyleBackColor = true;
      // 
      // contextMenuStripServers
      // 
      contextMenuStripServers.ImageScalingSize = new System.Drawing.Size(14, 14);
      contextMenuStripServers.Name = "contextMenuStripServers";
      contextMenuStripServers.ShowImageMargin = false;
      resources.ApplyResources(contextMenuStripServers, "contextMenuStripServers");
      // 
      // checkBoxAutoSync
      // 
      resources.ApplyResources(checkBoxAutoSync, "checkBoxAutoSync");
      checkBoxAutoSync.Name = "checkBoxAutoSync";
      checkBoxAutoSync.UseVisualStyleBackColor = true;
      // 
      // LocalizableWsSyncOptionsForm
      // 
      AcceptButton = buttonOK;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton = buttonCancel;
      Controls.Add(checkBoxAutoSync);
      Controls.Add(tabControl1);
      Controls.Add(buttonServers);
      Controls.Add(buttonOK);
      Controls.Add(buttonHelp);
      Controls.Add(buttonCancel);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "LocalizableWsSyncOptionsForm";
      ShowInTaskbar = false;
      tabControl1.ResumeLayout(false);
      tabPageItemSelection.ResumeLayout(false);
      tabPageItemSelection.PerformLayout();
      tabPageItemFiltering.ResumeLayout(false);
      tabPageItemFiltering.PerformLayout();
      panel1.ResumeLayout(false);
      panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownTime)).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion
  }
}

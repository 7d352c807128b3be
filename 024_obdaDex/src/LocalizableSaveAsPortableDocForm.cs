namespace obdaDex
{
    /// <summary>
    /// Controls of the dialog; the derived form wires their handlers. Radio buttons that are one
    /// choice share a panel.
    /// </summary>
    public class LocalizableSaveAsPortableDocForm : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.RadioButton radioBtnNewDocument;
        protected System.Windows.Forms.RadioButton radioBtnNewVersion;
        protected System.Windows.Forms.RadioButton radioBtnStandard;
        protected System.Windows.Forms.RadioButton radioBtnMinimumSize;
        protected System.Windows.Forms.GroupBox groupBoxDocumentOptions;
        protected System.Windows.Forms.TextBox textBoxDatabase;
        protected System.Windows.Forms.TextBox textBoxNumber;
        protected System.Windows.Forms.TextBox textBoxVersion;
        protected System.Windows.Forms.TextBox textBoxDescription;
        protected System.Windows.Forms.CheckBox checkBoxRelate;
        protected System.Windows.Forms.CheckBox chkBxViewDocAfterPublish;
        protected System.Windows.Forms.Panel panelExportOptions;
        protected System.Windows.Forms.Button btnnOk;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnHelp;
        protected System.Windows.Forms.HelpProvider helpSaveAsPDFProvider;

        public LocalizableSaveAsPortableDocForm()
        {
            this.radioBtnNewDocument = new System.Windows.Forms.RadioButton();
            this.radioBtnNewVersion = new System.Windows.Forms.RadioButton();
            this.radioBtnStandard = new System.Windows.Forms.RadioButton();
            this.radioBtnMinimumSize = new System.Windows.Forms.RadioButton();
            this.groupBoxDocumentOptions = new System.Windows.Forms.GroupBox();
            this.textBoxDatabase = new System.Windows.Forms.TextBox();
            this.textBoxNumber = new System.Windows.Forms.TextBox();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.checkBoxRelate = new System.Windows.Forms.CheckBox();
            this.chkBxViewDocAfterPublish = new System.Windows.Forms.CheckBox();
            this.panelExportOptions = new System.Windows.Forms.Panel();
            this.btnnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpSaveAsPDFProvider = new System.Windows.Forms.HelpProvider();
            System.Windows.Forms.Panel panelSaveAs = new System.Windows.Forms.Panel();
            panelSaveAs.Top = 8;
            panelSaveAs.Height = 52;
            panelSaveAs.Width = 360;
            this.radioBtnNewDocument.Top = 0;
            panelSaveAs.Controls.Add(this.radioBtnNewDocument);
            this.radioBtnNewVersion.Top = 26;
            panelSaveAs.Controls.Add(this.radioBtnNewVersion);
            this.Controls.Add(panelSaveAs);
            System.Windows.Forms.Panel panelOptimizeFor = new System.Windows.Forms.Panel();
            panelOptimizeFor.Top = 60;
            panelOptimizeFor.Height = 52;
            panelOptimizeFor.Width = 360;
            this.radioBtnStandard.Top = 0;
            panelOptimizeFor.Controls.Add(this.radioBtnStandard);
            this.radioBtnMinimumSize.Top = 26;
            panelOptimizeFor.Controls.Add(this.radioBtnMinimumSize);
            this.Controls.Add(panelOptimizeFor);
            this.groupBoxDocumentOptions.Top = 112;
            this.Controls.Add(this.groupBoxDocumentOptions);
            this.textBoxDatabase.Top = 138;
            this.Controls.Add(this.textBoxDatabase);
            this.textBoxNumber.Top = 164;
            this.Controls.Add(this.textBoxNumber);
            this.textBoxVersion.Top = 190;
            this.Controls.Add(this.textBoxVersion);
            this.textBoxDescription.Top = 216;
            this.Controls.Add(this.textBoxDescription);
            this.checkBoxRelate.Top = 242;
            this.Controls.Add(this.checkBoxRelate);
            this.chkBxViewDocAfterPublish.Top = 268;
            this.Controls.Add(this.chkBxViewDocAfterPublish);
            this.panelExportOptions.Top = 294;
            this.panelExportOptions.Height = 200;
            this.panelExportOptions.Width = 360;
            this.Controls.Add(this.panelExportOptions);
            this.btnnOk.Top = 494;
            this.Controls.Add(this.btnnOk);
            this.btnCancel.Top = 520;
            this.Controls.Add(this.btnCancel);
            this.btnHelp.Top = 546;
            this.Controls.Add(this.btnHelp);
            this.ClientSize = new System.Drawing.Size(380, 580);
            this.btnnOk.Text = "OK";
            this.btnCancel.Text = "Cancel";
            this.btnHelp.Text = "Help";
        }
    }
}

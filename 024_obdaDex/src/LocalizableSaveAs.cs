namespace obdaDex
{
    /// <summary>
    /// Controls of the dialog; the derived form wires their handlers. Radio buttons that are one
    /// choice share a panel.
    /// </summary>
    public class LocalizableSaveAs : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.RadioButton radioButtonDocument;
        protected System.Windows.Forms.RadioButton radioButtonVersion;
        protected System.Windows.Forms.TextBox textBox1;
        protected System.Windows.Forms.CheckBox checkBoxRelate;
        protected System.Windows.Forms.CheckBox checkBoxApplyToAll;
        protected System.Windows.Forms.Button buttonOptions;
        protected System.Windows.Forms.Button buttonOK;
        protected System.Windows.Forms.Button buttonCancel;
        protected System.Windows.Forms.Button buttonHelp;

        public LocalizableSaveAs()
        {
            this.radioButtonDocument = new System.Windows.Forms.RadioButton();
            this.radioButtonVersion = new System.Windows.Forms.RadioButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.checkBoxRelate = new System.Windows.Forms.CheckBox();
            this.checkBoxApplyToAll = new System.Windows.Forms.CheckBox();
            this.buttonOptions = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            System.Windows.Forms.Panel panelSaveAs = new System.Windows.Forms.Panel();
            panelSaveAs.Top = 8;
            panelSaveAs.Height = 52;
            panelSaveAs.Width = 360;
            this.radioButtonDocument.Top = 0;
            panelSaveAs.Controls.Add(this.radioButtonDocument);
            this.radioButtonVersion.Top = 26;
            panelSaveAs.Controls.Add(this.radioButtonVersion);
            this.Controls.Add(panelSaveAs);
            this.textBox1.Top = 60;
            this.Controls.Add(this.textBox1);
            this.checkBoxRelate.Top = 86;
            this.Controls.Add(this.checkBoxRelate);
            this.checkBoxApplyToAll.Top = 112;
            this.Controls.Add(this.checkBoxApplyToAll);
            this.buttonOptions.Top = 138;
            this.Controls.Add(this.buttonOptions);
            this.buttonOK.Top = 164;
            this.Controls.Add(this.buttonOK);
            this.buttonCancel.Top = 190;
            this.Controls.Add(this.buttonCancel);
            this.buttonHelp.Top = 216;
            this.Controls.Add(this.buttonHelp);
            this.ClientSize = new System.Drawing.Size(380, 250);
            this.buttonOK.Text = "OK";
            this.buttonCancel.Text = "Cancel";
            this.buttonHelp.Text = "Help";
            this.buttonOptions.Text = "Options";
        }
    }
}

using System.Windows.Forms;

namespace dortaLia
{
    /// <summary>
    /// Controls of the options panel; the derived form wires their handlers. Radio buttons that
    /// are one choice share a panel.
    /// </summary>
    public class LocalizableExcelOptionsForm : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.RadioButton radioButtonAll;
        protected System.Windows.Forms.RadioButton radioButtonPages;
        protected System.Windows.Forms.NumericUpDown domainUpDown1;
        protected System.Windows.Forms.NumericUpDown domainUpDown2;
        protected System.Windows.Forms.RadioButton radioButtonActiveSheet;
        protected System.Windows.Forms.RadioButton radioButtonSelection;
        protected System.Windows.Forms.RadioButton radioButtonTable;
        protected System.Windows.Forms.RadioButton radioButtonWorkbook;
        protected System.Windows.Forms.RadioButton radioButtonStandard;
        protected System.Windows.Forms.RadioButton radioButtonMinimumSize;
        protected System.Windows.Forms.CheckBox checkBoxOpenOption;
        protected System.Windows.Forms.CheckBox checkBoxDocumentProperties;
        protected System.Windows.Forms.CheckBox checkBoxIgnorePrintAreas;
        protected System.Windows.Forms.GroupBox groupBoxPDF;
        protected System.Windows.Forms.CheckBox checkBoxISO;
        protected System.Windows.Forms.GroupBox groupBoxXPS;
        protected System.Windows.Forms.CheckBox checkBoxPreserve;

        public LocalizableExcelOptionsForm()
        {
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.radioButtonPages = new System.Windows.Forms.RadioButton();
            this.domainUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.domainUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.radioButtonActiveSheet = new System.Windows.Forms.RadioButton();
            this.radioButtonSelection = new System.Windows.Forms.RadioButton();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonWorkbook = new System.Windows.Forms.RadioButton();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.radioButtonMinimumSize = new System.Windows.Forms.RadioButton();
            this.checkBoxOpenOption = new System.Windows.Forms.CheckBox();
            this.checkBoxDocumentProperties = new System.Windows.Forms.CheckBox();
            this.checkBoxIgnorePrintAreas = new System.Windows.Forms.CheckBox();
            this.groupBoxPDF = new System.Windows.Forms.GroupBox();
            this.checkBoxISO = new System.Windows.Forms.CheckBox();
            this.groupBoxXPS = new System.Windows.Forms.GroupBox();
            this.checkBoxPreserve = new System.Windows.Forms.CheckBox();
            Panel panelRange = new Panel();
            panelRange.Top = 0;
            panelRange.Height = 104;
            this.radioButtonAll.Top = 0;
            panelRange.Controls.Add(this.radioButtonAll);
            this.radioButtonPages.Top = 26;
            panelRange.Controls.Add(this.radioButtonPages);
            this.domainUpDown1.Top = 52;
            panelRange.Controls.Add(this.domainUpDown1);
            this.domainUpDown2.Top = 78;
            panelRange.Controls.Add(this.domainUpDown2);
            this.Controls.Add(panelRange);
            Panel panelPublishWhat = new Panel();
            panelPublishWhat.Top = 104;
            panelPublishWhat.Height = 104;
            this.radioButtonActiveSheet.Top = 0;
            panelPublishWhat.Controls.Add(this.radioButtonActiveSheet);
            this.radioButtonSelection.Top = 26;
            panelPublishWhat.Controls.Add(this.radioButtonSelection);
            this.radioButtonTable.Top = 52;
            panelPublishWhat.Controls.Add(this.radioButtonTable);
            this.radioButtonWorkbook.Top = 78;
            panelPublishWhat.Controls.Add(this.radioButtonWorkbook);
            this.Controls.Add(panelPublishWhat);
            Panel panelQuality = new Panel();
            panelQuality.Top = 208;
            panelQuality.Height = 52;
            this.radioButtonStandard.Top = 0;
            panelQuality.Controls.Add(this.radioButtonStandard);
            this.radioButtonMinimumSize.Top = 26;
            panelQuality.Controls.Add(this.radioButtonMinimumSize);
            this.Controls.Add(panelQuality);
            this.checkBoxOpenOption.Top = 260;
            this.Controls.Add(this.checkBoxOpenOption);
            this.checkBoxDocumentProperties.Top = 286;
            this.Controls.Add(this.checkBoxDocumentProperties);
            this.checkBoxIgnorePrintAreas.Top = 312;
            this.Controls.Add(this.checkBoxIgnorePrintAreas);
            this.groupBoxPDF.Top = 338;
            this.Controls.Add(this.groupBoxPDF);
            this.checkBoxISO.Top = 364;
            this.Controls.Add(this.checkBoxISO);
            this.groupBoxXPS.Top = 390;
            this.Controls.Add(this.groupBoxXPS);
            this.checkBoxPreserve.Top = 416;
            this.Controls.Add(this.checkBoxPreserve);
        }
    }
}

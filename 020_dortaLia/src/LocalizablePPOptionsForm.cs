using System.Windows.Forms;

namespace dortaLia
{
    /// <summary>
    /// Controls of the options panel; the derived form wires their handlers. Radio buttons that
    /// are one choice share a panel.
    /// </summary>
    public class LocalizablePPOptionsForm : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.RadioButton radioButtonAll;
        protected System.Windows.Forms.RadioButton radioButtonCurrent;
        protected System.Windows.Forms.RadioButton radioButtonSelection;
        protected System.Windows.Forms.RadioButton radioButtonCustom;
        protected System.Windows.Forms.RadioButton radioButtonPages;
        protected System.Windows.Forms.ComboBox comboBoxCustom;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.NumericUpDown domainUpDown1;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.RadioButton radioButtonStandard;
        protected System.Windows.Forms.RadioButton radioButtonMinimumSize;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.RadioButton radioButtonHorizontal;
        protected System.Windows.Forms.RadioButton radioButtonVertical;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.ComboBox comboBoxPublishWhat;
        protected System.Windows.Forms.ComboBox comboBoxSlidesPerPage;
        protected System.Windows.Forms.CheckBox checkBoxOpenOption;
        protected System.Windows.Forms.CheckBox checkBoxFrame;
        protected System.Windows.Forms.CheckBox checkBoxHidden;
        protected System.Windows.Forms.CheckBox checkBoxDocumentProperties;
        protected System.Windows.Forms.CheckBox checkBoxDocumentStructureTags;
        protected System.Windows.Forms.GroupBox groupBoxPDF;
        protected System.Windows.Forms.CheckBox checkBoxISO;
        protected System.Windows.Forms.CheckBox checkBoxBitmapText;
        protected System.Windows.Forms.GroupBox groupBoxXPS;
        protected System.Windows.Forms.CheckBox checkBoxPreserve;

        public LocalizablePPOptionsForm()
        {
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.radioButtonCurrent = new System.Windows.Forms.RadioButton();
            this.radioButtonSelection = new System.Windows.Forms.RadioButton();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.radioButtonPages = new System.Windows.Forms.RadioButton();
            this.comboBoxCustom = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.domainUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.radioButtonMinimumSize = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.radioButtonHorizontal = new System.Windows.Forms.RadioButton();
            this.radioButtonVertical = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxPublishWhat = new System.Windows.Forms.ComboBox();
            this.comboBoxSlidesPerPage = new System.Windows.Forms.ComboBox();
            this.checkBoxOpenOption = new System.Windows.Forms.CheckBox();
            this.checkBoxFrame = new System.Windows.Forms.CheckBox();
            this.checkBoxHidden = new System.Windows.Forms.CheckBox();
            this.checkBoxDocumentProperties = new System.Windows.Forms.CheckBox();
            this.checkBoxDocumentStructureTags = new System.Windows.Forms.CheckBox();
            this.groupBoxPDF = new System.Windows.Forms.GroupBox();
            this.checkBoxISO = new System.Windows.Forms.CheckBox();
            this.checkBoxBitmapText = new System.Windows.Forms.CheckBox();
            this.groupBoxXPS = new System.Windows.Forms.GroupBox();
            this.checkBoxPreserve = new System.Windows.Forms.CheckBox();
            Panel panelRange = new Panel();
            panelRange.Top = 0;
            panelRange.Height = 234;
            this.radioButtonAll.Top = 0;
            panelRange.Controls.Add(this.radioButtonAll);
            this.radioButtonCurrent.Top = 26;
            panelRange.Controls.Add(this.radioButtonCurrent);
            this.radioButtonSelection.Top = 52;
            panelRange.Controls.Add(this.radioButtonSelection);
            this.radioButtonCustom.Top = 78;
            panelRange.Controls.Add(this.radioButtonCustom);
            this.radioButtonPages.Top = 104;
            panelRange.Controls.Add(this.radioButtonPages);
            this.comboBoxCustom.Top = 130;
            panelRange.Controls.Add(this.comboBoxCustom);
            this.label3.Top = 156;
            panelRange.Controls.Add(this.label3);
            this.domainUpDown1.Top = 182;
            panelRange.Controls.Add(this.domainUpDown1);
            this.label4.Top = 208;
            panelRange.Controls.Add(this.label4);
            this.Controls.Add(panelRange);
            Panel panelQuality = new Panel();
            panelQuality.Top = 234;
            panelQuality.Height = 52;
            this.radioButtonStandard.Top = 0;
            panelQuality.Controls.Add(this.radioButtonStandard);
            this.radioButtonMinimumSize.Top = 26;
            panelQuality.Controls.Add(this.radioButtonMinimumSize);
            this.Controls.Add(panelQuality);
            Panel panelOrder = new Panel();
            panelOrder.Top = 286;
            panelOrder.Height = 78;
            this.label5.Top = 0;
            panelOrder.Controls.Add(this.label5);
            this.radioButtonHorizontal.Top = 26;
            panelOrder.Controls.Add(this.radioButtonHorizontal);
            this.radioButtonVertical.Top = 52;
            panelOrder.Controls.Add(this.radioButtonVertical);
            this.Controls.Add(panelOrder);
            this.label2.Top = 364;
            this.Controls.Add(this.label2);
            this.comboBoxPublishWhat.Top = 390;
            this.Controls.Add(this.comboBoxPublishWhat);
            this.comboBoxSlidesPerPage.Top = 416;
            this.Controls.Add(this.comboBoxSlidesPerPage);
            this.checkBoxOpenOption.Top = 442;
            this.Controls.Add(this.checkBoxOpenOption);
            this.checkBoxFrame.Top = 468;
            this.Controls.Add(this.checkBoxFrame);
            this.checkBoxHidden.Top = 494;
            this.Controls.Add(this.checkBoxHidden);
            this.checkBoxDocumentProperties.Top = 520;
            this.Controls.Add(this.checkBoxDocumentProperties);
            this.checkBoxDocumentStructureTags.Top = 546;
            this.Controls.Add(this.checkBoxDocumentStructureTags);
            this.groupBoxPDF.Top = 572;
            this.Controls.Add(this.groupBoxPDF);
            this.checkBoxISO.Top = 598;
            this.Controls.Add(this.checkBoxISO);
            this.checkBoxBitmapText.Top = 624;
            this.Controls.Add(this.checkBoxBitmapText);
            this.groupBoxXPS.Top = 650;
            this.Controls.Add(this.groupBoxXPS);
            this.checkBoxPreserve.Top = 676;
            this.Controls.Add(this.checkBoxPreserve);
        }
    }
}

// Designer half of WSCompareForm (the Compare Documents dialog): its controls and layout. The derived
// form wires its own handlers and fills the texts it reads from the resources.
using System.Drawing;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>What the document-open dialog returns in CommandSelected: the index of the command chosen from
    /// the list the form passes (select a document first, browse the file system second).</summary>
    public enum EnumMyOpenDocReturnCode
    {
        kDesktopANDInPlaceOpenReturnCode = 0,
        kBrowseButtonSelectedReturnCode = 1
    }

    public class LocalizableWSCompareForm : Form
    {
        protected internal Label lblOriginal;
        protected internal ComboBox comboBoxOriginal;
        protected internal TextBox textBoxOriginal;
        protected internal Button buttonBrowseOriginal;
        protected internal Label lblRevised;
        protected internal ComboBox comboBoxRevised;
        protected internal TextBox textBoxRevised;
        protected internal Button buttonBrowseRevised;
        protected internal Button buttonSwap;
        protected internal CheckBox chkCompareFormatting;
        protected internal CheckBox chkCompareCaseChanges;
        protected internal CheckBox chkCompareWhiteSpace;
        protected internal CheckBox chkCompareTables;
        protected internal CheckBox chkCompareHeaders;
        protected internal CheckBox chkCompareFootnotes;
        protected internal CheckBox chkCompareTextboxes;
        protected internal CheckBox chkCompareFields;
        protected internal CheckBox chkCompareComments;
        protected internal CheckBox chkCompareMoves;
        protected internal CheckBox chkignoreAllComparisonWarnings;
        protected internal RadioButton CharLevel;
        protected internal RadioButton WordLevel;
        protected internal RadioButton FormatFormOriginal;
        protected internal RadioButton FormatFromRevised;
        protected internal RadioButton FormatFromPrompt;
        protected internal Button buttonOK1;
        protected internal Button buttonHelp;
        protected internal HelpProvider helpProvider1;

        /// <summary>bCompare: the compare dialog; otherwise the combine (merge) dialog.</summary>
        public LocalizableWSCompareForm(bool bCompare)
        {
            InitializeComponent();
            Text = bCompare ? "Compare Documents" : "Combine Documents";
        }

        private void InitializeComponent()
        {
            lblOriginal = new Label();
            comboBoxOriginal = new ComboBox();
            textBoxOriginal = new TextBox();
            buttonBrowseOriginal = new Button();
            lblRevised = new Label();
            comboBoxRevised = new ComboBox();
            textBoxRevised = new TextBox();
            buttonBrowseRevised = new Button();
            buttonSwap = new Button();
            chkCompareFormatting = new CheckBox();
            chkCompareCaseChanges = new CheckBox();
            chkCompareWhiteSpace = new CheckBox();
            chkCompareTables = new CheckBox();
            chkCompareHeaders = new CheckBox();
            chkCompareFootnotes = new CheckBox();
            chkCompareTextboxes = new CheckBox();
            chkCompareFields = new CheckBox();
            chkCompareComments = new CheckBox();
            chkCompareMoves = new CheckBox();
            chkignoreAllComparisonWarnings = new CheckBox();
            CharLevel = new RadioButton();
            WordLevel = new RadioButton();
            FormatFormOriginal = new RadioButton();
            FormatFromRevised = new RadioButton();
            FormatFromPrompt = new RadioButton();
            buttonOK1 = new Button();
            buttonHelp = new Button();
            helpProvider1 = new HelpProvider();
            SuspendLayout();
            lblOriginal.Location = new Point(12, 12);
            lblOriginal.Size = new Size(200, 23);
            lblOriginal.Text = "Original document";
            Controls.Add(lblOriginal);
            comboBoxOriginal.Location = new Point(12, 40);
            comboBoxOriginal.Size = new Size(200, 23);
            Controls.Add(comboBoxOriginal);
            textBoxOriginal.Location = new Point(12, 68);
            textBoxOriginal.Size = new Size(200, 23);
            Controls.Add(textBoxOriginal);
            buttonBrowseOriginal.Location = new Point(12, 96);
            buttonBrowseOriginal.Size = new Size(150, 23);
            buttonBrowseOriginal.Text = "Browse...";
            Controls.Add(buttonBrowseOriginal);
            lblRevised.Location = new Point(12, 124);
            lblRevised.Size = new Size(200, 23);
            lblRevised.Text = "Revised document";
            Controls.Add(lblRevised);
            comboBoxRevised.Location = new Point(12, 152);
            comboBoxRevised.Size = new Size(200, 23);
            Controls.Add(comboBoxRevised);
            textBoxRevised.Location = new Point(12, 180);
            textBoxRevised.Size = new Size(200, 23);
            Controls.Add(textBoxRevised);
            buttonBrowseRevised.Location = new Point(12, 208);
            buttonBrowseRevised.Size = new Size(150, 23);
            buttonBrowseRevised.Text = "Browse...";
            Controls.Add(buttonBrowseRevised);
            buttonSwap.Location = new Point(12, 236);
            buttonSwap.Size = new Size(150, 23);
            buttonSwap.Text = "Swap";
            Controls.Add(buttonSwap);
            chkCompareFormatting.Location = new Point(12, 264);
            chkCompareFormatting.Size = new Size(150, 23);
            chkCompareFormatting.Text = "Formatting";
            Controls.Add(chkCompareFormatting);
            chkCompareCaseChanges.Location = new Point(12, 292);
            chkCompareCaseChanges.Size = new Size(150, 23);
            chkCompareCaseChanges.Text = "Case changes";
            Controls.Add(chkCompareCaseChanges);
            chkCompareWhiteSpace.Location = new Point(12, 320);
            chkCompareWhiteSpace.Size = new Size(150, 23);
            chkCompareWhiteSpace.Text = "White space";
            Controls.Add(chkCompareWhiteSpace);
            chkCompareTables.Location = new Point(12, 348);
            chkCompareTables.Size = new Size(150, 23);
            chkCompareTables.Text = "Tables";
            Controls.Add(chkCompareTables);
            chkCompareHeaders.Location = new Point(12, 376);
            chkCompareHeaders.Size = new Size(150, 23);
            chkCompareHeaders.Text = "Headers and footers";
            Controls.Add(chkCompareHeaders);
            chkCompareFootnotes.Location = new Point(12, 404);
            chkCompareFootnotes.Size = new Size(150, 23);
            chkCompareFootnotes.Text = "Footnotes and endnotes";
            Controls.Add(chkCompareFootnotes);
            chkCompareTextboxes.Location = new Point(12, 432);
            chkCompareTextboxes.Size = new Size(150, 23);
            chkCompareTextboxes.Text = "Text boxes";
            Controls.Add(chkCompareTextboxes);
            chkCompareFields.Location = new Point(12, 460);
            chkCompareFields.Size = new Size(150, 23);
            chkCompareFields.Text = "Fields";
            Controls.Add(chkCompareFields);
            chkCompareComments.Location = new Point(12, 488);
            chkCompareComments.Size = new Size(150, 23);
            chkCompareComments.Text = "Comments";
            Controls.Add(chkCompareComments);
            chkCompareMoves.Location = new Point(12, 516);
            chkCompareMoves.Size = new Size(150, 23);
            chkCompareMoves.Text = "Moves";
            Controls.Add(chkCompareMoves);
            chkignoreAllComparisonWarnings.Location = new Point(12, 544);
            chkignoreAllComparisonWarnings.Size = new Size(150, 23);
            chkignoreAllComparisonWarnings.Text = "Ignore all comparison warnings";
            Controls.Add(chkignoreAllComparisonWarnings);
            CharLevel.Location = new Point(12, 572);
            CharLevel.Size = new Size(150, 23);
            CharLevel.Text = "Character level";
            Controls.Add(CharLevel);
            WordLevel.Location = new Point(12, 600);
            WordLevel.Size = new Size(150, 23);
            WordLevel.Text = "Word level";
            Controls.Add(WordLevel);
            FormatFormOriginal.Location = new Point(12, 628);
            FormatFormOriginal.Size = new Size(150, 23);
            FormatFormOriginal.Text = "Original document";
            Controls.Add(FormatFormOriginal);
            FormatFromRevised.Location = new Point(12, 656);
            FormatFromRevised.Size = new Size(150, 23);
            FormatFromRevised.Text = "Revised document";
            Controls.Add(FormatFromRevised);
            FormatFromPrompt.Location = new Point(12, 684);
            FormatFromPrompt.Size = new Size(150, 23);
            FormatFromPrompt.Text = "Ask";
            Controls.Add(FormatFromPrompt);
            buttonOK1.Location = new Point(12, 712);
            buttonOK1.Size = new Size(150, 23);
            buttonOK1.Text = "OK";
            buttonOK1.DialogResult = DialogResult.OK;
            Controls.Add(buttonOK1);
            buttonHelp.Location = new Point(12, 740);
            buttonHelp.Size = new Size(150, 23);
            buttonHelp.Text = "Help";
            Controls.Add(buttonHelp);
            ClientSize = new Size(484, 780);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Compare Documents";
            ResumeLayout(false);
        }
    }
}

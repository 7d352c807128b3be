/*
 * Shows and collects the options for exporting a Visio drawing to PDF or XPS, with an
 * ExportVisioParameters object as the state shared between the dialog and its caller. On load it
 * creates that object if the caller gave none, reads the stored settings into it, and mirrors them
 * onto the radio buttons, check boxes and the PDF or XPS group box. The ISO check box locks two
 * dependent options while it is set. The OK button copies the controls back into the parameters,
 * persists them and closes the form with an OK result.
 */
#region "Namespace Import"

using System;
using System.Windows.Forms;
using iManExtInterfaces;
using Microsoft.Office.Interop.Visio;
using System.Runtime.InteropServices;

#endregion


namespace dortaLia
{
    [ComVisible(false)] 
    public class VisioOptionsForm : LocalizableVisioOptionsForm
    {
        Document m_Doc2Convert;
        /// <summary>
        /// Shared with the caller through ExportParams; buttonOK_Click writes the user's choices
        /// into it before the form closes.
        /// </summary>
        ExportVisioParameters m_exportParameters;

        /// <summary>
        /// Constructor
        /// </summary>
        public VisioOptionsForm()
        {
            // With this handler attached, an OK click stores the values before the form closes.
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.Load +=new EventHandler(this.VisioOptionsForm_Load);
            this.checkBoxISO.CheckedChanged += new EventHandler(this.checkBoxISO_CheckedChanged);
        }

        #region "UI hook handlers"


        public Document Doc2Convert
        {
            get
            {
                return m_Doc2Convert;
            }
            set
            {
                m_Doc2Convert = value;
            }
        }

        public ExportVisioParameters ExportParams
        {
            get
            {
                return m_exportParameters;
            }
            set
            {
                m_exportParameters = value;
            }
        }



        private void VisioOptionsForm_Load(object sender, System.EventArgs e)
        {
            //Get the user Options stored in registry
            if (m_exportParameters == null)
                m_exportParameters = new ExportVisioParameters();

            // ExportVisioParameters.Load reads Intent and four Boolean flags from the VisioParams
            // subkey. A missing or unparsable flag reads as false, and an Intent string other than
            // the two it knows keeps the current intent. Range, Start and End are not read there,
            // so the range shown below is either the caller's value or the constructor default,
            // visPrintAll.
            m_exportParameters.Load();

            this.checkBoxOpenOption.Checked = (m_exportParameters.OpenAfterExport) ? true : false;

            // Only the Screen and Print intents select a button; any other value leaves both as
            // designed.
            switch (m_exportParameters.Intent)
            {
                case Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentScreen:
                    {
                        this.radioButtonMinimumSize.Checked = true;
                        break;
                    }
                case Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentPrint:
                    {
                        this.radioButtonStandard.Checked = true;
                        break;
                    }
                default:
                    break;
            }


            // Each range enables and checks its own button; the From-To case also enables the
            // page-number control and its labels.
            switch (m_exportParameters.Range)
            {

                case Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintAll:
                    this.radioButtonAll.Enabled = true;
                    this.radioButtonAll.Checked = true;
                    break;

                case Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintCurrentPage:
                    this.radioButtonCurrent.Enabled = true;
                    this.radioButtonCurrent.Checked = true;
                    break;

                case Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintSelection:
                    this.radioButtonSelection.Enabled = true;
                    this.radioButtonSelection.Checked = true;
                    break;

                case Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintCurrentView:
                    this.radioButtonView.Enabled = true;
                    this.radioButtonView.Checked = true;
                    break;

                case Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintFromTo:
                    this.radioButtonPages.Enabled = true;
                    this.radioButtonPages.Checked = true;
                    this.domainUpDown1.Enabled = true;
                    this.domainUpDown1.Enabled = true;
                    this.label3.Enabled = true;
                    this.label4.Enabled = true;
                    break;

                default:
                    break;
            }

            // These are copied without conditions, so a false value clears a box even if the
            // designer had checked it. DocStructureTags below, by contrast, can only turn its box
            // on.
            this.checkBoxColor.Checked = m_exportParameters.ColorAsBlack;
            this.checkBoxBackground.Checked = m_exportParameters.IncludeBackground;
            this.checkBoxDocumentProperties.Checked = m_exportParameters.IncludeDocProperties;

            if (m_exportParameters.DocStructureTags)
            {
                checkBoxDocumentStructureTags.Enabled = true;
                checkBoxDocumentStructureTags.Checked = true;
            }

            switch (m_exportParameters.ExportFormat)
            {
                case Microsoft.Office.Interop.Visio.VisFixedFormatTypes.visFixedFormatPDF:
                    {
                        groupBoxPDF.Visible = true;
                        groupBoxXPS.Visible = false;
                        // Checking ISO raises checkBoxISO_CheckedChanged, which forces document
                        // properties and bitmap text on and overrides the value copied above.
                        if (m_exportParameters.UseISO19005_1)
                        {
                            this.checkBoxISO.Checked = true;
                        }
                        if (m_exportParameters.BitmapMissingFonts)
                        {
                            this.checkBoxBitmapText.Checked = true;
                        }
                        break;
                    }

                case Microsoft.Office.Interop.Visio.VisFixedFormatTypes.visFixedFormatXPS:
                    {
                        groupBoxPDF.Visible = false;
                        groupBoxXPS.Visible = true;
                        // This enables the box and restores its checked state.
                        if (m_exportParameters.KeepIRM)
                        {
                            checkBoxPreserve.Enabled = true;
                            checkBoxPreserve.Checked = true;
                        }
                        break;
                    }

                default:
                    break;
            }
        }//End of form load method...



        /// <summary>
        /// Turning ISO on forces document properties and bitmap text on and locks them. Turning it
        /// off only unlocks them, leaving both checked until the user clears them.
        /// </summary>
        private void checkBoxISO_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxISO.Checked)
            {
                this.checkBoxDocumentProperties.Checked = true;
                this.checkBoxDocumentProperties.Enabled = false;
                this.checkBoxBitmapText.Checked = true;
                this.checkBoxBitmapText.Enabled = false;
            }
            else
            {
                this.checkBoxDocumentProperties.Enabled = true;
                this.checkBoxBitmapText.Enabled = true;
            }
        }//End of checkBoxISO_CheckedChanged method...




        /// <summary>
        /// Runs only from buttonOK_Click, before Persist. Intent becomes Print only when Standard
        /// is checked and Screen otherwise. The first checked range button sets Range, and if none
        /// is checked, Range keeps its earlier value.
        /// </summary>
        private void updateParams()
        {
            //Recore the user options...
            m_exportParameters.OpenAfterExport = (checkBoxOpenOption.Checked) ? true : false;
            m_exportParameters.Intent = (radioButtonStandard.Checked) ? Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentPrint : Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentScreen;

            if (radioButtonAll.Checked == true)
            {
                m_exportParameters.Range = Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintAll;
            }
            else if (radioButtonCurrent.Checked == true)
            {
                m_exportParameters.Range = Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintCurrentPage;
            }
            else if (radioButtonSelection.Checked == true)
            {
                m_exportParameters.Range = Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintSelection;
            }
            else if (radioButtonPages.Checked == true)
            {
                m_exportParameters.Range = Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintFromTo;
                // Start and End are recorded only for the From-To range; the other ranges leave
                // the previous page numbers on the object.
                m_exportParameters.Start = (int)domainUpDown1.Value;
                m_exportParameters.End = (int)domainUpDown2.Value;
            }
            else if (radioButtonView.Checked == true)
            {
                m_exportParameters.Range = Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintCurrentView;
            }

            // The Boolean options are copied without conditions. With ISO checked, document
            // properties and bitmap text are stored as true because the ISO handler forced them.
            m_exportParameters.ColorAsBlack = checkBoxColor.Checked;
            m_exportParameters.IncludeBackground = checkBoxBackground.Checked;
            m_exportParameters.IncludeDocProperties = checkBoxDocumentProperties.Checked;
            m_exportParameters.DocStructureTags = checkBoxDocumentStructureTags.Checked;
            m_exportParameters.KeepIRM = checkBoxPreserve.Checked;
            m_exportParameters.UseISO19005_1 = checkBoxISO.Checked;
            m_exportParameters.BitmapMissingFonts = checkBoxBitmapText.Checked;
        }//End of updateParams method..

        /// <summary>
        /// The order matters: the controls are copied into the parameters before Persist writes
        /// them, and only then is the form closed with an OK result, so the caller sees OK together
        /// with the updated ExportParams.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            updateParams();
            m_exportParameters.Persist();
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }//End of VisioOptionsForm class...
}//End of namespace...

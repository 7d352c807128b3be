/*
 * Binds an ExportExcelParameters object to the controls of an export dialog tab. On Load, it uses
 * the supplied parameters or creates new ones, calls Load on them, and copies their values into
 * checkboxes, radio buttons and page-range boxes. It also shows only the PDF or XPS group,
 * depending on ExportFormat. OnOk reverses the flow: updateParams writes control states back into
 * the same object, then Persist is called. Two handlers keep dependent controls consistent: the
 * page-range boxes follow the Pages button, and checking ISO forces document properties on.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using iManExtInterfaces;

namespace dortaLia
{
    /// <summary>
    /// This class implements "Standard" tab of Export as PDF/ XPS dialog.
    /// </summary>
    [ComVisible(false)]
    public class ExcelOptionsForm : LocalizableExcelOptionsForm
    {
        /// <summary>
        /// Backing field for Doc2Convert; nothing in this class reads it except the property.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook m_Doc2Convert;
        /// <summary>
        /// Shared by the Load handler and OnOk. It may be assigned through ExportParams before the
        /// form loads. OnOk needs it to be non-null, so either it was assigned or Load has run.
        /// </summary>
        private ExportExcelParameters m_exportParameters;

        /// <summary>
        /// Class that implements Standard tab of the Export dialog.
        /// </summary>
        public ExcelOptionsForm()
        {
            // These handlers are wired in the constructor so they also fire when the Load handler
            // sets controls in code, not only when the user clicks.
            radioButtonPages.CheckedChanged += new EventHandler(radioButtonPages_CheckedChanged);
            checkBoxISO.CheckedChanged += new EventHandler(checkBoxISO_CheckedChanged);
            // Initialization waits for the Load event, so a caller can assign ExportParams after
            // construction but before the form is shown.
            this.Load += new EventHandler(ExcelOptionsForm_Load);
        }

        /// <summary>
        /// Current open workbook in Excel.
        /// </summary>
        public Workbook Doc2Convert
        {
            get { return m_Doc2Convert; }
            set { m_Doc2Convert = value; }
        }

        /// <summary>
        /// Gets or sets the excel exporting parameters.
        /// </summary>
        public ExportExcelParameters ExportParams
        {
            get { return m_exportParameters; }
            set { m_exportParameters = value; }
        }

        private void ExcelOptionsForm_Load(object sender, EventArgs e)
        {
            // Code used to initialize controls
            try
            {
                    // A caller-supplied object is kept; a new one is made only when none was
                    // assigned.
                    if (m_exportParameters == null)
                    {
                        m_exportParameters = new ExportExcelParameters();
                    }
                    // Load runs on either object before any control is set from its values.
                    m_exportParameters.Load();

                    if (m_exportParameters.OpenAfterExport)
                    {
                        checkBoxOpenOption.Checked = true;
                    }
                    else
                    {
                        checkBoxOpenOption.Checked = false;
                    }

                    // Only Standard and Minimum select a button; any other quality leaves both
                    // buttons in their designed state.
                    switch (m_exportParameters.Quality)
                    {
                        case XlFixedFormatQuality.xlQualityStandard:
                            radioButtonStandard.Checked = true;
                            break;
                        case XlFixedFormatQuality.xlQualityMinimum:
                            radioButtonMinimumSize.Checked = true;
                            break;
                        default:
                            break;
                    }

                    // Each case enables and checks one target button; an unlisted value leaves all
                    // of them as designed.
                    switch (m_exportParameters.PublishWhat)
                    {
                        case XlPublishWhat.XlPrintActiveSheet:
                            radioButtonActiveSheet.Enabled = true;
                            radioButtonActiveSheet.Checked = true;
                            break;
                        case XlPublishWhat.XlPrintSelection:
                            radioButtonSelection.Enabled = true;
                            radioButtonSelection.Checked = true;
                            break;
                        case XlPublishWhat.XlPrintTable:
                            radioButtonTable.Enabled = true;
                            radioButtonTable.Checked = true;
                            break;
                        case XlPublishWhat.XlPrintworkbook:
                            radioButtonWorkbook.Enabled = true;
                            radioButtonWorkbook.Checked = true;
                            break;
                        case XlPublishWhat.XlPrintPage:
                            radioButtonPages.Enabled = true;
                            // Checking this fires radioButtonPages_CheckedChanged, which enables
                            // both page boxes before their values are set.
                            radioButtonPages.Checked = true;
                            // From and To are cast to int, so they must hold boxed integers
                            // whenever PublishWhat is XlPrintPage.
                            domainUpDown1.Value = (int)m_exportParameters.From;
                            domainUpDown2.Value = (int)m_exportParameters.To;
                            break;
                        default:
                            break;
                    }


                    // The cast requires a bool. A false value does not clear the checkbox; it
                    // keeps its designed state.
                    if ((bool)m_exportParameters.IgnorePrintAreas)
                    {
                        checkBoxIgnorePrintAreas.Checked = true;
                    }

                    if ((bool)m_exportParameters.IncludeDocProperties)
                    {
                        checkBoxDocumentProperties.Checked = true;
                    }

                    // Only the group for the chosen format is shown; for an unlisted format both
                    // groups keep their designed visibility.
                    switch (m_exportParameters.ExportFormat)
                    {
                        case Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF:
                            groupBoxPDF.Visible = true;
                            groupBoxXPS.Visible = false;
                            if (m_exportParameters.UseISO19005_1)
                            {
                                // Checking this fires checkBoxISO_CheckedChanged, which checks and
                                // locks document properties, overriding the IncludeDocProperties
                                // value applied above.
                                checkBoxISO.Checked = true;
                            }
                            break;
                        case Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypeXPS:
                            groupBoxPDF.Visible = false;
                            groupBoxXPS.Visible = true;
                            // The enabled and checked states follow KeepIRM here, and
                            // updateParams saves that checked state.
                            if (m_exportParameters.KeepIRM)
                            {
                                checkBoxPreserve.Enabled = true;
                                checkBoxPreserve.Checked = true;
                            }
                            break;
                        default:
                            break;
                    }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void updateParams()
        {
            m_exportParameters.OpenAfterExport = checkBoxOpenOption.Checked;
            if (radioButtonStandard.Checked)
            {
                m_exportParameters.Quality = Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityStandard;
            }
            else
            {
                m_exportParameters.Quality = Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityMinimum;
            }

            // Choosing all pages clears the range with Type.Missing. That value can't pass the int
            // casts in Load, so it should not be stored together with XlPrintPage.
            if (radioButtonAll.Checked)
            {
                m_exportParameters.From = Type.Missing;
                m_exportParameters.To = Type.Missing;
            }
            else if (radioButtonPages.Checked)
            {
                m_exportParameters.From = (int)domainUpDown1.Value;
                m_exportParameters.To = (int)domainUpDown2.Value;
                // The chain below runs after this line, so a checked target button there replaces
                // XlPrintPage.
                m_exportParameters.PublishWhat = XlPublishWhat.XlPrintPage;
            }

            // If none of these buttons is checked, PublishWhat keeps its prior value: XlPrintPage
            // from the Pages branch, or whatever was loaded.
            if (radioButtonActiveSheet.Checked)
            {
                m_exportParameters.PublishWhat = XlPublishWhat.XlPrintActiveSheet;
            }
            else if (radioButtonSelection.Checked)
            {
                m_exportParameters.PublishWhat = XlPublishWhat.XlPrintSelection;
            }
            else if (radioButtonTable.Checked)
            {
                m_exportParameters.PublishWhat = XlPublishWhat.XlPrintTable;
            }
            else if (radioButtonWorkbook.Checked)
            {
                m_exportParameters.PublishWhat = XlPublishWhat.XlPrintworkbook;
            }


            m_exportParameters.IgnorePrintAreas = checkBoxIgnorePrintAreas.Checked;
            m_exportParameters.IncludeDocProperties = checkBoxDocumentProperties.Checked;
            // Both format-specific checkboxes are saved even while their group is hidden. So the
            // setting for the format not in use is written too.
            m_exportParameters.KeepIRM = checkBoxPreserve.Checked;
            m_exportParameters.UseISO19005_1 = checkBoxISO.Checked;

        }

        /// <summary>
        /// Dialog box"s "Ok" button OnClick event handler.
        /// </summary>
        public void OnOk()
        {
            // Control states are copied into the parameters first, so Persist stores the user's
            // choices rather than the loaded values.
            updateParams();
            m_exportParameters.Persist();
        }

        private void radioButtonPages_CheckedChanged(object sender, EventArgs e)
        {
            // The page boxes are editable only while Pages is selected; unchecking disables them
            // but keeps their values.
            if (radioButtonPages.Checked)
            {
                domainUpDown1.Enabled = true;
                domainUpDown2.Enabled = true;
            }
            else
            {
                domainUpDown1.Enabled = false;
                domainUpDown2.Enabled = false;
            }
        }

        /// <summary>
        /// While ISO is checked, document properties are forced on and locked. Unchecking only
        /// unlocks the box and leaves it checked until the user changes it.
        /// </summary>
        private void checkBoxISO_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxISO.Checked)
            {
                checkBoxDocumentProperties.Checked = true;
                checkBoxDocumentProperties.Enabled = false;
            }
            else
                checkBoxDocumentProperties.Enabled = true;
        }
    }
}

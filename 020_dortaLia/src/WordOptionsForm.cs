using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace dortaLia
{
    /// <summary>
    /// Options panel of the Export as PDF/XPS dialog for a Word document: loads the stored Word
    /// settings into the controls and, on OK, copies the controls back and persists them.
    /// </summary>
    [ComVisible(false)]
    public class WordOptionsForm : LocalizableWordOptionsForm
    {
        private Document m_Doc2Convert;
        private ExportWordParameters m_exportParameters;

        public WordOptionsForm()
        {
            radioButtonPages.CheckedChanged += new EventHandler(radioButtonPages_CheckedChanged);
            checkBoxBookmarks.CheckedChanged += new EventHandler(checkBoxBookmarks_CheckedChanged);
            checkBoxISO.CheckedChanged += new EventHandler(checkBoxISO_CheckedChanged);
            this.Load += new EventHandler(WordOptionsForm_Load);
        }

        /// <summary>
        /// Document to export.
        /// </summary>
        public Document Doc2Convert
        {
            get { return m_Doc2Convert; }
            set { m_Doc2Convert = value; }
        }

        /// <summary>
        /// Gets or sets the Word exporting parameters.
        /// </summary>
        public ExportWordParameters ExportParams
        {
            get { return m_exportParameters; }
            set { m_exportParameters = value; }
        }

        private void WordOptionsForm_Load(object sender, EventArgs e)
        {
            if (m_exportParameters == null)
            {
                m_exportParameters = new ExportWordParameters();
            }
            m_exportParameters.Load();

            switch (m_exportParameters.Range)
            {
                case WdExportRange.wdExportCurrentPage:
                    radioButtonCurrent.Checked = true;
                    break;
                case WdExportRange.wdExportSelection:
                    radioButtonSelection.Checked = true;
                    break;
                case WdExportRange.wdExportFromTo:
                    radioButtonPages.Checked = true;
                    domainUpDown1.Value = m_exportParameters.From;
                    domainUpDown2.Value = m_exportParameters.To;
                    break;
                default:
                    radioButtonAll.Checked = true;
                    break;
            }
            domainUpDown1.Enabled = domainUpDown2.Enabled = radioButtonPages.Checked;

            if (m_exportParameters.Item == WdExportItem.wdExportDocumentWithMarkup)
                radioButtonMarkup.Checked = true;
            else
                radioButtonDocument.Checked = true;

            checkBoxBookmarks.Checked = m_exportParameters.CreateBookmarks != WdExportCreateBookmarks.wdExportCreateNoBookmarks;
            if (m_exportParameters.CreateBookmarks == WdExportCreateBookmarks.wdExportCreateWordBookmarks)
                radioButtonWordBookmarks.Checked = true;
            else
                radioButtonHeadings.Checked = true;
            radioButtonHeadings.Enabled = radioButtonWordBookmarks.Enabled = checkBoxBookmarks.Checked;

            checkBoxDocumentProperties.Checked = m_exportParameters.IncludeDocProps;
            checkBoxDocumentStructureTags.Checked = m_exportParameters.DocStructureTags;
            checkBoxBitmapText.Checked = m_exportParameters.BitmapMissingFonts;
            checkBoxISO.Checked = m_exportParameters.UseISO19005_1;
        }

        private void updateParams()
        {
            if (radioButtonCurrent.Checked)
            {
                m_exportParameters.Range = WdExportRange.wdExportCurrentPage;
            }
            else if (radioButtonSelection.Checked)
            {
                m_exportParameters.Range = WdExportRange.wdExportSelection;
            }
            else if (radioButtonPages.Checked)
            {
                m_exportParameters.Range = WdExportRange.wdExportFromTo;
                m_exportParameters.From = (int)domainUpDown1.Value;
                m_exportParameters.To = (int)domainUpDown2.Value;
            }
            else
            {
                m_exportParameters.Range = WdExportRange.wdExportAllDocument;
            }

            m_exportParameters.Item = radioButtonMarkup.Checked ? WdExportItem.wdExportDocumentWithMarkup : WdExportItem.wdExportDocumentContent;

            if (!checkBoxBookmarks.Checked)
                m_exportParameters.CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks;
            else if (radioButtonWordBookmarks.Checked)
                m_exportParameters.CreateBookmarks = WdExportCreateBookmarks.wdExportCreateWordBookmarks;
            else
                m_exportParameters.CreateBookmarks = WdExportCreateBookmarks.wdExportCreateHeadingBookmarks;

            m_exportParameters.IncludeDocProps = checkBoxDocumentProperties.Checked;
            m_exportParameters.DocStructureTags = checkBoxDocumentStructureTags.Checked;
            m_exportParameters.BitmapMissingFonts = checkBoxBitmapText.Checked;
            m_exportParameters.UseISO19005_1 = checkBoxISO.Checked;
        }

        /// <summary>
        /// Dialog box's "Ok" button handler: copies the controls into the parameters and stores them.
        /// </summary>
        public void OnOk()
        {
            updateParams();
            m_exportParameters.Persist();
        }

        private void radioButtonPages_CheckedChanged(object sender, EventArgs e)
        {
            domainUpDown1.Enabled = radioButtonPages.Checked;
            domainUpDown2.Enabled = radioButtonPages.Checked;
        }

        private void checkBoxBookmarks_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonHeadings.Enabled = checkBoxBookmarks.Checked;
            radioButtonWordBookmarks.Enabled = checkBoxBookmarks.Checked;
        }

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

/*
 * A dialog form built on LocalizableSaveAs that asks how a published document should be saved
 * back. Callers set its write-only properties, which toggle controls or store values, before
 * showing it. The Load handler then picks the message text from the stored multiple-documents flag
 * and the original name. OK closes with DialogResult.OK, while Cancel closes without assigning a
 * result.
 */
using System;
using Com.Jaldenex.Worksite.iManExt;

namespace obdaDex
{
    public class SaveAs : LocalizableSaveAs
    {
        public SaveAs()
        {
            // The click and load handlers are attached in code here when the form is constructed.
            buttonHelp.Click += new System.EventHandler (buttonHelp_Click);
            buttonCancel.Click += new System.EventHandler (buttonCancel_Click);
            buttonOK.Click += new System.EventHandler (buttonOK_Click);
            buttonOptions.Click += new System.EventHandler (buttonOptions_Click);
            this.Load += new EventHandler(SaveAs_Load);
        }

        /// <summary>
        /// Multiple
        /// </summary>
        public bool Multiple
        {
            set
            {
                // Saving several documents disables the Options button, and a single document
                // enables it.
                m_bMultiple = value;
                buttonOptions.Enabled = !value;
            }
        }

        /// <summary>
        /// ShowApplyToAll
        /// </summary>
        public bool ShowApplyToAll
        {
            set
            {
                checkBoxApplyToAll.Visible = value;
            }
        }

        /// <summary>
        /// EnableNewVersion
        /// </summary>
        public bool EnableNewVersion
        {
            set
            {
                radioButtonVersion.Enabled = value;
            }
        }

        /// <summary>
        /// EnableNewDocument
        /// </summary>
        public bool EnableNewDocument
        {
            set
            {
                radioButtonDocument.Enabled = value;
            }
        }

        /// <summary>
        /// EnableRelateToOriginal
        /// </summary>
        public bool EnableRelateToOriginal
        {
            set
            {
                checkBoxRelate.Enabled = value;
            }
        }

        /// <summary>
        /// OriginalName
        /// </summary>
        public string OriginalName
        {
            set
            {
                // The name is stored only for the Load message, so it appears there only if set
                // before the form loads.
                m_strOriginalName = value;
            }
        }

        /// <summary>
        /// SaveAs_Load
        /// </summary>
        private void SaveAs_Load(object sender, System.EventArgs e)
        {
            // This reads the values set through Multiple and OriginalName, so both must be
            // assigned before the form is shown.
            if (m_bMultiple)
            {
                textBox1.Text = "Message about converting and saving multiple documents here";
            }
            else
            {
                textBox1.Text = "Please select how you want to import the resulting document after publishing " + m_strOriginalName;
            }
        }

        /// <summary>
        /// buttonOK_Click
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult lets a caller of ShowDialog tell OK apart from Cancel.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// buttonCancel_Click
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Unlike OK, this closes without assigning DialogResult.
            Close();
        }

        /// <summary>
        /// buttonHelp_Click
        /// </summary>
        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// buttonOptions_Click
        /// </summary>
        private void buttonOptions_Click(object sender, System.EventArgs e)
        {
        }

        // data members
        private bool m_bMultiple = false;
        /// <summary>
        /// Read by the Load handler only, when a single document is being saved.
        /// </summary>
        private string m_strOriginalName;
    }
}

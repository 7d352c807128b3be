/*
 * Progress dialog driven by its caller, which sizes the bar with Init, advances it with
 * SetProgress, shows text through UpdateStatus and polls CancelClicked to stop its work.
 */
using System;
using System.Windows.Forms;
using WorkSiteEmailManagement.Properties;

namespace WorkSiteEmailManagement
{
    public class FormProgress : LocalizableFormProgress
    {
        bool _cancelClicked;
        public FormProgress()
        {
        }

        public ProgressBar getProgess()
        {
            return progressBar1;
        }

        public Label getLabel()
        {
            return labelMarkFolders;
        }
        /// <summary>
        /// SetProgress
        /// </summary>
        public void SetProgress()
        {
            if (progressBar1 != null)
            {
                progressBar1.PerformStep();
            }
        }

        /// <summary>
        /// Example: Init(5, 1, 1, 1) starts the bar at 1 and reaches 5 after four SetProgress
        /// steps.
        /// </summary>
        public void Init(int Max, int Min, int val, int step)
        {
            if (progressBar1 != null)
            {
                progressBar1.Maximum = Max;
                progressBar1.Minimum = Min;
                progressBar1.Value = val;
                progressBar1.Step = step;
            }
        }

        public void UpdateStatus(string status)
        {
            labelMarkFolders.Text = status;
        }

        public bool CancelClicked
        {
            get { return _cancelClicked; }
        }
               

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _cancelClicked = true;
        }

        private void FormProgress_Load(object sender, EventArgs e)
        {
            // Clearing the flag on load lets the form start each showing uncancelled.
            _cancelClicked = false;
        }
    }
}

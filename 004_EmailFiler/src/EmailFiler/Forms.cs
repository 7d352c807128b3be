/*
 * Three WinForms dialogs report user choices and progress back to their callers. AbortRetryForm is
 * shown modelessly and raises ButtonClickedEvent with Retry, Skip or Cancel. A details button
 * grows or shrinks it, and closing it any other way counts as Cancel. DupNotificationForm is shown
 * modally after its message type and subject are set, and it records whether Cancel was pressed
 * and whether the user ticked the box to stop further warnings. ProgressBarForm takes progress
 * counts through its properties, which redraw the label, title, bar and percentage text on every
 * set. Any way it closes marks it cancelled, so callers can poll PBCancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EmailFiler.Properties;

namespace EmailFiler
{
    public class AbortRetryForm : LocalizableAbortRetryForm
    {
        public delegate void ButtonClickedEventHandler(DlgButton Button);
        public event ButtonClickedEventHandler ButtonClickedEvent;
        public AbortRetryForm()
        {
            btnRetry.Click += btnRetry_Click;
            btnSkip.Click += btnSkip_Click;
            btnCancel.Click += btnCancel_Click;
            btnDetails.Click += btnDetails_Click;
            Load += AbortRetryForm_Load;
            FormClosing += AbortRetryForm_FormClosing;
        }
        /// <summary>
        /// Tracks whether the details area is shown; each Details click flips it, and ReSizeForm
        /// turns it into a form height.
        /// </summary>
        private bool m_bExpanded;
        /// <summary>
        /// Set just before the form closes itself, so FormClosing can tell a close from the Skip or
        /// Cancel buttons apart from any other close, such as the title-bar button.
        /// </summary>
        private bool m_bUnloadExpected;
        private void AbortRetryForm_Load(object eventSender, EventArgs eventArgs)
        {
            m_bUnloadExpected = false;
            lblMessage.Text = Properties.Resources.RetryErrorTitle + Environment.NewLine + Environment.NewLine + Properties.Resources.RetryError + Environment.NewLine + Properties.Resources.RetrySkip + Environment.NewLine + Properties.Resources.RetryCancel;
            Height = 175;
            m_bExpanded = false;
        }

        private void AbortRetryForm_FormClosing(object eventSender, FormClosingEventArgs eventArgs)
        {
            bool Cancel = eventArgs.Cancel;
            CloseReason UnloadMode = eventArgs.CloseReason;
            // A close that no button asked for is reported as Cancel, so a subscriber always hears
            // an outcome even when the user just closes the window.
            if (!m_bUnloadExpected && ButtonClickedEvent is object)
                ButtonClickedEvent(DlgButton.dbButtonCancel);
            // The cancel flag is written back unchanged, so this handler never stops the form from
            // closing.
            eventArgs.Cancel = Cancel;
        }

        private void btnRetry_Click(object eventSender, EventArgs eventArgs)
        {
            if (ButtonClickedEvent is object)
                ButtonClickedEvent(DlgButton.dbButtonRetry);
        }

        private void btnSkip_Click(object eventSender, EventArgs eventArgs)
        {
            if (ButtonClickedEvent is object)
                ButtonClickedEvent(DlgButton.dbButtonSkip);

            m_bUnloadExpected = true;
            Close();
        }

        private void btnCancel_Click(object eventSender, EventArgs eventArgs)
        {
            if (ButtonClickedEvent is object)
                ButtonClickedEvent(DlgButton.dbButtonCancel);

            m_bUnloadExpected = true;
            Close();
        }

        private void btnDetails_Click(object eventSender, EventArgs eventArgs)
        {
            if (m_bExpanded)
            {
                m_bExpanded = false;
            }
            else
            {
                m_bExpanded = true;
            }

            // The height changes before the caption is updated; the caption names the action the
            // next click will take, so the expanded form shows the collapse text.
            ReSizeForm();
            if (!m_bExpanded)
            {
                btnDetails.Text = Properties.Resources.DetailsExpand;
            }
            else
            {
                btnDetails.Text = Properties.Resources.DetailsCollapse;
            }
        }

        private void ReSizeForm()
        {
            if (m_bExpanded)
            {
                // The two heights must match the one set in AbortRetryForm_Load, or the first
                // collapse would not restore the starting size.
                Height = 450;
            }
            else
            {
                Height = 175;
            }
        }

        public void ShowAbortRetryForm(Form frmParent)
        {
            if (frmParent is null)
            {
                Show();
            }
            else
            {
                Show(frmParent);
            }

            Show();
            if (frmParent != null)
                frmParent.Enabled = false;
        }

        #region "Variables"
        public string Details
        {
            get
            {
                return txtDetails.Text;
            }
            set
            {
                txtDetails.Text = value;
            }
        }

        public string Caption
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }
        #endregion
    }

    // end class

    public class DupNotificationForm : LocalizableDupNotificationForm
    {
        public delegate void ButtonClickedEventHandler(DialogResult Button);
        public event ButtonClickedEventHandler ButtonClickedEvent;
        public DupNotificationForm()
        {
            btnOK.Click += btnOK_Click;
            btnCancel.Click += btnCancel_Click;
            Load += DupNotificationForm_Load;
        }
        /// <summary>
        /// The subject is appended to the caption only for SingleMessage; the other message types
        /// use a fixed resource text.
        /// </summary>
        private string m_strMessageSubject = "";
        private string m_strErrorMsg = "";
        private int m_nDupCount;
        /// <summary>
        /// Reset on every load, so a reused instance does not keep a Cancel choice from an earlier
        /// showing.
        /// </summary>
        private bool m_bCancelClicked;
        private bool m_bUnloadExpected;
        private MsgType m_enumMessageType;

        #region "Variables"
        public bool DisableDupMessage
        {
            get
            {
                return chkDontWarn.Checked;
            }
        }

        public bool CancelClicked
        {
            get
            {
                return m_bCancelClicked;
            }
            set
            {
                m_bCancelClicked = value;
            }
        }

        public bool UnloadExpected
        {
            get
            {
                return m_bUnloadExpected;
            }
            set
            {
                m_bUnloadExpected = value;
            }
        }

        public int DupCount
        {
            get
            {
                return m_nDupCount;
            }
            set
            {
                m_nDupCount = value;
            }
        }

        public string MessageSubject
        {
            get
            {
                return m_strMessageSubject;
            }
            set
            {
                m_strMessageSubject = value;
            }
        }

        public MsgType MessageType
        {
            get
            {
                return m_enumMessageType;
            }
            set
            {
                m_enumMessageType = value;
            }
        }

        #endregion

        private void DupNotificationForm_Load(object eventSender, EventArgs eventArgs)
        {
            m_bUnloadExpected = false;
            m_bCancelClicked = false;
        }

        private void btnOK_Click(object eventSender, EventArgs eventArgs)
        {
            if (ButtonClickedEvent is object)
            {
                ButtonClickedEvent(DialogResult.OK);
            }

            Close();
        }

        private void btnCancel_Click(object eventSender, EventArgs eventArgs)
        {
            // The flag is set before the event fires, so a handler that reads CancelClicked during
            // the event already sees true.
            m_bCancelClicked = true;
            if (ButtonClickedEvent is object)
            {
                ButtonClickedEvent(DialogResult.Cancel);
            }

            Close();
        }

        public void ShowDupForm(Form frmParent)
        {
            // Captions are built from MessageType and MessageSubject at show time, so both must be
            // set before this call.
            SetCaptions();
            if (frmParent is null)
            {
                // ShowDialog blocks until the form closes, so after the call returns the caller
                // can read CancelClicked and DisableDupMessage.
                ShowDialog();
            }
            else
            {
                ShowDialog(frmParent);
            }
        }

        private string GetMessageCaption()
        {
            string functionReturnValue = "";
            try
            {
                switch (m_enumMessageType)
                {
                    case MsgType.SingleMessage:
                        {
                            functionReturnValue = Properties.Resources.DupSingleMessage + m_strMessageSubject;
                            break;
                        }

                    case MsgType.MultiMessage:
                        {
                            functionReturnValue = Properties.Resources.DupMultiMessage;
                            break;
                        }

                    case MsgType.AllMessage:
                        {
                            functionReturnValue = Properties.Resources.DupAllMessage;
                            break;
                        }

                    default:
                        {
                            // An unlisted message type leaves the label blank rather than failing.
                            functionReturnValue = "";
                            break;
                        }
                }

                return functionReturnValue;
            }
            catch (Exception ex)
            {
                // Errors are kept in m_strErrorMsg and the caption falls back to empty, so showing
                // the dialog does not throw here.
                m_strErrorMsg = ex.Message;
                return string.Empty;
            }
        }

        public void SetCaptions()
        {
            lblMessage.Text = GetMessageCaption();
        }
    }

    // end class

    public class ProgressBarForm : LocalizableProgressBarForm
    {
        public ProgressBarForm()
        {
            btnCancel.Click += btnCancel_Click;
            FormClosing += ProgressBarForm_FormClosing;
            Load += ProgressBarForm_Load;
            // The extra label and picture are created here in code, after the click, closing and
            // load handlers are attached; the picture is shown and the label stays hidden.
            InitializeComponentEx();
            label64.Visible = false;
            pictureBox64.Visible = true;
        }

        private string m_strCaption = "";
        private string m_strErrorMsg = "";
        private int m_nProgress;
        private int m_nProgressMax;
        /// <summary>
        /// Set by the Cancel button and by any close of the form, and cleared only on load, so the
        /// running job can poll PBCancelled between steps.
        /// </summary>
        private bool m_bCancelled;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.PictureBox pictureBox64;

        #region "Variables"
        public bool PBCancelled
        {
            get
            {
                return m_bCancelled;
            }
            set
            {
                m_bCancelled = value;
            }
        }

        public string Caption
        {
            get
            {
                return m_strCaption;
            }
            set
            {
                m_strCaption = value;
            }
        }

        public string Message
        {
            get
            {
                return lblMessage.Text;
            }
            set
            {
                lblMessage.Text = value;
            }
        }

        public int Progress
        {
            get
            {
                return m_nProgress;
            }
            set
            {
                m_nProgress = value;
                // Every set redraws the display, so setting Progress before ProgressMax briefly
                // clears the count label while the maximum is still zero.
                SetProgress();
            }
        }

        public int ProgressMax
        {
            get
            {
                return m_nProgressMax;
            }
            set
            {
                m_nProgressMax = value;
                SetProgress();
            }
        }

        #endregion

        private void ProgressBarForm_Load(object eventSender, EventArgs eventArgs)
        {
            m_bCancelled = false;
        }

        private void ProgressBarForm_FormClosing(object eventSender, FormClosingEventArgs eventArgs)
        {
            bool Cancel = eventArgs.Cancel;
            CloseReason UnloadMode = eventArgs.CloseReason;
            // Any close sets the cancelled flag, even a close made by code, so a caller that
            // closes the form itself will also see PBCancelled as true.
            PBCancelled = true;
            eventArgs.Cancel = Cancel;
        }

        private void btnCancel_Click(object eventSender, EventArgs eventArgs)
        {
            m_bCancelled = true;
            Close();
        }

        /// <summary>
        /// Built in the same layout steps the designer uses: suspend layout, set up each control,
        /// add the controls, then resume and lay out.
        /// </summary>
        private void InitializeComponentEx()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBarForm));
            label64 = new System.Windows.Forms.Label();
            pictureBox64 = new System.Windows.Forms.PictureBox();
            ((ISupportInitialize)pictureBox64).BeginInit();
            SuspendLayout();
            // 
            // Label64
            // 
            label64.AutoSize = true;
            label64.Location = new System.Drawing.Point(79, 34);
            label64.Name = "label64";
            label64.Size = new System.Drawing.Size(228, 13);
            label64.TabIndex = 10;
            // This fixed text is replaced by the percentage message on the first SetProgress call.
            label64.Text = "Please wait while Filing E-Mails into WorkSite...";
            label64.Visible = false;
            // 
            // PictureBox64
            // 
            pictureBox64.Image = Resources.filemove;
            pictureBox64.Location = new System.Drawing.Point(18, 13);
            pictureBox64.Name = "pictureBox64";
            pictureBox64.Size = new System.Drawing.Size(55, 55);
            pictureBox64.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox64.TabIndex = 9;
            pictureBox64.TabStop = true;
            pictureBox64.Visible = true;
            // 
            // frmProgressBar
            // 
            Controls.Add(label64);
            Controls.Add(pictureBox64);
            ((ISupportInitialize)pictureBox64).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void SetProgress()
        {
            try
            {
                if (ProgressMax > 0)
                {
                    lblProgress.Text = string.Format(Properties.Resources.ProgressCount, m_nProgress.ToString(), m_nProgressMax.ToString());
                    // An empty caption is replaced by the default resource title and stored, so
                    // later updates keep using that default.
                    if (m_strCaption == string.Empty)
                    {
                        m_strCaption = Properties.Resources.FileToWorksite;
                        Text = m_strCaption + " (" + lblProgress.Text + ")";
                    }
                    else
                    {
                        Text = m_strCaption + " (" + lblProgress.Text + ")";
                    }
                }
                else
                {
                    lblProgress.Text = "";
                }

                // The bar moves only while the progress is within the maximum; a progress above
                // the maximum leaves the bar at its last value.
                if (m_nProgressMax != 0 && m_nProgress <= m_nProgressMax)
                {
                    // Adding 0d forces floating-point division; for example 3 of 8 gives 0.375 ×
                    // 100 = 37.5, which the cast cuts to 37. Integer division would give 0 for
                    // every value below the maximum.
                    var nPercent = (int)((m_nProgress + 0d) / (m_nProgressMax) * 100.0);
                    pbStatus.Value = nPercent;
                }

                // The percentage text reads the bar itself, so it shows the last value the bar
                // accepted, not a fresh calculation.
                label64.Text = Properties.Resources.ProgressMessage + pbStatus.Value.ToString() + "%";
                pbStatus.Refresh();
            }
            catch (Exception ex)
            {
                // Any display error is stored rather than thrown, so a failed update cannot stop
                // the job that sets the progress.
                m_strErrorMsg = ex.Message;
            }
        }
    }

    // end class
}

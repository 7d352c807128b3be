/*
 * Shows a stack trace in a resizable dialog with a read-only, vertically scrolling text box and
 * one Close button. Callers set StackTraceText and then call ShowDialog. The button is both the
 * accept and the cancel button, so Enter and Esc also close the window. If closing fails, the
 * error is logged and reported through WSMessageBox, which shows nothing unless the per-user
 * registry option is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteLib.Properties;
using iManExt.WorkSite.Interop;

namespace Com.weldaVo.WorkSiteLib
{
    public class StackTraceWindow : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Button bttnClose;
        private TextBox stackTraceLabel;

        /// <summary>
        /// Default constructor
        /// </summary>
        public StackTraceWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text box directly, so it can only be used after the constructor has
        /// run InitializeComponent.
        /// </summary>
        public string StackTraceText
        {
            get { return stackTraceLabel.Text; }
            set { stackTraceLabel.Text = value; }
        }

        /// <summary>
        /// Called when Button Close is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bttnClose_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.Errors, exception, string.Empty);
                using (new EnableThemingInScope(true))
                    WSMessageBox.Show(Resources.ERROR_WINDOWCLOSE,
                        exception.GetType() + Environment.NewLine + exception.Message,
                        ExceptionHelper.GetCompleteStackTrace(exception));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base Form call releases the child
            // controls.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bttnClose = new System.Windows.Forms.Button();
            this.stackTraceLabel = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // bttnClose
            // 
            this.bttnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnClose.Location = new System.Drawing.Point(383, 359);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size(75, 23);
            this.bttnClose.TabIndex = 1;
            this.bttnClose.Text = "Close";
            this.bttnClose.UseVisualStyleBackColor = true;
            this.bttnClose.Click += new System.EventHandler(this.bttnClose_Click);
            // 
            // stackTraceLabel
            // 
            this.stackTraceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stackTraceLabel.BackColor = System.Drawing.SystemColors.Control;
            this.stackTraceLabel.Location = new System.Drawing.Point(12, 12);
            this.stackTraceLabel.Multiline = true;
            this.stackTraceLabel.Name = "stackTraceLabel";
            this.stackTraceLabel.ReadOnly = true;
            this.stackTraceLabel.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.stackTraceLabel.Size = new System.Drawing.Size(446, 341);
            this.stackTraceLabel.TabIndex = 2;
            // 
            // StackTraceWindow
            // 
            this.AcceptButton = this.bttnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnClose;
            this.ClientSize = new System.Drawing.Size(470, 390);
            this.Controls.Add(this.stackTraceLabel);
            this.Controls.Add(this.bttnClose);
            this.MinimizeBox = false;
            this.Name = "StackTraceWindow";
            this.ShowIcon = false;
            this.Text = "Worksite Exception";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Com.weldaVo.WorkSiteLib
{
    /// <summary>
    /// Modal error dialog. Its label shows the message, an empty line, an "Exception:" heading and
    /// the description. The View button opens the raw stack trace in a separate window.
    /// </summary>
    public class WSMessageBox : Form
    {
        private Label lblException;
        private Button bttnOk;
        private Button bttnView;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        private string m_message;
        private string m_description;
        private string m_stacktrace;
        private ArrayList m_sendList;

        #region Constructors

        /// <summary>
        /// Private constructor that showns the simplified message
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="description">The description</param>
        private WSMessageBox(string message, string description)
        {
            InitializeComponent();
            m_description = description;
            // For example, message "Save failed" with description "Access denied" gives four
            // lines: "Save failed", an empty line, "Exception:", "Access denied".
            m_message = message + Environment.NewLine + Environment.NewLine + "Exception: " + Environment.NewLine +
                        m_description;
            // The label has mnemonics turned off, so an '&' in the message is shown literally.
            lblException.Text = m_message;
        }

        /// <summary>
        /// Private constructor that show the expanded message with stack trace information
        /// </summary>
        /// <param name="message"></param>
        /// <param name="description"></param>
        /// <param name="stackTrace"></param>
        private WSMessageBox(string message, string description, string stackTrace)
        {
            InitializeComponent();
            m_description = description;
            m_message = message + Environment.NewLine + Environment.NewLine + "Exception: " + Environment.NewLine +
                        m_description;
            m_stacktrace = stackTrace;
            lblException.Text = m_message;
        }

        /// <summary>
        /// Private constructor that show the expanded message with stack trace information
        /// </summary>
        /// <param name="message"></param>
        /// <param name="description"></param>
        /// <param name="stackTrace"></param>
        /// <param name="sendList"></param>
        private WSMessageBox(string message, string description, string stackTrace, ArrayList sendList)
        {
            InitializeComponent();
            m_description = description;
            m_message = message + Environment.NewLine + Environment.NewLine + "Exception: " + Environment.NewLine +
                        description;
            m_stacktrace = stackTrace;
            lblException.Text = m_message;
            m_sendList = sendList;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the simple window
        /// </summary>
        public static void Show(string message, string description)
        {
            WSMessageBox dlg = new WSMessageBox(message, description);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Shows the expanded window with with stack trace information enabled
        /// depending on the status set via Worksite/Document Exchange Message box option
        /// </summary>
        /// <param name="message"></param>
        /// <param name="description"></param>
        /// <param name="stackTrace"></param>
        public static DialogResult Show(string message, string description, string stackTrace)
        {
            // Unlike the two-argument overload, this one shows nothing unless the per-user option
            // is set; the caller then gets DialogResult.None.
            if (WSMessageBoxEnabled())
            {
                WSMessageBox dlg = new WSMessageBox(message, description, stackTrace);
                return dlg.ShowDialog();
            }
            return DialogResult.None;
        }

        public static void Show(string message, string description, string stackTrace, ArrayList sendList)
        {
            if (WSMessageBoxEnabled())
            {
                WSMessageBox dlg = new WSMessageBox(message, description, stackTrace, sendList);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Formats the stack trace to be shown
        /// </summary>
        /// <returns></returns>
        private string FormatStackTrace()
        {
            return m_message + Environment.NewLine + Environment.NewLine + "Stack Trace: " + Environment.NewLine +
                   m_stacktrace;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (WSMessageBox));
            this.lblException = new System.Windows.Forms.Label();
            this.bttnOk = new System.Windows.Forms.Button();
            this.bttnView = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblException
            // 
            resources.ApplyResources(this.lblException, "lblException");
            this.lblException.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblException.Name = "lblException";
            this.lblException.UseMnemonic = false;
            // 
            // bttnOk
            // 
            resources.ApplyResources(this.bttnOk, "bttnOk");
            this.bttnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnOk.Name = "bttnOk";
            // 
            // bttnView
            // 
            resources.ApplyResources(this.bttnView, "bttnView");
            this.bttnView.Name = "bttnView";
            this.bttnView.Click += new System.EventHandler(this.bttnView_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // WSMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.bttnView);
            this.Controls.Add(this.bttnOk);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblException);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Called when Button View is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bttnView_Click(object sender, EventArgs e)
        {
            try
            {
                StackTraceWindow stkTraceWindow = new StackTraceWindow();
                // Only the stack trace goes to the window. The message and description stay in
                // this dialog.
                stkTraceWindow.StackTraceText = m_stacktrace;
                stkTraceWindow.ShowDialog();
            }
            catch (Exception exception)
            {
                // Logging comes first so the failure is recorded even when the registry option
                // suppresses the report. The report opens as a further modal dialog on top of this
                // one.
                LogHelper.PublishException(ExceptionType.Errors, exception, string.Empty);
                Show(exception.GetType().ToString(), exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
            }
        }

        internal static void Show(string p)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reads the per-user option under the current user's hive on every call.
        /// </summary>
        internal static bool WSMessageBoxEnabled()
        {
            // To find the value of the registry key
            bool showMsgBox = false;
            // A missing key or a missing value counts as disabled. Only a value of exactly 1
            // enables the dialog.
            using (RegistryKey regKey = Registry.CurrentUser
                                            .OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\"))
                if ((regKey != null) && ((int) regKey.GetValue("ShowExceptionMessageBox", 0) == 1))
                    showMsgBox = true;
            return showMsgBox;
        }
        private PictureBox pictureBox1;
    }
}

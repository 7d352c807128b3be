/*
 * Hosts a browser control in a dialog that follows a login page until it reaches a page carrying a
 * SAML response form, then decodes that response and stores it for the caller. Load builds the
 * browser, keeps the form invisible, starts an optional inactivity timer and navigates to the
 * login URL. Browser events bump m_navEventCount, and each timer tick checks and resets it; a tick
 * with no activity closes the form. DocumentCompleted stops the timer, then either captures the
 * token or detects failure and closes, or else reveals the form so the user can act. The caller
 * reads SAML after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ADFSLoginMessenger
{
    public class ADFSLoginForm : Form
    {
        /// <summary>
        /// Created once in AddWebBrowser and kept across later loads of the same form; it stays
        /// null if construction failed, which makes Load close at once.
        /// </summary>
        private WebBrowser2 m_browser;
        private IContainer components;
        private Timer timer1;

        /// <summary>
        /// Guards m_saml, and is also held while DocumentCompleted and the tick handler change the
        /// timer and the event count.
        /// </summary>
        private object m_samlLock = new object();

        private string m_loginUrl;
        private string m_saml;
        /// <summary>
        /// Number of navigated, progress and error events since the last tick; zero at tick time
        /// means the browser has stalled.
        /// </summary>
        private int m_navEventCount;
        /// <summary>
        /// Inactivity period in seconds; zero or less means Load starts no timer.
        /// </summary>
        private int m_timeout;
        private bool m_showForm;
        /// <summary>
        /// Set by any navigation error; the next completed document then closes the form whatever
        /// the page holds.
        /// </summary>
        private bool m_navErrorOccurred; 

        public ADFSLoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only; Load navigates to this value.
        /// </summary>
        public string LoginUrl { set { m_loginUrl = value; } }
        /// <summary>
        /// Holds the decoded response text and is empty or null until a response page is seen. It
        /// is locked because the browser event writes it and the caller reads it.
        /// </summary>
        public string SAML
        {
            get 
            {
                lock (m_samlLock)
                {
                    return m_saml;
                }                
            }

            set 
            {
                lock(m_samlLock)
                {
                    m_saml = value;
                }
            }
        }
        /// <summary>
        /// Write-only; Load reads it when deciding whether to start the timer.
        /// </summary>
        public int Timeout { set { m_timeout = value; } }
        public bool ShowForm
        {
            get { return m_showForm; }
            set { m_showForm = value; }
        }
        /// <summary>
        /// Reports whether a live browser exists; it is false before the first Load, because the
        /// browser is only created there.
        /// </summary>
        public bool IsBrowserControlValid()
        {
            if (m_browser == null || m_browser.IsDisposed)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs on each ShowDialog of this instance, so the per-run state is set up again here.
        /// </summary>
        private void ADFSLoginForm_Load(object sender, EventArgs e)
        {
            // Layout stays suspended while the browser is added and window properties are set;
            // both exit paths resume it.
            SuspendLayout();

            AddWebBrowser();
            // Without a browser nothing can load, so the dialog closes before it ever becomes
            // visible.
            if (m_browser == null)
            {
                ResumeLayout();
                Close();
                return;
            }

            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = true;
            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = false;

            // Starts invisible; DocumentCompleted makes it visible only when a page needs the
            // user.
            Opacity = 0;
            TopMost = true;

            ResumeLayout();

            // Reset here because the launcher reuses this form instance for later logins.
            m_navEventCount = 0;
            m_navErrorOccurred = false;
            if (m_timeout > 0)
            {
                // Converts seconds to milliseconds; for example, a timeout of 30 gives an interval
                // of 30000.
                timer1.Interval = m_timeout * 1000;
                // Subscribed on each load, as the first completed page and the tick unsubscribe it
                // and the form is shown again for later logins.
                timer1.Tick += new EventHandler(timer1_Tick);
                timer1.Enabled = true;
            }
            
            m_browser.Navigate(m_loginUrl);
        }

        /// <summary>
        /// Creates the browser only on the first call, then attaches handlers and adds the control.
        /// On later loads, the control that RemoveWebBrowser detached at close is attached again.
        /// </summary>
        private void AddWebBrowser()
        {
            if(m_browser == null)
            {
                Logger.LogMessage("create browser control");
                try
                {
                    m_browser = new WebBrowser2();
                }
                catch (Exception ex)
                {
                    Logger.LogMessage(ex.Message);
                    Logger.LogMessage(ex.StackTrace);
                    return;
                }

                m_browser.Dock = DockStyle.Fill;
                m_browser.Location = new Point(0, 0);
                m_browser.MinimumSize = new Size(20, 20);
                m_browser.Name = "webBrowser1";
                m_browser.Size = new Size(20, 20);
                m_browser.TabIndex = 0;
            }

            // Navigating through NavigateError are paired with removals in RemoveWebBrowser, so
            // repeated loads do not stack those handlers.
            m_browser.Navigating += new WebBrowserNavigatingEventHandler(m_browser_Navigating);
            m_browser.Navigated += new WebBrowserNavigatedEventHandler(m_browser_Navigated);
            m_browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(m_browser_DocumentCompleted);
            m_browser.ProgressChanged += new WebBrowserProgressChangedEventHandler(m_browser_ProgressChanged);
            m_browser.NavigateError += new WebBrowserNavigateErrorEventHandler(m_browser_NavigateError);
            m_browser.NewWindow += new System.ComponentModel.CancelEventHandler(m_browser_NewWindow);

            Logger.LogMessage("add browser control to form");
            Controls.Add(m_browser);
        }
        /// <summary>
        /// Only logs the event; the new window is not cancelled here.
        /// </summary>
        void m_browser_NewWindow(object sender, CancelEventArgs e)
        {
            LogMessage("New window created");
        }
        /// <summary>
        /// Counts as activity for the timer and marks the run as failed, so the next completed
        /// document closes the form.
        /// </summary>
        void m_browser_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            LogMessage(string.Format("Navigation to {0} failed with status code {1}", e.Url, e.StatusCode));
            if (!m_navErrorOccurred)
            {
                m_navErrorOccurred = true;
            }

            m_navEventCount++;
        }
        /// <summary>
        /// Each progress report counts as activity, which keeps the timer from closing the form
        /// while data is still arriving.
        /// </summary>
        void m_browser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            LogMessage(string.Format("Progress changed: {0} out of {1} bytes downloaded", e.CurrentProgress, e.MaximumProgress));
            m_navEventCount++;
        }

        /// <summary>
        /// Decides the outcome of each loaded page: the response is captured, a failure page closes
        /// the form, and any other page is shown to the user.
        /// </summary>
        void m_browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            LogMessage(string.Format("Document download completed: event url({0}), ready state({1}), isbusy({2})", e.Url, m_browser.ReadyState.ToString(), m_browser.IsBusy));
           
            // The timer is stopped at the first completed page; from then on, only a page outcome,
            // an error or the user ends the dialog.
            lock(m_samlLock)
            {
                if(timer1.Enabled)
                {
                    Logger.LogMessage("stop timer");
                    timer1.Tick -= new EventHandler(timer1_Tick);
                    timer1.Enabled = false;
                }
            }

            bool bExitBrowserCheckTimer = false;
            // Lower-cased so that the marker checks ignore case.
            string documentText = m_browser.DocumentText.ToLower();
            if(documentText.Contains("samlresponse") && documentText.Contains("form"))
            {
                
                LogMessage(string.Format("Got saml from url {0}", e.Url));
                HtmlDocument doc = m_browser.Document;
                // The response is taken from the value of the first input element on the page,
                // which is expected to be base64 text.
                string value = doc.GetElementsByTagName("input")[0].GetAttribute("value");
                byte[] data = Convert.FromBase64String(value);
                // ASCIIEncoding.UTF8 is the inherited Encoding.UTF8, so the bytes are read as
                // UTF-8.
                string samlResponse = ASCIIEncoding.UTF8.GetString(data);
                
                // Written through the locked property, so the caller sees it after the dialog
                // returns.
                SAML = samlResponse;
                bExitBrowserCheckTimer = true;
            }
            else if (documentText.Contains("isp_signinpanel"))
            {
                // A sign-in panel page is logged in full and left open for the user.
                LogMessage("**GetForm**" + m_browser.DocumentText);
            }
            else if (documentText.Contains("<html><head><title>Accepted</title></head><body><h1>202 Accepted</h1></body></html>"))
            {
                LogMessage("**202 Accepted**");
            }
            else if(e.Url.LocalPath.IndexOf("/adfs/ls/wia", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                LogMessage("Cannot login using windows integrated access - please check whether username and password are correct and stop any capturing application like fiddler");
                bExitBrowserCheckTimer = true;
            }

            // Stops on a captured token, a failed integrated login, or any earlier navigation
            // error.
            if (bExitBrowserCheckTimer || m_navErrorOccurred)
            {
                OnFinish();
                return;
            }

            // Any other page is one the user must act on; the first such page makes the hidden
            // form visible at 600 by 400.
            if(Opacity == 0)
            {
                LogMessage("show login form");
                Size = new Size(600, 400);
                Opacity = 1;
            }
        }

        /// <summary>
        /// Closes the form when a whole interval passes with no browser events.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            Logger.LogMessage("timer ticked");

            bool bCloseForm = false;
            lock(m_samlLock)
            {
                // No events since the last tick means the browser stalled, so the timer stops and
                // the form closes with whatever SAML holds.
                if(m_navEventCount == 0)
                {
                    timer1.Enabled = false;
                    timer1.Tick -= new EventHandler(timer1_Tick);
                    bCloseForm = true;
                }
                // Reset on every tick so each interval is judged on its own activity; events in
                // the first interval do not keep the second one alive.
                m_navEventCount = 0;
            }

            if (bCloseForm)
            {
                // Called outside the lock; the close raises FormClosing, which detaches the
                // browser.
                OnFinish();
            }
        }

        /// <summary>
        /// Halts any loading still in progress, then closes the dialog, which ends ShowDialog in
        /// the caller.
        /// </summary>
        private void OnFinish()
        {
            Logger.LogMessage("force closing down the form");
            m_browser.Stop();
            Close();
        }
        void m_browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            LogMessage(string.Format("Navigated to {0}", e.Url));
            m_navEventCount++;
        }

        void m_browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            LogMessage(string.Format("Navigating to {0}", e.Url));
        }

        private void ADFSLoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Logger.LogMessage("form closing");
            RemoveWebBrowser();
        }

        /// <summary>
        /// Detaches handlers and removes the control without disposing it, so the next Load can add
        /// the same browser again; Dispose frees it.
        /// </summary>
        private void RemoveWebBrowser()
        {
            if (m_browser == null)
            {
                return;
            }

            m_browser.Navigating -= new WebBrowserNavigatingEventHandler(m_browser_Navigating);
            m_browser.Navigated -= new WebBrowserNavigatedEventHandler(m_browser_Navigated);
            m_browser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(m_browser_DocumentCompleted);
            m_browser.ProgressChanged -= new WebBrowserProgressChangedEventHandler(m_browser_ProgressChanged);
            m_browser.NavigateError -= new WebBrowserNavigateErrorEventHandler(m_browser_NavigateError);

            Logger.LogMessage("remove browser control from form");
            Controls.Remove(m_browser);
        }

        private void LogMessage(string message)
        {
            Logger.LogMessage(message);
        }

   
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // The browser may be null when its creation failed.
                if (m_browser != null)
                {
                    m_browser.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // ADFSLoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 200);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ADFSLoginForm";
            this.ShowIcon = false;
            this.Text = "AD FS Login";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ADFSLoginForm_FormClosing);
            this.Load += new System.EventHandler(this.ADFSLoginForm_Load);
            this.ResumeLayout(false);

        }
    }
}

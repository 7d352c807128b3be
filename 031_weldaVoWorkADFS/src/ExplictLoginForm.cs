/*
 * Runs the browser-based explicit login as a Windows Forms dialog; its state sits in an
 * ExplicitLoginFormPresenter built by the constructor, and LoginUrl, User and Password just pass
 * through to it. Members that change the window check InvokeRequired and, when off the UI thread,
 * call themselves again through Invoke, so the real work always runs on the UI thread. Closing
 * takes two steps: CloseView makes the form fully transparent and starts timerCloseView, and the
 * tick then closes the form with TimerClosed set so FormClosing does not report a user close.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DotNetBrowser;
using DotNetBrowser.Net;
using System.Xml.Linq;
using weldaVo.Work.ADFS;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.Threading;

using IW= weldaVo.Work;
using IWL = weldaVo.Work.Logger;
using DotNetBrowser.Events;

namespace weldaVo.Work.ADFS
{
    [ExcludeFromCodeCoverage]
    public class ExplictLoginForm : System.Windows.Forms.Form, IViewExplicitLoginForm
    {
        /// <summary>
        /// Created once in the constructor with this form as its view; it keeps the login URL and
        /// credentials and is disposed with the form.
        /// </summary>
        protected ExplicitLoginFormPresenter _presenter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerCloseView;
        protected System.Windows.Forms.Form Form
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Set only by the timer tick just before it calls Close; a Close() call from code also
        /// reports CloseReason.UserClosing, so this flag is the only way FormClosing can tell the
        /// two apart.
        /// </summary>
        private bool TimerClosed { get; set; }
        /// <summary>
        /// InitializeComponent runs first so the timer, the event handlers and the designer
        /// settings exist before the presenter is created and initialised against this form.
        /// </summary>
        public ExplictLoginForm()
        {
            InitializeComponent();
            Timeout = 0;
            TimerClosed = false;
            //instance presenter
            _presenter = new ExplicitLoginFormPresenter(this);
            _presenter.Initialize();
        }

        public string LoginUrl
        {
            get
            {
                return _presenter.LoginUrl;
            }

            set
            {
                _presenter.LoginUrl = value;
            }

        }

        public string User
        {
            get
            {
                return _presenter.User;
            }

            set
            {
                _presenter.User = value;
            }

        }

        public string Password
        {
            get
            {
                return _presenter.Password;
            }

            set
            {
                _presenter.Password = value;
            }

        }

        public int Timeout { get; set; }

        public string FormCaption
        {
            get
            {
                return this.Text;
            }
            set
            {
                SetFormCaption(value);
            }
        }
        private void SetFormCaption(string value)
        {
            // Invoke runs this same method synchronously on the UI thread, where InvokeRequired is
            // false, so the else branch does the work and the calling thread waits for it to
            // finish.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { SetFormCaption(value); }));
            }
            else
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// Explicit interface implementation; it shows the form modally, blocks until it closes,
        /// and returns its DialogResult.
        /// </summary>
        System.Windows.Forms.DialogResult IViewExplicitLoginForm.ShowDialog()
        {
            return this.Form.ShowDialog();
        }

        /// <summary>
        /// Becomes true only for a UserClosing close that the timer did not start; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool UserClosed { get; set; }

        public event EventHandler ViewLoad;

        public event FormClosingEventHandler ViewClosing;

        public event EventHandler ViewLoadFailed;

        /// <summary>
        /// Raises ViewLoad with layout suspended. An exception from a handler is logged, not
        /// rethrown, and ViewLoadFailed is raised only after ResumeLayout has run in finally.
        /// </summary>
        private void WebLoginForm_Load(object sender, EventArgs e)
        {
            bool isSuccessed = true;

            try
            {
                this.SuspendLayout();

                ViewLoad?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(string.Format("view loading failed, {0} - {1}", ex.Message, ex.StackTrace));
                isSuccessed = false;
            }
            finally
            {
                this.ResumeLayout();
            }

            if (!isSuccessed)
            {
                ViewLoadFailed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Marks a user close only when the reason is UserClosing and TimerClosed is false, logs
        /// the flag, then passes the same args to ViewClosing so a subscriber can still set
        /// e.Cancel.
        /// </summary>
        private void WebLoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
                if (!TimerClosed)
                    UserClosed = true; // user closed the form

            Logger.LogMessage(string.Format("form closing, user closed: {0}", UserClosed));

            ViewClosing?.Invoke(this, e);
        }


        private void WebLoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// Hides the form instead of closing it at once: opacity drops to 0 and the timer fires
        /// after WLoginOptions.ViewCloseWaitInterval milliseconds, when the tick handler calls
        /// Close.
        /// </summary>
        public void CloseView()
        {
            if (this.InvokeRequired)
            {
                Logger.Debug("invoke CloseView");
                this.Invoke(new Action(() => { CloseView(); }));
            }
            else
            {
                Logger.Debug("hide form");
                SetTransparent(true);

                Logger.Debug("activate timer to close form");
                timerCloseView.Interval = WLoginOptions.ViewCloseWaitInterval;
                this.timerCloseView.Enabled = true;
                timerCloseView.Start();
            }
        }

        /// <summary>
        /// Sets the window up invisible (opacity 0) and not topmost, overriding the designer's
        /// TopMost = true, and places it in the middle of the primary screen's working area.
        /// </summary>
        public void InitView()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { InitView(); }));
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                this.ShowInTaskbar = true;
                this.ShowIcon = false;
                this.MinimizeBox = false;
                this.MaximizeBox = false;
                this.Opacity = 0d;
                this.TopMost = false;

                // align to center of display
                this.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.X + (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2,
                                Screen.PrimaryScreen.WorkingArea.Y + (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);
            }
        }

        public void ActivateView()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ActivateView(); }));
            }
            else
            {
                Activate();
            }
        }

        /// <summary>
        /// Puts the browser view into the form's Controls so the form lays it out; RemoveWebBrowser
        /// takes it out again the same way.
        /// </summary>
        public void AddWebBrowser(IDotNetBrowserView browser)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { AddWebBrowser(browser); }));
            }
            else
            {
                this.Controls.Add(browser as Control);
            }
        }

        public void RemoveWebBrowser(IDotNetBrowserView browser)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { RemoveWebBrowser(browser); }));
            }
            else
            {
                this.Controls.Remove(browser as Control);
            }
        }

        /// <summary>
        /// Recentres from the current size, then makes the window topmost and activates it.
        /// Example: working area X 0 and width 1920 with a form 320 wide give Left = 0 + (1920 -
        /// 320) / 2 = 800; integer division drops any half pixel.
        /// </summary>
        public void CenterToDisplay()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { CenterToDisplay(); }));
            }
            else
            {
                // align to center of display
                this.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.X + (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2,
                                Screen.PrimaryScreen.WorkingArea.Y + (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);

                this.Form.TopLevel = true;
                this.Form.TopMost = true;
                Activate(); // bring to the top
            }
        }

        /// <summary>
        /// Client area only, without border and caption; ViewSize below sets the outer size
        /// instead.
        /// </summary>
        public System.Drawing.Size ViewClientSize
        {
            get
            {
                return this.Form.ClientSize;
            }
            set
            {
                SetViewClientSize(value);
            }
        }

        private void SetViewClientSize(System.Drawing.Size value)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() => { SetViewClientSize(value); }));
            }
            else
            {
                this.Form.ClientSize = value;
            }
        }

        public System.Drawing.Size ViewSize
        {
            get
            {
                return this.Form.Size;
            }
            set
            {
                SetViewSize(value);
            }
        }

        private void SetViewSize(System.Drawing.Size value)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() => { SetViewSize(value); }));
            }
            else
            {
                this.Form.Size = value;
            }
        }

        /// <summary>
        /// Reads as transparent when Opacity is below 0.01, which includes the 0 that
        /// SetTransparent writes; the setter only ever gives opacity 0 (true) or 1 (false).
        /// </summary>
        public bool Transparent
        {
            get
            {
                return this.Form.Opacity < 0.01;
            }
            set
            {
                SetTransparent(value);
            }
        }

        private void SetTransparent(bool value)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() => { SetTransparent(value); }));
            }
            else
            {
                this.Form.Opacity = value ? 0d : 1d;
            } 
        }

        /// <summary>
        /// Stops and disables the timer so it fires only once, sets TimerClosed before Close, and
        /// logs any exception from Close instead of letting it escape the timer callback.
        /// </summary>
        private void timerCloseView_Tick(object sender, EventArgs e)
        {
            try
            {
                timerCloseView.Stop();
                timerCloseView.Enabled = false;
                TimerClosed = true;
                Logger.Debug("call Form.Close()");
                this.Close();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The presenter is disposed together with components, and only when disposing is true and
        /// components is not null; base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerCloseView = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerCloseView
            // 
            this.timerCloseView.Tick += new System.EventHandler(this.timerCloseView_Tick);
            // 
            // WebLoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 271);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "WebLoginForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.Text = "weldaVo Work";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WebLoginForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WebLoginForm_FormClosed);
            this.Load += new System.EventHandler(this.WebLoginForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Settable factory that hands out the view through its interface; by default it returns a
        /// new ExplictLoginForm.
        /// </summary>
        public static Func<IViewExplicitLoginForm> CreateInstance { get; set; } = () =>
        {
            return new ExplictLoginForm();
        };
    }

}

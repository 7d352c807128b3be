/*
 * Runs the browser-based SAML login as a Windows Forms dialog backed by a SamlLoginFormPresenter,
 * which stores LoginUrl and the captured SAML value. Every method that changes the window
 * re-enters itself through Invoke when it is called off the UI thread. The view starts fully
 * transparent; CloseView hides it again and starts timerCloseView, whose tick sets TimerClosed and
 * closes the form, so FormClosing reports UserClosed only when the user shut the window.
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
    public class SamlLoginForm : Form, IViewSamlLoginForm
    {
        /// <summary>
        /// Built in the constructor with this form as its view and disposed together with the form.
        /// </summary>
        protected SamlLoginFormPresenter _presenter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerCloseView;
        protected Form Form
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Set by the tick handler before Close, because a programmatic Close() also arrives with
        /// CloseReason.UserClosing and would otherwise count as a user close.
        /// </summary>
        private bool TimerClosed { get; set; }
        /// <summary>
        /// The designer setup must come before the presenter is created, so the timer and the Load
        /// and FormClosing handlers already exist when the presenter is initialised.
        /// </summary>
        public SamlLoginForm()
        {
            InitializeComponent();
            Timeout = 0;
            TimerClosed = false;
            //instance presenter
            _presenter = new SamlLoginFormPresenter(this);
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

        /// <summary>
        /// Reads and writes the presenter's SAML value, which the presenter keeps behind a lock; it
        /// holds whatever the presenter last parsed from a posted SAML response.
        /// </summary>
        public string SAML
        {
            get
            {
                return _presenter.SAML;
            }

            set
            {
                _presenter.SAML = value;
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
            // Off the UI thread, Invoke calls this same method synchronously on the UI thread,
            // where the else branch assigns Text.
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
        /// Shows the form modally through the interface and returns its DialogResult once it
        /// closes.
        /// </summary>
        DialogResult IViewSamlLoginForm.ShowDialog()
        {
            return this.Form.ShowDialog();
        }

        /// <summary>
        /// Once true, it stays true; nothing in this class clears it.
        /// </summary>
        public bool UserClosed { get; set; }

        public event EventHandler ViewLoad;

        public event FormClosingEventHandler ViewClosing;

        public event EventHandler ViewLoadFailed;

        /// <summary>
        /// A ViewLoad handler that throws is logged with its stack trace, layout is resumed in
        /// finally, and ViewLoadFailed is raised only after that.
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
        /// Flags a user close only for UserClosing when the timer did not start the close, then
        /// forwards the args to ViewClosing, where a subscriber may cancel.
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
        /// Makes the form invisible straight away and lets the timer close it after
        /// WLoginOptions.ViewCloseWaitInterval milliseconds.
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
        /// Leaves the window invisible and not topmost, which overrides the designer's TopMost =
        /// true, and centres it in the primary screen's working area.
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
        /// Centres from the current size, e.g. working area Y 40 and height 1000 with a form 271
        /// high give Top = 40 + (1000 - 271) / 2 = 404, then makes the form topmost and activates
        /// it.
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
        /// True whenever Opacity is below 0.01; setting it writes opacity 0 for true and 1 for
        /// false.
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
        /// Disabling the timer first means it fires only once; any exception from Close is logged
        /// and not rethrown.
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
        /// components and the presenter are disposed only when disposing is true and components is
        /// not null.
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
        /// Settable factory for the view interface; by default it returns a new SamlLoginForm.
        /// </summary>
        public static Func<IViewSamlLoginForm> CreateInstance { get; set; } = () =>
        {
            return new SamlLoginForm();
        };
    }

}

/*
 * A WinForms dialog that hosts a browser control for an OAuth2 sign-in and serves as the view for
 * OAuth2LoginFormPresenter, which it creates in its constructor and disposes along with itself.
 * Each setter and view method re-enters itself on the UI thread through Invoke before it touches
 * the form. Load, closing and load failure reach the presenter as the ViewLoad, ViewClosing and
 * ViewLoadFailed events. Closing from code takes two steps: CloseView makes the form transparent
 * and starts a timer, and the timer's tick closes the form without counting it as a user close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
	[ExcludeFromCodeCoverage]
	public class OAuth2LoginForm : Form, IOAuth2LoginForm, IViewLoginForm
	{
		protected OAuth2LoginFormPresenter _presenter;

		protected System.Windows.Forms.Form Form => this;

		/// <summary>
		/// Set just before the timer calls Close(). That call also reports CloseReason.UserClosing,
		/// so this flag is what tells the closing handler the close came from code and not from the
		/// user.
		/// </summary>
		private bool TimerClosed { get; set; }

		public OAuth2LoginForm()
		{
			InitializeComponent();
			TimerClosed = false;

			// Built with this form as its view and initialized before the form is shown, so the
			// presenter is ready when Load raises ViewLoad.
			_presenter = new OAuth2LoginFormPresenter(this);
			_presenter.Initialize();
		}

		public string LoginUrl
		{
			get { return _presenter.LoginUrl; }
			set { _presenter.LoginUrl = value; }
		}


		public string FormCaption
		{
			get { return Text; }
			set { SetFormCaption(value); }
		}

		private void SetFormCaption(string value)
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { SetFormCaption(value); }));
				return;
			}

			Text = value;
		}

		System.Windows.Forms.DialogResult IOAuth2LoginForm.ShowDialog()
		{
			return Form.ShowDialog();
		}

		/// <summary>
		/// Set to true only by the closing handler. WOAuth2LoginAgent resets it to false before
		/// showing the dialog and reads it afterwards as its cancel state.
		/// </summary>
		public bool UserClosed { get; set; }

		public event EventHandler ViewLoad;
		public event FormClosingEventHandler ViewClosing;
		public event EventHandler ViewLoadFailed;

		/// <summary>
		/// An exception from a ViewLoad handler is logged and turned into ViewLoadFailed instead of
		/// escaping the Load event. ViewLoadFailed is raised only after layout has resumed.
		/// </summary>
		private void WebLoginForm_Load(object sender, EventArgs e)
		{
			bool success = true;
			try
			{
				SuspendLayout();
				ViewLoad?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Logger.LogMessage(string.Format("view loading failed, {0} - {1}", ex.Message, ex.StackTrace));
				success = false;
			}
			finally
			{
				ResumeLayout();
			}

			if(!success)
			{
				ViewLoadFailed?.Invoke(this, EventArgs.Empty);
			}
		}

		private void WebLoginForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(e.CloseReason == CloseReason.UserClosing && !TimerClosed)
			{
				UserClosed = true;
			}

			Logger.LogMessage(string.Format("form closing, user closed: {0}", UserClosed));
			ViewClosing?.Invoke(this, e);
		}

		private void WebLoginForm_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		public void CloseDialog()
		{
			CloseView();
		}

		/// <summary>
		/// Zero opacity hides the form at once, but the close waits for a timer tick after
		/// WLoginOptions.ViewCloseWaitInterval milliseconds. A caller on another thread therefore
		/// waits only for the timer to start, not for the close handlers to run.
		/// </summary>
		public void CloseView()
		{
			if(InvokeRequired)
			{
				Logger.Debug("invoke CloseView");
				Invoke(new System.Action(() => { CloseView(); }));
				return;
			}

			Logger.Debug("hide form");
			SetTransparent(true);

			Logger.Debug("activate timer to close form");
			timerCloseView.Interval = WLoginOptions.ViewCloseWaitInterval;
			timerCloseView.Enabled = true;
			timerCloseView.Start();
		}

		public void InitView()
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { InitView(); }));
				return;
			}

			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = true;
			ShowIcon = false;
			MinimizeBox = false;
			MaximizeBox = false;
			Opacity = 0;
			TopMost = false;

			// Centers the form in the primary screen's working area. For example, with the area
			// starting at X=0 and 1920 wide and a form 400 wide, X = 0 + (1920 - 400) / 2 = 760.
			Location = new Point(Screen.PrimaryScreen.WorkingArea.X + (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2, Screen.PrimaryScreen.WorkingArea.Y + (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2);
		}

		public void ActivateView()
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { ActivateView(); }));
				return;
			}

			Activate();
		}

		public void AddWebBrowser(IDotNetBrowserView browser)
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { AddWebBrowser(browser); }));
				return;
			}

			Controls.Add(browser as Control);
		}

		public void RemoveWebBrowser(IDotNetBrowserView browser)
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { RemoveWebBrowser(browser); }));
				return;
			}

			Controls.Remove(browser as Control);
		}

		public void CenterToDisplay()
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { CenterToDisplay(); }));
				return;
			}

			Location = new Point(Screen.PrimaryScreen.WorkingArea.X + (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2, Screen.PrimaryScreen.WorkingArea.Y + (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2);

			// Unlike InitView, which leaves TopMost false, this also lifts the form above other
			// windows and activates it.
			Form.TopLevel = true;
			Form.TopMost = true;
			Form.Activate();
		}

		public Size ViewClientSize
		{
			get { return Form.ClientSize; }
			set { SetViewClientSize(value); }
		}
		private void SetViewClientSize(Size value)
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { SetViewClientSize(value); }));
				return;
			}

			Form.ClientSize = value;
		}

		public Size ViewSize
		{
			get { return Form.Size; }
			set { SetViewSize(value); }
		}
		private void SetViewSize(Size value)
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { SetViewSize(value); }));
				return;
			}

			Form.Size = value;
		}

		public bool Transparent {
			// Any opacity below 0.01 counts as transparent, so the 0 set by InitView and CloseView
			// reads as true.
			get { return Form.Opacity < 0.01; }
			set { SetTransparent(value); }
		}
		private void SetTransparent(bool value)
		{
			if (InvokeRequired)
			{
				Invoke(new System.Action(() => { SetTransparent(value); }));
				return;
			}

			Form.Opacity = value ? 0 : 1;
		}

		/// <summary>
		/// Replaceable factory that WOAuth2LoginAgent uses to create the dialog, so another
		/// IOAuth2LoginForm can be supplied in its place.
		/// </summary>
		public static System.Func<IOAuth2LoginForm> CreateInstance { get; set; } = () => { return new OAuth2LoginForm(); };

		private void timerCloseView_Tick(object sender, EventArgs e)
		{
			try
			{
				// The timer is stopped first so this runs only once. TimerClosed is set before
				// Close() so the closing handler leaves UserClosed unchanged.
				timerCloseView.Stop();
				timerCloseView.Enabled = false;
				TimerClosed = true;

				Logger.Debug("call Form.Close()");
				Close();
			}
			catch(Exception ex)
			{
				Logger.LogMessage("Error: " + ex.Message);
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
				if (_presenter != null) _presenter.Dispose();				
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

		#endregion

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerCloseView;
    }
}

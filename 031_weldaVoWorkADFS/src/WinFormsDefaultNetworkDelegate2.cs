/*
 * Browser network delegate that lets the login code answer authentication challenges and watch
 * form posts. Server challenges go first to the AuthRequired handlers, which may cancel the login
 * or ask for a retry. Proxy challenges and unhandled ones fall through to the default WinForms
 * handling. A cancellation on either path raises LoginCancelled, and each POST request raises
 * PostDataReceived before the default processing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DNB = DotNetBrowser;

namespace weldaVo.Work.ADFS
{
	public class WinFormsDefaultNetworkDelegate2 : DNB.WinForms.WinFormsDefaultNetworkDelegate, IWorkNetworkDelegate
	{
		public event EventHandler LoginCancelled;
		public event AuthRequiredHandler AuthRequired;
		public event PostDataHandler PostDataReceived;

		public WinFormsDefaultNetworkDelegate2(Control value) : base(value)
		{
		}

		/// <summary>
		/// Returns true to cancel the request and false to go on. A retry returns false so the
		/// browser authenticates with the parameters as the handler left them.
		/// </summary>
		public override bool OnAuthRequired(DotNetBrowser.AuthRequiredParams parameters)
		{
            Logger.Debug(string.Format("OnAuthRequired, user: {0}, IsProxy: {1}", parameters.Username, parameters.IsProxy));

            if (!parameters.IsProxy)
			{
				Logger.Debug(string.Format("AuthRequired listener: {0}registered", AuthRequired == null ? "not " : ""));
				WAuthEventArgs e = new WAuthEventArgs() { Parameters = parameters, Retry = false, UserCancelled = false };
				AuthRequired?.Invoke(this, e);

				if(e.UserCancelled)
				{
					Logger.LogMessage("OnAuthRequired cancelled");
					LoginCancelled?.Invoke(this, EventArgs.Empty);
					return true;
				}

				if (e.Retry)
				{
					Logger.Debug("authenticate via " + e.Parameters.Username);
					return false;
				}
			}

			Logger.Debug("calling base OnAuthRequired");
			bool cancel = Base_OnAuthRequired(parameters);
			Logger.Debug(string.Format("base OnAuthRequired returned {0}", cancel));
			if (cancel)
			{
				Logger.LogMessage("OnAuthRequired cancelled");
				LoginCancelled?.Invoke(this, EventArgs.Empty);
			}

			return cancel;
		}

		/// <summary>
		/// Virtual so a subclass can replace the base call without changing the branching above.
		/// </summary>
		[ExcludeFromCodeCoverage]
		protected virtual bool Base_OnAuthRequired(DotNetBrowser.AuthRequiredParams parameters)
		{
			return base.OnAuthRequired(parameters);
		}

		public override void OnBeforeURLRequest(DotNetBrowser.BeforeURLRequestParams parameters)
		{
			if("POST" == ((DotNetBrowser.RequestParams)parameters).Method)
			{
				PostDataReceived?.Invoke(this, new WDataPostingEventArgs() { Url = parameters.Url, Post = parameters.PostData });
			}

			Base_OnBeforeURLRequest(parameters);
		}

		[ExcludeFromCodeCoverage]
		protected virtual void Base_OnBeforeURLRequest(DotNetBrowser.BeforeURLRequestParams parameters)
		{
			base.OnBeforeURLRequest(parameters);
		}

		/// <summary>
		/// Replaceable factory that builds the delegate for a given control.
		/// </summary>
		public static Func<Control, IWorkNetworkDelegate> CreateInstance { get; set; } = (c) => { return new WinFormsDefaultNetworkDelegate2(c); };
	}
}

// The COM interface ADFSLoginAuthenticator implements, and the web browser
// with the NavigateError event that ADFSLoginForm listens to.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ADFSLoginMessenger
{
	/// <summary>What the DMS client sets and calls on the AD FS login launcher.</summary>
	[ComVisible(true)]
	[Guid("0C8E3C71-5B8B-4D0E-9C7B-2B3E8F1E4A61")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IADFSLoginAuthenticator
	{
		string ServerName { get; set; }
		long ServicePort { get; set; }
		long TimeOut { get; set; }
		long ParentWindow { set; }
		bool RemoteExecution { get; set; }
		string ADFSUrl { get; set; }
		string Execute();
	}

	public class WebBrowserNavigateErrorEventArgs : EventArgs
	{
		public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel)
		{
			Url = url;
			Frame = frame;
			StatusCode = statusCode;
			Cancel = cancel;
		}

		public string Url { get; private set; }
		public string Frame { get; private set; }
		public int StatusCode { get; private set; }
		public bool Cancel { get; set; }
	}

	public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);

	/// <summary>
	/// The browser's event interface (DWebBrowserEvents2), of which only NavigateError is taken.
	/// </summary>
	[ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface DWebBrowserEvents2
	{
		[DispId(271)]
		void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL, [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
	}

	/// <summary>A WebBrowser that also reports failed navigations (NavigateError).</summary>
	public class WebBrowser2 : WebBrowser
	{
		private AxHost.ConnectionPointCookie cookie;
		private WebBrowser2EventHelper helper;

		public event WebBrowserNavigateErrorEventHandler NavigateError;

		protected override void CreateSink()
		{
			base.CreateSink();
			helper = new WebBrowser2EventHelper(this);
			cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, helper, typeof(DWebBrowserEvents2));
		}

		protected override void DetachSink()
		{
			if (cookie != null)
			{
				cookie.Disconnect();
				cookie = null;
			}
			base.DetachSink();
		}

		protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
		{
			if (NavigateError != null)
				NavigateError(this, e);
		}

		private class WebBrowser2EventHelper : StandardOleMarshalObject, DWebBrowserEvents2
		{
			private readonly WebBrowser2 parent;

			public WebBrowser2EventHelper(WebBrowser2 parent)
			{
				this.parent = parent;
			}

			public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
			{
				WebBrowserNavigateErrorEventArgs e = new WebBrowserNavigateErrorEventArgs(
					url == null ? "" : url.ToString(), frame == null ? "" : frame.ToString(),
					statusCode == null ? 0 : Convert.ToInt32(statusCode), cancel);
				parent.OnNavigateError(e);
				cancel = e.Cancel;
			}
		}
	}
}

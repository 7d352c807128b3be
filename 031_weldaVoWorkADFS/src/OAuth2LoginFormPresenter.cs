/*
 * Presenter for the OAuth2 login form that adds Kerberos pass-through to the base navigation and
 * decides when the form becomes visible. StartNavigation asks for a Kerberos ticket for the target
 * host. If it gets one, it sends the ticket base64-encoded in an X-Kerberos-Token header;
 * otherwise it navigates without the header. OnDocumentCompleted finishes after a cancellation or
 * a navigation error. Otherwise it shows the form only for a main-frame page outside the ADFS
 * Windows-authentication path.
 */
using weldaVo.Utilities;
using weldaVo.Work.RestServices;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Principal;
using DNB = DotNetBrowser;

namespace weldaVo.Work.ADFS
{
    public class OAuth2LoginFormPresenter : WLoginFormPresenterBase, IDisposable
    {
		public OAuth2LoginFormPresenter(IViewLoginForm view)
			: base(view)
		{
		}

		protected override void StartNavigation(string url)
		{
			Logger.LogMessage(string.Format("navigate to {0}", url));

			string token = GetKerberosToken(url);
			if (!string.IsNullOrWhiteSpace(token))
			{
				WebBrowser.Navigate(url, "", string.Format("X-Kerberos-Token: {0}", token));
			}
			else
			{
				WebBrowser.Navigate(url);
			}

			Logger.LogMessage("WebBrowser.Navigate returned");
		}

		/// <summary>
		/// Returns null on any failure, including an unparsable URL, a null provider or a token
		/// that is not a Kerberos requestor token. The caller then falls back to a plain
		/// navigation. The service name is IMDMSSVC/ followed by the URL's host.
		/// </summary>
		protected string GetKerberosToken(string url)
		{
			string result = null;

			try
			{
				Uri requestUri = new Uri(url);
				string host = requestUri.DnsSafeHost;

				var tokenProvider = IWorkKerberosSecurityTokenProvider.CreateInstance(
					string.Format("IMDMSSVC/{0}", host),
					TokenImpersonationLevel.Identification,
					CredentialCache.DefaultNetworkCredentials
				  );
				if (tokenProvider != null)
				{
					KerberosRequestorSecurityToken token = tokenProvider.GetToken(TimeSpan.FromMinutes(1)) as KerberosRequestorSecurityToken;
					if (token != null)
					{
						result = Convert.ToBase64String(token.GetRequest());
						Logger.LogMessage(string.Format("got kerberos token for host {0}, length: {1}", host, result.Length));
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogMessage("failed to get kerberos token: " + e.Message);
			}

			return result;
		}

		protected override void OnDocumentCompleted(object sender, DNB.Events.FinishLoadingEventArgs e)
		{
			if (AuthCancelled || NavErrorOccurred)
			{
				OnFinish();
			}
			else if (!e.IsMainFrame)
			{
				Logger.LogMessage("ignore non mainframe");
			}
			else if (e.ValidatedURL.IndexOf("/adfs/ls/wia", 0, StringComparison.InvariantCultureIgnoreCase) > -1)
			{
				// The /adfs/ls/wia match ignores case. Such pages leave the form hidden while the
				// page is handled without user input.
				Logger.LogMessage("ignore wia login page");
			}
			else 
			{
				ShowFormView();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			IWorkGC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeWebBrowser();
			}
		}
	}
}

/*
 * COM-visible authenticator that turns a web extension's request URL into a redirect URL, using
 * the user's stored refresh token for that origin. Callers set AppCookie, ClientProcId and
 * RequestUrl before calling Execute. Execute rejects a busy instance or a non-matching cookie,
 * resolves the calling process's name, then sends an authorize request and returns its redirect.
 * Failures are reported through LastError and LastErrorCode, with a null or empty return.
 */
using weldaVo.Utilities;
using weldaVo.Work.RestServices;
using System;
using System.Runtime.InteropServices;

namespace weldaVo.Work.ADFS
{
	[ComVisible(true)]
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	[GuidAttribute("9A12C990-9D6F-48CB-9873-85070C9A94E7")]
	[ProgIdAttribute("iwADFS.WebExtensionAuthenticator")]
	public sealed class WebExtensionAuthenticator : IWebExtensionAuthenticator
	{
		private string _requestUrl = string.Empty;

		public WebExtensionAuthenticator()
		{
			IsBusy = false;
		}

		public string AppCookie { private get; set; }
		public long ClientProcId { private get; set; }

		private string ClientProcName { get; set; }

		public string RequestUrl { 
			get 
			{ 
				return _requestUrl; 
			} 
			set 
			{
				// remove trailing slashes
				if(Uri.IsWellFormedUriString(value, UriKind.Absolute))
				{
					_requestUrl = value.TrimEnd(new char[] { '/' }).ToLowerInvariant();
				}
			}
		}

		/// <summary>
		/// A call made while busy fails with Invalid_Input and returns null.
		/// </summary>
		public bool IsBusy { get; private set; }
		
		public string LastError { get; private set; }
		public long LastErrorCode { get; private set; }
		public string PublicKey { private get; set; }

		public string Execute()
		{
			if(IsBusy)
			{
				LastErrorCode = (long)ApiReturnCode.Invalid_Input;
				Logger.LogMessage("authenticator is busy");
				return null;
			}
			// The caller's cookie must equal what MiscUtility.RestoreString produces from the
			// fixed argument.
			if(AppCookie != MiscUtility.RestoreString("CAC805DAF7F41F09D2A4FC4AEDB088B8"))
			{
				LastErrorCode = (long)ApiReturnCode.Invalid_Input;
				Logger.LogMessage("caller is not supported");
				return null;
			}

			ResetReturnValues();

			string redir = "";
			try
			{
				IsBusy = true;

				// get client process name
				ClientProcName = IWorkProcess.GetProcessById((int)ClientProcId)?.ProcessName;
				// A process ID that resolves to no named process rejects the call.
				if (string.IsNullOrEmpty(ClientProcName))
				{
					LastErrorCode = (long)ApiReturnCode.Invalid_Input;
					Logger.LogMessage("cannot identify caller process");
					IsBusy = false;
					return null;
				}

				Logger.LogMessage(string.Format("[{0}] web extension auth request from proc {1} <{2}>", IWorkProcess.GetCurrentProcess().Id, ClientProcName, ClientProcId));

				string domain = null;
				Uri uri = new Uri(_requestUrl);
				domain = uri.Scheme + "://" + uri.Authority;

				RefreshToken token = new RefreshToken(domain);
				WHttpWebExtensionAuthorizeRequest req = new WHttpWebExtensionAuthorizeRequest();
				req.Domain = new Uri(domain).Host;
				string dummy = string.Empty;
				req.AuthToken = token.Token;
				req.Execute(_requestUrl, ref dummy);
				redir = req.RedirectUrl;
			}
			catch(Exception e)
			{
				Logger.LogMessage(string.Format("Unexpected error encounted, {0} - {1}", e.Message, e.StackTrace));
				LastErrorCode = (long)ApiReturnCode.Invalid_Input;
				LastError = e.Message;
			}
			finally
			{
				IsBusy = false;
			}
			return redir;
		}

		private void ResetReturnValues()
		{
			LastErrorCode = 0;
			LastError = string.Empty;
		}
	}
}

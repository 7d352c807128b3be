/*
 * Login agent that gets a refresh token by running the OAuth2 authorization-code flow through the
 * login dialog. GetRefreshToken starts a listener on a WOauth2 instance, shows the dialog at its
 * authorization URL and exchanges the captured code for a refresh token. The dialog closes itself
 * when the WOauth2 instance raises AuthComplete. GetAppToken trades the stored refresh token for
 * an application access token and reports whether the server rejected it as revoked.
 */
using weldaVo.Utilities;
using weldaVo.Work.RestServices;
using System;
using System.Net;

namespace weldaVo.Work.ADFS
{
	internal class WOAuth2LoginAgent : WLoginAgentBase, IWRegisteredAgent
	{
		protected string RegisteredClientID { get; set; }
		protected string RegisteredExtensionID { get; set; }

		protected IOAuth2LoginForm LoginForm { get; set; }

		/// <summary>
		/// Both WOauth2.CreateInstance and ApplicationOauthLogin receive this ID, so a null or
		/// empty one throws.
		/// </summary>
		internal WOAuth2LoginAgent(string clientID, string extensionID)
		{
			if (string.IsNullOrEmpty(clientID))
			{
				throw new ArgumentNullException("clientID");
			}

			_loginType = CommonLoginTypes.OAuth2;
			RegisteredClientID = clientID;
			RegisteredExtensionID = extensionID;
		}

		/// <summary>
		/// Only the extension ID can change, and only for the client already registered; calls for
		/// other clients are ignored.
		/// </summary>
		public void UpdateRegisteredIDs(string client, string extension)
		{
			if (client == RegisteredClientID)
			{
				RegisteredExtensionID = extension;
			}
		}

		internal override void UpdateReusedAgent(params object[] agentParams)
		{
			if (agentParams == null || agentParams.Length != 2 || (string)agentParams[0] != RegisteredClientID)
			{
				return;
			}

			RegisteredExtensionID = (string)agentParams[1];
		}

		protected override bool GetRefreshToken(RefreshToken rtoken)
		{
			bool success = false;
			IWOauth2 oauth = null;

			try
			{
				// A silent login never shows the dialog, so it fails at once with code 2.
				if (SilentLogin)
				{
					LastErrorCode = 2;
					return false;
				}

				oauth = WOauth2.CreateInstance(RegisteredClientID);
				// The listener starts before the dialog is shown and is stopped in finally on
				// every exit path. The email passed here may be null or empty.
				oauth.StartListener(GetUserEmail(rtoken));
				GetOauthCode(oauth);

				// An empty code with LoginCancelled set means the user closed the dialog. That
				// path returns false and leaves LastErrorCode unchanged.
				if (!string.IsNullOrEmpty(oauth.Code))
				{
					success = rtoken.FromOauthCode(oauth);
					if (!success)
					{
						LastErrorCode = rtoken.LastReturnCode;
						LastError = rtoken.LastRequestResponse;
						Logger.LogMessage(string.Format("agent failed to get {0}, host: {1}", "refresh token", HostUri));
					}
				}
				else if (LoginCancelled)
				{
					Logger.LogMessage("user cancelled login dialog");
				}
				else
				{
					LastErrorCode = 1;
					LastError = oauth.LastError;
					Logger.LogMessage("failed to get Oauth code");
				}
			}
			catch (Exception e)
			{
				Logger.LogMessage(string.Format("error: {0}", e.Message));
				LastErrorCode = 1;
				LastError = e.Message;
			}
			finally
			{
				if (oauth != null)
				{
					oauth.StopListener();
				}
			}

			return success;
		}

		/// <summary>
		/// Falls back from the token's email to the last email used for this host, then to the
		/// current user's principal. An exception during these fallbacks is only logged, so the
		/// result may stay null or empty.
		/// </summary>
		protected string GetUserEmail(RefreshToken rtoken)
		{
			string email = rtoken.UserEmail;
			if (string.IsNullOrEmpty(email))
			{
				try
				{
					email = WLoginOptions.GetLastLoginUserEmail(new Uri(rtoken.HostUrl).DnsSafeHost);
					if (string.IsNullOrEmpty(email))
					{
						email = IWorkUserPrincipal.Current().EmailAddress;
					}
				}
				catch (Exception e)
				{
					Logger.Debug(string.Format("Failed to get user email address, error: {0}", e.Message));
				}
			}

			return email;
		}

		/// <summary>
		/// A non-OK response returns an empty string, and 401, 400 or 407 also set revoked. On
		/// success the expiry is now plus ExpiresIn seconds (3600 gives one hour ahead), and the
		/// returned refresh token is passed to rtoken.UpdateToken.
		/// </summary>
		internal override string GetAppToken(string appName, out DateTime tokenExpiry, out bool revoked)
		{
			tokenExpiry = DateTime.MinValue;
			revoked = false;

			RefreshToken rtoken = new RefreshToken(HostUri);
			WRestLogin.JsonOauthAccessTokenOutput output;
			int returnCode = WRestLogin.ApplicationOauthLogin(HostUri, RegisteredClientID, RegisteredExtensionID, rtoken.Token, out output);
			if (returnCode != (int)HttpStatusCode.OK)
			{
				LastErrorCode = returnCode;
				LastError = WRestLogin.LastError;
				if (returnCode == (int)HttpStatusCode.Unauthorized ||
					returnCode == (int)HttpStatusCode.BadRequest ||
					returnCode == (int)HttpStatusCode.ProxyAuthenticationRequired)
				{
					Logger.LogMessage(string.Format("refresh token revoked (return code: {0})", returnCode));
					revoked = true;
					return string.Empty;
				}

				return string.Empty;
			}

			tokenExpiry = IWorkDateTime.Now().AddSeconds(output.ExpiresIn);
			rtoken.UpdateToken(output.RefreshToken);
			Logger.LogMessage(string.Format("app: {0}, token length: {1}, expiry: {2}", appName, output.AccessToken.Length, tokenExpiry));

			return output.AccessToken;
		}

		protected void GetOauthCode(IWOauth2 oauth)
		{
			// UserClosed is reset before the dialog is shown, so LoginCancelled reflects only this
			// dialog.
			LoginForm = OAuth2LoginForm.CreateInstance();
			LoginForm.LoginUrl = oauth.GetAuthorizationUrl(HostUri);
			LoginForm.UserClosed = false;
			oauth.AuthComplete += Oauth_AuthComplete;

			using (IfWLoginMonitor monitor = WLoginMonitor.CreateInstance())
			{
				monitor.Start();
				// Blocks until the dialog closes, either by the user or through
				// Oauth_AuthComplete. The monitor runs only for that span.
				LoginForm.ShowDialog();
				monitor.Stop();
			}

			LoginCancelled = LoginForm.UserClosed;
			(LoginForm as IDisposable).Dispose();
			LoginForm = null;
		}

		/// <summary>
		/// CloseDialog marshals to the form's thread itself, so this handler can be raised from any
		/// thread.
		/// </summary>
		private void Oauth_AuthComplete(object sender, EventArgs e)
		{
			if (LoginForm != null)
			{
				LoginForm.CloseDialog();
			}
		}

		internal override void LogoutApp(string appToken)
		{
			int returnCode = WRestLogin.ApplicationOauthLogout(HostUri, appToken);
			// Only the first 8 characters of the token are logged, and a token of 8 characters or
			// fewer is logged as an empty string.
			Logger.LogMessage(string.Format("application logout from {0}, token: {1}, return code: {2}", HostUri, appToken.Length > 8 ? appToken.Substring(0, 8) + "-..." : "", returnCode));
		}
	}
}

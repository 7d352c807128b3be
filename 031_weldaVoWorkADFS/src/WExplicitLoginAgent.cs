/*
 * Obtains a refresh token for explicit user-name-and-password login. It first tries a credential
 * saved in the Windows credential store. Failing that, and unless the login is silent, it prompts
 * through either a web login form or a native credentials dialog. A login monitor runs while the
 * prompt is up. Credentials the user enters and that succeed can be written back to the store,
 * with the password encrypted under a PBKDF2-derived key and base64-encoded. The credential
 * overload tries virtual or network login depending on the user name's form and records the kind
 * that succeeded in _loginType.
 */
using log4net;
using log4net.Repository.Hierarchy;
using weldaVo.Utilities;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
	/// <summary>
	/// explicit login agent
	/// </summary>
	internal class WExplicitLoginAgent : WLoginAgentBase
	{
		internal WExplicitLoginAgent()
			: base()
		{
			// Starts as Explicit; the credential overload below overwrites it with Virtual or
			// Network once a token is obtained.
			_loginType = CommonLoginTypes.Explicit;
		}

		/// <summary>
		/// get refresh_token
		/// </summary>
		/// <param name="rtoken">refresh token</param>
		/// <returns></returns>
		/// <see cref="https://docs.microsoft.com/en-gb/windows/desktop/Secauthn/using-explicit-credentials-for-logon"/>
		protected override bool GetRefreshToken(RefreshToken rtoken)
		{
			bool bRetVal = false;
			string user;
			string password;

			// A stored credential that no longer works does not end the attempt; control falls
			// through to the silent check and the prompts.
			if (LoadCredential(out user, out password))
			{
				Logger.Debug(string.Format("login using cached user credential, user: {0}, password length: {1}", user, password.Length));
				if (GetRefreshToken(rtoken, user, password))
				{
					return true;
				}
			}

			// A silent login may show no UI, so without a working stored credential it fails here
			// with LastErrorCode 2.
			if (SilentLogin)
			{
				LastErrorCode = 2;
				return false;
			}

			// Started before any prompt is shown and stopped and disposed after both prompt
			// branches, so the monitor only runs while a dialog may be open.
			IfWLoginMonitor loginMonitor = WLoginMonitor.CreateInstance();
			loginMonitor.Start();

			if (WLoginOptions.WebLoginPrompt)
			{
				// web login is enabled
				IViewExplicitLoginForm loginForm = ExplictLoginForm.CreateInstance();

				// open web login form
				loginForm.LoginUrl = HostUri.TrimEnd('/') + @"/login/network.html";
				loginForm.Timeout = (int)TimeOut;

				// The fields are cleared before showing the form, so afterwards an empty user or
				// password means nothing was submitted.
				loginForm.UserClosed = false;
				loginForm.User = string.Empty;
				loginForm.Password = string.Empty;

				// show explicit login dialog
				loginForm.ShowDialog();
				LoginCancelled = loginForm.UserClosed;

				// Both values must be non-empty to attempt a login; otherwise a user close is
				// logged as a cancel, and anything else fails with LastErrorCode 1.
				if (!string.IsNullOrEmpty(loginForm.User) && !string.IsNullOrEmpty(loginForm.Password))
				{
					// get refresh_token with user provided credential
					bRetVal = GetRefreshToken(rtoken, loginForm.User, loginForm.Password);
					if (bRetVal)
					{
						// persist credential
						if (WLoginOptions.RememberLoginCredential) PersistCredential(loginForm.User, loginForm.Password);
					}
					else
					{
						// The failure details come from the token request, so callers see the
						// server's return code and response rather than a generic error.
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
					Logger.LogMessage(string.Format("agent failed to get {0}, host: {1}", "refresh token", HostUri));
				}
				(loginForm as IDisposable).Dispose();
			}
			else
			{
				// use native prompt
				using (var loginForm = WUserCredentialsForm.CreateInstance())
				{
					// Only OK submits credentials; any other dialog result is treated as a cancel,
					// with bRetVal left false.
					if (loginForm.ShowForm() == DialogResult.OK)
					{
						// get refresh_token with user provided credential
						string userId = loginForm.UserId;
						bRetVal = GetRefreshToken(rtoken, userId, loginForm.PasswordToString());
						if (bRetVal)
						{
							// persist credential
							if (WLoginOptions.RememberLoginCredential) PersistCredential(userId, loginForm.PasswordToString());
						}
						else
						{
							LastErrorCode = rtoken.LastReturnCode;
							LastError = rtoken.LastRequestResponse;
							Logger.LogMessage(string.Format("agent failed to get {0}, host: {1}", "refresh token", HostUri));
						}
					}
					else
					{
						Logger.LogMessage("user cancelled login dialog");
					}
				}
			}

			loginMonitor.Stop();
			loginMonitor.Dispose();

			return bRetVal;
		}

		/// <summary>
		/// get refresh token with credentials
		/// </summary>
		/// <param name="rtoken">refresh token</param>
		/// <param name="user">user name</param>
		/// <param name="pwd">password</param>
		/// <returns></returns>
		protected virtual bool GetRefreshToken(RefreshToken rtoken, string user, string pwd)
		{
			bool bRetVal = false;

			if (user.IndexOfAny(new char[] { '\\', '@' }) == -1)
			{
				// vanilla user name, try login as VIRTUAL user first
				if (rtoken.FromCredential(user, pwd))
				{
					_loginType = CommonLoginTypes.Virtual;
					bRetVal = true;
				}
				else if (rtoken.FromNetworkCredential(user, pwd))
				{
					// login as NETWORK user after failed as VIRTUAL user
					_loginType = CommonLoginTypes.Network;
					bRetVal = true;
				}
			}
			else if (rtoken.FromNetworkCredential(user, pwd))
			{
				// login as NETWORK user with SPN style user name
				_loginType = CommonLoginTypes.Network;
				bRetVal = true;
			}
			else if (user.Contains('@') && rtoken.FromCredential(user, pwd))
			{
				_loginType = CommonLoginTypes.Virtual;
				bRetVal = true;
			}

			return bRetVal;
		}

		/// <summary>
		/// persist credential
		/// </summary>
		/// <param name="user">user name</param>
		/// <param name="password">password</param>
		/// <returns>whether succeeded</returns>
		/// <see cref="https://docs.microsoft.com/en-gb/windows/desktop/api/wincred/nf-wincred-credwritew"/>
		/// <see cref="https://docs.microsoft.com/en-gb/windows/desktop/api/wincred/ns-wincred-_credentialw"/>
		protected bool PersistCredential(string user, string password)
		{
			// Only the base64 ciphertext is stored, so LoadCredential must decrypt with the same
			// key derivation.
			string szCipher = Encrypt(password);

			// These bytes serve only to size the blob; base64 text is ASCII, so its UTF-8 byte
			// count equals the number of ANSI characters copied to unmanaged memory below.
			byte[] byteBuffer = Encoding.UTF8.GetBytes(szCipher);

			string credTarget = string.Format("{0}{1}", "solleNix:", new Uri(HostUri).DnsSafeHost);

			NativeMethods.CREDENTIAL cred = new NativeMethods.CREDENTIAL
			{
				TargetName = credTarget,
				UserName = user,
				CredentialBlob = Marshal.StringToCoTaskMemAnsi(szCipher),
				CredentialBlobSize = byteBuffer.Length,
				Comment = string.Empty,
				Type = (uint)NativeMethods.CredentialType.Generic,
				Persist = (uint)NativeMethods.CredentialPersist.LocalMachine
			};

			return IWorkWIN32.CredWrite(ref cred, 0);
		}

		protected string Encrypt(string plainText)
		{
			string encryptedText = null;
			// The key is derived again on every call with a 128-bit length, and Decrypt uses the
			// same inputs, so the two stay symmetric.
			using (SymmetricAlgorithm algorithm = InitSymmetric(Rijndael.Create(), MiscUtility.RestoreString("ENCRYPTION_KEY_PLACEHOLDER"), 128))
			{
				byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);

				encryptedText = Convert.ToBase64String(Transform(plainBytes, algorithm.CreateEncryptor));
			}
			return encryptedText;
		}

		protected string Decrypt(string encryptedText)
		{
			string plainText = null;
			using (SymmetricAlgorithm algorithm = InitSymmetric(Rijndael.Create(), MiscUtility.RestoreString("ENCRYPTION_KEY_PLACEHOLDER"), 128))
			{
				// Input that is not valid base64 throws here; nothing in this method catches it.
				byte[] encryptedBytes = Convert.FromBase64String(encryptedText);
				byte[] plainBytes = Transform(encryptedBytes, algorithm.CreateDecryptor);

				plainText = Encoding.UTF8.GetString(plainBytes);
			}
			return plainText;
		}

		protected SymmetricAlgorithm InitSymmetric(SymmetricAlgorithm algorithm, string password, int keyBitLength)
		{
			byte[] salt = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
			using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 234))
			{
				// Key and IV come from the same deterministic byte stream in sequence; with 128
				// bits and Rijndael's default 128-bit block, the first 16 bytes form the key and
				// the next 16 the IV. Swapping the two calls would break decryption of stored
				// values.
				algorithm.Key = pbkdf2.GetBytes(keyBitLength / 8);
				algorithm.IV = pbkdf2.GetBytes(algorithm.BlockSize / 8);

				return algorithm;
			}
		}

		protected byte[] Transform(byte[] bytes, Func<ICryptoTransform> selectCryptoTransform)
		{
			using (var memStream = new System.IO.MemoryStream())
			{
				// Closing the CryptoStream at the end of this using flushes the final padded
				// block. Reading memStream before then would return truncated output; ToArray
				// still works on the closed MemoryStream.
				using (var cryptoStream = new CryptoStream(memStream, selectCryptoTransform(), CryptoStreamMode.Write))
					cryptoStream.Write(bytes, 0, bytes.Length);

				return memStream.ToArray();
			}
		}

		protected bool LoadCredential(out string user, out string password)
		{
			user = null;
			password = null;

			string credTarget = string.Format("{0}{1}", "solleNix:", new Uri(HostUri).DnsSafeHost);
			IntPtr ptr;
			// If no credential exists for the target, it returns false with both outputs null.
			if (!IWorkWIN32.CredRead(credTarget, NativeMethods.CredentialType.Generic, 0, out ptr))
			{
				Logger.LogMessage(string.Format("Can not find credential for {0}", credTarget));
				return false;
			}

			NativeMethods.CREDENTIAL cred = (NativeMethods.CREDENTIAL)Marshal.PtrToStructure(ptr, typeof(NativeMethods.CREDENTIAL));
			// An empty blob counts as no credential, and the native buffer is still freed before
			// returning.
			if (cred.CredentialBlobSize <= 0)
			{
				Logger.LogMessage(string.Format("Unable to read credential for {0}", credTarget));
				IWorkWIN32.CredFree(ptr);
				return false;
			}

			user = cred.UserName;
			// The blob is read as exactly CredentialBlobSize ANSI characters, matching how
			// PersistCredential wrote it.
			string encryptedPassword = Marshal.PtrToStringAnsi(cred.CredentialBlob, cred.CredentialBlobSize);
			password = Decrypt(encryptedPassword);

			// The strings were already copied into managed memory by the marshalling above, so
			// freeing the native buffer now is safe.
			IWorkWIN32.CredFree(ptr);
			return true;
		}
	}
}

/*
 * Holds process-wide login settings as static fields with built-in defaults. Load can override
 * them from a JSON file named iwlogin.config next to the executing assembly, for example
 * {"options":{"web_login_prompt":false}} changes only WebLoginPrompt. Three nullable options
 * (UseChromiumBrowser, OAuth2Allowed, PersistChromiumBrowserCache) are resolved lazily on first
 * read unless the config already set them. They are read from the current-user registry, then
 * local machine, then the default, and the result is cached. The class also reads and writes
 * per-host values under RegisteredServers: the last user email and a preferred login type.
 */
using weldaVo.iwObjects;
using weldaVo.Utilities;
using log4net;
using log4net.Repository.Hierarchy;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace weldaVo.Work.ADFS
{
	internal class WLoginOptions
	{
		private const string CONFIG_FILE_NAME = "iwlogin.config";

		/// <summary>
		/// These defaults remain in effect when Load is not called, the file is missing, a key is
		/// absent, or parsing fails.
		/// </summary>
		protected static bool _supressCookiePersist = false;
		protected static bool _silentWiaLogin = true;
		/// <summary>
		/// Null means the value is not yet decided; the getter fills it from the registry, while a
		/// config value set by Load skips that lookup.
		/// </summary>
		protected static bool? _useChromiumBrowser = null;
		protected static bool _webLoginPrompt = true;
		protected static bool _rememberLoginCredential = true;
		protected static int _viewCloseWaitInterval = 100;
		protected static bool _simulateLoginFailure = false;
		protected static bool? _oauth2Allowed = null;
		protected static bool? _persistChromiumBrowserCache = null;

		public static bool SupressCookiePersist
		{
			get { return _supressCookiePersist; }
		}

		public static bool SilentWiaLogin
		{
			get { return _silentWiaLogin; }
		}

		public static bool WebLoginPrompt
		{
			get { return _webLoginPrompt; }
		}

		public static bool RememberLoginCredential
		{
			get { return _rememberLoginCredential; }
		}

		public static int ViewCloseWaitInterval
		{
			get { return _viewCloseWaitInterval; }
		}

		public static bool SimulateLoginFailure
		{
			get { return _simulateLoginFailure; }
		}

		public static bool UseChromiumBrowser
		{
			get
			{
				// Resolved once and cached; a later Load that carries use_chromium_browser still
				// replaces the cached value.
				if (!_useChromiumBrowser.HasValue)
				{
					_useChromiumBrowser = GetPublishedOptionFromRegistry("EnableChromiumBrowser", true);
				}

				return _useChromiumBrowser.Value;
			}
		}

		/// <summary>
		/// Any non-zero DWORD gives true and 0 gives false. A value that is not an int throws on
		/// the cast, which is caught and logged, and the default is returned.
		/// </summary>
		private static bool GetPublishedOptionFromRegistry(string name, bool defaultValue)
		{
			bool retVal = defaultValue;
			try
			{
				object optionValue = null;
				// The same path is checked under the current user and then the local machine, so a
				// per-user value wins.
				string regPath = @"Software\weldaVo\Work\10.0\Client\Login\";
				using (var subkey = IWorkRegistry.CurrentUser().OpenSubKey(regPath, false))
				{
					optionValue = subkey?.GetValue(name);
				}
				if (optionValue == null)
				{
					using (var subkey = IWorkRegistry.LocalMachine().OpenSubKey(regPath, false))
					{
						optionValue = subkey?.GetValue(name);
					}
				}

				if (optionValue != null)
				{
					// use published configuration
					if (((int)optionValue) == 0) retVal = false;
					else retVal = true;
				}

			}
			catch (Exception e)
			{
				Logger.LogMessage("Error: " + e.Message);
			}

			return retVal;
		}

		public static void Load()
		{
			try
			{
				// load configurations
				UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
				string path = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
				string configFile = Path.Combine(path, CONFIG_FILE_NAME);

				if (!IWorkFile.Exists(configFile)) return;

				Configurations configurations = WJsonConvert.FromJsonString<Configurations>(IWorkFile.ReadAllText(configFile));
				if (configurations != null && configurations.Options != null)
				{
					// Only options present in the file override defaults; missing or null members
					// leave the current value.
					if (configurations.Options.SuppressCookiePersist.HasValue) _supressCookiePersist = configurations.Options.SuppressCookiePersist.Value;
					if (configurations.Options.SilentWiaLogin.HasValue) _silentWiaLogin = configurations.Options.SilentWiaLogin.Value;
					if (configurations.Options.UseChromiumBrowser.HasValue) _useChromiumBrowser = configurations.Options.UseChromiumBrowser;
					if (configurations.Options.WebLoginPrompt.HasValue) _webLoginPrompt = configurations.Options.WebLoginPrompt.Value;
					if (configurations.Options.RememberLoginCredential.HasValue) _rememberLoginCredential = configurations.Options.RememberLoginCredential.Value;
					if (configurations.Options.ViewCloseWaitInterval.HasValue) _viewCloseWaitInterval = configurations.Options.ViewCloseWaitInterval.Value;
					if (configurations.Options.SimulateLoginFailure.HasValue) _simulateLoginFailure = configurations.Options.SimulateLoginFailure.Value;
				}
			}
			catch (Exception e)
			{
				// Parsing happens before any assignment, so a malformed file changes no setting
				// and is only logged.
				Logger.LogMessage(string.Format("loading configurations failed, {0} - {1}", e.Message, e.StackTrace));
			}
		}

		public static string GetLastLoginUserEmail(string hostName)
		{
			string lastUserEmail = string.Empty;
			try
			{
				// hostName becomes a subkey name; an empty string is returned when the key or
				// value is missing or on error.
				string regPath = @"Software\weldaVo\Work\10.0\ADFS\RegisteredServers\" + hostName;
				using (var subkey = IWorkRegistry.CurrentUser().OpenSubKey(regPath, false))
				{
					object userValue = subkey?.GetValue("UserEmail");
					if (userValue != null)
					{
						lastUserEmail = userValue.ToString();
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogMessage(e.Message);
			}

			return lastUserEmail;
		}

		public static void PersistRefreshToken(RefreshToken rtoken)
		{
			try
			{
				// The subkey is named by the DnsSafeHost of the token's URL, so readers must pass
				// the host in that form; CreateSubKey creates it when missing.
				string regPath = @"Software\weldaVo\Work\10.0\ADFS\RegisteredServers\" + new Uri(rtoken.HostUrl).DnsSafeHost;
				using (var subkey = IWorkRegistry.CurrentUser().CreateSubKey(regPath))
				{
					if (subkey != null)
					{
						subkey.SetValue("UserEmail", rtoken.UserEmail);
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogMessage(e.Message);
			}
		}

		public static CommonLoginTypes GetPreferredLoginType(string hostName)
		{
			CommonLoginTypes preferredType = CommonLoginTypes.Undefined;
			try
			{
				string regPath = @"Software\weldaVo\Work\10.0\ADFS\RegisteredServers\" + hostName;
				using (var subkey = IWorkRegistry.CurrentUser().OpenSubKey(regPath, false))
				{
					object typeValue = subkey?.GetValue("PreferredLoginType");
					if (typeValue != null)
					{
						// A non-string value becomes null, and parsing is case-insensitive; on
						// failure TryParse sets preferredType to the enum's default value, which
						// is what is returned.
						Enum.TryParse<CommonLoginTypes>(typeValue as string, true, out preferredType);
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogMessage(e.Message);
			}

			return preferredType;
		}

		public static bool OAuth2Allowed
		{
			get
			{
				if (!_oauth2Allowed.HasValue)
				{
					_oauth2Allowed = GetPublishedOptionFromRegistry("AllowOAuth2", true);
				}

				return _oauth2Allowed.Value;
			}
		}

		public static bool PersistChromiumBrowserCache
		{
			get
			{
				if (!_persistChromiumBrowserCache.HasValue)
				{
					// Unlike the other registry-backed options, this one defaults to false.
					_persistChromiumBrowserCache = GetPublishedOptionFromRegistry("PersistChromiumBrowserCache", false);
				}

				return _persistChromiumBrowserCache.Value;
			}
		}

		[DataContract]
		public class Configurations
		{
			[DataMember(Name = "options")]
			public Options Options { set; get; }
		}

		/// <summary>
		/// Every member is nullable so that an option absent from the JSON can be told apart from
		/// one explicitly set to false or 0.
		/// </summary>
		[DataContract]
		public class Options
		{
			[DataMember(Name = "suppress_cookie_persist")]
			public bool? SuppressCookiePersist { set; get; }
			[DataMember(Name = "silent_wia_login")]
			public bool? SilentWiaLogin { set; get; }
			[DataMember(Name = "use_chromium_browser")]
			public bool? UseChromiumBrowser { set; get; }
			[DataMember(Name = "web_login_prompt")]
			public bool? WebLoginPrompt { set; get; }
			[DataMember(Name = "remember_login_credential")]
			public bool? RememberLoginCredential { set; get; }
			[DataMember(Name = "view_close_wait_interval")]
			public int? ViewCloseWaitInterval { set; get; }
			[DataMember(Name = "simulate_login_failure")]
			public bool? SimulateLoginFailure { set; get; }
		}
	}
}

/*
 * Wraps a REST client object, created by reflection, as a COM-visible server description that
 * reads and writes URL, token, login type and databases through that client. Setting Url to a
 * different address resets cached databases, login state and failure counters, derives
 * Authentication from the URL path and reinitialises the client. Reachability comes from a
 * ServerConnectionStatus whose Url and port are kept in step with the selected URL. Captions,
 * system configuration and type mapping are read from per-server JSON files and re-read only when
 * a file's write time changes. When a file is missing, a background pipe request asks for a
 * download.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using weldaVo.Utilities.WebUtility;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Globalization;

namespace weldaVo.iwObjects
{
	[Guid("9FCBF14E-06E5-45E7-97C4-512394731340")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("weldaVo.iwObjects.WWeldaVoServer")]
	public class WWeldaVoServer : WConnector, IWWeldaVoServer, IDisposable
    {
		/// <summary>
		/// Assigned only by the public constructor; ConnectionStatus, IsReachable and
		/// RecheckConnection rewrite its Url before they use it.
		/// </summary>
		private readonly ServerConnectionStatus _connectionStatus;
		private IiClientV2 _restService;
		/// <summary>
		/// Null until GetDatabases fills them; the Url setter, Clear and Dispose set both back to
		/// null.
		/// </summary>
		private string[] _dbs = null;
		private string[] _farDbs = null;
		/// <summary>
		/// 0 means "not parsed yet"; IsSelectedUrlValid sets it once, defaulting to 443, and a
		/// change of Url resets it to 0.
		/// </summary>
		private int _port = 0;
        /// <summary>
        /// Together with _failedCount this drives the 20-minute lockout in AutoLogin.
        /// </summary>
        private DateTime _lastFailedTime = DateTime.MinValue;
		/// <summary>
		/// Once LoginType has been assigned, its getter stops falling back to the first
		/// Authentication entry.
		/// </summary>
		private bool _initLoginType = false;
		/// <summary>
		/// Set after GetDatabasesWithRegion has been called, so later reads of Databases skip that
		/// call until Url changes.
		/// </summary>
		private bool _initGetDB = false;
		private long _failedCount = 0;
		/// <summary>
		/// Set when the client's AutoLogin returns 1; a new AutoLogin within 15 seconds of
		/// _lastCancelTime returns 1 without calling the client.
		/// </summary>
		private bool _isCanceled = false;
		private DateTime _lastCancelTime;
        private IWCaptionInfos _captionInfos = null;

        /// <summary>
        /// Per-server subfolder under the configure folder, formatted with Display_name; all three
        /// config files live in it.
        /// </summary>
        private const string USER_CAPTION_PATH = "user\\{0}";
        private const string CAPTION_FILE_PATH = "imCaptions.json";
        private const string CONFIGURATION_FILE_PATH = "imSysConfigs.json";
        private const string TYPE_MAPPING_FILE = "typeMapping.config";

		/// <summary>
		/// This and the other two cache fields hold the full file path for each config type once it
		/// is built, not the file contents; an empty value means the path is built again on the
		/// next use.
		/// </summary>
		private string m_captionsCache = string.Empty;
        protected IWOptionKeys _sysConfig;
        private string _sysConfigCache = null;
        private WAppTypes _appTypes = null;
        private WAppTypesEx _appTypesEx = null;
		private string m_typeMappingCache = null;
        /// <summary>
        /// Write times recorded at the last read of each config file; an unchanged time together
        /// with non-empty data skips parsing.
        /// </summary>
        private DateTime _lastSysConfigTime = DateTime.MinValue;
        private DateTime _lastCaptionConfigTime = DateTime.MinValue;
        private DateTime _lastTypeMappingTime = DateTime.MinValue;
        private string _displayName = string.Empty;
        /// <summary>
        /// Shared by all three config types, so this instance sends at most one download request
        /// per hour, whichever file is missing.
        /// </summary>
        private DateTime _lastConfigDownloadRequestTime = DateTime.MinValue;

		IWServerCompatibilityChecker _compatibilityChecker = null;

		IWRestAgency _restDataService = null;

		/// <summary>
		/// On this path _connectionStatus stays null, a case RecheckConnection checks for.
		/// </summary>
		private WWeldaVoServer() { }

		public WWeldaVoServer(string extensionID)
		{
			_connectionStatus = new ServerConnectionStatus();
			// If the reflection load fails, _restService stays null and the error is only logged;
			// later setters try again through ValidateRestService.
			CreateiClientInstance(extensionID);
		}

		/// <summary>
		/// A replaceable factory: callers that build servers through it get a WWeldaVoServer unless
		/// a different function has been assigned.
		/// </summary>
		public static Func<string, IWWeldaVoServer> Create { get; set; } = new Func<string, IWWeldaVoServer>(
				(string extensionID) => { return new WWeldaVoServer(extensionID); }
			);

		/// <summary>
		/// default server url, prefer customer set        
		/// </summary>
		public override string Url
		{
			get
			{
				return base.Url;
			}
			set
			{
				// Makes sure the client exists before any of the assignments below touch it.
				ValidateRestService();

				if (base.Url?.TrimEnd('/') != value?.TrimEnd('/'))
				{
					//clear cached databases
					_dbs = null;
					_farDbs = null;
					_restService.LoginType = IWEnumLoginType.LoginType_UnKnown;
					Authentication = null;

					_initGetDB = false;
					_port = 0;
					_failedCount = 0;
					_lastFailedTime = DateTime.MinValue;
				}

				// Clearing _displayName makes Display_name recompute from the new Url.
				base.Url = value;
				_displayName = null;

				// Runs after the reset above, so an Authentication hint taken from the URL path
				// replaces the null assigned there.
				ValidWebUrl(value);
				_connectionStatus.Url = base.Url;

				// An empty base RestUrl also clears the client's RestUrl; a non-empty one reaches
				// the client through Initialize below, and only when something differs.
				if (string.IsNullOrEmpty(base.RestUrl))
				{
					_restService.RestUrl = null;
				}

				if (string.IsNullOrEmpty(base.Url))
				{
					_restService.ServerUrl = null;
				}
				else
				{
					// Initialize is called only when either URL differs from the client's,
					// ignoring case, so assigning the same Url again does not reinitialise the
					// client.
					if (string.Compare(_restService.RestUrl, base.RestUrl, StringComparison.OrdinalIgnoreCase) != 0 ||
						string.Compare(_restService.ServerUrl, base.Url, StringComparison.OrdinalIgnoreCase) != 0)
					{
						_restService.Initialize(base.RestUrl, base.Url, null, null);
					}
				}
			}
		}

		public override object Token
		{
			get
			{
				// Reads come from the client, not from base.Token; the setter updates both.
				return _restService?.Token;
			}
			set
			{
				base.Token = value;
				ValidateRestService();
				_restService.Token = value;
			}
		}

		public override string CustomerRestEndPoint
		{
			get
			{
				return _restService?.CustomerRestEndPoint;
			}
			set
			{
				ValidateRestService();
				_restService.CustomerRestEndPoint = value;
			}
		}

		public override string RestUrl
		{
			get
			{
				return _restService?.RestUrl;
			}
			set
			{
				ValidateRestService();
				_restService.RestUrl = value;
			}
		}

		public override DateTime TokenExpiry
		{
			get
			{
				if (_restService != null)
				{
					return _restService.TokenExpires;
				}

				// With no client the expiry reads as DateTime.MinValue.
				return DateTime.MinValue;
			}
			set
			{
				base.TokenExpiry = value;
				ValidateRestService();
				_restService.TokenExpires = value;
			}
		}

		/// <summary>
		/// auth type, multiple in one version                
		/// </summary>
		public virtual IWEnumLoginType[] Authentication
		{
			// Element 0 is the type LoginType falls back to until LoginType is assigned;
			// UpdateAuthentication moves the most recent type to the front, and ValidWebUrl can
			// replace the whole array.
			get; set;
		}

		/// <summary>
		/// server name, equal hostname
		/// </summary>
		public virtual string Display_name
		{
			get
			{
				if (string.IsNullOrEmpty(Url))
				{
					return string.Empty;
				}

				// Computed lazily and cached; it also names the subfolder that
				// GetConfigurationFromCache uses for the config files.
				if (string.IsNullOrEmpty(_displayName))
				{
					_displayName = UrlUtil.GetRelativeUrl(Url, true);
				}

				return _displayName;
			}
		}
		
		/// <summary>
		/// Current Login User
		/// </summary>
		public virtual IWUser LoginUser
		{
			get
			{
				return RestService?.LoginUser;
			}
			set
			{
				ValidateRestService();
				RestService.LoginUser = value;
			}
		}

		public virtual string Domain
		{
			get
			{
				return _restService?.Domain;
			}
		}

		/// <summary>
		/// databases of server
		/// </summary>
		public virtual string[] Databases
		{
			get 
			{
				// A read can reach the server through GetDatabases, which returns without calling
				// the client once GetDatabasesWithRegion has run.
				GetDatabases();
				return _dbs;
			}
			set
			{
				// A value assigned here can be replaced on the next read when GetDatabases runs
				// and the client reports databases.
				_dbs = value;
			}
		}

		/// <summary>
		/// far databases of server
		/// </summary>
		public virtual string[] FarDatabases
		{
			get 
			{
				GetDatabases();
				return _farDbs;
			}
			set
			{
				_farDbs = value;
			}
		}

		/// <summary>
		/// check whether token or credential logon
		/// </summary>
		public virtual IWEnumConnectionMode IsConnected
		{
			get
			{
				// Without a token: Disconnect if unreachable, Canceled if the last AutoLogin was
				// canceled, otherwise NotConnected. With a token: TokenLogon only when it is
				// unexpired and the server is reachable, otherwise Disconnect.
				if (!TokenExists)
				{
					if (!IsReachable)
					{
						return IWEnumConnectionMode.WCM_Disconnect;
					}

					if (_isCanceled)
					{
						return IWEnumConnectionMode.WCM_Canceled;
					}

					return IWEnumConnectionMode.WCM_NotConnected;
				}

				if (!IsTokenExpired && IsReachable)
				{
					return IWEnumConnectionMode.WCM_TokenLogon;
				}
				return IWEnumConnectionMode.WCM_Disconnect;
			}
		}

		public virtual bool IsReachable
		{
			get
			{
				string selectedServerUrl;
				// IsSelectedUrlValid can fall back to RestUrl and strip a numeric port, so the
				// status object ends up pointing at the selected URL rather than at Url.
				if (!IsSelectedUrlValid(out selectedServerUrl))
				{
					return false;
				}

				if ((ConnectionStatus as ServerConnectionStatus).Url != selectedServerUrl)
				{
					(ConnectionStatus as ServerConnectionStatus).Url = selectedServerUrl;
				}
				return (ConnectionStatus as ServerConnectionStatus).IsServerReachable();
			}
		}

		public int LastReachableStatus
		{
			get
			{
				// Returns 0 when no usable URL exists; Connected treats only the value 1 as
				// reachable.
				if (!IsSelectedUrlValid(out var selectedServerUrl))
				{
					return 0;
				}

				if ((ConnectionStatus as ServerConnectionStatus).Url != selectedServerUrl)
				{
					(ConnectionStatus as ServerConnectionStatus).Url = selectedServerUrl;
				}
				return (ConnectionStatus as ServerConnectionStatus).LastReachableStatus;
			}
		}

		public bool Connected
		{
			get
			{
				// Unlike IsConnected, this uses the last recorded reachability and does not look
				// at token expiry.
				if (TokenExists && LastReachableStatus == 1)
				{
					return true;
				}

				return false;
			}
		}

		public bool LoginCanceled
		{
			get { return _isCanceled; }
		}

		public virtual IiClientV2 RestService
		{
			get { return _restService; }
		}
		public virtual IWRestAgency RestAgency
		{
			get
			{
				return _restDataService;
			}
		}

		public bool TokenExists
		{
			get
			{
				// Token is read from the client, so with no client this is false.
				if (Token != null && !string.IsNullOrEmpty(Token.ToString()))
				{
					return true;
				}

				return false;
			}
		}

		public virtual IWEnumLoginType LoginType
		{
			get
			{
				if (_restService == null)
				{
					return IWEnumLoginType.LoginType_UnKnown;
				}

				// Until LoginType is assigned, each read writes the first Authentication entry, or
				// Unknown for an empty list, into the client.
				if (_initLoginType)
				{
					return _restService.LoginType;
				}
				
				_restService.LoginType = GetFirstAuthentication();

				return _restService.LoginType;
			}
			set
			{
				// The flag is set even when the value is Unknown, so the getter then returns the
				// client's type rather than the Authentication fallback.
				_initLoginType = true;

				ValidateRestService();

				_restService.LoginType = value;

				// An Unknown type is stored on the client but is not added to Authentication.
				if (_restService.LoginType != IWEnumLoginType.LoginType_UnKnown)
				{
					UpdateAuthentication(value);
				}
			}
		}

		public virtual object ConnectionStatus
		{
			get 
			{
				// Each read resets the status Url to Url; IsReachable and LastReachableStatus then
				// overwrite it with the selected, port-stripped URL when the two differ.
				if (_connectionStatus.Url != Url)
				{
					_connectionStatus.Url = Url;
				}
				return _connectionStatus; 
			}
		}

		public string LoginUserID
        {
			get
            {
				return _restService?.UserID;
            }
        }

        /// <summary>
		/// captions
		/// </summary>
		public IWCaptionInfos Captions
		{
			get
			{
				// Returns null until a captions file has been read, and an emptied collection
				// after a read that produced nothing.
				GetCaptions();
				return _captionInfos;
			}
        }

        private void GetCaptions()
        {
            GetConfigurationFromCache(EnumConfigType.CONFIG_CAPTIONS, ref m_captionsCache);
        }

        /// <summary>
		/// system configurations: read from cache file, otherwise from server
		/// </summary>
		public virtual IWOptionKeys GetSysConfig()
		{
			// Calls the server only when SysConfigurations is null; an emptied collection is
			// returned as it is, and a result fetched here is not stored in _sysConfig.
			var config = SysConfigurations;
			if (config == null && RestService.GetConfigurations(out var value, out var _) == 0)
			{
				config = new WOptionKeys(value);
			}
			return config;
		}
		public virtual IWOptionKeys SysConfigurations
		{
            get
			{
				GetConfigurations();
				return _sysConfig;
			}
		}

        /// <summary>
		/// types mapping
		/// </summary>
        public IWAppTypes TypesMapping
        {
            get
            {
                GetTypeMapping();
				// Null until a type-mapping file has been parsed.
				return _appTypesEx;
            }
        }

        private void GetConfigurations()
        {
            GetConfigurationFromCache(EnumConfigType.CONFIG_SYSTGEM, ref _sysConfigCache);
        }

        private void GetTypeMapping()
        {
            GetConfigurationFromCache(EnumConfigType.CONFIG_TYPEMAPPING, ref m_typeMappingCache);
        }

		/// <param name="configType">0- captions, 1- configurations, 2- typemapping</param>
        private void GetConfigurationFromCache(EnumConfigType configType, ref string configCache)
        {
            if (string.IsNullOrEmpty(configCache))
            {
                configCache = Path.Combine(SysWorkFolder.ConfigureFolder, string.Format(USER_CAPTION_PATH, Display_name));
                if (configType == EnumConfigType.CONFIG_SYSTGEM)
                {
                    configCache = Path.Combine(configCache, CONFIGURATION_FILE_PATH);
                }
                else if(configType == EnumConfigType.CONFIG_CAPTIONS)
                {
                    configCache = Path.Combine(configCache, string.Format("{0}.{1}", CultureInfo.CurrentUICulture.LCID, CAPTION_FILE_PATH));
                }
				else if (configType == EnumConfigType.CONFIG_TYPEMAPPING)
				{
					configCache = Path.Combine(configCache, TYPE_MAPPING_FILE);
				}
			}
			// FileExists returns a FileState, so these are two separate checks. A missing file
			// asks for a download, at most once an hour. A state that is neither NotExist nor
			// Exist skips both steps and falls through to clearing the data.
			if (FileUtil.FileExists(configCache) == FileState.NotExist)
            {
				RequestConfigDownloadAsync(configType, configCache);
            }
            if (FileUtil.FileExists(configCache) == FileState.Exist)
            {
                var info = new FileInfo(configCache);
                if (configType == EnumConfigType.CONFIG_SYSTGEM)
                {
					// Skips parsing when data is already loaded and the file's write time matches
					// the one recorded at the last read.
					if (_sysConfig?.Count > 0 && info.LastWriteTime == _lastSysConfigTime)
                    {
                        return;
                    }
					// The time is recorded before parsing, but the skip above also needs non-empty
					// data, so a file whose read left nothing is parsed again on the next call.
					_lastSysConfigTime = info.LastWriteTime;
                }
                else if(configType == EnumConfigType.CONFIG_CAPTIONS)
                {
					if (_captionInfos?.Count > 0 && info.LastWriteTime == _lastCaptionConfigTime)
                    {
                        return;
                    }
					_lastCaptionConfigTime = info.LastWriteTime;
                }
				else if (configType == EnumConfigType.CONFIG_TYPEMAPPING)
				{
					if (_appTypes?.data?.Count > 0 && info.LastWriteTime == _lastTypeMappingTime)
					{
						return;
					}
					_lastTypeMappingTime = info.LastWriteTime;
				}

				try
                {
                    // Parses a temporary copy of the cache file, and the copy is deleted on each
                    // normal path out of this block.
                    var tmpFile = Path.GetTempFileName();
                    FileUtil.FileCopy(configCache, tmpFile, true);
                    using (StreamReader sr = File.OpenText(tmpFile))
                    {
                        if (sr == null)
                        {
                            FileUtil.DeleteFile(tmpFile);
							End_GetConfigCache(configType);
							return;
                        }

                        var jsonString = sr.ReadToEnd();
                        // An empty file clears the in-memory data for this config type.
                        if (string.IsNullOrEmpty(jsonString))
                        {
                            FileUtil.DeleteFile(tmpFile);

							End_GetConfigCache(configType);
							return;
                        }

                        if (configType == EnumConfigType.CONFIG_SYSTGEM)
                        {
                            // Only the properties of the "data" object are used, each stored as a
                            // name and the string form of its value; names already present are
                            // skipped. Example: {"data":{"A":"1","B":"2"}} gives A=1 and B=2. If
                            // there is no "data" token, _sysConfig keeps what it held before.
                            var jObject = (JObject)JObject.Parse(jsonString);
                            var jToken = jObject?.SelectToken("data");
                            if (jToken != null)
                            {
                                if (_sysConfig == null)
                                {
                                    _sysConfig = new WOptionKeys();
                                }
                                else
                                {
                                    _sysConfig.Clear();
                                }

                                foreach (var token in jToken)
                                {
                                    var hProp = token as JProperty;
                                    if (hProp != null && _sysConfig.ItemByName(hProp.Name) == null)
                                    {
                                        _sysConfig.Add(hProp.Name, hProp.Value.ToString());
                                    }
                                }
                            }
                        }
						else if (configType == EnumConfigType.CONFIG_CAPTIONS)
						{
							var obj = JsonConvert.DeserializeObject(jsonString, typeof(WCaptionInfoList));
							_captionInfos = new WCaptionInfos((obj as WCaptionInfoList)?.data);
						}
						else if (configType == EnumConfigType.CONFIG_TYPEMAPPING)
						{
							_appTypes = JsonConvert.DeserializeObject(jsonString, typeof(WAppTypes)) as WAppTypes;
                            // The wrapper is rebuilt with the current REST client each time the
                            // file is read again.
                            _appTypesEx = new WAppTypesEx(_appTypes, RestService);
                        }
                    }
                    FileUtil.DeleteFile(tmpFile);
                }
                catch (Exception e)
                {
                    // Errors are only logged; if earlier data is still non-empty, the checks below
                    // keep it.
                    Log.PublishException(ExceptionType.SPECIFIED_EXCEPTION, e, string.Format("read configure file: {0}", configCache));
                }
				// Returns when this type now has data; otherwise End_GetConfigCache below empties
				// the collection.
				if (configType == EnumConfigType.CONFIG_CAPTIONS)
				{
					if (_captionInfos?.Count > 0)
					{
						return;
					}
				}
				if (configType == EnumConfigType.CONFIG_SYSTGEM)
				{
					if (_sysConfig?.Count > 0)
					{
						return;
					}
				}
                if (configType == EnumConfigType.CONFIG_TYPEMAPPING && _appTypes?.data != null && _appTypes.data.Count > 0)
                {
                    return;
                }
			}
            // Reached when the file is not present, its state is unknown, or reading it left the
            // data empty.
            End_GetConfigCache(configType);
		}

		private void End_GetConfigCache(EnumConfigType configType)
		{
			// Empties the collections rather than nulling them, so once something has been loaded,
			// readers get an empty object instead of null.
			if (configType == EnumConfigType.CONFIG_SYSTGEM)
			{
				_sysConfig?.Clear();
			}
			else if (configType == EnumConfigType.CONFIG_CAPTIONS)
			{
				_captionInfos?.Clear();
			}
			else if (configType == EnumConfigType.CONFIG_TYPEMAPPING)
			{
				_appTypes?.data?.Clear();
			}
		}

		private void RequestConfigDownloadAsync(EnumConfigType configType, string configCache)
        {
			// One timestamp covers all config types. Example: a missing captions file sends a
			// request, and a type-mapping file found missing 30 minutes later sends none.
			if ((DateTime.Now - _lastConfigDownloadRequestTime).TotalMinutes < 60)
            {
                return;
            }
            // The time is stamped before the task runs, so a failed send still blocks new requests
            // for an hour.
            _lastConfigDownloadRequestTime = DateTime.Now;
            IWorkTask.Run_Async(new Action(
                    () => {
                        try
                        {
                            Log.Debug(string.Format("cached config file '{0}' does not exist, request to download from server", configCache));
                            // The request carries only the host Url and DownloadNow; configType
                            // appears only in the error log.
                            var req = new WIPCDownloadRequest { HostUrl = Url, DownloadNow = true };
                            WIPCClient<WIPCDownloadRequest>.Send("weldaVo Work download service pipe", req);
                        }
                        catch(Exception e)
                        {
                            Log.PublishException(ExceptionType.SPECIFIED_EXCEPTION, e, string.Format("request to download configuration: {0}", configType));
                        }
                    }
                )
            );
        }

		/// <summary>
		/// Database Exists
		/// </summary>
		public virtual bool DatabaseExists(string db)
		{
			Log.TraceEnter(string.Format("DatabaseExists::db: {0}", db));
			// Matching ignores case; null, empty and "offline" are never found. Reading Databases
			// can trigger GetDatabases, and the loop then walks the _dbs that this read filled.
			if (!string.IsNullOrEmpty(db) && string.Compare(db, "offline", StringComparison.OrdinalIgnoreCase) != 0)
			{
				if (Databases != null && Databases.Length > 0)
				{
					foreach (string dbName in _dbs)
					{
						if (string.Compare(dbName, db, StringComparison.OrdinalIgnoreCase) == 0)
						{
							return true;
						}
					}
				}
			}
			Log.TraceExit(string.Format("DatabaseExists::db: {0}, return false", db));
			return false;
		}

		public virtual bool IsFarDatabase(string db)
		{
			Log.TraceEnter(string.Format("IsFarDatabase::db: {0}", db));
			// Same rules as DatabaseExists, applied to the far-database list.
			if (!string.IsNullOrEmpty(db) && FarDatabases != null && string.Compare(db, "offline", StringComparison.OrdinalIgnoreCase) != 0)
			{
				if (FarDatabases != null && FarDatabases.Length > 0)
				{
					foreach (string dbName in _farDbs)
					{
						if (string.Compare(dbName, db, StringComparison.OrdinalIgnoreCase) == 0)
						{
							return true;
						}
					}
				}
			}
			Log.TraceExit(string.Format("IsFarDatabase::db: {0}, return false", db));
			return false;
		}

		public virtual void UpdateAuthentication(IWEnumLoginType loginType)
		{
			//if no type provided, no need to update
			if (loginType == IWEnumLoginType.LoginType_UnKnown)
			{
				return;
			}

			if (Authentication == null || Authentication.Length == 0)
			{
				Authentication = new IWEnumLoginType[] { loginType };
				return;
			}

			//make it first one for next
			List<IWEnumLoginType> auths = new List<IWEnumLoginType>() { loginType };
			// Puts loginType first, then the other entries in their order, dropping Unknown and
			// any repeat of loginType. Example: [SSO, UserNamePassword, Unknown] with
			// UserNamePassword gives [UserNamePassword, SSO].
			foreach (IWEnumLoginType auth in Authentication)
			{
				if (auth != loginType && auth != IWEnumLoginType.LoginType_UnKnown)
				{
					auths.Add(auth);
				}
			}
			Authentication = auths.ToArray();
		}

		/// <summary>
		/// Recheck Connection
		/// </summary>
		public virtual IWEnumConnectionMode RecheckConnection()
		{
			if (_connectionStatus == null)
			{
				return IWEnumConnectionMode.WCM_NotConnected;
			}

			// The status Url is cleared first and then set to Url without stripping a port. The
			// result is TokenLogon whenever the server is reachable, without checking the token.
			_connectionStatus.Url = null;
			if (string.IsNullOrEmpty(Url))
			{
				return IWEnumConnectionMode.WCM_NotConnected;
			}

			_connectionStatus.Url = Url;
			if (!_connectionStatus.IsServerReachable())
			{
				return IWEnumConnectionMode.WCM_Disconnect;
			}
			
			return IWEnumConnectionMode.WCM_TokenLogon;
		}

		public virtual void ForceRefreshToken()
		{
			Log.TraceEnter();

			if (_restService == null)
			{
				Log.Error("restService is null!");
				return;
			}

			_restService.RefreshToken();
			// Routing the client's new values through the setters also stores them on the base and
			// writes them back to the client.
			Token = _restService.Token;
			TokenExpiry = _restService.TokenExpires;

			Log.TraceExit();
		}

		public virtual void RefreshTokenIfExpired()
		{
			if (_restService == null)
			{
				Log.Error("restService is null!");
				return;
			}

			// Only the presence of a token and reachability gate the refresh call.
			if (TokenExists && IsReachable)
			{
				_restService.RefreshToken();
			}
		}

		public virtual int AutoLogin(out int lastErrorCode, out string lastError, bool bSilentLogin = false)
		{
			Log.TraceEnter();

			// Return values: -1 for failure or a missing client or URL; 1 for canceled, or when
			// blocked within 15 seconds of a cancel; any other value comes from the client.
			lastErrorCode = 0;
			lastError = string.Empty;

			int iRet;
			if (_restService == null)
			{
				Log.Error("Missing RestService");

				return -1;
			}

			if (string.IsNullOrEmpty(_restService.RestUrl))
			{
				Log.Error("Missing RestUrl");

				return -1;
			}

			if (string.IsNullOrEmpty(_restService.ServerUrl))
			{
				Log.Error("Missing ServerUrl");

				return -1;
			}

			//avoid call com server continuesly
			if (_failedCount > 2 &&
				(_restService.LastErrorCode != 0 ||
				_restService.LastHttpStatusCode != 200 ||
				!string.IsNullOrEmpty(_restService.LastError)))
			{
				// After more than 2 counted failures while the client still shows an error, calls
				// are refused for 20 minutes after the last failure, and then the count resets.
				// Example: the third failure at time t makes _failedCount 3, and calls before t+20
				// min return -1 with the client's error code, or its HTTP status when that code is
				// 0.
				if (DateTime.Now >= _lastFailedTime.AddMinutes(20))
				{
					_failedCount = 0;
				}
				else
				{
					lastErrorCode = _restService.LastErrorCode != 0 ? _restService.LastErrorCode : _restService.LastHttpStatusCode;
					lastError = _restService.LastError;
					Log.Error(_restService.LastError + " Attempt to login failed too many times. ");

					return -1;
				}
			}

			//cached type is username password logon, use token at first
			if (LoginType == IWEnumLoginType.LoginType_UserNamePassword)
			{
				// Assigning here marks LoginType as set, so later reads return the client's type
				// instead of the first Authentication entry.
				LoginType = IWEnumLoginType.LoginType_UnKnown;
			}

			if (_isCanceled)
            {
				if ((DateTime.Now - _lastCancelTime).TotalSeconds < 15)
				{
					//too early, wait some seconds
					return 1;
				}
			}
			
			iRet = _restService.AutoLogin(bSilentLogin);
			//assume always succeed until cancel occured again
			_isCanceled = false;
			// A cancel and a success both clear the failure count and move the client's current
			// login type to the front of Authentication.
			if (iRet != -1)
			{
				//succeed or canceled
				if (iRet == 1)
				{
					_isCanceled = true;
                    _lastCancelTime = DateTime.Now;
				}
				_failedCount = 0;
				UpdateAuthentication(_restService.LoginType);
			}
			else
			{
				// Silent failures don't count toward the lockout and leave _lastFailedTime
				// unchanged.
				if (!bSilentLogin)
				{
					_failedCount++;
					_lastFailedTime = DateTime.Now;
				}

				lastError = _restService.LastError;
				lastErrorCode = _restService.LastErrorCode;
				Log.Error(string.Format("Error: {0}: {1}", lastErrorCode, lastError));
			}

			Log.TraceExit();
			return iRet;
		}

		public virtual void Logout()
		{
			Log.TraceEnter();

			if (_restService == null)
			{
				Log.Error("Missing RestService");
				return;
			}

			if (string.IsNullOrEmpty(_restService.RestUrl))
			{
				Log.Error("Missing RestUrl");
				return;
			}

			// The client is called only when IsConnected reports TokenLogon, which needs an
			// unexpired token and a reachable server.
			if (TokenExists && IsConnected == IWEnumConnectionMode.WCM_TokenLogon)
			{
				_restService.Logout();
			}

			Log.TraceExit();
		}

		private void GetDatabases()
		{
			// Runs only with a client, before the region lookup has been done, and when the last
			// reachability status is 1. Lists held by the client are taken first.
			// GetDatabasesWithRegion is called only when the database list is empty, and only that
			// path sets _initGetDB, so non-empty client lists are read again on every access.
			if (_restService != null && !_initGetDB && LastReachableStatus == 1)
			{	
				try
				{
					// Call the REST service to get the databases
					if (Connected)
					{
                        _dbs = _restService.Databases;
                        _farDbs = _restService.FarDatabases;
						if (_dbs == null || _dbs.Length == 0)
						{
							_restService.GetDatabasesWithRegion(out var aDatabases, out var aTermDatabases, out var message);
							_initGetDB = true;

							if (aDatabases != null)
							{
								// A null out list leaves the array that was read from the client
								// above.
								_dbs = (string[])aDatabases.ToArray(typeof(string));
							}
							if (aTermDatabases != null)
							{
								_farDbs = (string[])aTermDatabases.ToArray(typeof(string));
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Exceptions are only logged and _initGetDB may still be false, so the next
					// read tries again.
					Log.PublishException(ExceptionType.SPECIFIED_EXCEPTION, ex, "GetDatabases");
				}
			}
		}

		private IWEnumLoginType GetFirstAuthentication()
		{
			if (Authentication != null && Authentication.Length > 0)
			{
				return Authentication[0];
			}

			return IWEnumLoginType.LoginType_UnKnown;
		}

		/// <summary>
		/// clear all caches and token, set url to empty
		/// </summary>
		public virtual void Clear()
		{
			Authentication = null;
			// Token and TokenExpiry go through their setters, which create the client if none
			// exists; the Url property keeps its value, and only the status and client URLs are
			// emptied.
			Token = null;
			TokenExpiry = DateTime.MinValue;
			_connectionStatus.Url = string.Empty;
			if (_restService != null)
			{				
				_restService.RestUrl = string.Empty;
				_restService.ServerUrl = string.Empty;
			}
			_dbs = null;
			_farDbs = null;
		}

		public virtual IWWeldaVoServer Clone()
		{
			// The copy gets a new client for the same extension ID and runs the full Url setter;
			// reading Databases here may query the server for this instance. The token, the expiry
			// and the far databases are not copied.
			IWWeldaVoServer server = new WWeldaVoServer(RestService.ExtensionID)
			{
				Url = Url,
				RestUrl = RestUrl,
				Databases = Databases?.Clone() as string[],
				TokenExpiry = DateTime.MinValue,
				Token = null				
			};
			if (Authentication != null)
			{
				// Assigned after the initializer, so it replaces any list that ValidWebUrl derived
				// from the copied Url.
				server.Authentication = Authentication.Clone() as IWEnumLoginType[];
			}

			//match for tokenexpiry null-reference caused by token was logouted...
			server.RestService.ServerUrl = RestService.ServerUrl; 
			return server;
		}

		public virtual WWeldaVoServer ShallowCopy()
		{
			// MemberwiseClone shares the client, the status object and the cached collections with
			// the original, so changes made through one copy are seen by the other.
			return (WWeldaVoServer)MemberwiseClone();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#region IDisposable Support
		// This code added to correctly implement the disposable pattern.
		protected virtual void Dispose(bool disposing)
		{
			Log.TraceEnter();
			if (disposing)
			{
				try
				{
					_dbs = null;
					_farDbs = null;

					// The status object is disposed, but the client reference is only dropped, not
					// disposed; any exception is swallowed.
					if (_connectionStatus != null)
					{
						_connectionStatus.Dispose();
					}
					_restService = null;
				}
				catch
				{
				}
			}
			Log.TraceExit();
		}

		private void CreateiClientInstance(string extensionID)
		{
			Log.TraceEnter();
			const string restClassId = "WeldaVo.Server.Rest.Service.iClientV2";
			const string dllId = "IMANRestClient, Culture=neutral, PublicKeyToken=601623aa95e741f5";

			try
			{
				// Passing true allows a non-public parameterless constructor. If Type.GetType
				// cannot resolve the name it returns null, and the resulting exception is caught
				// below.
				_restService = Activator.CreateInstance(Type.GetType(string.Format("{0}, {1}", restClassId, dllId)), true) as IiClientV2;
				_restService.ExtensionID = extensionID;

				// Built over the same client instance that was just created.
				_restDataService = WRestAgency.CreateInstance(_restService);
			}
			catch (Exception e)
			{
				Log.PublishException(ExceptionType.SPECIFIED_EXCEPTION, e);
			}

			Log.TraceExit(string.Format("return : {0} of {1} is created {2}.", restClassId, dllId, _restService != null ? "successful" : "failed"));
		}

		/// <summary>
		/// cal authentication by newURL
		/// </summary>
		/// <param name="newUrl"></param>
		protected void ValidWebUrl(string newUrl)
		{
			var url = newUrl;
			if (!string.IsNullOrEmpty(url))
			{
				// If no valid absolute URL comes back, Authentication is left untouched.
				url = UrlUtil.GetValidAbsoluteUrl(url);

				if (!string.IsNullOrEmpty(url))
				{
					var strParserUrlWithoutHostname = url;

					// Remove the host name
					int index = url.IndexOf('/', (Uri.UriSchemeHttps + "://").Length);
					if (index > 0)
					{
						// Get everything from the first slash on
						strParserUrlWithoutHostname = url.Substring(index + 1);
						if (!string.IsNullOrEmpty(strParserUrlWithoutHostname))
						{
							// The path decides the login type: "adfs/" gives SSO, "login/network"
							// user name and password, "login/sollenix" solleNix; other paths
							// leave Authentication unchanged.
							if (strParserUrlWithoutHostname.ToLowerInvariant().Contains("adfs/"))
							{
								Authentication = new IWEnumLoginType[] { IWEnumLoginType.LoginType_SSO };
							}
							else if (strParserUrlWithoutHostname.ToLowerInvariant().Contains("login/network"))
							{
								Authentication = new IWEnumLoginType[] { IWEnumLoginType.LoginType_UserNamePassword };
							}
							else if (strParserUrlWithoutHostname.ToLowerInvariant().Contains("login/sollenix"))
							{
								Authentication = new IWEnumLoginType[] { IWEnumLoginType.LoginType_solleNix };

							}
						}
					}
				}
			}
		}

		private void ValidateRestService()
		{
			//create the instance if it does not exist yet
			if (_restService == null)
			{
				// Passes a null extension ID, unlike the constructor.
				CreateiClientInstance(null);
			}
		}
		#endregion

		public bool HasSameUserID(IWWeldaVoServer server)
        {
			// Case-insensitive; two servers with no logged-in user (both IDs null) also count as
			// equal, because string.Compare treats two nulls as equal.
			return string.Compare(LoginUserID, server?.LoginUserID, StringComparison.OrdinalIgnoreCase) == 0;
        }

		public string AppUrl
        {
            get
            {
				return RestService.AppUrl;
            }
        }

		public string WebUrlPrefix
		{
			get
			{
				return CompatibilityChecker.WebUrlPrefix;
			}
		}

		public IWServerCompatibilityChecker CompatibilityChecker
		{
			get
			{
				// Created on first access for this server and then reused.
				return _compatibilityChecker ?? (_compatibilityChecker = WServerCompatibilityChecker.CreateInstance(this));
			}
		}

		public string CustomerID
        {
            get
            {
                return RestService.CustomerID;
            }
        }

		/// <summary>
		/// Check if  Url is valid or not, otherwise, try get valid url
		/// </summary>
		/// <param name="selectedServerUrl"></param>
		bool IsSelectedUrlValid(out string selectedServerUrl)
		{
			//simply set selted server
			selectedServerUrl = Url;
			if (string.IsNullOrEmpty(selectedServerUrl))
			{
				selectedServerUrl = RestUrl;
				if (string.IsNullOrEmpty(selectedServerUrl))
				{
					return false;
				}
				// Assigning Url runs the full setter, with its resets, before the port is parsed
				// below.
				Url = selectedServerUrl;
			}

			//update port
			if (_port == 0)
			{
				_port = 443;
				int nIndex = selectedServerUrl.LastIndexOf(":");
				if (nIndex > 0)
				{
					var s = selectedServerUrl.Substring(nIndex + 1);
					if (FileUtil.IsNumeric(s))
					{
						_port = (int)Convert.ChangeType(s, typeof(int));
						selectedServerUrl = selectedServerUrl.Substring(0, nIndex);
						(ConnectionStatus as ServerConnectionStatus).Port = _port;
					}
				}
			}

			if (!UrlUtil.IsValidURL(selectedServerUrl))
			{
				return false;
			}

			return true;
		}
	}
}

/*
 * Keeps one process-wide registry of document servers, loaded from a per-user and a roaming XML
 * configuration file, and merges two option files into one options set. Reads are lazy and driven
 * by file timestamps: AllServers, PreferredServer and Options re-check each file's last write time
 * and reparse only what changed, reusing existing server objects by URL so live connection state
 * survives a reload. The lookup methods find a server from a document, object, ID, name, URL,
 * token or database; when several servers hold the same database, they prefer one with a near
 * database and one that is connected or reachable. The Connect2DocServer methods resolve a server
 * and then run a cached connect command through SnapConnect, passing data to it in context items
 * that are added before the call and removed after it. All state lives in instance fields, and the
 * only lock guards the one-time creation of the instance.
 */
using weldaVo.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
	/// <summary>
	/// WServerMgr object - This is WorkSite Server Manager that handles all WorkSite servers for this user
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("A9DE9717-5D24-4D23-A2E7-333E120569EE")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ProgId("weldaVo.iwObjects.WServerMgr")]
	public sealed class WServerMgr : IWServerMgr
	{
		#region -- Ctors --

		/// <summary>
		/// Singleton instance, created on first access of Instance; volatile so the unlocked null
		/// check sees a fully constructed object.
		/// </summary>
		private static volatile WServerMgr _instance;
		/// <summary>
		/// Lock object used only by Instance to serialize the first creation.
		/// </summary>
		private static readonly object syncRoot = new object();

		/// <summary>
		/// Merged server list: servers parsed from the user config file followed by those from the
		/// roaming file. It is null until GetAllServers, AddUpdateServer or AppendServers fills it,
		/// and it is reset to null when the user config path changes.
		/// </summary>
		private IWWeldaVoServers _servers;
		/// <summary>
		/// Servers last parsed from the roaming config file, kept so that a change to the user file
		/// alone can re-append them without reparsing the roaming file.
		/// </summary>
		private IWWeldaVoServers _roamingServers;
		/// <summary>
		/// Current preferred server. It is filled lazily from the first entry of the merged list,
		/// from a config file's recent or credential server entry, or by the PreferredServer
		/// setter.
		/// </summary>
		private IWWeldaVoServer  _preferredServer;
		/// <summary>
		/// Cache of components built by CreateInstance, keyed by type name, so each component,
		/// including the connect command, is created once and then reused.
		/// </summary>
		private System.Collections.Hashtable _componentHash;

		/// <summary>
		/// Component ID for which CreateInstance loads a different assembly than the default
		/// commands assembly.
		/// </summary>
		private const string ICLIENT_ID      = "WeldaVo.Server.Rest.Service.iClientV2";
		private const string SNAPCOMMAND_NAME= "weldaVo.iwCommands.WSnapConnectCmd";
		/// <summary>
		/// Type name of the command that SnapConnect creates and runs to make a connection.
		/// </summary>
		private const string CONNECT_COMMAND_NAME = "weldaVo.iwCommands.WConnectCmd";

		// The configuration file (full path) used by WorkSite. Optional.
		private string _userConfigFile;

		/// <summary>
		/// Roaming server config path. It defaults to the value of SysWorkFolder.ConfigureFolder
		/// when first read, and it is the source copied into a missing user config file.
		/// </summary>
		private string _roamingConfigFile;

		// The configuration option file (full path) used by WorkSite. Optional.
		private string _optionConfigFile;
		/// <summary>
		/// Cached path of the option file found in the local application data folder; filled by
		/// GetOptionConfigureFileName and reset by the LocalOptionConfigFile setter.
		/// </summary>
		private string _optionLocalConfigFile;


		// the date time when the configure file (userConfigFile) was last update
		private DateTime _userConfigDateTime;
		/// <summary>
		/// Last write time (UTC) of the roaming config file at its last parse; DateTime.MinValue
		/// forces the next GetAllServers to reparse it.
		/// </summary>
		private DateTime _roamingConfigDateTime;

		// the date time when the option file (optionConfigFile) was last update
		private DateTime _optionConfigDateTime;
		/// <summary>
		/// Last write time (UTC) of the local option file at its last load; DateTime.MinValue means
		/// nothing is loaded and forces a load once the file exists.
		/// </summary>
		private DateTime _optionLocalConfigDateTime;

		// Keep it so we can unregister it.
		private WConfigMgr g_configMgr;

        /// <summary>
        /// Cached merge of LocalOptions and SysOptions, built only when both exist; set to null
        /// whenever either source is reloaded so that GetCombinedOptions rebuilds it.
        /// </summary>
        private IWOptions _combinedOptions;

		/// <summary>
		/// Roaming work folder used to locate the roaming option file. When it is empty, the
		/// ApplicationData-based default is computed on each call and not stored.
		/// </summary>
		private string _workDir;
		/// <summary>
		/// Local work folder for the local option file; computed from LocalApplicationData on first
		/// need and cached here until Clear.
		/// </summary>
		private string _localWorkDir;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		private WServerMgr()
		{
			
		}

		/// <summary>
		/// Get the DMS Session manager.
		/// </summary>
		public static WServerMgr Instance
		{
		// Double-checked locking: the outer check avoids taking the lock once the instance exists,
		// and the inner check stops two threads that both saw null from creating two instances.
		get 
		{
			if (_instance == null)
			{
					lock (syncRoot)
					{
						if (_instance == null)
						{
							_instance = new WServerMgr();
						}
					}
				}
			return _instance;
			}
		}


		/// <summary>
		/// Get all available servers from:
		/// 1) user configuration file, and 
		/// 2) roaming (server) configuration file
		/// </summary>
		public IWWeldaVoServers AllServers => GetAllServers();

		#region -- Public Properties --
		/// <summary>
		/// User's local config file
		/// </summary>
		public string UserConfigureFile
		{
			// Reading has side effects: it fills in a default path, creates the folder and may
			// copy the roaming file in. Any error is logged and the current value, possibly null,
			// is returned.
			get
			{
				try
				{
					if (string.IsNullOrEmpty(_userConfigFile))
					{
						string sFolder = System.IO.Path.Combine(SysWorkFolder.Root, @"Configs\user\");

						if (!System.IO.Directory.Exists(sFolder))
							System.IO.Directory.CreateDirectory(sFolder);
						_userConfigFile = System.IO.Path.Combine(sFolder, "iManWork.config");
					}
					
					// Reads ServerConfigureFile so the roaming path is known before deciding
					// whether to seed the user file from it.
					if (string.IsNullOrEmpty(_roamingConfigFile))
						_roamingConfigFile = ServerConfigureFile;
					
					// The roaming file is copied into the user file only when the user file does
					// not exist yet; an existing user file is never overwritten here.
					if (!string.IsNullOrEmpty(_userConfigFile) && !System.IO.File.Exists(_userConfigFile) &&
						!string.IsNullOrEmpty(_roamingConfigFile) && System.IO.File.Exists(_roamingConfigFile))
						System.IO.File.Copy(_roamingConfigFile, _userConfigFile);
				}
				catch (Exception ex)
				{
					Log.PublishException(ExceptionType.Error, ex, "get configure file");
				}

				return _userConfigFile;
			}
			set
			{
				// A new non-empty path that differs case-insensitively drops the cached servers,
				// the preferred server and the timestamp, so the next AllServers reparses from the
				// new file. Setting null or empty just stores that value, and the getter then
				// falls back to the default path.
				if (!string.IsNullOrEmpty(value) &&
					string.Compare(_userConfigFile, value, StringComparison.OrdinalIgnoreCase) != 0)
				{
					_userConfigFile = value;
					_servers        = null;
					_userConfigDateTime = DateTime.MinValue;
					_preferredServer	= null;
				}
				else
					_userConfigFile = value;
			}
		}

		/// <summary>
		/// Site's roaming config file
		/// </summary>
		public string ServerConfigureFile
		{
			get
			{
				try
				{
					// Only an empty path is defaulted; an explicitly set path is returned even if
					// no such file exists.
					if (string.IsNullOrEmpty(_roamingConfigFile))
						_roamingConfigFile = SysWorkFolder.ConfigureFolder;
				}
				catch (Exception ex)
				{
					Log.PublishException(ExceptionType.Error, ex, "get server configure file");
				}
				return _roamingConfigFile;
			}
			set
			{
				// Follows the same invalidation rule as the user file: a different non-empty path
				// forgets the roaming servers, their timestamp and the preferred server, so
				// GetAllServers rebuilds the merged list.
				if (!string.IsNullOrEmpty(value) &&
					string.Compare(_roamingConfigFile, value, StringComparison.OrdinalIgnoreCase) != 0)
				{
					_roamingConfigFile = value;
					_roamingServers    = null;
					_roamingConfigDateTime = DateTime.MinValue;
					_preferredServer = null;
				}
				else
					_roamingConfigFile = value;
			}
		}


		/// <summary>
		/// The local config file from WorkSite personal (LocalApplicationData) folder.
		/// </summary>
		public string LocalOptionConfigFile
		{
			// Returns the path found by GetOptionConfigureFileName for the local folder, or an
			// empty string if that lookup throws.
			get
			{
				try
				{
					return GetOptionConfigureFileName(true);
				}
				catch (Exception ex)
				{
					Log.PublishException(ExceptionType.Error, ex, "get local options configure file");
				}

				return string.Empty;
			}
            set
            {
                // Unlike the server config setters, an empty value also resets state. The cached
                // local options are cleared and dropped and the combined set is emptied, and the
                // reset timestamp makes the next Options read reparse and rebuild. Setting the
                // same path again does nothing.
                if (string.IsNullOrEmpty(value) ||
                    string.Compare(_optionLocalConfigFile, value, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    _optionLocalConfigFile = value;
                    _optionLocalConfigDateTime = DateTime.MinValue;
                    LocalOptions?.Clear();
                    LocalOptions    = null;
                    _combinedOptions?.Clear();
                }
            }
		}

		/// <summary>
		/// The server config file from WorkSite roaming (ApplicationData) folder.
		/// </summary>
		public string RoamingOptionConfigFile
		{
			get
			{
				try
				{
					return GetOptionConfigureFileName(false);
				}
				catch (Exception ex)
				{
					Log.PublishException(ExceptionType.Error, ex, "get server options configure file");
				}

				return string.Empty;
			}
			set
			{
				// Same reset rule as the local option path, applied to the roaming option file and
				// SysOptions.
				if (string.IsNullOrEmpty(value) ||
					string.Compare(_optionConfigFile, value, StringComparison.OrdinalIgnoreCase) != 0)
				{
					_optionConfigFile = value;
					_optionConfigDateTime = DateTime.MinValue;
					SysOptions?.Clear();
					SysOptions    = null;
					_combinedOptions?.Clear();
				}
			}
		}

		/// <summary>
		/// Resolves the option file for one side: local when getFromlocalAppData is true, roaming
		/// otherwise. A cached path is returned while its file still exists; otherwise the Configs
		/// folder under the work folder is searched.
		/// </summary>
		private string GetOptionConfigureFileName(bool getFromlocalAppData)
		{
			string configfile = getFromlocalAppData ? _optionLocalConfigFile : _optionConfigFile;
			if (!string.IsNullOrEmpty(configfile) &&
				FileUtil.FileExists(configfile) == 1)
				return configfile;

			string sfolder = getFromlocalAppData ? _localWorkDir : _workDir;
			// The local work folder is computed once and cached in _localWorkDir. The roaming
			// default is recomputed on every call because _workDir is not assigned here.
			if (string.IsNullOrEmpty(sfolder) && getFromlocalAppData)
				sfolder = _localWorkDir = System.IO.Path.Combine(weldaVo.Utilities.IWorkEnvironment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
								   @"weldaVo\", @"Work\");
			else if (!getFromlocalAppData && string.IsNullOrEmpty(_workDir))
				sfolder = System.IO.Path.Combine(weldaVo.Utilities.IWorkEnvironment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
								   @"weldaVo\", @"Work\");

			// If this folder does not exist, the method returns the cached path from above
			// unchanged, even when that file is no longer present.
			string configFolder = System.IO.Path.Combine(sfolder, @"Configs\");

			if (System.IO.Directory.Exists(configFolder))
			{
				// Search order, where the first existing non-empty file wins: imWorkOptions.xml,
				// then imWorkOptions, then iwOfficeAddinsConfig.xml. A zero-length file counts as
				// missing.
				configfile = string.Empty;
				string sFileName = System.IO.Path.Combine(configFolder, @"imWorkOptions.xml");
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(sFileName);
				if (fileInfo.Exists && fileInfo.Length > 0)
					configfile = sFileName;
				else
				{
					sFileName = System.IO.Path.Combine(configFolder, @"imWorkOptions");
					fileInfo  = new System.IO.FileInfo(sFileName);
					if (fileInfo.Exists && fileInfo.Length > 0)
						configfile = sFileName;
					else
					{
						sFileName = System.IO.Path.Combine(configFolder, @"iwOfficeAddinsConfig.xml");
						fileInfo  = new System.IO.FileInfo(sFileName);
						if (fileInfo.Exists && fileInfo.Length > 0)
							configfile = sFileName;
					}
				}
				
				// Only a found file updates the cache. When none is found, an empty string is
				// returned and the old cached path stays in its field.
				if (!string.IsNullOrEmpty(configfile))
				{
					if (getFromlocalAppData)
						_optionLocalConfigFile = configfile;
					else
						_optionConfigFile = configfile;
				}
			}
			return configfile;
		}

		/// <summary>
		/// Get or set preferred server
		/// </summary>
		public IWWeldaVoServer PreferredServer
		{
			// When no preferred server is set, reading triggers GetAllServers, which fills it from
			// the config files or the first listed server. The result is still null if no servers
			// are configured.
			get
			{
				if (_preferredServer == null)
					GetAllServers();

				return _preferredServer;
			}
			set
			{
				// The change event fires only when the old and new servers are both non-null with
				// non-empty URLs that differ case-insensitively. Replacing null, clearing to null,
				// or switching to a server with the same URL raises nothing.
				bool changed = true;
				if (_preferredServer == null || value == null)
					changed = false;
				else if (string.IsNullOrEmpty(_preferredServer.Url) || string.IsNullOrEmpty(value.Url))
					changed = false;
				else
					changed = string.Compare(_preferredServer.Url, value.Url, StringComparison.OrdinalIgnoreCase) != 0;
				
				_preferredServer = value;
				// The new server is also added to the merged list, unless a server with the same
				// display name is already there.
				AddUpdateServer(_preferredServer);
				if (changed && PreferredServerChanged != null)
				{
					PreferredServerChanged(this, new EventArgs());

					// After the event, a message is posted to a window located by class and title,
					// if such a window exists; PostMessage does not wait for it to be handled.
					var wnd = NativeMethods.FindWindow("NP_EMM_Notify_Class", "NP_EMM_Notification_Window");
					if (wnd != IntPtr.Zero)
      					NativeMethods.PostMessage(wnd, 1029, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}

		/// <summary>
		/// Options for current user
		/// </summary>
		public IWOptions Options => GetCombinedOptions();

		/// <summary>
		/// Options parsed from the local option file; replaced by GetOptions when that file changes
		/// and set to null when it disappears.
		/// </summary>
		public IWOptions LocalOptions { get; set; }

		public IWOptions SysOptions { get; set; }

		private IWProductInfo _lProductInfo;
		private IWProductInfo _rmProductInfo;
		/// <summary>
		/// Product information from the local option file wins; the roaming file's value is used
		/// only when the local one is null.
		/// </summary>
		public IWProductInfo ProductInfo => _lProductInfo != null ? _lProductInfo : _rmProductInfo;
		#endregion

		#region -- PUBLIC Methods --

		/// <summary>
		/// Drops all cached servers, options, components and timestamps so the next access reparses
		/// every file. The configured file paths themselves are kept.
		/// </summary>
		public void Clear()
		{
			_servers?.Clear();

			_servers = null;
			_componentHash?.Clear();
			
			_preferredServer        = null;
			_roamingServers         = null;
			_workDir                = null;
			_localWorkDir           = null;
			_userConfigDateTime     = DateTime.MinValue;
			_roamingConfigDateTime  = DateTime.MinValue;
			_optionLocalConfigDateTime = DateTime.MinValue;
			_optionConfigDateTime   = DateTime.MinValue;
			LocalOptions?.Clear();
			LocalOptions			= null;
			SysOptions?.Clear();
			SysOptions	            = null;
			_combinedOptions?.Clear();
			_combinedOptions         = null;
		}

		/// <summary>
		/// Add/update a new server
		/// </summary>
		/// <param name="newServer">Server to be added or updated</param>
		public void AddUpdateServer(IWWeldaVoServer newServer)
		{
			// A server without a URL is ignored, and when matching, list entries without a URL are
			// skipped.
			if (newServer == null || string.IsNullOrEmpty(newServer.Url))
				return;

			if (_servers == null)
				_servers = new WWeldaVoServers();

			// Matching is by display name, case-insensitive, not by URL. When a match exists, the
			// list is left as it is and the passed server is not stored.
			string nameToFind = newServer.Display_name;
			bool bFound = false;
			foreach (IWWeldaVoServer server in _servers)
			{
				if (string.IsNullOrEmpty(server.Url))
					continue;
				
				if (string.Compare(nameToFind, server.Display_name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				_servers.Add(newServer);
				// When no server is preferred yet, the first server added becomes the preferred
				// server.
				if (_preferredServer == null)
					_preferredServer = newServer;
			}
		}

		/// <summary>
		/// Append new servers to the current list
		/// </summary>
		/// <param name="newServers">new servers to be appended</param>
		/// <returns>All updated servers</returns>
		public IWWeldaVoServers AppendServers(IWWeldaVoServers newServers)
		{
			// Null or empty input returns the current list unchanged, which may itself be null.
			if (newServers == null || newServers.Count == 0)
				return _servers;

			if (_servers == null)
				_servers = new WWeldaVoServers();

			_servers.AppendWObjects(newServers);
			// A missing preferred server defaults to the first server of the list after appending.
			if (_preferredServer == null && _servers.Count > 0)
				_preferredServer = _servers.Item(0);

			return _servers;
		}

		/// <summary>
		/// Get the server for the given document
		/// </summary>
		/// <param name="wDoc"> valid IWDocument </param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServer(IWDocument wDoc)
		{
			if (wDoc == null)
				return null;

			string sServerName = wDoc.ServerName;
			string dbName = wDoc.Database;

			// When the document has no server name, both server and database are parsed from its
			// InternalID, or from its ID if that is null. A database already set on the document
			// is kept.
			if (string.IsNullOrEmpty(sServerName))
			{
				sServerName = GetServerNameByID(wDoc.InternalID ?? wDoc.ID, out string databaseName);

				dbName = string.IsNullOrEmpty(dbName) ? databaseName : dbName;
			}

			// The ambiguity flag is discarded; callers get only the chosen server.
			return InternalGetServerByDBnServerName(dbName, sServerName, out bool ambiguourMatch);
		}

		private IWWeldaVoServer InternalGetServerByDBnServerName(string dbName, string serverName, out bool ambiguourMatch)
		{
			ambiguourMatch = false;
			// The database and server name are matched against configured servers first. If
			// nothing matches but a name is known, an unlisted server object is returned with that
			// name as its Url, so the caller still gets a non-null server. For example, name
			// "alpha" with no configured match yields a new server whose Url is "alpha".
			if (!string.IsNullOrEmpty(dbName) || !string.IsNullOrEmpty(serverName))
			{
				var server = GetBestMatchedServer(dbName, serverName, out ambiguourMatch);

				if (server != null)
					return server;
			}

			if (!string.IsNullOrEmpty(serverName))
				return new WWeldaVoServer(null) {Url = serverName};

			return null;
		}

		/// <summary>
		/// Get the server for the given document
		/// </summary>
		/// <param name="wObj"> valid IWObject</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServer(IWObject wObj)
		{
			if (wObj == null)
				return null;

			// Documents go through the document overload, so their ID field, not ObjectID, is used
			// for parsing.
			if (wObj is IWDocument)
				return GetServer(wObj as IWDocument);

			string sServerName = wObj.ServerName;
			string dbName = wObj.Database;

			if (string.IsNullOrEmpty(sServerName))
			{
				// For other objects, InternalID is parsed first and ObjectID is used only when it
				// is null.
				sServerName = GetServerNameByID((wObj.InternalID ?? wObj.ObjectID), out string databaseName);

				dbName = string.IsNullOrEmpty(dbName) ? databaseName : dbName;
			}

			return InternalGetServerByDBnServerName(dbName, sServerName, out bool ambiguourMatch);
		}

		/// <summary>
		/// Returns the servers holding dbName, best candidate first. Passing matchedServers skips
		/// the scan of all servers, so only those servers are ranked.
		/// </summary>
		public IWWeldaVoServers GetServerByDatabase(string dbName, out bool ambiguousMatch, IWWeldaVoServers matchedServers = null)
		{
			Log.TraceEnter();
			ambiguousMatch = false;
			// An empty name or "offline" (any case) matches no server.
			if (string.IsNullOrEmpty(dbName) || string.Compare(dbName, "offline", StringComparison.OrdinalIgnoreCase) == 0)
			{
				Log.TraceExit();
				return null;
			}

			// Reading AllServers reloads the server list if a config file changed, before _servers
			// is inspected.
			if (AllServers == null || _servers == null || _servers.Count == 0)
			{
				Log.Warn($"no match server found, db={dbName}.");
				Log.TraceExit();
				return null;
			}

			if (matchedServers == null)
			{
				matchedServers = new WWeldaVoServers();
				foreach (IWWeldaVoServer wURL in _servers)
				{
					if (wURL.DatabaseExists(dbName))
						matchedServers.Add(wURL);
				}
			}

			// Found at most one server
			if ((matchedServers != null && matchedServers.Count <= 1))
			{
				// At most one match, including none, is returned as is with no near or far
				// ordering; an empty list is a valid result.
				Log.TraceExit();
				return matchedServers;
			}

			IWWeldaVoServers matchedCloseServers = null;
			IWWeldaVoServers matchedFarServers   = null;

			// With near checks on, servers are split by whether dbName is far for them. With
			// checks off, all matches count as near and there is no far list.
			if (ShouldCheckNearDB())
			{
				matchedCloseServers = new WWeldaVoServers();
				matchedFarServers   = new WWeldaVoServers();

				// move the preferredServer to the front of the list
				if (_preferredServer != null && _preferredServer.DatabaseExists(dbName))
				{
					// If the preferred server holds the database as near, it is returned at the
					// front followed by the whole matched list. No connections are probed, and
					// ambiguousMatch stays false.
					if (!_preferredServer.IsFarDatabase(dbName))
					{
						matchedCloseServers.Add(_preferredServer);
						matchedCloseServers.AppendWObjects(matchedServers);
						return matchedCloseServers;
					}
					
					// A preferred server that holds a far copy is placed first among the far
					// servers.
					matchedFarServers.Add(_preferredServer);
				}

				foreach (IWWeldaVoServer matchedServer in matchedServers)
				{
					// The preferred server is skipped both by reference and by URL, so a different
					// object for the same URL is not classified twice.
					if (matchedServer == _preferredServer)
						continue;

					if (string.Compare(matchedServer.Url, _preferredServer?.Url, StringComparison.OrdinalIgnoreCase) == 0)
						continue;

					if (!matchedServer.IsFarDatabase(dbName))
						matchedCloseServers.Add(matchedServer);
					else
						matchedFarServers.Add(matchedServer);
				}
			}

			// Without near checks, every match is treated as near.
			matchedCloseServers = matchedCloseServers ?? matchedServers;
			// The connected or reachable candidates come first, followed by all near servers and
			// then all far servers, so the first item of the result is the best choice.
			var wserver = BestMatchedServers(matchedCloseServers, matchedFarServers, out ambiguousMatch);

			if (matchedCloseServers != null && matchedCloseServers.Count > 0)
				wserver.AppendWObjects(matchedCloseServers);

			if (matchedFarServers   != null && matchedFarServers.Count   > 0)
				wserver.AppendWObjects(matchedFarServers);

			return wserver;
		}

		/// <summary>
		/// Picks the best candidates from the near and far lists. One near and zero far returns the
		/// near list, and zero near and one far returns the far list; in both cases ambiguousMatch
		/// stays false. Any other mix sets ambiguousMatch and probes connectivity.
		/// </summary>
		private IWWeldaVoServers BestMatchedServers(IWWeldaVoServers matchedNearServers, IWWeldaVoServers matchedFarServers, out bool ambiguousMatch)
		{
			ambiguousMatch = false;
			Log.TraceEnter();

			// Null is returned only when both lists exist and are empty; a null list is never
			// treated as empty here.
			bool noServerInfo = (matchedNearServers != null && matchedNearServers.Count == 0)
			                    && (matchedFarServers != null && matchedFarServers.Count == 0);

			if (noServerInfo)
			{
				Log.Warn("Missing both near and far server info. ");
				return null;
			}

			if ((matchedNearServers != null && matchedNearServers.Count == 1) &&
				(matchedFarServers != null && matchedFarServers.Count == 0))
			{
				Log.Debug($"found the best match via database, the only server with near database, result: {matchedNearServers.Item(0).Display_name}");
				Log.TraceExit();
				return matchedNearServers;
			}

			if ((matchedNearServers != null && matchedNearServers.Count == 0) &&
				(matchedFarServers != null && matchedFarServers.Count == 1))
			{
				Log.Debug($"found the best match via database, the only server with far database, result: {matchedFarServers.Item(0).Display_name}");
				Log.TraceExit();
				return matchedFarServers;
			}

			// find the first matched
			ambiguousMatch = true;
			// Filled by GetCanConnectedServer with at most one connected server per probe pass,
			// plus the reachable servers seen before it.
			IWWeldaVoServers matchedConnectedServers  = new WWeldaVoServers();
            IWWeldaVoServers maybeReachableServers = new WWeldaVoServers();

			GetCanConnectedServer(matchedNearServers, ref matchedConnectedServers, ref maybeReachableServers);

			// Records whether the near servers produced a candidate; used only to label the log
			// message.
			bool findNearServers = matchedConnectedServers.Count > 0 || maybeReachableServers.Count > 0;
			// Far servers are probed only when no near server is connected or reachable. Example:
			// near A has unknown status and the preferred server is not reachable, and far B is
			// connected, so the result is B.
			if (matchedConnectedServers.Count == 0 && maybeReachableServers.Count == 0 &&
				matchedFarServers != null && matchedFarServers.Count > 0)
			{
                Log.Debug("none of the near servers is connected or reachable, will check matched far servers' connection status");
				GetCanConnectedServer(matchedFarServers, ref matchedConnectedServers, ref maybeReachableServers);
			}

            var logMsg = matchedConnectedServers.Count > 0
                            ? string.Format("Return the connected {0} servers,  result: {1}", findNearServers? "near" : "far", matchedConnectedServers.Item(0).Display_name)
                :maybeReachableServers.Count > 0 
                            ? string.Format("Return the maybe reachable {0} servers,  result: {1}", findNearServers? "near" : "far", maybeReachableServers.Item(0).Display_name) 
                            :null;
			if (logMsg != null)
                Log.Debug(logMsg);
			Log.TraceExit();

			// A connected server wins over reachable ones. The result is an empty list when
			// nothing is connected or reachable.
			return matchedConnectedServers.Count > 0 ? matchedConnectedServers : maybeReachableServers;
		}

		/// <summary>
		/// Appends candidates from matchedServers to the two output lists, creating them if null.
		/// With getFirstMatchedConnectServerOnly, the default, it stops at the first connected
		/// server, and later servers are never examined.
		/// </summary>
		private void GetCanConnectedServer(IWWeldaVoServers matchedServers, ref IWWeldaVoServers matchedConnectedServers,
														   ref IWWeldaVoServers maybeReachableServers, bool getFirstMatchedConnectServerOnly = true)
		{
			if (matchedServers != null)
			{
				if (matchedConnectedServers == null)
					matchedConnectedServers = new WWeldaVoServers();
				
				if (maybeReachableServers == null)
					maybeReachableServers = new WWeldaVoServers();

				foreach (IWWeldaVoServer matchCloseServer in matchedServers)
				{
                    // MaybeReachable returns true for both connected and reachable servers; the
                    // connected flag decides which list gets the server.
                    if (MaybeReachable(matchCloseServer, out var connectedServer, out var maybeReachable) && connectedServer)
                    {
                        matchedConnectedServers.Add(matchCloseServer);
                        if (getFirstMatchedConnectServerOnly)
                            return;
                    }
                    else if (maybeReachable)
                        maybeReachableServers.Add(matchCloseServer);
				}
            }
		}

		/// <summary>
		/// Reads the "imPreferConnectNearDB" value of the "common" option. Near/far ordering is on
		/// unless the value is N or false (any case) or exactly 0; a missing option or value leaves
		/// it on.
		/// </summary>
		private bool ShouldCheckNearDB()
		{
			string shouldCheckNearDB = "Y";
			// Reading Options re-checks both option files and may reparse them.
			if (Options != null)
			{
				IWOptionKeys items;
				IWOption op = Options.ItemByName("common");
				if (op != null)
				{
					items = op.OptionNameValueCollection;
					if (items != null && items.Count > 0)
					{
						IWContextItem item = null;
						item = items.ItemByName("imPreferConnectNearDB");
						if (item != null)
						{
							// A non-string value is compared through its ToString form; for
							// example, a boolean false becomes "False" and turns the check off.
							shouldCheckNearDB = item.Object as string;
							if (shouldCheckNearDB == null)
								shouldCheckNearDB = item.Object.ToString();
						}
					}
				}
			}

			if (string.Compare(shouldCheckNearDB, "N", StringComparison.OrdinalIgnoreCase) == 0 ||
				string.Compare(shouldCheckNearDB, "false", StringComparison.OrdinalIgnoreCase) == 0 ||
				string.CompareOrdinal(shouldCheckNearDB, "0") == 0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Get server by server's ID (ex: xxx-AM02:DOCUMENTSxxxxxx:x)
		/// </summary>
		/// <param name="id">The given WorkSite object's ID</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServerByID(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				string sServerName = this.GetServerNameByID(id, out string databaseName);

				// An ID without a database, or with the database "offline", returns null even when
				// a server name was parsed.
				if (string.IsNullOrEmpty(databaseName) || string.Compare(databaseName, "offline", StringComparison.OrdinalIgnoreCase) == 0)
					return null;

				var server = GetBestMatchedServer(databaseName, sServerName, out bool ambiguousMatch);

				// If no server matches by database, the server name alone is tried against
				// configured display names.
				if (server == null)
					server = GetServerByServerName(sServerName);

				return server;
			}

			return null;
		}

		/// <summary>
		/// Get server by given knownObjects, IWDocument, ID, or ArrayString that contains IID.
		/// </summary>
		/// <param name="docObjects">Given objects</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServerByKnownObjects(object docObjects)
		{
			// Only the first element of a list decides, and strings are treated as object IDs.
			// IWObjects is tested before IWDocument, and a document answers with its own Server
			// property without any lookup.
			if (docObjects is ArrayList wObjects && wObjects.Count > 0)
			{
				if (wObjects[0] is IWObject)
					return GetServer(wObjects[0] as IWObject);
				else if (wObjects[0] is String)
					return GetServerByID(wObjects[0] as string);
			}
			else if (docObjects is IWObjects objs && objs.Count > 0)
				return GetServer(objs.Item(0));
			else if (docObjects is IWDocument wDoc)
				return wDoc.Server;
			else if (docObjects is IWObject wObj)
				return GetServer(wObj);

			return null;
		}

		/// <summary>
		/// Get a server by server's name (ex: xxx-DM100SC05)
		/// </summary>
		/// <param name="name">Server name</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServerByServerName(string name)
		{
			// The first configured server whose display name matches wins, in list order, with
			// user-file servers before roaming ones.
			if (!string.IsNullOrEmpty(name) && AllServers != null)
			{
				if (_servers?.Count > 0)
				{
					foreach (IWWeldaVoServer server in _servers)
					{
                        if (IsMatchedServerName(server.Display_name, name))
                            return server;
					}
				}
			}
			return null;
		}

        /// <summary>
        /// True for a case-insensitive exact match, or when an input without a dot equals the
        /// display name's part before its first dot. Example: "alpha" matches "Alpha.beta", but
        /// "alpha.gamma" matches only "alpha.gamma". inputName must not be null once the exact
        /// comparison fails.
        /// </summary>
        private bool IsMatchedServerName(string serverDisplayName, string inputName)
        {
            if (string.IsNullOrEmpty(serverDisplayName))
                return false;

            if (string.Compare(serverDisplayName, inputName, StringComparison.OrdinalIgnoreCase) == 0)
                return true;

            if (inputName.IndexOf('.') < 0)
            {
				var ind = serverDisplayName.IndexOf('.');
				// ind > 0 skips display names that start with a dot, which would give an empty
				// prefix.
				if (ind > 0 && string.Compare(inputName, serverDisplayName.Substring(0, ind), StringComparison.OrdinalIgnoreCase) == 0)
					return true;
            }

            return false;
		}

		/// <summary>
		/// Get a server by database and server's name, return same server if both database and name don't match
		/// </summary>
		/// <param name="dbName">given database</param>
		/// <param name="serverName">given server</param>
		/// <param name="ambiguousMatch">if more than one matching found</param>
		/// <returns></returns>
		public IWWeldaVoServer GetBestMatchedServer(string dbName, string serverName, out bool ambiguousMatch)
		{
			Log.TraceEnter();
			ambiguousMatch = false;
			IWWeldaVoServer server;
			// An empty or "offline" database falls back to matching the server name only, and
			// ambiguousMatch stays false.
			if (string.IsNullOrEmpty(dbName) || string.Compare(dbName, "offline", StringComparison.OrdinalIgnoreCase) == 0)
			{
				server = GetServerByServerName(serverName);

				Log.Debug("match via server name only - result: " + server?.Display_name);
				Log.TraceExit();
				return server;
			}

			if (AllServers == null || _servers == null || _servers.Count == 0)
			{
				Log.Warn("no server available");
				Log.TraceExit();
				return null;
			}

			// Return matched server
			IWWeldaVoServers anomynousServers = new WWeldaVoServers();
			// The candidates are all configured servers that list dbName, whatever their names.
			foreach (IWWeldaVoServer wURL in _servers)
			{
				if (wURL.DatabaseExists(dbName))
					anomynousServers.Add(wURL);
			}

			if (anomynousServers != null && anomynousServers.Count > 0)
			{
				// A single holder of the database is returned even if its name differs from
				// serverName; the mismatch is reported through ambiguousMatch.
				if (anomynousServers.Count == 1)
				{
					server = anomynousServers.Item(0);
					if (!string.IsNullOrEmpty(serverName) && !IsMatchedServerName(server.Display_name, serverName))
					{
						ambiguousMatch = true;
					}
					
					Log.Debug($"found single match via database name only - {server.Display_name}, server name mismatch: {ambiguousMatch}");
					Log.TraceExit();
					return server;
				}
			}
			else
			{
				Log.Warn($"no match found, input: db={dbName}, server={serverName}");
				Log.TraceExit();
				return null;
			}

			// With several holders and no name, GetServerByDatabase ranks the candidates already
			// found and the first is taken; its ambiguity flag is passed through.
			if (string.IsNullOrEmpty(serverName))
			{
				var matchedServers = GetServerByDatabase(dbName, out ambiguousMatch, anomynousServers);
				if (matchedServers == null || matchedServers.Count == 0)
				{
					Log.TraceExit("Can't find any matching server by database name.");
					return null;
				}
				server = matchedServers.Item(0);
				if (ambiguousMatch)
				{
					Log.Warn("Found more than one matched servers by database name only (ambiguous match). Returns the first item from the list - " + server.Display_name);
					Log.TraceExit();
				}
				else
				{
					Log.TraceExit("Found one matched server by database name only: " + server.Display_name);
				}

				return server;
			}

			// Holders whose name does not match and whose database is near, or all non-matching
			// holders when near checks are off.
			IWWeldaVoServers serversWithSameDB     = new WWeldaVoServers();
			// Holders whose copy of the database is far, whether or not their names match.
			IWWeldaVoServers serversFoundNearDB	   = new WWeldaVoServers();
			bool shouldCheckNearDb                 = ShouldCheckNearDB();
			foreach (IWWeldaVoServer serverToFound in anomynousServers)
			{
				// The first holder with a matching name and a near database returns at once
				// without probing; with near checks off, any matching name does.
				if (IsMatchedServerName(serverToFound.Display_name, serverName))
				{
                    if (shouldCheckNearDb && serverToFound.IsFarDatabase(dbName))
                        serversFoundNearDB.Add(serverToFound);
                    else
                    {
						Log.Debug($"found the best match via database and server name, server name matches and database is near, result: {serverToFound.Display_name}");
						Log.TraceExit();
						return serverToFound;
					}
				}
				else if (shouldCheckNearDb && serverToFound.IsFarDatabase(dbName))
					serversFoundNearDB.Add(serverToFound);
				else
					serversWithSameDB.Add(serverToFound);
			}

			// Example: holders A (near, other name) and B (far, matching name) give one near and
			// one far server, so BestMatchedServers probes A and falls back to B only if A is
			// neither connected nor reachable.
			var bestServers = BestMatchedServers(serversWithSameDB, serversFoundNearDB, out ambiguousMatch);
			if (bestServers != null && bestServers.Count > 0)
			{
				
                if (!ambiguousMatch)
                {
					Log.Debug($"found the best match via database and server name, the only server with near database, result: {bestServers.Item(0).Display_name}");
					Log.TraceExit();
				}
				return bestServers.Item(0);
			}
			
			// When no holder is connected or reachable, the first holder in list order is returned
			// anyway.
			server = anomynousServers.Item(0);
			Log.Debug($"found the best match via database and server name, the first item from the list, result: {server.Display_name}");
			Log.TraceExit();
			return server;
		}

		/// <summary>
		/// Gets the server by token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>IWWeldaVoServer.</returns>
		public IWWeldaVoServer GetServerByToken(object token)
		{
			// Servers without a display name are skipped, and a null token or one whose text is
			// empty never matches.
			if (AllServers != null && _servers.Count > 0)
			{
				// Tokens are compared by their ToString text, so token objects of different types
				// with equal text match.
				bool isNotEmpty = token != null && !string.IsNullOrEmpty(token.ToString());
				foreach (IWWeldaVoServer server in _servers)
				{
					if (string.IsNullOrEmpty(server.Display_name))
						continue;
					else if (isNotEmpty && server.Token != null && server.Token.ToString() == token.ToString())
						return server;
				}
			}

			return null;
		}

		/// <summary>
		/// Get a server by matched URL
		/// </summary>
		/// <param name="url">Given URL</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServerByUrl(string url)
		{
			// Both URLs are reduced with UrlUtil.GetRelativeUrl before a case-insensitive
			// comparison; the first equal server wins.
			if (!string.IsNullOrEmpty(url) && AllServers != null)
			{
				var relative = UrlUtil.GetRelativeUrl(url, true);
				foreach (IWWeldaVoServer server in _servers)
				{
					var wurl = UrlUtil.GetRelativeUrl(server.Url, true);

					if (!string.IsNullOrEmpty(wurl) && string.Compare(relative, wurl, StringComparison.OrdinalIgnoreCase) == 0)
						return server;
				}
			}
			return null;
		}

		/// <summary>
		/// Get a server by matched URL and the token
		/// </summary>
		/// <param name="url">Given URL</param>
		/// <param name="token">Given token</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer GetServerByUrlnToken(string url, object token)
		{
			if (!string.IsNullOrEmpty(url) && AllServers != null)
			{
				string relative = UrlUtil.GetRelativeUrl(url, true);
				// With a non-empty token, only servers whose token text equals it are considered;
				// with a null or empty token, the URL alone decides.
				bool isNotEmpty = token != null && !string.IsNullOrEmpty(token.ToString());
				foreach (IWWeldaVoServer server in _servers)
				{
					if (isNotEmpty && server.Token == null)
						continue;
					else if (isNotEmpty && server.Token.ToString() != token.ToString())
						continue;

					var rurL = UrlUtil.GetRelativeUrl(server.Url, true);
					if (!string.IsNullOrEmpty(rurL) && string.Compare(relative, rurL,
						StringComparison.OrdinalIgnoreCase) == 0)
						return server;
				}
			}

			return null;
		}

		/// <summary>
		/// Connect2DocServer -- get server for the given WorkSite document. If the WorkSite server is not yet connected,
		/// 						 it will connect to the server automatically
		/// </summary>
		/// <param name="wDoc"> valid IWDocument </param>
		/// <param name="contextItems"> contextual items used to connect to server. Valid ones are:
		/// 
		/// Key								Object
		/// -------------------------------------------
		/// weldaVo.UserConfigFile			string
		/// weldaVo.GlobalConfigFile		string
		/// weldaVo.LocalOptionConfigFile	string
		/// weldaVo.SystemOptionConfigFile	string
		/// </param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer Connect2DocServer(IWDocument wDoc, IWContextItems contextItems = null)
		{
			if (wDoc == null)
				return null;

			Log.TraceEnter();
			var iwServer = wDoc.Server;
			IWObject wObj;

			// A document that already carries a server is only connected or checked, and that
			// server is returned whether or not the connection succeeded.
			if (iwServer != null)
			{
				bool bWorked = IsServerConnected(ref iwServer, contextItems);

				Log.TraceExit($"Connect2DocServer {iwServer?.Display_name} returns {bWorked}");

				return iwServer;
			}

			string serverName;
			string databaseName;

			// When the document has both a database and an ID, resolution goes through the object
			// path.
			if (!string.IsNullOrEmpty(wDoc.Database) && !string.IsNullOrEmpty(wDoc.ID))
			{
				return Connect2DocServerByWObject(wDoc, contextItems);
			}
			else
			{
				wObj = null;
				databaseName = wDoc.Database;
				if (string.IsNullOrEmpty(databaseName))
				{
					// The database parsed from ObjectID is written back onto the document, so
					// later calls see it even if the connection fails.
					GetServerNameByID(wDoc.ObjectID, out databaseName);
					wDoc.Database = databaseName;               // update the database for the given wDoc
				}
				if (!string.IsNullOrEmpty(databaseName) && !string.IsNullOrEmpty(wDoc.ObjectID))
				{
					// The new object takes the document's ID, not its ObjectID.
					return Connect2DocServerByWObject(new WObject(databaseName, wDoc.ID), contextItems);
				}

				// The InternalID, IWL or ID text only decides whether the document has any
				// identifier. When none exists, a "DestinationObject" in the context items is used
				// instead.
				var sIID = wDoc.InternalID ?? wDoc.IWL;
				if (string.IsNullOrEmpty(sIID))
					sIID = wDoc.ID;
				if (string.IsNullOrEmpty(sIID) && contextItems != null)
				{
					object destObject = contextItems.ObjectByName("DestinationObject");
					if (destObject != null)
					{
						// The destination can be an object, which is used directly, or an ID
						// string, which is parsed.
						wObj = destObject as IWObject;
						if (wObj == null)
						{
							string sID = destObject as string;
							if (!string.IsNullOrEmpty(sID))
							{
								string sDatabaseName;

								serverName = GetServerNameByID(sID, out sDatabaseName);
								// An ID with no database part is connected by ID alone.
								if (string.IsNullOrEmpty(sDatabaseName))
								{
									Log.TraceExit();
									return Connect2DocServerByID(sID, contextItems);
								}

								wObj = new WObject(sDatabaseName, sID);
							}
						}
					}
				}
				// When no destination was found, wObj is null and the call returns null.
				iwServer = Connect2DocServerByWObject(wObj, contextItems);
			}

			Log.TraceExit();
			return iwServer;
		}

		/// <summary>
		/// Connect2DocServerByID -- Connect to the weldaVo server of the given object ID
		/// </summary>
		/// <param name="sID">given object ID</param>
		/// <param name="contextItems">(optional) IW contextItems</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer Connect2DocServerByID(string sID, IWContextItems contextItems = null)
		{
			// A null or empty ID gives a null object, which yields null without any connection
			// attempt.
			return Connect2DocServerByWObject(!string.IsNullOrEmpty(sID) ? new WObject(null, sID) : null, contextItems);
		}

		/// <summary>
		/// ConnectToDocServer -- get server for the 1st ID in the given awSelectedIDs. If the WorkSite server is not yet connected,
		/// 						 it will connect to the server automatically
		/// </summary>
		/// <param name="awSelectedIDs">array of valid WorkSite Document IDs</param>
		/// <param name="contextItems">(optional) IW contextItems</param>
		/// <returns>IWWeldaVoServer</returns>
		public IWWeldaVoServer Connect2DocServerByIDs(System.Collections.ArrayList awSelectedIDs, IWContextItems contextItems = null)
		{
			// Only the first element is used; an element that is neither an object nor a string
			// becomes a null ID and yields null.
			if (awSelectedIDs != null && awSelectedIDs.Count > 0)
			{
				if (awSelectedIDs[0] is IWObject)
				{
					return Connect2DocServerByWObject(awSelectedIDs[0] as IWObject, contextItems);
				}
				else
					return Connect2DocServerByID(awSelectedIDs[0] as string, contextItems);
			}

			return null;
		}

		/// <summary>
		/// Gets the weldaVo server by specified objects.
		/// </summary>
		/// <param name="wObjects">The w objects.</param>
		/// <param name="contextItems">The context items.</param>
		/// <returns>IWWeldaVoServer</returns>
		/// <exception cref="ArgumentNullException">wObjects</exception>
		public IWWeldaVoServer Connect2DocServerBySelectedObjects(object wObjects, IWContextItems contextItems = null)
		{
			if (wObjects == null)
				throw new ArgumentNullException("wObjects");

			// Dispatch order matters: a concrete WDocument takes the document path, then object
			// collections and ID lists are handled. Anything else is treated as a single object,
			// and a value that is none of these yields null.
			if (wObjects is WDocument wDocument)
				return Connect2DocServer(wDocument, contextItems);
			else if (wObjects is IWObjects objs)
				return Connect2DocServerByWObjects(objs, contextItems);                
			else if (wObjects is ArrayList array)
				return Connect2DocServerByIDs(array, contextItems);   
			
			return Connect2DocServerByWObject(wObjects as IWObject, contextItems);
		}

		/// <summary>
		/// Connects to document server by first w object.
		/// </summary>
		/// <param name="wObjects">The wobjects.</param>
		/// <param name="contextItems">The context items.</param>
		/// <returns>IWWeldaVoServer.</returns>
		public IWWeldaVoServer Connect2DocServerByWObjects(IWObjects wObjects, IWContextItems contextItems = null)
		{
			if (wObjects != null && wObjects.Count > 0)
			{
				// A first item that is a document goes through Connect2DocServer, so its own
				// Server and fields are used.
				if (wObjects.Item(0) is WDocument wDoc)
					return Connect2DocServer(wDoc, contextItems);

                return Connect2DocServerByWObject(wObjects.Item(0), contextItems);
            }
			return null;
		}

		/// <summary>
		/// Finds the dm server handle by document object.
		/// </summary>
		/// <param name="wObject">The w object.</param>
		/// <param name="contextItems">The context items.</param>
		/// <returns>IWWeldaVoServer.</returns>

		public IWWeldaVoServer Connect2DocServerByWObject(IWObject wObject, IWContextItems contextItems = null)
		{
			Log.TraceEnter();
			if (wObject == null)
				return null;

			// GetServer returns a server whenever a database match exists or a server name is
			// known, so the code below runs only when neither is available.
			var iwServer = GetServer(wObject);
			if (iwServer != null)
			{
				var retVal = IsServerConnected(ref iwServer, contextItems);

				Log.TraceExit(
					$"Connect2DocServerByWObject: server is {iwServer?.Display_name}, returns {retVal}");

				return iwServer;
			}

			// Both values are parsed from ObjectID, or from InternalID when it is null; a database
			// set on the object overrides the parsed one.
			string sServerName = GetServerNameByID(wObject.ObjectID ?? wObject.InternalID, out string sDatabaseName);
			if (!string.IsNullOrEmpty(wObject.Database))
				sDatabaseName = wObject.Database;
			// Without a usable database the preferred server is tried; with no preferred server
			// the call gives up with null.
			if (string.IsNullOrEmpty(sDatabaseName) || string.Compare(sDatabaseName, "offline", StringComparison.OrdinalIgnoreCase) == 0)
			{
				Log.Warn($"Connect2DocServerByWObject: Unable to retrieve db from {wObject.ObjectID ?? wObject.InternalID}");

				iwServer =_preferredServer;
				if (iwServer == null)
					return null;
			}

			// A server name passed by the caller in the context items is used when the ID has
			// none.
			if (string.IsNullOrEmpty(sServerName) && contextItems != null) 
				sServerName = contextItems.ObjectByName("weldaVo.Selected.ServerName") as string;
			
			if (contextItems == null)
				contextItems = new WContextItems();
			// The object's ID is handed to the connect command through the context items. It is
			// removed afterwards, together with any "weldaVo.DB.NotFound" entry left by retries,
			// so the caller's items come back without them.
			contextItems.Add("weldaVo.Selected.ID", wObject.ObjectID ?? wObject.InternalID);

			int iRetries = 0;
			// Starts with no retries. When a database is known here, iwServer is still null, so
			// SnapConnect runs the connect command instead of returning early.
			TrySnapConnect(ref iwServer, sServerName, sDatabaseName, contextItems, ref iRetries);
			if (contextItems != null)
				contextItems.RemoveByName("weldaVo.DB.NotFound");

			// remove the IM SELECTED ID
			if (contextItems != null)
				contextItems.RemoveByName("weldaVo.Selected.ID");

			Log.TraceExit();
			return iwServer;
		}

		private void TrySnapConnect(ref IWWeldaVoServer server, string serverName, string dbName, 
									IWContextItems contextItems, ref int iRetries)
		{
			// Retries are capped at 3 attempts. Each time a connection succeeds but the server
			// lacks the database, "weldaVo.DB.NotFound" is added and the server is cleared, so the
			// next SnapConnect runs the connect command again instead of returning the connected
			// server.
			if (iRetries < 3 && SnapConnect(serverName, ref server, contextItems) == 0)
			{
				// Note, offline doc has IID like offline://abc.doc
				// so the DB name is missing
				if (!string.IsNullOrEmpty(dbName) && string.Compare(dbName, "offline", StringComparison.OrdinalIgnoreCase) != 0 && !server.DatabaseExists(dbName))
				{
					// Connected, but no such document data. retry
					if (contextItems != null)
						contextItems.Add("weldaVo.DB.NotFound", dbName);

					// Clearing the server makes the next attempt pick a server through the command
					// instead of reusing the one without the database.
					server = null;
					// After the third failed database check the chain stops with server null. A
					// non-zero SnapConnect result also stops it, leaving server as SnapConnect set
					// it.
					iRetries++;
					TrySnapConnect(ref server, serverName, dbName, contextItems, ref iRetries);
				}
				else
					iRetries = 0;
			}
		}

		/// <summary>
		/// SnapConnect - connect to WorkSite server for the given given server
		/// </summary>
		/// <param name="serverName"> valid server Name. If it can't locate the matching server object, it will ask users to pick one server and return the server handle</param>
		/// <param name="server"> IWWeldaVoServer</param>
		/// <param name="contextItems"> contextual items used to ask user to select one server</param>
		/// <returns>long</returns>
		public long SnapConnect(string serverName, ref IWWeldaVoServer server, IWContextItems contextItems = null)
		{
			Log.TraceEnter($"SnapConnect: {serverName}");

			// Results: 0 for success or an already connected server, 1 when the user cancelled,
			// otherwise the command's value; -1 leaves the server argument unchanged.
			long retVal = -1;

			// A pending "weldaVo.DB.NotFound" entry stops the early return for an already
			// connected server, so the connect command still runs and can pick another server.
			if (contextItems == null || contextItems.ObjectByName("weldaVo.DB.NotFound") == null)
			{
				if (server != null && server.Connected)
				{
					Log.TraceExit();
					return 0;
				}
			}

			if (contextItems == null)
				contextItems = new WContextItems();

			// The command instance is cached by CreateInstance and reused on every call; a
			// creation failure throws because bThrowError is true.
			var command = CreateInstance(CONNECT_COMMAND_NAME, true) as IWCommand;
			IWRequestServer reqServer = command as IWRequestServer;
			command.IsUIVisible = false;
			bool addedServerName = false;

			if (server != null)
			{
				Log.Debug($"active server is {server.Url}");

				reqServer.weldaVoServer = server;
			}
			else
			{
				// Set explicitly to null on every call because the same command object is reused
				// between calls.
				reqServer.weldaVoServer = null;
				if (!string.IsNullOrEmpty(serverName))
				{
					// Without a server, the name is passed for the command to match, and it is
					// removed afterwards only if it was added here.
					contextItems.Add("weldaVo.Selected.ServerName", serverName);
					addedServerName = true;
				}
			}

			command.Initialize(contextItems);
			retVal = command.Execute();

			if (retVal != -1)
			{
				// The command reports the server it chose or connected through the same property.
				server = reqServer.weldaVoServer;
			}
			
			if (addedServerName)
				contextItems.RemoveByName("weldaVo.Selected.ServerName");

			// update retVal to allow caller to continue - all the server updates have been done above
			if (command.CommandExecuteStatus == IWCommandExecuteStatus.UserCancelled)
				retVal = 1;

			Log.TraceExit($"connection status : {retVal}");
			return retVal;
		}
		#endregion

		#region -- PRIVATE Methods --
		/// <summary>
		/// Create a new instance for the given component
		/// </summary>
		/// <param name="componentID">e.g. "weldaVo.iwCommands.IWConnectCmd"</param>
		/// <param name="bThrowError">to indicate to throw error</param>
		/// <returns></returns>
		private object CreateInstance(string componentID, bool bThrowError)
		{
			// Returns the cached instance if this ID was created before; otherwise loads the type
			// by assembly-qualified name and caches the result. Failures are logged and then
			// rethrown or returned as null according to bThrowError. Failures are not cached, so
			// the next call tries again.
			Log.TraceEnter();

			object objComponent = null;
			if (_componentHash != null && _componentHash.ContainsKey(componentID))
				return _componentHash[componentID];

			string sAssemblyName = "iwCommands, Culture=neutral, PublicKeyToken=601623aa95e741f5";
			try
			{
				if (componentID == ICLIENT_ID)
				{
					sAssemblyName = "IMANRestClient, Culture=neutral, PublicKeyToken=601623aa95e741f5";
				}
				// The type name and assembly name are joined with ", " into one assembly-qualified
				// name; the true argument allows non-public constructors.
				objComponent = System.Activator.CreateInstance(System.Type.GetType(
					string.Format("{0}, {1}", componentID, sAssemblyName)), true);
				if (objComponent != null)
				{
					if (_componentHash == null)
						_componentHash = new System.Collections.Hashtable();
					_componentHash.Add(componentID, objComponent);
				}
			}
			catch (Exception ex)
			{
				Log.PublishException(ExceptionType.Error, ex, string.Empty);
				if (bThrowError)
					throw;
			}

			Log.TraceExit($"return : {componentID} of {sAssemblyName} is created {(objComponent != null ? "successful" : "failed")}.");
			return objComponent;
		}

		/// <summary>
		/// Parses a server name, which is returned, and a database, through the out parameter, from
		/// an object ID. They come back empty and null when the ID has no recognizable parts.
		/// </summary>
		private string GetServerNameByID(string sID, out string dbName)
		{
			Log.TraceEnter($"GetServerNameByID: {sID}");
			
			string sRet = string.Empty;
			dbName = null;
			if (string.IsNullOrEmpty(sID))
				return string.Empty;

			// Link form: the server is the text after ":dms=" up to the first "&&", and the
			// database is the text after "lib=" up to the next "&&". Example:
			// "iwl:dms=alpha&&lib=BETA&&num=1" gives "alpha" and "BETA".
			if (sID.StartsWith("iwl:dms="))
			{
				Match m = Regex.Match(sID, @":dms=(.+?)\&\&");
				if (m.Success)
					sRet = m.Groups[1].Value;

				m = Regex.Match(sID, @"lib=(.+?)\&\&");
				if (m.Success)
					dbName = m.Groups[1].Value;
			}
			else
			{
				// Plain form: the server is the text before the first colon, and the database is
				// the text between that colon and the next "!". Example: "alpha:BETA!123" gives
				// "alpha" and "BETA".
				Match m = Regex.Match(sID, @"(.+?)\:");
				if (m.Success)
					sRet = m.Groups[1].Value;

				// Without a colon, the database is the text before the first "!"; for example,
				// "BETA!123" gives no server and the database "BETA".
				if (!string.IsNullOrEmpty(sRet))
					m = Regex.Match(sID, @":(.+?)\!");
				else
					m = Regex.Match(sID, @"(.+?)\!");
				if (m.Success)
					dbName = m.Groups[1].Value;
			}

			Log.TraceExit($"GetServerNameByID: db: {dbName}, return: {sRet}");
			return sRet;
		}

		private bool IsServerConnected(ref IWWeldaVoServer server, IWContextItems contextItems = null)
		{
			Log.TraceEnter();

			// Runs SnapConnect with no server name and returns true only when it returns 0 and the
			// server ends up connected. The server argument may be replaced by the server the
			// command chose.
			if (SnapConnect(null, ref server, contextItems) == 0 && server != null && server.Connected)
			{
				Log.TraceExit("return : true, reason : connected.");
				return true;
			}

			Log.TraceExit("return : -1, reason : no connection.");
			return false;
		}

		private IWWeldaVoServers GetAllServers()
		{
			bool bGetUserConfig = false;
			bool bGetServerConfig;
			// Reparses a config file only when its last write time differs from the stored one;
			// otherwise the cached list is returned. Reading UserConfigureFile first can create
			// the default user file from the roaming file before its time is read.
			if (FileUtil.FileExists(UserConfigureFile) == 1)
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(_userConfigFile);

				if (_userConfigDateTime != fileInfo.LastWriteTimeUtc)
				{
					bGetUserConfig = true;
					_userConfigDateTime = fileInfo.LastWriteTimeUtc;
				}
			}
			
			bGetServerConfig = false;
			if (FileUtil.FileExists(ServerConfigureFile) == 1)
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(_roamingConfigFile);

				if (_roamingConfigDateTime != fileInfo.LastWriteTimeUtc)
				{
					bGetServerConfig = true;
					_roamingConfigDateTime = fileInfo.LastWriteTimeUtc;
				}
			}

			// no need to read/reload the server again
			if (!bGetUserConfig && !bGetServerConfig)
				return _servers;

			Log.TraceEnter();
			// The roaming file is reparsed only when it changed; otherwise the roaming servers
			// parsed earlier are reused.
			if (bGetServerConfig)
			{
				_roamingServers = GetServersByConfig(_roamingConfigFile);
			}

			// The user file is reparsed whenever either file changed, unless it is the same path
			// as the roaming file. Parsing reuses existing server objects with the same URL, so
			// connection state survives the reload.
			if ((bGetUserConfig || bGetServerConfig) && !string.IsNullOrEmpty(_userConfigFile) && FileUtil.FileExists(_userConfigFile) == 1 &&
				string.Compare(_userConfigFile, _roamingConfigFile, StringComparison.OrdinalIgnoreCase) != 0)
			{
				_servers = GetServersByConfig(_userConfigFile);
			}
			else if (bGetServerConfig)
				_servers = null;
			
			// The merged list is the user servers followed by the roaming servers; with no
			// distinct user file, it is the roaming list itself.
			if (_servers == null)
				_servers = _roamingServers;
			else
				_servers.AppendWObjects(_roamingServers);

			if (_preferredServer == null && _servers != null && _servers.Count > 0)
				_preferredServer = _servers.Item(0);

			Log.TraceExit();
			return _servers;
		}

		private IWWeldaVoServers GetServersByConfig(string configFile)
		{
			// Parses a config file into a new server list. It returns null if the file is missing
			// or a non-file error occurs, and it rethrows FileNotFoundException after logging.
			if (!string.IsNullOrEmpty(configFile) && FileUtil.FileExists(configFile) == 1)
			{
				string preferredServer = string.Empty;
				try
				{
					IWWeldaVoServers lRetServer = new WWeldaVoServers();

					// Relative URL of the current preferred server, used to recognize its entry
					// and reuse its object.
					string sPreferredRelativeUrl = UrlUtil.GetRelativeUrl(_preferredServer?.Url, false);
					using (System.IO.StreamReader sr = System.IO.File.OpenText(configFile))
					{
						if (sr != null)
						{
							System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
							doc.Load(sr);
							if (doc != null)
							{
								System.Xml.XmlNode node = null;

								System.Xml.XmlElement rootNode = (System.Xml.XmlElement)doc.SelectSingleNode(@"configuration");
								if (rootNode != null)
								{
									// The preferred server's name comes from recent/server, or
									// from weldaVoCredential/server when recent is absent.
									string xPath = @"configuration/recent";
									System.Xml.XmlElement preferredServerNode = (System.Xml.XmlElement)doc.SelectSingleNode(xPath);
									if (preferredServerNode != null)
									{
										node = preferredServerNode.SelectSingleNode("server");
										if (node != null)
											preferredServer = node.InnerText;
									}
									else
									{
										xPath = @"configuration/weldaVoCredential";
										preferredServerNode = (System.Xml.XmlElement) doc.SelectSingleNode(xPath);
										if (preferredServerNode != null)
										{
											node = preferredServerNode.SelectSingleNode("server");
											if (node != null)
												preferredServer = node.InnerText;
										}
									}

									System.Xml.XmlNodeList xNList = rootNode.ChildNodes;
									if (xNList != null && xNList.Count > 0)
									{
										for (int i = 0; i < xNList.Count; i++)
										{
											// Every other root child element that has child nodes
											// becomes one server. Non-element nodes are skipped,
											// and the element's name is the key for the
											// preferred-server test below.
											if ((xNList.Item(i) as System.Xml.XmlElement) is System.Xml.XmlElement el &&
												el.Name != "recent" && el.Name != "weldaVoCredential")
											{
												System.Xml.XmlNodeList ndsServer = el.ChildNodes;
												if (ndsServer != null && ndsServer.Count > 0)
												{
													IWWeldaVoServer server = WWeldaVoServer.Create(null);
													WUser user = new WUser();

													for (int j = 0; j < ndsServer.Count; j++)
													{
														System.Xml.XmlNode node1 = ndsServer.Item(j);

														if (node1.Name == "authentication")
														{
															if (!string.IsNullOrEmpty(node1.InnerText))
															{

																// authentication is a comma-separated list of login
																// type names, each converted by StringToLoginType.
																var auths = new List<string>(node1.InnerText.Split(','));

																server.Authentication = auths.ConvertAll<IWEnumLoginType>(StringToLoginType).ToArray();
															}
														}

														else if (node1.Name == "databases")
															server.Databases = node1.InnerText.Split(',');
														else if (node1.Name == "far_databases")
															server.FarDatabases = node1.InnerText.Split(',');
														else if (node1.Name == "restUrl")
															server.RestUrl = node1.InnerText;
														else if (node1.Name == "url")
														{
															// The order of child elements matters. Once url is
															// read, an existing server with that URL may replace
															// the new object, so databases, far_databases or
															// restUrl given before url stay on the discarded
															// object, while later children update the reused
															// one.
															server.Url = node1.InnerText;
															server = UpdateExistingInstance(server);
														}
														else if (node1.Name == "user_id")
															user.user_id = user.id = node1.InnerText;
														else if (node1.Name == "user_email")
															user.email = node1.InnerText;
													}

													// When the entry is the current preferred server,
													// the preferred object itself is kept in the list
													// and takes only the parsed authentication.
													if (!string.IsNullOrEmpty(sPreferredRelativeUrl) && string.Compare(sPreferredRelativeUrl, server.Display_name, StringComparison.OrdinalIgnoreCase) == 0)
													{
														_preferredServer.Authentication = server.Authentication;
														server = _preferredServer as WWeldaVoServer;
													}
													// An existing login user is kept; the parsed one is
													// attached only when the server has none and the
													// entry gave a user_id or user_email.
													if (server.LoginUser == null)
													{
														if (!string.IsNullOrEmpty(user.user_id) || !string.IsNullOrEmpty(user.email))
															server.LoginUser = user;
													}
													lRetServer.Add(server);

													// The <recent>/<server> or
													// <weldaVoCredential>/<server> value is compared
													// with the element name of the server entry, not
													// with its URL.
													if (!string.IsNullOrEmpty(preferredServer) && string.Compare(preferredServer, el.Name, StringComparison.OrdinalIgnoreCase) == 0)
													{
														// Example: recent/server "main" and a root child
														// named "main" make that child's server preferred,
														// and later entries are compared against its URL.
														_preferredServer = server;

														sPreferredRelativeUrl = UrlUtil.GetRelativeUrl(_preferredServer.Url, false);
													}
												}
											}
										}
									}
								}
							}
						}

					}
					return lRetServer;
				}
				catch (System.IO.FileNotFoundException ex)
				{
					Log.PublishException(ExceptionType.Error, ex, "IsSameServerGetAvailableListFrom");
					throw;
				}
				catch (Exception ex)
				{
					Log.PublishException(ExceptionType.Error, ex, "IsSameServerGetAvailableListFrom");
				}
			}
			return null;
		}

		private IWWeldaVoServer UpdateExistingInstance(IWWeldaVoServer manServer)
		{
			IWWeldaVoServer retServer = manServer;
			// Returns the object already in _servers with the same URL (case-insensitive), or else
			// the passed server. A connected match is returned untouched; otherwise the new
			// authentication and a non-null login user are copied onto it.
			if (retServer == null || _servers == null || _servers.Count == 0)
				return retServer;

			foreach (IWWeldaVoServer server in _servers)
			{
				if (string.Compare(server.Url, manServer.Url, StringComparison.OrdinalIgnoreCase) == 0)
				{
					retServer = server as WWeldaVoServer;

					if (server.Connected) break;

					if (manServer.Authentication != null)
						retServer.Authentication = manServer.Authentication;
					if (retServer.Token == null && server.Token != null)
						retServer.Token = server.Token;
					if (server.TokenExpiry != DateTime.MinValue && retServer.TokenExpiry == DateTime.MinValue)
						retServer.TokenExpiry = server.TokenExpiry;
					if (manServer.LoginUser == null) break;

					retServer.LoginUser = manServer.LoginUser;
					break;
				}
			}
			return retServer;
		}

		/// <summary>
		/// Converts one name from the authentication list; the text is passed as split, without
		/// trimming.
		/// </summary>
		private IWEnumLoginType StringToLoginType(string x)
		{
			return InternalUtil.GetLoginTypeByName(x);
		}
		#endregion

        #region -- Public Event --
        /// <summary>
        /// Preferred server changed event
        /// </summary>
        public event PreferredServerChangedHandler PreferredServerChanged;
        #endregion

        #region Private Properties
        /// <summary>
		/// Gets all options
		/// </summary>
		/// <value>The combined local and system options.</value>
		private IWOptions GetCombinedOptions()
		{
			// Always read from options to pick up new changes
			GetOptions(true);
			// Both option files are re-checked on every call. Each GetOptions call sets
			// _combinedOptions to null when its file changed, which forces the rebuild below.
			GetOptions(false);

			// Always update the list since the information in the config file could  have changed.
			if (_combinedOptions != null)
				return _combinedOptions;
			// When only one source is loaded, that source itself is returned and nothing is copied
			// into the combined cache.
			if (LocalOptions == null && SysOptions == null)
				return null;
			else if (LocalOptions != null && SysOptions == null)
				return LocalOptions;
			else if (LocalOptions == null && SysOptions != null)
				return SysOptions;

			_combinedOptions = new WOptions();
			// Local options go in first, so local values win on conflicts.
			foreach (IWOption lOption in LocalOptions)
			{
				_combinedOptions.Add(lOption);
			}

			foreach (IWOption sysOption in SysOptions)
			{
				// For an option name present in both files, system keys missing from the local
				// option are added to it and the option is put back. Example: local "common" A=1
				// and system "common" A=2, B=3 give combined A=1, B=3.
				IWOption opt = _combinedOptions.ItemByName(sysOption.Name);
				if (opt == null)
					_combinedOptions.Add(sysOption);
				else
				{
					var optSysItems = sysOption.OptionNameValueCollection;
					var optItems	= opt.OptionNameValueCollection;

					if (optSysItems != null && optSysItems.Count > 0)
					{
						if (optItems == null)
							optItems = new WOptionKeys();
						for (int i = 0; i < optSysItems.Count; i++)
						{
							IWContextItem sysItem = optSysItems.ItemByIndex(i);
							if (optItems.ItemByName(sysItem.Name) == null)
								optItems.Add(sysItem);
						}
						opt.OptionNameValueCollection = optItems;
					}

					_combinedOptions.RemoveByName(sysOption.Name);
					_combinedOptions.Add(opt);
				}
			}
			return _combinedOptions;
		}

		private void GetOptions(bool localAppData)
		{
			bool bIssueNewParser = false;

			// Loads one option file when its last write time differs from the stored one. If the
			// file is gone after a load, that side's options and the combined cache are dropped.
			GetOptionConfigureFileName(localAppData);

			string userFileName = localAppData ? _optionLocalConfigFile: _optionConfigFile;
			DateTime lastModifiedDateTime = localAppData ? _optionLocalConfigDateTime : _optionConfigDateTime;

			if (!string.IsNullOrEmpty(userFileName) && FileUtil.FileExists(userFileName) == 1)
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(userFileName);

				// On the first load, the stored MinValue differs from the file's time, so the file
				// is parsed.
				if (lastModifiedDateTime != fileInfo.LastWriteTimeUtc) //get most recent config file if the file is later or first time
				{
					bIssueNewParser = true;
					lastModifiedDateTime = fileInfo.LastWriteTimeUtc;
				}
			}
			else if (lastModifiedDateTime != DateTime.MinValue)
			{
				bIssueNewParser = true;
				lastModifiedDateTime = DateTime.MinValue;
				if(localAppData)
					LocalOptions = null;
				else
					SysOptions = null;
				_combinedOptions = null;
			}

			// The stored time is updated before parsing, so a parse that throws is not retried
			// until the file changes again.
			if(localAppData)
				_optionLocalConfigDateTime = lastModifiedDateTime;
			else
				_optionConfigDateTime = lastModifiedDateTime;

			if (bIssueNewParser && lastModifiedDateTime != DateTime.MinValue)
			{
				_combinedOptions = null;
				// Each reload creates a new parser, and both the options and the product
				// information for that side are taken from it.
				g_configMgr = new WConfigMgr();

				g_configMgr.RetrieveConfigInformation(userFileName);
				if (localAppData)
				{
					LocalOptions = g_configMgr.GetWSOptions();
					_lProductInfo = g_configMgr.GetProductInfo();
				}
				else
				{
					SysOptions = g_configMgr.GetWSOptions();
					_rmProductInfo = g_configMgr.GetProductInfo();
				}
			}
		}
		#endregion

        /// <summary>
        /// Checks whether the candidate server is connected or may be reachable.
        /// </summary>
        /// <param name="candidate">server to check</param>
        /// <param name="connectedServer">returns true if the server is connected</param>
        /// <param name="maybeReachable">returns true if the server's last reachable status says it is reachable,
        /// or the status is unknown while the preferred server was reachable</param>
        /// <returns>true if the server is connected or may be reachable, otherwise false</returns>
        private bool MaybeReachable(IWWeldaVoServer candidate, out bool connectedServer, out bool maybeReachable)
        {
            connectedServer = maybeReachable = false;

			if (candidate == null)
				return false;

            connectedServer = candidate.Connected;
            if (connectedServer)
                return true;

            {
                // Statuses other than -1 and 1 give false, and an unknown status on the preferred
                // server itself also gives false.
                switch (candidate.LastReachableStatus)
                {
                    case -1:
                        // status unknown: follow the preferred server's status
                        if (candidate != _preferredServer && _preferredServer?.LastReachableStatus == 1)
                        {
                            maybeReachable = true;
                            return true;
                        }
						return false;
                    case 1:
                        maybeReachable = true;
                        return true;
                }
            }
            return false;
        }
	}
}

/*
 * Implements IWSSession only far enough to reconnect servers for documents already open at
 * startup; most other members throw NotSupportedException. The host sets ApplicationMode, WSCache
 * and ParentWindowHandle, then calls ConnectServer. In online mode, ConnectServer takes the list
 * of opened document paths from the shared WSCache and removes that entry. For each WorkSite
 * document whose server session is not connected, it logs in to the server named in the document
 * ID. Login runs either a registered-server command or a login dialog command, depending on
 * whether the server is registered.
 */
using System;
using System.Collections.Generic;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Com.Jaldenex.Worksite.IManExProfile;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	public class WSOpenedDocumentSession : IWSSession
	{
		#region Private variable
		/// <summary>
		/// Passed to the registered-server command as its ProductKey context item.
		/// </summary>
		private const string PRODUCT_KEY_O2K = "D4B8BD30-6619-11d3-80B4-00C04F610DBB";

		private EnumApplicationMode _mode;
		private string _appName;
		private object _wsCache;
		private int _hParenWindow;

		#endregion

		public string SessionName
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The IWSSession implementation may need to know the WS application mode
		/// Value type list:AddinInterfaces.EnumApplicationMode
		/// </summary>
		public EnumApplicationMode ApplicationMode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
			}
		}

		public bool IsConnected
		{
			get { throw new NotSupportedException(); }
		}

		public bool AutoDetectWSConnection
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Acts only in MODE_ONLINE and always returns true; NoUI and Canceled are not used.
		/// WSCache must hold a WSCache object here. The cache entry is removed right after it is
		/// read, so a second call finds it gone unless it was added again.
		/// </summary>
		public bool ConnectServer(bool NoUI, ref bool Canceled)
		{
			if (_mode == EnumApplicationMode.MODE_ONLINE)
			{
				WSCache wss = _wsCache as WSCache;
				List<string> openDocPaths = wss.ItemByName("OpenedDocumentPathsOnStartupComplete") as List<string>;
				wss.RemoveByName("OpenedDocumentPathsOnStartupComplete");

				Com.weldaVo.WorkSiteLib.FileUtil fileUtil = new Com.weldaVo.WorkSiteLib.FileUtil();

				if (openDocPaths != null)
				{
					foreach (string path in openDocPaths)
					{
						if (fileUtil.IsWorkSiteDocument(path) && IsAnySeverNeedConnectedForDocument(path))
						{
							// The session name taken from the path's document ID is passed to
							// Login as the server name.
							string serverName = MiscUtil.ExtractSessionNameFromID(MiscUtil.GetDocIDFromPath(path));
							
	                        
							Login(serverName);
						}
					}
				}
			}

			return true;
		}
        
		public bool DisconnectServer(ref bool Canceled)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Name of the WS application instance using this IWSSession implementation
		/// </summary>
		public string ApplicationName
		{
			set {
				_appName = value;
			}
		}

		/// <summary>
		/// The IWSSession implementation may need to find application object
		/// </summary>
		public object ApplicationObject
		{
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Keep a copy of the WSCache
		/// Used to share certain session information with the WorkSite Drop-down Addin via the WSCache object.
		/// </summary>
		public object WSCache
		{
			get
			{
				return _wsCache;
			}
			set
			{
				_wsCache = value;
			}
		}



		public string Name
		{
			get { throw new NotSupportedException(); }
		}

		public int ParentWindowHandle
		{
			set { 
				_hParenWindow = value;
			}
		}

		public string Caption
		{
			get
			{
				throw new NotSupportedException();
			}
		}


		public string Description
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Reports enabled only in MODE_ONLINE, the only mode in which ConnectServer does anything.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return _mode == EnumApplicationMode.MODE_ONLINE;
			}
		}

		public string HelpFile
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string HelpID
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Image
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public string Label
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public string Mask
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public string Screentip
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public bool StatusChanged
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string Supertip
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public bool Visible
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public WSOptions WSOptions
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}


		public bool Execute(ref bool Cancel)
		{
			throw new NotSupportedException();
		}

		#region Privates

		/// <summary>
		/// Returns false only when a session whose ServerName matches the ID's server part has a
		/// database named like the profile's Db (case-insensitive) and that session is connected. A
		/// missing profile, an empty Db or no match all return true, so a login is attempted.
		/// </summary>
		private bool IsAnySeverNeedConnectedForDocument(string path)
		{
			Com.Jaldenex.WorkSite.weldaVo.IManDMS dms = WSApplication.GetWSApplication().DMS as Com.Jaldenex.WorkSite.weldaVo.IManDMS;
			Com.weldaVo.WorkSiteLib.FileUtil fileUtil = new WorkSiteLib.FileUtil();
			string documentID = MiscUtil.GetDocIDFromPath(path);
			

			string[] result = null;
			// The third '!'-separated piece of the document ID is split on ':', and its second
			// piece is compared below with each session's ServerName.
			result = documentID.Split('!');
			result = result[2].Split(':');

			if (documentID != null && documentID.Length > 0)
			{
				Com.Jaldenex.Worksite.IManExProfile.IExProfile profile =
				new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();
				if (profile.ProfileExists(path))
				{
					profile.LoadFromFile(path, false);

					string dbName = profile.Db;

					if (dbName != null && dbName.Length > 0)
					{
						foreach (IManSession session in dms.Sessions)
						{


							if (result[1] == session.ServerName)
							{
								foreach (IManDatabase db in session.Databases)
								{
									// The first matching database decides the result, so later
									// sessions with the same server name are not examined.
									if (string.Compare(db.Name.ToLower(), dbName.ToLower()) == 0)
									{
										if (session.Connected)
											return false;
										else
											return true;
									}
								}
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Looks the server up among the registered servers, ignoring case. It then runs one of two
		/// commands with shared context items: the DMS, the parent window handle and the server as
		/// the selected session name.
		/// </summary>
		private void Login(string server)
		{
			bool bFound = false;
			RegisteredServers registeredServers = new RegisteredServers();
			registeredServers.Initialize(false);

			foreach (RegisteredServer serv in registeredServers)
			{
				if (serv.ServerName.ToLower().CompareTo(server.ToLower()) == 0)
				{
					bFound = true;
					break;
				}
			}

			WSApplication address = (WSApplication)WSApplication.GetWSApplication();

			ContextItemsClass contextItems = new ContextItemsClass();
			// Items are added through the wrapper, while both commands below are initialized with
			// contextItems, the collection the wrapper was built on.
			WSContextItems wSContextItems = new WSContextItems(contextItems);

			wSContextItems.Add("NRTDMS", address.DMS);
			wSContextItems.Add("ParentWindow", (object)this._hParenWindow);
            wSContextItems.Add("SelectedNRTSessionNames", new string[] { server });
            
            // For a registered server, the registered-server command runs with auto-login
            // disregarded and redundant sessions ignored. It also gets the product key and, when
            // the collaborative mode switch is on, the off-site DMS.
            if (bFound)
			{
				RSDMSCmdClass rSDMSCmdClass = new RSDMSCmdClass();
				wSContextItems.Add("IManExt.RSDMSCmd.DisregardAutoLoginSetting", true);
				wSContextItems.Add("IManExt.RSDMSCmd.IgnoreRedundantSessions", true);
				wSContextItems.Add("ProductKey", PRODUCT_KEY_O2K);

                // If off-site switch is available, specify DMS URL.
                if (address.CollaborativeModeSwitchEnabled)
                {
                    wSContextItems.Add("OffsiteDMS", address.OffSiteDMS);
                }

                ((ICommand)rSDMSCmdClass).Initialize(contextItems);
				((ICommand)rSDMSCmdClass).Execute();
			}
			else
			{
				// For an unregistered server, the login dialog command gets the DMS sessions and
				// hides its auto-login option.
				LoginCmdClass loginCmdClass = new LoginCmdClass();
                INRTDMS dms = address.DMS as INRTDMS;
                
                wSContextItems.Add("IManExt.LoginDlg.HideAutoLogin", true);
                wSContextItems.Add("NRTSessions", dms.Sessions);
                ((ICommand)loginCmdClass).Initialize(contextItems);
				((ICommand)loginCmdClass).Execute();
			}
		}	

		#endregion
	}
}

/*
 * Implements a dialog for editing per-server synchronization options of WorkSite sessions: which
 * folders are included, and which documents are filtered by edit date, by size and by the e-mail
 * search mode. On load it keeps one CachedSettings entry for each connected session whose server
 * is registered for auto-login, and fills each entry from that server's work area and sync
 * preferences. The Server button's Tag names the session currently shown. Switching servers copies
 * the controls back into that session's cache entry and writes the entry to the server, then loads
 * the next server's values into the controls. OK does the same for the shown server and stores the
 * auto-sync flag in the registry, and the window position is kept in the registry too.
 */
namespace Jaldenex.Worksite.Offsite 
{
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;


using Microsoft.Win32;

using Com.Jaldenex.WorkSite.weldaVo;

using Jaldenex.Worksite.Search;

/// <summary>
/// Dialog whose controls show one session's settings at a time, with m_cachedSettings holding the
/// edited values of every eligible session between server switches.
/// </summary>
public class WsSyncOptionsForm : LocalizableWsSyncOptionsForm
{
	/// <summary>
	/// Holds the edited sync options of one session, keyed by server name, so they survive while
	/// the dialog shows another server.
	/// </summary>
	public class CachedSettings
	{
		/// <summary>
		/// Stores the session's ServerName, which every cache lookup compares against; Clear leaves
		/// it untouched.
		/// </summary>
		private string m_sessionID;
		/// <summary>
		/// Object IDs of the folders marked for synchronization, in the order they were read or
		/// added.
		/// </summary>
		private List<string> m_includedItems;
		private List<string> m_expandedNodePathes;
		
		private bool m_syncAllDocs;

		private bool m_filterByTime;
		/// <summary>
		/// Age limit in days for the edit-date filter, kept positive; it is stored on the server as
		/// a relative start date of minus this many days.
		/// </summary>
		private int m_timeValue;

		private bool m_filterBySize;
		/// <summary>
		/// Size limit in kilobytes; it is multiplied by 1024 when written as a byte filter and
		/// divided by 1024 when read back.
		/// </summary>
		private int m_sizeValue;

		public CachedSettings()
		{
			// Both lists must exist before Clear runs, because Clear empties them rather than
			// replacing them.
			m_sessionID = null;
			m_includedItems = new List<string>();
			m_expandedNodePathes = new List<string>();
			Clear();
		}


		public string SessionID
		{
			get
			{
				return m_sessionID;
			}
			set
			{
				m_sessionID = value;
			}
		}

		public List<string> IncludedItems
		{
			get
			{
				return m_includedItems;
			}
		}
		public List<string> ExpandedNodePathes
		{
			get
			{
				return m_expandedNodePathes;
			}
		}

		public bool SyncAllDocs
		{
			get
			{
				return m_syncAllDocs;
			}
			set
			{
				m_syncAllDocs = value;
			}
		}

		public bool FilterByTime
		{
			get
			{
				return m_filterByTime;
			}
			set
			{
				m_filterByTime = value;
			}
		}

		public bool FilterBySize
		{
			get
			{
				return m_filterBySize;
			}
			set
			{
				m_filterBySize = value;
			}
		}

		public int TimeFilterValue
		{
			get
			{
				return m_timeValue;
			}
			set
			{
				m_timeValue = value;
			}
		}

		public int SizeFilterValue
		{
			get
			{
				return m_sizeValue;
			}
			set
			{
				m_sizeValue = value;
			}
		}

		/// <summary>
		/// Resets every option to its default: no included items, no expanded paths, no filters, a
		/// time value of 45 and a size value of 1024. The session ID is kept, so
		/// OnCacheCurrentSession can call this and then refill the same entry from the controls.
		/// </summary>
		public void Clear()
		{
			m_includedItems.Clear();
			m_expandedNodePathes.Clear();
			m_syncAllDocs = false;
			m_filterByTime = false;
			m_filterBySize = false;
			m_timeValue = 45;
			m_sizeValue = 1024;
		}
	}
	/// <summary>
	/// One entry per connected auto-login session, created in Load; entries are found by server
	/// name through GetSettingsCacheIndex, not by position.
	/// </summary>
	List<CachedSettings> m_cachedSettings;
	
	/// <summary>
	/// Session collection supplied through WorksiteSessions; it must be set before the form loads,
	/// since Load enumerates it.
	/// </summary>
	IManSessions m_sessions = null;
	
	/// <summary>
	/// Image slots for list items; the value is cast to int and used as an ImageIndex, and
	/// InitimageListWorksite adds its 17 images in the same order as these 17 members.
	/// </summary>
	enum WorksiteImage
	{
		Worksite,
		Database,
		CheckedOutDocuments,
		DocWorklist,
		MatterWorklist,
		MyMatters,
		MyFavorites,
		MyMattersCategory,
		MyFavoritesCategory,
		SubscribedMatters,
		WorkspaceShortcut,
		Workspace,
		Tab,
		DocumentFolderShortcut,
		DocumentFolder,
		DocumentSearchFolderShortcut,
		DocumentSearchFolder
	};
	/// <summary>
	/// Win32 call that maps a locale name to its LCID; it returns 0 when the name is not
	/// recognized.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("kernel32.dll", 
	EntryPoint="LocaleNameToLCID"
	,CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	public static extern int LocaleNameToLCID(
	[System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string lpName,
	[System.Runtime.InteropServices.In] uint dwFlags);

	/// <summary>
	/// Builds the help file path from the install root, then wires every button, menu, tab,
	/// checkbox and form event handler.
	/// </summary>
	public WsSyncOptionsForm()
	{
		RenreDex.IRegReadSpecialized regObj = new RenreDex.ReadRegCustomClass();
		string installRoot = regObj.InstallRootPath;
		string installLang = regObj.InstallLanguage;
		// The install language from the registry wins when present, lowercased; otherwise the
		// two-letter UI culture name is used.
		string lang = installLang != null ? installLang.ToLower() : System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		int lcid = LocaleNameToLCID(lang, 0);
		string offsiteHelp = installRoot;
		offsiteHelp = installRoot;
		// A localized help file sits in a subfolder named by the LCID; for example, 1031 yields
		// installRoot + "1031\OffSite.chm". An LCID of 0 or 1033 uses the file directly under the
		// install root.
		if (lcid > 0 && lcid != 1033)
		{
			offsiteHelp += lcid.ToString() + "\\";
		}
		offsiteHelp += "OffSite.chm";
		this.helpProvider1.HelpNamespace = offsiteHelp;

		this.buttonServers.Click += new EventHandler(buttonServers_Click);
		this.tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

		this.buttonAdd.Click += new EventHandler(buttonAdd_Click);
		this.buttonRemove.Click += new EventHandler(buttonRemove_Click);

		this.buttonOK.Click += new EventHandler(buttonOK_Click);
		this.buttonCancel.Click += new EventHandler(buttonCancel_Click);
		this.buttonHelp.Click += new EventHandler(buttonHelp_Click);

		this.contextMenuStripServers.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStripServers_ItemClicked);
		this.FormClosing += new FormClosingEventHandler(WsSyncOptionsForm_FormClosing);

		this.Load += new EventHandler(WsSyncOptionsForm_Load);

		this.checkBoxExcludeOnSize.CheckedChanged += new EventHandler(checkBoxExcludeOnSize_CheckedChanged);
		this.checkBoxExcludeOnTime.CheckedChanged += new EventHandler(checkBoxExcludeOnTime_CheckedChanged);
	}
	public IManSessions WorksiteSessions
	{
		get
		{
			return m_sessions;
		}
		set
		{
			m_sessions = value;
		}
	}
    /// <summary>
    /// Turns a resource object into a bitmap. An Icon is redrawn at the small system icon size; any
    /// other object is cast to Bitmap and made transparent in place, and that same instance is
    /// returned. Null input returns null, and a non-Bitmap, non-Icon object throws at the cast.
    /// </summary>
    public static System.Drawing.Bitmap GetBitmapFromResource(object Image)
    {
        object resType = Image;
        Bitmap bitmapType = null;
        if (resType != null)
        {
            if (resType is Icon)
            {
               bitmapType = new Icon(resType as Icon, SystemInformation.SmallIconSize).ToBitmap() ;
            }
            else
            {
       			Bitmap caller = (Bitmap)resType;
			    caller.MakeTransparent();
                bitmapType = caller;
            }
        }
    return bitmapType;
    }

	void InitimageList1()
	{	
		// The size must be set before images are added, because every added image is scaled to it.
		imageList1.ImageSize = SystemInformation.SmallIconSize;		
		Bitmap imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_DOWN_ARROW);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_RIGHT_ARROW);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_DOUBLE_DOWN_ARROW);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_DOUBLE_UP_ARROW);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_DOUBLE_RIGHT_ARROW);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_DOUBLE_LEFT_ARROW);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_UNCHECKED);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_CHECKED);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_UNCHECKED_DISABLED);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();

		imageForList1 = GetBitmapFromResource(ValvoDorource.IDI_M_CHECKED_DISABLED);
		imageList1.Images.Add( imageForList1);
		imageForList1.Dispose();
	}

	/// <summary>
	/// Fills imageListWorksite in exactly the order of WorksiteImage, one image per member, so
	/// (int)WorksiteImage picks the matching picture; inserting or reordering an entry here shifts
	/// every later index.
	/// </summary>
	void InitimageListWorksite()
	{
		imageListWorksite.ImageSize = SystemInformation.SmallIconSize;		
		Bitmap imageForListWs = GetBitmapFromResource(ValvoDorource.WorkSite);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDI_M_DATABASE);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_CHECKEDOUTLIST);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();
		
		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_WORKLIST);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		
		imageForListWs = GetBitmapFromResource(ValvoDorource.IDI_M_MATTER_WORKLIST);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_MYMATTERS);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_FAVORITES);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_CATEGORY);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_CATETORY_UNDER_FAVORITES);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_SUB_WORKSPACES);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDI_M_WORKSPACE_LINK);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_WORKSPACE);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_TAB);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDI_M_FOLDERLINK);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_FOLDER);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDI_M_SEARCHFOLDER_LINK);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();

		imageForListWs = GetBitmapFromResource(ValvoDorource.IDB_SEARCHFOLDER);
		imageListWorksite.Images.Add( imageForListWs);
		imageForListWs.Dispose();
	}

	/// <summary>
	/// Reports whether the current user's registry entry for this server has AutoLogin set to "y",
	/// compared without regard to case. The server name is trimmed and appended to the
	/// registered-servers key. Any exception, such as a missing key or a missing value, leaves the
	/// result false, as does a null or empty name.
	/// </summary>
	private bool isAutoLoginServer(string strServerName)
	{
		bool bRtn = false;
		RegistryKey RKey = null;
		try
		{
            if (!string.IsNullOrEmpty(strServerName))
            {
                string sKeyName = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\";
                sKeyName += strServerName.Trim();
                RKey = Registry.CurrentUser.OpenSubKey(sKeyName, true);
                string auto = (string)RKey.GetValue("AutoLogin");
                bRtn = ((auto.ToLower()) == "y");
                RKey.Close();
            }
		}
		catch(Exception)
		{
		}
		return bRtn;
	}


	/// <summary>
	/// Builds the cache and the server menu, restores the window position, shows the first server
	/// in name order, and prepares images. An exception at any step skips every later step without
	/// a message.
	/// </summary>
	private void WsSyncOptionsForm_Load(object sender, EventArgs e)
	{
		try
		{
			// Clear all cached settings
            m_cachedSettings = new List<CachedSettings>();
			m_cachedSettings.Clear();

            // ItemByIndex is 1-based here, so index i reads item i+1; only connected sessions that
            // pass isAutoLoginServer get a cache entry.
            for (int i = 0; i < m_sessions.Count; i++)
            {
                if (m_sessions.ItemByIndex(i+1).Connected && isAutoLoginServer(m_sessions.ItemByIndex(i+1).ServerName))
                {
                    m_cachedSettings.Add(new CachedSettings());
                    m_cachedSettings[m_cachedSettings.Count - 1].SessionID = m_sessions.ItemByIndex(i+1).ServerName;
                }
            }

			
			
			// With no eligible session the tabs, the server button, the auto-sync checkbox and OK
			// stay disabled, so nothing can be edited or saved.
			if (m_cachedSettings.Count > 0)
			{
				this.tabControl1.Enabled = true;
				this.buttonServers.Enabled = true;
				this.checkBoxAutoSync.Enabled = true;
				this.buttonOK.Enabled =true;
			}
			else
			{
				this.tabControl1.Enabled = false;
				this.buttonServers.Enabled = false;
				this.checkBoxAutoSync.Enabled = false;
				this.buttonOK.Enabled =false;
			}

			// Setup server names in the context menu strip
			SortedList<string, string> servers;
			// The SortedList orders server names alphabetically, so the menu and the initially
			// shown server follow name order rather than session order; Add would throw on a
			// repeated server name.
			servers = new SortedList<string, string>();
			foreach(IManSession session in m_sessions)
			{
				if (session.Connected && isAutoLoginServer(session.ServerName))
				{
					servers.Add(session.ServerName, " ");
					// Fills the entry created above for this server; LoadValuesToCache finds it by
					// name and does nothing if there is none.
					LoadValuesToCache(session);
				}
			}
			contextMenuStripServers.Items.Clear();
			foreach(KeyValuePair<string,string> server in servers)
			{
				contextMenuStripServers.Items.Add(server.Key);
			}

			// Set window placement
			LoadWindowPlacement();

			// If there is any valid server, use it as the current server
			if (m_cachedSettings.Count > 0)
			{
				// Shows the alphabetically first server; its cache entry is looked up by name, so
				// the different ordering of m_cachedSettings does not matter.
				SetServerButtonText(contextMenuStripServers.Items[0].Text );
				InitIncludedItemView(m_sessions.ItemByName(contextMenuStripServers.Items[0].Text));
				InitItemFilteringTab(m_sessions.ItemByName(contextMenuStripServers.Items[0].Text));
			}
			// Init Auto-sync option
			this.checkBoxAutoSync.Checked = IsAutoSyncEnable();

			buttonServers.Image = GetBitmapFromResource(ValvoDorource.green_se);
			buttonServers.ImageAlign = ContentAlignment.MiddleLeft;
			// Centers the image vertically by padding its left edge with half the spare height;
			// for example, a 23-pixel button with a 16-pixel image gives a padding of 3.
			int imagePadding = ((buttonServers.Height - buttonServers.Image.Height) / 2);
			buttonServers.Padding = new Padding(imagePadding, 0,0,0);

			InitimageListWorksite();
			InitimageList1();
			this.Icon = ValvoDorource.IDI_M_SYNC_OPTIONS;		
		}
		catch(Exception)
		{
			;
		}
	}
	/// <summary>
	/// Reads one session's included folders and filter preferences from the server into its cache
	/// entry. Sync info and the sync folder list are refreshed first so the latest server state is
	/// read. A failure while reading folders is ignored and filter reading still runs; any later
	/// failure ends the method silently.
	/// </summary>
	private void LoadValuesToCache(IManSession session)
	{
		try
		{
			if (session == null)
			{
				return;
			}

			// Find the cached settings for this session
			CachedSettings settings = null;
			foreach(CachedSettings item in m_cachedSettings)
			{
				if (item.SessionID == session.ServerName)
				{
					settings = item;
					break;
				}
			}
			if (settings != null)
			{
				IManWorkArea ws = session.WorkArea;
				if (ws != null)
				{
					IManWorkArea3 ws3 = (IManWorkArea3)ws;
					if (ws3 != null)
					{
						try 
						{
							
							//
							// Get all Tree nodes check status to m_cachedSettings.IncludedItems
                            //
                            // refetch the latest syncinfo first
                            ws3.RefreshSyncInfo();

                            ws3.SyncFolders.Refresh();  // Refetch WS5055

							IManFolders foldersInPortable = ws3.SyncFolders;

                            // get portable myMatters and favorites
                            IManSubscriptionFolder myMatters = ws3.SubscriptionFolder;
                            IManPortableItem portableMyMatters = (IManPortableItem)myMatters;

							IManFavoritesFolder favorites = ws3.FavoritesFolder;
							IManPortableItem portableFavorites = (IManPortableItem)favorites;


                            // With no sync folders, a marked My Matters folder alone stands for
                            // the selection, or failing that a marked Favorites folder; otherwise
                            // every sync folder's ID is recorded.
                            if (foldersInPortable.Count == 0 && (portableMyMatters.MarkedForPortable)) // case 1, no tabs, myMatters is marked
                            {
                                settings.IncludedItems.Add(myMatters.ObjectID);
                            }
                            else if (foldersInPortable.Count == 0 && (portableFavorites.MarkedForPortable)) // case 2, no tabs, myMatters is unmarked and favorites is marked
                            {
                                settings.IncludedItems.Add(favorites.ObjectID);
                            }
                            else //case 3, more than one tab is marked
                            {
                                foreach (IManFolder objInPortable in foldersInPortable)
                                {
                                    if (objInPortable != null)
                                    {
                                        settings.IncludedItems.Add(objInPortable.ObjectID);
                                    }
                                }
                            }
							
						}
						catch
						{
						}
						/*	get filter configurations, must set values to m_cachedSettings */
						IManWorkArea2 ws2 = (IManWorkArea2)ws;
						IManSyncPrefs syncPrefs = ws2.SyncPrefs;
						syncPrefs.Refresh();

						if (syncPrefs != null)
						{
							IManProfileSearchParameters filterParams = syncPrefs.Filter;
							if (filterParams != null)
							{
								// The none-only e-mail mode means documents only; any other mode
								// is read as syncing all documents, which matches how
								// PersistBySession writes the two modes.
								if (syncPrefs.Filter.SearchEmail == imSearchEmail.imSearchEmailNoneOnly)
								{
									settings.SyncAllDocs = false;
								}
								else
								{
									settings.SyncAllDocs = true;
								}
						
								if (filterParams.Count > 0)
								{
									IManProfileSearchParameter filterParam = null;
									try
									{
										// ItemByAttribute can throw when the attribute is absent,
										// so the exception is caught and treated as no filter.
										filterParam = filterParams.ItemByAttribute(imProfileAttributeID.imProfileEditDate);
									}
									catch{}
									if (filterParam != null)
									{
										string strPars = filterParam.Value;
										settings.FilterByTime = true;
										// Only the text before the first colon is parsed and its
										// sign dropped; for example, a value whose first field is
										// -45 gives a time filter of 45 days.
										string[] pars = strPars.Split(':');
										int v = Int32.Parse(pars[0]);
										int value = System.Math.Abs(v);
										settings.TimeFilterValue = value;
									}

									IManProfileSearchParameter filterBySizeParam = null;
									try
									{
										filterBySizeParam = filterParams.ItemByAttribute(imProfileAttributeID.imProfileSize);
									}
									catch{}
									if (filterBySizeParam != null)
									{
										string strPars = filterBySizeParam.Value;
										// A value containing ">" is not treated as a size limit,
										// so the "> 0" placeholder written by PersistBySession
										// leaves the size filter off.
										if (strPars.IndexOf(">") == -1)//not large then
										{
											settings.FilterBySize = true;
											// For "< 1048576", trimming the "<" leaves " 1048576",
											// which Int32.Parse accepts with its leading space;
											// dividing by 1024 gives 1024 KB. A limit under 1024
											// bytes divides to 0 and leaves the default in place.
											strPars = strPars.TrimStart(new char[]{'<'});
											int v = Int32.Parse(strPars);
											int value = v/1024;
											if (value > 0)
											{
												settings.SizeFilterValue = value;
											}
										}
									}
								}
							}
							else
							{
								settings.SyncAllDocs = false;
							}
						}					
					}					
				}
			}
		}
		catch
		{
		}
	}

	// persist changes of the sync options
	private bool PersistBySession(IManSession session)
	{
		// Writes one session's cached folders and filters to the server. It first clears the
		// portable marks on Favorites and My Matters and the include and exclude flags on every
		// sync folder, then includes each cached folder. A COMException shows an error and returns
		// false; other exceptions propagate.
		try
		{
			CachedSettings settings = null;
			if (session != null)
			{
				foreach(CachedSettings item in m_cachedSettings)
				{
					if (item.SessionID == session.ServerName)
					{
						settings = item;
						break;
					}
				}
				if (settings != null)
				{
					IManWorkArea ws = session.WorkArea;
					if (ws != null)
					{
						// Get all tree nodes
						IManFavoritesFolder favorites = ws.FavoritesFolder;
						IManPortableItem portableFavorites = (IManPortableItem)favorites;
						portableFavorites.MarkedForPortable = false;

						IManSubscriptionFolder matters = ws.SubscriptionFolder;
						IManPortableItem portableMatters = (IManPortableItem)matters;
						portableMatters.MarkedForPortable = false;

						IManWorkArea3 ws3 = (IManWorkArea3)ws;
						IManFolders folders = ws3.SyncFolders;

						// First unmark all items in portable.
                        foreach (IManFolder folder in folders)
                        {
                            IManPortableItem2 item = (IManPortableItem2)folder;
                            if (item != null)
                            {
                                item.IncludeInSynchronization = false;
                                item.ExcludeFromSynchronization = false;
                            }
                        }
                        // The sync info and folder list are refreshed after unmarking, so the
                        // include pass below starts from the server's updated state.
                        ws3.RefreshSyncInfo();
                        ws3.SyncFolders.Refresh();  // Refetch WS5055

						// Then make all the items in m_cachedSettings.IncludedItems marked for sync.
						bool portableSubItem = false;
						foreach(string objectID in settings.IncludedItems)
						{
                            // Each cached ID is resolved with GetObjectBySID; an ID that does not
                            // resolve to a folder makes the Refresh call throw.
                            IManFolder folder = session.DMS.GetObjectBySID(objectID) as IManFolder;
                            folder.Refresh();
                            IManPortableItem2 item = (IManPortableItem2)folder;
                            if (item != null && !item.IncludeInSynchronization)
							{
								item.IncludeInSynchronization = true;
								portableSubItem = true;
							}
						}

						// Favorites and My Matters are re-marked as portable only when at least
						// one folder was newly included in this pass.
						if (portableSubItem == true)
						{
							portableFavorites.MarkedForPortable = true;
							portableMatters.MarkedForPortable = true;
						}

						//
						// persist filter configurations from m_cachedSettings
						// 

						IManWorkArea2 ws2 = (IManWorkArea2)ws;
						if( ws2 != null)
						{
							IManSyncPrefs syncPrefs = ws2.SyncPrefs;
							// Clear the filters first
							syncPrefs.Filter.Clear();

							if (settings.FilterByTime == true)
							{
								IManDateRange dtRange = session.DMS.CreateDateRange();
								dtRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
								// A relative day range ending today and starting TimeFilterValue
								// days back; for example, 45 gives a start of -45.
								dtRange.RelativeStartDate.Value = -(settings.TimeFilterValue);
								dtRange.RelativeEndDate.Value = 0;
								dtRange.RelativeGranularity = imGranularity.imGranularityDay;
                                syncPrefs.Filter.Add(imProfileAttributeID.imProfileEditDate, dtRange.Value);
							}

							if (settings.FilterBySize == true)
							{
								string strSize;
								// Kilobytes are converted to bytes for the filter text; for
								// example, 1024 KB becomes "< 1048576", which LoadValuesToCache
								// parses back to 1024.
								int newValue = settings.SizeFilterValue * 1024;
								strSize = "< ";
								strSize += newValue.ToString();

								syncPrefs.Filter.Add(imProfileAttributeID.imProfileSize, strSize);
							}

							if (settings.SyncAllDocs == false)
							{
                                // With no other filter present, a "> 0" size parameter is added so
                                // the filter is not empty when the documents-only e-mail mode is
                                // applied; the ">" keeps it from reading back as a size limit.
                                if (syncPrefs.Filter.Count == 0)
                                {
                                    string addSize = "> 0";
                                    syncPrefs.Filter.Add(imProfileAttributeID.imProfileSize, addSize);
                                }

								syncPrefs.Filter.SearchEmail = imSearchEmail.imSearchEmailNoneOnly;
							}
							else
							{
								syncPrefs.Filter.SearchEmail = imSearchEmail.imSearchEmailOff;
							}
							syncPrefs.Update();
						}
					}
				}
			}
		}
		catch(COMException ex)
		{
			ErrorHandling.DisplayError(this.Handle, 
				ValvoDorource.IDS_FAILED_UPDATESYNCOPTIONS, ex.Message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Persists every connected auto-login session in m_sessions order and stops at the first
	/// session that reports failure; other exceptions are swallowed and the result is true.
	/// </summary>
	private bool PersistSyncOptions()
	{
		try
		{

			foreach(IManSession session in m_sessions)
			{
				if (session.Connected && isAutoLoginServer(session.ServerName))
				{
					if (PersistBySession(session) == false)
					{
						return false;
					}
                }
			}
		}
		catch
		{
		}
		return true;
	}

	void SetServerButtonText(string serverName)
	{
		// The Tag keeps the bare server name, because GetCurrentSession and the menu handler
		// compare and look up by it rather than by the button text.
		this.buttonServers.Text = string.Format("Server: {0}", serverName);
		this.buttonServers.Tag = serverName;
	}

	private void buttonServers_Click(object sender, EventArgs e)
	{
		// Places the menu one pixel below the button, converts the point to screen coordinates,
		// then moves its X to the mouse pointer.
		Point buttonLocation = new Point(
			this.buttonServers.Location.X,
			this.buttonServers.Location.Y + this.buttonServers.Size.Height + 1);
		buttonLocation = PointToScreen(buttonLocation);
		buttonLocation.X = Cursor.Position.X;
		this.contextMenuStripServers.Show(buttonLocation);
	}
	
	private void contextMenuStripServers_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		try
		{
			// Picking the server already shown does nothing; a null Tag throws here, and the
			// exception is swallowed.
			if (e.ClickedItem.Text != this.buttonServers.Tag.ToString())
			{
				OnSessionChanged(m_sessions.ItemByName(e.ClickedItem.Text));
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Switches the dialog to another session. When a server was already shown, its control values
	/// are cached and written to that server first, then the new server's values are read and
	/// shown. The write result is not checked, so the switch goes ahead even if saving failed.
	/// </summary>
	private void OnSessionChanged(IManSession session)
	{
        if (this.buttonServers.Tag != null && (string)(this.buttonServers.Tag) == session.ServerName)
		{
			return;
		}
        if (this.buttonServers.Tag != null)
		{
            OnCacheCurrentSession();
		}
		SetServerButtonText(session.ServerName);
		LoadValuesToCache(session);
		InitItemSelectionTab(session);
		InitItemFilteringTab(session);
	}

	/// <summary>
	/// Copies the cached filter values of the session into the controls; decimal.Parse turns the
	/// int text back into a number for the NumericUpDown values.
	/// </summary>
	private void InitItemFilteringTab(IManSession session)
	{
        int sessionIndex = GetSettingsCacheIndex(session);

		this.checkBoxExcludeOnTime.Checked = m_cachedSettings[sessionIndex].FilterByTime;
		this.checkBoxExcludeOnSize.Checked = m_cachedSettings[sessionIndex].FilterBySize;

		this.numericUpDownTime.Value = decimal.Parse(m_cachedSettings[sessionIndex].TimeFilterValue.ToString());
		this.numericUpDownSize.Value = decimal.Parse(m_cachedSettings[sessionIndex].SizeFilterValue.ToString());

        // The two radio buttons are set to opposite values, so exactly one shows SyncAllDocs.
        this.radioButtonSyncOnlyDocs.Checked = !m_cachedSettings[sessionIndex].SyncAllDocs;
        this.radioButtonSyncAllDocs.Checked = m_cachedSettings[sessionIndex].SyncAllDocs;
    }

	private void InitItemSelectionTab(IManSession session)
	{
        int sessionIndex = GetSettingsCacheIndex(session);
		
		//init the included item view
		InitIncludedItemView(session);
	}

	/// <summary>
	/// Rebuilds the list from the cache, resolving each ID with GetObjectByID and skipping IDs that
	/// are not folders; any exception leaves the list partly filled.
	/// </summary>
	private void InitIncludedItemView(IManSession session)
	{
		try
		{
			this.listView1.Items.Clear();
			int cachedIndex = GetSettingsCacheIndex(session);
			foreach (string objectID in m_cachedSettings[cachedIndex].IncludedItems)
			{
				IManFolder sObject = session.DMS.GetObjectByID(objectID) as IManFolder;
				if (sObject != null)
				{
					listView_AddIncludedFolder(sObject);
				}
			}
		}
		catch {}
	}

	/// <summary>
	/// Finds a row by the object ID in its Tag; a null or empty ID is never found.
	/// </summary>
	private bool listView_ContainsFolder(string folderObjectID)
	{
		if (string.IsNullOrEmpty(folderObjectID))
		{
			return false;
		}
		bool contains = false;
		foreach(ListViewItem listViewItem in listView1.Items)
		{
			if (listViewItem.Tag != null &&
				((string)(listViewItem.Tag)) == folderObjectID)
			{
				contains = true;
				break;
			}
		}
		return contains;
	}

	/// <summary>
	/// Adds one row for a folder, choosing its image and display name from the folder type. Folders
	/// already listed are skipped, and a type with no matching case keeps the Worksite image and is
	/// not added at all.
	/// </summary>
	private void listView_AddIncludedFolder(IManFolder folder)
	{
		if (listView_ContainsFolder(folder.ObjectID))
		{
			return;
		}
		try
		{
			WorksiteImage imgForViewItem = WorksiteImage.Worksite;
			
			string displayName = folder.Name;
			switch (folder.ObjectType.ObjectType)
			{
			case imObjectType.imTypeDocumentFolder:
				imgForViewItem = WorksiteImage.DocumentFolder;
				break;
			
			case imObjectType.imTypeDocumentSearchFolder:
				imgForViewItem = WorksiteImage.DocumentSearchFolder;
				break;
			
			case imObjectType.imTypeWorkspace:	
				imgForViewItem = WorksiteImage.Workspace;
				break;

			case imObjectType.imTypeTab:
				imgForViewItem = WorksiteImage.Tab;
				break;
			
			case imObjectType.imTypeSubscriptionFolder:
				// A top-level subscription folder is either the user's own My Matters root or a
				// subscribed matter reached through a shortcut under it; a subscribed matter takes
				// the shortcut's name, and one without a shortcut is not listed.
				if (folder.Parent == null)
				{
					if (folder.Database.Session.WorkArea.SubscriptionFolder.ObjectID == folder.ObjectID)
					{
						imgForViewItem = WorksiteImage.MyMatters;
					}
					else
					{
						IManFolderShortcut subFolderShortCut = SearchSubscribedMatters(folder.Database.Session.WorkArea.SubscriptionFolder, folder as IManSubscriptionFolder);
						if (subFolderShortCut != null)
						{
							imgForViewItem = WorksiteImage.SubscribedMatters;
							displayName = subFolderShortCut.Name;
						}
					}
				}
				else
				{
					imgForViewItem = WorksiteImage.MyMattersCategory;
				}
				break;

			case imObjectType.imTypeFavoritesFolder:
				if (folder.Parent ==  null)
				{
					imgForViewItem = WorksiteImage.MyFavorites;
				}
				else
				{
					imgForViewItem = WorksiteImage.MyFavoritesCategory;
				}
				break;
			}
			if (imgForViewItem == WorksiteImage.Worksite)
			{
				return;
			}

			ListViewItem item = new ListViewItem();
			item.Text = displayName;
			item.ImageIndex = (int)imgForViewItem;
			item.SubItems.Add(listView_FormFolderPath(folder, displayName));
			item.Tag = folder.ObjectID;

			listView1.Items.Add(item);
		}
		catch 
		{
		}
	}

	/// <summary>
	/// Walks the shortcuts under root depth-first, following those that target subscription
	/// folders, and returns the first shortcut whose resolved folder has the target's ObjectID. It
	/// returns null when none match; shortcuts that fail to resolve are skipped, and any other
	/// exception ends the search.
	/// </summary>
	private IManFolderShortcut SearchSubscribedMatters(IManSubscriptionFolder root, IManSubscriptionFolder target)
	{
		IManFolderShortcut folderShortCut=null;
		try 
		{
			foreach (IManFolder folder in root.SubFolders)
			{
				if (folder.ObjectType.ObjectType == imObjectType.imTypeFolderShortcut)
				{
					IManFolderShortcut subFolderShortCut = folder as IManFolderShortcut;
					if (subFolderShortCut.TargetType.ObjectType == imObjectType.imTypeSubscriptionFolder)
					{
						IManSubscriptionFolder subFolder = null;
						try
						{
							subFolder = subFolderShortCut.Resolve() as IManSubscriptionFolder;
						}
						catch {}

						if (subFolder != null)
						{
							if (subFolder.ObjectID == target.ObjectID)
							{
								folderShortCut = subFolderShortCut;
								break;
							}
							else if (null != (folderShortCut = SearchSubscribedMatters(subFolder, target)))
							{
								break;
							}
						}
					}
				}
			}
		}
		catch 
		{
		}
		return folderShortCut;
	}

	/// <summary>
	/// Returns the session named by the server button's Tag, or null when no server is shown or the
	/// lookup throws.
	/// </summary>
	private IManSession GetCurrentSession()
	{
		try
		{
			if (buttonServers.Tag != null)
			{
				return m_sessions.ItemByName(buttonServers.Tag.ToString());
			}
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// Copies the controls into the shown session's cache entry and writes it to the server. Clear
	/// runs first, so the included items come only from the list rows, and each filter field is
	/// reassigned from its control. It returns PersistBySession's result.
	/// </summary>
	private bool OnCacheCurrentSession()
	{
		int cachedIndex = GetSettingsCacheIndex(GetCurrentSession());
		m_cachedSettings[cachedIndex].Clear();
		foreach(ListViewItem listViewItem in listView1.Items)
		{
			m_cachedSettings[cachedIndex].IncludedItems.Add(listViewItem.Tag.ToString());
		}

		m_cachedSettings[cachedIndex].SyncAllDocs = radioButtonSyncAllDocs.Checked;
		m_cachedSettings[cachedIndex].FilterByTime = checkBoxExcludeOnTime.Checked;
		m_cachedSettings[cachedIndex].FilterBySize = checkBoxExcludeOnSize.Checked;
		m_cachedSettings[cachedIndex].TimeFilterValue = int.Parse(numericUpDownTime.Value.ToString());
		m_cachedSettings[cachedIndex].SizeFilterValue = int.Parse(numericUpDownSize.Value.ToString());

		return PersistBySession(GetCurrentSession());
	}
	
	/// <summary>
	/// Returns the position of the entry whose SessionID equals the session's server name; with no
	/// match the loop runs to the end and returns the list count, and a null session stops at index
	/// 0.
	/// </summary>
	private int GetSettingsCacheIndex(IManSession session)
	{
		int index = 0;
		try
		{
			for (index = 0; index < m_cachedSettings.Count; index++)
			{
				if (m_cachedSettings[index].SessionID == session.ServerName)
				{
					break;
				}
			}
		}
		catch
		{
		}
		return index;
	}

	private void listView_RemoveFolder(string folderObjectID)
	{
		if (string.IsNullOrEmpty(folderObjectID))
		{
			return;
		}
		ListViewItem removingItem = null;
		foreach(ListViewItem listViewItem in listView1.Items)
		{
			if (listViewItem.Tag != null && 
				((string)(listViewItem.Tag)) == folderObjectID)
			{
				removingItem = listViewItem;
				break;
			}
		}
		if (removingItem != null)
		{
			listView1.Items.Remove(removingItem);
		}
	}

	/// <summary>
	/// Builds a UNC-like path by prefixing each ancestor's name and then the database name; for
	/// example, folder Docs under Client A in database DB1 gives "\\DB1\Client A\Docs". If an
	/// exception occurs, the partly built text is returned.
	/// </summary>
	private string listView_FormFolderPath(IManFolder folder, string folderDispName)
	{
		StringBuilder sb = new StringBuilder(folderDispName);
		try
		{
			IManFolder folderTemp = folder.Parent;
			while (folderTemp != null)
			{
				sb.Insert(0, "\\");
				sb.Insert(0, folderTemp.Name);
				folderTemp = folderTemp.Parent;
			}
			sb.Insert(0, "\\");
			sb.Insert(0, folder.Database.Name);
			sb.Insert(0, "\\\\");
		}
		catch
		{
		}
		return sb.ToString();
	}

	private void buttonRemove_Click(object sender, EventArgs e)
	{
		// Removes by the ID in each selected row's Tag; the cache is updated from the list only
		// when OnCacheCurrentSession runs.
		foreach( ListViewItem listViewItem in listView1.SelectedItems)
		{
			listView_RemoveFolder((string)(listViewItem.Tag));
		}
	}

	/// <summary>
	/// Saves the shown server first; only when that succeeds is the auto-sync flag stored and the
	/// dialog closed with OK, otherwise the result is set to Cancel.
	/// </summary>
	private void buttonOK_Click(object sender, EventArgs e)
	{
		if (OnCacheCurrentSession())
		{
            EnableAutoSync(checkBoxAutoSync.Checked);
			this.DialogResult = DialogResult.OK;

			Close();
		}
		else
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}

	private void WsSyncOptionsForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		PersistWindowPlacement();
	}
	
	/*	save window placement to HKCU\Software\Jaldenex\Worksite\8.0\OffSite\WindowPlacement
	 */
	private void PersistWindowPlacement()
	{
		// CreateSubKey opens the key or creates it; the value is stored as "X Y Width Height" in
		// one string.
		using (RegistryKey ioregWindowPlacement =
				Registry.CurrentUser.CreateSubKey(
					@"software\jaldenex\worksite\8.0\offsite\windowplacement"))
		{
			if (ioregWindowPlacement != null)
			{
				ioregWindowPlacement.SetValue("SyncOptionsForm", 
					string.Format("{0} {1} {2} {3}",
					this.Location.X,
					this.Location.Y,
					this.Size.Width,
					this.Size.Height),
					RegistryValueKind.String);
			}
		}
	}
	/* load window placement from HKCU\Software\Jaldenex\Worksite\8.0\OffSite\WindowPlacement. 
	 */
	private void LoadWindowPlacement()
	{
		using (RegistryKey ioregWindowPlacement =
			Registry.CurrentUser.OpenSubKey(
				@"software\jaldenex\worksite\8.0\offsite\windowplacement", false))
		{
			if (ioregWindowPlacement != null)
			{
				string strWindowPlacement = 
					ioregWindowPlacement.GetValue("SyncOptionsForm", string.Empty).ToString();

					if (!string.IsNullOrEmpty(strWindowPlacement))
					{
						// Only the first two space-separated fields are used, so "100 200 640 480"
						// moves the form to (100, 200) and the stored size is not applied. A
						// malformed value throws out of this method.
						int valuePos = strWindowPlacement.IndexOf(' ');
						int locX = Int32.Parse(
							strWindowPlacement.Substring(
							0, valuePos));
						strWindowPlacement = strWindowPlacement.Substring(valuePos+1);

						valuePos = strWindowPlacement.IndexOf(' ');
						int locY = Int32.Parse(
							strWindowPlacement.Substring(
							0, valuePos));

						this.Location = new Point(locX, locY);
					}
			}
		}
	}

	void buttonHelp_Click(object sender, System.EventArgs e)
	{
        System.Windows.Forms.Help.ShowHelp(this, helpProvider1.HelpNamespace);
	}

	/// <summary>
	/// Opens the selection dialog seeded with the IDs already listed, then adds every newly chosen
	/// item to the list and to the cache. An item that does not resolve to a folder throws and ends
	/// the loop without a message.
	/// </summary>
	void buttonAdd_Click(object sender, System.EventArgs e)
	{
		try
		{
			WsSyncSelectionForm form = new WsSyncSelectionForm();
			IManSession session = GetCurrentSession();
			form.WorksiteSession = session;
			if (session == null)
			{
				return;
			}
			foreach (ListViewItem listViewItem in listView1.Items)
			{
				if (listViewItem.Tag  != null )
				{
					form.IncludedItems.Add(listViewItem.Tag.ToString());
				}
			}
			if (form.ShowDialog() == DialogResult.OK)
			{
				int cachedIndex = GetSettingsCacheIndex(session);
				foreach(string strSID in form.NewlyIncludedItems)
				{
                    IManFolder iFolder = session.DMS.GetObjectBySID(strSID) as IManFolder;
					listView_AddIncludedFolder(iFolder);
					// The cache check avoids duplicate IDs, because listView_AddIncludedFolder
					// only deduplicates list rows.
					if (!m_cachedSettings[cachedIndex].IncludedItems.Contains(iFolder.ObjectID))
					{
						// Update the cache
						m_cachedSettings[cachedIndex].IncludedItems.Add(iFolder.ObjectID);
					}
				}
			}
		}
		catch
		{
		}
	}

	private void numericUpDownSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// An empty box is committed as 0 so Value is defined after the user clears the text.
		if (this.numericUpDownSize.Text == "")
		{
			this.numericUpDownSize.Value = 0;
		}
	}

	private void numericUpDownTime_Leave(object sender, EventArgs e)
	{
		// Rewrites the box text from its committed Value, so the display matches the number that
		// will be read.
		if (sender is NumericUpDown)
		{
			((NumericUpDown)sender).Text = ((NumericUpDown)sender).Value.ToString();
		}
	}

	private void numericUpDownSize_Leave(object sender, EventArgs e)
	{
		if (sender is NumericUpDown)
		{
			((NumericUpDown)sender).Text = ((NumericUpDown)sender).Value.ToString();
		}
	}

	void buttonCancel_Click(object sender, System.EventArgs e)
	{		
		this.DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// Points context help at the topic for the selected tab; any other tab index keeps the
	/// previous keyword.
	/// </summary>
	void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (tabControl1.SelectedIndex == 0)
		{
			helpProvider1.SetHelpKeyword(this, "/OffSite/Item_Selection.htm");
		}
		if (tabControl1.SelectedIndex == 1)
		{
			helpProvider1.SetHelpKeyword(this, "/OffSite/Item_Filtering.htm");
		}
	}

	/// <summary>
	/// Reads DisableOffsiteAutoSync from the current user's key when that value exists, and
	/// otherwise from the local machine's key. Auto-sync counts as disabled only when the value
	/// parses to 1; a missing or non-numeric value leaves the flag at 0, which means enabled.
	/// </summary>
	private bool IsAutoSyncEnable()
	{
		int iAutoSyncFlag = 0;
		bool disabled = true;

		//Check HKEY_CURRENT_USER\Software\Jaldenex\Worksite\OffSite: DisableOffsiteAutoSync
		using (RegistryKey kuser = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\OffSite",false))
		{
			if (kuser != null)
			{
				object k_value = kuser.GetValue("DisableOffsiteAutoSync");
				if (k_value != null)
				{
					Int32.TryParse(k_value.ToString(), out iAutoSyncFlag);
					// Here disabled means the user-level value was not found; clearing it skips
					// the machine-level lookup, so a user value always overrides the machine
					// value.
					disabled = false;
				}
			}
		}
		if (disabled)
		{
			//Check HKEY_LOCAL_MACHINE\Software\Jaldenex\Worksite\OffSite: DisableOffsiteAutoSync
			using (RegistryKey kmachine =
				Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\OffSite",false))
			{
				if (kmachine != null)
				{
					object know_value = kmachine.GetValue("DisableOffsiteAutoSync");
					if (know_value != null)
					{
						Int32.TryParse(know_value.ToString(), out iAutoSyncFlag);
					}
				}
			}
		}

		return !(iAutoSyncFlag == 1);
	}

	private void EnableAutoSync(bool bEnable)
	{
		using (RegistryKey kuser =
			Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\OffSite"))
		{
			if (kuser != null)
			{
				// The inverse of the checkbox is stored: 0 when enabled and 1 when disabled,
				// written as an integer, which IsAutoSyncEnable reads back.
				kuser.SetValue("DisableOffsiteAutoSync", (bEnable?0:1));
			}
		}
	}

	private void checkBoxExcludeOnTime_CheckedChanged(object sender, EventArgs e)
	{
		// The time box and its label are usable only while the time filter is checked; the size
		// handler below does the same for the size controls.
		bool bEnabled = this.checkBoxExcludeOnTime.Checked;
		this.numericUpDownTime.Enabled = bEnabled;
		this.labelTime.Enabled = bEnabled;
	}

	private void checkBoxExcludeOnSize_CheckedChanged(object sender, EventArgs e)
	{
		bool bEnabled = this.checkBoxExcludeOnSize.Checked;
		this.numericUpDownSize.Enabled = bEnabled;
		this.labelSize.Enabled = bEnabled;
	}
}	//public class WsSyncOptionsForm : LocalizableWsSyncOptionsForm
}	//namespace Jaldenex.Worksite.Offsite 

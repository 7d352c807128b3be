/*
 * Holds user-preference settings and additional-property settings as in-memory collections. They
 * can be filled from the live server connection, from local machine registry keys, or from the
 * offline store through OffSiteMainDbUtils, and they can be written back to that store.
 * UserPreferencesSettings keeps preferences in insertion order plus a lookup by preference type.
 * AdditionalPropertiesSettings keeps properties in insertion order plus lookups by SID and by
 * case-insensitive name. Each bulk load clears the collections first, so a reload replaces rather
 * than merges. Most loads skip entries whose caption or name is empty.
 */
using System;
using System.Collections;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.OffSite;
using System.Collections.Generic;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.Exceptions;
namespace Com.Jaldenex.MobileMode
{
	#region UserPreferencesSettings
	/// <summary>
	/// An ordered collection of per-type preference settings plus the work area caption.
	/// m_UserPreferences fixes the index order, m_UserPreferencesByID gives lookup by
	/// imPreferenceType, and InternalAdd keeps the two in step.
	/// </summary>
	[Serializable]
	internal class UserPreferencesSettings
	{
		#region InternalConstants
		/// <summary>
		/// Form caption numbers read in LoadFromOnline. Only 500 to 507 are used: 500 supplies the
		/// work area caption, and 501 to 507 are mapped by their offset from 501 in
		/// ConvertCaptionNodeType.
		/// </summary>
		private const int IM_PREFS_MY_WORKSITE		= 500;   
		private const int IM_PREFS_CHECKEDOUT_DOCUMENTS		= 501;   
		private const int IM_PREFS_DOCUMENT_WORKLIST			= 502;   
		private const int IM_PREFS_RECENT_SEARCHES			= 503;   
		private const int IM_PREFS_MATTER_WORKLIST			= 504;   
		private const int IM_PREFS_MY_MATTERS					= 505;   
		private const int IM_PREFS_MY_FAVORITES				= 506;   
		private const int IM_WORKSITE_EXPLORER					= 507;  
		#endregion InternalConstants

		internal UserPreferencesSettings()
		{
		}

		#region Internal
		/// <summary>
		/// One-based lookup. With three entries, index 3 returns the element at list position 2,
		/// while index 4 exceeds Count and raises RangeException.
		/// </summary>
		internal UserPreferenceSettings IternalItemByIndex(int OneBasedIndex)
		{
			if(OneBasedIndex > m_UserPreferences.Count)
			{
				throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
			}
			return(UserPreferenceSettings)m_UserPreferences[OneBasedIndex - 1];
		}
		/// <summary>
		/// Looks up by preference type. A type that was never added raises CollectionException
		/// naming the requested ID instead of returning null.
		/// </summary>
		internal UserPreferenceSettings InternalItemByID(imPreferenceType captionID)
		{
			if(!m_UserPreferencesByID.ContainsKey(captionID))
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "CaptionID=" + captionID, "UserPreferenceSettings");
			}
			return(UserPreferenceSettings)m_UserPreferencesByID[captionID];
		}
		internal string WorkAreaCaption
		{
			get
			{
				return m_WorkAreaCaption;
			}
		}
		internal ArrayList UserPreferences
		{
			get
			{
				return m_UserPreferences;
			}
		}
		#endregion Internal

		#region InternalClear
		internal bool InternalContainsByID(imPreferenceType captionID)
		{
			return m_UserPreferencesByID.ContainsKey(captionID);
		}
		/// <summary>
		/// Resets both collections and the caption together, so the list and the lookup stay
		/// consistent. The bulk loads call this before filling.
		/// </summary>
		internal void InternalClear()
		{
			m_UserPreferences.Clear();
			m_UserPreferencesByID.Clear();
			m_WorkAreaCaption = "";
		}
		#endregion InternalClear

		#region InternalAdd
		/// <summary>
		/// Checks the lookup before touching either collection, so a duplicate CaptionID throws
		/// without leaving a half-added entry. Otherwise the entry is appended to the ordered list,
		/// which decides its index.
		/// </summary>
		internal void InternalAdd(UserPreferenceSettings userPreferenceSettings)
		{
			if(m_UserPreferencesByID.ContainsKey(userPreferenceSettings.CaptionID))
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
			}
			m_UserPreferences.Add(userPreferenceSettings);
			m_UserPreferencesByID.Add(userPreferenceSettings.CaptionID, userPreferenceSettings);		

		}
		#endregion InternalAdd

		#region Offline
		/// <summary>
		/// Replaces the contents with the rows stored for this session name. Rows whose loaded
		/// Caption is empty are dropped. Two rows that load the same CaptionID make InternalAdd
		/// throw partway through, leaving the earlier rows in place.
		/// </summary>
		internal void LoadFromOffline(string sessionName)
		{
			this.InternalClear();
			
			IList<Db.UserPreferences> UPT = OffSiteMainDbUtils.getUserPreferences(sessionName);
			
			UserPreferenceSettings MyUserPreferenceSettings;
			foreach (Db.UserPreferences db in UPT)
			{
				MyUserPreferenceSettings = new UserPreferenceSettings();
				MyUserPreferenceSettings.LoadFromOffline(db);
				if(MyUserPreferenceSettings.Caption != "")
				{
					InternalAdd(MyUserPreferenceSettings);
				}
			}
		}

		/// <summary>
		/// Writes one row per held preference in list order, labels each with the name from
		/// ConvertEnumToString, and passes the whole list to the offline store for this session
		/// name.
		/// </summary>
		internal void SaveToOffline(string sessionName)
		{			
			List<Db.UserPreferences> UPT = new List<Db.UserPreferences>();
			Db.UserPreferences upData;
			foreach (UserPreferenceSettings UPS in this.m_UserPreferences)
			{
				upData = new Db.UserPreferences();				
				UPS.SaveToOffline(upData);
				upData.Name = ConvertEnumToString(UPS.CaptionID);
				UPT.Add(upData);
			}
			OffSiteMainDbUtils.setUserPreferences(sessionName, UPT);
		}
		#endregion Offline

		#region OnLineAndOffline
		/// <summary>
		/// Builds a single preference from the three tables keyed by preference type and adds it
		/// only when its caption is non-empty. It does not clear first, so the caller decides which
		/// types appear and in what order.
		/// </summary>
		internal void LoadFromOnline(Hashtable modifiable, Hashtable visible, Hashtable caption, imPreferenceType prefId)
		{
			string PrefIDName = prefId.ToString();
			UserPreferenceSettings MyUserPreferenceSettings = new UserPreferenceSettings();
			MyUserPreferenceSettings.LoadFromOnline(modifiable, visible, caption, prefId);
			if(MyUserPreferenceSettings.Caption != "")
			{
				InternalAdd(MyUserPreferenceSettings);
			}
		}

		/// <summary>
		/// Fills the collection from the server for the primary database in three passes (enabled
		/// flags, then visibility with alias and SID, then captions) before building the known
		/// preference types one by one.
		/// </summary>
		internal void LoadFromOnline(Connection session, string sessionName, string primaryDbName)
		{			
			InternalClear();
			m_WorkAreaCaption = "";

			//load all user preference node settings
			Hashtable modifiable = new Hashtable(7);
			Hashtable visible = new Hashtable(7);
			Hashtable alias = new Hashtable(7);
			Hashtable sid = new Hashtable(7);			
			Hashtable caption = new Hashtable(7);

			NRPreferenceList list1 = null;
			// The first pass records each node's IsEnabled as the modifiable flag, keyed by the
			// mapped preference type. Hashtable.Add throws if two kept nodes map to the same type.
			session.Dms.GetSystemPreferenceList(primaryDbName, out list1);
			foreach (NRPreference itm2 in list1)
			{
				// Unknown node types fall back to checked-out documents in ConvertNodeType, so they
				// are skipped here rather than colliding with the real checked-out entry in Add.
				imPreferenceType nodeEnum = ConvertNodeType((NRPreferenceNodesType)itm2.Sid);
				if(nodeEnum == imPreferenceType.imPreferenceCheckedOutDocuments && (NRPreferenceNodesType)itm2.Sid != NRPreferenceNodesType.iwSystemPreferenceMyCheckedOutDocs)
					continue;
				modifiable.Add(nodeEnum, itm2.IsEnabled != 0);
			}


			NRPreferenceList list = null;
			// The second pass fetches the same preference list again and stores the same IsEnabled
			// flag as visibility, along with the alias and SID for that type.
			session.Dms.GetSystemPreferenceList(primaryDbName, out list);
			foreach (NRPreference itm in list)
			{
				imPreferenceType nodeEnum = ConvertNodeType((NRPreferenceNodesType)itm.Sid);
				if(nodeEnum == imPreferenceType.imPreferenceCheckedOutDocuments && (NRPreferenceNodesType)itm.Sid != NRPreferenceNodesType.iwSystemPreferenceMyCheckedOutDocs)
					continue;
				visible.Add(nodeEnum, itm.IsEnabled != 0);
				alias.Add(nodeEnum, itm.Alias);
				sid.Add(nodeEnum, itm.Sid);
			}

			//load user preferences captions
			NRFormCaptionList list2 = null;
			// Captions outside 500 to 507 are ignored. For example, caption 503 maps through
			// offset 2 to search history, while 500 only sets the work area caption and adds no
			// table entry.
			session.Dms.getFormCaptions(primaryDbName, 1, out list2);
			foreach (NRFormCaption itm1 in list2)
			{
				if(itm1.Number >= IM_PREFS_MY_WORKSITE && itm1.Number <= IM_WORKSITE_EXPLORER)
				{
					if(itm1.Number == IM_PREFS_MY_WORKSITE)
					{
						m_WorkAreaCaption = itm1.Caption;
					}
					else
					{
						imPreferenceType nodeEnum = ConvertCaptionNodeType(itm1.Number);
						caption.Add(nodeEnum, itm1.Caption);
					}
				}
			}

			//load each user preference
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceCheckedOutDocuments);
			// These calls, starting with checked-out documents just above, fix the order seen
			// through UserPreferences and IternalItemByIndex. A type that ends up with an empty
			// caption is left out, and later types move down one index.
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceExplorer);
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceFavorites);
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceRecentWorkspaces);
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceSearchHistory);
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceSubscriptions);
			this.LoadFromOnline(modifiable, visible, caption, imPreferenceType.imPreferenceWorklist);
		}
		#endregion OnLineAndOffline



		#region privates
		#region Members
		/// <summary>
		/// The caption for number 500 from the server, or empty. It is kept apart from the per-type
		/// list and is reset by InternalClear.
		/// </summary>
		private string							m_WorkAreaCaption = "";
		/// <summary>
		/// Lookup by imPreferenceType. It holds the same objects as the ordered list as long as
		/// changes go through InternalAdd and InternalClear.
		/// </summary>
		private Hashtable						m_UserPreferencesByID = new Hashtable(16);
		private ArrayList						m_UserPreferences = new ArrayList(16);
		#endregion Members

		#region PrivateFunctions
		/// <summary>
		/// Produces the name stored in each offline row. The strings equal the enum member names,
		/// and any other value yields an empty name.
		/// </summary>
		private string ConvertEnumToString(imPreferenceType pt)
		{
			switch(pt)
			{
				case imPreferenceType.imPreferenceCheckedOutDocuments:
					return "imPreferenceCheckedOutDocuments";
				case imPreferenceType.imPreferenceExplorer:
					return "imPreferenceExplorer";
				case imPreferenceType.imPreferenceFavorites:
					return "imPreferenceFavorites";
				case imPreferenceType.imPreferenceRecentWorkspaces:
					return "imPreferenceRecentWorkspaces";
				case imPreferenceType.imPreferenceSearchHistory:
					return "imPreferenceSearchHistory";
				case imPreferenceType.imPreferenceSubscriptions:
					return "imPreferenceSubscriptions";
				case imPreferenceType.imPreferenceWorklist:
					return "imPreferenceWorklist";
				default:
					return "";
			}
		}

		/// <summary>
		/// Maps a server node type to a preference type. Any unlisted node falls back to
		/// checked-out documents, which is why LoadFromOnline compares the raw Sid again after
		/// calling this.
		/// </summary>
		private imPreferenceType ConvertNodeType(NRPreferenceNodesType nt)
		{
			switch (nt)
			{
				case NRPreferenceNodesType.iwSystemPreferenceMyCheckedOutDocs:					
					return imPreferenceType.imPreferenceCheckedOutDocuments;
				case NRPreferenceNodesType.iwSystemPreferenceMyDocumentWorkList:					
					return imPreferenceType.imPreferenceWorklist;
				case NRPreferenceNodesType.iwSystemPreferenceMyRecentSearches:					
					return imPreferenceType.imPreferenceSearchHistory;
				case NRPreferenceNodesType.iwSystemPreferenceMyRecentWorkSpaces:					
					return imPreferenceType.imPreferenceRecentWorkspaces;
				case NRPreferenceNodesType.iwSystemPreferenceMyRecentWorkspaceSubscriptionList:					
					return imPreferenceType.imPreferenceSubscriptions;
				case NRPreferenceNodesType.iwSystemPreferenceMyWorkspaceFolder:					
					return imPreferenceType.imPreferenceFavorites;
				case NRPreferenceNodesType.iwSystemPreferenceWorkS_Explorer:					
					return imPreferenceType.imPreferenceExplorer;
				default:
					return imPreferenceType.imPreferenceCheckedOutDocuments;
			}
		}

		/// <summary>
		/// Works on the offset from 501: 507 gives 6 and selects the explorer case, and 502 gives 1
		/// and selects the worklist. Numbers outside 501 to 507 fall back to checked-out documents,
		/// but the caller only passes 501 to 507.
		/// </summary>
		private imPreferenceType ConvertCaptionNodeType(long nt)
		{
			switch (nt - IM_PREFS_CHECKEDOUT_DOCUMENTS)
			{
				case 0:					
					return imPreferenceType.imPreferenceCheckedOutDocuments;
				case 1:		
					return imPreferenceType.imPreferenceWorklist;
				case 2:				
					return imPreferenceType.imPreferenceSearchHistory;
				case 3:		
					return imPreferenceType.imPreferenceRecentWorkspaces;
				case 4:			
					return imPreferenceType.imPreferenceSubscriptions;
				case 5:	
					return imPreferenceType.imPreferenceFavorites;
				case IM_WORKSITE_EXPLORER - IM_PREFS_CHECKEDOUT_DOCUMENTS:				
					return imPreferenceType.imPreferenceExplorer;
				default:
					return imPreferenceType.imPreferenceCheckedOutDocuments;
			}
		}
    #endregion PrivateFunctions
	#endregion privates
	}
	#endregion UserPreferences

	#region AdditionalPropertiesSettings
	/// <summary>
	/// An ordered set of name/value properties with lookups by SID and by name. It is loaded from
	/// server configuration, database configuration, local registry settings, or the offline store
	/// at database, session or sessionless scope. It is saved back per offline scope.
	/// </summary>
	[Serializable]
	public class AdditionalPropertiesSettings
	{
		internal AdditionalPropertiesSettings()
		{
		}
		#region Members
		private Hashtable						m_AdditionalPropertiesBySID = new Hashtable(16);
		/// <summary>
		/// Name lookup ignores case under the invariant culture, so "Path" and "path" count as the
		/// same property, both for ItemByName and for duplicate detection in InternalAdd.
		/// </summary>
		private Hashtable						m_AdditionalPropertiesByName = new Hashtable(16, StringComparer.InvariantCultureIgnoreCase);
		private ArrayList						m_AdditionalProperties = new ArrayList(16);

		#endregion Members
		#region public

		#region Common Enumerator
		internal int Count
		{
			get
			{
				// Counts the SID table, which matches the list length while entries are added only
				// through InternalAdd.
				return m_AdditionalPropertiesBySID.Count;
			}
		}

		#endregion Common Enumerator
		#endregion public
		#region private
		#region Common InternalAdd
		/// <summary>
		/// Both duplicate checks run before any insertion, so a clash on SID or on name throws
		/// while all three collections still agree.
		/// </summary>
		private void InternalAdd(AdditionalPropertySettings additionalPropertySettings)
		{
			if(m_AdditionalPropertiesBySID.ContainsKey(additionalPropertySettings.SID))
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
			}
			if(m_AdditionalPropertiesByName.ContainsKey(additionalPropertySettings.Name))
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
			}
			m_AdditionalPropertiesBySID.Add(additionalPropertySettings.SID, additionalPropertySettings);
			m_AdditionalPropertiesByName.Add(additionalPropertySettings.Name, additionalPropertySettings);
			m_AdditionalProperties.Add(additionalPropertySettings);
		}
		#endregion Common InternalAdd

		#region Common InternalClear
		private void InternalClear()
		{
			m_AdditionalPropertiesBySID.Clear();
			m_AdditionalPropertiesByName.Clear();
			m_AdditionalProperties.Clear();
		}

		#endregion Common InternalClear

		#region Common Enumerator
		internal Hashtable ItemsBySID
		{
			get
			{
				return m_AdditionalPropertiesBySID;
			}
		}
		internal Hashtable ItemsByName
		{
			get
			{
				return m_AdditionalPropertiesByName;
			}
		}
		internal ArrayList Items
		{
			get
			{
				return m_AdditionalProperties;
			}
		}
		#endregion Common Enumerator

		#region Common Item
		internal AdditionalPropertySettings ItemBySID(int sid)
		{
			if(!m_AdditionalPropertiesBySID.ContainsKey(sid))
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "ItemSID=" + sid, "AdditionalPropertySettings");
			}
			return(AdditionalPropertySettings)m_AdditionalPropertiesBySID[sid];
		}

		internal AdditionalPropertySettings ItemByName(string name)
		{
			if(!m_AdditionalPropertiesByName.ContainsKey(name))
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, name, "AdditionalPropertySettings");
			}
			return(AdditionalPropertySettings)m_AdditionalPropertiesByName[name];
		}

		/// <summary>
		/// Uses the same one-based convention as the preference list: index 1 is the first entry in
		/// insertion order, and an index above Count raises RangeException.
		/// </summary>
		internal AdditionalPropertySettings ItemByIndex(int OneBasedIndex)
		{
			if(OneBasedIndex > m_AdditionalProperties.Count)
			{
				throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
			}
			return(AdditionalPropertySettings)m_AdditionalProperties[OneBasedIndex - 1];
		}

		#endregion Common Item
		#region GetCOMObject
		//Get COM Object Functions
		internal DatabaseAdditionalProperties GetCOMObject(Database db)
		{
			// Each GetCOMObject overload delegates to the wrapper type's GetFor, passing the
			// owning object together with this collection.
			return DatabaseAdditionalProperties.GetFor(db, this);
		}
		internal SessionAdditionalProperties GetCOMObject(Session session)
		{
			return SessionAdditionalProperties.GetFor(session, this);
		}
		internal DMSAdditionalProperties GetCOMObject(DMS dms)
		{
			return DMSAdditionalProperties.GetFor(dms, this);
		}
		#endregion GetCOMObject

		#region offline
		/// <summary>
		/// Replaces the contents with the rows stored for one database within a session. Rows with
		/// an empty name are skipped. Stored SIDs are kept as they are, so a repeated SID or name
		/// makes InternalAdd throw.
		/// </summary>
		internal void LoadFromOffline_Database(string sessionName, string dbName)
		{
			InternalClear();
		

			IList<SessionDatabaseMapAdditionalProperties> AP = OffSiteMainDbUtils.getDatabaseAdditionalProperties(sessionName, dbName);
			foreach (SessionDatabaseMapAdditionalProperties db in AP)
			{
				AdditionalPropertySettings MyAdditionalPropertySettings = new AdditionalPropertySettings();
				MyAdditionalPropertySettings.LoadFromOffline(db);
				if(MyAdditionalPropertySettings.Name != "")
				{
					InternalAdd(MyAdditionalPropertySettings);
				}
			}
		}
		internal void SaveToOffline_Database(string sessionName, string dbName)
		{
			// Copies the SID, name and value of each property in list order, so a later
			// LoadFromOffline_Database gets the same SIDs back.
			List<SessionDatabaseMapAdditionalProperties> AP = new List<SessionDatabaseMapAdditionalProperties>();
			SessionDatabaseMapAdditionalProperties Data = null;
			foreach (AdditionalPropertySettings MyAdditionalPropertySettings in m_AdditionalProperties)
			{
				Data = new SessionDatabaseMapAdditionalProperties();
				
				Data.SID = MyAdditionalPropertySettings.SID;
				Data.Name = MyAdditionalPropertySettings.Name;
				Data.Value = MyAdditionalPropertySettings.Value;
				AP.Add(Data);
			}
			OffSiteMainDbUtils.setDatabaseAdditionalProperties(sessionName, dbName, AP);
		}
		/// <summary>
		/// Session-scoped counterpart of LoadFromOffline_Database, keyed only by session name, with
		/// the same skipping and duplicate rules.
		/// </summary>
		internal void LoadFromOffline_Session(string sessionName)
		{
			InternalClear();
		

			IList<Db.SessionAdditionalProperties> AP = OffSiteMainDbUtils.getSessionAdditionalProperties(sessionName);
			foreach (Db.SessionAdditionalProperties db in AP)
			{
				AdditionalPropertySettings MyAdditionalPropertySettings = new AdditionalPropertySettings();
				MyAdditionalPropertySettings.LoadFromOffline(db);
				if(MyAdditionalPropertySettings.Name != "")
				{
					InternalAdd(MyAdditionalPropertySettings);
				}
			}
		}

		internal void SaveToOffline_Session(string sessionName)
		{
			List<Db.SessionAdditionalProperties> AP = new List<Db.SessionAdditionalProperties>();
			Db.SessionAdditionalProperties Data = null;
			foreach (AdditionalPropertySettings MyAdditionalPropertySettings in m_AdditionalProperties)
			{
				Data = new Db.SessionAdditionalProperties();
				
				Data.SID = MyAdditionalPropertySettings.SID;
				Data.Name = MyAdditionalPropertySettings.Name;
				Data.Value = MyAdditionalPropertySettings.Value;
				AP.Add(Data);
			}
			OffSiteMainDbUtils.setSessionAdditionalProperties(sessionName, AP);
		}
		/// <summary>
		/// Loads properties not tied to any session, with the same empty-name skipping and
		/// duplicate rules as the other offline loads.
		/// </summary>
		internal void LoadFromOffline_Sessionless()
		{
			InternalClear();
		

			IList<AdditionalProperties> AP = OffSiteMainDbUtils.getAdditionalProperties();
			foreach (AdditionalProperties db in AP)
			{
				AdditionalPropertySettings MyAdditionalPropertySettings = new AdditionalPropertySettings();
				MyAdditionalPropertySettings.LoadFromOffline(db);
				if(MyAdditionalPropertySettings.Name != "")
				{
					InternalAdd(MyAdditionalPropertySettings);
				}
			}
		}
		internal void SaveToOffline_Sessionless()
		{
			List<AdditionalProperties> AP = new List<AdditionalProperties>();
			AdditionalProperties Data = null;
			foreach (AdditionalPropertySettings MyAdditionalPropertySettings in m_AdditionalProperties)
			{
				Data = new AdditionalProperties();
				
				Data.SID = MyAdditionalPropertySettings.SID;
				Data.Name = MyAdditionalPropertySettings.Name;
				Data.Value = MyAdditionalPropertySettings.Value;
				AP.Add(Data);
			}
			OffSiteMainDbUtils.setAdditionalProperties(AP);
		}
		#endregion offline

		#region online
		#region Server 
		/// <summary>
		/// Reads the server configuration from the live connection and turns each registry
		/// name/value pair into a property. Each property gets a fresh SID from the shared counter,
		/// so SIDs differ on every reload.
		/// </summary>
		internal void LoadFromOnline(Connection session)
		{
			InternalClear();
			NRServerConfiguration ServerConfig = null;
			session.Dms.GetServerConfiguration(out ServerConfig);
			string ServerName = ServerConfig.ServerName;
			NRNameValuePairList list = ServerConfig.ServerRegistryKeyList;
			int c = list.Count;
			for (int i = 0; i < c; i++)
			{
				NRNameValuePair nvPair = list.Item(i);
				AdditionalPropertySettings AdditionalProperty = new AdditionalPropertySettings();
				AdditionalProperty.LoadFromOnline(nvPair);
				if(AdditionalProperty.Name != "")
				{
					InternalAdd(AdditionalProperty);
				}
			}
		}
		#endregion Server
		#region Database
		internal void LoadFromOnline(NRDatabaseConfiguration databaseConfiguration)
		{
			InternalClear();
			// Same steps as the server load, but over the database configuration's registry key
			// list: items are fetched by zero-based position and empty names are skipped.
			NRNameValuePairList list = databaseConfiguration.DatabaseRegistryKeyList;
			int c = list.Count;
			for (int i = 0; i < c; i++)
			{
				NRNameValuePair nvPair = list.Item(i);
				AdditionalPropertySettings AdditionalProperty = new AdditionalPropertySettings();
				AdditionalProperty.LoadFromOnline(nvPair);
				if(AdditionalProperty.Name != "")
				{
					InternalAdd(AdditionalProperty);
				}
			}
		}
		#endregion Database
		#region DMS
		/// <summary>
		/// Builds properties from local machine registry settings plus the supplied protocol
		/// version. For each value the 8.0 key is tried first, and the Client key only when that
		/// value is absent there. If an 8.0 key itself is missing, its whole group is skipped even
		/// when the matching Client key exists.
		/// </summary>
		internal void LoadFromOnline(string protocolVersion)
		{
			//get registry settings
			InternalClear();
			string RegSysKeyFolderAcessCompatFlag = "FolderAccessCompatibleFlag";
			string RegSysKeyTrustedLoginType = "Trusted Login Type";
			string RegSysKeyServicePort = "Service Port";
			string RegSysKeySerializeDatabaseSearches = "Serialize Database Searches";
			string RegSysKeyInstallPath = "Path";
			string RegSysKeyProtocolVersion = "ProtocolVersion";


			using (Microsoft.Win32.RegistryKey key80_1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Jaldenex\\Worksite\\8.0\\Common"))
			{
				using (Microsoft.Win32.RegistryKey key70_1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Jaldenex\\Worksite\\Client\\Common"))
				{
					if (key80_1 != null)
					{
						//System folder access flag
						string rsValueStr = "";//System string value
						// If the value is absent from both keys it stays an empty string. The cast
						// expects a string registry value.
						object rsValue = key80_1.GetValue(RegSysKeyFolderAcessCompatFlag);
						if(rsValue == null && key70_1 != null)
						{
							rsValue = key70_1.GetValue(RegSysKeyFolderAcessCompatFlag);
						}
						if (rsValue != null)
						{
							rsValueStr = (System.String)rsValue;
						}
						AdditionalPropertySettings AdditionalProperty = new AdditionalPropertySettings();
						AdditionalProperty.LoadFromOnline(RegSysKeyFolderAcessCompatFlag, rsValueStr);
						// Unlike the other loads, these registry entries are added even when their
						// value is empty, so the name is always present while the 8.0 key exists.
						InternalAdd(AdditionalProperty);
						
						//Get Trusted login Type
						int rsValue1Int = -1;
						// Integer settings default to -1 when absent from both keys and are stored
						// as text. A registry DWORD comes back as Int32, so a stored 1 becomes
						// "1".
						object rsValue1 = key80_1.GetValue(RegSysKeyTrustedLoginType);
						if(rsValue1 == null && key70_1 != null)
						{
							rsValue1 = key70_1.GetValue(RegSysKeyTrustedLoginType);
						}
						if (rsValue1 != null)
						{
							rsValue1Int = (System.Int32)rsValue1;
						}
						AdditionalProperty = new AdditionalPropertySettings();
						AdditionalProperty.LoadFromOnline(RegSysKeyTrustedLoginType, rsValue1Int.ToString());
						InternalAdd(AdditionalProperty);

						string rsValue2Str = "";//System string value
						object rsValue2 = key80_1.GetValue(RegSysKeyServicePort);
						if(rsValue2 == null && key70_1 != null)
						{
							rsValue2 = key70_1.GetValue(RegSysKeyServicePort);
						}
						if (rsValue2 != null)
						{
							rsValue2Str = (System.String)rsValue2;
						}
						AdditionalProperty = new AdditionalPropertySettings();
						AdditionalProperty.LoadFromOnline(RegSysKeyServicePort, rsValue2Str);
						InternalAdd(AdditionalProperty);
					}							
				}	
			}

			using (Microsoft.Win32.RegistryKey key80_1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Jaldenex\\Worksite\\8.0\\Common\\Options"))
			{
				using (Microsoft.Win32.RegistryKey key70_1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Jaldenex\\Worksite\\Client\\Common\\Options"))
				{
					if (key80_1 != null)
					{
						int rsValue1Int = -1;
						object rsValue1 = key80_1.GetValue(RegSysKeySerializeDatabaseSearches);
						if(rsValue1 == null && key70_1 != null)
						{
							rsValue1 = key70_1.GetValue(RegSysKeySerializeDatabaseSearches);
						}
						if (rsValue1 != null)
						{
							rsValue1Int = (System.Int32)rsValue1;
						}
						AdditionalPropertySettings AdditionalProperty = new AdditionalPropertySettings();
						AdditionalProperty.LoadFromOnline(RegSysKeySerializeDatabaseSearches, rsValue1Int.ToString());
						InternalAdd(AdditionalProperty);
					}
				}
			}

			using (Microsoft.Win32.RegistryKey key80_2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Jaldenex\\Worksite\\8.0\\Common\\InstallRoot"))
			{
				using (Microsoft.Win32.RegistryKey key70_2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Jaldenex\\Worksite\\Client\\Common\\InstallRoot"))
				{
					if (key80_2 != null)
					{
						string rsValue2Str = "";//System string value
						object rsValue2 = key80_2.GetValue(RegSysKeyInstallPath);
						if(rsValue2 == null && key70_2 != null)
						{
							rsValue2 = key70_2.GetValue(RegSysKeyInstallPath);
						}
						if (rsValue2 != null)
						{
							rsValue2Str = (System.String)rsValue2;
						}
						AdditionalPropertySettings AdditionalProperty = new AdditionalPropertySettings();
						AdditionalProperty.LoadFromOnline(RegSysKeyInstallPath, rsValue2Str);
						InternalAdd(AdditionalProperty);
					}
				}
			}
			{
				// Added unconditionally, so ProtocolVersion is present even when no registry key
				// exists. With all three 8.0 keys present, this method yields six properties.
				AdditionalPropertySettings AdditionalProperty = new AdditionalPropertySettings();
				AdditionalProperty.LoadFromOnline(RegSysKeyProtocolVersion, protocolVersion);
				InternalAdd(AdditionalProperty);
			}
		}
		#endregion DMS
		#endregion online
		#endregion private
	}
	#endregion AdditionalPropertiesSettings

	#region AdditionalPropertySettings
	/// <summary>
	/// One name/value property with a numeric SID. Offline loads copy the stored SID, while online
	/// loads take the next number from a static counter shared by every instance in the process.
	/// </summary>
	[Serializable]
	public class AdditionalPropertySettings
	{
		#region Members
		/// <summary>
		/// Static, so numbering continues across all collections and reloads. It starts at 0 and
		/// InternalClear does not reset it.
		/// </summary>
		private static int m_GetNextSID;
		private string						m_Name;
		private string						m_Value;
		private int							m_SID;
		#endregion Members

		#region Common Properties
		internal AdditionalPropertySettings()
		{
		}
		private int GetNextSID()
		{
			// Post-increment: the first call returns 0, the next returns 1, and so on.
			return m_GetNextSID++;
		}

		#region Public Properties
		internal string Name
		{
			get
			{
				return m_Name;
			}
		}

		internal string Value
		{
			get
			{
				return m_Value;
			}
		}

		#endregion Public Properties

		#region Private Properties
		internal int SID
		{
			get
			{
				return m_SID;
			}

		}
		#endregion Private Properties
		#endregion Common Properties
		#region GetCOMObject
		//Get COM Object Functions
		internal DatabaseAdditionalProperty GetCOMObject(Database db)
		{
			return DatabaseAdditionalProperty.GetFor(db, this);
		}

		internal SessionAdditionalProperty GetCOMObject(Session session)
		{
			return SessionAdditionalProperty.GetFor(session, this);
		}

		internal DMSAdditionalProperty GetCOMObject(DMS dms)
		{
			return DMSAdditionalProperty.GetFor(dms, this);
		}
		#endregion GetCOMObject

		#region offline
		/// <summary>
		/// The three offline overloads differ only in row type; each takes the name, value and SID
		/// verbatim.
		/// </summary>
		internal void LoadFromOffline(SessionDatabaseMapAdditionalProperties dbAp)
		{
			m_Name = dbAp.Name;
			m_Value = dbAp.Value;
			m_SID = dbAp.SID;
		}
		internal void LoadFromOffline(Db.SessionAdditionalProperties dbAp)
		{
			m_Name = dbAp.Name;
			m_Value = dbAp.Value;
			m_SID = dbAp.SID;
		}
		internal void LoadFromOffline(AdditionalProperties dbAp)
		{
			m_Name = dbAp.Name;
			m_Value = dbAp.Value;
			m_SID = dbAp.SID;
		}
		#endregion offline
		#region online
		internal void LoadFromOnline(NRNameValuePair nvPair)
		{
			m_Name = nvPair.Name;
			m_Value = nvPair.Value;
			m_SID = GetNextSID();
		}
		#endregion online

		/// <summary>
		/// Used for the registry-derived entries and ProtocolVersion in the DMS load. As with
		/// server pairs, the SID comes from the shared counter.
		/// </summary>
		internal void LoadFromOnline(string name, string value)
		{
			m_Name = name;
			m_Value = value;
			m_SID = GetNextSID();
		}

	}// AdditionalPropertySettings
	#endregion AdditionalPropertySettings
}

/*
 * Provides COM-visible mobile-mode objects: a document type list loaded from the offsite database,
 * document collections, a read-only empty contents collection, the user's favorites folder and its
 * subfolders, and a folder search parameter. Several types are reached through static GetFor
 * methods that build a moniker string, look it up in the session's DMS cache, and construct a new
 * instance only on a miss. DocumentTypes keeps a lowercase name map and an ordered list that
 * InternalClear and InternalAdd change together. Its InternalPopulate overloads fill both stores
 * and then mark the object initialized. EmptyContents and FavoritesSubfolders throw from the
 * mutators they define here, while their reads check initialization first.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo ;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode 
{
	[ Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	// ------------------------------------------------------------------------------
	[System.Reflection.DefaultMember("Name")]
	[System.Runtime.InteropServices.ComVisible(true)]
	// ------------------------------------------------------------------------------
	public partial class DocumentTypes 
		: IManObjectBase,			IManDocumentTypes,			IManObject
		,							INRTDocumentTypes,		System.Collections.IEnumerable,			NRTDocumentTypes
	{
		/// <summary>
		/// The type descriptor is shared by every DocumentTypes instance and set once, when the
		/// class is first used.
		/// </summary>
		static DocumentTypes()
		{
			s_Type                       = new IManObjectTypeClass(imObjectType.imDocumentTypes );

		}	

		/// <summary>
		/// Builds the cache key from the database moniker. For a database whose Moniker is "DB1"
		/// the result is "DB1!DocumentTypes", so each database has one cached list.
		/// </summary>
		public static string GetMonikerFor( Database db )
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat( "{0}!DocumentTypes", db.Moniker );
			return sb.ToString();
		}

		// Synonym for GetMonikerFor when we're not concerned about getting the default behavior
		public static string GetMonikerForSearch( Database db, string SearchCriteria)
		{
			// Non-empty criteria yield an empty string, which GetForSearch reads as a search being
			// needed. Empty criteria yield the normal moniker. A null SearchCriteria throws here
			// on Length.
			if (SearchCriteria.Length > 0) return "";
			return GetMonikerFor( db );
		}

		public static DocumentTypes GetFor( Database db )
		{
			string mk = GetMonikerFor( db );
			// Looks up the shared list in the session's DMS cache and builds a new one only on a
			// miss.
			DocumentTypes this_one = (DocumentTypes) db.Sessioned.DMS.Cache.Request( mk );

			if ( this_one == null )
			{
				this_one = new DocumentTypes( db );
			}

			return this_one;
		}

		// Search versionA
		// Returns the default, if no search required, 
		public static DocumentTypes GetForSearch( Database db, string SearchCriteria, imSearchAttributeType searchType)
		{
			// A non-empty moniker means the criteria were empty, so the cached full list is used.
			// Otherwise a new filtered list is built on each call, without any cache lookup here.
			if (GetMonikerForSearch(db, SearchCriteria).Length > 0) 
				return DocumentTypes.GetFor( db );
			return new DocumentTypes( db, SearchCriteria, searchType);
		}


		/// <summary>
		/// Both stores are cleared together, so the name map and the ordered list never disagree
		/// about the count.
		/// </summary>
		internal void InternalClear()
		{
			m_DocumentTypesByName.Clear();
			m_DocumentTypes.Clear();
		}

		internal void InternalAdd( DocumentType documentType )
		{
			// Names are keyed in lower case, so "Memo" and "MEMO" collide. A duplicate throws
			// ObjectAlreadyExists before either store is changed, which keeps both stores in step.
			string typename = documentType.Name.ToLower();

			if ( m_DocumentTypesByName.ContainsKey( typename ) == true )
			{
				throw new Com.Jaldenex.Exceptions.CollectionException(Com.Jaldenex.Exceptions.CollectionException.CollectionErrors.ObjectAlreadyExists);
			}

			m_DocumentTypesByName.Add( typename, documentType );
			// The list keeps insertion order, which is the order that GetEnumerator and index
			// lookups see.
			m_DocumentTypes.Add( documentType );
		}

		// Used by INF too.
		internal DocumentType	InternalItem ( object IntOrString )
		{
			// Callers pass a one-based Int32, and subtracting 1 gives the zero-based list
			// position. Any other argument is cast to string, so another numeric type such as
			// Int16 throws InvalidCastException. A null argument reaches ToLower in
			// InternalItemByName and throws there.
			if (IntOrString is Int32)
				return InternalItemByIndex( (int) (IntOrString) - 1 );	// 0 based internally
			else
				return InternalItemByName(  (string) (IntOrString) );
		}

		internal DocumentType	InternalItemByName ( string name )
		{
			// Can't remember why I downcase. All the other collections downcase
			// their IDs, so I guess it makes sense.
			name = name.ToLower(); 
			// The lookup ignores case because InternalAdd stores lowercased keys. A missing name
			// throws ObjectDoesNotExist carrying the lowercased name.
			if ( m_DocumentTypesByName.ContainsKey( name ) == false )
			{
				throw new Com.Jaldenex.Exceptions.CollectionException(Com.Jaldenex.Exceptions.CollectionException.CollectionErrors.ObjectDoesNotExist,name,"DocumentTypes");
			}

			return (DocumentType)m_DocumentTypesByName[ name ];
		}

		internal DocumentType	InternalItemByIndex ( int OneBasedIndex )
		{
			// The value is used directly as a list position. With three types, Item(3) arrives as
			// 2 and succeeds, while Item(4) arrives as 3 and Item(0) as -1, and both of those
			// throw IndexOutOfRange.
			if ( OneBasedIndex >= m_DocumentTypes.Count || OneBasedIndex < 0 )
			{
				throw new Com.Jaldenex.Exceptions.RangeException(Com.Jaldenex.Exceptions.RangeException.RangeErrors.IndexOutOfRange); 
			}

			return (DocumentType)m_DocumentTypes[ OneBasedIndex ];
		}

		// Used by INF

		internal bool	InternalEmpty
		{
			get
			{
				// The map and the list always hold the same number of entries, so counting the map
				// gives the collection size.
				return m_DocumentTypesByName.Count == 0;
			}
		}

		internal int	InternalCount
		{
			get
			{
				return this.m_DocumentTypesByName.Count;
			}
		}

		internal void InternalPopulate()
		{
			// Clearing first makes a repopulation replace the contents instead of appending to
			// them.
			InternalClear();

			//-----------------------------------------------------
			// Refactored to use .dbml
			//-----------------------------------------------------

			// Get all DocTypes in the current Database
			System.Collections.Generic.IList<Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES> allMobileDocTypes;
			// Types are read for the session's preferred database by name. Each row is then
			// wrapped through DocumentType.GetFor for this collection's database.
			allMobileDocTypes = Com.Jaldenex.MobileMode.OffSite.ImanDbUtils.getDocTypes(m_Databased.Session.InternalPreferredDatabase.Name);
			// A null result leaves the collection empty, but it is still marked initialized.
			if(allMobileDocTypes != null)
			{
				foreach(Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES mobileDocType in allMobileDocTypes)
				{		
					DocumentType dt = DocumentType.GetFor(m_Databased.Database, mobileDocType);
					// A name that repeats, ignoring case, throws from InternalAdd. The entries
					// added so far stay in place and SetInitialized is skipped.
					InternalAdd(dt);
				}
			}
			this.SetInitialized();
		}
		//-----------------------------------------------------
		// Search version
		//-----------------------------------------------------
		internal void InternalPopulate(String SearchCriteria, imSearchAttributeType searchType)
		{
			InternalClear();

			// This overload runs the same query as the unfiltered one, then filters each row in
			// memory on T_ALIAS.
			System.Collections.Generic.IList<Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES> allMobileDocTypes;
			allMobileDocTypes = Com.Jaldenex.MobileMode.OffSite.ImanDbUtils.getDocTypes(m_Databased.Session.InternalPreferredDatabase.Name);
			//-----------------------------------------------------
			// Mimic INF behaviour - we allow for exact match, 
			//						 begins with and contains
			//-----------------------------------------------------
			if (allMobileDocTypes != null)
			{
				foreach (Com.Jaldenex.MobileMode.Db.DORVIZO_DOCTYPES mfolder in allMobileDocTypes)
				{
					bool foundMatch = false;
					// Both sides are uppercased, so matching ignores case. For alias "Memo" and
					// criteria "me", imContains and imStartsWith match while imMatchExact does
					// not. Search types not listed here leave foundMatch false and add nothing.
					switch (searchType)
					{
						case imSearchAttributeType.imMatchExact:
							foundMatch = (mfolder.T_ALIAS.ToUpper().Equals(SearchCriteria.ToUpper()));
							break;

						case imSearchAttributeType.imContains:
							foundMatch = (mfolder.T_ALIAS.ToUpper().IndexOf(SearchCriteria.ToUpper()) != -1);
							break;

						case imSearchAttributeType.imStartsWith:
							foundMatch = (mfolder.T_ALIAS.ToUpper().IndexOf(SearchCriteria.ToUpper()) == 0);
							break;

						// This search type throws when the first row is examined, leaving the
						// collection cleared and not initialized. If there are no rows, this point
						// is never reached.
						case imSearchAttributeType.imStringVersusReference:
							throw new System.NotSupportedException();
					}
					if (foundMatch)
					{
						// Rows are matched on T_ALIAS but stored under DocumentType.Name, so names
						// must still be unique among the matches.
						DocumentType dt = DocumentType.GetFor(m_Databased.Database, mfolder);
						InternalAdd(dt);
					}
				}
			}
			SetInitialized();
		}
		// Core iterator needed to support foreach in the C# world.
		// Not visible in the Type Library (In C#, use AppName.Types.DocumentTypes)
		// but must be visible in the COM Interop Interfaces
		public System.Collections.IEnumerator	GetEnumerator()
		{
			// Enumerates the ordered list, so items come back in the order they were added.
			return this.m_DocumentTypes.GetEnumerator();
		}

		// Earlier (pre 9.3) this
		// IManDocumentType returned DocumentType type object.
		public IManDocumentType Item ( object Index )
		{
			// Accepts a one-based number or a name, both resolved by InternalItem.
			return InternalItem( Index );
		}

		public int Count
		{
			get
			{
				return InternalCount;
			}
		}

		#region [----- INRTDocumentTypes Members -----]

		NRTDocumentType INRTDocumentTypes.Item( object Index )
		{
			// Performs the same lookup as Item, returned through the INRTDocumentTypes view.
			return InternalItem( Index );
		}

		#endregion
	}

	/// <summary>
	/// //////////////////////////////////////////////////////////////////////////
	/// ///////////////////////////////////////////////////////////////////////////
	/// /////////////////////////////////////////////////////////////////////////////
	/// </summary>
	[ Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	// ------------------------------------------------------------------------------
	[System.Reflection.DefaultMember("Item")]
	[System.Runtime.InteropServices.ComVisible(true)]
	// ------------------------------------------------------------------------------
	// 20060302 - New, internal use for FavoritesFolders
	public partial class Documents
		:
		// Derived

		ContentsBase,

		// Exposed vi Dispatch (COM)

		INRTDocuments, 

		// Exposed via Inheritance (.NET-only)

		NRTDocuments				// interface, so no stock "new" is possible
	{
		public Documents(OSFolder folder, ContentsBase.ContentsType t, string mk)
		: base( folder, s_Type, mk )
		{
		}

		static Documents()
					// Type of the Object,
					// Types that can be members of this object.
		{
			// The first value names the collection type and the second the single member type,
			// which matches CanContain.
			s_Type               = new IManObjectTypeClass	( imObjectType.imDocuments,
															  imObjectType.imDocument
 															);
		}	

		// Implementation of INRTDocuments
		public new NRTDocument Item( object Index )
		{
			// The base lookup's result is cast to NRTDocument, so a stored item of another type
			// throws InvalidCastException.
			return (NRTDocument) InternalItem( Index );
		}
				
		public override void Remove(object IdOrIndexOrObject)
		{
			base.Remove(IdOrIndexOrObject);
		}

		public override void Clear()
		{
			base.Clear();
		}

		public void Add( NRTDocument DocumentToAdd )
		{
			// The cast to Content throws InvalidCastException for an NRTDocument that is not a
			// Content.
			base.Add( (Content) DocumentToAdd );
		}

		/// <summary>
		/// Only imDocument returns true; every other type, including imDocuments itself, returns
		/// false.
		/// </summary>
		public bool CanContain( imObjectType ObjectType )
		{
			// A FavoritesFolder can only contain NRTDocuments
			return ObjectType == imObjectType.imDocument;
		}

		public void RemoveByObject( IManContent ContentToRemove )
		{
			base.Remove( (Content) ContentToRemove );
		}

		new public IManContent ItemByIndex( int Index )
		{
			return (IManContent) InternalItemByIndex( Index );
		}

		new public void RemoveByIndex( int Index )
		{
			base.Remove( Index ) ;
		}

		/// <summary>
		/// Adds the target object itself and returns that same instance, so the caller gets back
		/// what it passed in.
		/// </summary>
		public IManContent AddDocumentReference( IManDocument Target )
		{
			base.Add( (Content) Target );
			return Target;
		}
	}



	/// <summary>
	/// //////////////////////////////////////////////////////////////////////////
	/// ///////////////////////////////////////////////////////////////////////////
	/// /////////////////////////////////////////////////////////////////////////////
	/// </summary>
	[ Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	// ------------------------------------------------------------------------------
	[System.Reflection.DefaultMember("Item")]
	[System.Runtime.InteropServices.ComVisible(true)]
	// ------------------------------------------------------------------------------
	// 20061019 EmptyStory Issues: Part TWO
	// We cannot return we derived class of Documents as a IManContents 
	// to the Client: we run out of padding in the VTable
	// Derive this class directly from ContentsBase and add
	// all the IManContents operators from Documents
	public partial class EmptyContents
		: ContentsBase, INRTDocuments, NRTDocuments, IManContents, IManDocuments, IOSDocuments 
	{
		static EmptyContents()
		{
			// Registered as imDocument only, with no separate collection type.
			s_Type               = new IManObjectTypeClass	( imObjectType.imDocument );
		}

		/// <summary>
		/// Uses the same folder-contents moniker that GetForFolder looks up in the cache.
		/// </summary>
		public EmptyContents( OSFolder f )
			: base( f, s_Type, GetMonikerForFolderContents( f ) )
		{
		}

		/// <summary>
		/// The search variant passes a null moniker to the base.
		/// </summary>
		public EmptyContents(WorkArea wa, Strings dbs, SearchParameters sps) :
			base(wa, ContentsBase.ContentsType.Search, s_Type, null)
		{
		}

		public static EmptyContents GetForFolder( OSFolder f )
		{ 
			string mk = GetMonikerForFolderContents( f );
			// Looks up the folder's contents moniker in that folder's DMS cache and builds a new
			// instance only on a miss.
			EmptyContents this_one = (EmptyContents) f.Databased.DMS.Cache.Request( mk );

			if ( this_one == null )
			{
				this_one = new EmptyContents( f );
			}
			return this_one;
		}

		//------------------  IManDocuments interface

		new public IOSContent ItemByIndex(Int32 OneBasedIndex)
		{
			// Reads check initialization first and then delegate to the base collection.
			AssertInitialized();
			return (IOSContent) InternalItemByIndex( OneBasedIndex );
		}
		new public NRTDocument Item( object Index )
		{
			AssertInitialized();
			return (NRTDocument) InternalItem( Index );
		}

		public override void	Remove(object IdOrIndexOrObject)
		{
			AssertInitialized();
			// Each mutator throws OperationNotAllowed after the initialization check, so these
			// contents can only be read.
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}
		
		public override void	Clear()
		{
			AssertInitialized();
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}
	
		new public void Add( NRTDocument DocumentToAdd )
		{
			AssertInitialized();
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}

		new public bool CanContain( imObjectType ObjectType )
		{
			AssertInitialized();
			// Throws NotSupportedException instead of answering, once initialization is confirmed.
			throw new System.NotSupportedException();
		}


		new public void RemoveByObject( IManContent ContentToRemove )
		{
			AssertInitialized();
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}

		/// <summary>
		/// The IManContents and IManDocuments views both return the same base item typed as
		/// IManContent.
		/// </summary>
		IManContent IManContents.ItemByIndex( Int32 Index )
		{
			AssertInitialized();
			return (IManContent) InternalItemByIndex( Index );
		}

		IManContent IManDocuments.ItemByIndex( Int32 Index )
		{
			AssertInitialized();
			return (IManContent) InternalItemByIndex( Index );
		}

		new public void RemoveByIndex( int Index )
		{
			AssertInitialized();
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}

		new public IManContent AddDocumentReference(IManDocument Target)
		{
			// Unlike the other mutators, both AddDocumentReference forms throw without checking
			// initialization.
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}


		// Provide explicit method so that EmptyContents can work with the String Table Array.
		// Used by IG Mapping.
		IOSContent IOSDocuments.AddDocumentReference( IOSDocument doc )
		{
			throw new Com.Jaldenex.Exceptions.ApplicationStateException(Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.OperationNotAllowed);	
		}
	}


	// ------------------------------------------------------------------------------
	//
	// 20060302 introduced for handling "Sessioned Folders"
	// ------------------------------------------------------------------------------
	// Represents the Subscription folder
	//
	[ Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	[System.Reflection.DefaultMember("Name")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public partial class FavoritesFolder
		: OSFolder, INRTFolder, IManFolder, INRTFolder2, NRTFolder, IOSFolder, IManFavoritesFolder
	{
		/// <summary>
		/// Exposes the shared type descriptor so other code can identify this folder type.
		/// </summary>
		public static IManObjectTypeClass ObjectTypeClass
		{
			get
			{
				return FavoritesFolder.s_Type ;
			}
		}

		static FavoritesFolder()
		{
			// The debug flag is stored here when the type initializes, and GetFor tests this
			// stored value instead of asking the logger each time.
			ms_log                      = log4net.LogManager.GetLogger(typeof(FavoritesFolder));
			ms_bIsDebugEnabled          = ms_log.IsDebugEnabled;
			// The folder type is a subscription folder whose members are document searches.
			s_Type                      = new IManObjectTypeClass(imObjectType.imSubscriptionFolder, 
																 imObjectType.imDocumentSearch );
		}

		private FavoritesFolder ( Database db, int FolderID
                                 ,Com.Jaldenex.MobileMode.Interfaces.FolderOpsBase ops
							     , bool isRoot )
			: base( s_Type, db , GetMonikerFor( db, FolderID, isRoot), FolderID, ops )
		{
			// Marked initialized at once; GetFor fills in the project data through SetTo after
			// construction.
			SetInitialized();
		}

		public static string  GetMonikerFor( Database db, int folderid, bool isRoot )
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Root and non-root folders with the same ID get different keys. For moniker "DB1" and
			// ID 12 the keys are "DB1!RootFavoritesFolder:12:" and "DB1!FavoritesFolder:12:".
			if ( isRoot )
			{
				sb.AppendFormat( "{0}!RootFavoritesFolder:{1}:", db.Moniker, folderid);
			}
			else
			{
				sb.AppendFormat( "{0}!FavoritesFolder:{1}:",db.Moniker,folderid );
			}
			return sb.ToString();
		}

		public static FavoritesFolder GetFor( Database db
											  , Com.Jaldenex.MobileMode.Db.DORVIZO_PROJECTS offsiteProject
											  ,	bool forceRefresh )
		{
			bool isRoot = true; 

			// A project is a root unless PRJ_PID has a value other than 0, so a missing parent and
			// a 0 parent both mean root.
			if ( offsiteProject.PRJ_PID.HasValue && offsiteProject.PRJ_PID != 0 ) isRoot = false; 

			// PRJ_ID is converted to text and parsed back, so a value outside the Int32 range
			// throws OverflowException.
			string mk = GetMonikerFor( db, int.Parse( offsiteProject.PRJ_ID.ToString()) , isRoot);

			// this forces us to check with RC, but the results are stil cached, IMHO. 
			if (forceRefresh)
			{
				// Removing the cache entry makes the lookup below miss, so a new folder is built
				// and SetTo applies the project row again.
				db.Sessioned.DMS.Cache.Remove( mk );
			}

			DMS session = db.InternalSession.InternalDMS;

			// SetTo runs only for a newly built folder. A cached folder is returned as it is,
			// without offsiteProject's data, unless forceRefresh removed it.
			FavoritesFolder  this_one = (FavoritesFolder) db.Sessioned.DMS.Cache.Request( mk );
			if ( this_one == null )
			{
				this_one = new FavoritesFolder( db
												, int.Parse( offsiteProject.PRJ_ID.ToString() ) 	
												, new Com.Jaldenex.MobileMode.Interfaces.SIDedFolderOps()
												, isRoot );
				this_one.SetTo( offsiteProject );
				this_one.InternalIsSearch = false;
			}

			return this_one;
		}

		public static FavoritesFolder GetFor(  Database database )
		{
			// this shouldn't be too expensive?
			FavoritesFolder this_one = database.InternalFavoritesFolder;
			// A folder already stored on the database is returned without a query.
			if ( this_one != null )
			{
				return this_one;
			}

			string user_id = database.InternalSession.UserID;
			Com.Jaldenex.MobileMode.Db.DORVIZO_PROJECTS f = Com.Jaldenex.MobileMode.OffSite.ImanDbUtils.getFavoritesFolder(database.Name, user_id);
			// When there is no subscription folder nothing is stored, so every later call queries
			// again and returns null again.
			if (f == null)
			{
				if (ms_bIsDebugEnabled)
				{
					ms_log.Debug("GetFor returning null, user '" + user_id + "' has no subscription folder");
				}
				return null;
			}
			bool forceRefresh = false;
			// The cast requires OSFolder.GetFor to return a FavoritesFolder and throws
			// InvalidCastException otherwise. Storing the result on the database lets later calls
			// return it at once.
			OSFolder favs = OSFolder.GetFor(database, f, forceRefresh);
			database.InternalFavoritesFolder = (FavoritesFolder)favs;
			return database.InternalFavoritesFolder;
		}

		#region Non-null explicit implementations of IManObject (C# only)
		
		// Even "Non-Nullable" Objects can have Owners. They have 
		// a Null owner by default, but it can be set? Wow that
		// doesn't make sense?
		IManUser	IManFolder.Owner
		{
			get
			{
				return InternalOwner;
			}
			set
			{
				// The cast to User throws InvalidCastException for any other IManUser, while null
				// passes through and is stored.
				InternalOwner = (User) value;
			}
		}
		IManFolder	IManFolder.Parent
		{
			get
			{
				// The parent is cast to IManFolder, and a null parent stays null.
				return (IManFolder) InternalParent;
			}		
		}
		IManRules	IManFolder.Rules
		{
			get
			{
				return (IManRules) InternalRules;
			}
		}
		IManSecurity IManFolder.Security
		{
			get
			{
				return (IManSecurity)InternalSecurity;
			}
		}
		bool INRTFolder2.IsContentSearch
		{
			get
			{
				return InternalIsContentSearch;
			}
		}

		// Explicit interface for IOSFolder
		IOSContents IOSFolder.Contents
		{
			get
			{
				// Each explicit IOSFolder member forwards to the matching internal property,
				// casting where the interface type differs.
				return (IOSContents) InternalContents;
			}
		}

		IOSFolders IOSFolder.SubFolders
		{
			get
			{
				return InternalSubfolders;
			}
		}

		IOSDatabase  IOSFolder.Database
		{
			get
			{
				return InternalDatabase;
			}		
		}

		string	IOSFolder.Description
		{
			get
			{
				return InternalDescription;
			}
		}

		string  IOSFolder.EmailPrefix
		{
			get
			{
				return InternalEmailPrefix;
			}
		}

		string  IOSFolder.Name
		{
			get
			{
				return InternalName;
			}
		}

		IOSUser   IOSFolder.Owner
		{
			get
			{
				return InternalOwner;
			}
			set
			{
				// Follows the same rule as the IManFolder setter: only a User or null can be
				// assigned.
				InternalOwner = (User) value;
			}
		}
		IOSWorkspace   IOSFolder.Workspace
		{
			get
			{
				return InternalPage;
			}
		}

		IOSFolder        IOSFolder.Parent
		{
			get
			{
				return (IOSFolder) InternalParent;
			}
		}

		string			IOSFolder.View
		{
			get
			{
				return InternalView;
			}
		}

		Com.Jaldenex.MobileMode.Interfaces.EffectiveAccess			IOSFolder.EffectiveAccess
		{
			get
			{
				return InternalEffectiveAccess;
			}
		}

		bool			IOSFolder.Hidden
		{
			get
			{
				return InternalHidden;
			}
		}

		string IOSFolder.Path
		{
			get
			{
				return InternalPath;
			}
		}
		#endregion Non-null explicit implementations

		/////////////////////////////////////////////////////////
		//   Non-null methods - Client API
		/////////////////////////////////////////////////////////

		#region [------------ IManFolder (Run Time) ------------]
		
		public NRTAdditionalProperties AdditionalProperties
		{
			get
			{
				// These runtime accessors forward to the same internal properties as the explicit
				// implementations, cast to the NRT interface types.
				return (NRTAdditionalProperties) InternalAdditionalProperties;
			}
		}

		#region INRTFolder Members
		public INRTDatabase Database
		{
			get
			{
				return InternalDatabase;
			}
		}

		public NRTUser Owner
		{
			get
			{
				return InternalOwner ;
			}
		}
		public INRTFolder Parent
		{
			get
			{
				return (INRTFolder) InternalParent;
			}		
		}

		public NRTRules Rules
		{
			get
			{
				return (NRTRules) InternalRules;
			}
		}

		public INRTSecurity Security
		{
			get
			{
				return (INRTSecurity) InternalSecurity;
			}
		}

		#endregion

		#endregion
	}


	// ------------------------------------------------------------------------------
	[ Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	// ------------------------------------------------------------------------------
	[System.Reflection.DefaultMember("Item")]
	[System.Runtime.InteropServices.ComVisible(true)]
	// ------------------------------------------------------------------------------
	// 20060302 - new Sessioned Folder Type
	// The SubscriptionFolders collection has the interesting
	// property that the contained objectss all move
	// in syncronization
	public partial class FavoritesSubfolders
		:
			// Derived

			FoldersBase, 

			// Exposed via Dispatch (COM)

			IManFavoritesFolders
	{
		private FavoritesSubfolders( OSFolder f, Com.Jaldenex.MobileMode.Ops.FoldersOpsBase ops, string mk )
		: base( f, s_Type, mk , ops)
		{
		}

		static FavoritesSubfolders()
		{
			// The collection types come first, followed by the folder types it may hold.
			s_Type                      = new IManObjectTypeClass(imObjectType.imFavoritesFolders,
                                                                  imObjectType.imFolders, 
																  imObjectType.imFavoritesFolder, 
																  imObjectType.imFolder );
		}

		public static FavoritesSubfolders GetFor( OSFolder f )
		{
			string mk = GetMonikerForSubfolders( f );

			// Looks up the subfolders moniker in the folder's DMS cache, and builds and refreshes
			// a new collection only on a miss.
			FavoritesSubfolders this_one = (FavoritesSubfolders) f.Databased.DMS.Cache.Request( mk );

			if ( this_one == null )
			{
                // The root check runs only on a cache miss. A root folder with no cached
                // collection throws ReallyScrewedUp instead of building one.
                if ( f.InternalIsRoot )
				{
					// "Favorites Folder" (spam Folder) no longer exists for the root
					// of the Favorites Folder tree. This should only happen as a result of bad
					// NSAPI implementation. This shoudl be an assert.
					throw new Com.Jaldenex.Exceptions.ApplicationStateException( Com.Jaldenex.Exceptions.ApplicationStateException.AppStates.ReallyScrewedUp);
				}

				Com.Jaldenex.MobileMode.Ops.FoldersOpsBase listoper = new Com.Jaldenex.MobileMode.Ops.SIDedFoldersOps();

				// Refresh runs once, right after construction; a cached collection is returned
				// without another refresh.
				this_one = new FavoritesSubfolders( f,listoper, mk );

				// scan  the server for ChildFavorite folders
				this_one.Refresh();
			}

			return this_one;
		}

		public static string GetMonikerFor( OSFolder f )
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Keyed by database ObjectID and folder ID, so ObjectID "DB1" and folder 7 give
			// "DB1!FavoritesSubfolders:7:".
			sb.AppendFormat( "{0}!FavoritesSubfolders:{1}:", f.Database.ObjectID, f.FolderID );
			return sb.ToString();
		}

		#region [------------ IManFavoritesFolders ------------]
		public IManFavoritesFolder	AddNewFavoritesFolderInheriting( string Name, string Description)
		{
			AssertInitialized();
			// The collection is read-only: both add methods throw PermissionException ReadOnly
			// after the initialization check.
			throw new Com.Jaldenex.Exceptions.PermissionException( Com.Jaldenex.Exceptions.PermissionException.PermissionErrors.ReadOnly );
		}
		public IManFavoritesFolder	AddNewFavoritesFolder(string Name, string Description)
		{
			AssertInitialized();
			throw new Com.Jaldenex.Exceptions.PermissionException( Com.Jaldenex.Exceptions.PermissionException.PermissionErrors.ReadOnly );
		}
		#endregion
	}


	/// <summary>
	/// //////////////////////////////////////////////////////////////////////////
	/// ///////////////////////////////////////////////////////////////////////////
	/// /////////////////////////////////////////////////////////////////////////////
	/// </summary>
	[ Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	// ------------------------------------------------------------------------------
	[System.Reflection.DefaultMember("Attribute")]
	[System.Runtime.InteropServices.ComVisible(true)]
	// ------------------------------------------------------------------------------
	public partial class FolderSearchParameter 
		:		IManObjectBase, IManFolderSearchParameter
			,	IManObject, Com.Jaldenex.MobileMode.Interfaces.IOSFolderSearchParameter
	{
		public static FolderSearchParameter GetFor		// for net code?
			( DMS dms
			, IManFolderSearchParameter manProf
			)
		{
			// Copies the attribute and value into a new instance bound to dms, so later changes to
			// manProf are not seen. A null manProf throws on the first member access.
			return new FolderSearchParameter( dms, manProf.Attribute, manProf.Value );
		}

		static FolderSearchParameter()
		{
			s_Types               = new IManObjectTypeClass	( imObjectType.imFolderSearchParameter);
		}

		internal FolderSearchParameter
			( DMS dms
			, imFolderAttributeID attrid
			, string val )
			: base (s_Types)
		{
			// The DMS is wrapped in a DMSed mixin held by this parameter.
			m_DMS         = new Com.Jaldenex.MobileMode.Mixins.DMSed( dms );

			m_AttributeID = attrid;
			m_Value       = val;
			
			// Initialized at construction, so every accessor's assertion passes from here on.
			SetInitialized();
		}

		/// <summary>
		/// SearchValue and Value read and write the same field, so setting either one changes both.
		/// </summary>
		public string SearchValue
		{
			get
			{
				AssertInitialized();
				return m_Value ;
			}
			set
			{
				AssertInitialized();
				m_Value = value;
			}
		}

		public string Value
		{
			get
			{
				AssertInitialized();
				return m_Value ;
			}
			set
			{
				AssertInitialized();
				m_Value = value;
			}
		}


		#region [----- IOSFolderSearchParameter Members -----]
		/// <summary>
		/// The attribute is fixed at construction; neither this view nor the public Attribute has a
		/// setter.
		/// </summary>
		imFolderAttributeID Com.Jaldenex.MobileMode.Interfaces.IOSFolderSearchParameter.Attribute
		{
			get
			{
				AssertInitialized();
				return m_AttributeID;
			}
		}
		#endregion

		public imFolderAttributeID Attribute
		{
			get
			{
				AssertInitialized();
				return m_AttributeID ;
			}
		}
	}
}

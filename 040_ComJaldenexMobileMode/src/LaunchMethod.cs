/*
 * Models how a document application is launched (its path, DDE command strings and integration
 * mode) and the collections that hold these settings for a database. A LaunchMethod is filled from
 * a DORVIZO_APPS row by SetTo. GetFor builds a moniker from the database moniker, asks the session
 * DMS cache for it, and constructs a new object only on a miss. LaunchMethods keeps two indexes
 * that must stay in step: a list in insertion order, read with one-based indexes, and a map from
 * key to item. Public members fill the collection lazily through LaunchMethodsOps.Refresh, and a
 * primary collection refuses Clear, Remove and Add.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.Utilities;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Ops;
using System.Collections;
using System.Reflection;

namespace Com.Jaldenex.MobileMode
{
	#region LaunchMethod

	[Serializable, ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name") ]
	public partial class LaunchMethod: IManObjectBase, IOSLaunchMethod, IManLaunchMethod, IManObject, INRTLaunchMethod, NRTLaunchMethod
	{	
		/// <summary>
		/// Copies one application row into the backing fields. UseDDE becomes true only when the
		/// DDE column compares equal to "Y", so app.DDE must not be null. The ODMA column is mapped
		/// through GetEnumFromChar.
		/// </summary>
		internal void SetTo(DORVIZO_APPS app)
		{
			this.InternalName = app.T_ALIAS;
			this.InternalDescription = app.APPNAME;
			this.InternalPath = app.PATH;
			this.InternalDDEName = app.DDEAPPNAME;
			this.InternalDDETopic = app.DDETOPIC;
			this.InternalDDEOpen = app.DDEOPEN;
			this.InternalDDEOpenRead = app.DDEOPENREAD;
			this.InternalDDEPrint1 = app.DDEPRINT1;
			this.InternalDDEPrint2 = app.DDEPRINT2;
			this.InternalUseDDE = (app.DDE.CompareTo("Y") == 0);
			this.InternalIntMode = GetEnumFromChar(app.ODMA);
		}
		private string InternalName
		{
			get	{ return this.m_Name; }
			set	{ this.m_Name = value; }
		}
		private string InternalDescription
		{
			get	{ return this.m_Description; }
			set	{ this.m_Description = value; }
		}
		private string InternalPath
		{
			get	{ return this.m_Path; }
			set	{ this.m_Path = value; }
		}
		private string InternalDDEName
		{
			get	{ return this.m_ddeName; }
			set	{ this.m_ddeName = value; }
		}
		private string InternalDDETopic
		{
			get	{ return this.m_ddeTopic; }
			set	{ this.m_ddeTopic = value; }
		}
		private string InternalDDEOpen
		{
			get	{ return this.m_ddeOpen; }
			set	{ this.m_ddeOpen = value; }
		}
		private string InternalDDEOpenRead
		{
			get	{ return this.m_ddeOpenRead; }
			set	{ this.m_ddeOpenRead = value; }
		}
		private string InternalDDEPrint1
		{
			get	{ return this.m_ddePrint1; }
			set	{ this.m_ddePrint1 = value; }
		}
		private string InternalDDEPrint2
		{
			get	{ return this.m_ddePrint2; }
			set	{ this.m_ddePrint2 = value; }
		}
		private bool InternalUseDDE
		{
			get	{ return this.m_UseDDE; }
			set	{ this.m_UseDDE = value; }
		}
		private IntMode InternalIntMode
		{
			get	{ return this.m_IntMode; }
			set	{ this.m_IntMode = value; }
		}
		private bool InternalLocalMethod
		{
			get	{ return this.m_bLocalMethod; }
			set { this.m_bLocalMethod = value; }
		}
		/// <summary>
		/// Shared by every instance and database in the process. GetMonikerFor(db) pre-increments
		/// it, so the first local moniker ends in 1, the next in 2, and so on.
		/// </summary>
		static long m_LastLocalMethod = 0;
		
		/// <summary>
		/// Maps "T" to Native, "Y" to XTND and "N" to Windowed. Any other value falls through to
		/// Windowed, and so does null, because a string switch on null matches no case.
		/// </summary>
		private IntMode GetEnumFromChar(string c)
		{
			switch( c )
			{
				case "T":
					return IntMode.imIntModeNative; 
				case "Y":
					return IntMode.imIntModeXTND;
				case "N":		
					return IntMode.imIntModeWindowed;
			}
			
			return IntMode.imIntModeWindowed;
		}
		/// <summary>
		/// Builds the key for a primary method. For example, with a db.Moniker of "M" and the alias
		/// "WORD", the result is "M!PrimaryLaunchtMethod:WORD". InternalItem relies on this form to
		/// turn a bare alias into a key.
		/// </summary>
		public static string GetMonikerFor( Database db, string alias )
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat( "{0}!PrimaryLaunchtMethod:{1}", db.Moniker, alias );
			return sb.ToString();
		}
		/// <summary>
		/// The key includes the description, so one alias with two descriptions yields two distinct
		/// non-primary methods.
		/// </summary>
		public static string GetMonikerFor( Database db, string alias, string desc )
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat( "{0}!OtherLaunchtMethod:{1},{2}", db.Moniker, alias, desc );
			return sb.ToString();
		}
		/// <summary>
		/// Each call consumes a new counter value, so every call produces a different moniker even
		/// for the same database.
		/// </summary>
		public static string GetMonikerFor( Database db)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat( "{0}!LocalLaunchtMethod:{1}", db.Moniker, ++m_LastLocalMethod );
			return sb.ToString();
		}
		/// <summary>
		/// The cast throws if the cache holds an object of another type under this moniker. On a
		/// cache miss a new LaunchMethod is constructed with the same moniker.
		/// </summary>
		public static LaunchMethod GetFor(Database db, string alias)
		{
			string mk = GetMonikerFor(db, alias);
			LaunchMethod o = (LaunchMethod) db.Sessioned.DMS.Cache.Request(mk);

			if( o == null )
			{
				o = new LaunchMethod(db, alias, mk);
			}
			return o;
		}
		public static LaunchMethod GetFor(Database db, string alias, string desc)
		{
			string mk = GetMonikerFor(db, alias, desc);
			LaunchMethod o = (LaunchMethod) db.Sessioned.DMS.Cache.Request(mk);

			if( o == null )
			{
				o = new LaunchMethod(db, alias, desc, mk);
			}
			return o;
		}
		public static LaunchMethod GetFor(Database db)
		{
			string mk = GetMonikerFor(db);
			LaunchMethod o = (LaunchMethod) db.Sessioned.DMS.Cache.Request(mk);

			if( o == null )
			{
				o = new LaunchMethod(db, mk);
			}
			return o;
		}
		
		#region IOSLaunchMethod Members

 		public string Name
		{
			get
			{
				return InternalName;
			}
			set
			{
				InternalName = value;
			}
		}

		public string Path
		{
			get
			{
				return InternalPath;
			}
			set
			{
				InternalPath = value;
			}
		}

		public bool UseDDE
		{
			get
			{
				return InternalUseDDE;
			}
			set
			{
				InternalUseDDE = value;
			}
		}

		public string DDEName
		{
			get
			{
				return InternalDDEName;
			}
			set
			{
				InternalDDEName = value;
			}
		}

		public string DDETopic
		{
			get
			{
				return InternalDDETopic;
			}
			set
			{
				InternalDDETopic = value;
			}
		}

		public string DDEOpen
		{
			get
			{
				return InternalDDEOpen;
			}
			set
			{
				InternalDDEOpen = value;
			}
		}

		public string DDEOpenReadOnly
		{
			get
			{
				return InternalDDEOpenRead;
			}
			set
			{
				InternalDDEOpenRead = value;
			}
		}

		public string DDEPrint
		{
			get
			{
				return InternalDDEPrint1;
			}
			set
			{
				InternalDDEPrint1 = value;
			}
		}

		public string DDEPrintAndExit
		{
			get
			{
				return InternalDDEPrint2;
			}
			set
			{
				InternalDDEPrint2 = value;
			}
		}

		/// <summary>
		/// Converts between imIntMode and IntMode by underlying numeric value, so the members of
		/// the two enums must line up value for value.
		/// </summary>
		public imIntMode IntegrationMode
		{
			get
			{
				return (imIntMode) InternalIntMode;
			}
			set
			{
				InternalIntMode = (IntMode) value;
			}
		}

		#endregion

		#region INRTLaunchMethod Members

		/// <summary>
		/// An explicit implementation of the interface, exposing the native IntMode without any
		/// cast.
		/// </summary>
		IntMode Com.Jaldenex.WorkSite.weldaVo.INRTLaunchMethod.IntegrationMode
		{
			get { return InternalIntMode; }
			set { InternalIntMode = value; }
		}

		public string Description
		{
			get
			{
				return InternalDescription;
			}
			set
			{
				InternalDescription = value;
			}
		}

		#endregion

		/// <summary>
		/// Runs once before the class is first used and sets the shared object type descriptor.
		/// </summary>
		static LaunchMethod()
		{
			s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeLaunchMethod);
		}
	}

	#endregion

	#region LaunchMethods

	[Serializable, ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
	public partial class LaunchMethods : IManObjectBase, IOSLaunchMethods, IEnumerable, IManLaunchMethods, IManObject, INRTLaunchMethods, NRTLaunchMethods
	{
		/// <summary>
		/// Gives each database two collection keys, one for primary and one for non-primary
		/// applications, so GetFor can reuse a cached collection of either kind.
		/// </summary>
		static internal string GetMonikerFor(Database db, bool bPrimaryMethods)
		{
			StringBuilder sb = new System.Text.StringBuilder();
                        if( bPrimaryMethods ) 
                        { 
                            sb.AppendFormat("{0}!PrimaryApplications", db.Moniker); 
                        }
                        else    
                        { 
                            sb.AppendFormat( "{0}!NonPrimaryApplications", db.Moniker ); 
                        }
			return sb.ToString();
		}
		static internal LaunchMethods GetFor(Database db, bool bPrimaryMethods)
		{
			string mk = GetMonikerFor(db, bPrimaryMethods);
			LaunchMethods o = (LaunchMethods) db.Sessioned.DMS.Cache.Request(mk);

			if( o == null )
			{
                 o = new LaunchMethods(db, bPrimaryMethods, mk);
			}
			return o;
		}
		internal DMS InternalDMS
		{
			get { return m_Databased.DMS; }
		}
		internal Database InternalDatabase
		{
			get { return m_Databased.Database; }
		}
		internal bool InternalPopulated
		{
			get { return m_bPopulated; }
			set { m_bPopulated = value; }
		}
		
		/// <summary>
		/// Calls Refresh only while InternalPopulated is false. This method does not set the flag
		/// itself.
		/// </summary>
		internal void LazyPopulateIfNotAlready()
		{
			if( !InternalPopulated )
			{
				LaunchMethodsOps lmo = new LaunchMethodsOps(this);
				lmo.Refresh();
			}
		}
		internal bool InternalIsPrimary
		{
			get { return m_bPrimaryMethods; }
			set { m_bPrimaryMethods = value; }
		}
		internal void InternalClear()
		{
			m_LaunchMethods.Clear();
			m_LaunchMethodsByID.Clear();
		}
		/// <summary>
		/// The order of the tests matters. An Int16 or Int32 is always taken as a one-based index
		/// and a string as a key. Only then is a LaunchMethod removed as an object, and anything
		/// else, including an Int64, throws BadType. For example, passing 2 removes the second
		/// item.
		/// </summary>
		internal void InternalRemove(object indexObjectOrIntOrString)
		{
			//See if passed *object
			LaunchMethod o = null;
			try { o = (LaunchMethod) indexObjectOrIntOrString; } catch( Exception ) {}
			
			//See if passed *index
			if( (indexObjectOrIntOrString is System.Int16) || (indexObjectOrIntOrString is System.Int32 ) )
			{
				// Going through ToString and int.Parse lets an Int16 and an Int32 share one path.
				int Index = int.Parse( indexObjectOrIntOrString.ToString() );
				InternalRemoveByIndex(Index);
				return;
			}
			
			//See if passed ID
			if( indexObjectOrIntOrString is System.String )
			{
				string Id = indexObjectOrIntOrString.ToString();
				InternalRemoveByID(Id);
				return;
			}

			//If we know it's our object, deal
			if( o != null )
			{
				this.InternalRemoveByObject(o);
				return;
			}

			//Else, throw exception
			throw new ValueException(ValueException.ValueErrors.BadType);
		}
		internal void InternalRemoveByObject(LaunchMethod lm)
		{
			m_LaunchMethods.Remove(lm);
			m_LaunchMethodsByID.Remove(lm.ObjectID);
		}
		/// <summary>
		/// Only the upper bound is checked here. The map entry is removed first, while the list
		/// slot still holds the item, because after RemoveAt the same index refers to the next
		/// item.
		/// </summary>
		internal void InternalRemoveByIndex(int OneBasedIndex)
		{
			if( OneBasedIndex > m_LaunchMethods.Count ) { throw new RangeException(RangeException.RangeErrors.IndexOutOfRange); }
			m_LaunchMethodsByID.Remove( ((LaunchMethod) m_LaunchMethods[OneBasedIndex-1]).ObjectID );
			m_LaunchMethods.RemoveAt(OneBasedIndex-1);
		}
		/// <summary>
		/// An unknown key throws ObjectDoesNotExist, naming the key and the collection. When the
		/// key is found, the item is removed from both the list and the map.
		/// </summary>
		internal void InternalRemoveByID(string mk)
		{
			if( !m_LaunchMethodsByID.ContainsKey(mk) )
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, mk, "LaunchMethods");
			}
			m_LaunchMethods.Remove( m_LaunchMethodsByID[mk] );
			m_LaunchMethodsByID.Remove(mk);
		}
		/// <summary>
		/// A failed cast is reported as ObjectDoesNotExist with the text "nameless object".
		/// Membership here is checked with lm.Name as the map key.
		/// </summary>
		internal void InternalRemoveByObject(object o)
		{
			LaunchMethod lm = null;
			try { lm = (LaunchMethod)o; } catch(Exception ) { throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "nameless object", "LaunchMethods"); }
			if( !m_LaunchMethodsByID.ContainsKey(lm.Name) )
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, lm.Name, "LaunchMethods");
			}
			m_LaunchMethods.Remove(lm);
			m_LaunchMethodsByID.Remove(lm.Name);
		}
		/// <summary>
		/// The duplicate check runs before GetFor, so an alias that is already present throws
		/// ObjectAlreadyExists without touching the cache. The moniker becomes the map key, and
		/// appending to the list gives the item the next one-based index.
		/// </summary>
		internal LaunchMethod InternalAddPrimary(string alias)
		{
			string mk = LaunchMethod.GetMonikerFor(m_Databased.Database, alias);
			if( m_LaunchMethodsByID.ContainsKey( mk ) )
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists );
			}
			
			LaunchMethod lm = LaunchMethod.GetFor(m_Databased.Database, alias);
			m_LaunchMethodsByID.Add( mk, lm); 
			m_LaunchMethods.Add(lm);
			return lm;
		}
		/// <summary>
		/// Works like InternalAddPrimary, but both the key and the cached object depend on the
		/// alias and the description together.
		/// </summary>
		internal LaunchMethod InternalAddNonPrimary(string alias, string desc)
		{
			string mk = LaunchMethod.GetMonikerFor(m_Databased.Database, alias, desc);
			if( m_LaunchMethodsByID.ContainsKey( mk ) )
			{
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists );
			}
			
			LaunchMethod lm = LaunchMethod.GetFor(m_Databased.Database, alias, desc);
			m_LaunchMethodsByID.Add( mk, lm); 
			m_LaunchMethods.Add(lm);
			return lm;
		}
		/// <summary>
		/// Primary collections are read-only. No duplicate check is made, since each call takes a
		/// new counter-based moniker. The item is stored under lm.ObjectID.
		/// </summary>
		internal LaunchMethod InternalAddLocal()
		{
			if( this.InternalIsPrimary
			  )
			{
					throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly );
			} 

			LaunchMethod lm = LaunchMethod.GetFor(m_Databased.Database);
			m_LaunchMethodsByID.Add( lm.ObjectID, lm); 
			m_LaunchMethods.Add(lm);
			return lm;
		}
		/// <summary>
		/// A string is first tried as a key. If no key matches, it is treated as an alias and
		/// converted to the primary moniker, so "WORD" with a db.Moniker of "M" is looked up as
		/// "M!PrimaryLaunchtMethod:WORD". A string that matches neither way returns null instead of
		/// throwing.
		/// </summary>
		internal LaunchMethod InternalItem(object indexOfSomeKind)
		{
			//See if index passed
			if( (indexOfSomeKind is System.Int16) || (indexOfSomeKind is System.Int32) )
			{
				int index = int.Parse( indexOfSomeKind.ToString() );
				return this.InternalItemByIndex(index);
			}
			
			//See if ID passed
			if( indexOfSomeKind is System.String )
			{
				string s = indexOfSomeKind.ToString();
				if( this.InternalContains(s) )
				{
					return InternalItemByID(s);
				}
				else
				{
					//No match but maybe it was alias
					string mk = LaunchMethod.GetMonikerFor(this.InternalDatabase, s);
					return InternalItemByID(mk);
				}
			}
			
			throw new ValueException(ValueException.ValueErrors.BadType);
		}
		internal LaunchMethod InternalItemByIndex(int OneBasedIndex)
		{
			// As with removal, only the upper bound is checked before converting to a zero-based
			// list index.
			if( OneBasedIndex > m_LaunchMethods.Count ) { throw new RangeException(RangeException.RangeErrors.IndexOutOfRange); }
			return (LaunchMethod) m_LaunchMethods[OneBasedIndex-1];
		}
		internal LaunchMethod InternalItemByID(string mk)
		{
			if( !m_LaunchMethodsByID.ContainsKey(mk) )
			{
				return null;
			}
			return (LaunchMethod) m_LaunchMethodsByID[mk];
		}
		internal bool InternalContains(string mk)
		{
			return m_LaunchMethodsByID.ContainsKey(mk);
		}
		internal bool InternalEmpty
		{
			get { return m_LaunchMethods.Count == 0; }
		}
		internal int InternalCount
		{
			get { return m_LaunchMethods.Count; }
		}
		internal IEnumerator InternalGetEnumerator()
		{
			return m_LaunchMethods.GetEnumerator();
		}

		#region IOSLaunchMethods Members
		/// <summary>
		/// Fills the collection first and returns null when the key is absent.
		/// </summary>
		public IOSLaunchMethod ItemByID(string mk)
		{
			LazyPopulateIfNotAlready();
			return this.InternalItemByID(mk);
		}

		public IOSLaunchMethod ItemByIndex(int OneBasedIndex)
		{
			LazyPopulateIfNotAlready();
			return this.InternalItemByIndex(OneBasedIndex);
		}
		
		/// <summary>
		/// This populates the list first if it has not been populated yet.
		/// </summary>
		public int Count
		{
			get { LazyPopulateIfNotAlready(); return this.InternalCount; }
		}

		/// <summary>
		/// This populates the list first if it has not been populated yet, the same as Count.
		/// </summary>
		public bool Empty
		{
			get { LazyPopulateIfNotAlready(); return this.InternalEmpty; }
		}
		
		/// <summary>
		/// Always false, because the collection is never truncated.
		/// </summary>
		public bool Overflow
		{
			get { return false; }
		}

		/// <summary>
		/// Accepts only the single launch method object type.
		/// </summary>
		public bool CanContain(imObjectType objectttype)
		{
			return objectttype == imObjectType.imObjectTypeLaunchMethod;
		}

		/// <summary>
		/// Uses lm.ID as the map key for the lookup.
		/// </summary>
		public bool Contains(IOSLaunchMethod lm)
		{
			LazyPopulateIfNotAlready();
			return this.InternalContains(lm.ID);
		}

		/// <summary>
		/// Does not populate first and leaves InternalPopulated unchanged, so a collection that was
		/// never populated will still run Refresh on its next access.
		/// </summary>
		public void Clear()
		{
			if( this.InternalIsPrimary )
			{
				throw new Exception(MMR.LaunchMethodsCantBeCleared);
			}
			this.InternalClear();
		}

		/// <summary>
		/// The primary check comes before populating, so a primary collection never loads just to
		/// reject the call. The cast selects the LaunchMethod overload, which removes by ObjectID.
		/// </summary>
		public void Remove(IOSLaunchMethod lm)
		{
			if( this.InternalIsPrimary )
			{
				throw new Exception(MMR.LaunchMethodsCantBeRemoved);
			}
			LazyPopulateIfNotAlready();
			this.InternalRemoveByObject( (LaunchMethod) lm );
		}

		/// <summary>
		/// Adds without populating first, unlike the INRTLaunchMethods Add.
		/// </summary>
		public IOSLaunchMethod Add()
		{
			return InternalAddLocal();
		}

		public IEnumerator GetEnumerator()
		{
			LazyPopulateIfNotAlready();
			return this.InternalGetEnumerator();
		}
		#endregion

		#region IManLaunchMethods Members

		IManLaunchMethod IManLaunchMethods.Add()
		{
			return InternalAddLocal();
		}

		public IManLaunchMethod Item(object Index)
		{
			LazyPopulateIfNotAlready();
			return this.InternalItem(Index);
		}

		/// <summary>
		/// The primary check runs before the lazy populate, and the argument is then dispatched by
		/// InternalRemove according to its runtime type.
		/// </summary>
		public void Remove(object IdOrIndexOrObject)
		{
			if( this.InternalIsPrimary )
			{
				throw new Exception(MMR.LaunchMethodsCantBeRemoved);
			}
			LazyPopulateIfNotAlready();
			this.InternalRemove(IdOrIndexOrObject);
		}

		#endregion

		#region INRTLaunchMethods Members

		/// <summary>
		/// Populates before adding, so the new local method is appended after any rows that Refresh
		/// loads.
		/// </summary>
		NRTLaunchMethod INRTLaunchMethods.Add()
		{
			LazyPopulateIfNotAlready();
			return InternalAddLocal();
		}

		NRTLaunchMethod INRTLaunchMethods.Item(object Index)
		{
			LazyPopulateIfNotAlready();
			return this.InternalItem(Index);
		}
		
		#endregion

		/// <summary>
		/// Runs once before the class is first used and sets the shared collection type descriptor.
		/// </summary>
		static LaunchMethods()
		{
			s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeLaunchMethods);
		}
	}

	#endregion
}

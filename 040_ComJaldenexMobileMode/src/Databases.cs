/*
 * Keeps one session's databases as a one-based, COM-visible collection that can be looked up by
 * position or by name without regard to case. Each entry is held twice: in insertion order in a
 * list, and under its lowercased name in a hashtable, and InternalAdd keeps the two in step.
 * GetFor returns the instance found in the cache under the session's moniker, or builds a new one,
 * whose constructor adds it to the cache. The public Item lookups pass through InternalItem, which
 * chooses the index or name path from the argument's runtime type.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.Utilities;

namespace Com.Jaldenex.MobileMode
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[DefaultMember("Item")]
	[Serializable]
	//<remarks>These will be instantiated by the Mobile Mode Session.</remarks>
	public partial class Databases : IManObjectBase, NRTDatabases, INRTDatabases, IEnumerable, IManDatabases, IManObject, ICollection, IOSDatabases
	{
		static Databases()
		{
			s_Types = new IManObjectTypeClass( imObjectType.imTypeDatabases );
		}

		/// <summary>
		/// The collection's moniker is the session moniker with "!databases" appended, and this
		/// string is the key GetFor looks up in the cache.
		/// </summary>
		public static string GetMonikerFor( Session s )
		{
			return s.Moniker + "!databases";
		}

		public static Databases GetFor( Session s )
		{
			string moniker = GetMonikerFor( s ) ;
			// On a cache miss the request yields null, which the cast lets through, and a new
			// collection is built; its constructor registers it in the cache.
			Databases poss = (Databases)s.InternalDMS.Cache.Request( moniker );
			if( poss == null )
			{
				//We have never before instantiated the databases. Let's construct a new one
				poss = new Databases( s );
			}
			return poss ;
		}

		private Databases( Session s ): base( s_Types, GetMonikerFor( s ) )
		{
			m_Session = new Sessioned( s );
			m_Databases = new ArrayList();
			//We always do case-insensitive comparisons
			m_DatabasesHash = new Hashtable();
			// Registers this instance under its moniker, the same key GetFor uses when it looks up
			// a session's collection.
			this.m_Session.DMS.Cache.Add( this.Moniker, this );
			SetInitialized();
		}

		#region Internal functions

		/// <summary>
		/// Internal function
		/// Add to our internal structures
		/// </summary>
		/// <param name="database"></param>
		internal void InternalAdd( Database database )
		{
			// Names are lowercased on add and on each name lookup, so "Main" and "MAIN" collide
			// here and either spelling finds the entry.
			string database_name = database.Name.ToLower() ;
			// The duplicate check runs before either structure is touched, so a rejected name
			// leaves the list and the hashtable in step.
			if( m_DatabasesHash.ContainsKey( database_name ) )
			{
				throw new CollectionException( CollectionException.CollectionErrors.ObjectAlreadyExists ) ;
			}
			m_Databases.Add( database ) ;
			m_DatabasesHash.Add( database_name, database ) ;
		}

		/// <summary>
		/// Dispatches on the boxed argument's runtime type: Int32 and Int16 are positions and
		/// string is a name; anything else, such as a long or a double, raises IndexTypeUnknown.
		/// </summary>
		internal Database InternalItem( object Index )
		{
			if( Index is Int32 )
			{
				return InternalItemByIndex( (int)Index );
			}
			else if( Index is Int16 )
			{
				// An Int16 is widened by formatting it and parsing it again, so a short 2 becomes
				// the int 2.
				int idx = Int32.Parse( Index.ToString() ); 
				return InternalItemByIndex( idx );
			}
			else if( Index is string )
			{
				return InternalItemByName( (string)Index );
			}

			//Must be some random type that we cannot handle
            throw new RangeException(RangeException.RangeErrors.IndexTypeUnknown);
		}

		/// <summary>
		/// Position 1 maps to list element 0. With three databases, positions 1 to 3 are valid, and
		/// 0 or 4 raise IndexOutOfRange.
		/// </summary>
		public Database InternalItemByIndex( int OneBasedIndex )
		{
			//weldaVo COM collections are one-based
			if( OneBasedIndex < 1 || OneBasedIndex > m_Databases.Count )
			{
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
			}
			return (Database)m_Databases[OneBasedIndex-1];
		}

        /// <summary>
        /// Answers by lowercased name without throwing, unlike InternalItemByName.
        /// </summary>
        internal bool Contains(string idx)
        {
            idx = idx.ToLower();
            return m_DatabasesHash.ContainsKey(idx);
        }

		/// <summary>
		/// An unknown name raises IndexOutOfRange instead of returning null.
		/// </summary>
		public Database InternalItemByName( string idx )
		{
			idx = idx.ToLower();
            if (!m_DatabasesHash.ContainsKey(idx))
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
			return (Database)(m_DatabasesHash[idx]);
		}

		#endregion


		#region IManDatabases Members

		public int Count
		{
			get { return m_Databases.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Databases.GetEnumerator();
		}

		public INRTDatabase Item( object Index )
		{
			return InternalItem( Index );
		}

		/// <summary>
		/// The int is boxed as Int32, so InternalItem takes the position path; ItemByName below
		/// takes the name path in the same way.
		/// </summary>
		public IManDatabase ItemByIndex( int Index )
		{
			return InternalItem( Index );
		}

		public IManDatabase ItemByName( string Index )
		{
			return InternalItem( Index );
		}

		#endregion

		#region ICollection implementation

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// ToArray(typeof(Database)) first builds a typed copy, so the target must accept Database
		/// objects and have Count free slots from index onward.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			Array.Copy( m_Databases.ToArray( typeof( Database ) ), 0, array, index, m_Databases.Count );
		}

		/// <summary>
		/// Callers that need to lock share the inner list as the lock object.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return m_Databases;
			}
		}

		#endregion

		#region IOSDatabases implementation

		/// <summary>
		/// Repeats the one-based bounds check of InternalItemByIndex for the IOSDatabases view.
		/// </summary>
		IOSDatabase IOSDatabases.ItemByIndex( int OneBasedIndex )
		{
			//weldaVo COM collections are one-based
            if( OneBasedIndex < 1 || OneBasedIndex > m_Databases.Count )
			{
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
			}
			return (Database)m_Databases[OneBasedIndex-1];
		}

		/// <summary>
		/// Uses the same lowercased lookup as InternalItemByName.
		/// </summary>
		IOSDatabase IOSDatabases.ItemByName( string DatabaseName )
		{
			DatabaseName = DatabaseName.ToLower();
            if (!m_DatabasesHash.ContainsKey(DatabaseName))
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
			return (Database)(m_DatabasesHash[DatabaseName]);
		}

		#endregion

		public bool Empty
		{
			get
			{
				return m_Databases.Count == 0 ;
			}
		}
	}
}

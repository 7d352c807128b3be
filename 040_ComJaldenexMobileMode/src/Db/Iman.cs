/*
 * Exposes a LINQ to SQL DataContext over the database named iman, with one Table<T> property for
 * each mapped entity type, such as DORVIZO_APPS above. Callers construct the context from a
 * connection string or an existing IDbConnection, then build queries against the table properties;
 * the context translates a query to SQL only when it is enumerated. Entities loaded through any of
 * these tables are tracked by the same context instance. Changes made through their property
 * setters are therefore collected and written together when SubmitChanges is called on that
 * instance.
 */
namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;

	/// <summary>
	/// Name gives the database that LINQ to SQL uses when the connection does not name one, for
	/// example when DatabaseExists or CreateDatabase is called on this context.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="iman")]
	public class Iman : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Built once and passed by the first two constructors, so reading the mapping attributes
		/// of every entity type happens once and is reused by each context created that way, rather
		/// than on every construction.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		/// <summary>
		/// The string is passed to DataContext unchanged and may be a connection string or a
		/// database file path; the connection is opened only when the first query or SubmitChanges
		/// needs it.
		/// </summary>
		public Iman(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Uses a connection object the caller already created, for example one shared with other
		/// ADO.NET code, instead of having the context create its own.
		/// </summary>
		public Iman(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// The mappingSource parameter hides the static field, so this overload maps entities from
		/// whatever source the caller passes, such as an XML mapping; the Table and Column
		/// attributes on entity classes then apply only if that source reads them.
		/// </summary>
		public Iman(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Combines a caller-supplied connection with a caller-chosen mapping; both overloads that
		/// take a mapping source bypass the shared static instance entirely.
		/// </summary>
		public Iman(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Reading this property sends no query; it returns the context's table object for the
		/// type. Within one context, rows fetched with the same APPNAME and T_ALIAS values come
		/// back as the same tracked object, not as a second copy.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_APPS> DORVIZO_APPS
		{
			get
			{
				// GetTable throws if the mapping source does not map the type argument as a table,
				// and that check runs on the first read of the property, not when the context is
				// constructed.
				return this.GetTable<DORVIZO_APPS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_ARCHIVETBL> DORVIZO_ARCHIVETBL
		{
			get
			{
				return this.GetTable<DORVIZO_ARCHIVETBL>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_ARCHIVNUMDB> DORVIZO_ARCHIVNUMDB
		{
			get
			{
				return this.GetTable<DORVIZO_ARCHIVNUMDB>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_ARSET_INFO> DORVIZO_ARSET_INFO
		{
			get
			{
				return this.GetTable<DORVIZO_ARSET_INFO>();
			}
		}
		
		/// <summary>
		/// Like every accessor here, this only exposes the table; a new row is added with
		/// InsertOnSubmit on the returned table and reaches the database only at SubmitChanges.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_CACHE_UPDATE> DORVIZO_CACHE_UPDATE
		{
			get
			{
				return this.GetTable<DORVIZO_CACHE_UPDATE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CAPTIONS> DORVIZO_CAPTIONS
		{
			get
			{
				return this.GetTable<DORVIZO_CAPTIONS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CHECKOUT> DORVIZO_CHECKOUT
		{
			get
			{
				return this.GetTable<DORVIZO_CHECKOUT>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM1> DORVIZO_CUSTOM1
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM1>();
			}
		}
		
		/// <summary>
		/// Properties are in alphabetical order of their names, which places CUSTOM10 through
		/// CUSTOM12 before CUSTOM2; the order has no effect on mapping or queries.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_CUSTOM10> DORVIZO_CUSTOM10
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM10>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM11> DORVIZO_CUSTOM11
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM11>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM12> DORVIZO_CUSTOM12
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM12>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM2> DORVIZO_CUSTOM2
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM2>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM29> DORVIZO_CUSTOM29
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM29>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM3> DORVIZO_CUSTOM3
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM3>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM30> DORVIZO_CUSTOM30
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM30>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM31> DORVIZO_CUSTOM31
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM31>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM4> DORVIZO_CUSTOM4
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM4>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM5> DORVIZO_CUSTOM5
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM5>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM6> DORVIZO_CUSTOM6
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM6>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM7> DORVIZO_CUSTOM7
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM7>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM8> DORVIZO_CUSTOM8
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM8>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_CUSTOM9> DORVIZO_CUSTOM9
		{
			get
			{
				return this.GetTable<DORVIZO_CUSTOM9>();
			}
		}
		
		/// <summary>
		/// Deletion works the same for every table here: DeleteOnSubmit on the returned table marks
		/// a tracked entity, and SubmitChanges issues the DELETE, locating the row by the entity's
		/// primary key columns.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_DEINDEX_DOCS> DORVIZO_DEINDEX_DOCS
		{
			get
			{
				return this.GetTable<DORVIZO_DEINDEX_DOCS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOC_ACCESS> DORVIZO_DOC_ACCESS
		{
			get
			{
				return this.GetTable<DORVIZO_DOC_ACCESS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOC_DENIAL> DORVIZO_DOC_DENIAL
		{
			get
			{
				return this.GetTable<DORVIZO_DOC_DENIAL>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOC_INDEX> DORVIZO_DOC_INDEX
		{
			get
			{
				return this.GetTable<DORVIZO_DOC_INDEX>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOC_KEYWORDS> DORVIZO_DOC_KEYWORDS
		{
			get
			{
				return this.GetTable<DORVIZO_DOC_KEYWORDS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOC_NVPS> DORVIZO_DOC_NVPS
		{
			get
			{
				return this.GetTable<DORVIZO_DOC_NVPS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCARTIFACT> DORVIZO_DOCARTIFACT
		{
			get
			{
				return this.GetTable<DORVIZO_DOCARTIFACT>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCCACHE> DORVIZO_DOCCACHE
		{
			get
			{
				return this.GetTable<DORVIZO_DOCCACHE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCCLASSES> DORVIZO_DOCCLASSES
		{
			get
			{
				return this.GetTable<DORVIZO_DOCCLASSES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCHISTORY> DORVIZO_DOCHISTORY
		{
			get
			{
				return this.GetTable<DORVIZO_DOCHISTORY>();
			}
		}
		
		/// <summary>
		/// A join between two of these properties is translated into one SQL statement only when
		/// both tables come from the same context instance; combining tables from two Iman
		/// instances in one query throws instead.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_DOCMASTER> DORVIZO_DOCMASTER
		{
			get
			{
				return this.GetTable<DORVIZO_DOCMASTER>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCNUMDB> DORVIZO_DOCNUMDB
		{
			get
			{
				return this.GetTable<DORVIZO_DOCNUMDB>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCSERVERS> DORVIZO_DOCSERVERS
		{
			get
			{
				return this.GetTable<DORVIZO_DOCSERVERS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCSUBCLASSES> DORVIZO_DOCSUBCLASSES
		{
			get
			{
				return this.GetTable<DORVIZO_DOCSUBCLASSES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCTYPES> DORVIZO_DOCTYPES
		{
			get
			{
				return this.GetTable<DORVIZO_DOCTYPES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DOCUSERS> DORVIZO_DOCUSERS
		{
			get
			{
				return this.GetTable<DORVIZO_DOCUSERS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_DSECURITY> DORVIZO_DSECURITY
		{
			get
			{
				return this.GetTable<DORVIZO_DSECURITY>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_EMAIL_ATTRS> DORVIZO_EMAIL_ATTRS
		{
			get
			{
				return this.GetTable<DORVIZO_EMAIL_ATTRS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_FORM_CONTROLS> DORVIZO_FORM_CONTROLS
		{
			get
			{
				return this.GetTable<DORVIZO_FORM_CONTROLS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_FORM_TEMPLATE> DORVIZO_FORM_TEMPLATE
		{
			get
			{
				return this.GetTable<DORVIZO_FORM_TEMPLATE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_FORM_TYPES> DORVIZO_FORM_TYPES
		{
			get
			{
				return this.GetTable<DORVIZO_FORM_TYPES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_FORMS> DORVIZO_FORMS
		{
			get
			{
				return this.GetTable<DORVIZO_FORMS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_GROUPMEMS> DORVIZO_GROUPMEMS
		{
			get
			{
				return this.GetTable<DORVIZO_GROUPMEMS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_GROUPS> DORVIZO_GROUPS
		{
			get
			{
				return this.GetTable<DORVIZO_GROUPS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_GRP_SCTY_ACC_TEMP> DORVIZO_GRP_SCTY_ACC_TEMP
		{
			get
			{
				return this.GetTable<DORVIZO_GRP_SCTY_ACC_TEMP>();
			}
		}
		
		/// <summary>
		/// The context holds its tracked objects and connection state without locking and is not
		/// thread-safe, so each thread or unit of work needs its own Iman instance rather than
		/// sharing these tables.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_ID_TABLE> DORVIZO_ID_TABLE
		{
			get
			{
				return this.GetTable<DORVIZO_ID_TABLE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_INDEX_COLLECTION> DORVIZO_INDEX_COLLECTION
		{
			get
			{
				return this.GetTable<DORVIZO_INDEX_COLLECTION>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_KEYWORDS> DORVIZO_KEYWORDS
		{
			get
			{
				return this.GetTable<DORVIZO_KEYWORDS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_LIBRARIES> DORVIZO_LIBRARIES
		{
			get
			{
				return this.GetTable<DORVIZO_LIBRARIES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_MHINFO> DORVIZO_MHINFO
		{
			get
			{
				return this.GetTable<DORVIZO_MHINFO>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_MHPERMS> DORVIZO_MHPERMS
		{
			get
			{
				return this.GetTable<DORVIZO_MHPERMS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_MHPROFILES> DORVIZO_MHPROFILES
		{
			get
			{
				return this.GetTable<DORVIZO_MHPROFILES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_NODELOC> DORVIZO_NODELOC
		{
			get
			{
				return this.GetTable<DORVIZO_NODELOC>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_OFFLINE_ACTIVITY> DORVIZO_OFFLINE_ACTIVITY
		{
			get
			{
				return this.GetTable<DORVIZO_OFFLINE_ACTIVITY>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PALETTE> DORVIZO_PALETTE
		{
			get
			{
				return this.GetTable<DORVIZO_PALETTE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PRJNUMDB> DORVIZO_PRJNUMDB
		{
			get
			{
				return this.GetTable<DORVIZO_PRJNUMDB>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PROJ_ACCESS> DORVIZO_PROJ_ACCESS
		{
			get
			{
				return this.GetTable<DORVIZO_PROJ_ACCESS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PROJ_DENIAL> DORVIZO_PROJ_DENIAL
		{
			get
			{
				return this.GetTable<DORVIZO_PROJ_DENIAL>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PROJARTIFACT> DORVIZO_PROJARTIFACT
		{
			get
			{
				return this.GetTable<DORVIZO_PROJARTIFACT>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PROJECT_ITEMS> DORVIZO_PROJECT_ITEMS
		{
			get
			{
				return this.GetTable<DORVIZO_PROJECT_ITEMS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PROJECT_NVPS> DORVIZO_PROJECT_NVPS
		{
			get
			{
				return this.GetTable<DORVIZO_PROJECT_NVPS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_PROJECTS> DORVIZO_PROJECTS
		{
			get
			{
				return this.GetTable<DORVIZO_PROJECTS>();
			}
		}
		
		/// <summary>
		/// Rows read from any table here are tracked unless ObjectTrackingEnabled is set to false
		/// before the first query; once tracking is off, calling SubmitChanges on that instance
		/// throws.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_QUICK_RETRIEVE> DORVIZO_QUICK_RETRIEVE
		{
			get
			{
				return this.GetTable<DORVIZO_QUICK_RETRIEVE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_RE_RULE_EVENT> DORVIZO_RE_RULE_EVENT
		{
			get
			{
				return this.GetTable<DORVIZO_RE_RULE_EVENT>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_REEVENTDEF> DORVIZO_REEVENTDEF
		{
			get
			{
				return this.GetTable<DORVIZO_REEVENTDEF>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_REEVENTLOG> DORVIZO_REEVENTLOG
		{
			get
			{
				return this.GetTable<DORVIZO_REEVENTLOG>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_RELATED_DOCS> DORVIZO_RELATED_DOCS
		{
			get
			{
				return this.GetTable<DORVIZO_RELATED_DOCS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_RERULEHANDLERS> DORVIZO_RERULEHANDLERS
		{
			get
			{
				return this.GetTable<DORVIZO_RERULEHANDLERS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_RERULES> DORVIZO_RERULES
		{
			get
			{
				return this.GetTable<DORVIZO_RERULES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_RERULESNUMDB> DORVIZO_RERULESNUMDB
		{
			get
			{
				return this.GetTable<DORVIZO_RERULESNUMDB>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_RESTORETBL> DORVIZO_RESTORETBL
		{
			get
			{
				return this.GetTable<DORVIZO_RESTORETBL>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_ROLE_NVPS> DORVIZO_ROLE_NVPS
		{
			get
			{
				return this.GetTable<DORVIZO_ROLE_NVPS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_ROLE_PROFILES> DORVIZO_ROLE_PROFILES
		{
			get
			{
				return this.GetTable<DORVIZO_ROLE_PROFILES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_ROLES> DORVIZO_ROLES
		{
			get
			{
				return this.GetTable<DORVIZO_ROLES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SEARCH_PROFILES> DORVIZO_SEARCH_PROFILES
		{
			get
			{
				return this.GetTable<DORVIZO_SEARCH_PROFILES>();
			}
		}
		
		/// <summary>
		/// Each accessor calls GetTable on every read instead of storing the table in a field,
		/// leaving that caching to the DataContext.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_SEARH_PROFILE_DATA> DORVIZO_SEARH_PROFILE_DATA
		{
			get
			{
				return this.GetTable<DORVIZO_SEARH_PROFILE_DATA>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SECURITY_TEMPLATE> DORVIZO_SECURITY_TEMPLATE
		{
			get
			{
				return this.GetTable<DORVIZO_SECURITY_TEMPLATE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SID_TABLE> DORVIZO_SID_TABLE
		{
			get
			{
				return this.GetTable<DORVIZO_SID_TABLE>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SRCH_PROF_ACCESS> DORVIZO_SRCH_PROF_ACCESS
		{
			get
			{
				return this.GetTable<DORVIZO_SRCH_PROF_ACCESS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SRCH_PROF_DENIAL> DORVIZO_SRCH_PROF_DENIAL
		{
			get
			{
				return this.GetTable<DORVIZO_SRCH_PROF_DENIAL>();
			}
		}
		
		/// <summary>
		/// SubmitChanges writes all pending inserts, updates and deletes across these tables in one
		/// call and, when no transaction is already open, wraps them in one of its own, so a
		/// failure applies none of that batch.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_SYNC_ITEMS> DORVIZO_SYNC_ITEMS
		{
			get
			{
				return this.GetTable<DORVIZO_SYNC_ITEMS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SYNC_LOCATIONS> DORVIZO_SYNC_LOCATIONS
		{
			get
			{
				return this.GetTable<DORVIZO_SYNC_LOCATIONS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SYNC_PREFERENCES> DORVIZO_SYNC_PREFERENCES
		{
			get
			{
				return this.GetTable<DORVIZO_SYNC_PREFERENCES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SYSTEM_MANAGEMENT> DORVIZO_SYSTEM_MANAGEMENT
		{
			get
			{
				return this.GetTable<DORVIZO_SYSTEM_MANAGEMENT>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SYSTEM_PREFERENCES> DORVIZO_SYSTEM_PREFERENCES
		{
			get
			{
				return this.GetTable<DORVIZO_SYSTEM_PREFERENCES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_SYSTEM_SYNC_PREFS> DORVIZO_SYSTEM_SYNC_PREFS
		{
			get
			{
				return this.GetTable<DORVIZO_SYSTEM_SYNC_PREFS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_TEMPLATE_CONTROLS> DORVIZO_TEMPLATE_CONTROLS
		{
			get
			{
				return this.GetTable<DORVIZO_TEMPLATE_CONTROLS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_TYPEMAP> DORVIZO_TYPEMAP
		{
			get
			{
				return this.GetTable<DORVIZO_TYPEMAP>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USER_PREFERENCES> DORVIZO_USER_PREFERENCES
		{
			get
			{
				return this.GetTable<DORVIZO_USER_PREFERENCES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USER_SYNC_PREFS> DORVIZO_USER_SYNC_PREFS
		{
			get
			{
				return this.GetTable<DORVIZO_USER_SYNC_PREFS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USERACTIONS> DORVIZO_USERACTIONS
		{
			get
			{
				return this.GetTable<DORVIZO_USERACTIONS>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USERHISTORY> DORVIZO_USERHISTORY
		{
			get
			{
				return this.GetTable<DORVIZO_USERHISTORY>();
			}
		}
		
		/// <summary>
		/// DORVIZO_APPS has no version column and sets no UpdateCheck, so its updates compare every
		/// original column value in the WHERE clause; if another writer changed the row after it
		/// was loaded, no row matches and SubmitChanges throws a ChangeConflictException.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_USERNUMDB> DORVIZO_USERNUMDB
		{
			get
			{
				return this.GetTable<DORVIZO_USERNUMDB>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USERROLES> DORVIZO_USERROLES
		{
			get
			{
				return this.GetTable<DORVIZO_USERROLES>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USR_SCTY_ACC_TEMP> DORVIZO_USR_SCTY_ACC_TEMP
		{
			get
			{
				return this.GetTable<DORVIZO_USR_SCTY_ACC_TEMP>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_USR_SCTY_TEMP_ASSC> DORVIZO_USR_SCTY_TEMP_ASSC
		{
			get
			{
				return this.GetTable<DORVIZO_USR_SCTY_TEMP_ASSC>();
			}
		}
		
		public System.Data.Linq.Table<DORVIZO_VERINFO> DORVIZO_VERINFO
		{
			get
			{
				return this.GetTable<DORVIZO_VERINFO>();
			}
		}
		
		/// <summary>
		/// Disposing the context releases the connection it opened and ends change tracking;
		/// objects already loaded remain readable in memory, but any further query or SubmitChanges
		/// on that instance throws.
		/// </summary>
		public System.Data.Linq.Table<DORVIZO_WEB_PAGE_ACCESS> DORVIZO_WEB_PAGE_ACCESS
		{
			get
			{
				return this.GetTable<DORVIZO_WEB_PAGE_ACCESS>();
			}
		}
	}
}
#pragma warning restore 1591

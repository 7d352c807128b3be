// Tables of the per-database offsite store (Iman) that have no entity class elsewhere; columns from the code that reads them and from the index and upgrade SQL in DBManager and ImanDbUtils.
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// One row: the last local document number given out (negative numbers, see ImanDbUtils.getNewDocNum); DOCNUM is the key.
	/// </summary>
	[Table(Name="DORVIZO_DOCNUMDB")]
	public class DORVIZO_DOCNUMDB
	{
		[Column(Storage="_DOCNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				if ((this._DOCNUM != value))
				{
					this._DOCNUM = value;
				}
			}
		}
		private double _DOCNUM;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_DOCSERVERS")]
	public class DORVIZO_DOCSERVERS
	{
		[Column(Storage="_DOCSERVER", DbType="NVarChar(64) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string DOCSERVER
		{
			get
			{
				return this._DOCSERVER;
			}
			set
			{
				if ((this._DOCSERVER != value))
				{
					this._DOCSERVER = value;
				}
			}
		}
		private string _DOCSERVER;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_DOCSUBCLASSES")]
	public class DORVIZO_DOCSUBCLASSES
	{
		[Column(Storage="_SUBCLASS_ALIAS", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string SUBCLASS_ALIAS
		{
			get
			{
				return this._SUBCLASS_ALIAS;
			}
			set
			{
				if ((this._SUBCLASS_ALIAS != value))
				{
					this._SUBCLASS_ALIAS = value;
				}
			}
		}
		private string _SUBCLASS_ALIAS;

	}

	/// <summary>
	/// Document types (T_ALIAS) as DocTypesTask copies them from the server.
	/// </summary>
	[Table(Name="DORVIZO_DOCTYPES")]
	public class DORVIZO_DOCTYPES
	{
		[Column(Storage="_T_ALIAS", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string T_ALIAS
		{
			get
			{
				return this._T_ALIAS;
			}
			set
			{
				if ((this._T_ALIAS != value))
				{
					this._T_ALIAS = value;
				}
			}
		}
		private string _T_ALIAS;

		[Column(Storage="_TYPEDESCRIPT", DbType="NVarChar(254)")]
		public string TYPEDESCRIPT
		{
			get
			{
				return this._TYPEDESCRIPT;
			}
			set
			{
				if ((this._TYPEDESCRIPT != value))
				{
					this._TYPEDESCRIPT = value;
				}
			}
		}
		private string _TYPEDESCRIPT;

		[Column(Storage="_APPEXTENSION", DbType="NVarChar(32)")]
		public string APPEXTENSION
		{
			get
			{
				return this._APPEXTENSION;
			}
			set
			{
				if ((this._APPEXTENSION != value))
				{
					this._APPEXTENSION = value;
				}
			}
		}
		private string _APPEXTENSION;

		[Column(Storage="_DMSEXTENSION", DbType="NVarChar(32)")]
		public string DMSEXTENSION
		{
			get
			{
				return this._DMSEXTENSION;
			}
			set
			{
				if ((this._DMSEXTENSION != value))
				{
					this._DMSEXTENSION = value;
				}
			}
		}
		private string _DMSEXTENSION;

		[Column(Storage="_AUTODETECT", DbType="NChar(1)")]
		public string AUTODETECT
		{
			get
			{
				return this._AUTODETECT;
			}
			set
			{
				if ((this._AUTODETECT != value))
				{
					this._AUTODETECT = value;
				}
			}
		}
		private string _AUTODETECT;

		[Column(Storage="_INDEXABLE", DbType="NChar(1)")]
		public string INDEXABLE
		{
			get
			{
				return this._INDEXABLE;
			}
			set
			{
				if ((this._INDEXABLE != value))
				{
					this._INDEXABLE = value;
				}
			}
		}
		private string _INDEXABLE;

	}

	/// <summary>
	/// Users; columns from the indexes DBManager builds on this table.
	/// </summary>
	[Table(Name="DORVIZO_DOCUSERS")]
	public class DORVIZO_DOCUSERS
	{
		[Column(Storage="_USERIDEX", DbType="NVarChar(64) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string USERIDEX
		{
			get
			{
				return this._USERIDEX;
			}
			set
			{
				if ((this._USERIDEX != value))
				{
					this._USERIDEX = value;
				}
			}
		}
		private string _USERIDEX;

		[Column(Storage="_DOCSERVER", DbType="NVarChar(64)")]
		public string DOCSERVER
		{
			get
			{
				return this._DOCSERVER;
			}
			set
			{
				if ((this._DOCSERVER != value))
				{
					this._DOCSERVER = value;
				}
			}
		}
		private string _DOCSERVER;

		[Column(Storage="_LIBRARYNAME", DbType="NVarChar(32)")]
		public string LIBRARYNAME
		{
			get
			{
				return this._LIBRARYNAME;
			}
			set
			{
				if ((this._LIBRARYNAME != value))
				{
					this._LIBRARYNAME = value;
				}
			}
		}
		private string _LIBRARYNAME;

		[Column(Storage="_EMAIL", DbType="NVarChar(254)")]
		public string EMAIL
		{
			get
			{
				return this._EMAIL;
			}
			set
			{
				if ((this._EMAIL != value))
				{
					this._EMAIL = value;
				}
			}
		}
		private string _EMAIL;

		[Column(Storage="_EMAIL2", DbType="NVarChar(254)")]
		public string EMAIL2
		{
			get
			{
				return this._EMAIL2;
			}
			set
			{
				if ((this._EMAIL2 != value))
				{
					this._EMAIL2 = value;
				}
			}
		}
		private string _EMAIL2;

		[Column(Storage="_EMAIL3", DbType="NVarChar(254)")]
		public string EMAIL3
		{
			get
			{
				return this._EMAIL3;
			}
			set
			{
				if ((this._EMAIL3 != value))
				{
					this._EMAIL3 = value;
				}
			}
		}
		private string _EMAIL3;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_DSECURITY")]
	public class DORVIZO_DSECURITY
	{
		[Column(Storage="_DOCNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				if ((this._DOCNUM != value))
				{
					this._DOCNUM = value;
				}
			}
		}
		private double _DOCNUM;

	}

	/// <summary>
	/// E-mail attributes of a document version; columns from its index.
	/// </summary>
	[Table(Name="DORVIZO_EMAIL_ATTRS")]
	public class DORVIZO_EMAIL_ATTRS
	{
		[Column(Storage="_DOCNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				if ((this._DOCNUM != value))
				{
					this._DOCNUM = value;
				}
			}
		}
		private double _DOCNUM;

		[Column(Storage="_VERSION", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int VERSION
		{
			get
			{
				return this._VERSION;
			}
			set
			{
				if ((this._VERSION != value))
				{
					this._VERSION = value;
				}
			}
		}
		private int _VERSION;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_FORM_CONTROLS")]
	public class DORVIZO_FORM_CONTROLS
	{
		[Column(Storage="_FORM_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int FORM_ID
		{
			get
			{
				return this._FORM_ID;
			}
			set
			{
				if ((this._FORM_ID != value))
				{
					this._FORM_ID = value;
				}
			}
		}
		private int _FORM_ID;

	}

	/// <summary>
	/// Form templates; column from its index.
	/// </summary>
	[Table(Name="DORVIZO_FORM_TEMPLATE")]
	public class DORVIZO_FORM_TEMPLATE
	{
		[Column(Storage="_FORM_TYPE_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int FORM_TYPE_ID
		{
			get
			{
				return this._FORM_TYPE_ID;
			}
			set
			{
				if ((this._FORM_TYPE_ID != value))
				{
					this._FORM_TYPE_ID = value;
				}
			}
		}
		private int _FORM_TYPE_ID;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_FORM_TYPES")]
	public class DORVIZO_FORM_TYPES
	{
		[Column(Storage="_FORM_TYPE_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int FORM_TYPE_ID
		{
			get
			{
				return this._FORM_TYPE_ID;
			}
			set
			{
				if ((this._FORM_TYPE_ID != value))
				{
					this._FORM_TYPE_ID = value;
				}
			}
		}
		private int _FORM_TYPE_ID;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_ROLES")]
	public class DORVIZO_ROLES
	{
		[Column(Storage="_ROLE_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ROLE_ID
		{
			get
			{
				return this._ROLE_ID;
			}
			set
			{
				if ((this._ROLE_ID != value))
				{
					this._ROLE_ID = value;
				}
			}
		}
		private int _ROLE_ID;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_SEARCH_PROFILES")]
	public class DORVIZO_SEARCH_PROFILES
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

	}

	/// <summary>
	/// Conditions of a saved search (SID), read in ITEM_ORDER; ITEMNUM is the search field.
	/// </summary>
	[Table(Name="DORVIZO_SEARH_PROFILE_DATA")]
	public class DORVIZO_SEARH_PROFILE_DATA
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_ITEMNUM", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ITEMNUM
		{
			get
			{
				return this._ITEMNUM;
			}
			set
			{
				if ((this._ITEMNUM != value))
				{
					this._ITEMNUM = value;
				}
			}
		}
		private int _ITEMNUM;

		[Column(Storage="_ITEM_ORDER", DbType="Int NOT NULL")]
		public int ITEM_ORDER
		{
			get
			{
				return this._ITEM_ORDER;
			}
			set
			{
				if ((this._ITEM_ORDER != value))
				{
					this._ITEM_ORDER = value;
				}
			}
		}
		private int _ITEM_ORDER;

		[Column(Storage="_DATA", DbType="NVarChar(254)")]
		public string DATA
		{
			get
			{
				return this._DATA;
			}
			set
			{
				if ((this._DATA != value))
				{
					this._DATA = value;
				}
			}
		}
		private string _DATA;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_SECURITY_TEMPLATE")]
	public class DORVIZO_SECURITY_TEMPLATE
	{
		[Column(Storage="_SCTY_TEMP_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SCTY_TEMP_ID
		{
			get
			{
				return this._SCTY_TEMP_ID;
			}
			set
			{
				if ((this._SCTY_TEMP_ID != value))
				{
					this._SCTY_TEMP_ID = value;
				}
			}
		}
		private int _SCTY_TEMP_ID;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_SID_TABLE")]
	public class DORVIZO_SID_TABLE
	{
		[Column(Storage="_SID_VALUE", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double SID_VALUE
		{
			get
			{
				return this._SID_VALUE;
			}
			set
			{
				if ((this._SID_VALUE != value))
				{
					this._SID_VALUE = value;
				}
			}
		}
		private double _SID_VALUE;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_SRCH_PROF_ACCESS")]
	public class DORVIZO_SRCH_PROF_ACCESS
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_SRCH_PROF_DENIAL")]
	public class DORVIZO_SRCH_PROF_DENIAL
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

	}

	/// <summary>
	/// Items a user synchronises; columns from its index.
	/// </summary>
	[Table(Name="DORVIZO_SYNC_ITEMS")]
	public class DORVIZO_SYNC_ITEMS
	{
		[Column(Storage="_USERNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private double _USERNUM;

		[Column(Storage="_ITEMID", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double ITEMID
		{
			get
			{
				return this._ITEMID;
			}
			set
			{
				if ((this._ITEMID != value))
				{
					this._ITEMID = value;
				}
			}
		}
		private double _ITEMID;

		[Column(Storage="_ITEMTYPE", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ITEMTYPE
		{
			get
			{
				return this._ITEMTYPE;
			}
			set
			{
				if ((this._ITEMTYPE != value))
				{
					this._ITEMTYPE = value;
				}
			}
		}
		private int _ITEMTYPE;

	}

	/// <summary>
	/// Locations of a sync item; columns from its index.
	/// </summary>
	[Table(Name="DORVIZO_SYNC_LOCATIONS")]
	public class DORVIZO_SYNC_LOCATIONS
	{
		[Column(Storage="_SYNC_ITEM_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SYNC_ITEM_SID
		{
			get
			{
				return this._SYNC_ITEM_SID;
			}
			set
			{
				if ((this._SYNC_ITEM_SID != value))
				{
					this._SYNC_ITEM_SID = value;
				}
			}
		}
		private int _SYNC_ITEM_SID;

		[Column(Storage="_LOCATION", DbType="NVarChar(254) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string LOCATION
		{
			get
			{
				return this._LOCATION;
			}
			set
			{
				if ((this._LOCATION != value))
				{
					this._LOCATION = value;
				}
			}
		}
		private string _LOCATION;

	}

	/// <summary>
	/// Sync preferences; columns from its index.
	/// </summary>
	[Table(Name="DORVIZO_SYNC_PREFERENCES")]
	public class DORVIZO_SYNC_PREFERENCES
	{
		[Column(Storage="_SYNC_PREFS_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SYNC_PREFS_SID
		{
			get
			{
				return this._SYNC_PREFS_SID;
			}
			set
			{
				if ((this._SYNC_PREFS_SID != value))
				{
					this._SYNC_PREFS_SID = value;
				}
			}
		}
		private int _SYNC_PREFS_SID;

		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

	}

	/// <summary>
	/// System settings; columns from its index.
	/// </summary>
	[Table(Name="DORVIZO_SYSTEM_MANAGEMENT")]
	public class DORVIZO_SYSTEM_MANAGEMENT
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_LOGON_ATTEMPTS", DbType="Int NOT NULL")]
		public int LOGON_ATTEMPTS
		{
			get
			{
				return this._LOGON_ATTEMPTS;
			}
			set
			{
				if ((this._LOGON_ATTEMPTS != value))
				{
					this._LOGON_ATTEMPTS = value;
				}
			}
		}
		private int _LOGON_ATTEMPTS;

		[Column(Storage="_PWD_EXPIRED_DAYS", DbType="Int NOT NULL")]
		public int PWD_EXPIRED_DAYS
		{
			get
			{
				return this._PWD_EXPIRED_DAYS;
			}
			set
			{
				if ((this._PWD_EXPIRED_DAYS != value))
				{
					this._PWD_EXPIRED_DAYS = value;
				}
			}
		}
		private int _PWD_EXPIRED_DAYS;

		[Column(Storage="_PWD_EXP_WARN_DAYS", DbType="Int NOT NULL")]
		public int PWD_EXP_WARN_DAYS
		{
			get
			{
				return this._PWD_EXP_WARN_DAYS;
			}
			set
			{
				if ((this._PWD_EXP_WARN_DAYS != value))
				{
					this._PWD_EXP_WARN_DAYS = value;
				}
			}
		}
		private int _PWD_EXP_WARN_DAYS;

	}

	/// <summary>
	/// System preferences; column from its index.
	/// </summary>
	[Table(Name="DORVIZO_SYSTEM_PREFERENCES")]
	public class DORVIZO_SYSTEM_PREFERENCES
	{
		[Column(Storage="_ALIAS", DbType="NVarChar(64) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string ALIAS
		{
			get
			{
				return this._ALIAS;
			}
			set
			{
				if ((this._ALIAS != value))
				{
					this._ALIAS = value;
				}
			}
		}
		private string _ALIAS;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_SYSTEM_SYNC_PREFS")]
	public class DORVIZO_SYSTEM_SYNC_PREFS
	{
		[Column(Storage="_SYNC_PREFS_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SYNC_PREFS_SID
		{
			get
			{
				return this._SYNC_PREFS_SID;
			}
			set
			{
				if ((this._SYNC_PREFS_SID != value))
				{
					this._SYNC_PREFS_SID = value;
				}
			}
		}
		private int _SYNC_PREFS_SID;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_TEMPLATE_CONTROLS")]
	public class DORVIZO_TEMPLATE_CONTROLS
	{
		[Column(Storage="_FORM_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int FORM_ID
		{
			get
			{
				return this._FORM_ID;
			}
			set
			{
				if ((this._FORM_ID != value))
				{
					this._FORM_ID = value;
				}
			}
		}
		private int _FORM_ID;

	}

	/// <summary>
	/// Maps a detected file format (DETECT_TYPE/DETECT_VALUE) to a document type alias; SID is the key since 8.5.0.8 (ImanDbUtils.upgradeTypeMaps).
	/// </summary>
	[Table(Name="DORVIZO_TYPEMAP")]
	public class DORVIZO_TYPEMAP
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_DESCRIPTION", DbType="NVarChar(254)")]
		public string DESCRIPTION
		{
			get
			{
				return this._DESCRIPTION;
			}
			set
			{
				if ((this._DESCRIPTION != value))
				{
					this._DESCRIPTION = value;
				}
			}
		}
		private string _DESCRIPTION;

		[Column(Storage="_DETECT_TYPE", DbType="NVarChar(32)")]
		public string DETECT_TYPE
		{
			get
			{
				return this._DETECT_TYPE;
			}
			set
			{
				if ((this._DETECT_TYPE != value))
				{
					this._DETECT_TYPE = value;
				}
			}
		}
		private string _DETECT_TYPE;

		[Column(Storage="_DETECT_VALUE", DbType="Int NOT NULL")]
		public int DETECT_VALUE
		{
			get
			{
				return this._DETECT_VALUE;
			}
			set
			{
				if ((this._DETECT_VALUE != value))
				{
					this._DETECT_VALUE = value;
				}
			}
		}
		private int _DETECT_VALUE;

		[Column(Storage="_TYPEALIAS", DbType="NVarChar(32)")]
		public string TYPEALIAS
		{
			get
			{
				return this._TYPEALIAS;
			}
			set
			{
				if ((this._TYPEALIAS != value))
				{
					this._TYPEALIAS = value;
				}
			}
		}
		private string _TYPEALIAS;

	}

	/// <summary>
	/// No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_USERACTIONS")]
	public class DORVIZO_USERACTIONS
	{
		[Column(Storage="_ACTIONSID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ACTIONSID
		{
			get
			{
				return this._ACTIONSID;
			}
			set
			{
				if ((this._ACTIONSID != value))
				{
					this._ACTIONSID = value;
				}
			}
		}
		private int _ACTIONSID;

	}

	/// <summary>
	/// User history; columns from its indexes.
	/// </summary>
	[Table(Name="DORVIZO_USERHISTORY")]
	public class DORVIZO_USERHISTORY
	{
		[Column(Storage="_USERID", DbType="NVarChar(64) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string USERID
		{
			get
			{
				return this._USERID;
			}
			set
			{
				if ((this._USERID != value))
				{
					this._USERID = value;
				}
			}
		}
		private string _USERID;

		[Column(Storage="_ACTIONSID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ACTIONSID
		{
			get
			{
				return this._ACTIONSID;
			}
			set
			{
				if ((this._ACTIONSID != value))
				{
					this._ACTIONSID = value;
				}
			}
		}
		private int _ACTIONSID;

	}

	/// <summary>
	/// Counter row like DORVIZO_PRJNUMDB. No code reads this table; its one key column lets CreateDatabase build it.
	/// </summary>
	[Table(Name="DORVIZO_USERNUMDB")]
	public class DORVIZO_USERNUMDB
	{
		[Column(Storage="_USERNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private double _USERNUM;

	}

	/// <summary>
	/// User roles; column from its index.
	/// </summary>
	[Table(Name="DORVIZO_USERROLES")]
	public class DORVIZO_USERROLES
	{
		[Column(Storage="_USERID", DbType="NVarChar(64) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string USERID
		{
			get
			{
				return this._USERID;
			}
			set
			{
				if ((this._USERID != value))
				{
					this._USERID = value;
				}
			}
		}
		private string _USERID;

	}

	/// <summary>
	/// User preferences; columns from its indexes.
	/// </summary>
	[Table(Name="DORVIZO_USER_PREFERENCES")]
	public class DORVIZO_USER_PREFERENCES
	{
		[Column(Storage="_USERNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private double _USERNUM;

		[Column(Storage="_SYSPREFS_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SYSPREFS_SID
		{
			get
			{
				return this._SYSPREFS_SID;
			}
			set
			{
				if ((this._SYSPREFS_SID != value))
				{
					this._SYSPREFS_SID = value;
				}
			}
		}
		private int _SYSPREFS_SID;

	}

	/// <summary>
	/// User sync preferences; column from its index.
	/// </summary>
	[Table(Name="DORVIZO_USER_SYNC_PREFS")]
	public class DORVIZO_USER_SYNC_PREFS
	{
		[Column(Storage="_USERNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private double _USERNUM;

	}

	/// <summary>
	/// User security templates; columns from its indexes.
	/// </summary>
	[Table(Name="DORVIZO_USR_SCTY_ACC_TEMP")]
	public class DORVIZO_USR_SCTY_ACC_TEMP
	{
		[Column(Storage="_USERNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private double _USERNUM;

		[Column(Storage="_SCTY_TEMP_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SCTY_TEMP_ID
		{
			get
			{
				return this._SCTY_TEMP_ID;
			}
			set
			{
				if ((this._SCTY_TEMP_ID != value))
				{
					this._SCTY_TEMP_ID = value;
				}
			}
		}
		private int _SCTY_TEMP_ID;

	}

	/// <summary>
	/// User security template association; column from its index.
	/// </summary>
	[Table(Name="DORVIZO_USR_SCTY_TEMP_ASSC")]
	public class DORVIZO_USR_SCTY_TEMP_ASSC
	{
		[Column(Storage="_USERNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private double _USERNUM;

	}

	/// <summary>
	/// Version information; column from its index.
	/// </summary>
	[Table(Name="DORVIZO_VERINFO")]
	public class DORVIZO_VERINFO
	{
		[Column(Storage="_MHVERNUM", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int MHVERNUM
		{
			get
			{
				return this._MHVERNUM;
			}
			set
			{
				if ((this._MHVERNUM != value))
				{
					this._MHVERNUM = value;
				}
			}
		}
		private int _MHVERNUM;

	}

	/// <summary>
	/// Web page access; columns from its index.
	/// </summary>
	[Table(Name="DORVIZO_WEB_PAGE_ACCESS")]
	public class DORVIZO_WEB_PAGE_ACCESS
	{
		[Column(Storage="_USER_GP_ID", DbType="NVarChar(64) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string USER_GP_ID
		{
			get
			{
				return this._USER_GP_ID;
			}
			set
			{
				if ((this._USER_GP_ID != value))
				{
					this._USER_GP_ID = value;
				}
			}
		}
		private string _USER_GP_ID;

		[Column(Storage="_EXPIRATION_TS", DbType="DateTime NOT NULL", IsPrimaryKey=true)]
		public System.DateTime EXPIRATION_TS
		{
			get
			{
				return this._EXPIRATION_TS;
			}
			set
			{
				if ((this._EXPIRATION_TS != value))
				{
					this._EXPIRATION_TS = value;
				}
			}
		}
		private System.DateTime _EXPIRATION_TS;

	}

}

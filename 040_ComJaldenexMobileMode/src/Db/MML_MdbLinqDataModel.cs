/*
 * Maps seven database tables to LINQ to SQL entity classes that a DataContext can query, insert
 * and update. Each column is a private field behind a public property whose ColumnAttribute names
 * that field as Storage, so LINQ to SQL fills the field directly when it loads a row and bypasses
 * the setter. When application code assigns a property, the setter compares the new value with the
 * old one, raises PropertyChanging, stores the value and then raises PropertyChanged. The tables
 * share DOCNUM with a version column, but no association attributes are declared, so any join
 * between them must be written in the query.
 */
#pragma warning disable 1591

namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Maps the DORVIZO_DOC_ACCESS table. Each setter raises PropertyChanging before and
	/// PropertyChanged after a real change so a DataContext can track edits. Every class in this
	/// file follows the same pattern.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOC_ACCESS")]
	public class DORVIZO_DOC_ACCESS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single instance is shared by every entity of this class and passed on every
		/// PropertyChanging raise. Handlers therefore get an empty property name and cannot tell
		/// which member is about to change; only the sender identifies the entity.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// LINQ to SQL writes this field directly through the Storage mapping when it reads rows,
		/// so loading an entity raises no change events.
		/// </summary>
		private double _DOCNUM;
		
		private int _DOCVER;
		
		private string _OBJECT_TYPE;
		
		private int _USER_GP_ID;
		
		private int _ACCESS_RIGHT;
		
		private string _MODIFIED_OFFLINE;

		public DORVIZO_DOC_ACCESS()
		{
		}
		
		/// <summary>
		/// DOCNUM, DOCVER and USER_GP_ID together form the primary key, giving one row per document
		/// number, version and user group. A second row with the same three values collides on
		/// insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				// The double comparison is exact: 5.0 against 5.0000001 counts as a change and
				// raises both events, while assigning the value already held does nothing. NaN
				// never equals itself, so assigning NaN raises events every time.
				if ((this._DOCNUM != value))
				{
					// This is raised before the field changes so that a tracking DataContext can
					// still read the old value. Moving it after the assignment would let the
					// tracker record the new value as the original.
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
				}
			}
		}
		
		/// <summary>
		/// DOCVER is part of the composite key. Changing it on an entity that a DataContext already
		/// tracks alters the entity's identity, which LINQ to SQL rejects when changes are
		/// submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCVER", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int DOCVER
		{
			get
			{
				return this._DOCVER;
			}
			set
			{
				if ((this._DOCVER != value))
				{
					this.SendPropertyChanging();
					this._DOCVER = value;
					this.SendPropertyChanged("DOCVER");
				}
			}
		}
		
		/// <summary>
		/// The column has no NOT NULL and no CanBeNull setting, so null is accepted and stored as a
		/// database NULL. A non-null value holds one character.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OBJECT_TYPE", DbType="nChar(1)")]
		public string OBJECT_TYPE
		{
			get
			{
				return this._OBJECT_TYPE;
			}
			set
			{
				// String != compares content, so assigning an equal string from another source
				// raises no events. Assigning null over null is also treated as no change.
				if ((this._OBJECT_TYPE != value))
				{
					this.SendPropertyChanging();
					this._OBJECT_TYPE = value;
					this.SendPropertyChanged("OBJECT_TYPE");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_USER_GP_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int USER_GP_ID
		{
			get
			{
				return this._USER_GP_ID;
			}
			set
			{
				if ((this._USER_GP_ID != value))
				{
					this.SendPropertyChanging();
					this._USER_GP_ID = value;
					this.SendPropertyChanged("USER_GP_ID");
				}
			}
		}
		
		/// <summary>
		/// ACCESS_RIGHT is not part of the key, so it can be changed freely on a tracked entity and
		/// is sent in the UPDATE.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ACCESS_RIGHT", DbType="Int NOT NULL")]
		public int ACCESS_RIGHT
		{
			get
			{
				return this._ACCESS_RIGHT;
			}
			set
			{
				if ((this._ACCESS_RIGHT != value))
				{
					this.SendPropertyChanging();
					this._ACCESS_RIGHT = value;
					this.SendPropertyChanged("ACCESS_RIGHT");
				}
			}
		}
		
		/// <summary>
		/// A new instance starts with null here, so this must be set before the row is inserted
		/// because the column is NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MODIFIED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string MODIFIED_OFFLINE
		{
			get
			{
				return this._MODIFIED_OFFLINE;
			}
			set
			{
				if ((this._MODIFIED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
				}
			}
		}

		/// <summary>
		/// The DataContext subscribes here when it tracks the entity. With no subscriber, setters
		/// still update the fields but notify nobody.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The method is virtual so a derived class can hook or suppress the notification. The null
		/// check skips the raise when nothing is subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this passes the real property name and allocates new event
		/// arguments on each actual change.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }

	/// <summary>
	/// Maps DORVIZO_DOC_DENIAL, keyed like DORVIZO_DOC_ACCESS but with no access right column, so a
	/// row carries no value beyond its key and the two columns beside it.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOC_DENIAL")]
	public class DORVIZO_DOC_DENIAL : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// This is the same shared empty-name argument object used in DORVIZO_DOC_ACCESS, with the
		/// same limit for handlers.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private double _DOCNUM;
		
		private int _DOCVER;
		
		private string _OBJECT_TYPE;
		
		private int _USER_GP_ID;
		
		private string _MODIFIED_OFFLINE;

		public DORVIZO_DOC_DENIAL()
		{
		}
		
		/// <summary>
		/// The key uses the same three columns as DORVIZO_DOC_ACCESS, so a row in each table can
		/// carry an identical key. Nothing in this mapping links the two tables or keeps one key
		/// out of the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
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
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
				}
			}
		}
		
		/// <summary>
		/// Changing this key member on a tracked entity is rejected at submit, exactly as in
		/// DORVIZO_DOC_ACCESS.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCVER", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int DOCVER
		{
			get
			{
				return this._DOCVER;
			}
			set
			{
				if ((this._DOCVER != value))
				{
					this.SendPropertyChanging();
					this._DOCVER = value;
					this.SendPropertyChanged("DOCVER");
				}
			}
		}
		
		/// <summary>
		/// This is the only nullable column of the table; null passes the setter and is stored as a
		/// database NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OBJECT_TYPE", DbType="nChar(1)")]
		public string OBJECT_TYPE
		{
			get
			{
				return this._OBJECT_TYPE;
			}
			set
			{
				if ((this._OBJECT_TYPE != value))
				{
					this.SendPropertyChanging();
					this._OBJECT_TYPE = value;
					this.SendPropertyChanged("OBJECT_TYPE");
				}
			}
		}
		
		/// <summary>
		/// Third member of the composite key; an int default of 0 is a valid key value, so
		/// forgetting to set it does not fail the insert but stores group 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_USER_GP_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int USER_GP_ID
		{
			get
			{
				return this._USER_GP_ID;
			}
			set
			{
				if ((this._USER_GP_ID != value))
				{
					this.SendPropertyChanging();
					this._USER_GP_ID = value;
					this.SendPropertyChanged("USER_GP_ID");
				}
			}
		}
		
		/// <summary>
		/// This is required. A new instance holds null here, which fails the insert until a
		/// one-character value is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MODIFIED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string MODIFIED_OFFLINE
		{
			get
			{
				return this._MODIFIED_OFFLINE;
			}
			set
			{
				// The content comparison means that reassigning the same flag text after a load
				// leaves the entity unchanged for tracking.
				if ((this._MODIFIED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// With no subscriber this does nothing, so a detached entity can be filled without any
		/// notification overhead.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A derived class overriding this should keep the null check or the base call, or else a
		/// setter on an unsubscribed entity would throw.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }

	/// <summary>
	/// Maps DORVIZO_DOC_INDEX, keyed by a database-generated SID. The mapping declares no
	/// uniqueness on DOCNUM and VERSION.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOC_INDEX")]
	public class DORVIZO_DOC_INDEX : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// The empty name is passed for every property of this class, as in the classes above.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		private int _INDX_CLCTN_SID;
		
		private double _DOCNUM;
		
		private int _VERSION;
		
		private System.DateTime _LAST_INDEX_TIME;
		
		private string _STATUS;

		public DORVIZO_DOC_INDEX()
		{
		}
		
        /// <summary>
        /// IsDbGenerated keeps SID out of the INSERT statement, and AutoSync.OnInsert reads the new
        /// identity back into the entity afterwards. For example, a new entity holds 0 until
        /// SubmitChanges and then holds the value the server assigned, such as 42. A SID set before
        /// insert is not sent.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		/// <summary>
		/// This is a plain int with no association declared, so this mapping does not check it
		/// against any other table.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_INDX_CLCTN_SID", DbType="Int NOT NULL")]
		public int INDX_CLCTN_SID
		{
			get
			{
				return this._INDX_CLCTN_SID;
			}
			set
			{
				if ((this._INDX_CLCTN_SID != value))
				{
					this.SendPropertyChanging();
					this._INDX_CLCTN_SID = value;
					this.SendPropertyChanged("INDX_CLCTN_SID");
				}
			}
		}
		
		/// <summary>
		/// DOCNUM is not part of the key here, so several rows may carry the same DOCNUM and
		/// VERSION, each under its own SID.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL")]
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
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int NOT NULL")]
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
					this.SendPropertyChanging();
					this._VERSION = value;
					this.SendPropertyChanged("VERSION");
				}
			}
		}
		
		/// <summary>
		/// A new instance holds DateTime.MinValue, which lies below the range of the SQL DateTime
		/// type. An insert without first setting this therefore fails.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LAST_INDEX_TIME", DbType="DateTime NOT NULL")]
		public System.DateTime LAST_INDEX_TIME
		{
			get
			{
				return this._LAST_INDEX_TIME;
			}
			set
			{
				// DateTime != compares ticks only, so the same clock value with a different
				// DateTimeKind counts as unchanged and raises nothing.
				if ((this._LAST_INDEX_TIME != value))
				{
					this.SendPropertyChanging();
					this._LAST_INDEX_TIME = value;
					this.SendPropertyChanged("LAST_INDEX_TIME");
				}
			}
		}
		
		/// <summary>
		/// STATUS holds one character and is required; a new instance's null must be replaced
		/// before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_STATUS", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string STATUS
		{
			get
			{
				return this._STATUS;
			}
			set
			{
				if ((this._STATUS != value))
				{
					this.SendPropertyChanging();
					this._STATUS = value;
					this.SendPropertyChanged("STATUS");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// This raises the shared empty-name argument for every property of the entity.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Only a real change reaches this, because each setter returns early when the
				// value is equal.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }

	/// <summary>
	/// Maps DORVIZO_DOC_KEYWORDS, keyed by a database-generated SID. The mapping declares no
	/// uniqueness on DOCNUM, VERSION and KW_SID.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOC_KEYWORDS")]
	public class DORVIZO_DOC_KEYWORDS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// The same empty-name argument is shared by all instances, as in the classes above.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		private double _DOCNUM;
		
		private int _VERSION;
		
		private int _KW_SID;
		
		private string _MODIFIED_OFFLINE;

		public DORVIZO_DOC_KEYWORDS()
		{
		}
		
        /// <summary>
        /// SID is filled by the server on insert and synced back, as in DORVIZO_DOC_INDEX. New
        /// entities all hold 0 until they are submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		/// <summary>
		/// DOCNUM and VERSION are ordinary columns here, so one document version can have many
		/// keyword rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL")]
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
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int NOT NULL")]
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
					this.SendPropertyChanging();
					this._VERSION = value;
					this.SendPropertyChanged("VERSION");
				}
			}
		}
		
		/// <summary>
		/// KW_SID is an int reference with no association declared. Loading an entity does not load
		/// the row it names, and this mapping declares no uniqueness on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KW_SID", DbType="Int NOT NULL")]
		public int KW_SID
		{
			get
			{
				return this._KW_SID;
			}
			set
			{
				if ((this._KW_SID != value))
				{
					this.SendPropertyChanging();
					this._KW_SID = value;
					this.SendPropertyChanged("KW_SID");
				}
			}
		}
		
		/// <summary>
		/// This is required. A new instance holds null and must be given one character before
		/// insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MODIFIED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string MODIFIED_OFFLINE
		{
			get
			{
				return this._MODIFIED_OFFLINE;
			}
			set
			{
				// Equal content is treated as no change, so no UPDATE is queued for this column.
				if ((this._MODIFIED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// The null check returns silently when no DataContext or other listener has
			// subscribed.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// The name passed in must match the property name exactly, since listeners compare it
			// as text.
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }

	/// <summary>
	/// Maps DORVIZO_DOC_NVPS, one name-value pair per row for a document version.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOC_NVPS")]
	public class DORVIZO_DOC_NVPS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// This is the shared empty-name argument, so handlers cannot tell which of NAME, VALUE or
		/// the other columns is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		/// <summary>
		/// DOCNUM and VERSION are not keys here, so several name-value rows may belong to the same
		/// document version.
		/// </summary>
		private double _DOCNUM;
		
		private int _VERSION;
		
		private string _NAME;
		
		private string _VALUE;
		
		private string _MODIFIED_OFFLINE;

		public DORVIZO_DOC_NVPS()
		{
		}
		
		/// <summary>
		/// Unlike SID in DORVIZO_DOC_INDEX and DORVIZO_DOC_KEYWORDS, this SID is not generated by
		/// the database. The caller must supply a value unused in the table, or the insert fails on
		/// the duplicate key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL")]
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
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int NOT NULL")]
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
					this.SendPropertyChanging();
					this._VERSION = value;
					this.SendPropertyChanged("VERSION");
				}
			}
		}
		
		/// <summary>
		/// NAME is required and limited to 64 characters. The mapping sets no uniqueness per
		/// document version, so two rows with the same NAME are not rejected by it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NAME", DbType="nVarChar(64) NOT NULL", CanBeNull=false)]
		public string NAME
		{
			get
			{
				return this._NAME;
			}
			set
			{
				if ((this._NAME != value))
				{
					this.SendPropertyChanging();
					this._NAME = value;
					this.SendPropertyChanged("NAME");
				}
			}
		}
		
		/// <summary>
		/// VALUE is nullable and holds up to 254 characters, so a pair may carry a name with no
		/// value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VALUE", DbType="nVarChar(254)")]
		public string VALUE
		{
			get
			{
				return this._VALUE;
			}
			set
			{
				// Content comparison means replacing a value with equal text, or null with null,
				// raises nothing.
				if ((this._VALUE != value))
				{
					this.SendPropertyChanging();
					this._VALUE = value;
					this.SendPropertyChanged("VALUE");
				}
			}
		}
		
		/// <summary>
		/// This is required like the other MODIFIED_OFFLINE columns; the null in a new instance
		/// fails the insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MODIFIED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string MODIFIED_OFFLINE
		{
			get
			{
				return this._MODIFIED_OFFLINE;
			}
			set
			{
				if ((this._MODIFIED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }

	/// <summary>
	/// Maps DORVIZO_DOCARTIFACT, pairing a source document version with a copy in another library.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOCARTIFACT")]
	public class DORVIZO_DOCARTIFACT : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// This is the same shared empty-name argument as in the other classes.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		private double _ORIG_DOCNUM;
		
		private int _ORIG_VERSION;
		
		private string _DEST_LIB;
		
		private double _DEST_DOCNUM;
		
		private int _DEST_VERSION;
		
		private System.DateTime _CREATED_DATE;

		public DORVIZO_DOCARTIFACT()
		{
		}
		
        /// <summary>
        /// SID is not server-generated, as in DORVIZO_DOC_NVPS, so the caller must choose a value
        /// that is not already used in the table.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		/// <summary>
		/// ORIG_DOCNUM and ORIG_VERSION name the source document version; the double comparison in
		/// the setter is exact.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ORIG_DOCNUM", DbType="Float NOT NULL")]
		public double ORIG_DOCNUM
		{
			get
			{
				return this._ORIG_DOCNUM;
			}
			set
			{
				if ((this._ORIG_DOCNUM != value))
				{
					this.SendPropertyChanging();
					this._ORIG_DOCNUM = value;
					this.SendPropertyChanged("ORIG_DOCNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ORIG_VERSION", DbType="Int NOT NULL")]
		public int ORIG_VERSION
		{
			get
			{
				return this._ORIG_VERSION;
			}
			set
			{
				if ((this._ORIG_VERSION != value))
				{
					this.SendPropertyChanging();
					this._ORIG_VERSION = value;
					this.SendPropertyChanged("ORIG_VERSION");
				}
			}
		}
		
		/// <summary>
		/// DEST_LIB is required and limited to 32 characters. A new instance holds null here and
		/// fails the insert until it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DEST_LIB", DbType="nVarChar(32) NOT NULL", CanBeNull=false)]
		public string DEST_LIB
		{
			get
			{
				return this._DEST_LIB;
			}
			set
			{
				if ((this._DEST_LIB != value))
				{
					this.SendPropertyChanging();
					this._DEST_LIB = value;
					this.SendPropertyChanged("DEST_LIB");
				}
			}
		}
		
		/// <summary>
		/// Together with DEST_LIB and DEST_VERSION, this names the copy. No key or uniqueness is
		/// declared over these three columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DEST_DOCNUM", DbType="Float NOT NULL")]
		public double DEST_DOCNUM
		{
			get
			{
				return this._DEST_DOCNUM;
			}
			set
			{
				if ((this._DEST_DOCNUM != value))
				{
					this.SendPropertyChanging();
					this._DEST_DOCNUM = value;
					this.SendPropertyChanged("DEST_DOCNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DEST_VERSION", DbType="Int NOT NULL")]
		public int DEST_VERSION
		{
			get
			{
				return this._DEST_VERSION;
			}
			set
			{
				if ((this._DEST_VERSION != value))
				{
					this.SendPropertyChanging();
					this._DEST_VERSION = value;
					this.SendPropertyChanged("DEST_VERSION");
				}
			}
		}
		
		/// <summary>
		/// This is a NOT NULL DateTime: the DateTime.MinValue held by a new instance is out of
		/// range for the SQL type, so it must be set before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CREATED_DATE", DbType="DateTime NOT NULL")]
		public System.DateTime CREATED_DATE
		{
			get
			{
				return this._CREATED_DATE;
			}
			set
			{
				// The comparison ignores DateTimeKind, as with LAST_INDEX_TIME.
				if ((this._CREATED_DATE != value))
				{
					this.SendPropertyChanging();
					this._CREATED_DATE = value;
					this.SendPropertyChanged("CREATED_DATE");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }

	/// <summary>
	/// Maps DORVIZO_DOCCACHE. A new instance has null in every string field, 0 in the numbers and
	/// DateTime.MinValue in the dates. All of these except INUSEBY are NOT NULL and need values
	/// before insert.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOCCACHE")]
	public class DORVIZO_DOCCACHE : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// This is the shared empty-name argument, reused across all fourteen properties of this
		/// class.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		private string _SERVER;
		
		private double _DOCNUM;
		
		private int _VERSION;
		
		private string _LATESTVERSION;
		
		private string _DELETED;
		
		private string _DOCLOC;
		
		private System.DateTime _LASTACCESSED;
		
		private System.DateTime _EDITWHEN;
		
		private System.DateTime _CREATEDWHEN;
		
		private string _DOCINUSE;
		
		private string _INUSEBY;
		
		private string _UPLOAD;
		
		private int _REQUESTS;

		public DORVIZO_DOCCACHE()
		{
		}
		
		/// <summary>
		/// SID is caller-supplied, not server-generated, so a new cache row needs an unused value
		/// before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		/// <summary>
		/// SERVER is required and limited to 254 characters. It is not part of the key, so the same
		/// document version may appear once per row under different SIDs.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SERVER", DbType="nVarChar(254) NOT NULL", CanBeNull=false)]
		public string SERVER
		{
			get
			{
				return this._SERVER;
			}
			set
			{
				if ((this._SERVER != value))
				{
					this.SendPropertyChanging();
					this._SERVER = value;
					this.SendPropertyChanged("SERVER");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL")]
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
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
				}
			}
		}
		
		/// <summary>
		/// VERSION is a plain int column here; a new instance's 0 is stored as is if it is not set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int NOT NULL")]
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
					this.SendPropertyChanging();
					this._VERSION = value;
					this.SendPropertyChanged("VERSION");
				}
			}
		}
		
		/// <summary>
		/// LATESTVERSION holds one required character. It is neither derived from nor checked
		/// against VERSION.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LATESTVERSION", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string LATESTVERSION
		{
			get
			{
				return this._LATESTVERSION;
			}
			set
			{
				if ((this._LATESTVERSION != value))
				{
					this.SendPropertyChanging();
					this._LATESTVERSION = value;
					this.SendPropertyChanged("LATESTVERSION");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DELETED", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string DELETED
		{
			get
			{
				return this._DELETED;
			}
			set
			{
				if ((this._DELETED != value))
				{
					this.SendPropertyChanging();
					this._DELETED = value;
					this.SendPropertyChanged("DELETED");
				}
			}
		}
		
		/// <summary>
		/// DOCLOC is required and holds up to 254 characters; a null left in it fails the insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCLOC", DbType="nVarChar(254) NOT NULL", CanBeNull=false)]
		public string DOCLOC
		{
			get
			{
				return this._DOCLOC;
			}
			set
			{
				if ((this._DOCLOC != value))
				{
					this.SendPropertyChanging();
					this._DOCLOC = value;
					this.SendPropertyChanged("DOCLOC");
				}
			}
		}
		
		/// <summary>
		/// LASTACCESSED, EDITWHEN and CREATEDWHEN each start at DateTime.MinValue and are NOT NULL.
		/// All three must be assigned before insert, or the out-of-range value fails it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LASTACCESSED", DbType="DateTime NOT NULL")]
		public System.DateTime LASTACCESSED
		{
			get
			{
				return this._LASTACCESSED;
			}
			set
			{
				if ((this._LASTACCESSED != value))
				{
					this.SendPropertyChanging();
					this._LASTACCESSED = value;
					this.SendPropertyChanged("LASTACCESSED");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EDITWHEN", DbType="DateTime NOT NULL")]
		public System.DateTime EDITWHEN
		{
			get
			{
				return this._EDITWHEN;
			}
			set
			{
				if ((this._EDITWHEN != value))
				{
					this.SendPropertyChanging();
					this._EDITWHEN = value;
					this.SendPropertyChanged("EDITWHEN");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CREATEDWHEN", DbType="DateTime NOT NULL")]
		public System.DateTime CREATEDWHEN
		{
			get
			{
				return this._CREATEDWHEN;
			}
			set
			{
				if ((this._CREATEDWHEN != value))
				{
					this.SendPropertyChanging();
					this._CREATEDWHEN = value;
					this.SendPropertyChanged("CREATEDWHEN");
				}
			}
		}
		
		/// <summary>
		/// DOCINUSE holds one required character and is set independently of INUSEBY; neither
		/// setter changes the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCINUSE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string DOCINUSE
		{
			get
			{
				return this._DOCINUSE;
			}
			set
			{
				if ((this._DOCINUSE != value))
				{
					this.SendPropertyChanging();
					this._DOCINUSE = value;
					this.SendPropertyChanged("DOCINUSE");
				}
			}
		}
		
		/// <summary>
		/// INUSEBY is the only nullable column of this table and holds up to 64 characters, so null
		/// is stored as a database NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_INUSEBY", DbType="nVarChar(64)")]
		public string INUSEBY
		{
			get
			{
				return this._INUSEBY;
			}
			set
			{
				if ((this._INUSEBY != value))
				{
					this.SendPropertyChanging();
					this._INUSEBY = value;
					this.SendPropertyChanged("INUSEBY");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UPLOAD", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string UPLOAD
		{
			get
			{
				return this._UPLOAD;
			}
			set
			{
				if ((this._UPLOAD != value))
				{
					this.SendPropertyChanging();
					this._UPLOAD = value;
					this.SendPropertyChanged("UPLOAD");
				}
			}
		}
		
		/// <summary>
		/// The int default of 0 is a valid value, so, unlike the dates, an unset REQUESTS does not
		/// fail the insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_REQUESTS", DbType="Int NOT NULL")]
		public int REQUESTS
		{
			get
			{
				return this._REQUESTS;
			}
			set
			{
				// REQUESTS++ runs the getter and then this setter, raising one PropertyChanging
				// and one PropertyChanged for a single change.
				if ((this._REQUESTS != value))
				{
					this.SendPropertyChanging();
					this._REQUESTS = value;
					this.SendPropertyChanged("REQUESTS");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// Each listener receives the real property name, which lets a binding refresh only
			// that column.
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
}
#pragma warning restore 1591

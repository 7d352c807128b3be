/*
 * Maps eight database tables to LINQ to SQL entity classes, one class per table. Each column is
 * bound to a private backing field through ColumnAttribute.Storage, so the DataContext reads and
 * writes fields directly while application code goes through the properties. Six classes implement
 * INotifyPropertyChanging and INotifyPropertyChanged. In those, each setter compares the new value
 * with the stored one and, only when they differ, raises PropertyChanging, writes the field, then
 * raises PropertyChanged. DORVIZO_RERULESNUMDB and DORVIZO_RESTORETBL raise no events and declare
 * no primary key column.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// DORVIZO_REEVENTLOG
	/// </summary>
	[Table(Name="DORVIZO_REEVENTLOG")]
	public class DORVIZO_REEVENTLOG : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single static args instance built with an empty property name serves every
		/// PropertyChanging raise in this class. Changing listeners therefore learn that the entity
		/// is about to change, but not which property; PropertyChanged, by contrast, carries the
		/// name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		/// <summary>
		/// Named by the column's Storage, so LINQ to SQL fills this field directly when it
		/// materializes a row, and loading from the database raises no change events.
		/// </summary>
		private int _EVENT_SID;
		
		private System.DateTime _CREATIONDATETIME;
		
		/// <summary>
		/// Nullable because the column allows NULL; null means the row holds no value for it.
		/// </summary>
		private System.Nullable<System.DateTime> _PROCESSEDDATETIME;
		
		/// <summary>
		/// Starts null on a new instance, although the column is NOT NULL, until the caller assigns
		/// it.
		/// </summary>
		private string _ACTOR;
		
		private int _EVENT_T;
		
		private int _CONTENT_T;
		
		/// <summary>
		/// Float column held as a double; the setter compares with exact equality, so 1.0 and
		/// 1.0000000001 are different values and raise both events.
		/// </summary>
		private double _CONTENTID;
		
		private System.Nullable<int> _DOCVERSION;
		
		/// <summary>
		/// Unbounded ntext column; no length limit applies on the .NET side.
		/// </summary>
		private string _EVENT_DATA;
		
		private System.Nullable<int> _CON_CONTENT_T;
		
		private System.Nullable<double> _CON_CONTENTID;
		
		private System.Nullable<System.DateTime> _ACTIVATEDATETIME;
		
		/// <summary>
		/// LINQ to SQL creates instances through this parameterless constructor when it reads rows.
		/// No field is initialized, so strings start null and numbers start at 0.
		/// </summary>
		public DORVIZO_REEVENTLOG()
		{
		}
		
		/// <summary>
		/// EVENT_SID is the identity key. IsDbGenerated keeps it out of INSERT statements, and
		/// AutoSync.OnInsert copies the database-assigned value back into _EVENT_SID after
		/// SubmitChanges inserts the row. A new entity therefore reads 0 until it is submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EVENT_SID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int EVENT_SID
		{
			get
			{
				return this._EVENT_SID;
			}
			set
			{
				// Assigning the value already stored raises nothing, so the change tracker never
				// sees a no-op write as a modification.
				if ((this._EVENT_SID != value))
				{
					// PropertyChanging must fire before the field changes so a tracker can capture
					// the original values. Swapping it with the assignment would make the new
					// value look like the original.
					this.SendPropertyChanging();
					this._EVENT_SID = value;
					// The string must match the property name exactly, or listeners keyed on the
					// name will not react.
					this.SendPropertyChanged("EVENT_SID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CREATIONDATETIME", DbType="DateTime NOT NULL")]
		public System.DateTime CREATIONDATETIME
		{
			get
			{
				return this._CREATIONDATETIME;
			}
			set
			{
				// DateTime equality compares ticks only, so two values that differ only in Kind
				// count as equal, and no event is raised.
				if ((this._CREATIONDATETIME != value))
				{
					this.SendPropertyChanging();
					this._CREATIONDATETIME = value;
					this.SendPropertyChanged("CREATIONDATETIME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PROCESSEDDATETIME", DbType="DateTime")]
		public System.Nullable<System.DateTime> PROCESSEDDATETIME
		{
			get
			{
				return this._PROCESSEDDATETIME;
			}
			set
			{
				// The comparison is lifted over Nullable. Null against null is equal and raises
				// nothing; null against a date, either way round, is unequal and raises both
				// events.
				if ((this._PROCESSEDDATETIME != value))
				{
					this.SendPropertyChanging();
					this._PROCESSEDDATETIME = value;
					this.SendPropertyChanged("PROCESSEDDATETIME");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false marks the column non-nullable to LINQ to SQL. The setter still accepts
		/// null and any length, so both the NOT NULL rule and the 64-character bound are left to
		/// the database at submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ACTOR", DbType="nVarChar(64) NOT NULL", CanBeNull=false)]
		public string ACTOR
		{
			get
			{
				return this._ACTOR;
			}
			set
			{
				// String != compares contents ordinally, so "abc" replacing "ABC" counts as a
				// change and raises the events.
				if ((this._ACTOR != value))
				{
					this.SendPropertyChanging();
					this._ACTOR = value;
					this.SendPropertyChanged("ACTOR");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EVENT_T", DbType="Int NOT NULL")]
		public int EVENT_T
		{
			get
			{
				return this._EVENT_T;
			}
			set
			{
				// EVENT_T is a plain int with no range check; any value, including negatives, is
				// stored and submitted.
				if ((this._EVENT_T != value))
				{
					this.SendPropertyChanging();
					this._EVENT_T = value;
					this.SendPropertyChanged("EVENT_T");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CONTENT_T", DbType="Int NOT NULL")]
		public int CONTENT_T
		{
			get
			{
				return this._CONTENT_T;
			}
			set
			{
				if ((this._CONTENT_T != value))
				{
					this.SendPropertyChanging();
					this._CONTENT_T = value;
					this.SendPropertyChanged("CONTENT_T");
				}
			}
		}
		
		/// <summary>
		/// Float NOT NULL mapped to a non-nullable double, so a fresh entity carries 0 here until
		/// set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CONTENTID", DbType="Float NOT NULL")]
		public double CONTENTID
		{
			get
			{
				return this._CONTENTID;
			}
			set
			{
				// Exact double comparison. NaN never equals itself, so assigning NaN over a stored
				// NaN still raises both events.
				if ((this._CONTENTID != value))
				{
					this.SendPropertyChanging();
					this._CONTENTID = value;
					this.SendPropertyChanged("CONTENTID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCVERSION", DbType="Int")]
		public System.Nullable<int> DOCVERSION
		{
			get
			{
				return this._DOCVERSION;
			}
			set
			{
				// Nullable int comparison: writing null over 3 raises both events, while writing 3
				// over 3 raises none.
				if ((this._DOCVERSION != value))
				{
					this.SendPropertyChanging();
					this._DOCVERSION = value;
					this.SendPropertyChanged("DOCVERSION");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this ntext column out of the optimistic concurrency check that
		/// LINQ to SQL adds to UPDATE and DELETE statements. A concurrent change to this column
		/// alone therefore causes no conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EVENT_DATA", DbType="nText", UpdateCheck=UpdateCheck.Never)]
		public string EVENT_DATA
		{
			get
			{
				return this._EVENT_DATA;
			}
			set
			{
				if ((this._EVENT_DATA != value))
				{
					this.SendPropertyChanging();
					this._EVENT_DATA = value;
					this.SendPropertyChanged("EVENT_DATA");
				}
			}
		}
		
		/// <summary>
		/// CON_CONTENT_T and CON_CONTENTID are each nullable and set independently; nothing in the
		/// class requires them to be null or non-null together.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CON_CONTENT_T", DbType="Int")]
		public System.Nullable<int> CON_CONTENT_T
		{
			get
			{
				return this._CON_CONTENT_T;
			}
			set
			{
				if ((this._CON_CONTENT_T != value))
				{
					this.SendPropertyChanging();
					this._CON_CONTENT_T = value;
					this.SendPropertyChanged("CON_CONTENT_T");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CON_CONTENTID", DbType="Float")]
		public System.Nullable<double> CON_CONTENTID
		{
			get
			{
				return this._CON_CONTENTID;
			}
			set
			{
				// Lifted double comparison: null to 5.0 or 5.0 to null raises the events, and null
				// to null does not.
				if ((this._CON_CONTENTID != value))
				{
					this.SendPropertyChanging();
					this._CON_CONTENTID = value;
					this.SendPropertyChanged("CON_CONTENTID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ACTIVATEDATETIME", DbType="DateTime")]
		public System.Nullable<System.DateTime> ACTIVATEDATETIME
		{
			get
			{
				return this._ACTIVATEDATETIME;
			}
			set
			{
				// Same lifted comparison as PROCESSEDDATETIME; clearing an existing date by
				// assigning null counts as a change.
				if ((this._ACTIVATEDATETIME != value))
				{
					this.SendPropertyChanging();
					this._ACTIVATEDATETIME = value;
					this.SendPropertyChanged("ACTIVATEDATETIME");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name args before any mapped property's field is written; a
		/// DataContext tracking the entity listens here.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after the field is written, with the property's own name as the argument.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a derived type can replace how the notification is raised. Does nothing when
		/// no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args on each raise because the name differs per property, unlike the shared
		/// changing args.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
    /// <summary>
    /// DORVIZO_RELATED_DOCS
    /// </summary>
    [Table(Name = "DORVIZO_RELATED_DOCS")]
    public class DORVIZO_RELATED_DOCS : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty-name changing args, reused for every raise as in the other tracked classes.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        private double _FRDOCNUM;
        private double _TODOCNUM;
        /// <summary>
        /// The only non-key column; nullable, so a link can exist with no comment.
        /// </summary>
        private string _COMMENTS;

        /// <summary>
        /// Used by LINQ to SQL when materializing rows; both key fields start at 0.
        /// </summary>
        public DORVIZO_RELATED_DOCS()
        {
        }

        /// <summary>
        /// First half of the composite key. LINQ to SQL identifies a loaded entity by both key
        /// members together, so neither alone names a row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FRDOCNUM", DbType = "Float NOT NULL", IsPrimaryKey = true)]
        public double FRDOCNUM
        {
            get
            {
                return this._FRDOCNUM;
            }
            set
            {
                if ((this._FRDOCNUM != value))
                {
                    this.SendPropertyChanging();
                    this._FRDOCNUM = value;
                    this.SendPropertyChanged("FRDOCNUM");
                }
            }
        }

        /// <summary>
        /// Second half of the composite key; it is compared as an exact double, like FRDOCNUM.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TODOCNUM", DbType = "Float NOT NULL", IsPrimaryKey = true)]
        public double TODOCNUM
        {
            get
            {
                return this._TODOCNUM;
            }
            set
            {
                if ((this._TODOCNUM != value))
                {
                    this.SendPropertyChanging();
                    this._TODOCNUM = value;
                    this.SendPropertyChanged("TODOCNUM");
                }
            }
        }

        /// <summary>
        /// Nullable column declared up to 254 characters; the setter does not check the length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_COMMENTS", DbType = "nVarChar(254)")]
        public string COMMENTS
        {
            get
            {
                return this._COMMENTS;
            }
            set
            {
                if ((this._COMMENTS != value))
                {
                    this.SendPropertyChanging();
                    this._COMMENTS = value;
                    this.SendPropertyChanged("COMMENTS");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before the field write, and only when a handler is attached.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Carries the changed property's name, unlike the changing event.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    /// <summary>
    /// DORVIZO_RERULEHANDLERS
    /// </summary>
    [Table(Name = "DORVIZO_RERULEHANDLERS")]
    public class DORVIZO_RERULEHANDLERS : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        /// <summary>
        /// HANDLER_SID is the key but is not marked database-generated, so the caller must assign a
        /// distinct value before inserting. Two new rows left at 0 would share one key, and the
        /// database would reject the second.
        /// </summary>
        private int _HANDLER_SID;
        /// <summary>
        /// Single-character flag held as a string; the class puts no limit on its length or on
        /// which characters it holds.
        /// </summary>
        private string _ENABLED_F;
        private string _COMMAND_LINE;
        private string _NAME;
        private string _DESCRIPTION;

        /// <summary>
        /// No field is set here, so the three NOT NULL string columns start null until assigned.
        /// </summary>
        public DORVIZO_RERULEHANDLERS()
        {
        }

        /// <summary>
        /// Caller-assigned key; it is the sole primary key column of this table.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_HANDLER_SID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int HANDLER_SID
        {
            get
            {
                return this._HANDLER_SID;
            }
            set
            {
                if ((this._HANDLER_SID != value))
                {
                    this.SendPropertyChanging();
                    this._HANDLER_SID = value;
                    this.SendPropertyChanged("HANDLER_SID");
                }
            }
        }

        /// <summary>
        /// nChar(1) NOT NULL, so an entity submitted with this still null fails at the database
        /// rather than in the setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ENABLED_F", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
        public string ENABLED_F
        {
            get
            {
                return this._ENABLED_F;
            }
            set
            {
                if ((this._ENABLED_F != value))
                {
                    this.SendPropertyChanging();
                    this._ENABLED_F = value;
                    this.SendPropertyChanged("ENABLED_F");
                }
            }
        }

        /// <summary>
        /// COMMAND_LINE is NOT NULL with a declared bound of 254 characters; neither rule is
        /// checked by the setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_COMMAND_LINE", DbType = "nVarChar(254) NOT NULL", CanBeNull = false)]
        public string COMMAND_LINE
        {
            get
            {
                return this._COMMAND_LINE;
            }
            set
            {
                if ((this._COMMAND_LINE != value))
                {
                    this.SendPropertyChanging();
                    this._COMMAND_LINE = value;
                    this.SendPropertyChanged("COMMAND_LINE");
                }
            }
        }

        /// <summary>
        /// NAME is limited to 32 characters by its declared type, half the NAME bound in
        /// DORVIZO_ROLE_NVPS.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NAME", DbType = "nVarChar(32) NOT NULL", CanBeNull = false)]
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
        /// Optional column; null is a valid stored value here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DESCRIPTION", DbType = "nVarChar(254)")]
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
                    this.SendPropertyChanging();
                    this._DESCRIPTION = value;
                    this.SendPropertyChanged("DESCRIPTION");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same notification order as the other tracked classes: changing before the write, changed
        /// after.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// PropertyChanged args name the property that was just written.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    /// <summary>
    /// DORVIZO_RERULES
    /// </summary>
    [Table(Name = "DORVIZO_RERULES")]
    public class DORVIZO_RERULES : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty-name changing args for this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        /// <summary>
        /// RULE_SID is the key and is caller-assigned, as it is not marked database-generated.
        /// </summary>
        private int _RULE_SID;
        private string _OWNER;
        /// <summary>
        /// CONTENT_T, CONTENTID and DOCVERSION have the same CLR and column types as the same-named
        /// columns of DORVIZO_REEVENTLOG, so the two can be compared by value in a query.
        /// </summary>
        private int _CONTENT_T;
        private double _CONTENTID;
        private System.Nullable<int> _DOCVERSION;
        /// <summary>
        /// ntext payload; like EVENT_DATA it is excluded from the concurrency check on update.
        /// </summary>
        private string _RULEACTIONDATA;
        /// <summary>
        /// Shares its name and type with the DORVIZO_RERULEHANDLERS key, but no Association
        /// attribute links the classes. Loading a rule does not load a handler, and any join must
        /// be written in the query.
        /// </summary>
        private int _HANDLER_SID;
        private string _ENABLED_F;
        private string _DESCRIPTION;
        private string _LOCATOR;
        private string _EMAIL_SUBJECT;

        /// <summary>
        /// Leaves OWNER, ENABLED_F and the numeric columns at their defaults: null or 0.
        /// </summary>
        public DORVIZO_RERULES()
        {
        }

        /// <summary>
        /// Sole key column; two new entities with the same RULE_SID conflict on insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RULE_SID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int RULE_SID
        {
            get
            {
                return this._RULE_SID;
            }
            set
            {
                if ((this._RULE_SID != value))
                {
                    this.SendPropertyChanging();
                    this._RULE_SID = value;
                    this.SendPropertyChanged("RULE_SID");
                }
            }
        }

        /// <summary>
        /// OWNER is NOT NULL with a 64-character bound, the same declaration as ACTOR in
        /// DORVIZO_REEVENTLOG.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_OWNER", DbType = "nVarChar(64) NOT NULL", CanBeNull = false)]
        public string OWNER
        {
            get
            {
                return this._OWNER;
            }
            set
            {
                if ((this._OWNER != value))
                {
                    this.SendPropertyChanging();
                    this._OWNER = value;
                    this.SendPropertyChanged("OWNER");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CONTENT_T", DbType = "Int NOT NULL")]
        public int CONTENT_T
        {
            get
            {
                return this._CONTENT_T;
            }
            set
            {
                if ((this._CONTENT_T != value))
                {
                    this.SendPropertyChanging();
                    this._CONTENT_T = value;
                    this.SendPropertyChanged("CONTENT_T");
                }
            }
        }

        /// <summary>
        /// Non-nullable double key-like value; compared exactly, like CONTENTID in the event log
        /// class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CONTENTID", DbType = "Float NOT NULL")]
        public double CONTENTID
        {
            get
            {
                return this._CONTENTID;
            }
            set
            {
                if ((this._CONTENTID != value))
                {
                    this.SendPropertyChanging();
                    this._CONTENTID = value;
                    this.SendPropertyChanged("CONTENTID");
                }
            }
        }

        /// <summary>
        /// Nullable, so a rule can leave DOCVERSION unset, unlike CONTENT_T and CONTENTID, which
        /// always hold a value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DOCVERSION", DbType = "Int")]
        public System.Nullable<int> DOCVERSION
        {
            get
            {
                return this._DOCVERSION;
            }
            set
            {
                if ((this._DOCVERSION != value))
                {
                    this.SendPropertyChanging();
                    this._DOCVERSION = value;
                    this.SendPropertyChanged("DOCVERSION");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never keeps this ntext column out of the WHERE clause of generated UPDATE
        /// and DELETE statements.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RULEACTIONDATA", DbType = "nText", UpdateCheck = UpdateCheck.Never)]
        public string RULEACTIONDATA
        {
            get
            {
                return this._RULEACTIONDATA;
            }
            set
            {
                if ((this._RULEACTIONDATA != value))
                {
                    this.SendPropertyChanging();
                    this._RULEACTIONDATA = value;
                    this.SendPropertyChanged("RULEACTIONDATA");
                }
            }
        }

        /// <summary>
        /// A plain int with no database constraint declared here; any value is accepted by the
        /// setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_HANDLER_SID", DbType = "Int NOT NULL")]
        public int HANDLER_SID
        {
            get
            {
                return this._HANDLER_SID;
            }
            set
            {
                if ((this._HANDLER_SID != value))
                {
                    this.SendPropertyChanging();
                    this._HANDLER_SID = value;
                    this.SendPropertyChanged("HANDLER_SID");
                }
            }
        }

        /// <summary>
        /// Same nChar(1) NOT NULL flag as ENABLED_F on the handler class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ENABLED_F", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
        public string ENABLED_F
        {
            get
            {
                return this._ENABLED_F;
            }
            set
            {
                if ((this._ENABLED_F != value))
                {
                    this.SendPropertyChanging();
                    this._ENABLED_F = value;
                    this.SendPropertyChanged("ENABLED_F");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DESCRIPTION", DbType = "nVarChar(254)")]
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
                    this.SendPropertyChanging();
                    this._DESCRIPTION = value;
                    this.SendPropertyChanged("DESCRIPTION");
                }
            }
        }

        /// <summary>
        /// Optional text up to 254 characters; null stores NULL.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LOCATOR", DbType = "nVarChar(254)")]
        public string LOCATOR
        {
            get
            {
                return this._LOCATOR;
            }
            set
            {
                if ((this._LOCATOR != value))
                {
                    this.SendPropertyChanging();
                    this._LOCATOR = value;
                    this.SendPropertyChanged("LOCATOR");
                }
            }
        }

        /// <summary>
        /// Optional text up to 254 characters; the setter does not trim or check it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EMAIL_SUBJECT", DbType = "nVarChar(254)")]
        public string EMAIL_SUBJECT
        {
            get
            {
                return this._EMAIL_SUBJECT;
            }
            set
            {
                if ((this._EMAIL_SUBJECT != value))
                {
                    this.SendPropertyChanging();
                    this._EMAIL_SUBJECT = value;
                    this.SendPropertyChanged("EMAIL_SUBJECT");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises changing only with a handler attached; it is virtual for derived types.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// New args per call, naming the property that changed.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    /// <summary>
    /// DORVIZO_RERULESNUMDB
    /// </summary>
    [Table(Name = "DORVIZO_RERULESNUMDB")]
    public class DORVIZO_RERULESNUMDB
    {
        /// <summary>
        /// _RULENUM is the only column and is nullable. With no IsPrimaryKey member, LINQ to SQL
        /// lets this type be queried but rejects inserting, updating or deleting it through a
        /// DataContext.
        /// </summary>
        private System.Nullable<int> _RULENUM;

        /// <summary>
        /// Used when materializing rows; RULENUM starts null.
        /// </summary>
        public DORVIZO_RERULESNUMDB()
        {
        }

        /// <summary>
        /// No primary key flag, so rows of this type have no identity in the DataContext.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RULENUM", DbType = "Int")]
        public System.Nullable<int> RULENUM
        {
            get
            {
                return this._RULENUM;
            }
            set
            {
                // The guard only skips redundant writes; this class has no events to raise.
                if ((this._RULENUM != value))
                {
                    this._RULENUM = value;
                }
            }
        }
    }
    /// <summary>
    /// DORVIZO_RESTORETBL
    /// </summary>
    [Table(Name = "DORVIZO_RESTORETBL")]
    public class DORVIZO_RESTORETBL
    {
        /// <summary>
        /// DOCNUM is NOT NULL but, like every column here, not a key. Without a primary key, LINQ
        /// to SQL allows reading these rows but not submitting changes to them.
        /// </summary>
        private double _DOCNUM;
        /// <summary>
        /// Nullable version number; null means no version was recorded for the row.
        /// </summary>
        private System.Nullable<int> _VERSION;
        private string _ALLVERSIONS;
        /// <summary>
        /// Nullable request timestamp; a new instance starts with null.
        /// </summary>
        private System.Nullable<System.DateTime> _REQUEST_DATE;
        private string _USERID;
        /// <summary>
        /// Nullable double, compared exactly when assigned.
        /// </summary>
        private System.Nullable<double> _ARCHV_ID;

        public DORVIZO_RESTORETBL()
        {
        }

        /// <summary>
        /// Float NOT NULL, so a fresh instance holds 0 until assigned.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DOCNUM", DbType = "Float NOT NULL")]
        public double DOCNUM
        {
            get
            {
                return this._DOCNUM;
            }
            set
            {
                // Skips the write when the value is unchanged; no notification exists in this
                // class.
                if ((this._DOCNUM != value))
                {
                    this._DOCNUM = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VERSION", DbType = "Int")]
        public System.Nullable<int> VERSION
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

        /// <summary>
        /// Single-character string flag; nullable, unlike the ENABLED_F flags elsewhere in this
        /// file.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ALLVERSIONS", DbType = "nChar(1)")]
        public string ALLVERSIONS
        {
            get
            {
                return this._ALLVERSIONS;
            }
            set
            {
                if ((this._ALLVERSIONS != value))
                {
                    this._ALLVERSIONS = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_REQUEST_DATE", DbType = "DateTime")]
        public System.Nullable<System.DateTime> REQUEST_DATE
        {
            get
            {
                return this._REQUEST_DATE;
            }
            set
            {
                // Lifted comparison: null replacing null is skipped, and any other pair is
                // written.
                if ((this._REQUEST_DATE != value))
                {
                    this._REQUEST_DATE = value;
                }
            }
        }

        /// <summary>
        /// Nullable and bounded at 64 characters by its declared type; the setter does not check
        /// the length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_USERID", DbType = "nVarChar(64)")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ARCHV_ID", DbType = "Float")]
        public System.Nullable<double> ARCHV_ID
        {
            get
            {
                return this._ARCHV_ID;
            }
            set
            {
                // The field write is the only effect of the setter here.
                if ((this._ARCHV_ID != value))
                {
                    this._ARCHV_ID = value;
                }
            }
        }
    }
    /// <summary>
    /// DORVIZO_ROLE_NVPS
    /// </summary>
    [Table(Name = "DORVIZO_ROLE_NVPS")]
    public class DORVIZO_ROLE_NVPS : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty-name changing args, as in the other tracked classes.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        /// <summary>
        /// SID is the single key column and is assigned by the caller.
        /// </summary>
        private int _SID;
        private string _ALIAS;
        private string _NAME;
        private string _VALUE;

        /// <summary>
        /// Leaves ALIAS and NAME null although both columns are NOT NULL.
        /// </summary>
        public DORVIZO_ROLE_NVPS()
        {
        }

        /// <summary>
        /// Caller-assigned key; two rows with the same SID conflict at the database.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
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
        /// ALIAS is NOT NULL and declared up to 32 characters, the same declaration as ALIAS in
        /// DORVIZO_ROLE_PROFILES.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ALIAS", DbType = "nVarChar(32) NOT NULL", CanBeNull = false)]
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
                    this.SendPropertyChanging();
                    this._ALIAS = value;
                    this.SendPropertyChanged("ALIAS");
                }
            }
        }

        /// <summary>
        /// NAME here allows 64 characters, while the same-named column in DORVIZO_RERULEHANDLERS
        /// allows 32.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NAME", DbType = "nVarChar(64) NOT NULL", CanBeNull = false)]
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
        /// Nullable value, so a row can hold a name with no value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VALUE", DbType = "nVarChar(254)")]
        public string VALUE
        {
            get
            {
                return this._VALUE;
            }
            set
            {
                if ((this._VALUE != value))
                {
                    this.SendPropertyChanging();
                    this._VALUE = value;
                    this.SendPropertyChanged("VALUE");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises changing before any field write, only with a handler attached.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Names the written property in the args it raises.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    /// <summary>
    /// DORVIZO_ROLE_PROFILES
    /// </summary>
    [Table(Name = "DORVIZO_ROLE_PROFILES")]
    public class DORVIZO_ROLE_PROFILES : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty-name changing args for profile rows.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        /// <summary>
        /// PROFILE_ID and ALIAS together make the composite key, so one row exists per profile and
        /// alias pair.
        /// </summary>
        private string _PROFILE_ID;
        private string _ALIAS;
        private string _SEARCH_VALUE;
        private string _SET_VALUE;
        private string _SRCH_VALUE_ACCESS;
        private string _SET_VALUE_ACCESS;

        /// <summary>
        /// Both key strings start null and must be set before the entity can be inserted.
        /// </summary>
        public DORVIZO_ROLE_PROFILES()
        {
        }

        /// <summary>
        /// First half of the string composite key. The setter compares ordinally, so a change only
        /// in case raises the events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PROFILE_ID", DbType = "nVarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string PROFILE_ID
        {
            get
            {
                return this._PROFILE_ID;
            }
            set
            {
                if ((this._PROFILE_ID != value))
                {
                    this.SendPropertyChanging();
                    this._PROFILE_ID = value;
                    this.SendPropertyChanged("PROFILE_ID");
                }
            }
        }

        /// <summary>
        /// Second half of the composite key; it must be set together with PROFILE_ID to name one
        /// row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ALIAS", DbType = "nVarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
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
                    this.SendPropertyChanging();
                    this._ALIAS = value;
                    this.SendPropertyChanged("ALIAS");
                }
            }
        }

        /// <summary>
        /// Optional search value, up to 254 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SEARCH_VALUE", DbType = "nVarChar(254)")]
        public string SEARCH_VALUE
        {
            get
            {
                return this._SEARCH_VALUE;
            }
            set
            {
                if ((this._SEARCH_VALUE != value))
                {
                    this.SendPropertyChanging();
                    this._SEARCH_VALUE = value;
                    this.SendPropertyChanged("SEARCH_VALUE");
                }
            }
        }

        /// <summary>
        /// Optional set value, up to 254 characters; it is independent of SEARCH_VALUE.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SET_VALUE", DbType = "nVarChar(254)")]
        public string SET_VALUE
        {
            get
            {
                return this._SET_VALUE;
            }
            set
            {
                if ((this._SET_VALUE != value))
                {
                    this.SendPropertyChanging();
                    this._SET_VALUE = value;
                    this.SendPropertyChanged("SET_VALUE");
                }
            }
        }

        /// <summary>
        /// Nullable single-character flag paired with SEARCH_VALUE by name. The class does not
        /// enforce any link between the two columns.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SRCH_VALUE_ACCESS", DbType = "nChar(1)")]
        public string SRCH_VALUE_ACCESS
        {
            get
            {
                return this._SRCH_VALUE_ACCESS;
            }
            set
            {
                if ((this._SRCH_VALUE_ACCESS != value))
                {
                    this.SendPropertyChanging();
                    this._SRCH_VALUE_ACCESS = value;
                    this.SendPropertyChanged("SRCH_VALUE_ACCESS");
                }
            }
        }

        /// <summary>
        /// Nullable single-character flag paired with SET_VALUE by name; either may be null on its
        /// own.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SET_VALUE_ACCESS", DbType = "nChar(1)")]
        public string SET_VALUE_ACCESS
        {
            get
            {
                return this._SET_VALUE_ACCESS;
            }
            set
            {
                if ((this._SET_VALUE_ACCESS != value))
                {
                    this.SendPropertyChanging();
                    this._SET_VALUE_ACCESS = value;
                    this.SendPropertyChanged("SET_VALUE_ACCESS");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Changing notification, raised before a profile property's field is written.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Changed notification, raised after the write with the property's name.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * Maps six database tables to LINQ to SQL entity classes, one class per table, each holding a
 * row's columns in private fields that the mapping attributes name as Storage. Each public
 * property is one column. Its setter does nothing when the new value equals the stored one.
 * Otherwise it raises PropertyChanging, writes the field, then raises PropertyChanged with the
 * column's property name, so a change tracker or bound view can tell an entity is about to change
 * and then which member changed. The classes share no state with one another; each keeps only its
 * own row values and event subscribers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Holds one row per LOGNODEADDR, which is the table's only key column; LOCATION is optional
	/// text attached to that address.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_NODELOC")]
	public class DORVIZO_NODELOC : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, read-only-in-practice instance with an empty property name is reused for
		/// every PropertyChanging raise, so a setter allocates nothing before the write; handlers
		/// therefore cannot learn from it which property is about to change, only that one is.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Because the column attribute names this field as Storage, LINQ to SQL fills it directly
		/// when it loads a row, bypassing the setter, so no change events fire during
		/// materialization.
		/// </summary>
		private string _LOGNODEADDR;
		
		private string _LOCATION;
		
		/// <summary>
		/// Leaves every field at its default: strings null, numbers zero, nullable ints null. LINQ
		/// to SQL needs this parameterless constructor to build entities from query results, and a
		/// new row built here has a null key until LOGNODEADDR is set.
		/// </summary>
		public DORVIZO_NODELOC()
		{
		}
		
		/// <summary>
		/// Primary key, so LINQ to SQL uses this value to find the row in updates and deletes.
		/// CanBeNull=false marks it required in the mapping, but the setter itself still accepts
		/// null or a string longer than 32 characters; only the database rejects those.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LOGNODEADDR", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string LOGNODEADDR
		{
			get
			{
				return this._LOGNODEADDR;
			}
			set
			{
				// String != compares contents ordinally, so assigning a different instance holding
				// the same characters changes nothing and raises no events, while null and the
				// empty string count as different: setting "" over null stores "" and fires both
				// events.
				if ((this._LOGNODEADDR != value))
				{
					// PropertyChanging is raised before the write so a listener still sees the old
					// value; if a handler throws here the field keeps its old value and
					// PropertyChanged never fires.
					this.SendPropertyChanging();
					this._LOGNODEADDR = value;
					// The string passed here has to match the property name exactly, because
					// PropertyChanged listeners and bindings look the member up by this name.
					this.SendPropertyChanged("LOGNODEADDR");
				}
			}
		}
		
		/// <summary>
		/// Nullable text column of up to 254 characters with no key role, so several addresses can
		/// share the same LOCATION value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LOCATION", DbType="nVarChar(254)")]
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
					this.SendPropertyChanging();
					this._LOCATION = value;
					this.SendPropertyChanged("LOCATION");
				}
			}
		}
		
		/// <summary>
		/// Raised before a column value is overwritten; LINQ to SQL subscribes when tracking an
		/// entity that implements INotifyPropertyChanging, so it can record the original values
		/// before the first change.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after the field is written, carrying the property name, so handlers reading the
		/// property get the new value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Protected virtual so a subclass can add work around the notification; with no
		/// subscribers nothing is raised and the setter just writes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a fresh event-args object per call because, unlike PropertyChanging, each raise
		/// carries the specific property name.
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
    /// One row per SID records an activity of type ACTIVITY_TYPE at ACTIVITY_WHEN against the item
    /// named by ITEMTYPE and ITEM_ID, with an optional version, location and session.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_OFFLINE_ACTIVITY")]
    public class DORVIZO_OFFLINE_ACTIVITY : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Starts at zero; since the key is not marked database-generated, this value is what gets
        /// written on insert.
        /// </summary>
        private int _SID;

        private int _ACTIVITY_TYPE;

        /// <summary>
        /// Starts as default(DateTime) and is not set by this class; a caller has to assign it, as
        /// nothing here stamps the time.
        /// </summary>
        private System.DateTime _ACTIVITY_WHEN;

        private string _ITEMTYPE;

        /// <summary>
        /// Item identifier stored as a double, matching the Float column type.
        /// </summary>
        private double _ITEM_ID;

        /// <summary>
        /// Null means no version was stored; zero is a distinct value.
        /// </summary>
        private System.Nullable<int> _VERSION;

        private string _LOCATION;

        private string _SESSION_ID;

        public DORVIZO_OFFLINE_ACTIVITY()
        {
        }

        /// <summary>
        /// Not marked IsDbGenerated, so LINQ to SQL sends whatever SID holds in the INSERT and
        /// reads nothing back; two new rows left at the default both try to insert with SID 0 and
        /// collide on the key.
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
        /// Plain int with no range check here; any value, including negative ones, is stored and
        /// written as given.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ACTIVITY_TYPE", DbType = "Int NOT NULL")]
        public int ACTIVITY_TYPE
        {
            get
            {
                return this._ACTIVITY_TYPE;
            }
            set
            {
                if ((this._ACTIVITY_TYPE != value))
                {
                    this.SendPropertyChanging();
                    this._ACTIVITY_TYPE = value;
                    this.SendPropertyChanged("ACTIVITY_TYPE");
                }
            }
        }

        /// <summary>
        /// Required column, and DateTime is a value type, so the mapping always has a value to
        /// send, even when the caller never set one.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ACTIVITY_WHEN", DbType = "DateTime NOT NULL")]
        public System.DateTime ACTIVITY_WHEN
        {
            get
            {
                return this._ACTIVITY_WHEN;
            }
            set
            {
                // DateTime != compares ticks only and ignores Kind, so assigning a value with the
                // same ticks but a different Kind is treated as no change: the old Kind stays and
                // no events fire.
                if ((this._ACTIVITY_WHEN != value))
                {
                    this.SendPropertyChanging();
                    this._ACTIVITY_WHEN = value;
                    this.SendPropertyChanged("ACTIVITY_WHEN");
                }
            }
        }

        /// <summary>
        /// The column holds exactly one character, while the string property can hold any length; a
        /// longer value passes the setter unchanged and any limit comes from the database.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ITEMTYPE", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
        public string ITEMTYPE
        {
            get
            {
                return this._ITEMTYPE;
            }
            set
            {
                // Same ordinal comparison as the other string setters: "a" and "A" differ, so
                // switching case stores the new value and fires events.
                if ((this._ITEMTYPE != value))
                {
                    this.SendPropertyChanging();
                    this._ITEMTYPE = value;
                    this.SendPropertyChanged("ITEMTYPE");
                }
            }
        }

        /// <summary>
        /// Required double, so it cannot be null; an unset row carries 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ITEM_ID", DbType = "Float NOT NULL")]
        public double ITEM_ID
        {
            get
            {
                return this._ITEM_ID;
            }
            set
            {
                // Double != follows IEEE rules: assigning -0.0 over 0.0 counts as equal, so no
                // events fire and the sign is not stored, while a NaN stored here never equals
                // anything, so assigning NaN again still raises both events each time.
                if ((this._ITEM_ID != value))
                {
                    this.SendPropertyChanging();
                    this._ITEM_ID = value;
                    this.SendPropertyChanged("ITEM_ID");
                }
            }
        }

        /// <summary>
        /// Nullable column; the Nullable&lt;int&gt; property lets a row carry no version at all.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VERSION", DbType = "Int")]
        public System.Nullable<int> VERSION
        {
            get
            {
                return this._VERSION;
            }
            set
            {
                // The lifted != treats null and 0 as different and two nulls as equal, so setting
                // 0 over null fires both events while setting null over null does nothing.
                if ((this._VERSION != value))
                {
                    this.SendPropertyChanging();
                    this._VERSION = value;
                    this.SendPropertyChanged("VERSION");
                }
            }
        }

        /// <summary>
        /// This column allows 64 characters, not the 254 of DORVIZO_NODELOC.LOCATION. A value
        /// copied from there can exceed it, and only the database enforces the limit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LOCATION", DbType = "nVarChar(64)")]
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
                    this.SendPropertyChanging();
                    this._LOCATION = value;
                    this.SendPropertyChanged("LOCATION");
                }
            }
        }

        /// <summary>
        /// Optional text of up to 64 characters, unrelated to the key, so any number of rows may
        /// share one SESSION_ID.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SESSION_ID", DbType = "nVarChar(64)")]
        public string SESSION_ID
        {
            get
            {
                return this._SESSION_ID;
            }
            set
            {
                // Setting null over a stored value counts as a change and clears the column on the
                // next submit.
                if ((this._SESSION_ID != value))
                {
                    this.SendPropertyChanging();
                    this._SESSION_ID = value;
                    this.SendPropertyChanged("SESSION_ID");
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
    /// One row per control on a form type, with the pair FORM_TYPE_ID and CONTROL_ID as the key;
    /// every other column is optional and describes that control's type, caption, bounds, links,
    /// flags, verification and help text.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_PALETTE")]
    public class DORVIZO_PALETTE : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Same shared empty-name args as in the other entity classes; every setter of this class
        /// reuses it.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// First half of the composite key; the two key fields start at zero, so a new row left
        /// unset has key (0, 0).
        /// </summary>
        private int _FORM_TYPE_ID;

        private int _CONTROL_ID;

        private System.Nullable<int> _CONTROL_TYPE;

        private string _CAPTION;

        private System.Nullable<int> _C_TOP;

        private System.Nullable<int> _C_LEFT;

        private System.Nullable<int> _C_BOTTOM;

        private System.Nullable<int> _C_RIGHT;

        private System.Nullable<int> _RELATED_TO;

        private System.Nullable<int> _RESIZEABLE;

        private System.Nullable<int> _REQUIRED;

        private string _PROFILE_REFERENCE;

        private System.Nullable<int> _VERIFY_MASK;

        private string _VERIFY_REFERENCE;

        private string _DEFAULT_VALUE;

        private string _HELP_STRING;

        private System.Nullable<int> _DISPLAY_ORDER;

        /// <summary>
        /// Creates a row with both key parts zero and all optional columns null, which the database
        /// accepts as long as no other row already has key (0, 0).
        /// </summary>
        public DORVIZO_PALETTE()
        {
        }

        /// <summary>
        /// Part of a two-column key: one form type may hold many rows, but each CONTROL_ID may
        /// appear once per FORM_TYPE_ID.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FORM_TYPE_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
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
                    this.SendPropertyChanging();
                    this._FORM_TYPE_ID = value;
                    this.SendPropertyChanged("FORM_TYPE_ID");
                }
            }
        }

        /// <summary>
        /// Second key part; the same CONTROL_ID may repeat under different FORM_TYPE_ID values, for
        /// example (1, 5) and (2, 5) are separate rows.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CONTROL_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int CONTROL_ID
        {
            get
            {
                return this._CONTROL_ID;
            }
            set
            {
                if ((this._CONTROL_ID != value))
                {
                    this.SendPropertyChanging();
                    this._CONTROL_ID = value;
                    this.SendPropertyChanged("CONTROL_ID");
                }
            }
        }

        /// <summary>
        /// Stored as a nullable int; this class attaches no meaning to the numbers and checks no
        /// range.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CONTROL_TYPE", DbType = "Int")]
        public System.Nullable<int> CONTROL_TYPE
        {
            get
            {
                return this._CONTROL_TYPE;
            }
            set
            {
                if ((this._CONTROL_TYPE != value))
                {
                    this.SendPropertyChanging();
                    this._CONTROL_TYPE = value;
                    this.SendPropertyChanged("CONTROL_TYPE");
                }
            }
        }

        /// <summary>
        /// Up to 254 characters in the column; the setter does not trim or check length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CAPTION", DbType = "nVarChar(254)")]
        public string CAPTION
        {
            get
            {
                return this._CAPTION;
            }
            set
            {
                if ((this._CAPTION != value))
                {
                    this.SendPropertyChanging();
                    this._CAPTION = value;
                    this.SendPropertyChanged("CAPTION");
                }
            }
        }

        /// <summary>
        /// The four bound columns C_TOP, C_LEFT, C_BOTTOM and C_RIGHT are independent nullable
        /// ints; nothing here checks that top is above bottom or left is before right, or that all
        /// four are set together.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_C_TOP", DbType = "Int")]
        public System.Nullable<int> C_TOP
        {
            get
            {
                return this._C_TOP;
            }
            set
            {
                if ((this._C_TOP != value))
                {
                    this.SendPropertyChanging();
                    this._C_TOP = value;
                    this.SendPropertyChanged("C_TOP");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_C_LEFT", DbType = "Int")]
        public System.Nullable<int> C_LEFT
        {
            get
            {
                return this._C_LEFT;
            }
            set
            {
                if ((this._C_LEFT != value))
                {
                    this.SendPropertyChanging();
                    this._C_LEFT = value;
                    this.SendPropertyChanged("C_LEFT");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_C_BOTTOM", DbType = "Int")]
        public System.Nullable<int> C_BOTTOM
        {
            get
            {
                return this._C_BOTTOM;
            }
            set
            {
                if ((this._C_BOTTOM != value))
                {
                    this.SendPropertyChanging();
                    this._C_BOTTOM = value;
                    this.SendPropertyChanged("C_BOTTOM");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_C_RIGHT", DbType = "Int")]
        public System.Nullable<int> C_RIGHT
        {
            get
            {
                return this._C_RIGHT;
            }
            set
            {
                if ((this._C_RIGHT != value))
                {
                    this.SendPropertyChanging();
                    this._C_RIGHT = value;
                    this.SendPropertyChanged("C_RIGHT");
                }
            }
        }

        /// <summary>
        /// A nullable int with no mapped association, so LINQ to SQL does not check that it matches
        /// any other row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RELATED_TO", DbType = "Int")]
        public System.Nullable<int> RELATED_TO
        {
            get
            {
                return this._RELATED_TO;
            }
            set
            {
                if ((this._RELATED_TO != value))
                {
                    this.SendPropertyChanging();
                    this._RELATED_TO = value;
                    this.SendPropertyChanged("RELATED_TO");
                }
            }
        }

        /// <summary>
        /// Kept as a nullable int rather than a bool, so values other than 0 and 1 can be stored
        /// unchanged.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RESIZEABLE", DbType = "Int")]
        public System.Nullable<int> RESIZEABLE
        {
            get
            {
                return this._RESIZEABLE;
            }
            set
            {
                if ((this._RESIZEABLE != value))
                {
                    this.SendPropertyChanging();
                    this._RESIZEABLE = value;
                    this.SendPropertyChanged("RESIZEABLE");
                }
            }
        }

        /// <summary>
        /// Also a nullable int, not a bool; null, 0 and any other number are three distinct stored
        /// states.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_REQUIRED", DbType = "Int")]
        public System.Nullable<int> REQUIRED
        {
            get
            {
                return this._REQUIRED;
            }
            set
            {
                if ((this._REQUIRED != value))
                {
                    this.SendPropertyChanging();
                    this._REQUIRED = value;
                    this.SendPropertyChanged("REQUIRED");
                }
            }
        }

        /// <summary>
        /// Free text of up to 254 characters; nothing here resolves or checks what it refers to.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PROFILE_REFERENCE", DbType = "nVarChar(254)")]
        public string PROFILE_REFERENCE
        {
            get
            {
                return this._PROFILE_REFERENCE;
            }
            set
            {
                if ((this._PROFILE_REFERENCE != value))
                {
                    this.SendPropertyChanging();
                    this._PROFILE_REFERENCE = value;
                    this.SendPropertyChanged("PROFILE_REFERENCE");
                }
            }
        }

        /// <summary>
        /// Nullable int stored as given; any bit testing of this value happens outside this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VERIFY_MASK", DbType = "Int")]
        public System.Nullable<int> VERIFY_MASK
        {
            get
            {
                return this._VERIFY_MASK;
            }
            set
            {
                if ((this._VERIFY_MASK != value))
                {
                    this.SendPropertyChanging();
                    this._VERIFY_MASK = value;
                    this.SendPropertyChanged("VERIFY_MASK");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VERIFY_REFERENCE", DbType = "nVarChar(254)")]
        public string VERIFY_REFERENCE
        {
            get
            {
                return this._VERIFY_REFERENCE;
            }
            set
            {
                if ((this._VERIFY_REFERENCE != value))
                {
                    this.SendPropertyChanging();
                    this._VERIFY_REFERENCE = value;
                    this.SendPropertyChanged("VERIFY_REFERENCE");
                }
            }
        }

        /// <summary>
        /// Kept as text whatever the CONTROL_TYPE is, so a numeric or date default is stored as its
        /// string form.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DEFAULT_VALUE", DbType = "nVarChar(254)")]
        public string DEFAULT_VALUE
        {
            get
            {
                return this._DEFAULT_VALUE;
            }
            set
            {
                if ((this._DEFAULT_VALUE != value))
                {
                    this.SendPropertyChanging();
                    this._DEFAULT_VALUE = value;
                    this.SendPropertyChanged("DEFAULT_VALUE");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_HELP_STRING", DbType = "nVarChar(254)")]
        public string HELP_STRING
        {
            get
            {
                return this._HELP_STRING;
            }
            set
            {
                if ((this._HELP_STRING != value))
                {
                    this.SendPropertyChanging();
                    this._HELP_STRING = value;
                    this.SendPropertyChanged("HELP_STRING");
                }
            }
        }

        /// <summary>
        /// Nullable, so two controls may share an order value or have none; nothing here keeps the
        /// values unique or in sequence.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DISPLAY_ORDER", DbType = "Int")]
        public System.Nullable<int> DISPLAY_ORDER
        {
            get
            {
                return this._DISPLAY_ORDER;
            }
            set
            {
                if ((this._DISPLAY_ORDER != value))
                {
                    this.SendPropertyChanging();
                    this._DISPLAY_ORDER = value;
                    this.SendPropertyChanged("DISPLAY_ORDER");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each property setter calls this once, so setting several properties raises one
        /// PropertyChanging per actual change, and skipped no-op assignments raise none.
        /// </summary>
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
    /// One row per pair of project and user group, giving that pair an ACCESS_RIGHT value;
    /// OBJECT_TYPE rides along but is not part of the key.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_PROJ_ACCESS")]
    public class DORVIZO_PROJ_ACCESS : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Project identifier held as a double to match the Float column, so equality on this key
        /// member is exact floating-point equality.
        /// </summary>
        private double _PRJ_ID;

        private string _OBJECT_TYPE;

        private int _USER_GP_ID;

        private int _ACCESS_RIGHT;

        public DORVIZO_PROJ_ACCESS()
        {
        }

        /// <summary>
        /// First key part; LINQ to SQL matches rows on the exact double, so 1.0 and 1.0000001 are
        /// different projects.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_ID", DbType = "Float NOT NULL", IsPrimaryKey = true)]
        public double PRJ_ID
        {
            get
            {
                return this._PRJ_ID;
            }
            set
            {
                if ((this._PRJ_ID != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_ID = value;
                    this.SendPropertyChanged("PRJ_ID");
                }
            }
        }

        /// <summary>
        /// Not part of the key, so two rows for the same PRJ_ID and USER_GP_ID cannot differ only
        /// by OBJECT_TYPE; this nChar(1) column is nullable, unlike ITEMTYPE.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_OBJECT_TYPE", DbType = "nChar(1)")]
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
        /// Second key part; a project may list many user groups, each once.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_USER_GP_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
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
        /// Required int with no range check; an unset row carries 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ACCESS_RIGHT", DbType = "Int NOT NULL")]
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
    /// This has the same key shape as DORVIZO_PROJ_ACCESS, so there is at most one row per PRJ_ID
    /// and USER_GP_ID pair. Unlike that type, it has no ACCESS_RIGHT column.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_PROJ_DENIAL")]
    public class DORVIZO_PROJ_DENIAL : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private double _PRJ_ID;

        private string _OBJECT_TYPE;

        private int _USER_GP_ID;

        /// <summary>
        /// Builds a row with key (0, 0) and a null OBJECT_TYPE.
        /// </summary>
        public DORVIZO_PROJ_DENIAL()
        {
        }

        /// <summary>
        /// First key part, a double like PRJ_ID in the access table, so both tables identify a
        /// project with the same value type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_ID", DbType = "Float NOT NULL", IsPrimaryKey = true)]
        public double PRJ_ID
        {
            get
            {
                return this._PRJ_ID;
            }
            set
            {
                if ((this._PRJ_ID != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_ID = value;
                    this.SendPropertyChanged("PRJ_ID");
                }
            }
        }

        /// <summary>
        /// Nullable one-character column, not part of the key, so the denial for a PRJ_ID and
        /// USER_GP_ID pair holds at most one OBJECT_TYPE.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_OBJECT_TYPE", DbType = "nChar(1)")]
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
        /// Second key part; a row's presence alone is the stored fact, since the table has no other
        /// required column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_USER_GP_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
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

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before any of the three fields changes, including key members; LINQ to SQL uses
        /// the key members to find the row when changes are submitted.
        /// </summary>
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
    /// One row per SID linking a project ORIG_PROJECT_ID to a project DEST_PROJ_ID in the library
    /// DEST_LIB, with a creation time.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_PROJARTIFACT")]
    public class DORVIZO_PROJARTIFACT : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Key value that LINQ to SQL does not generate, so callers assign it before insert, as
        /// with the offline activity SID.
        /// </summary>
        private int _SID;

        private double _ORIG_PROJECT_ID;

        private string _DEST_LIB;

        private double _DEST_PROJ_ID;

        private System.DateTime _CREATED_DATE;

        public DORVIZO_PROJARTIFACT()
        {
        }

        /// <summary>
        /// Not database-generated, so new rows must get distinct SID values from the caller; rows
        /// left at 0 collide on insert.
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
        /// Required double; nothing in this class checks that it differs from DEST_PROJ_ID, so a
        /// row may link a project to itself.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ORIG_PROJECT_ID", DbType = "Float NOT NULL")]
        public double ORIG_PROJECT_ID
        {
            get
            {
                return this._ORIG_PROJECT_ID;
            }
            set
            {
                if ((this._ORIG_PROJECT_ID != value))
                {
                    this.SendPropertyChanging();
                    this._ORIG_PROJECT_ID = value;
                    this.SendPropertyChanged("ORIG_PROJECT_ID");
                }
            }
        }

        /// <summary>
        /// Required by the mapping and limited to 32 characters in the column, but the setter
        /// accepts null and any length; only the database rejects those.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DEST_LIB", DbType = "nVarChar(32) NOT NULL", CanBeNull = false)]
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
        /// Stored as a double like ORIG_PROJECT_ID, so the two can be compared directly; no
        /// association is mapped between them.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DEST_PROJ_ID", DbType = "Float NOT NULL")]
        public double DEST_PROJ_ID
        {
            get
            {
                return this._DEST_PROJ_ID;
            }
            set
            {
                if ((this._DEST_PROJ_ID != value))
                {
                    this.SendPropertyChanging();
                    this._DEST_PROJ_ID = value;
                    this.SendPropertyChanged("DEST_PROJ_ID");
                }
            }
        }

        /// <summary>
        /// Not filled in automatically; a new row keeps default(DateTime) unless the caller sets
        /// it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CREATED_DATE", DbType = "DateTime NOT NULL")]
        public System.DateTime CREATED_DATE
        {
            get
            {
                return this._CREATED_DATE;
            }
            set
            {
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

        /// <summary>
        /// Allocates a PropertyChangedEventArgs per raise, so each handler receives the name of the
        /// one property that just changed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591

/*
 * Declares LINQ to SQL entity classes for four local tables; each property is bound by a Column
 * attribute to a private field named in Storage and to a database type given in DbType. LINQ to
 * SQL fills those fields directly when it reads rows, so loading raises no events, and only
 * assignments from application code pass through the setters. In the first three classes every
 * setter compares the new value with the stored one and, when they differ, raises
 * PropertyChanging, writes the field, then raises PropertyChanged with the column's name; a
 * DataContext's change tracker uses this to record original values and detect edits. The
 * rule-event link class declares no key and raises no events, so LINQ to SQL can only query it.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;


namespace Com.Jaldenex.MobileMode.Db
{
    /// <summary>
    /// Maps the DORVIZO_QUICK_RETRIEVE table. Five columns, USERID, DOCNUM, VERSION, TYPE and
    /// ITEM_ID, together form the primary key, so a row is identified only by all five; two rows
    /// may share a user and DOCNUM if their VERSION, TYPE or ITEM_ID differ. LINQ to SQL keys its
    /// identity cache on these five values, so they must be set before the object is inserted or
    /// attached.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_QUICK_RETRIEVE")]
    public class DORVIZO_QUICK_RETRIEVE : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// One PropertyChangingEventArgs with an empty name is shared by every instance and every
        /// setter of this class. PropertyChanging therefore tells a listener only that some
        /// property of the sender is about to change, not which one. Sharing works because the args
        /// hold nothing per call, and it avoids an allocation on each assignment.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Backing field for USERID; LINQ to SQL writes here directly through Storage when it
        /// materializes a row, bypassing the setter and its events.
        /// </summary>
        private string _USERID;

        /// <summary>
        /// The only nullable field in this class, matching the only column without NOT NULL;
        /// HasValue is false when the row stores NULL.
        /// </summary>
        private System.Nullable<System.DateTime> _ENTRYTIME;

        /// <summary>
        /// Double because the column is Float. As a key part it is matched by exact binary
        /// equality, so 1.0 and 0.9999999999999999 are two different keys even though they print
        /// alike at low precision.
        /// </summary>
        private double _DOCNUM;

        /// <summary>
        /// VERSION, TYPE and ITEM_ID are plain ints that start at 0 in a new instance; an insert
        /// that never assigns them stores 0 as that key part.
        /// </summary>
        private int _VERSION;

        private int _TYPE;

        private int _ITEM_ID;

        /// <summary>
        /// Starts as null in a new instance although the column is NOT NULL, so it must be assigned
        /// before the row is inserted. nChar(1) holds one character.
        /// </summary>
        private string _MODIFIED_OFFLINE;

        /// <summary>
        /// Leaves every field at its default: null strings, null ENTRYTIME, zero numbers. No event
        /// fires, since no setter runs.
        /// </summary>
        public DORVIZO_QUICK_RETRIEVE()
        {
        }

        /// <summary>
        /// Key part limited to 64 characters by nVarChar(64). CanBeNull = false declares that the
        /// column never holds NULL, matching the NOT NULL in DbType.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_USERID", DbType = "nVarChar(64) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string USERID
        {
            get
            {
                return this._USERID;
            }
            set
            {
                // String != compares contents ordinally: assigning an equal string from another
                // source raises nothing and records no change, while "ab" over "AB" counts as a
                // change. Null over null is also treated as equal.
                if ((this._USERID != value))
                {
                    // PropertyChanging must fire before the field is written. LINQ to SQL's change
                    // tracker copies the original values when it sees this event, and a copy taken
                    // after the write would already hold the new value, so the edit would go
                    // unnoticed.
                    this.SendPropertyChanging();
                    this._USERID = value;
                    // The name passed must match the property name exactly; listeners that filter
                    // by name would otherwise miss the change without any error.
                    this.SendPropertyChanged("USERID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ENTRYTIME", DbType = "DateTime")]
        public System.Nullable<System.DateTime> ENTRYTIME
        {
            get
            {
                return this._ENTRYTIME;
            }
            set
            {
                // Lifted != on Nullable<DateTime>: null against null counts as equal, null against
                // a value counts as different. DateTime equality compares ticks only, so replacing
                // a value with one of equal ticks but a different Kind raises nothing and the Kind
                // change is dropped.
                if ((this._ENTRYTIME != value))
                {
                    this.SendPropertyChanging();
                    this._ENTRYTIME = value;
                    this.SendPropertyChanged("ENTRYTIME");
                }
            }
        }

        /// <summary>
        /// Float NOT NULL key part; Float is an 8-byte floating type, hence double rather than
        /// decimal.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DOCNUM", DbType = "Float NOT NULL", IsPrimaryKey = true)]
        public double DOCNUM
        {
            get
            {
                return this._DOCNUM;
            }
            set
            {
                // Double != follows IEEE rules: NaN differs from every value, itself included, so
                // assigning NaN over NaN raises both events each time, while -0.0 over 0.0 counts
                // as equal and is skipped.
                if ((this._DOCNUM != value))
                {
                    this.SendPropertyChanging();
                    this._DOCNUM = value;
                    this.SendPropertyChanged("DOCNUM");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VERSION", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int VERSION
        {
            get
            {
                return this._VERSION;
            }
            set
            {
                // VERSION is a key member, so once a DataContext tracks this object LINQ to SQL
                // rejects a changed value when changes are submitted; the same holds for USERID,
                // DOCNUM, TYPE and ITEM_ID. A row with a different key has to be inserted as a new
                // object and the old one deleted.
                if ((this._VERSION != value))
                {
                    this.SendPropertyChanging();
                    this._VERSION = value;
                    this.SendPropertyChanged("VERSION");
                }
            }
        }

        /// <summary>
        /// Non-nullable here, while the TYPE column of DORVIZO_PROJECTS is int?; copying that value
        /// into this property needs .Value or a default, and .Value throws when it is null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TYPE", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int TYPE
        {
            get
            {
                return this._TYPE;
            }
            set
            {
                if ((this._TYPE != value))
                {
                    this.SendPropertyChanging();
                    this._TYPE = value;
                    this.SendPropertyChanged("TYPE");
                }
            }
        }

        /// <summary>
        /// Last of the five key parts, mapped to an Int NOT NULL column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ITEM_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ITEM_ID
        {
            get
            {
                return this._ITEM_ID;
            }
            set
            {
                if ((this._ITEM_ID != value))
                {
                    this.SendPropertyChanging();
                    this._ITEM_ID = value;
                    this.SendPropertyChanged("ITEM_ID");
                }
            }
        }

        /// <summary>
        /// The setter checks neither length nor content; the one-character limit lies only in the
        /// column type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MODIFIED_OFFLINE", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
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
        /// Null while no handler is attached. A DataContext subscribes to both events when it
        /// starts tracking the object, and a UI binding may subscribe as well.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanging with the shared empty-name args and does nothing when no handler
        /// is attached. It is virtual, so a subclass can extend it; an override that skips the base
        /// call hides every edit from the change tracker.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Unlike the changing side, builds new args on each call so the property name travels with
        /// the event, letting a binding refresh only that property.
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
    /// Maps DORVIZO_PROJECTS, keyed by PRJ_ID alone. Apart from the key, only EDITWHEN,
    /// MODIFIED_OFFLINE, IGNORE_DURING_SYNC and SELECTION_STATE are NOT NULL. Every column except
    /// LAYOUT_VIEW keeps the default UpdateCheck.Always, so on update or delete LINQ to SQL puts
    /// their original values in the WHERE clause; if another writer changed any of them, no row
    /// matches and SubmitChanges reports a conflict.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_PROJECTS")]
    public class DORVIZO_PROJECTS : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// A separate static instance from the one in DORVIZO_QUICK_RETRIEVE, with the same empty
        /// name and the same reuse across every setter and instance of this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Sole key field; starts at 0 in a new instance, so two new projects left unassigned would
        /// collide on insert.
        /// </summary>
        private double _PRJ_ID;

        /// <summary>
        /// Nullable Float. No association attribute appears in this class, so relations between
        /// rows, including any through this column, must be written as query joins.
        /// </summary>
        private System.Nullable<double> _PRJ_PID;

        /// <summary>
        /// The nChar(1) columns are held as strings, not char, so in memory a value may be null,
        /// empty or longer than one character; nothing here narrows it.
        /// </summary>
        private string _DEFAULT_SECURITY;

        private string _IS_SECURED;

        /// <summary>
        /// PRJ_NAME, PRJ_DESCRIPT and PRJ_LOCATION map to nVarChar(254) columns and are nullable.
        /// </summary>
        private string _PRJ_NAME;

        private string _PRJ_OWNER;

        private string _PRJ_DESCRIPT;

        private string _PRJ_STATE;

        private string _PRJ_PUBLIC;

        private string _PRJ_LOCATION;

        /// <summary>
        /// Nullable here, unlike the non-nullable TYPE key part in DORVIZO_QUICK_RETRIEVE.
        /// </summary>
        private System.Nullable<int> _TYPE;

        private string _SUBTYPE;

        private string _INHERITS_SECURITY;

        private System.Nullable<double> _DOCNUM;

        private System.Nullable<int> _VERSION;

        private string _CUSTOM1;

        private string _CUSTOM2;

        private string _CUSTOM3;

        private System.Nullable<int> _LEFT_VISIT;

        private System.Nullable<int> _RIGHT_VISIT;

        private System.Nullable<int> _TREE_ID;

        private string _EMAIL;

        private System.Nullable<int> _DOC_SAVED_SEARCH;

        private string _LAYOUT_NAME;

        private System.Nullable<int> _LAYOUT_ORDER;

        private string _LAYOUT_VIEW;

        /// <summary>
        /// nVarChar(32), a shorter limit than the 254 used by most text columns in this class.
        /// </summary>
        private string _REFERENCE_DATABASE;

        private System.Nullable<double> _REFERENCE_PRJ_ID;

        private System.Nullable<int> _REFERENCE_TYPE;

        private string _REFERENCE_SUBTYPE;

        private string _IS_EXTERNAL;

        private string _EXTRNL_AS_NRML;

        private string _IS_DOC_SVD_SRCH;

        private string _IS_PRJ_SVD_SRCH;

        private string _IS_HIDDEN;

        /// <summary>
        /// Non-nullable DateTime for a NOT NULL column. A new instance holds default(DateTime), the
        /// smallest DateTime value, which lies below the range of the SQL DateTime type, so it must
        /// be set before insert.
        /// </summary>
        private System.DateTime _EDITWHEN;

        private string _MODIFIED_OFFLINE;

        /// <summary>
        /// Nullable, unlike EDITWHEN; HasValue is false while the column stores NULL.
        /// </summary>
        private System.Nullable<System.DateTime> _OFFSITE_EDITWHEN;

        /// <summary>
        /// IGNORE_DURING_SYNC and SELECTION_STATE start as null although their columns are NOT
        /// NULL, just like MODIFIED_OFFLINE.
        /// </summary>
        private string _IGNORE_DURING_SYNC;

        private string _EFFECTIVE_SECURITY;

        private string _SELECTION_STATE;

        /// <summary>
        /// Sets nothing. Of the NOT NULL columns, only PRJ_ID and EDITWHEN hold values afterwards
        /// (zero and default(DateTime)); MODIFIED_OFFLINE, IGNORE_DURING_SYNC and SELECTION_STATE
        /// stay null until assigned.
        /// </summary>
        public DORVIZO_PROJECTS()
        {
        }

        /// <summary>
        /// The single key column. Once the object is tracked, a new PRJ_ID is rejected at submit,
        /// as for any key member in LINQ to SQL.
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_PID", DbType = "Float")]
        public System.Nullable<double> PRJ_PID
        {
            get
            {
                return this._PRJ_PID;
            }
            set
            {
                // Nullable<double> comparison: null and 0 differ, so clearing a 0 to null raises
                // both events and records a change.
                if ((this._PRJ_PID != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_PID = value;
                    this.SendPropertyChanged("PRJ_PID");
                }
            }
        }

        /// <summary>
        /// Nullable nChar(1) column; null here writes NULL, distinct from an empty string.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DEFAULT_SECURITY", DbType = "nChar(1)")]
        public string DEFAULT_SECURITY
        {
            get
            {
                return this._DEFAULT_SECURITY;
            }
            set
            {
                if ((this._DEFAULT_SECURITY != value))
                {
                    this.SendPropertyChanging();
                    this._DEFAULT_SECURITY = value;
                    this.SendPropertyChanged("DEFAULT_SECURITY");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IS_SECURED", DbType = "nChar(1)")]
        public string IS_SECURED
        {
            get
            {
                return this._IS_SECURED;
            }
            set
            {
                if ((this._IS_SECURED != value))
                {
                    this.SendPropertyChanging();
                    this._IS_SECURED = value;
                    this.SendPropertyChanged("IS_SECURED");
                }
            }
        }

        /// <summary>
        /// Stored as given, with no trimming; the setter lets through strings longer than the 254
        /// characters the column holds.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_NAME", DbType = "nVarChar(254)")]
        public string PRJ_NAME
        {
            get
            {
                return this._PRJ_NAME;
            }
            set
            {
                if ((this._PRJ_NAME != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_NAME = value;
                    this.SendPropertyChanged("PRJ_NAME");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_OWNER", DbType = "nVarChar(64)")]
        public string PRJ_OWNER
        {
            get
            {
                return this._PRJ_OWNER;
            }
            set
            {
                if ((this._PRJ_OWNER != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_OWNER = value;
                    this.SendPropertyChanged("PRJ_OWNER");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_DESCRIPT", DbType = "nVarChar(254)")]
        public string PRJ_DESCRIPT
        {
            get
            {
                return this._PRJ_DESCRIPT;
            }
            set
            {
                if ((this._PRJ_DESCRIPT != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_DESCRIPT = value;
                    this.SendPropertyChanged("PRJ_DESCRIPT");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_STATE", DbType = "nChar(1)")]
        public string PRJ_STATE
        {
            get
            {
                return this._PRJ_STATE;
            }
            set
            {
                if ((this._PRJ_STATE != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_STATE = value;
                    this.SendPropertyChanged("PRJ_STATE");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_PUBLIC", DbType = "nChar(1)")]
        public string PRJ_PUBLIC
        {
            get
            {
                return this._PRJ_PUBLIC;
            }
            set
            {
                if ((this._PRJ_PUBLIC != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_PUBLIC = value;
                    this.SendPropertyChanged("PRJ_PUBLIC");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJ_LOCATION", DbType = "nVarChar(254)")]
        public string PRJ_LOCATION
        {
            get
            {
                return this._PRJ_LOCATION;
            }
            set
            {
                if ((this._PRJ_LOCATION != value))
                {
                    this.SendPropertyChanging();
                    this._PRJ_LOCATION = value;
                    this.SendPropertyChanged("PRJ_LOCATION");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TYPE", DbType = "Int")]
        public System.Nullable<int> TYPE
        {
            get
            {
                return this._TYPE;
            }
            set
            {
                // Setting null over 5 raises both events; setting null over null raises nothing.
                if ((this._TYPE != value))
                {
                    this.SendPropertyChanging();
                    this._TYPE = value;
                    this.SendPropertyChanged("TYPE");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SUBTYPE", DbType = "nVarChar(64)")]
        public string SUBTYPE
        {
            get
            {
                return this._SUBTYPE;
            }
            set
            {
                if ((this._SUBTYPE != value))
                {
                    this.SendPropertyChanging();
                    this._SUBTYPE = value;
                    this.SendPropertyChanged("SUBTYPE");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_INHERITS_SECURITY", DbType = "nChar(1)")]
        public string INHERITS_SECURITY
        {
            get
            {
                return this._INHERITS_SECURITY;
            }
            set
            {
                if ((this._INHERITS_SECURITY != value))
                {
                    this.SendPropertyChanging();
                    this._INHERITS_SECURITY = value;
                    this.SendPropertyChanged("INHERITS_SECURITY");
                }
            }
        }

        /// <summary>
        /// Here DOCNUM and VERSION are ordinary nullable columns, not key parts as in
        /// DORVIZO_QUICK_RETRIEVE, so a project may leave them null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DOCNUM", DbType = "Float")]
        public System.Nullable<double> DOCNUM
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
        /// Nullable, so a project may carry no version; compare the non-null VERSION key part in
        /// DORVIZO_QUICK_RETRIEVE.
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
                if ((this._VERSION != value))
                {
                    this.SendPropertyChanging();
                    this._VERSION = value;
                    this.SendPropertyChanged("VERSION");
                }
            }
        }

        /// <summary>
        /// CUSTOM1, CUSTOM2 and CUSTOM3 are three alike free-text columns, each nVarChar(254) and
        /// nullable.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CUSTOM1", DbType = "nVarChar(254)")]
        public string CUSTOM1
        {
            get
            {
                return this._CUSTOM1;
            }
            set
            {
                if ((this._CUSTOM1 != value))
                {
                    this.SendPropertyChanging();
                    this._CUSTOM1 = value;
                    this.SendPropertyChanged("CUSTOM1");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CUSTOM2", DbType = "nVarChar(254)")]
        public string CUSTOM2
        {
            get
            {
                return this._CUSTOM2;
            }
            set
            {
                if ((this._CUSTOM2 != value))
                {
                    this.SendPropertyChanging();
                    this._CUSTOM2 = value;
                    this.SendPropertyChanged("CUSTOM2");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CUSTOM3", DbType = "nVarChar(254)")]
        public string CUSTOM3
        {
            get
            {
                return this._CUSTOM3;
            }
            set
            {
                if ((this._CUSTOM3 != value))
                {
                    this.SendPropertyChanging();
                    this._CUSTOM3 = value;
                    this.SendPropertyChanged("CUSTOM3");
                }
            }
        }

        /// <summary>
        /// LEFT_VISIT, RIGHT_VISIT and TREE_ID are independent nullable ints; the class keeps no
        /// relation among them and the setters check no ordering.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LEFT_VISIT", DbType = "Int")]
        public System.Nullable<int> LEFT_VISIT
        {
            get
            {
                return this._LEFT_VISIT;
            }
            set
            {
                if ((this._LEFT_VISIT != value))
                {
                    this.SendPropertyChanging();
                    this._LEFT_VISIT = value;
                    this.SendPropertyChanged("LEFT_VISIT");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RIGHT_VISIT", DbType = "Int")]
        public System.Nullable<int> RIGHT_VISIT
        {
            get
            {
                return this._RIGHT_VISIT;
            }
            set
            {
                if ((this._RIGHT_VISIT != value))
                {
                    this.SendPropertyChanging();
                    this._RIGHT_VISIT = value;
                    this.SendPropertyChanged("RIGHT_VISIT");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TREE_ID", DbType = "Int")]
        public System.Nullable<int> TREE_ID
        {
            get
            {
                return this._TREE_ID;
            }
            set
            {
                if ((this._TREE_ID != value))
                {
                    this.SendPropertyChanging();
                    this._TREE_ID = value;
                    this.SendPropertyChanged("TREE_ID");
                }
            }
        }

        /// <summary>
        /// nVarChar(254); the setter checks no format, so any string is stored.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EMAIL", DbType = "nVarChar(254)")]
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
                    this.SendPropertyChanging();
                    this._EMAIL = value;
                    this.SendPropertyChanged("EMAIL");
                }
            }
        }

        /// <summary>
        /// Nullable int column with no key or association role in this mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DOC_SAVED_SEARCH", DbType = "Int")]
        public System.Nullable<int> DOC_SAVED_SEARCH
        {
            get
            {
                return this._DOC_SAVED_SEARCH;
            }
            set
            {
                if ((this._DOC_SAVED_SEARCH != value))
                {
                    this.SendPropertyChanging();
                    this._DOC_SAVED_SEARCH = value;
                    this.SendPropertyChanged("DOC_SAVED_SEARCH");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LAYOUT_NAME", DbType = "nVarChar(254)")]
        public string LAYOUT_NAME
        {
            get
            {
                return this._LAYOUT_NAME;
            }
            set
            {
                if ((this._LAYOUT_NAME != value))
                {
                    this.SendPropertyChanging();
                    this._LAYOUT_NAME = value;
                    this.SendPropertyChanged("LAYOUT_NAME");
                }
            }
        }

        /// <summary>
        /// Nullable; sorting by this column puts rows with NULL together, apart from numbered ones.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LAYOUT_ORDER", DbType = "Int")]
        public System.Nullable<int> LAYOUT_ORDER
        {
            get
            {
                return this._LAYOUT_ORDER;
            }
            set
            {
                if ((this._LAYOUT_ORDER != value))
                {
                    this.SendPropertyChanging();
                    this._LAYOUT_ORDER = value;
                    this.SendPropertyChanged("LAYOUT_ORDER");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never leaves this column out of the concurrency WHERE clause. nText values
        /// cannot be compared with = in SQL, so a check on this column could not be written; as a
        /// result, concurrent edits to it alone are not detected.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LAYOUT_VIEW", DbType = "nText", UpdateCheck = UpdateCheck.Never)]
        public string LAYOUT_VIEW
        {
            get
            {
                return this._LAYOUT_VIEW;
            }
            set
            {
                // String equality checks the reference and the length first, so reassigning the
                // same instance is cheap, while an equal copy of a long text is compared in full
                // before it is skipped.
                if ((this._LAYOUT_VIEW != value))
                {
                    this.SendPropertyChanging();
                    this._LAYOUT_VIEW = value;
                    this.SendPropertyChanged("LAYOUT_VIEW");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_REFERENCE_DATABASE", DbType = "nVarChar(32)")]
        public string REFERENCE_DATABASE
        {
            get
            {
                return this._REFERENCE_DATABASE;
            }
            set
            {
                if ((this._REFERENCE_DATABASE != value))
                {
                    this.SendPropertyChanging();
                    this._REFERENCE_DATABASE = value;
                    this.SendPropertyChanged("REFERENCE_DATABASE");
                }
            }
        }

        /// <summary>
        /// Double? to match the Float type of PRJ_ID, so a PRJ_ID value can be stored here without
        /// conversion.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_REFERENCE_PRJ_ID", DbType = "Float")]
        public System.Nullable<double> REFERENCE_PRJ_ID
        {
            get
            {
                return this._REFERENCE_PRJ_ID;
            }
            set
            {
                if ((this._REFERENCE_PRJ_ID != value))
                {
                    this.SendPropertyChanging();
                    this._REFERENCE_PRJ_ID = value;
                    this.SendPropertyChanged("REFERENCE_PRJ_ID");
                }
            }
        }

        /// <summary>
        /// Nullable int column, same type as TYPE.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_REFERENCE_TYPE", DbType = "Int")]
        public System.Nullable<int> REFERENCE_TYPE
        {
            get
            {
                return this._REFERENCE_TYPE;
            }
            set
            {
                if ((this._REFERENCE_TYPE != value))
                {
                    this.SendPropertyChanging();
                    this._REFERENCE_TYPE = value;
                    this.SendPropertyChanged("REFERENCE_TYPE");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_REFERENCE_SUBTYPE", DbType = "nVarChar(64)")]
        public string REFERENCE_SUBTYPE
        {
            get
            {
                return this._REFERENCE_SUBTYPE;
            }
            set
            {
                if ((this._REFERENCE_SUBTYPE != value))
                {
                    this.SendPropertyChanging();
                    this._REFERENCE_SUBTYPE = value;
                    this.SendPropertyChanged("REFERENCE_SUBTYPE");
                }
            }
        }

        /// <summary>
        /// IS_EXTERNAL, EXTRNL_AS_NRML, IS_DOC_SVD_SRCH, IS_PRJ_SVD_SRCH and IS_HIDDEN are nullable
        /// one-character columns held as strings.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IS_EXTERNAL", DbType = "nChar(1)")]
        public string IS_EXTERNAL
        {
            get
            {
                return this._IS_EXTERNAL;
            }
            set
            {
                if ((this._IS_EXTERNAL != value))
                {
                    this.SendPropertyChanging();
                    this._IS_EXTERNAL = value;
                    this.SendPropertyChanged("IS_EXTERNAL");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EXTRNL_AS_NRML", DbType = "nChar(1)")]
        public string EXTRNL_AS_NRML
        {
            get
            {
                return this._EXTRNL_AS_NRML;
            }
            set
            {
                if ((this._EXTRNL_AS_NRML != value))
                {
                    this.SendPropertyChanging();
                    this._EXTRNL_AS_NRML = value;
                    this.SendPropertyChanged("EXTRNL_AS_NRML");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IS_DOC_SVD_SRCH", DbType = "nChar(1)")]
        public string IS_DOC_SVD_SRCH
        {
            get
            {
                return this._IS_DOC_SVD_SRCH;
            }
            set
            {
                if ((this._IS_DOC_SVD_SRCH != value))
                {
                    this.SendPropertyChanging();
                    this._IS_DOC_SVD_SRCH = value;
                    this.SendPropertyChanged("IS_DOC_SVD_SRCH");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IS_PRJ_SVD_SRCH", DbType = "nChar(1)")]
        public string IS_PRJ_SVD_SRCH
        {
            get
            {
                return this._IS_PRJ_SVD_SRCH;
            }
            set
            {
                if ((this._IS_PRJ_SVD_SRCH != value))
                {
                    this.SendPropertyChanging();
                    this._IS_PRJ_SVD_SRCH = value;
                    this.SendPropertyChanged("IS_PRJ_SVD_SRCH");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IS_HIDDEN", DbType = "nChar(1)")]
        public string IS_HIDDEN
        {
            get
            {
                return this._IS_HIDDEN;
            }
            set
            {
                if ((this._IS_HIDDEN != value))
                {
                    this.SendPropertyChanging();
                    this._IS_HIDDEN = value;
                    this.SendPropertyChanged("IS_HIDDEN");
                }
            }
        }

        /// <summary>
        /// Part of the concurrency check like all columns but LAYOUT_VIEW; its original value goes
        /// into the WHERE clause on update and delete.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EDITWHEN", DbType = "DateTime NOT NULL")]
        public System.DateTime EDITWHEN
        {
            get
            {
                return this._EDITWHEN;
            }
            set
            {
                // DateTime comparison ignores Kind, so changing only the Kind of EDITWHEN records
                // no change and is never written.
                if ((this._EDITWHEN != value))
                {
                    this.SendPropertyChanging();
                    this._EDITWHEN = value;
                    this.SendPropertyChanged("EDITWHEN");
                }
            }
        }

        /// <summary>
        /// NOT NULL with CanBeNull = false; starts null in a new object, so insert fails unless it
        /// is assigned.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MODIFIED_OFFLINE", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_OFFSITE_EDITWHEN", DbType = "DateTime")]
        public System.Nullable<System.DateTime> OFFSITE_EDITWHEN
        {
            get
            {
                return this._OFFSITE_EDITWHEN;
            }
            set
            {
                if ((this._OFFSITE_EDITWHEN != value))
                {
                    this.SendPropertyChanging();
                    this._OFFSITE_EDITWHEN = value;
                    this.SendPropertyChanged("OFFSITE_EDITWHEN");
                }
            }
        }

        /// <summary>
        /// NOT NULL one-character column; the setter accepts null, and the database constraint is
        /// what rejects it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IGNORE_DURING_SYNC", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
        public string IGNORE_DURING_SYNC
        {
            get
            {
                return this._IGNORE_DURING_SYNC;
            }
            set
            {
                if ((this._IGNORE_DURING_SYNC != value))
                {
                    this.SendPropertyChanging();
                    this._IGNORE_DURING_SYNC = value;
                    this.SendPropertyChanged("IGNORE_DURING_SYNC");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EFFECTIVE_SECURITY", DbType = "nChar(1)")]
        public string EFFECTIVE_SECURITY
        {
            get
            {
                return this._EFFECTIVE_SECURITY;
            }
            set
            {
                if ((this._EFFECTIVE_SECURITY != value))
                {
                    this.SendPropertyChanging();
                    this._EFFECTIVE_SECURITY = value;
                    this.SendPropertyChanged("EFFECTIVE_SECURITY");
                }
            }
        }

        /// <summary>
        /// nVarChar(32) NOT NULL; a longer string passes the setter and only the column type limits
        /// it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SELECTION_STATE", DbType = "nVarChar(32) NOT NULL", CanBeNull = false)]
        public string SELECTION_STATE
        {
            get
            {
                return this._SELECTION_STATE;
            }
            set
            {
                if ((this._SELECTION_STATE != value))
                {
                    this.SendPropertyChanging();
                    this._SELECTION_STATE = value;
                    this.SendPropertyChanged("SELECTION_STATE");
                }
            }
        }

        /// <summary>
        /// Both events stay null until a DataContext or other listener subscribes; the senders
        /// below check for that.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same pattern as in DORVIZO_QUICK_RETRIEVE: the shared empty-name args and no call when
        /// nothing listens.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// New args carry the property name on each call.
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
    /// Maps one rule-event definition, keyed by EVENT_T. DORVIZO_RE_RULE_EVENT has an EVENT_T
    /// column of the same type, but no association is declared between the two tables. Matching
    /// rows must be joined in the query.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_REEVENTDEF")]
    public class DORVIZO_REEVENTDEF : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// This class's own shared empty-name args, reused for every assignment.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Sole key field; 0 in a new instance until assigned.
        /// </summary>
        private int _EVENT_T;

        private string _ENABLE_F;

        private string _DESCRIPTION;

        public DORVIZO_REEVENTDEF()
        {
        }

        /// <summary>
        /// The only key column, Int NOT NULL. A changed value on a tracked object is rejected at
        /// submit, as for every key member in LINQ to SQL.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EVENT_T", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int EVENT_T
        {
            get
            {
                return this._EVENT_T;
            }
            set
            {
                if ((this._EVENT_T != value))
                {
                    this.SendPropertyChanging();
                    this._EVENT_T = value;
                    this.SendPropertyChanged("EVENT_T");
                }
            }
        }

        /// <summary>
        /// NOT NULL one-character column, held as a string that starts null in a new instance.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ENABLE_F", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
        public string ENABLE_F
        {
            get
            {
                return this._ENABLE_F;
            }
            set
            {
                if ((this._ENABLE_F != value))
                {
                    this.SendPropertyChanging();
                    this._ENABLE_F = value;
                    this.SendPropertyChanged("ENABLE_F");
                }
            }
        }

        /// <summary>
        /// NOT NULL and up to 254 characters; null in a new instance, so it must be set before
        /// insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DESCRIPTION", DbType = "nVarChar(254) NOT NULL", CanBeNull = false)]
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
        /// Null until a listener subscribes; raised only through the two senders below.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanging with the shared args, so the change tracker can copy original
        /// values before the field is written.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Carries the changed property's name in fresh args each time.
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
    /// Maps DORVIZO_RE_RULE_EVENT with no column marked IsPrimaryKey, so LINQ to SQL treats it as
    /// read-only: rows can be queried, but insert, update or delete through a DataContext throws.
    /// Nothing prevents two rows with the same RULE_RSID and EVENT_T. It implements neither change
    /// interface, so its setters raise no events.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_RE_RULE_EVENT")]
    public class DORVIZO_RE_RULE_EVENT
    {

        /// <summary>
        /// Both fields start at 0 in a new instance; with no key, that value plays no identity
        /// role.
        /// </summary>
        private int _RULE_RSID;

        private int _EVENT_T;

        public DORVIZO_RE_RULE_EVENT()
        {
        }

        /// <summary>
        /// Int NOT NULL column without IsPrimaryKey.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RULE_RSID", DbType = "Int NOT NULL")]
        public int RULE_RSID
        {
            get
            {
                return this._RULE_RSID;
            }
            set
            {
                // With no events to raise, this guard only skips a write of the same value; the
                // outcome equals a plain assignment.
                if ((this._RULE_RSID != value))
                {
                    this._RULE_RSID = value;
                }
            }
        }

        /// <summary>
        /// Same type and name as DORVIZO_REEVENTDEF.EVENT_T, which lets the two tables be joined on
        /// it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EVENT_T", DbType = "Int NOT NULL")]
        public int EVENT_T
        {
            get
            {
                return this._EVENT_T;
            }
            set
            {
                // Same guard as RULE_RSID: a differing value is written and nothing else happens.
                if ((this._EVENT_T != value))
                {
                    this._EVENT_T = value;
                }
            }
        }
    }
}

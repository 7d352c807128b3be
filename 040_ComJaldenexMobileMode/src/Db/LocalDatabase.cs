#pragma warning disable 1591

namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Data.Linq.Provider;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Row of the tasks table. Task_sid is the only key member. The item and parent columns may
	/// hold NULL, while every other column is declared NOT NULL.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Tasks: INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Held as a string with no length check here; the NVarChar(32) limit applies only in the
		/// database.
		/// </summary>
		private string _Item_db;
		
		/// <summary>
		/// Nullable so that a NULL column reads back as null instead of 0. Null and 0 are different
		/// values for the setter's comparison.
		/// </summary>
		private System.Nullable<int> _Item_id;
		
		private System.Nullable<int> _Item_version;
		
		private System.Nullable<int> _Parent_id;
		
		private string _Parent_db;
		
		private System.Nullable<int> _Parent_version;
		
		/// <summary>
		/// Non-nullable ints start at 0 on a new instance and are written as 0 unless assigned
		/// before insert.
		/// </summary>
		private int _Task_order;
		
		/// <summary>
		/// A new instance holds DateTime.MinValue until assigned, and because the column is NOT
		/// NULL that value is sent as-is.
		/// </summary>
		private System.DateTime _Task_inserted_when;
		
		private System.DateTime _Task_changed_when;
		
		private int _Task_type;
		
		/// <summary>
		/// One-character flag stored as a string. The field starts as null, yet the column is NOT
		/// NULL and CanBeNull is false, so it needs a value before the row is inserted.
		/// </summary>
		private string _In_use;
		
		/// <summary>
		/// Backing field of the key. It is not marked as database-generated, so the caller supplies
		/// its value.
		/// </summary>
		private int _Task_sid;
		
		private int _Retry_count;
		
		private int _Parent_task_sid;
		
		private string _Latest_version_only;
		
		private string _Should_recurse;
		
		private int _Doc_saved_search_id;
		
		private int _Tree_depth;
		
		private int _Group_id;
		
		/// <summary>
		/// Empty constructor: every field keeps its CLR default (null, 0 or DateTime.MinValue)
		/// until set.
		/// </summary>
		public Tasks()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="item_db", Storage="_Item_db", DbType="NVarChar(32)")]
		public string Item_db
		{
			get
			{
				return this._Item_db;
			}
			set
			{
				// String != compares contents, so assigning "ab" over an existing "ab" raises no
				// events and the entity stays unmodified.
				if ((this._Item_db != value))
				{
					// Raised before the field changes, so a listener still sees the old value;
					// reversing the two lines would hand it the new one.
					this.SendPropertyChanging();
					this._Item_db = value;
					this.SendPropertyChanged("Item_db");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="item_id", Storage="_Item_id", DbType="Int")]
		public System.Nullable<int> Item_id
		{
			get
			{
				return this._Item_id;
			}
			set
			{
				// Lifted comparison: null against null counts as equal and skips the events, while
				// null against 0 differs and raises both events.
				if ((this._Item_id != value))
				{
					this.SendPropertyChanging();
					this._Item_id = value;
					this.SendPropertyChanged("Item_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="item_version", Storage="_Item_version", DbType="Int")]
		public System.Nullable<int> Item_version
		{
			get
			{
				return this._Item_version;
			}
			set
			{
				if ((this._Item_version != value))
				{
					this.SendPropertyChanging();
					this._Item_version = value;
					this.SendPropertyChanged("Item_version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="parent_id", Storage="_Parent_id", DbType="Int")]
		public System.Nullable<int> Parent_id
		{
			get
			{
				return this._Parent_id;
			}
			set
			{
				if ((this._Parent_id != value))
				{
					this.SendPropertyChanging();
					this._Parent_id = value;
					this.SendPropertyChanged("Parent_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="parent_db", Storage="_Parent_db", DbType="NVarChar(32)")]
		public string Parent_db
		{
			get
			{
				return this._Parent_db;
			}
			set
			{
				if ((this._Parent_db != value))
				{
					this.SendPropertyChanging();
					this._Parent_db = value;
					this.SendPropertyChanged("Parent_db");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="parent_version", Storage="_Parent_version", DbType="Int")]
		public System.Nullable<int> Parent_version
		{
			get
			{
				return this._Parent_version;
			}
			set
			{
				if ((this._Parent_version != value))
				{
					this.SendPropertyChanging();
					this._Parent_version = value;
					this.SendPropertyChanged("Parent_version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="task_order", Storage="_Task_order", DbType="Int NOT NULL")]
		public int Task_order
		{
			get
			{
				return this._Task_order;
			}
			set
			{
				if ((this._Task_order != value))
				{
					this.SendPropertyChanging();
					this._Task_order = value;
					this.SendPropertyChanged("Task_order");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="task_inserted_when", Storage="_Task_inserted_when", DbType="DateTime NOT NULL")]
		public System.DateTime Task_inserted_when
		{
			get
			{
				return this._Task_inserted_when;
			}
			set
			{
				// DateTime equality compares ticks only, so setting the same instant with a
				// different Kind raises no events.
				if ((this._Task_inserted_when != value))
				{
					this.SendPropertyChanging();
					this._Task_inserted_when = value;
					this.SendPropertyChanged("Task_inserted_when");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="task_changed_when", Storage="_Task_changed_when", DbType="DateTime NOT NULL")]
		public System.DateTime Task_changed_when
		{
			get
			{
				return this._Task_changed_when;
			}
			set
			{
				if ((this._Task_changed_when != value))
				{
					this.SendPropertyChanging();
					this._Task_changed_when = value;
					this.SendPropertyChanged("Task_changed_when");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="task_type", Storage="_Task_type", DbType="Int NOT NULL")]
		public int Task_type
		{
			get
			{
				return this._Task_type;
			}
			set
			{
				if ((this._Task_type != value))
				{
					this.SendPropertyChanging();
					this._Task_type = value;
					this.SendPropertyChanged("Task_type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="in_use", Storage="_In_use", DbType="NChar(1) NOT NULL", CanBeNull=false)]
		public string In_use
		{
			get
			{
				return this._In_use;
			}
			set
			{
				if ((this._In_use != value))
				{
					this.SendPropertyChanging();
					this._In_use = value;
					this.SendPropertyChanged("In_use");
				}
			}
		}
		
		/// <summary>
		/// Sole primary key of the tasks table. LINQ to SQL uses it to identify the tracked object
		/// for updates and deletes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="task_sid", Storage="_Task_sid", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Task_sid
		{
			get
			{
				return this._Task_sid;
			}
			set
			{
				if ((this._Task_sid != value))
				{
					this.SendPropertyChanging();
					this._Task_sid = value;
					this.SendPropertyChanged("Task_sid");
				}
			}
		}
		
		/// <summary>
		/// Plain int with no bounds in the setter; any range rule lives with the callers.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="retry_count", Storage="_Retry_count", DbType="Int NOT NULL")]
		public int Retry_count
		{
			get
			{
				return this._Retry_count;
			}
			set
			{
				if ((this._Retry_count != value))
				{
					this.SendPropertyChanging();
					this._Retry_count = value;
					this.SendPropertyChanged("Retry_count");
				}
			}
		}
		
		/// <summary>
		/// Not nullable, unlike Parent_id, so a row with no parent task still stores a number here,
		/// 0 if never set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="parent_task_sid", Storage="_Parent_task_sid", DbType="Int NOT NULL")]
		public int Parent_task_sid
		{
			get
			{
				return this._Parent_task_sid;
			}
			set
			{
				if ((this._Parent_task_sid != value))
				{
					this.SendPropertyChanging();
					this._Parent_task_sid = value;
					this.SendPropertyChanged("Parent_task_sid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="latest_version_only", Storage="_Latest_version_only", DbType="NChar(1) NOT NULL", CanBeNull=false)]
		public string Latest_version_only
		{
			get
			{
				return this._Latest_version_only;
			}
			set
			{
				if ((this._Latest_version_only != value))
				{
					this.SendPropertyChanging();
					this._Latest_version_only = value;
					this.SendPropertyChanged("Latest_version_only");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="should_recurse", Storage="_Should_recurse", DbType="NChar(1) NOT NULL", CanBeNull=false)]
		public string Should_recurse
		{
			get
			{
				return this._Should_recurse;
			}
			set
			{
				if ((this._Should_recurse != value))
				{
					this.SendPropertyChanging();
					this._Should_recurse = value;
					this.SendPropertyChanged("Should_recurse");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="doc_saved_search_id", Storage="_Doc_saved_search_id", DbType="Int NOT NULL")]
		public int Doc_saved_search_id
		{
			get
			{
				return this._Doc_saved_search_id;
			}
			set
			{
				if ((this._Doc_saved_search_id != value))
				{
					this.SendPropertyChanging();
					this._Doc_saved_search_id = value;
					this.SendPropertyChanged("Doc_saved_search_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="tree_depth", Storage="_Tree_depth", DbType="Int NOT NULL")]
		public int Tree_depth
		{
			get
			{
				return this._Tree_depth;
			}
			set
			{
				if ((this._Tree_depth != value))
				{
					this.SendPropertyChanging();
					this._Tree_depth = value;
					this.SendPropertyChanged("Tree_depth");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="group_id", Storage="_Group_id", DbType="Int NOT NULL")]
		public int Group_id
		{
			get
			{
				return this._Group_id;
			}
			set
			{
				if ((this._Group_id != value))
				{
					this.SendPropertyChanging();
					this._Group_id = value;
					this.SendPropertyChanged("Group_id");
				}
			}
		}
		
		/// <summary>
		/// Raised by SendPropertyChanging from every setter just before a field is replaced.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Passes the shared args with an empty property name, so listeners learn that the object
		/// is about to change but not which property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// Without subscribers the setter only assigns the field.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds fresh args on each call so that each notification carries the property name
		/// passed by the setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Shared by all instances of this class because it holds no per-call data; it is created
		/// once when the class is initialised.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}

	/// <summary>
	/// Per-task-type totals, keyed on Task_type alone, so the table holds at most one row for each
	/// type value. All counters are long and map to BigInt columns.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class TaskTimeStats: INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Key column. It is also the only int column in this class.
		/// </summary>
		private int _Task_type;
		
		/// <summary>
		/// Long, matching BigInt, so the stored total can exceed the int range.
		/// </summary>
		private long _Total_num_seen;
		
		private long _Total_time;
		
		private long _Max_time;
		
		private long _Min_time;
		
		public TaskTimeStats()
		{
		}
		
		/// <summary>
		/// Single-column key, so inserting a second row with the same Task_type clashes in the
		/// database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="task_type", Storage="_Task_type", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Task_type
		{
			get
			{
				return this._Task_type;
			}
			set
			{
				if ((this._Task_type != value))
				{
					this.SendPropertyChanging();
					this._Task_type = value;
					this.SendPropertyChanged("Task_type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="total_num_seen", Storage="_Total_num_seen", DbType="BigInt NOT NULL")]
		public long Total_num_seen
		{
			get
			{
				return this._Total_num_seen;
			}
			set
			{
				if ((this._Total_num_seen != value))
				{
					this.SendPropertyChanging();
					this._Total_num_seen = value;
					this.SendPropertyChanged("Total_num_seen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="total_time", Storage="_Total_time", DbType="BigInt NOT NULL")]
		public long Total_time
		{
			get
			{
				return this._Total_time;
			}
			set
			{
				if ((this._Total_time != value))
				{
					this.SendPropertyChanging();
					this._Total_time = value;
					this.SendPropertyChanged("Total_time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="max_time", Storage="_Max_time", DbType="BigInt NOT NULL")]
		public long Max_time
		{
			get
			{
				return this._Max_time;
			}
			set
			{
				if ((this._Max_time != value))
				{
					this.SendPropertyChanging();
					this._Max_time = value;
					this.SendPropertyChanged("Max_time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="min_time", Storage="_Min_time", DbType="BigInt NOT NULL")]
		public long Min_time
		{
			get
			{
				return this._Min_time;
			}
			set
			{
				if ((this._Min_time != value))
				{
					this.SendPropertyChanging();
					this._Min_time = value;
					this.SendPropertyChanged("Min_time");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Same notification pattern as in Tasks: the shared empty-name args go out before the
		/// change.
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
		
		/// <summary>
		/// Instance separate from the one in Tasks, with the same empty name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}

	/// <summary>
	/// Counts per pair of task types, keyed on parent and child type together. The order of the
	/// pair matters: (1, 2) and (2, 1) are two separate rows.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class TaskTraversalStats: INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _Parent_task_type;
		
		private int _Child_task_type;
		
		/// <summary>
		/// Long and BigInt, while the max and min below are int and Int, so only the total is
		/// widened.
		/// </summary>
		private long _Total_num_seen;
		
		private int _Max_num_seen;
		
		private int _Min_num_seen;
		
		public TaskTraversalStats()
		{
		}
		
		/// <summary>
		/// First half of the composite key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="parent_task_type", Storage="_Parent_task_type", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Parent_task_type
		{
			get
			{
				return this._Parent_task_type;
			}
			set
			{
				if ((this._Parent_task_type != value))
				{
					this.SendPropertyChanging();
					this._Parent_task_type = value;
					this.SendPropertyChanged("Parent_task_type");
				}
			}
		}
		
		/// <summary>
		/// Second half of the composite key. A row is identified only by both values together.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="child_task_type", Storage="_Child_task_type", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Child_task_type
		{
			get
			{
				return this._Child_task_type;
			}
			set
			{
				if ((this._Child_task_type != value))
				{
					this.SendPropertyChanging();
					this._Child_task_type = value;
					this.SendPropertyChanged("Child_task_type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="total_num_seen", Storage="_Total_num_seen", DbType="BigInt NOT NULL")]
		public long Total_num_seen
		{
			get
			{
				return this._Total_num_seen;
			}
			set
			{
				if ((this._Total_num_seen != value))
				{
					this.SendPropertyChanging();
					this._Total_num_seen = value;
					this.SendPropertyChanged("Total_num_seen");
				}
			}
		}
		
		/// <summary>
		/// Int, unlike the long total above, so values are limited to the int range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="max_num_seen", Storage="_Max_num_seen", DbType="Int NOT NULL")]
		public int Max_num_seen
		{
			get
			{
				return this._Max_num_seen;
			}
			set
			{
				if ((this._Max_num_seen != value))
				{
					this.SendPropertyChanging();
					this._Max_num_seen = value;
					this.SendPropertyChanged("Max_num_seen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="min_num_seen", Storage="_Min_num_seen", DbType="Int NOT NULL")]
		public int Min_num_seen
		{
			get
			{
				return this._Min_num_seen;
			}
			set
			{
				if ((this._Min_num_seen != value))
				{
					this.SendPropertyChanging();
					this._Min_num_seen = value;
					this.SendPropertyChanged("Min_num_seen");
				}
			}
		}

		/// <summary>
		/// Each entity class declares its own pair of events; the classes share no base type.
		/// </summary>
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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}

	/// <summary>
	/// Preference row in which every column, including the two ints that work as flags, is marked
	/// as a primary key member. Identity is therefore the whole row, and LINQ to SQL does not allow
	/// changing identity members of a tracked entity, so editing a loaded row's values is refused
	/// on submit.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class UserPreferences: INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _SessionID;
		
		private string _Name;
		
		private string _Caption;
		
		private int _CaptionID;
		
		private int _IsModifiable;
		
		private int _IsVisible;
		
		public UserPreferences()
		{
		}
		
		/// <summary>
		/// No column Name is given, so the column is called SessionID after the property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SessionID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SessionID
		{
			get
			{
				return this._SessionID;
			}
			set
			{
				if ((this._SessionID != value))
				{
					this.SendPropertyChanging();
					this._SessionID = value;
					this.SendPropertyChanged("SessionID");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(32) key part; CanBeNull is false, so the field, which starts as null, has to be
		/// set before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// Longer string key part (NVarChar(254)). Two rows that differ only in caption count as
		/// different keys.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Caption", DbType="NVarChar(254) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string Caption
		{
			get
			{
				return this._Caption;
			}
			set
			{
				if ((this._Caption != value))
				{
					this.SendPropertyChanging();
					this._Caption = value;
					this.SendPropertyChanged("Caption");
				}
			}
		}
		
		/// <summary>
		/// Int key member. It is stored next to Caption, but nothing here keeps the two in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CaptionID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int CaptionID
		{
			get
			{
				return this._CaptionID;
			}
			set
			{
				if ((this._CaptionID != value))
				{
					this.SendPropertyChanging();
					this._CaptionID = value;
					this.SendPropertyChanged("CaptionID");
				}
			}
		}
		
		/// <summary>
		/// Stored as an Int rather than a bool, so the setter accepts any integer.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsModifiable", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int IsModifiable
		{
			get
			{
				return this._IsModifiable;
			}
			set
			{
				if ((this._IsModifiable != value))
				{
					this.SendPropertyChanging();
					this._IsModifiable = value;
					this.SendPropertyChanged("IsModifiable");
				}
			}
		}
		
		/// <summary>
		/// Like IsModifiable, an Int key member with no range check in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsVisible", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int IsVisible
		{
			get
			{
				return this._IsVisible;
			}
			set
			{
				if ((this._IsVisible != value))
				{
					this.SendPropertyChanging();
					this._IsVisible = value;
					this.SendPropertyChanged("IsVisible");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Same empty-name notification as the other entity classes; nothing is raised without
		/// subscribers.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Sends the property name given by the setter, for example "Caption".
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Created once for this class and reused by every instance's SendPropertyChanging.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
#pragma warning restore 1591

/*
 * Maps one row of the DORVIZO_PROJECT_ITEMS table to a plain object that LINQ to SQL can load,
 * track and write back. Each column has a private field and a property, and the property's
 * ColumnAttribute names that field as Storage. When LINQ to SQL loads a row it fills those fields
 * directly, so loading raises no change events; only code that goes through the setters does.
 * Every setter runs the same steps: compare the new value with the field, and only if they differ
 * raise PropertyChanging, write the field, then raise PropertyChanged with the column's name.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.ComponentModel;
using System;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Row of DORVIZO_PROJECT_ITEMS. Its key is SID, PRJ_ID, ITEMTYPE and ITEM_ID taken together,
	/// so two rows may share any three of them. Because the class raises PropertyChanging, LINQ to
	/// SQL copies a row's original values only when a setter really changes something.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_PROJECT_ITEMS")]
	public class DORVIZO_PROJECT_ITEMS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance exists per type and is passed for every property change on every row. A
		/// PropertyChanging handler therefore learns which object is about to change but not which
		/// property; the name arrives only with the later PropertyChanged event.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		private System.Nullable<int> _PARENT_SID;
		
		private double _PRJ_ID;
		
		private string _ITEMTYPE;
		
		private double _ITEM_ID;
		
		private string _ITEM_NAME;
		
		private string _ITEM_DB;
		
		private System.Nullable<int> _LEFT_VISIT;
		
		private System.Nullable<int> _RIGHT_VISIT;
		
		private System.Nullable<int> _TREE_ID;
		
		private System.Nullable<int> _VERSION;
		
		private string _REFERENCE_TYPE;
		
		private string _REFERENCE_TALIAS;
		
		private System.Nullable<System.DateTime> _INSERT_TS;
		
		private string _MODIFIED_OFFLINE;
		
		private System.Nullable<System.DateTime> _OFFSITE_INSERT_TS;
		
		private string _IGNORE_DURING_SYNC;
		
		private string _DELETED_OFFLINE;
		
		/// <summary>
		/// The constructor sets nothing. Reference fields start as null and numeric fields as zero,
		/// even for columns declared NOT NULL, until a setter or the loader fills them.
		/// </summary>
		public DORVIZO_PROJECT_ITEMS()
		{
		}

		/// <summary>
		/// Nothing in this setter blocks a change to this key member or to the other three; the
		/// setter only reports the change.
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
				// Equality guard: assigning the current value returns without raising either
				// event, so setting SID to 7 when it is already 7 does nothing.
				if ((this._SID != value))
				{
					// PropertyChanging must fire before the field is overwritten, so a listener
					// that snapshots the row still sees the old value; swapping these two lines
					// would hand it the new one.
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PARENT_SID", DbType="Int")]
		public System.Nullable<int> PARENT_SID 
		{
			get
			{
				return this._PARENT_SID;
			}
			set
			{
				// Nullable comparison: null against null counts as equal and raises nothing, while
				// null against 5, or 5 against null, counts as a change and raises both events.
				if ((this._PARENT_SID != value))
				{
					this.SendPropertyChanging();
					this._PARENT_SID = value;
					this.SendPropertyChanged("PARENT_SID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PRJ_ID", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double PRJ_ID 
		{
			get
			{
				return this._PRJ_ID;
			}
			set
			{
				// Exact double comparison: 0.0 and -0.0 compare equal, so writing one over the
				// other raises no events, while a value that differs only in its last bit counts
				// as a change.
				if ((this._PRJ_ID != value))
				{
					this.SendPropertyChanging();
					this._PRJ_ID = value;
					this.SendPropertyChanged("PRJ_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ITEMTYPE", DbType="nChar(1) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string ITEMTYPE 
		{
			get
			{
				return this._ITEMTYPE;
			}
			set
			{
				// String != compares contents ordinally, so "A" written over "a" is a change, and
				// so is null written over any string. The setter checks neither length nor null,
				// although the column is one character wide and NOT NULL.
				if ((this._ITEMTYPE != value))
				{
					this.SendPropertyChanging();
					this._ITEMTYPE = value;
					this.SendPropertyChanged("ITEMTYPE");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ITEM_ID", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double ITEM_ID 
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ITEM_NAME", DbType="nVarChar(254)")]
		public string ITEM_NAME 
		{
			get
			{
				return this._ITEM_NAME;
			}
			set
			{
				if ((this._ITEM_NAME != value))
				{
					this.SendPropertyChanging();
					this._ITEM_NAME = value;
					this.SendPropertyChanged("ITEM_NAME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ITEM_DB", DbType="nVarChar(254)")]
		public string ITEM_DB 
		{
			get
			{
				return this._ITEM_DB;
			}
			set
			{
				if ((this._ITEM_DB != value))
				{
					this.SendPropertyChanging();
					this._ITEM_DB = value;
					this.SendPropertyChanged("ITEM_DB");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LEFT_VISIT", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RIGHT_VISIT", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TREE_ID", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_REFERENCE_TYPE", DbType="nChar(1)")]
		public string REFERENCE_TYPE 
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_REFERENCE_TALIAS", DbType="nVarChar(32)")]
		public string REFERENCE_TALIAS 
		{
			get
			{
				return this._REFERENCE_TALIAS;
			}
			set
			{
				if ((this._REFERENCE_TALIAS != value))
				{
					this.SendPropertyChanging();
					this._REFERENCE_TALIAS = value;
					this.SendPropertyChanged("REFERENCE_TALIAS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_INSERT_TS", DbType="DateTime")]
		public System.Nullable<System.DateTime> INSERT_TS 
		{
			get
			{
				return this._INSERT_TS;
			}
			set
			{
				// DateTime equality compares ticks and ignores Kind. Writing a UTC time over a
				// local time with the same ticks therefore raises no event and leaves the old Kind
				// in the field.
				if ((this._INSERT_TS != value))
				{
					this.SendPropertyChanging();
					this._INSERT_TS = value;
					this.SendPropertyChanged("INSERT_TS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MODIFIED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string MODIFIED_OFFLINE 
		{
			get
			{
				return this._MODIFIED_OFFLINE;
			}
			set
			{
				// This flag is written without validation: any string, including null or one
				// longer than the single-character column, is stored and reported.
				if ((this._MODIFIED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OFFSITE_INSERT_TS", DbType="DateTime")]
		public System.Nullable<System.DateTime> OFFSITE_INSERT_TS 
		{
			get
			{
				return this._OFFSITE_INSERT_TS;
			}
			set
			{
				if ((this._OFFSITE_INSERT_TS != value))
				{
					this.SendPropertyChanging();
					this._OFFSITE_INSERT_TS = value;
					this.SendPropertyChanged("OFFSITE_INSERT_TS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IGNORE_DURING_SYNC", DbType="nChar(1) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DELETED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string DELETED_OFFLINE 
		{
			get
			{
				return this._DELETED_OFFLINE;
			}
			set
			{
				if ((this._DELETED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._DELETED_OFFLINE = value;
					this.SendPropertyChanged("DELETED_OFFLINE");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can intercept or extend each notification; every setter calls it
		/// just before the write.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// If no handler is attached, the call is skipped and the setter still writes the
			// field, so a row with no listener changes silently.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new PropertyChangedEventArgs is built for each call, unlike the shared
				// changing args, because it carries the name of the property just written, for
				// example "ITEM_NAME".
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591

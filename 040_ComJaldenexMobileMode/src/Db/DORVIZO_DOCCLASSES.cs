/*
 * Holds one DORVIZO_DOCCLASSES row for a LINQ to SQL DataContext and reports each real edit
 * through two events. Every setter follows the same steps: compare with the stored field, raise
 * PropertyChanging, write the field, then raise PropertyChanged with the property's name. The
 * constructor sets nothing, so all columns start null.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlServerCe;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps one row of DORVIZO_DOCCLASSES. Implementing both change interfaces lets a LINQ to SQL
	/// DataContext learn of edits from these events instead of keeping a snapshot copy of every row
	/// it loads.
	/// </summary>
	[Table(Name = "DORVIZO_DOCCLASSES")]
	public class DORVIZO_DOCCLASSES : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Every PropertyChanging call on every instance reuses this object, so a setter allocates
		/// nothing for it. Its name is empty, so a listener learns only that this object is about
		/// to change, not which column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string _C_ALIAS;
		
		private string _CLASSDESCRIPT;

		private string _INDEXABLE;

		private string _SHADOW;

		private System.Nullable<int> _RETAIN;

		private System.Nullable<int> _FIELDREQUIRED;

		private string _SECNAME;

		private string _SUBCLASS_REQD;
		
		public DORVIZO_DOCCLASSES()
		{
		}
		
		/// <summary>
		/// This is the only key column. It gives the row its identity for the DataContext, and
		/// without a key LINQ to SQL would treat the mapping as read-only.
		/// </summary>
		[Column(Storage = "_C_ALIAS", DbType = "nVarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public string C_ALIAS
		{
			get
			{
				return this._C_ALIAS;
			}
			set
			{
				// The string operator compares contents, so assigning an equal string, or null
				// over null, raises no event.
				if ((this._C_ALIAS != value))
				{
					// Changing is raised before the write so a listener can still read the old
					// value. Changed is raised after the write, so it sees the new one.
					this.SendPropertyChanging();
					this._C_ALIAS = value;
					this.SendPropertyChanged("C_ALIAS");
				}
			}
		}
		
		[Column(Storage = "_CLASSDESCRIPT", DbType = "nVarChar(254)")]
		public string CLASSDESCRIPT
		{
			get
			{
				return this._CLASSDESCRIPT;
			}
			set
			{
				if ((this._CLASSDESCRIPT != value))
				{
					this.SendPropertyChanging();
					this._CLASSDESCRIPT = value;
					this.SendPropertyChanged("CLASSDESCRIPT");
				}
			}
		}
		
		[Column(Storage = "_INDEXABLE", DbType = "nChar(1)")]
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
					this.SendPropertyChanging();
					this._INDEXABLE = value;
					this.SendPropertyChanged("INDEXABLE");
				}
			}
		}
		
		[Column(Storage = "_SHADOW", DbType = "nChar(1)")]
		public string SHADOW
		{
			get
			{
				return this._SHADOW;
			}
			set
			{
				if ((this._SHADOW != value))
				{
					this.SendPropertyChanging();
					this._SHADOW = value;
					this.SendPropertyChanged("SHADOW");
				}
			}
		}
		
		[Column(Storage = "_RETAIN", DbType = "Int")]
		public System.Nullable<int> RETAIN
		{
			get
			{
				return this._RETAIN;
			}
			set
			{
				// This is a lifted int? comparison: null equals null, but null differs from 0, so
				// setting 0 over null raises both events.
				if ((this._RETAIN != value))
				{
					this.SendPropertyChanging();
					this._RETAIN = value;
					this.SendPropertyChanged("RETAIN");
				}
			}
		}
		
		[Column(Storage = "_FIELDREQUIRED", DbType = "Int")]
		public System.Nullable<int> FIELDREQUIRED
		{
			get
			{
				return this._FIELDREQUIRED;
			}
			set
			{
				if ((this._FIELDREQUIRED != value))
				{
					this.SendPropertyChanging();
					this._FIELDREQUIRED = value;
					this.SendPropertyChanged("FIELDREQUIRED");
				}
			}
		}
		
		[Column(Storage = "_SECNAME", DbType = "nVarChar(8)")]
		public string SECNAME
		{
			get
			{
				return this._SECNAME;
			}
			set
			{
				if ((this._SECNAME != value))
				{
					this.SendPropertyChanging();
					this._SECNAME = value;
					this.SendPropertyChanged("SECNAME");
				}
			}
		}
		
		[Column(Storage = "_SUBCLASS_REQD", DbType = "nChar(1)")]
		public string SUBCLASS_REQD
		{
			get
			{
				return this._SUBCLASS_REQD;
			}
			set
			{
				if ((this._SUBCLASS_REQD != value))
				{
					this.SendPropertyChanging();
					this._SUBCLASS_REQD = value;
					this.SendPropertyChanged("SUBCLASS_REQD");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is attached; the setters then only write the field.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike PropertyChanging, this builds a new args object on each call so it can carry the
		/// property's name.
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

/*
 * Maps two database tables to LINQ to SQL entity classes. When the DataContext reads a row, it
 * fills the private field named by each column's Storage setting directly, so loading raises no
 * events. Code that edits an object goes through the public setters instead. In the first class, a
 * setter that receives a different value raises PropertyChanging, stores the value, then raises
 * PropertyChanged with the property name. The second class has no key column and raises no events.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// ARCHV_ID is the only key column, so within one DataContext the identity cache keeps at most
	/// one object per ARCHV_ID value and builds update and delete WHERE clauses from it.
	/// </summary>
	[Table(Name="DORVIZO_ARCHIVETBL")]
	public class DORVIZO_ARCHIVETBL : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance with an empty property name is shared by every PropertyChanging call, so
		/// edits allocate nothing here, but a handler cannot tell from it which property is about
		/// to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private double _ARCHV_ID;
		
		private System.Nullable<System.DateTime> _ARCHIVE_DATE;
		
		private string _ARCHIVE_PATH;
		
		private string _ARCHIVE_COMMENT;
		
		private string _OPERATOR;
		
		private System.Nullable<int> _NUM_OF_DOCS;
		
		private System.Nullable<int> _REST_COUNT;
		
		private string _MEDIA_ID;
		
		private string _MEDIA_LOCATION;

		public DORVIZO_ARCHIVETBL()
		{
		}

		/// <summary>
		/// The key is a double read from a Float column. LINQ to SQL rejects a changed key on an
		/// object it already tracks, so it must be set before the object is inserted or attached.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHV_ID", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double ARCHV_ID
		{
			get
			{
				return this._ARCHV_ID;
			}
			set
			{
				if ((this._ARCHV_ID != value))
				{
					// The changing event has to come before the field write so a listening
					// DataContext can copy the object's original values while they are still
					// intact.
					this.SendPropertyChanging();
					this._ARCHV_ID = value;
					this.SendPropertyChanged("ARCHV_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHIVE_DATE", DbType="DateTime")]
		public System.Nullable<System.DateTime> ARCHIVE_DATE
		{
			get
			{
				return this._ARCHIVE_DATE;
			}
			set
			{
				if ((this._ARCHIVE_DATE != value))
				{
					this.SendPropertyChanging();
					this._ARCHIVE_DATE = value;
					this.SendPropertyChanged("ARCHIVE_DATE");
				}
			}
		}
		
		/// <summary>
		/// The setter does not enforce the 254-character limit; a longer string is accepted here
		/// and meets the limit only when written to the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHIVE_PATH", DbType="nVarChar(254)")]
		public string ARCHIVE_PATH
		{
			get
			{
				return this._ARCHIVE_PATH;
			}
			set
			{
				if ((this._ARCHIVE_PATH != value))
				{
					this.SendPropertyChanging();
					this._ARCHIVE_PATH = value;
					this.SendPropertyChanged("ARCHIVE_PATH");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHIVE_COMMENT", DbType="nVarChar(254)")]
		public string ARCHIVE_COMMENT
		{
			get
			{
				return this._ARCHIVE_COMMENT;
			}
			set
			{
				if ((this._ARCHIVE_COMMENT != value))
				{
					this.SendPropertyChanging();
					this._ARCHIVE_COMMENT = value;
					this.SendPropertyChanged("ARCHIVE_COMMENT");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OPERATOR", DbType="nVarChar(64)")]
		public string OPERATOR
		{
			get
			{
				return this._OPERATOR;
			}
			set
			{
				if ((this._OPERATOR != value))
				{
					this.SendPropertyChanging();
					this._OPERATOR = value;
					this.SendPropertyChanged("OPERATOR");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NUM_OF_DOCS", DbType="Int")]
		public System.Nullable<int> NUM_OF_DOCS
		{
			get
			{
				return this._NUM_OF_DOCS;
			}
			set
			{
				if ((this._NUM_OF_DOCS != value))
				{
					this.SendPropertyChanging();
					this._NUM_OF_DOCS = value;
					this.SendPropertyChanged("NUM_OF_DOCS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_REST_COUNT", DbType="Int")]
		public System.Nullable<int> REST_COUNT
		{
			get
			{
				return this._REST_COUNT;
			}
			set
			{
				if ((this._REST_COUNT != value))
				{
					this.SendPropertyChanging();
					this._REST_COUNT = value;
					this.SendPropertyChanged("REST_COUNT");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MEDIA_ID", DbType="nVarChar(32)")]
		public string MEDIA_ID
		{
			get
			{
				return this._MEDIA_ID;
			}
			set
			{
				if ((this._MEDIA_ID != value))
				{
					this.SendPropertyChanging();
					this._MEDIA_ID = value;
					this.SendPropertyChanged("MEDIA_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MEDIA_LOCATION", DbType="nVarChar(254)")]
		public string MEDIA_LOCATION
		{
			get
			{
				return this._MEDIA_LOCATION;
			}
			set
			{
				if ((this._MEDIA_LOCATION != value))
				{
					this.SendPropertyChanging();
					this._MEDIA_LOCATION = value;
					this.SendPropertyChanged("MEDIA_LOCATION");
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

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

    /// <summary>
    /// There is no primary key column, so LINQ to SQL can query this table through the class but
    /// refuses to insert, update or delete its rows on SubmitChanges.
    /// </summary>
    [Table(Name="DORVIZO_ARCHIVNUMDB")]
	public class DORVIZO_ARCHIVNUMDB
	{
		
		private System.Nullable<double> _ARCHIVNUM;

		public DORVIZO_ARCHIVNUMDB()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHIVNUM", DbType="Float")]
		public System.Nullable<double> ARCHIVNUM
		{
			get
			{
				return this._ARCHIVNUM;
			}
			set
			{
				// The comparison only skips a redundant write; no event is raised either way.
				if ((this._ARCHIVNUM != value))
				{
					this._ARCHIVNUM = value;
				}
			}
		}
	}

}

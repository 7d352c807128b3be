/*
 * Maps rows of DORVIZO_CHECKOUT, keyed by DOCNUM and VERSION together, to a LINQ to SQL entity
 * that reports edits through PropertyChanging and PropertyChanged. Each setter compares the new
 * value with the stored one. Only when they differ does it raise the changing event, write the
 * field and raise the changed event with its own name. The DataContext reads rows straight into
 * the private fields named by Storage, so loading raises no events.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	
	/// <summary>
	/// The DataContext identifies an object by DOCNUM and VERSION together, so one DOCNUM may
	/// appear in several rows as long as their VERSION values differ.
	/// </summary>
	[Table(Name="DORVIZO_CHECKOUT")]
	public class DORVIZO_CHECKOUT : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances and all properties; its empty name tells a listener that the
		/// object is about to change, not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private double _DOCNUM;
		
		private int _VERSION;
		
		/// <summary>
		/// The three DateTime columns are nullable. A row with no date reads as null, and the
		/// setter counts a change between null and any date as a real change.
		/// </summary>
		private System.Nullable<System.DateTime> _CHECKOUTWHEN;
		
		private System.Nullable<System.DateTime> _DUEWHEN;
		
		private string _CHECKOUT_DIR;
		
		private string _PORTABLE;
		
		private string _COMMENTS;
		
		private string _APPNAME;
		
		private string _LOCATION;
		
		private string _MODIFIED_OFFLINE;
		
		private System.Nullable<System.DateTime> _OFFSITE_CHECKOUTWHEN;
		
		private string _IGNORE_DURING_SYNC;

		public DORVIZO_CHECKOUT()
		{
		}

		/// <summary>
		/// DOCNUM is a double read from a Float column. LINQ to SQL rejects changes to it or to
		/// VERSION on an object it already tracks, so both must be set before insert or attach.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHECKOUTWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> CHECKOUTWHEN
		{
			get
			{
				return this._CHECKOUTWHEN;
			}
			set
			{
				if ((this._CHECKOUTWHEN != value))
				{
					this.SendPropertyChanging();
					this._CHECKOUTWHEN = value;
					this.SendPropertyChanged("CHECKOUTWHEN");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DUEWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> DUEWHEN
		{
			get
			{
				return this._DUEWHEN;
			}
			set
			{
				if ((this._DUEWHEN != value))
				{
					this.SendPropertyChanging();
					this._DUEWHEN = value;
					this.SendPropertyChanged("DUEWHEN");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHECKOUT_DIR", DbType="nVarChar(254)")]
		public string CHECKOUT_DIR
		{
			get
			{
				return this._CHECKOUT_DIR;
			}
			set
			{
				if ((this._CHECKOUT_DIR != value))
				{
					this.SendPropertyChanging();
					this._CHECKOUT_DIR = value;
					this.SendPropertyChanged("CHECKOUT_DIR");
				}
			}
		}
		
		/// <summary>
		/// PORTABLE, MODIFIED_OFFLINE and IGNORE_DURING_SYNC are one-character nChar columns held
		/// as strings; the setters accept any string and leave its meaning to callers.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PORTABLE", DbType="nChar(1)")]
		public string PORTABLE
		{
			get
			{
				return this._PORTABLE;
			}
			set
			{
				if ((this._PORTABLE != value))
				{
					this.SendPropertyChanging();
					this._PORTABLE = value;
					this.SendPropertyChanged("PORTABLE");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never drops COMMENTS from the optimistic concurrency check, because an nText
		/// column cannot take part in the equality test that check adds to the update's WHERE
		/// clause. All other columns keep the default check, so an update fails with a change
		/// conflict if any of them changed in the database after loading.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_COMMENTS", DbType="nText", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_APPNAME", DbType="nVarChar(32)")]
		public string APPNAME
		{
			get
			{
				return this._APPNAME;
			}
			set
			{
				if ((this._APPNAME != value))
				{
					this.SendPropertyChanging();
					this._APPNAME = value;
					this.SendPropertyChanged("APPNAME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LOCATION", DbType="nVarChar(32)")]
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
		/// CanBeNull=false marks the column as required, yet a new object starts with null here and
		/// the setter accepts null, so a value must be assigned before inserting;
		/// IGNORE_DURING_SYNC has the same rule.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OFFSITE_CHECKOUTWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> OFFSITE_CHECKOUTWHEN
		{
			get
			{
				return this._OFFSITE_CHECKOUTWHEN;
			}
			set
			{
				if ((this._OFFSITE_CHECKOUTWHEN != value))
				{
					this.SendPropertyChanging();
					this._OFFSITE_CHECKOUTWHEN = value;
					this.SendPropertyChanged("OFFSITE_CHECKOUTWHEN");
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

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// With no listener the call does nothing; with the DataContext listening, it lets original
		/// values be captured before the first field write.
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
}

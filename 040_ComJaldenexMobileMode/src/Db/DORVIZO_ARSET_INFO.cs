/*
 * Maps rows of DORVIZO_ARSET_INFO, keyed by three columns together, to a change-notifying LINQ to
 * SQL entity. Its setters do nothing when the value is unchanged; otherwise they raise
 * PropertyChanging, store the value and raise PropertyChanged.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	
	/// <summary>
	/// ARCHV_ID, DOCNUM and VERSION together form the primary key, so the DataContext identifies an
	/// object by all three, and two rows may share any one or two of those values.
	/// </summary>
	[Table(Name="DORVIZO_ARSET_INFO")]
	public class DORVIZO_ARSET_INFO : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private double _ARCHV_ID;
		
		private double _DOCNUM;
		
		private int _VERSION;
		
		private string _RESTORED;
		
		private System.Nullable<System.DateTime> _RESTORE_DATE;

		public DORVIZO_ARSET_INFO()
		{
		}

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
					this.SendPropertyChanging();
					this._ARCHV_ID = value;
					this.SendPropertyChanged("ARCHV_ID");
				}
			}
		}
		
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
		/// VERSION completes the composite key. Like the other two key setters, it should be set
		/// before the object is tracked, because LINQ to SQL rejects key changes on tracked
		/// objects.
		/// </summary>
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
		
		/// <summary>
		/// A one-character column that may be null; the setter stores any string as given and does
		/// not interpret it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RESTORED", DbType="nChar(1)")]
		public string RESTORED
		{
			get
			{
				return this._RESTORED;
			}
			set
			{
				if ((this._RESTORED != value))
				{
					this.SendPropertyChanging();
					this._RESTORED = value;
					this.SendPropertyChanged("RESTORED");
				}
			}
		}
		
		/// <summary>
		/// RESTORE_DATE is set independently of RESTORED; nothing here keeps the two consistent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RESTORE_DATE", DbType="DateTime")]
		public System.Nullable<System.DateTime> RESTORE_DATE
		{
			get
			{
				return this._RESTORE_DATE;
			}
			set
			{
				if ((this._RESTORE_DATE != value))
				{
					this.SendPropertyChanging();
					this._RESTORE_DATE = value;
					this.SendPropertyChanged("RESTORE_DATE");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sends the shared empty-name args, so listeners learn only that some property of this
		/// object is about to change.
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

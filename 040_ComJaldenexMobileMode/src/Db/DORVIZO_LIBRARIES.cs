/*
 * Holds one row of DORVIZO_LIBRARIES for LINQ to SQL. Both setters skip equal values; otherwise
 * they raise a nameless changing notice, write the field, and raise a changed notice naming the
 * property.
 */
using System;
using System.Data;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_LIBRARIES, which is keyed by library name rather than by a number.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_LIBRARIES")]
	public class DORVIZO_LIBRARIES : INotifyPropertyChanging, INotifyPropertyChanged
	{		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _LIBRARYNAME;
		
		private string _DESCRIPTION;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public DORVIZO_LIBRARIES()
		{
		}
		/// <summary>
		/// Text primary key of at most 32 characters. The setter compares ordinally, so "Main" and
		/// "MAIN" count as different values here even if the database collation treats them as the
		/// same key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LIBRARYNAME", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string LIBRARYNAME
		{
			get
			{
				return this._LIBRARYNAME;
			}
			set
			{
				if ((this._LIBRARYNAME != value))
				{
					this.SendPropertyChanging();
					this._LIBRARYNAME = value;
					this.SendPropertyChanged("LIBRARYNAME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DESCRIPTION", DbType="nVarChar(254)")]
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
		/// Virtual, so a subclass can replace what both setters report before a write.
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

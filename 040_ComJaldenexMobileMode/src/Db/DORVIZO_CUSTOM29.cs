/*
 * Maps rows of DORVIZO_CUSTOM29 to change-notifying objects for LINQ to SQL. Setters raise
 * PropertyChanging, assign, then raise PropertyChanged, and skip all three when the value is
 * unchanged. Row loading fills the Storage fields directly and bypasses the setters.
 */
namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Row of DORVIZO_CUSTOM29, keyed on CUSTOM_ALIAS alone, with an extra SECNAME column.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_CUSTOM29")]
	public class DORVIZO_CUSTOM29 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single static event-args object with an empty property name, reused for every
		/// PropertyChanging raise from any instance.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _CUSTOM_ALIAS;
		
		private string _C_DESCRIPT;
		
		private string _ENABLED;
		
		private string _SECNAME;
		
		public DORVIZO_CUSTOM29()
		{
		}
		
		/// <summary>
		/// CanBeNull=false marks the key as required in the mapping, yet the setter itself accepts
		/// null; it only compares and stores.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CUSTOM_ALIAS", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string CUSTOM_ALIAS
		{
			get
			{
				return this._CUSTOM_ALIAS;
			}
			set
			{
				if ((this._CUSTOM_ALIAS != value))
				{
					this.SendPropertyChanging();
					this._CUSTOM_ALIAS = value;
					this.SendPropertyChanged("CUSTOM_ALIAS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C_DESCRIPT", DbType="nVarChar(254)")]
		public string C_DESCRIPT
		{
			get
			{
				return this._C_DESCRIPT;
			}
			set
			{
				if ((this._C_DESCRIPT != value))
				{
					this.SendPropertyChanging();
					this._C_DESCRIPT = value;
					this.SendPropertyChanged("C_DESCRIPT");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ENABLED", DbType="nChar(1)")]
		public string ENABLED
		{
			get
			{
				return this._ENABLED;
			}
			set
			{
				if ((this._ENABLED != value))
				{
					this.SendPropertyChanging();
					this._ENABLED = value;
					this.SendPropertyChanged("ENABLED");
				}
			}
		}
		
		/// <summary>
		/// Nullable column declared eight characters wide; the setter does no length check on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SECNAME", DbType="nVarChar(8)")]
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The null check lets a setter run when nobody has subscribed, as with a row created in
		/// code and never attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this builds a fresh args object carrying the property name on
		/// each call.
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

/*
 * Maps DORVIZO_CUSTOM7 rows to objects for LINQ to SQL. Its setters store a value only when it
 * differs from the current one, and they wrap that store in PropertyChanging and PropertyChanged.
 * LINQ to SQL's loader writes the backing fields named as Storage directly, bypassing those
 * events.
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
	/// Row of DORVIZO_CUSTOM7. CUSTOM_ALIAS is the whole key.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_CUSTOM7")]
	public class DORVIZO_CUSTOM7 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Static and shared, this args object gives PropertyChanging an empty property name every
		/// time.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _CUSTOM_ALIAS;
		
		private string _C_DESCRIPT;
		
		private string _ENABLED;
		
		public DORVIZO_CUSTOM7()
		{
		}
		
		/// <summary>
		/// Key member; reassigning it on an attached object changes the identity LINQ to SQL
		/// tracks, which it refuses at SubmitChanges.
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
				// Example: the field holds null and "A" is assigned; null != "A" is true, so both
				// events fire around the store.
				if ((this._ENABLED != value))
				{
					this.SendPropertyChanging();
					this._ENABLED = value;
					this.SendPropertyChanged("ENABLED");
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
		/// Raised after the store, with the name of the property that changed.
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

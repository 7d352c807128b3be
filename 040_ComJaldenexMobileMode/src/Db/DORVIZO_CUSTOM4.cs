/*
 * Maps rows of DORVIZO_CUSTOM4 to objects that LINQ to SQL reads and change-tracks. A setter does
 * nothing for an equal value. Otherwise it raises PropertyChanging, writes the field and raises
 * PropertyChanged with the property's name. Row loading fills the Storage fields and skips that
 * path.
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
	/// Row of DORVIZO_CUSTOM4, keyed on CUSTOM_ALIAS only.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_CUSTOM4")]
	public class DORVIZO_CUSTOM4 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared empty-named args for PropertyChanging; listeners learn that the object is
		/// changing but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _CUSTOM_ALIAS;
		
		private string _C_DESCRIPT;
		
		private string _ENABLED;
		
		public DORVIZO_CUSTOM4()
		{
		}
		
		/// <summary>
		/// Identity member: within one DataContext, rows with the same alias map to the same
		/// object, and changing it on a tracked row fails at submit.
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
				// Compares by string value; null against any non-null string counts as a change.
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}

/*
 * Maps rows of DORVIZO_CUSTOM3 to objects that LINQ to SQL can query and change-track. Each setter
 * does nothing for an equal value. Otherwise it announces the coming change, stores the value and
 * then announces the change again by name, in that order.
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
	/// Row of DORVIZO_CUSTOM3: a flat list keyed on CUSTOM_ALIAS alone, with no parent column.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_CUSTOM3")]
	public class DORVIZO_CUSTOM3 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Reused for every PropertyChanging notification, so that event never carries a property
		/// name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _CUSTOM_ALIAS;
		
		private string _C_DESCRIPT;
		
		private string _ENABLED;
		
		public DORVIZO_CUSTOM3()
		{
		}
		
		/// <summary>
		/// Sole key member; LINQ to SQL keys its identity cache on it, so two rows with the same
		/// alias resolve to one object within a DataContext.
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
		
		/// <summary>
		/// Fixed one-character, nullable column; the setter stores any string without checking its
		/// length or content.
		/// </summary>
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can change how notification happens; every setter routes through
		/// it.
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

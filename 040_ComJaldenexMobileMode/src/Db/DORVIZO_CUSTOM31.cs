/*
 * Maps rows of DORVIZO_CUSTOM31, whose identity spans three alias columns, to objects that LINQ to
 * SQL can query and track. Every setter follows one sequence: it compares the new value with the
 * backing field and, on a difference, raises PropertyChanging, stores the value, then raises
 * PropertyChanged with the property name. LINQ to SQL fills the fields named as Storage directly
 * when it reads rows, so only assignments made afterwards produce notifications.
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
	/// Row of DORVIZO_CUSTOM31 with a three-part key: CUSTOM_ALIAS, CPARENT_ALIAS and
	/// CGRANDPARENT_ALIAS. For example, alias "A" under parent "P1" and grandparent "G1" is a
	/// different row from "A" under "P1" and "G2".
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_CUSTOM31")]
	public class DORVIZO_CUSTOM31 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One static args object with an empty name is handed to every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _CUSTOM_ALIAS;
		
		private string _CPARENT_ALIAS;
		
		private string _CGRANDPARENT_ALIAS;
		
		private string _C_DESCRIPT;
		
		private string _ENABLED;
		
		public DORVIZO_CUSTOM31()
		{
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CPARENT_ALIAS", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string CPARENT_ALIAS
		{
			get
			{
				return this._CPARENT_ALIAS;
			}
			set
			{
				if ((this._CPARENT_ALIAS != value))
				{
					this.SendPropertyChanging();
					this._CPARENT_ALIAS = value;
					this.SendPropertyChanged("CPARENT_ALIAS");
				}
			}
		}
		
		/// <summary>
		/// Third key member; a row's identity needs the full triple, and a change to any part after
		/// attaching is rejected on submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CGRANDPARENT_ALIAS", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string CGRANDPARENT_ALIAS
		{
			get
			{
				return this._CGRANDPARENT_ALIAS;
			}
			set
			{
				// Each key setter checks and notifies on its own, so changing both parent and
				// grandparent fires two separate event pairs.
				if ((this._CGRANDPARENT_ALIAS != value))
				{
					this.SendPropertyChanging();
					this._CGRANDPARENT_ALIAS = value;
					this.SendPropertyChanged("CGRANDPARENT_ALIAS");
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Checks for subscribers first, because an object built with new and not attached has
		/// none.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new PropertyChangedEventArgs is made on each call to carry the specific property name.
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

/*
 * Maps rows of the DORVIZO_APPS table to objects for LINQ to SQL, with APPNAME and T_ALIAS
 * together forming the composite primary key. Every property setter follows one pattern: compare
 * the new value with the stored one, and only when they differ raise PropertyChanging, store the
 * value, then raise PropertyChanged. A DataContext that has attached the object uses these two
 * events to record original values and mark the row as modified for the next SubmitChanges.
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
	/// One instance stands for one row of DORVIZO_APPS. Implementing INotifyPropertyChanging lets
	/// the change tracker copy a row's original values only when a property is about to change,
	/// instead of keeping a copy of every loaded row.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_APPS")]
	public class DORVIZO_APPS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is reused for every PropertyChanging raise, so setting a property
		/// allocates nothing for this event; it carries no property name, so a listener cannot tell
		/// from it which column is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _APPNAME;
		private string _T_ALIAS;
		private string _PRIMARYAPP;
		private string _PATH;
		private string _DDE;
		private string _ODMA;
		private string _DDEAPPNAME;
		private string _DDETOPIC;
		private string _DDEOPEN;
		private string _DDEOPENREAD;
		private string _DDEPRINT1;
		private string _DDEPRINT2;
		
		public DORVIZO_APPS()
		{
		}

		/// <summary>
		/// Storage names the backing field, so LINQ to SQL writes _APPNAME directly when it builds
		/// an object from a query result and loading a row raises no events; CanBeNull=false and
		/// IsPrimaryKey make this half of the two-column key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_APPNAME", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string APPNAME
		{
			get
			{
				return this._APPNAME;
			}
			set
			{
				// String inequality compares contents, so assigning "X" over an existing "X"
				// raises nothing and leaves the row unmodified in the change tracker.
				if ((this._APPNAME != value))
				{
					// PropertyChanging must fire while the field still holds the old value,
					// because that is when the tracker copies the original; raising it after the
					// assignment would record the new value as the original and the change would
					// not be detected.
					this.SendPropertyChanging();
					this._APPNAME = value;
					this.SendPropertyChanged("APPNAME");
				}
			}
		}
		
		/// <summary>
		/// Second half of the composite key; LINQ to SQL does not let identity members of an object
		/// it already tracks be changed, so this is normally set only before the object is attached
		/// or inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_T_ALIAS", DbType="nVarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string T_ALIAS
		{
			get
			{
				return this._T_ALIAS;
			}
			set
			{
				if ((this._T_ALIAS != value))
				{
					this.SendPropertyChanging();
					this._T_ALIAS = value;
					this.SendPropertyChanged("T_ALIAS");
				}
			}
		}
		
		/// <summary>
		/// Mapped to a string although the column holds one character; the setter checks no length,
		/// so the database enforces the size when the row is written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PRIMARYAPP", DbType="nChar(1)")]
		public string PRIMARYAPP
		{
			get
			{
				return this._PRIMARYAPP;
			}
			set
			{
				if ((this._PRIMARYAPP != value))
				{
					this.SendPropertyChanging();
					this._PRIMARYAPP = value;
					this.SendPropertyChanged("PRIMARYAPP");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PATH", DbType="nVarChar(254)")]
		public string PATH
		{
			get
			{
				return this._PATH;
			}
			set
			{
				if ((this._PATH != value))
				{
					this.SendPropertyChanging();
					this._PATH = value;
					this.SendPropertyChanged("PATH");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDE", DbType="nChar(1)")]
		public string DDE
		{
			get
			{
				return this._DDE;
			}
			set
			{
				if ((this._DDE != value))
				{
					this.SendPropertyChanging();
					this._DDE = value;
					this.SendPropertyChanged("DDE");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ODMA", DbType="nChar(1)")]
		public string ODMA
		{
			get
			{
				return this._ODMA;
			}
			set
			{
				if ((this._ODMA != value))
				{
					this.SendPropertyChanging();
					this._ODMA = value;
					this.SendPropertyChanged("ODMA");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDEAPPNAME", DbType="nVarChar(32)")]
		public string DDEAPPNAME
		{
			get
			{
				return this._DDEAPPNAME;
			}
			set
			{
				if ((this._DDEAPPNAME != value))
				{
					this.SendPropertyChanging();
					this._DDEAPPNAME = value;
					this.SendPropertyChanged("DDEAPPNAME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDETOPIC", DbType="nVarChar(32)")]
		public string DDETOPIC
		{
			get
			{
				return this._DDETOPIC;
			}
			set
			{
				if ((this._DDETOPIC != value))
				{
					this.SendPropertyChanging();
					this._DDETOPIC = value;
					this.SendPropertyChanged("DDETOPIC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDEOPEN", DbType="nVarChar(254)")]
		public string DDEOPEN
		{
			get
			{
				return this._DDEOPEN;
			}
			set
			{
				if ((this._DDEOPEN != value))
				{
					this.SendPropertyChanging();
					this._DDEOPEN = value;
					this.SendPropertyChanged("DDEOPEN");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDEOPENREAD", DbType="nVarChar(254)")]
		public string DDEOPENREAD
		{
			get
			{
				return this._DDEOPENREAD;
			}
			set
			{
				if ((this._DDEOPENREAD != value))
				{
					this.SendPropertyChanging();
					this._DDEOPENREAD = value;
					this.SendPropertyChanged("DDEOPENREAD");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDEPRINT1", DbType="nVarChar(254)")]
		public string DDEPRINT1
		{
			get
			{
				return this._DDEPRINT1;
			}
			set
			{
				if ((this._DDEPRINT1 != value))
				{
					this.SendPropertyChanging();
					this._DDEPRINT1 = value;
					this.SendPropertyChanged("DDEPRINT1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DDEPRINT2", DbType="nVarChar(254)")]
		public string DDEPRINT2
		{
			get
			{
				return this._DDEPRINT2;
			}
			set
			{
				if ((this._DDEPRINT2 != value))
				{
					this.SendPropertyChanging();
					this._DDEPRINT2 = value;
					this.SendPropertyChanged("DDEPRINT2");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The null check means an object created with new and not yet attached to a context, which
		/// has no listeners, can be filled without raising anything; virtual lets a subclass add
		/// its own handling.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this creates new arguments on each call so that listeners
		/// receive the name of the property that changed.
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
#pragma warning restore 1591

/*
 * Holds one row of DORVIZO_GROUPS for LINQ to SQL. The attributes bind each property to its
 * column, and Storage binds it to its backing field. Each setter ignores a value equal to the
 * stored one. Otherwise it calls SendPropertyChanging, writes the field, then calls
 * SendPropertyChanged with the property's name. Because of that order, changing listeners still
 * see the old value and changed listeners see the new one.
 */
using System;
using System.Data;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_GROUPS. Each actual change raises one notice before the write and one after it,
	/// as in the other tables here.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_GROUPS")]
	public class DORVIZO_GROUPS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One instance is shared by every row and every property, so a changing notice never says
		/// which property is about to change; only the changed notice carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _GROUPID;
		
		private string _FULLNAME;
		
		private string _ENABLED;
		
		private System.Nullable<int> _GROUPNUM;
		
		private string _GROUP_DOMAIN;
		
		private System.Nullable<int> _GROUP_NOS;
		
		private string _SYNC_ID;
		
		private string _DIST_NAME;

        private System.Nullable<System.DateTime> _LAST_SYNC_TS;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public DORVIZO_GROUPS()
		{
		}

		/// <summary>
		/// Primary key, with CanBeNull=false matching NOT NULL. Because Storage names the field,
		/// the mapper can fill _GROUPID directly when loading a row, which skips this setter and
		/// raises no notice.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GROUPID", DbType="nVarChar(254) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string GROUPID
		{
			get
			{
				return this._GROUPID;
			}
			set
			{
				// String inequality here is ordinal and case-sensitive: setting "abc" over "abc"
				// raises nothing, while "abc" to "ABC" raises both notices.
				if ((this._GROUPID != value))
				{
					this.SendPropertyChanging();
					this._GROUPID = value;
					this.SendPropertyChanged("GROUPID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FULLNAME", DbType="nVarChar(254)")]
		public string FULLNAME
		{
			get
			{
				return this._FULLNAME;
			}
			set
			{
				if ((this._FULLNAME != value))
				{
					this.SendPropertyChanging();
					this._FULLNAME = value;
					this.SendPropertyChanged("FULLNAME");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GROUPNUM", DbType="Int")]
		public System.Nullable<int> GROUPNUM
		{
			get
			{
				return this._GROUPNUM;
			}
			set
			{
				// This is a lifted comparison on nullable ints: null to null and 5 to 5 are equal
				// and raise nothing, but null to 0 or 5 to null counts as a change.
				if ((this._GROUPNUM != value))
				{
					this.SendPropertyChanging();
					this._GROUPNUM = value;
					this.SendPropertyChanged("GROUPNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GROUP_DOMAIN", DbType="nVarChar(254)")]
		public string GROUP_DOMAIN
		{
			get
			{
				return this._GROUP_DOMAIN;
			}
			set
			{
				if ((this._GROUP_DOMAIN != value))
				{
					this.SendPropertyChanging();
					this._GROUP_DOMAIN = value;
					this.SendPropertyChanged("GROUP_DOMAIN");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GROUP_NOS", DbType="Int")]
		public System.Nullable<int> GROUP_NOS
		{
			get
			{
				return this._GROUP_NOS;
			}
			set
			{
				if ((this._GROUP_NOS != value))
				{
					this.SendPropertyChanging();
					this._GROUP_NOS = value;
					this.SendPropertyChanged("GROUP_NOS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SYNC_ID", DbType="nVarChar(254)")]
		public string SYNC_ID
		{
			get
			{
				return this._SYNC_ID;
			}
			set
			{
				if ((this._SYNC_ID != value))
				{
					this.SendPropertyChanging();
					this._SYNC_ID = value;
					this.SendPropertyChanged("SYNC_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DIST_NAME", DbType="nVarChar(254)")]
		public string DIST_NAME
		{
			get
			{
				return this._DIST_NAME;
			}
			set
			{
				if ((this._DIST_NAME != value))
				{
					this.SendPropertyChanging();
					this._DIST_NAME = value;
					this.SendPropertyChanged("DIST_NAME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LAST_SYNC_TS", DbType="DateTime")]
		public System.Nullable<System.DateTime> LAST_SYNC_TS
		{
			get
			{
				return this._LAST_SYNC_TS;
			}
			set
			{
				// DateTime equality compares ticks only, so a value that differs from the stored
				// one only in its Kind is treated as unchanged and is not written.
				if ((this._LAST_SYNC_TS != value))
				{
					this.SendPropertyChanging();
					this._LAST_SYNC_TS = value;
					this.SendPropertyChanged("LAST_SYNC_TS");
				}
			}
		}
		
		/// <summary>
		/// Raises PropertyChanging only when someone has subscribed; overriding it in a subclass
		/// changes what every setter here reports before a write.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing notice, this builds a new event object on each call, holding the
		/// property name passed in by the setter.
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

/*
 * Holds one row of DORVIZO_GRP_SCTY_ACC_TEMP for LINQ to SQL, using the same setters as the other
 * row classes: compare, notify before, write, notify after.
 */
using System;
using System.Data;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_GRP_SCTY_ACC_TEMP. A row is identified by the pair SCTY_TEMP_ID and GROUPNUM,
	/// and ACCESS_RIGHT is the only non-key column.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_GRP_SCTY_ACC_TEMP")]
	public class DORVIZO_GRP_SCTY_ACC_TEMP : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Plain ints, not nullable, because all three columns are NOT NULL; a new instance holds 0
		/// in each until it is set.
		/// </summary>
		private int _SCTY_TEMP_ID;
		
		private int _GROUPNUM;
		
		private int _ACCESS_RIGHT;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public DORVIZO_GRP_SCTY_ACC_TEMP()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCTY_TEMP_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SCTY_TEMP_ID
		{
			get
			{
				return this._SCTY_TEMP_ID;
			}
			set
			{
				if ((this._SCTY_TEMP_ID != value))
				{
					this.SendPropertyChanging();
					this._SCTY_TEMP_ID = value;
					this.SendPropertyChanged("SCTY_TEMP_ID");
				}
			}
		}
		
		/// <summary>
		/// Second half of the composite key: two rows may share a GROUPNUM as long as their
		/// SCTY_TEMP_ID differs.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GROUPNUM", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int GROUPNUM
		{
			get
			{
				return this._GROUPNUM;
			}
			set
			{
				if ((this._GROUPNUM != value))
				{
					this.SendPropertyChanging();
					this._GROUPNUM = value;
					this.SendPropertyChanged("GROUPNUM");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ACCESS_RIGHT", DbType="Int NOT NULL")]
		public int ACCESS_RIGHT
		{
			get
			{
				return this._ACCESS_RIGHT;
			}
			set
			{
				// Setting the value already held, for example 0 on a fresh instance, raises
				// neither notice.
				if ((this._ACCESS_RIGHT != value))
				{
					this.SendPropertyChanging();
					this._ACCESS_RIGHT = value;
					this.SendPropertyChanged("ACCESS_RIGHT");
				}
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Passes the property name given by the setter, so listeners can tell which of the three
		/// values changed.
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

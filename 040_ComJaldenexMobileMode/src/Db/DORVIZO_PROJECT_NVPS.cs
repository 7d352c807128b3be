/*
 * Maps rows of DORVIZO_PROJECT_NVPS to objects that LINQ to SQL can load and track, using the same
 * field, Storage and property pattern as the project items class. Each setter raises
 * PropertyChanging before the write and PropertyChanged after it, and only when the value differs.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.ComponentModel;
using System;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Name-value row. Its key is SID alone, so, unlike in DORVIZO_PROJECT_ITEMS, PRJ_ID may change
	/// on a tracked row while SID keeps identifying it.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_PROJECT_NVPS")]
	public class DORVIZO_PROJECT_NVPS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// This instance is shared by every row and every property, so PropertyChanging here does
		/// not name the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SID;
		
		private double _PRJ_ID;
		
		private string _NAME;
		
		private string _VALUE;
		
		private string _MODIFIED_OFFLINE;
		
		public DORVIZO_PROJECT_NVPS()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SID 
		{
			get
			{
				return this._SID;
			}
			set
			{
				if ((this._SID != value))
				{
					this.SendPropertyChanging();
					this._SID = value;
					this.SendPropertyChanged("SID");
				}
			}
		}
		
		/// <summary>
		/// Exact double comparison: 2.0 written over 2.0 raises nothing, while 2.0000001 written
		/// over 2.0 raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PRJ_ID", DbType="Float NOT NULL")]
		public double PRJ_ID 
		{
			get
			{
				return this._PRJ_ID;
			}
			set
			{
				if ((this._PRJ_ID != value))
				{
					this.SendPropertyChanging();
					this._PRJ_ID = value;
					this.SendPropertyChanged("PRJ_ID");
				}
			}
		}
		
		/// <summary>
		/// The mapping declares NAME as NOT NULL and 64 characters wide, but the setter accepts
		/// null or any length; it only compares ordinally and reports the change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NAME", DbType="nVarChar(64) NOT NULL", CanBeNull=false)]
		public string NAME 
		{
			get
			{
				return this._NAME;
			}
			set
			{
				if ((this._NAME != value))
				{
					this.SendPropertyChanging();
					this._NAME = value;
					this.SendPropertyChanged("NAME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VALUE", DbType="nVarChar(254)")]
		public string VALUE 
		{
			get
			{
				return this._VALUE;
			}
			set
			{
				if ((this._VALUE != value))
				{
					this.SendPropertyChanging();
					this._VALUE = value;
					this.SendPropertyChanged("VALUE");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MODIFIED_OFFLINE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string MODIFIED_OFFLINE 
		{
			get
			{
				return this._MODIFIED_OFFLINE;
			}
			set
			{
				if ((this._MODIFIED_OFFLINE != value))
				{
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field write so that listeners can still read the old value; it does
		/// nothing when there are no subscribers.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args carrying the written property's name, for example "VALUE", after the
		/// field already holds the new value.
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

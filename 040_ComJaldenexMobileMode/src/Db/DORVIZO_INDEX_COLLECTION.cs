/*
 * Holds one row of DORVIZO_INDEX_COLLECTION for LINQ to SQL. Each setter ignores a value equal to
 * the stored one and otherwise wraps the write between SendPropertyChanging and
 * SendPropertyChanged. The key SID is produced by the database on insert and copied back into the
 * object, so a new row's SID is known only after the insert.
 */
using System;
using System.Data;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_INDEX_COLLECTION. Unlike the other tables here, its key is produced by the
	/// database.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_INDEX_COLLECTION")]
	public class DORVIZO_INDEX_COLLECTION : INotifyPropertyChanging, INotifyPropertyChanged
	{		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Stays 0 on a new instance until the insert has been submitted and the generated value
		/// read back.
		/// </summary>
		private int _SID;
		
		private string _ALIAS;
		
		private string _FULLNESS;
		
		private string _DOCSERVER;
		
		private string _LOCATION;
		
		private string _STATUS;
		
		private string _COMMENTS;
		
		private System.Nullable<System.DateTime> _LAST_DSTRBT_TIME;
		
		private string _IDXSERVER;
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public DORVIZO_INDEX_COLLECTION()
		{
		}
		/// <summary>
		/// IsDbGenerated keeps SID out of the insert, and AutoSync.OnInsert reads the new identity
		/// back afterwards. That read goes into _SID through Storage, not through this setter, so
		/// it raises no notices.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		/// NOT NULL text column with a 32-character limit; nothing in this class checks the length,
		/// so an over-long value is left to the database to reject.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ALIAS", DbType="nVarChar(32) NOT NULL", CanBeNull=false)]
		public string ALIAS
		{
			get
			{
				return this._ALIAS;
			}
			set
			{
				if ((this._ALIAS != value))
				{
					this.SendPropertyChanging();
					this._ALIAS = value;
					this.SendPropertyChanged("ALIAS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FULLNESS", DbType="nVarChar(32) NOT NULL", CanBeNull=false)]
		public string FULLNESS
		{
			get
			{
				return this._FULLNESS;
			}
			set
			{
				if ((this._FULLNESS != value))
				{
					this.SendPropertyChanging();
					this._FULLNESS = value;
					this.SendPropertyChanged("FULLNESS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCSERVER", DbType="nVarChar(32) NOT NULL", CanBeNull=false)]
		public string DOCSERVER
		{
			get
			{
				return this._DOCSERVER;
			}
			set
			{
				if ((this._DOCSERVER != value))
				{
					this.SendPropertyChanging();
					this._DOCSERVER = value;
					this.SendPropertyChanged("DOCSERVER");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LOCATION", DbType="nVarChar(254) NOT NULL", CanBeNull=false)]
		public string LOCATION
		{
			get
			{
				return this._LOCATION;
			}
			set
			{
				if ((this._LOCATION != value))
				{
					this.SendPropertyChanging();
					this._LOCATION = value;
					this.SendPropertyChanged("LOCATION");
				}
			}
		}
		
		/// <summary>
		/// nChar(1) NOT NULL, so the column holds exactly one character per row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_STATUS", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string STATUS
		{
			get
			{
				return this._STATUS;
			}
			set
			{
				if ((this._STATUS != value))
				{
					this.SendPropertyChanging();
					this._STATUS = value;
					this.SendPropertyChanged("STATUS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_COMMENTS", DbType="nVarChar(254)")]
		public string COMMENTS
		{
			get
			{
				return this._COMMENTS;
			}
			set
			{
				if ((this._COMMENTS != value))
				{
					this.SendPropertyChanging();
					this._COMMENTS = value;
					this.SendPropertyChanged("COMMENTS");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime: null means the column is NULL. Values that differ only in Kind
		/// compare equal, so such an assignment is ignored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LAST_DSTRBT_TIME", DbType="DateTime")]
		public System.Nullable<System.DateTime> LAST_DSTRBT_TIME
		{
			get
			{
				return this._LAST_DSTRBT_TIME;
			}
			set
			{
				if ((this._LAST_DSTRBT_TIME != value))
				{
					this.SendPropertyChanging();
					this._LAST_DSTRBT_TIME = value;
					this.SendPropertyChanged("LAST_DSTRBT_TIME");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IDXSERVER", DbType="nVarChar(32)")]
		public string IDXSERVER
		{
			get
			{
				return this._IDXSERVER;
			}
			set
			{
				if ((this._IDXSERVER != value))
				{
					this.SendPropertyChanging();
					this._IDXSERVER = value;
					this.SendPropertyChanged("IDXSERVER");
				}
			}
		}
		
		/// <summary>
		/// Sends the shared nameless changing args, so a handler learns only that this row is about
		/// to change, not which column.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Sends a fresh event object carrying the property name, after the field has been written.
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

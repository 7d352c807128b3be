/*
 * Holds one DORVIZO_DOCHISTORY row as plain fields that LINQ to SQL fills when the table is
 * queried. It implements no change-notification interface and its setters raise no events, so each
 * property only stores its value. Every column but MODIFIED_OFFLINE may be null. DOCNUM, NUM1,
 * NUM2 and NUM3 map SQL Float columns to double.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlServerCe;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps one row of DORVIZO_DOCHISTORY. No column is marked as primary key, so LINQ to SQL
	/// treats this mapping as read-only. Rows can be queried, but inserts, updates and deletes
	/// through the DataContext are rejected.
	/// </summary>
	[Table(Name = "DORVIZO_DOCHISTORY")]
	public class DORVIZO_DOCHISTORY
	{
		/// <summary>
		/// This is a Float column read as double?, so a row without a value yields null rather than
		/// 0.
		/// </summary>
		private System.Nullable<double> _DOCNUM;

		private System.Nullable<int> _VERSION;

		private string _ACTIVITY;

		private System.Nullable<int> _ACTIVITY_CODE;

		private System.Nullable<System.DateTime> _ACTIVITY_DATETIME;

		private System.Nullable<int> _DURATION;

		private System.Nullable<int> _PAGES_PRINTED;

		private System.Nullable<double> _NUM1;

		private System.Nullable<double> _NUM2;

		private System.Nullable<double> _NUM3;

		private string _DATA1;

		private string _DATA2;

		private string _DOCUSER;

		private string _APPNAME;

		private string _LOCATION;

		private string _COMMENTS;

		private string _MODIFIED_OFFLINE;

		/// <summary>
		/// Sets nothing. LINQ to SQL creates instances through this constructor and then writes
		/// each column straight into the field named by its Storage setting.
		/// </summary>
		public DORVIZO_DOCHISTORY()
		{
		}
		
		[Column(Storage = "_DOCNUM", DbType = "Float")]
		public System.Nullable<double> DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				// The inequality test only skips a redundant write; no event or tracking depends
				// on it here.
				if ((this._DOCNUM != value))
				{
					this._DOCNUM = value;
				}
			}
		}
		
		[Column(Storage = "_VERSION", DbType = "Int")]
		public System.Nullable<int> VERSION
		{
			get
			{
				return this._VERSION;
			}
			set
			{
				if ((this._VERSION != value))
				{
					this._VERSION = value;
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the nVarChar(254) length.
		/// </summary>
		[Column(Storage = "_ACTIVITY", DbType = "nVarChar(254)")]
		public string ACTIVITY
		{
			get
			{
				return this._ACTIVITY;
			}
			set
			{
				if ((this._ACTIVITY != value))
				{
					this._ACTIVITY = value;
				}
			}
		}
		
		[Column(Storage = "_ACTIVITY_CODE", DbType = "Int")]
		public System.Nullable<int> ACTIVITY_CODE
		{
			get
			{
				return this._ACTIVITY_CODE;
			}
			set
			{
				if ((this._ACTIVITY_CODE != value))
				{
					this._ACTIVITY_CODE = value;
				}
			}
		}
		
		/// <summary>
		/// Rows with no activity time come back as null, so callers must check HasValue before
		/// reading Value, which throws on null.
		/// </summary>
		[Column(Storage = "_ACTIVITY_DATETIME", DbType = "DateTime")]
		public System.Nullable<System.DateTime> ACTIVITY_DATETIME
		{
			get
			{
				return this._ACTIVITY_DATETIME;
			}
			set
			{
				if ((this._ACTIVITY_DATETIME != value))
				{
					this._ACTIVITY_DATETIME = value;
				}
			}
		}
		
		[Column(Storage = "_DURATION", DbType = "Int")]
		public System.Nullable<int> DURATION
		{
			get
			{
				return this._DURATION;
			}
			set
			{
				if ((this._DURATION != value))
				{
					this._DURATION = value;
				}
			}
		}
		
		[Column(Storage = "_PAGES_PRINTED", DbType = "Int")]
		public System.Nullable<int> PAGES_PRINTED
		{
			get
			{
				return this._PAGES_PRINTED;
			}
			set
			{
				if ((this._PAGES_PRINTED != value))
				{
					this._PAGES_PRINTED = value;
				}
			}
		}
		
		[Column(Storage = "_NUM1", DbType = "Float")]
		public System.Nullable<double> NUM1
		{
			get
			{
				return this._NUM1;
			}
			set
			{
				if ((this._NUM1 != value))
				{
					this._NUM1 = value;
				}
			}
		}
		
		[Column(Storage = "_NUM2", DbType = "Float")]
		public System.Nullable<double> NUM2
		{
			get
			{
				return this._NUM2;
			}
			set
			{
				if ((this._NUM2 != value))
				{
					this._NUM2 = value;
				}
			}
		}
		
		[Column(Storage = "_NUM3", DbType = "Float")]
		public System.Nullable<double> NUM3
		{
			get
			{
				return this._NUM3;
			}
			set
			{
				if ((this._NUM3 != value))
				{
					this._NUM3 = value;
				}
			}
		}
		
		[Column(Storage = "_DATA1", DbType = "nVarChar(254)")]
		public string DATA1
		{
			get
			{
				return this._DATA1;
			}
			set
			{
				if ((this._DATA1 != value))
				{
					this._DATA1 = value;
				}
			}
		}
		
		[Column(Storage = "_DATA2", DbType = "nVarChar(254)")]
		public string DATA2
		{
			get
			{
				return this._DATA2;
			}
			set
			{
				if ((this._DATA2 != value))
				{
					this._DATA2 = value;
				}
			}
		}
		
		[Column(Storage = "_DOCUSER", DbType = "nVarChar(64)")]
		public string DOCUSER
		{
			get
			{
				return this._DOCUSER;
			}
			set
			{
				if ((this._DOCUSER != value))
				{
					this._DOCUSER = value;
				}
			}
		}
		
		[Column(Storage = "_APPNAME", DbType = "nVarChar(32)")]
		public string APPNAME
		{
			get
			{
				return this._APPNAME;
			}
			set
			{
				if ((this._APPNAME != value))
				{
					this._APPNAME = value;
				}
			}
		}
		
		[Column(Storage = "_LOCATION", DbType = "nVarChar(32)")]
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
					this._LOCATION = value;
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this nText column out of the optimistic-concurrency comparison
		/// that LINQ to SQL builds for updates and deletes, because ntext values cannot be compared
		/// in such a WHERE clause.
		/// </summary>
		[Column(Storage = "_COMMENTS", DbType = "nText", UpdateCheck = UpdateCheck.Never)]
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
					this._COMMENTS = value;
				}
			}
		}
		
		/// <summary>
		/// This is the only NOT NULL column. CanBeNull = false tells LINQ to SQL that null is not a
		/// valid value here, and nChar(1) holds a single character.
		/// </summary>
		[Column(Storage = "_MODIFIED_OFFLINE", DbType = "nChar(1) NOT NULL", CanBeNull = false)]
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
					this._MODIFIED_OFFLINE = value;
				}
			}
		}
	}
}

/*
 * Maps each DORVIZO_MHINFO row to an object through LINQ to SQL. Every column's Storage names its
 * private field, so materialized rows are filled straight into the fields and the property setters
 * are not run.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_MHINFO, one information entry per row. Lacking a primary key column, these rows
	/// cannot be updated or deleted through LINQ to SQL.
	/// </summary>
	[Table(Name="DORVIZO_MHINFO")]
	public class DORVIZO_MHINFO
	{
		/// <summary>
		/// The 64-character limit is only declared to the mapping; the setter accepts a string of
		/// any length.
		/// </summary>
		[Column(Storage="_USERID", DbType="nVarChar(64)")]
		public string USERID
		{
			get
			{
				return this._USERID;
			}
			set
			{
				// String != compares contents, so assigning an equal string leaves the field
				// unchanged.
				if ((this._USERID != value))
				{
					this._USERID = value;
				}
			}
		}
		private string _USERID;
		[Column(Storage="_KIND", DbType="Int")]
		public System.Nullable<int> KIND
		{
			get
			{
				return this._KIND;
			}
			set
			{
				// Lifted != treats null and any number as different, so setting null clears a
				// stored value.
				if ((this._KIND != value))
				{
					this._KIND = value;
				}
			}
		}
		private System.Nullable<int> _KIND;
		[Column(Storage="_SEQ_NUM", DbType="Int")]
		public System.Nullable<int> SEQ_NUM
		{
			get
			{
				return this._SEQ_NUM;
			}
			set
			{
				if ((this._SEQ_NUM != value))
				{
					this._SEQ_NUM = value;
				}
			}
		}
		private System.Nullable<int> _SEQ_NUM;
		[Column(Storage="_INFO1", DbType="nVarChar(254)")]
		public string INFO1
		{
			get
			{
				return this._INFO1;
			}
			set
			{
				if ((this._INFO1 != value))
				{
					this._INFO1 = value;
				}
			}
		}
		private string _INFO1;
		[Column(Storage="_INFO2", DbType="nVarChar(254)")]
		public string INFO2
		{
			get
			{
				return this._INFO2;
			}
			set
			{
				if ((this._INFO2 != value))
				{
					this._INFO2 = value;
				}
			}
		}
		private string _INFO2;

	}
}

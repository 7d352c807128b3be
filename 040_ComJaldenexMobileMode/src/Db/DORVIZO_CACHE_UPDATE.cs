/*
 * Maps rows of DORVIZO_CACHE_UPDATE to a plain LINQ to SQL class with no change events and no
 * primary key column. LINQ to SQL can therefore read these rows through it but refuses inserts,
 * updates and deletes on SubmitChanges.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	[Table(Name="DORVIZO_CACHE_UPDATE")]
	public class DORVIZO_CACHE_UPDATE
	{
		
		private System.DateTime _UPDATE_WHEN;
		
		private string _TABLE_NAME;
		
		private string _C_ALIAS;
		
		private string _P_ALIAS;
		
		private string _OPER;

		public DORVIZO_CACHE_UPDATE()
		{
		}

		/// <summary>
		/// UPDATE_WHEN is a non-nullable DateTime, so a new object holds DateTime.MinValue until a
		/// value is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UPDATE_WHEN", DbType="DateTime NOT NULL")]
		public System.DateTime UPDATE_WHEN
		{
			get
			{
				return this._UPDATE_WHEN;
			}
			set
			{
				if ((this._UPDATE_WHEN != value))
				{
					this._UPDATE_WHEN = value;
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false tells LINQ to SQL that the column holds no nulls, but the setter itself
		/// still accepts null; OPER carries the same setting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TABLE_NAME", DbType="nVarChar(30) NOT NULL", CanBeNull=false)]
		public string TABLE_NAME
		{
			get
			{
				return this._TABLE_NAME;
			}
			set
			{
				if ((this._TABLE_NAME != value))
				{
					this._TABLE_NAME = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C_ALIAS", DbType="nVarChar(38)")]
		public string C_ALIAS
		{
			get
			{
				return this._C_ALIAS;
			}
			set
			{
				if ((this._C_ALIAS != value))
				{
					this._C_ALIAS = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_P_ALIAS", DbType="nVarChar(38)")]
		public string P_ALIAS
		{
			get
			{
				return this._P_ALIAS;
			}
			set
			{
				if ((this._P_ALIAS != value))
				{
					this._P_ALIAS = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OPER", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string OPER
		{
			get
			{
				return this._OPER;
			}
			set
			{
				if ((this._OPER != value))
				{
					this._OPER = value;
				}
			}
		}
	}
}

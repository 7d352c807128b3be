/*
 * Maps rows of DORVIZO_DEINDEX_DOCS for LINQ to SQL reads. It declares no key column and no change
 * notification, so LINQ to SQL can query it but refuses inserts, updates and deletes through its
 * table.
 */
namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DEINDEX_DOCS")]
	public class DORVIZO_DEINDEX_DOCS
	{
		
		private System.Nullable<double> _DOCNUM;
		
		private System.Nullable<int> _VERSION;
		
		private string _DOCLOC;
		
		public DORVIZO_DEINDEX_DOCS()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float")]
		public System.Nullable<double> DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				if ((this._DOCNUM != value))
				{
					this._DOCNUM = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int")]
		public System.Nullable<int> VERSION
		{
			get
			{
				return this._VERSION;
			}
			set
			{
				// Lifted comparison on the nullable int: null to null is equal and null to 5 is
				// not; either way the only effect is the assignment.
				if ((this._VERSION != value))
				{
					this._VERSION = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCLOC", DbType="nVarChar(254)")]
		public string DOCLOC
		{
			get
			{
				return this._DOCLOC;
			}
			set
			{
				if ((this._DOCLOC != value))
				{
					this._DOCLOC = value;
				}
			}
		}
	}
}

using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_ID_TABLE holding a single counter. The column is Float, so the value is a
	/// double and must be cast before use as an integer ID.
	/// </summary>
	[Table(Name="DORVIZO_ID_TABLE")]
	public class DORVIZO_ID_TABLE
	{
		[Column(Storage="_ID_VALUE", DbType="Float")]
		public System.Nullable<double> ID_VALUE
		{
			get
			{
				return this._ID_VALUE;
			}
			set
			{
				if ((this._ID_VALUE != value))
				{
					this._ID_VALUE = value;
				}
			}
		}
		private System.Nullable<double> _ID_VALUE;

	}
}

using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// Maps DORVIZO_GROUPMEMS; each row pairs one user number with one group number. No column is
	/// marked as primary key, so LINQ to SQL treats rows as read-only.
	/// </summary>
	[Table(Name="DORVIZO_GROUPMEMS")]
	public class DORVIZO_GROUPMEMS
	{
		[Column(Storage="_USERNUM", DbType="Int")]
		public System.Nullable<int> USERNUM
		{
			get
			{
				return this._USERNUM;
			}
			set
			{
				if ((this._USERNUM != value))
				{
					this._USERNUM = value;
				}
			}
		}
		private System.Nullable<int> _USERNUM;
		[Column(Storage="_GROUPNUM", DbType="Int")]
		public System.Nullable<int> GROUPNUM
		{
			get
			{
				return this._GROUPNUM;
			}
			set
			{
				if ((this._GROUPNUM != value))
				{
					this._GROUPNUM = value;
				}
			}
		}
		private System.Nullable<int> _GROUPNUM;

	}
}

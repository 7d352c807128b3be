/*
 * Maps rows of DORVIZO_CAPTIONS to a plain LINQ to SQL class whose setters store only changed
 * values and raise no events. Because it has no primary key column, it can be queried but not
 * inserted, updated or deleted through SubmitChanges.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	
	[Table(Name="DORVIZO_CAPTIONS")]
	public class DORVIZO_CAPTIONS
	{
		
		private System.Nullable<int> _SS_NUM;
		
		private System.Nullable<int> _CAPTION_NUM;
		
		private string _CAPTION;
		
		private string _PROFILE_FIELD;

		public DORVIZO_CAPTIONS()
		{
		}

		/// <summary>
		/// Both numeric columns are nullable, so a row with either value missing reads as null
		/// rather than zero.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SS_NUM", DbType="Int")]
		public System.Nullable<int> SS_NUM
		{
			get
			{
				return this._SS_NUM;
			}
			set
			{
				if ((this._SS_NUM != value))
				{
					this._SS_NUM = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CAPTION_NUM", DbType="Int")]
		public System.Nullable<int> CAPTION_NUM
		{
			get
			{
				return this._CAPTION_NUM;
			}
			set
			{
				if ((this._CAPTION_NUM != value))
				{
					this._CAPTION_NUM = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CAPTION", DbType="nVarChar(254)")]
		public string CAPTION
		{
			get
			{
				return this._CAPTION;
			}
			set
			{
				if ((this._CAPTION != value))
				{
					this._CAPTION = value;
				}
			}
		}
		
		/// <summary>
		/// PROFILE_FIELD, like CAPTION, is capped at 254 characters only by the database column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PROFILE_FIELD", DbType="nVarChar(254)")]
		public string PROFILE_FIELD
		{
			get
			{
				return this._PROFILE_FIELD;
			}
			set
			{
				if ((this._PROFILE_FIELD != value))
				{
					this._PROFILE_FIELD = value;
				}
			}
		}
	}
}

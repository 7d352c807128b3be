#pragma warning disable 1591

namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="DORVIZO_DOCMASTER")]
	public partial class DORVIZO_DOCMASTER : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _DOCNAME;
		
		private double _DOCNUM;
		
		private System.Nullable<double> _DOCSIZE;
		
		private System.Nullable<System.DateTime> _EDITWHEN;
		
		private string _DOCINUSE;
		
		private System.Nullable<System.DateTime> _ENTRYWHEN;
		
		private System.Nullable<System.DateTime> _EDITPROFILEWHEN;
		
		private string _INDEXED;
		
		private int _VERSION;
		
		private string _DOCLOC;
		
		private string _AUTHOR;
		
		private string _OPERATOR;
		
		private string _ALIAS;
		
		private string _CHECKEDOUT;
		
		private string _COMMENTS;
		
		private string _COMINDEX;
		
		private string _ARCHIVE_REQ;
		
		private string _T_ALIAS;
		
		private string _C_ALIAS;
		
		private string _SUBCLASS_ALIAS;
		
		private string _ARCHIVED;
		
		private string _INUSEBY;
		
		private string _INDEXABLE;
		
		private string _ISRELATED;
		
		private string _C1ALIAS;
		
		private string _C2ALIAS;
		
		private string _C3ALIAS;
		
		private string _C4ALIAS;
		
		private string _C5ALIAS;
		
		private string _C6ALIAS;
		
		private string _C7ALIAS;
		
		private string _C8ALIAS;
		
		private string _C9ALIAS;
		
		private string _C10ALIAS;
		
		private string _C11ALIAS;
		
		private string _C12ALIAS;
		
		private string _C13ALIAS;
		
		private string _C14ALIAS;
		
		private string _C15ALIAS;
		
		private string _C16ALIAS;
		
		private string _C29ALIAS;
		
		private string _C30ALIAS;
		
		private string _C31ALIAS;
		
		private System.Nullable<double> _CDBL1;
		
		private System.Nullable<double> _CDBL2;
		
		private System.Nullable<double> _CDBL3;
		
		private System.Nullable<double> _CDBL4;
		
		private string _CBOOL1;
		
		private string _CBOOL2;
		
		private string _CBOOL3;
		
		private string _CBOOL4;
		
		private System.Nullable<System.DateTime> _CDATE1;
		
		private System.Nullable<System.DateTime> _CDATE2;
		
		private System.Nullable<System.DateTime> _CDATE3;
		
		private System.Nullable<System.DateTime> _CDATE4;
		
		private System.Nullable<System.DateTime> _DECLAREWHEN;
		
		private string _PENDING_CLOSE;
		
		private System.Nullable<int> _PENDING_IRM;
		
		private System.Nullable<int> _IRM;
		
		private System.Nullable<double> _ARCHV_ID;
		
		private string _LASTUSER;
		
		private System.Nullable<int> _RETAIN;
		
		private string _LOGNODEADDR;
		
		private string _DEFAULT_SECURITY;
		
		private string _IS_SECURED;
		
		private string _TYPE;
		
		private string _MSG_ID;
		
		private string _IS_EXTERNAL;
		
		private string _HAS_ATTACHMENT;
		
		private string _EXTRNL_AS_NRML;
		
		private string _MODIFIED_OFFLINE;
		
		private string _EFFECTIVE_SECURITY;
		
		private string _APP_EXTENSION;
		
		private int _FILETRANSFERSTATE;
		
		private System.Nullable<System.DateTime> _OFFSITE_EDITWHEN;
		
		private System.Nullable<System.DateTime> _OFFSITE_ENTRYWHEN;
		
		private System.Nullable<System.DateTime> _OFFSITE_EDITPROFILEWHEN;
		
		private string _IGNORE_DURING_SYNC;
		
		private System.Nullable<System.DateTime> _FILEENTRYWHEN;
		
		private System.Nullable<System.DateTime> _FILEEDITWHEN;
		
		#region Extensibility Method Definitions
		partial void OnCreated();
		partial void OnDOCNAMEChanging(string value);
		partial void OnDOCNAMEChanged();
		partial void OnDOCNUMChanging(double value);
		partial void OnDOCNUMChanged();
		partial void OnDOCSIZEChanging(System.Nullable<double> value);
		partial void OnDOCSIZEChanged();
		partial void OnEDITWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnEDITWHENChanged();
		partial void OnDOCINUSEChanging(string value);
		partial void OnDOCINUSEChanged();
		partial void OnENTRYWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnENTRYWHENChanged();
		partial void OnEDITPROFILEWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnEDITPROFILEWHENChanged();
		partial void OnINDEXEDChanging(string value);
		partial void OnINDEXEDChanged();
		partial void OnVERSIONChanging(int value);
		partial void OnVERSIONChanged();
		partial void OnDOCLOCChanging(string value);
		partial void OnDOCLOCChanged();
		partial void OnAUTHORChanging(string value);
		partial void OnAUTHORChanged();
		partial void OnOPERATORChanging(string value);
		partial void OnOPERATORChanged();
		partial void OnALIASChanging(string value);
		partial void OnALIASChanged();
		partial void OnCHECKEDOUTChanging(string value);
		partial void OnCHECKEDOUTChanged();
		partial void OnCOMMENTSChanging(string value);
		partial void OnCOMMENTSChanged();
		partial void OnCOMINDEXChanging(string value);
		partial void OnCOMINDEXChanged();
		partial void OnARCHIVE_REQChanging(string value);
		partial void OnARCHIVE_REQChanged();
		partial void OnT_ALIASChanging(string value);
		partial void OnT_ALIASChanged();
		partial void OnC_ALIASChanging(string value);
		partial void OnC_ALIASChanged();
		partial void OnSUBCLASS_ALIASChanging(string value);
		partial void OnSUBCLASS_ALIASChanged();
		partial void OnARCHIVEDChanging(string value);
		partial void OnARCHIVEDChanged();
		partial void OnINUSEBYChanging(string value);
		partial void OnINUSEBYChanged();
		partial void OnINDEXABLEChanging(string value);
		partial void OnINDEXABLEChanged();
		partial void OnISRELATEDChanging(string value);
		partial void OnISRELATEDChanged();
		partial void OnC1ALIASChanging(string value);
		partial void OnC1ALIASChanged();
		partial void OnC2ALIASChanging(string value);
		partial void OnC2ALIASChanged();
		partial void OnC3ALIASChanging(string value);
		partial void OnC3ALIASChanged();
		partial void OnC4ALIASChanging(string value);
		partial void OnC4ALIASChanged();
		partial void OnC5ALIASChanging(string value);
		partial void OnC5ALIASChanged();
		partial void OnC6ALIASChanging(string value);
		partial void OnC6ALIASChanged();
		partial void OnC7ALIASChanging(string value);
		partial void OnC7ALIASChanged();
		partial void OnC8ALIASChanging(string value);
		partial void OnC8ALIASChanged();
		partial void OnC9ALIASChanging(string value);
		partial void OnC9ALIASChanged();
		partial void OnC10ALIASChanging(string value);
		partial void OnC10ALIASChanged();
		partial void OnC11ALIASChanging(string value);
		partial void OnC11ALIASChanged();
		partial void OnC12ALIASChanging(string value);
		partial void OnC12ALIASChanged();
		partial void OnC13ALIASChanging(string value);
		partial void OnC13ALIASChanged();
		partial void OnC14ALIASChanging(string value);
		partial void OnC14ALIASChanged();
		partial void OnC15ALIASChanging(string value);
		partial void OnC15ALIASChanged();
		partial void OnC16ALIASChanging(string value);
		partial void OnC16ALIASChanged();
		partial void OnC29ALIASChanging(string value);
		partial void OnC29ALIASChanged();
		partial void OnC30ALIASChanging(string value);
		partial void OnC30ALIASChanged();
		partial void OnC31ALIASChanging(string value);
		partial void OnC31ALIASChanged();
		partial void OnCDBL1Changing(System.Nullable<double> value);
		partial void OnCDBL1Changed();
		partial void OnCDBL2Changing(System.Nullable<double> value);
		partial void OnCDBL2Changed();
		partial void OnCDBL3Changing(System.Nullable<double> value);
		partial void OnCDBL3Changed();
		partial void OnCDBL4Changing(System.Nullable<double> value);
		partial void OnCDBL4Changed();
		partial void OnCBOOL1Changing(string value);
		partial void OnCBOOL1Changed();
		partial void OnCBOOL2Changing(string value);
		partial void OnCBOOL2Changed();
		partial void OnCBOOL3Changing(string value);
		partial void OnCBOOL3Changed();
		partial void OnCBOOL4Changing(string value);
		partial void OnCBOOL4Changed();
		partial void OnCDATE1Changing(System.Nullable<System.DateTime> value);
		partial void OnCDATE1Changed();
		partial void OnCDATE2Changing(System.Nullable<System.DateTime> value);
		partial void OnCDATE2Changed();
		partial void OnCDATE3Changing(System.Nullable<System.DateTime> value);
		partial void OnCDATE3Changed();
		partial void OnCDATE4Changing(System.Nullable<System.DateTime> value);
		partial void OnCDATE4Changed();
		partial void OnDECLAREWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnDECLAREWHENChanged();
		partial void OnPENDING_CLOSEChanging(string value);
		partial void OnPENDING_CLOSEChanged();
		partial void OnPENDING_IRMChanging(System.Nullable<int> value);
		partial void OnPENDING_IRMChanged();
		partial void OnIRMChanging(System.Nullable<int> value);
		partial void OnIRMChanged();
		partial void OnARCHV_IDChanging(System.Nullable<double> value);
		partial void OnARCHV_IDChanged();
		partial void OnLASTUSERChanging(string value);
		partial void OnLASTUSERChanged();
		partial void OnRETAINChanging(System.Nullable<int> value);
		partial void OnRETAINChanged();
		partial void OnLOGNODEADDRChanging(string value);
		partial void OnLOGNODEADDRChanged();
		partial void OnDEFAULT_SECURITYChanging(string value);
		partial void OnDEFAULT_SECURITYChanged();
		partial void OnIS_SECUREDChanging(string value);
		partial void OnIS_SECUREDChanged();
		partial void OnTYPEChanging(string value);
		partial void OnTYPEChanged();
		partial void OnMSG_IDChanging(string value);
		partial void OnMSG_IDChanged();
		partial void OnIS_EXTERNALChanging(string value);
		partial void OnIS_EXTERNALChanged();
		partial void OnHAS_ATTACHMENTChanging(string value);
		partial void OnHAS_ATTACHMENTChanged();
		partial void OnEXTRNL_AS_NRMLChanging(string value);
		partial void OnEXTRNL_AS_NRMLChanged();
		partial void OnMODIFIED_OFFLINEChanging(string value);
		partial void OnMODIFIED_OFFLINEChanged();
		partial void OnEFFECTIVE_SECURITYChanging(string value);
		partial void OnEFFECTIVE_SECURITYChanged();
		partial void OnAPP_EXTENSIONChanging(string value);
		partial void OnAPP_EXTENSIONChanged();
		partial void OnFILETRANSFERSTATEChanging(int value);
		partial void OnFILETRANSFERSTATEChanged();
		partial void OnOFFSITE_EDITWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnOFFSITE_EDITWHENChanged();
		partial void OnOFFSITE_ENTRYWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnOFFSITE_ENTRYWHENChanged();
		partial void OnOFFSITE_EDITPROFILEWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnOFFSITE_EDITPROFILEWHENChanged();
		partial void OnIGNORE_DURING_SYNCChanging(string value);
		partial void OnIGNORE_DURING_SYNCChanged();
		partial void OnFILEENTRYWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnFILEENTRYWHENChanged();
		partial void OnFILEEDITWHENChanging(System.Nullable<System.DateTime> value);
		partial void OnFILEEDITWHENChanged();
		#endregion
		
		public DORVIZO_DOCMASTER()
		{
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNAME", DbType="nVarChar(254)")]
		public string DOCNAME
		{
			get
			{
				return this._DOCNAME;
			}
			set
			{
				if ((this._DOCNAME != value))
				{
					this.OnDOCNAMEChanging(value);
					this.SendPropertyChanging();
					this._DOCNAME = value;
					this.SendPropertyChanged("DOCNAME");
					this.OnDOCNAMEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCNUM", DbType="Float NOT NULL", IsPrimaryKey=true)]
		public double DOCNUM
		{
			get
			{
				return this._DOCNUM;
			}
			set
			{
				if ((this._DOCNUM != value))
				{
					this.OnDOCNUMChanging(value);
					this.SendPropertyChanging();
					this._DOCNUM = value;
					this.SendPropertyChanged("DOCNUM");
					this.OnDOCNUMChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCSIZE", DbType="Float")]
		public System.Nullable<double> DOCSIZE
		{
			get
			{
				return this._DOCSIZE;
			}
			set
			{
				if ((this._DOCSIZE != value))
				{
					this.OnDOCSIZEChanging(value);
					this.SendPropertyChanging();
					this._DOCSIZE = value;
					this.SendPropertyChanged("DOCSIZE");
					this.OnDOCSIZEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EDITWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> EDITWHEN
		{
			get
			{
				return this._EDITWHEN;
			}
			set
			{
				if ((this._EDITWHEN != value))
				{
					this.OnEDITWHENChanging(value);
					this.SendPropertyChanging();
					this._EDITWHEN = value;
					this.SendPropertyChanged("EDITWHEN");
					this.OnEDITWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCINUSE", DbType="nChar(1)")]
		public string DOCINUSE
		{
			get
			{
				return this._DOCINUSE;
			}
			set
			{
				if ((this._DOCINUSE != value))
				{
					this.OnDOCINUSEChanging(value);
					this.SendPropertyChanging();
					this._DOCINUSE = value;
					this.SendPropertyChanged("DOCINUSE");
					this.OnDOCINUSEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ENTRYWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> ENTRYWHEN
		{
			get
			{
				return this._ENTRYWHEN;
			}
			set
			{
				if ((this._ENTRYWHEN != value))
				{
					this.OnENTRYWHENChanging(value);
					this.SendPropertyChanging();
					this._ENTRYWHEN = value;
					this.SendPropertyChanged("ENTRYWHEN");
					this.OnENTRYWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EDITPROFILEWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> EDITPROFILEWHEN
		{
			get
			{
				return this._EDITPROFILEWHEN;
			}
			set
			{
				if ((this._EDITPROFILEWHEN != value))
				{
					this.OnEDITPROFILEWHENChanging(value);
					this.SendPropertyChanging();
					this._EDITPROFILEWHEN = value;
					this.SendPropertyChanged("EDITPROFILEWHEN");
					this.OnEDITPROFILEWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_INDEXED", DbType="nChar(1)")]
		public string INDEXED
		{
			get
			{
				return this._INDEXED;
			}
			set
			{
				if ((this._INDEXED != value))
				{
					this.OnINDEXEDChanging(value);
					this.SendPropertyChanging();
					this._INDEXED = value;
					this.SendPropertyChanged("INDEXED");
					this.OnINDEXEDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VERSION", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int VERSION
		{
			get
			{
				return this._VERSION;
			}
			set
			{
				if ((this._VERSION != value))
				{
					this.OnVERSIONChanging(value);
					this.SendPropertyChanging();
					this._VERSION = value;
					this.SendPropertyChanged("VERSION");
					this.OnVERSIONChanged();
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
					this.OnDOCLOCChanging(value);
					this.SendPropertyChanging();
					this._DOCLOC = value;
					this.SendPropertyChanged("DOCLOC");
					this.OnDOCLOCChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AUTHOR", DbType="nVarChar(64)")]
		public string AUTHOR
		{
			get
			{
				return this._AUTHOR;
			}
			set
			{
				if ((this._AUTHOR != value))
				{
					this.OnAUTHORChanging(value);
					this.SendPropertyChanging();
					this._AUTHOR = value;
					this.SendPropertyChanged("AUTHOR");
					this.OnAUTHORChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OPERATOR", DbType="nVarChar(64)")]
		public string OPERATOR
		{
			get
			{
				return this._OPERATOR;
			}
			set
			{
				if ((this._OPERATOR != value))
				{
					this.OnOPERATORChanging(value);
					this.SendPropertyChanging();
					this._OPERATOR = value;
					this.SendPropertyChanged("OPERATOR");
					this.OnOPERATORChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ALIAS", DbType="nVarChar(32)")]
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
					this.OnALIASChanging(value);
					this.SendPropertyChanging();
					this._ALIAS = value;
					this.SendPropertyChanged("ALIAS");
					this.OnALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHECKEDOUT", DbType="nChar(1)")]
		public string CHECKEDOUT
		{
			get
			{
				return this._CHECKEDOUT;
			}
			set
			{
				if ((this._CHECKEDOUT != value))
				{
					this.OnCHECKEDOUTChanging(value);
					this.SendPropertyChanging();
					this._CHECKEDOUT = value;
					this.SendPropertyChanged("CHECKEDOUT");
					this.OnCHECKEDOUTChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_COMMENTS", DbType="nText", UpdateCheck=UpdateCheck.Never)]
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
					this.OnCOMMENTSChanging(value);
					this.SendPropertyChanging();
					this._COMMENTS = value;
					this.SendPropertyChanged("COMMENTS");
					this.OnCOMMENTSChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_COMINDEX", DbType="nChar(1)")]
		public string COMINDEX
		{
			get
			{
				return this._COMINDEX;
			}
			set
			{
				if ((this._COMINDEX != value))
				{
					this.OnCOMINDEXChanging(value);
					this.SendPropertyChanging();
					this._COMINDEX = value;
					this.SendPropertyChanged("COMINDEX");
					this.OnCOMINDEXChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHIVE_REQ", DbType="nChar(1)")]
		public string ARCHIVE_REQ
		{
			get
			{
				return this._ARCHIVE_REQ;
			}
			set
			{
				if ((this._ARCHIVE_REQ != value))
				{
					this.OnARCHIVE_REQChanging(value);
					this.SendPropertyChanging();
					this._ARCHIVE_REQ = value;
					this.SendPropertyChanged("ARCHIVE_REQ");
					this.OnARCHIVE_REQChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_T_ALIAS", DbType="nVarChar(32)")]
		public string T_ALIAS
		{
			get
			{
				return this._T_ALIAS;
			}
			set
			{
				if ((this._T_ALIAS != value))
				{
					this.OnT_ALIASChanging(value);
					this.SendPropertyChanging();
					this._T_ALIAS = value;
					this.SendPropertyChanged("T_ALIAS");
					this.OnT_ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C_ALIAS", DbType="nVarChar(32)")]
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
					this.OnC_ALIASChanging(value);
					this.SendPropertyChanging();
					this._C_ALIAS = value;
					this.SendPropertyChanged("C_ALIAS");
					this.OnC_ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SUBCLASS_ALIAS", DbType="nVarChar(32)")]
		public string SUBCLASS_ALIAS
		{
			get
			{
				return this._SUBCLASS_ALIAS;
			}
			set
			{
				if ((this._SUBCLASS_ALIAS != value))
				{
					this.OnSUBCLASS_ALIASChanging(value);
					this.SendPropertyChanging();
					this._SUBCLASS_ALIAS = value;
					this.SendPropertyChanged("SUBCLASS_ALIAS");
					this.OnSUBCLASS_ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHIVED", DbType="nChar(1)")]
		public string ARCHIVED
		{
			get
			{
				return this._ARCHIVED;
			}
			set
			{
				if ((this._ARCHIVED != value))
				{
					this.OnARCHIVEDChanging(value);
					this.SendPropertyChanging();
					this._ARCHIVED = value;
					this.SendPropertyChanged("ARCHIVED");
					this.OnARCHIVEDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_INUSEBY", DbType="nVarChar(64)")]
		public string INUSEBY
		{
			get
			{
				return this._INUSEBY;
			}
			set
			{
				if ((this._INUSEBY != value))
				{
					this.OnINUSEBYChanging(value);
					this.SendPropertyChanging();
					this._INUSEBY = value;
					this.SendPropertyChanged("INUSEBY");
					this.OnINUSEBYChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_INDEXABLE", DbType="nChar(1)")]
		public string INDEXABLE
		{
			get
			{
				return this._INDEXABLE;
			}
			set
			{
				if ((this._INDEXABLE != value))
				{
					this.OnINDEXABLEChanging(value);
					this.SendPropertyChanging();
					this._INDEXABLE = value;
					this.SendPropertyChanged("INDEXABLE");
					this.OnINDEXABLEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ISRELATED", DbType="nChar(1)")]
		public string ISRELATED
		{
			get
			{
				return this._ISRELATED;
			}
			set
			{
				if ((this._ISRELATED != value))
				{
					this.OnISRELATEDChanging(value);
					this.SendPropertyChanging();
					this._ISRELATED = value;
					this.SendPropertyChanged("ISRELATED");
					this.OnISRELATEDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C1ALIAS", DbType="nVarChar(32)")]
		public string C1ALIAS
		{
			get
			{
				return this._C1ALIAS;
			}
			set
			{
				if ((this._C1ALIAS != value))
				{
					this.OnC1ALIASChanging(value);
					this.SendPropertyChanging();
					this._C1ALIAS = value;
					this.SendPropertyChanged("C1ALIAS");
					this.OnC1ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C2ALIAS", DbType="nVarChar(32)")]
		public string C2ALIAS
		{
			get
			{
				return this._C2ALIAS;
			}
			set
			{
				if ((this._C2ALIAS != value))
				{
					this.OnC2ALIASChanging(value);
					this.SendPropertyChanging();
					this._C2ALIAS = value;
					this.SendPropertyChanged("C2ALIAS");
					this.OnC2ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C3ALIAS", DbType="nVarChar(32)")]
		public string C3ALIAS
		{
			get
			{
				return this._C3ALIAS;
			}
			set
			{
				if ((this._C3ALIAS != value))
				{
					this.OnC3ALIASChanging(value);
					this.SendPropertyChanging();
					this._C3ALIAS = value;
					this.SendPropertyChanged("C3ALIAS");
					this.OnC3ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C4ALIAS", DbType="nVarChar(32)")]
		public string C4ALIAS
		{
			get
			{
				return this._C4ALIAS;
			}
			set
			{
				if ((this._C4ALIAS != value))
				{
					this.OnC4ALIASChanging(value);
					this.SendPropertyChanging();
					this._C4ALIAS = value;
					this.SendPropertyChanged("C4ALIAS");
					this.OnC4ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C5ALIAS", DbType="nVarChar(32)")]
		public string C5ALIAS
		{
			get
			{
				return this._C5ALIAS;
			}
			set
			{
				if ((this._C5ALIAS != value))
				{
					this.OnC5ALIASChanging(value);
					this.SendPropertyChanging();
					this._C5ALIAS = value;
					this.SendPropertyChanged("C5ALIAS");
					this.OnC5ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C6ALIAS", DbType="nVarChar(32)")]
		public string C6ALIAS
		{
			get
			{
				return this._C6ALIAS;
			}
			set
			{
				if ((this._C6ALIAS != value))
				{
					this.OnC6ALIASChanging(value);
					this.SendPropertyChanging();
					this._C6ALIAS = value;
					this.SendPropertyChanged("C6ALIAS");
					this.OnC6ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C7ALIAS", DbType="nVarChar(32)")]
		public string C7ALIAS
		{
			get
			{
				return this._C7ALIAS;
			}
			set
			{
				if ((this._C7ALIAS != value))
				{
					this.OnC7ALIASChanging(value);
					this.SendPropertyChanging();
					this._C7ALIAS = value;
					this.SendPropertyChanged("C7ALIAS");
					this.OnC7ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C8ALIAS", DbType="nVarChar(32)")]
		public string C8ALIAS
		{
			get
			{
				return this._C8ALIAS;
			}
			set
			{
				if ((this._C8ALIAS != value))
				{
					this.OnC8ALIASChanging(value);
					this.SendPropertyChanging();
					this._C8ALIAS = value;
					this.SendPropertyChanged("C8ALIAS");
					this.OnC8ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C9ALIAS", DbType="nVarChar(32)")]
		public string C9ALIAS
		{
			get
			{
				return this._C9ALIAS;
			}
			set
			{
				if ((this._C9ALIAS != value))
				{
					this.OnC9ALIASChanging(value);
					this.SendPropertyChanging();
					this._C9ALIAS = value;
					this.SendPropertyChanged("C9ALIAS");
					this.OnC9ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C10ALIAS", DbType="nVarChar(32)")]
		public string C10ALIAS
		{
			get
			{
				return this._C10ALIAS;
			}
			set
			{
				if ((this._C10ALIAS != value))
				{
					this.OnC10ALIASChanging(value);
					this.SendPropertyChanging();
					this._C10ALIAS = value;
					this.SendPropertyChanged("C10ALIAS");
					this.OnC10ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C11ALIAS", DbType="nVarChar(32)")]
		public string C11ALIAS
		{
			get
			{
				return this._C11ALIAS;
			}
			set
			{
				if ((this._C11ALIAS != value))
				{
					this.OnC11ALIASChanging(value);
					this.SendPropertyChanging();
					this._C11ALIAS = value;
					this.SendPropertyChanged("C11ALIAS");
					this.OnC11ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C12ALIAS", DbType="nVarChar(32)")]
		public string C12ALIAS
		{
			get
			{
				return this._C12ALIAS;
			}
			set
			{
				if ((this._C12ALIAS != value))
				{
					this.OnC12ALIASChanging(value);
					this.SendPropertyChanging();
					this._C12ALIAS = value;
					this.SendPropertyChanged("C12ALIAS");
					this.OnC12ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C13ALIAS", DbType="nVarChar(96)")]
		public string C13ALIAS
		{
			get
			{
				return this._C13ALIAS;
			}
			set
			{
				if ((this._C13ALIAS != value))
				{
					this.OnC13ALIASChanging(value);
					this.SendPropertyChanging();
					this._C13ALIAS = value;
					this.SendPropertyChanged("C13ALIAS");
					this.OnC13ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C14ALIAS", DbType="nVarChar(96)")]
		public string C14ALIAS
		{
			get
			{
				return this._C14ALIAS;
			}
			set
			{
				if ((this._C14ALIAS != value))
				{
					this.OnC14ALIASChanging(value);
					this.SendPropertyChanging();
					this._C14ALIAS = value;
					this.SendPropertyChanged("C14ALIAS");
					this.OnC14ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C15ALIAS", DbType="nVarChar(96)")]
		public string C15ALIAS
		{
			get
			{
				return this._C15ALIAS;
			}
			set
			{
				if ((this._C15ALIAS != value))
				{
					this.OnC15ALIASChanging(value);
					this.SendPropertyChanging();
					this._C15ALIAS = value;
					this.SendPropertyChanged("C15ALIAS");
					this.OnC15ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C16ALIAS", DbType="nVarChar(96)")]
		public string C16ALIAS
		{
			get
			{
				return this._C16ALIAS;
			}
			set
			{
				if ((this._C16ALIAS != value))
				{
					this.OnC16ALIASChanging(value);
					this.SendPropertyChanging();
					this._C16ALIAS = value;
					this.SendPropertyChanged("C16ALIAS");
					this.OnC16ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C29ALIAS", DbType="nVarChar(32)")]
		public string C29ALIAS
		{
			get
			{
				return this._C29ALIAS;
			}
			set
			{
				if ((this._C29ALIAS != value))
				{
					this.OnC29ALIASChanging(value);
					this.SendPropertyChanging();
					this._C29ALIAS = value;
					this.SendPropertyChanged("C29ALIAS");
					this.OnC29ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C30ALIAS", DbType="nVarChar(32)")]
		public string C30ALIAS
		{
			get
			{
				return this._C30ALIAS;
			}
			set
			{
				if ((this._C30ALIAS != value))
				{
					this.OnC30ALIASChanging(value);
					this.SendPropertyChanging();
					this._C30ALIAS = value;
					this.SendPropertyChanged("C30ALIAS");
					this.OnC30ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_C31ALIAS", DbType="nVarChar(32)")]
		public string C31ALIAS
		{
			get
			{
				return this._C31ALIAS;
			}
			set
			{
				if ((this._C31ALIAS != value))
				{
					this.OnC31ALIASChanging(value);
					this.SendPropertyChanging();
					this._C31ALIAS = value;
					this.SendPropertyChanged("C31ALIAS");
					this.OnC31ALIASChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDBL1", DbType="Float")]
		public System.Nullable<double> CDBL1
		{
			get
			{
				return this._CDBL1;
			}
			set
			{
				if ((this._CDBL1 != value))
				{
					this.OnCDBL1Changing(value);
					this.SendPropertyChanging();
					this._CDBL1 = value;
					this.SendPropertyChanged("CDBL1");
					this.OnCDBL1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDBL2", DbType="Float")]
		public System.Nullable<double> CDBL2
		{
			get
			{
				return this._CDBL2;
			}
			set
			{
				if ((this._CDBL2 != value))
				{
					this.OnCDBL2Changing(value);
					this.SendPropertyChanging();
					this._CDBL2 = value;
					this.SendPropertyChanged("CDBL2");
					this.OnCDBL2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDBL3", DbType="Float")]
		public System.Nullable<double> CDBL3
		{
			get
			{
				return this._CDBL3;
			}
			set
			{
				if ((this._CDBL3 != value))
				{
					this.OnCDBL3Changing(value);
					this.SendPropertyChanging();
					this._CDBL3 = value;
					this.SendPropertyChanged("CDBL3");
					this.OnCDBL3Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDBL4", DbType="Float")]
		public System.Nullable<double> CDBL4
		{
			get
			{
				return this._CDBL4;
			}
			set
			{
				if ((this._CDBL4 != value))
				{
					this.OnCDBL4Changing(value);
					this.SendPropertyChanging();
					this._CDBL4 = value;
					this.SendPropertyChanged("CDBL4");
					this.OnCDBL4Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CBOOL1", DbType="nChar(1)")]
		public string CBOOL1
		{
			get
			{
				return this._CBOOL1;
			}
			set
			{
				if ((this._CBOOL1 != value))
				{
					this.OnCBOOL1Changing(value);
					this.SendPropertyChanging();
					this._CBOOL1 = value;
					this.SendPropertyChanged("CBOOL1");
					this.OnCBOOL1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CBOOL2", DbType="nChar(1)")]
		public string CBOOL2
		{
			get
			{
				return this._CBOOL2;
			}
			set
			{
				if ((this._CBOOL2 != value))
				{
					this.OnCBOOL2Changing(value);
					this.SendPropertyChanging();
					this._CBOOL2 = value;
					this.SendPropertyChanged("CBOOL2");
					this.OnCBOOL2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CBOOL3", DbType="nChar(1)")]
		public string CBOOL3
		{
			get
			{
				return this._CBOOL3;
			}
			set
			{
				if ((this._CBOOL3 != value))
				{
					this.OnCBOOL3Changing(value);
					this.SendPropertyChanging();
					this._CBOOL3 = value;
					this.SendPropertyChanged("CBOOL3");
					this.OnCBOOL3Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CBOOL4", DbType="nChar(1)")]
		public string CBOOL4
		{
			get
			{
				return this._CBOOL4;
			}
			set
			{
				if ((this._CBOOL4 != value))
				{
					this.OnCBOOL4Changing(value);
					this.SendPropertyChanging();
					this._CBOOL4 = value;
					this.SendPropertyChanged("CBOOL4");
					this.OnCBOOL4Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDATE1", DbType="DateTime")]
		public System.Nullable<System.DateTime> CDATE1
		{
			get
			{
				return this._CDATE1;
			}
			set
			{
				if ((this._CDATE1 != value))
				{
					this.OnCDATE1Changing(value);
					this.SendPropertyChanging();
					this._CDATE1 = value;
					this.SendPropertyChanged("CDATE1");
					this.OnCDATE1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDATE2", DbType="DateTime")]
		public System.Nullable<System.DateTime> CDATE2
		{
			get
			{
				return this._CDATE2;
			}
			set
			{
				if ((this._CDATE2 != value))
				{
					this.OnCDATE2Changing(value);
					this.SendPropertyChanging();
					this._CDATE2 = value;
					this.SendPropertyChanged("CDATE2");
					this.OnCDATE2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDATE3", DbType="DateTime")]
		public System.Nullable<System.DateTime> CDATE3
		{
			get
			{
				return this._CDATE3;
			}
			set
			{
				if ((this._CDATE3 != value))
				{
					this.OnCDATE3Changing(value);
					this.SendPropertyChanging();
					this._CDATE3 = value;
					this.SendPropertyChanged("CDATE3");
					this.OnCDATE3Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CDATE4", DbType="DateTime")]
		public System.Nullable<System.DateTime> CDATE4
		{
			get
			{
				return this._CDATE4;
			}
			set
			{
				if ((this._CDATE4 != value))
				{
					this.OnCDATE4Changing(value);
					this.SendPropertyChanging();
					this._CDATE4 = value;
					this.SendPropertyChanged("CDATE4");
					this.OnCDATE4Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DECLAREWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> DECLAREWHEN
		{
			get
			{
				return this._DECLAREWHEN;
			}
			set
			{
				if ((this._DECLAREWHEN != value))
				{
					this.OnDECLAREWHENChanging(value);
					this.SendPropertyChanging();
					this._DECLAREWHEN = value;
					this.SendPropertyChanged("DECLAREWHEN");
					this.OnDECLAREWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PENDING_CLOSE", DbType="nChar(1)")]
		public string PENDING_CLOSE
		{
			get
			{
				return this._PENDING_CLOSE;
			}
			set
			{
				if ((this._PENDING_CLOSE != value))
				{
					this.OnPENDING_CLOSEChanging(value);
					this.SendPropertyChanging();
					this._PENDING_CLOSE = value;
					this.SendPropertyChanged("PENDING_CLOSE");
					this.OnPENDING_CLOSEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PENDING_IRM", DbType="Int")]
		public System.Nullable<int> PENDING_IRM
		{
			get
			{
				return this._PENDING_IRM;
			}
			set
			{
				if ((this._PENDING_IRM != value))
				{
					this.OnPENDING_IRMChanging(value);
					this.SendPropertyChanging();
					this._PENDING_IRM = value;
					this.SendPropertyChanged("PENDING_IRM");
					this.OnPENDING_IRMChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IRM", DbType="Int")]
		public System.Nullable<int> IRM
		{
			get
			{
				return this._IRM;
			}
			set
			{
				if ((this._IRM != value))
				{
					this.OnIRMChanging(value);
					this.SendPropertyChanging();
					this._IRM = value;
					this.SendPropertyChanged("IRM");
					this.OnIRMChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ARCHV_ID", DbType="Float")]
		public System.Nullable<double> ARCHV_ID
		{
			get
			{
				return this._ARCHV_ID;
			}
			set
			{
				if ((this._ARCHV_ID != value))
				{
					this.OnARCHV_IDChanging(value);
					this.SendPropertyChanging();
					this._ARCHV_ID = value;
					this.SendPropertyChanged("ARCHV_ID");
					this.OnARCHV_IDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LASTUSER", DbType="nVarChar(64)")]
		public string LASTUSER
		{
			get
			{
				return this._LASTUSER;
			}
			set
			{
				if ((this._LASTUSER != value))
				{
					this.OnLASTUSERChanging(value);
					this.SendPropertyChanging();
					this._LASTUSER = value;
					this.SendPropertyChanged("LASTUSER");
					this.OnLASTUSERChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RETAIN", DbType="Int")]
		public System.Nullable<int> RETAIN
		{
			get
			{
				return this._RETAIN;
			}
			set
			{
				if ((this._RETAIN != value))
				{
					this.OnRETAINChanging(value);
					this.SendPropertyChanging();
					this._RETAIN = value;
					this.SendPropertyChanged("RETAIN");
					this.OnRETAINChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LOGNODEADDR", DbType="nVarChar(32)")]
		public string LOGNODEADDR
		{
			get
			{
				return this._LOGNODEADDR;
			}
			set
			{
				if ((this._LOGNODEADDR != value))
				{
					this.OnLOGNODEADDRChanging(value);
					this.SendPropertyChanging();
					this._LOGNODEADDR = value;
					this.SendPropertyChanged("LOGNODEADDR");
					this.OnLOGNODEADDRChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DEFAULT_SECURITY", DbType="nChar(1)")]
		public string DEFAULT_SECURITY
		{
			get
			{
				return this._DEFAULT_SECURITY;
			}
			set
			{
				if ((this._DEFAULT_SECURITY != value))
				{
					this.OnDEFAULT_SECURITYChanging(value);
					this.SendPropertyChanging();
					this._DEFAULT_SECURITY = value;
					this.SendPropertyChanged("DEFAULT_SECURITY");
					this.OnDEFAULT_SECURITYChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IS_SECURED", DbType="nChar(1)")]
		public string IS_SECURED
		{
			get
			{
				return this._IS_SECURED;
			}
			set
			{
				if ((this._IS_SECURED != value))
				{
					this.OnIS_SECUREDChanging(value);
					this.SendPropertyChanging();
					this._IS_SECURED = value;
					this.SendPropertyChanged("IS_SECURED");
					this.OnIS_SECUREDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TYPE", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string TYPE
		{
			get
			{
				return this._TYPE;
			}
			set
			{
				if ((this._TYPE != value))
				{
					this.OnTYPEChanging(value);
					this.SendPropertyChanging();
					this._TYPE = value;
					this.SendPropertyChanged("TYPE");
					this.OnTYPEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MSG_ID", DbType="nVarChar(512)")]
		public string MSG_ID
		{
			get
			{
				return this._MSG_ID;
			}
			set
			{
				if ((this._MSG_ID != value))
				{
					this.OnMSG_IDChanging(value);
					this.SendPropertyChanging();
					this._MSG_ID = value;
					this.SendPropertyChanged("MSG_ID");
					this.OnMSG_IDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IS_EXTERNAL", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string IS_EXTERNAL
		{
			get
			{
				return this._IS_EXTERNAL;
			}
			set
			{
				if ((this._IS_EXTERNAL != value))
				{
					this.OnIS_EXTERNALChanging(value);
					this.SendPropertyChanging();
					this._IS_EXTERNAL = value;
					this.SendPropertyChanged("IS_EXTERNAL");
					this.OnIS_EXTERNALChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HAS_ATTACHMENT", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string HAS_ATTACHMENT
		{
			get
			{
				return this._HAS_ATTACHMENT;
			}
			set
			{
				if ((this._HAS_ATTACHMENT != value))
				{
					this.OnHAS_ATTACHMENTChanging(value);
					this.SendPropertyChanging();
					this._HAS_ATTACHMENT = value;
					this.SendPropertyChanged("HAS_ATTACHMENT");
					this.OnHAS_ATTACHMENTChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EXTRNL_AS_NRML", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string EXTRNL_AS_NRML
		{
			get
			{
				return this._EXTRNL_AS_NRML;
			}
			set
			{
				if ((this._EXTRNL_AS_NRML != value))
				{
					this.OnEXTRNL_AS_NRMLChanging(value);
					this.SendPropertyChanging();
					this._EXTRNL_AS_NRML = value;
					this.SendPropertyChanged("EXTRNL_AS_NRML");
					this.OnEXTRNL_AS_NRMLChanged();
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
					this.OnMODIFIED_OFFLINEChanging(value);
					this.SendPropertyChanging();
					this._MODIFIED_OFFLINE = value;
					this.SendPropertyChanged("MODIFIED_OFFLINE");
					this.OnMODIFIED_OFFLINEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EFFECTIVE_SECURITY", DbType="nChar(1)")]
		public string EFFECTIVE_SECURITY
		{
			get
			{
				return this._EFFECTIVE_SECURITY;
			}
			set
			{
				if ((this._EFFECTIVE_SECURITY != value))
				{
					this.OnEFFECTIVE_SECURITYChanging(value);
					this.SendPropertyChanging();
					this._EFFECTIVE_SECURITY = value;
					this.SendPropertyChanged("EFFECTIVE_SECURITY");
					this.OnEFFECTIVE_SECURITYChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_APP_EXTENSION", DbType="nVarChar(32)")]
		public string APP_EXTENSION
		{
			get
			{
				return this._APP_EXTENSION;
			}
			set
			{
				if ((this._APP_EXTENSION != value))
				{
					this.OnAPP_EXTENSIONChanging(value);
					this.SendPropertyChanging();
					this._APP_EXTENSION = value;
					this.SendPropertyChanged("APP_EXTENSION");
					this.OnAPP_EXTENSIONChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FILETRANSFERSTATE", DbType="Int NOT NULL")]
		public int FILETRANSFERSTATE
		{
			get
			{
				return this._FILETRANSFERSTATE;
			}
			set
			{
				if ((this._FILETRANSFERSTATE != value))
				{
					this.OnFILETRANSFERSTATEChanging(value);
					this.SendPropertyChanging();
					this._FILETRANSFERSTATE = value;
					this.SendPropertyChanged("FILETRANSFERSTATE");
					this.OnFILETRANSFERSTATEChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OFFSITE_EDITWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> OFFSITE_EDITWHEN
		{
			get
			{
				return this._OFFSITE_EDITWHEN;
			}
			set
			{
				if ((this._OFFSITE_EDITWHEN != value))
				{
					this.OnOFFSITE_EDITWHENChanging(value);
					this.SendPropertyChanging();
					this._OFFSITE_EDITWHEN = value;
					this.SendPropertyChanged("OFFSITE_EDITWHEN");
					this.OnOFFSITE_EDITWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OFFSITE_ENTRYWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> OFFSITE_ENTRYWHEN
		{
			get
			{
				return this._OFFSITE_ENTRYWHEN;
			}
			set
			{
				if ((this._OFFSITE_ENTRYWHEN != value))
				{
					this.OnOFFSITE_ENTRYWHENChanging(value);
					this.SendPropertyChanging();
					this._OFFSITE_ENTRYWHEN = value;
					this.SendPropertyChanged("OFFSITE_ENTRYWHEN");
					this.OnOFFSITE_ENTRYWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OFFSITE_EDITPROFILEWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> OFFSITE_EDITPROFILEWHEN
		{
			get
			{
				return this._OFFSITE_EDITPROFILEWHEN;
			}
			set
			{
				if ((this._OFFSITE_EDITPROFILEWHEN != value))
				{
					this.OnOFFSITE_EDITPROFILEWHENChanging(value);
					this.SendPropertyChanging();
					this._OFFSITE_EDITPROFILEWHEN = value;
					this.SendPropertyChanged("OFFSITE_EDITPROFILEWHEN");
					this.OnOFFSITE_EDITPROFILEWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IGNORE_DURING_SYNC", DbType="nChar(1) NOT NULL", CanBeNull=false)]
		public string IGNORE_DURING_SYNC
		{
			get
			{
				return this._IGNORE_DURING_SYNC;
			}
			set
			{
				if ((this._IGNORE_DURING_SYNC != value))
				{
					this.OnIGNORE_DURING_SYNCChanging(value);
					this.SendPropertyChanging();
					this._IGNORE_DURING_SYNC = value;
					this.SendPropertyChanged("IGNORE_DURING_SYNC");
					this.OnIGNORE_DURING_SYNCChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FILEENTRYWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> FILEENTRYWHEN
		{
			get
			{
				return this._FILEENTRYWHEN;
			}
			set
			{
				if ((this._FILEENTRYWHEN != value))
				{
					this.OnFILEENTRYWHENChanging(value);
					this.SendPropertyChanging();
					this._FILEENTRYWHEN = value;
					this.SendPropertyChanged("FILEENTRYWHEN");
					this.OnFILEENTRYWHENChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FILEEDITWHEN", DbType="DateTime")]
		public System.Nullable<System.DateTime> FILEEDITWHEN
		{
			get
			{
				return this._FILEEDITWHEN;
			}
			set
			{
				if ((this._FILEEDITWHEN != value))
				{
					this.OnFILEEDITWHENChanging(value);
					this.SendPropertyChanging();
					this._FILEEDITWHEN = value;
					this.SendPropertyChanged("FILEEDITWHEN");
					this.OnFILEEDITWHENChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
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

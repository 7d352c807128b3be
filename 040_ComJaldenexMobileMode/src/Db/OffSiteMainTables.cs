// Tables of the main offsite database (OffSiteMain) that have no entity class elsewhere; columns from the code that reads and writes them and from the SQL in OffSiteMainDbUtils.
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Jaldenex.MobileMode.Db
{
	/// <summary>
	/// One row: the database version the Config check compares with the assembly's.
	/// </summary>
	[Table(Name="Config")]
	public class Config
	{
		[Column(Storage="_Version", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this._Version = value;
				}
			}
		}
		private string _Version;

	}

	/// <summary>
	/// One row per DMS server the repository synchronises with.
	/// </summary>
	[Table(Name="Sessions")]
	public class Sessions
	{
		[Column(Storage="_SessionID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SessionID
		{
			get
			{
				return this._SessionID;
			}
			set
			{
				if ((this._SessionID != value))
				{
					this._SessionID = value;
				}
			}
		}
		private int _SessionID;

		[Column(Storage="_SessionName", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string SessionName
		{
			get
			{
				return this._SessionName;
			}
			set
			{
				if ((this._SessionName != value))
				{
					this._SessionName = value;
				}
			}
		}
		private string _SessionName;

	}

	/// <summary>
	/// Each synchronised DMS database and the primary database it belongs to.
	/// </summary>
	[Table(Name="Databases")]
	public class Databases
	{
		[Column(Storage="_DatabaseName", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string DatabaseName
		{
			get
			{
				return this._DatabaseName;
			}
			set
			{
				if ((this._DatabaseName != value))
				{
					this._DatabaseName = value;
				}
			}
		}
		private string _DatabaseName;

		[Column(Storage="_PrimaryDatabaseName", DbType="NVarChar(32) NOT NULL", CanBeNull=false)]
		public string PrimaryDatabaseName
		{
			get
			{
				return this._PrimaryDatabaseName;
			}
			set
			{
				if ((this._PrimaryDatabaseName != value))
				{
					this._PrimaryDatabaseName = value;
				}
			}
		}
		private string _PrimaryDatabaseName;

		[Column(Storage="_GUID", DbType="NVarChar(64) NOT NULL", CanBeNull=false)]
		public string GUID
		{
			get
			{
				return this._GUID;
			}
			set
			{
				if ((this._GUID != value))
				{
					this._GUID = value;
				}
			}
		}
		private string _GUID;

	}

	/// <summary>
	/// Sync state per primary database (Y/N flags).
	/// </summary>
	[Table(Name="PrimaryDatabases")]
	public class PrimaryDatabases
	{
		[Column(Storage="_PrimaryDatabaseName", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string PrimaryDatabaseName
		{
			get
			{
				return this._PrimaryDatabaseName;
			}
			set
			{
				if ((this._PrimaryDatabaseName != value))
				{
					this._PrimaryDatabaseName = value;
				}
			}
		}
		private string _PrimaryDatabaseName;

		[Column(Storage="_UserName", DbType="NVarChar(256)")]
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				if ((this._UserName != value))
				{
					this._UserName = value;
				}
			}
		}
		private string _UserName;

		[Column(Storage="_WasSyncCompleted", DbType="NChar(1) NOT NULL", CanBeNull=false)]
		public string WasSyncCompleted
		{
			get
			{
				return this._WasSyncCompleted;
			}
			set
			{
				if ((this._WasSyncCompleted != value))
				{
					this._WasSyncCompleted = value;
				}
			}
		}
		private string _WasSyncCompleted;

		[Column(Storage="_IsFullSyncNeeded", DbType="NChar(1) NOT NULL", CanBeNull=false)]
		public string IsFullSyncNeeded
		{
			get
			{
				return this._IsFullSyncNeeded;
			}
			set
			{
				if ((this._IsFullSyncNeeded != value))
				{
					this._IsFullSyncNeeded = value;
				}
			}
		}
		private string _IsFullSyncNeeded;

		[Column(Storage="_LastSyncBegan", DbType="DateTime")]
		public System.Nullable<System.DateTime> LastSyncBegan
		{
			get
			{
				return this._LastSyncBegan;
			}
			set
			{
				if ((this._LastSyncBegan != value))
				{
					this._LastSyncBegan = value;
				}
			}
		}
		private System.Nullable<System.DateTime> _LastSyncBegan;

	}

	/// <summary>
	/// Which databases a session (server) offers.
	/// </summary>
	[Table(Name="ServerDatabaseMap")]
	public class ServerDatabaseMap
	{
		[Column(Storage="_SessionDatabaseMapID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SessionDatabaseMapID
		{
			get
			{
				return this._SessionDatabaseMapID;
			}
			set
			{
				if ((this._SessionDatabaseMapID != value))
				{
					this._SessionDatabaseMapID = value;
				}
			}
		}
		private int _SessionDatabaseMapID;

		[Column(Storage="_SessionID", DbType="Int NOT NULL")]
		public int SessionID
		{
			get
			{
				return this._SessionID;
			}
			set
			{
				if ((this._SessionID != value))
				{
					this._SessionID = value;
				}
			}
		}
		private int _SessionID;

		[Column(Storage="_DatabaseName", DbType="NVarChar(32) NOT NULL", CanBeNull=false)]
		public string DatabaseName
		{
			get
			{
				return this._DatabaseName;
			}
			set
			{
				if ((this._DatabaseName != value))
				{
					this._DatabaseName = value;
				}
			}
		}
		private string _DatabaseName;

		[Column(Storage="_IsNear", DbType="NChar(1)")]
		public string IsNear
		{
			get
			{
				return this._IsNear;
			}
			set
			{
				if ((this._IsNear != value))
				{
					this._IsNear = value;
				}
			}
		}
		private string _IsNear;

	}

	/// <summary>
	/// Additional properties of the DMS configuration.
	/// </summary>
	[Table(Name="AdditionalProperties")]
	public class AdditionalProperties
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_Name", DbType="NVarChar(256)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this._Name = value;
				}
			}
		}
		private string _Name;

		[Column(Storage="_Value", DbType="NVarChar(1024)")]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this._Value = value;
				}
			}
		}
		private string _Value;

	}

	/// <summary>
	/// Additional properties of one session.
	/// </summary>
	[Table(Name="SessionAdditionalProperties")]
	public class SessionAdditionalProperties
	{
		[Column(Storage="_SessionID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SessionID
		{
			get
			{
				return this._SessionID;
			}
			set
			{
				if ((this._SessionID != value))
				{
					this._SessionID = value;
				}
			}
		}
		private int _SessionID;

		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_Name", DbType="NVarChar(256)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this._Name = value;
				}
			}
		}
		private string _Name;

		[Column(Storage="_Value", DbType="NVarChar(1024)")]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this._Value = value;
				}
			}
		}
		private string _Value;

	}

	/// <summary>
	/// Additional properties of one database of a session.
	/// </summary>
	[Table(Name="SessionDatabaseMapAdditionalProperties")]
	public class SessionDatabaseMapAdditionalProperties
	{
		[Column(Storage="_SessionDatabaseMapID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SessionDatabaseMapID
		{
			get
			{
				return this._SessionDatabaseMapID;
			}
			set
			{
				if ((this._SessionDatabaseMapID != value))
				{
					this._SessionDatabaseMapID = value;
				}
			}
		}
		private int _SessionDatabaseMapID;

		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_Name", DbType="NVarChar(256)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this._Name = value;
				}
			}
		}
		private string _Name;

		[Column(Storage="_Value", DbType="NVarChar(1024)")]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this._Value = value;
				}
			}
		}
		private string _Value;

	}

	/// <summary>
	/// The folders chosen for synchronisation: inclusions ("Y") and exclusions.
	/// </summary>
	[Table(Name="CurrentSelections")]
	public class CurrentSelections
	{
		[Column(Storage="_DatabaseName", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string DatabaseName
		{
			get
			{
				return this._DatabaseName;
			}
			set
			{
				if ((this._DatabaseName != value))
				{
					this._DatabaseName = value;
				}
			}
		}
		private string _DatabaseName;

		[Column(Storage="_PRJ_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int PRJ_ID
		{
			get
			{
				return this._PRJ_ID;
			}
			set
			{
				if ((this._PRJ_ID != value))
				{
					this._PRJ_ID = value;
				}
			}
		}
		private int _PRJ_ID;

		[Column(Storage="_IsInclusion", DbType="NChar(1) NOT NULL", CanBeNull=false)]
		public string IsInclusion
		{
			get
			{
				return this._IsInclusion;
			}
			set
			{
				if ((this._IsInclusion != value))
				{
					this._IsInclusion = value;
				}
			}
		}
		private string _IsInclusion;

	}

	/// <summary>
	/// Offline changes that could not be applied to the DMS.
	/// </summary>
	[Table(Name="Conflicts")]
	public class Conflicts
	{
		[Column(Storage="_SID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this._SID = value;
				}
			}
		}
		private int _SID;

		[Column(Storage="_DatabaseName", DbType="NVarChar(32) NOT NULL", CanBeNull=false)]
		public string DatabaseName
		{
			get
			{
				return this._DatabaseName;
			}
			set
			{
				if ((this._DatabaseName != value))
				{
					this._DatabaseName = value;
				}
			}
		}
		private string _DatabaseName;

		[Column(Storage="_Docnum", DbType="Float NOT NULL")]
		public double Docnum
		{
			get
			{
				return this._Docnum;
			}
			set
			{
				if ((this._Docnum != value))
				{
					this._Docnum = value;
				}
			}
		}
		private double _Docnum;

		[Column(Storage="_Version", DbType="Int NOT NULL")]
		public int Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this._Version = value;
				}
			}
		}
		private int _Version;

		[Column(Storage="_ChangeType", DbType="Int NOT NULL")]
		public int ChangeType
		{
			get
			{
				return this._ChangeType;
			}
			set
			{
				if ((this._ChangeType != value))
				{
					this._ChangeType = value;
				}
			}
		}
		private int _ChangeType;

		[Column(Storage="_ConflictType", DbType="Int NOT NULL")]
		public int ConflictType
		{
			get
			{
				return this._ConflictType;
			}
			set
			{
				if ((this._ConflictType != value))
				{
					this._ConflictType = value;
				}
			}
		}
		private int _ConflictType;

		[Column(Storage="_AdditionalInfo", DbType="NVarChar(1024)")]
		public string AdditionalInfo
		{
			get
			{
				return this._AdditionalInfo;
			}
			set
			{
				if ((this._AdditionalInfo != value))
				{
					this._AdditionalInfo = value;
				}
			}
		}
		private string _AdditionalInfo;

		[Column(Storage="_OnUpdatedError", DbType="Int")]
		public System.Nullable<int> OnUpdatedError
		{
			get
			{
				return this._OnUpdatedError;
			}
			set
			{
				if ((this._OnUpdatedError != value))
				{
					this._OnUpdatedError = value;
				}
			}
		}
		private System.Nullable<int> _OnUpdatedError;

		[Column(Storage="_Folder", DbType="Int")]
		public System.Nullable<int> Folder
		{
			get
			{
				return this._Folder;
			}
			set
			{
				if ((this._Folder != value))
				{
					this._Folder = value;
				}
			}
		}
		private System.Nullable<int> _Folder;

	}

	/// <summary>
	/// Tree depth seen per task type (for the progress estimate).
	/// </summary>
	[Table(Name="TaskDepthStats")]
	public class TaskDepthStats
	{
		[Column(Storage="_Task_type", DbType="Int NOT NULL", Name="task_type", IsPrimaryKey=true)]
		public int Task_type
		{
			get
			{
				return this._Task_type;
			}
			set
			{
				if ((this._Task_type != value))
				{
					this._Task_type = value;
				}
			}
		}
		private int _Task_type;

		[Column(Storage="_Max_depth", DbType="Int NOT NULL", Name="max_depth")]
		public int Max_depth
		{
			get
			{
				return this._Max_depth;
			}
			set
			{
				if ((this._Max_depth != value))
				{
					this._Max_depth = value;
				}
			}
		}
		private int _Max_depth;

		[Column(Storage="_Min_depth", DbType="Int NOT NULL", Name="min_depth")]
		public int Min_depth
		{
			get
			{
				return this._Min_depth;
			}
			set
			{
				if ((this._Min_depth != value))
				{
					this._Min_depth = value;
				}
			}
		}
		private int _Min_depth;

		[Column(Storage="_Total_depth", DbType="Int NOT NULL", Name="total_depth")]
		public int Total_depth
		{
			get
			{
				return this._Total_depth;
			}
			set
			{
				if ((this._Total_depth != value))
				{
					this._Total_depth = value;
				}
			}
		}
		private int _Total_depth;

		[Column(Storage="_Total_num_seen", DbType="Int NOT NULL", Name="total_num_seen")]
		public int Total_num_seen
		{
			get
			{
				return this._Total_num_seen;
			}
			set
			{
				if ((this._Total_num_seen != value))
				{
					this._Total_num_seen = value;
				}
			}
		}
		private int _Total_num_seen;

	}

	/// <summary>
	/// Groups of sync tasks, a tree kept as nested left/right visit numbers (see createTaskGroupsTable).
	/// </summary>
	[Table(Name="TaskGroups")]
	public class TaskGroups
	{
		[Column(Storage="_Group_id", DbType="Int NOT NULL", Name="group_id", IsPrimaryKey=true)]
		public int Group_id
		{
			get
			{
				return this._Group_id;
			}
			set
			{
				if ((this._Group_id != value))
				{
					this._Group_id = value;
				}
			}
		}
		private int _Group_id;

		[Column(Storage="_Group_name", DbType="NVarChar(256)", Name="group_name")]
		public string Group_name
		{
			get
			{
				return this._Group_name;
			}
			set
			{
				if ((this._Group_name != value))
				{
					this._Group_name = value;
				}
			}
		}
		private string _Group_name;

		[Column(Storage="_Group_order", DbType="Int NOT NULL", Name="group_order")]
		public int Group_order
		{
			get
			{
				return this._Group_order;
			}
			set
			{
				if ((this._Group_order != value))
				{
					this._Group_order = value;
				}
			}
		}
		private int _Group_order;

		[Column(Storage="_Status", DbType="Int NOT NULL", Name="status")]
		public int Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this._Status = value;
				}
			}
		}
		private int _Status;

		[Column(Storage="_Error_id", DbType="Int NOT NULL", Name="error_id")]
		public int Error_id
		{
			get
			{
				return this._Error_id;
			}
			set
			{
				if ((this._Error_id != value))
				{
					this._Error_id = value;
				}
			}
		}
		private int _Error_id;

		[Column(Storage="_Completed_task_count", DbType="Int NOT NULL", Name="completed_task_count")]
		public int Completed_task_count
		{
			get
			{
				return this._Completed_task_count;
			}
			set
			{
				if ((this._Completed_task_count != value))
				{
					this._Completed_task_count = value;
				}
			}
		}
		private int _Completed_task_count;

		[Column(Storage="_Parent_group_id", DbType="Int", Name="parent_group_id")]
		public System.Nullable<int> Parent_group_id
		{
			get
			{
				return this._Parent_group_id;
			}
			set
			{
				if ((this._Parent_group_id != value))
				{
					this._Parent_group_id = value;
				}
			}
		}
		private System.Nullable<int> _Parent_group_id;

		[Column(Storage="_Left_visit", DbType="Int NOT NULL", Name="left_visit")]
		public int Left_visit
		{
			get
			{
				return this._Left_visit;
			}
			set
			{
				if ((this._Left_visit != value))
				{
					this._Left_visit = value;
				}
			}
		}
		private int _Left_visit;

		[Column(Storage="_Right_visit", DbType="Int NOT NULL", Name="right_visit")]
		public int Right_visit
		{
			get
			{
				return this._Right_visit;
			}
			set
			{
				if ((this._Right_visit != value))
				{
					this._Right_visit = value;
				}
			}
		}
		private int _Right_visit;

		[Column(Storage="_Type", DbType="Int", Name="type")]
		public System.Nullable<int> Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this._Type = value;
				}
			}
		}
		private System.Nullable<int> _Type;

		[Column(Storage="_Error_additional_info", DbType="NVarChar(256)", Name="error_additional_info")]
		public string Error_additional_info
		{
			get
			{
				return this._Error_additional_info;
			}
			set
			{
				if ((this._Error_additional_info != value))
				{
					this._Error_additional_info = value;
				}
			}
		}
		private string _Error_additional_info;

		[Column(Storage="_Is_paused", DbType="NChar(1) NOT NULL", Name="is_paused", CanBeNull=false)]
		public string Is_paused
		{
			get
			{
				return this._Is_paused;
			}
			set
			{
				if ((this._Is_paused != value))
				{
					this._Is_paused = value;
				}
			}
		}
		private string _Is_paused;

		[Column(Storage="_Group_database", DbType="NVarChar(32)", Name="group_database")]
		public string Group_database
		{
			get
			{
				return this._Group_database;
			}
			set
			{
				if ((this._Group_database != value))
				{
					this._Group_database = value;
				}
			}
		}
		private string _Group_database;

		[Column(Storage="_Group_item_id", DbType="Int", Name="group_item_id")]
		public System.Nullable<int> Group_item_id
		{
			get
			{
				return this._Group_item_id;
			}
			set
			{
				if ((this._Group_item_id != value))
				{
					this._Group_item_id = value;
				}
			}
		}
		private System.Nullable<int> _Group_item_id;

	}

	/// <summary>
	/// Subscribed folder trees per database (see createInclusionPathTreesTable).
	/// </summary>
	[Table(Name="InclusionPathTrees")]
	public class InclusionPathTrees
	{
		[Column(Storage="_DatabaseName", DbType="NVarChar(32) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string DatabaseName
		{
			get
			{
				return this._DatabaseName;
			}
			set
			{
				if ((this._DatabaseName != value))
				{
					this._DatabaseName = value;
				}
			}
		}
		private string _DatabaseName;

		[Column(Storage="_TREE_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int TREE_ID
		{
			get
			{
				return this._TREE_ID;
			}
			set
			{
				if ((this._TREE_ID != value))
				{
					this._TREE_ID = value;
				}
			}
		}
		private int _TREE_ID;

		[Column(Storage="_Type", DbType="Int NOT NULL")]
		public int Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this._Type = value;
				}
			}
		}
		private int _Type;

	}

	/// <summary>
	/// One flag row: 0 no offline content change, 1 changed, 2 reported.
	/// </summary>
	[Table(Name="Status")]
	public class Status
	{
		[Column(Storage="_PercentageDone", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int PercentageDone
		{
			get
			{
				return this._PercentageDone;
			}
			set
			{
				if ((this._PercentageDone != value))
				{
					this._PercentageDone = value;
				}
			}
		}
		private int _PercentageDone;

	}

}

namespace Com.Jaldenex.MobileMode.Db
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// The main offsite database (OffSiteMain.sdf): sessions, databases, sync tasks and their
	/// groups, conflicts, selections and statistics. Built the same way as Iman; DBManager opens
	/// it and, without a blank template, creates it with CreateDatabase.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OffSiteMain")]
	public class OffSiteMain : System.Data.Linq.DataContext
	{
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		public OffSiteMain(string connection) :
				base(connection, mappingSource)
		{
		}

		public OffSiteMain(System.Data.IDbConnection connection) :
				base(connection, mappingSource)
		{
		}

		public OffSiteMain(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		public OffSiteMain(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		public System.Data.Linq.Table<Config> Config
		{
			get
			{
				return this.GetTable<Config>();
			}
		}

		public System.Data.Linq.Table<Sessions> Sessions
		{
			get
			{
				return this.GetTable<Sessions>();
			}
		}

		public System.Data.Linq.Table<Databases> Databases
		{
			get
			{
				return this.GetTable<Databases>();
			}
		}

		public System.Data.Linq.Table<PrimaryDatabases> PrimaryDatabases
		{
			get
			{
				return this.GetTable<PrimaryDatabases>();
			}
		}

		public System.Data.Linq.Table<ServerDatabaseMap> ServerDatabaseMap
		{
			get
			{
				return this.GetTable<ServerDatabaseMap>();
			}
		}

		public System.Data.Linq.Table<AdditionalProperties> AdditionalProperties
		{
			get
			{
				return this.GetTable<AdditionalProperties>();
			}
		}

		public System.Data.Linq.Table<SessionAdditionalProperties> SessionAdditionalProperties
		{
			get
			{
				return this.GetTable<SessionAdditionalProperties>();
			}
		}

		public System.Data.Linq.Table<SessionDatabaseMapAdditionalProperties> SessionDatabaseMapAdditionalProperties
		{
			get
			{
				return this.GetTable<SessionDatabaseMapAdditionalProperties>();
			}
		}

		public System.Data.Linq.Table<UserPreferences> UserPreferences
		{
			get
			{
				return this.GetTable<UserPreferences>();
			}
		}

		public System.Data.Linq.Table<CurrentSelections> CurrentSelections
		{
			get
			{
				return this.GetTable<CurrentSelections>();
			}
		}

		public System.Data.Linq.Table<Conflicts> Conflicts
		{
			get
			{
				return this.GetTable<Conflicts>();
			}
		}

		public System.Data.Linq.Table<Tasks> Tasks
		{
			get
			{
				return this.GetTable<Tasks>();
			}
		}

		public System.Data.Linq.Table<TaskGroups> TaskGroups
		{
			get
			{
				return this.GetTable<TaskGroups>();
			}
		}

		public System.Data.Linq.Table<TaskTimeStats> TaskTimeStats
		{
			get
			{
				return this.GetTable<TaskTimeStats>();
			}
		}

		public System.Data.Linq.Table<TaskDepthStats> TaskDepthStats
		{
			get
			{
				return this.GetTable<TaskDepthStats>();
			}
		}

		public System.Data.Linq.Table<TaskTraversalStats> TaskTraversalStats
		{
			get
			{
				return this.GetTable<TaskTraversalStats>();
			}
		}

		public System.Data.Linq.Table<InclusionPathTrees> InclusionPathTrees
		{
			get
			{
				return this.GetTable<InclusionPathTrees>();
			}
		}

		public System.Data.Linq.Table<Status> Status
		{
			get
			{
				return this.GetTable<Status>();
			}
		}
	}
}

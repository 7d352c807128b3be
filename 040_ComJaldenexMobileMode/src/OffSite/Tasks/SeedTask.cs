/*
 * Seeds the sync task queue for one primary database by asking the DMS for the user's sync
 * selections. InternalPerform wraps the caller's stop predicate, then seedTasks seeds
 * conflict-discovery tasks first. After that it takes one of two paths: a full sync, or one replay
 * task per database. A full sync resets change-event queues, reads each database's sync items and
 * preferences, resets the comparison caches, writes the current selections, unmarks projects and
 * writes the task list. resetSyncCaches fills the My Favorites and My Matters IDs that
 * primaryDatabaseItemsToTasks compares against, so it must run before that method is enumerated.
 * Every DMS helper reuses the task's own connection when its server session already covers the
 * database, and otherwise borrows a pooled connection and releases it afterwards.
 */
using System;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Registry_Settings;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;
using System.Windows.Forms;
using OffSiteMain = Com.Jaldenex.MobileMode.Db.OffSiteMain;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
	using Tasks = Com.Jaldenex.MobileMode.Db.Tasks;

	/// <summary>
	/// This task generates a list of tasks by querying the DMS for information about my Favorites, my Matters, etc.
	/// It will create one document update task for each of those items.
	/// </summary>
	internal class SeedTask : SyncTask
	{
		private readonly ILog log = LogManager.GetLogger(typeof (SeedTask));
		/// <summary>
		/// Object and tree IDs of the user's My Matters folder, filled by getMyMattersIDs. They
		/// stay at -1 until a lookup succeeds.
		/// </summary>
		private int myMattersID = -1;
		private int myMattersTreeID = -1;
		/// <summary>
		/// Object and tree IDs of the My Favorites folder, filled by getMyFavoritesIDs. The tree ID
		/// is matched against each perspective folder's tree ID when primary-database tasks are
		/// built.
		/// </summary>
		private int myFavoritesID = -1;
		private int myFavoritesTreeID = -1;
		/// <summary>
		/// Stop check consulted between every step. Until InternalPerform replaces it with a
		/// wrapper around the caller's predicate, it never asks to stop.
		/// </summary>
		private Func<bool> stop = () => false;
		/// <summary>
		/// Result of seedFullSyncTasks. It is reset at the start of fullSync, so a stop partway
		/// through leaves it false and seedTasks reports failure.
		/// </summary>
		private bool fullSyncSeeded;
		private static object m_locker = new object();

		override protected void InternalPerform([NotNull] Func<bool> shouldStop_)
		{
			// Each stop check also pumps the Windows message queue through DoEvents. When the
			// caller asks to abort, it marks the task unsuccessful before returning true.
			stop = () =>
				{
					System.Windows.Forms.Application.DoEvents();
					if (shouldStop_())
					{
						if (log.IsDebugEnabled)
						{
							log.Debug("SeedTask.InternalPerform() aborted");
						}
						Success = false;
						return true;
					}
					return false;
				};

			if (stop())
			{
				return;
			}
			Success = seedTasks();
		}

		internal bool hasSyncCompleted()
		{
			return DBManager.GetMainDatum(db => db.PrimaryDatabases.Where(x => x.PrimaryDatabaseName == PrimaryDatabaseName && x.WasSyncCompleted == "Y").Any());
		}

		/// <summary>
		/// Returns true without seeding when the registry flag turns seeding off.
		/// Conflict-discovery tasks are seeded before either sync path is chosen. On the full-sync
		/// path the result is fullSyncSeeded; on the change-queue path the method returns true
		/// after the replay tasks are written.
		/// </summary>
		internal bool seedTasks()
		{
			if (!Reg.ShouldSeed)
			{
				return true;
			}
			if (stop())
			{
				return false;
			}
			seedConflictDiscovery();

			if (stop())
			{
				return false;
			}
			if (SyncTaskUtils.shouldFullSync(PrimaryDatabaseName))
			{
				fullSync();
				return fullSyncSeeded;
			}
			else
			{
				seedChangeQueueTasks();
			}

			return true;
		}
		
		/// <summary>
		/// Asks SyncManager to run cleanup and post-hoc path processing, and logs in first when a
		/// login is required. When the server supports change-event queues, they are deleted and
		/// recreated. The full-sync-needed flag is cleared before the tasks are seeded.
		/// </summary>
		internal void fullSync()
		{
			fullSyncSeeded = false;
			SyncManager.ShouldRunCleanup = true;
			SyncManager.ShouldRunPostHocPaths = true;

			if (DmsConnectionPool.isLoginAbsolutelyRequired())
			{
				DmsConnectionPool.login(Callback, stop);
			}
			if (doesServerSupportChangeQueues())
			{
				resetEventQueues();
			}

			if (stop())
			{
				return;
			}
			SyncTaskUtils.setFullSyncNeeded(PrimaryDatabaseName, false);

			if (stop())
			{
				return;
			}
			fullSyncSeeded = seedFullSyncTasks();
		}
		
		internal bool resetEventQueues()
		{
			return resetEventQueues(log, OnlineDMS, PrimaryDatabaseName, QueueName);
		}

		internal static bool resetEventQueues([NotNull] ILog log_, [NotNull] Connection OnlineDMS_,
			[NotNull] string strPrimaryDatabaseName_,
			[NotNull] string QueueName_)
		{
			// Candidate databases: every connected database sharing this primary database name,
			// filtered through the registry's recent-database list.
			var databases = OffSiteRegistry.getRecentDatabases(OffSiteMainDbUtils.getAllDatabaseNamesWithSamePrimaryDatabaseName(strPrimaryDatabaseName_, DmsConnectionPool.getConnectedDatabaseNames()), strPrimaryDatabaseName_);
			var success = true;
			foreach (var dbname in databases)
			{
                // The task's connection is used when its server session already lists this
                // database; otherwise a pooled connection is borrowed and released after the
                // reset.
                Connection conn = OnlineDMS_;
				var bRelease = false;
                if (!DmsConnectionPool.getDatabaseNamesBySession(OnlineDMS_.Dms.Server).Contains(dbname))
                {
                   conn = DmsConnectionPool.getDms(dbname);
                    bRelease = true;
                }
                
                // With no connection for a database, the whole method returns false and the
                // remaining databases are not reset.
                if (conn == null)
                {
                    return false;
                }

                // A failed reset is remembered, but the loop still resets the remaining databases.
                if (!resetEventQueue(log_, conn, dbname, QueueName_))
				{
					success = false;
				}

                if (bRelease)
                {
                    DmsConnectionPool.releaseDms(conn);
                }
			}
			return success;
		}

		/// <summary>
		/// Deletes and then recreates the named change-event queue, discarding the latest event ID
		/// returned by the create call. If the delete fails, the method returns false before
		/// attempting the create.
		/// </summary>
		internal static bool resetEventQueue([NotNull] ILog log_, [NotNull] Connection OnlineDMS_, [NotNull] string dbname_, [NotNull] string QueueName_)
		{
			string strLatestEventID;
			log_.Info(dbname_ + ", " + QueueName_);
			if (!DmsComUtils.Call(log_, "DeleteChangeEventQueue", ()=>OnlineDMS_.Dms.DeleteChangeEventQueue(dbname_, QueueName_)))
			{
				return false;
			}

			if (!DmsComUtils.Call(log_, "CreateChangeEventQueue", ()=>OnlineDMS_.Dms.CreateChangeEventQueue(dbname_, QueueName_, out strLatestEventID)))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the user's sync preference list for one database. Returns null when no connection
		/// is available or the DMS call fails, and releases a borrowed connection on both the
		/// failure and success paths.
		/// </summary>
		[CanBeNull]
		internal NRSyncPref getSyncPref([NotNull] string strDatabaseName_)
		{
            NRSyncPref syncPref = null;
            Connection conn = OnlineDMS;
            var bRelease = false;
            if (!DmsConnectionPool.getDatabaseNamesBySession(OnlineDMS.Dms.Server).Contains(strDatabaseName_))
            {
                conn = DmsConnectionPool.getDms(strDatabaseName_);
                bRelease = true;
            }

            if (conn == null)
            {
                return syncPref;
            }

            if (!DmsComUtils.Call(log, "GetUserSyncPreferenceList", ()=>conn.Dms.GetUserSyncPreferenceList(strDatabaseName_, out syncPref)))
			{
                if (bRelease)
                {
                    DmsConnectionPool.releaseDms(conn);
                }
                return null;
			}

            if (bRelease)
            {
                DmsConnectionPool.releaseDms(conn);
            }
            return syncPref;
		}

		/// <summary>
		/// Only folder-based item types are looked up with SelectFolderEx; any other type, such as
		/// a document, yields null. For a folder type, null means the folder could not be selected,
		/// which pointsToNonExistentFolderOnline treats as missing online.
		/// </summary>
		[CanBeNull]
		internal NRFolderEx getFolderFromSyncItem([NotNull] string strDatabaseName_, [NotNull] NRSyncItem syncitem_)
		{
            NRFolderEx folder = null;
            Connection conn = OnlineDMS;
            var bRelease = false;
            if (!DmsConnectionPool.getDatabaseNamesBySession(OnlineDMS.Dms.Server).Contains(strDatabaseName_))
            {
                conn = DmsConnectionPool.getDms(strDatabaseName_);
                bRelease = true;
            }

            if (conn == null)
            {
                return folder;
            }

            switch (syncitem_.ItemType)
			{
				case SyncItemType.PerspectiveFolder:
				case SyncItemType.IncludeLocalFolderContents:
				case SyncItemType.PerspectiveFolderStructure:
				case SyncItemType.IntelligentFolder:
					if (log.IsDebugEnabled)
					{
						log.Debug("SeedTask.getFolderFromSyncItem() - OnlineDMS.Dms.SelectFolderEx : Database " + strDatabaseName_ + ", Folder ID: " + syncitem_.ItemId);
					}
					if (!DmsComUtils.Call(log, "SelectFolderEx", ()=>conn.Dms.SelectFolderEx(strDatabaseName_, syncitem_.ItemId, out folder)))
					{
                        if (bRelease)
                        {
                            DmsConnectionPool.releaseDms(conn);
                        }
                        return null;
					}
					break;
			}
            if (bRelease)
            {
                DmsConnectionPool.releaseDms(conn);
            }
            return folder;
		}

		/// <summary>
		/// Fetches selected SyncItems from the server. If a persp folder cannot be found it returns null for that folder. If the
		/// SelectSyncItemList call fails it returns an empty list.
		/// </summary>
		[NotNull]
		internal IList<SyncItemInfo> getSyncItems([NotNull] string strDatabaseName_)
		{
            // Starts as an empty array so callers get a non-null list even when no connection is
            // available or the list call fails.
            IList<SyncItemInfo> syncItemsInfo = new SyncItemInfo[0];
            Connection conn = OnlineDMS;
            var bRelease = false;
            if (!DmsConnectionPool.getDatabaseNamesBySession(OnlineDMS.Dms.Server).Contains(strDatabaseName_))
            {
                conn = DmsConnectionPool.getDms(strDatabaseName_);
                bRelease = true;
            }

            if (conn == null)
            {
                return syncItemsInfo;
            }

            NRSyncItemList syncItemList = null;
			// The call's success flag is ignored; a failure shows up as syncItemList still being
			// null.
			DmsComUtils.Call(log, "SelectSyncItemList", ()=>conn.Dms.SelectSyncItemList(strDatabaseName_, out syncItemList));
            // The borrowed connection is released before the folder lookups below, and each of
            // those lookups picks its own connection.
            if (bRelease)
            {
                DmsConnectionPool.releaseDms(conn);
            }

            if (syncItemList != null)
			{

				// Each sync item is paired with its online folder, costing one SelectFolderEx call
				// per folder-type item.
				syncItemsInfo = syncItemList.ToEnum().Select(x => new SyncItemInfo
					{
						SyncItem = x,
						AssociatedFolder = getFolderFromSyncItem(strDatabaseName_, x)
					}).ToList();
			}
			return syncItemsInfo;
		}

		internal void getMyFavoritesIDs()
		{
			long lRet = 0;
			NRFolderEx myFavoritesFolder = null;
            // The error handler copies the COM error code into lRet, so a failed call shows up
            // below as a non-zero code.
            DmsComUtils.CallWithResult(log, "GetMyFavoritesFolder", ref lRet,
                () => OnlineDMS.Dms.GetMyFavoritesFolder(PrimaryDatabaseName, out myFavoritesFolder),
				(x=>
					{
						lRet = x.ErrorCode;
						return true;
					}));

			if (lRet != 0)
			{
				// This code is logged with the PrimaryDatabaseChanged message and raised as a
				// DmsConnectivityException. Any other non-zero code returns quietly, leaving both
				// IDs at their previous values (-1 on first use).
				if ((uint) lRet == 0x800400C8)
				{
					log.Error(MMR.PrimaryDatabaseChanged + " " + PrimaryDatabaseName);
					throw new DmsConnectivityException();
				}
				// the exception will be communicated back up to the top level (SyncStarter)
				// where an attempt will be made to log in again
				return;
			}
			// GetByID returns strings, which are parsed to int; a non-numeric value would throw
			// FormatException.
			myFavoritesID = int.Parse(myFavoritesFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderObjID));
			myFavoritesTreeID = int.Parse(myFavoritesFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderTreeID));
		}

		internal void getMyMattersIDs()
		{
			long lRet = 0;
			NRFolderEx myMattersFolder = null;
            // Same pattern as getMyFavoritesIDs, applied to the My Matters folder.
            DmsComUtils.CallWithResult(log, "GetMyMattersFolder", ref lRet,
                () => OnlineDMS.Dms.GetMyMattersFolder(PrimaryDatabaseName, out myMattersFolder),
				(x => 
					{
					lRet = x.ErrorCode;
					return true;
				}));

			if (lRet != 0)
			{
				if ((uint) lRet == 0x800400C8)
				{
					log.Error(MMR.PrimaryDatabaseChanged + " " + PrimaryDatabaseName);
					throw new DmsConnectivityException();
				}
				// the exception will be communicated back up to the top level (SyncStarter)
				// where an attempt will be made to log in again
				return;
			}
			myMattersID = int.Parse(myMattersFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderObjID));
			myMattersTreeID = int.Parse(myMattersFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderTreeID));
		}

		/// <summary>
		/// Returns the folder's tree ID, or -1 when SelectFolderEx fails or returns no folder.
		/// primaryDatabaseItemsToTasks turns a -1 into a SubMyMatters task with its own group.
		/// </summary>
		internal int getFolderTreeID([NotNull] string strDatabaseName_, int nFolderID_)
		{
            NRFolderEx nrFolder = null;
			if (log.IsDebugEnabled)
			{
				log.Debug("SeedTask.getFolderTreeID() - OnlineDMS.Dms.SelectFolderEx : Database " + PrimaryDatabaseName + ", Folder ID: " + nFolderID_);
			}
			if (!DmsComUtils.Call(log, "SelectFolderEx", () => OnlineDMS.Dms.SelectFolderEx(PrimaryDatabaseName, nFolderID_, out nrFolder)))
			{
				return -1;
			}
			if (nrFolder != null)
			{
				return int.Parse(nrFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderTreeID));
			}
			return -1;
		}

		/// <summary>
		/// Prepares per-database comparison state before tasks are built. It refreshes the My
		/// Favorites and My Matters IDs, clears caches for every listed database, allows each item
		/// type selected for the primary database, records user numbers and stores the primary
		/// database's document filter. Returns false on a stop, when the primary database is absent
		/// from the list, or when it has no sync preference.
		/// </summary>
		internal bool resetSyncCaches([NotNull] IEnumerable<string> dbnames_, [NotNull] IEnumerable<SyncPrefInfo> allSyncPrefs_)
		{
			if (stop())
			{
				return false;
			}

			getMyFavoritesIDs();

			if (stop())
			{
				return false;
			}

			getMyMattersIDs();

			if (stop())
			{
				return false;
			}

			if (!dbnames_.Contains(PrimaryDatabaseName))
			{
				return false;
			}

			if (stop())
			{
				return false;
			}

			DataComparisonUtils.clearCacheForDatabases(dbnames_);

			if (stop())
			{
				return false;
			}

			// Distinct allows each item type once; for example, three perspective folders and one
			// document give two calls.
			foreach (var syncItemType in allSyncPrefs_
				.Where(x => x.DatabaseName == PrimaryDatabaseName)
				.SelectMany(x => x.SyncItemList, (x, item) => item.SyncItem.ItemType)
				.Distinct())
			{
				DataComparisonUtils.setItemSyncAllowed(PrimaryDatabaseName, syncItemType);
			}

			if (stop())
			{
				return false;
			}

			// Databases whose preference could not be read (null SyncPref) get no user number set.
			foreach (var syncPrefInfo in allSyncPrefs_)
			{
				if (syncPrefInfo.SyncPref != null)
				{
					DataComparisonUtils.setUserNum(syncPrefInfo.DatabaseName, syncPrefInfo.SyncPref.lUserNum);
				}
			}

			if (stop())
			{
				return false;
			} 

			var primarySyncPref = allSyncPrefs_.Where(x => x.DatabaseName == PrimaryDatabaseName && x.SyncPref != null);
			if (!primarySyncPref.Any())
			{
				return false;
			}

			if (stop())
			{
				return false;
			}

			// The saved-search items become database rows keyed by the preference's saved-search
			// ID. The sequence is lazy, so the conversion runs only when it is enumerated.
			var z = primarySyncPref.First().SyncPref.SearchItemList.ToEnum().Select(x => x.ToDb(primarySyncPref.First().SyncPref.lSavedSearchId));
			if (z == null)
			{
				return false;
			}
			DataComparisonUtils.setDocFilter(PrimaryDatabaseName, primarySyncPref.First().SyncPref.lSavedSearchId, z);
			return true;
		}
		
		/// <summary>
		/// Builds and writes the full-sync task list, returning false on any stop or failed step.
		/// The primary database must be among the recent databases, and its caches must reset
		/// successfully.
		/// </summary>
		internal bool seedFullSyncTasks()
		{
			if (stop())
			{
				return false;
			}

			var dbnames = OffSiteRegistry.getRecentDatabases(OffSiteMainDbUtils.getAllDatabaseNamesWithSamePrimaryDatabaseName(PrimaryDatabaseName, DmsConnectionPool.getConnectedDatabaseNames()), PrimaryDatabaseName);

			if (!dbnames.Contains(PrimaryDatabaseName))
			{
				log.Error("Primary database is not available");
				return false;
			}

			if (stop())
			{
				return false;
			}

            var allSyncPrefs = getAllSyncPrefs(dbnames);

			if (stop())
			{
				return false;
			}

			foreach (var pref in allSyncPrefs)
			{
				log.Info(pref.DatabaseName + ": " + DmsComTranslation.ShortDump(pref.SyncItemList.Select(x => x.SyncItem)));
			}

			if (stop())
			{
				return false;
			}

			if (!resetSyncCaches(dbnames, allSyncPrefs))
			{
				return false;
			}

		    // Keeps only perspective-folder items (inclusions, "Y") and excluded-folder items
		    // (exclusions, "N") from every database. The query is lazy and is re-enumerated by
		    // each use below.
		    var currentSelections = allSyncPrefs
				.SelectMany(x => x.SyncItemList, (x, item) => new {x, item})
				.Select(b => new { b, isInclusion = b.item.SyncItem.ItemType == SyncItemType.PerspectiveFolder })
				.Select(b => new { b, isExclusion = b.b.item.SyncItem.ItemType == SyncItemType.ExcludedFolder })
				.Where(b => b.b.isInclusion || b.isExclusion)
				.Select(b => new { DatabaseName = b.b.b.x.DatabaseName, IsInclusion = b.b.isInclusion ? "Y" : "N", Item = b.b.b.item });

			// When any inclusion exists, IncludeLocalFolderContents and IntelligentFolder items on
			// the primary database produce no task.
			var anyInclusions = currentSelections.Any(x=>x.IsInclusion=="Y");

			if (stop())
			{
				return false;
			}

			if (!SyncTaskUtils.writeGranularSelections(currentSelections.Select(x => new CurrentSelections { DatabaseName = x.DatabaseName, IsInclusion = x.IsInclusion, PRJ_ID = x.Item.SyncItem.ItemId })))
			{
				return false;
			}

			if (stop())
			{
				return false;
			}

			// Inclusions from other databases become recursive IncludeLocalFolderContents tasks,
			// and ones whose folder could not be selected online are dropped. Because these are
			// perspective folders, shouldCreateNewGroup is true and each gets a new group named
			// after its folder.
			var otherDatabasePerspectiveTasks = currentSelections
				.Where(x => x.DatabaseName != PrimaryDatabaseName && x.IsInclusion == "Y" && !pointsToNonExistentFolderOnline(x.Item)).Select(x => new Tasks
				{
					Item_db = x.DatabaseName,
					Item_id = x.Item.SyncItem.ItemId,
					Task_type = (int)SyncTaskType.IncludeLocalFolderContents,
					Latest_version_only = x.Item.SyncItem.VersionHandling == SyncItemVersionHandlingType.LatestVersion ? "Y" : "N",
					Doc_saved_search_id = DataComparisonUtils.getDocFilterId(PrimaryDatabaseName),
					Should_recurse = "Y",
					Tree_depth = TaskDesc.Tree_depth + 1,
					Group_id = shouldCreateNewGroup(x.Item) ? TaskGroupUtils.CreateGroup(x.Item.AssociatedFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderName), x.Item.SyncItem.ItemId, FolderToObjectType(x.Item.AssociatedFolder), x.DatabaseName) : TaskDesc.Group_id
				}).ToList();

			if (stop())
			{
				return false;
			}

		    var perspectiveSelections = allSyncPrefs
				.Where(x => x.DatabaseName == PrimaryDatabaseName)
				.SelectMany(x => x.SyncItemList);

			// Applications, DocTypes and TypeMaps tasks come first, then the primary database's
			// item tasks, then the other-database tasks. ToList runs the lazy
			// primaryDatabaseItemsToTasks iterator here, so its group creation and counting happen
			// before UnmarkEverything.
			var primaryDatabaseTasks = new[]
				{
					SyncTaskType.Applications,
					SyncTaskType.DocTypes,
					SyncTaskType.TypeMaps,
				}.Select(type => new Tasks
					{
						Item_db = PrimaryDatabaseName,
						Task_type = (int)type,
						Latest_version_only = "Y",
						Doc_saved_search_id = DataComparisonUtils.getDocFilterId(PrimaryDatabaseName),
						Should_recurse = "Y",
						Tree_depth = TaskDesc.Tree_depth + 1,
						Group_id = TaskDesc.Group_id,
					})
					.Concat(primaryDatabaseItemsToTasks(dbnames, perspectiveSelections, anyInclusions))
					.Concat(otherDatabasePerspectiveTasks)
					.ToList();

			if (stop())
			{
				return false;
			}

			log.Info("seedFullSyncTasks:" + primaryDatabaseTasks.SmallDump());

			// Selection states are reset before the new tasks are written.
			UnmarkEverything(dbnames);

			return SyncTaskUtils.WriteTasks(primaryDatabaseTasks);
		}

		/// <summary>
		/// Runs one transaction per database, so a failure in one database does not roll back the
		/// others.
		/// </summary>
		internal static void UnmarkEverything([NotNull] IEnumerable<string> dbnames_)
		{
			foreach (var dbname in dbnames_)
			{
				DBManager.RunTrans(dbname, db =>
					{
						// Targets projects that are neither modified offline nor ignored during
						// sync. A project is also skipped when any of its items is modified
						// offline or ignored and belongs to this database (ITEM_DB null or equal
						// to the upper-cased name).
						var x =
							from p in db.DORVIZO_PROJECTS
							where (p.MODIFIED_OFFLINE!="Y" && p.IGNORE_DURING_SYNC!="Y") &&
								  !(from pi in db.DORVIZO_PROJECT_ITEMS
									where (pi.MODIFIED_OFFLINE=="Y" || pi.IGNORE_DURING_SYNC=="Y") && (pi.ITEM_DB == null || pi.ITEM_DB == dbname.ToUpper())
									select pi.PRJ_ID).Contains(p.PRJ_ID)
							select p;

						foreach (var y in x)
						{
							y.SELECTION_STATE = "UNMARKED";
						}
						return true;
					});
			}
		}

		[NotNull]
		private bool IsSubscriptionFolder([NotNull] NRFolderEx folder_)
		{
			return folder_.GetByID(NRFolderExValue.kwsNRFolderExLogicalFolderType) == "0" &&
				   folder_.GetByID(NRFolderExValue.kwsNRFolderExPhysicalFolderName) == "S";
		}

		[NotNull]
		private bool IsFavoritesFolder([NotNull] NRFolderEx folder_)
		{
			return folder_.GetByID(NRFolderExValue.kwsNRFolderExLogicalFolderType) == "0" &&
				   folder_.GetByID(NRFolderExValue.kwsNRFolderExPhysicalFolderName) == "F";
		}

		/// <summary>
		/// Maps a folder to an object-type number by testing the rules in order; the first match
		/// wins, and null maps to 0. For example, logical type "0" with physical name "F" gives 2
		/// when parent_sid is empty or "0", and 10 otherwise. A folder matching no rule that is
		/// neither a search nor a web folder gives 5.
		/// </summary>
		[NotNull]
		private int FolderToObjectType([CanBeNull] NRFolderEx folder_)
		{
			if (folder_ == null)
			{
				return 0;
			}
			else if (IsSubscriptionFolder(folder_))
			{
				var s = folder_.parent_sid();
				return string.IsNullOrEmpty(s) || s == "0"
						   ? 1
						   : 3;
			}
			else if (IsFavoritesFolder(folder_))
			{
				var s = folder_.parent_sid();
				return string.IsNullOrEmpty(s) || s == "0"
						   ? 2
						   : 10;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExLogicalFolderType) == "1" && folder_.GetByID(NRFolderExValue.kwsNRFolderExPhysicalFolderName) == "work")
			{
				return 0;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderType) == "0" && folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderSubType) == "S")
			{
				return 9;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderType) == "0" && folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderSubType) == "Q")
			{
				return 4;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExLogicalFolderType) == "0" && folder_.GetByID(NRFolderExValue.kwsNRFolderExPhysicalFolderName) == "Q")
			{
				return 4;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderType) == "0" && folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderSubType) == "F")
			{
				return 2;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderType) == "1" && folder_.GetByID(NRFolderExValue.kwsNRFolderExFolderSubType) == "work")
			{
				return 0;
			}
			else if (folder_.GetByID(NRFolderExValue.kwsNRFolderExSearchFolder) == "Y" || folder_.GetByID(NRFolderExValue.kwsNRFolderExWebFolder) == "Y")
			{
				return 8;
			}
			else
			{
				return 5;
			}
		}

		private static bool shouldCreateNewGroup([NotNull] SyncItemInfo item)
		{
			// DocWorkspace, CheckedOutDocuments and Document items have no folder of their own, so
			// they stay in the current group and are never treated as missing online.
			return item.SyncItem.ItemType != SyncItemType.DocWorkspace && item.SyncItem.ItemType != SyncItemType.CheckedOutDocuments
				&& item.SyncItem.ItemType != SyncItemType.Document;
		}

		/// <summary>
		/// True only for folder-type items whose getFolderFromSyncItem lookup returned null.
		/// </summary>
		private static bool pointsToNonExistentFolderOnline([NotNull] SyncItemInfo item)
		{
			return item.AssociatedFolder == null && shouldCreateNewGroup(item);
		}

		/// <summary>
		/// Lazily turns the primary database's sync items into tasks ordered by item type, counting
		/// each task in m_TasksCreated as it is yielded. Counting and group creation therefore
		/// happen only when the caller enumerates the result. Items whose folder is missing online
		/// are skipped.
		/// </summary>
		[NotNull]
		private IEnumerable<Tasks> primaryDatabaseItemsToTasks([CanBeNull] IEnumerable<string> dbnames_, [CanBeNull] IEnumerable<SyncItemInfo> items_, bool bAnyInclusions_)
		{
			if (items_ == null)
			{
				yield break;
			}
			foreach (var item in items_.OrderBy(x => x.SyncItem.ItemType))
			{
				if (pointsToNonExistentFolderOnline(item))
				{
					continue;
				}
				// A DocWorkspace item fans out to one task per database in dbnames_, all in the
				// current group; three databases give three tasks.
				if (item.SyncItem.ItemType == SyncItemType.DocWorkspace)
				{
					if (dbnames_ != null)
					{
						int group_to_put_docWorkspaces_in = TaskDesc.Group_id;
						foreach (var db in dbnames_)
						{
							m_TasksCreated[(int)SyncTaskType.DocWorkspace]++;
							yield return new Tasks
								{
									Item_db = db,
									Task_type = (int)SyncTaskType.DocWorkspace,
									Latest_version_only = item.SyncItem.VersionHandling == SyncItemVersionHandlingType.LatestVersion ? "Y" : "N",
									Doc_saved_search_id = DataComparisonUtils.getDocFilterId(PrimaryDatabaseName),
									Should_recurse = "Y",
									Tree_depth = TaskDesc.Tree_depth + 1,
									Group_id = group_to_put_docWorkspaces_in
								};
						}
					}
				}
				else
				{
					// Unknown marks items that yield no task. It survives for unhandled types, and
					// for folder-content and intelligent-folder items when inclusions exist.
					var syncTaskType = SyncTaskType.Unknown;
					int targetObjectId = item.SyncItem.ItemId;
					int targetGroupId = TaskDesc.Group_id;

					switch (item.SyncItem.ItemType)
					{
						case SyncItemType.CheckedOutDocuments:
							syncTaskType = SyncTaskType.CheckedOutDocuments;
							break;
						case SyncItemType.Document:
							syncTaskType = SyncTaskType.Document;
							break;
						case SyncItemType.PerspectiveFolder:
							// The tree ID chooses the task kind. A failed lookup (-1) or an
							// unmatched tree gives SubMyMatters, the My Favorites tree gives
							// MyFavorites, and the My Matters tree gives MyMatters; each gets a
							// new group.
							var treeid = getFolderTreeID(PrimaryDatabaseName, targetObjectId);
							if (treeid == -1)
							{
								syncTaskType = SyncTaskType.SubMyMatters;
								targetGroupId = TaskGroupUtils.CreateGroup(
									item.AssociatedFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderName),
									targetObjectId,
									FolderToObjectType(item.AssociatedFolder),
									PrimaryDatabaseName);
							}
							else if (treeid == myFavoritesTreeID)
							{
								string descriptor;
								// Type 2 folders take their group name from user preference 5;
								// other folders use the folder's own name.
								if (FolderToObjectType(item.AssociatedFolder) == 2)
								{
									descriptor = OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 5);
								}
								else
								{
									descriptor = item.AssociatedFolder.name();
								}
								syncTaskType = SyncTaskType.MyFavorites;
								targetGroupId = TaskGroupUtils.CreateGroup(descriptor, targetObjectId, FolderToObjectType(item.AssociatedFolder),
									PrimaryDatabaseName);
							}
							else if (treeid == myMattersTreeID)
							{
								var af = item.AssociatedFolder;
								var folderType = FolderToObjectType(item.AssociatedFolder);
								string descriptor;
								// Type 1 folders take their group name from user preference 4;
								// other folders use the folder's own name.
								if (folderType == 1)
								{
									descriptor = OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 4);
								}
								else
								{
									descriptor = af.name();
								}
								syncTaskType = SyncTaskType.MyMatters;
								targetGroupId = TaskGroupUtils.CreateGroup(descriptor, targetObjectId, folderType,
									PrimaryDatabaseName);
							}
							else
							{
								syncTaskType = SyncTaskType.SubMyMatters;
								var af = item.AssociatedFolder;
								var myMattersFolderId = af.GetByID(NRFolderExValue.kwsNRFolderExMyMatters);
								var objId = af.GetByID(NRFolderExValue.kwsNRFolderExFolderObjID);
								var logicalFolderType = af.GetByID(NRFolderExValue.kwsNRFolderExLogicalFolderType);
								var physicalFolderName = af.GetByID(NRFolderExValue.kwsNRFolderExPhysicalFolderName);
								var folderType = FolderToObjectType(af);

								string descriptor;
								// A subscribed folder whose object ID equals its My Matters value
								// is named from user preference 4. When its author differs from
								// UserName, ignoring case, the author is appended as "Name
								// (author)" and the group type becomes 9.
								if (objId == myMattersFolderId && logicalFolderType == "0" && physicalFolderName == "S")
								{
									// subscribed folder in my matters
									descriptor = OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 4);
									var subFolderAuthor = af.GetByID(NRFolderExValue.kwsNRFolderExFolderAuthor);
									if (string.Compare(UserName, subFolderAuthor, true) != 0)
									{
										descriptor = string.Format("{0} ({1})", descriptor, subFolderAuthor);
										folderType = 9;
									}
								}
								else
								{
									descriptor = af.GetByID(NRFolderExValue.kwsNRFolderExFolderName);
								}
								targetGroupId = TaskGroupUtils.CreateGroup(descriptor, targetObjectId, folderType,
									PrimaryDatabaseName);
							}
							break;
						case SyncItemType.PerspectiveFolderStructure:
							syncTaskType = SyncTaskType.SubMyMatters;
							break;
						case SyncItemType.IncludeLocalFolderContents:
							// Without inclusions, the item becomes a MyMatters task on the My
							// Matters folder ID, in a group named after the item's own folder.
							if (!bAnyInclusions_)
							{
								syncTaskType = SyncTaskType.MyMatters;
								targetObjectId = myMattersID;
								targetGroupId = TaskGroupUtils.CreateGroup(item.AssociatedFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderName), targetObjectId, FolderToObjectType(item.AssociatedFolder), PrimaryDatabaseName);
							}
							break;
						case SyncItemType.IntelligentFolder:
							// Without inclusions, the item becomes a MyFavorites task on the My
							// Favorites folder ID, in a group named after the item's own folder.
							if (!bAnyInclusions_)
							{
								syncTaskType = SyncTaskType.MyFavorites;
								targetObjectId = myFavoritesID;
								targetGroupId = TaskGroupUtils.CreateGroup(item.AssociatedFolder.GetByID(NRFolderExValue.kwsNRFolderExFolderName), targetObjectId, FolderToObjectType(item.AssociatedFolder), PrimaryDatabaseName);
							}
							break;
					}

					if (SyncTaskType.Unknown != syncTaskType)
					{
						m_TasksCreated[(int)syncTaskType]++;
						yield return new Tasks
							{
								Item_db = PrimaryDatabaseName,
								Item_id = targetObjectId,
								Item_version = item.SyncItem.ItemVersion,
								Task_type = (int)syncTaskType,
								Should_recurse = "Y",
								Latest_version_only = item.SyncItem.VersionHandling == SyncItemVersionHandlingType.LatestVersion ? "Y" : "N",
								Doc_saved_search_id = DataComparisonUtils.getDocFilterId(PrimaryDatabaseName),
								Tree_depth = TaskDesc.Tree_depth + 1,
								Group_id = targetGroupId
							};
					}
				}
			}
		}

		/// <summary>
		/// Seeds one Replay task per recent database, written in memory through WriteTaskInMemory.
		/// Returns false when there are no databases; otherwise true only if every write succeeded.
		/// The &amp;= keeps the loop going after a failure so each database still gets its write
		/// attempt.
		/// </summary>
		internal bool seedChangeQueueTasks()
		{
			var dbnames = OffSiteRegistry.getRecentDatabases(OffSiteMainDbUtils.getAllDatabaseNamesWithSamePrimaryDatabaseName(PrimaryDatabaseName, DmsConnectionPool.getConnectedDatabaseNames()), PrimaryDatabaseName);
			if (dbnames != null && dbnames.Count > 0)
			{
				m_TasksCreated[(int)SyncTaskType.Replay] += dbnames.Count();

				var tasks =	dbnames.Select(dbname => new Tasks
					{
						Item_db = dbname,
						Task_type = (int)SyncTaskType.Replay,
						Latest_version_only = "Y",
						Doc_saved_search_id = DataComparisonUtils.getDocFilterId(PrimaryDatabaseName),
						Should_recurse = "Y",
						Tree_depth = TaskDesc.Tree_depth + 1,
						Group_id = TaskDesc.Group_id,
					});
				var created = true;
				foreach (var task in tasks)
				{
					created &= SyncTaskUtils.WriteTaskInMemory(task);
				}

				return created;
			}
			return false;
		}

		[NotNull]
		private IList<SyncPrefInfo> getAllSyncPrefs([NotNull] IEnumerable<string> dbnames_)
		{
			// ToList runs the DMS lookups for each database once here, rather than on every
			// enumeration by callers.
			return dbnames_.Select(db => new SyncPrefInfo
				{
					DatabaseName = db,
					SyncItemList = getSyncItems(db),
					SyncPref = getSyncPref(db)
				}).ToList();
		}
		
		/// <summary>
		/// Resets caches from fresh sync preferences, then writes one ConflictDiscovery task per
		/// database only if the main database reports content changes. With no changes it writes
		/// nothing and returns true. It returns false when no databases are available or the cache
		/// reset fails.
		/// </summary>
		internal bool seedConflictDiscovery()
		{
			var dbnames = OffSiteRegistry.getRecentDatabases(OffSiteMainDbUtils.getAllDatabaseNamesWithSamePrimaryDatabaseName(PrimaryDatabaseName, DmsConnectionPool.getConnectedDatabaseNames()), PrimaryDatabaseName);
															
			if (dbnames != null && dbnames.Count > 0)
			{
                IList<SyncPrefInfo> allSyncPrefs = getAllSyncPrefs(dbnames);

				if (!resetSyncCaches(dbnames, allSyncPrefs))
				{
					return false;
				}

				if (!OffSiteMainDbUtils.anyContentChanges())
				{
					if (log.IsDebugEnabled)
					{
						log.Debug("seedConflictDiscovery believes there are no content changes");
					}
					return true;
				}

				SyncManager.ShouldRunCleanup = true;
				m_TasksCreated[(int)SyncTaskType.ConflictDiscovery] += dbnames.Count();

				return SyncTaskUtils.WriteTasks(dbnames.Select(dbname =>
					new Tasks
					{
						Item_db = dbname,
						Task_type = (int)SyncTaskType.ConflictDiscovery,
						Latest_version_only = "Y",
						Doc_saved_search_id = DataComparisonUtils.getDocFilterId(PrimaryDatabaseName),
						Should_recurse = "Y",
						Tree_depth = TaskDesc.Tree_depth + 1,
						Group_id = TaskDesc.Group_id
					}));
			}
			return false;
		}

		internal bool doesServerSupportChangeQueues()
		{
			return doesServerSupportChangeQueues(log, PrimaryDatabaseName, OnlineDMS);
		}

		/// <summary>
		/// Unlike the other database lists here, this one uses the databases in the given
		/// connection's server session. Each is probed with a placeholder queue name.
		/// </summary>
		internal static bool doesServerSupportChangeQueues([NotNull] ILog log_, [NotNull] string strPrimaryDatabaseName_, [NotNull] Connection dms_)
		{
			var dbnames =
				OffSiteRegistry.getRecentDatabases(
					OffSiteMainDbUtils.getAllDatabaseNamesWithSamePrimaryDatabaseName(strPrimaryDatabaseName_, DmsConnectionPool.getDatabaseNamesBySession(dms_.Dms.Server)),
					strPrimaryDatabaseName_);
			if (dbnames == null || dbnames.Count == 0)
			{
				return false;
			}

			foreach (var dbname in dbnames)
			{
                var strLatestEventID = "";
				long lRet = 0;

                DmsComUtils.CallWithResult(log_, "GetChangeEventQueueLatestID", ref lRet,
                                            () => dms_.Dms.GetChangeEventQueueLatestID(dbname, "DummyQueueName", out strLatestEventID),
					x =>
						{
							lRet = x.ErrorCode;
							return true;
						});

                // Support needs every probe to fail with the queue-not-found code. Any other
                // result, including success (code 0), returns false at once, and an empty database
                // list also gives false.
                if ((uint) lRet != 0x800400CA) // i.e. QUEUE_NOT_FOUND_ERROR
				{
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Pairs a sync item with its online folder. AssociatedFolder is null for non-folder types
		/// or when the folder lookup failed.
		/// </summary>
		internal class SyncItemInfo
		{
			internal NRSyncItem SyncItem { get; set; }
			internal NRFolderEx AssociatedFolder { get; set; }
		}

		/// <summary>
		/// Per-database bundle of sync items and the user's sync preference. SyncPref is null when
		/// getSyncPref could not read it.
		/// </summary>
		internal class SyncPrefInfo
		{
			internal string DatabaseName { get; set; }
			internal IEnumerable<SyncItemInfo> SyncItemList { get; set; }
			internal NRSyncPref SyncPref { get; set; }
		}
	}
}

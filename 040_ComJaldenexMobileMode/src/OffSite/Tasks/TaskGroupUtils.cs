/*
 * Tracks the progress of an off-site sync as one root group plus child task groups, held both in a
 * shared in-memory OSProgress object and in the TaskGroups table of the OffSiteMain database.
 * ResumeSync or SeedSync loads or creates the root and its children and marks groups as loaded.
 * CreateGroup and CreateWorkspaceGroup add children, and WriteTask raises task totals. StartTask,
 * FinishTask, CompleteGroup and ErrorTask then move groups through their statuses, and
 * StartFinishing followed by FinishSync closes the root. Status changes and completed counts are
 * written through DBManager transactions while ms_locker is held, and each change is reported to
 * the registered IOSProgressCallback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using log4net;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Db;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    /// <summary>
    /// All members are static, so the whole program shares one progress state and one pair of
    /// callbacks.
    /// </summary>
    internal static class TaskGroupUtils
    {
        /// <summary>
        /// When true, FinishTask returns at once, so no finished task is counted, stored or
        /// reported.
        /// </summary>
        private static readonly bool ms_bTesting = false;
        /// <summary>
        /// When true, the notifiers and state-changing methods log a stack trace on each call, and
        /// the notifiers also log their arguments.
        /// </summary>
        private static readonly bool ms_bVeryVerboseLogging = false;
        private static readonly ILog log = LogManager.GetLogger(typeof(TaskGroupUtils));

        /// <summary>
        /// Id of the root group. SeedSync creates the root row with this id, and OnProgress reports
        /// the preferred group's progress under it.
        /// </summary>
        internal static int MainGroup { get { return (1); } }

        // This locks all database access
        private static object ms_locker = new object();
        /// <summary>
        /// Receiver of status, progress and priority notifications, set by GetProgress or
        /// SetCallback and read without taking ms_locker; while it is null, every notification is
        /// dropped.
        /// </summary>
        private static IOSProgressCallback ms_callback = null;
        /// <summary>
        /// Passed to SyncTaskUtils.callOnStartIfNecessary whenever ResumeSync or SeedSync rebuilds
        /// the progress state.
        /// </summary>
        private static OSSynchronizeCallbackWrapper ms_synccallback = null;
        /// <summary>
        /// The single progress object handed out by GetProgress. It is reset in place with Clear
        /// rather than replaced, so a reference taken earlier keeps seeing later updates. Its own
        /// fields describe the root group, and its Groups list holds the child groups.
        /// </summary>
        private static OSProgress ms_progress = new OSProgress();

        // If we haven't loaded groups, trust our ms_progress and don't touch the database
        internal static bool GroupsLoaded { get { lock (ms_locker) return (ms_bGroupsLoaded); } set { lock (ms_locker) ms_bGroupsLoaded = value; } }
        /// <summary>
        /// Set true by ResumeSync and SeedSync and false by FinishSync; while it is false,
        /// StartTask returns without doing anything.
        /// </summary>
        private static bool ms_bGroupsLoaded = false;

        // This is the sync task that we are working on at the moment (update DB and callbacks, this task more frequently
        internal static int PreferredGroup { get { lock (ms_locker) return (ms_PreferredGroup); } }
        /// <summary>
        /// OnProgress forwards progress only for the group with this id. ResumeSync, StartFinishing
        /// and FinishSync reset it to MainGroup.
        /// </summary>
        private static int ms_PreferredGroup = (1);
        /// <summary>
        /// Makes a group the one whose progress reaches the callback and shows its name; both
        /// values are changed together under ms_locker.
        /// </summary>
        internal static void SetPreferredGroup(int groupid_, string name_)
        {
            lock (ms_locker)
            {
                ms_PreferredGroup = groupid_;
                ms_progress.InternalCurrentGroupName = name_;
            }
        }
        internal static void SetPreferredGroupName(string name_)
        {
            lock (ms_locker)
            {
                // This doesn't take into account the actual database group
                //  but the name is wrong only for the moment (during folder listing, primarily)
                ms_progress.InternalCurrentGroupName = name_;
            }
        }
        /// <summary>
        /// Stores the wrapper that ResumeSync and SeedSync pass on when a sync starts; unlike the
        /// IOSProgressCallback overload, this one takes ms_locker.
        /// </summary>
        internal static void SetCallback(OSSynchronizeCallbackWrapper callback_)
        {
            lock (ms_locker)
            {
                ms_synccallback = callback_;
            }
        }

        /// <summary>
        /// Registers the progress callback and returns the shared progress object; every call
        /// returns the same instance, and each call replaces the earlier callback.
        /// </summary>
        internal static IOSProgress GetProgress(IOSProgressCallback callback_)
        {
            ms_callback = callback_;
            return (ms_progress);
        }

        // This is called when we haven't received any progress in a while (PriorityHeartBeat)
        internal static void OnPriorityChange()
        {
            {
                if (ms_bVeryVerboseLogging)
                {
                    log.Info("OnPriorityChange");
                    log.Info(Environment.StackTrace);
                }

                // Without a registered callback the heartbeat is dropped and nothing is recorded.
                if (ms_callback != null)
                {
                    ms_callback.OnPriorityChange();
                }
            }
        }

        /// <summary>
        /// Passes a group's new status straight to the callback and changes no state, so callers
        /// update ms_progress or the table first. Every caller shown calls it inside ms_locker, so
        /// the callback runs while the lock is held.
        /// </summary>
        internal static void OnStatusChange(int GroupID_, OSProgressStatus NewStatus_)
        {
            {
                if (ms_bVeryVerboseLogging)
                {
                    log.Info("OnStatusChange GroupID_ = " + GroupID_ + ", NewStatus_ = " + (int)NewStatus_);
                    log.Info(Environment.StackTrace);
                }

                if (ms_callback != null)
                {
                    ms_callback.OnStatusChange(GroupID_, NewStatus_);
                }
            }
        }

        /// <summary>
        /// Forwards progress only for the preferred group and relabels it as MainGroup, so the
        /// callback sees a single progress stream for whichever group is active.
        /// </summary>
        internal static void OnProgress(int GroupID_, int NewTasksDone_, int NewTasksTotal_)
        {
            {
                if (ms_bVeryVerboseLogging)
                {
                    log.Info("OnProgress ms_PreferredGroup = " + ms_PreferredGroup + ", GroupID_ = " + GroupID_ + ", NewTasksDone_ = " + NewTasksDone_ + ", NewTasksTotal_ = " + NewTasksTotal_);
                    log.Info(Environment.StackTrace);
                }

                if (ms_callback != null)
                {
                    // We want updates to the main task bar thingy, and the active group the UI is worried about
                    if (GroupID_ == ms_PreferredGroup)
                    {
                        // Example: with ms_PreferredGroup 3, OnProgress(3, 4, 10) reaches the
                        // callback as (1, 4, 10), while OnProgress(2, 5, 8) is dropped.
                        ms_callback.OnProgress(MainGroup, NewTasksDone_, NewTasksTotal_);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the progress callback without taking ms_locker, as GetProgress does; passing
        /// null stops all notifications.
        /// </summary>
        internal static void SetCallback(IOSProgressCallback callback_)
        {
            {
                ms_callback = callback_;
            }
        }

        #region Everything Starts Here

        // This should start everything off at the top level of the sync
        // AKA, start from the beginning
        internal static void ResumeSync()
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            // Everything below runs under ms_locker. Paused rows are put back into play first, and
            // then the table is read back to rebuild ms_progress from it.
            lock (ms_locker)
            {
                // This will make us relook for stuff to clean up
                SyncManager.ShouldRunCleanup = true;

                // This will make us relook for posthoc paths
                SyncManager.ShouldRunPostHocPaths = true;

                // Marks groups as loaded before any database work, so later StartTask calls act on
                // group ids instead of returning early.
                ms_bGroupsLoaded = true;
                {
                    // Paused rows, root or child, that have already completed some tasks resume as
                    // Synchronizing. For example, a paused row with completed_task_count 4 becomes
                    // Synchronizing, while one with 0 is left for the next two updates.
                    string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                        Append(" SET ").Append("status").Append(" = ").Append((int)OSProgressStatus.Synchronizing).
                        Append(" WHERE ").
                            Append("status").Append(" = ").Append((int)OSProgressStatus.Paused).Append(" AND ").
                            Append("completed_task_count").Append(" <> ").Append(0).ToString();

                    DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                    {
                        db.ExecuteCommand(updatecommand);

                        return (true);
                    });
                }
                {
                    // Paused child rows with no completed tasks go back to Waiting, so StartTask
                    // promotes them to Synchronizing when their first task starts.
                    string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                        Append(" SET ").Append("status").Append(" = ").Append((int)OSProgressStatus.Waiting).
                        Append(" WHERE ").
                            Append("status").Append(" = ").Append((int)OSProgressStatus.Paused).Append(" AND ").
                            Append("completed_task_count").Append(" = ").Append(0).Append(" AND ").
                            Append("parent_group_id").Append(" IS NOT ").Append("NULL").ToString();

                    // We want all auto-sync (right_visit - left_visit = 1) status -1 to change to 0
                    DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                    {
                        db.ExecuteCommand(updatecommand);

                        return (true);
                    });
                }

                {

                    // Set the root group to be OSProgressStatus.Starting from OSProgressStatus.Paused
                    string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                        Append(" SET ").Append("status").Append(" = ").Append((int)OSProgressStatus.Starting).
                        Append(" WHERE ").
                            Append("status").Append(" = ").Append((int)OSProgressStatus.Paused).Append(" AND ").
                            Append("completed_task_count").Append(" = ").Append(0).Append(" AND ").
                            Append("parent_group_id").Append(" IS ").Append("NULL").ToString();

                    // The three WHERE clauses split paused rows by completed count and by whether
                    // they have a parent, and each update moves a row away from Paused, so a
                    // paused row matches at most one of them.
                    DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                    {
                        db.ExecuteCommand(updatecommand);

                        return (true);
                    });
                }

                // Every group row is read after the updates, so the rebuilt in-memory statuses are
                // the resumed ones.
                IList<TaskGroups> taskgroups = DBManager.GetMainData<TaskGroups>(delegate(OffSiteMain db)
                {
                    return (db.TaskGroups);
                });

                // The shared object is reset in place and given a fresh child list, so earlier
                // holders of it see the rebuilt state.
                ms_progress.Clear();
                ms_progress.Groups = new List<IOSProgressGroup>();
                // Starting the total at 1 keeps the loaded root at least one task short of its
                // total.
                ms_progress.InternalTasksTotal = 1;
                // Until SetPreferredGroup picks a child, OnProgress forwards only progress
                // reported for MainGroup.
                ms_PreferredGroup = MainGroup;
                ms_progress.InternalCurrentGroupName = "";

                foreach (TaskGroups group in taskgroups)
                {
                    // The row with no parent is the root and fills the fields of ms_progress
                    // itself; each other row becomes an entry in Groups.
                    if (null == group.Parent_group_id)
                    {
                        ms_progress.InternalGroupID = group.Group_id;
                        ms_progress.InternalStatus = (OSProgressStatus)group.Status;
                        ms_progress.InternalTasksDone = group.Completed_task_count;
                        ms_progress.InternalTasksTotal += group.Completed_task_count;
                        // Example: a root with completed_task_count 5 and 10 rows in Tasks loads
                        // with TasksDone 5 and TasksTotal 1 + 5 + 10 = 16.
                        ms_progress.InternalTasksTotal += DBManager.GetMainDatum<int>(delegate(OffSiteMain db)
                        {
                            return (from x in db.Tasks where x.Group_id == @group.Group_id select x).Count();
                        });
                    }
                    else
                    {
                        // A child starts with TasksDone 0 and a TasksTotal equal to its current
                        // number of rows in Tasks, whatever completed_task_count says. For
                        // example, a child with completed_task_count 3 and 2 rows in Tasks loads
                        // as 0 of 2. A null Type or Group_item_id becomes 0.
                        OSProgressGroup newGroup = new OSProgressGroup
                        {
                            InternalGroupID = group.Group_id,
                            InternalGroupName = group.Group_name,
                            InternalObjectType = group.Type ?? 0,
                            InternalPriority = group.Group_order,
                            InternalStatus = (OSProgressStatus)group.Status,
                            InternalTasksDone = 0,
                            InternalTasksTotal = DBManager.GetMainDatum<int>(delegate(OffSiteMain db)
                            {
                                return (from x in db.Tasks where x.Group_id == @group.Group_id select x).Count();
                            }),
                            InternalDatabaseName = group.Group_database,
                            InternalItemID = group.Group_item_id ?? 0
                        };
                        ms_progress.Groups.Add(newGroup);
                    }
                }

                // SyncTaskUtils runs its start handling for the connected databases, with the
                // stored wrapper, before any status is announced.
                SyncTaskUtils.callOnStartIfNecessary(DmsConnectionPool.getConnectedDatabaseNames(), ms_synccallback);

                // The root is announced first and then each child, so the callback receives the
                // full rebuilt state.
                OnStatusChange(ms_progress.GroupID, ms_progress.Status);

                foreach (IOSProgressGroup group in ms_progress.Groups)
                {
                    OnStatusChange(group.GroupID, group.Status);
                }
            }
        }

        // Same as ResumeSync, except you're allowed to add more stuff, and we
        // go ahead and do the building of stuff
        internal static int SeedSync()
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {

                int groupid = -1;
                bool reconstructGroups = false;

                ms_bGroupsLoaded = true;
                {
                    DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                    {
                        // Looks for a root row that is still Starting or Synchronizing.
                        // FirstOrDefault yields 0 when there is none, which the check below treats
                        // as a first sync.
                        groupid = (from x in db.TaskGroups where null == x.Parent_group_id && ((int)OSProgressStatus.Starting == x.Status || (int)OSProgressStatus.Synchronizing == x.Status) select x.Group_id).FirstOrDefault();

                        // If we have no pending status main group, this is the first sync, and we can just start fresh
                        if (0 >= groupid)
                        {
                            // Every group row, children included, is deleted and submitted before
                            // the insert, so the new root with id MainGroup cannot collide with an
                            // old row of that id.
                            db.TaskGroups.DeleteAllOnSubmit(db.TaskGroups);
                            db.SubmitChanges();

                            groupid = MainGroup;
                            // Wipe the slate clean, since nothing else is running, this is fine
                            db.TaskGroups.InsertOnSubmit(new TaskGroups
                                {
                                    Group_id = MainGroup,
                                    Completed_task_count = 0,
                                    Group_order = 1,
                                    Is_paused = "N",
                                    Left_visit = 1,
                                    Right_visit = 2,
                                    Status = (int)OSProgressStatus.Starting
                                });
                            // The fresh root spans Left_visit 1 to Right_visit 2, an empty range
                            // that CreateGroup widens by 2 for each child it adds.
                            db.SubmitChanges();

                            // Tells the code after the transaction to rebuild ms_progress, since
                            // memory no longer matches the emptied table.
                            reconstructGroups = true;
                        }

                        return (true);
                    });
                }

                if (reconstructGroups)
                {
                    // Memory is reset to match the root row just inserted: no children and 0 of 0
                    // tasks.
                    ms_progress.Clear();
                    ms_progress.Groups = new List<IOSProgressGroup>();
                    ms_progress.InternalGroupID = MainGroup;
                    ms_progress.InternalStatus = OSProgressStatus.Starting;
                    ms_progress.InternalTasksDone = 0;
                    ms_progress.InternalTasksTotal = 0;

                    SyncTaskUtils.callOnStartIfNecessary(DmsConnectionPool.getConnectedDatabaseNames(), ms_synccallback);

                    OnStatusChange(ms_progress.GroupID, ms_progress.Status);
                }
                else
                {
                    // An existing sync keeps the state already in ms_progress, normally loaded by
                    // ResumeSync, and only raises the root total by one.
                    ms_progress.InternalTasksTotal += 1;
                }

                // A root that is already Synchronizing gets no update here. A new or Starting root
                // gets an initial progress update, which is forwarded only if the preferred group
                // is that root's id.
                if (OSProgressStatus.Synchronizing != ms_progress.InternalStatus)
                {
                    OnProgress(ms_progress.GroupID, ms_progress.TasksDone, ms_progress.TasksTotal);
                }

                // Returns the running root's id, or MainGroup for a fresh sync.
                return (groupid);
            }
        }

        /// <summary>
        /// Closes the preferred child group, then moves a Starting or Synchronizing root to
        /// Finishing with a fresh count of 0 of 1. CompleteGroup runs before this method takes
        /// ms_locker and takes the lock itself; for the root id it does nothing.
        /// </summary>
        internal static void StartFinishing()
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            // This should finish / close the current group
            CompleteGroup(ms_PreferredGroup);

            lock (ms_locker)
            {
                // Any other root status, such as Finishing, Finished or Error, skips the whole
                // block.
                if (OSProgressStatus.Starting == ms_progress.InternalStatus || OSProgressStatus.Synchronizing == ms_progress.InternalStatus)
                {
                    ms_progress.InternalStatus = OSProgressStatus.Finishing;
                    ms_PreferredGroup = MainGroup;
                    ms_progress.InternalCurrentGroupName = "";
                    // The 0 of 1 count restarts the progress for the finishing stage, and
                    // completed_task_count in the table is set to 0 as well.
                    ms_progress.InternalTasksDone = 0;
                    ms_progress.InternalTasksTotal = 1;

                    string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                        Append(" SET ").Append("status").Append(" = ").Append((int)ms_progress.InternalStatus).
                        Append(" , ").Append("completed_task_count").Append(" = ").Append(ms_progress.InternalTasksDone).
                        Append(" WHERE ").Append("group_id").Append(" IN ").
                            Append("(").Append(ms_progress.InternalGroupID).Append(")").ToString();

                    DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                    {
                        db.ExecuteCommand(updatecommand);

                        return (true);
                    });
                    OnStatusChange(ms_progress.InternalGroupID, ms_progress.InternalStatus);
                    // This update is forwarded only if the root's id equals MainGroup, because
                    // ms_PreferredGroup was just set to MainGroup.
                    OnProgress(ms_progress.GroupID, ms_progress.TasksDone, ms_progress.TasksTotal);
                }
            }
        }

        /// <summary>
        /// Ends the sync with the status Finished; the overload below takes any other final status.
        /// </summary>
        internal static void FinishSync()
        {
            FinishSync(OSProgressStatus.Finished);
        }

        /// <summary>
        /// Puts the root into the given final status with its done count raised to its total, and
        /// clears GroupsLoaded so StartTask stops touching the database. Child groups in memory
        /// keep their state.
        /// </summary>
        internal static void FinishSync(OSProgressStatus status_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                ms_bGroupsLoaded = false;
                ms_PreferredGroup = MainGroup;
                ms_progress.InternalCurrentGroupName = "";
                ms_progress.InternalStatus = status_;
                // Example: a root at 7 of 16 ends as 16 of 16.
                ms_progress.InternalTasksDone = ms_progress.InternalTasksTotal;

                // Changes the root row object inside the transaction instead of running an UPDATE
                // command. With no root row nothing is changed there, but memory and the callbacks
                // are still updated.
                DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                {
                    TaskGroups g = (from x in db.TaskGroups where null == x.Parent_group_id select x).FirstOrDefault();
                    if (g != null)
                    {
                        g.Status = (int)ms_progress.Status;
                        g.Completed_task_count = ms_progress.InternalTasksDone;
                    }

                    return (true);
                });

                OnStatusChange(ms_progress.GroupID, ms_progress.Status);
                OnProgress(ms_progress.GroupID, ms_progress.TasksDone, ms_progress.TasksTotal);
            }
        }

        /// <summary>
        /// Promotes work when a task of a group begins. A Starting root becomes Synchronizing, and
        /// a Waiting child becomes Synchronizing; each change is written to the table, set in
        /// memory and announced.
        /// </summary>
        internal static void StartTask(int GroupID_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            // If we haven't loaded groups, trust our ms_progress and don't touch the database
            if (!GroupsLoaded)
            {
                return;
            }

            lock (ms_locker)
            {
                // A task of the root itself changes nothing here, not even a Starting root.
                if (GroupID_ == ms_progress.InternalGroupID)
                    return;

                // The first task started in any child moves a still-Starting root on, before the
                // child itself is looked at.
                if (OSProgressStatus.Starting == ms_progress.InternalStatus)
                {
                    string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                        Append(" SET ").Append("status").Append(" = ").Append((int)OSProgressStatus.Synchronizing).
                        Append(" WHERE ").Append("group_id").Append(" IN ").
                            Append("(").Append(ms_progress.InternalGroupID).Append(")").ToString();

                    DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                    {
                        db.ExecuteCommand(updatecommand);

                        return (true);
                    });

                    ms_progress.InternalStatus = OSProgressStatus.Synchronizing;

                    OnStatusChange(ms_progress.GroupID, ms_progress.Status);
                }

                OSProgressGroup group = (OSProgressGroup)(ms_progress.GetGroupByID(GroupID_));

                if (group != null)
                {
                    // Only Waiting children are promoted; Synchronizing, Finished and Error
                    // children are left as they are.
                    if (OSProgressStatus.Waiting == group.InternalStatus)
                    {
                        string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                            Append(" SET ").Append("status").Append(" = ").Append((int)OSProgressStatus.Synchronizing).
                            Append(" WHERE ").Append("group_id").Append(" IN ").
                                Append("(").Append(GroupID_).Append(")").ToString();

                        DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                        {
                            db.ExecuteCommand(updatecommand);

                            return (true);
                        });

                        group.InternalStatus = OSProgressStatus.Synchronizing;

                        OnStatusChange(group.GroupID, group.Status);
                    }
                }
                else
                {
                    // An unknown id is only logged, after the root may already have been promoted.
                    log.Error("StartTask(" + GroupID_ + "): ms_progress.GetGroupByID(groupid_) is null!");
                }
            }
        }

        /// <summary>
        /// Adds one task to a group's total.
        /// </summary>
        internal static void WriteTask(int GroupID_)
        {
            WriteTask(GroupID_, 1);
        }

        /// <summary>
        /// Raises a group's total in memory only and writes nothing to the table; after ResumeSync
        /// the totals come from row counts in Tasks instead. The root is matched by the constant
        /// MainGroup here, while FinishTask matches it by the loaded root's id.
        /// </summary>
        internal static void WriteTask(int GroupID_, int count_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                if (MainGroup == GroupID_)
                {
                    ms_progress.InternalTasksTotal += count_;

                    // Root progress is passed with the root's id, so it is forwarded only while
                    // the preferred group is that id.
                    OnProgress(ms_progress.GroupID, ms_progress.TasksDone, ms_progress.TasksTotal);
                }
                else
                {
                    OSProgressGroup group = (OSProgressGroup)(ms_progress.GetGroupByID(GroupID_));

                    if (group != null)
                    {
                        group.InternalTasksTotal += count_;

                        // Child progress is forwarded only when this child is the preferred group.
                        OnProgress(group.GroupID, group.TasksDone, group.TasksTotal);
                    }
                    else
                    {
                        log.Error("WriteTask(" + GroupID_ + "): ms_progress.GetGroupByID(groupid_) is null!");
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Waiting workspace group that has no tasks yet.
        /// </summary>
        internal static int CreateWorkspaceGroup(string strName_, int itemid_, string strDatabaseName_)
        {
            return (CreateWorkspaceGroup(strName_, itemid_, strDatabaseName_, OSProgressStatus.Waiting, 0, 0));
        }

        /// <summary>
        /// Adds a workspace child group to both the table and memory and returns its id. It works
        /// like CreateGroup, with the type fixed to ItemUtils.Workspace.
        /// </summary>
        internal static int CreateWorkspaceGroup(string strName_, int itemid_, string strDatabaseName_, OSProgressStatus status_, int tasksdone_, int taskstotal_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                // The id and priority are the in-memory maxima plus one, counted from a floor of
                // 1, so the first child gets id 2 and priority 2. For example, children with ids 2
                // and 5 and priorities 3 and 4 give the new group id 6 and priority 5. Rows in the
                // table are not consulted.
                int highestexistinggroupid = 1;
                int highestexistingpriority = 1;

                // The child list is created if nothing has set it yet, so the scan below has a
                // list to walk.
                if (ms_progress.Groups == null)
                {
                    ms_progress.Groups = new List<IOSProgressGroup>();
                }

                foreach (IOSProgressGroup group in ms_progress.Groups)
                {
                    if (group.GroupID > highestexistinggroupid)
                    {
                        highestexistinggroupid = group.GroupID;
                    }

                    if (group.Priority > highestexistingpriority)
                    {
                        highestexistingpriority = group.Priority;
                    }
                }

                DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                {
                    // The root is the row with no parent, and the new child is nested inside its
                    // visit range.
                    TaskGroups g = (from x in db.TaskGroups where null == x.Parent_group_id select x).FirstOrDefault();

                    if (g != null)
                    {
                        // The child takes the root's old right value and the value after it, and
                        // the root's right grows by 2. Example: a root at (1, 2) gives the first
                        // child (2, 3) and becomes (1, 4); the next child then gets (4, 5) and the
                        // root (1, 6).
                        int left = g.Right_visit;
                        g.Right_visit += 2;

                        db.TaskGroups.InsertOnSubmit(new TaskGroups
                            {
                                Group_id = highestexistinggroupid + 1,
                                Completed_task_count = tasksdone_,
                                Group_order = highestexistingpriority + 1,
                                Is_paused = "N",
                                Left_visit = left,
                                Right_visit = left + 1,
                                Status = (int)status_,
                                Type = ItemUtils.Workspace,
                                Group_name = strName_,
                                Parent_group_id = g.Group_id,
                                Group_item_id = itemid_,
                                Group_database = strDatabaseName_
                            });
                    }
                    else
                    {
                        // Without a root row nothing is inserted, yet the group below is still
                        // added in memory and its id returned.
                        log.Error("CreateGroup: No root group in the OffSiteMain database!");
                    }

                    return (true);
                });

                OSProgressGroup newGroup = new OSProgressGroup
                {
                    InternalGroupID = highestexistinggroupid + 1,
                    InternalPriority = highestexistingpriority + 1,
                    InternalStatus = status_,
                    InternalGroupName = strName_,
                    InternalObjectType = ItemUtils.Workspace,
                    InternalTasksDone = tasksdone_,
                    InternalTasksTotal = taskstotal_,
                    InternalDatabaseName = strDatabaseName_,
                    InternalItemID = itemid_
                };
                // The id scan in later calls sees this entry, so the next group gets the next id.
                ms_progress.Groups.Add(newGroup);

                OnStatusChange(newGroup.GroupID, newGroup.Status);
                OnProgress(newGroup.GroupID, newGroup.TasksDone, newGroup.TasksTotal);

                return (newGroup.GroupID);
            }
        }

        /// <summary>
        /// Keeps using GroupID_ when it names an existing workspace child, and otherwise creates a
        /// new Synchronizing workspace group. Either way, the resulting group becomes the preferred
        /// group under strName_, and its id is returned.
        /// </summary>
        internal static int CreateWorkspaceGroupIfNotAlready(int GroupID_, string strName_, int itemid_, string strDatabaseName_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            int newGroupID = GroupID_;

            bool bNeedToCreate = false;

            lock (ms_locker)
            {
                // A new workspace group is needed when GroupID_ is the root id or a child that is
                // not a workspace. In that case a Starting root is also moved to Synchronizing in
                // memory and announced, but not written to the table.
                if (MainGroup == newGroupID || (ms_progress.GetGroupByID(newGroupID).ObjectType != ItemUtils.Workspace))
                {
                    if (OSProgressStatus.Starting == ms_progress.InternalStatus)
                    {
                        ms_progress.InternalStatus = OSProgressStatus.Synchronizing;
                        OnStatusChange(ms_progress.GroupID, ms_progress.Status);
                    }
                    bNeedToCreate = true;
                }
            }

            // We keep checking that group id because it might get reused and we might be creating
            //  a task group that turns out to be UnSynchronize instead of Workspace
            if (bNeedToCreate)
            {
                // CreateWorkspaceGroup takes ms_locker again, because the lock above has already
                // been released.
                newGroupID = CreateWorkspaceGroup(strName_, itemid_, strDatabaseName_, OSProgressStatus.Synchronizing, 0, 0);
            }

            // The name is stored even when the existing group id is reused.
            SetPreferredGroup(newGroupID, strName_);

            return (newGroupID);
        }

        /// <summary>
        /// Adds a Waiting group of the given item type that has no tasks yet.
        /// </summary>
        internal static int CreateGroup(string strName_, int itemid_, int itemtype_, string strDatabaseName_)
        {
            return (CreateGroup(strName_, itemid_, itemtype_, strDatabaseName_, OSProgressStatus.Waiting, 0, 0));
        }

        /// <summary>
        /// Adds a child group of the caller's item type to both the table and memory, using the
        /// same id, priority and nested visit numbering as CreateWorkspaceGroup, and returns its
        /// id.
        /// </summary>
        internal static int CreateGroup(string strName_, int itemid_, int itemtype_, string strDatabaseName_, OSProgressStatus status_, int tasksdone_, int taskstotal_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                int highestexistinggroupid = 1;
                int highestexistingpriority = 1;

                if (ms_progress.Groups == null)
                {
                    ms_progress.Groups = new List<IOSProgressGroup>();
                }

                foreach (IOSProgressGroup group in ms_progress.Groups)
                {
                    if (group.GroupID > highestexistinggroupid)
                    {
                        highestexistinggroupid = group.GroupID;
                    }

                    if (group.Priority > highestexistingpriority)
                    {
                        highestexistingpriority = group.Priority;
                    }
                }

                DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                {
                    TaskGroups g = (from x in db.TaskGroups where null == x.Parent_group_id select x).FirstOrDefault();

                    if (g != null)
                    {
                        int left = g.Right_visit;
                        g.Right_visit += 2;

                        db.TaskGroups.InsertOnSubmit(new TaskGroups
                            {
                                Group_id = highestexistinggroupid + 1,
                                Completed_task_count = tasksdone_,
                                Group_order = highestexistingpriority + 1,
                                Is_paused = "N",
                                Left_visit = left,
                                Right_visit = left + 1,
                                Status = (int)status_,
                                Type = itemtype_,
                                Group_name = strName_,
                                Parent_group_id = g.Group_id,
                                Group_item_id = itemid_,
                                Group_database = strDatabaseName_
                            });
                    }
                    else
                    {
                        log.Error("CreateGroup: No root group in the OffSiteMain database!");
                    }

                    return (true);
                });

                OSProgressGroup newGroup = new OSProgressGroup
                {
                    InternalGroupID = highestexistinggroupid + 1,
                    InternalPriority = highestexistingpriority + 1,
                    InternalStatus = status_,
                    InternalGroupName = strName_,
                    InternalObjectType = itemtype_,
                    InternalTasksDone = tasksdone_,
                    InternalTasksTotal = taskstotal_,
                    InternalDatabaseName = strDatabaseName_,
                    InternalItemID = itemid_
                };
                ms_progress.Groups.Add(newGroup);

                // The new group's status and starting counts are announced; the progress reaches
                // the callback only if the new id is already the preferred group.
                OnStatusChange(newGroup.GroupID, newGroup.Status);
                OnProgress(newGroup.GroupID, newGroup.TasksDone, newGroup.TasksTotal);

                return (newGroup.GroupID);
            }
        }

        /// <summary>
        /// Tells the callback the root is Finished unless its recorded status already is. Neither
        /// ms_progress nor the table is changed, so the stored status stays as it was.
        /// </summary>
        internal static void ShutdownSyncLoop()
        {
            lock (ms_locker)
            {
                if (OSProgressStatus.Finished != ms_progress.InternalStatus)
                {
                    OnStatusChange(ms_progress.InternalGroupID, OSProgressStatus.Finished);
                }
            }
        }

        #endregion

        #region Task Status

        /// <summary>
        /// Counts one finished task and writes the new count to the table.
        /// </summary>
        internal static void FinishTask(int groupid_)
        {
            FinishTask(groupid_, 1);
        }

        /// <summary>
        /// Counts one finished task, writing to the table only when bInMemory_ is false.
        /// </summary>
        internal static void FinishTask(int groupid_, bool bInMemory_)
        {
            FinishTask(groupid_, 1, bInMemory_);
        }

        /// <summary>
        /// Counts count_ finished tasks and writes the new count to the table.
        /// </summary>
        internal static void FinishTask(int groupid_, int count_)
        {
            FinishTask(groupid_, count_, false);
        }

        /// <summary>
        /// Counts finished tasks for a group. With bInMemory_ true the count and the callbacks
        /// still change but the table is not written, so a later ResumeSync sees the older
        /// completed_task_count.
        /// </summary>
        internal static void FinishTask(int groupid_, int count_, bool bInMemory_)
        {
            if (ms_bTesting)
            {
                return;
            }

            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                // The root is matched by its loaded id, and only its done count changes here,
                // never its status.
                if (ms_progress.InternalGroupID == groupid_)
                {
                    ms_progress.InternalTasksDone += count_;

                    if (!bInMemory_)
                    {
                        string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                            Append(" SET ").Append("status").Append(" = ").Append((int)ms_progress.InternalStatus).
                            Append(", ").Append("completed_task_count").Append(" = ").Append(ms_progress.InternalTasksDone).
                            Append(" WHERE ").Append("group_id").Append(" IN ").
                                Append("(").Append(ms_progress.InternalGroupID).Append(")").ToString();

                        DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                        {
                            db.ExecuteCommand(updatecommand);

                            return (true);
                        });
                    }

                    OnProgress(ms_progress.InternalGroupID, ms_progress.InternalTasksDone, ms_progress.InternalTasksTotal);
                }
                else
                {
                    OSProgressGroup group = (OSProgressGroup)(ms_progress.GetGroupByID(groupid_));

                    if (group != null)
                    {
                        group.InternalTasksDone += count_;

                        // A child finishes once its done count reaches its total. For example,
                        // with total 3 and done 2, one more finished task gives 3 and the status
                        // Finished. A child whose total is still 0 finishes on its first task.
                        if (group.InternalTasksDone >= group.InternalTasksTotal)
                        {
                            group.InternalStatus = OSProgressStatus.Finished;
                        }

                        if (!bInMemory_)
                        {
                            string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                                Append(" SET ").Append("status").Append(" = ").Append((int)group.InternalStatus).
                                Append(", ").Append("completed_task_count").Append(" = ").Append(group.InternalTasksDone).
                                Append(" WHERE ").Append("group_id").Append(" IN ").
                                    Append("(").Append(group.InternalGroupID).Append(")").ToString();

                            DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                            {
                                db.ExecuteCommand(updatecommand);

                                return (true);
                            });
                        }

                        // The status is announced only when the child has finished, while progress
                        // is reported on every call.
                        if (OSProgressStatus.Finished == group.InternalStatus)
                        {
                            OnStatusChange(group.InternalGroupID, group.InternalStatus);
                        }

                        OnProgress(group.InternalGroupID, group.InternalTasksDone, group.InternalTasksTotal);
                    }
                    else
                    {
                        log.Error("FinishTask(" + groupid_ + "): ms_progress.GetGroupByID(groupid_) is null!");
                    }
                }
            }
        }

        /// <summary>
        /// Forces a child group to Finished with its done count set to its total, writes both to
        /// the table and announces them; for the root id it does nothing.
        /// </summary>
        internal static void CompleteGroup(int groupid_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                if (ms_progress.InternalGroupID == groupid_)
                {
                    // This doesn't really do anything
                }
                else
                {
                    OSProgressGroup group = (OSProgressGroup)(ms_progress.GetGroupByID(groupid_));

                    if (group != null)
                    {
                        // A child that has already finished is skipped without any notification,
                        // so a second call reports nothing.
                        if (OSProgressStatus.Finished == group.InternalStatus)
                        {
                            return;
                        }

                        // Example: a child at 2 of 5 ends as 5 of 5.
                        group.InternalTasksDone = group.InternalTasksTotal;
                        group.InternalStatus = OSProgressStatus.Finished;

                        string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                            Append(" SET ").Append("status").Append(" = ").Append((int)group.InternalStatus).
                            Append(", ").Append("completed_task_count").Append(" = ").Append(group.InternalTasksDone).
                            Append(" WHERE ").Append("group_id").Append(" IN ").
                                Append("(").Append(group.InternalGroupID).Append(")").ToString();

                        DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                        {
                            db.ExecuteCommand(updatecommand);

                            return (true);
                        });

                        if (OSProgressStatus.Finished == group.InternalStatus)
                        {
                            OnStatusChange(group.InternalGroupID, group.InternalStatus);
                        }

                        OnProgress(group.InternalGroupID, group.InternalTasksDone, group.InternalTasksTotal);
                    }
                    else
                    {
                        log.Error("CompleteGroup(" + groupid_ + "): ms_progress.GetGroupByID(groupid_) is null!");
                    }
                }
            }
        }

        /// <summary>
        /// Marks a child group as Error in memory and in the table and announces it. Its task
        /// counts stay as they were, and the root id is ignored.
        /// </summary>
        internal static void ErrorTask(int groupid_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                if (ms_progress.InternalGroupID == groupid_)
                {
                    // This doesn't really do anything
                }
                else
                {
                    OSProgressGroup group = (OSProgressGroup)(ms_progress.GetGroupByID(groupid_));

                    if (group != null)
                    {
                        group.InternalStatus = OSProgressStatus.Error;

                        string updatecommand = new StringBuilder().Append("UPDATE ").Append("TaskGroups").
                            Append(" SET ").Append("status").Append(" = ").Append((int)group.InternalStatus).
                            Append(" WHERE ").Append("group_id").Append(" IN ").
                                Append("(").Append(group.InternalGroupID).Append(")").ToString();

                        DBManager.RunMainTrans<OffSiteMain>(delegate(OffSiteMain db)
                        {
                            db.ExecuteCommand(updatecommand);

                            return (true);
                        });

                        OnStatusChange(group.InternalGroupID, group.InternalStatus);
                    }
                    else
                    {
                        log.Error("ErrorTask(" + groupid_ + "): ms_progress.GetGroupByID(groupid_) is null!");
                    }
                }
            }
        }

        /// <summary>
        /// Checks in-memory children only, matching by item id and database name; strName_ plays no
        /// part in the match.
        /// </summary>
        internal static bool isExistingGroup(string strName_, int itemid_, string strDatabaseName_)
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            lock (ms_locker)
            {
                // Each entry is cast to OSProgressGroup to read its internal item id and database
                // name.
                if (ms_progress != null && ms_progress.Groups != null && ms_progress.Groups.Any(
                    x => ((OSProgressGroup)x).InternalItemID == itemid_ &&
                        ((OSProgressGroup)x).InternalDatabaseName == strDatabaseName_))
                {
                    return (true);
                }
            }

            return (false);
        }

        #endregion // Task Status

        #region Maintenance API

        // This should pause the sync loop
        internal static void Pause()
        {
            if (ms_bVeryVerboseLogging)
            {
                log.Info(Environment.StackTrace);
            }

            // Only announces Waiting for the root; ms_progress and the table keep their current
            // status, and a root that is Finished, Error or Cancelled is not reported at all.
            lock (ms_locker)
            {
                if (OSProgressStatus.Finished != ms_progress.InternalStatus &&
                    OSProgressStatus.Error != ms_progress.InternalStatus &&
                    OSProgressStatus.Cancelled != ms_progress.InternalStatus)
                {
                    OnStatusChange(ms_progress.InternalGroupID, OSProgressStatus.Waiting);
                }
            }
        }

        #endregion // Maintenance API
    }
}

/*
 * Coordinates a queue of sync tasks that worker threads claim and finish. Tasks are kept partly in
 * the main database's Tasks table and partly in an in-memory list whose tasks carry negative ids.
 * Writers add tasks and signal ms_TaskAvailable; a worker claims one with getTask, which records
 * it against the thread in ms_activetasksids, and ends it with completeTask or reattemptTaskLater.
 * The idle event is then set once no thread holds a task and none remain, and ms_bWasOnStartCalled
 * stops OnStart from repeating until a completion clears it. Shared state is guarded by locking
 * ms_activetasksids, and TaskGroupUtils is told of each write, claim and exhausted group.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;
using System.Threading;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    using Tasks = Com.Jaldenex.MobileMode.Db.Tasks;

    /// <summary>
    /// Static helpers shared by every sync worker thread, so all mutable state below is
    /// process-wide and is changed under lock(ms_activetasksids).
    /// </summary>
    internal static class SyncTaskUtils
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncTaskUtils));

        private static Object ms_locker = new Object();
        /// <summary>
        /// Also serves as the lock object for every method here that touches the in-memory tasks,
        /// the events or the start flag. A thread holds at most one entry, so a second claim on the
        /// same thread overwrites its first.
        /// </summary>
        private static Dictionary<int, int> ms_activetasksids = new Dictionary<int, int>(); //thread id -> task id

        /// <summary>
        /// Set when no task remains and no thread holds one; starts set because an empty queue is
        /// idle. The bool beside it mirrors the event's state so it can be read without waiting on
        /// the handle.
        /// </summary>
        internal static ManualResetEvent ms_NoTaskAvailableAndNoThreadsRunning = new ManualResetEvent(true);
        internal static bool ms_NoTaskAvailableAndNoThreadsRunningStatus = true;

        /// <summary>
        /// Set when a writer adds a task or isTaskAvailable finds an unclaimed one, reset when none
        /// is left. The bool mirrors the event's state.
        /// </summary>
        internal static ManualResetEvent ms_TaskAvailable = new ManualResetEvent(false);
        internal static bool ms_TaskAvailableStatus = false;

        /// <summary>
        /// Callback kept for the write methods, which receive none of their own, so they can fire
        /// OnStart when they add work.
        /// </summary>
        private static OSSynchronizeCallbackWrapper ms_synccallback = null;
        /// <summary>
        /// True between the OnStart of a sync cycle and the OnCompleted that ends it; it keeps
        /// OnStart from firing again mid-cycle.
        /// </summary>
        private static bool ms_bWasOnStartCalled = false;
        private static double? ms_dPercentageDone = null;
        private static DateTime? ms_dtSyncStartTime = null;
        /// <summary>
        /// Tasks that never reach the database. WriteTaskInMemory numbers them -2, -3, and so on,
        /// and completeTask and reattemptTaskLater pick this list over the table for any Task_sid
        /// of -1 or lower.
        /// </summary>
        internal static List<Tasks> ms_InMemoryTasks = new List<Tasks>();

        /// <summary>
        /// The field is assigned under the lock so that writers reading it see a complete value;
        /// TaskGroupUtils is then given the same callback outside the lock.
        /// </summary>
        internal static void SetCallback(OSSynchronizeCallbackWrapper callback_)
        {
            lock (ms_activetasksids)
            {
                ms_synccallback = callback_;
            }
            TaskGroupUtils.SetCallback(ms_synccallback);
        }

        /// <summary>
        /// Builds a SQL IN list by quoting each name and doubling embedded single quotes, so ["A",
        /// "x'y"] gives "('A', 'x''y')". A null name becomes '' and an empty sequence gives "()",
        /// which is not valid SQL, so callers must check for emptiness first. The bFirst flag turns
        /// true after the first item, so only later items get a leading comma.
        /// </summary>
        internal static string MakeRelevantDatabasesInClause([NotNull] IEnumerable<string> relevantdbs_)
        {
            StringBuilder sb = new StringBuilder("(");
            bool bFirst = false;
            foreach (string s in relevantdbs_)
            {
                if (bFirst) { sb.Append(", "); }
                else { bFirst = true; }
                sb.Append("'");
                sb.Append(s == null ? null : s.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Counts in-memory tasks in the given databases, whatever their In_use or parent, plus
        /// top-level database tasks in them, claimed or not. A claimed task stays counted until
        /// completeTask removes it, so a zero result means nothing is queued or running.
        /// </summary>
        internal static int TaskCount([NotNull] IEnumerable<string> relevantdbs_)
        {
            if (!(relevantdbs_.Any())) { return 0; } //no point in doing the rest, since the in clause will be invalid

            return
            (ms_InMemoryTasks.Where(x => relevantdbs_.Contains(x.Item_db))).Count() +
            DBManager.GetMainDatum(db => db.ExecuteQuery<int>("SELECT COUNT(*) FROM TASKS WHERE Parent_task_sid = 0 AND Item_db IN " + SyncTaskUtils.MakeRelevantDatabasesInClause(relevantdbs_)).First());
        }

        /// <summary>
        /// Checks for an unclaimed task in the given databases, looking first at the in-memory list
        /// and then at top-level database rows, and moves both events to match. When a task is
        /// found the idle event is reset and TaskAvailable is set. When none is found only
        /// TaskAvailable is reset, because the idle event is set only by the completion paths,
        /// which also check the running threads.
        /// </summary>
        internal static bool isTaskAvailable([NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            lock (ms_activetasksids)
            {
                // An empty database list would produce an invalid IN clause, so it is treated as
                // having no work.
                if (!relevantdbs_.Any())
                {
                    if (log.IsDebugEnabled) { log.Debug("isTaskAvailable: ms_TaskAvailable.Reset()"); }
                    ms_TaskAvailable.Reset();
                    ms_TaskAvailableStatus = false;
                    return false;
                }

                bool bRes = 
                (ms_InMemoryTasks.Where(x => relevantdbs_.Contains(x.Item_db) && x.In_use == "N")).Any()
                ||
                DBManager.GetMainDatum(db => db.ExecuteQuery<int>("SELECT COUNT(*) FROM TASKS WHERE In_use = 'N' AND Parent_task_sid = 0 AND Item_db IN " + SyncTaskUtils.MakeRelevantDatabasesInClause(relevantdbs_)).First()) > 0;


                if (bRes)
                {
                    if (log.IsDebugEnabled) { log.Debug("isTaskAvailable: ms_NoTaskAvailableAndNoThreadsRunning.Reset()"); }
                    ms_NoTaskAvailableAndNoThreadsRunning.Reset();
                    ms_NoTaskAvailableAndNoThreadsRunningStatus = false;
                    if (log.IsDebugEnabled) { log.Debug("isTaskAvailable: ms_TaskAvailable.Set()"); }
                    ms_TaskAvailable.Set();
                    ms_TaskAvailableStatus = true;
                }
                else
                {
                    if (log.IsDebugEnabled) { log.Debug("isTaskAvailable: ms_TaskAvailable.Reset()"); }
                    ms_TaskAvailable.Reset();
                    ms_TaskAvailableStatus = false;
                }
                return bRes;
            }
        }

        /// <summary>
        /// Reports whether any database task is currently marked as claimed; in-memory tasks are
        /// not looked at.
        /// </summary>
        internal static bool areAnyTasks()
        {
            return DBManager.GetMainDatum(db => db.Tasks.Any(t => t.In_use == "Y"));
        }

        [CanBeNull]
        internal static Tasks getTask([NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            // Group state is restored before the lock is taken, because the database branch below
            // reads PreferredGroup.
            if (!TaskGroupUtils.GroupsLoaded)
            {
                TaskGroupUtils.ResumeSync();
            }

            lock(ms_activetasksids)
            {
                Tasks desc = (ms_InMemoryTasks.Where(x => relevantdbs_.Contains(x.Item_db) && x.In_use == "N")).FirstOrDefault();

                if (desc != null)
                {
                    ms_activetasksids[System.Threading.Thread.CurrentThread.ManagedThreadId] = desc.Task_sid;
                    desc.In_use = "Y";
                    desc.Task_changed_when = DateTime.Now;

                    if (log.IsDebugEnabled) { log.Debug("Grabbing task: " + desc.Dump()); }

                    callOnStartIfNecessary(relevantdbs_, callback_);

                    TaskGroupUtils.StartTask(desc.Group_id);

                    return desc;
                }
                else
                {
                    // If no thread holds a task, any "Y" mark left in memory or in the table
                    // belongs to nobody, for example after an interrupted run. All marks are
                    // cleared so those tasks can be claimed again.
                    if(ms_activetasksids.Count < 1)
                    {
                        foreach (Tasks t in ms_InMemoryTasks)
                        {
                            t.In_use = "N";
                        }
                        DBManager.RunMainTrans(db =>
                            {
                                db.ExecuteCommand("UPDATE Tasks SET in_use = 'N'");
                                return true;
                            });
                    }

                    bool b = DBManager.RunMainTrans(db =>
                    {
                        int preferredGroup = TaskGroupUtils.PreferredGroup;

                        // Only top-level tasks (Parent_task_sid = 0) are handed out; subtasks are
                        // fetched by their parent's worker through getSubtasks.
                        desc = db.Tasks.Where(t1 => t1.Group_id == preferredGroup && t1.In_use == "N" && t1.Parent_task_sid == 0 && relevantdbs_.Contains(t1.Item_db)).OrderBy(t1 => t1.Task_order).FirstOrDefault();
                        // An empty preferred group is reported to TaskGroupUtils as complete. The
                        // fallback joins Tasks to TaskGroups, so a task whose Group_id has no
                        // TaskGroups row is never picked here.
                        if(desc == null)
                        {
                            TaskGroupUtils.CompleteGroup(preferredGroup);
                            desc =
                            (from t1 in db.Tasks
                             from tg1 in db.TaskGroups
                             where t1.Group_id == tg1.Group_id &&
                                    t1.In_use == "N" &&
                                    t1.Parent_task_sid == 0 &&
                                    relevantdbs_.Contains(t1.Item_db)
                             orderby tg1.Group_order, t1.Task_order
                             select t1).FirstOrDefault();
                        }

                        if (desc != null)
                        {
                            // The group of the chosen task becomes the preferred group, so the
                            // next calls keep draining that group before moving to another.
                            TaskGroups tg = db.TaskGroups.Where(x => x.Group_id == desc.Group_id).FirstOrDefault();
                            if(tg != null)
                            {
                                TaskGroupUtils.SetPreferredGroup(tg.Group_id, tg.Group_name);
                            }

                            ms_activetasksids[System.Threading.Thread.CurrentThread.ManagedThreadId] = desc.Task_sid;
                            desc.In_use = "Y";
                            desc.Task_changed_when = DateTime.Now;
                        }
                        return true;
                    });

                    // When the transaction reports failure the claim is not handed out, and the
                    // caller gets null as if no task were available.
                    if (!b) { desc = null; }
                
                    if (log.IsDebugEnabled) { log.Debug(desc == null ? "No task available" : "Grabbing task: " + desc.Dump()); }

                    if (desc != null)
                    {
                        callOnStartIfNecessary(relevantdbs_, callback_);

                        TaskGroupUtils.StartTask(desc.Group_id);
                    }
                    return desc;
                }
            }
        }

        /// <summary>
        /// Drops the calling thread's claim without touching the task itself;
        /// reattemptAbandonedTasks can later release a task left marked "Y" this way.
        /// </summary>
        internal static void markThreadAsIdle()
        {
            lock (ms_activetasksids)
            {
                ms_activetasksids.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Releases every task marked "Y" whose Task_sid no running thread holds, first in memory
        /// and then in the table, so a worker that stopped without completing or retrying its task
        /// does not block it for good. Holding the lock keeps the set of held ids fixed while both
        /// passes run.
        /// </summary>
        internal static void reattemptAbandonedTasks()
        {
            lock (ms_activetasksids)
            {
                foreach (Tasks t in (ms_InMemoryTasks.Where(t => t.In_use == "Y" && !ms_activetasksids.Values.Contains(t.Task_sid))))
                {
                    t.In_use = "N";
                }
                DBManager.RunMainTrans(db =>
                {
                    foreach (Tasks t in (db.Tasks.Where(t => t.In_use == "Y" && !ms_activetasksids.Values.Contains(t.Task_sid))))
                    {
                        t.In_use = "N";
                    }
                    db.SubmitChanges();
                    return true;
                });
            }
        }

        /// <summary>
        /// Returns the direct children of a top-level task, the rows whose Parent_task_sid equals
        /// parentsid_.
        /// </summary>
        [NotNull]
        internal static IList<Tasks> getSubtasks(int parentsid_)
        {
            return DBManager.GetMainData(db => db.Tasks.Where(t => t.Parent_task_sid == parentsid_));
        }

        /// <summary>
        /// Starts a sync cycle at most once. It stamps the start time, calls OnStart and only then
        /// sets the flag, so if OnStart throws the flag stays false and the next claim or write
        /// tries again. The exception is reported through OnError and the log instead of reaching
        /// the caller. Callers here invoke it while holding the lock.
        /// </summary>
        internal static void callOnStartIfNecessary([NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            try
            {
                if (!ms_bWasOnStartCalled)
                {
                    ms_dtSyncStartTime = DateTime.Now;
                    if (callback_ != null)
                    {
                        callback_.OnStart();
                    }
                    ms_bWasOnStartCalled = true;
                }
            }
            catch (Exception e)
            {
                if (callback_ != null) { callback_.OnError(eSyncError.UnhandledException, e.ToString()); }
                log.Error(MMR.UnhandledExceptionIn + "SyncTaskUtils.callOnStartIfNecessary(): " + e.ToString());
                log.Error(e.StackTrace);
            }
        }

        /// <summary>
        /// Ends the cycle when TaskCount finds no task left in the given databases. If no thread
        /// holds a task either, the idle event is set and TaskAvailable is reset. Separately, if
        /// OnStart fired, the start time and percentage are cleared, OnCompleted is called and the
        /// flag is reset, so a later task starts a fresh cycle. Failures go to OnError and the log.
        /// </summary>
        internal static void callOnCompletedIfNecessary([NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            try
            {
                lock (ms_activetasksids)
                {
                    if (TaskCount(relevantdbs_) < 1)
                    {
                        if (ms_activetasksids.Count < 1)
                        {
                            if (log.IsDebugEnabled) { log.Debug("callOnCompletedIfNecessary: ms_NoTaskAvailableAndNoThreadsRunning.Set()"); }
                            ms_NoTaskAvailableAndNoThreadsRunning.Set();
                            ms_NoTaskAvailableAndNoThreadsRunningStatus = true;
                            if (log.IsDebugEnabled) { log.Debug("callOnCompletedIfNecessary: ms_TaskAvailable.Reset()"); }
                            ms_TaskAvailable.Reset();
                            ms_TaskAvailableStatus = false;
                        }
                        if (ms_bWasOnStartCalled)
                        {
                            ms_dtSyncStartTime = null;
                            ms_dPercentageDone = null;
                            if (callback_ != null)
                            {
                                callback_.OnCompleted();
                            }
                            ms_bWasOnStartCalled = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (callback_ != null) { callback_.OnError(eSyncError.UnhandledException, e.ToString()); }
                log.Error(MMR.UnhandledExceptionIn + "SyncTaskUtils.callOnCompletedIfNecessary(): " + e.ToString());
                log.Error(e.StackTrace);
            }
        }

        /// <summary>
        /// Fires OnCompleted and clears the start flag whatever the task count or flag, for example
        /// when a sync is stopped early. The start time and percentage are left as they are.
        /// </summary>
        internal static void callOnCompletedNoMatterWhat([CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            try
            {
                lock (ms_activetasksids)
                {
                    if (callback_ != null)
                    {
                        callback_.OnCompleted();
                    }
                    ms_bWasOnStartCalled = false;
                }
            }
            catch (Exception e)
            {
                if (callback_ != null) { callback_.OnError(eSyncError.UnhandledException, e.ToString()); }
                log.Error(MMR.UnhandledExceptionIn + "SyncTaskUtils.callOnCompletedNoMatterWhat(): " + e.ToString());
                log.Error(e.StackTrace);
            }
        }

        /// <summary>
        /// Closes a started cycle without checking whether tasks remain; it does nothing if OnStart
        /// was never fired.
        /// </summary>
        internal static void callOnCompletedOnStartWasCalled([CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            try
            {
                lock (ms_activetasksids)
                {
                    if (ms_bWasOnStartCalled)
                    {
                        if (callback_ != null)
                        {
                            callback_.OnCompleted();
                        }
                        ms_bWasOnStartCalled = false;
                    }
                }
            }
            catch (Exception e)
            {
                if (callback_ != null) { callback_.OnError(eSyncError.UnhandledException, e.ToString()); }
                log.Error(MMR.UnhandledExceptionIn + "SyncTaskUtils.callOnCompletedOnStartWasCalled(): " + e.ToString());
                log.Error(e.StackTrace);
            }
        }

        /// <summary>
        /// Reports whether callOnCompletedIfNecessary would fire OnCompleted now: a cycle has
        /// started and TaskCount is zero. It reads without the lock, and returns false after
        /// reporting the error if the count query throws.
        /// </summary>
        internal static bool isCallingOnCompleteNecessary([NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            try
            {
                return ms_bWasOnStartCalled && TaskCount(relevantdbs_) < 1;
            }
            catch (Exception e)
            {
                if (callback_ != null) { callback_.OnError(eSyncError.UnhandledException, e.ToString()); }
                log.Error(MMR.UnhandledExceptionIn + "SyncTaskUtils.isCallingOnCompleteNecessary(): " + e.ToString());
                log.Error(e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Returns -1 while no percentage is recorded, so callers can tell "unknown" apart from 0
        /// percent; completion clears the value back to null.
        /// </summary>
        internal static double getPercentageDone()
        {
            return ms_dPercentageDone == null ? -1 : (double)ms_dPercentageDone;
        }

        /// <summary>
        /// Ends the calling thread's task. For taskSid_ 7 the command is "DELETE FROM Tasks WHERE
        /// Task_sid = 7 OR Parent_task_sid = 7", which removes the task together with its direct
        /// subtasks. A negative id instead drops the task from the in-memory list. The thread's
        /// claim is then removed, and once no thread is busy and nothing is queued the events are
        /// moved to idle. OnCompleted is not fired here.
        /// </summary>
        internal static void completeTask(int taskSid_, [NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            string deleteCommand =
                new StringBuilder()
                .Append("DELETE FROM Tasks")
                .Append(" WHERE ")
                .Append("Task_sid = ")
                .Append(taskSid_)
                .Append(" OR ")
                .Append("Parent_task_sid = ")
                .Append(taskSid_)
                .ToString();
            
            lock (ms_activetasksids)
            {
                if(taskSid_ > -1)
                {
                    DBManager.RunMainTrans(db =>
                        {
                            db.ExecuteCommand(deleteCommand);
                            return true;
                        });
                }
                else
                {
                    // A new list replaces the old one instead of removing items from it, so code
                    // still holding the old list is not changed under it.
                    ms_InMemoryTasks = ms_InMemoryTasks.Where(x => x.Task_sid != taskSid_).ToList();
                }
                ms_activetasksids.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
                if (ms_activetasksids.Count < 1 && TaskCount(relevantdbs_) < 1)
                {
                    if (log.IsDebugEnabled) { log.Debug("completeTask: ms_NoTaskAvailableAndNoThreadsRunning.Set()"); }
                    ms_NoTaskAvailableAndNoThreadsRunning.Set();
                    ms_NoTaskAvailableAndNoThreadsRunningStatus = true;
                    if (log.IsDebugEnabled) { log.Debug("completeTask: ms_TaskAvailable.Reset()"); }
                    ms_TaskAvailable.Reset();
                    ms_TaskAvailableStatus = false;
                }
            }
        }

        /// <summary>
        /// Puts the calling thread's task back in the queue. A database task gets its Retry_count
        /// incremented and In_use set to "N", while an in-memory task is only released and
        /// re-stamped, with no retry count. The thread's claim is then dropped and the same idle
        /// check as completeTask follows. A missing database row makes the transaction lambda
        /// return false.
        /// </summary>
        internal static void reattemptTaskLater(int taskSid_, [NotNull] IEnumerable<string> relevantdbs_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            lock (ms_activetasksids)
            {
                if(taskSid_ > -1)
                {
                    DBManager.RunMainTrans(db =>
                        {
                            Tasks tToRetry = db.Tasks.Where(t => t.Task_sid == taskSid_).SingleOrDefault();
                            if (tToRetry != null)
                            {
                                tToRetry.Retry_count = tToRetry.Retry_count + 1;
                                tToRetry.In_use = "N";
                                return true;
                            }
                            return false;
                        });
                }
                else
                {
                    Tasks tToRetry = ms_InMemoryTasks.Where(x => x.Task_sid == taskSid_).FirstOrDefault();
                    if (tToRetry != null)
                    {
                        tToRetry.In_use = "N";
                        tToRetry.Task_changed_when = DateTime.Now;
                    }
                }
                ms_activetasksids.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
                if (ms_activetasksids.Count < 1 && TaskCount(relevantdbs_) < 1)
                {
                    if (log.IsDebugEnabled) { log.Debug("reattemptTaskLater: ms_NoTaskAvailableAndNoThreadsRunning.Set()"); }
                    ms_NoTaskAvailableAndNoThreadsRunning.Set();
                    ms_NoTaskAvailableAndNoThreadsRunningStatus = true;
                    if (log.IsDebugEnabled) { log.Debug("reattemptTaskLater: ms_TaskAvailable.Reset()"); }
                    ms_TaskAvailable.Reset();
                    ms_TaskAvailableStatus = false;
                }
            }
        }

        /// <summary>
        /// Queues a task in memory only. Its id is one below the lowest in-memory id, or -2 when
        /// none are lower than -1, so in-memory ids are negative and distinct. If groups are not
        /// yet loaded the task takes the id returned by SeedSync, replacing its own group. A
        /// Group_id below 1 forces group 1, even over the seeded id.
        /// </summary>
        internal static bool WriteTaskInMemory([NotNull] Tasks task_)
        {
            bool bSetGroupID = false;
            int groupid = 0;
            if (!TaskGroupUtils.GroupsLoaded)
            {
                groupid = TaskGroupUtils.SeedSync();
                bSetGroupID = true;
            }
            if (task_.Group_id < 1)
            {
                groupid = 1;
                bSetGroupID = true;
            }

            lock (ms_activetasksids)
            {
                int minOfTaskSid = -1;

                foreach(Tasks t in ms_InMemoryTasks)
                {
                    if(t.Task_sid < minOfTaskSid)
                    {
                        minOfTaskSid = t.Task_sid;
                    }
                }

                task_.Task_sid = minOfTaskSid - 1;
                task_.In_use = "N";
                task_.Group_id = bSetGroupID ? groupid : task_.Group_id;
                ms_InMemoryTasks.Add(task_);
                // The task's own database is not passed in, so the start check uses every
                // connected database name.
                callOnStartIfNecessary(DmsConnectionPool.getConnectedDatabaseNames(), ms_synccallback);
                TaskGroupUtils.WriteTask(task_.Group_id);
                if (log.IsDebugEnabled) { log.Debug("WriteTaskInMemory: ms_TaskAvailable.Set()"); }
                // Only TaskAvailable is raised here; the idle event stays as it was until
                // isTaskAvailable sees the new task and resets it.
                ms_TaskAvailable.Set();
                ms_TaskAvailableStatus = true;
            }

            return true;
        }

        /// <summary>
        /// Wraps a single task in an array so it takes the same numbering and insert path as a
        /// batch.
        /// </summary>
        internal static bool WriteTask([NotNull] Tasks task_)
        {
            return WriteTasks(new Tasks[] { task_ });
        }

        /// <summary>
        /// Appends tasks to the table as top-level tasks, numbered after the current maxima. With
        /// max Task_order 10, max Task_sid 40 and three tasks, the orders are 11, 12, 13 and the
        /// ids 41, 42, 43. Tasks with Group_id below 1 get group 1, or the SeedSync id when groups
        /// were not loaded; other tasks keep their group. Both maxima are read before the insert
        /// transaction, so the lock is what keeps two writers here from picking the same ids.
        /// </summary>
        internal static bool WriteTasks([NotNull] IEnumerable<Tasks> tasks_)
        {
            int groupid = 1;
            if(!TaskGroupUtils.GroupsLoaded)
            {
                groupid = TaskGroupUtils.SeedSync();
            }
            lock (ms_activetasksids)
            {
                int maxorder = 
                DBManager.GetMainDatum(db => (db.Tasks.Count() > 0 ? db.Tasks.Max(x => x.Task_order) : 0));

                int maxsid =
                    DBManager.GetMainDatum(db => (db.Tasks.Count() > 0 ? db.Tasks.Max(x => x.Task_sid) : 0));

                // ToList runs the numbering lambda once, so the same mutated objects are inserted
                // and then reported to TaskGroupUtils below.
                List<Tasks> newtasks = tasks_.Select((Tasks t, int n) => { t.Parent_task_sid = 0; t.Task_order = maxorder + n + 1; t.Task_sid = maxsid + n + 1; t.Task_inserted_when = DateTime.Now; t.Task_changed_when = DateTime.Now; t.In_use = "N"; t.Group_id = (t.Group_id < 1 ? groupid : t.Group_id); return t; }).ToList();

                if
                (
                    DBManager.RunMainTrans(new OffSiteTransaction<OffSiteMain>()
                    {
                        WithinTrans = db =>
                        {
                            db.Tasks.InsertAllOnSubmit(newtasks);
                            return true;
                        },
                        PostTrans = (db, bSuccess) =>
                        {
                            if (bSuccess)
                            {
                                callOnStartIfNecessary(DmsConnectionPool.getConnectedDatabaseNames(), ms_synccallback);
                                if (log.IsDebugEnabled) { log.Debug("WriteTasks: ms_TaskAvailable.Set()"); }
                                ms_TaskAvailable.Set();
                                ms_TaskAvailableStatus = true;
                            }
                            return true;
                        }
                    })
                )
                {
                    // TaskGroupUtils is told of each inserted task one by one, with its final
                    // group id, only after the insert succeeded.
                    foreach(Tasks t in newtasks)
                    {
                        TaskGroupUtils.WriteTask(t.Group_id);
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Inserts one top-level task and its subtasks in one transaction, reading the maxima
        /// inside it. With max order 5, max id 20 and two subtasks, the parent gets id 21 and order
        /// 6, and the subtasks get ids 22 and 23, orders 7 and 8, and Parent_task_sid 21. When a
        /// group id is forced, for seeding or because the parent's Group_id is below 1, it is
        /// applied to the subtasks as well, replacing their own.
        /// </summary>
        internal static bool WriteTasks([NotNull] Tasks task_, [NotNull] IEnumerable<Tasks> subtasks_)
        {
            bool bSetGroupID = false;
            int groupid = 0;
            if (!TaskGroupUtils.GroupsLoaded)
            {
                groupid = TaskGroupUtils.SeedSync();
                bSetGroupID = true;
            }
            if (task_.Group_id < 1)
            {
                groupid = 1;
                bSetGroupID = true;
            }

            lock (ms_activetasksids)
            {
                if (DBManager.RunMainTrans(new OffSiteTransaction<OffSiteMain>()
                    {
                        WithinTrans = db =>
                        {
                            int maxorder = (db.Tasks.Count() > 0 ? db.Tasks.Max(x => x.Task_order) : 0);

                            int maxsid =
                                (db.Tasks.Count() > 0 ? db.Tasks.Max(x => x.Task_sid) : 0);

                            task_.Parent_task_sid = 0;
                            task_.Task_order = maxorder + 1;
                            task_.Task_sid = maxsid + 1;
                            task_.Task_inserted_when = DateTime.Now;
                            task_.Task_changed_when = DateTime.Now;
                            task_.In_use = "N";
                            task_.Group_id = bSetGroupID ? groupid : task_.Group_id;
                            db.Tasks.InsertOnSubmit(task_);
                            // The parent is submitted before the subtasks are queued, so its row
                            // is already in the table when rows pointing at it are inserted.
                            db.SubmitChanges();

                            // This Select is lazy; its numbering runs when InsertAllOnSubmit
                            // enumerates it, inside this transaction.
                            var rest = subtasks_.Select((Tasks t, int n) => { t.Parent_task_sid = maxsid + 1; t.Task_order = maxorder + n + 2; t.Task_sid = maxsid + n + 2; t.Task_inserted_when = DateTime.Now; t.Task_changed_when = DateTime.Now; t.In_use = "N"; t.Group_id = bSetGroupID ? groupid : t.Group_id; return t; });
                            db.Tasks.InsertAllOnSubmit(rest);

                            return true;
                        },
                        PostTrans = (db, bSuccess) =>
                        {
                            if (bSuccess)
                            {
                                callOnStartIfNecessary(DmsConnectionPool.getConnectedDatabaseNames(), ms_synccallback);
                                if (log.IsDebugEnabled) { log.Debug("WriteTasks: ms_TaskAvailable.Set()"); }
                                ms_TaskAvailable.Set();
                                ms_TaskAvailableStatus = true;
                            }
                            return true;
                        }
                    })
                )
                {
                    // The group is credited with the parent plus every subtask in one call.
                    TaskGroupUtils.WriteTask(task_.Group_id, 1+subtasks_.Count());
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// Lists every database task, one Dump per line after a "Tasks:" header; in-memory tasks
        /// are not included.
        /// </summary>
        [NotNull]
        internal static string DumpTasks()
        {
            StringBuilder sb = new StringBuilder("Tasks:");

            foreach(Tasks it in DBManager.GetMainData(db => db.Tasks))
            {
                sb.AppendLine().Append(it.Dump());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Starts with an empty line, then writes one full Dump per task, each ending in a line
        /// break.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this IEnumerable<Tasks> tasks_)
        {
            return tasks_.Aggregate(new StringBuilder().AppendLine(), (sb, x)=>sb.AppendLine(x.Dump()), sb=>sb.ToString());
        }

        /// <summary>
        /// Indents each task's short form with "   + " on a line of its own, after a leading empty
        /// line.
        /// </summary>
        [NotNull]
        internal static string SmallDump([NotNull] this IEnumerable<Tasks> tasks_)
        {
            return tasks_.Aggregate(new StringBuilder().AppendLine(), (sb, x) => sb.AppendLine("   + " + x.SmallDump()), sb => sb.ToString());
        }

        /// <summary>
        /// Gives a short label, for example type Document, database X, id 12 and version 3 give
        /// "&lt;Document&gt; X:12.3". The id is shown only when it is positive, and the version
        /// only when the id is shown and the version is positive as well. Should_recurse "N" adds a
        /// note that only paths to included workspaces are wanted.
        /// </summary>
        [NotNull]
        internal static string SmallDump([NotNull] this Tasks t_)
        {
            StringBuilder sb = new StringBuilder()
                .Append("<")
                .Append(((SyncTaskType)t_.Task_type).Dump())
                .Append("> ")
                .Append(t_.Item_db);
            if (
                t_.Item_id != null
                &&
                0 < t_.Item_id
                )
            {
                sb.Append(":").Append(t_.Item_id);
                if (
                    t_.Item_version != null
                    &&
                    0 < t_.Item_version
                    )
                {
                    sb.Append(".").Append(t_.Item_version);
                }
            }
            if ("N" == t_.Should_recurse)
            {
                sb.Append(", for paths to included workspaces");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes every column of the task on one line, showing Task_type as its number followed by
        /// the enum name in angle brackets, for debug logs.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this Tasks t_)
        {
            return new StringBuilder()
                .Append("Task_sid = ")
                .Append(t_.Task_sid)
                .Append(", Task_type = ")
                .Append(t_.Task_type)
                .Append(" <")
                .Append(((SyncTaskType)t_.Task_type).Dump())
                .Append(">, In_use = ")
                .Append(t_.In_use)
                .Append(", Item_id = ")
                .Append(t_.Item_id)
                .Append(", Item_version = ")
                .Append(t_.Item_version)
                .Append(", Item_db = ")
                .Append(t_.Item_db)
                .Append(", Doc_saved_search_id = ")
                .Append(t_.Doc_saved_search_id)
                .Append(", Latest_version_only = ")
                .Append(t_.Latest_version_only)
                .Append(", Parent_db = ")
                .Append(t_.Parent_db)
                .Append(", Parent_id = ")
                .Append(t_.Parent_id)
                .Append(", Parent_version = ")
                .Append(t_.Parent_version)
                .Append(", Parent_task_sid = ")
                .Append(t_.Parent_task_sid)
                .Append(", Retry_count = ")
                .Append(t_.Retry_count)
                .Append(", Should_recurse = ")
                .Append(t_.Should_recurse)
                .Append(", Task_inserted_when = ")
                .Append(t_.Task_inserted_when)
                .Append(", Tree_depth = ")
                .Append(t_.Tree_depth)
                .Append(", Task_order = ")
                .Append(t_.Task_order)
                .Append(", Task_changed_when = ")
                .Append(t_.Task_changed_when)
                .Append(", Group_id = ")
                .Append(t_.Group_id)
                .ToString();
        }

        /// <summary>
        /// Names of the primary databases flagged IsFullSyncNeeded = "Y".
        /// </summary>
        [NotNull]
        internal static IList<string> getFullSyncNeededDatabases()
        {
            return DBManager.GetMainData(db => db.PrimaryDatabases.Where(pdb => pdb.IsFullSyncNeeded == "Y").Select(pdb => pdb.PrimaryDatabaseName));
        }

        /// <summary>
        /// True when the named primary database either never finished a sync (WasSyncCompleted
        /// other than "Y") or is flagged for a full sync; an unknown name gives false.
        /// </summary>
        [NotNull]
        internal static bool shouldFullSync(string PrimaryDatabaseName)
        {
            return
                DBManager.GetMainDatum(
                    db =>
                    db.PrimaryDatabases.Where(
                        x =>
                        x.PrimaryDatabaseName == PrimaryDatabaseName &&
                        (x.WasSyncCompleted != "Y" || x.IsFullSyncNeeded == "Y")).Any());
        }

        /// <summary>
        /// Sets IsFullSyncNeeded on the primary database that the named database maps to. The
        /// Databases rows are crossed with PrimaryDatabases and filtered to pairs whose
        /// PrimaryDatabaseName matches, which works as a join. The forced relogon happens before
        /// the flag is written. When no row matches, nothing changes, but the lambda still returns
        /// true.
        /// </summary>
        internal static bool setFullSyncNeeded([NotNull] string strDatabaseName_, bool bVal_)
        {
            log.Info(new StringBuilder().Append("setFullSyncNeeded ").Append(strDatabaseName_).Append(" ").Append(bVal_ ? "Y" : "N").ToString());
            DmsConnectionPool.ForceRelogon();

            return
                DBManager.RunMainTrans(
                    db =>
                    {
                        foreach(PrimaryDatabases pdbentry in db.Databases
                            .SelectMany(dbentry => db.PrimaryDatabases, (dbentry, primarydbentry) => new { dbentry, primarydbentry })
                            .Where(x => x.dbentry.DatabaseName == strDatabaseName_ && x.primarydbentry.PrimaryDatabaseName == x.dbentry.PrimaryDatabaseName)
                            .Select(x => x.primarydbentry))
                        {
                            pdbentry.IsFullSyncNeeded = bVal_ ? "Y" : "N";
                        }
                        return true;
                    });
        }

        /// <summary>
        /// Maps each task type to its name for logs; Unknown, NumTaskTypes and any value not listed
        /// fall back to MMR.Unknown.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this SyncTaskType tasktype_)
        {
            string ret = MMR.Unknown;

            switch(tasktype_)
            {
                case SyncTaskType.DocTypes:
                    {
                        ret = "DocTypes";
                    }
                    break;
                case SyncTaskType.TypeMaps:
                    {
                        ret = "TypeMaps";
                    }
                    break;
                case SyncTaskType.Applications:
                    {
                        ret = "Applications";
                    }
                    break;
                case SyncTaskType.CheckedOutDocuments:
                    {
                        ret = "CheckedOutDocuments";
                    }
                    break;
                case SyncTaskType.DocumentWorklist:
                    {
                        ret = "DocumentWorklist";
                    }
                    break;
                case SyncTaskType.MyFavorites:
                    {
                        ret = "MyFavorites";
                    }
                    break;
                case SyncTaskType.MyMatters:
                    {
                        ret = "MyMatters";
                    }
                    break;
                case SyncTaskType.SubMyMatters:
                    {
                        ret = "SubMyMatters";
                    }
                    break;
                case SyncTaskType.Folder:
                    {
                        ret = "Folder";
                    }
                    break;
                case SyncTaskType.Document:
                    {
                        ret = "Document";
                    }
                    break;
                case SyncTaskType.DocumentChunk:
                    {
                        ret = "DocumentChunk";
                    }
                    break;
                case SyncTaskType.EventQueueConsumption:
                    {
                        ret = "EventQueueConsumption";
                    }
                    break;
                case SyncTaskType.Cleanup:
                    {
                        ret = "Cleanup";
                    }
                    break;
                case SyncTaskType.ConflictDiscovery:
                    {
                        ret = "ConflictDiscovery";
                    }
                    break;
                case SyncTaskType.Seed:
                    {
                        ret = "Seed";
                    }
                    break;
                case SyncTaskType.PostHocPaths:
                    {
                        ret = "PostHocPaths";
                    }
                    break;
                case SyncTaskType.Unknown:
                case SyncTaskType.NumTaskTypes:
                default:
                    {
                        ret = MMR.Unknown;
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Replaces the stored selections for each database named in the input. Old rows are
        /// deleted and submitted first, then the new rows are queued, so databases absent from the
        /// input keep their rows. An empty input changes nothing.
        /// </summary>
        internal static bool writeGranularSelections([NotNull] IEnumerable<CurrentSelections> selections_)
        {
            return DBManager.RunMainTrans(db =>
                {
                    List<string> selectiondbs = selections_.Select(x => x.DatabaseName).Distinct().ToList();
                    db.CurrentSelections.DeleteAllOnSubmit(db.CurrentSelections.Where(x => selectiondbs.Contains(x.DatabaseName)));
                    db.SubmitChanges();
                    db.CurrentSelections.InsertAllOnSubmit(selections_);
                    return true;
                });
        }

        /// <summary>
        /// Removes the stored selections of every database at once, in a single command.
        /// </summary>
        internal static bool clearGranularSelections()
        {
            return DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("DELETE FROM CurrentSelections");
                    return true;
                });
        }

        /// <summary>
        /// Formats numbers as a spaced list in parentheses, so [1, 2.5] gives "( 1 2.5 )" and an
        /// empty list gives "( )".
        /// </summary>
        internal static string Dump(this IEnumerable<double> ids_)
        {
            return ids_.Aggregate(new StringBuilder("( "), (s, d) => s.Append(d.ToString()).Append(" "), (s) => s.Append(")").ToString());
        }

        /// <summary>
        /// Same format as the double overload, writing a null entry as "null", so [3, null] gives
        /// "( 3 null )".
        /// </summary>
        internal static string Dump(this IEnumerable<int?> ids_)
        {
            return ids_.Aggregate(new StringBuilder("( "), (s, d) => s.Append(d == null ? "null" : d.ToString()).Append(" "), (s) => s.Append(")").ToString());
        }
    }
}

/*
 * Drives the synchronization service. MainLoop runs on its own thread with a callback wrapper. It
 * logs in, starts a connection-pool manager thread and a set of worker threads, then repeats
 * passes until stopped. Each pass waits for a connection, marks the sync as begun, seeds a
 * folder-append task when the queue is empty, waits for the queue to drain, optionally queues
 * post-hoc path tasks, marks the sync completed, runs cleanup and reports completion. Between
 * passes it sleeps until a stop, a new task or a timeout. The static stop flag, stop event and
 * Status are changed together under ms_locker by Stop, RequestStop and Abort from any thread, and
 * MainLoop's finally block shuts the workers down.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using log4net;

using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Registry_Settings;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class SyncManager
    {
        /// <summary>
        /// Guards Status together with the stop flag and stop event, so those changes happen as one
        /// step.
        /// </summary>
        private static object ms_locker = new object();

        /// <summary>
        /// Volatile so that loops on other threads see a stop request without locking.
        /// </summary>
        protected static volatile bool ms_bShouldStop = false;
        protected         volatile bool m_bIsConnected = false;

        /// <summary>
        /// Signalled by Stop to wake every WaitAny below at once; only the constructor resets it,
        /// so once stopped it stays signalled until a new SyncManager is built.
        /// </summary>
        internal static ManualResetEvent ms_stopevent = new ManualResetEvent(false);

        internal static bool ms_stopeventstatus = false; // Used to track the status of the ms_stopevent because there's no !ms_stopevent function  


        /// <summary>
        /// Keeps each worker object with the thread running its MainLoop, so that thread's liveness
        /// can be checked.
        /// </summary>
        internal class WorkerThreadPair
        {
            public SyncWorker WorkerObject
            {
                get;
                set;
            }

            public Thread WorkerThread
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Sized to WorkerThreadCount at the start of MainLoop, before login, so the shutdown loops
        /// in finally always have an array to walk.
        /// </summary>
        internal WorkerThreadPair[] m_workers;

        internal class ConnectionPoolManagerThreadPair
        {
            public DmsConnectionPoolManager ManagerObject
            {
                get;
                set;
            }

            public Thread ManagerThread
            {
                get;
                set;
            }
        }

        internal ConnectionPoolManagerThreadPair m_connectionpoolmanager;
        internal static bool   ShouldStop        { get { return ms_bShouldStop; } }
        /// <summary>
        /// Cleared at the start of MainLoop and by cleanup; when it is set elsewhere, the next
        /// completed pass runs a CleanupTask.
        /// </summary>
        internal static bool   ShouldRunCleanup  { get; set; }
        /// <summary>
        /// While this is set, a drained task queue triggers one round of PostHocPaths tasks instead
        /// of ending the pass; it is cleared once they are queued.
        /// </summary>
        internal static bool   ShouldRunPostHocPaths { get; set; }
        /// <summary>
        /// Writes in this class happen under ms_locker; reads take no lock.
        /// </summary>
        internal static SyncStatus Status               { get; set; }
        /// <summary>
        /// Object initializers run after the constructor, so a registry supplied that way replaces
        /// the one the constructor creates.
        /// </summary>
        internal OffSiteRegistry   Registry             { private get; set; }
        readonly ILog               log              = LogManager.GetLogger(typeof (SyncManager));

        internal static bool isRunning()
        {
            // For example, Sleeping, Starting and Running count as running; Unknown counts as not
            // running, even though isActivelySynchronizing treats it as active.
            switch (Status)
            {
                case SyncStatus.Unknown:
                case SyncStatus.Error:
                case SyncStatus.Stopping:
                case SyncStatus.Stopped:
                    return false;
            }
            return true;
        }

        internal static bool isActivelySynchronizing()
        {
            return Status == SyncStatus.Unknown || Status == SyncStatus.Running;
        }

        internal SyncManager()
        {

            // The state is static, so constructing a new manager clears a stop left by an earlier
            // one; without this, the first wait in MainLoop would return at once and the loop
            // would exit.
            lock (ms_locker)
            {
                Status = SyncStatus.Stopped;
                ms_bShouldStop = false;
                ms_stopevent.Reset();
                ms_stopeventstatus = false;
            }

            if (Registry == null)
            {
                Registry = new OffSiteRegistry();
            }
            Registry.LogRegistry();

            // Falls back to MMR.Unknown when there is no Config row; Single throws if there is
            // more than one.
            string strReportedVersion = MMR.Unknown;

            var rgconfid = DBManager.GetMainData(db => db.Config);
            if (rgconfid.Any())
            {
                strReportedVersion = rgconfid.Single().Version;
            }

            log.Info(MMR.DatabaseVersion + strReportedVersion);
        }

        /// <summary>
        /// Takes object so it can serve as a ParameterizedThreadStart; a callback of any other type
        /// fails the cast, which the outer catch swallows, so the method returns without changing
        /// Status.
        /// </summary>
        internal void MainLoop(object callback_)
        {
            // The following try/catch is designed to swallow any unhandled 
            // exceptions. This is better than going inactively, but still not
            // great.

            try
            {
                OSSynchronizeCallbackWrapper callback = (OSSynchronizeCallbackWrapper)callback_;
                // Registers the callback so tasks can report progress and errors through it.
                SyncTaskUtils.SetCallback(callback);

                // Clears requests left over from an earlier run, so they don't trigger cleanup or
                // post-hoc paths in this one.
                ShouldRunCleanup = false;
                ShouldRunPostHocPaths = false;
                lock (ms_locker)
                {
                    Status = SyncStatus.Starting;
                }
                if (log.IsDebugEnabled)
                {
                    log.Debug("SyncManager.MainLoop() starting");
                }
                m_workers = new WorkerThreadPair[Registry.WorkerThreadCount];
                try
                {
                    // The delegate pumps pending window messages with Application.DoEvents and
                    // returns the stop flag, which login receives while it runs.
                    DmsConnectionPool.login(callback, delegate { Application.DoEvents(); return ms_bShouldStop; });

                    m_connectionpoolmanager                = new ConnectionPoolManagerThreadPair();
                    m_connectionpoolmanager.ManagerObject  = new DmsConnectionPoolManager();
                    // The manager thread receives the same callback object as this loop.
                    m_connectionpoolmanager.ManagerThread  = new Thread(m_connectionpoolmanager.ManagerObject.MainLoop);
                    m_connectionpoolmanager.ManagerThread.Priority = ThreadPriority.Lowest;
                    m_connectionpoolmanager.ManagerThread.Start(callback_);


                    // On the freshly allocated array every slot gets a new pair, worker and
                    // thread; the null and IsAlive checks decide which parts of a slot are created
                    // or replaced.
                    for (var i = 0; i < Registry.WorkerThreadCount; i++)
                    {
                        if (m_workers[i] == null)
                        {
                            m_workers[i] = new WorkerThreadPair();
                        }
                        if (m_workers[i].WorkerObject == null)
                        {
                            m_workers[i].WorkerObject = new SyncWorker { Registry = Registry };
                        }
                        if (m_workers[i].WorkerThread == null || !m_workers[i].WorkerThread.IsAlive)
                        {
                            if (m_workers[i].WorkerThread != null)
                            {
                                m_workers[i].WorkerThread.Abort();
                            }
                            m_workers[i].WorkerThread = new Thread(m_workers[i].WorkerObject.MainLoop);
                            m_workers[i].WorkerThread.Priority = ThreadPriority.Lowest;
                            m_workers[i].WorkerThread.Start(callback_);
                        }
                    }

                    // The first pass is a full sync that ignores recent databases; the flag is
                    // cleared at the end of each pass and set again when the interval below
                    // elapses.
                    OffSiteRegistry.IgnoreRecentDatabases = true;
                    log.Info("SyncManager.MainLoop() ---> Full Sync (Recent Databases Ignored)");

                    bool isfirstloop = true;

                    var interval = DateTime.Now;

                    while (!ms_bShouldStop)
                    {
                        try
                        {
                            var intervalTimeSpan = (DateTime.Now - interval);
                            // For example, with an interval of 60, a pass that starts 60 or more
                            // minutes after the last full one sets the flag again and restarts the
                            // timer.
                            if (intervalTimeSpan.TotalMinutes >= OffSiteRegistry.getIgnoreRecentDatabasesSyncInterval())
                            {
                                OffSiteRegistry.IgnoreRecentDatabases = true;
                                interval = DateTime.Now;
                                log.Info("SyncManager.MainLoop() ---> Ignore Recent Databases Sync by Interval (" + OffSiteRegistry.getIgnoreRecentDatabasesSyncInterval() + ") ---> (Recent Databases Ignored)");
                            }

	                        OffSiteRegistry.IgnoreRecentDatabasesInternal = OffSiteRegistry.IgnoreRecentDatabases;

                            if (log.IsDebugEnabled)
                            {
                                log.Debug("SyncManager.MainLoop() sleeping");
                            }
                            ManualResetEvent[] events = { ms_stopevent, DmsConnectionPool.ms_AnyConnections };
                            // Blocks with no timeout until a stop request or until any connection
                            // exists; both are manual-reset events, so they stay signalled.
                            WaitHandle.WaitAny(events);
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("SyncManager.MainLoop() awaking");
                            }
                            LogPerformanceStats();

                            // A wake caused only by a stop finds no connection work here and falls
                            // through to the stop check below.
                            if (DmsConnectionPool.AnyConnections())
                            {
                                lock (ms_locker)
                                {
                                    Status = SyncStatus.Running;
                                }

                                // Re-logs in only when the pool says it must; this delegate does
                                // not pump messages.
                                if (DmsConnectionPool.isLoginAbsolutelyRequired())
                                {
                                    DmsConnectionPool.login(callback, delegate { return ms_bShouldStop; });
                                }
                                foreach (var connectedprimarydatabasename in DmsConnectionPool.getConnectedPrimaryDatabaseNames())
                                {
                                    if (!markSyncBegun(connectedprimarydatabasename))
                                    {
                                        // Abort sets the stop flag; the loop goes on over the
                                        // remaining databases, and the check after it leaves the
                                        // pass.
                                        Abort();
                                    }
                                }
                                if (ms_bShouldStop)
                                {
                                    break;
                                }
                                // A recursive folder append at depth 0 is seeded for each
                                // connected primary database only when no task is queued and this
                                // is the first pass or the previous sleep timed out.
                                if (!SyncTaskUtils.isTaskAvailable(DmsConnectionPool.getConnectedDatabaseNames(), callback) && isfirstloop)
                                {
                                    foreach (var connectedprimarydatabasename in DmsConnectionPool.getConnectedPrimaryDatabaseNames())
                                    {
                                        if (
                                            !SyncTaskUtils.WriteTaskInMemory(new Db.Tasks
                                            {
                                                Item_db               = connectedprimarydatabasename,
                                                Task_type             = TaskType.FolderAppend,
                                                Latest_version_only   = "Y",
                                                Doc_saved_search_id   = -1,
                                                Should_recurse        = "Y",
                                                Tree_depth            = 0,
                                            }))
                                        {
                                            Abort();
                                        }
                                    }
                                }
                                if (ms_bShouldStop)
                                {
                                    break;
                                }
                                log.Info(MMR.StartingSynchronization);
                                while (!ms_bShouldStop)
                                {
                                    ManualResetEvent[] events2 = { ms_stopevent, SyncTaskUtils.ms_NoTaskAvailableAndNoThreadsRunning };
                                    // The one-minute timeout makes the task count below get logged
                                    // at least once a minute, even when neither event fires.
                                    WaitHandle.WaitAny(events2, new TimeSpan(0, 1, 0), true);
                                    Application.DoEvents();
                                    var tqyet = SyncTaskUtils.TaskCount(DmsConnectionPool.getConnectedDatabaseNames());
                                    // An empty queue ends the pass unless post-hoc paths were
                                    // requested. In that case one cleanup count and one
                                    // PostHocPaths count per primary database go to the main
                                    // group, so with two databases WriteTask runs three times, and
                                    // clearing the flag lets the next empty queue end the loop.
                                    if (tqyet < 1)
                                    {
                                        if (!ShouldRunPostHocPaths)
                                        {
                                            break;
                                        }
                                        TaskGroupUtils.StartFinishing();
                                        TaskGroupUtils.WriteTask(TaskGroupUtils.MainGroup, CleanupTask.StartCount);
                                        foreach (var connectedprimarydatabasename in DmsConnectionPool.getConnectedPrimaryDatabaseNames())
                                        {
                                            TaskGroupUtils.WriteTask(TaskGroupUtils.MainGroup, PostHocPathsTask.StartCount);
                                            if (
                                                !SyncTaskUtils.WriteTaskInMemory(new Db.Tasks
                                                {
                                                    Item_db             = connectedprimarydatabasename,
                                                    Task_type           = TaskType.PostHocPaths,
                                                    Latest_version_only = "Y",
                                                    Doc_saved_search_id = -1,
                                                    Should_recurse      = "Y",
                                                    Tree_depth          = 0,
                                                }))
                                            {
                                                Abort();
                                            }
                                        }
                                        ShouldRunPostHocPaths = false;
                                    }
                                    // Logs the remaining task count, for example "TQ=3".
                                    log.Info(new StringBuilder().Append("TQ=").Append(tqyet).ToString());
                                }
                                if (ms_bShouldStop)
                                {
                                    break;
                                }
                                // Reached only when the drain loop ended without a stop, so only
                                // finished passes are marked completed.
                                foreach (var connectedprimarydatabasename in DmsConnectionPool.getConnectedPrimaryDatabaseNames())
                                {
                                    if (!markSyncCompleted(connectedprimarydatabasename))
                                    {
                                        Abort();
                                    }
                                }
                            }
                            if (ms_bShouldStop)
                            {
                                break;
                            }
                            // Cleanup and FinishSync are skipped during a stop, but the completion
                            // callback still fires whenever it is needed.
                            if (SyncTaskUtils.isCallingOnCompleteNecessary(DmsConnectionPool.getConnectedDatabaseNames(), callback))
                            {
                                if (!ShouldStop)
                                {
                                    cleanup(log, callback);
                                    TaskGroupUtils.FinishSync();
                                }
                                SyncTaskUtils.callOnCompletedIfNecessary(DmsConnectionPool.getConnectedDatabaseNames(), callback);
                                log.Info(MMR.SynchronizationFinished);
                                lock (ms_locker)
                                {
                                    Status = SyncStatus.Sleeping;
                                }
                                LogPerformanceStats();
                            }
                            // After the first pass, later passes include recent databases until
                            // the interval sets the flag again.
                            OffSiteRegistry.IgnoreRecentDatabases = false;
                        }
                        catch (Exception ex)
                        {
                            // An error here ends only the current pass; it is reported, and the
                            // loop sleeps and tries again.
                            TaskGroupUtils.FinishSync(OSProgressStatus.Error);
                            callback.OnError(eSyncError.UnhandledException, ex.ToString());
                            log.Error(MMR.UnhandledExceptionIn + "SyncManager.MainLoop(): " + ex);
                            log.Error(ex.StackTrace);
                        }
                        log.Info("SyncManager.MainLoop() sleeping");
                        // Sleeps up to SyncLoopSleep minutes, or until a stop or a new task.
                        // WaitAny returns WaitHandle.WaitTimeout (258) on timeout, which makes the
                        // next pass a seeding one; a task signal returns 1, which gives false.
                        isfirstloop = ((258  == 
                                        WaitHandle.WaitAny(new ManualResetEvent[] { ms_stopevent, SyncTaskUtils.ms_TaskAvailable }, new TimeSpan(0, Registry.SyncLoopSleep, 0), true)));
                        log.Info("SyncManager.MainLoop() awaking");
                        lock (ms_locker)
                        {
                            Status = SyncStatus.Starting;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Failures outside a pass, such as in login or thread start, end the main loop
                    // for good.
                    TaskGroupUtils.FinishSync(OSProgressStatus.Error);
                    callback.OnError(eSyncError.UnhandledException, ex.ToString());
                    log.Error(MMR.UnhandledExceptionIn + "SyncManager.MainLoop(): " + ex);
                    log.Error(ex.StackTrace);
                }
                finally
                {
                    if (ShouldStop)
                    {
                        // This puts the group in a state where we will know to start it again.
                        TaskGroupUtils.Pause();
                    }
                    // Every worker is asked to stop before any is joined, so they wind down in
                    // parallel. Each join waits at most one second, so four workers can hold this
                    // up to four seconds, and threads still alive after that are left running.
                    foreach (var worker in m_workers)
                    {
                        if (worker != null)
                        {
                            if (worker.WorkerObject != null)
                            {
                                worker.WorkerObject.RequestStop();
                            }
                        }
                    }
                    foreach (var worker in m_workers)
                    {
                        if (worker != null)
                        {
                            if (worker.WorkerThread != null)
                            {
                                worker.WorkerThread.Join(1000);
                            }
                        }
                    }
                    DmsConnectionPoolManager.RequestStop();
                    if (m_connectionpoolmanager != null && m_connectionpoolmanager.ManagerThread != null)
                    {
                        m_connectionpoolmanager.ManagerThread.Join(1000);
                    }
                    // Shutdown tells the callback that the sync has completed, on every path that
                    // reaches this finally block.
                    SyncTaskUtils.callOnCompletedNoMatterWhat(callback);
                    // Cleared so that task groups are loaded again on the next run.
                    TaskGroupUtils.GroupsLoaded = false;
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("SyncManager.MainLoop() stopping");
                    }
                    lock (ms_locker)
                    {
                        // The final state after every exit through this finally block.
                        Status = SyncStatus.Stopped;
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing. We are just swallowing this exception.
                // There is no point in restarting the service. All
                // that does is kick off another attempt at login
                // which will fail since, geez, we are in the middle
                // of shutting down.
            }
        }

        /// <summary>
        /// Runs a CleanupTask over the offline database names from the main database only when
        /// requested. The stop flag serves as its cancel check, and its exceptions are logged, not
        /// rethrown. The request is cleared in every case, so a failed cleanup is not retried on
        /// the next pass.
        /// </summary>
        internal void cleanup(ILog log_, OSSynchronizeCallbackWrapper callback_)
        {
            if (ShouldRunCleanup)
            {
                try
                {
                    var taskdesc = new Db.Tasks
                    {
                        Task_type = TaskType.Cleanup,
                        Group_id  = 1,
                    };
                    var tasktodo = new CleanupTask
                    {
                        Reg          = Registry,
                        OfflineDBs   = DBManager.GetMainData(db => db.Databases.Select(x => x.DatabaseName)),
                        Callback     = callback_,
                        TaskDesc     = taskdesc,
                    };
                    log.Info("Cleaning up...");
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(MMR.StartingTask + SyncTaskUtils.Dump(taskdesc));
                    }
                    tasktodo.Perform(() => ms_bShouldStop);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(MMR.FinishedTask + SyncTaskUtils.Dump(taskdesc));
                    }
                }
                catch (Exception e)
                {
                    log.Error(MMR.UnhandledExceptionIn + "CleanupTask: " + e);
                    log.Error(e.StackTrace);
                }
            }
            ShouldRunCleanup = false;
        }

        internal static void Abort()
        {
            // An abort records an error status instead of a plain stop.
            Stop(SyncStatus.Error);
        }

        internal static void RequestStop()
        {
            // Besides stopping this loop, tells the connection-pool manager to stop.
            Stop(SyncStatus.Stopping);
            DmsConnectionPoolManager.RequestStop();
        }

        internal static void Stop(SyncStatus status_)
        {
            // Setting the event wakes every WaitAny in MainLoop; the volatile flag stops the loop
            // conditions.
            lock (ms_locker)
            {
                ms_stopevent.Set();
                ms_stopeventstatus = true;
                Status = status_;
                ms_bShouldStop = true;
            }
        }

        internal bool markSyncBegun(string strPrimaryDatabaseName_)
        {
            // Stamps LastSyncBegan with local time on every PrimaryDatabases row whose name
            // matches; a name with no row changes nothing.
            DBManager.RunMainTrans(delegate(OffSiteMain db)
                                   {
                                       foreach (var pd in from x1 in db.PrimaryDatabases where x1.PrimaryDatabaseName == strPrimaryDatabaseName_ select x1)
                                       {
                                           pd.LastSyncBegan = DateTime.Now;
                                       }
                                       return true;
                                   });
            return true;
        }

        internal bool markSyncCompleted(string strPrimaryDatabaseName_)
        {
            // Sets WasSyncCompleted to "Y" on every matching PrimaryDatabases row, inside one
            // main-database transaction.
            DBManager.RunMainTrans(delegate(OffSiteMain db)
                                   {
                                       foreach (var pd in from x1 in db.PrimaryDatabases where x1.PrimaryDatabaseName == strPrimaryDatabaseName_ select x1)
                                       {
                                           pd.WasSyncCompleted = "Y";
                                       }
                                       return true;
                                   });
            return true;
        }
        internal void LogPerformanceStats()
        {
            if (log.IsDebugEnabled)
            {
                const long NUMBYTES_PER_MEGABYTE = 1048576;
                var thisprocess = Process.GetCurrentProcess();
                // Integer division truncates to whole megabytes, so 52,428,800 bytes shows as 50;
                // GetTotalMemory(false) does not force a collection first.
                var statistics = "MM=" + GC.GetTotalMemory(false)/NUMBYTES_PER_MEGABYTE + ", " +
                                 "WS=" + thisprocess.WorkingSet64/NUMBYTES_PER_MEGABYTE + ", " +
                                 "PB=" + thisprocess.PrivateMemorySize64/NUMBYTES_PER_MEGABYTE;
                if (log.IsDebugEnabled)
                {
                    log.Debug(statistics);
                }
            }
        }
    }
}

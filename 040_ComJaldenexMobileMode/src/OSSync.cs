/*
 * Exposes the offline synchronisation engine to COM clients and keeps the state of one sync
 * session for that client: the SyncManager, the background thread running its MainLoop, and the
 * callback wrapper that forwards progress and errors. startSyncLoop creates all three under a lock
 * shared by every instance, and stopSyncLoop asks the manager to stop and clears the manager and
 * thread, while the callback stays for later restarts. The other members work on that state or
 * beside it: they queue sync tasks, read, refresh and delete conflict rows, clear the task table,
 * and delete or re-create the local repository. Most public methods catch every exception, pass
 * its error code to the callback, log it and return false or null, so failures reach COM callers
 * as return values rather than exceptions. The parameterless syncNow and deleteRepository restart
 * the loop only with a callback that an earlier startSyncLoop saved.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Com.Jaldenex.MobileMode.Registry_Settings;
using log4net;

namespace Com.Jaldenex.MobileMode
{
    [Serializable, ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name")]
    public partial class OSSync : IOSSync
    {
        /// <summary>
        /// Each instance gets its own logger field, though all of them log under the OSSync type's
        /// logger name.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof (OSSync));
        /// <summary>
        /// Static, so startSyncLoop and stopSyncLoop are serialised across every OSSync instance,
        /// even though the fields they change belong to each instance.
        /// </summary>
        private static readonly object ms_locker = new object();
        /// <summary>
        /// Set by startSyncLoop and cleared by stopSyncLoop; isRunning treats null as stopped.
        /// </summary>
        private SyncManager m_SyncManager;
        /// <summary>
        /// Runs m_SyncManager.MainLoop at lowest priority; it is cleared after a bounded join,
        /// whether or not the thread has ended by then.
        /// </summary>
        private Thread m_SyncManagerThread;
        /// <summary>
        /// Created by startSyncLoop and never cleared, so error reporting and the parameterless
        /// restarts keep working after the loop stops.
        /// </summary>
        private OSSynchronizeCallbackWrapper m_callback;

        /// <summary>
        /// Errors are only logged, so the object is still built if repository setup or logging
        /// start fails, and later calls will then meet that failure.
        /// </summary>
        public OSSync()
        {
            try
            {
                m_SyncManagerThread = null;
                OffSiteRepository.init();
                OffSiteRepository.startlogging();
                log.Info("============== " + MMR.AssemblyVersion + Assembly.GetExecutingAssembly().GetName().Version);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                log.Error(e.StackTrace);
            }
        }

        #region IOSSync Members

        /// <summary>
        /// Runs one main-database transaction that sets every task marked In_use = "Y" back to "N",
        /// and returns the transaction delegate's result.
        /// </summary>
        public bool resetSyncInProgress()
        {
            try
            {
                log.Info(MMR.ResettingSyncInProgress);
                return DBManager.RunMainTrans(delegate(OffSiteMain db)
                                                  {
                                                      foreach (
                                                          var t in
                                                              db.Tasks.Where(
                                                                  x => x.In_use == "Y"))
                                                      {
                                                          t.In_use = "N";
                                                      }
                                                      return true;
                                                  });
            }
            catch (SyncException e)
            {
                // The exception's Err value is cast straight to eSyncError, so repository and sync
                // error codes must line up with that enum's values.
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                // Exceptions of any other type carry no code, so the callback receives the
                // parameterless OnError.
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes every row in Tasks inside a main-database transaction, but only when
        /// isAnotherSyncInProgress reports false; otherwise it returns false and deletes nothing.
        /// </summary>
        public bool discardState()
        {
            try
            {
                return DBManager.RunMainTrans(delegate(OffSiteMain db)
                                                  {
                                                      // The check runs inside the transaction delegate,
                                                      // just before the delete.
                                                      if (isAnotherSyncInProgress())
                                                          return false;

                                                      db.ExecuteCommand(@"DELETE FROM Tasks");

                                                      return true;
                                                  });
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// All three conditions must hold; once stopSyncLoop nulls the fields this returns false,
        /// even if SyncManager.isRunning() would still report true.
        /// </summary>
        public bool isRunning()
        {
            return ((m_SyncManagerThread != null) && (m_SyncManager != null) && SyncManager.isRunning());
        }

        /// <summary>
        /// Returns true when this instance's loop is running; otherwise the answer is whether
        /// SyncTaskUtils.areAnyTasks() finds queued tasks. Any exception gives false.
        /// </summary>
        public bool isAnotherSyncInProgress()
        {
            try
            {
                if ((m_SyncManagerThread != null) && (m_SyncManager != null))
                    if (SyncManager.isRunning())
                        return true;

                return SyncTaskUtils.areAnyTasks();
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Starts the background loop once. A second call while it is running returns true at once
        /// and keeps the earlier callback, so callback_ is ignored in that case.
        /// </summary>
        public bool startSyncLoop(IOSSynchronizeCallback callback_)
        {
            try
            {
                lock (ms_locker)
                {
                    // Set before the running check, so every call sets this flag, even one that
                    // returns early.
                    OffSiteRegistry.IgnoreRecentDatabases = true;

                    if (isRunning())
                    {
                        return true;
                    }

                    if (log.IsDebugEnabled)
                        log.Debug("startSyncLoop called");

                    // Tries one upgrade when the version check fails. If the version is still
                    // wrong, it throws DatabaseVersionMismatch, which the RepositoryException
                    // handler below turns into a false return.
                    if (!DBManager.IsDatabaseVersionCorrect())
                    {
                        DBManager.DBUpgrade();

                        if (!DBManager.IsDatabaseVersionCorrect())
                        {
                            throw new RepositoryException(RepositoryException.RepositoryErrors.DatabaseVersionMismatch);
                        }
                    }

                    log.Info(MMR.StartingSyncLoop);

                    // Announced before any manager or thread exists, so the wrapper sees the
                    // startup before MainLoop can report anything.
                    OSSynchronizeCallbackWrapper.StartingUp();

                    m_SyncManager = new SyncManager();
                    // The status is set to Starting before the thread starts, so a status read
                    // right after this call can't see an older value.
                    SyncManager.Status = SyncStatus.Starting;
                    m_SyncManagerThread = new Thread(m_SyncManager.MainLoop);

                    m_callback = new OSSynchronizeCallbackWrapper();
                    // The wrapper must hold the caller's callback before it goes to the thread
                    // through Start, since MainLoop receives it as its start argument.
                    m_callback.Callback = callback_;

                    m_SyncManagerThread.Priority = ThreadPriority.Lowest;
                    m_SyncManagerThread.Start(m_callback);

                    return true;
                }
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                // The general handler reports through callback_ directly, because m_callback may
                // be null or left over from an earlier session if the failure happened before the
                // wrapper was built.
                if (callback_ != null)
                    callback_.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Stops the loop under the shared lock and always clears the manager and thread fields;
        /// m_callback is kept.
        /// </summary>
        public bool stopSyncLoop()
        {
            try
            {
                lock (ms_locker)
                {
                    if (log.IsDebugEnabled)
                        log.Debug("stopSyncLoop called");

                    // Announced before the stop request, so the wrapper knows of the shutdown
                    // while the loop is still winding down.
                    OSSynchronizeCallbackWrapper.ShuttingDown();

                    if (m_SyncManager != null)
                        SyncManager.RequestStop();

                    // Waits at most 1000 ms. If MainLoop takes longer, the thread keeps running
                    // while the fields below are cleared, and a later startSyncLoop can start a
                    // second thread.
                    if (m_SyncManagerThread != null)
                        m_SyncManagerThread.Join(1000);

                    log.Info(MMR.SyncLoopFinished);

                    m_SyncManagerThread = null;
                    m_SyncManager = null;
                    return true;
                }
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        public void setConnectionStatus(bool bIsConnected_)
        {
            return;
        }

        /// <summary>
        /// Returns false when no manager exists; otherwise the answer comes from
        /// SyncManager.isActivelySynchronizing().
        /// </summary>
        public bool isActivelySynchronizing()
        {
            try
            {
                return ((m_SyncManager != null) && SyncManager.isActivelySynchronizing());
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Queues a recent-documents sync for each connected primary database. It returns false
        /// when a sync is already active, when the loop is stopped and no callback was ever saved,
        /// when a restart fails, or when any task can't be queued.
        /// </summary>
        public bool syncNow()
        {
            try
            {
                OffSiteRegistry.IgnoreRecentDatabases = true;
                if (!(isActivelySynchronizing()))
                {
                    if (!(isRunning()))
                    {
                        // The loop can only restart here with a callback saved by an earlier
                        // startSyncLoop; without one the call gives up.
                        if (m_callback == null)
                            return false;
                        if (!(startSyncLoop(m_callback)))
                            return false;
                    }

                    // A relogon is forced before login, so the following login call uses a fresh
                    // session.
                    DmsConnectionPool.ForceRelogon();
                    // The predicate lets login give up as soon as the sync manager is asked to
                    // stop.
                    DmsConnectionPool.login(m_callback, () => SyncManager.ShouldStop);
                    SyncTaskUtils.SetCallback(m_callback);

                    // Writes one task per database name; with names A and B, two SyncRecentDocs
                    // tasks are written. An empty list writes nothing and still returns true.
                    foreach (var name in DmsConnectionPool.getConnectedPrimaryDatabaseNames())
                    {
                        // The first failed write returns false at once, and any tasks already
                        // written for earlier databases stay queued.
                        if (
                            !(SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                                  {
                                                                      Item_db = name,
                                                                      Task_type = TaskType.SyncRecentDocs,
                                                                      Latest_version_only = "Y",
                                                                      Doc_saved_search_id = -1,
                                                                      Should_recurse = "Y",
                                                                      Tree_depth = 0
                                                                  })))
                            return false;
                    }
                    return true;
                }
                return false;
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Omitted document id and version are passed on as null.
        /// </summary>
        public bool syncNow(SyncTaskType type_, string strDatabaseName_)
        {
            return internalSyncNow(type_, strDatabaseName_, null, null);
        }

        public bool syncNow(SyncTaskType type_, string strDatabaseName_, int id_)
        {
            return internalSyncNow(type_, strDatabaseName_, id_, null);
        }

        public bool syncNow(SyncTaskType type_, string strDatabaseName_, int id_, int version_)
        {
            return internalSyncNow(type_, strDatabaseName_, id_, version_);
        }

        /// <summary>
        /// Reads the conflicts for the server names listed in the registry and turns each into an
        /// OSDocumentConflict. It returns null on any failure.
        /// </summary>
        public IEnumerable getConflicts()
        {
            try
            {
                // ToList forces the whole projection to run here, so errors from the folder and
                // conflict lookups reach the handlers below instead of the caller's enumeration.
                return
                    OffSiteMainDbUtils.getConflicts(OffSiteRegistry.getServerNames())
                        .Select(
                            c =>
                                {
                                    // Uses the database name as stored, while
                                    // getAllRelevantFolders below gets it in upper case.
                                    var folders = ImanDbUtils.getFolderChanges(c.DatabaseName, c.Docnum);

                                    // Folder changes are split by their Added flag: IDs with Added
                                    // true go to AddedToFolders and the rest to
                                    // RemovedFromFolders. A null OnUpdatedError becomes enum value
                                    // 0.
                                    var conflict = new OSDocumentConflict
                                                       {
                                                           ChangeType = (eChangeType) c.ChangeType,
                                                           ConflictType = (eConflictType) c.ConflictType,
                                                           DatabaseName = c.DatabaseName,
                                                           DocNum = c.Docnum,
                                                           Version = c.Version,
                                                           AddedToFolders =
                                                               folders.Where(x => x.Added).Select(x => x.ID).
                                                               ToNonGeneric(),
                                                           RemovedFromFolders =
                                                               folders.Where(x => !x.Added).Select(x => x.ID).
                                                               ToNonGeneric(),
                                                           AllContainingFolders =
                                                               ConflictDiscoveryTask.getAllRelevantFolders(
                                                                   c.DatabaseName.ToUpper(), c.Docnum, c.Version),
                                                           AdditionalInfo = c.AdditionalInfo,
                                                           OnUpdatedError = (eOnUpdatedError) (c.OnUpdatedError ?? 0),
                                                       };

                                    return conflict;
                                })
                        .ToList();
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return null;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return null;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Same projection as getConflicts, but it reads every row of the Conflicts table with no
        /// server-name filter.
        /// </summary>
        public IEnumerable getAllConflicts()
        {
            try
            {
                return
                    DBManager.GetMainData(true, db => db.Conflicts)
                        .Select(
                            c =>
                                {
                                    var folders = ImanDbUtils.getFolderChanges(c.DatabaseName, c.Docnum);

                                    var conflict = new OSDocumentConflict
                                                       {
                                                           ChangeType = (eChangeType) c.ChangeType,
                                                           ConflictType = (eConflictType) c.ConflictType,
                                                           DatabaseName = c.DatabaseName,
                                                           DocNum = c.Docnum,
                                                           Version = c.Version,
                                                           AddedToFolders =
                                                               folders.Where(x => x.Added).Select(x => x.ID).
                                                               ToNonGeneric(),
                                                           RemovedFromFolders =
                                                               folders.Where(x => !x.Added).Select(x => x.ID).
                                                               ToNonGeneric(),
                                                           AllContainingFolders =
                                                               ConflictDiscoveryTask.getAllRelevantFolders(
                                                                   c.DatabaseName.ToUpper(), c.Docnum, c.Version),
                                                           AdditionalInfo = c.AdditionalInfo,
                                                           OnUpdatedError = (eOnUpdatedError) (c.OnUpdatedError ?? 0),
                                                       };

                                    return conflict;
                                })
                        .ToList();
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return null;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return null;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Resolves with an empty description.
        /// </summary>
        public bool resolveConflict(IOSDocumentConflict conflict_, int newDocnum_, int newVersion_, DateTime newEditDate_)
        {
            return resolveConflict(conflict_, newDocnum_, newVersion_, newEditDate_, "");
        }

        /// <summary>
        /// Logs the conflict with the description, then deletes the Conflicts row matching its
        /// database name, document number and version. Returns true once the delete runs, even if
        /// no row matched.
        /// </summary>
        public bool resolveConflict(
            IOSDocumentConflict conflict_, int newDocnum_, int newVersion_, DateTime newEditDate_,
            string strDesc_)
        {
            try
            {
                Log4NetUtils.Change(log, String.Format(MMR.Resolving, strDesc_, conflict_.Dump()));

                // The {0}..{2} markers are filled from the extra arguments passed to
                // ExecuteCommand, not from String.Format.
                var deleteCommand =
                    new StringBuilder()
                        .Append("DELETE FROM Conflicts")
                        .Append(" WHERE ")
                        .Append("DatabaseName = ")
                        .Append("{0}")
                        .Append(" AND ")
                        .Append("DocNum = ")
                        .Append("{1}")
                        .Append(" AND ")
                        .Append("Version = ")
                        .Append("{2}")
                        .ToString();

                return DBManager.RunMainTrans(db =>
                                                  {
                                                      db.ExecuteCommand(deleteCommand, conflict_.DatabaseName,
                                                                        conflict_.DocNum, conflict_.Version);
                                                      return true;
                                                  });
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Re-examines one conflicting document against the online DMS through a
        /// ConflictDiscoveryTask and returns that task's Success flag. Returns false when no
        /// connection can be got.
        /// </summary>
        public bool refreshConflict(IOSDocumentConflict conflict_)
        {
            Connection online = null;

            try
            {
                // Upper-cased here, so the pool lookups, OfflineDBs and the task record all use
                // the same form of the name.
                var db = conflict_.DatabaseName.ToUpper();

                // A pooled connection is used first; an on-demand connection is opened only when
                // the pool has none for this database.
                online = DmsConnectionPool.getDms(db) ?? DmsConnectionPool.getDmsOnDemand(db, m_callback);

                if (online == null)
                    return false;

                SyncTaskUtils.SetCallback(m_callback);

                // Queue, user and primary database come from the session of the connection's
                // server. The task only covers this database, and its Tasks record exists only in
                // memory.
                var conflictTask = new ConflictDiscoveryTask
                                       {
                                           OnlineDMS = online,
                                           Callback = m_callback,
                                           QueueName = DmsConnectionPool.getQueueNameBySession(online.Key.ServerName),
                                           UserName = DmsConnectionPool.getUserNameBySession(online.Key.ServerName),
                                           PrimaryDatabaseName =
                                               DmsConnectionPool.getPrimaryDatabaseBySession(online.Key.ServerName),
                                           OfflineDBs = new[] {db},
                                           TaskDesc = new Tasks
                                                          {
                                                              Item_db = db,
                                                              Task_type = TaskType.RefreshConflict,
                                                          }
                                       };

                conflictTask.processChange(conflict_.DocNum, conflict_.Version);

                return conflictTask.Success;
            }
            catch (SyncException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (RepositoryException e)
            {
                if (m_callback != null)
                    m_callback.OnError((eSyncError) e.Err);
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
            finally
            {
                // Runs on every path, including the early false return; online is still null when
                // no connection was found or an exception came before the assignment.
                DmsConnectionPool.releaseDms(online);
            }
        }

        public string getErrorOutput()
        {
            return "";
        }

        /// <summary>
        /// Returns -1 on any exception, so callers can tell a failed read from 0 percent.
        /// </summary>
        public int getPercentageDone()
        {
            try
            {
                return (int) SyncTaskUtils.getPercentageDone();
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Makes sure the Windows "Distributed Transaction Coordinator" service is running and
        /// starts it if not. Every outcome is logged at Error level and nothing is thrown to the
        /// caller.
        /// </summary>
        internal void preFlightChecks()
        {
            var dtcActuallyChecked = false;

            try
            {
                using (var controller = new ServiceController("Distributed Transaction Coordinator"))
                {
                    // Set as soon as the controller is constructed. If construction throws, the
                    // general error and DTCServiceNotFound are both logged.
                    dtcActuallyChecked = true;

                    if (controller.Status != ServiceControllerStatus.Running)
                    {
                        // Only start the service if it is not already up.
                        log.Error(MMR.DTCServiceNotRunning);
                        log.Error(MMR.DTCServiceStarting);
                        // Start only sends the start request and doesn't wait for the service to
                        // reach Running.
                        controller.Start();
                        log.Error(MMR.DTCServiceStarted);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to start the Distributed Transaction Coordinator service", ex);
            }

            if (!dtcActuallyChecked)
                log.Error(MMR.DTCServiceNotFound);
        }

        /// <summary>
        /// Returns OffSiteRepository.maydelete(), or false if that throws.
        /// </summary>
        public bool mayDeleteRepository()
        {
            try
            {
                return OffSiteRepository.maydelete();
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// With bForce_ the maydelete check is skipped. The loop is stopped, the repository is
        /// deleted, and after a successful delete the repository and logging are set up again and
        /// the loop restarts if a callback was saved.
        /// </summary>
        public bool deleteRepository(bool bForce_)
        {
            try
            {
                var result = true;
                if ((bForce_) || (OffSiteRepository.maydelete()))
                {
                    stopSyncLoop();
                    result = OffSiteRepository.delete();
                    if (result)
                    {
                        OffSiteRepository.init();
                        OffSiteRepository.startlogging();
                        if (m_callback != null)
                            startSyncLoop(m_callback);
                    }
                }
                else
                {
                    // A refused delete returns false without touching the running loop.
                    result = false;
                }
                return result;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Any exception counts as not enough space.
        /// </summary>
        public bool isSufficientDiskSpaceAvailable()
        {
            try
            {
                return OffSiteRepository.isSufficientDiskSpaceAvailable();
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion

        #region IOSSync Members

        /// <summary>
        /// Progress reporting goes straight to TaskGroupUtils and uses none of this instance's
        /// session state.
        /// </summary>
        public IOSProgress GetProgress(IOSProgressCallback callback_)
        {
            return TaskGroupUtils.GetProgress(callback_);
        }

        #endregion
    }
}

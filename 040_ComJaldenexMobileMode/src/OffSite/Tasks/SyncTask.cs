/*
 * Sets up the shared shape of every offline sync task and the factory that builds them. SyncTask
 * carries the dependencies that the factory fills in through property initialisers: registry,
 * online connection, offline database list, task description and subtasks, callback, queue, user
 * and primary database names. Callers run a task through Perform, which times the subclass's
 * InternalPerform and stores the elapsed milliseconds in Time. Success starts true, and subclasses
 * clear it to report failure. m_TasksCreated keeps a per-type tally of tasks created during the
 * run, read back through getNumTasksCreated. SyncTaskFactory turns a description's numeric
 * Task_type into the matching concrete subclass.
 */
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Registry_Settings;
using Com.Jaldenex.MobileMode.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
  /// <summary>
  /// Base class for all sync tasks. A concrete subclass supplies only InternalPerform. Every input
  /// it needs arrives through the internal properties, which must be set before Perform is called.
  /// </summary>
  abstract class SyncTask 
  {

    /**
     * This is invoked by Perform() and is overridden in each subclass.
     * Each concrete subclass of this abstract class is to implement a corresponding
     * handler for a type of task description.
     */
    protected abstract void InternalPerform(
      [NotNull] Func<bool> shouldStop_);

    /************************
     Dependency injection properties
     ************************/

    /**
     * OnSite or OffSite registry
     */
    internal OffSiteRegistry Reg { get; set; }

    /**
     * Online data source.
     */
    internal Connection OnlineDMS { get; set; }

    /**
     * Offline data stores. There will be at least one, assumed to be the primary.
     * The rest will be attached.
     */
    internal IList<string> OfflineDBs { get; set; }

    /**
     * The description of the task that was performed.
     */
    internal Com.Jaldenex.MobileMode.Db.Tasks TaskDesc { get; set; }

    /**
     * Subtask descriptions. May be null.
     */
    internal IEnumerable<Com.Jaldenex.MobileMode.Db.Tasks> SubtaskDescs { get; set; }

    /**
     * optional callback to notify on task updates.
     */
    internal OSSynchronizeCallbackWrapper Callback { get; set; }

    /**
     * name of queue having enqueued this task.
     */
    internal string QueueName { get; set; }

    /**
     * Name of the user the task runs for.
     */
    internal string UserName { get; set; }

    /**
     * Name of the primary database.
     */
    internal string PrimaryDatabaseName { get; set; }

    /**
     * The results of performing this task, true if no problems, false if otherwise.
     */
    internal bool Success { get; set; }

    /**
     * How long it took to perform this task (milliseconds).
     */
    internal long Time { get; set; }

    /// <summary>
    /// Success starts true, so a task that never clears it counts as successful. The tally array
    /// holds one slot per SyncTaskType value below the NumTaskTypes member.
    /// </summary>
    internal SyncTask()
    {
      Success = true;
      m_TasksCreated = new int[(int)SyncTaskType.NumTaskTypes];
      // Every slot starts at zero, so a count is nonzero only once a subclass or helper has added
      // to it.
      for (int i = 0; i < (int)SyncTaskType.NumTaskTypes; i++)
      {
        m_TasksCreated[i] = 0;
      }
    }

    /// <summary>
    /// Returns the tally by using the enum's integer value as the array index. For example,
    /// SyncTaskType.Folder reads the slot at Folder's integer value. A value at or above
    /// NumTaskTypes is outside the array and throws IndexOutOfRangeException.
    /// </summary>
    internal int getNumTasksCreated([NotNull] SyncTaskType t)
    {
      return m_TasksCreated[(int)t];
    }

    /// <summary>
    /// The field is protected and a plain array, so subclasses can pass it by ref to helpers that
    /// add their own counts. SubMyMattersTask does this with rectifyFolderSubTree.
    /// </summary>
    protected int[] m_TasksCreated;

    /**
     * Execute this task based on its description.
     */
    internal void Perform([NotNull] Func<bool> shouldStop_)
    {
      // The stopwatch wraps only the InternalPerform call. Time is the subclass's work alone, not
      // object setup.
      Stopwatch stopwatch = new Stopwatch();
      stopwatch.Start();
      InternalPerform(shouldStop_);
      stopwatch.Stop();
      // If InternalPerform throws, this assignment is skipped and Time keeps its earlier value.
      Time = stopwatch.ElapsedMilliseconds;
    }

  }

  /// <summary>
  /// Holds just the integer ID of a saved search used to retrieve documents.
  /// </summary>
  class DocumentSavedSearch
  {
    /**
     * This is the id of the saved search used for retrieving documents.
     */
    internal int ID { get; set; }
  }

  /// <summary>
  /// Builds a concrete SyncTask from a stored task description and the run's shared resources. The
  /// factory itself keeps only the registry.
  /// </summary>
  class SyncTaskFactory
  {
    /// <summary>
    /// The getter is private, so callers can only inject the registry. It must be set before
    /// createTask, because each new task receives whatever value Reg holds at that moment.
    /// </summary>
    internal OffSiteRegistry Reg { private get; set; }

    /**
     * This is just a factory to create different types of tasks.
     */
    [NotNull]
    internal SyncTask createTask([NotNull] Com.Jaldenex.MobileMode.Db.Tasks taskdesc_,
                                 [NotNull] IEnumerable<Com.Jaldenex.MobileMode.Db.Tasks> subtaskdescs_,
                                 [NotNull] OSSynchronizeCallbackWrapper callback_,
                                 [NotNull] Connection onlinedms_,
                                 [NotNull] IList<string> offlinedbs_,
                                 [NotNull] string queuename_,
                                 [NotNull] string username_,
                                 [NotNull] string primarydatabasename_)
    {
      // result stays null unless a case below assigns it.
      SyncTask result = null;
      // The stored integer Task_type is cast to SyncTaskType. An integer with no matching named
      // case falls through to default.
      switch ((SyncTaskType)taskdesc_.Task_type)
      {
        // Every case gives its new task the same nine properties from the same arguments. Only the
        // concrete class differs, so a new task type needs one more case of the same form.
        case SyncTaskType.PostHocPaths:
          result = new PostHocPathsTask 
          {
            Reg = Reg,
            OnlineDMS = onlinedms_, 
            OfflineDBs = offlinedbs_, 
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_, 
            QueueName = queuename_, 
            UserName = username_, 
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.Seed:
          result = new SeedTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_, 
            OfflineDBs = offlinedbs_, 
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_, 
            QueueName = queuename_, 
            UserName = username_, 
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.ConflictDiscovery:
          result = new ConflictDiscoveryTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_, 
            OfflineDBs = offlinedbs_, 
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_, 
            QueueName = queuename_, 
            UserName = username_, 
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.Cleanup:
          result = new CleanupTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_, 
            OfflineDBs = offlinedbs_, 
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_, 
            QueueName = queuename_, 
            UserName = username_, 
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.EventQueueConsumption:
          result = new ChangeEventConsumptionTask 
          {
            Reg = Reg,
            OnlineDMS = onlinedms_, 
            OfflineDBs = offlinedbs_, 
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_, 
            QueueName = queuename_, 
            UserName = username_, 
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.DocTypes:
          result = new DocTypesTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.TypeMaps:
          result = new TypeMapsTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.Applications:
          result = new ApplicationsTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.CheckedOutDocuments:
          result = new CheckedOutDocumentsTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.DocumentWorklist:
          result = new DocumentWorklistTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.MyFavorites:
          result = new MyFavoritesTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.MyMatters:
          result = new MyMattersTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.SubMyMatters:
          // This case creates the task shown above, whose InternalPerform reads Item_id, Group_id,
          // Tree_depth and the related fields from taskdesc_.
          result = new SubMyMattersTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.Folder:
          result = new FolderTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.Document:
          result = new DocumentTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        case SyncTaskType.DocumentChunk:
          result = new DocumentChunkTask
          {
            Reg = Reg,
            OnlineDMS = onlinedms_,
            OfflineDBs = offlinedbs_,
            TaskDesc = taskdesc_,
            SubtaskDescs = subtaskdescs_,
            Callback = callback_,
            QueueName = queuename_,
            UserName = username_,
            PrimaryDatabaseName = primarydatabasename_
          };
          break;
        // Unknown, like any unmatched value, leaves result null, and that null is what the caller
        // receives.
        case SyncTaskType.Unknown:
          break;
        default:
          break;
      }
      // Returns the new task with Success true and all tallies zero. The caller then calls Perform
      // on it.
      return result;
    }

  }
}

using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Threading;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Com.Jaldenex.Utilities.Exception;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite
{
   internal class SyncWorker
   {
      private readonly ILog log = LogManager.GetLogger(typeof (SyncWorker));
      public SyncStatus Status { get; private set; }
      public SyncWorker()
      {
         // The idea behind initalizing the Status member here is that it cannot be null during MainLoop (runs in separate thread)
         // Have to take into account the worker is constructed, but .MainLoop() is not called (store works offline)
         Status = SyncStatus.Stopped;
         m_bShouldStop = false;
         // Registry is always null during construction, so this always creates a default; a later
         // assignment does not reach m_factory.
         if( Registry == null )
         {
            Registry = new Registry_Settings.OffSiteRegistry();
         }
         m_factory = new SyncTaskFactory
         {
            Reg = Registry
         };
      }

      public Registry_Settings.OffSiteRegistry Registry
      {
         private get;
         set;
      }

      //FOR DEBUGGING
      public bool isRunning()
      {
         // Unknown, Stopping and Stopped count as not running; every other state counts as
         // running.
         switch( Status )
         {
            case SyncStatus.Unknown:
            case SyncStatus.Stopping:
            case SyncStatus.Stopped:
            {
               return false;
            }
            default:
            {
               return true;
            }
         }
      }

      /// <summary>
      /// The main thread routine for the synchronization worker thread.
      /// </summary>
      /// <param name="callback_"></param>
      public void MainLoop( [NotNull] object callback_ )
      {
         try
         {
            // Technically, this is a cast operation. It means callback_ cannot possibly be of any type other than OSSynchronizeCallbackWrapper.
            var callback = (OSSynchronizeCallbackWrapper) callback_;
            Status = SyncStatus.Starting;
            if( log.IsDebugEnabled )
            {
               log.Debug( "SyncWorker.MainLoop() starting" );
            }
            Db.Tasks task = null;
            try
            {
               while( m_bShouldStop == false )
               {
                  if( SyncTaskUtils.isTaskAvailable( DmsConnectionPool.getConnectedDatabaseNames(), callback ) )
                  {
                     // The connected database names are read afresh on each call, so the set may
                     // differ between the availability check and the fetch; getTask can then
                     // return null.
                     task = SyncTaskUtils.getTask( DmsConnectionPool.getConnectedDatabaseNames(), callback );
                     if( task != null )
                     {
                        IList<Db.Tasks> subtasks = SyncTaskUtils.getSubtasks( task.Task_sid );
                        if( log.IsDebugEnabled )
                        {
                           log.Debug( MMR.StartingTask + SyncTaskUtils.Dump( task ) );
                        }
                        // A task counts as done only if it ran without a connectivity failure and
                        // no stop was requested; otherwise it is put back for a later attempt.
                        if( runTask( task, subtasks, callback ) && !SyncManager.ShouldStop)
                        {
                           SyncTaskUtils.completeTask( task.Task_sid, DmsConnectionPool.getConnectedDatabaseNames(), callback );
                           TaskGroupUtils.FinishTask( task.Group_id );
                        }
                        else
                        {
                           SyncTaskUtils.reattemptTaskLater( task.Task_sid, DmsConnectionPool.getConnectedDatabaseNames(), callback );
                        }
                     }
                     // Cleared after each task so the finally block only sees a task that was
                     // interrupted by an exception.
                     task = null;
                  }
                  // Checked again after a task so a stop requested during the task exits without
                  // sleeping.
                  if( m_bShouldStop == true )
                  {
                     break;
                  }
                  SyncTaskUtils.markThreadAsIdle();
                  Status = SyncStatus.Sleeping;
                  if( log.IsDebugEnabled )
                  {
                     log.Debug( "SyncWorker.MainLoop() sleeping" );
                  }
                  WaitHandle[] waitHandles =
                  {
                     SyncManager.ms_stopevent, SyncTaskUtils.ms_TaskAvailable
                  };
                  // Blocks until either a stop is signalled or new work is queued; the loop then
                  // re-checks m_bShouldStop before taking another task.
                  WaitHandle.WaitAny( waitHandles );
                  if( log.IsDebugEnabled )
                  {
                     log.Debug( "SyncWorker.MainLoop() awaking" );
                  }
                  Status = SyncStatus.Starting;
               }
            }
            catch( Exception ex )
            {
               try
               {
                  callback.OnError( eSyncError.UnhandledException, ex.ToString() );
                  log.Error( MMR.UnhandledExceptionIn + "SyncWorker.MainLoop(): " + ex );
                  log.Error( ex.StackTrace );
                  //callback needs to cancel the time - in case sync is run from the UI
                  SyncManager.Abort();
               }
               catch( Exception )
               {
                  //programmer should check that listeners aren't messed up if they do such things
               }
            }
            finally
            {
               try
               {
                  // During a stop the task is retried later, otherwise the full-sync branch runs;
                  // a task is still set only when an exception left the loop mid-task.
                  if( task != null )
                  {
                     if( SyncManager.ShouldStop )
                     {
                        //Just try again later
                        SyncTaskUtils.reattemptTaskLater( task.Task_sid, DmsConnectionPool.getConnectedDatabaseNames(), callback );
                     }
                     else
                     {
                        // Set this flag so that we will enter the full sync code and check all preferences, etc.
                        SyncTaskUtils.setFullSyncNeeded( task.Item_db, true );
                        log.Info( "Reached finally block of sync worker with ShouldStop=false; forcing full sync next sync." );
                        //This is just in case we are leaving the worker before finishing up the current task.
                        SyncTaskUtils.completeTask( task.Task_sid, DmsConnectionPool.getConnectedDatabaseNames(), callback );
                     }
                  }
               }
               catch( Exception )
               {
                  // Eat the exceptions in finally blocks
               }
            }
            if( log.IsDebugEnabled )
            {
               log.Debug( "SyncWorker.MainLoop() stopping" );
            }
            Status = SyncStatus.Stopped;
         }
         catch( Exception )
         {
            //this should prevent "System.Threading.ThreadStateException: MainLoop is already executing"
            //that is, it eats it.
         }
      }

      internal void Abort()
      {
         Stop( SyncStatus.Error );
      }

      internal void RequestStop()
      {
         Stop( SyncStatus.Stopping );
      }

      /// <summary>
      /// Status is set before the flag so a caller sees the new state as soon as the loop can
      /// react.
      /// </summary>
      internal void Stop( [NotNull] SyncStatus status_ )
      {
         Status = status_;
         //This indicates that the current task should finish and then the thread should quit.
         m_bShouldStop = true;
      }

      internal bool runTask( [NotNull] Db.Tasks taskDescription_
         , [NotNull] IEnumerable<Db.Tasks> subtaskDescriptions_
         , [NotNull] OSSynchronizeCallbackWrapper callback_ )
      {
         bool result = true;
         if( taskDescription_.Item_db == null )
         {
            log.Error( "null == taskDescription_.Item_db" );
            // A task with no database cannot be run; returning true lets it be completed instead
            // of retried forever.
            return true;
         }
         Connection connect = DmsConnectionPool.getDms( taskDescription_.Item_db );
         if( connect == null )
         {
            // No connection for this database counts as a disconnect, so the caller reschedules
            // the task.
            return false;
         }

         String queue = DmsConnectionPool.getQueueNameBySession( connect.Key.ServerName );
         String user = DmsConnectionPool.getUserNameBySession( connect.Key.ServerName );
         String primarydb = DmsConnectionPool.getPrimaryDatabaseBySession( connect.Key.ServerName );
         IList<String> dbs = OffSiteMainDbUtils.getDatabaseNamesOfServer( connect.Key.ServerName );
         SyncTask task = m_factory.createTask( taskDescription_, subtaskDescriptions_, callback_, connect, dbs, queue, user, primarydb );
         log.Info( SyncTaskUtils.SmallDump( taskDescription_ ) );
         try
         {
            // The lambda lets the task poll the stop flag while it runs, so a stop request can end
            // long work early.
            task.Perform( () => m_bShouldStop );
         }
         catch( DmsConnectivityException )
         {
            //only caught in the case where this thread had the connection lock.
            log.Warn( MMR.Thefollowingserverappearstobeunreacable + connect.Key.ServerName );
            // Marking the connection as not connected keeps it from being handed out until it
            // reconnects.
            connect.Connected = false;
            result = false;
         }
         finally
         {
            // The connection goes back to the pool even when Perform throws something other than a
            // connectivity error.
            DmsConnectionPool.releaseDms( connect );
         }
         if( log.IsDebugEnabled )
         {
            log.Debug( MMR.FinishedTask + SyncTaskUtils.Dump( taskDescription_ ) );
         }
         // A failure during a stop is not recorded, so stopping does not mark the group as failed
         // or force a full sync.
         if( task.Success == false && SyncManager.ShouldStop == false )
         {
            TaskGroupUtils.ErrorTask( taskDescription_.Group_id );
            log.Error( MMR.TaskFailed + SyncTaskUtils.Dump( taskDescription_ ) );
            // Forcing a full sync makes the next run recheck everything this task may have left
            // half done.
            SyncTaskUtils.setFullSyncNeeded( taskDescription_.Item_db, true );
         }
         return result;
      }

      /// <summary>
      /// Volatile because it is written by Stop on another thread and read by the loop and the
      /// Perform lambda.
      /// </summary>
      protected volatile bool m_bShouldStop;
      private static object ms_locker = new object();
      protected SyncTaskFactory m_factory;
   }
}

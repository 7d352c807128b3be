using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode.OffSite
{
  /// <summary>
  /// The first four connection types use SqlClient and Compact uses SqlServerCe, so code that
  /// switches on the value must route by group.
  /// </summary>
  public enum DBConnectionType
  {
    // Supported by the raw System.Data.SqlClient interface:
    ExpressUserInstances,
    Express,
    SharedDBHost,
    SharedDBConsumer,

    // Supported by the System.Data.SqlServerCe interface:
    Compact,

    // The registry's default (OffSiteRegistry.getDatabaseConnectionType): a SQL Server Compact 4.0 database file.
    MSSQLServer40Database = Compact
  }

  /// <summary>
  /// The values 0 to 5 follow the life of the thread in order, and Unknown is -1 only before
  /// construction completes.
  /// </summary>
  enum SyncStatus
  {
    Unknown = -1,    //!< Thread not started (should never be in this state once ctor has completed)
    Starting = 0,    //!< Thread is starting up
    Running = 1,     //!< Thread is running (perhaps connected, perhaps executing a task, perhap sleeping)
    Sleeping = 2,    //!< Thread is temporarily sleeping on its way to doing work, downtimes, error delays, retries, etc.
    Stopping = 3,    //!< Thread has been asked to stop
    Stopped = 4,      //!< Thread has stopped all activity, and will do no more work (unless reset)
    Error = 5         //!< Thread error recovery state
  };

  enum DmsConnectionPoolStatus
  {
    Unconnected = 0,  //!< Not connected to any configured DB hosts.  Seek to connect.
    Connected = 1     //!< A designated subset of DMS connections are successfully connected.
  }

  /// <summary>
  /// The statuses run in order from a fresh seed with no conflicts, through unconfirmed offline
  /// changes, to fully checked.
  /// </summary>
  enum ConflictStatus
  {
    NoPotentialConflicts = 0,   //!< A fresh database is being seeded, with guaranteed no potential conflicts
    PotentialConflicts = 1,     //!< A checkout, checkin, or offline delete has occurred, but has not yet been confirmed
    AllConflictsDiscovered = 2  //!< Every offline update has been checked for conflicts.  Not guaranteed to run in a repo with tons of conflicts.
  }

}

namespace Com.Jaldenex.MobileMode.OffSite
{
    static partial class DmsConnectionPool
    {
        /// <summary>
        /// A database a connected server offers, as the pool keeps it (ms_databases): which server
        /// and user reach it, its primary database, and the change-event queue the sync reads for it.
        /// Inside the pool "Database" means this record; the DMS type library's Database is spelt out.
        /// </summary>
        private class Database
        {
            internal string DatabaseName { get; set; }
            internal string DatabaseGUID { get; set; }
            internal string ServerName { get; set; }
            internal bool IsNear { get; set; }
            internal string PrimaryDatabaseName { get; set; }
            internal string UserName { get; set; }
            internal string EmailTypes { get; set; }
            internal string QueueName { get; set; }
        }
    }
}

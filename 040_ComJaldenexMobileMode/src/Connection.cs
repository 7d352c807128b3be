using Com.Jaldenex.WorkSite.DmsCOM;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// One logged-on session with an online DMS server, as DmsConnectionPool hands it out: the DMS object, the
    /// agent it logged on with, whether it is connected and whether a worker has borrowed it.
    /// </summary>
    internal class Connection
    {
        /// <summary>Server name (upper case) and the connection's number on that server; -1 for an on-demand one.</summary>
        internal class ConnectionKey
        {
            internal string ServerName { get; set; }
            internal int Num { get; set; }
        }

        internal DmsClass Dms { get; set; }
        internal ILoginAgent LoginAgent { get; set; }
        internal bool Connected { get; set; }
        internal bool InUse { get; set; }
        internal ConnectionKey Key { get; set; }
    }
}

// Log levels the BulkLoader files pass to Debug.Add. Debug.Add writes a line when
// its level is at or below the configured level, so 0 always appears and larger numbers are more detailed.
namespace BulkLoader
{
    public enum LogLevel
    {
        ERROR = 0,
        LOG_EVENTS = 1,
        LOG_MOREINFO = 2,
        LOG_FUNCTIONCALLS = 3,
        DEBUG = 4
    }

    public enum Log_Level
    {
        Critical = 0,
        Error = 1,
        Detailed = 4
    }

    public enum trace_level
    {
        ERROR = 0,
        DEBUG3 = 4
    }
}

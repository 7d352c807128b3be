// The rest of LogManager: the level names the program's files pass to Add.
// Add writes a line when its level is at or below the configured LogLevel (default 0), so errors are 0 and
// always written, and trace lines are 4, the level LogIsObject and LogValue use.
namespace EmailFiler
{
    public partial class LogManager
    {
        public const int SEVERITY_ERROR = 0;
        public const int SEVERITY_INFO = 4;

        public enum LogLevel
        {
            LOG_ERROR = 0,
            LOG_DEBUG = 4
        }

        public static class LOG_LEVEL
        {
            public const int LOG_ERROR = 0;
            public const int LOG_FUNCTION_CALL = 4;
        }

        public static class Level
        {
            public const int FatalLevel = 0;
            public const int ErrorLevel = 0;
            public const int DebugLevel = 4;
        }
    }
}

namespace zalneLio
{
    /// <summary>
    /// Log levels DbAccessLog compares with the configured "LogLevel" value (same numbers as
    /// LOG_LEVEL: 1 error, 2 warning, 3 information, 4 verbose; 0 is written as information).
    /// </summary>
    internal enum DbLogLevel
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Information = 3,
        Verbose = 4
    }

    partial class DbAccessLog
    {
        /// <summary>
        /// The severities DbAccess writes with; each is one of the DbLogLevel numbers.
        /// </summary>
        internal enum LogSeverityLevel
        {
            Error = DbLogLevel.Error,
            Warning = DbLogLevel.Warning,
            Progress = DbLogLevel.Information,
            Logging = DbLogLevel.Verbose
        }

        public void WriteLog(LogSeverityLevel logLevel, string log)
        {
            WriteLog((int)logLevel, log);
        }
    }
}

namespace weldaVo.Utilities
{
    using System;
    using System.IO;
    using log4net;
    using log4net.Appender;

    /// <summary>
    /// Removes old log files from the folders the configured log4net file appenders write to.
    /// </summary>
    internal static class LogFileManager
    {
        /// <summary>
        /// Log files not written for this many days are deleted.
        /// </summary>
        private const int KEEP_DAYS = 30;

        public static void CleanupOldLogFiles()
        {
            try
            {
                DateTime limit = DateTime.Now.AddDays(-KEEP_DAYS);
                foreach (IAppender appender in LogManager.GetRepository().GetAppenders())
                {
                    FileAppender fileAppender = appender as FileAppender;
                    if (fileAppender == null || string.IsNullOrEmpty(fileAppender.File))
                        continue;

                    string folder = Path.GetDirectoryName(fileAppender.File);
                    string current = Path.GetFullPath(fileAppender.File);
                    if (!Directory.Exists(folder))
                        continue;

                    foreach (string file in Directory.GetFiles(folder, "*.log*"))
                    {
                        if (string.Compare(Path.GetFullPath(file), current, StringComparison.OrdinalIgnoreCase) != 0 &&
                            File.GetLastWriteTime(file) < limit)
                        {
                            try { File.Delete(file); }
                            catch (IOException) { }
                            catch (UnauthorizedAccessException) { }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Cleanup never stops logging from starting.
            }
        }
    }
}

using System;
using System.IO;
using weldaVo.Utilities;

namespace weldaVo.Work
{
    /// <summary>
    /// Log of the sign-in library; writes through weldaVo.Utilities.Log.
    /// </summary>
    internal static class Logger
    {
        public static bool IsDebugEnabled
        {
            get { return Log.IsDebugEnabled; }
        }

        /// <summary>
        /// File the browser control writes its own log to when debug logging is on.
        /// </summary>
        public static string DotNetBrowserLogFile
        {
            get { return Path.Combine(Path.GetTempPath(), "ADFS.DotNetBrowser.log"); }
        }

        public static void LogMessage(string message)
        {
            Log.Info(message);
        }

        public static void Debug(string message)
        {
            Log.Debug(message, 1);
        }

        public static void Debug(object obj)
        {
            Log.Debug(obj, 1);
        }
    }
}

/*
 * Appends timestamped lines to a log file under the user's local application data folder, creating
 * the folder when needed. Any failure is swallowed, so logging never throws to its callers.
 */
using System;
using System.IO;


namespace ADFSLoginMessenger
{
    public class Logger
    {
        private static string LogFolder = string.Format(@"{0}\Jaldenex\Worksite\ADFS\", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        private static string LogFile = "log.txt";
        public static void LogMessage(string msg)
        {
            try
            {
                DateTime dt = DateTime.Now;
                // Zero-padded fields give a prefix shaped like [yyyy-MM-dd HH:mm:ss.fff], followed
                // by the message and a CRLF.
                string sMsg = string.Format("[{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}] {7}\r\n",
                    dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, msg);

                if (!Directory.Exists(LogFolder))
                {
                    Directory.CreateDirectory(LogFolder);
                }

                string logFile = Path.Combine(LogFolder, LogFile);
                File.AppendAllText(logFile, sMsg);
            }
            catch { }
        }
    }
}

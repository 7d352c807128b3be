/*
 * Writes a timestamped text log for the add-in through one private static instance created when
 * the class's static fields initialize. Construction runs three steps in order: read folder, level
 * and file count from the current user's registry with an application-data fallback, delete log
 * files beyond the count, then open a new uniquely named file. The static Debug, Info, Warn and
 * Error methods map to levels 4, 3, 2 and 1, and Add writes a line only when that level is at or
 * below the configured one. Setup failures appear in a message box instead of being thrown.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;

namespace weldaVo.Work.SPM
{
    class Log
    {
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER holding the optional LogLocation, LogLevel and
        /// LogCount values.
        /// </summary>
        const string LOG_REG_KEY = @"SOFTWARE\Jaldenex\WorkSite\8.0\Common\Debug";
        private static Log _instance = new Log();
        private System.IO.StreamWriter _logFile = null;
        private string _logLocation = string.Empty;
        /// <summary>
        /// With the default of 1 only Error lines are written; a registry LogLevel of 4 lets Debug
        /// lines through as well.
        /// </summary>
        private int _logLevel = 1;
        /// <summary>
        /// Number of log files allowed before a new one is made; PurgeOldFiles uses it as its
        /// threshold.
        /// </summary>
        private int _logCount = 10;

        private Log()
        {
            // The order matters: purging needs the folder resolved here, and CreateNewLog turns
            // _logLocation from a folder into a file path, so it must come last.
            ReadLogLevelAndPath();
            PurgeOldFiles();
            CreateNewLog();
        }

        void ReadLogLevelAndPath()
        {
            try
            {
                {
                    //Read the log location and the log level from the registry
                    //If we failed to read the log path from registry then use the default path under the application data folder.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LOG_REG_KEY))
                    {
                        if (key != null)
                        {
                            Object o = key.GetValue("LogLocation");
                            if (o != null)
                            {
                                _logLocation = Convert.ToString(o);
                            }
                            // A value of only spaces trims to empty here and then falls back to
                            // the default folder in the finally block.
                            if (!string.IsNullOrEmpty(_logLocation))
                                _logLocation = _logLocation.Trim();
                            o = key.GetValue("LogLevel");
                            // Convert.ToInt32 throws on non-numeric text; the outer catch keeps
                            // values already read, so a valid LogLevel with a bad LogCount keeps
                            // the level and leaves the count at 10.
                            if (o != null)
                                _logLevel = Convert.ToInt32(o);

                            o = key.GetValue("LogCount");
                            if (o != null)
                                _logCount = Convert.ToInt32(o);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                // Runs even when the registry read failed, so a folder is always resolved;
                // CreateDirectory does nothing if the folder already exists.
                try
                {
                    if (string.IsNullOrEmpty(_logLocation))
                    {
                        _logLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        _logLocation = Path.Combine(_logLocation, "Jaldenex", "Logs", "pellaVik");
                    }
                    Directory.CreateDirectory(_logLocation);
                }
                catch
                {
                    MessageBox.Show("Failed to create log paths", "weldaVo");
                }
            }
        }

        void PurgeOldFiles()
        {
            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(_logLocation);
                FileInfo[] logFiles = dInfo.GetFiles("pellaVik*.log");
                int fileCount = logFiles.Length;
                foreach (FileInfo f in logFiles)
                {
                    // Files are deleted while the remaining count is at or above the limit: with
                    // 12 files and a limit of 10, the first three returned are deleted (counts 12,
                    // 11, 10), leaving nine plus the new file.
                    if (fileCount >= _logCount)
                        f.Delete();
                    --fileCount;
                }
            }
            catch { }
        }

        void CreateNewLog()
        {
            try
            {
                // Builds year-month-day hour.minute.second.millisecond with month, day, hour,
                // minute and second padded to two digits; milliseconds are not padded, and
                // DateTime.Now is read separately for each part.
                string timeSuffix = DateTime.Now.Year.ToString() + "-" + (DateTime.Now.Month.ToString().Length == 1 ? "0" + DateTime.Now.Month.ToString() : DateTime.Now.Month.ToString()) + "-" + (DateTime.Now.Day.ToString().Length == 1 ? "0" + DateTime.Now.Day.ToString() : DateTime.Now.Day.ToString()) + " " + (DateTime.Now.Hour.ToString().Length == 1 ? "0" + DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString()) + "." + (DateTime.Now.Minute.ToString().Length == 1 ? "0" + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString()) + "." + (DateTime.Now.Second.ToString().Length == 1 ? "0" + DateTime.Now.Second.ToString() : DateTime.Now.Second.ToString()) + "." + DateTime.Now.Millisecond.ToString();

                // Trailing backslashes are removed so the format below puts exactly one separator
                // between folder and file name.
                _logLocation = _logLocation.TrimEnd("\\".ToCharArray());
                _logLocation = string.Format("{0}\\pellaVik_{1}.log", _logLocation, timeSuffix);

                // CreateNew throws if the file already exists, which the millisecond suffix makes
                // unlikely; FileShare.Read lets other processes read the log while it is open.
                _logFile = new StreamWriter(File.Open(_logLocation, FileMode.CreateNew, FileAccess.Write, FileShare.Read));
                // Each line is flushed as written, so the file is current even if Close is never
                // called.
                _logFile.AutoFlush = true;

                Add(1, "Loaded pellaVik.dll", "");
                // An 8-byte IntPtr means the process runs as 64-bit.
                if (IntPtr.Size == 8)
                    Add(1, "Bit-ness: x64", "");
                else
                    Add(1, "Bit-ness: x86", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "weldaVo");
            }
        }



        public static void Debug(string logText, string source)
        {
            _instance.Add(4, logText, source);
        }

        public static void Info(string logText, string source)
        {
            _instance.Add(3, logText, source);
        }

        public static void Warn(string logText, string source)
        {
            _instance.Add(2, logText, source);
        }

        public static void Error(string logText, string source)
        {
            _instance.Add(1, logText, source);
        }

        private void Add(int nLevel, string logText, string source)
        {
            // Lines are dropped when the file failed to open or the level is too high: Debug (4)
            // is dropped at the default level 1, while Error (1) is written.
            if (_logFile != null && nLevel <= _logLevel)
            {
                System.IO.TextWriter tw = System.IO.TextWriter.Synchronized(_logFile);
                // Each line holds the culture-formatted current time, a colon and milliseconds,
                // then the source and the text.
                string strToWrite = String.Format("{0}:{1}      {2}:{3}", DateTime.Now.ToString(), DateTime.Now.Millisecond, source, logText);
                tw.WriteLine(strToWrite);
            }
        }

        public void Close()
        {
            if (_logFile != null)
            {
                // Level 0 passes the filter for any configured level of zero or more, so the
                // separator line is written before the file is closed.
                Add(0, "**************************************************************************************", "");
                _logFile.Flush();
                _logFile.Close();
                _logFile = null;
            }
        }
    }
}

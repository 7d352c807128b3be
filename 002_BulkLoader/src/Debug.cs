/*
 * Writes a timestamped text log for the add-in through one lazily created instance. The first
 * access to Log or SingletonDebug builds a folder path under the user's temp folder, creates the
 * Logs folder if needed, and calls Create. Create stores the level and file count in static
 * fields, names the file, writes a header and prunes old log files. Every later Add call appends
 * one line to that same file, opening and closing it each time, and drops lines whose type number
 * is above the configured level.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace BulkLoader
{
    public partial class Debug
    {
        /// <summary>
        /// Full path of the current log file, set once by Create; every write appends to it.
        /// </summary>
        public static string    s_sLogName;
        public static bool      s_bShowDate;
        /// <summary>
        /// Threshold for Add: a line is written only when its type number is at most this value.
        /// Type 0 lines pass at any non-negative level, and type 4 lines need level 4 or higher.
        /// </summary>
        public static int       s_nLogLevel;
        /// <summary>
        /// How many BulkFiler*.log files PurgeOldFiles keeps; SingletonDebug passes 10.
        /// </summary>
        public static int s_nLogCount;
        private static Debug singletonDebug;
        private Debug() { }
        static Debug() { }


        public static Debug SingletonDebug()
        {
            if (singletonDebug == null)
            {
                singletonDebug = new Debug();
                string sDebugPath = System.IO.Path.GetTempPath();
                if (sDebugPath.LastIndexOf('\\') == -1)
                    sDebugPath += @"\";
                sDebugPath += @"FileSite_EM\";
                if (!System.IO.Directory.Exists(sDebugPath + @"Logs"))
                    System.IO.Directory.CreateDirectory(sDebugPath + @"Logs");

                // The instance must exist before Create runs, because Create's header writes go
                // through Add on it. Create also fills s_sLogName, which the two Add calls below
                // need.
                singletonDebug.Create(sDebugPath + @"\Logs\BulkFiler", RegistryHelper.GetLogLevel(), 10);
                singletonDebug.Add(0, "Initialized:", "BulkLoaded.SingletonDebug");
                singletonDebug.Add();
            }

            return singletonDebug;
        }

        public static Debug Log
        {
            get
            {
                return SingletonDebug();
            }
        }

        private void Create(string LogName, int LogLevel, int LogCount)
        {
            s_nLogLevel = LogLevel;
            s_nLogCount = LogCount;
            s_bShowDate = true;

            try
            {
                string sYear, sMonth, sDay, sHour, sMin, sSec, sMSec;

                sYear = DateTime.Now.Year.ToString();
                sMonth = DateTime.Now.Month.ToString();
                // Month, day, hour, minute and second are padded to two digits, so month 3 becomes
                // "03"; milliseconds are left unpadded.
                if (sMonth.Length == 1)
                    sMonth = "0" + sMonth;
                sDay = DateTime.Now.Day.ToString();
                if (sDay.Length == 1)
                    sDay = "0" + sDay;
                sHour = DateTime.Now.Hour.ToString();
                if (sHour.Length == 1)
                    sHour = "0" + sHour;
                sMin = DateTime.Now.Minute.ToString();
                if (sMin.Length == 1)
                    sMin = "0" + sMin;
                sSec = DateTime.Now.Second.ToString();
                if (sSec.Length == 1)
                    sSec = "0" + sSec;

                sMSec = DateTime.Now.Millisecond.ToString();
                string sTimeStamp = sYear + "-" + sMonth + "-" + sDay + " " + sHour + "." + sMin + "." + sSec + "." + sMSec;

                s_sLogName = LogName + sTimeStamp + ".log";
                AddHeader();
                // Runs after AddHeader has created the new file, so the new log is among the files
                // counted.
                PurgeOldFiles();
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Takes the folder from s_sLogName up to its last backslash. With 13 matching files and
        /// s_nLogCount 10, cnt starts at 12. The first three files in the order GetFiles returns
        /// are deleted while cnt is 12, 11 and 10, and the rest are kept. Any error ends the purge
        /// silently.
        /// </summary>
        private static void PurgeOldFiles()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(s_sLogName.Substring(0, s_sLogName.LastIndexOf('\\')));
                FileInfo[] fia = di.GetFiles("BulkFiler*.log");
                int cnt = fia.Length - 1;
                foreach (FileInfo fi in fia)
                {
                    if (cnt >= s_nLogCount)
                        fi.Delete();
                    cnt--;
                }
            }
            catch { }
        }

        private void AddHeader()
        {
            Add(0, "Add In Name: " + Assembly.GetExecutingAssembly().GetName().Name, "Header");
            Add(0, "Email Assist Version: " + FileVersionInfo.GetVersionInfo(
                Assembly.GetExecutingAssembly().Location).FileVersion.ToString(), "Header");

            Add();
        }

        public void Add(int nLogType, string sText, string sSource)
        {
            try
            {
                // File open and write errors are swallowed, so a log call never throws to its
                // caller.
                if (nLogType <= s_nLogLevel)
                {  
                    using (StreamWriter sw = new StreamWriter(s_sLogName, true))
                    {
                        // With s_bShowDate set, the line becomes the local date-time, a colon, the
                        // milliseconds, spaces, the source, a colon and then the text.
                        if(s_bShowDate)
                            sText =  DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "      " + sSource + ": " + sText;
                        sw.WriteLine(sText);
                        sw.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes an empty separator line. Unlike the public Add, it has no catch, so a write
        /// failure propagates to the caller.
        /// </summary>
        private void Add()
        {
            using (StreamWriter sw = new StreamWriter(s_sLogName, true))
            {
                sw.WriteLine("");
                sw.Close();
            }
        }

        public void LogIsObject(object oObj,string sObjectName,string sComponent)
        {
            if(null != oObj)
                Add(4,"Got " + sObjectName,sComponent);
            else
                Add(4, sObjectName + " is null", sComponent);
        }

        /// <summary>
        /// oValue must be non-null, since ToString is called on it before Add's try block.
        /// </summary>
        public void LogValue(object oValue,string sBoolName,string sComponent)
        {
            Add(4,sBoolName + ":" + oValue.ToString(),sComponent);       
        }
    }
}

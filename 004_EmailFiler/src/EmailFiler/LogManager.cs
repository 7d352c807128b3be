/*
 * Writes the application's log to a timestamped file under the temp folder through one shared
 * instance. The first GetInstance call runs the constructor, which creates the log folder, reads
 * the level from the registry, names the file, writes a header and deletes older logs beyond ten.
 * After that, each Add call appends one line, opening and closing the file each time, and drops
 * messages whose level is above the configured one.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace EmailFiler
{
    public partial class LogManager
    {
        private static string m_strLogName = string.Empty;
        /// <summary>
        /// Private, so instances only come from GetInstance.
        /// </summary>
        private LogManager()
        {
            CreateEmailFilerLogFile();
        }
        /// <summary>
        /// Highest message level written; read from the registry, 0 when absent.
        /// </summary>
        private static int m_nLogLevel;
        private static int m_nLogCount;
        private static bool m_bShowDate;
        private static LogManager m_LogManager = null;
        //attempting to only have one instance of LogManager during a given run
        public static LogManager GetInstance()
        {
            // Created on the first call and reused afterwards, so the log file is made once per
            // process.
            if (m_LogManager == null)
            {
                m_LogManager = new LogManager();
            }

            return m_LogManager;
        }  
        /// <summary>
        /// Writes only when nLogType is at most the configured level: at level 0 only level-0
        /// messages reach the file, at level 4 the LogIsObject and LogValue diagnostics do too.
        /// Each line gets a prefix of local time, a colon, unpadded milliseconds, the source and a
        /// colon. Any write error is swallowed, including an empty file name left by a failed
        /// setup.
        /// </summary>
        public void Add(int nLogType, string strText, string strSource)
        {
            try
            {
                if (nLogType <= m_nLogLevel)
                {
                    using (StreamWriter sw = new StreamWriter(m_strLogName, true))
                    {
                        if (m_bShowDate == true)
                        {
                            strText = DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "      " + strSource + ": " + strText;
                        }
                        sw.WriteLine(strText);
                        sw.Close();
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Level-4 diagnostic saying whether an object was obtained.
        /// </summary>
        public void LogIsObject(object objValue, string strObjectName, string strComponent)
        {
            if (objValue != null)
                Add(4, "Got " + strObjectName, strComponent);
            else
                Add(4, strObjectName + " is null", strComponent);
        }
        /// <summary>
        /// objValue must not be null, since ToString is called on it before the level check.
        /// </summary>
        public void LogValue(object objValue, string strBoolName, string strComponent)
        {
            Add(4, strBoolName + ":" + objValue.ToString(), strComponent);
        }
        /// <summary>
        /// The log folder is the temp path plus a fixed subfolder and Logs; a backslash is appended
        /// only when the path contains none at all. If reading or parsing LogLevel throws, Create
        /// is skipped and later Add calls write nothing, since no file name is set.
        /// </summary>
        private void CreateEmailFilerLogFile()
        {
            string strLogPath = string.Empty;
            try
            {
                strLogPath = Path.GetTempPath();
                if (strLogPath.LastIndexOf('\\') == -1)
                {
                    strLogPath = strLogPath + "\\";
                }

                strLogPath = strLogPath + "FileSite_EM\\";
                if (!System.IO.Directory.Exists(strLogPath + "Logs"))
                    System.IO.Directory.CreateDirectory(strLogPath + "Logs");

                int nLogLevel = ConvertToLong(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Jaldenex\WorkSite\8.0\FileSite\", "LogLevel", ""), 0);
                Create(strLogPath + @"\Logs\EmailFiler", nLogLevel, 10);

                Add(0, "Initialized:", "EmailFiler Application");
                Add();
            }
            catch (Exception e)
            {
                Add(0, "CreateEmailFilerLogFile Err: " + e.Message, "LogManager");
            }
        }
        /// <summary>
        /// Casts a boxed Int32, as a registry DWORD comes back, and parses any other non-empty
        /// value with int.Parse, which throws on non-numeric text. Null or an empty string gives
        /// nDefault, so a missing value, returned as the empty-string default, yields 0.
        /// </summary>
        private int ConvertToLong(object objValue, int nDefault)
        {
            if (objValue != null)
            {
                if (objValue.GetType().Name == "Int32")
                {
                    return (int)objValue;
                }
                else if (objValue.ToString() != "")
                {
                    return int.Parse(objValue.ToString());
                }
                else
                {
                    return nDefault;
                }
            }
            else
            {
                return nDefault;
            }
        }
        /// <summary>
        /// The name is the base path plus year, zero-padded month, day, hour, minute and second,
        /// then unpadded milliseconds; for example 14:05:07 and 42 ms end it in 14.05.07.42.log.
        /// The header is written before purging, so the new file counts among those kept.
        /// </summary>
        private void Create(string strLogName, int nLogLevel, int nLogCount)
        {
            m_nLogLevel = nLogLevel;
            m_nLogCount = nLogCount;

            m_bShowDate = true;

            try
            {
                string strDate = (DateTime.Now.Year).ToString() + "-" +
                    ((DateTime.Now.Month.ToString().Length == 1) ? "0" + (DateTime.Now.Month).ToString() : (DateTime.Now.Month).ToString()) + "-" +
                    ((DateTime.Now.Day.ToString().Length == 1) ? "0" + (DateTime.Now.Day).ToString() : (DateTime.Now.Day).ToString()) + " " +
                    ((DateTime.Now.Hour.ToString().Length == 1) ? "0" + (DateTime.Now.Hour).ToString() : (DateTime.Now.Hour).ToString()) + "." +
                    ((DateTime.Now.Minute.ToString().Length == 1) ? "0" + (DateTime.Now.Minute).ToString() : (DateTime.Now.Minute).ToString()) + "." +
                    ((DateTime.Now.Second.ToString().Length == 1) ? "0" + (DateTime.Now.Second).ToString() : (DateTime.Now.Second).ToString()) + "." +
                    (DateTime.Now.Millisecond).ToString();

                m_strLogName = strLogName + strDate + ".log";
                AddHeader();

                PurgeOldFiles();
            }
            catch (Exception e)
            {
                Add(0, "Create Err: " + e.Message, "LogManager");
            }
        }
        /// <summary>
        /// Keeps the last m_nLogCount files in the order GetFiles returns them. nFile starts at
        /// Length - 1 and drops by one per file, so with 13 files and a count of 10 the first three
        /// (nFile 12, 11, 10) are deleted. Errors are ignored.
        /// </summary>
        private static void PurgeOldFiles()
        {
            string strLogDirectory = string.Empty;
            try
            {
                strLogDirectory = m_strLogName.Substring(0, m_strLogName.LastIndexOf('\\'));

                DirectoryInfo directoryInfo = new DirectoryInfo(strLogDirectory);
                FileInfo[] fileInfo = directoryInfo.GetFiles("EMailFiler*.log");
                int nFile = fileInfo.Length - 1;
                foreach (FileInfo file in fileInfo)
                {
                    if (nFile >= m_nLogCount)
                    {
                        file.Delete();
                    }
                    nFile = nFile - 1;
                }
            }
            catch (Exception)
            {

            }
        }     
        /// <summary>
        /// Writes the assembly name and its four-part version, then a blank line.
        /// </summary>
        private void AddHeader()
        {
            try
            {
                Add(0, "Add In Name: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, "Header");
                Add(0, "Email Assist Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString(), "Header");
                Add();
            }
            catch (Exception e)
            {
                Add(0, "AddHeader Err: " + e.Message, "LogManager");
            }
        }
        private void Add()
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(m_strLogName, true))
                {
                    sw.WriteLine("");
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

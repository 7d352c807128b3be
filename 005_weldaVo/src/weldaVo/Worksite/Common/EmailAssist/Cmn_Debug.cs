/*
 * Writes a timestamped text log for the add-in. Create picks a log directory (a registry setting,
 * or a folder tree under the user's application data), opens a new uniquely named file, writes the
 * name and version headers, then deletes the oldest files with the same prefix. The Add overloads
 * append lines only while the file is open and only if the message type passes the level set in
 * Create. Close writes a separator line and releases the file. Failures while writing are
 * swallowed; failure to create the log is shown in a message box.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// This class is for logging.
    /// </summary>
	public partial class Debug
	{
		/// <summary>
		/// Shared instance for callers; entries are written only after Create has opened a file on
		/// it.
		/// </summary>
		public static Debug Log{get;set;}

        /// <summary>
        /// Holds the log directory while GetLogPath runs, then the full file path once Create has
        /// built it.
        /// </summary>
        private string m_sLogName = string.Empty;
        private LogType m_LogType;
        /// <summary>
        /// How many matching log files PurgeOldFiles keeps, counting the new one.
        /// </summary>
        private int m_nLogCount = 10;
        /// <summary>
        /// Null until Create succeeds and again after Close; every Add overload checks this before
        /// writing.
        /// </summary>
        private StreamWriter m_oLogFile = null;

        /// <summary>
        /// If path does not exists then create path
        /// </summary>
        /// <param name="st"></param>
        /// <param name="sToCombine"></param>
        private void CombineCreate(ref string st, string sToCombine)
        {
            // The base is the field m_sLogName, not st, so the folders nest only because
            // GetLogPath passes ref m_sLogName as st.
            st = System.IO.Path.Combine(m_sLogName, sToCombine);
            if (!Directory.Exists(st))
            {
                Directory.CreateDirectory(st);
            }
        }

        /// <summary>
        /// function to get the log path for EMM
        /// </summary>
        /// <returns></returns>
        private string GetLogPath()
        {
            // The directory is worked out only while the name is empty, so later calls return the
            // value already stored.
            if (string.Empty == m_sLogName)
            {
                bool bCommonDataFolder = true;

                //get log directory path from registry
                if (RegistryHandler.LogLocation != "")
                {
                    m_sLogName = RegistryHandler.LogLocation;
                    if (!Directory.Exists(m_sLogName))
                    {
                        // If the configured folder cannot be created, the name is cleared and the
                        // application data fallback is used.
                        try
                        {
                            DirectoryInfo oTmpDir = Directory.CreateDirectory(m_sLogName);
                            if ( oTmpDir!= null && Directory.Exists(m_sLogName ))
                                bCommonDataFolder = false;
                        }
                        catch (Exception)
                        {
                            m_sLogName = string.Empty;
                            bCommonDataFolder = true;
                        }
                        
                    }
                    else
                        bCommonDataFolder = false;
                }

                //handle if registry entry is not present or registry entry does not point at valid directory
                if (bCommonDataFolder)
                {
                    // Each CombineCreate call adds one level and creates it if missing, giving
                    // ApplicationData\Jaldenex\FileSite\Logs.
                    m_sLogName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    CombineCreate(ref m_sLogName, @"Jaldenex");
                    CombineCreate(ref m_sLogName, @"FileSite");
                    CombineCreate(ref m_sLogName, @"Logs");
                }
               
            }
            return m_sLogName;
        }

        /// <summary>
        /// function to keep loglimit number of logfiles and deletes the oldest one if more than loglimit
        /// </summary>
        /// <param name="strLogName"></param>
        private void PurgeOldFiles(string strLogName)
        {
            try
            {
                // m_sLogName is the full file path by now, so cutting at the last backslash leaves
                // its directory.
                string strDirectoryLoc = m_sLogName.Substring(0, m_sLogName.LastIndexOf('\\'));
                DirectoryInfo DInfo = new DirectoryInfo(strDirectoryLoc);
                strLogName += "*.log";
                FileInfo[] arrFileInfo = DInfo.GetFiles(strLogName);
                IComparer IComp = new FileComparer();
                // FileComparer sorts by creation time, oldest first, so the loop deletes from the
                // oldest end.
                Array.Sort(arrFileInfo, IComp);
                int nCount = arrFileInfo.Length - 1;
                foreach (FileInfo fInfo in arrFileInfo)
                {
                    // With 12 files and a limit of 10, nCount starts at 11. It deletes at 11 and
                    // at 10, then breaks at 9, leaving the 10 newest.
                    if (nCount-- < m_nLogCount)
                        break;

                    fInfo.Delete();
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates the log file.
        /// </summary>
        public void Create(int LogLevel, int LogCount,string strLogName)
        {
            // LogLevel becomes the threshold that Add compares each message type against.
            m_LogType = (LogType)LogLevel;
            m_nLogCount = LogCount;
            try
            {
                // Pads month, day, hour, minute and second to two digits (3 becomes 03);
                // milliseconds are not padded.
                string sTimeStamp = System.DateTime.Now.Year.ToString() + "-" +
                    (System.DateTime.Now.Month.ToString().Length == 1 ? "0" + System.DateTime.Now.Month.ToString() : System.DateTime.Now.Month.ToString()) + "-" +
                    (System.DateTime.Now.Day.ToString().Length == 1 ? "0" + System.DateTime.Now.Day.ToString() : System.DateTime.Now.Day.ToString()) + " " +
                    (System.DateTime.Now.Hour.ToString().Length == 1 ? "0" + System.DateTime.Now.Hour.ToString() : System.DateTime.Now.Hour.ToString()) + "." +
                    (System.DateTime.Now.Minute.ToString().Length == 1 ? "0" + System.DateTime.Now.Minute.ToString() : System.DateTime.Now.Minute.ToString()) + "." +
                    (System.DateTime.Now.Second.ToString().Length == 1 ? "0" + System.DateTime.Now.Second.ToString() : System.DateTime.Now.Second.ToString()) + "." +
                    System.DateTime.Now.Millisecond.ToString();

                m_sLogName = GetLogPath()+"\\"+strLogName+"_" + sTimeStamp + ".log";

                // CreateNew throws if the file already exists. FileShare.Read lets other programs
                // read the log while it is open.
                m_oLogFile = new StreamWriter(new FileStream( m_sLogName, FileMode.CreateNew,
                    FileAccess.Write,FileShare.Read ));
                
                // AutoFlush pushes each line to disk as it is written.
                m_oLogFile.AutoFlush = true;

                AddHeader("Add In Name",System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
                AddHeader("Email Assist Version", FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.ToString());

                // This runs after the new file exists, so the new file counts toward the limit.
                PurgeOldFiles(strLogName);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(
                    WorkSiteEmailManagement.Properties.Resources.msgUnableCreateLog + ": " + m_sLogName + " - " + e.Message,
                    WorkSiteEmailManagement.Properties.Resources.msgError, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// This closes the logfile and disposes up all resources.
        /// </summary>
        public void Close()
        {
            // Returning early when no file is open lets Close be called again safely.
            if (m_oLogFile == null)
                return;

            Add(LogType.Error, "**************************************************************************************", "");
            m_oLogFile.Flush();
            m_oLogFile.Close();
            // Clearing the writer makes later Add calls return without writing.
            m_oLogFile = null;
        }

        /// <summary>
        /// Adds a header to the log file.
        /// </summary>
        /// <param name="Key">Header key item.</param>
        /// <param name="Value">Header settings.</param>
        public void AddHeader(string Key, string Value)
        {
            // Headers go through the normal Add path with "Header" as the source.
            Add(LogType.Error, Key + ": " + Value, "Header");
        }

        /// <summary>
        /// This function logs a message in LOG FILE
        /// </summary>
        /// <param name="Type">LogType of the message</param>
        /// <param name="Text">Text for Logging.</param>
        /// <param name="Source">Source of the message</param>
        public void Add(LogType Type, string Text, string Source)
        {
            try
            {
                if (m_oLogFile == null)
                    return;

                // Messages whose type value is greater than the level set in Create are dropped.
                if (Type > m_LogType)
                    return;
                
                TextWriter tw = TextWriter.Synchronized(m_oLogFile);
                // Produces "time:milliseconds      source:text", for example "...:42
                // Header:Add In Name: X".
                Text = System.String.Format("{0}:{1}      {2}:{3}", System.DateTime.Now.ToString(), System.DateTime.Now.Millisecond, Source, Text);
                tw.WriteLine(Text);
            }
            catch
            { }
        }

        public void Add(int nLogType, string sText, string sSource)
        {
            try
            {
                // Checks the level before the cast so that filtering works on the raw integer.
                if (nLogType > (int)m_LogType)
                    return;
                Add((LogType)nLogType, sText, sSource);
            }
            catch
            { }
        }

        /// <summary>
        /// Add a Blank Line
        /// </summary>
        public void Add()
        {
            // Writes a blank line with no level check, only when a file is open.
            try
            {
                if (m_oLogFile == null)
                    return;

                TextWriter tw = TextWriter.Synchronized(m_oLogFile);
                tw.WriteLine();
            }
            catch
            { }
        }

    }

    class FileComparer : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            FileInfo fInfo1 = (FileInfo)x;
            FileInfo fInfo2 = (FileInfo)y;

            // Returns -1 when x is older. Otherwise it returns 1, even for equal times, so it
            // never reports two files as equal.
            if (fInfo1.CreationTime < fInfo2.CreationTime)
                return -1;
            else
                return 1;
        }
    }
}

using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Diagnostics;
using Microsoft.Win32;

using Com.Jaldenex.Worksite.iManExt;
using VelteTix.Worksite.Common.EmailAssist;
using System.Runtime.CompilerServices;

namespace VelteTix.Worksite.Common.EmailAssist {
    /// <summary>
    /// This class provides simple debug logging features. It allows for multiple log levels, 
    ///     purging of old log files and re-using a common log location.
    /// <example>
    /// Setup debug level:
    ///     new Debug().Create(@"C:\temp", 1, 10);
    /// Logging messages:
    ///     Debug.AddToLog(0, "trace point message", "Class::Method");
    /// </example>
    /// </summary>
    public class Debug {
        /// <summary>
        /// All state is static, so every instance and the static AddToLog share one log file, level
        /// and count; the last Create wins.
        /// </summary>
        public static string			s_sLogName;
        public static bool				s_bShowDate;
        private static string			s_sLogPath;
        public static int				s_nLogLevel;
        public static int				s_nLogCount;
        private static string           LogLocation;

        #region Creation
        /*------------------------------------------------------------------------------
            Function: ComblineCreate
            Subroutine to create the full path
            and check for the existence.  
            
            Parameters:
                st                      -   String to build path in
                sToCombine              -   New directory to check for + create
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        static public void ComblineCreate(ref string st, string sToCombine){
            // Combines with the current s_sLogPath, not the st argument, and writes the result
            // back to it; GetLogPath depends on this to build the path one folder at a time.
            st = Path.Combine(s_sLogPath, sToCombine );
            if(!Directory.Exists(st)){
                Directory.CreateDirectory (st);
            }
        }

        /*------------------------------------------------------------------------------
            Function: GetLogPath
            Returns the valid log path where addin can write LogFile.
            
            Parameters:
                None
            
            Returns:
                string  - The log path calculated.
        ------------------------------------------------------------------------------*/
        static public string GetLogPath(){  
            // Resolved once per process; a later Create with a different location keeps the first
            // path.
            if ( s_sLogPath == null  ){

                // An unset LogLocation (null, before any Create) is not "", so it is used as the
                // path as it stands.
                if (LogLocation != "")
                    s_sLogPath = LogLocation;
                else
                {
                    s_sLogPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    ComblineCreate(ref s_sLogPath, "Jaldenex");
                    ComblineCreate(ref s_sLogPath, "FileSite");
                    ComblineCreate(ref s_sLogPath, "Logs");
                }
            }
            return (s_sLogPath);
        }
        
        /*------------------------------------------------------------------------------
            Function: AddHeader
            Add an "informational" header to start the log.
            
            Parameters:
                None
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        public void AddHeader(){  
            Add(0,"Add In Name: " +  Assembly.GetExecutingAssembly().GetName().Name,"Header");
            Add(0,"Email Assist Version: " +  FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location ).FileVersion.ToString(),"Header");
            this.Add();
        }
        
        /*------------------------------------------------------------------------------
            Function: Create
            Create the log information and purge old logs.
            
            Parameters:
                LogName                 -   Directory for log (if blank, uses the Application Data
                                                Jaldenex\FileSite\Logs folder)
                LogLevel                -   Logging level
                LogCount                -   Maximum number of logs to keep
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        public void Create(string LogName, int LogLevel, int LogCount){     
            s_nLogLevel = LogLevel;	
            s_nLogCount = LogCount;
            s_bShowDate = true;
            LogLocation = LogName;

            try{
                string sLocalSetting = System.DateTime.Now.Year.ToString(  ) + "-" + 
                    (System.DateTime.Now.Month.ToString().Length == 1 ? "0" + System.DateTime.Now.Month.ToString(  ) : System.DateTime.Now.Month.ToString(  )) + "-" +
                    (System.DateTime.Now.Day.ToString().Length == 1 ? "0" + System.DateTime.Now.Day.ToString(  ) : System.DateTime.Now.Day.ToString(  )) + " " +
                    (System.DateTime.Now.Hour.ToString().Length == 1 ? "0" + System.DateTime.Now.Hour.ToString(  ) : System.DateTime.Now.Hour.ToString(  ) ) + "." +
                    (System.DateTime.Now.Minute.ToString().Length == 1 ? "0" + System.DateTime.Now.Minute.ToString(  ) : System.DateTime.Now.Minute.ToString(  ) ) + "." +
                    (System.DateTime.Now.Second.ToString().Length == 1 ? "0" + System.DateTime.Now.Second.ToString(  ) : System.DateTime.Now.Second.ToString(  ) ) + "." +
                    System.DateTime.Now.Millisecond.ToString(  );
                s_sLogName = GetLogPath() + "\\AddToFilingFolder" +  sLocalSetting + ".log";
                AddHeader();
                // Purging runs after the header is written, so the new log counts among the files
                // kept.
                PurgeOldFiles();
            }catch (System.Exception){
            }
        }
        
        /*------------------------------------------------------------------------------
            Function: PurgeOldFiles
            The log directory is cleaned of old files, there may be forcibly closed logs with no LogEnd
            
            Parameters:
                None
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        static public void PurgeOldFiles(){  
            try{
                DirectoryInfo di = new DirectoryInfo(s_sLogName.Substring(0, s_sLogName.LastIndexOf('\\')));
                FileInfo[] logFiles = di.GetFiles("AddToFilingFolder*.log");
                FileComparer FComparer = new FileComparer();
                Array.Sort(logFiles, FComparer);

                // Files are sorted oldest first and all but the newest s_nLogCount are deleted.
                // With 7 files and a count of 5, the 2 oldest go. A count of 0 or less deletes
                // them all, including the current log.
                int i = logFiles.Length - 1;
                foreach (FileInfo file in logFiles) {
                    if (i-- < s_nLogCount) {
                        break;
                    }
                    file.Delete();
                }
            }catch{
            }
            return;
        }
        #endregion Creation

        #region AddToLog

        /*------------------------------------------------------------------------------
            Static Function: AddToLog
            This function will add a message to the log.
            
            Parameters:
                LogType                 -   Level of the message. If it exceeds the configured
                                            logging level, the information is not written to the log file.
                Text                    -   Message text
                Source                  -   Class::method() information for tracing.
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        static public void AddToLog(int nLogType, string sText, string sSource) {
            try{
                    // A message is written when its level is at or below the configured level, so
                    // level 0 always passes while any log level is 0 or more.
                    if (nLogType <= s_nLogLevel) {

                        // The file is opened and closed for every message, so each line is flushed
                        // at once at the cost of a file open per call.
                        using (StreamWriter sw = new StreamWriter(s_sLogName, true)) 
                        {
                            // Create a TextWriter that is synchronized
                            using (System.IO.TextWriter stream = System.IO.TextWriter.Synchronized(sw)) {
                                if (s_bShowDate) {
                                    sText = System.DateTime.Now.ToString(  )+ ":" + System.DateTime.Now.Millisecond +"      "+  sSource + ": " + sText;
                                }
                                stream.WriteLine (sText);
                                stream.Close();
                            }
                        }
                    }
            }catch{
            }
        }

        static public void AddToLog2(int nLogType, string sText, string sSource) {
            try{
                // Unlike AddToLog, this writes only level 0 or exactly the configured level.
                if (nLogType == 0 || nLogType == s_nLogLevel) {

                    using (StreamWriter sw = new StreamWriter(s_sLogName, true))
                    {
                        // Create a TextWriter that is synchronized
                        using (System.IO.TextWriter stream = System.IO.TextWriter.Synchronized(sw)){
                            if (s_bShowDate) {
                                sText = System.DateTime.Now.ToString() + ":" + System.DateTime.Now.Millisecond + "      " + sSource + ": " + sText;
                            }
                            stream.WriteLine(sText);
                            stream.Close();
                        }
                    }
                }
            }catch{
            }
        }

        /*------------------------------------------------------------------------------
            Function: Add
            This function will add a message to the log.
            
            Parameters:
                LogType                 -   Level of the message. If it exceeds the configured
                                            logging level, the information is not written to the log file.
                Text                    -   Message text
                Source                  -   Class::method() information for tracing.
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        public void Add	(int nLogType ,string sText,string sSource){
            try{
                    if (nLogType <= s_nLogLevel) {
                        using (StreamWriter sw  = new StreamWriter (s_sLogName,true)) {
                            if (s_bShowDate) {
                                sText = System.DateTime.Now.ToString(  )+ ":" + System.DateTime.Now.Millisecond +"      "+  sSource + ": " + sText;
                            }
                            sw.WriteLine(sText);
                            sw.Close	(); 
                        }
                    }
            }catch{
            }
        }

        /*------------------------------------------------------------------------------
            Function: TurnOffDate
            This function turns the date off in the logs.
            
            Parameters:
                None
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        public void TurnOffDate(){
            s_bShowDate=false;
            return;
        }

        /*------------------------------------------------------------------------------
            Function: TurnOnDate
            This function turns the date back on in the logs.
            
            Parameters:
                None
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        public void TurnOnDate(){
            s_bShowDate=true;
            return;
        }


        /*------------------------------------------------------------------------------
            Function: Add
            This function will add a carriage return to the log.
            
            Parameters:
                None
            
            Returns:
                None
        ------------------------------------------------------------------------------*/
        public void Add(){
            // Unlike the other writers, this has no catch, so an unset or unwritable log name
            // throws to the caller.
            using (StreamWriter sw  = new StreamWriter (s_sLogName,true)) {
                sw.WriteLine("");
                sw.Close	(); 
            }
            return;
        }

        #endregion

        public class FileComparer: IComparer{
            int IComparer.Compare(Object x, Object y){
                FileInfo fi1 = (FileInfo)x;
                FileInfo fi2 = (FileInfo)y;
                // Orders by creation time ascending; equal times return 1 rather than 0, so ties
                // have no stable order.
                if (fi1.CreationTime < fi2.CreationTime){
                    return -1;
                }
                else{
                    return 1;
                }
            }
        }
    }
}

/*
 * Appends timestamped lines to a log file, using a named system mutex so that separate processes
 * sharing the name take turns writing. Before each append, the file is deleted if it would reach 2
 * MB. Failures are printed to the console instead of being thrown.
 */
using System;
using System.Data.SqlServerCe;
using System.Threading;
using System.IO;

namespace pelvoTra
{
    class EFSBkpRstrLog
    {
        private TextWriter _writer;
        private string _logPath;
        /// <summary>
        /// Set after the first access-denied failure, so the explanatory notice prints once per
        /// instance and later failures print only the line.
        /// </summary>
        private bool UAEMessageShown = false;

        /// <summary>
        /// When false, WriteLog returns without touching the mutex or the file.
        /// </summary>
        public bool EnableLog = true;

        public EFSBkpRstrLog(string logPath)
        {
            this._logPath = logPath;
        }

        public void WriteLog(string log)
        {
            try
            {
                if (EnableLog)
                {
                    Mutex aMutex = null;
                    try
                    {
                        // A named mutex is shared across processes on the machine; false means it
                        // isn't owned until WaitOne.
                        aMutex = new Mutex(false, "pelvoTra-LogWriterMutex");
                        aMutex.WaitOne();

                        //Delete Large Log Files
                        if (File.Exists(_logPath) && (new FileInfo(_logPath).Length + log.Length) >= 2097152)
                        {
                            // 2097152 is 2 × 1024 × 1024. A 2,097,100-byte file plus a
                            // 60-character message gives 2,097,160, so the file is removed and a
                            // fresh one is started.
                            File.Delete(_logPath);
                        }

                        try
                        {

                            // Append mode creates the file if it is missing, including right after
                            // the deletion above.
                            using (_writer = new StreamWriter(_logPath, true))
                            {
                                _writer.Write(System.DateTime.Now);
                                _writer.Write("\t:");
                                _writer.WriteLine(log);
                                _writer.Flush();
                            }

                        }
                        catch (UnauthorizedAccessException)
                        {
                            // The file can't be written, so the timestamped message goes to the
                            // console instead.
                            if (!UAEMessageShown) { Console.WriteLine("Unauthorized Access: Can not create debug log file"); Console.WriteLine(DateTime.Now + "\t:" + log); UAEMessageShown = true; }
                            else { Console.WriteLine(DateTime.Now + "\t:" + log); }
                        }
                        catch (Exception exl)
                        {
                            Console.WriteLine(exl.Message);
                        }
                    }
                    catch (Exception exg) { Console.WriteLine("Failed to write to the log. " + exg.Message); }
                    finally { aMutex.ReleaseMutex(); aMutex.Close(); }
                }
            }
            catch (Exception ex) { Console.WriteLine("Failed to write to the log file. " + ex.Message); }

        }        
    }
}

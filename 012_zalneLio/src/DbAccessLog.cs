/*
 * Appends timestamped, level-tagged lines to one log file, keeping only messages that pass the
 * level set at construction. WriteLog filters each message, then takes a machine-wide named mutex
 * so processes sharing the file do not interleave. It deletes the file when it would grow too
 * large, and reopens it in append mode on every call.
 */
using System;
using System.IO;
using System.Threading;
namespace zalneLio
{
    partial class DbAccessLog
    {
        /// <summary>
        /// Holds the writer from the latest call; it is usable only inside WriteLog's using block.
        /// </summary>
        private TextWriter _writer;
        private string _logPath;
        private int _logLevel;

        public DbAccessLog(string logPath, int logLevel)
        {
            _logPath = logPath;
            _logLevel = logLevel;
        }

        /// <summary>
        /// Messages at or below Error always pass; other messages pass only when the configured
        /// level is at least the message's level.
        /// </summary>
        public void WriteLog(int logLevel,string log)
        {
            bool bLog = false;

            if ( logLevel <= (int)DbLogLevel.Error )
            {
                bLog = true;
            }
            else if ( _logLevel >= logLevel )
            {
                bLog = true;
            }else //INFO ,VERBOSE 
            {
                if (_logLevel == (int)DbLogLevel.Verbose && logLevel == (int)DbLogLevel.Verbose)
                {
                    bLog = true;
                }
            }
            if (bLog)
            {
                Mutex mutex = null;
                try
                {

                    // Because the mutex is named, every process using this class waits on the same
                    // lock.
                    mutex = new Mutex(false, "zalneLio-LogWriterMutex");
                    mutex.WaitOne();
                    if (File.Exists(_logPath))
                    {
                        FileInfo fi = new FileInfo(_logPath);
                        // The file's byte length plus the message's character count is compared
                        // with 2,097,152; at that size the file is deleted, not rotated.
                        if (fi.Length + log.Length >= (2000000+97152))  //2MB
                        {
                            File.Delete(_logPath);
                        }
                    }
                    using (StreamWriter strwriter = new StreamWriter(_logPath, true))
                    {
                        this._writer = (TextWriter)strwriter;
                        this._writer.Write((object)System.DateTime.Now);
                        // None shares the INFO tag; any other unmatched level gets a timestamp
                        // with no tag.
                        if (logLevel == (int)DbLogLevel.Information || logLevel == (int)DbLogLevel.None)
                        {
                            this._writer.Write(" [INFO]\t:");
                        }else if (logLevel == (int)DbLogLevel.Warning)
                        {
                            this._writer.Write(" [WARN]\t:");
                        }else if (logLevel == (int)DbLogLevel.Error)
                        {
                            this._writer.Write(" [ERROR]\t:");
                        }else if (logLevel == (int)DbLogLevel.Verbose)
                        {
                            this._writer.Write(" [VERBOSE]\t:");
                        }
                        this._writer.WriteLine(log);
                        this._writer.Flush();
                    }
                }
                finally
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                }  
            }
            
        }
    }
}

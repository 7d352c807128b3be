/*
 * Static best-effort file logger: set LogFilePath before calling LogMsg. LogMsg stamps each
 * message with the date and time and writes it as one line to that file. Any failure is swallowed
 * so callers are never interrupted.
 */
using System;
using System.IO;

namespace WSExpressSearch
{
    class WSLogger
    {
        static string strFilePath = null ;

        public static string LogFilePath
        {
            get { return WSLogger.strFilePath; }
            set { WSLogger.strFilePath = value; }
        }

        static WSLogger()
        {

        }

        public static void LogMsg(string strMessage)
        {
            try
            { 
                 // An empty path turns logging off. The initial null path throws here instead, is
                 // caught below, and so also logs nothing.
                 if ( 0 == strFilePath.Length)
                 {
                     return; 
                 }

                String strToday = System.DateTime.Today.ToShortDateString();
                String strTime    = System.DateTime.Now.ToLongTimeString();
                // The result looks like "date-time- message". The date and time formats follow the
                // current culture.
                String strToLog = strToday + "-" + strTime;

                strToLog = strToLog + "- " + strMessage;

                // CreateText starts a new file and AppendText adds to the end of an existing one.
                // Each branch writes the same single line.
                if (!File.Exists(strFilePath))
                {
                    using (StreamWriter sw = File.CreateText(strFilePath))
                    {
                        //log it

                        sw.WriteLine(strToLog);
                        sw.Close();
                    }
                }
                else
                {
                    using (StreamWriter sw = File.AppendText(strFilePath))
                    {
                        //log it

                        sw.WriteLine(strToLog);
                        sw.Close();
                    }
                }
            }
            catch
            { 
                //swallow them since fail for logging should not interupt search
            }
        }
    }
}

// Stand-in for the DMS desktop client's message log (iManLog.iManMsgLogClass), created with `new`
// of the [ComImport] class of part 016: appends the messages to a text file.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManLog;

namespace ComActivation
{
    /// <summary>
    /// Writes each message as a line "time, severity, module, thread, category: message" to the
    /// file at LogFileLocation (or Location; a folder there gets iManExt.log in it), leaving out
    /// the columns named by Exclude. Without a location nothing is written.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class iManMsgLogStandIn : IiManMsgLog, iManMsgLog, IiManMsgLogFile, IiManMsgLogEx
    {
        public string Location { get; set; }
        public short Severity { get; set; }
        public Columns Exclude { get; set; }
        public string LogFileLocation { get; set; }
        public string ModuleName { get; set; }

        public void Initialize()
        {
        }

        public void Uninitialize()
        {
        }

        public void WriteMessageToLog(string bstrMessage, string bstrCategory, DateTime time, short nCurSeverity)
        {
            Write(bstrMessage, bstrCategory, time, nCurSeverity);
        }

        public void WriteMessageToLog2(string bstrMessage, string bstrCategory, short nCurSeverity)
        {
            Write(bstrMessage, bstrCategory, DateTime.Now, nCurSeverity);
        }

        public void WriteMessageToLog3(string bstrMessage, string bstrCategory)
        {
            Write(bstrMessage, bstrCategory, DateTime.Now, Severity);
        }

        private void Write(string message, string category, DateTime time, short severity)
        {
            string file = !string.IsNullOrEmpty(LogFileLocation) ? LogFileLocation : Location;
            if (string.IsNullOrEmpty(file))
                return;
            if (Directory.Exists(file))
                file = Path.Combine(file, "iManExt.log");
            string line = "";
            if ((Exclude & Columns.nrLogDateTime) == 0)
                line += time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + ", ";
            if ((Exclude & Columns.nrLogSeverity) == 0)
                line += (MsgLogLevel)severity + ", ";
            if ((Exclude & Columns.nrLogModuleName) == 0)
                line += ModuleName + ", ";
            if ((Exclude & Columns.nrLogProcessThreadID) == 0)
                line += System.Diagnostics.Process.GetCurrentProcess().Id + "/" + System.Threading.Thread.CurrentThread.ManagedThreadId + ", ";
            File.AppendAllText(file, line + category + ": " + message + Environment.NewLine);
        }
    }
}

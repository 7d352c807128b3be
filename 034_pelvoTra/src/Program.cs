/*
 * Reads a backup file path and option switches from the command line, normalizes the path, and
 * turns the switches into flags. It then sets up a log beside the executable, copies the flags
 * into an EFSBkpRstr object and calls Process. The start and end times and the final IsSuccess
 * result are printed around that call. Malformed input prints the syntax and returns without
 * processing.
 */
using System;
using System.IO;
using System.Reflection;

namespace pelvoTra
{
    class Program
    {
        static void Main(string[] args)
        {
            String strAssemblyFullPath = Assembly.GetExecutingAssembly().Location;
            EFSBkpRstrLog objlog = null;

            if (0 == args.Length)
            {
                EFSBkpRstr.PrintSyntax();
                return;
            }
            else if ("/?" == args[0] || "-?" == args[0])
            {
                EFSBkpRstr.PrintSyntax();
                return;
            }

            // The first argument is always the backup path, and every later argument is read as an
            // option or an option value.
            String strPath = args[0].Trim();

            //Validating path

            String strDir = Path.GetDirectoryName(strPath);
            // GetDirectoryName gives an empty string for a bare name such as "db.bkp" and null for
            // a root such as "C:\", so both are rejected here.
            if (string.IsNullOrEmpty(strDir))
            {
                Console.WriteLine("Invalid file path");
                EFSBkpRstr.PrintSyntax();
                return;
            }

            strPath = strPath.Replace("/", @"\");

            // A path with no extension is treated as a folder: it is created if missing and the
            // default file name is appended, so "D:\bk" becomes "D:\bk\zalneLioDB.bkp". strDir
            // still holds the parent taken before this step.
            if (Path.GetExtension(strPath).Length == 0)
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                strPath = Path.Combine(strPath, "zalneLioDB.bkp");
            }

            //Default Parameters

            bool bIsBackup = false;
            bool bIsRestore = false;
            bool bIsVerbose = false;
            // Logging stays off unless /L is given.
            bool bIsNoLog = true;
            bool bIsEncrypted = false;
            String strBackUpSourceSDFPath = String.Empty;

            bool bIsBkpOptions = false;
            bool bIsRstrOptions = false;

            // args is non-empty here, so the length is zero or more.
            String[] cmd_args = new String[(args.Length - 1)];
            for (int i = 1; i < args.Length; i++)
            {
                cmd_args[i - 1] = args[i];
            }

            // Switches match without regard to case, and switch matching comes before value
            // handling. The first non-switch token after /B becomes the source SDF path, so "/B /V
            // C:\a.sdf" still captures C:\a.sdf. A non-switch token after /R is consumed and
            // ignored, and any other stray token aborts the run.
            foreach (String strOption in cmd_args)
            {
                if (String.Compare(strOption, "/B", true) == 0)
                {
                    bIsBkpOptions = true;
                    bIsBackup = true;
                }
                else if (string.Compare(strOption, "/R", true) == 0)
                {
                    bIsRstrOptions = true;
                    bIsRestore = true;
                }
                else if (String.Compare(strOption, "/V", true) == 0)
                {
                    bIsVerbose = true;
                }
                else if (String.Compare(strOption, "/L", true) == 0)
                {
                    bIsNoLog = false;
                }
                else if (String.Compare(strOption, "/E", true) == 0)
                {
                    bIsEncrypted = true;
                }
                else if (bIsBkpOptions)
                {
                    bIsBkpOptions = false;
                    strBackUpSourceSDFPath = strOption;
                }
                else if (bIsRstrOptions)
                {
                    bIsRstrOptions = false;
                }
                else
                {
                    Console.WriteLine("Wrong parameter specified...");
                    EFSBkpRstr.PrintSyntax();
                    return;
                }
            }

            // Only a backup ensures the parent folder exists. A failure here is printed, but the
            // run continues.
            if (bIsBackup)
            {
                try
                {
                    if (!Directory.Exists(strDir))
                    {
                        Directory.CreateDirectory(strDir);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Could not create directory '" + strDir + "'. " + ex.Message);
                }
            }

            // The log path is the executable path with its extension changed, so "pelvoTra.exe"
            // gives "pelvoTra.log". EnableLog then decides whether anything is written.
            objlog = new EFSBkpRstrLog(Path.ChangeExtension(strAssemblyFullPath, "log"));
            objlog.EnableLog = !bIsNoLog;

            // Between one and four arguments may follow the path. For example, "path /B src /V /L
            // /E" has six arguments in total, so it falls through to the syntax output.
            if (args.Length >= 2 && args.Length <= 5 && (bIsBackup | bIsRestore))
            {
                // /B and /R are mutually exclusive.
                if (bIsBackup && bIsRestore)
                {
                    //Invalid operation
                    EFSBkpRstr.PrintSyntax();
                    return;
                }

                String strOperation = (bIsBackup) ? "/B" : "/R";
                Console.WriteLine(String.Format("\r\nCommand started with params {0}, {1}", args[0], strOperation));

                DateTime dtstartTime = DateTime.Now;
                // The parts are printed without zero padding, so 09:05:03.042 shows as "9:5:3:42".
                Console.WriteLine("Command starts at " + dtstartTime.Hour.ToString() + ":" + dtstartTime.Minute.ToString() + ":" + dtstartTime.Second.ToString() + ":" + dtstartTime.Millisecond.ToString());
                objlog.WriteLog("Command starts at " + dtstartTime.Hour.ToString() + ":" + dtstartTime.Minute.ToString() + ":" + dtstartTime.Second.ToString() + ":" + dtstartTime.Millisecond.ToString());

                EFSBkpRstr objEFSBkpRstr = new EFSBkpRstr(objlog);
                objEFSBkpRstr.IsBackup = bIsBackup;
                objEFSBkpRstr.IsRestore = bIsRestore;
                objEFSBkpRstr.IsVerbose = bIsVerbose;
                objEFSBkpRstr.IsNoLog = bIsNoLog;

                objEFSBkpRstr.BackupPath = strPath;
                objEFSBkpRstr.IsEncrypted = bIsEncrypted;
                objEFSBkpRstr.BackUpSourceSDFPath = strBackUpSourceSDFPath;

                objEFSBkpRstr.Process();

                DateTime dtEndTime = DateTime.Now;
                Console.WriteLine("Command ends at " + dtEndTime.Hour.ToString() + ":" + dtEndTime.Minute.ToString() + ":" + dtEndTime.Second.ToString() + ":" + dtEndTime.Millisecond.ToString());
                objlog.WriteLog("Command ends at " + dtEndTime.Hour.ToString() + ":" + dtEndTime.Minute.ToString() + ":" + dtEndTime.Second.ToString() + ":" + dtEndTime.Millisecond.ToString());


                // IsSuccess is read only after Process returns, and it decides which message is
                // printed.
                if (objEFSBkpRstr.IsSuccess)
                    Console.WriteLine("Operation completed succesfully");
                else
                    Console.WriteLine("Operation failed");
            }
            else
            {
                //Invalid operation
                EFSBkpRstr.PrintSyntax();
                return;
            }
        }
    }
}

/*
 * Writes a text file of key=value lines that describes a bulk email filing, then separately
 * launches an external EmailFiler.exe and waits for it. Build gets a directory-plus-prefix path
 * from GetSaveDir, appends a timestamp and ".txt", and writes the two Y/N flags, the object IDs of
 * the template document and destination folder looked up through the DMS database, the store and
 * server, and one line per message ID. Execute takes only the install path and shares no state
 * with Build, so calling Build first is up to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Diagnostics;

namespace weldaVo.Worksite.Common.EmailAssist
{
    class BulkFiling
    {
        internal void Build(DMS dms, bool IsFolderMove, int DocNumber, int DocVersion, int FolderID, string StoreID, string Server, string databaseName, bool Move, List<string> MessageID)
        {
            try
            {
                //  Build "TMPBulkFiling**.txt" in the local application data FileToWS directory.
                string SaveDir = GetSaveDir();
                // Each part except milliseconds is zero-padded to two digits, e.g. month 3 gives
                // "03" and minute 45 stays "45", while millisecond 7 stays "7"; every part reads
                // DateTime.Now separately.
                string DateTimeText = DateTime.Now.Year.ToString() + "-" +
                        ((DateTime.Now.Month.ToString().Length == 1) ? "0" + DateTime.Now.Month.ToString() : DateTime.Now.Month.ToString()) + "-" +
                        ((DateTime.Now.Day.ToString().Length == 1) ? "0" + DateTime.Now.Day.ToString() : DateTime.Now.Day.ToString()) + " " +
                        ((DateTime.Now.Hour.ToString().Length == 1) ? "0" + DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString()) + "." +
                        ((DateTime.Now.Minute.ToString().Length == 1) ? "0" + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString()) + "." +
                        ((DateTime.Now.Second.ToString().Length == 1) ? "0" + DateTime.Now.Second.ToString() : DateTime.Now.Second.ToString()) + "." +
                        DateTime.Now.Millisecond.ToString();
                SaveDir += DateTimeText;
                // The append flag means a second call that produces the same timestamp adds its
                // lines to the existing file instead of replacing it.
                using (StreamWriter sw = new StreamWriter(SaveDir + ".txt", true))
                {
                    //  Write out the IsFolderMove " Process TOP tag first".
                    if (IsFolderMove)
                    {
                        sw.WriteLine("IsFolderMove=Y");
                    }
                    else
                    {
                        sw.WriteLine("IsFolderMove=N");
                    }

                    //  Write out the common data (relevant to all emails in bulk move).
                    IManDatabase imanDatabase = dms.GetDatabase(databaseName);
                    // The file records ObjectID strings resolved from the database, not the raw
                    // document number, version or folder ID passed in.
                    IManDocument imanDocument = imanDatabase.GetDocument(DocNumber, DocVersion);
                    sw.WriteLine("DocTemplate=" + imanDocument.ObjectID);

                    IManFolder imanFolder = imanDatabase.GetFolder(FolderID);
                    sw.WriteLine("Destination=" + imanFolder.ObjectID);

                    sw.WriteLine("StoreID=" + StoreID);
                    sw.WriteLine("Server=" + Server);

                    //  Put the Move flag out before the MessageID.
                    if (Move)
                    {
                        sw.WriteLine("Move=Y");
                    }
                    else
                    {
                        sw.WriteLine("Move=N");
                    }

                    // Each entry becomes its own MessageID line after all the shared lines; an
                    // empty list writes no MessageID lines.
                    foreach (String s in MessageID)
                    {
                        sw.WriteLine("MessageID=" + s);
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        private string GetSaveDir()
        {
            try
            {
                // Get Saved file directory path. This is hard coded to avoid checks if path pointed 
                // by registry exists and unnecessary dependency.
                string SaveDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                                "\\Jaldenex\\FileSite\\FileToWS";

                DirectoryInfo di = new DirectoryInfo(SaveDir);
                if (!di.Exists)
                {
                    // Creates the directory only when it is missing, so later calls reuse it.
                    di.Create();
                }
                // The returned value is a file-name prefix inside the directory, not a directory
                // itself; Build appends the timestamp and ".txt" to it.
                SaveDir += "\\TMPBulkFiling";

                return SaveDir;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        internal void Execute(string worksiteInstallPath)
        {
            try
            {
                Process p = new Process();
                // The executable path is built by appending "\iOutlook\EmailFiler.exe" to the
                // given install path.
                p.StartInfo = new ProcessStartInfo(worksiteInstallPath + "\\iOutlook\\EmailFiler.exe");
                p.Start();
                // Blocks the calling thread until the launched process ends.
                p.WaitForExit();
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

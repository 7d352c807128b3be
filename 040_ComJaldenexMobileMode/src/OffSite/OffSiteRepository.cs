/*
 * Manages the life cycle of the local repository on disk. init creates the folder tree and writes
 * a default log4net configuration if none exists. startlogging then loads that configuration, so
 * init must run first in the process. maydelete reports whether removal would lose conflicts or
 * modified documents. delete shuts logging down, detaches the databases and removes the folders.
 * Named system mutexes serialize init and startlogging across threads and processes. The static
 * flags let each process do the work only once, until delete clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using NotNullAttribute   = JetBrains.Annotations.NotNullAttribute;

using log4net;
using log4net.Config;

using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Registry_Settings;

namespace Com.Jaldenex.MobileMode.OffSite
{
    public static class OffSiteRepository
    {
        /// <summary>
        /// These names are shared machine-wide by the Mutex constructor, so every process that uses
        /// the same string waits on the same lock.
        /// </summary>
        public static readonly string RepositoryMutex = "D77D6794-0136-4575-8942-037DC242DC22";
        public static readonly string LogMutex        = "CA58D262-9B46-4dbf-A3B4-89C42C132D33";

        /// <summary>
        /// This stays empty until init has set it; startlogging reads it.
        /// </summary>
        private static string ms_strLog4netConfigPath      = "";
        private static bool   ms_bHasLoggingBeenInitialized;
        private static bool   ms_bHasRepositoryBeenInitialized;

        public static bool delete()
        {
            // Shuts log4net down first so that the log file in the temp folder is closed before
            // the directory is removed; collecting and waiting for finalizers lets unreferenced
            // objects release their handles too.
            LogManager.Shutdown();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            deleteAndDetachAllDatabases();
            DBManager.DeleteDirectoryIfExists(OffSiteDirectories.Repository);
            // Clearing both flags lets a later init and startlogging rebuild the folders and
            // reconfigure logging.
            ms_bHasRepositoryBeenInitialized = false;
            ms_bHasLoggingBeenInitialized    = false;
            return true;
        }

        public static IEnumerable<string> RepositoryDatabases()
        {
            // The results come from a lazy iterator: a missing repository yields an empty
            // sequence, and "OffSiteMain.mdf" yields "OffSiteMain" by cutting the four-character
            // ".mdf" suffix.
            if (Directory.Exists(OffSiteDirectories.Repository))
            {
                foreach (var di in new DirectoryInfo(OffSiteDirectories.Repository).GetFiles("*.mdf"))
                {
                    yield return di.Name.Substring(0, di.Name.Length - 4);
                }
            }
        }

        public static IEnumerable<string> RepositoryImanDatabases()
        {
            // Every repository database except the main one.
            return RepositoryDatabases().Where(x => x != "OffSiteMain");
        }

        public static void deleteAndDetachAllDatabases()
        {
            // Only detaches each database; the files themselves go when delete removes the
            // repository directory.
            foreach (var s in RepositoryDatabases())
            {
                DBManager.detachDatabase(s);
            }
        }

        public static bool maydelete()
        {
            // With no repository folder or no main database there is nothing to lose, so deletion
            // is allowed.
            if (!Directory.Exists(OffSiteDirectories.Repository))
            {
                return true;
            }
            if (!DBManager.doesOffSiteMainDatabaseExist())
            {
                return true;
            }
            // Any recorded conflict blocks deletion.
            if (DBManager.GetMainDatum(false, db => db.Conflicts.Any()))
            {
                return false;
            }
            foreach (var s in OffSiteMainDbUtils.getAllDatabaseNames())
            {
                // Databases listed in the main database but not present on disk are skipped; the
                // first present one with modified documents blocks deletion.
                if (DBManager.doesImanDatabaseExist(s) && ImanDbUtils.areAnyDocumentsModified(s))
                {
                    return false;
                }
            }
            return true;
        }

        public static void init()
        {
            Mutex repositorymutex = null;
            try
            {
                // With initiallyOwned set to false, WaitOne blocks until no other thread or
                // process holds the repository lock.
                repositorymutex = new Mutex(false, RepositoryMutex);
                repositorymutex.WaitOne();
                if (!ms_bHasRepositoryBeenInitialized)
                {
                    bool isnewrepository = false;
                    // A non-null result from CreateDirectoryIfNotExists marks the repository as
                    // new, which forces a fresh validation file below.
                    if (DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.Repository) != null)
                    {
                        isnewrepository = true;
                    }
                    if (DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.FileServer) != null)
                    {
                        isnewrepository = true;
                    }
                    DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.Temp);
                    DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.SyncIn);
                    DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.SyncOut);
                    DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.Trans);
                    DBManager.CreateDirectoryIfNotExists(OffSiteDirectories.Xml);
                    // The validation file is written for a new repository, or when it is missing
                    // and content encryption is off.
                    if (isnewrepository || (!LocalStorageValidation.Exists() && !OffSiteRegistry.getEncryptContentEnabled()))
                    {
                        LocalStorageValidation.CreateConfigurationFile();
                    }
                    // Set only inside the first-time block, so startlogging depends on a
                    // successful init in the same process.
                    ms_strLog4netConfigPath = OffSiteDirectories.Xml + @"\log4net.xml";
                    // An existing configuration is never overwritten, so any edits made to it
                    // survive restarts.
                    if (!File.Exists(ms_strLog4netConfigPath))
                    {
                        // Aggregate serves as a write loop: the seed is the new StreamWriter, each
                        // entry is written with a trailing newline, and the result selector closes
                        // the writer. Backslashes in the temp path are doubled inside the file
                        // value, so C:\repo\temp becomes C:\\repo\\temp\\Offsitelog.txt. The
                        // CHANGE level repeats the 50000 used by Log4NetUtils, so those messages
                        // pass the INFO root filter. The log rolls at 1024KB and keeps up to 25
                        // backups, and MinimalLock opens the file only for each write.
                        new[]
                        {
                            @"<log4net>",
                            @"	<level>",
                            @"		<name value=""CHANGE"" />",
                            @"		<value value=""50000"" />",
                            @"	</level>",
                            @"	<appender name=""OFFSITEDOTNETLOG"" type=""log4net.Appender.RollingFileAppender"">",
                            @"		<file value=""" + OffSiteDirectories.Temp.Replace(@"\", @"\\") + @"\\Offsitelog.txt"" />",
                            @"		<appendToFile value=""true"" />",
                            @"		<rollingStyle value=""Size"" />",
                            @"		<maxSizeRollBackups value=""25"" />",
                            @"		<maximumFileSize value=""1024KB"" />",
                            @"       <encoding value= ""unicodeFFFE"" />",
                            @"		<lockingModel type=""log4net.Appender.FileAppender+MinimalLock"" />",
                            @"		<staticLogFileName value=""true"" />",
                            @"		<layout type=""log4net.Layout.PatternLayout"">",
                            @"			<conversionPattern value=""%date %property{log4net:HostName}[%thread] %level - %message%newline"" />",
                            @"		</layout>",
                            @"	</appender>",
                            System.Environment.NewLine,
                            @"	<root>",
                            @"		<level value=""INFO"" />",
                            @"		<appender-ref ref=""OFFSITEDOTNETLOG"" />",
                            @"	</root>" + System.Environment.NewLine,
                            @"</log4net>",
                        }.Aggregate(File.CreateText(ms_strLog4netConfigPath),
                                    (sw, s) =>
                                        {
                                            sw.Write(s + System.Environment.NewLine);
                                            return sw;
                                        },
                                    sw =>
                                        {
                                            // Closing in the result selector flushes the content
                                            // to disk before log4net reads it.
                                            sw.Close();
                                            return sw;
                                        });
                    }
                    // Set only after every step succeeds, so an exception leaves the flag false
                    // and the next call retries; the finally block still releases the mutex.
                    ms_bHasRepositoryBeenInitialized = true;
                }
            }
            finally
            {
                if (repositorymutex != null)
                {
                    repositorymutex.ReleaseMutex();
                    repositorymutex = null;
                }
            }
        }

        public static void startlogging()
        {
            Mutex logmutex = null;
            try
            {
                logmutex = new Mutex(false, LogMutex);
                logmutex.WaitOne();
                if (!ms_bHasLoggingBeenInitialized)
                {
                    // ConfigureAndWatch reloads the configuration whenever the file changes; with
                    // the empty default path, FileInfo throws, which is why init must come first.
                    XmlConfigurator.ConfigureAndWatch(new FileInfo(ms_strLog4netConfigPath));
                    ms_bHasLoggingBeenInitialized = true;
                }
            }
            finally
            {
                if (logmutex != null)
                {
                    logmutex.ReleaseMutex();
                    logmutex = null;
                }
            }
        }

        internal static bool isSufficientDiskSpaceAvailable()
        {
            DriveInfo drive = null;
            try
            {
                // DriveInfo takes the drive from the path's root; a path with no drive letter,
                // such as a network share, throws ArgumentException.
                drive = new DriveInfo(OffSiteDirectories.Repository);
            }
            catch (ArgumentException)
            {
                // If our folder doesn't exist (for some very strange reason), assume we are
                // on a network path and the problem lies in DriveInfo.
                return true;
            }
            // Converts megabytes to bytes, so 500 gives 524,288,000, and the free space must be
            // strictly greater than that.
            long freebytesrequired = OffSiteRegistry.getFreeMegsRequired()*1024*1024;
            return drive.AvailableFreeSpace > freebytesrequired;
        }
    }
}

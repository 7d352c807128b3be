using System;
using System.IO;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;

namespace Offsite.Tests
{
    /// <summary>
    /// An offline repository in a fresh temp folder holding the DMS stand-in's server (127.0.0.1) with its database
    /// ACTIVE, synced for the user running the tests, and the online stand-in (one for the whole run) in its own temp folder.
    /// </summary>
    internal static class OfflineStore
    {
        internal const string Server = "127.0.0.1";
        internal const string DbName = "ACTIVE";
        private static readonly object ms_locker = new object();
        private static bool ms_ready;
        private static string ms_onlineDir;

        internal static void Use()
        {
            lock (ms_locker)
            {
                // One online stand-in for the one offline repository, so the numbers documents get online stay unique offline.
                if (ms_onlineDir == null)
                    ms_onlineDir = Path.Combine(Path.GetTempPath(), "Offsite.Tests-" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", ms_onlineDir);
                if (ms_ready)
                    return;
                string dir = Path.Combine(Path.GetTempPath(), "offsite-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Jaldenex\WorkSite\OffSite", "RepositoryLocation", dir);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Jaldenex\WorkSite\OffSite", "DatabaseConnectionType", (int)DBConnectionType.Compact);
                OffSiteRepository.init();
                string user = Environment.UserName;
                string guid;
                new Com.Jaldenex.WorkSite.DmsCOM.DmsClass { Server = Server }.SelectDatabaseGuid(DbName, out guid);
                Assert.True(DBManager.RunMainTrans(db =>
                {
                    db.Sessions.InsertOnSubmit(new Sessions { SessionID = 801, SessionName = Server });
                    db.ServerDatabaseMap.InsertOnSubmit(new ServerDatabaseMap { SessionDatabaseMapID = 802, SessionID = 801, DatabaseName = DbName });
                    db.Databases.InsertOnSubmit(new Databases { DatabaseName = DbName, PrimaryDatabaseName = DbName, GUID = guid });
                    db.PrimaryDatabases.InsertOnSubmit(new PrimaryDatabases { PrimaryDatabaseName = DbName, UserName = user, WasSyncCompleted = "Y", IsFullSyncNeeded = "N" });
                    return true;
                }));
                ms_ready = true;
            }
        }

        /// <summary>An offline copy (version 1) with its content in the store's file server folder, edited offline.</summary>
        internal static void AddOfflineDocument(int number, string name, string content)
        {
            DateTime when = DateTime.Now.AddHours(-1);
            string user = Environment.UserName;
            Assert.True(DBManager.RunTrans(DbName, db =>
            {
                db.DORVIZO_DOCMASTER.InsertOnSubmit(new DORVIZO_DOCMASTER
                {
                    DOCNUM = number, VERSION = 1, DOCNAME = name, AUTHOR = user, OPERATOR = user, LASTUSER = user, T_ALIAS = "ANSI", C_ALIAS = "DOC",
                    ENTRYWHEN = when, EDITWHEN = when, EDITPROFILEWHEN = when, CHECKEDOUT = "N", INUSEBY = null,
                    MODIFIED_OFFLINE = "Y", FILETRANSFERSTATE = 0, DEFAULT_SECURITY = "P", APP_EXTENSION = "TXT",
                    TYPE = "D", IS_EXTERNAL = "N", HAS_ATTACHMENT = "N", EXTRNL_AS_NRML = "N", IGNORE_DURING_SYNC = "N"
                });
                return true;
            }));
            string dir = OffSiteDirectories.subDB(OffSiteDirectories.FileServer, DbName);
            Directory.CreateDirectory(dir);
            File.WriteAllText(OffSiteDirectories.subFilePath(dir, number, 1), content);
        }

        /// <summary>A document filed online (in the stand-in) with the given content.</summary>
        internal static IManDocument CreateOnlineDocument(IManDMS dms, string description, string content)
        {
            IManSession session = dms.Sessions.Count > 0 ? dms.Sessions.ItemByIndex(1) : dms.Sessions.Add(Server);
            if (!session.Connected)
                session.TrustedLogin();
            IManDatabase db = session.Databases.ItemByName(DbName);
            IManDocument doc = db.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            doc.SetAttributeByID(imProfileAttributeID.imProfileAuthor, session.UserID);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, content);
            object errors = null;
            IManDocument filed = doc.CheckInEx(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imcheckin_None, imHistEvent.imhistOther, "test", "", Environment.MachineName, ref errors);
            File.Delete(file);
            Assert.NotNull(filed);
            return filed;
        }
    }
}

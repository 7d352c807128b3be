using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.weldaVo;
using MobileMode.Tests.OffSite;
using Xunit;
using OfflineDMS = Com.Jaldenex.MobileMode.DMS;

namespace MobileMode.Tests
{
    /// <summary>
    /// The offline DMS as its callers use it (new DMS() / Activator, then the IMan interfaces) over a local
    /// repository holding one synced server "OFFLINESRV" with database "OFFDB" for user "OFFUSER".
    /// </summary>
    [Collection("offsite repository")]
    public class OfflineDmsTests
    {
        const string Server = "OFFLINESRV";
        const string DbName = "OFFDB";
        const string User = "OFFUSER";

        static readonly object s_locker = new object();
        static bool s_seeded;

        /// <summary>Writes the synced server, its database and a few documents and folders into the local store.</summary>
        static void Seed()
        {
            lock (s_locker)
            {
                if (s_seeded) return;
                TestRepository.Use();
                DateTime when = new DateTime(2024, 5, 6, 7, 8, 9);
                Assert.True(DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("DELETE FROM Sessions WHERE SessionID = 701");
                    db.ExecuteCommand("DELETE FROM ServerDatabaseMap WHERE SessionDatabaseMapID = 702");
                    db.ExecuteCommand("DELETE FROM Databases WHERE DatabaseName = {0}", DbName);
                    db.ExecuteCommand("DELETE FROM PrimaryDatabases WHERE PrimaryDatabaseName = {0}", DbName);
                    db.ExecuteCommand("DELETE FROM SessionAdditionalProperties WHERE SessionID = 701");
                    db.Sessions.InsertOnSubmit(new Sessions { SessionID = 701, SessionName = Server });
                    db.ServerDatabaseMap.InsertOnSubmit(new ServerDatabaseMap { SessionDatabaseMapID = 702, SessionID = 701, DatabaseName = DbName });
                    db.Databases.InsertOnSubmit(new Databases { DatabaseName = DbName, PrimaryDatabaseName = DbName, GUID = "{0F0F}" });
                    db.PrimaryDatabases.InsertOnSubmit(new PrimaryDatabases { PrimaryDatabaseName = DbName, UserName = User, WasSyncCompleted = "Y", IsFullSyncNeeded = "N" });
                    return true;
                }));
                // The server's settings, kept as a sync keeps them: asked of the DMS server (stand-in).
                var server = new Com.Jaldenex.WorkSite.DmsCOM.DmsClass { Server = Server };
                server.TrustedLogonNoTimeZone(null, false, 1033, null);
                var settings = new Com.Jaldenex.MobileMode.AdditionalPropertiesSettings();
                settings.LoadFromOnline(new Connection { Dms = server });
                settings.SaveToOffline_Session(Server);
                Assert.True(DBManager.RunTrans(DbName, db =>
                {
                    foreach (string table in new[] { "DORVIZO_DOCMASTER", "DORVIZO_CHECKOUT", "DORVIZO_QUICK_RETRIEVE", "DORVIZO_PROJECTS", "DORVIZO_PROJECT_ITEMS" })
                        db.ExecuteCommand("DELETE FROM " + table);
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(Doc(1, "Lease agreement", "N", null, "N", when));
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(Doc(2, "Board minutes", "Y", User, "N", when));
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(Doc(3, "Draft letter", "N", null, "Y", when));
                    db.DORVIZO_CHECKOUT.InsertOnSubmit(new DORVIZO_CHECKOUT { DOCNUM = 2, VERSION = 1, CHECKOUTWHEN = when, CHECKOUT_DIR = @"C:\work\minutes.doc", COMMENTS = "", LOCATION = "", APPNAME = "", PORTABLE = "N", MODIFIED_OFFLINE = "N", IGNORE_DURING_SYNC = "N" });
                    db.DORVIZO_QUICK_RETRIEVE.InsertOnSubmit(new DORVIZO_QUICK_RETRIEVE { DOCNUM = 1, VERSION = 1, USERID = User, ENTRYTIME = when, TYPE = 0, ITEM_ID = 1, MODIFIED_OFFLINE = "N" });
                    db.DORVIZO_PROJECTS.InsertOnSubmit(new DORVIZO_PROJECTS { PRJ_ID = 10, PRJ_PID = 0, TYPE = 0, SUBTYPE = "", PRJ_NAME = "Leases", PRJ_OWNER = User, PRJ_DESCRIPT = "", IS_HIDDEN = "N", INHERITS_SECURITY = "N", EDITWHEN = when, DEFAULT_SECURITY = "P", MODIFIED_OFFLINE = "N", IGNORE_DURING_SYNC = "N", SELECTION_STATE = "N" });
                    db.DORVIZO_PROJECTS.InsertOnSubmit(new DORVIZO_PROJECTS { PRJ_ID = 12, PRJ_PID = 10, TYPE = 0, SUBTYPE = "", PRJ_NAME = "Expired", PRJ_OWNER = User, PRJ_DESCRIPT = "", IS_HIDDEN = "N", INHERITS_SECURITY = "N", EDITWHEN = when, DEFAULT_SECURITY = "P", MODIFIED_OFFLINE = "N", IGNORE_DURING_SYNC = "N", SELECTION_STATE = "N" });
                    db.DORVIZO_PROJECT_ITEMS.InsertOnSubmit(new DORVIZO_PROJECT_ITEMS { SID = 11, PRJ_ID = 10, ITEM_ID = 1, VERSION = 1, INSERT_TS = when, ITEMTYPE = "D", MODIFIED_OFFLINE = "N", IGNORE_DURING_SYNC = "N", DELETED_OFFLINE = "N" });
                    return true;
                }));
                s_seeded = true;
            }
        }

        static DORVIZO_DOCMASTER Doc(int number, string name, string checkedOut, string inUseBy, string modified, DateTime when)
        {
            return new DORVIZO_DOCMASTER
            {
                DOCNUM = number, VERSION = 1, DOCNAME = name, AUTHOR = User, OPERATOR = User, T_ALIAS = "WORD", C_ALIAS = "DOC",
                ENTRYWHEN = when, EDITWHEN = when, EDITPROFILEWHEN = when, CHECKEDOUT = checkedOut, INUSEBY = inUseBy,
                MODIFIED_OFFLINE = modified, FILETRANSFERSTATE = 0, DEFAULT_SECURITY = "P", APP_EXTENSION = "DOC",
                TYPE = "D", IS_EXTERNAL = "N", HAS_ATTACHMENT = "N", EXTRNL_AS_NRML = "N", IGNORE_DURING_SYNC = "N"
            };
        }

        /// <summary>Created as EmailFiler and the Outlook add-in create it: from MobileMode.dll by class name.</summary>
        static IManDMS CreateDms()
        {
            var handle = Activator.CreateInstanceFrom(typeof(OfflineDMS).Assembly.Location, "Com.Jaldenex.MobileMode.DMS");
            return (IManDMS)handle.Unwrap();
        }

        static IManSession Session(IManDMS dms)
        {
            return dms.Sessions.ItemByName(Server);
        }

        [Fact]
        public void InitializingTheOfflineDmsOpensTheRepositoryAndFindsTheSyncedServer()
        {
            Seed();
            var dms = new OfflineDMS();
            ((Com.Jaldenex.MobileMode.Interfaces.IOSDMS)dms).VerifyInitialized();

            Assert.True(dms.IsOffSiteConfigured());
            Assert.True(((Com.Jaldenex.MobileMode.Interfaces.IOSDMS)dms).PreviouslySynced);
            Assert.Contains(Server, ((IManDMS)dms).Sessions.Cast<IManSession>().Select(x => x.ServerName));
        }

        [Fact]
        public void LoggingInGivesAConnectedSessionForTheSyncedUser()
        {
            Seed();
            IManSession session = Session(CreateDms());

            Assert.True(session.Connected);
            Assert.Equal(Server, session.ServerName);
            Assert.Equal(User, session.UserID);
        }

        [Fact]
        public void TheSessionListsTheSyncedDatabases()
        {
            Seed();
            IManSession session = Session(CreateDms());

            Assert.Equal(new[] { DbName }, session.Databases.Cast<IManDatabase>().Select(d => d.Name).ToArray());
            Assert.Equal(DbName, session.PreferredDatabase.Name);
        }

        [Fact]
        public void ADocumentAndAFolderWithItsContentsComeFromTheLocalDatabase()
        {
            Seed();
            IManDatabase db = Session(CreateDms()).Databases.ItemByName(DbName);

            IManDocument doc = db.GetDocument(1, 1);
            Assert.Equal("Lease agreement", doc.Name);
            Assert.Equal(User, doc.Author.Name);

            IManFolder folder = db.GetFolder(10);
            Assert.Equal("Leases", folder.Name);
            Assert.Equal(new[] { 1 }, folder.Contents.Cast<IManDocument>().Select(d => d.Number).ToArray());
            Assert.Equal(new[] { "Expired" }, folder.SubFolders.Cast<IManFolder>().Select(f => f.Name).ToArray());
        }

        [Fact]
        public void AProfileSearchFindsTheDocumentsThatMatch()
        {
            Seed();
            IManDMS dms = CreateDms();
            IManSession session = Session(dms);
            IManProfileSearchParameters parameters = dms.CreateProfileSearchParameters();
            parameters.Add(imProfileAttributeID.imProfileDescription, "Board*");

            IManContents found = session.Databases.ItemByName(DbName).SearchDocuments(parameters, false);

            Assert.Equal(new[] { 2 }, found.Cast<IManDocument>().Select(d => d.Number).ToArray());
        }

        [Fact]
        public void AWorkspaceSearchOnTheDocumentTypeFindsThePagesOfThatType()
        {
            Seed();
            Assert.True(DBManager.RunTrans(DbName, db =>
            {
                db.ExecuteCommand("DELETE FROM DORVIZO_DOCMASTER WHERE DOCNUM = 20");
                db.ExecuteCommand("DELETE FROM DORVIZO_PROJECTS WHERE PRJ_ID = 20");
                DORVIZO_DOCMASTER page = Doc(20, "Smith matter", "N", null, "N", DateTime.Now);
                page.TYPE = "P";
                db.DORVIZO_DOCMASTER.InsertOnSubmit(page);
                db.DORVIZO_PROJECTS.InsertOnSubmit(new DORVIZO_PROJECTS { PRJ_ID = 20, PRJ_PID = 0, DOCNUM = 20, TYPE = 1, SUBTYPE = "work", PRJ_NAME = "Smith matter", PRJ_OWNER = User, PRJ_DESCRIPT = "", IS_HIDDEN = "N", INHERITS_SECURITY = "N", EDITWHEN = DateTime.Now, DEFAULT_SECURITY = "P", MODIFIED_OFFLINE = "N", IGNORE_DURING_SYNC = "N", SELECTION_STATE = "N" });
                return true;
            }));
            IManDMS dms = CreateDms();
            IManProfileSearchParameters parameters = dms.CreateProfileSearchParameters();
            parameters.Add((imProfileAttributeID)AttributeID.cDocType, "WORD");
            var dbs = new Com.Jaldenex.MobileMode.Strings();
            dbs.Add(DbName);

            IManFolders found = Session(dms).SearchWorkspaces(dbs, parameters, null);

            Assert.Equal(new[] { "Smith matter" }, found.Cast<IManFolder>().Select(f => f.Name).ToArray());
        }

        [Fact]
        public void ADocumentTypeSearchByStartFindsOnlyTheTypesThatBeginWithTheText()
        {
            Seed();
            Assert.True(DBManager.RunTrans(DbName, db =>
            {
                db.ExecuteCommand("DELETE FROM DORVIZO_DOCTYPES WHERE T_ALIAS IN ('WORD', 'MSWORD')");
                db.DORVIZO_DOCTYPES.InsertOnSubmit(new DORVIZO_DOCTYPES { T_ALIAS = "WORD", INDEXABLE = "Y" });
                db.DORVIZO_DOCTYPES.InsertOnSubmit(new DORVIZO_DOCTYPES { T_ALIAS = "MSWORD", INDEXABLE = "Y" });
                return true;
            }));
            IManDatabase database = Session(CreateDms()).Databases.ItemByName(DbName);

            IManDocumentTypes found = database.SearchDocumentTypes("wor", imSearchAttributeType.imStartsWith, true);

            Assert.Equal(new[] { "WORD" }, found.Cast<IManDocumentType>().Select(t => t.Name).ToArray());
        }

        [Fact]
        public void TheCheckedOutListHoldsTheDocumentsCheckedOutToTheUser()
        {
            Seed();
            IManContents list = Session(CreateDms()).WorkArea.CheckedOutList;

            Assert.Equal(new[] { 2 }, list.Cast<IManDocument>().Select(d => d.Number).ToArray());
        }

        [Fact]
        public void TheWorklistHoldsTheUsersRecentDocuments()
        {
            Seed();
            IManContents list = Session(CreateDms()).WorkArea.Worklist;

            Assert.Equal(new[] { 1 }, list.Cast<IManDocument>().Select(d => d.Number).ToArray());
        }

        /// <summary>Removing a worklist entry by its index takes it out of the local database as well.</summary>
        [Fact]
        public void RemovingAWorklistEntryByIndexTakesItOutOfTheLocalDatabase()
        {
            Seed();
            Assert.True(DBManager.RunTrans(DbName, db =>
            {
                db.ExecuteCommand("DELETE FROM DORVIZO_QUICK_RETRIEVE WHERE DOCNUM = 3");
                db.DORVIZO_QUICK_RETRIEVE.InsertOnSubmit(new DORVIZO_QUICK_RETRIEVE { DOCNUM = 3, VERSION = 1, USERID = User, ENTRYTIME = DateTime.Now, TYPE = 0, ITEM_ID = 3, MODIFIED_OFFLINE = "N" });
                return true;
            }));
            var list = (Com.Jaldenex.MobileMode.WorkAreaWorklistContents)Session(CreateDms()).WorkArea.Worklist;

            list.RemoveByIndex(list.Cast<IManDocument>().Select(d => d.Number).ToList().IndexOf(3) + 1);

            Assert.Equal(new[] { 1 }, Session(CreateDms()).WorkArea.Worklist.Cast<IManDocument>().Select(d => d.Number).ToArray());
        }

        /// <summary>An offline check-in stores the file as the document's content and ends after telling the client's windows (user32).</summary>
        [Fact]
        public void AnOfflineCheckInStoresTheFileAsTheDocumentsContent()
        {
            Seed();
            IManDocument doc = Session(CreateDms()).Databases.ItemByName(DbName).GetDocument(3, 1);
            // The file transaction takes a Windows path (a backslash before the file name); MONO_IOMAP maps it.
            string file = TestRepository.Use() + @"\letter.doc";
            File.WriteAllText(file, "signed letter");
            object errors = null;

            doc.CheckIn(file, imCheckinDisposition.imCheckinReplaceOnly, imCheckinOptions.imcheckin_None, ref errors);

            Assert.Equal("signed letter", File.ReadAllText(FileTransfer.contentPath(DbName, 3, 1)));
        }

        [Fact]
        public void TheModifiedDocumentsAreThoseEditedOffline()
        {
            Seed();
            var workArea = (Com.Jaldenex.MobileMode.Interfaces.IOSWorkArea)Session(CreateDms()).WorkArea;

            Assert.Equal(new[] { 3 }, workArea.ModifiedDocuments.Cast<IManDocument>().Select(d => d.Number).ToArray());
        }
    
        // --- rules the jobs rest on ---

        /// <summary>Object ids are monikers: the DMS resolves a document's id to that same document.</summary>
        [Fact]
        public void GetObjectByIdResolvesADocumentsIdToTheSameDocument()
        {
            Seed();
            IManDMS dms = CreateDms();
            IManDocument doc = Session(dms).Databases.ItemByName(DbName).GetDocument(3, 1);

            Assert.Same(doc, dms.GetObjectByID(doc.ObjectID));
        }

        /// <summary>A server that was never synced is not a session: the lookup fails with the range error.</summary>
        [Fact]
        public void AnUnsyncedServerNameIsRefused()
        {
            Seed();
            IManDMS dms = CreateDms();

            var e = Assert.Throws<Com.Jaldenex.Exceptions.RangeException>(() => dms.Sessions.ItemByName("NEVERSYNCED"));
            Assert.Equal(Com.Jaldenex.Exceptions.RangeException.RangeErrors.IndexOutOfRange, e.Error);
        }

        /// <summary>Date-range search values: "start - end" in the DMS locale is absolute, "-3:0d" is relative in days.</summary>
        [Fact]
        public void DateRangeTextIsReadAsAbsoluteOrRelative()
        {
            Seed();
            var dms = (OfflineDMS)CreateDms();
            dms.LocaleID = 1033;

            IManDateRange absolute = dms.CreateDateRange();
            absolute.Value = "05/06/2024 - 05/08/2024";
            Assert.Equal(imDateRangeType.kimDateRangeTypeAbsoluteDateRange, absolute.DateRangeType);
            Assert.Equal(new DateTime(2024, 5, 6), absolute.AbsoluteStartDate.Value);
            Assert.Equal(new DateTime(2024, 5, 8), absolute.AbsoluteEndDate.Value);

            IManDateRange relative = dms.CreateDateRange();
            relative.Value = "-3:0d";
            Assert.Equal(imDateRangeType.kimDateRangeTypeRelativeDateRange, relative.DateRangeType);
            Assert.Equal(-3, relative.RelativeStartDate.Value);
            Assert.Equal(0, relative.RelativeEndDate.Value);
            Assert.Equal(imGranularity.kimGranularityDay, relative.RelativeGranularity);
        }

        /// <summary>A database's launch methods as counted before any item is read: one primary, one other.</summary>
        [Fact]
        public void LaunchMethodsAreCountedBeforeAnyItemIsRead()
        {
            Seed();
            Assert.True(DBManager.RunTrans(DbName, db =>
            {
                db.ExecuteCommand("DELETE FROM DORVIZO_APPS");
                db.DORVIZO_APPS.InsertOnSubmit(new DORVIZO_APPS { APPNAME = "WINWORD", T_ALIAS = "WORD", PRIMARYAPP = "Y", DDE = "N", ODMA = "N" });
                db.DORVIZO_APPS.InsertOnSubmit(new DORVIZO_APPS { APPNAME = "WORDPAD", T_ALIAS = "WORD", PRIMARYAPP = "N", DDE = "N", ODMA = "N" });
                return true;
            }));
            var database = (Com.Jaldenex.MobileMode.Database)Session(CreateDms()).Databases.Cast<IManDatabase>().First(d => d.Name == DbName);

            var primary = (Com.Jaldenex.MobileMode.LaunchMethods)database.PrimaryApplications;
            Assert.Equal(1, primary.Count);
            var others = (Com.Jaldenex.MobileMode.LaunchMethods)database.NonPrimaryApplications;
            Assert.False(others.Empty);
        }

        /// <summary>An absolute range reads back in its fixed "MM/dd/yyyy" pattern whatever the current culture's date separator.</summary>
        [Fact]
        public void AnAbsoluteRangeReadsBackInItsFixedPattern()
        {
            Seed();
            var dms = (OfflineDMS)CreateDms();
            dms.LocaleID = 1033;
            IManDateRange absolute = dms.CreateDateRange();
            absolute.Value = "05/06/2024 - 05/08/2024";

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal("05/06/2024 - 05/08/2024", absolute.Value);
                Assert.Equal("05/06/2024 - 05/08/2024", ((Com.Jaldenex.MobileMode.DateRange)absolute).AgnosticValue);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
}
}

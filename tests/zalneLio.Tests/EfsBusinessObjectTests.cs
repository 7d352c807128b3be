using System;
using System.Collections;
using System.Data.SqlServerCe;
using System.IO;
using Microsoft.Win32;
using Xunit;
using zalneLio;

namespace zalneLio.Tests
{
    // One class, so the tests run one after another: each points the application-data folder
    // (where efsBusinessObject keeps its database when the registry names none) at its own
    // temp folder before the object's first database call.
    public class EfsBusinessObjectTests
    {
        private static efsBusinessObject NewObjectOverTempDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zalneLio-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            return new efsBusinessObject();
        }

        private static Hashtable Mail(string folderId, string folderName, string luggage, string conv, string actors)
        {
            return new Hashtable
            {
                { "LuggageTag", luggage }, { "ConversationThread", conv }, { "Actors", actors },
                { "Subject", "Quarterly report" }, { "FolderID", folderId }, { "FolderName", folderName },
                { "Moniker", "!nrtdms:0:!session:S1:!database:DB1:!folder:ordinary," + folderId + ":" },
                { "FolderPath", @"WS\" + folderName }, { "WorkspaceName", "Workspace " + folderId },
                { "Client", "C" + folderId }, { "Matter", "M" + folderId }, { "Database", "DB1" }
            };
        }

        // DbAccess, the older suggestion store, is internal: the cases reach it through reflection.
        private static object NewDbAccessOverTempDatabase()
        {
            NewObjectOverTempDatabase();
            return Activator.CreateInstance(typeof(efsBusinessObject).Assembly.GetType("zalneLio.DbAccess"), true);
        }

        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method).Invoke(target, args);
        }

        private static void FileWithDbAccess(object db, Hashtable mail)
        {
            mail["LocationId"] = Call(db, "InsertIntoLocationsTable", mail, 0);
            Call(db, "InsertIntoEmailMetadataTable", mail);
        }

        // Runs the action with HKCU ...\EMM\Config EmailPrefix set to the given list, then puts back
        // the value that was there, or removes the keys this created.
        private static void WithEmailPrefix(string prefixes, Action action)
        {
            const string configPath = @"Software\Jaldenex\WorkSite\8.0\EMM\Config";
            string[] parts = configPath.Split('\\');
            string created = null;
            for (int i = 1; i <= parts.Length && created == null; i++)
            {
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(string.Join("\\", parts, 0, i)))
                    if (k == null) created = string.Join("\\", parts, 0, i);
            }
            object before;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(configPath))
            {
                before = key.GetValue("EmailPrefix");
                key.SetValue("EmailPrefix", prefixes);
            }
            try
            {
                action();
            }
            finally
            {
                if (created != null)
                    Registry.CurrentUser.DeleteSubKeyTree(created);
                else
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(configPath, true))
                        if (before == null) key.DeleteValue("EmailPrefix", false); else key.SetValue("EmailPrefix", before);
            }
        }

        [Fact]
        public void DbAccessPlainSearchReturnsTheFiledFolder()
        {
            object db = NewDbAccessOverTempDatabase();
            FileWithDbAccess(db, Mail("91", "Invoices", "LT-91", "conv-91", ""));

            var found = (Hashtable[])Call(db, "GetLocationsBasedonEmailMetaDataSearch_1", new Hashtable { { "ConversationThread", "conv-91" } });

            Assert.Equal("Invoices", found[0]["FolderName"]);
        }

        [Fact]
        public void DbAccessSuggestsBySenderWithSeveralParts()
        {
            object db = NewDbAccessOverTempDatabase();
            Hashtable mail = Mail("92", "Orders", "LT-92", "conv-92", "");
            mail["Sender"] = "Sales*North*sales@example.com";
            FileWithDbAccess(db, mail);

            var found = (Hashtable[])Call(db, "GetLocationsBasedonEmailMetaDataSearch_2", new Hashtable { { "Sender", "Sales*North*sales@example.com" } });

            Assert.Equal("Orders", found[0]["FolderName"]);
        }

        [Fact]
        public void DbAccessSavesAKnownLocationAgainWithoutClientOrMatter()
        {
            object db = NewDbAccessOverTempDatabase();
            FileWithDbAccess(db, Mail("93", "Leases", "LT-93", "conv-93", ""));
            Hashtable again = Mail("93", "Leases", "LT-93", "conv-93", "");
            again.Remove("Client");
            again.Remove("Matter");

            Call(db, "InsertIntoLocationsTable", again, 0);

            var last = (Hashtable[])Call(db, "ReadLocFrequencyTable", 0, 10);
            Assert.Equal("2", last[0]["Frequency"]);
        }

        [Fact]
        public void AnOddCountOfSubjectPrefixesStillStripsThePrefix()
        {
            WithEmailPrefix("re:;fw:;fwd:", () =>
            {
                efsBusinessObject bo = NewObjectOverTempDatabase();
                string sdf = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "Jaldenex", "WorkSite", "pelvevioEFSDB.sdf");
                Hashtable mail = Mail("14", "Reports", "LT-14", "conv-14", "m@example.com");
                mail["Subject"] = "Fwd: Quarterly report";
                bo.CacheEmailMetaData(new[] { mail });

                using (var conn = new SqlCeConnection("Data Source=" + sdf))
                {
                    conn.Open();
                    SqlCeCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT Subject FROM CONVERSATIONS";
                    Assert.Equal("quarterly report", cmd.ExecuteScalar());
                }

                // the older store loses the whole metadata row on the same list
                object db = NewDbAccessOverTempDatabase();
                Hashtable old = Mail("15", "Reports", "LT-15", "conv-15", "");
                old["Subject"] = "Fwd: Quarterly report";
                FileWithDbAccess(db, old);
                var found = (Hashtable[])Call(db, "GetLocationsBasedonEmailMetaDataSearch_1", new Hashtable { { "ConversationThread", "conv-15" } });
                Assert.Equal("Reports", found[0]["FolderName"]);
            });
        }

        [Fact]
        public void SearchFindsAConversationAsItWasCached()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("12", "Research", "LT-12", "R&amp;D", "k@example.com") });

            Hashtable[] found = bo.GetHistoricalSuggestions(new Hashtable { { "ConversationThread", "R&amp;D" } });

            Assert.Equal("Research", found[0]["FolderName"]);
        }

        [Fact]
        public void CachingStoresNothingWhenTheDatabaseCannotBeCreated()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            // a folder stands where the database file would be created
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "Jaldenex", "WorkSite", "pelvevioEFSDB.sdf"));

            Assert.Equal(0, bo.CacheEmailMetaData(new[] { Mail("13", "Misc", "LT-13", "conv-13", "l@example.com") }));
        }

        [Fact]
        public void CachedMailIsSuggestedByConversationAndSender()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("11", "Contracts", "LT-11", "conv-a", "alice@example.com") });

            Hashtable[] byConv = bo.GetHistoricalSuggestions(new Hashtable { { "ConversationThread", "conv-a" } });
            Hashtable[] bySender = bo.GetHistoricalSuggestions(new Hashtable { { "Actors", "ALICE@example.com" } });

            Assert.Equal("Contracts", byConv[0]["FolderName"]);
            Assert.Equal("Contracts", bySender[0]["FolderName"]);
        }

        [Fact]
        public void LastFrequentLocationsAreNewestFirstAndLimited()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("21", "First", "LT-21", "conv-1", "a@example.com") });
            System.Threading.Thread.Sleep(20);
            bo.CacheEmailMetaData(new[] { Mail("22", "Second", "LT-22", "conv-2", "b@example.com") });

            Hashtable[] last = bo.GetLastFrequentLocations(1);

            Assert.Single(last);
            Assert.Equal("Second", last[0]["FolderName"]);
            Assert.Null(bo.GetLastFrequentLocations(0));
        }

        [Fact]
        public void FilingTheSameFolderAgainCountsItInsteadOfAddingIt()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("31", "Tax", "LT-31", "conv-3", "c@example.com") });
            bo.CacheEmailMetaData(new[] { Mail("31", "Tax", "LT-31", "conv-3", "c@example.com") });

            Hashtable[] last = bo.GetLastFrequentLocations(10);

            Assert.Single(last);
            Assert.Equal("2", last[0]["Frequency"]);
        }

        [Fact]
        public void UpdateLocationRenamesTheFiledFolder()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            Hashtable mail = Mail("41", "Old name", "LT-41", "conv-4", "d@example.com");
            bo.CacheEmailMetaData(new[] { mail });

            int rc = bo.UpdateLocation(new Hashtable
            {
                { "Moniker", mail["Moniker"] }, { "Client", "C2" }, { "Matter", "M2" },
                { "WorkspaceName", "Workspace 2" }, { "FolderName", "New name" }, { "FolderPath", @"WS\New name" }
            });

            Assert.Equal(0, rc);
            Hashtable loc = bo.GetLastFrequentLocations(1)[0];
            Assert.Equal("New name", loc["FolderName"]);
            Assert.Equal("C2", loc["Client"]);
        }

        [Fact]
        public void RemovedSuggestionIsNoLongerSuggested()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            Hashtable mail = Mail("51", "Drafts", "LT-51", "conv-5", "e@example.com");
            bo.CacheEmailMetaData(new[] { mail });

            bo.RemoveSuggestion(new Hashtable { { "ConversationThread", "conv-5" }, { "Moniker", mail["Moniker"] }, { "Actors", "e@example.com" } });

            Assert.Null(bo.GetHistoricalSuggestions(new Hashtable { { "ConversationThread", "conv-5" } }));
        }

        [Fact]
        public void DeleteLocationTakesTheFolderOutOfTheHistory()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("61", "Archive", "LT-61", "conv-6", "f@example.com") });
            bo.CacheEmailMetaData(new[] { Mail("62", "Keep", "LT-62", "conv-7", "g@example.com") });

            Assert.Equal(0, bo.DeleteLocation("Archive", "Workspace 61", "DB1"));

            Hashtable[] left = bo.GetLastFrequentLocations(10);
            Assert.Single(left);
            Assert.Equal("Keep", left[0]["FolderName"]);
            Assert.Null(bo.GetHistoricalSuggestions(new Hashtable { { "ConversationThread", "conv-6" } }));
        }

        [Fact]
        public void GetLocationsReturnsTheLocationsStoredWithoutAFolderPath()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            Hashtable mail = Mail("63", "Inbox", "LT-63", "conv-63", "n@example.com");
            mail["FolderPath"] = "";
            bo.CacheEmailMetaData(new[] { mail, Mail("64", "Filed", "LT-64", "conv-64", "o@example.com") });

            Hashtable[] found = bo.GetLocations();

            Assert.Single(found);
            Assert.Equal("Inbox", found[0]["FolderName"]);
        }

        [Fact]
        public void XmlLocationsKeepAFolderNameWithAnAmpersand()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("81", "Smith & Jones", "LT-81", "conv-9", "i@example.com") });

            var xml = new System.Xml.XmlDocument();
            xml.LoadXml(bo._GetLastFrequentLocations(1));

            Assert.Equal("Smith & Jones", xml.SelectSingleNode("/locations/location/fldrname").InnerText);
        }

        [Fact]
        public void ResetFullHistoryEmptiesTheDatabase()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("71", "Misc", "LT-71", "conv-8", "h@example.com") });

            bo.ResetFullHistory();

            Assert.Null(bo.GetLastFrequentLocations(10));
        }

        [Fact]
        public void ResetHistoryDropsOnlyWhatWasFiledBeforeTheDate()
        {
            efsBusinessObject bo = NewObjectOverTempDatabase();
            bo.CacheEmailMetaData(new[] { Mail("73", "Misc", "LT-73", "conv-73", "p@example.com") });

            bo.ResetHistory(DateTime.Now.AddDays(-1));
            Assert.Single(bo.GetLastFrequentLocations(10));

            bo.ResetHistory(DateTime.Now.AddDays(1));
            Assert.Null(bo.GetLastFrequentLocations(10));
        }
    }
}

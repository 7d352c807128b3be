using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Xunit;

namespace MobileMode.Tests.OffSite
{
    [Collection("offsite repository")]
    public class ConflictTests
    {
        /// <summary>
        /// OSSync lists a stored conflict (with the folder that failed before among the folders to
        /// recheck) and resolveConflict removes it.
        /// </summary>
        [Fact]
        public void OSSyncListsAStoredConflictAndResolvesIt()
        {
            TestRepository.Use();
            Assert.True(DBManager.RunMainTrans(db =>
            {
                db.Conflicts.InsertOnSubmit(new Conflicts
                {
                    SID = 1, DatabaseName = "CONFLICTDB", Docnum = 41, Version = 2,
                    ChangeType = (int)eChangeType.DocumentChanged, ConflictType = (int)eConflictType.OnlineDocumentModified,
                    AdditionalInfo = "edited on both sides", OnUpdatedError = 0, Folder = 7
                });
                return true;
            }));

            var sync = new OSSync();
            var conflict = sync.getAllConflicts().Cast<IOSDocumentConflict>().Single(c => c.DocNum == 41);
            Assert.Equal("CONFLICTDB", conflict.DatabaseName);
            Assert.Equal(2, conflict.Version);
            Assert.Equal(eConflictType.OnlineDocumentModified, conflict.ConflictType);
            Assert.Contains(7, conflict.AllContainingFolders.Cast<int>());

            Assert.True(sync.resolveConflict(conflict, 41, 2, DateTime.Now));
            Assert.Empty(sync.getAllConflicts().Cast<IOSDocumentConflict>());
        }

        /// <summary>An offline change whose content file is missing is a fileserver-only change.</summary>
        [Fact]
        public void AnOfflineVersionWithoutItsContentFileIsAFileserverOnlyChange()
        {
            TestRepository.Use();
            var task = new ConflictDiscoveryTask { TaskDesc = new Tasks { Item_db = "CONFLICTDB" } };
            var change = new ConflictDiscoveryTask.ChangeInfo { OfflineDoc = new DORVIZO_DOCMASTER { DOCNUM = 43, VERSION = 1 } };

            Assert.Equal(eConflictType.FileserverChangeOnly, task.runFileserverConflictTest(change).Type);

            string dir = OffSiteDirectories.subDB(OffSiteDirectories.FileServer, "CONFLICTDB");
            Directory.CreateDirectory(dir);
            File.WriteAllText(OffSiteDirectories.subFilePath(dir, 43, 1), "content");
            Assert.Equal(eConflictType.None, task.runFileserverConflictTest(change).Type);
        }
    }
}

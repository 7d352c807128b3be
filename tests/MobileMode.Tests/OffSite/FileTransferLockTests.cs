using System.IO;
using Com.Jaldenex.MobileMode.OffSite;
using Xunit;

namespace MobileMode.Tests.OffSite
{
    [Collection("offsite repository")]
    public class FileTransferLockTests
    {
        [Fact]
        public void AProfileLockedByOneSyncWorkerRefusesAnotherUntilReleased()
        {
            Assert.True(FileTransfer.lockProfile("LOCKDB", 17, 1, "sync(1)"));
            Assert.True(FileTransfer.lockProfile("LOCKDB", 17, 1, "sync(1)"));   // the holder may take it again
            Assert.False(FileTransfer.lockProfile("lockdb", 17, 1, "sync(2)"));  // database names ignore case
            Assert.True(FileTransfer.lockProfile("LOCKDB", 17, 2, "sync(2)"));   // another version is free

            FileTransfer.unlockProfile("LOCKDB", 17, 1, null);
            Assert.True(FileTransfer.lockProfile("LOCKDB", 17, 1, "sync(2)"));

            FileTransfer.unlockProfile("LOCKDB", 17, 1, null);
            FileTransfer.unlockProfile("LOCKDB", 17, 2, null);
        }

        /// <summary>Replacing a content file as putContent does (the old copy aside, the new one moved in) and then rolling
        /// back, as when the rows fail, puts both files back where they were.</summary>
        [Fact]
        public void ARolledBackContentReplaceLeavesTheOldContentInPlace()
        {
            // The file transaction atoms take Windows paths (a backslash before the file name); MONO_IOMAP maps them.
            string dir = TestRepository.Use();
            string target = dir + @"\replaced.txt", incoming = dir + @"\incoming.txt", aside = dir + @"\aside.txt";
            File.WriteAllText(target, "old");
            File.WriteAllText(incoming, "new");
            Directory.CreateDirectory(OffSiteDirectories.subDB(OffSiteDirectories.Trans, "ROLLBACKDB"));   // the journal's folder, as opening the database makes it

            var trans = new FileTransaction();
            trans.begin("replace", "ROLLBACKDB", "5", "1", "2024-05-06T07:08:09", "ft");
            trans.deleteFile(target, aside);
            trans.moveFile(incoming, target, null);
            trans.rollback();

            Assert.Equal("old", File.ReadAllText(target));
            Assert.Equal("new", File.ReadAllText(incoming));
        }

        /// <summary>A journal read back after a crash names the same files: committing it removes the file set aside,
        /// also where its name is not plain ASCII.</summary>
        [Fact]
        public void AJournalReadBackCommitsTheDeletionOfTheFileItNames()
        {
            string dir = TestRepository.Use();
            string target = dir + @"\résumé.txt", aside = dir + @"\résumé.tmp";
            File.WriteAllText(target, "old");
            Directory.CreateDirectory(OffSiteDirectories.subDB(OffSiteDirectories.Trans, "REPLAYDB"));

            var trans = new FileTransaction();
            trans.begin("delete", "REPLAYDB", "6", "1", "2024-05-06T07:08:09", "ft");
            trans.deleteFile(target, aside);
            trans.getTransLogFile().Close();   // as a crash leaves the journal
            FileTransaction.makeFileTransaction(trans.getTransLogFileName(), null).commit();

            Assert.False(File.Exists(aside));
        }
    }
}

using Com.Jaldenex.MobileMode.OffSite;
using Xunit;

namespace MobileMode.Tests.OffSite
{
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
    }
}

using System.IO;
using Xunit;

namespace BulkLoader.Tests
{
    [Collection("BulkLoader")]
    public class BatchTests
    {
        [Fact]
        public void TheBatchFileListsTheMessagesWithTheirRoleAndTheFilingSettings()
        {
            var batch = new Batch
            {
                DestinationID = "!nrtdms:0:!session:srv:!database:ACTIVE:!folder:ordinary,7:",
                DocTemplateID = "!nrtdms:0:!session:srv:!database:ACTIVE:!document:12,1:",
                StoreID = "STORE",
                ServerName = "srv",
                IsMoveOperation = true
            };
            batch.AddMessage("A", ItemType.IsSkipItem);
            batch.AddMessage("B", ItemType.IsProcessItem);
            batch.AddMessage("C", ItemType.IsDupItem);
            string folder = Mailbox.EmptyWatchFolder();
            RegistryHelper options = RegistryHelper.SingletonRegistryHelper();

            batch.Finish(ref options);

            Assert.True(batch.ItemsToProcess);
            Assert.Equal(1, batch.DupeCount);

            Assert.Equal(new[]
            {
                "IsFolderMove=N", "FileAsPrivate=N", "ServerSideFiling=N",
                "DocTemplate=!nrtdms:0:!session:srv:!database:ACTIVE:!document:12,1:",
                "Destination=!nrtdms:0:!session:srv:!database:ACTIVE:!folder:ordinary,7:",
                "StoreID=STORE", "Server=srv", "Move=Y",
                "MessageID=A|Skip", "MessageID=B", "MessageID=C|Dup"
            }, File.ReadAllLines(folder + "1.txt"));
            Assert.Equal(folder + "2.txt", batch.GetUniqueFileName(folder));
        }

        [Fact]
        public void AServerSideBatchNamesNoTemplateButTheDocketFlag()
        {
            var batch = new Batch { IsOutOfProcessSSF = true, Docket = true, DocTemplateID = "T", DestinationID = "D" };
            batch.AddMessage("A", ItemType.IsProcessItem);
            string folder = Mailbox.EmptyWatchFolder();
            RegistryHelper options = RegistryHelper.SingletonRegistryHelper();

            batch.Finish(ref options);

            string[] lines = File.ReadAllLines(folder + "1.txt");
            Assert.Contains("ServerSideFiling=Y", lines);
            Assert.Contains("Docket=Y", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("DocTemplate="));
        }
    }
}

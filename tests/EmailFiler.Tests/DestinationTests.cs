using System;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace EmailFiler.Tests
{
    /// <summary>Where a batch files to: the DMS object its Destination names, as EmailFiler resolves it.</summary>
    [Collection("EmailFiler")]
    public class DestinationTests
    {
        private static IManSession Login()
        {
            Client.Ready();
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            return session;
        }

        [Fact]
        public void AFolderDestinationFilesIntoTheFolderAndItsDatabase()
        {
            IManSession session = Login();
            IManWorkspace workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = "Matter " + Guid.NewGuid().ToString("N");
            IManFolder folder = ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder("Correspondence", "");
            var destination = new Destination();

            Assert.True(destination.SetDestination((IManObject)folder));

            Assert.Equal(imObjectType.imTypeFolder, destination.DestinationType);
            Assert.Equal((int)imObjectType.imTypeDocumentFolder, destination.DestinationSubType);
            Assert.Equal("Correspondence", destination.DestinationName);
            Assert.Equal(session.PreferredDatabase.Name, destination.TargetDatabase.Name);
        }

        [Fact]
        public void ASessionDestinationBecomesItsPreferredDatabase()
        {
            IManSession session = Login();
            var destination = new Destination();

            Assert.True(destination.SetDestination((IManObject)session));

            Assert.Equal(imObjectType.imTypeDatabase, destination.DestinationType);
            Assert.Equal(session.PreferredDatabase.Name, destination.DestinationName);
            Assert.Equal(session.PreferredDatabase.Name, destination.TargetDatabase.Name);
        }
    }
}

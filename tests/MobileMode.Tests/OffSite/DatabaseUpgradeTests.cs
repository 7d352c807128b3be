using System.Linq;
using Com.Jaldenex.MobileMode.OffSite;
using Xunit;

namespace MobileMode.Tests.OffSite
{
    [Collection("offsite repository")]
    public class DatabaseUpgradeTests
    {
        /// <summary>A main database of version 8.5.0.9 gets the InclusionPathTrees table and ends at 9.0.0.0.</summary>
        [Fact]
        public void An8509MainDatabaseIsUpgradedTo9000WithTheInclusionPathTreesTable()
        {
            TestRepository.Use();
            Assert.True(DBManager.RunMainTrans(db =>
            {
                db.ExecuteCommand("DROP TABLE InclusionPathTrees");
                db.ExecuteCommand("DELETE FROM Config");
                db.ExecuteCommand("INSERT INTO Config (Version) VALUES ({0})", "8.5.0.9");
                return true;
            }));

            DBManager.DBUpgrade();

            Assert.Equal("9.0.0.0", DBManager.getExistingDbVer());
            OffSiteMainDbUtils.RecordSubscriptionTreeID("UPGRADEDB", 5, OffSiteMainDbUtils.TreeType.MyMattersTree);
            Assert.Equal(1, DBManager.GetMainDatum(db => db.InclusionPathTrees.Count(x => x.DatabaseName == "UPGRADEDB" && x.TREE_ID == 5)));
            OffSiteMainDbUtils.ClearSubscribedTreeIDs("UPGRADEDB");
        }
    }
}

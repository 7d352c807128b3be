using System.Linq;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Xunit;

namespace MobileMode.Tests.OffSite
{
    [Collection("offsite repository")]
    public class TaskOrderTests
    {
        private static Tasks Folder(int id)
        {
            return new Tasks { Item_db = "ORDERDB", Item_id = id, Task_type = (int)SyncTaskType.Folder, Latest_version_only = "N", Should_recurse = "N" };
        }

        /// <summary>
        /// Workers get top-level tasks in the order they were queued; a task's subtasks are never
        /// handed out on their own, only read with their parent.
        /// </summary>
        [Fact]
        public void TasksAreHandedOutInQueueOrderAndSubtasksOnlyWithTheirParent()
        {
            TestRepository.Use();
            DBManager.RunMainTrans(db => { db.ExecuteCommand("DELETE FROM Tasks"); return true; });
            var dbs = new[] { "ORDERDB" };

            Assert.True(SyncTaskUtils.WriteTasks(new[] { Folder(1), Folder(2) }));
            Assert.True(SyncTaskUtils.WriteTasks(Folder(3), new[] { Folder(4) }));

            var first = SyncTaskUtils.getTask(dbs, null);
            var second = SyncTaskUtils.getTask(dbs, null);
            var third = SyncTaskUtils.getTask(dbs, null);
            Assert.Equal(new int?[] { 1, 2, 3 }, new[] { first.Item_id, second.Item_id, third.Item_id });
            Assert.Null(SyncTaskUtils.getTask(dbs, null));
            Assert.Equal(new int?[] { 4 }, SyncTaskUtils.getSubtasks(third.Task_sid).Select(t => t.Item_id).ToArray());

            foreach (var done in new[] { first, second, third })
            {
                SyncTaskUtils.completeTask(done.Task_sid, dbs, null);
            }
            Assert.Equal(0, DBManager.GetMainDatum(db => db.Tasks.Count(t => t.Item_db == "ORDERDB")));   // a parent takes its subtasks along
        }
    }
}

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
        /// Queued tasks are numbered after the ones already queued, in the order given; a parent's
        /// subtasks follow it and point at it, so only the parent is a top-level task.
        /// </summary>
        [Fact]
        public void TasksAreQueuedInOrderAndSubtasksHangUnderTheirParent()
        {
            TestRepository.Use();
            DBManager.RunMainTrans(db => { db.ExecuteCommand("DELETE FROM Tasks WHERE Item_db = {0}", "ORDERDB"); return true; });

            Assert.True(SyncTaskUtils.WriteTasks(new[] { Folder(1), Folder(2) }));
            Assert.True(SyncTaskUtils.WriteTasks(Folder(3), new[] { Folder(4) }));

            var queued = DBManager.GetMainData(db => db.Tasks.Where(t => t.Item_db == "ORDERDB").OrderBy(t => t.Task_order)).ToList();
            Assert.Equal(new int?[] { 1, 2, 3, 4 }, queued.Select(t => t.Item_id).ToArray());
            Assert.Equal(new[] { 0, 0, 0, queued[2].Task_sid }, queued.Select(t => t.Parent_task_sid).ToArray());
            Assert.Equal(new int?[] { 4 }, SyncTaskUtils.getSubtasks(queued[2].Task_sid).Select(t => t.Item_id).ToArray());

            DBManager.RunMainTrans(db => { db.ExecuteCommand("DELETE FROM Tasks WHERE Item_db = {0}", "ORDERDB"); return true; });
            SyncTaskUtils.callOnCompletedIfNecessary(new[] { "ORDERDB" }, null);   // the queue is empty again: end the run the writes began
        }
    }
}

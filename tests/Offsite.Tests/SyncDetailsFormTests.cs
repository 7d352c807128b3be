using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode.Interfaces;
using Jaldenex.Worksite.Offsite;
using Xunit;

namespace Offsite.Tests
{
    /// <summary>The synchronisation progress dialog as the sync engine's handler drives it.</summary>
    public class SyncDetailsFormTests
    {
        private static T Field<T>(object owner, string name)
        {
            return SyncOptionsCommandTests.Field<T>(owner, name);
        }

        [Fact]
        public void TheDialogShowsTheStageTheProgressAndTheGroupsBeingSynced()
        {
            using (var form = new SyncDetailsForm())
            {
                form.Show();
                var leases = new CSyncProgressGroup(1, "Leases") { ObjectType = OSObjectType.OBJ_FOLDER, ProgressStaus = OSProgressStatus.DONE };
                var worklist = new CSyncProgressGroup(2, "Worklist") { ObjectType = OSObjectType.OBJ_WORKLIST, ProgressStaus = OSProgressStatus.ONGOING };
                form.ProgressGroups = new List<CSyncProgressGroup> { leases, worklist };
                form.SetSyncStage((int)SyncStage.STAGE_DOWNLOADING);
                form.UpdateSyncProgress(40, "Lease agreement");
                worklist.ProgressStaus = OSProgressStatus.FAILED;
                form.UpdateProgressGroup(2);
                Application.DoEvents();

                Assert.Equal(string.Format(ValvoDorource.IDS_SYNC_STEP, 2, 4), Field<Label>(form, "labelStep").Text);
                Assert.Equal(ValvoDorource.IDS_SYNC_STEP_SYNCING, Field<Label>(form, "labelDescription").Text);
                Assert.Equal("Lease agreement", Field<Label>(form, "labelItem").Text);
                Assert.Equal("40%", Field<Label>(form, "labelPct").Text);
                Assert.Equal(40, Field<ProgressBar>(form, "progressBar").Value);
                ListView list = Field<ListView>(form, "listView");
                Assert.Equal(new[] { "Leases|" + ValvoDorource.IDS_SYNC_COMPLETED, "Worklist|" + ValvoDorource.IDS_SYNC_FAILED },
                    list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray());
                Assert.Equal(new[] { 1, 2 }, list.Items.Cast<ListViewItem>().Select(i => i.StateImageIndex).ToArray());
                Assert.True(Field<Button>(form, "buttonDetail").Enabled);
            }
        }

        [Fact]
        public void AStoppedSyncKeepsTheStepAndSaysItStopped()
        {
            using (var form = new SyncDetailsForm())
            {
                form.Show();
                form.SetSyncStage((int)SyncStage.STAGE_CLEANUP);
                form.SetSyncStage((int)SyncStage.STAGE_ERROR);
                Application.DoEvents();

                Assert.Equal(string.Format(ValvoDorource.IDS_SYNC_STEP, 3, 4), Field<Label>(form, "labelStep").Text);
                Assert.Equal(ValvoDorource.IDS_SYNC_STOPPED, Field<Label>(form, "labelItem").Text);
            }
        }

        [Fact]
        public void ThirdClickOnTheNameColumnRestoresTheSyncOrder()
        {
            using (var form = new SyncDetailsForm())
            {
                form.Show();
                form.ProgressGroups = new List<CSyncProgressGroup> { new CSyncProgressGroup(1, "b"), new CSyncProgressGroup(2, "c"), new CSyncProgressGroup(3, "a") };
                ListView list = Field<ListView>(form, "listView");
                var click = typeof(SyncDetailsForm).GetMethod("listView_ColumnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                for (int i = 0; i < 3; i++)
                    click.Invoke(form, new object[] { list, new ColumnClickEventArgs(0) });
                Application.DoEvents();

                Assert.Equal(new[] { "b", "c", "a" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
            }
        }
    }
}

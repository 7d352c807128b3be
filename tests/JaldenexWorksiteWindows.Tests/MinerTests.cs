using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.Search;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Windows;
using Microsoft.Win32;
using Xunit;

namespace JaldenexWorksiteWindows.Tests
{
    public class MinerTests
    {
        // The client's menu of a result: its first command is the default one (a double-click runs it).
        private const string DocumentMenuKey = @"Software\Jaldenex\Worksite\8.0\iManExt\Express Search\Popup Menus\Document";

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Runs the client's search command for the query through the host example; once the search has filled the grid,
        /// the step gets the grid on each tick of the client's loop until it says it is done; then the window is closed.
        /// The host's output.
        /// </summary>
        private static string Search(string query, Func<WSGridControl, bool> step)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                WSMinerForm form = Application.OpenForms.OfType<WSMinerForm>().FirstOrDefault();
                if (DateTime.Now > deadline)
                {
                    timer.Stop();
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                        open.Close();
                    return;
                }
                if (form == null || !form.Visible || Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker").IsBusy)
                    return;
                WSGridControl grid = Field<WSGridControl>(form, "wsGridControl");
                if (grid.GetRowCount() == 0)
                    return;
                if (!step(grid))
                    return;
                timer.Stop();
                form.Close();
            };
            timer.Start();
            var output = new StringWriter();
            try
            {
                Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(SDSearchCmd).Assembly.Location,
                    "Com.Jaldenex.Worksite.Search.SDSearchCmd", "IManExtSearch.SearchString=" + query, "NewInstance=true" }, output));
            }
            finally
            {
                timer.Dispose();
            }
            return output.ToString();
        }

        // Job: the client's search command opens the Miner window with the typed query; the search runs
        // against the DMS and its hits show in the grid. The reading pane's ActiveX viewer throws when the window loads
        // (AxHost under Mono): the host example's message loop reports it and the window stays.
        [Fact]
        public void SearchCommandShowsTheDocumentsTheQueryFinds()
        {
            using (var dms = new Dms())
            {
                string lease = dms.CheckIn("lease agreement", "JSMITH").ObjectID;
                string minutes = dms.CheckIn("board minutes", "MARY").ObjectID;

                string[] shown = null;
                object author = null;
                string output = Search("lease", grid =>
                {
                    shown = grid.XceedGridControl.DataRows.Select(r => (string)r.Cells["moniker"].Value).ToArray();
                    author = grid.XceedGridControl.DataRows.Single().Cells[((int)imProfileAttributeID.imProfileAuthor).ToString()].Value;
                    return true;
                });

                Assert.Contains("set IManExtSearch.SearchKeeper", output);
                Assert.True(shown != null, output);
                Assert.Contains(lease, shown);
                Assert.DoesNotContain(minutes, shown);
                Assert.Equal("JSMITH", author as string);
            }
        }

        // Job: a double-click on a document the search found runs the client's default command on it (the result menu's
        // first: open), which checks the document out.
        [Fact]
        public void DoubleClickOnAResultRunsTheDefaultCommand()
        {
            using (var dms = new Dms())
            {
                IManDocument lease = dms.CheckIn("lease agreement", "JSMITH");
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DocumentMenuKey))
                    key.SetValue("1", "IManExt.OpenCmd");
                string output;
                try
                {
                    bool clicked = false;
                    // The command runs on a worker; the window is disabled until it has finished.
                    output = Search("lease", grid =>
                    {
                        if (clicked)
                            return grid.FindForm().Enabled;
                        var xceed = grid.XceedGridControl;
                        xceed.CurrentRow = xceed.DataRows.Single();
                        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(xceed, new object[] { EventArgs.Empty });
                        clicked = true;
                        return false;
                    });
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(DocumentMenuKey, false);
                }

                Assert.Contains("OpenCmd: ", output);
                lease.Refresh();
                Assert.True(lease.CheckedOut, output);
            }
        }
    }
}

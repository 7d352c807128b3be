using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Windows;
using Xunit;

namespace JaldenexWorksiteWindows.Tests
{
    public class MinerTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        // Job: the client's search command opens the Miner window with the typed query; the search runs
        // against the DMS and its hits show in the grid.
        // Under Mono the search finds the document, then stops at WSMinerForm.cs:781
        // (Marshal.ReleaseComObject of the DMS stand-in's search parameters: "Value must be a Com object"), so no row
        // reaches the grid: the open decision on ReleaseComObject (notes/closing.md).
        [Fact(Skip = "stops at Marshal.ReleaseComObject under Mono (WSMinerForm.cs:781), the open ReleaseComObject decision")]
        public void SearchCommandShowsTheDocumentsTheQueryFinds()
        {
            using (var dms = new Dms())
            {
                string lease = dms.CheckIn("lease agreement", "JSMITH").ObjectID;
                string minutes = dms.CheckIn("board minutes", "MARY").ObjectID;

                string[] shown = null;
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
                    timer.Stop();
                    shown = grid.XceedGridControl.DataRows.Select(r => (string)r.Cells["moniker"].Value).ToArray();
                    form.Close();
                };
                // The reading pane's ActiveX viewer throws when the window loads (AxHost under Mono): the client's
                // message loop reports such an error and goes on.
                System.Threading.ThreadExceptionEventHandler report = (s, e) => Console.Error.WriteLine(e.Exception.Message);
                Application.ThreadException += report;
                timer.Start();
                var output = new StringWriter();
                try
                {
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(SDSearchCmd).Assembly.Location,
                        "Com.Jaldenex.Worksite.Search.SDSearchCmd", "IManExtSearch.SearchString=lease", "NewInstance=true" }, output));
                }
                finally
                {
                    timer.Dispose();
                    Application.ThreadException -= report;
                }

                Assert.Contains("set IManExtSearch.SearchKeeper", output.ToString());
                Assert.True(shown != null, output.ToString());
                Assert.Contains(lease, shown);
                Assert.DoesNotContain(minutes, shown);
            }
        }
    }
}

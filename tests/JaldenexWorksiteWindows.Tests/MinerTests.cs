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
        [Fact]
        public void SearchCommandShowsTheDocumentsTheQueryFinds()
        {
            using (var dms = new Dms())
            {
                string lease = dms.CheckIn("lease agreement").ObjectID;
                string minutes = dms.CheckIn("board minutes").ObjectID;

                string[] shown = null;
                var errors = new System.Text.StringBuilder();
                DateTime deadline = DateTime.Now.AddSeconds(15);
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
                    var sc = Field<SplitContainer>(form, "splitContainer");
                    if (errors.Length < 100000) errors.AppendLine("SIZES form=" + form.ClientSize + " sc=" + sc.Bounds + " p1=" + sc.Panel1.Bounds + " p2=" + sc.Panel2.Bounds + " dist=" + sc.SplitterDistance + " coll=" + sc.Panel2Collapsed + " pane=" + Field<WSSearchPane>(form, "wsSearchPane").Bounds + " rows=" + grid.GetRowCount() + " opts=" + (Field<WSOptions>(form, "_wsOptions") == null ? "null" : Field<WSOptions>(form, "_wsOptions").FormSize.ToString()) + " footer=" + (Field<WSCustomFooterRow>(form, "_footerRow") != null) + " state=" + form.WindowState + " appdata=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + " root=" + new RenreDex.ReadRegCustomClass().InstallRootPath + " files=" + string.Join(";", Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "*", SearchOption.AllDirectories)));
                    if (grid.GetRowCount() == 0)
                        return;
                    timer.Stop();
                    shown = grid.XceedGridControl.DataRows.Select(r => (string)r.Cells["moniker"].Value).ToArray();
                    form.Close();
                };
                Application.ThreadException += (s, e) => { if (errors.Length < 100000) errors.AppendLine("THREADEX " + e.Exception.Message); };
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
                }

                Assert.Contains("set IManExtSearch.SearchKeeper", output.ToString());
                Assert.True(shown != null, output.ToString() + errors);
                Assert.Contains(lease, shown);
                Assert.DoesNotContain(minutes, shown);
            }
        }
    }
}

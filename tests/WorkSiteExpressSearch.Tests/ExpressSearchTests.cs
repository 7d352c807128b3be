using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Windows;
using Microsoft.Win32;
using WorkSiteExpressSearch;
using WSExpressSearch;
using Xunit;

// The tests point the DMS stand-in and the per-user settings at their own folders through process-wide
// environment variables, and the express search keeps one window per process, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WorkSiteExpressSearch.Tests
{
    public class ExpressSearchTests
    {
        // The client's menu of a result: its first command opens the document.
        private const string DocumentMenuKey = @"Software\Jaldenex\Worksite\8.0\iManExt\Express Search\Popup Menus\Document";

        private static T Field<T>(object owner, string name)
        {
            return Window.Field<T>(owner, name);
        }

        /// <summary>Enter in the query box, as the user presses it.</summary>
        private static void PressEnter(QueryBox box)
        {
            typeof(QueryBox).GetMethod("searchTextBox_TextBoxArea_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(box, new object[] { box, new KeyEventArgs(Keys.Return) });
        }

        private static string Text(ResultGrid grid, int row)
        {
            return grid[row, 0] == null ? null : Convert.ToString(grid[row, 0].Value);
        }

        // Job: express search through ExpressSearchCmd: a typed query with keywords finds the user's document,
        // the query is kept among the recent searches, and Enter on the result opens it.
        [Fact]
        public void TypedQueryListsTheDocumentAndEnterOpensIt()
        {
            using (var dms = new Dms())
            {
                IManDocument budget = dms.CheckIn("budget report");
                dms.CheckIn("lunch menu");
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DocumentMenuKey))
                    key.SetValue("1", "IManExt.OpenCmd");
                string query = "author:" + dms.Session.UserID + " budget";
                string[] results = null;
                bool recent = false, done = false;
                int step = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    QuickSearchMainForm form = Application.OpenForms.OfType<QuickSearchMainForm>().FirstOrDefault();
                    if (form == null || !form.Visible)
                        return;
                    QueryBox box = Field<QueryBox>(form, "queryBox");
                    ResultGrid grid = Field<ResultGrid>(form, "resultGrid");
                    if (step == 0)
                    {
                        box.SearchText = query;
                        PressEnter(box);
                        step = 1;
                    }
                    else if (!(Field<Thread>(form, "searchThread")?.IsAlive ?? false))
                    {
                        timer.Stop();
                        results = Enumerable.Range(1, Math.Max(0, grid.Rows.Count - 1)).Select(r => Text(grid, r)).ToArray();
                        recent = box.GetRecentSearchStrings().Contains(query);
                        // Up stays on the first result and offers its commands; Enter runs the first (Open).
                        grid.ExecuteKeyDownEvent(new KeyEventArgs(Keys.Up));
                        grid.ExecuteKeyDownEvent(new KeyEventArgs(Keys.Return));
                        form.Close();
                        done = true;
                    }
                };
                timer.Start();
                var output = new StringWriter();
                try
                {
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(QuickSearchMainForm).Assembly.Location,
                        "Com.Jaldenex.Worksite.Search.ExpressSearchCmd" }, output));
                    // The window is modeless: the client's message loop keeps running after the command.
                    Window.PumpUntil(() => done);
                }
                finally
                {
                    timer.Dispose();
                    Registry.CurrentUser.DeleteSubKeyTree(DocumentMenuKey, false);
                }

                Assert.Contains("Update: status 0 (enabled)", output.ToString());
                Assert.Equal("budget report", results[0]);
                Assert.DoesNotContain("lunch menu", results);
                Assert.True(recent);
                Assert.Contains("OpenCmd: ", output.ToString());
                budget.Refresh();
                Assert.True(budget.CheckedOut);
            }
        }

        // Job: switching to the full search window: the keeper shuts the express search window down (it closes, and the
        // client hears of it, as 041 re-registers its hot keys then), then asks for the full search with the typed text.
        [Fact]
        public void SwitchToTheFullSearchClosesTheWindowAndCarriesTheText()
        {
            using (var dms = new Dms())
            {
                var window = new Window(dms);
                Jaldenex.Worksite.Search.SearchFormKeeper keeper = window.Form.Keeper;
                string launched = null;
                bool closed = false;
                keeper.LaunchMinerSearch += (s, e) => launched = ((Jaldenex.Worksite.Search.SearchKeeperArgs)e).SearchText;
                keeper.FormClosingEvent += (s, e) => closed = true;
                window.QueryBox.SearchText = "budget";

                window.Form.SendMessageToKeeper();

                Assert.True(closed);
                Assert.Equal("budget", launched);
                Assert.True(window.Form.IsDisposed);
            }
        }

        // Job: the express search's query builder (the button beside the query box) opens with the fields its
        // configuration names (DefaultQueryBuilder.xml: author, description, edit date, after the type), and the query
        // box's text area spans the box. A value typed in the author field becomes the query's author: term; when the
        // builder opens again, QueryBuilderParser matches the term's label with the database's caption of the author,
        // and the field keeps the value the term names (a field without its term in the query is emptied), also behind a
        // scope term.
        [Fact]
        public void QueryBuilderOpensWithTheConfiguredFields()
        {
            using (var dms = new Dms())
            {
                string[] fields = null;
                string query = null, author = null, scopedAuthor = null;
                int textWidth = 0, boxWidth = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    QuickSearchMainForm form = Application.OpenForms.OfType<QuickSearchMainForm>().FirstOrDefault();
                    if (form == null || !form.Visible)
                        return;
                    timer.Stop();
                    Field<ToolStripButton>(form, "btnQueryBuilder").PerformClick();
                    QueryBox box = Field<QueryBox>(form, "queryBox");
                    textWidth = Field<Control>(box, "queryTextBox").Width;
                    boxWidth = box.ClientSize.Width;
                    Control[] controls = Field<FlowLayoutPanel>(Field<QueryBuilderControl>(form, "queryBuilder"), "flowLayoutPanel1")
                        .Controls.Cast<Control>().ToArray();
                    fields = controls.Select(c => c.GetType().Name).ToArray();
                    string caption = dms.Session.PreferredDatabase.AttributeDefinitions.ItemByID(imProfileAttributeID.imProfileAuthor).Caption;
                    QueryBuilderCriteriaControl authorField = controls.OfType<QueryBuilderCriteriaControl>().First(c => c.Caption == caption);
                    // Typed in the builder's author field: the query box gets the term.
                    authorField.Value = dms.Session.UserID;
                    query = box.SearchText;
                    Field<ToolStripButton>(form, "btnQueryBuilder").PerformClick();
                    box.SearchText = query + " budget";
                    Field<ToolStripButton>(form, "btnQueryBuilder").PerformClick();
                    author = authorField.Value;
                    // A scope term before the author term: its removal must not leave the parser on stale positions.
                    Field<ToolStripButton>(form, "btnQueryBuilder").PerformClick();
                    box.SearchText = "scope:abc " + query;
                    Field<ToolStripButton>(form, "btnQueryBuilder").PerformClick();
                    scopedAuthor = authorField.Value;
                    form.Close();
                };
                timer.Start();
                try
                {
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(QuickSearchMainForm).Assembly.Location,
                        "Com.Jaldenex.Worksite.Search.ExpressSearchCmd" }, new StringWriter()));
                }
                finally
                {
                    timer.Dispose();
                }

                Assert.Equal(new[] { "QueryBuilderTypeControl", "QueryBuilderCriteriaControl", "QueryBuilderCriteriaControl", "QueryBuilderComboBox" }, fields);
                Assert.True(textWidth > boxWidth / 2, "query text " + textWidth + " of " + boxWidth);
                Assert.Equal("author:" + dms.Session.UserID, query);
                Assert.Equal(dms.Session.UserID, author);
                Assert.Equal(dms.Session.UserID, scopedAuthor);
            }
        }
    }
}

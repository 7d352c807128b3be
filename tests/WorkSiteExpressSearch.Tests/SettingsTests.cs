using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Windows;
using WorkSiteExpressSearch;
using WSExpressSearch;
using Xunit;

namespace WorkSiteExpressSearch.Tests
{
    public class SettingsTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static QuickSearchMainForm OpenWindow(Dms dms)
        {
            ContextItems contexts = new ContextItemsClass();
            contexts.Add("NRTDMS", dms.Session.DMS);
            contexts.Add("SelectedNRTSessions", new object[] { dms.Session });
            QuickSearchMainForm form = WSQuickSearchFactory.GetQuickSearchFactory(contexts).QuickSearcher;
            form.Show();
            return form;
        }

        // Rule: the number of results the preferences set is what the window lists; when the search
        // finds more, a "see more" link follows the last result.
        [Fact]
        public void ThePreferredNumberOfResultsLimitsTheListAndOffersMore()
        {
            using (var dms = new Dms())
            {
                dms.CheckIn("budget one");
                dms.CheckIn("budget two");
                using (var preferences = new PreferencesForm())
                {
                    preferences.Show();
                    Field<NumericUpDown>(preferences, "nmNumResults").Value = 1;
                    Field<Button>(preferences, "btnOK").PerformClick();
                }
                Assert.Contains("<NumResults>1</NumResults>", File.ReadAllText(dms.UserSettingsFile));

                QuickSearchMainForm form = OpenWindow(dms);
                try
                {
                    QueryBox box = Field<QueryBox>(form, "queryBox");
                    box.SearchText = "author:" + dms.Session.UserID + " budget";
                    box.RequestSearch();
                    ExpressSearchTests_Pump.Until(() => Field<System.Threading.Thread>(form, "searchThread")?.IsAlive == false);
                    ResultGrid grid = Field<ResultGrid>(form, "resultGrid");

                    Assert.Equal(3, grid.Rows.Count);
                    Assert.StartsWith("budget", Convert.ToString(grid[1, 0].Value));
                    Assert.Equal("ShowAll", grid[2, 0].Tag);
                    Assert.Equal(Properties.LocalizableResources.IDS_SEE_MORE_RESULTS, grid[2, 0].Value);
                }
                finally
                {
                    form.Close();
                }
            }
        }
    }

    internal static class ExpressSearchTests_Pump
    {
        public static void Until(Func<bool> done)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}

using System;
using System.IO;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace WorkSiteExpressSearch.Tests
{
    public class SettingsTests
    {
        // Rule: the number of results set in the preferences is what the window lists; when the search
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
                    Window.Field<NumericUpDown>(preferences, "nmNumResults").Value = 1;
                    Window.Field<Button>(preferences, "btnOK").PerformClick();
                }
                Assert.Contains("<NumResults>1</NumResults>", File.ReadAllText(dms.UserSettingsFile));

                using (var window = new Window(dms))
                {
                    window.Search("author:" + dms.Session.UserID + " budget");

                    Assert.Equal(3, window.Grid.Rows.Count);
                    Assert.StartsWith("budget", Convert.ToString(window.Grid[1, 0].Value));
                    Assert.Equal("ShowAll", window.Grid[2, 0].Tag);
                    Assert.Equal(Properties.LocalizableResources.IDS_SEE_MORE_RESULTS, window.Grid[2, 0].Value);
                }
            }
        }

        // Rule: "show:checkedout" lists the documents the user has checked out, without full-text criteria.
        [Fact]
        public void ShowCheckedOutListsTheUsersCheckedOutDocuments()
        {
            using (var dms = new Dms())
            {
                var mine = (DocumentImpl)dms.CheckIn("draft contract");
                dms.CheckIn("final contract");
                mine.CheckOut(Path.Combine(dms.Root, "draft.txt"), default(imCheckOutOptions), DateTime.MaxValue, "");

                using (var window = new Window(dms))
                {
                    window.Search("show:checkedout");

                    Assert.Equal("draft contract", window.Grid[1, 0].Value);
                    Assert.Equal(mine.ObjectID, window.Grid[1, 0].Tag);
                    Assert.Equal("ShowAll", window.Grid[2, 0].Tag);
                }
            }
        }
    }
}

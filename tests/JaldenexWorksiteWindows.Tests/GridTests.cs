using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Windows;
using Xceed.Grid;
using Xunit;

namespace JaldenexWorksiteWindows.Tests
{
    public class GridTests
    {
        // The create date: one of the numbers the stand-in keeps as 056's WSCaptions names them.
        private const imProfileAttributeID CreateDate = (imProfileAttributeID)11;

        /// <summary>Rows as the data adapter writes them: the moniker and the create date (today).</summary>
        private static WSGridControl Show(WSOptions options, params string[] monikers)
        {
            var data = new WorkSiteDataSet();
            foreach (string moniker in monikers)
            {
                System.Data.DataRow row = data.WSMiner.NewRow();
                row["moniker"] = moniker;
                row[((int)CreateDate).ToString()] = System.DateTime.Now;
                data.WSMiner.Rows.Add(row);
            }
            var grid = new WSGridControl();
            grid.View = WSCaptions.ViewTypes.DocumentView;
            grid.Options = options;
            grid.DataSource = new BindingSource(data, "WSMiner");
            return grid;
        }

        // Rule: the grid shows the view's selected columns in their order and widths, and groups by the
        // group-by columns.
        [Fact]
        public void ColumnsAndGroupingFollowTheSettings()
        {
            using (var dms = new Dms())
            {
                var options = new WSOptions { Session = dms.Session, ViewType = WSOptions.ViewTypes.Document };
                // The user's group-by file is made from the defaults at the first read of the group-by columns.
                Assert.Empty(options.GroupByCols);
                Assert.True(options.AddGroupByColumn(CreateDate));
                // (the table has a column for each attribute the DMS type library names)
                imProfileAttributeID first = options.SelectedCols.First(c => System.Enum.IsDefined(typeof(imProfileAttributeID), c.AttrId)).AttrId;
                options.SetWidth(first, 250);

                using (WSGridControl control = Show(options, "a", "b"))
                {
                    GridControl grid = control.XceedGridControl;
                    string[] expected = options.SelectedCols.Select(c => ((int)c.AttrId).ToString())
                        .Where(name => grid.Columns[name] != null).ToArray();
                    Assert.NotEmpty(expected);
                    Assert.Equal(expected, grid.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => c.FieldName).ToArray());
                    Assert.Equal(250, grid.Columns[((int)first).ToString()].Width);

                    // Both documents were created today: one group holding both rows.
                    Group today = Assert.Single(grid.Groups);
                    Assert.Equal(2, today.GetSortedDataRows(true).Count);
                }
            }
        }

        private class DateGroup : WSCustomGroup
        {
            public string Title(System.DateTime date)
            {
                System.DateTime key;
                return DateToGroup(date, out key);
            }
        }

        // Rule: the current week starts on the culture's first weekday at or before today, so two days ago
        // is in it whichever weekday the culture starts with (here the weekday after today's).
        [Fact]
        public void DatesOfTheCurrentWeekAreTitledByTheirWeekday()
        {
            System.Globalization.CultureInfo saved = System.Threading.Thread.CurrentThread.CurrentCulture;
            var culture = (System.Globalization.CultureInfo)saved.Clone();
            culture.DateTimeFormat.FirstDayOfWeek = (System.DayOfWeek)(((int)System.DateTime.Today.DayOfWeek + 1) % 7);
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            try
            {
                System.DateTime date = System.DateTime.Today.AddDays(-2);
                Assert.Equal(date.DayOfWeek.ToString(), new DateGroup().Title(date));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}

using System.Linq;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Lorrono.weldaVo.WorkSite.Windows;
using Xceed.Grid;
using Xunit;

namespace LorronoWorkSiteWindows.Tests
{
    public class GridTests
    {
        private static ElmeVelControl ShowContents(Dms dms, IManContents contents)
        {
            ContextItems context = new ContextItemsClass();
            context.Add("SelectedIManSession", dms.Session);
            context.Add("IManContents", contents);
            var control = new ElmeVelControl();
            control.ContextItems = context;
            control.SetView("", (int)WSCaptions.ViewTypes.DocView);
            control.Refresh();
            return control;
        }

        private static IManContents SearchAll(Dms dms)
        {
            IManProfileSearchParameters parameters = dms.Session.DMS.CreateProfileSearchParameters();
            return dms.Session.PreferredDatabase.SearchDocuments(parameters, true);
        }

        [Fact]
        public void SearchResultsShowInTheChosenColumnsGroupedAndSortedAsTheSettingsSay()
        {
            using (var dms = new Dms())
            {
                dms.CheckIn("Lease agreement");
                dms.CheckIn("Board minutes");
                Dms.WriteUserSettings("Document.xml", Settings.Columns(
                    Settings.Property(imProfileAttributeID.imProfileDescription, 220, sorted: true) +
                    Settings.Property(imProfileAttributeID.imProfileCreateDate, 120),
                    Settings.Property(imProfileAttributeID.imProfileAuthor)));
                Dms.WriteUserSettings("GroupBy.xml", Settings.GroupBy(Settings.Property(imProfileAttributeID.imProfileCreateDate)));

                using (ElmeVelControl control = ShowContents(dms, SearchAll(dms)))
                {
                    GridControl grid = control.XceedGridControl;
                    // Column titles are the database's captions of the attributes.
                    IManAttributeDefinitions definitions = dms.Session.PreferredDatabase.AttributeDefinitions;
                    Assert.Equal(new[] { definitions.ItemByID(imProfileAttributeID.imProfileDescription).Caption, definitions.ItemByID(imProfileAttributeID.imProfileCreateDate).Caption },
                        grid.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => c.Title).ToArray());
                    Assert.Equal(220, grid.Columns[((int)imProfileAttributeID.imProfileDescription).ToString()].Width);

                    Group today = Assert.Single(grid.Groups);
                    Assert.Equal("Today", today.Title);
                    string description = ((int)imProfileAttributeID.imProfileDescription).ToString();
                    // The description column is sorted ascending (the DMS may hold other documents of today).
                    string[] shown = today.GetSortedDataRows(true).Select(r => (string)r.Cells[description].Value).ToArray();
                    Assert.Contains("Board minutes", shown);
                    Assert.Contains("Lease agreement", shown);
                    Assert.Equal(shown.OrderBy(x => x, System.StringComparer.CurrentCulture).ToArray(), shown);
                }
            }
        }

        [Fact]
        public void RemovingADocumentTakesAllItsVersionsOutOfTheGrid()
        {
            using (var dms = new Dms())
            {
                IManDocument first = dms.CheckIn("Expert report");
                string file = System.IO.Path.Combine(dms.Root, "second.txt");
                System.IO.File.WriteAllText(file, "v2");
                object errors = null;
                IManDocument second = first.CheckIn(file, imCheckinDisposition.imCheckinNewVersion, default(imCheckinOptions), ref errors);
                IManDocument other = dms.CheckIn("Witness list");
                Dms.WriteUserSettings("Document.xml", Settings.Columns(Settings.Property(imProfileAttributeID.imProfileDescription), ""));

                using (ElmeVelControl control = ShowContents(dms, SearchAll(dms)))
                {
                    string[] before = Monikers(control);
                    Assert.Contains(second.ObjectID, before);
                    Assert.Contains(other.ObjectID, before);

                    control.RemoveItems(new object[] { first });

                    string[] after = Monikers(control);
                    Assert.DoesNotContain(first.ObjectID, after);
                    Assert.DoesNotContain(second.ObjectID, after);
                    Assert.Contains(other.ObjectID, after);
                }
            }
        }

        private static string[] Monikers(ElmeVelControl control)
        {
            return control.XceedGridControl.DataRows.Select(r => (string)r.Cells["moniker"].Value).ToArray();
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

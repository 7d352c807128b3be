using System;
using System.Collections.Generic;
using System.Globalization;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Search;
using Xunit;

namespace JaldenexWorksite.Tests
{
    public class SearchTests
    {
        // Job: a typed query is parsed into search parameters that find what the DMS holds.
        [Fact]
        public void TypedQueryFindsTheStoredDocument()
        {
            using (var dms = new Dms())
            {
                dms.CheckIn("budget report", "JSMITH");
                dms.CheckIn("lunch menu", "MARY");
                bool emailOnly;
                IManContents found = Helper(dms).DoSearch("author: jsmith", out emailOnly);

                Assert.Equal(new[] { "budget report" }, Descriptions(found));
            }
        }

        // Job: a profile search on a field alone (no full-text criterion), as the Miner's search pane hands it over.
        [Fact]
        public void FieldProfileSearchFindsTheStoredDocument()
        {
            using (var dms = new Dms())
            {
                dms.CheckIn("budget report", "JSMITH");
                dms.CheckIn("lunch menu", "MARY");
                IManProfileSearchParameters parameters = dms.DMS.CreateProfileSearchParameters();
                parameters.Add(imProfileAttributeID.imProfileAuthor, "JSMITH");

                IManContents found = Helper(dms).DoSearch(parameters);

                Assert.NotNull(found);
                Assert.Equal(new[] { "budget report" }, Descriptions(found));
            }
        }

        // What the client (041 WESMainForm) hands the search: the DMS and its logged-in session.
        static SDSearchHelper Helper(Dms dms)
        {
            ContextItems items = new ContextItemsClass();
            items.Add("NRTDMS", dms.DMS);
            items.Add("NRTSession", dms.Session);
            return new SDSearchHelper(items);
        }

        static List<string> Descriptions(IManContents found)
        {
            var descriptions = new List<string>();
            foreach (IManDocument doc in found)
                descriptions.Add(doc.Description);
            return descriptions;
        }

        // Rule: several values of a multi-value field are OR-ed inside one field clause. (The class field: the parser
        // types a field through WSCaptions' numbered table, so this also checks the stand-in numbers class as that table does.)
        [Fact]
        public void MultipleValuesAreOredInOneClause()
        {
            using (var dms = new Dms())
            {
                // As the query box (QueryBox.cs) runs the keyword parser.
                var parser = new WSKeywordParser();
                parser.Session = dms.Session;
                parser.DMSObject = dms.DMS;
                bool emailOnly = false;
                parser.ParseQuery("class: memo;letter", dms.Session.PreferredDatabase, ref emailOnly, false, string.Empty, false);
                // The field clauses go to the server as the full-text criterion of the profile search.
                IManProfileSearchParameter fullText = parser.ProfileSearchParameters.ItemByAttribute(imProfileAttributeID.imProfileAttributeIDText);
                Assert.Contains("CLASS:(memo OR letter)", fullText.Value);
            }
        }

        // Rule: "=<date>" on a date field limits it to that day, from its first to its last second.
        [Fact]
        public void EqualDateLimitsTheFieldToThatDay()
        {
            using (var dms = new Dms())
            {
                var parser = new WSKeywordParser();
                parser.Session = dms.Session;
                parser.DMSObject = dms.DMS;
                bool emailOnly = false;
                var day = new DateTime(2024, 1, 2);
                parser.ParseQuery("edited:=" + day.ToString("d", CultureInfo.CurrentCulture), dms.Session.PreferredDatabase, ref emailOnly, false, string.Empty, false);
                IManProfileSearchParameter fullText = parser.ProfileSearchParameters.ItemByAttribute(imProfileAttributeID.imProfileAttributeIDText);
                Assert.NotNull(fullText);
                Assert.Equal("EDITDATE_GE:(\"" + day.ToString("G", CultureInfo.InvariantCulture) + "\") AND EDITDATE_LT:(\""
                    + day.AddDays(1).AddSeconds(-1).ToString("G", CultureInfo.InvariantCulture) + "\")", fullText.Value);
            }
        }
    }
}

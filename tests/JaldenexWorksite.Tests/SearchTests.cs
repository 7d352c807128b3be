using System.Collections.Generic;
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
                ContextItems items = new ContextItemsClass();
                items.Add("NRTDMS", dms.DMS);
                var helper = new SDSearchHelper(items);

                bool emailOnly;
                IManContents found = helper.DoSearch("author: jsmith", out emailOnly);

                var descriptions = new List<string>();
                foreach (IManDocument doc in found)
                    descriptions.Add(doc.Description);
                Assert.Equal(new[] { "budget report" }, descriptions);
            }
        }

        // Rule: several values of a multi-value field are OR-ed inside one field clause.
        [Fact]
        public void MultipleAuthorsAreOredInOneClause()
        {
            using (var dms = new Dms())
            {
                var parser = new WSKeywordParser();
                parser.DMSObject = dms.DMS;
                bool emailOnly;
                parser.Parse("author: jsmith;mary", out emailOnly);
                Assert.Contains("AUTHOR:(jsmith OR mary)", parser.FullText);
            }
        }
    }
}

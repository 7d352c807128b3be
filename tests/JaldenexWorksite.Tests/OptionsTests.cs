using Jaldenex.Worksite.Windows;
using Xunit;

namespace JaldenexWorksite.Tests
{
    public class OptionsTests
    {
        // Job: the search window's settings are kept per user, over the install's default file.
        // Rule: a stored 0 rows reads as unset, so the default file's value comes back.
        [Fact]
        public void MaxRowsIsKeptPerUserAndZeroFallsBackToTheDefault()
        {
            using (new Dms())
            {
                Assert.Equal(500, new WSOptions().MaxRows);

                new WSOptions().MaxRows = 200;
                Assert.Equal(200, new WSOptions().MaxRows);

                new WSOptions().MaxRows = 0;
                Assert.Equal(500, new WSOptions().MaxRows);
            }
        }
    }
}

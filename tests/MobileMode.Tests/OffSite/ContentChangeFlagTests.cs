using Com.Jaldenex.MobileMode.OffSite;
using Xunit;

namespace MobileMode.Tests.OffSite
{
    /// <summary>
    /// The Status flag of the main database: an offline change (1) is reported once by
    /// anyContentChanges (becomes 2) and stays until MarkAllContentChangesResolved; a change noted
    /// after the report is not lost by resolving.
    /// </summary>
    [Collection("offsite repository")]
    public class ContentChangeFlagTests
    {
        [Fact]
        public void AnOfflineChangeStaysReportedUntilResolvedAndALaterChangeSurvivesTheResolve()
        {
            TestRepository.Use();
            OffSiteMainDbUtils.MarkAllContentChangesResolved();

            OffSiteMainDbUtils.noteContentChange();
            Assert.True(OffSiteMainDbUtils.anyContentChanges());
            Assert.True(OffSiteMainDbUtils.anyContentChanges());

            OffSiteMainDbUtils.MarkAllContentChangesResolved();
            Assert.False(OffSiteMainDbUtils.anyContentChanges());

            OffSiteMainDbUtils.noteContentChange();
            OffSiteMainDbUtils.MarkAllContentChangesResolved();   // flag 1 was never reported: kept
            Assert.True(OffSiteMainDbUtils.anyContentChanges());
            OffSiteMainDbUtils.MarkAllContentChangesResolved();
        }
    }
}

using System;
using weldaVo.Utilities;
using Xunit;

namespace weldaVo.Utilities.Tests
{
    /// <summary>
    /// Dates from the REST server arrive as Unix seconds and go through FromUnixTime.
    /// </summary>
    public class MiscUtilityTests
    {
        [Fact]
        public void FromUnixTime_GivesUtcAfterTheEpoch_AndZeroGivesMinValue()
        {
            DateTime day = MiscUtility.FromUnixTime(86400);

            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), day);
            Assert.Equal(DateTimeKind.Utc, day.Kind);
            Assert.Equal(DateTime.MinValue, MiscUtility.FromUnixTime(0));
        }
    }
}

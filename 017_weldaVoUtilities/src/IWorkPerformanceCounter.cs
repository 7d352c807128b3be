/*
 * Wraps a System.Diagnostics PerformanceCounter and exposes its RawValue, the counter's current
 * uncalculated sample. The static factory builds the counter from category, counter and instance
 * names plus a read-only flag, then returns it wrapped. Object hands back the wrapped counter for
 * calls the wrapper does not forward.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkPerformanceCounter : IfIWorkPerformanceCounter
    {
        PerformanceCounter PerformanceCounter { get; set; }

        public IWorkPerformanceCounter(PerformanceCounter c)
        {
            PerformanceCounter = c;
        }

        #region IfIWorkPerformanceCounter Members

        public PerformanceCounter Object => PerformanceCounter;

        public long RawValue => PerformanceCounter.RawValue;

        public static Func<string, string, string, bool, IfIWorkPerformanceCounter>
            CreateInstanceStringStringStringBool =
                (categoryName, counterName, instanceName, readOnly) =>
                    new IWorkPerformanceCounter(new PerformanceCounter(categoryName, counterName, instanceName,
                        readOnly));

        #endregion
    }
}

/*
 * Supplies the local current time through a replaceable static delegate.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkDateTime
    {
        public static Func<DateTime> Now = () => DateTime.Now;
    }
}

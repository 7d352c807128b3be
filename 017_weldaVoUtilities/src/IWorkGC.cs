/*
 * Forwards GC.SuppressFinalize through a static delegate that other code may replace.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkGC
    {
        public static Action<object> SuppressFinalize = obj => GC.SuppressFinalize(obj);
    }
}

/*
 * Blocks the calling thread for the given number of milliseconds, through a static delegate that
 * any code can replace.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    [ExcludeFromCodeCoverage]
    public class IWorkThread
    {
        public static Action<int> Sleep = millisecondsTimeout => Thread.Sleep(millisecondsTimeout);
    }
}

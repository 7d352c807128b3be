/*
 * Controls a profiler that can be checked for being enabled, then started and stopped, with Stop
 * waiting 5000 by default.
 */
using System;

namespace weldaVo.IWInterfaces
{
    public interface IWDotMemoryProfiler : IDisposable
    {
        bool IsEnabled { get; }
        bool Start();
        bool Stop(int waitInterval = 5000);
    }
}

using System;
using System.Timers;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWTimer : IDisposable
#else
    public interface IWTimer : IDisposable
#endif
    {
        void Start();
        void Stop();

        double Interval { get; set; }

        event ElapsedEventHandler Elapsed;
    }
}

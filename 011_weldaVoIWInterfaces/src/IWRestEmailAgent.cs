using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestEmailAgent : IDisposable
#else
    public interface IWRestEmailAgent : IDisposable
#endif
    {
    }
}

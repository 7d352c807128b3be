using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestWorkspaceAgent : IDisposable
#else
    public interface IWRestWorkspaceAgent : IDisposable
#endif
    {
    }
}

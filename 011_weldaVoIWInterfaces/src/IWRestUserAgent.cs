using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestUserAgent : IDisposable
#else
    public interface IWRestUserAgent : IDisposable
#endif
    {
        IWUser[] LookupUsers(IWRestQuery query);

        IWUser GetUser(string userId, string database=null);
    }
}

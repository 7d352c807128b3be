using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWServerCompatibilityChecker
#else
    [ComVisible(true)]
    [Guid("3AA4A2EE-2B7F-4F8B-9F66-B1494F482DB9")]
    public interface IWServerCompatibilityChecker
#endif
    {
        bool IsCapabilityAvailable(EnumCapability capability);

        string WebUrlPrefix { get; }
    }
}

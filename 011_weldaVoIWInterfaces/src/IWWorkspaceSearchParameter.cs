using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWWorkspaceSearchParameter
#else
    [ComVisible(true)]
    [Guid("0881F0FC-5060-4588-964C-EA065ECBACA7")]
    public interface IWWorkspaceSearchParameter
#endif
    {
        WWorkspaceSearchAttributeID Attribute { get; }
        string Value { get; set; }
    }
}

using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWWorkspaceSearchParameters : IEnumerable
#else
    [ComVisible(true)]
    [Guid("9F774C28-7E52-4D3A-A638-95648B8D1392")]
    public interface IWWorkspaceSearchParameters : IEnumerable
#endif
    {
        IWWorkspaceSearchParameter Add(WWorkspaceSearchAttributeID AttributeToAdd, string ValueToAdd);
        void Clear();
        bool Contains(WWorkspaceSearchAttributeID AttributeToTestFor);
    }
}

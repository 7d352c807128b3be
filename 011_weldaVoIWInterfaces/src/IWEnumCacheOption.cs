/*
 * Values are set explicitly as 0, 1 and 2, so reordering members keeps their meaning.
 */
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    public enum IWEnumCacheOption : int
    {
        Default = 0,
        RemoveContextItemByOwner = 1,
        Hidden = 2,
    }
}

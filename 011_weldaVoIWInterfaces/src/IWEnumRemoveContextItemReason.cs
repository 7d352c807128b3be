/*
 * COM-visible context-item removal reasons, where Unknown is 0 and Replace through Underused run
 * from 1 to 5.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumRemoveContextItemReason
    {
        Unknown = 0,
        Replace,
        Expired,
        Remove,
        Removed,
        Underused
    }
}

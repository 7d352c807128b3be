/*
 * COM-visible check-in choice where 0 releases the checkout and 1 keeps it.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumCheckinOption
    {
        iwDontKeepCheckedOut,
        iwKeepCheckedOut
    }
}

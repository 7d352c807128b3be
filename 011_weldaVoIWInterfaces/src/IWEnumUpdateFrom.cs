/*
 * COM-visible trigger of an update where 0 is open, 1 is close and 2 is save.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumUpdateFrom
    {
        iwOpen,
        iwClose,
        iwSave
    }
}

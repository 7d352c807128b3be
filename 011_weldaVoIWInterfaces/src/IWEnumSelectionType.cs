/*
 * COM-visible selection count kind where 0 is none, 1 is single and 2 is multiple.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumSelectionType
    {
        iwNone,
        iwSingle,
        iwMultiple
    }
}

/*
 * COM-visible selection kinds numbered 0 to 3, where zero is iwMMUnknown.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumMMSelection
    {
        iwMMUnknown,
        iwMMMainDoc,
        iwMMDataSource,
        iwMMHeaderSource
    }
}

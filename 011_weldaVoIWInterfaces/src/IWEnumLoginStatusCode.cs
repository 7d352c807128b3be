/*
 * COM-visible login status with explicit values, so reordering the members does not change them.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumLoginStatusCode
    {
        None = 0,
        Error = 1,
        SilentLoginNotAllowed = 2
    }
}

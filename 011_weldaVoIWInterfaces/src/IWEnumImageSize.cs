/*
 * COM-visible image sizes whose values are positions, not pixels, so iw16Image is 1 and iw256Image
 * is 5.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumImageSize
    {
        iw0Image,
        iw16Image,
        iw32Image,
        iw64Image,
        iw128Image,
        iw256Image,
        iwCustomImage
    }
}

/*
 * COM-visible choice of main document source, numbered 0 to 3 with iwMMMainUnknown as zero.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumMMMainDocumentSelection
    {
        iwMMMainUnknown,
        iwMMActiveDocument,
        iwMMPortableDocument,
        iwMMWorkSiteDocument
    }
}

/*
 * COM-visible form kinds numbered from 0 in declaration order, so a zero-initialized value is
 * iwUnknown.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumFormType
    {
        iwUnknown,
        iwBrowseForm,
        iwFileOpenForm,
        iwFileSaveForm,
        iwPortableFileOpenForm,
        iwPortableFileSaveForm,
        iwNewVersionForm,
        iwPortableNewVersionForm,
    }
}

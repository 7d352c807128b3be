/*
 * COM-visible save choices numbered 0 to 7 in declaration order, with iwUnknown as zero and
 * iwLocalSave last at 7.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumSaveDisposition
    {
        iwUnknown,
        iwSaveAsNewVersion,
        iwSaveAsNewDocument,
        iwSaveReplaceOriginal,
        iwSaveReplaceDocumentOnly,
        iwSaveReplaceProfileOnly,
        iwUnlockDocument,
        iwLocalSave
    }
}

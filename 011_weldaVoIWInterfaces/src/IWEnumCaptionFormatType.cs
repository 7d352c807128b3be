/*
 * COM-visible enum of caption and file-name format kinds, numbered from zero in declaration order.
 * COM callers see only the integer values, so inserting or reordering members shifts every later
 * value.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumCaptionFormatType
    {
        iwFileCaptionFormat,
        iwDefaultFileFormat,
        iwNoNumberFileFormat,
        iwFooterFormat,
        iwFileNameSizeFormat,
        iwFileCompareFormat,
        iwMessageFormat,
        iwOfflineNewDocumentFormat,
        iwOfflineNewVersionFormat,
        iwFileShortcutFormat,
        iwFileShortcutDescriptionFormat,
        iwBackstageFileFormatSection1,
        iwBackstageFileFormatSection2,
        iwAttachmentFileNameFormat,
        iwWebDownloadFileNameFormat,
        iwWebDownloadVersionFormat
    }
}

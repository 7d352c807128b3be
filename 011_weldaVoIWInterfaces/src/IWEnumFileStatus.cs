/*
 * COM-visible file status values numbered from 0 in declaration order. The unknown status is last
 * at 12 rather than 0, so a zero-initialized value reads as iwFileCleanedUp.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumFileStatus
    {
        iwFileCleanedUp,
        iwFileIsCheckedOut,
        iwFileIsInUse,
        iwFileDeclaredRecord,
        iwFileIsNotCheckedOut,
        iwFileIsNotCheckedOutButModified,
        iwFileIsNotCheckedOutByMe,
        iwFileIsNotInWorkSite,
        iwFileDoesNotExist,
        iwEcho,
        iwFileWSSameType,
        iwFileWSDiffType,
        iwFileStatusUnknown
    }
}

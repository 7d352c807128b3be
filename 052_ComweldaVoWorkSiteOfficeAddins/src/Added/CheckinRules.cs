// Names ConnectWord's check-in and compare code uses that neither copy of the add-in defines: the "PreserveOldVersion"
// option values (MiscUtils.GetPreserveOldVersionInfo: 1 = check in as a new version, 2 = as a new document, as the
// check-in command of part 050 reads them), FileUtil.IsWorkSiteFileModified's "modified" result (1), the check-in
// command's version-control answer for a document whose versions are not edited (1, "Version Editing" = 1), and the
// operation codes handed to extensibility clients with FireMergeDocuments (0 = none).
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal enum CheckinOption
    {
        CHECKIN_OPTION_AS_NEW_VERSION = 1,
        CHECKIN_OPTION_AS_NEW_DOCUMENT = 2,
    }

    internal enum FileVersionModified
    {
        EXISTING_WORKSITE_DOCUMENT_MODIFIED = 1,
    }

    internal static class VersionControlInfo
    {
        public const int EXISTING_WORKSITE_DOCUMENT = 1;
    }

    internal enum FmtExEventOperationType
    {
        FmtExEventOperation_Compare = 1,
        FmtExEventOperation_CompareDocuments = 2,
        FmtExEventOperation_MergeCurrent = 3,
        FmtExEventOperation_MergeNew = 4,
    }
}

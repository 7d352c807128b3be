/*
 * Declares a file's settable full name and six read-write boolean flags, as an internal contract
 * with no behaviour of its own.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins.Interfaces
{
    interface IPendingFile
    {
        bool ForceAutoversionAfterClose { get; set; }

        string FullName { get; set; }

        bool NewVersionOrDocument { get; set; }

        bool ReadOnly { get; set; }

        bool ResetClipboard { get; set; }

        bool SyncFileModifyTime { get; set; }

        bool UndoCheckout { get; set; }
    }
}

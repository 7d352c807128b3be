namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwEMMFilingFolderForm : IfiwForm
#else
    public interface IfiwEMMFilingFolderForm : IfiwForm
#endif
    {
        IWFolder Folder { get; set; }

        object MAPIFolder { set; }

        /// <summary>
        /// Must be called before ShowForm() to establish the business operation. If edit mode
        /// is false, other values must not be true.
        /// </summary>
        bool EditMode { get; }

        string FilingLocationFolderAsJson { get; }

        bool LeaveMessagesInOutlookAfterFiling { get; }

        bool FileMessagesAsPrivate { get; }

        bool MapAllSubfolders { get; }
    }
}

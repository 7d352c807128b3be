namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Operation of an email filing request.
    /// </summary>
    [ComVisible(true)]
    public enum WEMOperation
    {
        wemopfiling
    }

    /// <summary>
    /// How an email filing request was made.
    /// </summary>
    [ComVisible(true)]
    public enum WEMFilingRequestType
    {
        wemtypebyrule
    }

    /// <summary>
    /// Status code of a folder mapping request (0 on success).
    /// </summary>
    [ComVisible(true)]
    public enum WEMFolderMappingStatus
    {
    }
}

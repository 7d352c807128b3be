namespace weldaVo.iwObjects
{
    /// <summary>
    /// Kind of activity an IPC message carries.
    /// </summary>
    public enum WIPCActivityType
    {
        Unknown = 0,
        Prompt,
        Restart,
        UpdateAvailable,
        UpdateChecked,
        UpdateDownloaded,
        UpdateInstalled,
        Download,
        OfflineListing
    }
}

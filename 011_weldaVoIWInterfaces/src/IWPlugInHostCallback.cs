namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Called around each download so timings can be measured.
    /// </summary>
    public interface IWPlugInHostCallback
    {
        /// <summary>
        /// Callback before document download. Client side applications can use this to measure performace.
        /// </summary>
        void OnBeforeDocumentDownload(IWDocument wdoc, string serverName, string downloadFilePath);

        /// <summary>
        /// Callback after document download. Client side applications can use this to measure performace.
        /// </summary>
        void OnAfterDocumentDownload(IWDocument wdoc, string serverName, string downloadFilePath);
    }
}

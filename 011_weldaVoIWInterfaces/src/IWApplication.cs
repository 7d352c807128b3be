using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Provides a new way for Offline processing to opening documents outside an weldaVo installed Office. 
    /// It provides a way to map virtual offline name and real office runtime path name. 
    /// It also provides a managed COM interface to add and remove names mapping on request.
    /// </summary>
    [GuidAttribute("FC92D5B1-A749-4FFB-8062-FDA4D71A6750"),
    ComVisible(true)]
    public interface IWApplication
    {
        /// <summary>
        /// Indicates if the file is opened properly and how it is open.
        /// </summary>
        /// <param name="fileName">File name to open.</param>
        /// <param name="fileType">File open flags to indicate whether it is offline or online document.</param>
        /// <param name="Cancel">True to cancel opening.</param>
        /// <returns>Returns 1 if opened properly, 0 if it is not opened.</returns>
        int OpenDocument(
            string fileName, 
            IWEnumAttemptFileOperation fileType,
            ref bool Cancel);


        /// <summary>
        /// Indicates if it has removed file from file open mru list.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>True if successful.</returns>
        bool RemoveFromFileMRU(string fileName);
    }
}

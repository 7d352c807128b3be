using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Specifies the conflict resolution options to be used in the compare and combine UI
    /// </summary>
    [Guid("0C161ABD-29AB-4660-8CE0-C3920518B300"),
    ComVisible(true)]
    public enum IEnumConflictResolution
    {
        /// <summary>
        /// No Conflict
        /// </summary>
        NoConflict = 0,
        /// <summary>
        /// Cannot Detect
        /// </summary>
        CannotDetect = 1,
        /// <summary>
        /// Resolve as a new document
        /// </summary>
        AsNewDocument = 2,
        /// <summary>
        ///  Resolve as a new version
        /// </summary>
        AsNewVersion = 3,
        /// <summary>
        ///  Discard the Offline Copy
        /// </summary>
        Discard = 4,
        /// <summary>
        ///  Decide Later
        /// </summary>
        DecideLater = 5                
    }
}

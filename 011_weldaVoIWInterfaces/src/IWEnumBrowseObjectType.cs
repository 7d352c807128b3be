/*
 * Lists browse sources, numbered in order from iwUnknown at 0.
 */
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    public enum IWEnumBrowseObjectType : int
    {
        iwUnknown = 0,
        iwRecentFiles,
        iwRecentMatters,
        iwRecentClients,
        iwRecentFolders,
        iwRecentEmails,
        iwGetDocInfo,
        iwGetDocIsLatest,
        iwMyMatters,
        iwCheckedoutDocs,
        iwFavorites,
        /// <summary>
        /// Implicit numbering makes iwBrowseContainer equal to 11; adding a member above it shifts
        /// this value.
        /// </summary>
        iwBrowseContainer
    }
}

/*
 * Names the kinds of local file with fixed codes 0 to 6, where 0 stands for an unknown kind.
 */
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Kinds of local files.
    /// </summary>
    [ComVisible(true)]
    public enum EnumFileType
    {
        Unknown = 0,
        Online = 1,
        Offline = 2,
        Smart = 3,
        Coauthored = 4,
        WorkDrive = 5,
        NotSupported = 6
    }
}

using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// DB Type
    /// </summary>
    [Guid("441FDB37-F092-40DE-8951-7564B3FD8FC2"),
    ComVisible(true)]
    public enum IEnumDBType
    {
        /// <summary>
        /// WorkSite DB Type
        /// </summary>
        WorkSite = 0,
        /// <summary>
        ///  Linksite DB Type
        /// </summary>
        LinkSite = 1,
        /// <summary>
        /// Unknown DB types
        /// </summary>
        UnknownDB = 2
    }
}

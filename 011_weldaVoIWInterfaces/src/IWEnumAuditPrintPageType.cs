using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    public enum IWEnumAuditPrintPageType : int
    {
        /// <summary>
        /// Explicit 0 and 1. Any further value needs its own explicit number.
        /// </summary>
        None = 0,	// User will not be asked about This.
        All = 1
    }
}

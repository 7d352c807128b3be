using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Capabilities that can be queried.
    /// </summary>
    [ComVisible(true)]
    public enum EnumCapability
    {
        /// <summary>
        /// The only capability so far; the value 0 is fixed for callers.
        /// </summary>
        ReuseWebForms = 0
    }
}

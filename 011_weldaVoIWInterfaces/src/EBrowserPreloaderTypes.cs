using System;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Used to indicate which browser preloader to use.
    /// </summary>
    [Flags]
    public enum EBrowserPreloaderTypes
    {
        /// <summary>
        /// Not supported.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Flag associated with the FilePicker.
        /// </summary>
        FilePicker = 1,

        /// <summary>
        /// Flag associated with all browsers.
        /// </summary>
        All = FilePicker,
    }
}

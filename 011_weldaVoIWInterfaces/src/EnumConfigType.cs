using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Configuration types.
    /// </summary>
    [ComVisible(true)]
    public enum EnumConfigType
    {
        /// <summary>
        /// COM-visible values; keep the numbers stable, because COM clients pass them as integers.
        /// </summary>
        EnumCaption = 0,
        EnumSysConfig = 1,
        EnumTypeMapping = 2,
        EnumbOfficeIntegration = 3,
        EnumEmailTemplate = 4,
        // Names the configuration download callers use.
        CONFIG_CAPTIONS = EnumCaption,
        CONFIG_SYSTGEM = EnumSysConfig,
        CONFIG_TYPEMAPPING = EnumTypeMapping
    }
}

/*
 * Keeps two static, writable fields shared by all code in this assembly.
 */
using Com.Jaldenex.WorkSite.weldaVo;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    class GridCommon
    {
        public static IManStrings defaultDatabases = new ManStringsClass();

        public static bool m_bUseSystemDates = true;
    }
}

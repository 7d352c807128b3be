// Members of RegistryHandler that callers name.
namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class RegistryHandler
    {
        /// <summary>The property set of Internet headers, where the x-ws* headers of a filed message are named properties.</summary>
        public static string Constant_Guid = "{00020386-0000-0000-C000-000000000046}";

        /// <summary>Values of MapSubFoldersDefaultState: the "map all subfolders" box unchecked, checked, or not offered.</summary>
        public enum MapSubFoldersOption
        {
            OPTION_UNCHECKED = 0,
            OPTION_CHECKED = 1,
            OPTION_NOTREQUIRED = 2,
        }
    }
}

namespace weldaVo.Utilities
{
    using System;
    using System.IO;

    /// <summary>
    /// The weldaVo Work folder of the current user (local application data) and its Configs
    /// folder, where downloaded and user configuration files are kept.
    /// </summary>
    public static class SysWorkFolder
    {
        public static string Root
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "weldaVo", "Work");
            }
        }

        public static string ConfigureFolder
        {
            get { return Path.Combine(Root, "Configs"); }
        }
    }
}

using System.Collections.Generic;
using System.IO;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Locations of one kind of downloaded configuration: the staging folder, the default folder
    /// and folders set aside for particular file names.
    /// </summary>
    internal abstract class WConfigRepo
    {
        public abstract string GetDownloadRootFolder();

        protected abstract string GetDefaultConfigFolder();

        protected abstract string GetSpecificConfigurationPath(string fileName);

        public abstract Dictionary<string, string> GetSpecificConfigurationPaths();

        public abstract string ConfigFieldName { get; }

        public abstract string SettingCategory { get; }

        public string GetDefaultConfigFilePath()
        {
            return GetDefaultConfigFolder();
        }

        /// <summary>
        /// Folder a file of this name belongs in: its own folder when one is set, else the default.
        /// </summary>
        public string GetConfigFilePath(string fileName)
        {
            return GetSpecificConfigurationPath(fileName) ?? GetDefaultConfigFolder();
        }

        public bool ConfigFileExists(string fileName)
        {
            return File.Exists(Path.Combine(GetConfigFilePath(fileName), fileName));
        }
    }
}

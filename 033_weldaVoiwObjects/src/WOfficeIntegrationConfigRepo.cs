/*
 * Supplies the office-integration paths and names that WConfigRepo works with. Downloads are
 * staged under SysWorkFolder.Root in "Downloads\Configs", and the default config folder is
 * "Configs" under the same root. Three named update files are mapped instead to a centralized
 * folder under the machine-wide application data folder. The field name "OfficeIntegration" and
 * the category "office.config" identify this configuration.
 */
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;

namespace weldaVo.iwObjects
{
    internal class WOfficeIntegrationConfigRepo : WConfigRepo
    {
        private const string OFFICE_INTEGRATION_CONFIG_FIELD_NAME = "OfficeIntegration";
        private const string OFFICE_INTEGRATION_SETTING_CATEGORY = "office.config";
        private const string OFFICE_INTEGRATION_CONFIG_FOLDER = @"Configs";
        private const string OFFICE_INTEGRATION_CONFIG_STAGING_FOLDER = @"Downloads\Configs";

        private const string AUTO_UPDATE_CENTRALIZED_CONFIGURATION = @"weldaVo\AgentServices\CentralizedConfigs";
        private const string UPDATE_CONFIGURATION_FILE_NAME = "update.ini";
        private const string UPDATE_INFORMATION_FILE_NAME = "updateinfo.json";
        private const string UPDATE_MANAGER_CONFIGURATION_FILE_NAME = "UpdateManagerConfiguration.xml";

        /// <summary>
        /// Maps a file name to the folder that holds it; the default comparer makes the lookup
        /// case-sensitive, so "Update.ini" is not found.
        /// </summary>
        private readonly Dictionary<string, string> specificConfigurationFilePaths = new Dictionary<string, string>();

        public WOfficeIntegrationConfigRepo()
        {
            // The folder is CommonApplicationData joined with
            // "weldaVo\AgentServices\CentralizedConfigs", and all three files share it.
            var autoupdateCentralizedConfiguration = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AUTO_UPDATE_CENTRALIZED_CONFIGURATION);
            specificConfigurationFilePaths.Add(UPDATE_CONFIGURATION_FILE_NAME, autoupdateCentralizedConfiguration);
            specificConfigurationFilePaths.Add(UPDATE_INFORMATION_FILE_NAME, autoupdateCentralizedConfiguration);
            specificConfigurationFilePaths.Add(UPDATE_MANAGER_CONFIGURATION_FILE_NAME, autoupdateCentralizedConfiguration);
        }

        public override string GetDownloadRootFolder()
        {
            return Path.Combine(SysWorkFolder.Root, OFFICE_INTEGRATION_CONFIG_STAGING_FOLDER);
        }

        protected override string GetDefaultConfigFolder()
        {
            return Path.Combine(SysWorkFolder.Root, OFFICE_INTEGRATION_CONFIG_FOLDER);
        }

        protected override string GetSpecificConfigurationPath(string fileName)
        {
            string result = null;

            // Any other file name gives null.
            if (specificConfigurationFilePaths.ContainsKey(fileName))
            {
                result = specificConfigurationFilePaths[fileName];
            }

            return result;
        }

        public override Dictionary<string, string> GetSpecificConfigurationPaths()
        { 
            // Returns the live dictionary, not a copy, so a caller's changes also affect
            // GetSpecificConfigurationPath.
            return specificConfigurationFilePaths;
        }

        public override string ConfigFieldName
        {
            get
            {
                return OFFICE_INTEGRATION_CONFIG_FIELD_NAME;
            }
        }

        public override string SettingCategory
        {
            get
            {
                return OFFICE_INTEGRATION_SETTING_CATEGORY;
            }
        }
    }
}

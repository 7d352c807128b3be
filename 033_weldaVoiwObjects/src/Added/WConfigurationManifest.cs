using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// The list of configuration files a download removes, kept as manifest.json in the download
    /// folder: [ { "FileName": "..." }, ... ]. No manifest means nothing to remove.
    /// </summary>
    internal class WConfigurationManifest
    {
        private const string MANIFEST_FILE_NAME = "manifest.json";

        public List<WConfigurationManifestEntry> ConfigurationManifestEntries { get; private set; } = new List<WConfigurationManifestEntry>();

        public void LoadConfigurationManifest(string folder)
        {
            string file = Path.Combine(folder, MANIFEST_FILE_NAME);
            ConfigurationManifestEntries = File.Exists(file)
                ? JsonConvert.DeserializeObject<List<WConfigurationManifestEntry>>(File.ReadAllText(file)) ?? new List<WConfigurationManifestEntry>()
                : new List<WConfigurationManifestEntry>();
        }

        public void DeleteConfigurationManifest(string folder)
        {
            string file = Path.Combine(folder, MANIFEST_FILE_NAME);
            if (File.Exists(file))
                File.Delete(file);
        }
    }

    internal class WConfigurationManifestEntry
    {
        public string FileName { get; set; }
    }
}

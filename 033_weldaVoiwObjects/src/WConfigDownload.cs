using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Management;
using Microsoft.Win32;
using Newtonsoft.Json;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Downloads server configuration files, but only from the home server. The workstation keeps a
    /// single home server, which a different server can take over only after 7 days without access.
    /// </summary>
    public abstract class WConfigDownload : WAdministrativeDownload
    {
        #region Abstract Members

        internal abstract WConfigRepo ConfigRepo { get; }

        /// <summary>
        /// The time the configuration files were last downloaded.
        /// </summary>
        protected abstract DateTime TimeLastDownloaded { get; }

        #endregion

        #region Private Data & Statics

        /// <summary>
        /// The registry key under the current user that stores the retrieval times of the configuration files.
        /// </summary>
        private const String CONFIG_FILE_DOWNLOAD_KEY = "Software\\weldaVo\\Work\\10.0\\Client\\Office\\ConfigFileDownload";

        private DateTime timeLastDownloaded = DateTime.MinValue;

        #endregion

        #region Construction etc...

        protected WConfigDownload(IiClientV2 webAPIService, Int32 hoursToDownload)
            : base(hoursToDownload)
        {
            this.webAPIService = webAPIService;
        }

        #endregion

        #region Downloading / Updating Config Files

        /// <summary>
        /// Executes the admin action to download and the configuration file.
        /// Leverages the frequency for download within the admin download framework to determine when the
        /// configuration file should be downloaded.
        /// </summary>
        /// <param name="clientProcessID"></param>
        /// <param name="cookie"></param>
        public override void ExecuteDownload(Int32 clientProcessID, WAdministrativeDownloadCookie cookie)
        {
            // This queries the server for file information before the time check, so it makes a
            // network call on every execution, and it may switch the instance to the legacy API.
            if (ConfigFilesExist() && TimeToDownload(TimeLastDownloaded) == false)
                return;

            // Working out the status has side effects: it writes the home server file, either
            // claiming a new home or refreshing the access time.
            HomeServerStatus serverStatus = ServerIsHomeServer();

            // A new home server means the local files came from another server, so they are
            // deleted before the download to keep the two servers' files from mixing.
            if (serverStatus == HomeServerStatus.IsNewHome)
                ClearConfigurationFiles();
            else if (serverStatus == HomeServerStatus.IsNotHome)
                return;

            DownloadConfigFile();
        }


        /// <summary>
        /// Saves the home server information.
        /// </summary>
        /// <param name="serverName">The name of the server to be saved as the home server.</param>
        /// <param name="lastAccessedDateTime">The last accessed time on the server name.</param>
        protected void SetHomeServer(string serverName, DateTime lastAccessedDateTime)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The declaration is inserted in front of the root below, because XML requires it to
            // be the first node.
            XmlDeclaration deviceEnrollmentXMLDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement thirdpartyRistrictionNode = xmlDocument.CreateElement(string.Empty, HOME_SERVER_XML_ELEMENT, string.Empty);
            xmlDocument.AppendChild(thirdpartyRistrictionNode);

            XmlElement root = xmlDocument.DocumentElement;
            xmlDocument.InsertBefore(deviceEnrollmentXMLDeclaration, root);

            XmlElement homeServerNameNode = xmlDocument.CreateElement(string.Empty, HOME_SERVER_NAME_XML_ELEMENT, string.Empty);
            XmlText homeServerNameTextNode = xmlDocument.CreateTextNode(serverName);
            homeServerNameNode.AppendChild(homeServerNameTextNode);
            root.AppendChild(homeServerNameNode);

            XmlElement homeServerLastAccessedDateTimeDataNode = xmlDocument.CreateElement(string.Empty, HOME_SERVER_LAST_ACCESSED_DATE_TIME_XML_ELEMENT, string.Empty);
            // Written in the current culture's format and read back with DateTime.TryParse, so the
            // file only round-trips under the same culture settings.
            XmlText homeServerLastAccessedDateTimeTextNode = xmlDocument.CreateTextNode(lastAccessedDateTime.ToString());
            homeServerLastAccessedDateTimeDataNode.AppendChild(homeServerLastAccessedDateTimeTextNode);
            root.AppendChild(homeServerLastAccessedDateTimeDataNode);

            SaveHomeServerConfigurationXMLDocument(xmlDocument);
        }

        /// <summary>
        /// Updates the home server last accessed date time using the current date time.
        /// </summary>
        protected void RefreshHomeServer()
        {
            XmlDocument xmlDocument = LoadHomeServer();
            if (xmlDocument != null)
            {
                // Assumes the file has the element SetHomeServer writes; if it is missing,
                // SelectSingleNode returns null and the next line throws.
                XmlNode xmlNode = xmlDocument.SelectSingleNode(HOME_SERVER_LAST_ACCESSED_TIME);
                xmlNode.InnerText = DateTime.Now.ToString();
                SaveHomeServerConfigurationXMLDocument(xmlDocument);
            }
        }

        /// <summary>
        /// Saves the configuration fox file using the HomeServerConfigurationFullPath.
        /// </summary>
        /// <param name="homeServerConfigurationXMLDocument">An XmlDocument</param>
        private void SaveHomeServerConfigurationXMLDocument(XmlDocument homeServerConfigurationXMLDocument)
        {
            if (!Directory.Exists(HomeServerFolderPath))
            {
                Directory.CreateDirectory(HomeServerFolderPath);
            }

            homeServerConfigurationXMLDocument.Save(HomeServerConfigurationFullPath);
        }

        /// <summary>
        /// Loads an XmlDocument for the configuration file using the HomeServerConfigurationFullPath.
        /// </summary>
        /// <returns>An XmlDocument</returns>
        private XmlDocument LoadHomeServer()
        {
            XmlDocument homeServerConfigurationXmlDocument = null;
            String xmlPath = HomeServerConfigurationFullPath;

            if (File.Exists(xmlPath))
            {
                homeServerConfigurationXmlDocument = new XmlDocument();
                // A corrupt file makes Load throw, and nothing here catches it.
                homeServerConfigurationXmlDocument.Load(xmlPath);
            }

            return homeServerConfigurationXmlDocument;
        }


        /// <summary>
        /// /// Loads an XmlDocument for the configuration file using the HomeServerConfigurationFullPath.
        /// </summary>
        /// <returns></returns>
        protected HomeServer ReadHomeServer()
        {
            HomeServer homeServer = null;
            XmlDocument homeServerConfigurationXmlDocument = LoadHomeServer();
            if (homeServerConfigurationXmlDocument != null)
            {
                string homeServerName = homeServerConfigurationXmlDocument.SelectSingleNode(HOME_SERVER_NAME_XPATH).InnerText;
                // Both nodes must exist, or this throws instead of returning null. A date that
                // cannot be read is left as MinValue and counts as long expired.
                string lastAccessedText = homeServerConfigurationXmlDocument.SelectSingleNode(HOME_SERVER_LAST_ACCESSED_TIME).InnerText;
                DateTime lastAccessedDateTime;
                DateTime.TryParse(lastAccessedText, out lastAccessedDateTime);
                homeServer = new HomeServer(homeServerName, lastAccessedDateTime);
            }

            return homeServer;
        }

        /// <summary>
        /// Checks to see if the server is the home server
        /// ServerIsHomeServer returns three possible values
        /// IsNotHome - The server is not the home server
        /// IsNewHome - The server is the home server but the Configuration files needs to be downloaded from the server
        /// IsCurrentHome - The server is the current home server
        /// </summary>
        /// <returns>HomeServerStatus</returns>
        protected virtual HomeServerStatus ServerIsHomeServer()
        {
            HomeServerStatus homeServerStatus = HomeServerStatus.IsNotHome;

            HomeServer homeServer = this.ReadHomeServer();
            // A missing or expired record lets the current server claim home status, and that
            // claim is saved at once.
            if (homeServer == null || HomeServerHasExpired(homeServer, webAPIService.Domain))
            {
                this.SetHomeServer(webAPIService.Domain, DateTime.Now);
                homeServerStatus = HomeServerStatus.IsNewHome;
            }
            else if (homeServer.Name == webAPIService.Domain)
            {
                this.RefreshHomeServer();
                homeServerStatus = HomeServerStatus.IsCurrentHome;
            }
            else
            {
                homeServerStatus = HomeServerStatus.IsNotHome;
            }

            return homeServerStatus;
        }

        /// <summary>
        ///      This function determines if this home server has expired. These rules are applied to decide if the home server has expired:
        /// 1.) If the home server is the same as the current server (since this is the current home server, it doesn’t hurt to do a new setup) – no
        /// 2.) If the last accessed date/time is greater than 7 days – yes
        /// 3.) In all other times – no
        /// </summary>
        /// <param name="homeServer">HomeServer</param>
        /// <param name="currentServerName">The name of the current server</param>
        /// <returns>Boolean</returns>
        private bool HomeServerHasExpired(HomeServer homeServer, string currentServerName)
        {
            Boolean homeServerHasExpired = false;

            // Server names are compared with ordinal, case-sensitive equality, so names differing
            // only in case count as different servers.
            if (homeServer.Name.Equals(currentServerName))
                homeServerHasExpired = false;
            else if (homeServer.LastAccessedDateTime.AddDays(DAYS_HOME_SERVER_EXPIRED) < DateTime.Now)
                homeServerHasExpired = true;
            else
                homeServerHasExpired = false;

            return homeServerHasExpired;
        }

        /// <summary>
        /// Deletes the files in the default and the specific configuration folders.
        /// </summary>
        private void ClearConfigurationFiles()
        {
            // The HashSet drops duplicate folders, so a folder shared by several configurations is
            // cleared only once.
            HashSet<string> paths = new HashSet<string>();
            paths.Add(ConfigRepo.GetDefaultConfigFilePath());
            if (ConfigRepo.GetSpecificConfigurationPaths() != null)
            {
                foreach (string specificConfigurationPath in ConfigRepo.GetSpecificConfigurationPaths()?.Values)
                {
                    paths.Add(specificConfigurationPath);
                }
            }

            foreach (string path in paths)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                if (directoryInfo.Exists)
                {
                    // Deletes only the files directly in each folder; subfolders are left in
                    // place.
                    FileInfo[] configFiles = directoryInfo.GetFiles();
                    foreach (FileInfo cfgFle in configFiles)
                        cfgFle.Delete();
                }
            }
        }


        /// <summary>
        /// Downloads the config files from the server into the download folder, records the retrieval time
        /// and moves the files to their configuration folders.
        /// </summary>
        private void DownloadConfigFile()
        {
            if (!Directory.Exists(ConfigRepo.GetDownloadRootFolder()))
                Directory.CreateDirectory(ConfigRepo.GetDownloadRootFolder());

            Dictionary<string, string> specificConfigurationPaths = ConfigRepo.GetSpecificConfigurationPaths();
            // useLegacyApi persists on the instance, so once a 403 falls back to v1, later calls
            // skip v2 entirely.
            if (!useLegacyApi)
            {
                // Only -1 together with HTTP 403 triggers the fallback; other failures neither
                // retry nor fall back.
                if (-1 == webAPIService.GetSettingFiles(ConfigRepo.SettingCategory, ConfigRepo.GetDefaultConfigFilePath(), specificConfigurationPaths, ConfigRepo.GetDownloadRootFolder())
                   && webAPIService.LastHttpStatusCode == 403)
                {
                    Log.Debug("v2 setting REST API is not supported, fallback to v1 config API", 0);
                    useLegacyApi = true;
                }
            }
            if (useLegacyApi)
            {
                webAPIService.GetConfigFieldFiles(ConfigRepo.ConfigFieldName, ConfigRepo.GetDefaultConfigFilePath(), specificConfigurationPaths, ConfigRepo.GetDownloadRootFolder(), string.Empty);
            }

            // The time is recorded whatever the download returned, so a failed download still
            // holds off the next attempt.
            SetRetrievalDateTime(ConfigRepo.ConfigFieldName);
            UnstageDownload();
        }

        /// <summary>
        /// Checks to see if config files exist
        /// </summary>
        /// <returns>Boolean</returns>
        private bool ConfigFilesExist()
        {
            IWConfigFileInfos iwConfigFileInfos = null;
            string specialConfigurationFieldName = System.String.Empty;
            // Starts as true so that an empty info list counts as all files present.
            bool configFilesAlreadyExist = true;

            if (!useLegacyApi)
            {
                if (-1 == webAPIService.GetSettingFilesInfo(ConfigRepo.SettingCategory, out iwConfigFileInfos, ref specialConfigurationFieldName)
                   && webAPIService.LastHttpStatusCode == 403)
                {
                    Log.Debug("v2 setting REST API is not supported, fallback to v1 config API", 0);
                    useLegacyApi = true;
                }
            }

            if (useLegacyApi)
            {
                webAPIService.GetConfigFilesInfo(ConfigRepo.ConfigFieldName, string.Empty, out iwConfigFileInfos, ref specialConfigurationFieldName);
            }

            if (iwConfigFileInfos == null)
            {
                Log.Debug("no " + ConfigRepo.ConfigFieldName + " config file available from server", 0);
                return false;
            }

            foreach (IWConfigFileInfo configurationFileInfo in iwConfigFileInfos)
            {
                string configFilename = configurationFileInfo.filename + "." + configurationFileInfo.extension;
                bool configFileExists = ConfigRepo.ConfigFileExists(configFilename);
                // The result stays true only if every file the server lists is present locally.
                configFilesAlreadyExist &= configFileExists;
            }

            return configFilesAlreadyExist;
        }

        /// <summary>
        /// Get the datetime of the last successful download of the WORKConfig file.
        /// </summary>
        /// <returns>
        /// the datetime of the last successful download of the WORKConfig file.
        /// </returns>
        protected DateTime GetRetrievalDateTime(string configurationFileName)
        {
            DateTime retrievalDateTime = DateTime.MinValue;
            RegistryKey key = null;

            try
            {
                key = Registry.CurrentUser.OpenSubKey(CONFIG_FILE_DOWNLOAD_KEY);
                if (key != null)
                {
                    Object registryValue = key.GetValue(configurationFileName);
                    // An unparseable value leaves MinValue, which counts as never downloaded.
                    if (registryValue != null)
                        DateTime.TryParse(registryValue.ToString(), out retrievalDateTime);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Register read error: " + CONFIG_FILE_DOWNLOAD_KEY + @"\" + configurationFileName, ex);
            }
            finally
            {
                if (key != null)
                    key.Close();
            }

            return retrievalDateTime;
        }

        /// <summary>
        /// We are done downloading and we feel successful, update our record of the retrieval time in the registry.
        /// </summary>
        protected void SetRetrievalDateTime(string configurationFileName)
        {
            RegistryKey key = null;

            try
            {
                key = Registry.CurrentUser.OpenSubKey(CONFIG_FILE_DOWNLOAD_KEY, true);
                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(CONFIG_FILE_DOWNLOAD_KEY);
                if (key != null)
                    key.SetValue(configurationFileName, DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                Log.Error("Register write error: " + CONFIG_FILE_DOWNLOAD_KEY + @"\" + configurationFileName, ex);
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }


        /// <summary>
        /// Moves from the download directory to the configuration file directory, massaging time stamps
        /// in the process.
        /// </summary>
        public void UnstageDownload()
        {
            WConfigurationManifest manifest = new WConfigurationManifest();
            manifest.LoadConfigurationManifest(ConfigRepo.GetDownloadRootFolder());

            foreach (WConfigurationManifestEntry entry in manifest.ConfigurationManifestEntries)
            {
                // A manifest entry may be an existing full path, or a bare name resolved inside
                // its configuration folder.
                String pathToDelete = File.Exists(entry.FileName) ? entry.FileName : Path.Combine(ConfigRepo.GetConfigFilePath(entry.FileName), entry.FileName);
                // Deletion is confined to the configuration folders, so a manifest entry pointing
                // anywhere else is only logged.
                if (!IsInsideConfigFolder(pathToDelete))
                {
                    Log.Debug("Manifest entry " + entry.FileName + " is outside the configuration folders and was not deleted", 0);
                    continue;
                }
                File.Delete(pathToDelete);
            }

            // The manifest is removed before the files are moved, so the manifest file itself is
            // not copied into a configuration folder.
            manifest.DeleteConfigurationManifest(ConfigRepo.GetDownloadRootFolder());

            DirectoryInfo downloadDirectorInfo = new DirectoryInfo(ConfigRepo.GetDownloadRootFolder());
            foreach (FileInfo fileToUnstage in downloadDirectorInfo.GetFiles())
            {
                String destinationFile = ConfigRepo.GetConfigFilePath(fileToUnstage.Name);
                String destinationPath = Path.Combine(destinationFile, fileToUnstage.Name);

                try
                {
                    if (!Directory.Exists(destinationFile))
                        Directory.CreateDirectory(destinationFile);
                    fileToUnstage.CopyTo(destinationPath, true);
                    // The server's timestamp is copied onto the new file, because CopyTo otherwise
                    // gives the copy a new write time.
                    File.SetLastWriteTimeUtc(destinationPath, fileToUnstage.LastWriteTimeUtc);
                    // The staged file is deleted only after a successful copy; on failure it stays
                    // in the download folder and the next run retries it.
                    fileToUnstage.Delete();
                }
				catch (Exception e)
                {
                    String logMsg = string.Format("The configuration file {0} could not be properly unstaged from the download" +
                                                  " directory and/or prepared for use.", destinationPath);
                    Log.PublishException(ExceptionType.UNEXPECTED, e, logMsg, 0);
                }
            }
        }

        /// <summary>
        /// Checks whether a path lies inside one of the configuration folders.
        /// </summary>
        private bool IsInsideConfigFolder(string path)
        {
            string fullPath = Path.GetFullPath(path);
            List<string> folders = new List<string>();
            folders.Add(ConfigRepo.GetDefaultConfigFilePath());
            // The folder this file name maps to is included too, so names routed to specific
            // folders are accepted.
            folders.Add(ConfigRepo.GetConfigFilePath(Path.GetFileName(fullPath)));
            Dictionary<string, string> specificPaths = ConfigRepo.GetSpecificConfigurationPaths();
            if (specificPaths != null)
                folders.AddRange(specificPaths.Values);

            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder))
                    continue;
                // The trailing separator keeps a sibling folder with a common prefix from
                // matching. For example, root "C:\cfg\" does not match "C:\cfg2\x".
                string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
        #endregion

        #region HomeServer

        /// <summary>
        /// Represents the name of the Xml element that stores the home server name
        /// </summary>
        private const String HOME_SERVER_NAME_XML_ELEMENT = "homeServerName";
        /// <summary>
        /// Represents the name of the Xml element that stores the home server last accessed date time
        /// </summary>
        private const String HOME_SERVER_LAST_ACCESSED_DATE_TIME_XML_ELEMENT = "homeServerDateTime";
        /// <summary>
        ///  Represents the number of days that the home server is valid for
        /// </summary>
        private const double DAYS_HOME_SERVER_EXPIRED = 7;
        /// <summary>
        /// Represents the name of the folder that stores the home server data
        /// </summary>
        private const String HOME_SERVER_FOLDER_NAME = "HomeServer";
        /// <summary>
        /// Represents the root element that stores the home server data
        /// </summary>
        private const String HOME_SERVER_XML_ELEMENT = "homeServer";
        /// <summary>
        ///  Represents the path of the xml node that stores the home server name
        /// </summary> 
        private const String HOME_SERVER_NAME_XPATH = "/homeServer/homeServerName";
        /// <summary>
        /// Represents the path of the xml node that stores the home server last accessed date time
        /// </summary>
        private const String HOME_SERVER_LAST_ACCESSED_TIME = "/homeServer/homeServerDateTime";
        /// <summary>
        /// Represents the name of the file that stores the home server data
        /// </summary>
        protected const String HOME_SERVER_FILE_NAME = "home-server";

        /// <summary>
        /// Represents the home server connection
        /// </summary>
        private IiClientV2 webAPIService;

        /// <summary>
        /// Starts with the v2 settings API; it is set once a 403 is seen and never reset.
        /// </summary>
        private Boolean useLegacyApi = false;

        /// <summary>
        /// Represents the path of the folder that stores the home server data
        /// </summary>
        protected String HomeServerFolderPath
        {
            get
            {
                return Path.Combine(SysWorkFolder.Root, HOME_SERVER_FOLDER_NAME);
            }
        }

        /// <summary>
        /// Represents the full path of the home server configuration file that stores home sever data
        /// </summary>
        protected String HomeServerConfigurationFullPath
        {
            get
            {
                String fileName = HOME_SERVER_FILE_NAME + ".xml";
                return Path.Combine(HomeServerFolderPath, fileName);
            }
        }

        /// <summary>
        ///  Represents the server status, if the server is a new, currently enabled or not a home server
        /// </summary>
        protected enum HomeServerStatus
        {
            IsCurrentHome,
            IsNewHome,
            IsNotHome,
        }

        /// <summary>
        /// Represents the home server data
        /// </summary>
        protected class HomeServer
        {
            private String homeServerName;
            /// <summary>
            /// The constructor overwrites this default of the current time.
            /// </summary>
            private DateTime lastAccessedDateTime = DateTime.Now;

            /// <summary>
            /// The constructor to assign the home server name and the last accessed date time
            /// </summary>
            /// <param name="homeServerName">Name of the home server</param>
            /// <param name="lastAccessedDateTime">Last time home server was accessed</param>
            public HomeServer(String homeServerName, DateTime lastAccessedDateTime)
            {
                this.homeServerName = homeServerName;
                this.lastAccessedDateTime = lastAccessedDateTime;
            }

            /// <summary>
            /// Represents the name of the home server
            /// </summary>
            public String Name
            {
                get
                {
                    return this.homeServerName;
                }
            }

            /// <summary>
            /// Represents the last accessed date time of the home server
            /// </summary>
            public DateTime LastAccessedDateTime
            {
                get
                {
                    return this.lastAccessedDateTime;
                }
            }
        }
        #endregion
    }
}

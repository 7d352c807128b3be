/*
 * Downloads caption text for one server from the web API and stores it as a JSON file under the
 * configuration folder, refreshing it through the WAdministrativeDownload base class. The
 * constructor fixes the service and server name. CaptionIDList can be set before ExecuteDownload
 * to choose which captions are requested, and it turns enum names into caption IDs.
 * ExecuteDownload uses ConfigFilePath both to judge freshness, from the file's last write time,
 * and as the write target, so each server and UI culture gets its own file.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.IO;

namespace weldaVo.iwObjects
{
    public class WCaptionConfig : WAdministrativeDownload
    {
        const string CAPTIONCONFIG_ACCESS_MUTEX_OBJECT = "7B1F5189-23C9-4A1F-BE1F-C074407BAD45";
        const string USER_CAPTION_PATH = "user\\{0}";
        const string CAPTION_FILE_PATH = "imCaptions.json";
        private const int HOURS_TO_DOWLOAD = 12;

        protected override string MutexName
        {
            get
            {
                return CAPTIONCONFIG_ACCESS_MUTEX_OBJECT;
            }
        }

        private IiClientV2 _webAPIService = null;
        private string _serverName = null;
        private string _captionIDList = null;

        public WCaptionConfig(IiClientV2 webAPIService, string serverName) : base(HOURS_TO_DOWLOAD)
        {
            _webAPIService = webAPIService;
            _serverName = serverName;
        }

        public override void ExecuteDownload(int clientProcId, WAdministrativeDownloadCookie cookie)
        {
            // Without a service or a server name there is nothing to request and no per-server
            // path, so the call does nothing.
            if (_webAPIService == null || String.IsNullOrEmpty(_serverName))
            {
                return;
            }

            string filePath = ConfigFilePath;
            // An existing file is replaced only once TimeToDownload accepts its last write time; a
            // missing file is always fetched.
            if (FileUtil.FileExists(filePath) == 1 && !TimeToDownload(TimeLastDownloaded))
            {
                return;
            }

            string captionText = String.Empty;
            // The file is touched only when the call returns 0 and yields text, so a failed or
            // empty download keeps the previous captions on disk; a null _captionIDList is passed
            // through unchanged.
            if (_webAPIService.GetCaptionsByIDs(String.Empty, out captionText, _captionIDList, 500)
                == 0 &&
                !String.IsNullOrEmpty(captionText))
            {
                // The directory is created before writing because the user\<server> folder may not
                // exist on the first download.
                FileUtil.DeleteFile(filePath);
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllText(filePath, captionText);
            }
        }

        protected string ConfigFilePath
        {
            get
            {
                return Path.Combine(Path.Combine(SysWorkFolder.ConfigureFolder, 
                                                 String.Format(USER_CAPTION_PATH, _serverName)), 
                                                 String.Format("{0}.{1}",
                                                 System.Globalization.CultureInfo.CurrentUICulture.LCID, CAPTION_FILE_PATH));
            }
        }

        protected DateTime TimeLastDownloaded
        {
            get
            {
                FileInfo info = new FileInfo(ConfigFilePath);
                return info.LastWriteTime;
            }
        }

        public String CaptionIDList
        {
            get
            {
                return _captionIDList;
            }
            set
            {
                // A null or empty value leaves the previous list in place.
                if (!String.IsNullOrEmpty(value))
                {
                    string[] ids = value.Split(',');
                    if (ids != null && ids.Length > 0)
                    {
                        _captionIDList = String.Empty;
                        foreach (var id in ids)
                        {
                            // Trimming first keeps separators single: for "a,,b" the empty part
                            // fails to parse and appends nothing, and the comma it left is trimmed
                            // before "b" is added, giving one comma between the two IDs.
                            _captionIDList = _captionIDList.TrimEnd(',');
                            if (!String.IsNullOrEmpty(_captionIDList))
                            {
                                _captionIDList += ",";
                            }

                            try
                            {
                                // Enum.Parse is case-sensitive and also accepts numeric text; any
                                // part it rejects is appended verbatim by the catch below.
                                IWEnumCaptionID idEnum = (IWEnumCaptionID)Enum.Parse(typeof(IWEnumCaptionID), id);
                                _captionIDList += WCaptionInfo.GetIDByEnumID(idEnum);
                            }
                            catch
                            {
                                _captionIDList += id;
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Sets up the shared config-download logic for the office integration configuration. It supplies a
 * fixed mutex name and a 12-hour interval passed to the base constructor. It also supplies a
 * repository whose config field name is used to read the time of the last download.
 */
using weldaVo.IWInterfaces;
using System;

namespace weldaVo.iwObjects
{
    public class WOfficeIntegrationConfigDownload : WConfigDownload
    {
        private const string OFFICE_INTEGRATION_CONFIG_ACCESS_MUTEX_OBJECT = "3D30CA00-4DA7-4783-9F40-74B59074D70F";
        /// <summary>
        /// Given to the base constructor as the download interval in hours.
        /// </summary>
        private const int TIME_TO_DOWNLOAD = 12;  // hours

        protected override string MutexName
        {
            get
            {
                return OFFICE_INTEGRATION_CONFIG_ACCESS_MUTEX_OBJECT;
            }
        }

        protected override DateTime TimeLastDownloaded
        {
            get
            {
                // The last retrieval time is read under the repository's config field name.
                return GetRetrievalDateTime(ConfigRepo.ConfigFieldName);
            }
        }

        internal override WConfigRepo ConfigRepo
        {
            get
            {
                return configRepo;
            }
        }

        /// <summary>
        /// A field initializer runs before the base constructor, so ConfigRepo is already set if
        /// the base reads it while constructing.
        /// </summary>
        private WOfficeIntegrationConfigRepo configRepo = new WOfficeIntegrationConfigRepo();

        public WOfficeIntegrationConfigDownload(IiClientV2 webAPIService) : base(webAPIService, TIME_TO_DOWNLOAD) { }
    }
}

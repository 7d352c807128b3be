// CustomFileToWorkSiteOptionPage: the "File to WorkSite" page Connect adds to an Outlook
// folder's Properties dialog; it is the FileToWorkSiteTabPage as the add-in installs it.
using Jaldenex.WorkSite.FileSite.EmailFilingFolders;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public class CustomFileToWorkSiteOptionPage : FileToWorkSiteTabPage
    {
        public CustomFileToWorkSiteOptionPage(Connect cnt, int showToFromExternalPartiesOption,
            string folderName, string folderEntryID, string storeID,
            ref Outlook.Application outlookApp, DMS dms, Debug log,
            ref string worksiteUserName, ref string worksitePassword,
            ref string emServerURL, ref string suffix,
            string installationDirectory, bool mapAllSubfolders)
            : base(cnt, showToFromExternalPartiesOption, folderName, folderEntryID, storeID, ref outlookApp, dms, log,
                   ref worksiteUserName, ref worksitePassword, ref emServerURL, ref suffix, installationDirectory, mapAllSubfolders)
        {
        }
    }
}

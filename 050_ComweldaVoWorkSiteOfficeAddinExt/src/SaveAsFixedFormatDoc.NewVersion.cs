// Called by the save-as-new-version path: the file is not a DMS document yet, so
// the user picks the document it becomes a new version of in the DMS browse dialog; browseSearchDlg_OnOK takes the
// pick (checking it out when needed).
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt2;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class SaveAsFixedFormatDoc
    {
        private NRTDocument CreateNewVersionFromNewDocument(out bool checkInNecessary)
        {
            m_selectedDocumentForNewVersion = null;
            m_checkInNecessary = false;

            ManBrowseDlgClass browseDlg = new ManBrowseDlgClass();
            IDialogEventSource events = (IDialogEventSource)browseDlg;
            events.OnOK += new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler(browseSearchDlg_OnOK);
            events.OnCancel += new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler(browseSearchDlg_OnCancel);
            try
            {
                browseDlg.Show(m_hParentWnd);
            }
            finally
            {
                events.OnOK -= new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler(browseSearchDlg_OnOK);
                events.OnCancel -= new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler(browseSearchDlg_OnCancel);
            }

            checkInNecessary = m_checkInNecessary;
            return m_selectedDocumentForNewVersion;
        }
    }
}

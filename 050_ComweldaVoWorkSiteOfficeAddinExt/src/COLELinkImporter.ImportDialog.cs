// Called before each link import: shows the DMS import-links dialog for the
// container and one linked file (files[0] the container, files[1] the link) and tells whether the user chose to
// import. The dialog's OK/Cancel events go to m_objImportLinksDlg_OnOK / _OnCancel, which set m_bBeginImport.
using Com.Jaldenex.Worksite.iIntegrationDlg;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    partial class COLELinkImporter
    {
        private bool ShowImportLinksDialog(string[] files)
        {
            m_bBeginImport = false;
            m_objImportLinksDlg = new ImportLinksDlgClass();
            m_objImportLinksDlg.DocumentArray = files;
            Com.Jaldenex.Worksite.iManExt2.IDialogEventSource events = (Com.Jaldenex.Worksite.iManExt2.IDialogEventSource)m_objImportLinksDlg;
            events.OnOK += new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler(m_objImportLinksDlg_OnOK);
            events.OnCancel += new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler(m_objImportLinksDlg_OnCancel);
            try
            {
                m_objImportLinksDlg.Show(MiscUtil.GetHWnd().ToInt32());
            }
            finally
            {
                events.OnOK -= new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler(m_objImportLinksDlg_OnOK);
                events.OnCancel -= new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler(m_objImportLinksDlg_OnCancel);
            }
            return m_bBeginImport;
        }
    }
}

// The classic DMS open dialog (online, called by GetOnlineFiles/GetOnlineFiles2 when
// the enhanced open command is off) and the portable-session open dialog (offline/portable modes). Each shows the
// dialog over the Office window with the caller's command list; its OK/Cancel handlers (objOpenDlg_OnOK,
// portableOpenDlg_OnOK/_OnCancel) store the chosen command and documents in SelectedCommands / SelDocs.
using IDlg = Com.Jaldenex.Worksite.iIntegrationDlg;
using IManExt = Com.Jaldenex.Worksite.iManExt;
using IManExt2 = Com.Jaldenex.Worksite.iManExt2;
using IManCom = Jaldenex.Worksite.Common;
using WSAddinInterfaces = Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        private void ClassiOnlineFileOpen(object applicationObject, int hWnd, string caption, string[] saCommandList, bool singleSelection, bool filterType, WSAddinInterfaces.brameZaensibility objbrameZaensibility, bool bCalledFromInsertFile)
        {
            _lCmdSelected = null;
            _selDocs = null;

            IDlg.DocOpenDlgClass openDlg = new IDlg.DocOpenDlgClass();
            IDlg.IDualDocOpenDlg2 dlg = openDlg;
            dlg.NRTDMS = IManCom.WSApplication.GetWSApplication().DMS;
            dlg.SingleSel = singleSelection;
            dlg.CommandList = saCommandList;
            dlg.AdvancedOptions = GetDocOpenDlgAdvancedOptions();
            dlg.CloseOnOK = true;
            if (!string.IsNullOrEmpty(caption))
                dlg.Caption = caption;

            IManExt2.IDialogEventSource events = (IManExt2.IDialogEventSource)(object)openDlg;
            events.OnOK += new IManExt._IDialogEvents_OnOKEventHandler(objOpenDlg_OnOK);
            try
            {
                BeginWaitCursor();
                EnableOfficeWindows(false);
                dlg.Show(hWnd);
            }
            finally
            {
                events.OnOK -= new IManExt._IDialogEvents_OnOKEventHandler(objOpenDlg_OnOK);
                EnableOfficeWindows(true);
                EndWaitCursor();
            }
        }

        internal void GetOfflineFiles(WSAddinInterfaces.WSCache wsCache, object applicationObject, int hWnd, string caption, string[] saCommandList, bool singleSelection, bool filterType = false)
        {
            _lCmdSelected = null;
            _selDocs = null;

            IDlg.PortableDocOpenDlgClass openDlg = new IDlg.PortableDocOpenDlgClass();
            IDlg.IPortableDualDocOpenDlg dlg = openDlg;
            dlg.PortableSession = IManCom.WSApplication.GetWSApplication().PortableSession;
            dlg.SingleSel = singleSelection;
            dlg.CommandList = saCommandList;
            dlg.CloseOnOK = true;

            IManExt2.IDialogEventSource events = (IManExt2.IDialogEventSource)(object)openDlg;
            events.OnOK += new IManExt._IDialogEvents_OnOKEventHandler(portableOpenDlg_OnOK);
            events.OnCancel += new IManExt._IDialogEvents_OnCancelEventHandler(portableOpenDlg_OnCancel);
            try
            {
                EnableOfficeWindows(false);
                dlg.Show(hWnd);
            }
            finally
            {
                events.OnOK -= new IManExt._IDialogEvents_OnOKEventHandler(portableOpenDlg_OnOK);
                events.OnCancel -= new IManExt._IDialogEvents_OnCancelEventHandler(portableOpenDlg_OnCancel);
                EnableOfficeWindows(true);
            }
        }
    }
}

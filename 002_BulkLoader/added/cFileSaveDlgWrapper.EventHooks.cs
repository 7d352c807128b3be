// The other half of cFileSaveDlgWrapper: hooks the file-save dialog's events to
// the handlers in cFileSaveDlgWrapper.cs.
using Com.Jaldenex.Worksite.iManExt2;

namespace BulkLoader
{
    partial class cFileSaveDlgWrapper
    {
        private void AddEventHandlers(IIManFileSaveDlg oDlg)
        {
            var events = oDlg as Com.Jaldenex.Worksite.iManExt2.IDialogEventSource;
            if (events == null)
                return;
            events.OnOK += new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler(oDlg_OnOK);
            events.OnCancel += new Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler(oDlg_OnCancel);
        }
    }
}

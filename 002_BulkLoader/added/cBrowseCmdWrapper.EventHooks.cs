// The other half of cBrowseCmdWrapper: hooks the browse command's events to the
// handlers in CBrowseCmdWrapper.cs.
using Com.Jaldenex.Worksite.iManExt;

namespace BulkLoader
{
    partial class cBrowseCmdWrapper
    {
        private void AddEventHandlers(ICommand oCmd)
        {
            var events = oCmd as Com.Jaldenex.Worksite.iManExt2.ICommandEventSource;
            if (events == null)
                return;
            events.OnCancel += new Com.Jaldenex.Worksite.iManExt._ICommandEvents_OnCancelEventHandler(browseCmd_OnCancel);
            events.PostOnOK += new Com.Jaldenex.Worksite.iManExt._ICommandEvents_PostOnOKEventHandler(browseCmd_PostOnOK);
        }
    }
}

// MailItemWrapper.Initialize: the filing pane of the mail's inspector, and the clean-up
// when the inspector closes.
using Microsoft.Office.Interop.Outlook;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class MailItemWrapper
    {
        private void Initialize()
        {
            AddTaskPanes();
            if (_inspectorEvents != null)
                _inspectorEvents.Close += new InspectorEvents_CloseEventHandler(CleanUp);
        }
    }
}

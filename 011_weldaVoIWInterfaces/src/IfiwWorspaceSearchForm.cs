using System.ComponentModel;
using System.Drawing;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwWorspaceSearchForm : IWWorkspaceSearchView, IfiwForm
#else
    public interface IfiwWorspaceSearchForm : IWWorkspaceSearchView, IfiwForm
#endif
    {
        new bool Visible { get; set; }
        new Point Location { get; set; }
        new Size Size { get; set; }

        bool Active { get; }

        new Font Font { get; set; }

        void ShowProgress(bool show, string message);

        event CancelEventHandler ContextMenuOpening;
    }
}

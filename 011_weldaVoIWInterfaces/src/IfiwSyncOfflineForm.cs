using System.Drawing;
using System.Windows.Forms;


namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwSyncOfflineForm : IfiwForm
#else
    public interface IfiwSyncOfflineForm : IfiwForm
#endif
    {
        string Text { get; set; }
        Size ClientSize { get; set; }
        Size Size { get; set; }
        Point Location { get; set; }
        bool IsDisposed { get; }
        DialogResult DialogResult { get; set; }
    }
}

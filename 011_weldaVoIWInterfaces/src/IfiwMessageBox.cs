using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwMessageBox : IfiwForm
#else
    public interface IfiwMessageBox : IfiwForm
#endif
    {
        bool Button1Visible { set; }
        string Button1Text { set; }
        bool Button2Visible { set; }
        string Button2Text { set; }
        bool Button3Visible { set; }
        string Button3Text { set; }
        DialogResult ShowForm(string text, string caption);
        DialogResult ShowForm(string text, string caption, MessageBoxButtons buttons);
        DialogResult ShowForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        DialogResult ShowForm(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        DialogResult ShowForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
    }
}

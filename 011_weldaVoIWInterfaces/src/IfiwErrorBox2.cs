using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwErrorBox2 : IfiwForm
#else
    public interface IfiwErrorBox2 : IfiwForm
#endif
    {
        DialogResult ShowForm(string message, string details);
        DialogResult ShowForm(IWin32Window window, string message, string details);
    }
}

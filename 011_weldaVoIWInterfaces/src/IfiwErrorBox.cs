using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwErrorBox : IfiwForm
#else
    public interface IfiwErrorBox : IfiwForm
#endif
    {
        DialogResult ShowForm(string message, string details);
    }
}

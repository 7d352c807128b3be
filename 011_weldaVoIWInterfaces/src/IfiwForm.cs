using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwForm
#else
    public interface IfiwForm
#endif
    {
        DialogResult ShowForm();
        DialogResult ShowForm(IWin32Window owner);

        void CloseForm();
        void DisposeForm();
    }
}

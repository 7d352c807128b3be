using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfrmExistingFile
#else
    public interface IfrmExistingFile 
#endif
    {
        string DisplayText { set; }
        string rbButton1Text { set; }
        string rbButton2Text { set; }
        int SelectedIdx { get; }
        string ToDoText { set; }
        DialogResult ShowDialog();
    }
}

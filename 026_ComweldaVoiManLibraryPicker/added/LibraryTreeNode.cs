// The tree node of iManLibraryPickerDlg: shows one server or
// library and carries its data, starting checked when the data is selected.
using System.Windows.Forms;

namespace Com.weldaVo.iManLibraryPicker
{
    public class LibraryTreeNode : TreeNode
    {
        public LibraryTreeNode(ILibraryPickerData data) : base(data.Name)
        {
            Data = data;
            Checked = data.Selected;
        }

        public ILibraryPickerData Data { get; }
    }
}

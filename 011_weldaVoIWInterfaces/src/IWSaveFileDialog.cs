using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWSaveFileDialog
#else
    public interface IWSaveFileDialog
#endif
    {
        bool AddExtension { get; set; }

        bool CheckFileExists { get; set; }

        bool CheckPathExists { get; set; }

        string DefaultExt { get; set; }

        string FileName { get; set; }

        string Filter { get; set; }

        int FilterIndex { get; set; }

        string InitialDirectory { get; set; }

        DialogResult ShowDialog(IWin32Window owner);

        void Dispose();
    }
}

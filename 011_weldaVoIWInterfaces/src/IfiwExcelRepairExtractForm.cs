using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwExcelRepairExtractForm
#else
    public interface IfiwExcelRepairExtractForm
#endif
    {
        DialogResult ShowDialog();
    }
}

// Jaldenex.WorkSite.FullNameBumper, which ConnectExcel's close handling uses: tells
// whether a workbook's FullName can be read (Excel refuses it for a workbook in some states, e.g. while it closes).
namespace Jaldenex.WorkSite
{
    internal class FullNameBumper
    {
        public bool CanGetFullName(Microsoft.Office.Interop.Excel._Workbook wb)
        {
            try
            {
                return wb != null && wb.FullName != null;
            }
            catch
            {
                return false;
            }
        }
    }
}

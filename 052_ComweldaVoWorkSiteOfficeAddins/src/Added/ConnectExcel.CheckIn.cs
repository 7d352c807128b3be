// The member of ConnectExcel that its shutdown handling calls and neither copy of the class holds.
using Excel = Microsoft.Office.Interop.Excel;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel
    {
        /// <summary>
        /// Hands an open workbook to the command manager's close handling (check-in of a WorkSite document), read-only
        /// as Excel and the file system say.
        /// </summary>
        internal virtual void checkInOpenWSDocument(Excel.Workbook objWorkbook)
        {
            Excel._Workbook workbook = objWorkbook;
            RequestCloseBasedOnDocStatus(ref workbook, false, false);
        }
    }
}

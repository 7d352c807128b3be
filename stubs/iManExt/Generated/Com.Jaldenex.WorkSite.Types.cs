// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.InteropServices;

namespace Com.Jaldenex.WorkSite
{
    [ComVisible(false)]
    public interface _IExcelLinksDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IWordLinksDlgEvents_Event
    {
    }

    [ComImport, Guid("3E41F441-EDA7-3097-940A-09194E46AE0C"), CoClass(typeof(ExcelLinksDlgClass))]
    public interface ExcelLinksDlg : Com.Jaldenex.WorkSite.IExcelLinksDlg
    {
    }

    [ComImport, Guid("26685E7A-01AF-3D10-A6E2-D315208814B3"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExcelLinksDlg
    {
        [System.Runtime.InteropServices.DispId(1)]
        void Initialize([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Workbook);
        [System.Runtime.InteropServices.DispId(2)]
        void Show([System.Runtime.InteropServices.In] int ParentWindow);
    }

}

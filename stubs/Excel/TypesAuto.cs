// Stands in for further Microsoft.Office.Interop.Excel types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("00020813-0000-0000-C000-000000000046")]
[assembly: ImportedFromTypeLib("Excel")]

namespace Microsoft.Office.Interop.Excel
{
    // standin: AddInClass
    public partial interface AddIn
    {
    }

    // standin: AddInsClass
    public partial interface AddIns
    {
    }

    // standin: ApplicationClass
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : _Application
    {
    }

    // standin: ChartClass
    public partial interface Chart
    {
    }

    // standin: HyperlinkClass
    public partial interface Hyperlink
    {
    }

    // standin: HyperlinksClass
    public partial interface Hyperlinks
    {
    }

    // standin: PivotTableClass
    public partial interface PivotTable
    {
    }

    // standin: ProtectedViewWindowClass
    [ComImport, Guid("000244CD-0000-0000-C000-000000000046")]
    public partial interface ProtectedViewWindow
    {
    }

    // standin: ProtectedViewWindowsClass
    [ComImport, Guid("000244CC-0000-0000-C000-000000000046")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
    }

    // standin: RangeClass
    public partial interface Range
    {
    }

    // standin: RecentFileClass
    public partial interface RecentFile
    {
    }

    // standin: RecentFilesClass
    public partial interface RecentFiles
    {
    }

    // standin: ShapeClass
    public partial interface Shape
    {
    }

    // standin: ShapesClass
    public partial interface Shapes
    {
    }

    // standin: WindowClass
    public partial interface Window
    {
    }

    // standin: WindowsClass
    public partial interface Windows
    {
    }

    // standin: WorkbookClass
    [ComImport, Guid("000208DA-0000-0000-C000-000000000046")]
    public partial interface Workbook
    {
    }

    // standin: WorkbooksClass
    [ComImport, Guid("000208DB-0000-0000-C000-000000000046")]
    public partial interface Workbooks : IEnumerable
    {
    }

    // standin: WorksheetClass
    public partial interface Worksheet
    {
    }

    // standin: WorksheetsClass
    public partial interface Worksheets
    {
    }

    // standin: SheetsClass
    public partial interface Sheets
    {
    }

    // standin: XmlMapClass
    public partial interface XmlMap
    {
    }

    // standin: ApplicationClass
    public partial interface _Application
    {
    }

    // standin: WorkbookClass
    public partial interface _Workbook
    {
    }
}

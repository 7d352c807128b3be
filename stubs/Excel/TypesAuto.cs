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

    public partial interface PivotTable
    {
    }

    // standin: ProtectedViewWindowClass
    [ComImport, Guid("000244CD-0000-0000-C000-000000000046")]
    public partial interface ProtectedViewWindow
    {
        Workbook Workbook { get; }
        string Caption { get; set; }
    }

    // standin: ProtectedViewWindowsClass
    [ComImport, Guid("000244CC-0000-0000-C000-000000000046")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
    }

    // standin: RangeClass
    public partial interface Range
    {
        string Text { get; }
        bool AllowEdit { get; }
        Range Cells { get; }
        Range CurrentRegion { get; }
        int Count { get; }
        Hyperlinks Hyperlinks { get; }
        Range this[object RowIndex, object ColumnIndex] { get; }
    }

    // standin: RecentFileClass
    public partial interface RecentFile
    {
        string Name { get; }
        string Path { get; }
        int Index { get; }
        void Delete();
    }

    // standin: RecentFilesClass
    public partial interface RecentFiles : IEnumerable
    {
        int Count { get; }
        int Maximum { get; set; }
        RecentFile this[int Index] { get; }
        RecentFile Add(string Name);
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
        string Caption { get; set; }
        int Hwnd { get; }
    }

    // standin: WindowsClass
    public partial interface Windows : IEnumerable
    {
        int Count { get; }
        Window this[object Index] { get; }
    }

    // standin: WorkbookClass
    [ComImport, Guid("000208DA-0000-0000-C000-000000000046")]
    public partial interface Workbook : _Workbook
    {
        
    }

    // standin: WorkbooksClass
    [ComImport, Guid("000208DB-0000-0000-C000-000000000046")]
    public partial interface Workbooks : IEnumerable
    {
        int Count { get; }
        Workbook this[object Index] { get; }
        Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null);
        Workbook Add(object Template = null);
    }

    // standin: WorksheetClass
    public partial interface Worksheet
    {
    }

    // standin: SheetsClass
    public partial interface Sheets
    {
    }

    public partial interface XmlMap
    {
    }

    public partial interface _Application
    {
        Application Application { get; }
        string Name { get; }
        string Version { get; }
        string Caption { get; set; }
        string Path { get; }
        string PathSeparator { get; }
        int Hwnd { get; }
        bool Visible { get; set; }
        bool ScreenUpdating { get; set; }
        bool DisplayAlerts { get; set; }
        XlMousePointer Cursor { get; set; }
        Workbooks Workbooks { get; }
        Workbook ActiveWorkbook { get; }
        Window ActiveWindow { get; }
        Windows Windows { get; }
        object Selection { get; }
        RecentFiles RecentFiles { get; }
        ProtectedViewWindows ProtectedViewWindows { get; }
        ProtectedViewWindow ActiveProtectedViewWindow { get; }
    }

    public partial interface _Workbook
    {
        Application Application { get; }
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        bool Saved { get; set; }
        bool ReadOnly { get; }
        bool IsAddin { get; set; }
        bool IsInplace { get; }
        Windows Windows { get; }
        object CustomDocumentProperties { get; }
        object LinkSources(object Type = null);
        void ChangeLink(string Name, string NewName, XlLinkType Type = XlLinkType.xlLinkTypeExcelLinks);
        void Save();
        void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null);
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    // Members the PDF/XPS export (020 dortaLia) calls.
    public partial interface _Application
    {
        void Quit();
    }

    public partial interface _Workbook
    {
        object ActiveSheet { get; }
        void PrintOut(object From = null, object To = null, object Copies = null, object Preview = null, object ActivePrinter = null, object PrintToFile = null, object Collate = null, object PrToFileName = null);
        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null);
    }

    public partial interface Worksheet
    {
        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null);
    }

    public partial interface Range
    {
        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null);
    }
}

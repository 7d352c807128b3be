// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public partial class AddInClass : StandInObject, AddIn
    {

    }

    public partial class AddInsClass : StandInObject, AddIns
    {

    }

    public partial class ApplicationClass : StandInObject, Application
    {
        public Application Application { get => Get<Application>("Application"); }
        public string Name { get => Get<string>("Name"); }
        public string Version { get => Get<string>("Version"); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public string Path { get => Get<string>("Path"); }
        public string PathSeparator { get => Get<string>("PathSeparator"); }
        public int Hwnd { get => Get<int>("Hwnd"); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public bool ScreenUpdating { get => Get<bool>("ScreenUpdating"); set => Set("ScreenUpdating", value); }
        public bool DisplayAlerts { get => Get<bool>("DisplayAlerts"); set => Set("DisplayAlerts", value); }
        public XlMousePointer Cursor { get => Get<XlMousePointer>("Cursor"); set => Set("Cursor", value); }
        public Workbooks Workbooks { get => Get<Workbooks>("Workbooks"); }
        public Workbook ActiveWorkbook { get => Get<Workbook>("ActiveWorkbook"); }
        public Window ActiveWindow { get => Get<Window>("ActiveWindow"); }
        public Windows Windows { get => Get<Windows>("Windows"); }
        public object Selection { get => Get<object>("Selection"); }
        public RecentFiles RecentFiles { get => Get<RecentFiles>("RecentFiles"); }
        public ProtectedViewWindows ProtectedViewWindows { get => Get<ProtectedViewWindows>("ProtectedViewWindows"); }
        public ProtectedViewWindow ActiveProtectedViewWindow { get => Get<ProtectedViewWindow>("ActiveProtectedViewWindow"); }
    }

    public partial class ChartClass : StandInObject, Chart
    {

    }

    public partial class HyperlinkClass : StandInObject, Hyperlink
    {

    }

    public partial class HyperlinksClass : StandInObject, Hyperlinks
    {

    }

    public partial class PivotTableClass : StandInObject, PivotTable
    {

    }

    public partial class ProtectedViewWindowClass : StandInObject, ProtectedViewWindow
    {
        public Workbook Workbook { get => Get<Workbook>("Workbook"); }
        public string Caption { get => Get<string>("Caption"); }
    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("ProtectedViewWindowsClass.GetEnumerator"); }
    }

    public partial class RangeClass : StandInObject, Range
    {
        public string Text { get => Get<string>("Text"); }
        public object Value2 { get => Get<object>("Value2"); set => Set("Value2", value); }
        public bool AllowEdit { get => Get<bool>("AllowEdit"); }
        public Range Cells { get => Get<Range>("Cells"); }
        public Range CurrentRegion { get => Get<Range>("CurrentRegion"); }
        public int Count { get => Get<int>("Count"); }
        public int Row { get => Get<int>("Row"); }
        public int Column { get => Get<int>("Column"); }
        public Hyperlinks Hyperlinks { get => Get<Hyperlinks>("Hyperlinks"); }
        public Range this[object RowIndex, object ColumnIndex] { get => throw new NotSupportedException("RangeClass index");  }
    }

    public partial class RecentFileClass : StandInObject, RecentFile
    {
        public string Name { get => Get<string>("Name"); }
        public string Path { get => Get<string>("Path"); }
        public int Index { get => Get<int>("Index"); }
        public void Delete() { }
    }

    public partial class RecentFilesClass : StandInObject, RecentFiles
    {
        public int Count { get => Get<int>("Count"); }
        public int Maximum { get => Get<int>("Maximum"); set => Set("Maximum", value); }
        public RecentFile this[int Index] { get => throw new NotSupportedException("RecentFilesClass index");  }
        public RecentFile Add(string Name) { throw new NotSupportedException("RecentFilesClass.Add"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("RecentFilesClass.GetEnumerator"); }
    }

    public partial class ShapeClass : StandInObject, Shape
    {

    }

    public partial class ShapesClass : StandInObject, Shapes
    {

    }

    public partial class WindowClass : StandInObject, Window
    {
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public int Hwnd { get => Get<int>("Hwnd"); }
    }

    public partial class WindowsClass : StandInObject, Windows
    {
        public int Count { get => Get<int>("Count"); }
        public Window this[object Index] { get => throw new NotSupportedException("WindowsClass index");  }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("WindowsClass.GetEnumerator"); }
    }

    public partial class WorkbookClass : StandInObject, Workbook
    {
        public Application Application { get => Get<Application>("Application"); }
        public string Name { get => Get<string>("Name"); }
        public string FullName { get => Get<string>("FullName"); }
        public string Path { get => Get<string>("Path"); }
        public bool Saved { get => Get<bool>("Saved"); set => Set("Saved", value); }
        public bool ReadOnly { get => Get<bool>("ReadOnly"); }
        public bool IsAddin { get => Get<bool>("IsAddin"); set => Set("IsAddin", value); }
        public bool IsInplace { get => Get<bool>("IsInplace"); }
        public Windows Windows { get => Get<Windows>("Windows"); }
        public object CustomDocumentProperties { get => Get<object>("CustomDocumentProperties"); }
        public object BuiltinDocumentProperties { get => Get<object>("BuiltinDocumentProperties"); }
        public object LinkSources(object Type = null) { throw new NotSupportedException("WorkbookClass.LinkSources"); }
        public void ChangeLink(string Name, string NewName, XlLinkType Type = XlLinkType.xlLinkTypeExcelLinks) { }
        public void Save() { }
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null) { }
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { }
        public void Activate() { }
    }

    public partial class WorkbooksClass : StandInObject, Workbooks
    {
        public int Count { get => Get<int>("Count"); }
        public Workbook this[object Index] { get => throw new NotSupportedException("WorkbooksClass index");  }
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null) { throw new NotSupportedException("WorkbooksClass.Open"); }
        public Workbook Add(object Template = null) { throw new NotSupportedException("WorkbooksClass.Add"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("WorkbooksClass.GetEnumerator"); }
    }

    public partial class WorksheetClass : StandInObject, Worksheet
    {

    }

    public partial class WorksheetsClass : StandInObject, Worksheets
    {

    }

    public partial class SheetsClass : StandInObject, Sheets
    {

    }

    public partial class XmlMapClass : StandInObject, XmlMap
    {

    }

}

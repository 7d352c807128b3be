// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public partial class WorksheetFunctionClass : StandInObject, WorksheetFunction
    {

    }

    public partial class AddInClass : StandInObject, AddIn
    {
        public string Name { get => Get<string>("Name"); }
        public string FullName { get => Get<string>("FullName"); }
        public bool Installed { get => Get<bool>("Installed"); set => Set("Installed", value); }
    }

    public partial class AddInsClass : StandInObject, AddIns
    {

    }

    public partial class ApplicationClass : StandInObject, Application
    {
        public AddIns AddIns { get => Get<AddIns>("AddIns"); }
        public CommandBars CommandBars { get => Get<CommandBars>("CommandBars"); }
        public string DefaultFilePath { get => Get<string>("DefaultFilePath"); set => Set("DefaultFilePath", value); }
        public LanguageSettings LanguageSettings { get => Get<LanguageSettings>("LanguageSettings"); }
        public string StartupPath { get => Get<string>("StartupPath"); }
        public Chart ActiveChart { get => Get<Chart>("ActiveChart"); }
        public XlFileFormat DefaultSaveFormat { get => Get<XlFileFormat>("DefaultSaveFormat"); set => Set("DefaultSaveFormat", value); }
        public WorksheetFunction WorksheetFunction { get => Get<WorksheetFunction>("WorksheetFunction"); }
        public object ExecuteExcel4Macro(string String) { throw new NotSupportedException("ApplicationClass.ExecuteExcel4Macro"); }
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
        public object Selection { get => Get<object>("Selection"); }
        public RecentFiles RecentFiles { get => Get<RecentFiles>("RecentFiles"); }
        public void Quit() { }
    }

    public partial class HyperlinkClass : StandInObject, Hyperlink
    {

    }

    public partial class HyperlinksClass : StandInObject, Hyperlinks
    {

    }

    public partial class ProtectedViewWindowClass : StandInObject, ProtectedViewWindow
    {
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public Workbook Edit(object WriteResPassword = null, object UpdateLinks = null) { throw new NotSupportedException("ProtectedViewWindowClass.Edit"); }
        public bool Close() { throw new NotSupportedException("ProtectedViewWindowClass.Close"); }
        public Workbook Workbook { get => Get<Workbook>("Workbook"); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {

    }

    public partial class RangeClass : StandInObject, Range
    {
        public string Text { get => Get<string>("Text"); }
        public bool AllowEdit { get => Get<bool>("AllowEdit"); }
        public Range Cells { get => Get<Range>("Cells"); }
        public Range CurrentRegion { get => Get<Range>("CurrentRegion"); }
        public int Count { get => Get<int>("Count"); }
        public Hyperlinks Hyperlinks { get => Get<Hyperlinks>("Hyperlinks"); }
        public Range this[object RowIndex, object ColumnIndex] { get => throw new NotSupportedException("RangeClass index");  }
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null) { }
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
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public Sheets SelectedSheets { get => Get<Sheets>("SelectedSheets"); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public int Hwnd { get => Get<int>("Hwnd"); }
    }

    public partial class WindowsClass : StandInObject, Windows
    {

    }

    public partial class WorkbookClass : StandInObject, Workbook
    {
        public bool Final { get => Get<bool>("Final"); set => Set("Final", value); }
        public bool ReadOnlyRecommended { get => Get<bool>("ReadOnlyRecommended"); set => Set("ReadOnlyRecommended", value); }
        public object Container { get => Get<object>("Container"); }
        public bool EnableAutoRecover { get => Get<bool>("EnableAutoRecover"); set => Set("EnableAutoRecover", value); }
        public bool Excel8CompatibilityMode { get => Get<bool>("Excel8CompatibilityMode"); }
        public Sheets Sheets { get => Get<Sheets>("Sheets"); }
        public void UpdateLink(object Name = null, object Type = null) { }
        public bool ReadOnly { get => Get<bool>("ReadOnly"); }
        public bool IsAddin { get => Get<bool>("IsAddin"); set => Set("IsAddin", value); }
        public bool IsInplace { get => Get<bool>("IsInplace"); }
        public Windows Windows { get => Get<Windows>("Windows"); }
        public object CustomDocumentProperties { get => Get<object>("CustomDocumentProperties"); }
        public object LinkSources(object Type = null) { throw new NotSupportedException("WorkbookClass.LinkSources"); }
        public void ChangeLink(string Name, string NewName, XlLinkType Type = XlLinkType.xlLinkTypeExcelLinks) { }
        public object ActiveSheet { get => Get<object>("ActiveSheet"); }
        public void PrintOut(object From = null, object To = null, object Copies = null, object Preview = null, object ActivePrinter = null, object PrintToFile = null, object Collate = null, object PrToFileName = null) { }
    }

    public partial class WorkbooksClass : StandInObject, Workbooks
    {

    }

    public partial class WorksheetClass : StandInObject, Worksheet
    {
        public Hyperlinks Hyperlinks { get => Get<Hyperlinks>("Hyperlinks"); }
        public object Parent { get => Get<object>("Parent"); }
        public Shapes Shapes { get => Get<Shapes>("Shapes"); }
        public Range UsedRange { get => Get<Range>("UsedRange"); }
        public void Paste(object Destination = null, object Link = null) { }
        public void Select(object Replace = null) { }
    }

    public partial class SheetsClass : StandInObject, Sheets
    {
        public void PrintPreview(object EnableChanges = null) { }
    }

}

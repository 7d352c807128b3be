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

    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {
        public IEnumerator GetEnumerator() { throw new NotSupportedException("ProtectedViewWindowsClass.GetEnumerator"); }
    }

    public partial class RangeClass : StandInObject, Range
    {

    }

    public partial class RecentFileClass : StandInObject, RecentFile
    {

    }

    public partial class RecentFilesClass : StandInObject, RecentFiles
    {

    }

    public partial class ShapeClass : StandInObject, Shape
    {

    }

    public partial class ShapesClass : StandInObject, Shapes
    {

    }

    public partial class WindowClass : StandInObject, Window
    {

    }

    public partial class WindowsClass : StandInObject, Windows
    {

    }

    public partial class WorkbookClass : StandInObject, Workbook
    {

    }

    public partial class WorkbooksClass : StandInObject, Workbooks
    {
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

    public partial class ApplicationClass : StandInObject, _Application
    {

    }

    public partial class WorkbookClass : StandInObject, _Workbook
    {

    }

}

// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class PageSetupClass : StandInObject, PageSetup
    {
        public float SlideHeight { get => Get<float>("SlideHeight"); set => Set("SlideHeight", value); }
        public float SlideWidth { get => Get<float>("SlideWidth"); set => Set("SlideWidth", value); }
    }

    public partial class ShapeRangeClass : StandInObject, ShapeRange
    {
        public ActionSettings ActionSettings { get => Get<ActionSettings>("ActionSettings"); }
    }

    public partial class HyperlinkClass : StandInObject, Hyperlink
    {
        public string Address { get => Get<string>("Address"); set => Set("Address", value); }
        public string SubAddress { get => Get<string>("SubAddress"); set => Set("SubAddress", value); }
        public string ScreenTip { get => Get<string>("ScreenTip"); set => Set("ScreenTip", value); }
    }

    public partial class ApplicationClass : StandInObject, Application
    {
        public PpAlertLevel DisplayAlerts { get => Get<PpAlertLevel>("DisplayAlerts"); set => Set("DisplayAlerts", value); }
        public CommandBars CommandBars { get => Get<CommandBars>("CommandBars"); }
        public string Name { get => Get<string>("Name"); }
        public string Version { get => Get<string>("Version"); }
        public string Path { get => Get<string>("Path"); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public int HWND { get => Get<int>("HWND"); }
        public MsoTriState Visible { get => Get<MsoTriState>("Visible"); set => Set("Visible", value); }
        public void Activate() { }
        public void Quit() { }
    }

    public partial class DocumentWindowClass : StandInObject, DocumentWindow
    {
        public View View { get => Get<View>("View"); }
        public PpWindowState WindowState { get => Get<PpWindowState>("WindowState"); set => Set("WindowState", value); }
        public Selection Selection { get => Get<Selection>("Selection"); }
        public string Caption { get => Get<string>("Caption"); }
    }

    public partial class DocumentWindowsClass : StandInObject, DocumentWindows
    {

    }

    public partial class PresentationClass : StandInObject, Presentation
    {
        public object CustomDocumentProperties { get => Get<object>("CustomDocumentProperties"); }
        public object BuiltInDocumentProperties { get => Get<object>("BuiltInDocumentProperties"); }
        public PageSetup PageSetup { get => Get<PageSetup>("PageSetup"); }
        public bool Final { get => Get<bool>("Final"); set => Set("Final", value); }
        public void EndReview() { }
        public void Merge(string Path) { }
        public MsoTriState ReadOnly { get => Get<MsoTriState>("ReadOnly"); }
        public Slides Slides { get => Get<Slides>("Slides"); }
        public void UpdateLinks() { }
        public object Container { get => Get<object>("Container"); }
        public bool InMergeMode { get => Get<bool>("InMergeMode"); }
        public PrintOptions PrintOptions { get => Get<PrintOptions>("PrintOptions"); }
        public void PrintOut(int From = -1, int To = -1, string PrintToFile = "", int Copies = 0, MsoTriState Collate = MsoTriState.msoTriStateMixed) { }
    }

    public partial class PresentationsClass : StandInObject, Presentations
    {

    }

    public partial class ProtectedViewWindowClass : StandInObject, ProtectedViewWindow
    {
        public Application Application { get => Get<Application>("Application"); }
        public MsoTriState Active { get => Get<MsoTriState>("Active"); }
        public int HWND { get => Get<int>("HWND"); }
        public Presentation Edit(string ModifyPassword = "") { throw new NotSupportedException("ProtectedViewWindowClass.Edit"); }
        public void Close() { }
        public Presentation Presentation { get => Get<Presentation>("Presentation"); }
    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {

    }

    public partial class SelectionClass : StandInObject, Selection
    {
        public ShapeRange ShapeRange { get => Get<ShapeRange>("ShapeRange"); }
        public SlideRange SlideRange { get => Get<SlideRange>("SlideRange"); }
        public PpSelectionType Type { get => Get<PpSelectionType>("Type"); }
        public TextRange TextRange { get => Get<TextRange>("TextRange"); }
    }

    public partial class ShapeClass : StandInObject, Shape
    {
        public float Left { get => Get<float>("Left"); set => Set("Left", value); }
        public float Top { get => Get<float>("Top"); set => Set("Top", value); }
        public float Width { get => Get<float>("Width"); set => Set("Width", value); }
        public float Height { get => Get<float>("Height"); set => Set("Height", value); }
        public MsoTriState LockAspectRatio { get => Get<MsoTriState>("LockAspectRatio"); set => Set("LockAspectRatio", value); }
        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft) { }
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft) { }
        public void Select(MsoTriState Replace = MsoTriState.msoTrue) { }
        public MsoShapeType Type { get => Get<MsoShapeType>("Type"); }
        public LinkFormat LinkFormat { get => Get<LinkFormat>("LinkFormat"); }
    }

    public partial class ShapesClass : StandInObject, Shapes
    {
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1) { throw new NotSupportedException("ShapesClass.AddPicture"); }
        public Shape AddOLEObject(float Left = 0, float Top = 0, float Width = -1, float Height = -1, string ClassName = "", string FileName = "", MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse) { throw new NotSupportedException("ShapesClass.AddOLEObject"); }
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("ShapesClass.GetEnumerator"); }
    }

    public partial class SlidesClass : StandInObject, Slides
    {

    }

    public partial class ViewClass : StandInObject, View
    {
        public object Slide { get => Get<object>("Slide"); set => Set("Slide", value); }
    }

    public partial class PrintOptionsClass : StandInObject, PrintOptions
    {
        public MsoTriState PrintInBackground { get => Get<MsoTriState>("PrintInBackground"); set => Set("PrintInBackground", value); }
        public string ActivePrinter { get => Get<string>("ActivePrinter"); set => Set("ActivePrinter", value); }
    }

    public partial class LinkFormatClass : StandInObject, LinkFormat
    {
        public string SourceFullName { get => Get<string>("SourceFullName"); set => Set("SourceFullName", value); }
        public PpUpdateOption AutoUpdate { get => Get<PpUpdateOption>("AutoUpdate"); set => Set("AutoUpdate", value); }
        public void Update() { }
    }

}

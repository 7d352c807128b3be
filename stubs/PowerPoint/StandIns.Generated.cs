// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class ApplicationClass : StandInObject, Application
    {
        public string Name { get => Get<string>("Name"); }
        public string Version { get => Get<string>("Version"); }
        public string Path { get => Get<string>("Path"); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public int HWND { get => Get<int>("HWND"); }
        public MsoTriState Visible { get => Get<MsoTriState>("Visible"); set => Set("Visible", value); }
        public void Activate() { }
        public DocumentWindow ActiveWindow { get => Get<DocumentWindow>("ActiveWindow"); }
        public DocumentWindows Windows { get => Get<DocumentWindows>("Windows"); }
        public void Quit() { }
    }

    public partial class DocumentWindowClass : StandInObject, DocumentWindow
    {
        public Selection Selection { get => Get<Selection>("Selection"); }
        public string Caption { get => Get<string>("Caption"); }
    }

    public partial class DocumentWindowsClass : StandInObject, DocumentWindows
    {
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("DocumentWindowsClass.GetEnumerator"); }
    }

    public partial class EffectClass : StandInObject, Effect
    {

    }

    public partial class PresentationClass : StandInObject, Presentation
    {
        public MsoTriState ReadOnly { get => Get<MsoTriState>("ReadOnly"); }
        public Slides Slides { get => Get<Slides>("Slides"); }
        public void UpdateLinks() { }
        public object Container { get => Get<object>("Container"); }
        public bool InMergeMode { get => Get<bool>("InMergeMode"); }
        public PrintOptions PrintOptions { get => Get<PrintOptions>("PrintOptions"); }
        public void PrintOut(int From = -1, int To = -1, string PrintToFile = "", int Copies = 0, MsoTriState Collate = MsoTriState.msoTriStateMixed) { }
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen, MsoTriState FrameSlides = MsoTriState.msoFalse, PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides, MsoTriState PrintHiddenSlides = MsoTriState.msoFalse, PrintRange PrintRange = null, PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "", bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object ExternalExporter = null) { }
    }

    public partial class PresentationsClass : StandInObject, Presentations
    {

    }

    public partial class ProtectedViewWindowClass : StandInObject, ProtectedViewWindow
    {
        public Presentation Presentation { get => Get<Presentation>("Presentation"); }
    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("ProtectedViewWindowsClass.GetEnumerator"); }
    }

    public partial class SelectionClass : StandInObject, Selection
    {
        public PpSelectionType Type { get => Get<PpSelectionType>("Type"); }
        public TextRange TextRange { get => Get<TextRange>("TextRange"); }
    }

    public partial class ShapeClass : StandInObject, Shape
    {
        public MsoShapeType Type { get => Get<MsoShapeType>("Type"); }
        public LinkFormat LinkFormat { get => Get<LinkFormat>("LinkFormat"); }
    }

    public partial class ShapesClass : StandInObject, Shapes
    {
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("ShapesClass.GetEnumerator"); }
    }

    public partial class SlideClass : StandInObject, Slide
    {
        public Shapes Shapes { get => Get<Shapes>("Shapes"); }
    }

    public partial class SlidesClass : StandInObject, Slides
    {

    }

    public partial class SlideRangeClass : StandInObject, SlideRange
    {

    }

    public partial class SlideShowWindowClass : StandInObject, SlideShowWindow
    {

    }

    public partial class ViewClass : StandInObject, View
    {

    }

    public partial class PrintOptionsClass : StandInObject, PrintOptions
    {
        public string ActivePrinter { get => Get<string>("ActivePrinter"); set => Set("ActivePrinter", value); }
    }

    public partial class LinkFormatClass : StandInObject, LinkFormat
    {
        public string SourceFullName { get => Get<string>("SourceFullName"); set => Set("SourceFullName", value); }
        public PpUpdateOption AutoUpdate { get => Get<PpUpdateOption>("AutoUpdate"); set => Set("AutoUpdate", value); }
        public void Update() { }
    }

    public partial class TextRangeClass : StandInObject, TextRange
    {
        public string Text { get => Get<string>("Text"); set => Set("Text", value); }
    }

}

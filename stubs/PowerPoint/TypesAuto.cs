// Stands in for further Microsoft.Office.Interop.PowerPoint types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("91493440-5A91-11CF-8700-00AA0060263B")]
[assembly: ImportedFromTypeLib("PowerPoint")]

namespace Microsoft.Office.Interop.PowerPoint
{
    // standin: ApplicationClass
    [ComImport, Guid("91493442-5A91-11CF-8700-00AA0060263B"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : _Application
    {
    }

    // standin: DocumentWindowClass
    public partial interface DocumentWindow
    {
        Selection Selection { get; }
        string Caption { get; }
    }

    // standin: DocumentWindowsClass
    public partial interface DocumentWindows : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Effect
    {
    }

    // standin: PresentationClass
    [ComImport, Guid("91493444-5A91-11CF-8700-00AA0060263B")]
    public partial interface Presentation : _Presentation
    {
    }

    // standin: PresentationsClass
    [ComImport, Guid("91493462-5A91-11CF-8700-00AA0060263B")]
    public partial interface Presentations : Collection
    {
        Presentation this[object Index] { get; }
        Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue);
    }

    // standin: ProtectedViewWindowClass
    [ComImport, Guid("BA72E55A-4FF5-48F4-8215-5505F990966F")]
    public partial interface ProtectedViewWindow
    {
        Presentation Presentation { get; }
    }

    // standin: ProtectedViewWindowsClass
    [ComImport, Guid("BA72E559-4FF5-48F4-8215-5505F990966F")]
    public partial interface ProtectedViewWindows : Collection
    {
    }

    // standin: SelectionClass
    public partial interface Selection
    {
        PpSelectionType Type { get; }
        TextRange TextRange { get; }
    }

    // standin: ShapeClass
    public partial interface Shape
    {
        MsoShapeType Type { get; }
        LinkFormat LinkFormat { get; }
    }

    // standin: ShapesClass
    public partial interface Shapes : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Slide
    {
        Shapes Shapes { get; }
    }

    // standin: SlidesClass
    public partial interface Slides : IEnumerable
    {
        int Count { get; }
    }

    public partial interface SlideRange
    {
    }

    public partial interface SlideShowWindow
    {
    }

    // standin: ViewClass
    public partial interface View
    {
    }

    public partial interface _Application
    {
        string Name { get; }
        string Version { get; }
        string Path { get; }
        string Caption { get; set; }
        int HWND { get; }
        MsoTriState Visible { get; set; }
        Presentations Presentations { get; }
        Presentation ActivePresentation { get; }
        ProtectedViewWindows ProtectedViewWindows { get; }
        ProtectedViewWindow ActiveProtectedViewWindow { get; }
        void Activate();
        DocumentWindow ActiveWindow { get; }
        DocumentWindows Windows { get; }
    }

    public partial interface _Presentation
    {
        Application Application { get; }
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        MsoTriState Saved { get; set; }
        MsoTriState ReadOnly { get; }
        Slides Slides { get; }
        void Save();
        void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void Close();
        void UpdateLinks();
        object Container { get; }
        bool InMergeMode { get; }
    }

    // standin: PrintOptionsClass
    public partial interface PrintOptions
    {
    }
    [ComImport, Guid("91493450-5A91-11CF-8700-00AA0060263B")]
    public interface Collection : IEnumerable
    {
        int Count { get; }
    }

    // standin: LinkFormatClass
    public partial interface LinkFormat
    {
        string SourceFullName { get; set; }
        PpUpdateOption AutoUpdate { get; set; }
        void Update();
    }

    public partial interface TextRange
    {
        string Text { get; set; }
    }

    public partial interface PrintRange
    {
    }

    // Members the PDF/XPS export (020 dortaLia) calls.
    public partial interface _Application
    {
        void Quit();
    }

    public partial interface _Presentation
    {
        PrintOptions PrintOptions { get; }
        void PrintOut(int From = -1, int To = -1, string PrintToFile = "", int Copies = 0, MsoTriState Collate = MsoTriState.msoTriStateMixed);
        void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen, MsoTriState FrameSlides = MsoTriState.msoFalse, PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides, MsoTriState PrintHiddenSlides = MsoTriState.msoFalse, PrintRange PrintRange = null, PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "", bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object ExternalExporter = null);
    }

    public partial interface PrintOptions
    {
        string ActivePrinter { get; set; }
    }
}

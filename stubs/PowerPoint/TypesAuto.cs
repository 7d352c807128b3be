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
    }

    // standin: DocumentWindowsClass
    public partial interface DocumentWindows
    {
    }

    // standin: EffectClass
    public partial interface Effect
    {
    }

    // standin: PresentationClass
    [ComImport, Guid("91493444-5A91-11CF-8700-00AA0060263B")]
    public partial interface Presentation
    {
    }

    // standin: PresentationsClass
    [ComImport, Guid("91493462-5A91-11CF-8700-00AA0060263B")]
    public partial interface Presentations : Collection
    {
    }

    // standin: ProtectedViewWindowClass
    [ComImport, Guid("BA72E55A-4FF5-48F4-8215-5505F990966F")]
    public partial interface ProtectedViewWindow
    {
    }

    // standin: ProtectedViewWindowsClass
    [ComImport, Guid("BA72E559-4FF5-48F4-8215-5505F990966F")]
    public partial interface ProtectedViewWindows : Collection
    {
    }

    // standin: SelectionClass
    public partial interface Selection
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

    // standin: SlideClass
    public partial interface Slide
    {
    }

    // standin: SlidesClass
    public partial interface Slides
    {
    }

    // standin: SlideRangeClass
    public partial interface SlideRange
    {
    }

    // standin: SlideShowWindowClass
    public partial interface SlideShowWindow
    {
    }

    // standin: ViewClass
    public partial interface View
    {
    }

    // standin: ApplicationClass
    public partial interface _Application
    {
    }

    // standin: PresentationClass
    public partial interface _Presentation
    {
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
}

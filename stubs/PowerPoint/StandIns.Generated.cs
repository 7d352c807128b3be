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

    }

    public partial class DocumentWindowClass : StandInObject, DocumentWindow
    {

    }

    public partial class DocumentWindowsClass : StandInObject, DocumentWindows
    {

    }

    public partial class EffectClass : StandInObject, Effect
    {

    }

    public partial class PresentationClass : StandInObject, Presentation
    {

    }

    public partial class PresentationsClass : StandInObject, Presentations
    {
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("PresentationsClass.GetEnumerator"); }
    }

    public partial class ProtectedViewWindowClass : StandInObject, ProtectedViewWindow
    {

    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {
        public int Count { get => Get<int>("Count"); }
        public IEnumerator GetEnumerator() { throw new NotSupportedException("ProtectedViewWindowsClass.GetEnumerator"); }
    }

    public partial class SelectionClass : StandInObject, Selection
    {

    }

    public partial class ShapeClass : StandInObject, Shape
    {

    }

    public partial class ShapesClass : StandInObject, Shapes
    {

    }

    public partial class SlideClass : StandInObject, Slide
    {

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

    public partial class ApplicationClass : StandInObject, _Application
    {

    }

    public partial class PresentationClass : StandInObject, _Presentation
    {

    }

    public partial class PrintOptionsClass : StandInObject, PrintOptions
    {

    }

}

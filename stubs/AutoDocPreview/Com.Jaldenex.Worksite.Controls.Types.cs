// Stand-in declarations of the document preview control's type library that the interop part 015 lacks: generated from 015's own classes.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.Controls
{
    [ComVisible(false)]
    public interface _DAutoDocPreviewEvents_Event
    {
    }

    [ComImport, Guid("C4A06FFD-9C42-3411-B332-0C2DA7A5F9FC"), CoClass(typeof(AutoDocPreviewClass))]
    public interface AutoDocPreview : _DAutoDocPreview
    {
    }

}

// Stands in for further Microsoft.Office.Interop.Visio types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("00021A98-0000-0000-C000-000000000046")]
[assembly: ImportedFromTypeLib("Visio")]

namespace Microsoft.Office.Interop.Visio
{
    // standin: ApplicationClass
    [ComImport, Guid("000D0700-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public partial interface Application
    {
    }

    // standin: DocumentClass
    public partial interface Document
    {
    }

    // standin: DocumentsClass
    public partial interface Documents
    {
    }

    // standin: ShapeClass
    public partial interface Shape
    {
    }

    // standin: WindowClass
    public partial interface Window
    {
    }
}

// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Visio
{
    public partial class ApplicationClass : StandInObject, Application
    {

    }

    public partial class DocumentClass : StandInObject, Document
    {

    }

    public partial class DocumentsClass : StandInObject, Documents
    {

    }

    public partial class ShapeClass : StandInObject, Shape
    {

    }

    public partial class WindowClass : StandInObject, Window
    {

    }

}

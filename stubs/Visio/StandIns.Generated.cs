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
        public string Name { get => Get<string>("Name"); }
        public string ProductName { get => Get<string>("ProductName"); }
        public string Version { get => Get<string>("Version"); }
        public string Path { get => Get<string>("Path"); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public short ScreenUpdating { get => Get<short>("ScreenUpdating"); set => Set("ScreenUpdating", value); }
        public ApplicationSettings Settings { get => Get<ApplicationSettings>("Settings"); }
        public void Quit() { }
    }

    public partial class ApplicationSettingsClass : StandInObject, ApplicationSettings
    {
        public VisDefaultSaveFormats DefaultSaveFormat { get => Get<VisDefaultSaveFormats>("DefaultSaveFormat"); set => Set("DefaultSaveFormat", value); }
    }

    public partial class PageClass : StandInObject, Page
    {

    }

    public partial class DocumentClass : StandInObject, Document
    {
        public object Container { get => Get<object>("Container"); }
        public short ReadOnly { get => Get<short>("ReadOnly"); }
        public void ExportAsFixedFormat(VisFixedFormatTypes FixedFormat, string OutputFileName, VisDocExIntent Intent, VisPrintOutRange PrintRange, int FromPage = 1, int ToPage = -1, bool ColorAsBlack = false, bool IncludeBackground = true, bool IncludeDocumentProperties = true, bool IncludeStructureTags = true, bool UseISO19005_1 = false, object FixedFormatExtClass = null) { }
    }

    public partial class DocumentsClass : StandInObject, Documents
    {

    }

    public partial class ShapeClass : StandInObject, Shape
    {

    }

    public partial class WindowClass : StandInObject, Window
    {
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
    }

    public partial class WindowsClass : StandInObject, Windows
    {

    }

}

// Stands in for further Microsoft.Office.Interop.Visio types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("00021A98-0000-0000-C000-000000000046")]
[assembly: ImportedFromTypeLib("Visio")]

namespace Microsoft.Office.Interop.Visio
{
    public delegate void EApplication_DocumentOpenedEventHandler(Document Doc);
    public delegate void EApplication_DocumentCreatedEventHandler(Document Doc);
    public delegate void EApplication_DocumentChangedEventHandler(Document Doc);
    public delegate void EApplication_BeforeDocumentCloseEventHandler(Document Doc);

    /// <summary>The application's events as .NET events (what the stand-in also calls on advised sinks).</summary>
    public interface EApplication_Event
    {
        event EApplication_DocumentOpenedEventHandler DocumentOpened;
        event EApplication_DocumentCreatedEventHandler DocumentCreated;
        event EApplication_DocumentChangedEventHandler DocumentChanged;
        event EApplication_BeforeDocumentCloseEventHandler BeforeDocumentClose;
    }

    // standin: ApplicationClass
    [ComImport, Guid("000D0700-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : EApplication_Event
    {
        string Name { get; }
        void DoCmd(short CommandID);
        string ProductName { get; }
        string Version { get; }
        string Path { get; }
        bool Visible { get; set; }
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Windows Windows { get; }
        Window ActiveWindow { get; }
        short ScreenUpdating { get; set; }
        ApplicationSettings Settings { get; }
        Page ActivePage { get; }
    }

    // standin: ApplicationSettingsClass
    public partial interface ApplicationSettings
    {
        VisDefaultSaveFormats DefaultSaveFormat { get; set; }
    }

    // standin: PageClass
    public partial interface Page
    {
        Shape Import(string FileName);
    }

    // standin: DocumentClass
    public partial interface Document
    {
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        object Container { get; }
        bool Saved { get; set; }
        short ReadOnly { get; }
        void Save();
        void SaveAs(string FileName);
        short SaveAsEx(string FileName, short SaveFlags);
        void Close();
    }

    // standin: DocumentsClass
    public partial interface Documents : IEnumerable
    {
        int Count { get; }
        Document this[object NameOrIndex] { get; }
        Document Open(string FileName);
        Document OpenEx(string FileName, short Flags);
    }

    // standin: ShapeClass
    public partial interface Shape
    {
    }

    // standin: WindowClass
    public partial interface Window
    {
        string Caption { get; set; }
    }

    // standin: WindowsClass
    public partial interface Windows : IEnumerable
    {
        int Count { get; }
    }

    // Members the PDF/XPS export (020 dortaLia) calls.
    public partial interface Application
    {
        void Quit();
    }

    public partial interface Document
    {
        void ExportAsFixedFormat(VisFixedFormatTypes FixedFormat, string OutputFileName, VisDocExIntent Intent, VisPrintOutRange PrintRange, int FromPage = 1, int ToPage = -1, bool ColorAsBlack = false, bool IncludeBackground = true, bool IncludeDocumentProperties = true, bool IncludeStructureTags = true, bool UseISO19005_1 = false, object FixedFormatExtClass = null);
    }
}

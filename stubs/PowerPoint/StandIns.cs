// Stand-in for Microsoft PowerPoint as host program: the application keeps its open presentations in memory;
// Presentations.Open reads the file from disk, Save/SaveAs write it, Close removes the presentation. Add-ins that
// advise a sink on the application's events (EApplication) get PresentationOpen/AfterPresentationOpen,
// WindowActivate/Deactivate, PresentationBeforeSave/PresentationSave and PresentationBeforeClose/PresentationClose/
// PresentationCloseFinal when these actions happen.
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>PowerPoint's application events (the source interface add-ins advise their sinks on).</summary>
    [ComImport, Guid("914934C2-5A91-11CF-8700-00AA0060263B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface EApplication { }

    public partial class ApplicationClass : global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
    {
        /// <summary>Add-ins that advise a sink on the application's event interface get the events through it.</summary>
        public readonly SinkList Sinks = new SinkList();
        readonly PresentationsClass presentations;

        public ApplicationClass()
        {
            presentations = new PresentationsClass(this);
            Set("Name", "Microsoft PowerPoint");
            Set("Version", "16.0");
            Set("Visible", MsoTriState.msoTrue);
            InitParts();
        }

        public Presentations Presentations => presentations;
        public Presentation ActivePresentation => presentations.List.Count == 0 ? null : presentations.List[presentations.List.Count - 1];
        public ProtectedViewWindows ProtectedViewWindows => new ProtectedViewWindowsClass();
        public ProtectedViewWindow ActiveProtectedViewWindow => null;
        /// <summary>One window per open presentation; the active window is the active presentation's.</summary>
        public DocumentWindows Windows => new DocumentWindowsClass(presentations.List.Select(p => (DocumentWindow)((PresentationClass)p).Window).ToList());
        public DocumentWindow ActiveWindow => (ActivePresentation as PresentationClass)?.Window;

        public void FindConnectionPoint(ref Guid riid, out global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP) => Sinks.FindConnectionPoint(ref riid, out ppCP);
        public void EnumConnectionPoints(out global::System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppEnum) => Sinks.EnumConnectionPoints(out ppEnum);

        /// <summary>The presentation that became active after <paramref name="previous"/> (the last one in the list).</summary>
        internal void Activated(Presentation previous)
        {
            Presentation current = ActivePresentation;
            if (ReferenceEquals(previous, current)) return;
            if (previous != null) Sinks.Fire("WindowDeactivate", previous, ((PresentationClass)previous).Window);
            if (current != null) Sinks.Fire("WindowActivate", current, ((PresentationClass)current).Window);
        }
    }

    public partial class DocumentWindowsClass
    {
        readonly System.Collections.Generic.List<DocumentWindow> windows;
        public DocumentWindowsClass() : this(new System.Collections.Generic.List<DocumentWindow>()) { }
        internal DocumentWindowsClass(System.Collections.Generic.List<DocumentWindow> windows) { this.windows = windows; }
        public int Count => windows.Count;
        public IEnumerator GetEnumerator() => windows.GetEnumerator();
        /// <summary>1-based, like the host's collections.</summary>
        public DocumentWindow this[int Index] => windows[Index - 1];
    }

    public partial class PresentationsClass
    {
        readonly ApplicationClass app;
        readonly StandInList<Presentation> list = new StandInList<Presentation>(p => p.Name);

        public PresentationsClass() : this(null) { }
        public PresentationsClass(ApplicationClass app) { this.app = app; }

        internal System.Collections.Generic.IList<Presentation> List => list.List;
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public Presentation this[object Index] => list.ItemAt(Index);

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            string path = StandInFile.FullHostName(FileName);
            Presentation open = list.List.FirstOrDefault(p => string.Equals(p.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            var pres = new PresentationClass(app, this, new StandInFile(path, "Presentation"));
            if (ReadOnly != MsoTriState.msoFalse) pres.Set("ReadOnly", MsoTriState.msoTrue);
            Presentation previous = app?.ActivePresentation;
            list.AddItem(pres);
            if (app != null)
            {
                app.Sinks.Fire("PresentationOpen", pres);
                app.Activated(previous);
                app.Sinks.Fire("AfterPresentationOpen", pres);
            }
            return pres;
        }

        internal void Closed(Presentation pres)
        {
            Presentation previous = app?.ActivePresentation;
            list.RemoveItem(pres);
            if (app != null && ReferenceEquals(previous, pres))
            {
                app.Sinks.Fire("WindowDeactivate", pres, ((PresentationClass)pres).Window);
                app.Activated(null);
            }
        }
    }

    public partial class PresentationClass
    {
        readonly ApplicationClass app;
        readonly PresentationsClass owner;
        readonly StandInFile file;

        public PresentationClass() : this(null, null, new StandInFile(null, "Presentation")) { }

        internal PresentationClass(ApplicationClass app, PresentationsClass owner, StandInFile file)
        {
            this.app = app;
            this.owner = owner;
            this.file = file;
            Set("Slides", new SlidesClass());
            Set("ReadOnly", MsoTriState.msoFalse);
            Window = new DocumentWindowClass();
            InitParts();
        }

        /// <summary>The presentation's window.</summary>
        internal DocumentWindowClass Window { get; }

        public Application Application => app;
        public string Name => file.Name;
        public string FullName => file.FullName;
        public string Path => file.Path;
        public MsoTriState Saved { get => file.Saved ? MsoTriState.msoTrue : MsoTriState.msoFalse; set => file.Saved = value != MsoTriState.msoFalse; }

        /// <summary>The presentation's bytes as the stand-in holds them (the host example can change them and clear Saved).</summary>
        public byte[] Content_Bytes { get => file.Content; set { file.Content = value; file.Saved = false; } }

        /// <summary>Raises PresentationBeforeSave; unless cancelled, writes the file and raises PresentationSave.</summary>
        public void Save()
        {
            if (BeforeSave()) return;
            file.Save();
            app?.Sinks.Fire("PresentationSave", this);
        }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (BeforeSave()) return;
            file.SaveAs(FileName);
            Set("ReadOnly", MsoTriState.msoFalse);
            Window.Set("Caption", file.Name);
            app?.Sinks.Fire("PresentationSave", this);
        }

        /// <summary>Writes the presentation to Path as a one-page PDF holding its text (StandInFile.WritePdf); no XPS is written.</summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen, MsoTriState FrameSlides = MsoTriState.msoFalse, PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides, MsoTriState PrintHiddenSlides = MsoTriState.msoFalse, PrintRange PrintRange = null, PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "", bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object ExternalExporter = null)
        {
            if (FixedFormatType == PpFixedFormatType.ppFixedFormatTypePDF) StandInFile.WritePdf(Path, file.Content);
        }

        bool BeforeSave() => app != null && (bool)app.Sinks.Fire("PresentationBeforeSave", this, false)[1];

        /// <summary>Raises PresentationBeforeClose; unless cancelled, raises PresentationClose, closes the presentation
        /// (unsaved changes are dropped) and raises PresentationCloseFinal.</summary>
        public void Close()
        {
            if (app != null && (bool)app.Sinks.Fire("PresentationBeforeClose", this, false)[1]) return;
            app?.Sinks.Fire("PresentationClose", this);
            owner?.Closed(this);
            app?.Sinks.Fire("PresentationCloseFinal", this);
        }
    }

    /// <summary>The stand-in opens no presentation in Protected View: its list of protected-view windows is empty.</summary>
    public partial class ProtectedViewWindowsClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }

    /// <summary>The stand-in keeps no slide content: a presentation's slide list is empty.</summary>
    public partial class SlidesClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}

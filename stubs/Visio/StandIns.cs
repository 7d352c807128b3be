// Stand-in for Microsoft Visio as host program: the application keeps its open drawings in memory;
// Documents.Open/OpenEx read the file from disk, Save/SaveAs/SaveAsEx write it, Close removes the drawing. Add-ins
// that hook the application's events (EApplication_Event) or advise a sink on them get DocumentOpened, DocumentSaved,
// DocumentSavedAs, DocumentChanged (a drawing saved under a new name) and BeforeDocumentClose when these actions happen.
using System;
using System.Collections;
using System.Linq;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Visio
{
    public partial class ApplicationClass : global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
    {
        /// <summary>Add-ins that advise a sink on the application's event interface get the events through it.</summary>
        public readonly SinkList Sinks = new SinkList();
        readonly DocumentsClass documents;

        public ApplicationClass()
        {
            documents = new DocumentsClass(this);
            Set("ProductName", "Microsoft Visio");
            Set("Name", "Microsoft Visio");
            Set("Version", "16.0");
            Set("Visible", true);
            Set("ScreenUpdating", (short)1);
            Set("Settings", new ApplicationSettingsClass());
        }

        public Documents Documents => documents;
        public Document ActiveDocument => documents.List.Count == 0 ? null : documents.List[documents.List.Count - 1];
        /// <summary>One window per open drawing; the active window is the active drawing's.</summary>
        public Windows Windows => new WindowsClass(documents.List.Select(d => (Window)((DocumentClass)d).Window).ToList());
        public Window ActiveWindow => (ActiveDocument as DocumentClass)?.Window;
        /// <summary>The page shown in the active drawing's window.</summary>
        public Page ActivePage => (ActiveDocument as DocumentClass)?.Page;

        public void FindConnectionPoint(ref Guid riid, out global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP) => Sinks.FindConnectionPoint(ref riid, out ppCP);
        public void EnumConnectionPoints(out global::System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppEnum) => Sinks.EnumConnectionPoints(out ppEnum);

        public event EApplication_DocumentOpenedEventHandler DocumentOpened;
        public event EApplication_DocumentCreatedEventHandler DocumentCreated;
        public event EApplication_DocumentChangedEventHandler DocumentChanged;
        public event EApplication_BeforeDocumentCloseEventHandler BeforeDocumentClose;

        /// <summary>Raises the event to the hooked handlers and the advised sinks.</summary>
        internal void Raise(string name, Document doc)
        {
            switch (name)
            {
                case "DocumentOpened": DocumentOpened?.Invoke(doc); break;
                case "DocumentCreated": DocumentCreated?.Invoke(doc); break;
                case "DocumentChanged": DocumentChanged?.Invoke(doc); break;
                case "BeforeDocumentClose": BeforeDocumentClose?.Invoke(doc); break;
            }
            Sinks.Fire(name, doc);
        }

        /// <summary>Visio's built-in commands (Save As, ...) open its own dialogs; with no one at the screen they are cancelled, so
        /// running one changes nothing. The commands run are kept in order.</summary>
        public void DoCmd(short CommandID) => CommandsRun.Add(CommandID);

        public System.Collections.Generic.List<short> CommandsRun { get; } = new System.Collections.Generic.List<short>();
    }

    public partial class WindowsClass
    {
        readonly System.Collections.Generic.List<Window> windows;
        public WindowsClass() : this(new System.Collections.Generic.List<Window>()) { }
        internal WindowsClass(System.Collections.Generic.List<Window> windows) { this.windows = windows; }
        public int Count => windows.Count;
        public IEnumerator GetEnumerator() => windows.GetEnumerator();
    }

    public partial class DocumentsClass
    {
        // Flags of OpenEx the stand-in honours.
        const short visOpenRO = 2;

        readonly ApplicationClass app;
        readonly StandInList<Document> list = new StandInList<Document>(d => d.Name);

        public DocumentsClass() : this(null) { }
        public DocumentsClass(ApplicationClass app) { this.app = app; }

        internal System.Collections.Generic.IList<Document> List => list.List;
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();

        /// <summary>By 1-based number, by name or by full path.</summary>
        public Document this[object NameOrIndex]
            => list.List.FirstOrDefault(d => NameOrIndex is string s && string.Equals(d.FullName, StandInFile.ToHost(s), StringComparison.OrdinalIgnoreCase)) ?? list.ItemAt(NameOrIndex);

        public Document Open(string FileName) => OpenEx(FileName, 0);

        /// <summary>Opens the file from disk (read-only with visOpenRO) and raises DocumentOpened.</summary>
        public Document OpenEx(string FileName, short Flags)
        {
            string path = StandInFile.FullHostName(FileName);
            Document open = list.List.FirstOrDefault(d => string.Equals(d.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            var doc = new DocumentClass(app, this, new StandInFile(path, "Drawing"));
            doc.Set("ReadOnly", (short)((Flags & visOpenRO) != 0 ? -1 : 0));
            list.AddItem(doc);
            app?.Raise("DocumentOpened", doc);
            return doc;
        }

        internal void Closed(Document doc) => list.RemoveItem(doc);
    }

    public partial class DocumentClass
    {
        readonly ApplicationClass app;
        readonly DocumentsClass owner;
        readonly StandInFile file;

        public DocumentClass() : this(null, null, new StandInFile(null, "Drawing")) { }

        internal DocumentClass(ApplicationClass app, DocumentsClass owner, StandInFile file)
        {
            this.app = app;
            this.owner = owner;
            this.file = file;
            Window = new WindowClass();
            Window.Caption = file.Name;
            Page = new PageClass(this);
        }

        internal WindowClass Window { get; }
        internal PageClass Page { get; }

        public string Name => file.Name;
        public string FullName => file.FullName;
        public string Path => file.Path;
        public bool Saved { get => file.Saved; set => file.Saved = value; }

        /// <summary>Writes the file and raises DocumentSaved.</summary>
        public void Save()
        {
            file.Save();
            app?.Raise("DocumentSaved", this);
        }

        public void SaveAs(string FileName) => SaveAsEx(FileName, 0);

        /// <summary>Writes the drawing under the new name (it then carries that name) and raises DocumentSavedAs.</summary>
        public short SaveAsEx(string FileName, short SaveFlags)
        {
            string before = file.FullName;
            file.SaveAs(FileName);
            Set("ReadOnly", (short)0);
            Window.Caption = file.Name;
            app?.Raise("DocumentSavedAs", this);
            if (!string.Equals(before, file.FullName, StringComparison.OrdinalIgnoreCase))
                app?.Raise("DocumentChanged", this);
            return 0;
        }

        /// <summary>Raises BeforeDocumentClose, then closes the drawing (unsaved changes are dropped).</summary>
        public void Close()
        {
            app?.Raise("BeforeDocumentClose", this);
            owner?.Closed(this);
        }
    }

    public partial class PageClass
    {
        readonly DocumentClass document;
        readonly System.Collections.Generic.List<Shape> imported = new System.Collections.Generic.List<Shape>();

        public PageClass() : this(null) { }
        internal PageClass(DocumentClass document) { this.document = document; }

        /// <summary>The files imported onto the page, in order.</summary>
        public System.Collections.Generic.IList<Shape> Imported => imported;

        /// <summary>Places the file on the page as a shape (the stand-in keeps the file's name, not its picture); the drawing then has changes.</summary>
        public Shape Import(string FileName)
        {
            if (!System.IO.File.Exists(StandInFile.ToLocal(FileName))) throw new System.Runtime.InteropServices.COMException("File not found: " + FileName, unchecked((int)0x86DB0BB8));
            var shape = new ShapeClass();
            shape.Set("Name", StandInFile.NameOf(StandInFile.ToHost(FileName)));
            imported.Add(shape);
            if (document != null) document.Saved = false;
            return shape;
        }
    }
}

// Stand-in for Microsoft Excel as host program: the application keeps its open workbooks in memory;
// Workbooks.Open reads the file from disk, Save/SaveAs write it, Close removes the workbook. Add-ins that advise a
// sink on the application's events (AppEvents) get WorkbookOpen, NewWorkbook, WorkbookActivate/Deactivate,
// WindowActivate/Deactivate, WorkbookBeforeSave/AfterSave and WorkbookBeforeClose when these actions happen.
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Excel's application events (the source interface add-ins advise their sinks on).</summary>
    [ComImport, Guid("00024413-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AppEvents { }

    public partial class ApplicationClass : global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
    {
        /// <summary>Add-ins that advise a sink on the application's event interface get the events through it.</summary>
        public readonly SinkList Sinks = new SinkList();
        readonly WorkbooksClass workbooks;

        public ApplicationClass()
        {
            workbooks = new WorkbooksClass(this);
            Set("Name", "Microsoft Excel");
            Set("Version", "16.0");
            Set("Visible", true);
            Set("Caption", "Excel");
            Set("PathSeparator", "\\");
            InitParts();
        }

        public Application Application => this;
        public Workbooks Workbooks => workbooks;
        public Workbook ActiveWorkbook => workbooks.List.Count == 0 ? null : workbooks.List[workbooks.List.Count - 1];
        /// <summary>One window per open workbook; the active window is the active workbook's.</summary>
        public Windows Windows => new WindowsClass(workbooks.List.Select(w => w.Windows[1]).ToList());
        public Window ActiveWindow => ActiveWorkbook?.Windows[1];
        public ProtectedViewWindows ProtectedViewWindows => new ProtectedViewWindowsClass();
        public ProtectedViewWindow ActiveProtectedViewWindow => null;

        public void FindConnectionPoint(ref Guid riid, out global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP) => Sinks.FindConnectionPoint(ref riid, out ppCP);
        public void EnumConnectionPoints(out global::System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppEnum) => Sinks.EnumConnectionPoints(out ppEnum);

        /// <summary>The workbook that became active after <paramref name="previous"/> (the last one in the list).</summary>
        internal void Activated(Workbook previous)
        {
            Workbook current = ActiveWorkbook;
            if (ReferenceEquals(previous, current)) return;
            if (previous != null)
            {
                Sinks.Fire("WorkbookDeactivate", previous);
                Sinks.Fire("WindowDeactivate", previous, previous.Windows[1]);
            }
            if (current != null)
            {
                Sinks.Fire("WorkbookActivate", current);
                Sinks.Fire("WindowActivate", current, current.Windows[1]);
            }
        }

        internal bool RaiseWorkbookBeforeSave(Workbook book, bool saveAsUI)
        {
            var args = Sinks.Fire("WorkbookBeforeSave", book, saveAsUI, false);
            return (bool)args[2];
        }

        internal void RaiseWorkbookAfterSave(Workbook book, bool success) => Sinks.Fire("WorkbookAfterSave", book, success);

        internal bool RaiseWorkbookBeforeClose(Workbook book)
        {
            var args = Sinks.Fire("WorkbookBeforeClose", book, false);
            return (bool)args[1];
        }
    }

    public partial class WindowsClass
    {
        readonly System.Collections.Generic.List<Window> windows;
        public WindowsClass() : this(new System.Collections.Generic.List<Window>()) { }
        internal WindowsClass(System.Collections.Generic.List<Window> windows) { this.windows = windows; }
        public int Count => windows.Count;
        public IEnumerator GetEnumerator() => windows.GetEnumerator();
        /// <summary>1-based, like the host's collections.</summary>
        public Window this[object Index] => windows[Convert.ToInt32(Index) - 1];
    }

    /// <summary>This stand-in opens nothing in protected view.</summary>
    public partial class ProtectedViewWindowsClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }

    public partial class WorkbooksClass
    {
        readonly ApplicationClass app;
        readonly StandInList<Workbook> list = new StandInList<Workbook>(w => w.Name);

        public WorkbooksClass() : this(null) { }
        public WorkbooksClass(ApplicationClass app) { this.app = app; }

        internal System.Collections.Generic.IList<Workbook> List => list.List;
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public Workbook this[object Index] => list.ItemAt(Index);

        /// <summary>By number, name or full name.</summary>
        public Workbook get__Default(object Index)
            => list.List.FirstOrDefault(w => Index is string s && string.Equals(w.FullName, StandInFile.ToHost(s), StringComparison.OrdinalIgnoreCase)) ?? list.ItemAt(Index);

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string path = StandInFile.FullHostName(Filename);
            Workbook open = list.List.FirstOrDefault(w => string.Equals(w.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            var book = new WorkbookClass(app, this, new StandInFile(path, "Book"));
            if (ReadOnly is bool ro && ro) book.Set("ReadOnly", true);
            Workbook previous = app?.ActiveWorkbook;
            list.AddItem(book);
            app?.Sinks.Fire("WorkbookOpen", book);
            app?.Activated(previous);
            return book;
        }

        public Workbook Add(object Template = null)
        {
            var book = new WorkbookClass(app, this, new StandInFile(null, "Book"));
            Workbook previous = app?.ActiveWorkbook;
            list.AddItem(book);
            app?.Sinks.Fire("NewWorkbook", book);
            app?.Activated(previous);
            return book;
        }

        internal void Closed(Workbook book)
        {
            Workbook previous = app?.ActiveWorkbook;
            list.RemoveItem(book);
            if (ReferenceEquals(previous, book))
            {
                app.Sinks.Fire("WorkbookDeactivate", book);
                app.Sinks.Fire("WindowDeactivate", book, book.Windows[1]);
                app.Activated(null);
            }
        }
    }

    public partial class WorkbookClass
    {
        readonly ApplicationClass app;
        readonly WorkbooksClass owner;
        readonly StandInFile file;

        public WorkbookClass() : this(null, null, new StandInFile(null, "Book")) { }

        internal WorkbookClass(ApplicationClass app, WorkbooksClass owner, StandInFile file)
        {
            this.app = app;
            this.owner = owner;
            this.file = file;
            var window = new WindowClass();
            window.Caption = file.Name;
            Set("Windows", new WindowsClass(new System.Collections.Generic.List<Window> { window }));
            window.Set("Visible", true);
            InitParts();
        }

        public Application Application => app;
        public string Name => file.Name;
        public string FullName => file.FullName;
        public string Path => file.Path;
        public bool Saved { get => file.Saved; set => file.Saved = value; }

        /// <summary>The workbook's bytes as the stand-in holds them (the host example can change them and clear Saved).</summary>
        public byte[] Content_Bytes { get => file.Content; set { file.Content = value; file.Saved = false; } }

        /// <summary>Raises WorkbookBeforeSave; unless cancelled, writes the file and raises WorkbookAfterSave.</summary>
        public void Save()
        {
            if (app != null && app.RaiseWorkbookBeforeSave(this, false)) return;
            file.Save();
            app?.RaiseWorkbookAfterSave(this, true);
        }

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            if (app != null && app.RaiseWorkbookBeforeSave(this, false)) return;
            file.SaveAs(Filename);
            Set("ReadOnly", false);
            Windows[1].Caption = file.Name;
            app?.RaiseWorkbookAfterSave(this, true);
        }

        /// <summary>Writes the workbook to Filename as a one-page PDF holding its text (StandInFile.WritePdf); no XPS is written.</summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
        {
            if (Type == XlFixedFormatType.xlTypePDF) StandInFile.WritePdf(Filename as string, file.Content);
        }

        /// <summary>Raises WorkbookBeforeClose; unless cancelled, saves first when SaveChanges is true and the workbook has
        /// changes, then closes it.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (app != null && app.RaiseWorkbookBeforeClose(this)) return;
            if (SaveChanges is bool save && save && !file.Saved)
            {
                if (Filename is string s && s.Length > 0) SaveAs(s); else Save();
            }
            owner?.Closed(this);
        }
    }
}

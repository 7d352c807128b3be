// Stand-in for Microsoft Excel as host program: the application keeps its open workbooks in memory;
// Workbooks.Open reads the file from disk, Save/SaveAs write it, Close removes the workbook.
using System;
using System.Collections;
using System.Linq;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public partial class ApplicationClass
    {
        readonly WorkbooksClass workbooks;

        public ApplicationClass()
        {
            workbooks = new WorkbooksClass(this);
            Set("Name", "Microsoft Excel");
            Set("Version", "16.0");
            Set("Visible", true);
            Set("Caption", "Excel");
            Set("PathSeparator", "\\");
        }

        public Application Application => this;
        public Workbooks Workbooks => workbooks;
        public Workbook ActiveWorkbook => workbooks.List.Count == 0 ? null : workbooks.List[workbooks.List.Count - 1];
        /// <summary>One window per open workbook; the active window is the active workbook's.</summary>
        public Windows Windows => new WindowsClass(workbooks.List.Select(w => w.Windows[1]).ToList());
        public Window ActiveWindow => ActiveWorkbook?.Windows[1];
        public ProtectedViewWindows ProtectedViewWindows => new ProtectedViewWindowsClass();
        public ProtectedViewWindow ActiveProtectedViewWindow => null;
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

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string path = System.IO.Path.GetFullPath(Filename);
            Workbook open = list.List.FirstOrDefault(w => string.Equals(w.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            var book = new WorkbookClass(app, this, new StandInFile(path, "Book"));
            list.AddItem(book);
            return book;
        }

        public Workbook Add(object Template = null)
        {
            var book = new WorkbookClass(app, this, new StandInFile(null, "Book"));
            list.AddItem(book);
            return book;
        }

        internal void Closed(Workbook book) => list.RemoveItem(book);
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
        }

        public Application Application => app;
        public string Name => file.Name;
        public string FullName => file.FullName;
        public string Path => file.Path;
        public bool Saved { get => file.Saved; set => file.Saved = value; }

        /// <summary>The workbook's bytes as the stand-in holds them (the host example can change them and clear Saved).</summary>
        public byte[] Content_Bytes { get => file.Content; set { file.Content = value; file.Saved = false; } }

        public void Save() => file.Save();

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
            => file.SaveAs(Filename);

        /// <summary>Saves first when SaveChanges is true and the workbook has changes, then closes it.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool save && save && !file.Saved)
            {
                if (Filename is string s && s.Length > 0) file.SaveAs(s); else file.Save();
            }
            owner?.Closed(this);
        }
    }
}

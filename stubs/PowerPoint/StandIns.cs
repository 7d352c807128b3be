// Stand-in for Microsoft PowerPoint as host program: the application keeps its open presentations in memory;
// Presentations.Open reads the file from disk, Save/SaveAs write it, Close removes the presentation.
using System;
using System.Collections;
using System.Linq;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class ApplicationClass
    {
        readonly PresentationsClass presentations;

        public ApplicationClass()
        {
            presentations = new PresentationsClass(this);
            Set("Name", "Microsoft PowerPoint");
            Set("Version", "16.0");
            Set("Visible", MsoTriState.msoTrue);
        }

        public Presentations Presentations => presentations;
        public Presentation ActivePresentation => presentations.List.Count == 0 ? null : presentations.List[presentations.List.Count - 1];
        public ProtectedViewWindows ProtectedViewWindows => new ProtectedViewWindowsClass();
        public ProtectedViewWindow ActiveProtectedViewWindow => null;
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
            string path = System.IO.Path.GetFullPath(FileName);
            Presentation open = list.List.FirstOrDefault(p => string.Equals(p.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            var pres = new PresentationClass(app, this, new StandInFile(path, "Presentation"));
            list.AddItem(pres);
            return pres;
        }

        internal void Closed(Presentation pres) => list.RemoveItem(pres);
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
        }

        public Application Application => app;
        public string Name => file.Name;
        public string FullName => file.FullName;
        public string Path => file.Path;
        public MsoTriState Saved { get => file.Saved ? MsoTriState.msoTrue : MsoTriState.msoFalse; set => file.Saved = value != MsoTriState.msoFalse; }

        /// <summary>The presentation's bytes as the stand-in holds them (the host example can change them and clear Saved).</summary>
        public byte[] Content_Bytes { get => file.Content; set { file.Content = value; file.Saved = false; } }

        public void Save() => file.Save();
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed) => file.SaveAs(FileName);
        public void Close() => owner?.Closed(this);
    }

    /// <summary>The stand-in keeps no slide content: a presentation's slide list is empty.</summary>
    public partial class SlidesClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}

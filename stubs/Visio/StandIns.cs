// Stand-in for Microsoft Visio as host program: the application keeps its open drawings in memory;
// Documents.Open reads the file from disk, Save/SaveAs write it, Close removes the drawing.
using System;
using System.Collections;
using System.Linq;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Visio
{
    public partial class ApplicationClass
    {
        readonly DocumentsClass documents;

        public ApplicationClass()
        {
            documents = new DocumentsClass(this);
            Set("ProductName", "Microsoft Visio");
            Set("Version", "16.0");
            Set("Visible", true);
        }

        public Documents Documents => documents;
        public Document ActiveDocument => documents.List.Count == 0 ? null : documents.List[documents.List.Count - 1];
    }

    public partial class DocumentsClass
    {
        readonly ApplicationClass app;
        readonly StandInList<Document> list = new StandInList<Document>(d => d.Name);

        public DocumentsClass() : this(null) { }
        public DocumentsClass(ApplicationClass app) { this.app = app; }

        internal System.Collections.Generic.IList<Document> List => list.List;
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();

        public Document Open(string FileName)
        {
            string path = System.IO.Path.GetFullPath(FileName);
            Document open = list.List.FirstOrDefault(d => string.Equals(d.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;
            var doc = new DocumentClass(this, new StandInFile(path, "Drawing"));
            list.AddItem(doc);
            return doc;
        }

        internal void Closed(Document doc) => list.RemoveItem(doc);
    }

    public partial class DocumentClass
    {
        readonly DocumentsClass owner;
        readonly StandInFile file;

        public DocumentClass() : this(null, new StandInFile(null, "Drawing")) { }

        internal DocumentClass(DocumentsClass owner, StandInFile file)
        {
            this.owner = owner;
            this.file = file;
        }

        public string Name => file.Name;
        public string FullName => file.FullName;
        public string Path => file.Path;
        public short Saved { get => (short)(file.Saved ? -1 : 0); set => file.Saved = value != 0; }

        /// <summary>The drawing's bytes as the stand-in holds them (the host example can change them and clear Saved).</summary>
        public byte[] Content_Bytes { get => file.Content; set { file.Content = value; file.Saved = false; } }

        public void Save() => file.Save();
        public void SaveAs(string FileName) => file.SaveAs(FileName);
        public void Close() => owner?.Closed(this);
    }
}

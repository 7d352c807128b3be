// Stand-in for Microsoft Word as host program: the application keeps its open documents in memory; Documents.Open
// reads the file from disk, SaveAs writes it, Close removes the document and raises DocumentBeforeClose.
// It is a host program, not a renderer: ExportAsFixedFormat (and SaveAs in the PDF/XPS formats) writes a minimal valid
// one-page PDF holding the document's text, with no layout (XPS: a blank page).
using System;
using global::System.Collections;
using System.IO;
using global::System.Runtime.InteropServices;
using Microsoft.Office.Core;
using System.Linq;
using System.Reflection;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class ApplicationClass : global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
    {
        /// <summary>Add-ins that advise a sink on the application's event interface get the events through it.</summary>
        public readonly SinkList Sinks = new SinkList();
        readonly DocumentsClass documents;

        public ApplicationClass()
        {
            documents = new DocumentsClass(this);
            Set("Name", "Microsoft Word");
            Set("Version", "16.0");
            Set("Visible", true);
            Set("CommandBars", new CommandBarsClass(this));
            Set("COMAddIns", new COMAddInsClass());
            Set("LanguageSettings", new LanguageSettingsClass());
            InitParts();
        }

        public Application Application => this;
        public Documents Documents => GuidProxy.Wrap<Documents>(documents);
        public Document ActiveDocument
        {
            get
            {
                if (documents.Count == 0) throw new COMException("This command is not available because no document is open.", unchecked((int)0x800A1098));
                return active != null && documents.List.Contains(active) ? active : documents.List[documents.Count - 1];
            }
        }

        /// <summary>The document last activated (Document/Window.Activate); else the one opened last.</summary>
        internal Document active;

        /// <summary>The insertion point in the active document, at the end of its text (the stand-in keeps no positions).</summary>
        public Selection Selection => documents.Count == 0 ? null : new SelectionClass((DocumentClass)ActiveDocument);

        /// <summary>One window per open document; the active window is the active document's.</summary>
        public Windows Windows => new WindowsClass(documents.List.Select(d => d.ActiveWindow).ToList());
        public Window ActiveWindow => documents.Count == 0 ? null : ActiveDocument.ActiveWindow;

        /// <summary>This stand-in opens no document in protected view: the collection is empty and there is no active one.</summary>
        public ProtectedViewWindows ProtectedViewWindows => GuidProxy.Wrap<ProtectedViewWindows>(new ProtectedViewWindowsClass());
        public ProtectedViewWindow ActiveProtectedViewWindow => null;

        public void FindConnectionPoint(ref Guid riid, out global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP) => Sinks.FindConnectionPoint(ref riid, out ppCP);
        public void EnumConnectionPoints(out global::System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppEnum) => Sinks.EnumConnectionPoints(out ppEnum);

        internal void RaiseDocumentOpen(Document doc)
        {
            DocumentOpen?.Invoke(doc);
            Sinks.Fire("DocumentOpen", doc);
            DocumentChange?.Invoke();
        }

        internal void RaiseNewDocument(Document doc)
        {
            NewDocument?.Invoke(doc);
            Sinks.Fire("NewDocument", doc);
            DocumentChange?.Invoke();
        }

        internal bool RaiseDocumentBeforeClose(Document doc)
        {
            bool cancel = false;
            DocumentBeforeClose?.Invoke(doc, ref cancel);
            var args = Sinks.Fire("DocumentBeforeClose", doc, cancel);
            return cancel || (bool)args[1];
        }

        internal bool RaiseDocumentBeforeSave(Document doc, bool saveAsUI)
        {
            bool cancel = false;
            DocumentBeforeSave?.Invoke(doc, ref saveAsUI, ref cancel);
            var args = Sinks.Fire("DocumentBeforeSave", doc, saveAsUI, cancel);
            return cancel || (bool)args[2];
        }

        internal void Closed(Document doc)
        {
            documents.RemoveItem(doc);
            DocumentChange?.Invoke();
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            foreach (Document d in documents.List.ToArray()) d.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
            Quit_?.Invoke();
            Sinks.Fire("Quit");
        }

        event ApplicationEvents4_QuitEventHandler Quit_;
        event ApplicationEvents4_QuitEventHandler ApplicationEvents4_Event.Quit { add => Quit_ += value; remove => Quit_ -= value; }
    }

    public partial class WindowsClass
    {
        readonly global::System.Collections.Generic.List<Window> windows;
        public WindowsClass() : this(new global::System.Collections.Generic.List<Window>()) { }
        internal WindowsClass(global::System.Collections.Generic.List<Window> windows) { this.windows = windows; }
        public int Count => windows.Count;
        public IEnumerator GetEnumerator() => windows.GetEnumerator();
        /// <summary>1-based, like the host's collections.</summary>
        public Window this[int Index] => windows[Index - 1];
    }

    /// <summary>An insertion point at the end of a document's text: what is typed or inserted there is added to the document.</summary>
    public partial class SelectionClass
    {
        readonly DocumentClass doc;
        public SelectionClass() { }
        internal SelectionClass(DocumentClass doc) { this.doc = doc; }

        public WdSelectionType Type => WdSelectionType.wdSelectionIP;
        /// <summary>The selection is an insertion point at the end of the document: what is added there goes into the document.</summary>
        public InlineShapes InlineShapes => doc?.InlineShapes;
        public Sections Sections => doc?.Sections;
        public Range Range
        {
            get
            {
                var range = new RangeClass();
                range.Set("Text", "");
                range.Set("Start", End);
                range.Set("End", End);
                return range;
            }
        }
        public string Text { get => ""; set => TypeText(value); }
        public int Start { get => End; set { } }
        public int End { get => doc == null ? 0 : global::System.Text.Encoding.UTF8.GetString(doc.Content_Bytes).Length; set { } }

        /// <summary>Types at the selection: in the document, or at the end of the first section's primary footer (before its
        /// closing paragraph mark) while the active pane shows the footer (View.SeekView). The document is then unsaved.</summary>
        public void TypeText(string Text)
        {
            if (doc != null && doc.ActiveWindow.ActivePane.View.SeekView == WdSeekView.wdSeekCurrentPageFooter)
            {
                var footer = (RangeClass)doc.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                string text = footer.Text ?? "";
                footer.Text = text.EndsWith("\r") ? text.Substring(0, text.Length - 1) + Text + "\r" : text + Text;
                footer.End = footer.Text.Length;
                doc.Set("Saved", false);
                return;
            }
            Insert(global::System.Text.Encoding.UTF8.GetBytes(Text ?? ""));
        }

        /// <summary>Inserts the file's content (Insert > Text from File); the document is then unsaved.</summary>
        public void InsertFile(string FileName, [Optional] ref object Range, [Optional] ref object ConfirmConversions, [Optional] ref object Link, [Optional] ref object Attachment)
        {
            string local = StandInFile.ToLocal(FileName);
            if (!File.Exists(local)) throw new COMException("Word could not find the file: " + FileName, unchecked((int)0x800A1436));
            Insert(File.ReadAllBytes(local));
        }

        void Insert(byte[] bytes)
        {
            if (doc == null || bytes.Length == 0) return;
            byte[] content = doc.Content_Bytes ?? new byte[0];
            var joined = new byte[content.Length + bytes.Length];
            Buffer.BlockCopy(content, 0, joined, 0, content.Length);
            Buffer.BlockCopy(bytes, 0, joined, content.Length, bytes.Length);
            doc.Content_Bytes = joined;
        }
    }



    public partial class ShapesClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }

    public partial class ProtectedViewWindowsClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }

    public partial class DocumentsClass
    {
        readonly ApplicationClass app;
        readonly StandInList<Document> list = new StandInList<Document>(d => d.Name);

        public DocumentsClass(ApplicationClass app) { this.app = app; }

        internal global::System.Collections.Generic.IList<Document> List => list.List;
        internal void RemoveItem(Document d) => list.RemoveItem(d);
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();

        public Document Item(ref object Index)
        {
            if (Index is string path)
                foreach (Document d in list.List)
                    if (string.Equals(d.FullName, StandInFile.ToHost(path), StringComparison.OrdinalIgnoreCase)) return d;
            return list.ItemAt(Index);
        }

        /// <summary>Opens the file from disk (the document keeps its bytes in memory until saved or closed).</summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = StandInFile.FullHostName(Convert.ToString(FileName));
            foreach (Document open in list.List)
                if (string.Equals(open.FullName, path, StringComparison.OrdinalIgnoreCase)) return open;
            if (!File.Exists(StandInFile.ToLocal(path))) throw new COMException("Sorry, we couldn't find your file: " + path, unchecked((int)0x800A1436));
            var doc = new DocumentClass(app, path, File.ReadAllBytes(StandInFile.ToLocal(path)), ReadOnly is bool ro && ro);
            list.AddItem(doc);
            app.active = doc;
            if (!(AddToRecentFiles is bool recent) || recent)
                ((RecentFilesClass)app.RecentFiles).Opened(path);
            app.RaiseDocumentOpen(doc);
            return doc;
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var doc = new DocumentClass(app, null, new byte[0], false);
            list.AddItem(doc);
            app.active = doc;
            app.RaiseNewDocument(doc);
            return doc;
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            foreach (Document d in list.List.ToArray()) d.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
        }
    }

    public partial class DocumentClass
    {
        static int untitled;
        readonly ApplicationClass app;
        byte[] content;

        public DocumentClass() : this(null, null, new byte[0], false) { }

        internal DocumentClass(ApplicationClass app, string path, byte[] content, bool readOnly)
        {
            this.app = app;
            this.content = content;
            Set("FullName", path ?? "Document" + (++untitled));
            Set("ReadOnly", readOnly);
            Set("Saved", true);
            Set("SaveFormat", (int)FormatOf(Get<string>("FullName")));
            // The stand-in does not parse the file: it reports no fields, inline shapes or shapes.
            Set("Fields", new FieldsClass { document = this });
            Set("InlineShapes", new InlineShapesClass { document = this });
            Set("Shapes", new ShapesClass());
            var window = new WindowClass();
            window.Caption = StandInFile.NameOf(Get<string>("FullName"));
            window.InitParts(this);
            Set("ActiveWindow", window);
            InitParts();
        }

        public Application Application => app;
        /// <summary>The document's windows: the one it opened in.</summary>
        public Windows Windows => new WindowsClass(new global::System.Collections.Generic.List<Window> { ActiveWindow });
        public string FullName => Get<string>("FullName");
        /// <summary>The host's names of the document's file (Windows separators, see StandInFile).</summary>
        public string Name => StandInFile.NameOf(FullName);
        public string Path => StandInFile.FolderOf(FullName);

        /// <summary>The document's bytes as the stand-in holds them (the host example can change them and clear Saved).</summary>
        public byte[] Content_Bytes { get => content; set { content = value; Set("Saved", false); } }

        public void Activate() { if (app != null) app.active = this; }

        /// <summary>The file format Word reads a file in, told by its extension (a new document is a .docx).</summary>
        static WdSaveFormat FormatOf(string name)
        {
            switch (global::System.IO.Path.GetExtension(name ?? "").ToLowerInvariant())
            {
                case ".doc": return WdSaveFormat.wdFormatDocument;
                case ".dot": return WdSaveFormat.wdFormatTemplate;
                case ".docm": return WdSaveFormat.wdFormatXMLDocumentMacroEnabled;
                case ".dotx": return WdSaveFormat.wdFormatXMLTemplate;
                case ".dotm": return WdSaveFormat.wdFormatXMLTemplateMacroEnabled;
                default: return WdSaveFormat.wdFormatXMLDocument;
            }
        }

        /// <summary>
        /// Converts a document in an earlier format (.doc, .dot) to the current one: it then carries the new extension (.docx,
        /// .dotx) and is unsaved; the next Save writes the new file. A document in the current format stays as it is.
        /// </summary>
        public void Convert()
        {
            WdSaveFormat format = (WdSaveFormat)SaveFormat;
            if (format != WdSaveFormat.wdFormatDocument && format != WdSaveFormat.wdFormatTemplate)
                return;
            bool template = format == WdSaveFormat.wdFormatTemplate;
            Set("FullName", FullName.Substring(0, FullName.Length - Name.Length) + global::System.IO.Path.ChangeExtension(Name, template ? ".dotx" : ".docx"));
            Set("SaveFormat", (int)(template ? WdSaveFormat.wdFormatXMLTemplate : WdSaveFormat.wdFormatXMLDocument));
            Set("Saved", false);
        }

        public void Save()
        {
            if (Path == "") throw new COMException("The document has never been saved; use SaveAs.", unchecked((int)0x800A11FD));
            if (app != null && app.RaiseDocumentBeforeSave(this, false)) return;
            File.WriteAllBytes(StandInFile.ToLocal(FullName), content);
            Set("Saved", true);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            object mode = null;
            SaveAs2(ref FileName, ref FileFormat, ref LockComments, ref Password, ref AddToRecentFiles, ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat, ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding, ref AddBiDiMarks, ref mode);
        }

        /// <summary>Writes the document's bytes to the new path; the document then carries that name.</summary>
        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks, ref object CompatibilityMode)
        {
            if (app != null && app.RaiseDocumentBeforeSave(this, true)) return;
            string path = FileName is string s && s.Length > 0 ? StandInFile.FullHostName(s) : FullName;
            // Saving in a fixed format writes an export and leaves the document as it was.
            int format = FileFormat == null || FileFormat is Missing ? -1 : global::System.Convert.ToInt32(FileFormat);
            if (format == (int)WdSaveFormat.wdFormatPDF || format == (int)WdSaveFormat.wdFormatXPS)
            {
                object none = null;
                ExportAsFixedFormat(path, (WdExportFormat)format, false, default(WdExportOptimizeFor), default(WdExportRange), 0, 0, default(WdExportItem), false, false, default(WdExportCreateBookmarks), false, false, false, ref none);
                return;
            }
            File.WriteAllBytes(StandInFile.ToLocal(path), content);
            Set("FullName", path);
            Set("ReadOnly", false);
            Set("Saved", true);
            if (FileFormat != null && !(FileFormat is Missing) && FileFormat != Type.Missing) Set("SaveFormat", global::System.Convert.ToInt32(FileFormat));
        }

        /// <summary>Writes the document to OutputFileName as a fixed-format file: a one-page PDF holding the document's
        /// text (or, for XPS, a blank page); the stand-in does no layout.</summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr)
        {
            if (ExportFormat == WdExportFormat.wdExportFormatXPS) { WriteXps(StandInFile.ToLocal(OutputFileName)); return; }
            StandInFile.WritePdf(OutputFileName, content);
        }

        /// <summary>A minimal valid XPS package: one blank letter-size page (XPS text needs an embedded font; the stand-in has none).</summary>
        static void WriteXps(string file)
        {
            const string xps = "http://schemas.microsoft.com/xps/2005/06";
            var parts = new[] {
                new[] { "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
                    + "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
                    + "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>" },
                new[] { "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\"/></Relationships>" },
                new[] { "FixedDocumentSequence.fdseq", "<FixedDocumentSequence xmlns=\"" + xps + "\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>" },
                new[] { "Documents/1/FixedDocument.fdoc", "<FixedDocument xmlns=\"" + xps + "\"><PageContent Source=\"/Documents/1/Pages/1.fpage\"/></FixedDocument>" },
                new[] { "Documents/1/Pages/1.fpage", "<FixedPage xmlns=\"" + xps + "\" Width=\"816\" Height=\"1056\" xml:lang=\"und\"/>" } };
            if (File.Exists(file)) File.Delete(file);
            using (var zip = global::System.IO.Compression.ZipFile.Open(file, global::System.IO.Compression.ZipArchiveMode.Create))
                foreach (string[] part in parts)
                    using (var w = new StreamWriter(zip.CreateEntry(part[0]).Open())) w.Write(part[1]);
        }

        /// <summary>Raises DocumentBeforeClose; unless cancelled, saves when asked and the document has changes, then closes it.</summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (app != null && app.RaiseDocumentBeforeClose(this)) return;
            if (SaveChanges is WdSaveOptions o && o == WdSaveOptions.wdSaveChanges && !Saved && Path != "") Save();
            Close_?.Invoke();
            app?.Closed(this);
        }

        event DocumentEvents2_CloseEventHandler Close_;
        event DocumentEvents2_CloseEventHandler DocumentEvents2_Event.Close { add => Close_ += value; remove => Close_ -= value; }
    }
}

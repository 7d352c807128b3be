// Stand-in for Microsoft Word as host program (continued): the parts of the application, its documents and windows that
// the Office add-in reads. The stand-in keeps a document as its bytes and does not lay it out: a document has one section
// whose primary footer exists and is empty, one paragraph holding the whole text, no tables of contents, no mail merge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class ApplicationClass
    {
        /// <summary>The parts of the application that exist from its start (called from the constructor).</summary>
        void InitParts()
        {
            Set("Options", new OptionsClass());
            Set("Dialogs", new DialogsClass());
            Set("AddIns", new AddInsClass());
            Set("RecentFiles", new RecentFilesClass());
            var normal = new TemplateClass();
            normal.Set("Name", "Normal.dotm");
            normal.Set("Saved", true);
            Set("NormalTemplate", normal);
            Set("Templates", new TemplatesClass(normal));
            Set("StartupPath", global::System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Word", "STARTUP"));
        }
    }

    public partial class OptionsClass
    {
        readonly Dictionary<WdDefaultFilePath, string> paths = new Dictionary<WdDefaultFilePath, string>();
        /// <summary>The default file paths; the documents path is the user's documents folder until set.</summary>
        public string this[WdDefaultFilePath Path]
        {
            get => paths.TryGetValue(Path, out var p) ? p : Path == WdDefaultFilePath.wdDocumentsPath ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : "";
            set => paths[Path] = value;
        }
    }

    public partial class DialogsClass
    {
        readonly Dictionary<WdWordDialog, Dialog> dialogs = new Dictionary<WdWordDialog, Dialog>();
        public Dialog this[WdWordDialog Index] => dialogs.TryGetValue(Index, out var d) ? d : dialogs[Index] = new DialogClass();
    }

    /// <summary>One of Word's built-in dialogs: with no one at the screen it is cancelled (Show returns 0) unless the host
    /// example sets the button the user presses (Answer: -1 = OK).</summary>
    public partial class DialogClass
    {
        public int Answer { get; set; }
        /// <summary>Options > Print "Update fields before printing" (read by name, as Word's dialog properties are).</summary>
        public bool UpdateFields { get; set; }
        public int Shown { get; private set; }
        public int Show([Optional] ref object TimeOut) { Shown++; return Answer; }
    }

    public partial class AddInsClass
    {
        readonly List<AddIn> items = new List<AddIn>();
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
        /// <summary>Adds the template or add-in file to the list (installed unless Install is false).</summary>
        public AddIn Add(string FileName, [Optional] ref object Install)
        {
            var addIn = new AddInClass();
            addIn.Set("Name", StandInFile.NameOf(StandInFile.ToHost(FileName)));
            addIn.Set("Installed", !(Install is bool b) || b);
            items.Add(addIn);
            return addIn;
        }
    }

    public partial class TemplatesClass
    {
        readonly List<Template> items = new List<Template>();
        public TemplatesClass() { }
        internal TemplatesClass(Template normal) { items.Add(normal); }
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public partial class DocumentClass
    {
        /// <summary>The parts of a document the stand-in models (called from the constructor).</summary>
        void InitParts()
        {
            var content = new RangeClass();
            content.Set("Text", Text);
            content.Set("End", Text.Length);
            Set("Content", content);
            Set("Sections", new SectionsClass(new SectionClass(this)));
            Set("Paragraphs", new ParagraphsClass(new ParagraphClass(content)));
            Set("StoryRanges", new StoryRangesClass(content));
            Set("TablesOfContents", new TablesOfContentsClass());
            Set("MailMerge", new MailMergeClass());
            Set("Hyperlinks", new HyperlinksClass());
            Set("Final", false);
            // Kept in memory only: the stand-in does not write them into the file.
            Set("CustomDocumentProperties", new Microsoft.Office.Core.DocumentPropertiesClass());
        }

        /// <summary>The document's text as the stand-in reads it (its bytes as UTF-8).</summary>
        internal string Text => global::System.Text.Encoding.UTF8.GetString(Content_Bytes ?? new byte[0]);
    }

    public partial class SectionsClass
    {
        readonly List<Section> items = new List<Section>();
        public SectionsClass() { }
        internal SectionsClass(params Section[] sections) { items.AddRange(sections); }
        public int Count => items.Count;
        public Section this[int Index] => items[Index - 1];
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public partial class SectionClass
    {
        public SectionClass() { }
        internal SectionClass(DocumentClass document)
        {
            Set("Range", document.Content);
            Set("Footers", new HeadersFootersClass());
        }
    }

    /// <summary>A section's footers (or headers): each exists and is empty (its paragraph mark alone) until text is put in it.</summary>
    public partial class HeadersFootersClass
    {
        readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> items = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();
        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            get
            {
                if (!items.TryGetValue(Index, out var hf))
                {
                    var f = new HeaderFooterClass();
                    var range = new RangeClass();
                    // As in Word, the footer's story ends with its paragraph mark.
                    range.Set("Text", "\r");
                    range.Set("End", 1);
                    f.Set("Range", range);
                    f.Set("Exists", true);
                    f.Set("PageNumbers", new PageNumbersClass());
                    items[Index] = hf = f;
                }
                return hf;
            }
        }
    }

    /// <summary>The page numbers put in a footer: none until added; numbering starts at 1.</summary>
    public partial class PageNumbersClass
    {
        readonly List<PageNumber> items = new List<PageNumber>();
        public PageNumbersClass() { Set("StartingNumber", 1); }
        public int Count => items.Count;
        public PageNumber this[int Index] => items[Index - 1];
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public partial class ParagraphsClass
    {
        readonly List<Paragraph> items = new List<Paragraph>();
        public ParagraphsClass() { }
        internal ParagraphsClass(params Paragraph[] paragraphs) { items.AddRange(paragraphs); }
        public int Count => items.Count;
        public Paragraph this[int Index] => items[Index - 1];
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public partial class ParagraphClass
    {
        public ParagraphClass() { }
        internal ParagraphClass(Range range) { Set("Range", range); }
    }

    /// <summary>The document's stories: the main text (the stand-in keeps no headers, notes or text boxes apart).</summary>
    public partial class StoryRangesClass
    {
        readonly List<Range> items = new List<Range>();
        public StoryRangesClass() { }
        internal StoryRangesClass(Range main) { items.Add(main); }
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }


    /// <summary>The document's tables of contents (References > Table of Contents), none until added.</summary>
    public partial class TablesOfContentsClass
    {
        readonly List<TableOfContents> items = new List<TableOfContents>();
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        public TableOfContents Add(Range Range, [Optional] ref object UseHeadingStyles, [Optional] ref object UpperHeadingLevel, [Optional] ref object LowerHeadingLevel, [Optional] ref object UseFields, [Optional] ref object TableID, [Optional] ref object RightAlignPageNumbers, [Optional] ref object IncludePageNumbers, [Optional] ref object AddedStyles, [Optional] ref object UseHyperlinks, [Optional] ref object HidePageNumbersInWeb, [Optional] ref object UseOutlineLevels)
        {
            var toc = new TableOfContentsClass();
            items.Add(toc);
            return toc;
        }
    }

    /// <summary>A table of contents: the stand-in lays out no headings; it counts the updates asked of it.</summary>
    public partial class TableOfContentsClass
    {
        public int Updated { get; private set; }
        public int PageNumbersUpdated { get; private set; }
        public void Update() => Updated++;
        public void UpdatePageNumbers() => PageNumbersUpdated++;
    }

    /// <summary>A document that is no mail-merge main document; OpenDataSource/OpenHeaderSource attach the files named.</summary>
    public partial class MailMergeClass
    {
        public MailMergeClass()
        {
            Set("MainDocumentType", WdMailMergeMainDocType.wdNotAMergeDocument);
            Set("State", WdMailMergeState.wdNormalDocument);
            Set("DataSource", new MailMergeDataSourceClass());
            Set("Fields", new MailMergeFieldsClass());
        }

        /// <summary>
        /// Making a document a main document of some type puts it in wdMainDocumentOnly until it has sources (with sources the
        /// state stays); wdNotAMergeDocument makes it a normal document again and detaches its sources.
        /// </summary>
        public WdMailMergeMainDocType MainDocumentType
        {
            get => Get<WdMailMergeMainDocType>("MainDocumentType");
            set
            {
                Set("MainDocumentType", value);
                if (value == WdMailMergeMainDocType.wdNotAMergeDocument)
                {
                    ((MailMergeDataSourceClass)DataSource).Close();
                    Set("State", WdMailMergeState.wdNormalDocument);
                }
                else if (State == WdMailMergeState.wdNormalDocument)
                    Set("State", WdMailMergeState.wdMainDocumentOnly);
            }
        }

        public void OpenDataSource(string Name, [Optional] ref object Format, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object LinkToSource, [Optional] ref object AddToRecentFiles, [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate, [Optional] ref object Connection, [Optional] ref object SQLStatement, [Optional] ref object SQLStatement1, [Optional] ref object OpenExclusive, [Optional] ref object SubType)
        {
            if (!global::System.IO.File.Exists(StandInFile.ToLocal(Name))) throw new COMException("Word could not find the data source: " + Name, unchecked((int)0x800A1436));
            ((MailMergeDataSourceClass)DataSource).Set("Name", Name);
            if (MainDocumentType == WdMailMergeMainDocType.wdNotAMergeDocument) MainDocumentType = WdMailMergeMainDocType.wdFormLetters;
            Set("State", DataSource.HeaderSourceName != null ? WdMailMergeState.wdMainAndSourceAndHeader : WdMailMergeState.wdMainAndDataSource);
        }

        public void OpenHeaderSource(string Name, [Optional] ref object Format, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object AddToRecentFiles, [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate, [Optional] ref object OpenExclusive)
        {
            if (!global::System.IO.File.Exists(StandInFile.ToLocal(Name))) throw new COMException("Word could not find the header source: " + Name, unchecked((int)0x800A1436));
            ((MailMergeDataSourceClass)DataSource).Set("HeaderSourceName", Name);
            Set("State", DataSource.Name != null ? WdMailMergeState.wdMainAndSourceAndHeader : WdMailMergeState.wdMainAndHeader);
        }
    }

    public partial class MailMergeDataSourceClass
    {
        /// <summary>Detaches the data and header sources.</summary>
        public void Close() { Set("Name", null); Set("HeaderSourceName", null); }
    }

    public partial class MailMergeFieldsClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }

    public partial class HyperlinksClass
    {
        readonly List<Hyperlink> items = new List<Hyperlink>();
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        public Hyperlink Add(object Anchor, [Optional] ref object Address, [Optional] ref object SubAddress, [Optional] ref object ScreenTip, [Optional] ref object TextToDisplay, [Optional] ref object Target)
        {
            var link = new HyperlinkClass();
            link.Set("Address", Address as string ?? "");
            link.Set("SubAddress", SubAddress as string ?? "");
            link.Set("ScreenTip", ScreenTip as string ?? "");
            link.Set("TextToDisplay", TextToDisplay as string ?? (Address as string ?? ""));
            items.Add(link);
            return link;
        }
    }

    public partial class WindowClass
    {
        /// <summary>The window's view in print layout, with one pane (called from the document's constructor).</summary>
        internal void InitParts(Document document)
        {
            Set("Document", document);
            Set("Visible", true);
            var view = new ViewClass();
            view.Set("Type", WdViewType.wdPrintView);
            view.Set("SeekView", WdSeekView.wdSeekMainDocument);
            view.Set("SplitSpecial", WdSpecialPane.wdPaneNone);
            Set("View", view);
            var pane = new PaneClass();
            pane.Set("View", view);
            Set("ActivePane", pane);
            Set("Panes", new PanesClass(pane));
            Set("Selection", new SelectionClass((DocumentClass)document));
        }

        public void Activate() => (Document as DocumentClass)?.Activate();
    }

    public partial class PanesClass
    {
        readonly List<Pane> items = new List<Pane>();
        public PanesClass() { }
        internal PanesClass(params Pane[] panes) { items.AddRange(panes); }
        public int Count => items.Count;
        public Pane this[int Index] => items[Index - 1];
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
        internal void Remove(Pane pane) => items.Remove(pane);
    }

    public partial class RangeClass
    {
        /// <summary>The stand-in does no layout: a range is on page 1 of a one-page document.</summary>
        public int ComputeStatistics(WdStatistic Statistic) => 1;
        public RangeInformation Information => new RangeInformationClass();
        public ShapeRange ShapeRange => new ShapeRangeClass();
    }

    public partial class RangeInformationClass
    {
        public object this[WdInformation Type] => Type == WdInformation.wdActiveEndPageNumber ? (object)1 : false;
    }

    /// <summary>The stand-in keeps no floating shapes.</summary>
    public partial class ShapeRangeClass
    {
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}

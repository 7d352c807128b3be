// Stands in for further Microsoft.Office.Interop.Word types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    // standin: AddInClass
    public partial interface AddIn
    {
    }

    // standin: AddInsClass
    public partial interface AddIns
    {
    }

    // standin: DialogClass
    public partial interface Dialog
    {
    }

    // standin: DialogsClass
    public partial interface Dialogs
    {
    }

    // standin: FieldClass
    public partial interface Field
    {
        WdFieldType Type { get; }
        LinkFormat LinkFormat { get; }
        Range Code { get; }
        void Update();
        void Delete();
    }

    // standin: FieldsClass
    public partial interface Fields : IEnumerable
    {
        int Count { get; }
    }

    // standin: FontClass
    public partial interface Font
    {
    }

    // standin: HeaderFooterClass
    public partial interface HeaderFooter
    {
    }

    // standin: HeadersFootersClass
    public partial interface HeadersFooters
    {
    }

    // standin: HyperlinkClass
    public partial interface Hyperlink
    {
    }

    // standin: HyperlinksClass
    public partial interface Hyperlinks
    {
    }

    // standin: InlineShapeClass
    public partial interface InlineShape
    {
        WdInlineShapeType Type { get; }
        LinkFormat LinkFormat { get; }
        OLEFormat OLEFormat { get; }
        Range Range { get; }
        void Delete();
    }

    // standin: InlineShapesClass
    public partial interface InlineShapes : IEnumerable
    {
        int Count { get; }
        InlineShape AddOLEObject(ref object ClassType, ref object FileName, ref object LinkToFile, ref object DisplayAsIcon, ref object IconFileName, ref object IconIndex, ref object IconLabel, ref object Range);
    }

    // standin: OLEFormatClass
    public partial interface OLEFormat
    {
        bool DisplayAsIcon { get; set; }
        string IconPath { get; }
        int IconIndex { get; }
        string IconLabel { get; }
        string ClassType { get; }
    }

    // standin: LinkFormatClass
    public partial interface LinkFormat
    {
        WdLinkType Type { get; }
        string SourceFullName { get; set; }
        string SourceName { get; }
        string SourcePath { get; }
        bool AutoUpdate { get; set; }
        void Update();
        void BreakLink();
    }

    // standin: ParagraphClass
    public partial interface Paragraph
    {
    }

    // standin: ParagraphsClass
    public partial interface Paragraphs
    {
    }

    // standin: ProtectedViewWindowClass
    [ComImport, Guid("F743EDD0-9B97-4B09-89CC-77BE19B51481")]
    public partial interface ProtectedViewWindow
    {
        Document Document { get; }
        string Caption { get; set; }
    }

    // standin: ProtectedViewWindowsClass
    [ComImport, Guid("FD0A74E8-C719-49F6-BA1B-F6D9839D1AB9")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
    }

    // standin: RangeClass
    public partial interface Range
    {
        string Text { get; set; }
        int Start { get; set; }
        int End { get; set; }
        InlineShapes InlineShapes { get; }
        Fields Fields { get; }
        object get_Information(WdInformation Type);
    }

    // standin: RecentFileClass
    public partial interface RecentFile
    {
        string Name { get; }
        string Path { get; }
        int Index { get; }
        void Delete();
    }

    // standin: RecentFilesClass
    public partial interface RecentFiles : IEnumerable
    {
        int Count { get; }
        int Maximum { get; set; }
        RecentFile Add(ref object Document, ref object ReadOnly);
    }

    // standin: SectionClass
    public partial interface Section
    {
    }

    // standin: SectionsClass
    public partial interface Sections
    {
    }

    // standin: SelectionClass
    public partial interface Selection
    {
        string Text { get; set; }
        int Start { get; set; }
        int End { get; set; }
        WdSelectionType Type { get; }
        Range Range { get; }
    }

    // standin: ShapeClass
    public partial interface Shape
    {
        Microsoft.Office.Core.MsoShapeType Type { get; }
        LinkFormat LinkFormat { get; }
        OLEFormat OLEFormat { get; }
        void Delete();
    }

    // standin: ShapesClass
    public partial interface Shapes : IEnumerable
    {
        int Count { get; }
    }

    // standin: TableOfContentsClass
    public partial interface TableOfContents
    {
    }

    // standin: TablesOfContentsClass
    public partial interface TablesOfContents
    {
    }

    // standin: TemplateClass
    public partial interface Template
    {
    }

    // standin: WindowClass
    public partial interface Window
    {
        string Caption { get; set; }
        Selection Selection { get; }
        int Hwnd { get; }
    }

    // standin: WindowsClass
    public partial interface Windows : IEnumerable
    {
        int Count { get; }
    }

    // standin: XMLNodeClass
    public partial interface XMLNode
    {
    }

    // standin: XMLNodesClass
    public partial interface XMLNodes
    {
    }

    // standin: OptionsClass
    public partial interface Options
    {
    }

    // standin: VariablesClass
    public partial interface Variables
    {
    }

    // standin: VariableClass
    public partial interface Variable
    {
    }

    // standin: BookmarksClass
    public partial interface Bookmarks
    {
    }

    // standin: BookmarkClass
    public partial interface Bookmark
    {
    }

    // standin: MailMergeClass
    public partial interface MailMerge
    {
    }

    // standin: MailMergeDataSourceClass
    public partial interface MailMergeDataSource
    {
    }

    // standin: ViewClass
    public partial interface View
    {
    }

    // standin: PaneClass
    public partial interface Pane
    {
    }

    // standin: PanesClass
    public partial interface Panes
    {
    }
}

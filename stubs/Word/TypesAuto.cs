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
    }

    // standin: FieldsClass
    public partial interface Fields
    {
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
    }

    // standin: InlineShapesClass
    public partial interface InlineShapes
    {
    }

    // standin: OLEFormatClass
    public partial interface OLEFormat
    {
    }

    // standin: LinkFormatClass
    public partial interface LinkFormat
    {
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
    }

    // standin: ProtectedViewWindowsClass
    [ComImport, Guid("FD0A74E8-C719-49F6-BA1B-F6D9839D1AB9")]
    public partial interface ProtectedViewWindows : IEnumerable
    {
    }

    // standin: RangeClass
    public partial interface Range
    {
    }

    // standin: RecentFileClass
    public partial interface RecentFile
    {
    }

    // standin: RecentFilesClass
    public partial interface RecentFiles
    {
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
    }

    // standin: ShapeClass
    public partial interface Shape
    {
    }

    // standin: ShapesClass
    public partial interface Shapes
    {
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
    }

    // standin: WindowsClass
    public partial interface Windows
    {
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

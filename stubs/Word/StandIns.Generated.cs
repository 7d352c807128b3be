// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class WordSystemClass : StandInObject, WordSystem
    {
        public WdCursorType Cursor { get => Get<WdCursorType>("Cursor"); set => Set("Cursor", value); }
    }

    public partial class ApplicationClass : StandInObject, Application
    {
        public string Name { get => Get<string>("Name"); }
        public string Version { get => Get<string>("Version"); }
        public string Build { get => Get<string>("Build"); }
        public string Path { get => Get<string>("Path"); }
        public string ActivePrinter { get => Get<string>("ActivePrinter"); set => Set("ActivePrinter", value); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public bool ScreenUpdating { get => Get<bool>("ScreenUpdating"); set => Set("ScreenUpdating", value); }
        public WdAlertLevel DisplayAlerts { get => Get<WdAlertLevel>("DisplayAlerts"); set => Set("DisplayAlerts", value); }
        public CommandBars CommandBars { get => Get<CommandBars>("CommandBars"); }
        public COMAddIns COMAddIns { get => Get<COMAddIns>("COMAddIns"); }
        public AddIns AddIns { get => Get<AddIns>("AddIns"); }
        public RecentFiles RecentFiles { get => Get<RecentFiles>("RecentFiles"); }
        public Dialogs Dialogs { get => Get<Dialogs>("Dialogs"); }
        public Template NormalTemplate { get => Get<Template>("NormalTemplate"); }
        public Options Options { get => Get<Options>("Options"); }
        public LanguageSettings LanguageSettings { get => Get<LanguageSettings>("LanguageSettings"); }
        public string UserName { get => Get<string>("UserName"); set => Set("UserName", value); }
        public string StatusBar { get => Get<string>("StatusBar"); set => Set("StatusBar", value); }
        public WordSystem System { get => Get<WordSystem>("System"); }
        public bool FocusInMailHeader { get => Get<bool>("FocusInMailHeader"); }
        public FileDialog get_FileDialog(MsoFileDialogType FileDialogType) { throw new NotSupportedException("ApplicationClass.get_FileDialog"); }
        public void Activate() { }
        public void ScreenRefresh() { }
        public string StartupPath { get => Get<string>("StartupPath"); set => Set("StartupPath", value); }
        public Templates Templates { get => Get<Templates>("Templates"); }
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        public event ApplicationEvents4_WindowDeactivateEventHandler WindowDeactivate;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
    }

    public partial class DocumentsClass : StandInObject, Documents
    {

    }

    public partial class DocumentClass : StandInObject, Document
    {
        public bool Saved { get => Get<bool>("Saved"); set => Set("Saved", value); }
        public bool ReadOnly { get => Get<bool>("ReadOnly"); }
        public Range Content { get => Get<Range>("Content"); }
        public Window ActiveWindow { get => Get<Window>("ActiveWindow"); }
        public Fields Fields { get => Get<Fields>("Fields"); }
        public InlineShapes InlineShapes { get => Get<InlineShapes>("InlineShapes"); }
        public Shapes Shapes { get => Get<Shapes>("Shapes"); }
        public Sections Sections { get => Get<Sections>("Sections"); }
        public Paragraphs Paragraphs { get => Get<Paragraphs>("Paragraphs"); }
        public Hyperlinks Hyperlinks { get => Get<Hyperlinks>("Hyperlinks"); }
        public TablesOfContents TablesOfContents { get => Get<TablesOfContents>("TablesOfContents"); }
        public Variables Variables { get => Get<Variables>("Variables"); }
        public Bookmarks Bookmarks { get => Get<Bookmarks>("Bookmarks"); }
        public MailMerge MailMerge { get => Get<MailMerge>("MailMerge"); }
        public object BuiltInDocumentProperties { get => Get<object>("BuiltInDocumentProperties"); }
        public object CustomDocumentProperties { get => Get<object>("CustomDocumentProperties"); }
        public object AttachedTemplate { get => Get<object>("AttachedTemplate"); set => Set("AttachedTemplate", value); }
        public WdProtectionType ProtectionType { get => Get<WdProtectionType>("ProtectionType"); }
        public bool TrackRevisions { get => Get<bool>("TrackRevisions"); set => Set("TrackRevisions", value); }
        public int SaveFormat { get => Get<int>("SaveFormat"); }
        public int CompatibilityMode { get => Get<int>("CompatibilityMode"); }
        public bool IsInAutosave { get => Get<bool>("IsInAutosave"); }
        public object Container { get => Get<object>("Container"); }
        public Range Range([Optional] ref object Start, [Optional] ref object End) { throw new NotSupportedException("DocumentClass.Range"); }
        public void PrintOut([Optional] ref object Background, [Optional] ref object Append, [Optional] ref object Range, [Optional] ref object OutputFileName, [Optional] ref object From, [Optional] ref object To, [Optional] ref object Item, [Optional] ref object Copies, [Optional] ref object Pages, [Optional] ref object PageType, [Optional] ref object PrintToFile, [Optional] ref object Collate, [Optional] ref object ActivePrinter, [Optional] ref object ManualDuplexPrint, [Optional] ref object PrintZoomColumn, [Optional] ref object PrintZoomRow, [Optional] ref object PrintZoomPaperWidth, [Optional] ref object PrintZoomPaperHeight) { }
        public int ComputeStatistics(WdStatistic Statistic, [Optional] ref object IncludeFootnotesAndEndnotes) { throw new NotSupportedException("DocumentClass.ComputeStatistics"); }
        public void Unprotect([Optional] ref object Password) { }
        public bool Final { get => Get<bool>("Final"); set => Set("Final", value); }
        public bool ReadOnlyRecommended { get => Get<bool>("ReadOnlyRecommended"); set => Set("ReadOnlyRecommended", value); }
        public StoryRanges StoryRanges { get => Get<StoryRanges>("StoryRanges"); }
        public string WordOpenXML { get => Get<string>("WordOpenXML"); }
        public void Compare(string Name, [Optional] ref object AuthorName, [Optional] ref object CompareTarget, [Optional] ref object DetectFormatChanges, [Optional] ref object IgnoreAllComparisonWarnings, [Optional] ref object AddToRecentFiles, [Optional] ref object RemovePersonalInformation, [Optional] ref object RemoveDateAndTime) { }
        public void Merge(string FileName, [Optional] ref object MergeTarget, [Optional] ref object DetectFormatChanges, [Optional] ref object UseFormattingFrom, [Optional] ref object AddToRecentFiles) { }
        public bool Undo([Optional] ref object Times) { throw new NotSupportedException("DocumentClass.Undo"); }
        public Microsoft.Office.Core.Permission Permission { get => Get<Microsoft.Office.Core.Permission>("Permission"); }
        public event DocumentEvents2_OpenEventHandler Open;
        public event DocumentEvents2_NewEventHandler New;
    }

    public partial class TemplatesClass : StandInObject, Templates
    {

    }

    public partial class StoryRangesClass : StandInObject, StoryRanges
    {

    }

    public partial class MailMergeFieldsClass : StandInObject, MailMergeFields
    {

    }

    public partial class PageNumbersClass : StandInObject, PageNumbers
    {
        public int StartingNumber { get => Get<int>("StartingNumber"); set => Set("StartingNumber", value); }
    }

    public partial class PageNumberClass : StandInObject, PageNumber
    {
        public WdPageNumberAlignment Alignment { get => Get<WdPageNumberAlignment>("Alignment"); set => Set("Alignment", value); }
    }

    public partial class RangeInformationClass : StandInObject, RangeInformation
    {

    }

    public partial class ShapeRangeClass : StandInObject, ShapeRange
    {

    }

    public partial class AddInClass : StandInObject, AddIn
    {
        public string Name { get => Get<string>("Name"); }
        public bool Installed { get => Get<bool>("Installed"); set => Set("Installed", value); }
    }

    public partial class AddInsClass : StandInObject, AddIns
    {

    }

    public partial class DialogClass : StandInObject, Dialog
    {

    }

    public partial class DialogsClass : StandInObject, Dialogs
    {

    }

    public partial class FieldClass : StandInObject, Field
    {
        public WdFieldType Type { get => Get<WdFieldType>("Type"); }
        public LinkFormat LinkFormat { get => Get<LinkFormat>("LinkFormat"); }
    }

    public partial class FieldsClass : StandInObject, Fields
    {
    }

    public partial class FontClass : StandInObject, Font
    {

    }

    public partial class HeaderFooterClass : StandInObject, HeaderFooter
    {
        public bool Exists { get => Get<bool>("Exists"); set => Set("Exists", value); }
        public Range Range { get => Get<Range>("Range"); }
        public PageNumbers PageNumbers { get => Get<PageNumbers>("PageNumbers"); }
    }

    public partial class HeadersFootersClass : StandInObject, HeadersFooters
    {

    }

    public partial class HyperlinkClass : StandInObject, Hyperlink
    {
        public string Address { get => Get<string>("Address"); set => Set("Address", value); }
        public string SubAddress { get => Get<string>("SubAddress"); set => Set("SubAddress", value); }
        public string ScreenTip { get => Get<string>("ScreenTip"); set => Set("ScreenTip", value); }
        public string TextToDisplay { get => Get<string>("TextToDisplay"); set => Set("TextToDisplay", value); }
    }

    public partial class HyperlinksClass : StandInObject, Hyperlinks
    {

    }

    public partial class InlineShapeClass : StandInObject, InlineShape
    {
        public WdInlineShapeType Type { get => Get<WdInlineShapeType>("Type"); }
        public LinkFormat LinkFormat { get => Get<LinkFormat>("LinkFormat"); }
        public OLEFormat OLEFormat { get => Get<OLEFormat>("OLEFormat"); }
    }

    public partial class InlineShapesClass : StandInObject, InlineShapes
    {
    }

    public partial class OLEFormatClass : StandInObject, OLEFormat
    {
        public object Object { get => Get<object>("Object"); }
        public bool DisplayAsIcon { get => Get<bool>("DisplayAsIcon"); set => Set("DisplayAsIcon", value); }
        public string IconPath { get => Get<string>("IconPath"); }
        public int IconIndex { get => Get<int>("IconIndex"); }
        public string IconLabel { get => Get<string>("IconLabel"); }
        public string ClassType { get => Get<string>("ClassType"); }
    }

    public partial class LinkFormatClass : StandInObject, LinkFormat
    {
        public WdLinkType Type { get => Get<WdLinkType>("Type"); }
        public bool AutoUpdate { get => Get<bool>("AutoUpdate"); set => Set("AutoUpdate", value); }
        public void Update() { }
    }

    public partial class ParagraphClass : StandInObject, Paragraph
    {
        public Range Range { get => Get<Range>("Range"); }
    }

    public partial class ParagraphsClass : StandInObject, Paragraphs
    {

    }

    public partial class ProtectedViewWindowClass : StandInObject, ProtectedViewWindow
    {
        public bool Active { get => Get<bool>("Active"); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public Document Edit([Optional] ref object PasswordTemplate, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate) { throw new NotSupportedException("ProtectedViewWindowClass.Edit"); }
        public void Close() { }
        public Document Document { get => Get<Document>("Document"); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
    }

    public partial class ProtectedViewWindowsClass : StandInObject, ProtectedViewWindows
    {

    }

    public partial class RangeClass : StandInObject, Range
    {
        public Font Font { get => Get<Font>("Font"); }
        public string Text { get => Get<string>("Text"); set => Set("Text", value); }
        public int Start { get => Get<int>("Start"); set => Set("Start", value); }
        public int End { get => Get<int>("End"); set => Set("End", value); }
        public InlineShapes InlineShapes { get => Get<InlineShapes>("InlineShapes"); }
        public Fields Fields { get => Get<Fields>("Fields"); }
        public object get_Information(WdInformation Type) { throw new NotSupportedException("RangeClass.get_Information"); }
    }

    public partial class RecentFileClass : StandInObject, RecentFile
    {
        public string Name { get => Get<string>("Name"); }
        public string Path { get => Get<string>("Path"); }
    }

    public partial class RecentFilesClass : StandInObject, RecentFiles
    {
        public int Maximum { get => Get<int>("Maximum"); set => Set("Maximum", value); }
    }

    public partial class SectionClass : StandInObject, Section
    {
        public HeadersFooters Footers { get => Get<HeadersFooters>("Footers"); }
        public Range Range { get => Get<Range>("Range"); }
    }

    public partial class SectionsClass : StandInObject, Sections
    {

    }

    public partial class SelectionClass : StandInObject, Selection
    {
        public int Delete([Optional] ref object Unit, [Optional] ref object Count) { throw new NotSupportedException("SelectionClass.Delete"); }
        public int MoveRight([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend) { throw new NotSupportedException("SelectionClass.MoveRight"); }
    }

    public partial class ShapeClass : StandInObject, Shape
    {
        public Microsoft.Office.Core.MsoShapeType Type { get => Get<Microsoft.Office.Core.MsoShapeType>("Type"); }
        public LinkFormat LinkFormat { get => Get<LinkFormat>("LinkFormat"); }
        public OLEFormat OLEFormat { get => Get<OLEFormat>("OLEFormat"); }
        public void Delete() { }
    }

    public partial class ShapesClass : StandInObject, Shapes
    {

    }

    public partial class TableOfContentsClass : StandInObject, TableOfContents
    {
    }

    public partial class TablesOfContentsClass : StandInObject, TablesOfContents
    {

    }

    public partial class TemplateClass : StandInObject, Template
    {
        public bool Saved { get => Get<bool>("Saved"); set => Set("Saved", value); }
    }

    public partial class WindowClass : StandInObject, Window
    {
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public Document Document { get => Get<Document>("Document"); }
        public View View { get => Get<View>("View"); }
        public Pane ActivePane { get => Get<Pane>("ActivePane"); }
        public Panes Panes { get => Get<Panes>("Panes"); }
        public WdShowSourceDocuments ShowSourceDocuments { get => Get<WdShowSourceDocuments>("ShowSourceDocuments"); set => Set("ShowSourceDocuments", value); }
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public Selection Selection { get => Get<Selection>("Selection"); }
        public int Hwnd { get => Get<int>("Hwnd"); }
    }

    public partial class WindowsClass : StandInObject, Windows
    {

    }

    public partial class XMLNodeClass : StandInObject, XMLNode
    {

    }

    public partial class XMLNodesClass : StandInObject, XMLNodes
    {

    }

    public partial class OptionsClass : StandInObject, Options
    {
        public bool PrintBackground { get => Get<bool>("PrintBackground"); set => Set("PrintBackground", value); }
        public bool ConfirmConversions { get => Get<bool>("ConfirmConversions"); set => Set("ConfirmConversions", value); }
        public bool UpdateLinksAtOpen { get => Get<bool>("UpdateLinksAtOpen"); set => Set("UpdateLinksAtOpen", value); }
        public bool WarnBeforeSavingPrintingSendingMarkup { get => Get<bool>("WarnBeforeSavingPrintingSendingMarkup"); set => Set("WarnBeforeSavingPrintingSendingMarkup", value); }
    }

    public partial class VariablesClass : StandInObject, Variables
    {

    }

    public partial class VariableClass : StandInObject, Variable
    {

    }

    public partial class BookmarksClass : StandInObject, Bookmarks
    {

    }

    public partial class BookmarkClass : StandInObject, Bookmark
    {

    }

    public partial class MailMergeClass : StandInObject, MailMerge
    {
        public WdMailMergeState State { get => Get<WdMailMergeState>("State"); }
        public MailMergeDataSource DataSource { get => Get<MailMergeDataSource>("DataSource"); }
        public MailMergeFields Fields { get => Get<MailMergeFields>("Fields"); }
        public int WizardState { get => Get<int>("WizardState"); set => Set("WizardState", value); }
        public void EditMainDocument() { }
        public void ShowWizard(ref object InitialState, [Optional] ref object ShowDocumentStep, [Optional] ref object ShowTemplateStep, [Optional] ref object ShowDataStep, [Optional] ref object ShowWriteStep, [Optional] ref object ShowPreviewStep, [Optional] ref object ShowMergeStep) { }
    }

    public partial class MailMergeDataSourceClass : StandInObject, MailMergeDataSource
    {
        public string Name { get => Get<string>("Name"); }
        public string HeaderSourceName { get => Get<string>("HeaderSourceName"); }
    }

    public partial class ViewClass : StandInObject, View
    {
        public WdViewType Type { get => Get<WdViewType>("Type"); set => Set("Type", value); }
        public WdSeekView SeekView { get => Get<WdSeekView>("SeekView"); set => Set("SeekView", value); }
        public WdSpecialPane SplitSpecial { get => Get<WdSpecialPane>("SplitSpecial"); set => Set("SplitSpecial", value); }
    }

    public partial class PaneClass : StandInObject, Pane
    {
        public View View { get => Get<View>("View"); }
        public void Close() { }
    }

    public partial class PanesClass : StandInObject, Panes
    {

    }

}

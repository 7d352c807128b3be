// Stands in for further members of the Word interop library that the Office add-in (052, with 049's patchers and
// 051's WSCommandManager.13/.14) calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public partial interface AddIn
    {
        string Name { get; }
        bool Installed { get; set; }
    }

    public partial interface AddIns : IEnumerable
    {
        int Count { get; }
        AddIn Add(string FileName, [Optional] ref object Install);
    }

    public partial interface _Application
    {
        string StartupPath { get; set; }
        Templates Templates { get; }
    }

    // standin: TemplatesClass
    public partial interface Templates : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Template
    {
        bool Saved { get; set; }
    }

    public partial interface Dialogs
    {
        Dialog this[WdWordDialog Index] { get; }
    }

    public partial interface Dialog
    {
        int Show([Optional] ref object TimeOut);
    }

    public partial interface Options
    {
        /// <summary>The default file paths (Options.DefaultFilePath[...] in Word's object model).</summary>
        string this[WdDefaultFilePath Path] { get; set; }
        bool PrintBackground { get; set; }
        bool ConfirmConversions { get; set; }
        bool UpdateLinksAtOpen { get; set; }
        bool WarnBeforeSavingPrintingSendingMarkup { get; set; }
    }

    public partial interface _Document
    {
        bool Final { get; set; }
        bool ReadOnlyRecommended { get; set; }
        StoryRanges StoryRanges { get; }
        string WordOpenXML { get; }
        void Compare(string Name, [Optional] ref object AuthorName, [Optional] ref object CompareTarget, [Optional] ref object DetectFormatChanges, [Optional] ref object IgnoreAllComparisonWarnings, [Optional] ref object AddToRecentFiles, [Optional] ref object RemovePersonalInformation, [Optional] ref object RemoveDateAndTime);
        void Merge(string FileName, [Optional] ref object MergeTarget, [Optional] ref object DetectFormatChanges, [Optional] ref object UseFormattingFrom, [Optional] ref object AddToRecentFiles);
        bool Undo([Optional] ref object Times);
    }

    // standin: StoryRangesClass
    public partial interface StoryRanges : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Fields
    {
        Field Add(Range Range, [Optional] ref object Type, [Optional] ref object Text, [Optional] ref object PreserveFormatting);
    }

    public partial interface Hyperlinks : IEnumerable
    {
        int Count { get; }
        Hyperlink Add(object Anchor, [Optional] ref object Address, [Optional] ref object SubAddress, [Optional] ref object ScreenTip, [Optional] ref object TextToDisplay, [Optional] ref object Target);
    }

    public partial interface Hyperlink
    {
        string Address { get; set; }
        string SubAddress { get; set; }
        string ScreenTip { get; set; }
        string TextToDisplay { get; set; }
    }

    public partial interface MailMerge
    {
        WdMailMergeMainDocType MainDocumentType { get; set; }
        WdMailMergeState State { get; }
        MailMergeDataSource DataSource { get; }
        MailMergeFields Fields { get; }
        int WizardState { get; set; }
        void OpenDataSource(string Name, [Optional] ref object Format, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object LinkToSource, [Optional] ref object AddToRecentFiles, [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate, [Optional] ref object Connection, [Optional] ref object SQLStatement, [Optional] ref object SQLStatement1, [Optional] ref object OpenExclusive, [Optional] ref object SubType);
        void OpenHeaderSource(string Name, [Optional] ref object Format, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object AddToRecentFiles, [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate, [Optional] ref object OpenExclusive);
        void EditMainDocument();
        void ShowWizard(ref object InitialState, [Optional] ref object ShowDocumentStep, [Optional] ref object ShowTemplateStep, [Optional] ref object ShowDataStep, [Optional] ref object ShowWriteStep, [Optional] ref object ShowPreviewStep, [Optional] ref object ShowMergeStep);
    }

    public partial interface MailMergeDataSource
    {
        string Name { get; }
        string HeaderSourceName { get; }
        void Close();
    }

    // standin: MailMergeFieldsClass
    public partial interface MailMergeFields : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Paragraphs : IEnumerable
    {
        int Count { get; }
        Paragraph this[int Index] { get; }
    }

    public partial interface Paragraph
    {
        Range Range { get; }
    }

    public partial interface Sections : IEnumerable
    {
        int Count { get; }
        Section this[int Index] { get; }
    }

    public partial interface Section
    {
        HeadersFooters Footers { get; }
    }

    public partial interface HeadersFooters
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    public partial interface HeaderFooter
    {
        bool Exists { get; set; }
        Range Range { get; }
        PageNumbers PageNumbers { get; }
    }

    // standin: PageNumbersClass
    public partial interface PageNumbers : IEnumerable
    {
        int Count { get; }
        int StartingNumber { get; set; }
        PageNumber this[int Index] { get; }
    }

    // standin: PageNumberClass
    public partial interface PageNumber
    {
        WdPageNumberAlignment Alignment { get; set; }
    }

    public partial interface Range
    {
        Font Font { get; }
        ShapeRange ShapeRange { get; }
        /// <summary>Range.Information[...] in Word's object model.</summary>
        RangeInformation Information { get; }
        int ComputeStatistics(WdStatistic Statistic);
    }

    // standin: RangeInformationClass
    public partial interface RangeInformation
    {
        object this[WdInformation Type] { get; }
    }

    // standin: ShapeRangeClass
    public partial interface ShapeRange : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Selection
    {
        InlineShapes InlineShapes { get; }
        Sections Sections { get; }
        int Delete([Optional] ref object Unit, [Optional] ref object Count);
        int MoveRight([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend);
        void TypeText(string Text);
        void InsertFile(string FileName, [Optional] ref object Range, [Optional] ref object ConfirmConversions, [Optional] ref object Link, [Optional] ref object Attachment);
    }

    public partial interface TablesOfContents : IEnumerable
    {
        int Count { get; }
    }

    public partial interface TableOfContents
    {
        void Update();
        void UpdatePageNumbers();
    }

    public partial interface Window
    {
        bool Visible { get; set; }
        Document Document { get; }
        View View { get; }
        Pane ActivePane { get; }
        Panes Panes { get; }
        WdShowSourceDocuments ShowSourceDocuments { get; set; }
        void Activate();
    }

    public partial interface Windows
    {
        Window this[int Index] { get; }
    }

    public partial interface View
    {
        WdViewType Type { get; set; }
        WdSeekView SeekView { get; set; }
        WdSpecialPane SplitSpecial { get; set; }
    }

    public partial interface Panes : IEnumerable
    {
        int Count { get; }
        Pane this[int Index] { get; }
    }

    public partial interface Pane
    {
        View View { get; }
        void Close();
    }
}

namespace Microsoft.Office.Interop.Word
{
    public partial interface OLEFormat
    {
        object Object { get; }
    }

    public partial interface ProtectedViewWindow
    {
        bool Active { get; }
        bool Visible { get; set; }
        Document Edit([Optional] ref object PasswordTemplate, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate);
        void Close();
    }
}

namespace Microsoft.Office.Interop.Word
{
    public partial interface InlineShapes
    {
        InlineShape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Range);
    }

    public partial interface Section
    {
        Range Range { get; }
    }

    public partial interface _Document
    {
        Microsoft.Office.Core.Permission Permission { get; }
    }
}

// Stands in for Microsoft Word as a host program and its interop library (Microsoft.Office.Interop.Word): the
// application with its open documents, windows and events, as far as the add-ins use them.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("00020905-0000-0000-C000-000000000046")]
[assembly: ImportedFromTypeLib("Word")]

namespace Microsoft.Office.Interop.Office
{
    /// <summary>Namespace marker: code imports Microsoft.Office.Interop.Office; nothing in it is used.</summary>
    internal static class NamespaceMarker { }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdCompareDestination { wdCompareDestinationNew = 0, wdCompareDestinationOriginal = 1, wdCompareDestinationRevised = 2 }
    public enum WdCompatibilityMode { wdWord2010 = 0, wdWord2013 = 1 }
    // The application's System object (named WordSystem here: a type named System in this namespace would hide the
    // System namespace in callers that import this one inside their namespace block).
    // standin: WordSystemClass
    [ComImport, Guid("00020935-0000-0000-C000-000000000046")]
    public interface WordSystem
    {
        WdCursorType Cursor { get; set; }
    }

    public enum WdCursorType { wdCursorNormal = 0, wdCursorWait = 1 }
    public enum WdDefaultFilePath { wdDocumentsPath = 0 }
    public enum WdExportCreateBookmarks { wdExportCreateHeadingBookmarks = 0, wdExportCreateNoBookmarks = 1, wdExportCreateWordBookmarks = 2 }
    public enum WdExportFormat { wdExportFormatPDF = 17, wdExportFormatXPS = 18 }
    public enum WdExportItem { wdExportDocumentContent = 0, wdExportDocumentWithMarkup = 1 }
    public enum WdExportOptimizeFor { wdExportOptimizeForOnScreen = 0, wdExportOptimizeForPrint = 1 }
    public enum WdExportRange { wdExportAllDocument = 0, wdExportSelection = 1, wdExportCurrentPage = 2, wdExportFromTo = 3 }
    public enum WdPrintOutItem { wdPrintDocumentContent = 0, wdPrintDocumentWithMarkup = 7 }
    public enum WdPrintOutRange { wdPrintAllDocument = 0, wdPrintSelection = 1, wdPrintCurrentPage = 2, wdPrintFromTo = 3, wdPrintRangeOfPages = 4 }
    public enum WdFieldType { wdFieldIncludePicture = 0, wdFieldIncludeText = 1, wdFieldLink = 2 }
    public enum WdGranularity { wdGranularityCharLevel = 0, wdGranularityWordLevel = 1 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 0 }
    public enum WdInformation { wdActiveEndPageNumber = 0, wdInWordMail = 1 }
    public enum WdInlineShapeType { wdInlineShapeEmbeddedOLEObject = 0, wdInlineShapeLinkedOLEObject = 1, wdInlineShapePicture = 3, wdInlineShapeLinkedPicture = 4 }
    public enum WdLinkType { wdLinkTypeOLE = 0, wdLinkTypePicture = 1, wdLinkTypeText = 2 }
    public enum WdMailMergeMainDocType { wdCatalog = 0, wdEnvelopes = 1, wdFormLetters = 2, wdMailingLabels = 3, wdNotAMergeDocument = 4 }
    public enum WdMailMergeState { wdDataSource = 0, wdMainAndDataSource = 1, wdMainAndHeader = 2, wdMainAndSourceAndHeader = 3, wdMainDocumentOnly = 4, wdNormalDocument = 5 }
    public enum WdMergeTarget { wdMergeTargetCurrent = 0, wdMergeTargetNew = 1, wdMergeTargetSelected = 2 }
    public enum WdMovementType { wdExtend = 0 }
    public enum WdOriginalFormat { wdOriginalDocumentFormat = 0, wdWordDocument = 1 }
    public enum WdPageNumberAlignment { wdAlignPageNumberLeft = 0 }
    public enum WdProtectionType { wdNoProtection = 0 }
    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatDocumentDefault = 16, wdFormatFlatXML = 19, wdFormatPDF = 17, wdFormatTemplate = 1, wdFormatXML = 11, wdFormatXMLDocument = 12, wdFormatXMLDocumentMacroEnabled = 13, wdFormatXMLTemplate = 14, wdFormatXMLTemplateMacroEnabled = 15, wdFormatXPS = 18 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdPromptToSaveChanges = -2, wdSaveChanges = -1 }
    public enum WdSeekView { wdSeekCurrentPageFooter = 0, wdSeekMainDocument = 1 }
    public enum WdSelectionType { wdNoSelection = 0, wdSelectionIP = 1, wdSelectionNone = 2, wdSelectionNormal = 3 }
    public enum WdShowSourceDocuments { wdShowSourceDocumentNone = 0, wdShowSourceDocumentsNone = 1 }
    public enum WdSpecialPane { wdPaneNone = 0 }
    public enum WdStatistic { wdStatisticPages = 0 }
    public enum WdUnits { wdCharacter = 0 }
    public enum WdUseFormattingFrom { wdFormattingFromPrompt = 0 }
    public enum WdViewType { wdNormalView = 0, wdOutlineView = 1, wdPrintView = 2 }
    public enum WdWordDialog { wdDialogFilePrint = 0, wdDialogMailMerge = 1, wdDialogToolsCreateEnvelope = 2, wdDialogToolsOptionsPrint = 3 }

    public enum WdMergeFormatFrom { wdMergeFormatFromOriginal = 0, wdMergeFormatFromRevised = 1, wdMergeFormatFromPrompt = 2 }
    public enum WdAlertLevel { wdAlertsNone = 0, wdAlertsMessageBox = -2, wdAlertsAll = -1 }

    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforePrintEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();
    public delegate void ApplicationEvents4_QuitEventHandler();
    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowDeactivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);

    [ComImport, Guid("00020A01-0000-0000-C000-000000000046")]
    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        event ApplicationEvents4_QuitEventHandler Quit;
        event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        event ApplicationEvents4_WindowDeactivateEventHandler WindowDeactivate;
        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
    }

    [ComImport, Guid("00020970-0000-0000-C000-000000000046")]
    public partial interface _Application
    {
        Application Application { get; }
        string Name { get; }
        string Version { get; }
        string Build { get; }
        string Path { get; }
        string ActivePrinter { get; set; }
        string Caption { get; set; }
        bool Visible { get; set; }
        bool ScreenUpdating { get; set; }
        WdAlertLevel DisplayAlerts { get; set; }
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Window ActiveWindow { get; }
        Windows Windows { get; }
        Selection Selection { get; }
        ProtectedViewWindows ProtectedViewWindows { get; }
        ProtectedViewWindow ActiveProtectedViewWindow { get; }
        CommandBars CommandBars { get; }
        COMAddIns COMAddIns { get; }
        AddIns AddIns { get; }
        RecentFiles RecentFiles { get; }
        Dialogs Dialogs { get; }
        Template NormalTemplate { get; }
        Options Options { get; }
        LanguageSettings LanguageSettings { get; }
        string UserName { get; set; }
        string StatusBar { get; set; }
        WordSystem System { get; }
        bool FocusInMailHeader { get; }
        FileDialog get_FileDialog(MsoFileDialogType FileDialogType);
        void Quit([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
        void Activate();
        void ScreenRefresh();
        Document CompareDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination = WdCompareDestination.wdCompareDestinationNew, WdGranularity Granularity = WdGranularity.wdGranularityWordLevel, bool CompareFormatting = true, bool CompareCaseChanges = true, bool CompareWhitespace = true, bool CompareTables = true, bool CompareHeaders = true, bool CompareFootnotes = true, bool CompareTextboxes = true, bool CompareFields = true, bool CompareComments = true, bool CompareMoves = true, string RevisedAuthor = "", bool IgnoreAllComparisonWarnings = false);
        Document MergeDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination = WdCompareDestination.wdCompareDestinationNew, WdGranularity Granularity = WdGranularity.wdGranularityWordLevel, bool CompareFormatting = true, bool CompareCaseChanges = true, bool CompareWhitespace = true, bool CompareTables = true, bool CompareHeaders = true, bool CompareFootnotes = true, bool CompareTextboxes = true, bool CompareFields = true, bool CompareComments = true, bool CompareMoves = true, string OriginalAuthor = "", string RevisedAuthor = "", WdMergeFormatFrom FormatFrom = WdMergeFormatFrom.wdMergeFormatFromPrompt);
    }

    // standin: ApplicationClass
    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application, ApplicationEvents4_Event { }

    // standin: DocumentsClass
    [ComImport, Guid("0002096C-0000-0000-C000-000000000046")]
    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document Item(ref object Index);
        Document Open(ref object FileName, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object AddToRecentFiles, [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate, [Optional] ref object Format, [Optional] ref object Encoding, [Optional] ref object Visible, [Optional] ref object OpenAndRepair, [Optional] ref object DocumentDirection, [Optional] ref object NoEncodingDialog, [Optional] ref object XMLTransform);
        Document Add([Optional] ref object Template, [Optional] ref object NewTemplate, [Optional] ref object DocumentType, [Optional] ref object Visible);
        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
    }

    public delegate void DocumentEvents2_CloseEventHandler();
    public delegate void DocumentEvents2_OpenEventHandler();
    public delegate void DocumentEvents2_NewEventHandler();

    [ComImport, Guid("00020A02-0000-0000-C000-000000000046")]
    public interface DocumentEvents2_Event
    {
        event DocumentEvents2_CloseEventHandler Close;
        event DocumentEvents2_OpenEventHandler Open;
        event DocumentEvents2_NewEventHandler New;
    }

    [ComImport, Guid("0002096B-0000-0000-C000-000000000046")]
    public partial interface _Document
    {
        Application Application { get; }
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        bool Saved { get; set; }
        bool ReadOnly { get; }
        Range Content { get; }
        Window ActiveWindow { get; }
        Windows Windows { get; }
        Fields Fields { get; }
        InlineShapes InlineShapes { get; }
        Shapes Shapes { get; }
        Sections Sections { get; }
        Paragraphs Paragraphs { get; }
        Hyperlinks Hyperlinks { get; }
        TablesOfContents TablesOfContents { get; }
        Variables Variables { get; }
        Bookmarks Bookmarks { get; }
        MailMerge MailMerge { get; }
        object BuiltInDocumentProperties { get; }
        object CustomDocumentProperties { get; }
        object AttachedTemplate { get; set; }
        WdProtectionType ProtectionType { get; }
        bool TrackRevisions { get; set; }
        int SaveFormat { get; }
        int CompatibilityMode { get; }
        bool IsInAutosave { get; }
        object Container { get; }
        void Convert();
        Range Range([Optional] ref object Start, [Optional] ref object End);
        void Activate();
        void Save();
        void SaveAs([Optional] ref object FileName, [Optional] ref object FileFormat, [Optional] ref object LockComments, [Optional] ref object Password, [Optional] ref object AddToRecentFiles, [Optional] ref object WritePassword, [Optional] ref object ReadOnlyRecommended, [Optional] ref object EmbedTrueTypeFonts, [Optional] ref object SaveNativePictureFormat, [Optional] ref object SaveFormsData, [Optional] ref object SaveAsAOCELetter, [Optional] ref object Encoding, [Optional] ref object InsertLineBreaks, [Optional] ref object AllowSubstitutions, [Optional] ref object LineEnding, [Optional] ref object AddBiDiMarks);
        void SaveAs2([Optional] ref object FileName, [Optional] ref object FileFormat, [Optional] ref object LockComments, [Optional] ref object Password, [Optional] ref object AddToRecentFiles, [Optional] ref object WritePassword, [Optional] ref object ReadOnlyRecommended, [Optional] ref object EmbedTrueTypeFonts, [Optional] ref object SaveNativePictureFormat, [Optional] ref object SaveFormsData, [Optional] ref object SaveAsAOCELetter, [Optional] ref object Encoding, [Optional] ref object InsertLineBreaks, [Optional] ref object AllowSubstitutions, [Optional] ref object LineEnding, [Optional] ref object AddBiDiMarks, [Optional] ref object CompatibilityMode);
        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
        void PrintOut([Optional] ref object Background, [Optional] ref object Append, [Optional] ref object Range, [Optional] ref object OutputFileName, [Optional] ref object From, [Optional] ref object To, [Optional] ref object Item, [Optional] ref object Copies, [Optional] ref object Pages, [Optional] ref object PageType, [Optional] ref object PrintToFile, [Optional] ref object Collate, [Optional] ref object ActivePrinter, [Optional] ref object ManualDuplexPrint, [Optional] ref object PrintZoomColumn, [Optional] ref object PrintZoomRow, [Optional] ref object PrintZoomPaperWidth, [Optional] ref object PrintZoomPaperHeight);
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, [Optional] ref object FixedFormatExtClassPtr);
        int ComputeStatistics(WdStatistic Statistic, [Optional] ref object IncludeFootnotesAndEndnotes);
        void Unprotect([Optional] ref object Password);
    }

    // standin: DocumentClass
    [ComImport, Guid("0002096B-0000-0000-C000-000000000046"), CoClass(typeof(DocumentClass))]
    public interface Document : _Document, DocumentEvents2_Event { }
}

// Stands in for the export-to-PDF/XPS interop library (the interfaces dortaLia implements and
// obdaDex, the Office add-in and its commands call). Members are those the callers use.
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Visio = Microsoft.Office.Interop.Visio;

namespace iManExtInterfaces
{
    // Both spellings the callers use name the same two values.
    public enum OptimizeFor
    {
        exportOptimizeForPrint = 0,
        exportOptimizeForOnScreen = 1,
        msoExportOptimizeForPrint = exportOptimizeForPrint,
        msoExportOptimizeForOnScreen = exportOptimizeForOnScreen,
    }

    // Set by the add-in's commands (ApplicationType_* / plain names) and read by obdaDex (en* names):
    // the names of one value must stay equal.
    public enum ExportApplicationType
    {
        Unknown = 0,
        Word = 1,
        Excel = 2,
        PowerPoint = 3,
        enWORD_2007 = 4,
        enEXCEL_2007 = 5,
        enPOWERPOINT_2007 = 6,
        ApplicationType_Unknown = Unknown,
        ApplicationType_Word = Word,
        ApplicationType_Excel = Excel,
        ApplicationType_PowerPoint = PowerPoint,
        enUNDEFINED = Unknown,
        enWORD = Word,
        enEXCEL = Excel,
        enPOWERPOINT = PowerPoint,
    }

    // What part of a workbook is published; the names of several versions of the library.
    public enum XlPublishWhat
    {
        xlPublishWorksheetOnly = 0,
        xlPublishSelection = 1,
        xlPublishTable = 2,
        xlPublishEntireWorkbook = 3,
        xlPublishNamedRange = 4,
        xlPrintSheet = xlPublishWorksheetOnly,
        xlPrintSelection = xlPublishSelection,
        xlPrintList = xlPublishTable,
        xlPrintBook = xlPublishEntireWorkbook,
        xlPrintAllExceptCharts = xlPublishNamedRange,
        XlPrintActiveSheet = xlPublishWorksheetOnly,
        XlPrintSelection = xlPublishSelection,
        XlPrintTable = xlPublishTable,
        XlPrintworkbook = xlPublishEntireWorkbook,
        XlPrintPage = xlPublishNamedRange,
    }

    public interface IExportAsFixedFormatParams
    {
        object OutputFileName { get; set; }
        bool OpenAfterExport { get; set; }
        bool KeepIRM { get; set; }
        bool BitmapMissingFonts { get; set; }
        bool UseISO19005_1 { get; set; }
        OptimizeFor ExportOptimizeFor { get; set; }
    }

    public interface IExportAsFixedFormatWordParams : IExportAsFixedFormatParams
    {
        Word.WdExportFormat ExportFormat { get; set; }
        Word.WdExportRange Range { get; set; }
        int From { get; set; }
        int To { get; set; }
        Word.WdExportItem Item { get; set; }
        bool IncludeDocProps { get; set; }
        Word.WdExportCreateBookmarks CreateBookmarks { get; set; }
        bool DocStructureTags { get; set; }
        object FixedFormatExtClassPtr { get; set; }
    }

    public interface IExportAsFixedFormatExcelParams : IExportAsFixedFormatParams
    {
        Excel.XlFixedFormatType ExportFormat { get; set; }
        Excel.XlFixedFormatQuality Quality { get; set; }
        object IncludeDocProperties { get; set; }
        object IgnorePrintAreas { get; set; }
        object From { get; set; }
        object To { get; set; }
        object FixedFormatExtClassPtr { get; set; }
        XlPublishWhat PublishWhat { get; set; }
    }

    public interface IExportAsFixedFormatPowerPointParams : IExportAsFixedFormatParams
    {
        PowerPoint.PpFixedFormatType ExportFormat { get; set; }
        PowerPoint.PpFixedFormatIntent Intent { get; set; }
        MsoTriState FrameSlides { get; set; }
        PowerPoint.PpPrintHandoutOrder HandoutOrder { get; set; }
        PowerPoint.PpPrintOutputType OutputType { get; set; }
        MsoTriState PrintHiddenSlides { get; set; }
        PowerPoint.PrintRange Range { get; set; }
        PowerPoint.PpPrintRangeType RangeType { get; set; }
        string SlideShowName { get; set; }
        bool IncludeDocProperties { get; set; }
        bool DocStructureTags { get; set; }
    }

    public interface IExportAsFixedFormatVisioParams : IExportAsFixedFormatParams
    {
        Visio.VisFixedFormatTypes ExportFormat { get; set; }
        Visio.VisDocExIntent Intent { get; set; }
        Visio.VisPrintOutRange Range { get; set; }
        int Start { get; set; }
        int End { get; set; }
        bool ColorAsBlack { get; set; }
        bool IncludeBackground { get; set; }
        bool IncludeDocProperties { get; set; }
        bool DocStructureTags { get; set; }
    }

    public interface IExportAsFixedFormat
    {
        IExportAsFixedFormatParams GetExportParameters(object sourceDoc);
        string ConvertDocumentWithParams(object sourceDoc, IExportAsFixedFormatParams ExportParams);
        string ConvertDocument(string sourceDocPath, string targetFormat);
    }
}

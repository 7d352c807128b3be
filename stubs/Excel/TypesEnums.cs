// Stands in for the enums of the Excel library that the callers use.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlCorruptLoad { xlExtractData = 0, xlNormalLoad = 1, xlRepairFile = 2 }
    public enum XlFileFormat { xlAddIn = 18, xlCSV = 6, xlCSVMSDOS = 24, xlCSVMac = 22, xlCSVWindows = 23, xlCurrentPlatformText = -4158, xlDBF2 = 7, xlDBF3 = 8, xlDBF4 = 11, xlDIF = 9, xlExcel12 = 50, xlExcel2 = 16, xlExcel3 = 29, xlExcel4 = 33, xlExcel4Workbook = 35, xlExcel5 = 39, xlExcel8 = 56, xlExcel9795 = 43, xlHtml = 44, xlIntlMacro = 25, xlOpenXMLAddIn = 55, xlOpenXMLTemplate = 54, xlOpenXMLTemplateMacroEnabled = 53, xlOpenXMLWorkbook = 51, xlOpenXMLWorkbookMacroEnabled = 52, xlSYLK = 2, xlTemplate = 17, xlTextMSDOS = 21, xlTextMac = 19, xlTextPrinter = 36, xlTextWindows = 20, xlUnicodeText = 42, xlWJ2WD1 = 14, xlWJ3 = 40, xlWJ3FJ3 = 41, xlWK1 = 5, xlWK1ALL = 31, xlWK1FMT = 30, xlWK3 = 15, xlWK3FM3 = 32, xlWK4 = 38, xlWebArchive = 45, xlWorkbookDefault = 51, xlWorkbookNormal = -4143, xlWorks2FarEast = 28, xlXMLSpreadsheet = 46 }
    public enum XlFixedFormatQuality { xlQualityMinimum = 0, xlQualityStandard = 1 }
    public enum XlFixedFormatType { xlTypePDF = 0, xlTypeXPS = 1 }
    public enum XlLink { xlExcelLinks = 0, xlOLELinks = 1 }
    public enum XlLinkType { xlLinkTypeExcelLinks = 0, xlLinkTypeOLELinks = 1 }
    public enum XlMousePointer { xlDefault = 0, xlWait = 1 }
    public enum XlSaveAsAccessMode { xlNoChange = 0 }
}
namespace Microsoft.Office.Interop.Excel
{
    public enum XlXmlImportResult { }
    public enum XlXmlExportResult { }
    public enum XlProtectedViewCloseReason { }
}

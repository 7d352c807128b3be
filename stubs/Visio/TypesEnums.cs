// Stands in for the enums of the Visio library that the callers use.
namespace Microsoft.Office.Interop.Visio
{
    public enum VisDefaultSaveFormats { visDefaultSavePreviousBinary = 1 }
    public enum VisFixedFormatTypes { visFixedFormatPDF = 0, visFixedFormatXPS = 1 }
}
namespace Microsoft.Office.Interop.Visio
{
    public enum VisVerbs { }
    public enum VisPrintOutRange { visPrintAll = 0, visPrintCurrentPage = 2, visPrintFromTo = 1, visPrintSelection = 3, visPrintCurrentView = 4 }
    public enum VisDocExIntent { visDocExIntentScreen = 0, visDocExIntentPrint = 1 }
}

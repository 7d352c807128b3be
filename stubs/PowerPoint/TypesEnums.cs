// Stands in for the enums of the PowerPoint library that the callers use.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpActionType { ppActionHyperlink = 0 }
    public enum PpAlertLevel { ppAlertsAll = 0 }
    public enum PpFixedFormatIntent { ppFixedFormatIntentPrint = 0, ppFixedFormatIntentScreen = 1 }
    public enum PpFixedFormatType { ppFixedFormatTypePDF = 0, ppFixedFormatTypeXPS = 1 }
    public enum PpMouseActivation { ppMouseClick = 0 }
    public enum PpPrintHandoutOrder { ppPrintHandoutHorizontalFirst = 0, ppPrintHandoutVerticalFirst = 1 }
    public enum PpPrintOutputType { ppPrintOutputBuildSlides = 0, ppPrintOutputFourSlideHandouts = 1, ppPrintOutputNineSlideHandouts = 2, ppPrintOutputNotesPages = 3, ppPrintOutputOneSlideHandouts = 4, ppPrintOutputOutline = 5, ppPrintOutputSixSlideHandouts = 6, ppPrintOutputSlides = 7, ppPrintOutputThreeSlideHandouts = 8, ppPrintOutputTwoSlideHandouts = 9 }
    public enum PpPrintRangeType { ppPrintAll = 0, ppPrintCurrent = 1, ppPrintNamedSlideShow = 2, ppPrintSelection = 3, ppPrintSlideRange = 4 }
    public enum PpSaveAsFileType { ppSaveAsDefault = 11, ppSaveAsHTML = 12, ppSaveAsOpenXMLPresentation = 24, ppSaveAsOpenXMLPresentationMacroEnabled = 25, ppSaveAsOpenXMLShow = 28, ppSaveAsOpenXMLShowMacroEnabled = 29, ppSaveAsOpenXMLTemplate = 26, ppSaveAsOpenXMLTemplateMacroEnabled = 27, ppSaveAsPresentation = 1, ppSaveAsShow = 7, ppSaveAsTemplate = 5, ppSaveAsWebArchive = 20, ppSaveAsXMLPresentation = 34 }
    public enum PpSelectionType { ppSelectionNone = 0, ppSelectionShapes = 1, ppSelectionText = 2 }
    public enum PpUpdateOption { ppUpdateOptionAutomatic = 0 }
}
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpProtectedViewCloseReason { }
}

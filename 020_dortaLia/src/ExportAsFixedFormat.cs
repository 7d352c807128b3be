/*
 * Converts Office documents (Word, Excel, PowerPoint and Visio) to PDF or XPS by driving the
 * Office applications through COM interop. A file's format ID comes from
 * FileFormatInfoClass.GetFormatID, and the constant lists in each switch map that ID to one
 * application family. ConvertDocument works from a path alone: it starts a fresh application,
 * converts, and quits it. The other route keeps one long-lived application per family in the
 * instance fields: GetOfficeDocObject opens the document, GetExportParameters builds Word options,
 * and ConvertDocumentWithParams converts while leaving the document open. Each Convert* method
 * either prints to PostScript and runs it through PdfDistiller, when the registry option is on and
 * the target is PDF, or calls the application's own ExportAsFixedFormat.
 */
#region using
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ppOpenState = Microsoft.Office.Core.MsoTriState;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Visio;

using Microsoft.Office.Interop.Word;
using iManExtInterfaces; using pelveVioExtInterfaces = iManExtInterfaces;

using Interop.KVDetect;
#endregion using

namespace dortaLia
{
    /// <summary>
    /// COM-visible class with no generated class interface, so COM clients reach it only through
    /// IExportAsFixedFormat. An instance can hold up to four Office application objects at once,
    /// one per family, created lazily by GetOfficeDocObject and quit by the finalizer.
    /// </summary>
    [Guid("7F0E8B9F-6603-445b-BE11-DEDE7A2A2536")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ExportAsFixedFormat : IExportAsFixedFormat
    {
        #region constants

        /// <summary>
        /// Format IDs compared against the value returned by FileFormatInfoClass.GetFormatID. Both
        /// switch statements group them into Word, Excel, PowerPoint and Visio families. Any ID not
        /// listed here falls to the default branch, where nothing is opened.
        /// </summary>
        private const int ASCII_Text_Fmt                = 2;
        private const int MS_Word_Mac_Fmt               = 42;
        private const int MS_Word_Win_Fmt               = 44;
        private const int MS_RTF_Fmt                    = 53;
        private const int MS_Word_PC_Fmt                = 54;
        private const int MS_Word_PC_StyleSheet_Fmt     = 55;
        private const int MS_Word_PC_Glossary_Fmt       = 56;
        private const int MS_Word_PC_Driver_Fmt         = 57;
        private const int MS_Word_PC_Misc_Fmt           = 58;
        private const int Office_Writer_Fmt             = 67;
        private const int MS_Word_UNIX_Fmt              = 87;
        private const int WordPerfect_Mac_Fmt           = 91;
        private const int WordPerfect_Fmt               = 92;
        private const int WordPerfect_VAX_Fmt           = 93;
        private const int WordPerfect_Macro_Fmt         = 94;
        private const int WordPerfect_Dictionary_Fmt    = 95;
        private const int WordPerfect_Thesaurus_Fmt     = 96;
        private const int WordPerfect_Resource_Fmt      = 97;
        private const int WordPerfect_Driver_Fmt        = 98;
        private const int WordPerfect_Cfg_Fmt           = 99;
        private const int WordPerfect_Hyphenation_Fmt   = 100;
        private const int PowerPoint_Win_Fmt            = 117;
        private const int PowerPoint_Mac_Fmt            = 118;
        private const int PowerPoint_95_Fmt             = 119;
        private const int PowerPoint_97_Fmt             = 120;
        /// <summary>
        /// This ID is listed in both switches only next to default, so a Publisher file is
        /// recognised but never opened or converted. GetOfficeDocObject returns null for it, and
        /// ConvertDocument returns the computed output path with no file written.
        /// </summary>
        private const int MS_Publisher_Fmt              = 160;
        private const int HTML_Fmt                      = 236;
        private const int MS_Word_95_Fmt                = 304;
        private const int MS_Word_97_Fmt                = 305;
        private const int Excel_Fmt                     = 306;
        private const int Excel_Chart_Fmt               = 307;
        private const int Excel_Macro_Fmt               = 308;
        private const int Excel_95_Fmt                  = 309;
        private const int Excel_97_Fmt                  = 310;
        private const int MS_Pocket_Word_Fmt            = 319;
        private const int MS_Word_2000_Fmt              = 321;
        private const int Excel_2000_Fmt                = 322;
        private const int PowerPoint_2000_Fmt           = 323;
        private const int MS_Visio_Fmt                  = 343;
        private const int MS_Word_XML_Fmt               = 349;
        private const int MS_Excel_XML_Fmt              = 350;
        private const int MS_Visio_XML_Fmt              = 351;
        private const int MS_Word_2007_Fmt              = 360;
        private const int MS_Excel_2007_Fmt             = 361;
        private const int MS_PPT_2007_Fmt               = 362;
        private const int MS_Word_Macro_2007_Fmt        = 366;
        private const int MS_Excel_Macro_2007_Fmt       = 367;
        private const int MS_PPT_Macro_2007_Fmt         = 368;
        /// <summary>
        /// Despite its generic name, this ID is routed to Word in both switches, so such a file is
        /// opened with Word.
        /// </summary>
        private const int Office_2007_Fmt               = 370;
        private const int MS_Excel_Binary_2007_Fmt      = 388;
        #endregion constants

        #region private fields

        // Microsoft Word 
        private Microsoft.Office.Interop.Word.Application wordApplication = null;
        // MIcrosoft Excel
        private Microsoft.Office.Interop.Excel.Application excelApplication = null;
        // Microsoft PowerPoint
        private Microsoft.Office.Interop.PowerPoint.Application ppApplication = null;
        // Microsoft Visio
        private Microsoft.Office.Interop.Visio.Application visioApplication = null;
        #endregion private fields

        #region destructor
        /// <summary>
        /// Runs on the finalizer thread at a time the runtime chooses, not when the caller
        /// finishes. It quits only the applications held in the fields, which are the ones
        /// GetOfficeDocObject created. ConvertDocument keeps its application objects in locals and
        /// quits them itself, so they never reach this code.
        /// </summary>
        ~ExportAsFixedFormat()
        {
            // Type.Missing stands in for each optional COM argument that Word's Quit takes by
            // reference, so Word applies its own defaults.
            object oMissing = System.Type.Missing;

            // Each field is checked on its own, because any combination of the four applications
            // may have been started, depending on which file types were opened.
            if (wordApplication != null)
            {
                wordApplication.Quit(ref oMissing, ref oMissing, ref oMissing);
                wordApplication = null;
            }
            if (excelApplication != null)
            {             
                excelApplication.Quit();
                excelApplication = null;

            }
            if (ppApplication != null)
            {              
                ppApplication.Quit();
                ppApplication = null;
            }
            if (visioApplication != null)
            {                
                visioApplication.Quit();
                visioApplication = null;
            }

            // Collecting and then waiting for pending finalizers gives the runtime callable
            // wrappers of the COM objects just dropped a chance to release, so the Office
            // processes can exit.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        #endregion destructor

        #region public members


        /// <summary>
        /// Only a Word document yields parameters. It gets a new ExportWordParameters attached to a
        /// WordOptionsForm, and the method returns whatever the form's ExportParams property gives
        /// back after that assignment. The form is not shown here. PowerPoint and Visio return null
        /// early. An Excel workbook, any other object, or null skips every branch and also returns
        /// null.
        /// </summary>
        public IExportAsFixedFormatParams GetExportParameters(Object sourceDoc)
        {
            IExportAsFixedFormatParams exportParams = null;
            // WORD Document        
            Microsoft.Office.Interop.Word.Document docWord = null;
            try
            {
                // Word Document
                docWord = sourceDoc as Microsoft.Office.Interop.Word.Document;
                // The as-cast gives null both for a null sourceDoc and for a non-Word object, so
                // control moves on to the type checks that follow.
                if (docWord != null)
                {
                    // The form is only a holder here. Doc2Convert and ExportParams are set, but
                    // ShowDialog is not called, so no dialog reaches the user on this path.
                    WordOptionsForm wordOptionsForm = new WordOptionsForm();
                    ExportWordParameters ExportWordParams = new ExportWordParameters();

                    wordOptionsForm.Doc2Convert = docWord;
                    wordOptionsForm.ExportParams = ExportWordParams;

                    exportParams = wordOptionsForm.ExportParams;
                }
                else if (sourceDoc is Microsoft.Office.Interop.PowerPoint.Presentation)
                {
                    // Hide for now
                    return (null);
                }
                else if (sourceDoc is Microsoft.Office.Interop.Visio.Document)
                {
                    // Hide for now
                    return (null);
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }

            // Still null unless the Word branch ran.
            return (exportParams);
        }

        /// <summary>
        /// Converts a document that is already open, using parameters whose interface must match
        /// the document type. The order of checks is Word, then PowerPoint, then Visio, then Excel.
        /// If the document type matches but the parameter object does not implement the matching
        /// interface, nothing is converted and an empty string comes back. For example, a Word
        /// document with Excel parameters returns "".
        /// </summary>
        public string ConvertDocumentWithParams(Object sourceDoc, IExportAsFixedFormatParams ExportParams)
        {

            // Stays empty for null or unrecognised input. The caller can treat an empty result as
            // "nothing converted".
            string strOutputPath = string.Empty;

            // WORD Document        
            Microsoft.Office.Interop.Word.Document docWord = null;

            // EXCEL Document
            Microsoft.Office.Interop.Excel.Workbook excelWorkbook = null;

            // PowerPoint Document
            Microsoft.Office.Interop.PowerPoint.Presentation ppPresentation = null;

            try
            {
                // Word Document
                docWord = sourceDoc as Microsoft.Office.Interop.Word.Document;
                // The as-cast and its null check replace a type test. A null sourceDoc fails every
                // as and is check below and ends with the empty path.
                if (docWord != null)
                {
                    // Export as fixed format params
                    pelveVioExtInterfaces.IExportAsFixedFormatWordParams WordExportParams = ExportParams as pelveVioExtInterfaces.IExportAsFixedFormatWordParams;
                    // A parameter object of the wrong interface gives null here. The Word document
                    // is then skipped silently and not reported as an error.
                    if (WordExportParams != null)
                    {
                        // bCleanup is false, so the Word document stays open after the export.
                        // Closing it, and quitting Word, stays with whoever opened it, for example
                        // the wordApplication field when GetOfficeDocObject opened it.
                        ConvertWORDDocument(docWord, WordExportParams, false);

                        // Return the output file path to the caller
                        strOutputPath = WordExportParams.OutputFileName.ToString();
                    }
                }
                else
                {
                    // PowerPoint Presentation
                    ppPresentation = sourceDoc as Microsoft.Office.Interop.PowerPoint.Presentation;
                    // PowerPoint is checked before Visio and Excel. Each document type satisfies
                    // at most one of these checks, so the order only sets which cast is tried
                    // first.
                    if (ppPresentation != null)
                    {
                        // Export as fixed format params
                        pelveVioExtInterfaces.IExportAsFixedFormatPowerPointParams PowerPointExportParams = ExportParams as pelveVioExtInterfaces.IExportAsFixedFormatPowerPointParams;
                        if (PowerPointExportParams != null)
                        {
                            ConvertPOWERPOINTDocument(ppPresentation, PowerPointExportParams, false);

                            // Return the output file path to the caller
                            strOutputPath = PowerPointExportParams.OutputFileName.ToString();
                        }

                    }
                    else if (sourceDoc is Microsoft.Office.Interop.Visio.Document)
                    {
                        // Reached only after the is-check above, so this cast always succeeds and
                        // the null check that follows always passes.
                        Microsoft.Office.Interop.Visio.Document visioDoc = sourceDoc as Microsoft.Office.Interop.Visio.Document;
                        if (visioDoc != null)
                        {
                            // Export as fixed format params
                            pelveVioExtInterfaces.IExportAsFixedFormatVisioParams visioExportParams = ExportParams as pelveVioExtInterfaces.IExportAsFixedFormatVisioParams;
                            if (visioExportParams != null)
                            {
                                ConvertVISIODocument(visioDoc, visioExportParams, false);

                                // Return the output file path to the caller
                                strOutputPath = visioExportParams.OutputFileName.ToString();
                            }
                        }
                    }
                    else
                    {

                        // Excel Workbook
                        excelWorkbook = sourceDoc as Microsoft.Office.Interop.Excel.Workbook;
                        // Excel is the last candidate. Any other object type ends here with the
                        // empty path.
                        if (excelWorkbook != null)
                        {
                            pelveVioExtInterfaces.IExportAsFixedFormatExcelParams excelExportParams = ExportParams as pelveVioExtInterfaces.IExportAsFixedFormatExcelParams;
                            if (excelExportParams != null)
                            {
                                ConvertEXCELDocument(excelWorkbook, excelExportParams, false);

                                // Return the output file path to the caller
                                strOutputPath = excelExportParams.OutputFileName.ToString();
                            }

                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Rethrows any failure from the Convert* methods to the caller. Nothing here
                // closes the document, because ownership stays with the caller.
                throw e;
            }
            // This is the params' OutputFileName as text, taken after a conversion that did not
            // throw. It is not checked against the disk, so an Excel table-only export still
            // returns a path with no file behind it.
            return (strOutputPath);
        }

        #endregion public members

        #region internal members

        /// <summary>
        /// Opens a file in the matching Office application and returns the live document object
        /// (Word Document, Excel Workbook, PowerPoint Presentation or Visio Document), or null. The
        /// application objects are kept in fields and reused by later calls, so opening ten Word
        /// files uses one Word instance. The returned document stays open. Open failures in Word
        /// and Excel are swallowed and give null, while PowerPoint and Visio failures propagate.
        /// </summary>
        internal Object GetOfficeDocObject(string sourceDocPath)
        {
            Object docObject = null;

            // Verify that the source file exists
            if (!System.IO.File.Exists(sourceDocPath))
            {
                // A missing file fails before any format detection or application start.
                throw new Exception("The specified source document does not exist.");
            }

            // Detect the file format
            int nFileFormat = 0;

            FileFormatInfoClass cFileFormat = new FileFormatInfoClass();
            // Detection is done by FileFormatInfoClass, not by the file extension. A .doc file
            // whose content reports an Excel ID is opened in Excel.
            nFileFormat = cFileFormat.GetFormatID(sourceDocPath);
            // Each case group below lazily creates its application on first use, then opens the
            // file in it.
            switch (nFileFormat)
            {
            case ASCII_Text_Fmt:
            case MS_Word_Mac_Fmt:
            case MS_Word_Win_Fmt:
            case MS_RTF_Fmt:
            case MS_Word_PC_Fmt:
            case MS_Word_PC_StyleSheet_Fmt:
            case MS_Word_PC_Glossary_Fmt:
            case MS_Word_PC_Driver_Fmt:
            case MS_Word_PC_Misc_Fmt:
            case Office_Writer_Fmt:
            case MS_Word_UNIX_Fmt:
            case WordPerfect_Mac_Fmt:
            case WordPerfect_Fmt:
            case WordPerfect_VAX_Fmt:
            case WordPerfect_Macro_Fmt:
            case WordPerfect_Dictionary_Fmt:
            case WordPerfect_Thesaurus_Fmt:
            case WordPerfect_Resource_Fmt:
            case WordPerfect_Driver_Fmt:
            case WordPerfect_Cfg_Fmt:
            case WordPerfect_Hyphenation_Fmt:
            case HTML_Fmt:
            case MS_Word_95_Fmt:
            case MS_Word_97_Fmt:
            case MS_Pocket_Word_Fmt:
            case MS_Word_2000_Fmt:
            case MS_Word_XML_Fmt:
            case MS_Word_2007_Fmt:
            case MS_Word_Macro_2007_Fmt:
            // All thirty IDs above share one Word branch, including plain text, RTF, HTML and the
            // WordPerfect family, so Word is asked to open and convert all of them.
            case Office_2007_Fmt:
                // If we don't already have an Word application instance running then create a new one
                if (wordApplication == null)
                {
                    //create the Word Application instance
                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                }
                // Using Open Document     
                Microsoft.Office.Interop.Word.Document wordDoc = null;
                // Word's Documents.Open takes every argument by reference, so each value has to
                // live in an object variable, and Missing fills each argument left at its default.
                object oMissing = System.Type.Missing;
                object objFilePath = sourceDocPath;
                // By position in Word's Documents.Open signature, the third argument is ReadOnly
                // and ConfirmConversions is the second, which receives Missing. This true
                // therefore opens the document read-only.
                object objConfirmConversions = true;        // make sure that the conversion dialog will pop up and prompt the user first
                try
                {

                    // Any exception from Open is swallowed by the empty catch below, so docObject
                    // stays null and the caller only sees a null return. The Word instance stays
                    // running in the field either way.
                    wordDoc = wordApplication.Documents.Open(ref objFilePath, ref oMissing, ref objConfirmConversions,
                                                         ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                                         ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                                         ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                    // Save document if success
                    if (wordDoc  != null)
                    {
                        docObject = wordDoc ;
                    }
                }
                catch
                {
                }

                // Excel IDs follow, including binary, XML, macro-enabled and chart formats.
                break;
            case Excel_Fmt:
            case Excel_Chart_Fmt:
            case Excel_Macro_Fmt:
            case Excel_95_Fmt:
            case Excel_97_Fmt:
            case Excel_2000_Fmt:
            case MS_Excel_XML_Fmt:
            case MS_Excel_2007_Fmt:
            case MS_Excel_Macro_2007_Fmt:
            case MS_Excel_Binary_2007_Fmt:
                // Open Excel Document
              if (excelApplication == null)
              {

                  //create the Excel Application instance
                  excelApplication = new Microsoft.Office.Interop.Excel.Application();

              }

              // Using Open Document     
              Microsoft.Office.Interop.Excel.Workbook excelWorkbook = null;
              object oExcelMissing = System.Type.Missing;
              // By position in Excel's Workbooks.Open, the third argument is ReadOnly, so this
              // true opens the workbook read-only.
              object excelConfirmConversions = true;        // make sure that the conversion dialog will pop up and prompt the user first

                        try
                        {
                            // Excel takes these arguments by value. As in the Word branch, a
                            // failed open is swallowed and the method returns null.
                            excelWorkbook = excelApplication.Workbooks.Open(
                                    sourceDocPath, oExcelMissing,              // Excel dialog will auto detect format
                                    excelConfirmConversions, oExcelMissing,    // not used, but the conversion dialog is not popping up!
                                    oExcelMissing, oExcelMissing, oExcelMissing,
                                    oExcelMissing, oExcelMissing, oExcelMissing,
                                    oExcelMissing, oExcelMissing, oExcelMissing,
                                    oExcelMissing, oExcelMissing);

                            // Save document if success
                            if (excelWorkbook != null)
                            {
                                docObject = excelWorkbook;
                            }
                        }
                        catch
                        {
                        }



                break;
            case PowerPoint_Win_Fmt:
            case PowerPoint_Mac_Fmt:
            case PowerPoint_95_Fmt:
            case PowerPoint_97_Fmt:
            case PowerPoint_2000_Fmt:
            case MS_PPT_2007_Fmt:
            case MS_PPT_Macro_2007_Fmt:
                // PowerPoint is created once per instance and reused in the same way as Word and
                // Excel.
                if (ppApplication == null)
                {
                    //create the PowerPoint Application instance
                    ppApplication = new Microsoft.Office.Interop.PowerPoint.Application();
                }
                // Using Open Document     
                Microsoft.Office.Interop.PowerPoint.Presentation ppPresentation = null;
                try
                {
                    // Presentations.Open takes FileName, ReadOnly, Untitled and WithWindow in that
                    // order. The presentation is therefore opened read-only, as an untitled copy,
                    // with no visible window.
                    ppOpenState windowsMode = Microsoft.Office.Core.MsoTriState.msoTrue;
                    ppOpenState windowState = Microsoft.Office.Core.MsoTriState.msoTrue;
                    ppOpenState withWindow = Microsoft.Office.Core.MsoTriState.msoFalse;

                    ppPresentation = ppApplication.Presentations.Open(sourceDocPath, windowsMode, windowState, withWindow);

                    // Save document if success
                    if (ppPresentation != null)
                    {
                        docObject = ppPresentation;
                    }
                }
                catch (System.Exception e)
                {
                    // Unlike the Word and Excel branches, a PowerPoint open failure is rethrown to
                    // the caller instead of turning into a null return.
                    throw e;
                }
                break;
            case MS_Visio_Fmt:
            case MS_Visio_XML_Fmt:                
                // Visio files use the same lazy-instance pattern. Open errors are rethrown like
                // PowerPoint's.
                if (visioApplication == null)
                {
                    //create the Visio Application instance
                    visioApplication = new Microsoft.Office.Interop.Visio.Application();
                }
                // Using Open Document     
                Microsoft.Office.Interop.Visio.Document visioDoc = null;
                try
                {
                    visioDoc = visioApplication.Documents.Open(sourceDocPath);

                    // Save document if success
                    if (visioDoc != null)
                    {
                        docObject = visioDoc;
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                break;
            // Publisher and unknown IDs leave docObject null, and the caller gets null with no
            // exception.
            case MS_Publisher_Fmt: // Always checked out.. cannot process;
            default:
               break;
            }
            return (docObject);
        }

        #endregion internal members

        #region conversion

        /// <summary>
        /// Standalone conversion from a path. It starts a new Office application for each call and
        /// quits it in every outcome. The output goes next to the source with a changed extension,
        /// for example C:\docs\memo.docx becomes C:\docs\memo.PDF. The method returns an empty
        /// path when the Word or Excel branch fails, but returns the path even for unrecognised
        /// formats where nothing was written, so the returned path does not prove the file exists.
        /// </summary>
        public string ConvertDocument(string sourceDocPath, string targetFormat)
        {

            // The output path is filled in by the target switch before the source is even opened.
            // It is emptied again only by the Word and Excel catch blocks.
            string strOutputPath = string.Empty;

            // Verify that the source file exists
            if (!System.IO.File.Exists(sourceDocPath))
            {
                throw new Exception("The specified source document does not exist.");
            }

            // Verify the target format
            WdExportFormat targetFormatOne;
            XlFixedFormatType targetFormatTwo;
            PpFixedFormatType targetFormatThree;
            VisFixedFormatTypes targetFormatFour;
            string newFileName;

            // Determine the target extension
            switch (targetFormat)
            {
                // The match is exact and case-sensitive: "PDF" and "XPS" are accepted, while "pdf"
                // or "Pdf" go to the throwing default. All four per-application enum values are
                // set together because the application is not known yet.
                case "PDF":
                    targetFormatOne = WdExportFormat.wdExportFormatPDF;
                    targetFormatTwo = XlFixedFormatType.xlTypePDF;
                    targetFormatThree = PpFixedFormatType.ppFixedFormatTypePDF;
                    targetFormatFour = VisFixedFormatTypes.visFixedFormatPDF;
                    // ChangeExtension replaces only the last extension, so C:\a\report.v2.docx
                    // becomes C:\a\report.v2.PDF. Any existing file of that name is written over
                    // by the export.
                    newFileName = System.IO.Path.ChangeExtension(sourceDocPath, ".PDF");
                    strOutputPath = newFileName;
                    break;
                case "XPS":
                    targetFormatOne = WdExportFormat.wdExportFormatXPS;
                    targetFormatTwo = XlFixedFormatType.xlTypeXPS;
                    targetFormatThree = PpFixedFormatType.ppFixedFormatTypeXPS;
                    targetFormatFour = VisFixedFormatTypes.visFixedFormatXPS;
                    newFileName = System.IO.Path.ChangeExtension(sourceDocPath, ".XPS");
                    strOutputPath = newFileName;
                    break;
                default:
                    // An invalid target throws before any Office application is started.
                    throw new Exception("The specified target format is not valid.");
            }

            // Detect the file format

            int nFileFormat = 0;

            // The same detection as in GetOfficeDocObject, but every branch below starts its own
            // application and quits it, and nothing is stored in the fields.
            FileFormatInfoClass cFileFormat = new FileFormatInfoClass();
            nFileFormat = cFileFormat.GetFormatID(sourceDocPath);


            switch (nFileFormat)
            {
                case ASCII_Text_Fmt:                // Text Files 
                case MS_Word_Mac_Fmt:
                case MS_Word_Win_Fmt:
                case MS_RTF_Fmt:
                case MS_Word_PC_Fmt:
                case MS_Word_PC_StyleSheet_Fmt:
                case MS_Word_PC_Glossary_Fmt:
                case MS_Word_PC_Driver_Fmt:
                case MS_Word_PC_Misc_Fmt:
                case Office_Writer_Fmt:
                case MS_Word_UNIX_Fmt:
                case WordPerfect_Mac_Fmt:
                case WordPerfect_Fmt:
                case WordPerfect_VAX_Fmt:
                case WordPerfect_Macro_Fmt:
                case WordPerfect_Dictionary_Fmt:
                case WordPerfect_Thesaurus_Fmt:
                case WordPerfect_Resource_Fmt:
                case WordPerfect_Driver_Fmt:
                case WordPerfect_Cfg_Fmt:
                case WordPerfect_Hyphenation_Fmt:
                case HTML_Fmt:
                case MS_Word_95_Fmt:
                case MS_Word_97_Fmt:
                case MS_Pocket_Word_Fmt:
                case MS_Word_2000_Fmt:
                case MS_Word_XML_Fmt:
                case MS_Word_2007_Fmt:
                case MS_Word_Macro_2007_Fmt:
                // This Word case list must stay in step with the one in GetOfficeDocObject. An ID
                // added to only one of them routes differently on the two paths.
                case Office_2007_Fmt:

                    // Using CreateInstance
                    Microsoft.Office.Interop.Word.Application appWord = new Microsoft.Office.Interop.Word.Application();

                    // Using Open Document     
                    Microsoft.Office.Interop.Word.Document objDocWord = null;
                    // Shared by Open, by Quit in the finally block, and by the ref arguments.
                    object oMissing = System.Type.Missing;
                    object objFilePath;
                    object objConfirmConversions;
                    // Exceptions from opening or converting are swallowed and the path is emptied,
                    // so the caller leaves this document out. The finally block still quits Word.
                    try
                    {
                        objFilePath = sourceDocPath;
                        // As in GetOfficeDocObject, this lands in Documents.Open's ReadOnly
                        // position, so the source document is opened read-only.
                        objConfirmConversions = true;        // make sure that the conversion dialog will pop up and prompt the user first


                        // A null result skips the conversion without an error, so the path
                        // computed earlier is still returned even though nothing was written.
                        objDocWord = appWord.Documents.Open(ref objFilePath, ref oMissing, ref objConfirmConversions,
                                                             ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                                             ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                                             ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                                             ref oMissing);

                        // Save document if success
                        if (objDocWord != null)
                        {
                            // The form is never shown on this path. It only carries the document
                            // and the parameters into ConvertWORDDocument.
                            WordOptionsForm wordOptionsForm = new WordOptionsForm();

                            ExportWordParameters ExportWordParams = new ExportWordParameters();
                            // Only the output name and the format are set here. Every other export
                            // option keeps whatever value ExportWordParameters starts with.
                            ExportWordParams.OutputFileName = newFileName;
                            ExportWordParams.ExportFormat = targetFormatOne;

                            wordOptionsForm.Doc2Convert = objDocWord;
                            wordOptionsForm.ExportParams = ExportWordParams;


                            // Pass the Word params to the convert function so that we only show the dialog once and pass the parameters back
                            ConvertWORDDocument(objDocWord, wordOptionsForm.ExportParams, true);
                        }
                    }
                    catch
                    {
                        // An empty return tells the caller that this Word conversion failed,
                        // because the exception itself is not passed on.
                        strOutputPath = string.Empty;
                    }
                    finally
                    {
                        // Close the Word application               
                        if (appWord != null)
                        {
                            // The document has already been closed inside ConvertWORDDocument,
                            // because bCleanup was true, so Word can now quit. The finally block
                            // runs even when Open threw.
                            appWord.Quit(ref oMissing, ref oMissing, ref oMissing);
                            appWord = null;
                        }
                        // Forces release of the COM wrappers right away, so the Word process can
                        // end before this method returns.
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();

                    }

                    break;
                case Excel_Fmt:
                case Excel_Chart_Fmt:
                case Excel_Macro_Fmt:
                case Excel_95_Fmt:
                case Excel_97_Fmt:
                case Excel_2000_Fmt:
                case MS_Excel_XML_Fmt:
                case MS_Excel_2007_Fmt:
                case MS_Excel_Macro_2007_Fmt:
                case MS_Excel_Binary_2007_Fmt:
                    // Using CreateInstance
                    Microsoft.Office.Interop.Excel.Application appExcel = new Microsoft.Office.Interop.Excel.Application();

                    // Using Open Document     
                    Microsoft.Office.Interop.Excel.Workbook excelWorkbook = null;
                    // Missing fills the unused optional arguments of Workbooks.Open.
                    object oExcelMissing = System.Type.Missing;
                    object excelConfirmConversions = true;        // make sure that the conversion dialog will pop up and prompt the user first
                    // Failures empty the path as in the Word branch, and Excel is still quit in
                    // the finally block.
                    try
                    {
                        // The true in the third position opens the workbook read-only. On failure,
                        // the catch below empties the path.
                        excelWorkbook = appExcel.Workbooks.Open(
                                sourceDocPath, oExcelMissing,              // Excel dialog will auto detect format
                                excelConfirmConversions, oExcelMissing,    // not used, but the conversion dialog is not popping up!
                                oExcelMissing, oExcelMissing, oExcelMissing,
                                oExcelMissing, oExcelMissing, oExcelMissing,
                                oExcelMissing, oExcelMissing, oExcelMissing,
                                oExcelMissing, oExcelMissing);

                        // Save document if success
                        if (excelWorkbook != null)
                        {
                            // As in the Word branch, the options form only carries the workbook
                            // and parameters, and ConvertEXCELDocument runs with bCleanup true, so
                            // it closes the workbook.
                            ExcelOptionsForm excelOptionsForm = new ExcelOptionsForm();
                            ExportExcelParameters ExportExcelParams = new ExportExcelParameters();
                            ExportExcelParams.OutputFileName = newFileName;
                            ExportExcelParams.ExportFormat = targetFormatTwo;

                            excelOptionsForm.Doc2Convert = excelWorkbook;
                            excelOptionsForm.ExportParams = ExportExcelParams;


                            // Pass the Excel params to the convert function
                            ConvertEXCELDocument(excelWorkbook, excelOptionsForm.ExportParams, true);
                        }
                    }
                    catch
                    {
                        // A failed Excel conversion returns an empty path, matching the Word
                        // branch.
                        strOutputPath = string.Empty;
                    }
                    finally
                    {
                        // Close the Excel application               
                        if (appExcel != null)
                        {
                            // Quitting happens after ConvertEXCELDocument has closed the workbook,
                            // because bCleanup was true.
                            appExcel.Quit();
                            appExcel = null;
                        }
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();

                    }

                    break;
                case PowerPoint_Win_Fmt:
                case PowerPoint_Mac_Fmt:
                case PowerPoint_95_Fmt:
                case PowerPoint_97_Fmt:
                case PowerPoint_2000_Fmt:
                case MS_PPT_2007_Fmt:
                case MS_PPT_Macro_2007_Fmt:
                    {
                        // A fresh PowerPoint instance is started for this single conversion.
                        Microsoft.Office.Interop.PowerPoint.Application appPP = new Microsoft.Office.Interop.PowerPoint.Application();

                        // Using Open Document     
                        Microsoft.Office.Interop.PowerPoint.Presentation presentationPP = null;
                        try
                        {
                            // Passed as ReadOnly, Untitled and WithWindow to Presentations.Open:
                            // read-only, untitled and without a window.
                            ppOpenState windowsMode = Microsoft.Office.Core.MsoTriState.msoTrue;
                            ppOpenState windowState = Microsoft.Office.Core.MsoTriState.msoTrue;
                            ppOpenState withWindow = Microsoft.Office.Core.MsoTriState.msoFalse;

                            presentationPP = appPP.Presentations.Open(sourceDocPath, windowsMode, windowState, withWindow);
                            // Save document if success
                            if (presentationPP != null)
                            {
                                // The form carries the presentation and parameters and is not
                                // shown. ConvertPOWERPOINTDocument then closes the presentation
                                // because bCleanup is true.
                                PPOptionsForm powerPointOptionsForm = new PPOptionsForm();
                                ExportPowerPointParameters ExportPowerPointParams = new ExportPowerPointParameters();
                                ExportPowerPointParams.OutputFileName = newFileName;
                                ExportPowerPointParams.ExportFormat = targetFormatThree;

                                powerPointOptionsForm.Doc2Convert = presentationPP;
                                powerPointOptionsForm.ExportParams = ExportPowerPointParams;

                                ConvertPOWERPOINTDocument(presentationPP, powerPointOptionsForm.ExportParams, true);
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Unlike Word and Excel, a PowerPoint failure leaves this method as an
                            // exception instead of an empty path. The finally block still quits
                            // PowerPoint before it propagates.
                            throw e;
                        }
                        finally
                        {
                            // Close the PowerPoint application               
                            if (appPP != null)
                            {
                                // Runs on both success and failure, after the presentation has
                                // been closed by the conversion call, or with nothing to close if
                                // Open failed.
                                appPP.Quit();
                                appPP = null;
                            }
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();

                        }
                        break;
                    }
                case MS_Visio_Fmt:
                case MS_Visio_XML_Fmt:
                    {
                        //create the Visio Application instance
                        Microsoft.Office.Interop.Visio.Application appVisio = new Microsoft.Office.Interop.Visio.Application();


                        // Using Open Document     
                        Microsoft.Office.Interop.Visio.Document visioDoc = null;
                        try
                        {
                            // Any Visio open error goes to the rethrowing catch below, and the
                            // finally block still quits Visio.
                            visioDoc = appVisio.Documents.Open(sourceDocPath);

                            // Save document if success
                            if (visioDoc != null)
                            {
                                // This is the only branch of ConvertDocument that shows its
                                // options form. The dialog is modal, so the conversion waits until
                                // the user closes it, and it then uses whatever parameters the
                                // form holds.
                                VisioOptionsForm visioOptionsForm = new VisioOptionsForm();
                                ExportVisioParameters ExportVisioParams = new ExportVisioParameters();
                                ExportVisioParams.OutputFileName = newFileName;
                                ExportVisioParams.ExportFormat = targetFormatFour;

                                visioOptionsForm.Doc2Convert = visioDoc;
                                visioOptionsForm.ExportParams = ExportVisioParams;

                                // Show the dialog
                                visioOptionsForm.ShowDialog();

                                // bCleanup true makes ConvertVISIODocument close the document
                                // before Visio is quit in the finally block.
                                ConvertVISIODocument(visioDoc, visioOptionsForm.ExportParams, true);
                            }

                        }
                        catch (System.Exception e)
                        {
                            // Failures propagate to the caller, as in the PowerPoint branch.
                            throw e;
                        }
                        finally
                        {
                            // Close the Visio application               
                            if (appVisio != null)
                            {
                                // Visio is quit on every outcome.
                                appVisio.Quit();
                                appVisio = null;
                            }
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();

                        }
                        break;
                    }
                // Publisher and unknown IDs convert nothing but still return the computed path, as
                // the summary above notes.
                case MS_Publisher_Fmt: // Always checked out.. cannot process;
                default:
                    break;
            }

            // Empty only after a Word or Excel failure. Otherwise it is the path built from the
            // target format.
            return (strOutputPath);
        }


        #region private methods

        /// <summary>
        /// Exports a Word document either by printing PostScript to the "Adobe PDF" printer and
        /// distilling it, when the registry option is on, the target is PDF and Distiller is
        /// registered, or through
        /// Word's ExportAsFixedFormat. bCleanup = true closes the document afterwards. The caller
        /// always remains responsible for quitting the application.
        /// </summary>
        private void ConvertWORDDocument(Microsoft.Office.Interop.Word.Document wordDocument, pelveVioExtInterfaces.IExportAsFixedFormatWordParams ExportParams, bool bCleanup)
        {
            // Filled into every optional ref argument of Word's PrintOut and Close.
            object oMissing = System.Type.Missing;

            try
            {
                #region Word parameter manipulation
                // Word supports only msoexportOptimizeForOnScreen or msoexportOptimizeForPrint as valid options for optimizeFor
                WdExportOptimizeFor adobeExportOptimizeFor = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForOnScreen;
                // The initial on-screen value is always overwritten: OnScreen maps to on-screen,
                // while Print and any unrecognised value map to print.
                switch (ExportParams.ExportOptimizeFor)
                {
                    case pelveVioExtInterfaces.OptimizeFor.msoExportOptimizeForPrint:
                        adobeExportOptimizeFor = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint;
                        break;
                    case pelveVioExtInterfaces.OptimizeFor.msoExportOptimizeForOnScreen:
                        adobeExportOptimizeFor = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForOnScreen;
                        break;
                    default:
                        adobeExportOptimizeFor = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint;
                        break;
                }
                #endregion Word parameter manipulation

                // Continue to save only if everything is ok at this point
                if (wordDocument != null)
                {
                    // When this is true the built-in ExportAsFixedFormat runs. It becomes true
                    // whenever the registry option is off, the target is not PDF, the Distiller
                    // ProgID is not registered, or the Distiller object cannot be created.
                    bool bUseAdobeDistiller = false;

                    // If the registry key for using Adobe was set, then try and get the Distiller type
                    if (UseAdobeNativeConversion && ExportParams.ExportFormat == WdExportFormat.wdExportFormatPDF)
                    {
                        // GetTypeFromProgID returns null when the ProgID is not registered, and
                        // that sends control to the built-in export.
                        Type Distiller = Type.GetTypeFromProgID("PdfDistiller.PdfDistiller");
                        if (Distiller != null)
                        {
                            // If the created object is not a PdfDistiller, the as-cast gives null
                            // and the built-in export is used instead.
                            ACRODISTXLib.IPdfDistiller cpdf = Activator.CreateInstance(Distiller) as ACRODISTXLib.PdfDistiller;
                            if (cpdf != null)
                            {
                                // Set the Word application printer value
                                Microsoft.Office.Interop.Word.Application wordApp = wordDocument.Application;

                                if (wordApp == null)
                                {
                                    // Falls back to the Word instance already running when the
                                    // document reports no application.
                                    wordApp = (Microsoft.Office.Interop.Word.Application)Marshal.GetActiveObject("Word.Application");
                                }

                                // The current printer is saved so it can be put back after
                                // printing. Setting ActivePrinter changes Word's printer for the
                                // whole application, not just for this document.
                                string strActivePrinter = wordApp.ActivePrinter;
                                wordApp.ActivePrinter = "Adobe PDF";

                                // Both helper paths derive from the requested output name. For
                                // C:\out\memo.pdf, strPSPath becomes C:\out\memo.PS and strPDFPath
                                // becomes C:\out\memo.LOG. ChangeExtension adds the dot because
                                // "PS" and "LOG" are given without one.
                                string strPSPath = ExportParams.OutputFileName.ToString();
                                object nPageNumbers = 1;
                                object oItem, oRange;

                                    strPSPath = System.IO.Path.ChangeExtension(strPSPath, "PS");
                                    // Despite its name, this holds the .LOG path, which is deleted
                                    // once the PDF exists.
                                    string strPDFPath = System.IO.Path.ChangeExtension(strPSPath, "LOG");
                                    
                                    // Word's PrintOut takes object references, so the item and
                                    // range from the parameters are cast to Word's enums and then
                                    // boxed for the ref arguments.
                                    oItem = (WdPrintOutItem)ExportParams.Item;

                                    object oSendDocToLast = true;
                                    object oJobStart = true;
                                    object oDisablePrintDlg = false;
                                    oRange = (WdPrintOutRange)ExportParams.Range; 

                                    // Print the document to the target file.
                                    object oPassedPSPath = strPSPath;
                                    // By position in Word's PrintOut signature: Background is
                                    // oDisablePrintDlg (false), Range is oRange, OutputFileName is
                                    // the .PS path, Item is oItem, Copies is nPageNumbers (1),
                                    // PrintToFile is oSendDocToLast (true) and Collate is
                                    // oJobStart (true). With Background false, printing finishes
                                    // before FileToPDF reads the file.
                                    wordDocument.PrintOut(ref oDisablePrintDlg, ref oMissing, ref oRange, ref oPassedPSPath,
                                                              ref oMissing, ref oMissing, ref oItem, ref nPageNumbers,
                                                              ref oMissing, ref oMissing, ref oSendDocToLast,
                                                              ref oJobStart, ref oMissing, ref oMissing, ref oMissing,
                                                              ref oMissing, ref oMissing, ref oMissing);
                                     // Convert the "PS" file into the final output file
                                    cpdf.FileToPDF(strPSPath, ExportParams.OutputFileName.ToString(), "");
                                    // The Distiller object is released explicitly right after use,
                                    // instead of waiting for garbage collection.
                                    Marshal.ReleaseComObject(cpdf);
                                     // Restore printer value
                                    wordApp.ActivePrinter = strActivePrinter;
                                    
                                    // Delete the PS and LOG files after the PDF was created
                                    System.IO.File.Delete(strPSPath);
                                    // File.Delete does not throw when the file is absent, so a
                                    // missing LOG file is not an error here.
                                    System.IO.File.Delete(strPDFPath);
                            }
                            else
                            {
                                bUseAdobeDistiller = true;
                            }
                        }
                        else
                        {
                            bUseAdobeDistiller = true;
                        }
                    }
                    else
                    {
                        bUseAdobeDistiller = true;
                    }

                    // Use the default conversion
                    if (bUseAdobeDistiller)
                    {
                        // Copied into a local because Word's ExportAsFixedFormat takes this last
                        // argument by reference.
                        object FixedFormatExtClassPtr = ExportParams.FixedFormatExtClassPtr;

                       // The third argument false is OpenAfterExport, so Word does not open the
                       // new file in a viewer. The remaining options come straight from the
                       // parameters, apart from the mapped optimize value.
                       wordDocument.ExportAsFixedFormat(ExportParams.OutputFileName.ToString(),
                                                 ExportParams.ExportFormat,
                                                 false,
                                                 adobeExportOptimizeFor,
                                                 ExportParams.Range,
                                                 ExportParams.From,
                                                 ExportParams.To,
                                                 ExportParams.Item,
                                                 ExportParams.IncludeDocProps,
                                                 ExportParams.KeepIRM,
                                                 ExportParams.CreateBookmarks,
                                                 ExportParams.DocStructureTags,
                                                 ExportParams.BitmapMissingFonts,
                                                 ExportParams.UseISO19005_1,
                                                 ref FixedFormatExtClassPtr);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Rethrowing still runs the finally block first, so with bCleanup true the
                // document is closed even when the export fails.
                throw e;
            }
            finally
            {
                // With bCleanup false the document is left open for the caller who owns it, as in
                // ConvertDocumentWithParams.
                if (bCleanup)
                {

                    // Close the document
                    if (wordDocument != null)
                    {
                        // it seems that we need to close the document first, otherwise we get a corrupt file
                        wordDocument.Close(ref oMissing, ref oMissing, ref oMissing);
                        // Clearing the parameter only affects this method's copy of the reference,
                        // and the caller's variable is unchanged.
                        wordDocument = null;
                    }
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }

            }
           }

        /// <summary>
        /// Same two-route structure as the Word method. The Distiller route passes the printer name
        /// inside the PrintOut call instead of changing the application's active printer. The
        /// built-in route chooses what to export from PublishWhat: the active worksheet, the
        /// selection, nothing for tables, or the whole workbook. bCleanup closes the workbook only,
        /// and the caller quits Excel.
        /// </summary>
        private void ConvertEXCELDocument(Microsoft.Office.Interop.Excel.Workbook excelDocument, pelveVioExtInterfaces.IExportAsFixedFormatExcelParams ExportParams, bool bCleanup)
        {
            object oMissing = System.Type.Missing;

            try
            {
            
                // Continue to save only if everything is ok at this point
                if (excelDocument != null)
                {
                    // When true, the built-in ExportAsFixedFormat runs. It becomes true whenever
                    // the registry option is off, the target is XPS, or Distiller is missing.
                    bool bUseAdobeDistiller = false;

                    // If the registry key for using Adobe was set, then try and get the Distiller type
                    if (UseAdobeNativeConversion && ExportParams.ExportFormat == XlFixedFormatType.xlTypePDF)
                    {
                        // A null type or a failed cast falls back to the built-in export, as in
                        // the Word method.
                        Type Distiller = Type.GetTypeFromProgID("PdfDistiller.PdfDistiller");
                        if (Distiller != null)
                        {
                            ACRODISTXLib.IPdfDistiller cpdf = Activator.CreateInstance(Distiller) as ACRODISTXLib.PdfDistiller;
                            if (cpdf != null)
                            {
                                // Set the Excel application printer value
                                if (excelDocument.Application == null)
                                {
                                    Marshal.GetActiveObject("Excel.Application");
                                }
                                // For an output name of C:\out\book.pdf, the PostScript goes to
                                // C:\out\book.PS and the log path is C:\out\book.LOG.
                                string strPSPath = ExportParams.OutputFileName.ToString();
                                strPSPath = System.IO.Path.ChangeExtension(strPSPath, "PS");
                                string strPDFPath = System.IO.Path.ChangeExtension(strPSPath, "LOG");
                                // A single copy, passed by position as the third PrintOut
                                // argument.
                                int nCopies = 1;

                                    // Print the document to the target file.
                                    object fromPage = ExportParams.From;
                                    object ToPage = ExportParams.To;
                                    object collate = true;
                                    object passedPSPath = strPSPath;
                                    object passToFile = false;
                                    object activePrinter = "Adobe PDF";

                                    // The printer name travels in the ActivePrinter argument, so
                                    // Excel's global printer setting is not changed and there is
                                    // nothing to restore afterwards.
                                    excelDocument.PrintOut(fromPage, ToPage, nCopies, passToFile, activePrinter, collate, oMissing,passedPSPath);
                                    // Convert the "PS" file into the final output file
                                    cpdf.FileToPDF(strPSPath, ExportParams.OutputFileName.ToString(), "");

                                    // Delete the PS and LOG files after the PDF was created
                                    System.IO.File.Delete(strPSPath);
                                    System.IO.File.Delete(strPDFPath);
                            }
                            else
                            {
                                bUseAdobeDistiller = true;
                            }
                        }
                        else
                        {
                            bUseAdobeDistiller = true;
                        }
                    }
                    else
                    {
                        bUseAdobeDistiller = true;
                    }

                    // Use the default conversion
                    if (bUseAdobeDistiller)
                    {
                        // Only the built-in route looks at PublishWhat. The Distiller route always
                        // prints the whole workbook within From and To.
                        pelveVioExtInterfaces.XlPublishWhat publishWhat = ExportParams.PublishWhat;

                        switch (publishWhat)
                        {
                            case pelveVioExtInterfaces.XlPublishWhat.xlPublishWorksheetOnly:
                                {
                                    // ActiveSheet may be a chart sheet. The as-cast then gives
                                    // null and the whole workbook is exported instead.
                                    Microsoft.Office.Interop.Excel.Worksheet sheet = excelDocument.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                                    if (sheet != null)
                                    {
                                        sheet.ExportAsFixedFormat(ExportParams.ExportFormat, ExportParams.OutputFileName.ToString(), ExportParams.Quality,
                                                                  ExportParams.IncludeDocProperties, ExportParams.IgnorePrintAreas, ExportParams.From, ExportParams.To, false,
                                                                  ExportParams.FixedFormatExtClassPtr);
                                    }
                                    else
                                    {
                                        excelDocument.ExportAsFixedFormat(ExportParams.ExportFormat, ExportParams.OutputFileName.ToString(), ExportParams.Quality,
                                                                          ExportParams.IncludeDocProperties, ExportParams.IgnorePrintAreas, ExportParams.From, ExportParams.To, false,
                                                                          ExportParams.FixedFormatExtClassPtr);
                                    }
                                    break;
                                }
                            case pelveVioExtInterfaces.XlPublishWhat.xlPublishSelection:
                                {
                                    // The selection can be a shape or a chart instead of cells.
                                    // Only a Range is exported on its own, and anything else falls
                                    // back to the whole workbook.
                                    object selection = excelDocument.Application.Selection;
                                    if (selection is Microsoft.Office.Interop.Excel.Range)
                                    {
                                        Microsoft.Office.Interop.Excel.Range selectedRange = selection as Microsoft.Office.Interop.Excel.Range;
                                        selectedRange.ExportAsFixedFormat(ExportParams.ExportFormat, ExportParams.OutputFileName.ToString(), ExportParams.Quality,
                                                                   ExportParams.IncludeDocProperties, ExportParams.IgnorePrintAreas, ExportParams.From, ExportParams.To, false,
                                                                   ExportParams.FixedFormatExtClassPtr);
                                    }
                                    else
                                    {
                                        excelDocument.ExportAsFixedFormat(ExportParams.ExportFormat, ExportParams.OutputFileName.ToString(), ExportParams.Quality,
                                                                      ExportParams.IncludeDocProperties, ExportParams.IgnorePrintAreas, ExportParams.From, ExportParams.To, false,
                                                                      ExportParams.FixedFormatExtClassPtr);
                                    }
                                    break;
                                }
                            // No export call runs for tables, so no file is written, while the
                            // callers still report the output path.
                            case pelveVioExtInterfaces.XlPublishWhat.xlPublishTable:
                                {
                                    // Tables are not exported
                                    break;
                                }
                            // The whole workbook is exported both for a named range and for any
                            // unrecognised value.
                            case pelveVioExtInterfaces.XlPublishWhat.xlPublishEntireWorkbook:
                            case pelveVioExtInterfaces.XlPublishWhat.xlPublishNamedRange:
                            default:
                                {
                                    excelDocument.ExportAsFixedFormat(ExportParams.ExportFormat, ExportParams.OutputFileName.ToString(), ExportParams.Quality,
                                                                      ExportParams.IncludeDocProperties, ExportParams.IgnorePrintAreas, ExportParams.From, ExportParams.To, false,
                                                                      ExportParams.FixedFormatExtClassPtr);
                                    break;
                                }


                        }

                     }
                 }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs after a success or a rethrown failure. The Close arguments are all Missing,
                // so Excel's own default for saving changes applies.
                if (bCleanup)
                {

                    // Close the document
                    if (excelDocument != null)
                    {
                        // it seems that we need to close the document first, otherwise we get a corrupt file
                        excelDocument.Close(oMissing, oMissing, oMissing);
                        excelDocument = null;
                    }
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }

            }
        }

        /// <summary>
        /// Follows the Word pattern for PowerPoint. On the Distiller route it switches the
        /// presentation's PrintOptions.ActivePrinter to the PDF printer, prints to a .PS file,
        /// converts it, and restores the printer. Otherwise it calls PowerPoint's
        /// ExportAsFixedFormat with every option taken from the parameters. With bCleanup true the
        /// presentation is closed, but PowerPoint itself is never quit here.
        /// </summary>
        private void ConvertPOWERPOINTDocument(Microsoft.Office.Interop.PowerPoint.Presentation ppDocument, pelveVioExtInterfaces.IExportAsFixedFormatPowerPointParams ExportParams, bool bCleanup)
        {
            object oMissing = System.Type.Missing;

            try
            {
                // Continue to save only if everything is ok at this point
                if (ppDocument != null)
                {
                    // When true, the built-in export runs. It becomes true when the option is off,
                    // the target is XPS, or Distiller is unavailable.
                    bool bUseAdobeDistiller = false;

                    // If the registry key for using Adobe was set, then try and get the Distiller type
                    if (UseAdobeNativeConversion && ExportParams.ExportFormat == PpFixedFormatType.ppFixedFormatTypePDF)
                    {
                        Type Distiller = Type.GetTypeFromProgID("PdfDistiller.PdfDistiller");
                        if (Distiller != null)
                        {
                            ACRODISTXLib.IPdfDistiller cpdf = Activator.CreateInstance(Distiller) as ACRODISTXLib.PdfDistiller;
                            if (cpdf != null)
                            {
                                // Set the PowerPoint application printer value
                                if (ppDocument.Application == null)
                                {
                                    Marshal.GetActiveObject("PowerPoint.Application");
                                }

                                // The printer is saved from and set on the presentation's
                                // PrintOptions, so it is restored on the same object after
                                // conversion.
                                string strActivePrinter = ppDocument.PrintOptions.ActivePrinter;
                                ppDocument.PrintOptions.ActivePrinter = "Adobe PDF";

                                string strPSPath = ExportParams.OutputFileName.ToString();
                                // For an output name of C:\out\deck.pdf, the temporary files are
                                // C:\out\deck.PS and C:\out\deck.LOG.
                                strPSPath = System.IO.Path.ChangeExtension(strPSPath, "PS");
                                string strPDFPath = System.IO.Path.ChangeExtension(strPSPath, "LOG");

                                    int nCopies = 1;

                                    Microsoft.Office.Core.MsoTriState collate = Microsoft.Office.Core.MsoTriState.msoTrue;

                                    int firstSlide = -1, lastSlide = -1;

                                    // The arguments go to From, To, PrintToFile, Copies and
                                    // Collate in that order. Both slide bounds are -1, and the .PS
                                    // path is passed as the print-to-file target.
                                    ppDocument.PrintOut(firstSlide, lastSlide, strPSPath, nCopies, collate);

                                    // Convert the "PS" file into the final output file
                                    cpdf.FileToPDF(strPSPath, ExportParams.OutputFileName.ToString(), "");

                                    // Restore printer value
                                    ppDocument.PrintOptions.ActivePrinter = strActivePrinter;

                                    // Delete the PS and LOG files after the PDF was created
                                    System.IO.File.Delete(strPSPath);
                                    System.IO.File.Delete(strPDFPath);
                            }
                            else
                            {
                                bUseAdobeDistiller = true;
                            }
                        }
                        else
                        {
                            bUseAdobeDistiller = true;
                        }
                    }
                    else
                    {
                        bUseAdobeDistiller = true;
                    }

                    // Use the default conversion
                    if (bUseAdobeDistiller)
                    {
                        // The output name is cast straight to string here, while the other methods
                        // call ToString. A non-string OutputFileName therefore throws
                        // InvalidCastException on this line.
                        ppDocument.ExportAsFixedFormat((string)ExportParams.OutputFileName,                                                       
                                                       ExportParams.ExportFormat,
                                                       ExportParams.Intent,
                                                       ExportParams.FrameSlides,
                                                       ExportParams.HandoutOrder,
                                                       ExportParams.OutputType,
                                                       ExportParams.PrintHiddenSlides,
                                                       ExportParams.Range,
                                                       ExportParams.RangeType,
                                                       ExportParams.SlideShowName,
                                                       ExportParams.IncludeDocProperties,
                                                       ExportParams.KeepIRM,
                                                       ExportParams.DocStructureTags,
                                                       ExportParams.BitmapMissingFonts,
                                                       ExportParams.UseISO19005_1,
                                                       oMissing);
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (bCleanup)
                {
                    // With bCleanup true the presentation is closed in the finally block, after
                    // any PrintOut and export have finished.
                    if (ppDocument != null)
                    {
                        // CRASHES if the document is closed before calling SaveAs or PrintOut with Adobe PDF
                        // Close the document
                        ppDocument.Close();
                        ppDocument = null;
                    }
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }

            }
        }

        /// <summary>
        /// Exports a Visio document through Visio's ExportAsFixedFormat only. It has no Distiller
        /// route and never reads UseAdobeNativeConversion, so Visio output never goes through
        /// PostScript. With bCleanup true the document is closed, and the caller still owns the
        /// application.
        /// </summary>
        private void ConvertVISIODocument(Microsoft.Office.Interop.Visio.Document visioDocument, pelveVioExtInterfaces.IExportAsFixedFormatVisioParams ExportParams, bool bCleanup)
        {
            object oMissing = System.Type.Missing;

            try
            {
                if (visioDocument != null)
                {
                                // Arguments in Visio's order: format, output file, intent, print
                                // range, start and end pages, color as black, include background,
                                // document properties, structure tags, ISO 19005-1, and Missing
                                // for the external exporter.
                                visioDocument.ExportAsFixedFormat(ExportParams.ExportFormat, ExportParams.OutputFileName.ToString(), ExportParams.Intent, ExportParams.Range,
                                                                  ExportParams.Start, ExportParams.End, ExportParams.ColorAsBlack, ExportParams.IncludeBackground,
                                                                  ExportParams.IncludeDocProperties, ExportParams.DocStructureTags, ExportParams.UseISO19005_1, oMissing);

                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // As in the other methods, closing is skipped when the caller keeps ownership, as
                // ConvertDocumentWithParams does.
                if (bCleanup)
                {
                    if (visioDocument != null)
                    {
                        // CRASHES if the document is closed before calling SaveAs or PrintOut with Adobe PDF
                        // Close the document
                        visioDocument.Close();
                        visioDocument = null;
                    }
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }

            }
        }

        #endregion private methods

        #region consts
        /// <summary>
        /// Public nested enum giving the two output kinds the numbers 1 and 2. ConvertDocument
        /// takes its target as the strings "PDF" and "XPS" instead of this enum.
        /// </summary>
        public enum ExportAsFixedFormatOutputType
        {
            PDF = 1,
            XPS = 2
        }
        #endregion consts

        #region private properties

        /// <summary>
        /// Read again from the registry on every access, so each Word, Excel or PowerPoint
        /// conversion sees the current setting. The machine-wide key is checked first, and the
        /// current-user key only when the machine value did not turn the option on. A user value
        /// can therefore turn the option on but never off. For example, machine "N" with user "y"
        /// gives true, and machine "Y" with user "N" also gives true.
        /// </summary>
        private bool UseAdobeNativeConversion
        {
            get
            {

                // Stays false when the keys or values are missing, which selects the built-in
                // export.
                bool bUseAdobeNativeConversion = false;

                // Check the HKLM setting
                using (Microsoft.Win32.RegistryKey RegProductLM = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\Client\\Integration\\Options", false))
                {
                    // OpenSubKey opens the key read-only because of the false argument, and
                    // returns null when the key does not exist.
                    if (RegProductLM != null)
                    {
                        // Get the option value
                        object RegValPath = RegProductLM.GetValue("Use Adobe Native Conversion");
                        // GetValue returns null for a missing value name, and the machine check
                        // then leaves the result false.
                        if (RegValPath != null)
                        {
                            // Only the text "Y" counts, in any case. A DWORD of 1 turns into the
                            // text "1" and a string "Yes" stays "Yes", so both leave the option
                            // off.
                            if (RegValPath.ToString().Equals("Y", StringComparison.OrdinalIgnoreCase))
                            {
                                bUseAdobeNativeConversion = true;
                            }
                        }
                    }
                }

                // If it wasn't set in the machine settings, then check the current user
                if (!bUseAdobeNativeConversion)
                {
                    // Check the HKCU setting
                    using (Microsoft.Win32.RegistryKey RegProduct = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Options", false))
                    {
                        // The user key path differs from the machine key path, so the two settings
                        // live under different subkeys.
                        if (RegProduct != null)
                        {
                            // Get the option value
                            object RegValPath = RegProduct.GetValue("Use Adobe Native Conversion");
                            if (RegValPath != null)
                            {
                                if (RegValPath.ToString().Equals("Y", StringComparison.OrdinalIgnoreCase))
                                {
                                    bUseAdobeNativeConversion = true;
                                }
                            }
                        }
                    }
                }


                // True only when one of the two keys holds the value "Y".
                return (bUseAdobeNativeConversion);

            }
        }


        #endregion private properties
        #endregion conversion
    }
}

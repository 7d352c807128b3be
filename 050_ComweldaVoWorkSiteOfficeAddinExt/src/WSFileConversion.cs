using System;
using System.IO;
using System.Reflection;
using Word = Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core ;
using DriveInfo = System.IO.DriveInfo ;
using Path = System.IO.Path ;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Converts the active Word, Excel or PowerPoint file to the XML format. It records the new
    /// document type in the cache for check-in, puts the converted bytes in the local copy under
    /// its old name and reopens it.
    /// </summary>
    class WSFileConversion : IWSBaseInterface 
    {
        private EnumApplicationMode _applicationMode;
        private Object _applicationObject;
        private IWSCache _wsCache;

        #region IWSBaseInterface Members
        public EnumApplicationMode ApplicationMode
        {
            set { _applicationMode = value; }
        }
        public string ApplicationName 
        { 
            set { throw new NotImplementedException(); }
        }
        public object ApplicationObject
        {
            set { _applicationObject = value; }
        }
        public object WSCache
        {
            get
            {
                return _wsCache;
            }
            set { _wsCache = value as IWSCache ; }
        }
        public string Name { get { throw new NotImplementedException(); } }
        public int ParentWindowHandle { set { throw new NotImplementedException(); } }
        public string Caption { get { throw new NotImplementedException(); } }
        public string Description { get { throw new NotImplementedException(); } }
        public bool Enabled { get { throw new NotImplementedException(); } }
        public string HelpFile { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string HelpID { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string Image { get { throw new NotImplementedException(); } }
        public string Label { get { throw new NotImplementedException(); } }
        public string Mask { get { throw new NotImplementedException(); } }
        public string Screentip { get { throw new NotImplementedException(); } }
        public bool StatusChanged { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string Supertip { get { throw new NotImplementedException(); } }
        public bool Visible { get { throw new NotImplementedException(); } }
        public WSOptions WSOptions { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public bool Execute(ref bool Cancel)
        {
            LogHelper.TraceEnter();
            // Cancel starts true, so an application object that is null or of another type counts
            // as cancelled and Execute returns false.
            Cancel = true;
            if (_applicationObject != null && (_applicationObject is Word.Application))
            {
                Word.Application wordApplication = _applicationObject as Word.Application;
                // Only a successful conversion clears Cancel. A failure or a missing document type
                // leaves it true.
                Cancel = !ConvertWord(wordApplication);
            }
            else if (_applicationObject != null && (_applicationObject is Excel.Application))
            {
                Excel.Application excelApplication = _applicationObject as Excel.Application;
                Cancel = !ConvertExcel(excelApplication);
            }
            else if (_applicationObject != null && (_applicationObject is PowerPoint.Application))
            {
                PowerPoint._Application pptApplication = _applicationObject as PowerPoint.Application;
                Cancel = !ConvertPowerPoint(pptApplication);
            }
            LogHelper.TraceExit();
            return !Cancel;
        }
        #endregion
        private bool ConvertWord(Word.Application wordApplication)
        {
            bool retValue = false;
            try 
            {
                Object missing = Type.Missing;
                Object readOnly = false;
                Word._Document document = wordApplication.ActiveDocument;
                string originalFileName = document.FullName;

                // Do not convert if file is on network drive
                bool onNetworkDrive = false;
                try {
                    // Any failure to read the path root is swallowed, so the file is then treated
                    // as local and converted.
                    DriveInfo info = new DriveInfo(Path.GetPathRoot(document.FullName));
                    if (info.DriveType == DriveType.Network)
                    {
                        onNetworkDrive = true;
                    }
                }
                catch {};
                if (onNetworkDrive)
                {
                    // Network files are left untouched, with no save, no temporary copy and no
                    // cache entry.
                    return false;
                }
              
                // Save the document with current extension and format, if not already saved
                document.Save();

                // The copy is taken after Save, so it holds the saved legacy bytes. It is restored
                // if the database has no type for the new extension.
                string tempFilePath = Path.GetTempFileName();
                File.Copy(originalFileName, tempFilePath, true);

                // The value is not used later. The converted name is read back from FullName after
                // Save.
                string newDocFileName = ChangeFileExtension(document.FullName, "DOCX");                

                // Convert does not convert template to document; just changes the format of the binary template file to the new format.
                document.Convert();

                // Save the newly converted document now onto DMS
                document.Save();
                // Get the new file name
                string convertedFilePath = document.FullName;

                // Delete the old original document
                try
                {
                    // The original is deleted before the close. The reopen at the end only works
                    // because one of the two copy branches writes this path again.
                    if (File.Exists(originalFileName))
                        File.Delete(originalFileName);
                }
                catch { } // Unable to delete for some reason, just eat this exception

                // Close the document
                document.Close(ref missing, ref missing, ref missing);

                // The lookup uses the original local name, which still identifies the database
                // document after the file itself is gone.
                NRTDocument nrtDocument = MiscUtil.GetDocumentFromFilename(originalFileName);
                // Get the new document type based on the new path
                string newWorkSiteDocType = WorkSiteDocumentTypeFromPath(nrtDocument.Database, convertedFilePath);
                if(newWorkSiteDocType != null)
                {
                    //Add the change in the extension and format to the cache, this will be consumed when checkin occurs to change the extension and format
                    _wsCache.AddProtectedObject(nrtDocument.ID, "NewWorkSiteDocumentTypeAfterConvertion", newWorkSiteDocType, EnumCachingOption.CacheForLifeOfDocument);
                    // Copy the new converted file already saved on to the DMS onto the local cache (image) of the file
                    File.Copy(convertedFilePath, originalFileName, true);
                    retValue = true;
                }
                else
                {
                    // No doctype with the new extension was found; do not convert so copy back the original
                    File.Copy(tempFilePath, originalFileName, true);
                    retValue = false;
                }
                // Delete the temporary files creates during save as document just for the purpose of conversion
                File.Delete(convertedFilePath);
                File.Delete(tempFilePath);

                // Open up original file again
                object nOriginalPath = originalFileName;
                // readOnly is false, so the reopened file can be edited and checked in.
                wordApplication.Documents.Open(ref nOriginalPath, ref missing, ref missing,
                            ref readOnly, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing);
            }
            catch(Exception ex)
            {
                // Any exception leaves retValue false, and the application may be left with the
                // document closed or not reopened.
                LogHelper.PublishException(ExceptionType.Exception, ex, "Converting Word failed");
            }
            return retValue;
        }

        private bool ConvertExcel(Excel.Application excelApplication)
        {
            bool retValue = false;  
            Object missing = Type.Missing;
            // False keeps the converted and reopened workbooks out of the recently used list.
            Object AddToMru = false ;
            try
            {
                Excel.Workbook workbook = excelApplication.ActiveWorkbook;
                string originalFileName = workbook.FullName;

                // Save the document with current extension and format, if not already saved
                workbook.Save();

                string tempFilePath = Path.GetTempFileName();
                File.Copy(originalFileName, tempFilePath, true);
                // Save the document with new extension and format
                string newFileName = ChangeFileExtension(workbook.FullName, "XLSX");
                // ChangeFileExtension returns an upper-case extension, so the cases below match.
                // For example, "Book.xls" becomes "Book.XLSX", which maps to xlOpenXMLWorkbook.
                Excel.XlFileFormat xlsFileFormat = GetExcelFileFormatFromFileExtension(Path.GetExtension(newFileName.ToString()));
                workbook.SaveAs(newFileName, xlsFileFormat, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlNoChange, missing, AddToMru, missing, missing, missing);

                // FullName is read after SaveAs, so it names the new .XLSX file, not the original.
                string convertedFilePath = workbook.FullName;

                // Delete the original file
                if (File.Exists(originalFileName))
                    File.Delete(originalFileName);

                // Close the created workbook
                workbook.Close(missing, missing, missing);

                NRTDocument nrtDocument = MiscUtil.GetDocumentFromFilename(originalFileName);

                // Get the new document type based on the new path
                string newWorkSiteDocType = WorkSiteDocumentTypeFromPath(nrtDocument.Database, convertedFilePath);
                if (newWorkSiteDocType != null)
                {
                    _wsCache.AddProtectedObject(nrtDocument.ID, "NewWorkSiteDocumentTypeAfterConvertion", newWorkSiteDocType, EnumCachingOption.CacheForLifeOfDocument);
                    // Copy the new converted file already saved on to the DMS onto the local cache (image) of the file
                    File.Copy(convertedFilePath, originalFileName, true);
                    retValue = true;
                }
                else {
                    // No doctype with the new extension was found; do not convert so copy back the original
                    File.Copy(tempFilePath, originalFileName, true);
                    retValue = false;
                }
                // Delete the temporary files creates during save as document just for the purpose of conversion
                File.Delete(convertedFilePath);
                File.Delete(tempFilePath);
                
                // Open up original file again
                int nReadOnlyRecommended = 0;
                // AddToMru is false here as well. The remaining arguments take their defaults.
                excelApplication.Workbooks.Open(originalFileName, nReadOnlyRecommended, missing,
                         missing, missing, missing, missing, missing, missing,
                         missing, missing, missing, AddToMru, missing, missing);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Exception, ex, "Converting Excel failed");
            }
            return retValue;
        }

        private bool ConvertPowerPoint(PowerPoint._Application pptApplication)
        {
            bool retValue = false;  

            try
            {
                PowerPoint._Presentation presentation = pptApplication.ActivePresentation;
                string originalFileName = presentation.FullName;

                // Save the document with current extension and format, if not already saved
                presentation.Save();

                string tempFilePath = Path.GetTempFileName();
                File.Copy(originalFileName, tempFilePath, true);

                // Save the document with new extension and format
                string newFileName = ChangeFileExtension(presentation.FullName, "PPTX");

                // Call the COM based conversion method only if we find it in the loaded dll.
                Type type = typeof(PowerPoint._Presentation);
                // The interop type is checked by reflection, so the same build runs against
                // PowerPoint versions with or without Convert2.
                if (type.GetMethod("Convert2", BindingFlags.Public | BindingFlags.Instance) != null)
                { 
                    type.InvokeMember("Convert2", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, System.Type.DefaultBinder, presentation, new object[] { newFileName });
                }
                else
                {
                    // This is the fallback when Convert2 is absent. It writes the new file under
                    // newFileName in the default format.
                    presentation.SaveAs(newFileName, PowerPoint.PpSaveAsFileType.ppSaveAsDefault, Office.MsoTriState.msoTriStateMixed);

                }
                // The extra Save makes sure the converted file is on disk before FullName is read.
                presentation.Save();

                string convertedFilePath = presentation.FullName;

                // Delete the original saved file
                if (File.Exists(originalFileName))
                    File.Delete(originalFileName);

                // Close the converted document
                presentation.Close();
                NRTDocument nrtDocument = MiscUtil.GetDocumentFromFilename(originalFileName);

                // Get the new document type based on the new path
                string newWorkSiteDocType = WorkSiteDocumentTypeFromPath(nrtDocument.Database, convertedFilePath);
                if (newWorkSiteDocType != null)
                {
                    _wsCache.AddProtectedObject(nrtDocument.ID, "NewWorkSiteDocumentTypeAfterConvertion", newWorkSiteDocType, EnumCachingOption.CacheForLifeOfDocument);
                    // Copy the new converted file already saved on to the DMS onto the local cache (image) of the file
                    File.Copy(convertedFilePath, originalFileName, true);
                    retValue = true;
                }
                else {
                    // No doctype with the new extension was found; do not convert so copy back the original
                    File.Copy(tempFilePath, originalFileName, true);
                    retValue = false;
                }
                // Delete the temporary files creates during save as document just for the purpose of conversion
                File.Delete(convertedFilePath);
                File.Delete(tempFilePath);

                // Open up original file again
                pptApplication.Presentations.Open(originalFileName, Office.MsoTriState.msoFalse, Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Exception, ex, "Converting PowerPoint failed");
            }
            return retValue;
        }

        /// <summary>
        /// Returns the database document type registered for the file's extension, or null when
        /// none is registered.
        /// </summary>
        private string WorkSiteDocumentTypeFromPath(INRTDatabase nrtDatabase, string path)
        {
            Com.Jaldenex.Worksite.iManExt2.TypeExtMapManClass typeExtMapMan = new Com.Jaldenex.Worksite.iManExt2.TypeExtMapManClass();
            string extension = Path.GetExtension(path);
            // strip off any leading '.' from the extension
            if (extension.Length > 0 && extension[0] == '.')
                extension = extension.Substring(1);
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase imanDatabase = nrtDatabase as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
            string docType = typeExtMapMan.GetType(imanDatabase, extension);
            // Change empty string doc type to null (null is not a valid string marshalled type)
            if (docType != null && docType.Length == 0)
            {
                // An empty result is treated the same as null, so the callers' null check sends it
                // to the restore-original branch.
                docType = null;
            }
            return docType;
        }

        /// <summary>
        /// Maps a legacy extension to its XML counterpart in upper case. Unknown or missing
        /// extensions get defaultExtension. For example, "memo.doc" becomes "memo.DOCX", and "memo"
        /// becomes "memo.DOCX" when the default is "DOCX".
        /// </summary>
        private string ChangeFileExtension(string path, string defaultExtension)
        {
            string extension = Path.GetExtension(path);
            // Strip off the leading '.' from the extension
            if (extension.Length > 0 && extension[0] == '.')
                extension = extension.Substring(1).ToUpper();
            // This initial value is always replaced, either by a case or by the default.
            string newExtension = "PPTX";
            switch (extension)
            {
                case "DOC":
                    newExtension = "DOCX";
                    break;
                case "DOT":
                    newExtension = "DOTX";
                    break;
                case "PPT":
                    newExtension = "PPTX";
                    break;
                case "PPX":
                    newExtension = "PPSX";
                    break;
                case "POT":
                    newExtension = "POTX";
                    break;
                case "PPA":
                    newExtension = "PPAM";
                    break;
                case "XLS":
                    newExtension = "XLSX";
                    break;
                case "XLT":
                    newExtension = "XLTX";
                    break;
                case "XLA":
                    newExtension = "XLAM";
                    break;
                default:
                    newExtension = defaultExtension;
                    break;
            }
            return Path.ChangeExtension(path, newExtension);
        }

        private Excel.XlFileFormat GetExcelFileFormatFromFileExtension(string extension)
        {
           
            // Unmatched extensions fall back to the workbook format. The match is case-sensitive,
            // and it relies on the upper-case names from ChangeFileExtension.
            Excel.XlFileFormat fileFormat = Excel.XlFileFormat.xlOpenXMLWorkbook;
            switch (extension)
            {
                case ".XLSX":
                    fileFormat = Excel.XlFileFormat.xlOpenXMLWorkbook;
                    break;
                case ".XLTX":
                    fileFormat = Excel.XlFileFormat.xlOpenXMLTemplate;
                    break;
                case ".XLAM":
                    fileFormat = Excel.XlFileFormat.xlOpenXMLAddIn;
                    break;
                default:
                    break;
            }
            return fileFormat;
        }
        private Microsoft.Office.Interop.Word.WdSaveFormat GetWordFileFormatFromFileExtension(string extension)
        {
            // Unmatched extensions fall back to the default document format. Like the Excel
            // mapping, it expects an upper-case extension with its dot.
            Microsoft.Office.Interop.Word.WdSaveFormat fileFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocumentDefault;
            switch (extension)
            {
                case ".DOCX":
                    fileFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocumentDefault;
                    break;
                case ".DOTX":
                    fileFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLTemplate;
                    break;
                default:
                    break;
            }
            return fileFormat;
        }
    }
}

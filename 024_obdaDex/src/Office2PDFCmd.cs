/*
 * Exposes a COM-visible command that copies each selected document to the temp folder and converts
 * the copy to PDF. The conversion goes through an export component that is loaded at runtime. The
 * constructor fills in the display text and starts the command disabled, and Update enables it.
 * Initialize must run before Execute, because it stores the context and loads the export object
 * from an assembly in the install folder. Execute reads the selected documents from the context
 * and writes the paths of successful conversions back into it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using Jaldenex.Worksite.Common;
using iManExtInterfaces;
using RenreDex;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.IO;

namespace obdaDex
{
    [Guid("FBAE5692-9909-34CA-A35E-A8827FB95E4B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("obdaDex.Office2PDFCmd")]
    public class Office2PDFCmd : ICommand
    {
        #region Constants
        private const string KEY_INSTALLROOT = @"SOFTWARE\Jaldenex\WorkSite\8.0\Common\InstallRoot";
        private const string KEY_INSTALL_ROOTPATH = "path";
        /// <summary>
        /// This assembly file name is appended to the install folder in Initialize.
        /// </summary>
        private const string IMPLEMENTATION_ASSEMBLY_NAME = "dortaLia.dll";
        /// <summary>
        /// Execute reads the documents to convert from the context under this key.
        /// </summary>
        public const string g_bstrSelectedNRTDocuments = "SelectedNRTDocuments";
        /// <summary>
        /// Execute publishes the converted PDF paths under this key, and adds it only when at least
        /// one conversion returned a path.
        /// </summary>
        public const string g_bstrConvertedDocNames = "ReturnedPDFFiles";
        #endregion

        // Virtual key codes
        const int tempVirtKey = 0x10000;
        const int tempNoInvert = 0x20000;
        const int tempShift = 0x40000;
        const int tempControl = 0x80000;
        const int tempAlt = 0x100000;

        int mAccelerator;
        object mBitmap;
        ContextItems mContext;
        string mHelpFile;
        int mHelpID;
        string mHelpText;
        string mMenuText;
        string mName;
        int mOptions;
        int mStatus;
        Commands mSubCommands;
        string mTitle;
        CommandType mType;
        System.Reflection.Assembly implementationAssembly;
        /// <summary>
        /// Initialize sets this, and Execute calls ConvertDocument on it for each copied file.
        /// </summary>
        IExportAsFixedFormat exportClass;

        /// <summary>
        /// This format name is passed to ConvertDocument for every document.
        /// </summary>
        private string targetFormat = "PDF";
        public Office2PDFCmd()
        {
            try
            {
                Name = "IManExtManaged.Office2PDFCmd";
                Title = obdaDexLocalizableResources.IDS_Office2PDF_Title;
                Type = CommandType.ciCommandTypeSingleDocument;
                // The command starts disabled, and Update switches it to enabled.
                Status = (int)CommandStatus.ciCommandStatusDisabled;
                MenuText = obdaDexLocalizableResources.IDS_Office2PDF_Menu;
                HelpText = obdaDexLocalizableResources.IDS_Office2PDF_HelpText;
                
            }
            catch (Exception exc)
            {
                string strMsg = exc.Message;
            }

            
        }

        /// <summary>
        /// Returns the install root with a trailing backslash so a file name can be appended
        /// directly, e.g. "C:\Apps" becomes "C:\Apps\". An empty root stays empty: LastIndexOf
        /// returns -1, which equals Length - 1 for an empty string, so nothing is appended.
        /// </summary>
        private string getInstallPath()
        {
            IRegReadSpecialized regReader = new ReadRegCustomClass();
            string ret = regReader.InstallRootPath ;

            //check if ret has '\' at the end
            if (ret.LastIndexOf('\\') != (ret.Length - 1))
                ret += "\\";
            return ret;
        }

        public void Initialize(ContextItems Context)
        {
            mContext = Context;

            string assemblyPath = getInstallPath();
            // When there is no install root, the bare assembly name is passed to
            // Assembly.LoadFile.
            if (!string.IsNullOrEmpty(assemblyPath))
                assemblyPath += IMPLEMENTATION_ASSEMBLY_NAME ;
            else
                assemblyPath = IMPLEMENTATION_ASSEMBLY_NAME;

            try
            {
                implementationAssembly = Assembly.LoadFile(assemblyPath);
                // The type is created by name through reflection and cast to IExportAsFixedFormat,
                // so this project needs no compile-time reference to the implementation.
                exportClass = (IExportAsFixedFormat)implementationAssembly.CreateInstance("dortaLia.ExportAsFixedFormat");
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        public void Update()
        {
            try
            {
                mStatus = (int)CommandStatus.ciCommandStatusEnabled;
            }
            catch (Exception exc)
            {
                string strMsg = exc.Message;
            }
        }

        public void Execute()
        {
            try
            {
                // The as cast yields null when the item is not an object array. In that case
                // nothing is converted and nothing is added to the context.
                object[] SelectedDocs = mContext.Item(g_bstrSelectedNRTDocuments) as object[];
                List<object> docListFullPath = new List<object>();
                object[] convertedDocs = null;

                if (SelectedDocs != null)
                {
                    IManDocument currentDocument = null;
                    string resultPDF = string.Empty;
                    foreach (object curDoc in SelectedDocs)
                    {
                        // Items that are not IManDocument are skipped without notice.
                        currentDocument = curDoc as IManDocument;

                        if (currentDocument != null)
                        {
                            string docFullPath;
                            docFullPath = BuildDocumentFullPath((currentDocument as NRTDocument));
                            // The native-format copy is written to the temp path first, because
                            // the converter is handed a file path.
                            currentDocument.GetCopy(docFullPath, imGetCopyOptions.imNativeFormat);
                            resultPDF = exportClass.ConvertDocument(docFullPath, targetFormat);
                            if (!string.IsNullOrEmpty(resultPDF)) //if pdf conversation succeded add it to the latest pdf path
                            {
                                docListFullPath.Add(resultPDF);
                            }
                        }
                    }

                    //add the returned items to the context
                    if (docListFullPath.Count > 0)
                    {
                        // The results are copied into an object array, the same shape in which
                        // SelectedNRTDocuments is read.
                        convertedDocs = new object[docListFullPath.Count];
                        docListFullPath.CopyTo(convertedDocs);
                        mContext.Add(g_bstrConvertedDocNames, convertedDocs);
                    }

                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        private string GetTempPath()
        {
            //platform independent
            return System.IO.Path.GetTempPath();
        }

        /// <summary>
        /// Builds the temp file name from the database, document number, version and extension,
        /// joined by underscores and a dot. For example, temp folder C:\Temp\, database "sales",
        /// number 101, version 2 and extension "doc" give C:\Temp\sales_101_2.doc. Path.GetTempPath
        /// already ends with a separator, so none is added before the database name.
        /// </summary>
        private string BuildDocumentFullPath(NRTDocument nrtDoc)
        {
            string resFilePath = string.Empty;
            IManDocument curDoc = (nrtDoc as IManDocument);
            //*_<DocId>_<Ver>.<Ext> (sales_101_0.doc) - file name for physcial copy

            StringBuilder strBL = new StringBuilder();
            strBL.Append(GetTempPath());
            strBL.Append(curDoc.Database.Name); 
            strBL.Append("_");
            strBL.Append(curDoc.Number.ToString()); 
            strBL.Append("_");
            strBL.Append(curDoc.Version.ToString());
            strBL.Append(".");
            strBL.Append(curDoc.Extension.ToString());

            return strBL.ToString();
        }

        #region Properties
        public string HelpText
        {
            get
            {
                return mHelpText;
            }
            set
            {
                mHelpText = value;
            }
        }
        public string Title
        {
            get
            {
                return mTitle;
            }
            set
            {
                mTitle = value;
            }
        }
        public string MenuText
        {
            get
            {
                return mMenuText;
            }
            set
            {
                mMenuText = value;
            }
        }
        public object Bitmap
        {
            get
            {
                return mBitmap;
            }
            set
            {
                mBitmap = value;
            }
        }
        public int HelpID
        {
            get
            {
                return mHelpID;
            }
            set
            {
                mHelpID = value;
            }
        }
        /// <summary>
        /// This is read-only and gets its value only through Initialize.
        /// </summary>
        public ContextItems Context
        {
            get
            {
                return mContext;
            }
        }
        public Commands SubCommands
        {
            get
            {
                return mSubCommands;
            }
            set
            {
                mSubCommands = value;
            }
        }
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public string HelpFile
        {
            get
            {
                return mHelpFile;
            }
            set
            {
                mHelpFile = value;
            }
        }
        public CommandType Type
        {
            get
            {
                return mType;
            }
            set
            {
                mType = value;
            }
        }
        public int Accelerator
        {
            get
            {
                return mAccelerator;
            }
            set
            {
                mAccelerator = value;
            }
        }
        public int Options
        {
            get
            {
                return mOptions;
            }
            set
            {
                // Every assignment stores ciCommandOptionsNone, and the given value is discarded.
                mOptions = (int)CommandOptions.ciCommandOptionsNone;
            }
        }
        public int Status
        {
            get
            {
                return mStatus;
            }
            set
            {
                mStatus = value;
            }
        }

        #endregion
    }
}

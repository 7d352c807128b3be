/*
 * A COM-visible command that converts the selected documents to PDF. The constructor sets the
 * command's name, title, type, status and localized texts. Initialize stores the context, loads an
 * implementation assembly from the install root and creates its export class. Execute copies each
 * selected document to a temp file, converts it, and adds the resulting file names to the context
 * under a fixed key. Initialize must run before Execute, because Execute uses both the context and
 * the export class that Initialize sets. Most of the remaining properties simply store and return
 * their values for the host.
 */
namespace obdaDex
{
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;

using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

  /// <summary>
  /// ClassInterfaceType.None exposes only the implemented interfaces, here ICommand, to COM
  /// clients. The ProgId and Guid identify the class when it is registered.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  [ProgId("iManExtPublish.SaveConvertedDocCmd")]
  [Guid("3F8C4B05-1D66-4c30-91DD-4BF4A90C513E")]
  public class SaveConvertedDocCmd : ICommand
  {
    const string KEY_INSTALLROOT                =   
                                                    @"SOFTWARE\Jaldenex\WorkSite\8.0\Common\InstallRoot";
    const string KEY_INSTALL_ROOTPATH           =   @"path";
    const string IMPLEMENTATION_ASSEMBLY_NAME   =   @"dortaLia.dll";
   
    /// <summary>
    /// Context keys: the first names the input array of selected documents, and the second names
    /// the output array that Execute adds.
    /// </summary>
    public const string g_bstrSelectedNRTDocuments = "SelectedNRTDocuments";
    public const string g_bstrConvertedDocNames   = "ReturnedPDFFiles";
    private const int tempVirtKey = 65536;
    private const int tempNoInvert = 131072;
    private const int tempShift = 262144;
    private const int tempControl = 524288;
    private const int tempAlt = 1048576;
    private int mAccelerator;
    private object mBitmap;
    private ContextItems mContext;
    private string mHelpFile;
    private int mHelpID;
    private string mHelpText;
    private string mMenuText;
    private string mName;
    private int mOptions;
    private int mStatus;
    private Commands mSubCommands;
    private string mTitle;
    private CommandType mType;
    /// <summary>
    /// Both stay null until Initialize succeeds. Execute calls exportClass for every document
    /// without checking it first.
    /// </summary>
    private Assembly               implementationAssembly       = null;
    private iManExtInterfaces.IExportAsFixedFormat exportClass  = null;
    /// <summary>
    /// Passed as the target format to each ConvertDocument call.
    /// </summary>
    private string  targetFormat                                = "PDF";

    //--------------------------------------------------------------        
    public SaveConvertedDocCmd()
    {
        // Any exception while setting up the command, such as a failed resource lookup, is caught
        // and dropped. The command then keeps only the properties assigned before the failure.
        try
        {
            this.Name       = "IManExtManaged.Office2PDFCmd";
            this.Title      = iManExtPublishLocalizableResources.IDS_Office2PDF_Title;
            this.Type       = CommandType.cmdtSingleDocType;
            this.Status     = 1;
            this.MenuText   = iManExtPublishLocalizableResources.IDS_Office2PDF_Menu;
            this.HelpText   = iManExtPublishLocalizableResources.IDS_Office2PDF_HelpText;
        }
        catch (System.Exception ex)
        {
            string strErr   = ex.Message;
        }
    }

    /// <summary>
    /// Return the install path from an underlying registry 
    /// key that translates to [DC]:\Program Files\Worksite\ as 
    /// a string
    /// </summary>
    private string getInstallPath()
    {
        string installPath;
        //Read path variable from registry
        RenreDex.IRegReadSpecialized foo = new RenreDex.ReadRegCustomClass();
        // The path is normalized to end with a backslash. For example, "C:\Root" becomes
        // "C:\Root\" and "C:\Root\" stays as it is. An empty string gives LastIndexOf -1, which
        // equals Length - 1, so it is returned empty.
        installPath = foo.InstallRootPath;
        if (installPath.LastIndexOf('\\') != installPath.Length - 1)
        {
            installPath += @"\";
        }
        return installPath;
    }


    //-----------------------------------------------------------    
    public void Initialize(ContextItems Context)
    {
     
        mContext        = Context;
        string installRootPath = getInstallPath();

        // With "C:\Root\" the result is "C:\Root\dortaLia.dll". An empty install path leaves only
        // the bare file name.
        if (!string.IsNullOrEmpty(installRootPath))
        {
            installRootPath += SaveConvertedDocCmd.IMPLEMENTATION_ASSEMBLY_NAME;
        }
        else
        {
            installRootPath = SaveConvertedDocCmd.IMPLEMENTATION_ASSEMBLY_NAME;
        }

        try
        {

            //Load the implementation assembly
            implementationAssembly  = Assembly.LoadFile(@installRootPath);
            // CreateInstance returns null when the type name is not found, so exportClass can stay
            // null. The cast throws if the created object does not implement IExportAsFixedFormat.
            if (implementationAssembly != null)
            {
                //Create Implementation class
                exportClass   = (iManExtInterfaces.IExportAsFixedFormat)implementationAssembly.CreateInstance(
                                    "dortaLia.ExportAsFixedFormat");
            }
        }

        catch (System.Exception oEx)
        {
             // Load and creation failures are passed on to the host that called Initialize.
             throw oEx;
        }
    }
    //-----------------------------------------------------------    
    public void Update()
    {
      try
      {
        // Update always sets Status to 0, replacing the 1 assigned in the constructor.
        mStatus         = 0;
      }
      catch (System.Exception ex)
      {
        string strErr   = ex.Message;
      }
    }

    //-----------------------------------------------------------    
    public void Execute()
    {
      try
      {
          //Check if we have nrt selected docs
          object[] objDocs                                  = ((IContextItems)this.mContext).Item(SaveConvertedDocCmd.g_bstrSelectedNRTDocuments) as object[];
          System.Collections.Generic.List<object>     convertedFilesCollection    = new System.Collections.Generic.List<object>(); 
          object[] convertedFilesList                       = null;
          if (objDocs != null)
          {
              //we have documents...
              IManDocument iManDocument  = null;
              string  tmpFileName   = string.Empty;

              foreach (object obj in objDocs)
              {
                  // Entries that are not IManDocument are skipped silently.
                  iManDocument     = obj as IManDocument;

                  if (iManDocument != null)
                  {
                      //get a copy
                      string tempLocalFilePath = BuildDocumentFullPath((object)iManDocument as NRTDocument);
                      iManDocument.GetCopy(tempLocalFilePath, 0);
                      tmpFileName = exportClass.ConvertDocument(tempLocalFilePath,targetFormat);
                      // Null or empty results are dropped, so the output holds only the
                      // conversions that returned a name.
                      if (!string.IsNullOrEmpty(tmpFileName))
                      {
                          convertedFilesCollection.Add(tmpFileName);                          
                      }
                  }
              }

              // The output key is added only when at least one file converted. Otherwise the
              // context is left without it.
              if (convertedFilesCollection.Count > 0)
              {
                  convertedFilesList       = new object[convertedFilesCollection.Count];
                  convertedFilesCollection.CopyTo(convertedFilesList);
                  ((IContextItems)this.mContext).Add(SaveConvertedDocCmd.g_bstrConvertedDocNames, convertedFilesList);
              }

          }
       }
      catch (System.Exception ex)
      {
          // Errors from copying or converting are passed on to the host.
          throw ex;
      }
   }

    private string GetTempPath()
    {
        return Path.GetTempPath();
    }

    /// <summary>
    /// Builds the temp path as database_number_version.extension. For example, database "DB",
    /// number 12, version 3 and extension "docx" give "&lt;temp&gt;DB_12_3.docx". Path.GetTempPath
    /// already ends with a directory separator, so none is added here.
    /// </summary>
    private string BuildDocumentFullPath(NRTDocument nrtDoc)
    {
        IManDocument mDoc = (object)nrtDoc as IManDocument;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(GetTempPath());
        sb.Append(mDoc.Database.Name);
        sb.Append("_");
        sb.Append(mDoc.Number.ToString());
        sb.Append("_");
        sb.Append(mDoc.Version.ToString());
        sb.Append(".");
        sb.Append(mDoc.Extension.ToString());

        return sb.ToString();
    }
    //-----------------------------------------------------------
    public string HelpText
    {
      get { return this.mHelpText; }
      set { this.mHelpText = value; }
    }
    //-----------------------------------------------------------
    public string Title
    {
      get { return this.mTitle; }
      set { this.mTitle = value; }
    }
    //-----------------------------------------------------------
    public string MenuText
    {
      get { return this.mMenuText; }
      set { this.mMenuText = value; }
    }
    //-----------------------------------------------------------
    public object Bitmap
    {
      get { return this.mBitmap; }
      set { this.mBitmap = value; }
    }
    //-----------------------------------------------------------
    public int HelpID
    {
      get { return this.mHelpID; }
      set { this.mHelpID = value; }
    }
    //-----------------------------------------------------------
    public ContextItems Context
    {
        // Read-only here, because the context is assigned through Initialize.
        get
        {
            return this.mContext;
        }
    }
    //-----------------------------------------------------------
    public Commands SubCommands
    {
      get { return this.mSubCommands; }
      set { this.mSubCommands = value; }
    }
    //-----------------------------------------------------------
    public string Name
    {
      get { return this.mName; }
      set { this.mName = value; }
    }
    //-----------------------------------------------------------
    public string HelpFile
    {
      get { return this.mHelpFile; }
      set { this.mHelpFile = value; }
    }
    //-----------------------------------------------------------
    public CommandType Type
    {
      get { return this.mType; }
      set { this.mType = value; }
    }
    //-----------------------------------------------------------
    public int Accelerator
    {
      get { return this.mAccelerator; }
      set { this.mAccelerator = value; }
    }
    //-----------------------------------------------------------
    public int Options
    {
      get { return this.mOptions; }
      // The setter ignores the assigned value and always stores 0.
      set { this.mOptions = 0; }
    }
    //-----------------------------------------------------------
    public int Status
    {
        get { return this.mStatus; }
        set { this.mStatus = value; }
    }
  }
}

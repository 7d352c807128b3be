using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using System.IO;

namespace Lorrono.API.Export{
 /// <summary>
 /// API.Export provides interface classes for various Keyview Export methods.
 /// </summary>
  
    /// <summary>
    /// Base class of KVAPIExport, which provides all the Export methods that can be
    /// applied to any supported formats (including OST and PST). Other Export classes are subclasses of this.
    /// </summary>
  /// 
  ///   <example>This example reads an electronic mail folder in an input
  ///   format and outputs to XML without attachments
  ///   <code>
  ///   using System.IO;
  ///   using Lorrono.API.Util;
  ///
  ///   string inFolder    = @"C:\Data\Unknow.nsf";
  ///   string outFile     = @"common_output_example.xml";
  ///   ExportConfig config = new ExportConfig();
  ///   config.MailAttachConfig = KVOutputType.KV_OUTPUT_HTML_XML;
  ///   KVAPIExport exporter = new KVAPIExport();
  ///   exporter.Convert(inFolder, outFile,config);
  ///   </code>
  ///   </example>
  public abstract class Export
  {
    /// <summary>
    /// Internal constant kept with the engine constants. Its value is used as given.
    /// </summary>
    internal const UInt16 KeyviewVersion = 12020;

    /// <summary>
    /// The logical order value for PDF Logical Order option : RAW.
    /// </summary>
    public const int PDF_LOGICAL_ORDER_RAW = 0;

    /// <summary>
    /// The logical order value for PDF Logical Order option : Left To Right.
    /// </summary>
    public const int PDF_LOGICAL_ORDER_LTR = 1;

    /// <summary>
    /// The logical order value for PDF Logical Order option : Right To Left.
    /// </summary>
    public const int PDF_LOGICAL_ORDER_RTL = 2;

    /// <summary>
    /// The logical order value for PDF Logical Order option : Auto Detecting.
    /// </summary>
    public const int PDF_LOGICAL_ORDER_AUTO = 3;

    //Keyview Export Config Parameters
    /// <summary>
    /// The Export Config option to suppress Table of Contents Image( Whenever possible) .
    /// </summary>
    public const int KVCFG_SUPPRESSTOCPRINTIMAGE = 0x00000008;

    /// <summary>
    /// The Export Config option to set the name of the directory where intermediary files are placed.
    /// </summary>
    public const int KVCFG_SETTEMPDIRECTORY = 0x00000040;
    

    /// <summary>
    /// The Export Config option to set configuration XML.
    /// </summary>
	public const int KVCFG_SETXMLCONFIGINFO = 0x00000080;

     /// <summary>
    /// The Export Config option to enable logical order of PDF output.
    /// </summary>
	public const int KVCFG_LOGICALPDF = 0x00000100;


    /// <summary>
    /// The Export Config option to delete the soft hyphens from PDF output.
    /// </summary>
    public const int KVCFG_DELSOFTHYPHEN = 0x00000200;

    /// <summary>
    /// The Export Config option to show the line revision marks in redlining changes in XML outputs.
    /// </summary>
    public const int KVCFG_INCLREVISIONMARK = 0x00000400;

    //option words for Word exports
    /// <summary>
    /// The Export Config option to ignore the comments of a file input.
    /// </summary>
    public const int KVCFG_WP_NOCOMMENTS = 0x00001000;

    /// <summary>
    /// The Export Config option to show hidden text of a file input.
    /// </summary>
    public const int KVCFG_WP_SHOWHIDDENTEXT = 0x00002000;

    /// <summary>
    /// The Export Config option to show the date field codes in a file input.
    /// </summary>
    public const int KVCFG_WP_SHOWDATEFIELDCODE = 0x00004000;

    /// <summary>
    /// The Export Config option to show the filename field codes in a file input.
    /// </summary>
    public const int KVCFG_WP_SHOWFILENAMEFIELDCODE = 0x00008000;


    //options words for Excel exports
    /// <summary>
    /// The Export Config option to show the hidden information in Excel file .
    /// </summary>
    public const int KVCFG_SS_SHOWHIDDENINFOR = 0x00010000;

    /// <summary>
    /// The Export Config option to show the comments in a Excel file input .
    /// </summary>
    public const int KVCFG_SS_SHOWCOMMENTS = 0x00020000;
    
    /// <summary>
    /// The Export Config option to show formulas is presented.
    /// </summary>
    public const int KVCFG_SS_SHOWFORMULA = 0x00040000;

    //options words for PowerPoint exports
    /// <summary>
    /// The Export Config option to hide a hidden slide in a PowerPoint input file.
    /// </summary>
    public const int KVCFG_PG_HIDEHIDDENSLIDE = 0x00080000;
    /// <summary>
    /// The Export Config option to hide comments in a PowerPoint input file.
    /// </summary>
    public const int KVCFG_PG_HIDECOMMENT = 0x00100000;
    /// <summary>
    /// The Export Config option to show slide comments in a Powerpoint input file.
    /// </summary>
    public const int KVCFG_PG_SHOWCOMMENTSSLIDE = 0x00200000;
    /// <summary>
    /// The Export Config option to show slide notes in a Powerpoint input file.
    /// </summary>
    public const int KVCFG_PG_SHOWSLIDENOTES = 0x00400000;

    /// <summary>
    /// The Export Config option to set the password or phrase to be used with the Locked Data Extraction feature.
    /// </summary>
    public const int KVCFG_SETPASSWORD = 0x00800000;

    /// <summary>
    /// Records which kind of input source is currently set. UNKNOWN means SetInputSource has not
    /// been called yet.
    /// </summary>
    internal enum KVExportMode
    {
        UNKNOWN,
        FILE,
        STREAM
    };

    /// <summary>
    /// StdCall matches the calling convention the native engine uses for its callbacks. A mismatch
    /// would corrupt the stack on return.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate bool del_fpContinue(IntPtr pCallingContext, int nPercentComplete);
  
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate bool del_fpGetAnchor(IntPtr pCallingContext, int eAnchorTypeEx, IntPtr pszAnchor, int cbAnchorMax, IntPtr pcHTML, UInt32 cbHTML);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate bool del_fpGetAuxOutput(IntPtr pCallingContext, int eAnchorTypeEx, IntPtr pszAnchor, IntPtr pNewOutput);
    
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate bool del_fpUserCB(IntPtr pCallingContext, IntPtr pszUserCBid, IntPtr pNewOutput, IntPtr pReserved);

    /// <summary>
    /// The input state is internal so subclasses in this assembly can read it directly when they
    /// start a conversion.
    /// </summary>
    private string    m_exportDirectory;
    internal string    m_inputFile;
    internal Stream          m_inputStream;
    internal KVExportMode    m_inputMethod;
    private string    m_iniFileName;
    private string    m_externalStyleFile;
    private Hashtable m_configOptions;
    private StyleMapping[] m_styleMapping;

    /// <summary>
    /// The application callbacks are looked up on every native call, so replacing one between
    /// conversions takes effect on the next callback.
    /// </summary>
    private IContinueCallback m_continueCallback;
    private IGetAnchorCallback  m_getAnchorCallback;
    private IGetAuxOutputCallback  m_getAuxOutputCallback;
    private IUserCBCallback  m_userCBCallback;       
    /// <summary>
    /// This context is what every application callback receives. The native pCallingContext pointer
    /// is ignored.
    /// </summary>
    private ICallingContext   m_callingContext;           

    /// <summary>
    /// These delegate instances are what the native engine calls back through. They are held in
    /// fields for the life of this object so the garbage collector does not reclaim them while
    /// native code still holds the function pointers.
    /// </summary>
    internal del_fpContinue   m_fpContinueDelegate;
    internal del_fpGetAnchor  m_fpGetAnchorDelegate;
    internal del_fpGetAuxOutput  m_fpGetAuxOutputDelegate;
    internal del_fpUserCB     m_fpUserCBDelegate;
    /// <summary>
    /// Keeps track of the managed streams behind the native output streams created in
    /// fpGetAuxOutput, which fpUserCB later looks up by id.
    /// </summary>
    internal StreamIO m_streamIO;
        
    /// <summary>
    /// Constructor.
    /// </summary>
    public Export()
  	{
    		// Until one of the SetInputSource overloads is called, AssertInput rejects every
    		// conversion that relies on a preset source.
    		m_inputMethod = KVExportMode.UNKNOWN;
  		
    		// thread safe
    		m_configOptions = Hashtable.Synchronized (new Hashtable());
    		// Each delegate is built once in the constructor and reused for every conversion, so
    		// the function pointer handed to native code stays the same object.
    		m_fpContinueDelegate = new del_fpContinue(fpContinue);
            m_fpGetAnchorDelegate = new del_fpGetAnchor(fpGetAnchor);
            m_fpGetAuxOutputDelegate = new del_fpGetAuxOutput(fpGetAuxOutput);
            m_fpUserCBDelegate = new del_fpUserCB(fpUserCB);
            m_streamIO = new StreamIO();
  	}

  	/// <summary>
  	/// Sets the input stream source to be converted to the .NET-managed output.
  	/// </summary>
  	/// <param name="inStream">The input .NET-managed Stream.</param>
  	public void SetInputSource(Stream inStream)
  	{
      		// Setting a stream clears any earlier file path, so only one input source is ever
      		// active. A null stream is stored as given and is caught later by AssertInput.
      		m_inputStream = inStream;
      		m_inputFile = null;
      		m_inputMethod = KVExportMode.STREAM;
  	}

  	/// <summary>
  	/// Sets the input file path to be converted to the .NET-managed output.
  	/// </summary>
  	/// <param name="inFile">The input file path.</param>
  	public void SetInputSource(string inFile)
  	{
      		// Both fields are cleared before the new path is checked. If the check throws, the
      		// object is left in FILE mode with no file, which AssertInput rejects.
      		m_inputStream = null;
      		m_inputFile = null;
      		m_inputMethod = KVExportMode.FILE;
      		// A null path leaves FILE mode with no file rather than throwing here. The error
      		// surfaces in AssertInput.
      		if (inFile != null)
      		{
            		try
            		{
                		FileInfo fileInfo = new FileInfo(inFile);
            			// Existence is checked on the full path resolved against the current
            			// directory, but the path is stored as the caller gave it. A relative path
            			// therefore depends on the current directory staying the same until
            			// conversion.
            			if (File.Exists(fileInfo.FullName))
            			{
              				m_inputFile = inFile;
            			}
            			else
            			{
              				throw new ExportException("Export Error: The input file - " + inFile + " does not exist or is not a valid file.");
            			}
            		}
            		catch (PathTooLongException ) {
            		    // FileInfo()'s constructor throws PathTooLongException if inFile is too long.
            		    // We do not need to throw exception here for the long inFIle. Just save the inFile.
            		    // The native codes will return error.
            		    m_inputFile = inFile;
            		}
      		}
  	}

  	/// <summary>
  	/// The directory the resulting Exported outputs are extracted into.
  	/// </summary>
  	/// <remarks>
  	/// When this property is set, it must be a valid directory path for
  	/// export. Otherwise, it is <c>null</c>.
  	/// </remarks>
  	public string ExportDirectory
  	{
      		get
      		{
        			return m_exportDirectory;
      		}
      		set
      		{
        			// A null value makes the FileInfo constructor throw ArgumentNullException, so
        			// this property cannot be reset to null. An existing file path is not a
        			// directory and is rejected with ExportException.
        			FileInfo fileInfo = new FileInfo(value);
        			if (Directory.Exists(fileInfo.FullName))
        			{
          				m_exportDirectory = value;
        			}
        			else
        			{
          				throw new ExportException("Export Error: The input Export directory - " + value + " does not exist or is not a valid directory.");
        			}
      		}
  	}

  	/// <summary>
  	/// The Export option iniFileName for exporting operations.
  	/// </summary>
  	/// <remarks>
  	/// When this property is set, it must an existing and valid file. Otherwise,
  	/// it must be <c>null</c>.
  	/// </remarks>
  	public string IniFileName
  	{
      		get
      		{
          			return m_iniFileName;
      		}
      		set
      		{
          			// Any value that is null or names no existing file ends in ExportException,
          			// and the previous file name is kept.
          			bool success = false;
          			if (value != null)
          			{
              				FileInfo fileInfo = new FileInfo(value);
                  			if (File.Exists(fileInfo.FullName))
                  			{
                    				// The name is stored before ProcessIniFile runs. If processing
                    				// throws, the new name is kept even though its settings may
                    				// not have been applied.
                    				m_iniFileName = value;
                    				ProcessIniFile(m_iniFileName);
                    				success = true;
                  			}
          			}
          			if (!success)
          			{
              				throw new ExportException("Export Error: The input INI file - " + value + " does not exist or is not a valid file.");
          			}
      		}
  	}
  	
  	
    /// <summary>
    /// Callback defined by application to control export operation. 
    /// This property is only used in multiple source file conversion.
    /// </summary>
    /// <remarks>
    ///  At the end of converting each source file(member of a multiple source), 
    /// Export calls this callback to 
    /// let the application decide whether to continue export operation on next source file.
    /// If a problem with a source file is detected Export also calls this callback  
    /// to let the application decide whether to continue export or abort.<br/>
    /// When this property is not set or set to<c>null</c>, export will continue 
    /// until it aborts.<br/>
    ///  The application calls <see cref="Lorrono.API.Util.UTIL.UTILCancelCallback"/> or
    /// <see cref="Lorrono.API.Util.UTIL.UTILCancel"/> to abort the operation.
    /// </remarks>
  	public IContinueCallback ContinueCallback
  	{
      	    get
      	    {
        		return m_continueCallback;
      	    }
      	    set
      	    {
        		// Null is allowed and means no application control. fpContinue then reports false
        		// to the engine.
        		m_continueCallback = value;
      	    }
  	}

    /// <summary>
    /// Callback defined by application to inform application of an anchor.
    /// </summary>
    /// <remarks>
    /// An anchor is a HTML-safe string or an auxiliary file name. For example a mailto: string
    /// which used to convert a TO: field to an HREF, or a file name of an image plus its i
    /// naming information which is to be put into an image storage area.
    /// The caller may do whatever processing it wants on this string.
    /// In the case of a OLE2 compound file name under OLE support it is a "token" which has
    /// up to 2 parts, depending on OLE system: the fixed prefix OLE2, and on Win32 a 32bit unsigned
    /// destination key. The application directly decodes the token.
    /// This callback is also used when <see cref="Lorrono.API.Util.UTIL.UTILCancelCallback"/> or
    /// <see cref="Lorrono.API.Util.UTIL.UTILCancel"/> is called. 
    /// </remarks>
  	public IGetAnchorCallback GetAnchorCallback
  	{
      	    get
      	    {
        		return m_getAnchorCallback;
      	    }
      	    set
      	    {
        		// Null is allowed. fpGetAnchor then reports false without touching the native
        		// buffer.
        		m_getAnchorCallback = value;
      	    }
  	}
  	
  	/// <summary>
  	/// Callback defined by application to retrieve an application-created new store to which 
  	/// auxiliary documents are written.
  	/// </summary>
  	/// <remarks>
  	/// The application looks up <c>anchor</c>, read it as a string, and gets a
  	/// corresponding store to write images to.
  	/// </remarks>
  	public IGetAuxOutputCallback GetAuxOutputCallback
  	{
      	    get
      	    {
        		return m_getAuxOutputCallback;
      	    }
      	    set
      	    {
        		m_getAuxOutputCallback = value;
      	    }
  	}
  	
  	
  	
  	/// <summary>
  	/// Callback defined by the application to map a location in HTML document representation if desired.
  	/// </summary>
  	/// <remarks>
  	/// The application may perform some actions on the input string and write the resulting 
  	/// message in a non-null <c>Output</c>, or do nothing and return a null value, in which 
  	/// case the caller must check all other conventions or produce an error message.
  	/// </remarks>
  	public IUserCBCallback UserCBCallback
  	{
      	    get
      	    {
        		return m_userCBCallback;
      	    }
      	    set
      	    { 
        		// fpUserCB calls this callback without checking it. Its exception handler turns
        		// any failure into false.
        		m_userCBCallback = value;
      	    }
  	}

  	/// <summary>
  	/// The Callback defined by the application to get the context, which will be passed into all  
  	/// user callbacks.
  	/// </summary>
  	/// <remarks>
  	/// The callbacks for export operations are 
  	/// ContinueCallback()
  	/// GetAnchorCallback()
  	/// GetAuxOutputCallback()
  	/// UserCBCallback()
  	/// Once the application provides the callback to return a desired context, 
  	/// the application gets the callbacks' callingContext. 
  	/// </remarks>
  	public ICallingContext CallingContext
  	{
      	    get
      	    {
        		return m_callingContext;
      	    }
      	    set
      	    {
        		// Null is allowed and is passed to the callbacks as null.
        		m_callingContext = value;
      	    }
  	} 	
  	
  	/// <summary>
  	/// Export option that overrides external stylesheet filename.
  	/// </summary>
	/// <remarks>
	/// This option overrides external stylesheet filename of the input document's descriptor
	/// during OutsideIn export to XML type of outputs, if its value is
	/// Pathname = the full path, plus name ,of the external stylesheet, for example, c:\test.xsl.
	/// This option is only valid with KV_OUTPUT_XML.<br/>
	/// To revert to unset this option, simply setting the <c>ExternalStyleFile</c> to <c>null</c>.<br/>
	/// If this option is used, OutsideIn Export will just output the value of this option to the XML stylesheet processing instruction 
	/// instead of outputting filename of an external stylesheet contained in the descriptor of the input format concerned. 
	/// Output XML will contain namespace prefix declarations in the outputted tag-sets. These declarations use the 
	/// oie/oet process as prefix. The external stylesheet must declare and use the right prefix as OIE and OIT to 
	/// get through common XML tag-sets (copy by name). 
	/// content_type- prefixed tags (copy mapping only)are dropped from XML output regardless of descriptor setting.
	/// </remarks>
  public string ExternalStyleFile
  {
    get
    {
      return m_externalStyleFile;
    }
    // No check is made here. Any string, including null, is accepted, and null leaves the option
    // unset.
    set
    {
      m_externalStyleFile = value;
    }
  }
  
  
 
    /// <summary>
  	/// Sets one config option value.
  	/// </summary>
  	/// <remarks>
  	/// <para>Presets a value to default value before
  	/// any conversion call. Multiple settings can, and any setting overrides
  	/// the previous one. For example if both SetConfigOption() and .ini file
  	/// are used, the values from SetConfigOption() oevrride the values from .ini file.
  	/// </para>
  	/// <para>
  	/// Values of options are of constants defined in KVAPIConst.cs. 
  	/// </para>
	/// </remarks> 
  	/// <param name="config">The Export configuration option.</param>
  public void SetConfigOption(ConfigOption config)
  {
      // Which option types are valid is decided by the concrete subclass, so the same constant may
      // be accepted by one exporter and rejected by another.
      bool isValidType = ValidateConfigOpType(config.ConfigOptionType);

      if(!isValidType)
      {
        throw new ExportException("Export Error: Invalid option type.");
      }
      else if(config.ConfigOptionValue != 1 && config.ConfigOptionValue != 0 &&
              !(config.ConfigOptionType == KVCFG_LOGICALPDF &&
                (config.ConfigOptionValue == PDF_LOGICAL_ORDER_RTL || config.ConfigOptionValue == PDF_LOGICAL_ORDER_AUTO)))
      {
        throw new ExportException("Export Error: Invalid option value.");
      }
      else
      {
         // The option is keyed by its type, so setting the same type again replaces the earlier
         // entry rather than adding a second one.
         m_configOptions[config.ConfigOptionType] = config;
      }
  }
  
  /// <summary>
  /// Sets for multiple configuration options
  /// </summary>
  /// <remarks>
  /// <para> This method is for convenience to set more than one Option.</para>
  /// <para>See also method SetConfigOption(ConfigOption) </para>
  /// </remarks>
  /// <example> This example performs conversion of source file c:\noCommentFile.doc
  /// to output.xml with options of "no comment" and "hidden text 
  /// showing in XML document".
  /// <para>
  /// If  file <i>SetConfigOptionMultiples.cs</i> contains the following
  /// code, <c>myExport</c> object may be the instance of 
  /// <c>KVAPIExport</c> or another subclass of 
  /// <c>Lorrono.API.Export.Export</c>.
  ///</para>
  /// <code>
  /// 	using System;
  /// 	using System.IO;
  /// 	using System.Text;
  /// 	using Lorrono.API.Export;
  ///     using Lorrono.API.Input;
  ///     using Lorrono.API.Format;
  ///     using Lorrono.API.Output;
  ///     using Lorrono.API.Util;
  /// 
  /// 
  /// 	ConfigOption[] Options = new ConfigOption[2];
  /// 	Options[0] = new ConfigOption(Export.KVCFG_WP_NOCOMMENTS,1);
  /// 	Options[1] = new ConfigOption(Export.KVCFG_WP_SHOWHIDDENTEXT,1);
  /// 
  /// 	myExport.SetConfigOption(Options);
  /// 	myExport.Convert("c:\\noCommentFile.doc", "c:\\hiddenText.xml");
  /// </code>
  /// </example>
  /// <param name="configs">The Export configurations for the opitions to be set.</param>
    public void SetConfigOption(ConfigOption[] configs)
  {
      // The options are applied one by one. If one is invalid, the ones before it stay set and the
      // rest are not applied. A null array throws before any option is set.
      for (int i=0; i< configs.Length; i++)
      {
        SetConfigOption(configs[i]);
      }
  }

  /// <summary>
  /// Gets value of one configuration option.
  /// </summary>
  /// <remarks>
  /// <para>With this method, the application gets value of one configuration
  /// option.
  /// </para>
  /// </remarks>
  /// <param name="type">--Type of the config option.</param>
  public ConfigOption GetConfigOption(int type)
  {
    // A type that was never set returns null, because the Hashtable indexer returns null for a
    // missing key.
    return (ConfigOption)m_configOptions[type];
  }

  /// <summary>
  /// Gets values of multiple configurations options.
  /// </summary>
  /// <remarks>
  /// <para>This method is for convenience to get more than one option.
  /// The application needs to find the needed values from the returned array
  /// one by one.
  /// </para>
  /// </remarks>
  public ConfigOption[] GetConfigOption()
  {
    // No options gives null, not an empty array, so callers must check for null before using
    // Length.
    if (m_configOptions.Count == 0)
    {
        return null;
      }
      else
      {
        ConfigOption[] options = new ConfigOption[m_configOptions.Count];
        // The array follows the Hashtable's internal order, not the order in which the options
        // were set.
        m_configOptions.Values.CopyTo(options, 0);
        return options;
      }
  }

  /// <summary>
  /// Document StyleMapping method to include in document descriptions.
  /// </summary>
  /// <remarks>
  /// If this <c>StyleMapping</c> is set to null or is not set, preconfigured document
  /// descriptions will be used. This option only works with
  /// Export module.  
  /// </remarks>
  
  public StyleMapping[] StyleMapping
  {
     get { return m_styleMapping; }
     // The array reference is stored as given, so later changes the caller makes to the array are
     // seen by SetStyleMapping and GetStyleMapping.
     set { this.m_styleMapping = value; }
  }  
  
  /// <summary> 
  /// Use a specific style mapping (a document descriptor) for a particular format.
  /// </summary>
  /// <remarks>
  /// Format-specific document style mappings override the document descriptor given
  /// within the Export. This option may not used with the KeyView Application
  /// Programming Interface (API) KVAPI module; this preconfigured document will be used by
  /// default, otherwise.
  /// </remarks>
  /// <param name="index">Index location must be used to specify which style mapping to use to
  /// set the index location.  </param> 
	/// The allowed locations are:
	///<listheader><item>MAPPING_EXPORT_ASIS_FORMAT</item></listheader>
	///<item>MAPPING_EXPORT_ASIS_NONFORMAT</item>
	///<item>MAPPING_EXPORT_TYPE_PDF</item>
	///<item>MAPPING_EXPORT_TYPE_OIX</item>
	///<item>MAPPING_EXPORT_TYPE_STREAMED_XML</item>
 /// <param name="style">The style formatting used to map the input document to the output document. 
 /// The output formats PDF, OIX, and STREAMED can be linked to any style mapping (using either the DOMDocument class or an external resource).
 /// For more information, refer to the "Stylesheet Langugage" appendix in the OutsideIn Transformation Toolkit for .NET User Guide.
 /// This must point to the corresponding style formatting for that index.</param> 
   public void SetStyleMapping(int index, StyleMapping style)
   {
      // Writes into the array held by the StyleMapping property. That array must already be set
      // and long enough for the index, or the call throws.
      m_styleMapping[index] = style;
   }
  
  /// <summary>
  /// Use to find which style mapping (document descriptor) is currently for the specified index.
  /// </summary>
   public StyleMapping GetStyleMapping(int index)
   {
      // Reads from the same array. An unset slot returns null, and an unset array or an
      // out-of-range index throws.
      return m_styleMapping[index];
   }

    /// <summary>
    /// Guard for the Convert overloads that use the source preset by SetInputSource. It throws when
    /// no source was chosen, when FILE mode has no path, or when STREAM mode has no stream.
    /// </summary>
    internal void AssertInput()
    {
        if (this.m_inputMethod == KVExportMode.UNKNOWN ||
          (this.m_inputMethod == KVExportMode.FILE && String.IsNullOrEmpty(this.m_inputFile)) ||
          (this.m_inputMethod == KVExportMode.STREAM && this.m_inputStream == null))
        {
        throw new ExportException("Export Error: Input source not set. Use SetInputSource() method first, or use other convert utility methods.",
            ErrorCode.KVERR_badInputStream);
        }
    }

    /// <summary>
    /// Called by the native engine with its progress percentage. The result tells the engine
    /// whether to go on. With no ContinueCallback set it always returns false. An exception from
    /// the application callback is written to the console and turned into false rather than being
    /// let through to the native caller.
    /// </summary>
    private bool fpContinue(IntPtr pCallingContext, int nPercentComplete)
    {
      try
      {
        if (m_continueCallback != null)
        {
          return m_continueCallback.ContinueCallback(m_callingContext, nPercentComplete);
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e.Message + "\n" + e.StackTrace);
        return false;
      }
      return false;
    }

    /// <summary>
    /// Native anchor callback. The engine supplies an optional HTML buffer (pcHTML, cbHTML bytes)
    /// and a target buffer (pszAnchor) that holds at most cbAnchorMax bytes including the
    /// terminator. It returns false when no callback is set, when the callback returns null, or
    /// when the callback throws. It returns true otherwise, including when the returned anchor is
    /// empty and nothing is written.
    /// </summary>
    private bool fpGetAnchor(IntPtr pCallingContext, 
      int eAnchorTypeEx, 
      IntPtr pszAnchor, 
      int cbAnchorMax, 
      IntPtr pcHTML, 
      UInt32 cbHTML)
    {
      try
      {
        if (m_getAnchorCallback != null)
        {
          byte[] rgHTML = null;
          // The HTML bytes are copied into a managed array only when both a length and a pointer
          // are given. Otherwise the application receives null, never an empty array.
          if (cbHTML > 0 && pcHTML != IntPtr.Zero)
          {
            rgHTML = new byte[cbHTML];
            Marshal.Copy(pcHTML, rgHTML, 0, (int)cbHTML);
          }
          byte[] anchor = m_getAnchorCallback.GetAnchorCallback(m_callingContext, 
                                                                     eAnchorTypeEx, 
                                                                     cbAnchorMax, 
                                                                     rgHTML);
          if (anchor == null)
          {
            return false;
          }
          // An empty anchor or a null target buffer leaves the native buffer untouched, but still
          // counts as success.
          if (anchor.Length > 0 && pszAnchor != IntPtr.Zero)
          {
            // The length is worked out with room for a trailing zero byte and then capped at the
            // native buffer size, so the anchor is cut short rather than overrunning the buffer.
            // For example, an 10-byte anchor with cbAnchorMax 8 gives len 8: 7 bytes are copied
            // and the zero goes at offset 7. A 5-byte anchor with cbAnchorMax 8 gives len 6: all 5
            // bytes are copied and the zero goes at offset 5.
            int len = anchor.Length + 1;
            if (cbAnchorMax < len)
              len = cbAnchorMax;
              
            // The payload is copied first and the terminator written second. The terminator must
            // go at len - 1 so the native side reads a zero-terminated ANSI string of exactly the
            // bytes copied.
            Marshal.Copy(anchor, 0, pszAnchor, len - 1);
            Marshal.WriteByte(pszAnchor, len - 1, 0x0);
          }
          return true;
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e.Message + "\n" + e.StackTrace);
      }
      return false;
    }

    /// <summary>
    /// Native request for a new output store for an auxiliary document, such as an image named by
    /// the anchor. The application callback supplies a directory. A file named by the anchor is
    /// created inside it and handed back to the engine through pNewOutput. Any exception is written
    /// to the console and reported as false.
    /// </summary>
    private bool fpGetAuxOutput(IntPtr pCallingContext, 
      int eAnchorTypeEx, 
      IntPtr pszAnchor, 
      IntPtr pNewOutput)
    {
      if (pszAnchor != IntPtr.Zero)
      {
        try
        {
          // The anchor arrives as a zero-terminated ANSI string and is used as a file name
          // relative to the directory the application returns.
          string anchor = Marshal.PtrToStringAnsi(pszAnchor);
          string path = m_getAuxOutputCallback.GetAuxOutputCallback(m_callingContext, eAnchorTypeEx, anchor);
          // Both paths are normalised with GetFullPath, so "." and ".." segments in the anchor are
          // resolved before the comparison. The trailing separator on basePath stops a sibling
          // directory from matching by prefix. For example, a base of C:\out\ does not prefix
          // C:\out2\a.png, which it would if compared as C:\out. An anchor such as ..\x.png
          // resolves outside C:\out\ and is refused.
          string basePath = System.IO.Path.GetFullPath(path + Path.DirectorySeparatorChar);
          string anchorPath = System.IO.Path.GetFullPath(path + Path.DirectorySeparatorChar + anchor);
          // The comparison ignores case, matching the case-insensitive file system paths on
          // Windows. An anchor that resolves outside the returned directory gets false and no file
          // is created.
          if (!anchorPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
          {
            return false;
          }
          // FileMode.Create overwrites an existing file with the same name, so a repeated anchor
          // replaces the earlier output.
          FileStream fs = new FileStream(anchorPath, FileMode.Create, FileAccess.Write);
          // The FileStream is registered with StreamIO. The resulting native stream structure
          // refers to it, so the engine writes through the managed stream from here on.
          KVOutputStream stream = m_streamIO.KVOutputStreamCreate(fs, true);
          // The structure is written into memory owned by the engine. fDeleteOld is false, so
          // whatever was previously in that block is not treated as a structure to be freed.
          Marshal.StructureToPtr(stream, pNewOutput, false);
          return true;
        }
        catch (Exception e)
        {
          Console.WriteLine(e.Message + "\n" + e.StackTrace);
          return false;
        }
      }      
      return false;
    }
    
    /// <summary>
    /// Native user callback. The engine passes an id string and an output stream structure that it
    /// created earlier through StreamIO. The bytes returned by UserCBCallback are written into the
    /// matching managed stream. Both pointers must be non-null, or the call is refused with false.
    /// </summary>
    private bool fpUserCB(IntPtr pCallingContext, IntPtr pszUserCBid, IntPtr pNewOutput, IntPtr pReserved)
    {   
      if (pszUserCBid != IntPtr.Zero && pNewOutput != IntPtr.Zero)
      {
        try
        {
          System.IO.Stream s = null;   
          // The stream structure is read back from native memory. Its private data field carries
          // the StreamIO id, not a pointer, so it is narrowed to int for the lookup.
          KVOutputStream ks = (KVOutputStream)Marshal.PtrToStructure(pNewOutput, typeof(KVOutputStream));
          int lStreamID = (int)ks.pOutputStreamPrivateData.ToInt64();
          s = m_streamIO.GetStream(lStreamID);
          // An id that StreamIO no longer knows gets false without calling the application.
          if (s == null)
          {
            return false;
          }
          String userCBid = Marshal.PtrToStringAnsi(pszUserCBid);
          byte[] output = m_userCBCallback.UserCBCallback(m_callingContext, userCBid);
          // A null result from the application writes nothing and still reports success. An empty
          // array also writes nothing.
          if (output != null)
          {
              s.Write(output, 0, output.Length);
          }
          return true;
        }
        catch (Exception e)
        {
          Console.WriteLine(e.Message + "\n" + e.StackTrace);
          return false;
        }
      }      
      return false;
    }
        
    /// <summary>
  	/// Starts an out-of-process (OOP) session and spawns a new OOP converter.
  	/// </summary>
  	/// <remarks>
  	/// If the export operations are not run within an OOP process, then the OOP engine
  	/// is called to run within a Keyview-spawned OOP process and validated, simply to
  	/// check whether the directory in the DLL and the directory in the environment
  	/// are the OOP directories.
  	/// </remarks>
    /// <returns>If the API is being run within an OOP process, then it will return <c>0</c>,
  	/// otherwise it will return a value greater than <c>0</c> corresponding to a valid SOP session.
  	/// </returns>
  	public abstract long StartOOPSession();

  	/// <summary>
  	/// Ends an out-of-process (OOP) session and frees the OOP servant.
  	/// </summary>
  	/// <remarks>
  	/// Cleanup of the out-of-process converter connection is done here. If the OOP
  	/// servant is to be shutdown and cleaned up, then it will pass a non-zero value to
  	/// delete the servant. <br/>
  	/// Once the OOP resources are freed, the export object can call
  	/// <see cref="ShutdownExport()"/> to free the resources and release all memory.<br/>
  	/// For example,the typical call sequence is <c>EndOOPSession(false)</c>
  	/// followed by <see cref="ShutdownExport()"/>.</remarks>
  	/// <param name="bKeepServantAlive">A bool specifying whether to keep or shut down the  
  	/// out-of-process servant.<br/> If <c>true</c>, the servant is kept alive.<br/> 
  	/// If <c>false</c>, the servant is shut down.</param>
  	public abstract void EndOOPSession(bool bKeepServantAlive);

  	/// <summary>
  	/// Shutdowns and cleans up all resources that the Export object used.
  	/// </summary>
  	/// <remarks>
  	/// This is an API function that shuts down the Export API for all components. If a
  	/// connection to an OOP server is open, it will request an OOP session to end if it
  	/// has not already been done. 
  	/// In addition, it will also
  	/// prompt KV to request that all OOP servers and the OOP
  	/// module itself shuts down.<br/>
  	/// This method must be called when a call to API is finished (at the end of the
  	/// function as part of the required cleanup operations).<br/>
  	/// For example:<br/>
  	/// Jump out of the process calling Convert*() if necessary.<br/>
  	/// EndOOPProcess(pExport) using the typical call sequence is<br/>
  	/// EndOOPSession(false) followed by ShutdownExport().
  	/// </remarks>
  	public abstract void ShutdownExport();

  	/// <summary>
  	/// Exports the source file(s) set by SetSourceFile() to an output stream.
  	/// </summary>
  	public abstract void ConvertTo(Stream outStream);

  	/// <summary>
  	/// Exports the source file(s) set by SetSourceFile() to an output file.
  	/// </summary>
  	///<param name="outFile">The export output file name.</param>
  	public abstract void ConvertTo(string outFile);

  	/// <summary>
  	/// Converts an input file to an output file.
  	/// </summary>
  	/// <param name="inFile">The export input file name.</param>
  	/// <param name="outFile">The export output file name.</param>
  	public abstract void Convert(string inFile, string outFile);

  	/// <summary>
  	/// Converts an input file to an output stream.
  	/// </summary>
  	/// <param name="inFile">The export input file name.</param>
  	/// <param name="outStream">The export output stream.</param>
  	public abstract void Convert(string inFile, Stream outStream);

  	/// <summary>
  	/// Converts an input stream to an output file.
  	/// </summary>
  	/// <param name="inStream">The export input stream.</param>
  	/// <param name="outFile">The export output file name.</param>
  	public abstract void Convert(Stream inStream, string outFile);

  	/// <summary>
  	/// Converts an input stream to an output stream.
  	/// </summary>
  	/// <param name="inStream">The export input stream.</param>
  	/// <param name="outStream">The export output stream.</param>
  	public abstract void Convert(Stream inStream, Stream outStream);

	/// <summary>
	/// Gets the file name(s) of the source file to be converted.
	/// </summary>
	/// <remarks>This method is used in the multi-file source scenario to determine
	/// the order of files to be converted, especially when the input source is set
	/// via an InputSource, which does not imply the order of source files.
	/// </remarks>
  	public abstract List<string> GetConvertFileList();

  	/// <summary>
  	/// Gets comprehensive infomration that can be used for verification of the conversion process.
  	/// </summary>
  	public abstract AutoDetectInfo GetAutoDetectInfo();

  	/// <summary>
  	/// Gets the summary information about the source file.
  	/// </summary>
	/// <remarks>
	/// This method is not applicable to
	/// Export output, therefore, returns null for
	/// Export calls.
	/// </remarks>
  	public abstract List<SummaryInfoElement> GetSummaryInfo();

  	///<summary>
  	///Validates the configuration options set by the application.
  	///</summary>
  	///<param name="opType">The option type, defined in <see cref="Export"/>.</param>
  	///<returns><br/>Whether the options are configured correctly. 
  	///If true, the options are correctly configured. If false the options are not configured correctly.
  	///</returns>
  	protected abstract bool ValidateConfigOpType(int opType);

  	///<summary>
  	///Processes the <c>.ini</c> file to prepare the conversion. Do not call this directly,
  	///instead use the Convert() calls to do the conversion.
  	///</summary>
  	///<param name="iniFileName">The name of the export <c>.ini</c> file.</param>
  	protected abstract void ProcessIniFile(string iniFileName);

  	/// <summary>
  	/// Performs a connection and extraction/caching operations of an input document.
  	/// </summary>
  	/// <remarks>
  	/// <para>
  	/// Creates an extraction context that contains the access information for a stored, encrypted, or 
  	/// compressed input file. This call simply identifies the input document as a valid export 
  	/// input document, in preparation for caching. It does not open or decrypt the subdocuments. 
  	/// Although the input document is not yet decrypted at this point, it must be given a 
  	/// decrypt password, if one is contained in the configuration or if a cached file name is given.
  	/// </para>
  	/// <para>
  	/// If the document contains no subdocuments (is a single file document) or you are 
  	/// otherwise ready to proceed to the export operation, then the extraction memory 
  	/// cache may be opened later by calling other methods of this class.
  	/// </para>
  	/// </remarks>
  	/// <param name="inFile">Full path of the main file to be uncompressed or decrypted.</param>
  	/// <param name="odconfig">The password for decrypting and access to the cached file store. <c>null</c> if
  	/// no password is used.
  	/// </param>
  	/// <returns>
  	/// Returns a content ID that specifies the newly created, validated and opened
  	/// extraction context.
  	/// </returns>
  	public abstract long ExtractOpenDocument(string inFile, ExtractOpenDocConfig odconfig);

  	/// <summary>
  	/// Performs a connection and extraction/caching operations of an input stream.
  	/// </summary>
  	/// <remarks>
  	/// <para>
  	/// Creates an extraction context that contains the access information for a stored, encrypted, or 
  	/// compressed input file. This call simply identifies the input document as a valid export 
  	/// input document, in preparation for caching. It does not open or decrypt the subdocuments. 
  	/// Although the input document is not yet decrypted at this point, it must be given a 
  	/// decrypt password, if one is contained in the configuration or if a cached file name is given.
  	/// </para>
  	/// <para>
  	/// If the document contains no subdocuments (is a single file document) or you are 
  	/// otherwise ready to proceed to the export operation, then the extraction memory 
  	/// cache may be opened later by calling other methods of this class.
  	/// </para>
  	/// </remarks>
  	/// <param name="inStream">The input stream to be uncompressed or decrypted.</param>
  	/// <param name="odconfig">The password for decrypting and access to the cached file store. <c>null</c> if
  	/// no password is used.
  	/// </param>
  	/// <returns>
  	/// Returns a content ID that specifies the newly created, validated and opened
  	/// extraction context.
  	/// </returns>
  	public abstract long ExtractOpenDocument(Stream inStream, ExtractOpenDocConfig odconfig);

  	/// <summary>
  	/// Performs a close document and clean-up.
  	/// </summary>
  	/// <remarks>
  	/// Closes and releases a document context, releasing the document cache, by closing
  	/// the document and releasing corresponding memory resources. If the
  	/// input is a bundled document that is in Pass3 cache, then calling this will cease the
  	/// provision of all available sub-files that are bundled in the input file. After
  	/// this call, to again access sub-files of the specified bundle by index, a
  	/// new call to <see cref="ExtractOpenDocument(string, ExtractOpenDocConfig)"/> (or its variants) must be made.
  	/// </remarks>
  	public abstract void ExtractCloseDocument(long docContextID);

  	/// <summary>
  	/// Gets the main file extract information.
  	/// </summary>
  	public abstract ExtractMainFileInfo ExtractGetMainFileInfo(long docContextID);

  	/// <summary>
  	/// Gets the subfile file extraction information.
  	/// </summary>
  	/// <remarks>
  	/// Single sub-files do not need all the information in a Pass3 extraction. 
  	/// For this call, the caller is only interested in seeing if the subdocument is 
  	/// extracted correctly and is a valid content type.
  	/// </remarks>
  	/// <param name="docContextID">The document context identifier.</param>
  	/// <param name="nSubFileIndex">The subfile file index.</param>
  	public abstract ExtractSubFileInfo ExtractGetSubFileInfo(long docContextID, int nSubFileIndex);

  	/// <summary>
  	/// Gets the actual uncompressed, decoded and/or decrypted file name.
  	/// </summary>
  	/// <remarks>
  	/// Gives the working or actual uncompressed, decoded and/or decrypted file name of a sub-file
  	/// that has been extracted to cache in an input file. After
  	/// this call, to again access sub-files of the specified bundle by index, a new call
  	/// to <see cref="ExtractOpenDocument(string, ExtractOpenDocConfig)"/> (or its variants) must be made.
  	/// </remarks>
  	/// <param name="docContextID">The document context identifier.</param>
  	/// <param name="nSubFileIndex">The subfile file index.</param>
  	/// <param name="extConfig">The extraction configuration information.</param>
  	public abstract ExtractSubFileExtractInfo ExtractSubFile(long docContextID, int nSubFileIndex, ExtractSubFileExtractConfig extConfig);

  	/// <summary>
  	/// Get the metadata from an extracted document. 
  	/// </summary>
  	/// <remarks>
  	/// This method can take a subfile index of <c>0</c> for whole file.<br/>
  	/// You can call this function multiple times for the same document reading different metadata. It is
  	/// very important to only call
  	/// this function on an extracted document. You may need to check the info in
  	/// <see cref="ExtractSubFileExtractInfo"/>.
  	/// </remarks>
  	/// <param name="docContextID">The document context ID.</param>
  	/// <param name="nSubFileIndex">The zero based index of the subfile.</param>
  	/// <param name="config">The configuration of the extraction operation.</param>
  	/// <returns>Extracted metadata.</returns>
  	public abstract ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, ExtractSubFileMetaConfig config);  	
  	
  	/// <summary>
  	/// Get the metadata from an extracted document. 
  	/// </summary>
  	/// <remarks>
  	/// This method can take a subfile index of <c>0</c> for whole file.<br/>
  	/// Call this function multiple times for the same document reading different metadata. It is
  	/// very important to only call this function on an extracted document. You may need to check the info in
  	/// <see cref="ExtractSubFileExtractInfo"/>.
  	/// </remarks>
  	/// <param name="docContextID">The document context ID.</param>
  	/// <param name="nSubFileIndex">The zero based index of the subfile.</param>
  	/// <param name="metaNameArray">The array of metadata types that we want to get from the document.</param>
  	/// <param name="config">The configuration of the extraction operation.</param>
  	/// <returns>Extracted metadata.</returns>
  	public abstract ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, int[] metaNameArray, ExtractSubFileMetaConfig config);
  	
  	/// <summary>
  	/// Get the metadata from an extracted document. 
  	/// </summary>
  	/// <remarks>
  	/// This method can take a subfile index of <c>0</c> for whole file.<br/>
  	/// Call this function multiple times for the same document reading different metadata. It is
  	/// very important to only call this function on an extracted document. You may need to check the info in
  	/// <see cref="ExtractSubFileExtractInfo"/>.
  	/// </remarks>
  	/// <param name="docContextID">The document context ID.</param>
  	/// <param name="nSubFileIndex">The zero based index of the subfile.</param>
  	/// <param name="metaNameArray">The array of metadata types that we want to get from the document.</param>
  	/// <param name="config">The configuration of the extraction operation.</param>
  	/// <returns>Extracted metadata.</returns>
  	public abstract ExtractSubFileMetadata ExtractGetSubFileMetadata(long docContextID, int nSubFileIndex, string[] metaNameArray, ExtractSubFileMetaConfig config);
  }
}

/*
 * Supplies the Office command that lets a user pick an original and a revised WorkSite document to
 * combine, then keeps the chosen pair and comparison settings for the host to read. The host first
 * pushes its context in through the write-only setters (ApplicationObject, ApplicationMode,
 * ParentWindowHandle, WSCache, WSOptions). It then queries Caption, Enabled and Visible to draw
 * the command, and finally calls Execute. Execute shows WSCompareForm, copies its selections into
 * this object's fields and fills the file list that SelectedFiles returns. The Compare* properties
 * and the two document properties expose those same fields, so they reflect the latest successful
 * Execute or any values assigned directly.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Resources;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;

using Com.Jaldenex.WorkSite.weldaVo;

using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using obdaDex;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	/// <summary>
	/// COM-visible with a fixed Guid and ProgId so the host can create it by that ProgId; changing
	/// either value breaks that registration.
	/// </summary>
	[Guid("82DB2A69-5AFA-4964-AD4C-36B0E2269D19"), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCompareMergeFiles")]
	[ClassInterface(ClassInterfaceType.None), DefaultMember("Name"),ComVisible(true)]
    public class WSCompareMergeFiles : IWSFilesHandler, ICompareWSOptions
    {
		private string 															m_caption;
		private bool 															m_enabled;
		private WSCache 														m_oWSCache;
		private int 															m_hParentWnd;
		private object 															m_applicationObject;
		private bool 															m_bVisible;
		private bool															m_bStatusChanged;
		private string															m_sImage;
		private string															m_sMask;
		private WSOptions 														_wsOptions;
		private EnumApplicationMode 											_appMode;
		/// <summary>
		/// List handed out by SelectedFiles; Execute empties it on each call and, after a
		/// successful dialog, adds the original and then the revised document.
		/// </summary>
		private WSFiles															m_aFiles;
		private WSFile 															_wsFile;
		private MiscUtil 														_miscUtil;
		private FileUtil  														_fileUtil;
		private LogEvent														_logEvent;

		/// <summary>
		/// Reset to checkout-or-read-only in every Execute that passes the host checks, so a value
		/// assigned through AttemptFileOperation beforehand does not survive that call.
		/// </summary>
		private EnumAttemptFileOperation										m_enumAttFileOps;

		private string															m_helpFile;
		private string															m_helpID;

		private string															m_sApplicationName;
		private string															m_sName;
		private string															m_sLabel;
        private string															m_sDescription;
		private string															m_sScreentip;
		private string															m_sSupertip;
		// The Original Document.
		private WSFile m_OriginalDocument;

		// The Revised Document.
		private WSFile m_RevisedDocument;

		// Where to put the comparison results.
		private Word.WdCompareDestination m_destination;

		// Level of detail to use for comparison.
		private Word.WdGranularity m_GranularityLevel;

		// Formating changes
		private bool m_CompareFormatting;

		// Case
		private bool m_CompareCaseChanges;

		// White Space
		private bool m_CompareWhiteSpace;

		// Tables
		private bool m_CompareTables;

		// Headers
		private bool m_CompareHeaders;

		// Footnotes
		private bool m_CompareFootnotes;

		// Text boxes
		private bool m_CompareTextboxes;

		// Fields
		private bool m_CompareFields;

		// Comments
		private bool m_CompareComments;

		// The name of the revisor
		private string m_RevisedAuthor;

		// Whether or not to reject all formatting warnings
		private bool m_ignoreAllComparisonWarnings;

		// Word only
		// Moves
		private bool m_CompareMoves;

		// The name of the original author.
		private string m_OriginalAuthor;

		// Which document should the formatting come from
		private Word.WdMergeFormatFrom m_FormatForm;


		//Constructor Function
		public WSCompareMergeFiles()
		{
			// Starts with the combine-documents caption and the compare bitmap pair; the mode
			// starts as MOBILEWEB1, which Execute refuses until ApplicationMode is set or the
			// OnSnapConnect step yields another mode.
			m_caption = LocalizableResources.Jaldenex_WorkSiteCombineDocuments;
			m_sImage  = "compare.bmp";
			m_sMask   = "compare_mask.bmp";
			m_bVisible = true;
			m_hParentWnd = 0;
			m_enabled = true;
			_appMode = EnumApplicationMode.MOBILEWEB1;
			_miscUtil = new MiscUtil();
			_fileUtil = new FileUtil();
			_logEvent = new LogEvent();

			m_enumAttFileOps = EnumAttemptFileOperation.FILE_OPS_CHECKOUT_OR_CHECKOUT_READONLY;

			// ToString is not overridden here, so it returns the fully qualified type name, and
			// that becomes Name.
			m_sName			= ToString();
			m_sLabel = LocalizableResources.LABEL_COMPAREMERGE;
			m_sScreentip	= "";
			m_sDescription	= m_sSupertip	= LocalizableResources.SUPERTIP_COMPAREMERGE_DOC;
		}

		public WSFile OriginalDocument 
		{
			get {return this.m_OriginalDocument;}
			set {this.m_OriginalDocument = value;}
		}
		public WSFile RevisedDocument 
		{
			get {return this.m_RevisedDocument;}
			set {this.m_RevisedDocument = value;}
		}
		public Word.WdCompareDestination destination 
		{
			get{return this.m_destination;}
			set{this.m_destination = value;}
		}

		public Word.WdGranularity GranularityLevel 
		{
			get{return this.m_GranularityLevel;}
			set{this.m_GranularityLevel = value;}
		}
		public bool CompareFormatting 
		{
			get{return this.m_CompareFormatting;}
			set {this.m_CompareFormatting = value;}
		}
		public bool CompareCaseChanges 
		{
			get{return this.m_CompareCaseChanges;}
			set{this.m_CompareCaseChanges = value;}
		}
		public bool CompareWhiteSpace 
		{
			get{return this.m_CompareWhiteSpace;}
			set{this.m_CompareWhiteSpace = value;}
		}
		public bool CompareTables 
		{
			get{return this.m_CompareTables;}
			set{this.m_CompareTables = value;}
		}
		public bool CompareHeaders 
		{
			get{return this.m_CompareHeaders;}
			set{this.m_CompareHeaders = value;}
		}
		public bool CompareFootnotes 
		{
			get{return this.m_CompareFootnotes;}
			set{this.m_CompareFootnotes = value;}
		}
		public bool CompareTextboxes 
		{
			get{return this.m_CompareTextboxes;}
			set{this.m_CompareTextboxes = value;}
		}
		public bool CompareFields 
		{
			get{return this.m_CompareFields;}
			set{this.m_CompareFields = value;}
		}
		public bool CompareComments 
		{
			get{return this.m_CompareComments;}
			set{this.m_CompareComments = value;}
		}
		public string RevisedAuthor 
		{
			get{return this.m_RevisedAuthor;}
			set{this.m_RevisedAuthor = value;}
		}
		public bool ignoreAllComparisonWarnings 
		{
			get{return this.m_ignoreAllComparisonWarnings;}
			set{this.m_ignoreAllComparisonWarnings = value;}
		}
		public bool CompareMoves
		{
			get{return this.m_CompareMoves;}
			set{this.m_CompareMoves = value;}
		}
		public string OriginalAuthor 
		{
			get{return this.m_OriginalAuthor;}
			set{this.m_OriginalAuthor = value;}
		}
		public Word.WdMergeFormatFrom FormatForm 
		{
			get{return this.m_FormatForm;}
			set{this.m_FormatForm = value;}
		}

		public string Name
		{
			get
			{
				return m_sName;
			}
		}

		public string Caption
		{
			get
			{ 

				// PowerPoint hosts get the compare-presentations caption; every other host gets
				// the combine-documents caption set in the constructor.
				if(MiscUtil.IsValidApplication(m_applicationObject,"powerpoint")) 
				{
					return LocalizableResources.Jaldenex_WorkSiteComparePresentations;
				}
				
				return m_caption;
			}
		}

		public bool Enabled
		{
			get
			{
				// Project and Visio hosts return the stored flag before the mode and container
				// checks, so neither check can disable the command there.
				if(MiscUtil.IsValidApplication(m_applicationObject,"Project") || MiscUtil.IsValidApplication(m_applicationObject,"Visio"))
				{
					return m_enabled;
				}

				// Only MOBILEWEB disables the command here; MOBILEWEB1 leaves it enabled, but
				// Execute still returns false in that mode.
				if(_appMode == EnumApplicationMode.MOBILEWEB)
				{
					return false;
				}
				else if(MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
				{
					return false;
				}

				return m_enabled;
			}
		}

		public string Image 
		{
			get 
			{ 
				return m_sImage; 
			}
		}
		public string Mask 
		{
			get 
			{ 
				return m_sMask; 
			}
		}

		public string ApplicationName
		{
			set 
			{ 
				
				m_sApplicationName	=		value;
				
			}
		}

		public object ApplicationObject 
		{
			set 
			{ 
				
				m_applicationObject	=		value;
				
			}
		}	

		public int ParentWindowHandle
		{
			set 
			{ 
				
				m_hParentWnd	=		value;
				
			}
		}

		public bool Visible
		{
			get 
			{
				// Only hosts without a ribbon control hide the command in MOBILEWEB mode; ribbon
				// hosts always get m_bVisible.
				if(!MiscUtil.IsRibbonControl(m_applicationObject))
				{
					if(_appMode == EnumApplicationMode.MOBILEWEB)
					{
						return false;
					}
				}

				return m_bVisible;
			}
		}

		public WSOptions WSOptions 
		{

			get 
			{
				return _wsOptions; 
			}

			set 
			{

				// Also stores the options in MiscUtil's static WSOptions, so code that reads them
				// through MiscUtil sees the same object.
				_wsOptions = MiscUtil.WSOptions = value; 
			}
		}	
		public EnumApplicationMode ApplicationMode 
		{

			set 
			{
				_appMode = value; 
			}
		}	

		public bool StatusChanged
		{
			get 
			{ 
				return m_bStatusChanged; 
			}
			
			set	
			{ 
				m_bStatusChanged = value; 
			}
		}

		public event EventHandler OnStatusChanged
		{
			// Subscriptions are accepted but not kept, so handlers added here are never invoked.
			add 
			{
            }
			remove 
			{
			}
		}

		public event EventHandler OnSnapConnect;

		public object WSCache 
		{
			get 
			{ 
				return m_oWSCache; 
			}
		
			set 
			{ 
				// A value that is not a WSCache throws InvalidCastException; null is stored as is.
				m_oWSCache	=	(WSCache)value;
			}
		}
		public string HelpFile
		{
			get 
			{
				return m_helpFile;
			}
			set 
			{
				m_helpFile	= 	value;
			}
		}

		public string HelpID
		{
			get 
			{
				return m_helpID;
			}
			set 
			{
				m_helpID	= 	value;
			}
		}
		public string Label
		{
			get
			{
				return m_sLabel;
			}
		}
		public string Description
		{
			get
			{
				return m_sDescription;
			}
		}
		public string Screentip
		{
			get
			{
				return m_sScreentip;
			}
		}
		public string Supertip
		{
			get
			{
				return m_sSupertip;
			}
		}

		//Execute Function
		public bool Execute(ref bool Cancel)
		{
			using (new EnableThemingInScope(true))
			{
				// Emptied first so that any early return below leaves SelectedFiles without files
				// from a previous run.
				if(m_aFiles!=null)
				{
					m_aFiles.Clear();
				}

				if(MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
				{
					return false;
				}

				m_bStatusChanged = false;
 				
				// Raised with null event args; afterwards the mode is recomputed from the current
				// _appMode through GetApplicationModeFromAppMode, before the mobile check runs.
				if(OnSnapConnect != null)
				{
					OnSnapConnect(this, null);

					_appMode	=	_miscUtil.GetApplicationModeFromAppMode(_appMode);
				}

				// Both mobile modes stop here, so with the constructor's MOBILEWEB1 default
				// Execute returns false unless the mode was changed first.
				if(this._appMode == EnumApplicationMode.MOBILEWEB || this._appMode == EnumApplicationMode.MOBILEWEB1)
				{
					return false;
				}

				// Only Word and PowerPoint hosts continue; any other host gets an error box and
				// false, with Cancel left unchanged.
				if(!MiscUtil.IsValidApplication(m_applicationObject,"powerpoint") && !MiscUtil.IsValidApplication(m_applicationObject,"word") ) 
				{
					WSMessageBox.Show	(	
											this.GetType().ToString(),
											LocalizableResources.IDS_COMPAREMERGE_APP_ERROR,
											"_miscUtil.IsValidApplication(m_applicationObject)"
										);

					return false;
				}

				m_enumAttFileOps		= EnumAttemptFileOperation.FILE_OPS_CHECKOUT_OR_CHECKOUT_READONLY;

				try
				{
					// The form receives the same cache, host object, mode and parent window this
					// command was given, so it runs in the same context.
					WSCompareForm oWSCompareForm	= new WSCompareForm(false);
					
					oWSCompareForm.WSCache = m_oWSCache;

					oWSCompareForm.ApplicationObject = this.m_applicationObject;

					oWSCompareForm.ApplicationMode = this._appMode;

					oWSCompareForm.ParentWindowHandle = this.m_hParentWnd;

					oWSCompareForm.Compare = false;

					oWSCompareForm.Text =LocalizableResources.IDS_COMBINE_TITLE;				

					if(oWSCompareForm.ShowDialog() == DialogResult.OK) 
					{

						m_RevisedDocument = oWSCompareForm.m_RevisedDocument;
						m_OriginalDocument = oWSCompareForm.m_OriginalDocument;

						// An empty path on either side is treated like Cancel; since the list was
						// emptied at the start, SelectedFiles then holds no files, or is null on a
						// first run.
						if(m_RevisedDocument.FullName.Length == 0 || m_OriginalDocument.FullName.Length == 0)
						{
							Cancel = true;
							return false;
						}
						if(m_aFiles == null)
						{
							m_aFiles = new WSFiles();
						}
					
						m_aFiles.Add(m_OriginalDocument);
						m_aFiles.Add(m_RevisedDocument);

						// CompareMoves, OriginalAuthor and FormatForm are not read from the form,
						// so they keep whatever was last assigned through their properties.
						m_destination = oWSCompareForm.m_destination;
						m_GranularityLevel = oWSCompareForm.m_Level;
						m_CompareFormatting = oWSCompareForm.m_chkCompareFormatting;
						m_CompareCaseChanges = oWSCompareForm.m_chkCompareCaseChanges;
						m_CompareWhiteSpace = oWSCompareForm.m_chkCompareWhiteSpace;
						m_CompareTables = oWSCompareForm.m_chkCompareTables;
						m_CompareHeaders = oWSCompareForm.m_chkCompareHeaders;
						m_CompareFootnotes = oWSCompareForm.m_chkCompareFootnotes;
						m_CompareTextboxes = oWSCompareForm.m_chkCompareTextboxes;
						m_CompareFields = oWSCompareForm.m_chkCompareFields;
						m_CompareComments = oWSCompareForm.m_chkCompareComments;
						m_RevisedAuthor = oWSCompareForm.m_RevisedAuthor;
						m_ignoreAllComparisonWarnings = oWSCompareForm.m_chkignoreAllComparisonWarnings;
					}
					else
					{
						// Any dialog result other than OK sets Cancel and returns false without
						// touching the stored documents or options.
						Cancel = true;
						return false;
					}

					return true;

				}
				
				catch(Exception e)
				{
					// The exception is logged and shown, but Cancel is not set; the method then
					// falls through to return false.
					LogHelper.PublishException(ExceptionType.EXCEPTION, e, string.Empty);

					using (new EnableThemingInScope(true))				
					{
						WSMessageBox.Show	(
												LocalizableResources.ERROR_COMPARE	+	 Environment.NewLine,
												e.GetType().ToString() + Environment.NewLine + e.Message,
											    ExceptionHelper.GetCompleteStackTrace(e)
											);
					}
				}						

				return false;
			}
		}

		/// <summary>
		/// Null until an Execute gets past the empty-path check; after that, the same instance is
		/// cleared and refilled on each call.
		/// </summary>
		public IWSFiles SelectedFiles
		{
			get 
			{ 
				return m_aFiles; 
			}
		}
		public EnumAttemptFileOperation AttemptFileOperation
		{
			get 
			{
				return m_enumAttFileOps;
			}

			set 
			{
				m_enumAttFileOps = value;
			}
		}
		public IWSFile ActiveFile
		{
			set 
			{ 
				// The as cast stores null for any value that is not a WSFile.
				_wsFile = value as WSFile; 
			}
		}
    }
}

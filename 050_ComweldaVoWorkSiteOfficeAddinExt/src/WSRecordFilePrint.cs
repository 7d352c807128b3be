using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	/// <summary>
	/// Summary description for RecordFilePrint.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSRecordFilePrint")]
	[Guid("BA91F1E1-5E5D-4710-9117-820F77B0C8F7")]
	[DefaultMember("Name")]
	public class WSRecordFilePrint : IWSFileHandler, IWSBaseInterface, IWSCommandNotifications
	{

		#region Data Member(s)

		//Caption that is shown to the user in the context menu
		private string m_caption = null;

		//Determines whether the command is currently enabled or not.
		private bool m_enabled;

		//Specifies whether the component is currently visible 
		//in the context menu or not.
		private WSCache m_oWSCache;
		/// <summary>
		/// Stored from the host but not read by this class.
		/// </summary>
		private int m_hParentWnd ;
		private object m_applicationObject;
		private bool m_bVisible ;
		private bool m_bStatusChanged ;
        string m_sImage;
        string m_sMask;

        private bool m_bNoCmdUI;

		private WSOptions _wsOptions;
		private EnumApplicationMode _appMode;

		//custom variables used by this command
		private IWSFile _wsFile = null;
        /// <summary>
        /// Created once in the constructor and reused for every Enabled query and Execute.
        /// </summary>
        private MiscUtil _miscUtil = null;
        private FileUtil _fileUtil = null;
        private LogEvent _logEvent = null;

        /// <summary>
        /// Defaults to PrintDocument. This operation is passed to the audit record unless the host
        /// overrides it.
        /// </summary>
        private EnumAttemptFileOperation m_enumAttFileOps;

        #endregion //Data Member(s)

        #region Construtor(s)/Destructor(s)
        /// <summary>
        /// The command starts enabled, visible and in Stealth mode until the host pushes the real
        /// mode.
        /// </summary>
        public WSRecordFilePrint()
		{
             m_caption = null;
             m_sImage = null;
             m_sMask = null;
             m_bVisible = true;
             m_hParentWnd = 0;
            m_enabled = true;

			 m_bNoCmdUI = true;
			 _appMode = EnumApplicationMode.Stealth;
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            m_enumAttFileOps = EnumAttemptFileOperation.PrintDocument;

            // Name is the type's ToString result, so it follows the full type name. The Name
            // summary ties it to the registry key name.
            m_sName = ToString();

            m_sLabel = m_sDescription = "";
            m_sScreentip = "";
            m_sSupertip = "";

		}//WSRecordFilePrint()
        #endregion //Construtor(s)/Destructor(s)

        #region IWSBaseInterface implementation
        /// <summary>  
		 ///  Stores the object (name) of this automation object. This must match with registry keyname.
		/// </summary>
		public string Name
		{
			get
			{
				return m_sName;
			}//get
		}//Name
		/// <summary>  
		///  Returns the caption to be displayed in the context menu
		/// </summary>
		public string Caption
		{
			get
			{
				return m_caption;
			}//get
		}//Caption

        /// <summary>
		///  Determines whether the command is enabled or not.
		///  Should return true in the enabled state.
		/// </summary>
		public bool Enabled
		{
			// The button is live only for an open document from the document system, outside
			// another container.
			get
			{
				//
				//  Disable Enabled() for Project and Visio since these applications are not event full yet
				//
				if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
				{
					// Project and Visio return the stored flag before any document check.
					return m_enabled;
				}

				if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
				{
					return false;
				}

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
				{
					return false;
				}

				//
				// if active document is not from WorkSite unconditionally disable this button
				//
				if (_wsFile != null && !_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
				{
					return false;
				}

				return m_enabled;
			}//get
		}//Enabled

        /// <summary>
		///  The picture to be displayed/shown to the user. Office 2003 user doesn't need to provide this. 
		///	 If not provided will use the Name instead for the menu display.
		/// </summary>
		public string Image
		{
			get
			{
                return m_sImage;
			}//get
		}//Image

        /// <summary>
        /// The picture to be displayed/shown to the user. Office 2003 user doesn't need to provide this. 
        ///	If not provided will use the Name instead for the menu display.
        /// </summary>
        public string Mask
		{
			get
			{
                return m_sMask;
			}//get
		}//Mask

        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }//set
        }//ApplicationName

        /// <summary>
		///  The calling application will pass me its object
		/// </summary>
		public object ApplicationObject
		{
            set
            {
                m_applicationObject = value;
            }//set
		}//ApplicationObject

        /// <summary>
		///  The calling application will pass the window handle of
		///	 the application in case the component wants to display UI.
		/// </summary>
		public int ParentWindowHandle
		{
			set
			{
				m_hParentWnd = value;
			}//set
		}//ParentWindowHandle

        /// <summary>
		///  Specifies whether my component should be visible or not
		///	 Should return true if the component is visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_bVisible ;
			}//get
		}//Visible

        public WSOptions WSOptions
		{
			get 
			{
				return _wsOptions;
			}
			set
			{
				_wsOptions = value;

                //set to MiscUtil
                MiscUtil.WSOptions = value;
			}
		}

        /// <summary>
		///  The applcation's mode Online(Connected), Offline(eDocs connection), Disconnected, or Stealth
		/// </summary>
		public EnumApplicationMode ApplicationMode
		{
			set
			{
				_appMode = value;
			}
		}//ApplicationMode

        /// <summary>
		///	true if and only if the object needs to inform DAgent and requires a refresh
		/// </summary>
		public bool StatusChanged
		{
			get
			{
				return m_bStatusChanged ;
			}
			set
			{
				m_bStatusChanged = value;
			}
		}//StatusChanged

        /// <summary>
		///	Windows Explorer will pass you Add-in cache using this property
		/// </summary>
		public object WSCache
		{
			get
			{
				return m_oWSCache ;
			}
			set
			{
                m_oWSCache = (WSCache)value;
			}
		}//WSCache

        private string m_helpFile;
		public string HelpFile
		{
			get
			{
				return m_helpFile;
			}
			set
			{
				m_helpFile = value;
			}
		}

		private string m_helpID;
		public string HelpID
		{
			get
			{
				return m_helpID;
			}
			set
			{
				m_helpID = value;
			}
		}

		private string m_sApplicationName;
		private string m_sName;

        // label of menu item
		private string m_sLabel;
		public string Label
		{
			get
			{
				return m_sLabel;
			}
		}

        // description of COM object
		private string m_sDescription;
		public string Description
		{
			get
			{
				return m_sDescription;
			}
		}

        // Tooltip for Ribbon button
		private string m_sScreentip;
		public string Screentip
		{
			get
			{
				return m_sScreentip;
			}
		}

        // second sentence of tooltip for Ribbon button
		private string m_sSupertip;
        public string Supertip
        {
			get
			{
				return m_sSupertip;
			}
        }
        #endregion //IWSBaseInterface implementation

        #region IWSMenuHandler implementation
        /// <summary> 
		/// Triggered/called when a user clicks in the context menu or toolbar 
		/// or on button corresponding to this command.
		/// </summary>
		public bool Execute(ref bool Cancel)
		{

			// false unless proved otherwise
			m_bStatusChanged = false;

			// _wsFile should be initialized via ActiveFile()
			// prior to call to this method.
			if (_wsFile == null)
			{	
				// No host-supplied file. The user is warned and false is returned.
				MessageBox.Show(Properties.LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, Properties.LocalizableResources._WORKSITE,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

            // Update Print History won't work on Local Document
            if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
            {
				// A local document is skipped but returns true, so the host does not treat it as a
				// failure.
				return true;
			}

			// get the latest app mode
			if (OnSnapConnect != null)
			{
				// Subscribers can refresh connection state before the mode is re-derived below.
				// Without subscribers the last pushed mode is used as is.
				OnSnapConnect(this, null);

				_appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
			}
            //
            // in online only mode
            //
            if (_appMode != EnumApplicationMode.Online)
            {
                // Audit history is written only when Online. Other modes succeed silently.
                return true;
            }

            // update the print history
			try
			{
				return _miscUtil.RecordAuditTrial(m_oWSCache, m_applicationObject, m_sApplicationName, _wsFile.FullName, m_enumAttFileOps, _wsFile.FileType);
			}
			catch (Exception ex)
			{
				LogHelper.PublishException(ExceptionType.SEH, ex);
				using(new EnableThemingInScope(true))
				{
					// The file path replaces %1 in the localized error text.
					WSMessageBox.Show(string.Concat(Properties.LocalizableResources.ERROR_DOCPRINTHISTORY.Replace("%1",_wsFile.FullName), Environment.NewLine), ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
				}
				return false;
			}

		}//Execute
        #endregion //IWSMenuHandler

        #region IWSFileHandler implementation

        /// <summary>
		///	Windows Explorer will use this to pass IAFile object to Add-in
		/// </summary>
		public IWSFile ActiveFile
		{
			set
			{
				_wsFile = value;
			}
		}//ActiveFile

        /// <summary>
		///	Windows Explorer will use this to pass EnumAttemptFileOperation value to Add-in
		/// </summary>
        public EnumAttemptFileOperation AttemptFileOperation
        {
            set
            {
                m_enumAttFileOps = value;
            }//set
            get
            {
                return m_enumAttFileOps;
            }//get
        }//AttemptFileOperation
        #endregion //IWSFileHandler


		#region new implementation


		#region Command Image

		/// <summary>
		///	Windows Explorer will pass you true/false using this property
		/// </summary>
		public bool NoCmdUI
		{
			set
			{
				m_bNoCmdUI = value;
			}
		}//NoCmdUI

		#endregion //Command Image

		#region Notification Event

		public event EventHandler OnSnapConnect;
		/// <summary>
		/// Empty accessors, so subscribing does nothing and this command never raises status
		/// changes.
		/// </summary>
		public event EventHandler OnStatusChanged 
		{
			add{}
			remove{}
		}

		#endregion //Notification Event

		#endregion //new implementation	
	}
}

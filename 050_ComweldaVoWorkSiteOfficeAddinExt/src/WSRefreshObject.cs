using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	/// <summary>
	/// Summary description for RefreshObject.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSRefreshObject")]
	[Guid("C739F0FE-3074-4591-8A43-EFD0408B3117")]
	[DefaultMember("Name")]

	public class WSRefreshObject: IWSFileHandler, IWSBaseInterface 
	{

		#region Data Member(s)

		//Caption that is shown to the user in the context menu
		private string m_caption ;

		//Determines whether the command is currently enabled or not.
		private  bool m_enabled ;

		//Specifies whether the component is currently visible 
		//in the context menu or not.
		private WSCache m_oWSCache;
		private int m_hParentWnd;
		private object m_applicationObject;
		private  bool m_bVisible ;
		private bool m_bStatusChanged ;
		string m_sImage;
		string m_sMask;

        private WSOptions _wsOptions;
		private  EnumApplicationMode _appMode;

        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;

        #endregion //Data Member(s)

        #region Construtor(s)/Destructor(s)
        /// <summary>
        /// The label and supertip reuse the About command's resources. The caption is empty rather
        /// than null.
        /// </summary>
        public WSRefreshObject()
		{

			m_caption = "";

            m_sImage = null;
			m_sMask = null;

			m_bVisible = true ;
			m_hParentWnd = 0;
			m_enabled = true ;
			_appMode = EnumApplicationMode.Stealth;

            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_sName = ToString();

            m_sLabel = Properties.LocalizableResources.LABEL_ABOUT; // reuse the label used by About
            m_sScreentip = "";
            m_sDescription = m_sSupertip = Properties.LocalizableResources.SUPERTIP_ABOUT;
        }
        #endregion //Construtor(s)/Destructor(s)

        #region IWSBaseInterface implementation

        public EnumApplicationMode ApplicationMode
		{
			set
			{
				_appMode = value;
			}
		}//ApplicationMode

        private string m_sApplicationName;
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }//ApplicationName

        public object ApplicationObject
		{
			set
			{
				m_applicationObject = value;
			}//set
		}//ApplicationObject

        /// <summary>
		///  Returns the caption to be displayed in the context menu
		/// </summary>
		public string Caption
		{
			get
			{
				return m_caption;
			}
		}//Caption

        /// <summary>
		///  Returns the description for the command.
		///  Will be displayed in the status bar.
		/// </summary>
        private string m_sDescription;
		public string Description
		{
			get
			{
				return m_sDescription;
			}
		}//Description

        /// <summary>
		///  Determines whether the command is enabled or not.
		///  Should return true in the enabled state.
		/// </summary>
		public bool Enabled 
		{
			get
			{
				return m_enabled ;
			}
		}//Enabled

		/// <summary>
		/// Requests a refresh of the checked-out document's local copy from the document system.
		/// Returns true in Online, Offline and Disconnected modes and false in Stealth or any other
		/// mode.
		/// </summary>
		public bool Execute(ref bool Cancel)
		{
            bool fRetVal = false;
            try
            {
                //Get The File Name using the ActiveFile property of the IAFile interface
                if (null != m_wsFile.FullName)
                {
                        switch (_appMode)
                        {
                            case EnumApplicationMode.Online:
                            case EnumApplicationMode.Offline:
                                try
                                {
                                    // FullName is passed to GetObjectBySID. The "as" casts give
                                    // null for other object kinds, and the Refresh call then
                                    // throws into the inner catch.
                                    IManDocument thedoc = (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS as IManDMS).GetObjectBySID(m_wsFile.FullName) as IManDocument;
                                    INRTDocument nrtdoc = thedoc as INRTDocument;
                                    nrtdoc.Refresh();
                                }
                                catch(Exception ex)
                                {
                                    // A refresh failure is only logged. The outer message box is
                                    // not shown and the command still reports success.
                                    LogHelper.PublishException(ExceptionType.SEH, ex);
                                }
                                fRetVal = true;
                                break;
                            // Disconnected skips the refresh but counts as success.
                            case EnumApplicationMode.Disconnected:
                                fRetVal = true;
                                break;
                        }//switch

                }//if (null != m_wsFile.FullName)


            }//try
			catch(Exception ex)
			{
				LogHelper.PublishException(ExceptionType.SEH, ex);
				using(new EnableThemingInScope(true))
				{
					WSMessageBox.Show(string.Concat(Properties.LocalizableResources.ERROR_REFRESHOBJECT.Replace("%1",m_wsFile.FullName), Environment.NewLine), ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
				}
				fRetVal = false;
			}//catch

            return fRetVal;

		}//Execute

        private string m_helpFile;
		public string HelpFile
		{
			set
			{
				m_helpFile = value;
			}
			get
			{
				return m_helpFile;
			}
		}//HelpFile

        private string m_helpID;
		public string HelpID
		{
			set
			{
				m_helpID = value;
			}
			get
			{
				return m_helpID;
			}
		}// HelpID

        public string Image
		{
			get
			{
				return m_sImage;
			}
		}//Image

        private string m_sLabel;
        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        public string Mask
		{
			get
			{
				return m_sMask;
			}
		}
        private string m_sName;
		public string Name
		{
			get
			{
				return m_sName;
			}
		}

        public int ParentWindowHandle
		{
			set
			{
				m_hParentWnd = value;
			}
		}//ParentWindowHandle

        private string m_sScreentip;
        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }
        
        private string m_sSupertip;
        public string Supertip
        {
            get
            {
                return m_sSupertip;
            }
        }

        /// <summary>  
		///	 true if and only if the object needs to inform DAgent and requires a refresh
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
		///  Specifies whether my component should be visible or not.
		///  Should return true if the component is visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_bVisible ;
			}
		}//Visible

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

        public WSOptions WSOptions
		{
			get 
			{
				return _wsOptions;
			}
			set
			{
				_wsOptions = value;
			}
		}

        #endregion //IWSBaseInterface implementation

        #region IWSFileHandler implementation
        /// <summary>
        ///	Windows Explorer will use this to pass IAFile object to Add-in
        /// </summary>
        private IWSFile m_wsFile;
        public IWSFile ActiveFile
        {
            set
            {
                m_wsFile = value;
            }
        }//ActiveFile

        private bool m_bNoCmdUI;
        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
            }
        }//NoCmdUI
        #endregion //IWSFileHandler implementation

        #region new implementation

        /// <summary>
        /// Stored for the interface. Execute does not read it.
        /// </summary>
        private EnumAttemptFileOperation m_enumAttFileOps;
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

        #endregion //new implementation

    }
}

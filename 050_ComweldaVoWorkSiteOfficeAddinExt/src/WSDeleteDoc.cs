/*
 * Deletes the active WorkSite document when the host is online and the document passes a size
 * gate, and reports the outcome through StatusChanged. The host sets ActiveFile, ApplicationMode
 * and optionally ZeroByteCondition, then calls Execute. Execute resolves the file path to a server
 * document, unlocks it for deletion through MiscUtil and asks its database to delete that number
 * and version. The return value says whether those steps were reached, while StatusChanged carries
 * the result of the delete call itself.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	[Guid("D73FCF70-971D-4cc6-BC4F-7792810A662A"), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSDeleteDoc")]
	[ClassInterface(ClassInterfaceType.None), DefaultMember("Name"), ComVisible(true)]
	internal class WSDeleteDoc : IWSDeleteDocHandler, IWSFileHandler, IWSBaseInterface
	{
		private string				m_caption;
		private bool				m_enabled;
		private WSCache				m_oWSCache;
		private int					m_hParentWnd;
		private object				m_applicationObject;
		private bool				m_bVisible;
		private bool				m_bStatusChanged;
		private string				m_sImage;
		private string				m_sMask;
		private WSOptions			_wsOptions;
		private EnumApplicationMode	_appMode;
		private MiscUtil			_miscUtil;
		private FileUtil			_fileUtil;
		private LogEvent			_logEvent;

		private string				m_helpFile;
		private string				m_helpID;

		private string				m_sApplicationName;
		private string				m_sName;
		private string				m_sLabel;
		private string				m_sDescription;
		private string				m_sScreentip;
		private string				m_sSupertip;

		private IWSFile				m_wsFile;
		private EnumAttemptFileOperation m_enumAttFileOps;
		private bool				m_bNoCmdUI;
		private bool				m_bZeroByteCondition;

		public WSDeleteDoc()
		{
			m_caption		= "";
			m_sImage		= null;
			m_sMask			= null;
			m_bVisible		= true;
			m_hParentWnd	= 0;
			m_enabled		= true;
			_appMode		= EnumApplicationMode.MOBILEWEB1;
			_miscUtil		= new MiscUtil();
			_fileUtil		= new FileUtil();
			_logEvent		= new LogEvent();

			m_sName			= ToString();
			m_sLabel		= LocalizableResources.LABEL_ABOUT;
			m_sScreentip	= "";
			m_sDescription	= m_sSupertip = LocalizableResources.SUPERTIP_ABOUT;

			// The gate starts on, so a new instance deletes only documents whose size is at most 1
			// until ZeroByteCondition is set to false.
			m_bZeroByteCondition = true;
		}

		public EnumApplicationMode ApplicationMode
		{
			set
			{
				_appMode = value;
			}
		}

		public string ApplicationName
		{
			set
			{
				m_sApplicationName = value;
			}
		}

		public object ApplicationObject
		{
			set
			{
				m_applicationObject = value;
			}
		}

		public string Caption
		{
			get
			{
				return m_caption;
			}
		}

		public string Description
		{
			get
			{
				return m_sDescription;
			}
		}

		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
		}

		/// <summary>
		/// A null ActiveFile, a lookup that yields nothing, or any other failure throws inside the
		/// try and comes back as false; Cancel is never changed.
		/// </summary>
		public bool Execute(ref bool Cancel)
		{
			try
			{
				if(m_wsFile.FullName == null)
				{
					return false;
				}

				if(!_fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
				{
					return false;
				}

				NRTDocument nrtDocument = null;

				// Only ONLINE mode reaches the server lookup; every other mode, including the
				// constructor's MOBILEWEB1 default, returns false.
				if(_appMode == EnumApplicationMode.ONLINE)
				{
					nrtDocument = MiscUtil.OnlineGetDocumentFromFilename(m_wsFile.FullName);
				}
				else
				{
					return false;
				}

				//	Only empty documents may be deleted while the zero byte condition is set.
				if(m_bZeroByteCondition && nrtDocument.Size > 1)
				{
					return false;
				}

				// A result that is not an IManDocument makes document null, and reading its
				// Database then throws, which the catch turns into false.
				IManDocument document	= nrtDocument as IManDocument;
				IManDatabase database	= document.Database;

				// document is passed by ref, so the Number and Version used for the delete come
				// from whatever reference AlwaysUnlockDocument leaves; if unlocking returns false,
				// nothing is deleted but Execute still returns true.
				if(document != null && _miscUtil.AlwaysUnlockDocument(ref document, m_wsFile.FullName, EnumAttemptFileOperation.FILE_OPS_DELETE))
				{
					StatusChanged = database.DeleteDocument(document.Number, document.Version);
				}

				return true;
			}
			catch
			{
				return false;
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
				m_helpFile = value;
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
				m_helpID = value;
			}
		}

		public string Image
		{
			get
			{
				return m_sImage;
			}
		}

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
		}

		public string Screentip
		{
			get
			{
				return m_sScreentip;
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

		public string Supertip
		{
			get
			{
				return m_sScreentip;
			}
		}

		public bool Visible
		{
			get
			{
				return m_bVisible;
			}
		}

		public object WSCache
		{
			get
			{
				return m_oWSCache;
			}
			set
			{
				m_oWSCache = (WSCache)value;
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
				_wsOptions = value;
			}
		}

		public IWSFile ActiveFile
		{
			set
			{
				m_wsFile = value;
			}
		}

		public bool NoCmdUI
		{
			set
			{
				m_bNoCmdUI = value;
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

		public bool ZeroByteCondition
		{
			set
			{
				m_bZeroByteCondition = value;
			}
		}
	}
}

/*
 * Registers servers through the shared WSApplication when the user runs this command. Execute
 * disables the Office windows for the duration, clears the register flag and raises OnSnapConnect.
 * It then re-derives the application mode and calls RegisterServers only if the mode is Online and
 * the flag is not set. A finally block always re-enables the windows and clears the flag again.
 * The other members return fixed strings or resources, or hold values the host sets.
 */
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
	/// Summary description for WSRegisterServers.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSRegisterServers")]
	[Guid("C10D8572-B9BA-44ee-9BC5-7ED93E668DD9")]
	[DefaultMember("Name")]

	public class WSRegisterServers : IWSBaseInterface, IWSCommandNotifications
	{

		#region Properties and Data Member(s)


		/// <summary>
		///  Stores name of this automation object. This must match registry keyname.
		/// </summary>
		public string Name
		{
			get
			{
				// Fixed literal; per the summary above, it has to match the registry key name.
				return "Name - Register Servers";
			}//get
		}//Name

		/// <summary>
		///  Returns the caption to be displayed in the context menu.
		/// </summary>
		public string  Caption
		{
			get
			{		
				return Properties.LocalizableResources.IDS_REGISTER_UNREGISTER;
			}

		}//Caption

		/// <summary>
		///  Returns the description for the command.
		///  Will be displayed in the status bar.
		/// </summary>
		public string Description
		{
			get
			{
				return "Description for Register/Unregiser Servers";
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
                // Reads the mode last set by the host or last refreshed by Execute; Offline and
                // Disconnected disable the command.
                return _appMode==EnumApplicationMode.Online||_appMode==EnumApplicationMode.Stealth;
            }
		}

		/// <summary>
		/// Always returns true, even after an error, which is reported only through the log and the
		/// message box; Cancel is never touched.
		/// </summary>
		public bool Execute( ref bool Cancel)
		{
            global::Jaldenex.Worksite.Common.WSApplication oWSApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            try
            {
                // The matching re-enable sits in finally, so the windows come back even when
                // registration throws.
                MiscUtil.EnableOfficeWindows(false);

                // Clearing the flag here and again in finally leaves it cleared around every run
                // of this command.
                oWSApp.ResetRegisterServersFlag();

                /// get latest app mode
                if (OnSnapConnect != null)
                {
                    // Raised with this as sender and null arguments, before the mode is re-read,
                    // so that handlers can act before the check below.
                    OnSnapConnect(this, null);
                }

                MiscUtil _miscUtil = new MiscUtil();
                // The refreshed mode is stored back into _appMode, so it also changes what Enabled
                // reports afterwards.
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);

                /// register if not registered
                if (!oWSApp.IsRegisterServersFlagSet())
                {
                    /// register only when Online
                    switch (_appMode)
                    {
                        // Only Online registers; every other mode leaves the servers and
                        // StatusChanged untouched.
                        case EnumApplicationMode.Online:
                            oWSApp.RegisterServers();
                            // Execute never sets this back to false; it stays true until the host
                            // writes StatusChanged.
                            _bStatusChanged = true;
                            break;
                    }
                }
            }//try
            catch (Exception ex)
			{
				LogHelper.PublishException(ExceptionType.SEH, ex);
				using(new EnableThemingInScope(true))
				{
					// Shows the localized error text with the exception type, message and full
					// stack trace inside a theming scope.
					WSMessageBox.Show(string.Concat(Properties.LocalizableResources.ERROR_REGISTERSERVERS, Environment.NewLine), ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
				}

			}
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                oWSApp.ResetRegisterServersFlag();
            }

			return true;

		}//Execute

        /// <summary>
        /// Holds the enum's default value until the host assigns ApplicationMode.
        /// </summary>
        EnumApplicationMode _appMode;
        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }//set
        }//ApplicationMode

        string _appName = string.Empty;
        public string ApplicationName
        {
            set
            {
                _appName = value;
            }//set
        }//ApplicationName

        object _appObject;
        public Object ApplicationObject
        {
            set
            {
                _appObject = value;
            }//set
        }//ApplicationObject

		public string HelpFile
		{
			set
			{
				_helpFile = value;
			}
			get
			{
				return _helpFile;
			}
		}//HelpFile

        string  _helpFile = string.Empty;

		public string HelpID
		{
			set
			{
				_helpID = value;
			}
			get
			{
				return _helpID;
			}
		}// HelpID

        string _helpID = string.Empty;

		public string Image
		{
			get
			{
				// Image and Mask return fixed bitmap file names rather than resources.
				return "register16.bmp";
			}
		}//Image

        public string Label
		{
			get
			{
				return Properties.LocalizableResources.LABEL_REGISTER_UNREGISTER;
			}
		}//Label

		public string Mask
		{
			get
			{
				return "register16_mask.bmp";
			}
		}//Mask

        int _hParenWindow;
		public int ParentWindowHandle
		{
			set
			{
				_hParenWindow = value ;
			}
		}//ParentWindowHandle

        public string Screentip 
		{
			get
			{
				return "Screentip - Register Servers";
			}
		}
		
		public string Supertip
		{
			get
			{
                return Properties.LocalizableResources.SUPERTIP_REGISTER_UNREGISTER;
			}

		}//Supertip

		public bool StatusChanged
		{
			get
			{
				return _bStatusChanged ;
			}
			set
			{
				_bStatusChanged = value;
			}
		}//StatusChanged
        bool _bStatusChanged;

		public bool Visible
		{
			get
			{
				return true ;
			}
		}//Visible

		public object WSCache
		{
			set
			{
				_wsCache = value ;
			}
			get
			{
				return _wsCache ;
			}
		}//WSCache

		object _wsCache;

		WSOptions _wsOptions;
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

		/// <summary>
		/// Raised only from Execute, and only when a handler is attached.
		/// </summary>
		public event EventHandler OnSnapConnect;

		/// <summary>
		/// The empty add and remove accessors discard every handler, so this event is never raised.
		/// </summary>
		public event EventHandler OnStatusChanged 
		{
			add{}
			remove{}
		}

		#endregion //Properties and Data Member(s)


	}//class WSRegisterServers
}

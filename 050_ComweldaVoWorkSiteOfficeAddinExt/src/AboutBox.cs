/*
 * Fills in an about dialog for an add-in hosted in another application: the window title, the
 * version label, the operating-mode label, the logo and a list of sessions with their users.
 * Callers pass in context through write-only properties (application name, file location, mode,
 * host object, cache and options) and then call Initialize, which reads that state to fill the
 * controls. The chosen mode decides where the session rows come from: the DMS sessions for online
 * or mobile use, the portable session for offline use, or a single placeholder row otherwise. The
 * version text prefers the file at the given location and falls back to this assembly's own file
 * version attribute.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using System.Diagnostics;
using System.Drawing;
using iManExt;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using iPortable;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Leaves building its controls to the base class; the setters below and Initialize write into
    /// those inherited controls, such as lblAppMode, logoPictureBox, lblVersion and lvwSession.
    /// </summary>
    public class AboutBox : LocalizableAboutBox
    {
        //---- Begin Changes: 9.0 Hub Integration ----
        WSCache _wsCache = null;
        WSOptions _wsOptions = null;
        //---- End Changes: 9.0 Hub Integration ----
        EnumApplicationMode _appMode = EnumApplicationMode.OnSite;
        object _applicationObject = null;
        string _applicationName = null;
        MiscUtil _miscUtil = null;
        /// <summary>
        /// Path of a file whose version resource is shown; it stays null until FileLocation is set,
        /// and then FileVersion falls back to the assembly attribute.
        /// </summary>
        string m_sFileLocation = null;

        /// <summary>
        /// Only resets the name and creates the helper; all other context arrives through the
        /// properties before Initialize runs.
        /// </summary>
        public AboutBox()
        {
            _applicationName = null;
            _miscUtil = new MiscUtil();
        }

        #region Assembly Attribute Accessors

        private string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Returns the four-part assembly version, which can differ from the file version that
        /// Initialize shows in the version label.
        /// </summary>
        private string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Each of these accessors returns an empty string when the attribute is absent and
        /// otherwise reads only the first one found.
        /// </summary>
        private string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        private string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        private string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        private string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        #endregion

        //---- Begin Changes: 9.0 Hub Integration ----
        internal object WSCache
        {
            get
            {
                return _wsCache;
            }
            set
            {
                // The cast throws InvalidCastException for any non-null value that is not a
                // WSCache; null passes through and makes UserInfo return null.
                _wsCache = (WSCache)value;
            }
        }
        
        internal WSOptions WSOptions
        {
            set
            {
                // Sets a static property on MiscUtil as well as this form's field, so the value is
                // visible beyond this dialog instance and the last one assigned replaces earlier
                // ones.
                MiscUtil.WSOptions = value;
                _wsOptions = value;
            }
        }
        //---- End Changes: 9.0 Hub Integration ----

        //---- Begin Changes: 9.1 Ext config param ----
        private string DialogTitle
        {
            get
            {
                // Picks the alternate title only when a name has been set and its lowercase form
                // contains the substring tested here; a null or empty name, or any other host,
                // gets the general title.
                if (_applicationName != null && _applicationName.Length > 0 && _applicationName.ToLower().Contains("acrobat"))
                {
                    return LocalizableResources.IDS_ABOUT_ACROBAT;
                }

                return LocalizableResources.IDS_ABOUT_OFFICE;
            }
        }
        //---- End Changes: 9.1 Ext config param ----

        #region TKPG-1881

        private string FileVersion
        {
            get
            {

                // File.Exists returns false for a null or empty path, so an unset FileLocation
                // goes straight to the fallback below.
                if (File.Exists(m_sFileLocation))
                {
                    FileVersionInfo fileVer = FileVersionInfo.GetVersionInfo(m_sFileLocation);

                    if (fileVer != null)
                    {
                        return fileVer.FileVersion;
                    }

                }

                // Falls back to this assembly's AssemblyFileVersion attribute; indexing the first
                // element throws if the assembly carries no such attribute.
                return ((AssemblyFileVersionAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0]).Version;
            }
        }

        private string UserInfo
        {
            get
            {
                // Returns null when no cache was set; otherwise it prefers the cached logged-on
                // user and uses the Windows account name when that entry is missing or empty.
                if (this._wsCache != null)
                {
                    object obj = this._wsCache.ItemByName("LoggedOnUser");
                    if (obj == null || obj.ToString().Length == 0)
                    {
                        return Environment.UserName;
                    }
                    return obj.ToString();
                }
                return null;
            }
        }

        private string GetClusterName()
        {
            WSCache cache = _wsCache;
            string clusterName = "";

            return clusterName;

        }

        #endregion
        void btnWorkSiteInfo_Click(object sender, EventArgs e)
        {
            

        }
        #region TKPG-1881

        internal EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
                string appMode = LocalizableResources.AppMode_Unknown;
                // Maps each known mode to its localized label; any other enum value keeps the
                // unknown label.
                if (_appMode == EnumApplicationMode.OnSite)
                    appMode = LocalizableResources.AppMode_Online;
                else if (_appMode == EnumApplicationMode.Mobile)
                    appMode = LocalizableResources.AppMode_Mobile;
                else if (_appMode == EnumApplicationMode.Offline)
                    appMode = LocalizableResources.AppMode_Offline;
                else if (_appMode == EnumApplicationMode.Local)
                    appMode = LocalizableResources.AppMode_Local;

                // Writes straight into the label, so this setter needs the base form's controls to
                // exist already; Initialize does not overwrite this text later.
                lblAppMode.Text = appMode;

            }
        }

        internal object ApplicationObject
        {
            set
            {
                _applicationObject = value;
                // The logo is replaced only when a non-null host object is given; setting null
                // leaves the previous image.
                if (_applicationObject != null)
                {

                    int dpiScale = GetCurrentDPIScale();
                    // Picks the bitmap sized for the scale bucket from GetCurrentDPIScale; any
                    // other value, which in practice is 96, uses the base image.
                    switch (dpiScale)
                    {
                        case 120:
                            logoPictureBox.Image = Properties.LocalizableResources._2015_office_top_120;
                            break;
                        case 144:
                            logoPictureBox.Image = Properties.LocalizableResources._2015_office_top_144;
                            break;
                        case 168:
                            logoPictureBox.Image = Properties.LocalizableResources._2015_office_top_168;
                            break;
                        case 192:
                            logoPictureBox.Image = Properties.LocalizableResources._2015_office_top_192;
                            break;
                        default:
                            logoPictureBox.Image = Properties.LocalizableResources._2015_office_top_96;
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Estimates display scaling from the system icon size, which is 32 pixels at 100 percent,
        /// and sorts it into one of the buckets 96, 120, 144, 168 or 192. With integer arithmetic,
        /// a 40-pixel icon gives 40*100/32 = 125, which is under 137 and returns 120; a 48-pixel
        /// icon gives 150 and returns 144; a 32-pixel icon gives 100 and returns 96.
        /// </summary>
        private int GetCurrentDPIScale()
        {
            // Retrieve the width and height of a system icon. 
            var size = SystemInformation.IconSize;
            var systemSize = 100;
            // Retrieve the DPI and cast it into an int
            var currentDPI = (size.Height * systemSize) / 32;
            // The cut-offs sit about halfway between 100, 125, 150, 175 and 200 percent, so each
            // scale rounds to its nearest bucket.
            if (currentDPI < 112)
            {
                return 96;
            }
            else if (currentDPI < 137)
            {
                return 96 + 24;
            }
            else if (currentDPI < 162)
            {
                return 96 + 48;
            }
            else if (currentDPI < 187)
            {
                return 96 + 72;
            }
            return 96 + 96;
        }

        internal string ApplicationName
        {
            set
            {
                _applicationName = value;
            }
        }

        internal string FileLocation
        {
            set
            {
                this.m_sFileLocation = value;
            }
        }

        #endregion
        
        /// <summary>
        /// Must run after the context setters, because the title, version, session source and
        /// fallback user all come from the fields they fill; calling it again rebuilds the session
        /// list from scratch.
        /// </summary>
        internal void Initialize()
        {
            //---- Begin Changes: 9.1 Ext config param ----
            //---- Begin Changes: 9.0 update version ----
            this.Text = DialogTitle;
            lblVersion.Text = FileVersion;
            //---- End Changes: 9.0 update version ---- 
            //---- End Changes: 9.1 Ext config param ----

            this.AccessibleRole = AccessibleRole.Dialog;
            #region TKPG-1881

            // Clearing first keeps repeated calls from appending duplicate rows.
            lvwSession.Items.Clear();

            if ((_appMode == EnumApplicationMode.Mobile) || _appMode == EnumApplicationMode.OnSite)
            {
                // Prefers the on-site DMS and tries the off-site one only when the first is
                // missing or is not an IManDMS.
                IManDMS dms = WSApplication.GetWSApplication().DMS as IManDMS;
                if (dms == null)
                    dms = WSApplication.GetWSApplication().OffSiteDMS as IManDMS;

                // Adds one row per session, with the server name and the user ID in that column
                // order.
                foreach (IManSession session in dms.Sessions)
                {
                    //Create a list item first
                    ListViewItem lvitem = new ListViewItem(new string[] { session.ServerName,
                                                                session.UserID });
                    //add the item to the listview
                    lvwSession.Items.Add(lvitem);
                }
            }
            else if (_appMode == EnumApplicationMode.Offline)
            {
                // The second slot is a placeholder, filled with the portable session's user or
                // with UserInfo when that is empty; UserInfo can itself be null when no cache was
                // set.
                String[] lvData = new string[] { LocalizableResources.IDS_PORTABLE_SESSION, "" };
                //Create a list item first
                NRTPortableSession iPortableSession = (NRTPortableSession)WSApplication.GetWSApplication().PortableSession;
                string strUserName = "";
                if (iPortableSession != null)
                {
                    strUserName = iPortableSession.UserID;
                }
                if (string.IsNullOrEmpty(strUserName))
                {
                    lvData[1] = UserInfo;
                }
                else
                {
                    lvData[1] = strUserName;
                }
                ListViewItem lvitem = new ListViewItem(lvData);
                //add the item to the listview
                lvwSession.Items.Add(lvitem);
            }
            else
            {
                // Any other mode, such as Local or an unknown value, shows a single row labelled
                // none, with the user taken from UserInfo.
                ListViewItem lvitem = new ListViewItem(new string[] { LocalizableResources.IDS_LABEL_NONE,
                                                                        UserInfo});
                //add the item to the listview
                lvwSession.Items.Add(lvitem);
            }
            #endregion TKPG-1881
        }
    }
}

/*
 * Implements a second COM-visible handler that collects four profile fields of the active document
 * into WSItemList for the caller, instead of running a dialog. The host sets ActiveFile,
 * ApplicationMode and the other properties as for WSEditProfile, then calls Execute. Execute
 * empties the list, checks the file, may raise OnSnapConnect, resolves the document through the
 * portable or online lookup, and then appends items for description, custom1, custom2 and comment
 * in that order. Each item is keyed by the numeric attribute ID and captioned from the database's
 * attribute definition through GetCaption. The caller reads WSItemList once Execute returns true.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Com.weldaVo.WorkSiteLib;
using Jaldenex.Worksite.Common;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// A Guid and ProgId distinct from WSEditProfile let both classes be registered side by side;
    /// this class has no DefaultMember.
    /// </summary>
    [ComVisible(true), Guid("B18A292B-EEAD-4d21-96C8-FE0C0F18B51A"), ClassInterface(ClassInterfaceType.None), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSEditProfile2")]
    public class WSEditProfile2 : IWSFileHandler2
    {
        // Fields
        private ArrayList _wsItemArray;
        private string m_caption;
        private bool m_enabled;
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private bool m_bNoCmdUI;
        private WSOptions _wsOptions;
        /// <summary>
        /// Chooses between the portable and online lookups in Execute, and in mobile mode
        /// suppresses the description suffix on custom fields.
        /// </summary>
        private EnumApplicationMode _appMode;
        private Com.Jaldenex.Worksite.iManExt.enumAppMode _appConnectMode;
        private WSApplication _wsApp;
        private IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        // Events
        public event EventHandler OnStatusChanged
        {
            // Both accessors are empty, so handlers attached here are not kept and this class
            // never raises the event.
            add
            {
            }
            remove
            {
            }
        }
        /// <summary>
        /// Raised by Execute, with null event args, only when at least one handler is attached.
        /// </summary>
        public event EventHandler OnSnapConnect;

        // Methods
        public WSEditProfile2()
        {
            // The defaults match WSEditProfile, so both handlers show the same caption, image and
            // texts.
            this.m_caption = LocalizableResources.Jaldenex_WorkSiteEditProfile;
            this.m_sImage = "dispdoc.bmp";
            this.m_sMask = "dispdoc_mask.bmp";
            this.m_bVisible = true;
            this.m_hParentWnd = 0;
            this.m_enabled = true;
            this.m_bNoCmdUI = false;
            this._wsApp = WSApplication.GetWSApplication();
            this._appConnectMode = _wsApp.ApplicationMode;
            this._miscUtil = new MiscUtil();
            this._fileUtil = new FileUtil();
            this._logEvent = new LogEvent();
            this.m_enumAttFileOps = EnumAttemptFileOperation.foEditProfile;
            // Name becomes the full type name,
            // "Com.weldaVo.WorkSiteOfficeAddinExt.WSEditProfile2".
            this.m_sName = base.ToString();
            this.m_sLabel = LocalizableResources.LABEL_EDITPROFILE;
            this.m_sScreentip = "";
            this.m_sDescription = this.m_sSupertip = LocalizableResources.SUPERTIP_EDITPROFILE;
        }

        /// <summary>
        /// The list is created on first use and cleared on every later call before any check, so an
        /// early false return leaves it empty rather than holding the previous document's items.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            if (_wsItemArray == null)
                _wsItemArray = new ArrayList();
            else
                _wsItemArray.Clear();
            if (_wsFile == null)
            {
                MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            this.m_bStatusChanged = false;

            if (OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
                // snapconnect cause worksite reinitialize the ApplicationMode, so we must reset the mode to what it was before snapconnect
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }
            string path = _wsFile.FullName;
            if (!_fileUtil.IsWorkSiteDocument(path))
            {
                MessageBox.Show(LocalizableResources.IDS_NOT_WORKSITE_PROFILE_ONLINE.Replace("%1", path), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDoc;
            // Only emPortable uses the portable lookup; every other mode, emMobile and emOffline
            // included, uses the online lookup.
            if (_appMode == EnumApplicationMode.emPortable)
            {
                nrtDoc = MiscUtil.GetPortableDocumentFromPath(path);
            }
            else
            {
                nrtDoc = MiscUtil.OnlineGetPrintingDocumentFromFilename(path);
            }

            WSItem item = new WSItem();
            // Each item's Name is the attribute ID's integer value written as a decimal string,
            // not the enum member name.
            item.Name = ((int)Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidDescription).ToString();
            item.Object = nrtDoc.Description;
            item.Caption = GetCaption(nrtDoc.Database, Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidDescription);
            _wsItemArray.Add(item);

            // The as cast yields null when the document has no attribute for this ID or it is not
            // a custom attribute, and the item's value then becomes an empty string.
            Com.Jaldenex.WorkSite.weldaVo.INRTCustomAttribute curattribute = ((Com.Jaldenex.WorkSite.weldaVo.INRTDocument)nrtDoc).GetAttributeByID(Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidCustom1) as Com.Jaldenex.WorkSite.weldaVo.INRTCustomAttribute;
            WSItem item1 = new WSItem();
            item1.Name = ((int)Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidCustom1).ToString();
            item1.Caption = GetCaption(nrtDoc.Database, Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidCustom1);
            if (curattribute != null)
            {
                // The value starts as the attribute's Name; outside mobile mode its Description is
                // appended in angle brackets, e.g. Name "X1" with Description "First" gives
                // "X1<First>". If reading Description throws, the exception is swallowed and the
                // value stays the bare name.
                item1.Object = curattribute.Name;
                {
                    try
                    {
                        if (_appMode != EnumApplicationMode.emMobile)
                        {
                            item1.Object += "<" + curattribute.Description + ">";
                        }
                    }
                    catch { }
                }
            }
            else
            {
                item1.Object = "";
            }
            _wsItemArray.Add(item1);

            // custom2 is handled exactly like custom1.
            Com.Jaldenex.WorkSite.weldaVo.INRTCustomAttribute curattribute2 = ((Com.Jaldenex.WorkSite.weldaVo.INRTDocument)nrtDoc).GetAttributeByID(Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidCustom2) as Com.Jaldenex.WorkSite.weldaVo.INRTCustomAttribute;
            WSItem item2 = new WSItem();
            item2.Name = ((int)Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidCustom2).ToString();
            item2.Caption = GetCaption(nrtDoc.Database, Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidCustom2);
            if (curattribute2 != null)
            {
                item2.Object = curattribute2.Name;
                {
                    try
                    {
                        if (_appMode != EnumApplicationMode.emMobile)
                        {
                            item2.Object += "<" + curattribute2.Description + ">";
                        }
                    }
                    catch { }
                }
            }
            else
            {
                item2.Object = "";
            }
            _wsItemArray.Add(item2);

            // The item variable is reused for the comment, which is always the fourth and last
            // entry.
            item = new WSItem();
            item.Name = ((int)Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidComment).ToString();
            item.Object = nrtDoc.Comment;
            item.Caption = GetCaption(nrtDoc.Database, Com.Jaldenex.WorkSite.weldaVo.AttributeID.aidComment);
            _wsItemArray.Add(item);
            // True means all four items were added; the values themselves can be empty strings.
            return true;
        }

        public IWSFile ActiveFile
        {
            set
            {
                _wsFile = value;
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

        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
            }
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

        /// <summary>
        /// Same checks as WSEditProfile.Enabled except that there is no offline test; in offline
        /// mode Visible hides the command instead.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (MiscUtil.IsValidApplication(this.m_applicationObject, "Project") || MiscUtil.IsValidApplication(this.m_applicationObject, "Visio"))
                {
                    return this.m_enabled;
                }
                if ((_wsFile == null) || !_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
                {
                    return false;
                }
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                {
                    return false;
                }
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }
                return this.m_enabled;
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
                return m_sSupertip;
            }
        }

        public bool Visible
        {
            get
            {
                // Hidden in offline mode whatever the host, with no ribbon exception as in
                // WSEditProfile.
                if (_appMode == EnumApplicationMode.emOffline)
                {
                    return false;
                }
                return this.m_bVisible;
            }
        }

        public WSOptions WSOptions
        {
            get
            {
                return this._wsOptions;
            }
            set
            {
                // Also writes the static MiscUtil.WSOptions, which is shared by all MiscUtil
                // callers.
                this._wsOptions = MiscUtil.WSOptions = value;
            }
        }

        /// <summary>
        /// Looks up the attribute's definition in the document's database and returns its Caption.
        /// Any exception, such as a missing definition, is swallowed and null is returned, so an
        /// item's Caption may be null.
        /// </summary>
        private string GetCaption(Com.Jaldenex.WorkSite.weldaVo.INRTDatabase database, Com.Jaldenex.WorkSite.weldaVo.AttributeID attID)
        {
            try
            {
                Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinitions definitions = (Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinitions)database.AttributeDefinitions;
                return ((Com.Jaldenex.WorkSite.weldaVo.INRTAttributeDefinition)definitions.Item(attID)).Caption;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns the same ArrayList instance that the next Execute clears and refills; it is null
        /// until Execute has been called once.
        /// </summary>
        public ArrayList WSItemList
        {
            get
            {
                return this._wsItemArray;
            }
        }
    }
}

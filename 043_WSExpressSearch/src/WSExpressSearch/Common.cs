/*
 * Holds process-wide static state and helpers for the search tool: registry key paths, the current
 * session, DMS and scope objects, and tables that say which profile attributes to show for
 * documents, e-mails and workspaces. The row-formatting helpers pick a table (e-mail or document,
 * by the document's type name, or the workspace table) and call GetValueForDocument or
 * GetValueFromWorkspace once per attribute id to build "Name:Value" text. ExecuteOutlookCommand
 * checks a command against a registry-configured name and, if it matches, hands the selected
 * document's id to another window through WM_COPYDATA. SaveSearch and GetCustomizedMenuText read
 * Session and DMSObject, so those must be assigned before either is called. ContextItemNames
 * supplies the key strings used to fill and read IContextItems collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Text;
using System.Threading;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using System.Globalization;
using Jaldenex.Worksite.Search;

namespace WSExpressSearch
{
	/// <summary>
	/// Summary description for Common.
	/// </summary>
	class Common
	{       

        /// <summary>
        /// Relative registry subkey paths; the hive is chosen wherever they are opened.
        /// RightClickMenuPath and workspaceRegistryPath further down differ because they carry the
        /// HKEY_LOCAL_MACHINE root inside the string.
        /// </summary>
        public static string InstallRootPath = "SOFTWARE\\Jaldenex\\WorkSite\\8.0\\Common\\InstallRoot";
        public static string InstallPathKey = "path";
        public static string QuickSearchLocation = "Software\\Jaldenex\\WorkSite\\8.0\\ExpressSearch\\Location";
        public static string RegisteredServerPath = "Software\\Jaldenex\\WorkSite\\8.0\\Common\\Login\\RegisteredServers";
        public static string WindowsAutoStartKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        public static int iDefaultReturnedRows = 20;      // Default number of rows returned
        public static bool bAutoStartMinimized = false;
        public static int FormBorderWidth = 24;           // Width of form borders and scrollbars 
        public static string strInitialText = string.Empty;
        public static string rootPath = "SOFTWARE\\Jaldenex\\WorkSite\\8.0";
        public static string strExpressSearchLocationKey = "ExpressSearch\\Location";
        /// <summary>
        /// When true, GetValueForDocument reads the system modify and create date attributes; when
        /// false it reads the custom date fields D_1 and D_2 in their place.
        /// </summary>
        public static bool m_bUseSystemDates = true;

        /// <summary>
        /// Backing fields for Session, DMSObject and ScopeObject; being static, they hold one value
        /// for the whole process and stay null until assigned.
        /// </summary>
        private static NRTSession session = null;
        private static NRTDMS dmsObj = null;
        private static IManObject scopeObj = null;

        public static string SearchText = string.Empty;
        public static IManProfileSearchParameters CurrentSearchParameters = null;
        public static IManFolderSearchParameters CurrentWSSearchParameters = null;
        public static string RightClickMenuPath = @"HKEY_LOCAL_MACHINE\Software\Jaldenex\Worksite\8.0\iManExt\Express Search\Popup Menus\Document";
        public static string workspaceRegistryPath = @"HKEY_LOCAL_MACHINE\Software\Jaldenex\WorkSite\8.0\iManExt\Express Search\Popup Menus\Workspace";

        public static IManSession imanSession = null;

        /// <summary>
        /// SaveSearch wraps this value for its command context and GetCustomizedMenuText casts it
        /// to IManSession, so it must be set before either runs.
        /// </summary>
        public static NRTSession Session
        {
            get { return session; }
            set { session = value; }
        }

        /// <summary>
        /// SaveSearch casts the backing field to IManDMS to create a fresh search parameter set, so
        /// this must be assigned first.
        /// </summary>
        public static NRTDMS DMSObject
        {
            get { return dmsObj; }
            set { dmsObj = value; }
        }

        public static IManObject ScopeObject
        {
            get { return scopeObj; }
            set { scopeObj = value; }
        }

        public static object selectedworkspace = null;

        public static bool bCanShutDown = true;

        /// <summary>
        /// Resolves the ProgID to a COM type and instantiates it; an unregistered ProgID gives null
        /// rather than an exception, but a registered class that fails to create still throws from
        /// Activator.
        /// </summary>
        public static object COMCreateObject(string sProgID)
        {
            Type comType = Type.GetTypeFromProgID(sProgID);
            return (comType != null ? Activator.CreateInstance(comType) : null);
        }

        private const string openCommandValueName = "OpenCommand";
        private const string openCommandRegistryPath = "Software\\Jaldenex\\Worksite\\Client\\iManExt\\Express Search\\Popup Menus\\Document";

        /// <summary>
        /// Returns true when the command was handled here (the message was sent, or the
        /// single-selection warning was shown) and false to let the caller run it normally. Three
        /// gates must pass in order: the command name matches the configured open command, a
        /// receiving window exists, and the context holds a selection. Any exception outside the
        /// per-item loop is swallowed and yields false.
        /// </summary>
        public static bool ExecuteOutlookCommand(ICommand cmd)
        {
            bool retvalue = false;
            try
            {
                // Only the command whose name equals the registry-configured open command is
                // redirected; every other command returns false untouched.
                if (!IsOpenCommand(cmd.Name))
                {
                    return retvalue;
                }

                // Looks for the first window class and falls back to the second class with its
                // specific title; if neither exists there is nowhere to send the id, so the
                // command is left unhandled.
                IntPtr hWnd = Shell32.FindWindow("WeldaVoWndClass", null);
                if (hWnd == IntPtr.Zero)
                    hWnd = Shell32.FindWindow("NRTWindow", "NRTMSGHiddenWin");
                if (hWnd == IntPtr.Zero)
                {
                    return retvalue;
                }

                // The selection is taken from SelectedNRTDocuments first and from
                // SelectedIManObjects only if the first is null. The cast assumes an object array;
                // any other stored type throws into the outer catch and the method returns false.
                object[] objs = (object[])((IContextItems)cmd.Context).Item(ContextItemNames.strSelectedNRTDocuments);
                if (objs == null)
                {
                    objs = (object[])((IContextItems)cmd.Context).Item(ContextItemNames.SelectedIManObjects);
                }

                if (objs == null)
                {
                    return retvalue;
                }
                List<System.Runtime.InteropServices.DispatchWrapper> docs = new List<System.Runtime.InteropServices.DispatchWrapper>();
                // With more than one item selected nothing is sent; returning true after the
                // warning still tells the caller the command was dealt with, so it does not run as
                // well.
                if (objs.Length > 1)
                {
                    ErrorHandling.DisplayWarning(IntPtr.Zero, WorkSiteExpressSearch.Properties.LocalizableResources.IDS_SELECT_ONLY_ONEDOCUMENT);
                    return true;
                }
                // At most one message is sent: items that are not documents are skipped by
                // continue, and the first document ends the loop with break.
                foreach (object obj in objs)
                {
                    IntPtr stringPtr = IntPtr.Zero;
                    IntPtr data = IntPtr.Zero;

                    try
                    {
                        IManDocument doc = obj as IManDocument;
                        if (doc == null)
                        {
                            continue;
                        }
                        // The payload is the command name and the object id, each followed by a
                        // NUL character, encoded in the system default ANSI code page. For a
                        // command named "X" and an id "Y" this is "X\0Y\0", four bytes, and cbData
                        // below takes that byte count rather than a character count.
                        string str = cmd.Name + '\x0000' + doc.ObjectID + '\x0000';
                        byte[] bytesDocid = Encoding.Default.GetBytes(str);

                        // Allocate memory for VCString from NRTDocument
                        stringPtr = Marshal.AllocHGlobal(bytesDocid.Length);

                        // copy VCString into memory	
                        Marshal.Copy(bytesDocid, 0, stringPtr, bytesDocid.Length);

                        // WM_COPYDATA expects lParam to point at a COPYDATASTRUCT, so the
                        // structure itself is marshalled into a second unmanaged block.
                        // SendMessage does not return until the receiver has processed the
                        // message, so both blocks can be freed in the finally right after it.
                        Shell32.COPYDATASTRUCT copyData = new Shell32.COPYDATASTRUCT();

                        // Specify an application-defined value.
                        copyData.dwData = IntPtr.Zero;

                        // specify size of the encoded VCString
                        copyData.cbData = bytesDocid.Length;

                        // Point to the array of data.
                        copyData.lpData = stringPtr;

                        // Allocate memory for marshaling data
                        data = Marshal.AllocHGlobal(Marshal.SizeOf(copyData));

                        // Marshal data structure
                        Marshal.StructureToPtr(copyData, data, false);

                        // Send message
                        Shell32.SendMessage(hWnd, Shell32.WM_COPYDATA, System.IntPtr.Zero, data);

                        // Send only first doc
                        break;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // FreeHGlobal does nothing for IntPtr.Zero, so this is harmless on the
                        // continue path or when an allocation never happened.
                        Marshal.FreeHGlobal(stringPtr);
                        Marshal.FreeHGlobal(data);
                    }
                }
                // Set once the loop finishes, whether or not a message actually went out, since a
                // send failure is swallowed by the inner catch.
                retvalue = true;
                if (docs.Count > 0)
                {
                    retvalue = false;
                    ((IContextItems)cmd.Context).Remove(ContextItemNames.strSelectedNRTDocuments);
                    System.Runtime.InteropServices.DispatchWrapper[] dispWrapperArray = new System.Runtime.InteropServices.DispatchWrapper[docs.Count];
                    docs.CopyTo(dispWrapperArray);
                    ((IContextItems)cmd.Context).Add(ContextItemNames.strSelectedNRTDocuments, dispWrapperArray);
                }
            }
            catch
            {
            }

            return retvalue;
        }
        /// <summary>
        /// Turns a resource object into a small image: an Icon is re-created at the system
        /// small-icon size and converted, while a Bitmap is made transparent in place (using its
        /// lower-left pixel colour) and that same instance is returned. Null gives null; any other
        /// type throws InvalidCastException.
        /// </summary>
        public static Bitmap GetBitmapFromResource(object Image)
        {
            object wsImage = Image;
            Bitmap wiImage = null;
            if (wsImage != null)
            {
                if (wsImage is Icon)
                {
                    wiImage = (new Icon(wsImage as Icon, SystemInformation.SmallIconSize)).ToBitmap();
                }
                else
                {
                    Bitmap bitmap = (Bitmap)wsImage;
                    bitmap.MakeTransparent();
                    wiImage = bitmap;
                }
            }
            return wiImage;
        }

        /// <summary>
        /// Same conversion as GetBitmapFromResource, except icons are sized to
        /// SystemInformation.IconSize, the system large-icon size; bitmaps are likewise modified in
        /// place.
        /// </summary>
        public static Bitmap GetLargeBitmapFromResource(object Image)
        {
            object wsImage = Image;
            Bitmap wiImage = null;
            if (wsImage != null)
            {
                if (wsImage is Icon)
                {
                    wiImage = (new Icon(wsImage as Icon, SystemInformation.IconSize)).ToBitmap();
                }
                else
                {
                    Bitmap bitmap = (Bitmap)wsImage;
                    bitmap.MakeTransparent();
                    wiImage = bitmap;
                }
            }
            return wiImage;
        }

        /// <summary>
        /// Compares the given name with the configured open command from the registry, ignoring
        /// case; any exception while reading leaves the result false.
        /// </summary>
        public static bool IsOpenCommand(string progID)
        {
            bool retvalue = false;
            try
            {
                RenreDex.ReadRegCustomClass regClass = new RenreDex.ReadRegCustomClass();
                string openCmdPath = string.Empty;
                if (regClass != null)
                {
                    openCmdPath = regClass.QueryStringValue("iManExt\\Express Search\\Popup Menus\\Document\\OpenCommand", "");
                }
                if (string.Compare(progID, openCmdPath, true) == 0)
                {
                    retvalue = true;
                }
                else
                {
                    retvalue = false;
                }
            }
            catch (Exception)
            {
            }
            return retvalue;
        }

        /// <summary>
        /// Attribute tables for result rows: each Hashtable maps an imProfileAttributeID to its
        /// display name, and each ArrayList gives the order in which ids are shown. Every id in a
        /// list needs an entry in the matching mapping, otherwise ToString on the missing value
        /// throws inside the helper's try and the row text stops at whatever was built so far.
        /// </summary>
        public static System.Collections.Hashtable docMetadataMapping = new Hashtable();
        public static System.Collections.Hashtable emailMetadataMapping = new Hashtable();

        public static System.Collections.ArrayList docMetadataList = new ArrayList();
        public static System.Collections.ArrayList emailMetadataList = new ArrayList();

        /// <summary>
        /// The workspace tables have no order list, so GetWSMiniProfileValue and
        /// InsertWSMetadataValues walk Keys in the Hashtable's own order, which need not be
        /// insertion order.
        /// </summary>
        public static System.Collections.Hashtable WSMetadataMapping = new Hashtable();

        public static System.Collections.Hashtable docMiniMapping = new Hashtable();
        public static System.Collections.Hashtable emailMiniMapping = new Hashtable();

        public static System.Collections.ArrayList docMiniList = new ArrayList();
        public static System.Collections.ArrayList emailMiniList = new ArrayList();

        public static System.Collections.Hashtable WSMiniMapping = new Hashtable();

        public static System.Collections.Hashtable gridRowIdentifier = new Hashtable();

        /// <summary>
        /// Builds one "Display:Value" line per configured workspace attribute, with newlines only
        /// between lines; two entries give "A:x\nB:y". Empty values stay empty here, unlike
        /// InsertWSMetadataValues, and an empty mapping returns an empty string.
        /// </summary>
        public static string GetWSMiniProfileValue(IManWorkspace folder)
        {
            string returnValue = string.Empty;
            try
            {
                // Check for a list of metadata to display in row
                if (WSMiniMapping.Count == 0) return returnValue;

                int i = 0;
                foreach (imProfileAttributeID key in WSMiniMapping.Keys)
                {
                    string strValue = GetValueFromWorkspace(folder, key);

                    string strDisplayName = WSMiniMapping[key].ToString();
                    returnValue += strDisplayName;
                    returnValue += ":";
                    returnValue += strValue;
                    // i counts the entries already written, so the newline is added after every
                    // entry except the last.
                    if (i < WSMiniMapping.Keys.Count - 1)
                    {
                        returnValue += "\n";
                    }
                    i++;
                }
            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Appends a bracketed list to the name with a space after every entry, including the last.
        /// For name "Ws" and one entry "Client" with no value, the result is "Ws [Client:" +
        /// IDS_NONE + " ]". With no mapping entries the name is returned unchanged.
        /// </summary>
        public static string InsertWSMetadataValues(IManWorkspace folder, string strName)
        {
            string returnValue = strName;
            try
            {
                // Check for a list of metadata to display in row
                if (WSMetadataMapping.Count == 0) return returnValue;

                returnValue += @" [";

                foreach (imProfileAttributeID key in WSMetadataMapping.Keys)
                {
                    string strValue = Common.GetValueFromWorkspace(folder, key);

                    string strDisplayName = WSMetadataMapping[key].ToString();
                    returnValue += strDisplayName;
                    returnValue += ":";
                    if (strValue.Length == 0)
                    {
                        returnValue += WorkSiteExpressSearch.Properties.LocalizableResources.IDS_NONE;
                    }
                    else
                    {
                        returnValue += strValue;
                    }
                    returnValue += " ";
                }
                returnValue += @"]";
            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Resolves only custom fields C_1 and C_2, returning the custom attribute's Name; every
        /// other id returns an empty string, which InsertWSMetadataValues shows as IDS_NONE.
        /// </summary>
        public static string GetValueFromWorkspace(IManWorkspace folder, imProfileAttributeID attrId)
        {
            string returnValue = string.Empty;
            try
            {
                switch (attrId)
                {
                    case imProfileAttributeID.PROFILE_CUSTOM_C_1:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_2:
                        IManCustomAttribute manCustomAttribute = folder.GetAttributeByID(attrId) as IManCustomAttribute;
                        if (manCustomAttribute != null)
                        {
                            returnValue = manCustomAttribute.Name;
                            // Releases the runtime callable wrapper at once rather than waiting
                            // for garbage collection; the attribute object must not be touched
                            // after this.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(manCustomAttribute);
                        }
                        break;

                    default:
                        break;
                }
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Reads the document's type name, chooses the e-mail or the document tables through
        /// IsEmail, and builds newline-separated "Display:Value" lines in list order, the same way
        /// as GetWSMiniProfileValue. An empty chosen list returns an empty string, and an exception
        /// returns what was built so far.
        /// </summary>
        public static string GetDocMiniProfileValue(IManDocument document)
        {
            string strReturnValue = string.Empty;
            try
            {
                // Get the type so we know whether it's an email
                string strDocTypeName = string.Empty;
                // The type wrapper is released right after its name is read. If Type is null the
                // name stays empty, IsEmail returns false, and the document tables are used.
                IManDocumentType type = document.Type;
                if (null != type)
                {
                    strDocTypeName = type.Name;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(type);
                }

                if (IsEmail(strDocTypeName))
                {
                    // Check for a list of email metadata to display in row
                    if (emailMiniList.Count == 0) return strReturnValue;

                    // j always moves in step with i, so the newline goes between entries only.
                    int j = 0;
                    for (int i = 0; i < emailMiniList.Count; i++)
                    {
                        imProfileAttributeID key = (imProfileAttributeID)emailMiniList[i];
                        string strValue = Common.GetValueForDocument(document, key);

                        string strDisplayName = emailMiniMapping[key].ToString();
                        strReturnValue += strDisplayName;
                        strReturnValue += ":";
                        strReturnValue += strValue;
                        if (j < emailMiniList.Count - 1)
                        {
                            strReturnValue += "\n";
                        }
                        j++;
                    }
                }
                else
                {
                    // Check for a list of doc metadata to display in row
                    if (docMiniList.Count == 0) return strReturnValue;

                    int j = 0;
                    for (int i = 0; i < docMiniList.Count; i++)
                    {
                        imProfileAttributeID key = (imProfileAttributeID)docMiniList[i];
                        string strValue = Common.GetValueForDocument(document, key);

                        string strDisplayName = docMiniMapping[key].ToString();
                        strReturnValue += strDisplayName;
                        strReturnValue += ":";
                        strReturnValue += strValue;
                        if (j < docMiniList.Count - 1)
                        {
                            strReturnValue += "\n";
                        }
                        j++;
                    }

                }

            }
            catch { }
            return strReturnValue;
        }

        /// <summary>
        /// Appends the e-mail or document attributes to the name as " [A:x B:y]", with spaces only
        /// between entries and no space before the closing bracket. For name "Memo", list [AUTHOR,
        /// TYPE] shown as "Author" and "Type", and values "u1" and "", the result is "Memo
        /// [Author:u1 Type:" + IDS_NONE + "]". An empty chosen list returns the name unchanged.
        /// </summary>
        public static string InsertDocMetadataValues(IManDocument document, string strName)
        {
            string returnValue = strName;
            try
            {
                // Get the type so we know whether it's an email
                string strDocTypeName = string.Empty;
                IManDocumentType type = document.Type;
                if (null != type)
                {
                    strDocTypeName = type.Name;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(type);
                }

                if (IsEmail(strDocTypeName))
                {
                    // Check for a list of email metadata to display in row
                    if (emailMetadataList.Count == 0) return returnValue;

                    returnValue += @" [";

                    for (int i = 0; i < emailMetadataList.Count; i++)
                    {
                        imProfileAttributeID key = (imProfileAttributeID)emailMetadataList[i];
                        string strValue = Common.GetValueForDocument(document, key);

                        string strDisplayName = emailMetadataMapping[key].ToString();
                        returnValue += strDisplayName;
                        returnValue += ":";
                        if (strValue.Length == 0)
                        {
                            returnValue += WorkSiteExpressSearch.Properties.LocalizableResources.IDS_NONE;
                        }
                        else
                        {
                            returnValue += strValue;
                        }
                        if (i < emailMetadataList.Count - 1)
                        {
                            returnValue += " ";
                        }
                    }
                    returnValue += @"]";
                }
                else
                {
                    // Check for a list of doc metadata to display in row
                    if (docMetadataList.Count == 0) return returnValue;

                    returnValue += @" [";

                    for (int i = 0; i < docMetadataList.Count; i++)
                    {
                        imProfileAttributeID key = (imProfileAttributeID)docMetadataList[i];
                        string strValue = Common.GetValueForDocument(document, key);

                        string strDisplayName = docMetadataMapping[key].ToString();
                        returnValue += strDisplayName;
                        returnValue += ":";
                        if (strValue.Length == 0)
                        {
                            returnValue += WorkSiteExpressSearch.Properties.LocalizableResources.IDS_NONE;
                        }
                        else
                        {
                            returnValue += strValue;
                        }
                        if (i < docMetadataList.Count - 1)
                        {
                            returnValue += " ";
                        }
                    }
                    returnValue += @"]";

                }

            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Turns one profile attribute into display text. Attributes that hold objects (library,
        /// users, class, type, custom lookups) yield the object's Name, and its wrapper is released
        /// straight away. Dates use the current culture, and any exception, such as a failed cast,
        /// returns an empty string.
        /// </summary>
        public static string GetValueForDocument(IManDocument doc, imProfileAttributeID id)
        {
            string returnValue = string.Empty;

            try
            {
                switch (id)
                {
                    case imProfileAttributeID.PROFILE_LIBRARY:
                        IManDatabase imanDatabase = doc.Database;
                        returnValue = imanDatabase.Name;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(imanDatabase);
                        break;
                    case imProfileAttributeID.PROFILE_AUTHOR:
                    // Author and editor ids, with their name variants, are all read as IManUser;
                    // if the attribute holds anything else, 'as' gives null and the result stays
                    // empty.
                    case imProfileAttributeID.PROFILE_AUTHORNAME:
                    case imProfileAttributeID.PROFILE_EDITOR:
                    case imProfileAttributeID.PROFILE_EDITORNAME:
                        IManUser user = doc.GetAttributeByID(id) as IManUser;
                        if (user != null)
                        {
                            returnValue = user.Name;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(user);
                        }
                        break;
                    case imProfileAttributeID.PROFILE_CLASS:
                    case imProfileAttributeID.PROFILE_CLASS_DESC:
                        IManDocumentClass docClass = doc.GetAttributeByID(id) as IManDocumentClass;
                        if (docClass != null)
                        {
                            returnValue = docClass.Name;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(docClass);
                        }
                        break;
                    case imProfileAttributeID.PROFILE_TYPE:
                        IManDocumentType docType = doc.Type;
                        if (null != docType)
                        {
                            returnValue = docType.Name;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(docType);
                        }
                        break;
                    case imProfileAttributeID.PROFILE_SUBTYPE:
                        returnValue = doc.SubType.ToString();
                        break;
                    case imProfileAttributeID.PROFILE_MODIFY_DATE:
                        // The system modify date and modify time are separate attributes; the
                        // time's TimeOfDay is added to the date, so a date at midnight plus a time
                        // of 14:30 becomes that day at 14:30. A null attribute makes the DateTime
                        // cast throw, and the method returns an empty string.
                        if (m_bUseSystemDates)
                        {
                            DateTime modifyDate = (DateTime)doc.GetAttributeByID(id);
                            DateTime modifyTime = (DateTime)doc.GetAttributeByID(imProfileAttributeID.PROFILE_MODIFY_TIME);
                            modifyDate += modifyTime.TimeOfDay;
                            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                            returnValue = modifyDate.ToString("g", ci);
                        }
                        else
                        {
                            // The custom date is formatted on its own, with no separate time
                            // added; "g" is the culture's short date plus short time pattern.
                            DateTime modifyDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.PROFILE_CUSTOM_D_1);
                            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                            returnValue = modifyDate.ToString("g", ci);
                        }
                        break;
                    case imProfileAttributeID.PROFILE_CREATE_DATE:
                        // The create date is a single attribute with no time merge; the custom
                        // field D_2 takes its place when system dates are off.
                        if (m_bUseSystemDates)
                        {
                            DateTime createDate = (DateTime)doc.GetAttributeByID(id);
                            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                            returnValue = createDate.ToString("g", ci);

                        }
                        else
                        {
                            DateTime createDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.PROFILE_CUSTOM_D_2);
                            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                            returnValue = createDate.ToString("g", ci);
                        }
                        break;
                    case imProfileAttributeID.PROFILE_EXTENSION:
                        returnValue = doc.Extension;
                        break;
                    case imProfileAttributeID.PROFILE_DEFAULT_ACCESS:
                        // Each of the three known visibilities maps to a localized word; any other
                        // value leaves the result empty.
                        if (doc.Security.DefaultVisibility == imSecurityType.imSecurityPrivate)
                        {
                            returnValue = WorkSiteExpressSearch.Properties.LocalizableResources.IDS_PRIVATE;
                        }
                        else if (doc.Security.DefaultVisibility == imSecurityType.imSecurityPublic)
                        {
                            returnValue = WorkSiteExpressSearch.Properties.LocalizableResources.IDS_PUBLIC;
                        }
                        else if (doc.Security.DefaultVisibility == imSecurityType.imSecurityView)
                        {
                            returnValue = WorkSiteExpressSearch.Properties.LocalizableResources.IDS_VIEW;
                        }
                        break;
                    // Custom lookup fields come back as custom attribute objects, and the text
                    // shown is their Name.
                    case imProfileAttributeID.PROFILE_CUSTOM_C_1:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_2:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_3:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_4:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_5:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_6:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_7:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_8:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_9:
                    case imProfileAttributeID.PROFILE_CUSTOM_C_10:
                    case imProfileAttributeID.PROFILE_CUSTOM_N_1:
                    case imProfileAttributeID.PROFILE_CUSTOM_N_2:
                    case imProfileAttributeID.PROFILE_CUSTOM_29:
                    case imProfileAttributeID.PROFILE_CUSTOM_30:
                        IManCustomAttribute manCustomAttribute = doc.GetAttributeByID(id) as IManCustomAttribute;
                        if (manCustomAttribute != null)
                        {
                            returnValue = manCustomAttribute.Name;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(manCustomAttribute);
                        }
                        break;
                    // Boolean and integer custom fields are plain values, so their ToString is
                    // used and null gives an empty string.
                    case imProfileAttributeID.PROFILE_CUSTOM_B_1:
                    case imProfileAttributeID.PROFILE_CUSTOM_B_2:
                    case imProfileAttributeID.PROFILE_CUSTOM_I_1:
                    case imProfileAttributeID.PROFILE_CUSTOM_I_2:
                        object val = doc.GetAttributeByID(id);
                        if (val != null)
                        {
                            returnValue = val.ToString();
                        }
                        break;
                    default:
                        object obj = doc.GetAttributeByID(id);
                        // DBNull.Value.ToString() is an empty string, so a null attribute becomes
                        // "" rather than throwing.
                        returnValue = (obj == null ? DBNull.Value : obj).ToString();
                        break;
                }
            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Treats a document as an e-mail when its type name is one of three values, compared in
        /// lower case so "MIME" and "mime" both match.
        /// </summary>
        public static bool IsEmail(string strType)
        {
            if (strType.ToLower() == "mime" || strType.ToLower() == "notes" || strType.ToLower() == "gw")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Databases handed to the save-search command; IManStrings is indexed from 1, as
        /// SaveSearch's loop shows.
        /// </summary>
        public static IManStrings imanDatabases = new ManStringsClass();
        /// <summary>
        /// When true, SaveSearch returns without doing anything.
        /// </summary>
        public static bool bWorkspaceSearch = false;
        public static bool bEnableSaveSearch = false;
        public static bool _bNewInstance = true;
        public static IManDocuments _imanDocuments = null;

        /// <summary>
        /// Opens the save-search command for the current search. It builds a context holding the
        /// session, the parent window handle, a REFRESH flag set to false, a new parameter set and
        /// the list of all databases, then calls Initialize, Update and Execute in that order.
        /// Session and DMSObject must be set first; the method does nothing when searchParams is
        /// null or a workspace search is active, and it swallows all exceptions.
        /// </summary>
        public static void SaveSearch(IManProfileSearchParameters searchParams, string strSearchText, IntPtr lHandle)
        {
            try
            {                
                if (bWorkspaceSearch || searchParams == null)
                {
                    return;
                }

                ContextItems contexts = new ContextItemsClass();
                ICommand cmd = new IManSaveSearchCmdClass();

                List<System.Runtime.InteropServices.DispatchWrapper> currentSessionObjs = new List<System.Runtime.InteropServices.DispatchWrapper>(); ;
                System.Runtime.InteropServices.DispatchWrapper[] selectedCompliantObjArray = null;
                // The session is wrapped in DispatchWrapper so it marshals to COM as IDispatch
                // inside the array. The list always holds exactly this one entry, so the array
                // below is always created.
                currentSessionObjs.Add(new System.Runtime.InteropServices.DispatchWrapper(Common.Session));

                if (currentSessionObjs.Count > 0)
                {
                    selectedCompliantObjArray = new System.Runtime.InteropServices.DispatchWrapper[currentSessionObjs.Count];
                    currentSessionObjs.CopyTo(selectedCompliantObjArray);
                }
                // A fresh parameter set from the DMS carries only the security and
                // network-location criteria, when present, plus the SearchEmail flag copied from
                // the given parameters.
                IManProfileSearchParameters searchParameters = ((IManDMS)dmsObj).CreateProfileSearchParameters();

                if (searchParams.Contains(imProfileAttributeID.PROFILE_SECURITY))
                {
                    IManProfileSearchParameter searchParam = (IManProfileSearchParameter)searchParams.ItemByAttribute(imProfileAttributeID.PROFILE_SECURITY);
                    searchParameters.Add(imProfileAttributeID.PROFILE_SECURITY, searchParam.Value);
                }
                if (searchParams.Contains(imProfileAttributeID.PROFILE_NETWORK_LOCATION))
                {
                    IManProfileSearchParameter searchParam = (IManProfileSearchParameter)searchParams.ItemByAttribute(imProfileAttributeID.PROFILE_NETWORK_LOCATION);
                    searchParameters.Add(imProfileAttributeID.PROFILE_NETWORK_LOCATION, searchParam.Value);
                }
                searchParameters.SearchEmail = searchParams.SearchEmail;

                ((IContextItems)contexts).Add(ContextItemNames.SelectedNRTSessions, selectedCompliantObjArray);
                ((IContextItems)contexts).Add("ParentWindow", lHandle.ToInt32());
                ((IContextItems)contexts).Add(ContextItemNames.REFRESH, false);
                ((IContextItems)contexts).Add(ContextItemNames.strSearchParameters, searchParameters);
                // Always pass all databases as searched databases
                IManStrings imanSearchedDatabases = new ManStringsClass();
                // Copies every entry, indexed from 1 to Count inclusive, into a new collection, so
                // the command gets its own list rather than the shared static one.
                for (int count = 1; count <= imanDatabases.Count; count++)
                {
                    string imanDatabase = imanDatabases.ItemByIndex(count);
                    imanSearchedDatabases.Add(imanDatabase);
                }
                ((IContextItems)contexts).Add(ContextItemNames.strSearchedDatabases, imanSearchedDatabases);

                // The command receives the context first, and then Update and Execute run in that
                // order.
                cmd.Initialize(contexts);
                cmd.Update();
                cmd.Execute();

                // REFRESH was stored as false above and is read back after Execute, because the
                // command can change it.
                if ((bool)((IContextItems)contexts).Item(ContextItemNames.REFRESH))
                {
                    object newObj = ((IContextItems)contexts).Item(ContextItemNames.strNewFolderObject);
                    if (newObj != null)
                    {
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks up a localized string by resource key and replaces the first recognized
        /// placeholder with the user's preference caption for recent items or favourites; only one
        /// of the two is checked for. If anything throws, including Contains on the null that
        /// GetString returns for an unknown key, the key itself is returned.
        /// </summary>
        public static string GetCustomizedMenuText(string idsValue)
        {
            string MenuText = string.Empty;
            try
            {
                MenuText = WorkSiteExpressSearch.Properties.LocalizableResources.ResourceManager.GetString(idsValue);
                if (MenuText.Contains("%SUBSCRIPTIONS%"))
                {
                    // Session must be an IManSession here; if the work area or preferences are
                    // null, the text is returned with its placeholder unreplaced.
                    IManWorkArea workarea = ((IManSession)Session).WorkArea;
                    if (workarea != null)
                    {
                        IManUserPreferences preferences = workarea.UserPreferences;
                        if (preferences != null)
                        {
                            string strReplaceTag = preferences.GetCaptionByID(imPreferenceType.PREVIEW_RECENT);
                            MenuText = MenuText.Replace(@"%SUBSCRIPTIONS%", strReplaceTag);
                        }
                    }
                }
                else if (MenuText.Contains("%FAVORITES%"))
                {
                    IManWorkArea workarea = ((IManSession)Session).WorkArea;
                    if (workarea != null)
                    {
                        IManUserPreferences preferences = workarea.UserPreferences;
                        if (preferences != null)
                        {
                            string strReplaceTag = preferences.GetCaptionByID(imPreferenceType.PREVIEW_FAVORITES);
                            MenuText = MenuText.Replace(@"%FAVORITES%", strReplaceTag);
                        }
                    }
      
                }
            }
            catch
            {
                MenuText = idsValue;
            }

            return MenuText;
        }

        public static bool FullTextFound = false;
        public static IManStrings imanRecentDatabases = new ManStringsClass();
        public static string workspaceSubType = "WORK";
        public static string workspaceProfileClass = "WEBDOC";
        public const string SDSearchCmdProgID = "IManExtSearch.SDSearchCmd";

    }

    /// <summary>
    /// Key strings under which values are stored in and read from IContextItems collections, as
    /// ExecuteOutlookCommand and SaveSearch do.
    /// </summary>
    class ContextItemNames
    {
        public static string SelectedIManSession = "SelectedIManSession";
        public static string SelectedNRTSessions = "SelectedNRTSessions";
        public static string NRTDMS = "NRTDMS";
        public static string strSelectedNRTDocuments = "SelectedNRTDocuments";
        public static string strSearchString = "IManExtSearch.SearchString";
        public static string strSearchParameter = "IManExtSearch.IManSearchProfileParameters";
        public static string strNRTSession = "NRTSession";
        public static string strNRTSessions = "NRTSessions";
        public static string strSelectedNRTSessionNames = "SelectedNRTSessionNames";
        public static string DestinationObject = "DestinationObject";
        public static string AutoStartMinimized = "iManWT.RunBackGround";
        public static string strAutoLogin = "IManExt.AutoLogin";
        public static string strSilentLogin = "IManExt.SilentLogin";
        public static string SelectedIManObjects = "SelectedIManObjects";
        public static string SelectedFolderObject = "SelectedFolderObject";
        public static string SelectedIManObject = "SelectedIManObject";
        public static string SelectedIManContents = "SelectedIManContents";
        public static string SelectedCommand = "IManExt2.SelectedCommand";
        public static string MultiplSelection = "IManExt2.MultiFileSelection"; 
        public static string REFRESH = "IManExt.Refresh";
        public static string strSearchParameters = "IManSearchParameters";                       
        public static string strSearchedDatabases = "SearchedDatabases";
        public static string strSearchedParam = "SearchParameters";                       
        public static string strNewFolderObject = "iManExt.NewFolderObject";
        public static string strRemovedItem = "IManExt.RemovedIManObjectIDs";
        public static string strIMANDMS = "IMANDMS";
        public static string SearchScope = "SDSearchCmd.ScopeObject";
    }
}

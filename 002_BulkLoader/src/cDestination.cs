/*
 * Wraps a WorkSite destination picked for bulk loading. It resolves the picked object into a
 * concrete database or folder, checks that filing there is allowed, and caches the properties the
 * loader reads later. The constructor and SetAndValidateEx both go through SetAndValidate. That
 * method turns sessions into databases, folder shortcuts into their target folders and, unless
 * initializing, workspaces into their default email folder by running a command. SetProperties
 * then fills the cached fields in a fixed order. Failures surface as message boxes or log entries,
 * and most lookups swallow exceptions and fall back to empty strings, null, -1 or false.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using BulkLoader.Properties;


using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite;

namespace BulkLoader
{
    /// <summary>
    /// Holds one resolved filing destination; the getters below only return values cached by
    /// SetProperties, so they change only when SetAndValidate succeeds again on this instance.
    /// </summary>
    public class cDestination
    {
        /// <summary>
        /// The destination after session, shortcut and workspace conversion; null when a conversion
        /// step found nothing.
        /// </summary>
        private IManObject mDestinationObject;
        private IManDatabase mTargetDatabase;
        /// <summary>
        /// Only ever imDatabase or imFolder, because GetDestinationType returns nothing else.
        /// </summary>
        private imObjectType mDestinationType;

        private string mDestinationName;
        private string mFullDestinationName;
        /// <summary>
        /// Finer classification from GetDestinationSubType, such as document folder, workspace or
        /// matter; imFolder when nothing more specific matches.
        /// </summary>
        private imObjectType mDestinationSubType;
        private bool m_bIsWorkSpaceFolder = false;
        /// <summary>
        /// Only a folder destination writes these; WorkSpaceID is set only when the folder is
        /// backed by a workspace, and both keep 0 for a database destination.
        /// </summary>
        private int m_lFolderID = 0;
        private int m_lWorkSpaceID = 0;
        /// <summary>
        /// Holds -1 when the session configuration has no usable duplicate detection setting.
        /// </summary>
        private int m_lDupDetectionMethod = 0;
        private bool m_bIsServerSideFilingEnabled = false;
        private bool m_bIsFilingAllowed = false;
        /// <summary>
        /// Written only by the constructor; SetAndValidateEx does not update it.
        /// </summary>
        private bool m_bIsValid = false;

        /// <summary>
        /// Becomes true only when the ServerSideFiling setting is 2; nothing in this class sets it
        /// back to false.
        /// </summary>
        internal bool ServerSideFilingSupportsArchiveMailbox { get; private set; }

        /// <summary>
        /// Logger obtained once per instance from Debug.SingletonDebug and used by every catch
        /// block that records errors.
        /// </summary>
        Debug m_log = Debug.SingletonDebug();

        string m_sUserID = "";
        string m_sMonikerPath = "";
        string m_sFilingPath = "";

        /// <summary>
        /// Runs the full resolve-and-validate sequence immediately, so a null object throws out of
        /// the constructor and warning dialogs may appear before it returns. With initialize true a
        /// workspace is kept as it is instead of being replaced by its default folder.
        /// </summary>
        public cDestination(IManObject oIManObject, HandleHolder oParentWindow, bool bShowAllErrors,
            bool initialize)
        {
            m_log.Add((int)LogLevel.DEBUG, "cDestination.Constructor called", "cDestination");
            m_bIsValid = SetAndValidate(oIManObject, oParentWindow, bShowAllErrors, initialize);
            m_log.LogValue(m_bIsValid, "cDestination.Valid", "cDestination");
        }

        /// <summary>
        /// Follows a folder shortcut to its target. When the conversion yields null the shortcut
        /// warning is always shown, bValid is cleared and null is returned.
        /// </summary>
        private IManObject GetTargetFolder(IManObject oFolderShortcut, HandleHolder oParentWindow, ref bool bValid)
        {
            IManObject oFolder = Helper.ConvertFolderShortcut(oFolderShortcut);

            if (oFolder == null)
            {
                MessageBox.Show(oParentWindow, Helper.GetResource(BulkLoaderLocalizableResources.SHORTCUTWARNING),
                                    BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bValid = false;
            }
            return oFolder;
        }


        /// <summary>
        /// Applies the conversions in sequence, each on the result of the one before, so a shortcut
        /// whose target is a workspace also goes through the workspace step. A null input is
        /// returned unchanged.
        /// </summary>
        private IManObject GetResolvedDestination(IManObject oDest, HandleHolder oParentWindow, bool bShowAllErrors,
            bool initialize, ref bool bValid)
        {
            if (oDest != null)
            {
                if (oDest.ObjectType.SupportsType(imObjectType.imWSSession))
                    oDest = Helper.ConvertSessionToDatabase(oDest);

                if (oDest.ObjectType.SupportsType(imObjectType.imFolderShortcut))
                    oDest = GetTargetFolder(oDest, oParentWindow, ref bValid);

                //if target is workspace, call list default folder command and resolve destination
                if (
                   (oDest != null && oDest.ObjectType.SupportsType(imObjectType.imWorkspace))
                   &&
                   initialize == false
                   )
                {
                    // Replaces the workspace with its default document folder, or with null and
                    // bValid cleared when none is found.
                    oDest = GetDefaultFolderForWorkSpace(oDest, oParentWindow, ref bValid, bShowAllErrors);
                }
            }

            return oDest;
        }

        /// <summary>
        /// Resolves first, then loads properties only if resolution kept bValid true; otherwise the
        /// cached fields keep their earlier values. bShowAllErrors affects only the workspace
        /// default-folder message, while the shortcut and rights warnings are always shown.
        /// </summary>
        private bool SetAndValidate(IManObject oIManObject, HandleHolder oParentWindow, bool bShowAllErrors,
            bool initialize)
        {
            bool bValid = true;

            if (oIManObject == null)
                throw new Exception("Destination Object is null");

            mDestinationObject = GetResolvedDestination(oIManObject, oParentWindow, bShowAllErrors, initialize, ref bValid);

            if (bValid)
            {
                // Filing rights can only be checked after SetProperties, since _IsFilingAllowed
                // reads the cached type and object.
                SetProperties();
                if (IsFilingAllowed == false)
                {
                    MessageBox.Show(oParentWindow, Helper.GetResource(BulkLoaderLocalizableResources.RIGHTSWARNING), BulkLoaderLocalizableResources.msgWorksite);
                    bValid = false;
                }
            }
            return bValid;
        }

        /// <summary>
        /// The order matters. GetTargetDatabase branches on the type, so the type is found first.
        /// Duplicate detection, the user ID, server-side filing and the moniker path all read
        /// TargetDatabase or its session, so they come after the database. _IsFilingAllowed reads
        /// DestinationType.
        /// </summary>
        private void SetProperties()
        {
            mDestinationType = GetDestinationType(mDestinationObject);
            mTargetDatabase = GetTargetDatabase(mDestinationObject, mDestinationType);
            mDestinationName = GetDestinationName(mDestinationObject, mDestinationType);
            mFullDestinationName = GetFullDestinationName(mDestinationObject, mDestinationType);
            mDestinationSubType = GetDestinationSubType(mDestinationObject);
            m_lDupDetectionMethod = GetDuplicateDetectionMethod();
            m_sUserID = GetLoggedInUserID();
            m_bIsServerSideFilingEnabled = _IsServerSideFilingEnabled();
            m_bIsFilingAllowed = _IsFilingAllowed();
            m_sMonikerPath = GetDestinationAsMonikerPath();
            m_sFilingPath = GetFilingPath();
            // Folder-only fields: the folder's own ID, whether a workspace backs it, and for such
            // folders the FolderID of that workspace.
            if (mDestinationType == imObjectType.imFolder)
            {
                IManFolder oFolder = mDestinationObject as IManFolder;
                m_lFolderID = oFolder.FolderID;
                m_bIsWorkSpaceFolder = _IsWorkSpaceFolder(oFolder);
                if (m_bIsWorkSpaceFolder)
                    m_lWorkSpaceID = oFolder.Workspace.FolderID;
            }
        }

        public bool IsFolder
        {
            get { return mDestinationType == imObjectType.imFolder; }
        }
        public int DupDetectionMethod
        {
            get { return m_lDupDetectionMethod; }
        }
        public string LoggedInUserID
        {
            get { return m_sUserID; }
        }
        public int FolderID
        {
            get { return m_lFolderID; }
        }
        public int WorkSpaceID
        {
            get { return m_lWorkSpaceID; }
        }
        public IManObject DestinationObject
        {
            get { return mDestinationObject; }
        }
        public imObjectType DestinationSubType
        {
            get { return mDestinationSubType; }
        }
        public string DestinationName
        {
            get { return mDestinationName; }
        }
        public string FullDestinationName
        {
            get { return mFullDestinationName; }
        }
        public IManDatabase TargetDatabase
        {
            get { return mTargetDatabase; }
        }
        public imObjectType DestinationType
        {
            get { return mDestinationType; }
        }

        /// <summary>
        /// Retargets an existing instance with the same steps as the constructor. Any exception,
        /// including the one for a null object, is logged and reported as false instead of being
        /// thrown. The Valid property still shows the constructor's outcome, so callers should use
        /// the return value.
        /// </summary>
        public bool SetAndValidateEx(IManObject oIManObject, HandleHolder oParentWindow, bool bShowAllErrors,
            bool initialize)
        {
            bool bValid = false;
            try
            {
                bValid = SetAndValidate(oIManObject, oParentWindow, bShowAllErrors, initialize);
            }
            catch (Exception exp)
            {
                if (m_log != null)
                    m_log.Add((int)LogLevel.ERROR, "Exception: " + exp.Message, "cDestination.SetAndValidateEx");
            }
            return bValid;
        }

        /// <summary>
        /// Returns the plain name for a database or folder, and null for any other type or when the
        /// lookup throws.
        /// </summary>
        public string GetDestinationName(IManObject oDestination, imObjectType lObjectType)
        {
            string strDestName = null;
            try
            {
                switch (lObjectType)
                {
                    case imObjectType.imDatabase:
                        strDestName = (oDestination as IManDatabase).Name;
                        break;
                    case imObjectType.imFolder:
                        strDestName = (oDestination as IManFolder).Name;
                        break;
                }
            }
            catch (Exception e)
            {
                m_log.Add((int)LogLevel.ERROR, e.Message, "cDestination.GetDestinationName");
            }
            return strDestName;
        }

        /// <summary>
        /// For a folder, walks Parent links up to the top, collecting names leaf first, then writes
        /// them out top down. Example: folders Root, Sub, Leaf give \\Root\Sub\Leaf\, with a
        /// leading double backslash before the topmost name and a trailing backslash after every
        /// name. A database gives just its name and other types give an empty string.
        /// </summary>
        public string GetFullDestinationName(IManObject oDestination, imObjectType lObjectType)
        {
            string strDestName = "";
            try
            {
                switch (lObjectType)
                {
                    case imObjectType.imDatabase:
                        strDestName = (oDestination as IManDatabase).Name;
                        break;
                    case imObjectType.imFolder:
                        ArrayList oNames = new ArrayList();
                        IManFolder oCurrentFolder = oDestination as IManFolder;
                        oNames.Add(oCurrentFolder.Name);
                        while (oCurrentFolder.Parent != null)
                        {
                            IManFolder oElement = oCurrentFolder.Parent;
                            if (oElement != null)
                            {
                                oNames.Add(oElement.Name);
                                oCurrentFolder = oElement;
                            }
                        }
                        int iCount = oNames.Count;
                        // Iterates the collected names backwards so the topmost ancestor, stored
                        // last, is written first.
                        for (int i = iCount - 1; i >= 0; i--)
                        {
                            if (i == iCount - 1)
                            {
                                strDestName = strDestName + @"\\" + (string) oNames[i] + @"\";
                            }
                            else
                            {
                                strDestName = strDestName + (string) oNames[i] + @"\";
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                m_log.Add((int)LogLevel.ERROR, e.Message, "cDestination.GetFullDestinationName");
            }
            return strDestName;
        }

        public bool IsWorkSpaceFolder
        {
            get { return m_bIsWorkSpaceFolder; }
        }

        /// <summary>
        /// Reports the flag read from the session's ServerSideFiling setting when properties were
        /// last loaded.
        /// </summary>
        public bool IsServerSideFilingEnabled()
        {
            return m_bIsServerSideFilingEnabled;
        }

        public bool IsFilingAllowed
        {
            get { return m_bIsFilingAllowed; }
        }

        public bool Valid
        {
            get { return m_bIsValid; }
        }

        public string DestinationAsMonikerPath
        {
            get { return m_sMonikerPath; }
        }


        public string FilingPath
        {
            get { return m_sFilingPath; }
        }

        /// <summary>
        /// Accepts the command's result only if it is a document folder. Otherwise bValid is
        /// cleared and null is returned, and the default email folder warning appears only if
        /// bShowErrors is still true after CallDefaultFolderCmd, which may override it. bShowErrors
        /// arrives here by value, so that override never reaches the caller.
        /// </summary>
        private IManObject GetDefaultFolderForWorkSpace(IManObject oWorkSpace, HandleHolder oParentWindow, ref bool bValid, bool bShowErrors)
        {
            IManObject oDefaultFolder = null;
            IManObject oTmpFolder = CallDefaultFolderCmd(oWorkSpace, ref bShowErrors);
            bool bDefaultResolved = false;
            try
            {
                if (oTmpFolder != null && oTmpFolder.ObjectType.SupportsType(imObjectType.imDocumentFolder))
                {
                    oDefaultFolder = oTmpFolder;
                    bDefaultResolved = true;
                }
                if (!bDefaultResolved)
                {
                    if (bShowErrors)
                    {
                        string SERVERSIDEFILINGWARNING = Helper.GetResource(BulkLoaderLocalizableResources.DEFAULT_EMAIL_FOLDER_WARNING);
                        MessageBox.Show(oParentWindow, SERVERSIDEFILINGWARNING, BulkLoaderLocalizableResources.msgWorksite,
                                   MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    bValid = false;
                }
            }
            catch (Exception exp)
            {
                m_log.Add((int)LogLevel.ERROR, exp.Message, "cmdBulkLoader.GetDefaultFolderForWorkspace");
            }
            return oDefaultFolder;

        }

        /// <summary>
        /// Builds a display path. A database gives \Name. A folder prepends parent names until a
        /// root-level folder or a null parent is reached. Example: Leaf under root-level Root in
        /// database DB, with no workspace, becomes \Root\Leaf, then \\DB\Root\Leaf.
        /// </summary>
        private string GetFilingPath()
        {
            string strPath = "";
            try
            {
                IManObject obj = DestinationObject;
                if (obj.ObjectType.SupportsType(imObjectType.imDatabase))
                {
                    IManDatabase db = obj as IManDatabase;
                    strPath = @"\" + db.Name;
                }
                else if (obj.ObjectType.SupportsType(imObjectType.imFolder))
                {
                    IManFolder f = obj as IManFolder;
                    strPath = @"\" + f.Name;
                    IManFolder pf = f;
                    while (pf != null && pf.IsRootLevelFolder == false)
                    {
                        pf = pf.Parent;
                        if (pf != null)
                        {
                            strPath = @"\" + pf.Name + strPath;
                        }
                    }

                    try
                    {
                        // A folder with no parent or no workspace gets the database name as a
                        // prefix. A workspace-backed folder only gets an extra backslash, so the
                        // same example would read \\Root\Leaf.
                        if (f.Parent == null || f.Workspace == null)
                        {
                            strPath = @"\\" + f.Database.Name + strPath;
                        }
                        else
                        {
                            strPath = @"\" + strPath;
                        }
                    }
                    catch
                    {
                        // If reading Parent or Workspace throws, the database-prefixed form is
                        // used.
                        strPath = @"\\" + f.Database.Name + strPath;
                    }
                }
            }
            catch
            {
            }
            // Returns the text built so far if anything else throws, and an empty string for types
            // that are neither databases nor folders.
            return strPath;
        }

        /// <summary>
        /// Produces \Alias:RecentFolders\ObjectID, where the middle part is the localized
        /// RECENTFOLDERS resource. It reads TargetDatabase, so it must run after GetTargetDatabase,
        /// and it gives an empty string when any part throws.
        /// </summary>
        private string GetDestinationAsMonikerPath()
        {
            string strPath = "";
            string slash = @"\";
            try
            {
                IManObject obj = DestinationObject;
                strPath = slash + TargetDatabase.Session.Alias + ":" +
                              Helper.GetResource(BulkLoaderLocalizableResources.RECENTFOLDERS) + slash + obj.ObjectID;
            }
            catch { }
            return strPath;
        }

        /// <summary>
        /// Asks the default-email-folder command for the workspace's default folder. It passes the
        /// workspace in a context item and reads the command's answers back from the same
        /// collection. It returns the folder only when one was produced and it is a document
        /// folder. Otherwise it returns null, and in some cases it rewrites bShowErrors. Any
        /// exception is logged and yields null.
        /// </summary>
        private IManObject CallDefaultFolderCmd(IManObject imanWorkSpace, ref bool bShowErrors)
        {
            IManObject imanFolder = null;
            try
            {
                if (imanWorkSpace != null && imanWorkSpace.ObjectType.SupportsType(imObjectType.imWorkspace))
                {
                    IManWorkspace ws = imanWorkSpace as IManWorkspace;
                    string strSrcItemName = "DestinationObject";
                    string strDstItemName = "NewDestinationObject";
                    // The command is driven through Initialize, Update and Execute in that order,
                    // all sharing contextItems.
                    Interop.quadeZo.GetDefaultEmailFolderCmdClass mCmd = new Interop.quadeZo.GetDefaultEmailFolderCmdClass();
                    IContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                    contextItems.Add(strSrcItemName, ws);
                    ((Interop.quadeZo.ICommand)mCmd).Initialize(contextItems as Interop.quadeZo.IContextItems);
                    ((Interop.quadeZo.ICommand)mCmd).Update();
                    ((Interop.quadeZo.ICommand)mCmd).Execute();

                    object oRefresh = null;
                    try
                    {
                        BulkLoader.Helper.ExtractContextItem(contextItems as Com.Jaldenex.Worksite.iManExt.ContextItems, "IManExt.Refresh", ref oRefresh);
                    }
                    catch (Exception)
                    {
                        //ignore, items not present
                    }
                    // A true IManExt.Refresh item means the command produced a new destination. If
                    // the item is absent, or if it is false, no destination is read.
                    bool bRefresh = true;
                    if (oRefresh != null)
                        bRefresh = (!(bool)oRefresh);

                    object oMultipleDefaults = null;
                    bool bErrors = false;
                    try
                    {
                        BulkLoader.Helper.ExtractContextItem(contextItems as Com.Jaldenex.Worksite.iManExt.ContextItems, "quadeZo.MultipleDefaultFolders", ref oMultipleDefaults);
                    }
                    catch (Exception)
                    {
                        //ignore. item not present
                        oMultipleDefaults = null;
                    }
                    // The MultipleDefaultFolders item is optional; absent means false.
                    if (oMultipleDefaults != null)
                        bErrors = (bool)oMultipleDefaults;

                    // A produced destination is read from NewDestinationObject and kept only if it
                    // is a document folder.
                    if (!bRefresh)
                    {
                        object oDstObject = null;
                        BulkLoader.Helper.ExtractContextItem(contextItems as Com.Jaldenex.Worksite.iManExt.ContextItems, strDstItemName, ref oDstObject);
                        if (oDstObject != null)
                        {
                            IManFolder imanDstFolder = oDstObject as IManFolder;
                            
                            if (imanDstFolder != null && imanDstFolder.ObjectType.SupportsType(imObjectType.imDocumentFolder))
                            {
                                imanFolder = imanDstFolder;
                            }
                        }
                    }
                    else
                    {
                        // When no destination was produced, the caller's flag is replaced: a true
                        // MultipleDefaultFolders item turns messages off, and anything else turns
                        // them on.
                        if (bErrors)
                        {
                            bShowErrors = false;
                        }
                        else
                        {
                            bShowErrors = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_log.Add((int)LogLevel.ERROR, e.Message, "cmdBulkLoader.CallDefaultFolderCmd");
            }
            return imanFolder;
        }

        /// <summary>
        /// Defaults to allowed. For a database it asks whether filing into the database is
        /// permitted. For a folder it refuses only when the effective access is imNoAccess, so any
        /// other right passes. An exception leaves the default in place.
        /// </summary>
        private bool _IsFilingAllowed()
        {
            bool allowed = true;
            try
            {
                switch (DestinationType)
                {
                    case imObjectType.imDatabase:
                        allowed = (DestinationObject as IManDatabase).IsOperationAllowed(imDatabaseOperation.imFileInDatabase);
                        break;
                    case imObjectType.imFolder:
                        if ((imAccessRight)(DestinationObject as IManFolder).EffectiveAccess == imAccessRight.imNoAccess)
                        {
                            allowed = false;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                m_log.Add((int)LogLevel.ERROR, e.Message, "cDestination.GetDestinationName");
            }
            return allowed;
        }

        /// <summary>
        /// Treats a folder as workspace-backed when its Workspace is non-null; an exception while
        /// reading it counts as false.
        /// </summary>
        private bool _IsWorkSpaceFolder(IManFolder oFolder)
        {
            bool bResult = false;
            try
            {
                //if workspace is available its a workspace backed folder
                if (oFolder.Workspace != null)
                {
                    bResult = true;
                }
            }
            catch { }
            return bResult;
        }


        /// <summary>
        /// Reads the ServerSideFiling entry of the session configuration and gives false when the
        /// database, session, configuration or entry is missing.
        /// </summary>
        private bool _IsServerSideFilingEnabled()
        {
            bool bResult = false;
            IManDatabase oImanDatabase = TargetDatabase;
            if (oImanDatabase == null)
                return false;
            IManSession oSession = oImanDatabase.Session;
            IManAdditionalProperties oConfigData = null;

            if (oSession != null)
            {
                oConfigData = oSession.ConfigurationData;
            }
            if (oConfigData != null)
            {
                IManAdditionalProperty myProp = oConfigData.ItemByName("ServerSideFiling");
                if (myProp != null)
                {
                    string sValue = myProp.Value;/*this returns a string*/
                    m_log.Add((int)LogLevel.ERROR, "Detect: ServerSideFiling Value is:" + sValue, "RegistryHelper.IsServerSideFiling");
                    // Upper-casing and trimming make " y " match "Y". Values Y and 1 enable the
                    // feature, 2 also enables archive mailbox support, and anything else leaves it
                    // disabled.
                    sValue = sValue.ToUpper().Trim();
                    switch (sValue)
                    {
                        case "Y":
                        case "1":
                            bResult = true;
                            break;
                        case "2":
                            bResult = true;
                            ServerSideFilingSupportsArchiveMailbox = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Parses the Duplicate Detection Type setting as an integer, so "2" gives 2. A missing
        /// entry, a non-numeric value or any failure along the chain gives -1.
        /// </summary>
        private int GetDuplicateDetectionMethod()
        {
            try
            {
                IManAdditionalProperty dup_method_value = TargetDatabase.Session.ConfigurationData.ItemByName("Duplicate Detection Type");
                if (dup_method_value != null)
                {
                    return Int32.Parse(dup_method_value.Value);
                }
            }
            catch { }
            return -1;
        }

        /// <summary>
        /// Returns the first supported type in the order shown, so an object supporting several of
        /// these types gets the earliest one. A null object, no match or an exception gives
        /// imFolder.
        /// </summary>
        private imObjectType GetDestinationSubType(IManObject oDestinatiom)
        {
            imObjectType res = imObjectType.imFolder;
            try
            {
                if (oDestinatiom != null)
                {
                    if (oDestinatiom.ObjectType.SupportsType(imObjectType.imDatabase))
                    {
                        res = imObjectType.imDatabase;
                    }
                    else if (oDestinatiom.ObjectType.SupportsType(imObjectType.imDocumentFolder))
                    {
                        res = imObjectType.imDocumentFolder;
                    }
                    else if (oDestinatiom.ObjectType.SupportsType(imObjectType.imWorkspace))
                    {
                        res = imObjectType.imWorkspace;
                    }
                    else if (oDestinatiom.ObjectType.SupportsType(imObjectType.imProject))
                    {
                        res = imObjectType.imProject;
                    }
                    else if (oDestinatiom.ObjectType.SupportsType(imObjectType.imMatter))
                    {
                        res = imObjectType.imMatter;
                    }
                    else if (oDestinatiom.ObjectType.SupportsType(imObjectType.imClientMatterFile))
                    {
                        res = imObjectType.imClientMatterFile;
                    }
                    else if (oDestinatiom.ObjectType.SupportsType(imObjectType.imFolderShortcut))
                    {
                        res = imObjectType.imFolderShortcut;
                    }
                }
            }
            catch (Exception e)
            {
                m_log.Add((int)LogLevel.ERROR, e.Message, "cDestination.GetDestinationSubType");
            }
            return res;
        }

        private string GetLoggedInUserID()
        {
            string sUserID = "";
            try
            {
                sUserID = this.mTargetDatabase.Session.UserID;
            }
            catch
            {

            }
            return sUserID;
        }


        /// <summary>
        /// A database is returned as itself. For other objects the casts are tried in order and the
        /// first that succeeds supplies Database. It returns null when no cast fits or a call
        /// throws.
        /// </summary>
        private IManDatabase GetTargetDatabase(IManObject imanObject, imObjectType lDestinationType)
        {
            IManDatabase res = null;
            try
            {
                if (lDestinationType == imObjectType.imDatabase)
                {
                    res = imanObject as IManDatabase;
                }
                else
                {
                    IManDocumentFolder oDocFolder = (imanObject as IManDocumentFolder);
                    IManFolderShortcut oShortFolder = (imanObject as IManFolderShortcut);
                    IManWorkspace oWorkspace = (imanObject as IManWorkspace);
                    IManFolder oFolder = (imanObject as IManFolder);
                    if (oDocFolder != null)
                    {
                        res = oDocFolder.Database;
                    }
                    else if (oShortFolder != null)
                    {
                        res = oShortFolder.Database;
                    }
                    else if (oWorkspace != null)
                    {
                        res = oWorkspace.Database;
                    }
                    else if (oFolder != null)
                    {
                        res = oFolder.Database;
                    }
                }
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Only distinguishes database from folder. Any other object, or an exception such as one
        /// from a null destination, is treated as a folder.
        /// </summary>
        private imObjectType GetDestinationType(IManObject oDestination)
        {
            try
            {
                if (oDestination.ObjectType.SupportsType(imObjectType.imDatabase))
                    return imObjectType.imDatabase;
                if (oDestination.ObjectType.SupportsType(imObjectType.imFolder))
                    return imObjectType.imFolder;
            }
            catch
            {
            }
            return imObjectType.imFolder;
        }
    }
    

    /// <summary>
    /// Base for the dispose pattern. It only reads Disposed and never sets it, so whether repeated
    /// calls are skipped depends on subclasses setting the flag in their Dispose(bool).
    /// </summary>
    public abstract class DisposableObject
    {
        //===========================================================
        // Member variables.
        //===========================================================
        protected bool Disposed;

        //===========================================================
        // Destructor. Takes care of disposing the object if it isn't
        // already disposed, see the Dispose pattern for more details.
        //===========================================================
        ~DisposableObject()
        {
            // The finalizer passes false, so an override can tell finalization apart from an
            // explicit Dispose call.
            if (!this.Disposed)
            {
                Dispose(false);
            }
        }

        //===========================================================
        // This is the virtual method that must be overridden by children
        // to handle object cleanup. It is called from the Dispose methods
        // and/or the destructor.
        //===========================================================
        public abstract void Dispose(bool Disposing);

        //===========================================================
        // This public method is called to dispose the object if it isn't
        // already disposed.
        //===========================================================
        public void Dispose()
        {
            // An explicit call passes true, telling the override it was called directly rather
            // than from the finalizer.
            if (!this.Disposed)
            {
                Dispose(true);
            }
        }
    }
}

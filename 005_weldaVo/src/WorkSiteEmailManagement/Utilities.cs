/*
 * Helpers for an Outlook add-in that files mail into a DMS. They move focus to the Outlook message
 * grid, find a DMS database by name or alias across all open sessions, and turn a folder found by
 * id or by moniker into a one-entry Hashtable of names, client/matter values, database, moniker
 * and path. Other helpers save and swap a message's class and icon, build temp file names and
 * folder path strings, convert times and match email domains. The small classes track a filing
 * time in UTC, detach a wrapped message on dispose, and cache the entry ids of Outlook's default
 * folders behind a lazily built, lock-guarded single instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using weldaVo.Worksite.Common.EmailAssist;
using Interop.WSMAPIEx;
using System.Collections;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections.Generic;

namespace WorkSiteEmailManagement
{
    class Utilities
    {
        /// <summary>
        /// Prefix of the additional-property names read by getCustom1Custom2Attributes; the rest of
        /// a name is a numeric attribute id, so "iMan___25" stands for attribute 25.
        /// </summary>
        static private string IMAN_NAMESPACE = "iMan___";

        /// <summary>
        /// GetDefaultFolderId casts these to imFolderAttributeID. The first keys the workspace
        /// FolderID value in the folder search, and the second keys the save-folder name from the
        /// registry.
        /// </summary>
        private const int FOLDER_WORKSPACEID = 15;
        private const int FOLDER_NAME = 3;

        #region Filed_Message
        #region Fileds_Message_Utilccccities

        /// <summary>
        /// Works only when the registry setting allows activation and mItem is null. It focuses the
        /// list grid and then sends "%" (Alt in SendKeys notation) twice. Any exception, from the
        /// window calls or from SendKeys, is swallowed.
        /// </summary>
        public static void ActivateOutlook(Outlook.MailItem mItem, Connect cnt, int outlookVersion, string sTableView)
        {
            try
            {
                // check if to be activated and no inspector window is opened
                if (RegistryHandler.GetOutlookActivate() && null == mItem)
                {
                    // SetFocusToGrid may find no window. Focus then stays where it was, but the
                    // keys below are still sent.
                    SetFocusToGrid(cnt, outlookVersion, sTableView);
                    SendKeys.Send("%");
                    SendKeys.Send("%");
                }
            }
            catch { }
        }

        /// <summary>
        /// Finds Outlook's top window of class "rctrl_renwnd32" whose caption matches the active
        /// explorer, then a grid child inside it. Version 14 and all other versions look for
        /// different child windows. If any lookup fails it returns without changing focus.
        /// </summary>
        static private void SetFocusToGrid(Connect cnt, int outlookVersion, string sTableView)
        {
            // Stays empty when there is no active explorer, so FindWindow is then called with an
            // empty caption.
            string sCaption = string.Empty;
            
            if (outlookVersion == 14)//outlook 2010
            {
                if (null != cnt && null != cnt.OutlookApplicationObject)
                {
                    Outlook.Explorer olActiveExp = cnt.OutlookApplicationObject.ActiveExplorer();

                    if (null != olActiveExp)
                        sCaption = olActiveExp.Caption;

                    IntPtr Window = EMMPanel.NativeMethods.FindWindow("rctrl_renwnd32", sCaption);
                    if (IntPtr.Zero != Window)
                    {
                        // The first SUPERGRID match is only used as the start point for the next
                        // search. Focus therefore goes to the second SUPERGRID child with the same
                        // caption, and nothing is focused if there is only one.
                        IntPtr hWndChildAfter = EMMPanel.NativeMethods.FindWindowEx(Window, IntPtr.Zero, "SUPERGRID", sTableView);
                        if (IntPtr.Zero != hWndChildAfter)
                        {
                            IntPtr hWnd = EMMPanel.NativeMethods.FindWindowEx(Window, hWndChildAfter, "SUPERGRID", sTableView);
                            if (IntPtr.Zero != hWnd)
                            {
                                EMMPanel.NativeMethods.SetFocus(hWnd);
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                if (null != cnt && null != cnt.OutlookApplicationObject)
                {
                        Outlook.Explorer olActiveExp = cnt.OutlookApplicationObject.ActiveExplorer();

                        if (null != olActiveExp)
                            sCaption = olActiveExp.Caption;

                        IntPtr Window = EMMPanel.NativeMethods.FindWindow("rctrl_renwnd32", sCaption);
                        if (IntPtr.Zero != Window)
                        {
                            // Looks first for a grid captioned "T" and, failing that, for one
                            // captioned with sTableView.
                            IntPtr hWnd = EMMPanel.NativeMethods.FindWindowEx(Window, IntPtr.Zero, "OutlookGrid", "T");
                            if (IntPtr.Zero != hWnd)
                            {
                                EMMPanel.NativeMethods.SetFocus(hWnd);
                                return;
                            }
                            else
                            {  
                                //simple list
                                IntPtr hWndSimple = EMMPanel.NativeMethods.FindWindowEx(Window, IntPtr.Zero, "OutlookGrid", sTableView);
                                if (IntPtr.Zero != hWndSimple)
                                {
                                    EMMPanel.NativeMethods.SetFocus(hWndSimple);
                                    return;
                                }
                            }
                           
                        }
                }
            }
        } // end

        /// <summary>
        /// Returns null when dms is null, the database or folder isn't found, the user lacks
        /// access, or any exception is thrown. Otherwise it returns a single Hashtable with
        /// FolderName, WorkspaceName, Client, Matter, Database, Moniker and, if the path lookup
        /// succeeds, FolderPath. db receives the database found by GetDatabase, even when later
        /// steps fail.
        /// </summary>
        public static Hashtable[] GetFilingLocationFromLuggageTag(DMS dms, ref IManDatabase db, Debug log, string firmID, string databaseName, string folderID)
        {
            Hashtable[] htFolderList = null;

            try
            {
                if (null != dms)
                {
                    // GetDatabase can throw, because it has no catch of its own; the catch below
                    // then handles it. Its bool result is ignored and only db is checked.
                    GetDatabase(dms, log, databaseName, firmID, out db);

                    if (null != db)
                    {
                        // folderID must be a decimal integer string. A value such as "12a" or an
                        // empty string makes Convert throw, which the catch logs before returning
                        // null.
                        int searchFolderID = Convert.ToInt32(folderID);

                        IManFolder folder = db.GetFolder(searchFolderID);

                        if (null != folder)
                        {
                            log.Add(LogType.Verbose, "Found folder for luggage tag", "Utilities.GetFilingLocationFromLuggageTag");

                            // Access below level 2 only logs a message and leaves htFolderList
                            // null.
                            if (2 <= (int)folder.EffectiveAccess)
                            {
                                // For replying to DM 
                                string workspaceName = (null != folder.Workspace) ? folder.Workspace.Name : "";

                                string folderName = folder.Name;

                                string custom1 = "";
                                string custom2 = "";

                                getCustom1Custom2Attributes(ref folder, ref custom1, ref custom2);

                                htFolderList = new Hashtable[1];

                                htFolderList[0] = new Hashtable();

                                htFolderList[0].Add("FolderName", folder.Name);

                                htFolderList[0].Add("WorkspaceName", workspaceName);

                                htFolderList[0].Add("Client", custom1);

                                htFolderList[0].Add("Matter", custom2);

                                // Stores the name passed in, not the name of the database object
                                // found, so it keeps the caller's spelling and case.
                                htFolderList[0].Add("Database", databaseName);

                                htFolderList[0].Add("Moniker", folder.ObjectID);
                                string strFolderPath = string.Empty;
                                // GetFolderPath already returns "" on failure, so this catch
                                // guards only the Add.
                                try
                                {
                                    strFolderPath = GetFolderPath(folder);
                                    htFolderList[0].Add("FolderPath", strFolderPath);
                                }
                                catch
                                { }
                            }
                            else
                            {
                                log.Add(LogType.Verbose, "User has insufficient permissions to the folder", "Utilities.GetFilingLocationFromLuggageTag");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                log.Add(0, "Exception : " + Ex.Message, "GetFilingLocationFromLuggageTag");
                // Maps the exception's HRESULT to a DMS status code. Two codes get an extra log
                // line; the result is still null in every case.
                IManStatus.Code res = IManStatus.HresultToStatusCode(Ex.HResult);

                if ((IManStatus.Code.NRC_OPERATION_NOT_ALLOWED == res) || (IManStatus.Code.NRC_NO_RECORD == res))
                {
                    log.Add(0, "**No Record found - " + res.ToString(), "GetFilingLocationFromLuggageTag");
                }
            }
            return htFolderList;
        }        

        /// <summary>
        /// Joins the names in folder.Path with backslashes and drops the leading one. A path of
        /// folders A, B, C gives "A\B\C". Any exception gives "".
        /// </summary>
        internal static string GetFolderPath(IManFolder folder)
        {
            try
            {
                IManFolders FolderFullPath = folder.Path;
                string strFolderFullPath = "";
                foreach (IManFolder pathfolder in FolderFullPath)
                {
                    strFolderFullPath = strFolderFullPath + @"\" + pathfolder.Name;
                }
                    return strFolderFullPath.TrimStart(new char[] { '\\' });
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Looks up a folder by moniker and returns the same one-entry Hashtable shape as
        /// GetFilingLocationFromLuggageTag, but takes Database from the folder's own database name
        /// and has no access check. It returns null if dms is null, the object is null or a call
        /// throws.
        /// </summary>
        public static Hashtable[] GetFilingLocationFromMoniker(DMS dms, string sFolderMoniker)
        {
            Hashtable[] htFolderList = null;
            IManFolder spFolder = null;
            try
            {
                if (null != dms)
                {
                    spFolder = dms.GetObjectByID(sFolderMoniker);

                    if (null != spFolder)
                    {
                        //for DM reply, we will need the Workspace Name
                        string workspaceName = string.Empty;
                        if (null != spFolder.Workspace)
                            workspaceName = spFolder.Workspace.Name;

                        string folderName = spFolder.Name;

                        string custom1 = "";
                        string custom2 = "";

                        getCustom1Custom2Attributes(ref spFolder, ref custom1, ref custom2);

                        htFolderList = new Hashtable[1];

                        htFolderList[0] = new Hashtable();

                        htFolderList[0].Add("FolderName", spFolder.Name);

                        htFolderList[0].Add("WorkspaceName", workspaceName);

                        htFolderList[0].Add("Client", custom1);

                        htFolderList[0].Add("Matter", custom2);

                        htFolderList[0].Add("Database", spFolder.Database.Name);

                        htFolderList[0].Add("Moniker", spFolder.ObjectID);
                        string strFolderPath = string.Empty;
                        try
                        {
                            strFolderPath = GetFolderPath(spFolder);
                            htFolderList[0].Add("FolderPath", strFolderPath);
                        }
                        catch
                        { }
                    }
                }
            }
            catch (Exception Ex)
            {
                Debug.Log.Add(LogType.Error, "Exception : " + Ex.Message, "GetFilingLocationFromLuggageTag");

                IManStatus.Code res = IManStatus.HresultToStatusCode(Ex.HResult);

                if ((IManStatus.Code.NRC_OPERATION_NOT_ALLOWED == res) || (IManStatus.Code.NRC_NO_RECORD == res))
                {
                    Debug.Log.Add(LogType.Error, "**No Record found - " + res.ToString(), "GetFilingLocationFromLuggageTag");
                }
            }
            finally
            {
                // Every value copied into the Hashtable is a string, so the COM folder can be
                // released here once the table is built.
                if (null != spFolder)
                {
                    if (Marshal.IsComObject(spFolder))
                        Marshal.ReleaseComObject(spFolder);
                    spFolder = null;
                }
            }
            return htFolderList;
        }

        /// <summary>
        /// Both outputs start empty. Each additional property whose name maps to id 25 sets custom1
        /// from its value and reads custom2 from the property named with id 26. For example,
        /// "iMan___25" = "1000" and "iMan___26" = "0001" give custom1 "1000" and custom2 "0001".
        /// Properties are indexed from 1 to Count.
        /// </summary>
        static private void getCustom1Custom2Attributes(ref IManFolder folder, ref string custom1, ref string custom2)
        {
            custom1 = string.Empty;
            custom2 = string.Empty;

            IManAdditionalProperties addProps = folder.AdditionalProperties;

            if (null != addProps)
            {
                int count = addProps.Count;

                for (int index = 1; index <= count; index++)
                {
                    IManAdditionalProperty addProp = addProps.ItemByIndex(index);

                    if (null != addProp)
                    {
                        string propertyName = addProp.Name;

                        if (propertyName != "")
                        {
                            imProfileAttributeID attrID = getAttributeIDFromName(propertyName);

                            // Ids 9, 26 and 54 are skipped. A name that doesn't map gives -1,
                            // which fails this test and then fails the check for 25 too.
                            if (0 < attrID)
                            {
                                switch ((int)attrID)
                                {
                                    case 9:
                                    case 26:
                                    case 54:
                                        continue;
                                }
                            }

                            if ((int)attrID == 25)
                            {
                                custom1 = addProp.Value;

                                propertyName = string.Format("{0}{1}", IMAN_NAMESPACE,
                                                     (int)attrID + 1);

                                // If no property has the built name, custom2 stays empty while
                                // custom1 is set.
                                IManAdditionalProperty addPropM = addProps.ItemByName(propertyName);

                                if (null != addPropM)
                                {
                                    custom2 = addPropM.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number after the case-insensitive "iMan___" prefix. "IMAN___25" gives 25,
        /// and a name with no prefix at its start, an empty name or a bare prefix gives -1. A
        /// non-numeric suffix such as "iMan___X" makes Convert.ToInt32 throw to the caller.
        /// </summary>
        static imProfileAttributeID getAttributeIDFromName(string name)
        {
            imProfileAttributeID attrID = (imProfileAttributeID)(-1);

            if (name.Length > 0)
            {
                //upcase strings
                string namestr = name.ToUpper();
                string str = IMAN_NAMESPACE.ToUpper();

                int pos = namestr.IndexOf(str, 0);

                if (pos == 0)
                {
                    string numstr = namestr.Substring(str.Length, namestr.Length - str.Length);
                    if (numstr != "")
                    {
                        attrID = (imProfileAttributeID)Convert.ToInt32(numstr);
                    }
                }
            }

            return attrID;
        }

        /// <summary>
        /// Walks every session of the DMS, from index 1, and each session's databases in order. It
        /// stops at the first database whose name matches sDbName or its alias, ignoring case. It
        /// returns true and hands that database back through spDatabase; otherwise it returns false
        /// with spDatabase null. Exceptions are not caught and propagate after the finally block.
        /// </summary>
        public static bool GetDatabase(DMS dms, Debug log, string sDbName, string firmID, out IManDatabase spDatabase)
        {
            bool ret = false;
            spDatabase = null;

            IManSession spSession=null;
            IManSessions spSessions = null;
            IManDatabase spDb = null;
            IManDatabases spDatabases = null;

            log.Add(0, "**Begin GetDatabase()", "GetDatabase");

            try
            {
                IManDMS spDMS = dms.GetDMS;
                if (null != spDMS)
                {
                    int sessionCount = (null != spDMS.Sessions) ? spDMS.Sessions.Count : 0;

                    // The !ret test ends the outer loop once the inner loop has found a match and
                    // broken out.
                    for (int nSess = 0; !ret && (nSess < sessionCount); ++nSess)
                    {
                        spSessions = spDMS.Sessions;
                        if (null != spSessions)
                        {
                            spSession = spSessions.ItemByIndex(nSess + 1);
                            if (null != spSession)
                            {
                                spDatabases = spSession.Databases;
                                if(null!=spDatabases)
                                {
                                    for (int i = 1; i <= spDatabases.Count; i++)
                                    {
                                        spDb = spDatabases.ItemByIndex(i);

                                        if (null != spDb)
                                        {
                                            string dbName = spDb.Name.ToUpper();
                                            string sName = sDbName.ToUpper();

                                            //Unconditionally check if the database name is listed in the Database alias table
                                                //get new db name from alias
                                            if (dbName != sName)
                                            {
                                                // The alias key is firmID + "-" + the requested
                                                // name; firm "ABC" and database "Main" look up
                                                // "ABC-Main". The lookup repeats for each database
                                                // whose name differs, and its result replaces sName
                                                // for that comparison only.
                                                sName = RegistryHandler.GetDBNameFromAlias(firmID + "-" + sDbName);
                                                sName = sName.ToUpper();
                                            }
                                            if (dbName == sName)
                                            {
                                                //check if dbname is different from sDname, if so the reset the dbname.
                                                //dberror need to be reset to the valid dbname
                                                sDbName = sName;
                                                spDatabase = spDb;
                                                log.Add(0, "Found the Database " + sDbName, "GetDatabase");
                                                ret = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            finally
            {
                log.Add(0, "Releasing Database, spDatabases,spSession, and spSessions", "GetDatabase");
                // Only the last item of each kind is released here. The matching database is
                // handed back through spDatabase, so it is not released here.
                if(null!=spDb && !ret)
                {
                    Marshal.ReleaseComObject(spDb);
                }
                if (null != spDatabases)
                {
                    Marshal.ReleaseComObject(spDatabases);
                }
                if (null != spSession)
                {
                    Marshal.ReleaseComObject(spSession);
                }
                if (null!=spSessions)
                {
                    Marshal.ReleaseComObject(spSessions);
                }
            }

            log.Add(0, "**End GetDatabase() - " + ret.ToString(), "GetDatabase");
            return ret;
        }

        /// <summary>
        /// True only when the active explorer's current folder has the same EntryID as the default
        /// folder of the given type. A null app, a missing explorer or folder, or any exception
        /// (which is logged) gives false.
        /// </summary>
        public static bool IsOutlookSpecialFolderSelected(ref Outlook.Application app, Outlook.OlDefaultFolders olFolderType)
        {
            bool bret = false;
            try
            {
                if(null!=app)
                {
                    Outlook.Explorer explorers = app.ActiveExplorer();

                    if (null != explorers)
                    {
                        Outlook.MAPIFolder folder = explorers.CurrentFolder;

                        if (null != folder)
                        {
                            Outlook.NameSpace mapiNamespace = app.GetNamespace("MAPI");
                            if (null != mapiNamespace)
                            {
                                Outlook.MAPIFolder defFolder = mapiNamespace.GetDefaultFolder(olFolderType);

                                //Compare folder ID's
                                if (null != defFolder && defFolder.EntryID == folder.EntryID)
                                {
                                    //the iMessenger GUI State will have to be saved at a level higher up
                                    bret = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception - " + ex.Message, "IsOutlookSpecialFolderSelected");
            }
            return bret;
        }

        /// <summary>
        /// Finds the workspace whose Custom1 and Custom2 profile fields equal Client and Matter. It
        /// then searches the session's work area in this database for a folder in that workspace
        /// with the registry-configured save-folder name, and returns that folder's FolderID. It
        /// returns -1 when an input is empty, a step returns null, no single folder matches or an
        /// exception is thrown.
        /// </summary>
        public static int GetDefaultFolderId(ref IManDMS dms, ref IManDatabase database, string Client, string Matter, ref Debug Log)
        {
            int nRetFolderID = -1;
            IManWorkspaceSearchParameters spWorkspaceParameters = null;
            IManProfileSearchParameters spPSPs = null;
            IManProfileSearchParameter spWSPParameter = null;
            IManProfileSearchParameter spWSPParameter2 = null;
            IManWorkArea spWorkArea = null;
            IManFolders spWorkareaFolders = null;

            IManFolder spFolderObj = null;

            try
            {
                if (null != dms && null != database)
                {
                    if (false == string.IsNullOrEmpty(Client) && false == string.IsNullOrEmpty(Matter))
                    {
                        spWorkspaceParameters = dms.CreateWorkspaceSearchParameters();
                        if (null != spWorkspaceParameters)
                        {
                            spPSPs = dms.CreateProfileSearchParameters();
                            if (null != spPSPs)
                            {
                                spWSPParameter = spPSPs.Add(RegistryHandler.Custom1, Client);
                                if (null != spWSPParameter)
                                {
                                    spWSPParameter2 = spPSPs.Add(RegistryHandler.Custom2, Matter);
                                    if (null != spWSPParameter2)
                                    {
                                        IManFolders spPSP_Folders = database.SearchWorkspaces(spPSPs, spWorkspaceParameters);

                                        if (null != spPSP_Folders && 1 >= spPSP_Folders.Count)
                                        {
                                            // Only the first workspace in the search result is
                                            // used.
                                            IManFolder spFolder = spPSP_Folders.ItemByIndex(1);
                                            if (null != spFolder)
                                            {
                                                ManStrings spDBName = new ManStringsClass();
                                                spDBName.Add(database.Name);
                                                IManFolderSearchParameters spFSPs = dms.CreateFolderSearchParameters();
                                                if (null != spFSPs)
                                                {
                                                    IManFolderSearchParameter spFSP = spFSPs.Add((imFolderAttributeID)FOLDER_WORKSPACEID, Convert.ToString(spFolder.FolderID));
                                                    if (null != spFSP)
                                                    {

                                                        IManFolderSearchParameter spFSPName = spFSPs.Add((imFolderAttributeID)FOLDER_NAME, RegistryHandler.UseEmailSaveFolder());

                                                        if (null != spFSPName)
                                                        {
                                                            spWorkArea = database.Session.WorkArea;
                                                            if (null != spWorkArea)
                                                            {
                                                                spWorkareaFolders = spWorkArea.SearchFolders(spDBName, spFSPs);
                                                                // A folder id is returned only when exactly one
                                                                // folder matches. Zero or several matches leave -1.
                                                                if (null != spWorkareaFolders && 1 == spWorkareaFolders.Count)
                                                                {
                                                                    spFolderObj = spWorkareaFolders.ItemByIndex(1);
                                                                    if (null != spFolderObj)
                                                                    {
                                                                        nRetFolderID = spFolderObj.FolderID;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                nRetFolderID = -1;
                Log.Add(LogType.Error, "Exception: " + Ex.Message + Ex.StackTrace, "Utilities.GetDefaultFolderId");
            }
            return nRetFolderID;
        }
        #endregion
        #endregion

        #region Fileing_Operation

        /// <summary>
        /// Runs only for a non-null message when AllowChangingMsgClass is true. A stored icon of
        /// -1000 and an empty stored class count as "not yet saved". Only then is the current icon
        /// saved and set to -1, and OriginalMsgClass saved and NewMsgClass applied. A second call
        /// therefore keeps the first saved values and does not change the class again.
        /// </summary>
        public static bool SetMessageClass(bool AllowChangingMsgClass, ref MAPIExMessage MXMessage, string OriginalMsgClass, string NewMsgClass)
        {
            bool retval = false;
            try
            {
                // The non-short-circuit & still evaluates both operands, but null is checked
                // before any member is read.
                if (null != MXMessage & AllowChangingMsgClass)
                {
                    // retain the original icon and message class:
                    if (-1000 == MXMessage.FilingOriginalIcon)
                    {
                        MXMessage.FilingOriginalIcon = MXMessage.IconIndex;
                        MXMessage.IconIndex = -1;
                    }

                    if (string.Empty == MXMessage.FilingOriginalClass)
                    {
                        MXMessage.FilingOriginalClass = OriginalMsgClass;
                        MXMessage.MessageClass = NewMsgClass;
                    }
                }
            }
            catch
            {
                retval = false;
            }
            return retval;
        }

        #endregion

        /// <summary>
        /// Builds a path in a "BrivaVo" folder under the temp path, named from the first 8 hex
        /// digits of a new GUID, for example "1a2b3c4d.msg". The file is not created. The extension
        /// has no dot.
        /// </summary>
        public static string GetUniqueFileName(string sExtension)
        {
            // create a tmp folder within the temp folder
            string FullTempFilePath = Path.Combine(Path.GetTempPath(), "BrivaVo");

            // Creating the folder here means callers can write to the returned path straight away.
            // Only the folder is created, not the file.
            if (Directory.Exists(FullTempFilePath) == false)
            {
                Directory.CreateDirectory(FullTempFilePath);
            }

            // generate a unique file name
            Guid g = Guid.NewGuid();
            string FileName = g.ToString("N").Substring(0, 8) + "." + sExtension;
            FullTempFilePath = Path.Combine(FullTempFilePath, FileName);
            return FullTempFilePath;
        }

        /// <summary>
        /// Walks up through Parent, adding each folder name at the front of the string, then
        /// prefixes "\\". Folder C under B under A gives "\\A\B\C". An exception is swallowed and
        /// returns the partial string without the "\\" prefix.
        /// </summary>
        public static string FilingLocationFromFolder(ref IManFolder spFolder)
        {
            IManFolder folder = null;
            string strRetval = string.Empty;
            folder = spFolder;

            try
            {
                while(true)
                {
                    strRetval = folder.Name + strRetval;
                    folder = folder.Parent;

                    if(null==folder)
                    {
                        break;
                    }
                    strRetval = @"\" + strRetval;
                }
                strRetval = @"\\" + strRetval;
            }
            catch
            { }
            finally
            {
                // On the normal path the loop ends with folder null, so nothing is released here.
                // Only a folder held when an exception is thrown is released, and that can be the
                // spFolder object passed in by the caller.
                if(null!=folder)
                {
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                }
            }
            return strRetval;
        }

        /// <summary>
        /// The value is read as milliseconds after 1970-01-01 00:00, so 86400000 gives 1970-01-02
        /// 00:00. The result's Kind is Unspecified.
        /// </summary>
        public static DateTime UnixTimeToDateTime(double UnixTime)
        {
            DateTime FirstPossibleDate = new DateTime(1970, 01, 01, 0, 0, 0, 0);
            return FirstPossibleDate.AddMilliseconds(UnixTime);
        }
        

        public static string FindMatchingSubDomain(string sEmailAddress, ref List<string> SubDomains)
        {
            string retVal = string.Empty;

            foreach (string sDomain in SubDomains)
            {
                if (sEmailAddress.Trim().EndsWith(sDomain.Trim()))
                {
                    retVal = sDomain.Trim();
                }
            }
            return retVal;
        }

        
    }

    /// <summary>
    /// Keeps a filing time in UTC. The constructor stores a time but leaves it invalid, so GetLocal
    /// and GetLocalString return MinValue and "" until SetLocal or SetUTC is called. GetUTC returns
    /// the stored value either way.
    /// </summary>
    class FilerTimeTracker
    {
        bool m_IsValid;
        DateTime m_LastFilerTimeUTC = DateTime.MinValue;

        public FilerTimeTracker(DateTime dtLocalTime)
        {
            m_LastFilerTimeUTC = dtLocalTime.ToUniversalTime();
        }

        public string GetLocalString()
        {
            if (m_IsValid)
                return m_LastFilerTimeUTC.ToLocalTime().ToString();
            else
                return string.Empty;
        }

        public DateTime GetLocal()
        {
            if (m_IsValid)
                return m_LastFilerTimeUTC.ToLocalTime();
            else
                return DateTime.MinValue;
        }

        public DateTime GetUTC()
        {
            return m_LastFilerTimeUTC;
        }

        public void SetLocal(DateTime dtLocalTime)
        {
            m_LastFilerTimeUTC = dtLocalTime.ToUniversalTime();
            m_IsValid = true;
        }

        /// <summary>
        /// Stores the value as given, with no conversion, so the caller must pass a UTC time.
        /// </summary>
        public void SetUTC(DateTime dtUTC)
        {
            m_LastFilerTimeUTC = dtUTC;
            m_IsValid = true;
        }
    }

    /// <summary>
    /// Wrap a message in a using block so Detach runs once at the end. Dispose nulls ptr, so a
    /// second Dispose does nothing and ptr can't be used after disposal.
    /// </summary>
    class SmartMAPIExMessage : IDisposable // WSMAPIEx.MAPIExMessage wrapper that calls Detach on dispose
    {
        public MAPIExMessage ptr;			// Exported DataMembers, not too clean but power through WTL development

        public SmartMAPIExMessage(ref MAPIExMessage Message)
        {
            ptr = Message;
        }

        public void Dispose()
        {
            if (ptr != null)
            {
                ptr.Detach();
                ptr = null;
            }
        }
    }

    /// <summary>
    /// Holds the trimmed, upper-cased EntryIDs of Outlook's default folders, gathered once when
    /// Instance is first read. Other code tests folders against this list.
    /// </summary>
    class OutlookDefaultFolders
    {
        private static OutlookDefaultFolders m_oInstance = null;
        private static object m_oInstanceLock = new object();
        private static bool Initialized = false;
        private Outlook.NameSpace m_olNameSpace;
        List<string> DefaultFolderEntryIds = new List<string>();

        OutlookDefaultFolders()
        {
        }

        /// <summary>
        /// Builds the instance under a lock, so only one is created, and fills it from Connect's
        /// namespace. Exceptions are logged and the instance, which may hold a partial or empty
        /// list, is still returned. A failure before assignment returns null.
        /// </summary>
        public static OutlookDefaultFolders Instance
        {
            get
            {
                try
                {
                    lock (m_oInstanceLock)
                    {
                        if (m_oInstance == null)
                        {
                            m_oInstance = new OutlookDefaultFolders();
                            if (m_oInstance != null)
                            {
                                Outlook.NameSpace olNamespace = Connect.Instance.GetNameSpace();  // for now, passing a reference because in session
                                m_oInstance.Initialize(ref olNamespace);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log.Add(LogType.Error, "Exception: " + ex.ToString(), "OutlookDefaultFolders");
                }

                return m_oInstance;
            }
        }


        void Initialize(ref Outlook.NameSpace olNamespace)
        {
            try
            {
                if (!Initialized)
                {
                    m_olNameSpace = olNamespace;
                    if (null != m_olNameSpace)
                    {
                        Outlook.OlDefaultFolders[] DefaultFolders = new Outlook.OlDefaultFolders[] {
                        Outlook.OlDefaultFolders.olFolderInbox,
                        Outlook.OlDefaultFolders.olFolderDrafts,
                        Outlook.OlDefaultFolders.olFolderJournal,
                        Outlook.OlDefaultFolders.olFolderJunk,
                        Outlook.OlDefaultFolders.olFolderOutbox,
                        Outlook.OlDefaultFolders.olFolderSentMail,
                        Outlook.OlDefaultFolders.olFolderCalendar,
                        Outlook.OlDefaultFolders.olFolderConflicts,
                        Outlook.OlDefaultFolders.olFolderContacts,
                        Outlook.OlDefaultFolders.olFolderLocalFailures,
                        Outlook.OlDefaultFolders.olFolderNotes,
                        Outlook.OlDefaultFolders.olFolderServerFailures,
                        Outlook.OlDefaultFolders.olFolderSyncIssues,
                        Outlook.OlDefaultFolders.olFolderTasks,
                        Outlook.OlDefaultFolders.olPublicFoldersAllPublicFolders };

                        // Each folder type is fetched on its own, so a type missing from the
                        // profile only drops that entry. Ids are normalised the same way as in
                        // IsDefaultFolderEntryId, and duplicates are skipped.
                        for (int i = 0; i < DefaultFolders.Length; i++)
                        {
                            Outlook.MAPIFolder folder = null;
                            try
                            {
                                //depending on account settings, one or more default types could be blank so we'll catch the throw
                                folder = m_olNameSpace.GetDefaultFolder(DefaultFolders[i]);
                            }
                            catch { }

                            if (null != folder)
                            {
                                string folderEntryId = folder.EntryID.Trim().ToUpper();
                                if (!DefaultFolderEntryIds.Contains(folderEntryId))
                                {
                                    DefaultFolderEntryIds.Add(folderEntryId);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.ToString(), "OutlookDefaultFolders.Initialize");
            }
        }

        /// <summary>
        /// Trims and upper-cases the id so it compares equal to the stored ones. A null id throws.
        /// </summary>
        public bool IsDefaultFolderEntryId(string sEntryId)
        {
            sEntryId = sEntryId.Trim().ToUpper();
            return DefaultFolderEntryIds.Contains(sEntryId);
        }

        /// <summary>
        /// A null folder is logged and counted as default (true). A folder not in the list counts
        /// as default only if it is named "RSS Feeds", ignoring case.
        /// </summary>
        public bool IsDefaultFolder(Outlook.MAPIFolder olFolder)
        {
            bool bRet = true;
            if (null != olFolder)
            {
                if (!IsDefaultFolderEntryId(olFolder.EntryID))
                {
                    string folderName = olFolder.Name;
                    bRet = (0 == string.Compare(folderName, "RSS Feeds", true));
                }
            }
            else
                Debug.Log.Add(LogType.Error, "Invalid param - olFolder", "OutlookDefaultFolders.IsDefaultFolder");
            return bRet;
        }

        /// <summary>
        /// Queries Outlook directly instead of the cached list, and returns the EntryID without
        /// normalising it. It returns "" when no namespace was stored. Unlike Initialize, it
        /// doesn't catch an exception from GetDefaultFolder.
        /// </summary>
        internal string GetFolderEntryId(Outlook.OlDefaultFolders olDefaultFolderType)
        {
            if (null != m_olNameSpace)
            {
                Outlook.MAPIFolder folder = m_olNameSpace.GetDefaultFolder(olDefaultFolderType);
                if (null != folder)
                {
                    return folder.EntryID;
                }
            }
            return string.Empty;
        }
    }
}

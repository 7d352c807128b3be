/*
 * Unlinks every Outlook folder below a chosen root from its document-management folder mappings
 * while a progress dialog runs, and also builds display paths for DMS folders. UnmapAllSubfolders
 * first counts the descendants with one recursive pass to size the progress bar. A second
 * recursive pass then takes each subfolder, removes its mappings from every mapping-capable
 * database through ClearFolderRelationShip, and strips the link suffix from the Outlook folder
 * name. The two passes share the static frmProgress, so EnumerateSubfolders depends on
 * UnmapAllSubfolders having created it first. getDmsContainerName and CreateFullFolderPath are
 * standalone helpers that format a DMS folder's location as text.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo;
using stdole;
using weldaVo.Worksite.Common.EmailAssist;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using WorkSiteEmailManagement.Properties;
using System.Windows.Forms;
using System.Collections.Generic;

namespace WorkSiteEmailManagement
{
    class FolderMapping
    {
        public enum Status
        {
            Initialized = 0,
            Succeeded = 1,
            Failed = 2,
            Unknown = 3,
            Disabled = 4
        }
        /// <summary>
        /// Progress dialog created by UnmapAllSubfolders and then stepped, relabelled and polled
        /// for cancel by EnumerateSubfolders for each subfolder.
        /// </summary>
        private static FormProgress frmProgress;

        /// <summary>
        /// Marker text found in linked Outlook folder names; RemoveOutlookFolderSuffix cuts a name
        /// at its first occurrence.
        /// </summary>
        private static string folderSuffix = DalvaVel.Constants.DEFAULT_FOLDER_SUFFIX;

        /// <summary>
        /// Resolves the root folder from its entry and store IDs and returns how many folders lie
        /// beneath it, not counting the root. Any failure is logged and returns the count reached
        /// so far, which is 0 if the root was never resolved.
        /// </summary>
        private static long FindSubfoldersCount(string entryID, string storeID, Microsoft.Office.Interop.Outlook.Application app, DMS dms, Debug Log)
        {
            long lcount = 0;
            try
            {
                NameSpace ns = app.Session;
                if (ns != null)
                {
                    MAPIFolder rootfolder = ns.GetFolderFromID(entryID, storeID);

                    if (rootfolder != null)
                    {
                        EnumSubfoldersCount(rootfolder, ref lcount, false, Log);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "FindSubfoldersCount");
            }
            return lcount;
        }

        /// <summary>
        /// Adds one to lcount for every subfolder at any depth, going depth first. Example: a root
        /// with two children, one of which holds three folders, gives 2 + 3 = 5.
        /// </summary>
        protected static void EnumSubfoldersCount(MAPIFolder folder, ref long lcount, bool clearMap, Debug Log)
        {
            try
            {
                // A folder with no subfolders ends the recursion here.
                if ((folder.Folders != null) && (folder.Folders.Count == 0))
                    return;

                Folders subfolders = folder.Folders;
                if (subfolders != null)
                {
                    int length = folder.Folders.Count;
                    // Outlook's Folders collection is indexed from 1, so the loop runs from 1 to
                    // Count inclusive.
                    for (int i = 1; i <= length; i++)
                    {
                        lcount++;
                        MAPIFolder subfolder = subfolders[i];
                        if (subfolder != null)
                        {
                            EnumSubfoldersCount(subfolder, ref lcount, clearMap, Log);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "EnumSubfoldersCount");
            }
        }

        public static void UnmapAllSubfolders(Connect cnt, string entryID, string storeID, Microsoft.Office.Interop.Outlook.Application app, DMS dms, Debug Log, int version)
        {
            try
            {
                // The count becomes the progress bar maximum, so the walk below steps the bar once
                // for each subfolder it reaches.
                long foldersCount = FindSubfoldersCount(entryID, storeID, app, dms, Log);
                frmProgress = new FormProgress();
                frmProgress.Init((int)foldersCount, 1, 1, 1);
                IntPtr handle = cnt.FindOutlookWindow();
                // The dialog is only shown owned by the Outlook window when that window is found
                // and the add-in is not under automation; otherwise it is not shown here but still
                // receives progress updates.
                if (handle != IntPtr.Zero && !cnt.Automation)
                {
                    frmProgress.Show(new WindowWrapper(handle));
                }
                // Lets the newly shown dialog paint before the long walk starts.
                System.Windows.Forms.Application.DoEvents();

                MAPIFolder folder = app.Session.GetFolderFromID(entryID, storeID);
                if (folder != null)
                {
                    IManDocumentFolder docFolder = null;
                    // Only descendants are unlinked; the root folder itself is not passed to
                    // ClearFolderRelationShip by this path.
                    EnumerateSubfolders(entryID, storeID, app, dms, Log, version, folder, docFolder, true);
                }
                frmProgress.Close();
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "UnmapAllSubfolders");
            }
        }

        /// <summary>
        /// Depth-first walk that mirrors EnumSubfoldersCount. Each non-null subfolder advances the
        /// progress bar, is unlinked when clearMap is true, and is then recursed into. An exception
        /// at any level is logged and ends only that level's loop, and the callers above carry on
        /// with their remaining siblings.
        /// </summary>
        protected static void EnumerateSubfolders(string entryID, string storeID, Microsoft.Office.Interop.Outlook.Application app, DMS Dms, Debug Log, int version, MAPIFolder folder, IManDocumentFolder docFolder, bool clearMap)
        {
            try
            {
                if ((folder.Folders != null) && (folder.Folders.Count == 0))
                    return;
                Folders subfolders = folder.Folders;
                if (subfolders != null)
                {
                    int length = folder.Folders.Count;
                    for (int i = 1; i <= length; i++)
                    {
                        IManDocumentFolder IMdocFolder = null;
                        MAPIFolder subfolder = subfolders[i];
                        if (subfolder != null)
                        {
                            string sSubFolderName = subfolder.Name;
                            string subfolderEntryID1 = subfolder.EntryID;

                            // Update for SWI Progress
                            frmProgress.SetProgress();
                            // CancelClicked stays true once set, so after this break each
                            // enclosing level also breaks when it reaches its next subfolder,
                            // which ends the whole walk.
                            if (frmProgress.CancelClicked)
                            {
                                break;
                            }

                            if (clearMap)
                            {
                                string sFolderName = string.Format("Unlinking Outlook Folder '{0}'... ", sSubFolderName);
                                frmProgress.UpdateStatus(sFolderName);
                                if (Dms != null && Dms.Databases != null && Dms.Databases.Count > 0)
                                {
                                    for (int j = 0; j < Dms.Databases.Count; j++)
                                    {
                                        IManDatabaseEM dbEM = Dms.Databases[j] as IManDatabaseEM;
                                        IManDatabase db = Dms.Databases[j] as IManDatabase;
                                        string dbName = db.Name;

                                        bool showWarningMessage = false;

                                        // The warning is suppressed, and the subfolder's entry ID
                                        // is passed as both the primary and the fallback lookup
                                        // ID.
                                        ClearFolderRelationShip(showWarningMessage, ref app, Dms, ref Log, folderSuffix, ref storeID, ref subfolderEntryID1, ref subfolderEntryID1, version);
                                    }
                                }
                                // Strips the suffix whether or not a mapping was found, so the
                                // Outlook name is restored regardless of the DMS result.
                                RemoveOutlookFolderSuffix(ref app, folderSuffix, subfolderEntryID1, storeID);
                            }
                            // Pumps pending window messages so the progress dialog repaints and a
                            // Cancel click can be handled before the next CancelClicked check.
                            System.Windows.Forms.Application.DoEvents();
                            EnumerateSubfolders(entryID, storeID, app, Dms, Log, version, subfolder, IMdocFolder, clearMap);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "Exception : " + ex.Message + ex.StackTrace, "EnumerateSubfolders");
            }
        }

        /// <summary>
        /// Returns a short label for the folder's container: the workspace name, or the database
        /// name when no workspace is available, followed by the folder name. A parent of folder
        /// type adds "..." to show nesting. For example, folder "Mail" under another folder in
        /// workspace "Matter A" gives "Matter A.../Mail". A null folder, or an error before
        /// formatting, leaves the result empty.
        /// </summary>
        public static string getDmsContainerName(IManDocumentFolder folder)
        {
            string location = string.Empty;
            try
            {
                if (folder != null)
                {
                    IManWorkspace workspace = null;
                    // The Workspace and Database lookups may throw; each failure only leaves that
                    // reference null, so the other can supply the name.
                    try
                    {
                        workspace = folder.Workspace;
                    }
                    catch { }
                    IManDatabase database = null;
                    try
                    {
                        database = folder.Database;
                    }
                    catch
                    { }

                    IManFolder parentFolder = folder.Parent;
                    if (parentFolder != null)
                    {
                        if (parentFolder.ObjectType.ObjectType == imObjectType.imTypeFolder)
                        {
                            location = string.Format("{0}.../{1}", ((workspace != null) ? workspace.Name : database.Name), folder.Name);
                        }
                        else
                        {
                            location = string.Format("{0}/{1}", ((workspace != null) ? workspace.Name : database.Name), folder.Name);
                        }
                        // Releases the COM references obtained here so the DMS objects are freed
                        // without waiting for garbage collection.
                        Marshal.ReleaseComObject(parentFolder);
                        parentFolder = null;
                    }
                    else
                    {
                        location = string.Format("{0}/{1}", ((workspace != null) ? workspace.Name : database.Name), folder.Name);
                    }
                    if (database != null)
                    {
                        Marshal.ReleaseComObject(database);
                        database = null;
                    }

                    if (workspace != null)
                    {
                        Marshal.ReleaseComObject(workspace);
                        workspace = null;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log.Add(0, "Error: System exception - " + ex.Message, "FolderMapping::getDmsContainerName()");
            }
            return location;
        }     

        /// <summary>
        /// Builds "server/database/ancestors/folder" by prepending the name of each folder or
        /// workspace parent while walking up, then the database name and its session's server name.
        /// Example: folder "F2" in "F1" in workspace "W" of database "D" on server "S" gives
        /// "S/D/W/F1/F2". folder must not be null, because its name is read outside the try; any
        /// later exception is swallowed and the path built so far is returned.
        /// </summary>
        public static string CreateFullFolderPath(IManDocumentFolder folder)
        {
            string path = folder.Name;
            try
            {
                IManObject parent = folder.Parent;

                while (parent != null)
                {
                    if (parent.ObjectType.ObjectType == imObjectType.imTypeFolder)
                    {
                        IManDocumentFolder imDfolder = (IManDocumentFolder)parent;

                        if (imDfolder != null)
                        {
                            path = imDfolder.Name + "/" + path;
                        }
                    }
                    else if (parent.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
                    {
                        IManWorkspace imWS = (IManWorkspace)parent;
                        if (imWS != null)
                        {
                            path = imWS.Name + "/" + path;
                        }
                    }
                    // Each parent is cast to IManFolder to reach the next parent; if that cast
                    // throws, the empty catch ends the walk with the partial path.
                    IManFolder imFolder = (IManFolder)parent;
                    if (imFolder != null)
                    {
                        parent = imFolder.Parent;
                    }
                    else
                    {
                        parent = null;
                    }
                }

                // The database and server names are added after the walk, so they end up leftmost
                // in the path.
                IManDatabase db = folder.Database;
                if (db != null)
                {
                    path = db.Name + "/" + path;
                    IManSession session = db.Session;
                    if (session != null)
                    {
                        path = session.ServerName + "/" + path;
                        Marshal.ReleaseComObject(session);
                        session = null;
                    }

                    Marshal.ReleaseComObject(db);
                    db = null;
                }
            }
            catch
            {
            }
            return path;
        }

        /// <summary>
        /// Renames the Outlook folder by cutting its name at the first case-insensitive match of
        /// the suffix and trimming the rest. For example, "Clients" followed by a space and the
        /// suffix becomes "Clients". On Outlook major version 14 or later it also resets the
        /// folder's custom icon. Names without the suffix are left untouched.
        /// </summary>
        private static void RemoveOutlookFolderSuffix(ref Microsoft.Office.Interop.Outlook.Application outlookApp, string folderSuffix, string folderEntryID, string storeID)
        {
            NameSpace mNamespace = outlookApp.GetNamespace("MAPI");

            if (mNamespace != null)
            {
                MAPIFolder ofolder = mNamespace.GetFolderFromID(folderEntryID, storeID);
                if (ofolder != null)
                {
                    string olDisplayName = ofolder.Name;
                    int index = olDisplayName.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0)
                    {
                        string temp = olDisplayName.Substring(0, index);
                        ofolder.Name = temp.Trim();
                        string version = outlookApp.Version;
                        if (version != "")
                        {
                            string versionNo = version.Substring(0, version.IndexOf('.'));
                            int vnumber = Convert.ToInt32(versionNo);
                            if (vnumber >= 14)
                            {
                                ofolder.SetCustomIcon(null);
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// In each database that supports email mappings, looks up the Outlook folder's mapping,
        /// trying folderEntryID first and redEntryID second. Each mapping found is removed from
        /// that database's collection, and the suffix is then stripped from the Outlook name.
        /// Returns true if at least one mapping was removed; errors are logged and return the
        /// result reached so far.
        /// </summary>
        public static bool ClearFolderRelationShip(bool showWarningMessage, ref Microsoft.Office.Interop.Outlook.Application app, DMS dms, ref Debug Log, string folderSuffix, ref string storeID, ref string folderEntryID, ref string redEntryID, int version)
        {
            bool bRet = false;
            Log.Add(4, "***Enter ClearFolderRelationShip() ", "FolderMapping::ClearFolderRelationShip()***");
            try
            {
                bool bClear = false;
                int warningStatus = RegistryHandler.getShowPromptOnFolderDelete();

                if (warningStatus == 0)
                {
                    Log.Add(4, "ShowWarningMessageOnFolderDelete is 0", "ClearFolderRelationShip");
                    bClear = true;
                }

                bClear = !showWarningMessage;

                if (dms != null && dms.Databases != null && dms.Databases.Count > 0)
                {
                    for (int i = 0; i < dms.Databases.Count; i++)
                    {
                        IManDatabaseEM dbEM = dms.Databases[i] as IManDatabaseEM;
                        IManDatabase db = dms.Databases[i] as IManDatabase;
                        string dbName = db.Name;
                        Log.Add(4, "Got IManDatabaseEM reference pointer", "FolderMapping::ClearFolderRelationShip()");

                        if (dbEM != null)
                        {
                            Log.Add(4, "IManDatabaseEM is valid...", "FolderMapping::ClearFolderRelationShip()");
                            Log.Add(4, "get existing Folder Mapping from database...", "FolderMapping::ClearFolderRelationShip()");

                            IEMFolderMapping existingFolderMapping = dbEM.EMFolderMappingForEMFolder(folderEntryID);
                            if (existingFolderMapping == null)
                            {
                                existingFolderMapping = dbEM.EMFolderMappingForEMFolder(redEntryID);
                            }

                            if (existingFolderMapping != null)
                            {
                                Log.Add(4, "Valid folderMappings from Server ", "FolderMapping::ClearFolderRelationShip()");
                                Log.Add(4, "Populating folderMappings... ", "FolderMapping::ClearFolderRelationShip()");

                                // A failure to resolve the folder or show the warning is ignored,
                                // so the mapping is still removed.
                                try
                                {
                                    NameSpace ns = ((Microsoft.Office.Interop.Outlook._Application)app).GetNamespace("MAPI");
                                    if (ns != null)
                                    {
                                        MAPIFolder f = ns.GetFolderFromID(folderEntryID, storeID);
                                        // Setting bClear after the first message means the warning
                                        // appears at most once per call, even when several
                                        // databases hold a mapping.
                                        if (f != null && !bClear)
                                        {
                                            bClear = true;
                                            string sMsg = string.Format(Resources.RemoveFolderLinkWarning, f.Name, f.Name);
                                            System.Windows.Forms.MessageBox.Show(sMsg, Resources.WorkSiteWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                    }
                                }
                                catch { }

                                IEMFolderMappings imFolderMapping = null;

                                imFolderMapping = dbEM.EMFolderMappings;

                                if (imFolderMapping != null)
                                {
                                    Log.Add(4, "Valid IEMFolderMappings collection from server", "FileToWorkSiteTabPage::ClearFolderRelationShip()");
                                    Log.Add(4, "Remove IEMFolderMapping from collection", "FileToWorkSiteTabPage::ClearFolderRelationShip()");
                                    // Removing the mapping from this database's EMFolderMappings
                                    // collection unlinks the folder there; bRet then records that
                                    // at least one removal happened.
                                    imFolderMapping.Remove(existingFolderMapping);
                                    Log.Add(4, "Successfully removed IEMFolderMapping from collection", "FileToWorkSiteTabPage::ClearFolderRelationShip()");
                                    bRet = true;

                                    RemoveOutlookFolderSuffix(ref app, folderSuffix, folderEntryID, storeID);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "Error: System exception - " + ex.Message, "FolderMapping::ClearFolderRelationShip()");
            }
            Log.Add(4, "***Exit ClearFolderRelationShip() ", "FolderMapping::ClearFolderRelationShip()***");
            return bRet;
        }
    }
}

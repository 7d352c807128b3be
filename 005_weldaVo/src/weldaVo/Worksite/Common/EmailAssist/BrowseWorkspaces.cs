/*
 * Finds a folder inside WorkSite workspaces where an email may be saved. SaveAsCustom turns the
 * search strings into profile search parameters, pairing each with the searchParams entry at the
 * same index, and runs a workspace search. It then calls FindSaveFolder on each workspace found.
 * FindSaveFolder walks subfolders depth first for a folder whose name matches emailSaveFolder and
 * whose access check the current user passes. The chosen workspace and database are kept in fields
 * and read back through the Workspace and Database properties. GetFolderID and GetDefaultLocation
 * convert between folder IDs and moniker strings, while the dialog handlers preset profile fields
 * and record a cancel.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections;
using weldaVo.Worksite.Common.EmailAssist;
using Com.Jaldenex.Worksite.iManExt2;
 
namespace weldaVo.Worksite.Common.EmailAssist
{
    class BrowseWorkspaces
    {
        #region "Private Variables"
        /// <summary>
        /// Folder name to look for, compared case-insensitively. A leading and/or trailing * turns
        /// it into an ends-with, starts-with or contains match.
        /// </summary>
        private string emailSaveFolder;
        /// <summary>
        /// Set by both cancel handlers; nothing in this class clears it.
        /// </summary>
        private bool fileSaveCancel;
        /// <summary>
        /// Attribute names parallel to the search strings, read by index. The value "Unique" marks
        /// a database entry instead of an attribute.
        /// </summary>
        private Array searchParams;
        private DMS dms;
        /// <summary>
        /// Set by SaveAsCustom when a save folder is found, and exposed through Workspace.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace;
        /// <summary>
        /// Database searched or matched most recently. The single-database SaveAsCustom also reads
        /// it back through Database for its FID lookups.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManDatabase imanDatabase;
        private Debug Log;
        private RegistryHandler registry;

        /// <summary>
        /// Profile attribute IDs, object types, a visibility value and an access right.
        /// FindSaveFolder and the dialog handler compare or cast them to the WorkSite enums as they
        /// stand.
        /// </summary>
        private const int UserIdAttribute = 3;
        private const int AuthorAttribute = 5;
        private const int TypeAttribute = 7;
        private const int FolderObjectType = 32;
        private const int EmailFolderObjectType = 125;
        private const int InboxFolderObjectType = 141;
        private const int OpenSecurityType = 80;
        private const int ReadAccessRight = 1;
        #endregion "Private Variables"

        #region "Functions"
        /// <summary>
        /// Only stores its arguments; nothing is searched until SaveAsCustom is called.
        /// </summary>
        public BrowseWorkspaces(DMS Dms, Array SearchParams, string EmailSaveFolder, Debug log, RegistryHandler Registry)
        {
            registry = Registry;
            Log = log;
            searchParams = SearchParams;
            emailSaveFolder = EmailSaveFolder;
            dms = Dms;
        }

        private void fileSaveCmd_OnCancel(object Dlg)
        {
            fileSaveCancel = true;
        }

        /// <summary>
        /// Presets three profile fields before the save dialog shows. UserIdAttribute gets "N/A",
        /// the type gets "MIME" and the author gets the DMS user ID. A failure is logged and the
        /// dialog opens without them.
        /// </summary>
        private void fileSaveCmd_OnInitDialog(object Dlg)
        {
            try
            {
                IManFileSaveDlg saveDlg = (IManFileSaveDlg)Dlg;
                ((IIManFileSaveDlg)saveDlg).SetAttributeValueByID((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)UserIdAttribute, "N/A", false);
                ((IIManFileSaveDlg)saveDlg).SetAttributeValueByID((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)TypeAttribute, "MIME", false);
                ((IIManFileSaveDlg)saveDlg).SetAttributeValueByID((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)AuthorAttribute, dms.UserID, false);
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: BrowseWorkspaces.fileSaveCmd_OnInitDialog -" + ex.Message + "-" + ex.StackTrace, "Browse");
            }
        }

        private void Browse_OnCancel(object Interface)
        {
            fileSaveCancel = true;
        }

        /// <summary>
        /// Builds a moniker from the session ObjectID and the ObjectID of each folder on the
        /// folder's path. Example: session S with path objects P1 then P2 gives
        /// "\S!WorkArea:!RecentPages:\\P1\P2", where the doubled backslash comes from moniker
        /// already starting with one. Any failure is logged and gives an empty string.
        /// </summary>
        private string GetDefaultLocation(int FolderID, Com.Jaldenex.WorkSite.weldaVo.IManDatabase Database)
        {
            try
            {
                string moniker = "";
                string rPath = "!WorkArea:!RecentPages:";
                string deli = "\\";
                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = Database.GetFolder(FolderID);
                Com.Jaldenex.WorkSite.weldaVo.IManFolders path = folder.Path;
                foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder folderPath in path)
                {
                    moniker = moniker + deli + folderPath.ObjectID;
                }
                moniker = deli + Database.Session.ObjectID + rPath + deli + moniker;
                return moniker;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: BrowseWorkspaces.GetDefaultLocation -" + ex.Message + "-" + ex.StackTrace, "Browse");
                return "";
            }
        }

        /// <summary>
        /// Returns a folder ID when a matching folder passes the access check. It returns -1 when a
        /// matching folder checked by ACL grants this user no more than ReadAccessRight, and 0 when
        /// nothing matches or an exception is thrown. Only email, inbox and plain folder subfolders
        /// are visited. Each is tested and then searched itself before its next sibling. Any
        /// nonzero result, -1 included, ends the search through every recursion level.
        /// </summary>
        public int FindSaveFolder(Com.Jaldenex.WorkSite.weldaVo.IManFolder Folder)
        {
            try
            {
                int savefolder = 0;
                foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder subFolder in Folder.SubFolders)
                {
                    if (((int)subFolder.ObjectType.ObjectType == EmailFolderObjectType) ||
                        ((int)subFolder.ObjectType.ObjectType == InboxFolderObjectType) ||
                        ((int)subFolder.ObjectType.ObjectType == FolderObjectType))
                    {
                        // Only plain folders are matched by name; email and inbox folders are just
                        // descended into.
                        if ((int)subFolder.ObjectType.ObjectType == FolderObjectType)
                        {
                            bool match = false;
                            // Wildcards only count at the ends: "*abc*" tests contains, "*abc"
                            // ends-with and "abc*" starts-with, all after upper-casing both sides.
                            // A * only in the middle, as in "a*c", matches nothing, because none
                            // of the three branches applies and match stays false.
                            if (emailSaveFolder.Contains("*"))
                            {
                                if ((emailSaveFolder.StartsWith("*")) && (emailSaveFolder.EndsWith("*")))
                                {
                                    if (subFolder.Name.ToUpper().Contains(emailSaveFolder.TrimStart(new char[] { '*' }).TrimEnd(new char[] { '*' }).ToUpper()))
                                        match = true;
                                }
                                else if (emailSaveFolder.StartsWith("*"))
                                {
                                    if (subFolder.Name.ToUpper().EndsWith(emailSaveFolder.TrimStart(new char[] { '*' }).ToUpper()))
                                        match = true;
                                }
                                else if (emailSaveFolder.EndsWith("*"))
                                {
                                    if (subFolder.Name.ToUpper().StartsWith(emailSaveFolder.TrimEnd(new char[] { '*' }).ToUpper()))
                                        match = true;
                                }

                            }
                            else if (subFolder.Name.ToUpper() == emailSaveFolder.ToUpper())
                                match = true;

                            if (match == true)
                            {
                                // Folders with OpenSecurityType default visibility skip the ACL
                                // check and are taken below.
                                if ((int)subFolder.Security.DefaultVisibility != OpenSecurityType)
                                {
                                    //get the groups which are not visible through listgroups
                                    Com.Jaldenex.WorkSite.weldaVo.IManGroup NRTAdminGroup = null;
                                    try
                                    {
                                        // Members of the NRTADMIN group also skip the ACL check.
                                        // Any exception in the lookup leaves the group null, so
                                        // the user is then checked by ACL.
                                        NRTAdminGroup = Folder.Database.GetUser(dms.UserID).Groups.ItemByName("NRTADMIN");
                                    }
                                    catch { }
                                    // The first user ACL entry naming this user decides: a right
                                    // above ReadAccessRight returns the folder, anything else
                                    // marks -1. If no user entry decides, each group ACL is
                                    // compared with the groups from dms.GetGroups(), and the first
                                    // match decides the same way. A -1 from the inner loop makes
                                    // the outer loop break on its next pass.
                                    if (NRTAdminGroup == null)
                                    {


                                        //we need to verify the permissions
                                        foreach (Com.Jaldenex.WorkSite.weldaVo.IManUserACL acl in subFolder.Security.UserACLs)
                                        {
                                            if (acl.User.Name == dms.UserID)
                                            {
                                                if ((int)acl.Right > ReadAccessRight)
                                                {
                                                    savefolder = subFolder.FolderID;
                                                    return savefolder;
                                                }
                                                else
                                                {
                                                    savefolder = -1;
                                                    break;
                                                }
                                            }
                                        }

                                        foreach (Com.Jaldenex.WorkSite.weldaVo.IManGroupACL acl in subFolder.Security.GroupACLs)
                                        {
                                            //obviously we won't have to iterate through this loop if we've got permission
                                            if (savefolder == -1) break;

                                            foreach (Com.Jaldenex.WorkSite.weldaVo.IManGroup group in dms.GetGroups())
                                            {
                                                if (group.Name == acl.Group.Name)
                                                {
                                                    if ((int)acl.Right > ReadAccessRight)
                                                    {
                                                        savefolder = subFolder.FolderID;
                                                        return savefolder;
                                                    }
                                                    else
                                                    {
                                                        savefolder = -1;
                                                        break;
                                                    }
                                                }

                                            }
                                        }
                                    }

                                    // A denied folder ends the whole search with -1 instead of
                                    // trying later matches.
                                    if (savefolder == -1)
                                        return -1;
                                }
                                // Still 0 here means open visibility, NRTADMIN membership, or no
                                // ACL entry for the user or for any group from dms.GetGroups().
                                // The folder is then taken.
                                if (savefolder == 0)
                                {
                                    savefolder = subFolder.FolderID;
                                    return savefolder;

                                }
                            }
                        }

                        // Every visited subfolder that did not return above, matched or not, is
                        // searched in turn. Its result is passed up unless it is 0.
                        savefolder = FindSaveFolder(subFolder);
                        if (savefolder != 0) return savefolder;
                    }

                }
                return savefolder;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: BrowseWorkspaces.FindSaveFolder -" + ex.Message + "-" + ex.StackTrace, "Browse");
                return 0;
            }

        }

        /// <summary>
        /// Single-database search; SearchStrings[i] pairs with searchParams[i], so searchParams
        /// needs at least as many entries. Returns the save folder ID, or 0 when a "Unique" value
        /// is not a known database or the FID fallback finds nothing. Returns 1 when workspaces
        /// were found without a save folder, or when an exception was thrown.
        /// </summary>
        public int SaveAsCustom(string[] SearchStrings)
        {
            try
            {
                Array searchType = searchParams;
                int AttributeType;
                Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters ProfileSearchParamters = dms.GetDMS.CreateProfileSearchParameters();
                Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters WSearchParameters = dms.GetDMS.CreateWorkspaceSearchParameters();
                string filterDBName= "";

                for (int i = 0; i < SearchStrings.Length; i++)
                {
                    // A "Unique" entry names a database by its value in registry.Databases. The
                    // loop takes as the database name the first key whose upper-case form is also
                    // a key and whose value equals the string.
                    if (searchType.GetValue(i).ToString() == "Unique")//Databasename
                    {
                        if (i < SearchStrings.Length)
                        {
                            if (registry.Databases.ContainsValue(SearchStrings.GetValue(i).ToString()))
                            {
                                
                                foreach (string dbName in registry.Databases.Keys)
                                {
                                    if (registry.Databases.ContainsKey(dbName.ToUpper()))
                                    {
                                        if (registry.Databases[dbName.ToUpper()].ToString() == SearchStrings.GetValue(i).ToString())
                                        {
                                            filterDBName = dbName;
                                            break;
                                        }
                                    }
                                }  
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // Every other entry becomes a profile search term, using the attribute ID
                        // that dms.GetAttribID gives for the name.
                        AttributeType = dms.GetAttribID((string)searchType.GetValue(i));
                        ProfileSearchParamters.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)AttributeType, SearchStrings[i]);
                    }
                }

                ///get all workspaces that fit the search constraints
                imanDatabase = dms.GetDatabase(filterDBName);
                // imanDatabase was set just above from filterDBName, and the search runs on that
                // database.
                Com.Jaldenex.WorkSite.weldaVo.IManFolders searchResults = imanDatabase.SearchWorkspaces(ProfileSearchParamters, WSearchParameters);

                // With no hits, a search string beginning with "FID" is read as a folder ID:
                // "FID1234" looks up folder 1234 in the same database. A suffix that does not
                // parse, or a lookup that throws, is skipped and the next string is tried.
                if (searchResults.Count == 0)
                {
                    for (int i = 0; i < SearchStrings.Length; i++)
                    {

                        if (i < SearchStrings.Length)
                        {
                            if (SearchStrings[i].Length >= 3)
                            {

                                if (SearchStrings[i].Substring(0, 3) == "FID")
                                {
                                    try
                                    {

                                        Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = Database.GetFolder(Int32.Parse(SearchStrings[i].Substring(3)));
                                        if (folder != null)
                                        {
                                            return folder.FolderID;
                                        }
                                        else
                                        {
                                            return 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                            }

                        }
                    }
                    return 0;
                }

                int savefolder = 0;
                // The first workspace holding a usable save folder wins, and its workspace is
                // stored for the Workspace property. A -1 from FindSaveFolder is not accepted, and
                // the next workspace is tried.
                foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder item in searchResults)
                {
                    savefolder = FindSaveFolder(item);
                    if (savefolder > 0)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder entryfolder = Database.GetFolder(savefolder);
                        workspace = entryfolder.Workspace;
                        return savefolder;
                    }

                }

                // Workspaces were found, but none yields a save folder.
                return 1;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: BrowseWorkspaces.SaveAsCustom -" + ex.Message + "-" + ex.StackTrace, "Browse");
                return 1;
            }
        }

        //added to support the ability to search multiple databases
        //In this case, if a databasename search paremeters is declared, only that database will be queried
        //will return a non-zero value if a workspace was found.
        internal System.Collections.Hashtable SaveAsCustom(string[] SearchStrings, Com.Jaldenex.WorkSite.weldaVo.IManDatabase[] databases, out bool workspaceFound)
        {
            // Multi-database search. Here the loop runs over searchParams, so SearchStrings must
            // be at least as long. "Unique" entries add nothing, and a null search string is left
            // out of the parameters. The same parameters are run against every database given.
            // workspaceFound turns true as soon as any database returns a workspace, even if no
            // save folder is found in it.
            workspaceFound = false;
            try
            {
                System.Collections.Hashtable folderDbMapper = new Hashtable();
                Array searchType = searchParams;
                int AttributeType;
                Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters ProfileSearchParamters = dms.GetDMS.CreateProfileSearchParameters();
                Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters WSearchParameters = dms.GetDMS.CreateWorkspaceSearchParameters();
                int noOfSearchStrings = 0;

                for (int i = 0; i < searchType.Length; i++)
                {
                    if (searchType.GetValue(i).ToString() != "Unique") //strings besides database settings
                    {
                        AttributeType = dms.GetAttribID((string)searchType.GetValue(i));
                        if (SearchStrings[i] != null)
                        {
                            ProfileSearchParamters.Add((Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)AttributeType, SearchStrings[i]); 
                        }
                        noOfSearchStrings++;
                    }
                }

               
                foreach (Com.Jaldenex.WorkSite.weldaVo.IManDatabase database in databases)
                {
                        ///get all workspaces that fit the search constraints
                        Com.Jaldenex.WorkSite.weldaVo.IManFolders searchResults = database.SearchWorkspaces(ProfileSearchParamters, WSearchParameters);

                        if (searchResults != null)
                        {
                            if (searchResults.Count > 0)
                            {
                                workspaceFound = true;
                                int savefolder = 0;
                                foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder item in searchResults)
                                {
                                    savefolder = FindSaveFolder(item);
                                    if (savefolder > 0)
                                    {
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolder entryfolder = database.GetFolder(savefolder);
                                        workspace = entryfolder.Workspace;
                                        imanDatabase = database;
                                        // Maps each save folder ID to its database. workspace and
                                        // imanDatabase are overwritten on each hit, so they end up
                                        // holding the last one. Adding the same folder ID twice
                                        // makes Hashtable.Add throw; the catch then returns null
                                        // for the whole call, and workspaceFound keeps what it
                                        // had.
                                        folderDbMapper.Add(entryfolder.FolderID, database);
                                    }

                                }
                            }
                        }
                    
                 
                }
                
                return folderDbMapper;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: BrowseWorkspaces.SaveAsCustom -" + ex.Message + "-" + ex.StackTrace, "Browse");
                return null;
            }
        }

        /// <summary>
        /// Given a saveAs Moniker, extracts a FolderID from it
        /// </summary>
        /// <param name="Moniker"></param>
        /// <returns></returns>
        internal int GetFolderID(string Moniker)
        {
            // Splits the moniker on ':' and drops the first and last pieces; the last remaining
            // piece holds the ID after its first comma. Example: "a:b:c,42:d" keeps "b" and "c,42"
            // and returns 42. A piece with no comma is parsed whole, since IndexOf gives -1 and
            // Substring then starts at 0. Fewer than three pieces or a non-number makes the code
            // throw, which is logged and returns 1.
            try
            {
                string deli = ":";
                string[] strSplit = null;
                ArrayList array = new ArrayList();
                strSplit = Moniker.Split(deli.ToCharArray());
                int length = strSplit.GetLength(0);
                length = length - 1;
                for (int p = 1; p < length; p++)
                {
                    array.Add(strSplit[p]);
                }
                //Get FolderID portion from the selected workspace path
                string sFolderID = (string)array[array.Count - 1];
                //Get the FolderID
                return int.Parse(sFolderID.Substring(sFolderID.IndexOf(",") + 1));
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: BrowseWorkspaces.GetFolderID -" + ex.Message + "-" + ex.StackTrace, "Browse");
                return 1;

            }
        }
        #endregion

        #region "Get/Set Variables"
        /// <summary>
        /// Database chosen by the last SaveAsCustom call; null until one has set it.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManDatabase Database
        {
            get
            {
                return imanDatabase;
            }
        }

        /// <summary>
        /// Workspace holding the save folder found most recently; null until a save folder is
        /// found.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManWorkspace Workspace
        {
            get
            {
                return workspace;
            }
        }
        #endregion
    }
}

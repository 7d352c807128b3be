/*
 * Backs the folder-choosing side of the FileEmail form. It searches workspaces by the client and
 * matter typed into two text boxes, fills the workspace-locations tree with folder nodes and a
 * client-matter column, runs a COM client-matter lookup command, and checks a chosen folder before
 * filing. Text boxes hold values as "alias <description>", the form GetObjectNameDescription
 * writes, and the search and lookup code cuts at " <" to get the alias back. Validation reads a
 * folder ID from saveFolder when online, or a moniker when off-site, checks access and replaces a
 * workspace with its default email folder. On success it sets shared form fields such as
 * saveFolder, m_selectedDatabase, destinationfolderName, optionMode and ok, while the lookup's
 * choice restrictions come from what InitializeRoleValues stored in dictRoles.
 */
using weldaVo.Worksite.Common.EmailAssist;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class FileEmail : System.Windows.Forms.Form
    {
        /// <summary>
        /// Object-type codes are declared const so they can serve as case labels in
        /// GetObjectNameDescription's switch. They are also compared with ObjectType.ObjectType in
        /// the validation and location methods.
        /// </summary>
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeCustomAttribute = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)20;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeDocumentClass = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)30;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeFolderParentLink = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)32;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeDocumentType = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)38;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeFolderShortcut = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)55;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeNamedEnvironment = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)125;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeUser = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)135;
        private const Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeWorkspace = (Com.Jaldenex.WorkSite.weldaVo.imObjectType)141;

        /// <summary>
        /// Only these two access levels let the validation methods accept a folder. Any other
        /// EffectiveAccess value leads to the permission warning instead.
        /// </summary>
        private const Com.Jaldenex.WorkSite.weldaVo.AccessRight ReadWriteAccess = (Com.Jaldenex.WorkSite.weldaVo.AccessRight)2;
        private const Com.Jaldenex.WorkSite.weldaVo.AccessRight FullAccess = (Com.Jaldenex.WorkSite.weldaVo.AccessRight)3;

        /// <summary>
        /// Profile attribute IDs are compared with the numbers parsed from additional-property
        /// names in getCustom1Custom2Attributes. Custom1 plus one (25 + 1 = 26) equals
        /// ProfileAttributeCustom2, which is how the Custom2 property name is built there.
        /// </summary>
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ProfileAttributeProfileId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)9;
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ProfileAttributeCustom1 = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)25;
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ProfileAttributeCustom2 = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)26;
        private const Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID ProfileAttributeObjectId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)54;

        /// <summary>
        /// Passes a null parent so AddBrowseLocations2 adds its nodes at the tree's root.
        /// Afterwards the root nodes are sorted, then the first is selected and the tree focused,
        /// so the first location in sorted order starts out chosen. When nothing was added, no node
        /// is selected and focus is not moved.
        /// </summary>
        private void FillBrowseLocationsTreeView(string folderLocation, string clientAlias, string matterAlias,
            string folderID, Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, Com.Jaldenex.WorkSite.weldaVo.IManObject imageIndexObject)
        {
            // Fill Browse Locations for all preferred database
            DevComponents.AdvTree.Node parentNode = null;
            AddBrowseLocations2(ref parentNode, folderLocation, clientAlias, matterAlias, folderID, folder, imageIndexObject);
            if (advTreeWorkSpaceLocations.Nodes.Count > 0)
            {
                advTreeWorkSpaceLocations.Nodes.Sort();
                advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
                advTreeWorkSpaceLocations.Select();
            }
        }

        /// <summary>
        /// Show the Client Matter Lookup window.
        /// </summary>
        private void ShowMatterLookup()
        {
            // Both boxes are trimmed before parsing, so leading or trailing spaces never reach the
            // lookup strings.
            string strClient = textBoxClient.Text;
            strClient = strClient.Trim();
            string parentAlias = strClient;
            string strMatter = textBoxMatter.Text;
            strMatter = strMatter.Trim();

            // A value of the form "alias <description>" is cut at " <". For "100 <Sample>" the
            // index is 3, giving parent alias "100". Both " <" and '>' must be present; otherwise
            // the whole trimmed text is used as it stands.
            int nFirstTokenIndex = strClient.IndexOf(" <");
            int nClosingBracketIndex = strClient.IndexOf('>');
            if (nFirstTokenIndex >= 0 && nClosingBracketIndex >= 0)
            {
                parentAlias = strClient.Substring(0, nFirstTokenIndex);
                parentAlias = parentAlias.Trim();
            }

            /* Case of Matter attribute*/
            string lookupString = strMatter;
            // The matter box is parsed the same way. Its alias becomes the lookup's search string,
            // while the client alias above becomes the parent alias.
            nFirstTokenIndex = strMatter.IndexOf(" <");
            nClosingBracketIndex = strMatter.IndexOf('>');
            if (nFirstTokenIndex >= 0 && nClosingBracketIndex >= 0)
            {
                lookupString = strMatter.Substring(0, nFirstTokenIndex);
                lookupString = lookupString.Trim();
            }
            // The lookup command's ProgID is chosen for the custom2 attribute and created through
            // CoCreateInstance. If that yields null, the method does nothing more and both boxes
            // stay as they were.
            string strClientMatterLookupProgID = getClientMatterProgID(custom2);
            Com.Jaldenex.Worksite.iManExt.ICommand iCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)CoCreateInstance(strClientMatterLookupProgID);
            if (iCommand != null)
            {
                //Populate Context Items for the lookup
                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                // The form itself is passed as the calling object. Multiple selection is turned
                // off, search criteria are shown, and only enabled items are listed.
                contextItems.Add("IManExt.CallingObject", this);
                contextItems.Add("IManExt.SelectionDlg.MultipleSelection", false);
                contextItems.Add("IManExt.SelectionDlg.SearchCriteria", true);
                contextItems.Add("IManExt.SelectionDlg.ShowEnabledOnly", true);
                contextItems.Add("IManExt.SelectionDlg.LookupString", lookupString);
                contextItems.Add("IManExt.SelectionDlg.ParentAlias", parentAlias);
                List<System.Runtime.InteropServices.DispatchWrapper> dispWrappersObjectList = new List<System.Runtime.InteropServices.DispatchWrapper>();
                System.Runtime.InteropServices.DispatchWrapper[] dispWrapperObjList = null;
                Com.Jaldenex.WorkSite.weldaVo.IManDatabase database = null;
                // Each non-null database in databasesList is wrapped in a DispatchWrapper so it is
                // marshalled to COM as an IDispatch.
                for (int i = 0; i < databasesList.Count; i++)
                {
                    database = (Com.Jaldenex.WorkSite.weldaVo.IManDatabase)databasesList[i];
                    if (database != null)
                        dispWrappersObjectList.Add(new System.Runtime.InteropServices.DispatchWrapper(database));
                }
                if (dispWrappersObjectList.Count > 0)
                {
                    dispWrapperObjList = new System.Runtime.InteropServices.DispatchWrapper[dispWrappersObjectList.Count];
                    dispWrappersObjectList.CopyTo(dispWrapperObjList);
                }
                
                // dispWrapperObjList stays null when no database in databasesList is non-null, so
                // no selection object is passed then; otherwise only the first database is passed
                // as the selection object.
                if (dispWrapperObjList != null)
                    contextItems.Add("IManExt.SelectionDlg.Object", dispWrapperObjList[0]);

                try
                {
                    // Restriction values come from the role entry for custom2 built by
                    // InitializeRoleValues, and they are passed only when that entry is writable.
                    // A null entry adds nothing. Any exception from the lookup or casts is logged,
                    // and the dialog still opens without the restriction.
                    CRoleField roleField = (CRoleField)dictRoles[custom2];
                    if (roleField != null && roleField.rwFlag == true)
                    {
                        // The role's values are copied item by item into a string array of the
                        // same length, each cast to string, because the context item takes an
                        // array.
                        string[] arrValues = new string[roleField.values.Count];
                        for (int count = 0; count < roleField.values.Count; count++)
                        {
                            arrValues[count] = (string)roleField.values[count];
                        }
                        contextItems.Add("IManExt.SelectionDlg.RestrictToItems", arrValues);
                    }
                }
                catch
                {
                    Log.Add(Debug.LogLevel.ERROR, "Exception while setting roles...", "button_MatterCLick()");
                }

                // Initialize must come before Update. Execute runs only when Status is 0 after
                // Update; any other status leaves both boxes unchanged.
                iCommand.Initialize(contextItems);
                iCommand.Update();

                if (iCommand.Status == 0)
                {
                    iCommand.Execute();
                    // After execution the command reports back through the same context items.
                    // SelectedObjects is read only when IManExt.Refresh is true.
                    bool bRefresh = (bool)contextItems.Item("IManExt.Refresh");
                    if (bRefresh)
                    {
                        object[] objSelectObject = (object[])contextItems.Item("IManExt.SelectionDlg.SelectedObjects");
                        // Each non-null selected object overwrites the matter box with its "name
                        // <description>" text. With several objects, the last one wins.
                        for (int i = 0; i < objSelectObject.GetLength(0); i++)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManObject imanObj = (Com.Jaldenex.WorkSite.weldaVo.IManObject)objSelectObject[i];
                            if (imanObj != null)
                            {
                                textBoxMatter.Text = GetObjectNameDescription(imanObj);
                                // When the registry setting for child lookup with no parent is on,
                                // the client box is filled from the parent of the selected custom
                                // attribute.
                                if (registry.getChildLookupWithNoParent())
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute custom = imanObj as Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute;
                                    if (custom != null)
                                    {
                                        if (custom.Parent != null)
                                        {
                                            string strParent = string.Format("{0} <{1}>", custom.Parent.Name, custom.Parent.Description);
                                            // An exact match, ignoring case, only stores the
                                            // parent in the Tag. Otherwise, if the typed client
                                            // text occurs inside "name <description>", the box is
                                            // replaced and tagged: typing "100" with parent "100
                                            // <Sample>" fills in the full form. An empty box
                                            // always matches, since IndexOf of an empty string is
                                            // 0. With no match, the client box is left alone.
                                            if (string.Compare(strParent, textBoxClient.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                textBoxClient.Tag = custom.Parent;
                                            else if (strParent.IndexOf(textBoxClient.Text.Trim()) >= 0)
                                            {
                                                textBoxClient.Text = strParent;
                                                textBoxClient.Tag = custom.Parent;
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

        /// <summary>
        /// Builds "name &lt;description&gt;" for document classes, document types and custom
        /// attributes, and "name &lt;full name&gt;" for users; any other type gives an empty
        /// string. Pieces are appended one at a time, so if a property read throws, the error is
        /// logged and the part built so far is returned, e.g. "Name &lt;" when Description fails.
        /// </summary>
        private string GetObjectNameDescription(Com.Jaldenex.WorkSite.weldaVo.IManObject imanObj)
        {
            string strObjNameDescription = string.Empty;
            try
            {
                // The type code picks the branch. The as-cast inside each case still leaves the
                // result empty if the object does not support that interface.
                Com.Jaldenex.WorkSite.weldaVo.imObjectType imType = imanObj.ObjectType.ObjectType;
                switch (imType)
                {
                    case ObjectTypeDocumentClass:
                        Com.Jaldenex.WorkSite.weldaVo.IManDocumentClass imanDocumentClass = imanObj as Com.Jaldenex.WorkSite.weldaVo.IManDocumentClass;
                        if (imanDocumentClass != null)
                        {
                            strObjNameDescription = strObjNameDescription + imanDocumentClass.Name;
                            strObjNameDescription = strObjNameDescription + " <";
                            strObjNameDescription = strObjNameDescription + imanDocumentClass.Description;
                            strObjNameDescription = strObjNameDescription + ">";
                        }
                        break;
                    case ObjectTypeDocumentType:
                        Com.Jaldenex.WorkSite.weldaVo.IManDocumentType imanDocumentType = imanObj as Com.Jaldenex.WorkSite.weldaVo.IManDocumentType;
                        if (imanDocumentType != null)
                        {
                            strObjNameDescription = strObjNameDescription + imanDocumentType.Name;
                            strObjNameDescription = strObjNameDescription + " <";
                            strObjNameDescription = strObjNameDescription + imanDocumentType.Description;
                            strObjNameDescription = strObjNameDescription + ">";
                        }
                        break;
                    case ObjectTypeUser:
                        Com.Jaldenex.WorkSite.weldaVo.IManUser imanUser = imanObj as Com.Jaldenex.WorkSite.weldaVo.IManUser;
                        if (imanUser != null)
                        {
                            strObjNameDescription = strObjNameDescription + imanUser.Name;
                            strObjNameDescription = strObjNameDescription + " <";
                            strObjNameDescription = strObjNameDescription + imanUser.FullName;
                            strObjNameDescription = strObjNameDescription + ">";
                        }
                        break;
                    case ObjectTypeCustomAttribute:
                        Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute imanCustomAttribute = imanObj as Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute;
                        if (imanCustomAttribute != null)
                        {
                            strObjNameDescription = strObjNameDescription + imanCustomAttribute.Name;
                            strObjNameDescription = strObjNameDescription + " <";
                            strObjNameDescription = strObjNameDescription + imanCustomAttribute.Description;
                            strObjNameDescription = strObjNameDescription + ">";
                        }
                        break;
                }
            }
            catch
            {
                Log.Add(Debug.LogLevel.ERROR, "Exception inside GetObjectNameDescription", "FileEmail::GetObjectNameDescription()");
            }
            return strObjNameDescription;
        }

        /// <summary>
        /// Reads the current user's role from the preferred database of dms.Session and stores one
        /// CRoleField per role search profile in dictRoles, keyed by field ID. Nothing is stored
        /// when dms.Sessions is null or empty.
        /// </summary>
        private void InitializeRoleValues()
        {
            try
            {
                if (dms.Sessions != null && dms.Sessions.Count > 0)
                {
                    string strCurrentUserId = dms.Session.UserID;
                    Com.Jaldenex.WorkSite.weldaVo.IManUser currentUser = dms.Session.PreferredDatabase.GetUser(strCurrentUserId);
                    Com.Jaldenex.WorkSite.weldaVo.IManRole role = currentUser.Role;
                    Com.Jaldenex.WorkSite.weldaVo.IManRoleSearchProfiles searchProfiles = role.SearchValues;
                    foreach (Com.Jaldenex.WorkSite.weldaVo.IManRoleSearchProfile profile in searchProfiles)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID fieldID = profile.FieldID;
                        CRoleField field = new CRoleField();
                        // Writeable later decides whether ShowMatterLookup passes this field's
                        // values as a restriction.
                        field.rwFlag = profile.Writeable;

                        Com.Jaldenex.WorkSite.weldaVo.IManStrings values = profile.LegalValues;
                        // IManStrings is indexed from 1 to Count. Legal values are kept only for
                        // the custom1 and custom2 fields; other profiles are stored with no values
                        // added.
                        for (int i = 1; i <= values.Count; i++)
                        {
                            string vlaue = values.ItemByIndex(i);
                            if (fieldID == custom1 || fieldID == custom2)
                            {
                                field.values.Add(vlaue);
                            }
                        }
                        // An exception from the COM calls or from dictRoles.Add stops the loop and
                        // is logged, so profiles after that point are not stored.
                        dictRoles.Add(fieldID, field);
                    }
                }
            }
            catch
            {
                Log.Add(Debug.LogLevel.ERROR, "Exception inside InitializeRoleValues()", "FileEmail::InitializeRoleValues()");
            }
        }

        /// <summary>
        /// Picks a folder without showing the tree. This happens only when the folder's database is
        /// listed in registry.Databases, keyed by upper-case name. It rebuilds the registry key
        /// string and reads the folder ID back out of it into saveFolder. If that ID names a folder
        /// in the database, it records the database and workspace and marks the choice as fixed and
        /// accepted.
        /// </summary>
        private void FillLocationsDirectly(string folderLocation, string clientAlias, string matterAlias, string folderID,
            Com.Jaldenex.WorkSite.weldaVo.IManFolder folder)
        {
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase db = folder.Database;
            if (db != null && registry.Databases.ContainsKey(db.Name.ToUpper()))
            {
                // Private filing uses ".FIDX" in place of ".FID" in the key.
                string strRegValues = ".FID";
                if (fileAsPrivate)
                    strRegValues = ".FIDX";
                string value = registry.Databases[db.Name.ToUpper()].ToString() + strRegValues + folderID;

                // The ID is taken from just after the first ".FID". With registry value "DB" and
                // folderID "42", "DB.FID42" gives index 2, plus 4 is 6, leaving "42"; "DB.FIDX42"
                // adds 5 to skip the X and also leaves "42". A non-numeric folderID makes
                // Convert.ToInt32 throw, and this method does not catch it.
                int index = value.IndexOf(".FID");
                int incrementBy = 4;
                if (value.Contains(".FIDX"))
                    incrementBy = 5;
                saveFolder = Convert.ToInt32(value.Substring(index + incrementBy));

                // An ID of zero or less, or one GetFolder returns null for, leaves ok and the
                // other form fields unchanged.
                if (saveFolder > 0)
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManFolder imanFolder = db.GetFolder(saveFolder);
                    if (imanFolder != null)
                    {
                        m_selectedDatabase = db;
                        workspace = imanFolder.Workspace;
                        optionMode = 2; // fixed
                        ok = true;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the folder whose ID is in saveFolder within selectedDB and, when usable, stores
        /// it as the filing target. It returns false only after a refusal: no access, a named
        /// environment, or a workspace with no default email folder. True covers success and also
        /// cases where nothing was found, so callers must check folderSelected as well.
        /// </summary>
        private bool ValidateOnlineFolder(TagData td, ref bool folderSelected, ref Com.Jaldenex.WorkSite.weldaVo.IManDatabase selectedDB)
        {
            Com.Jaldenex.WorkSite.weldaVo.IManFolder fld1 = selectedDB.GetFolder(saveFolder);
            if (fld1 != null)
            {
                // A workspace is never the target itself. Its default email folder found by
                // IsDefaultEmailFolder takes its place, and saveFolder is overwritten with that
                // folder's ID.
                if (fld1.ObjectType.ObjectType == ObjectTypeWorkspace)
                {
                    //Case of Workspace - Iterate through the matter folders, find Email Folder-1(Inbox)
                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace ws = fld1.Workspace;
                    if (ws != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.AccessRight right = ws.EffectiveAccess;

                        /* this is revert back so only read/write enabled users can select the folder.It was made full control with Free style UI which 
                         * might be a case for search with Named environment(System Defined Folder)
                         */
                        if (right == ReadWriteAccess || right == FullAccess)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManFolder fldDefaultEmailFolder = null;
                            bool bError = true;
                            bool bMultipleDefaultEmailFolders = false;
                            Com.Jaldenex.WorkSite.weldaVo.IManObject workspace = ws;
                            // IsDefaultEmailFolder fills fldDefaultEmailFolder and both flags
                            // through ref parameters. bError starts true and
                            // bMultipleDefaultEmailFolders false, and those are the values seen if
                            // it leaves them untouched.
                            if (IsDefaultEmailFolder(ref workspace, ref fldDefaultEmailFolder, ref bError, ref bMultipleDefaultEmailFolders))
                            {
                                // MultipleDefaultEmailFolder stores the multiple-folders flag as
                                // reported, on success as well.
                                MultipleDefaultEmailFolder = bMultipleDefaultEmailFolders;
                                Com.Jaldenex.WorkSite.weldaVo.IManDatabase dbt = fldDefaultEmailFolder.Database;
                                string locationPath;
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder parentFolder = fldDefaultEmailFolder.Parent;
                                if (parentFolder != null)
                                {
                                    if (parentFolder.ObjectType.ObjectType == ObjectTypeFolderParentLink)
                                        locationPath = String.Format("{0}\\...\\{1}", (ws != null) ? ws.Name : dbt.Name, fldDefaultEmailFolder.Name);
                                    else
                                        locationPath = String.Format("{0}\\...\\{1}", (ws != null) ? ws.Name : dbt.Name, fldDefaultEmailFolder.Name);
                                }
                                else
                                    locationPath = String.Format("{0}\\...\\{1}", (ws != null) ? ws.Name : dbt.Name, fldDefaultEmailFolder.Name);
                                string clientAlias = "";
                                string matterAlias = "";
                                // The email folder's Custom1 and Custom2 values are read through
                                // getCustom1Custom2Attributes, which releases the property objects
                                // it reads when not off-site.
                                getCustom1Custom2Attributes(ref fldDefaultEmailFolder, ref clientAlias, ref matterAlias);

                                // DefaultEmailFolder and objDefaultEmailFolder record that the
                                // target is a workspace's default email folder. SetDelimitedValues
                                // is called only after saveFolder and destinationfolderName hold
                                // that folder.
                                DefaultEmailFolder = true;
                                objDefaultEmailFolder = fldDefaultEmailFolder;
                                int folderId = fldDefaultEmailFolder.FolderID;
                                saveFolder = folderId;
                                folderSelected = true;
                                m_selectedDatabase = selectedDB;
                                ws = fldDefaultEmailFolder.Workspace;
                                destinationfolderName = fldDefaultEmailFolder.Name;
                                SetDelimitedValues();
                                optionMode = 2; //Fixed
                                ok = true;
                            }
                            else
                            {
                                // The not-found warning appears only when an error was reported
                                // and multiple default folders were not. In every case this branch
                                // returns false.
                                if (bError && !bMultipleDefaultEmailFolders)
                                {
                                    string errorMessage = String.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, ws.Name, ws.Name);
                                    MessageBox.Show(errorMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                                }
                                return false;
                            }
                        }
                        else
                        {
                            // Access below read/write on the workspace shows a permission warning
                            // naming it, and the selection is refused.
                            string folderPermissionMessage = String.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, ws.Name);
                            MessageBox.Show(folderPermissionMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else if (fld1.ObjectType.ObjectType == ObjectTypeFolderShortcut)
                {
                    // This is required for shortcut Folders
                    Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fldShortcut = fld1 as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                    if (fldShortcut != null)
                    {
                        // A shortcut is resolved to its target, whose access, ID and name are used
                        // in place of the shortcut's own. If it cannot be resolved, nothing is
                        // selected and true is still returned.
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder fldResolve = fldShortcut.Resolve();
                        if (fldResolve != null)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.AccessRight right = fldResolve.EffectiveAccess;
                            if (right == ReadWriteAccess || right == FullAccess)
                            {
                                folderSelected = true;
                                m_selectedDatabase = selectedDB;
                                workspace = fldResolve.Workspace;
                                saveFolder = fldResolve.FolderID;
                                destinationfolderName = fldResolve.Name;
                                SetDelimitedValues();
                                optionMode = 2; //Fixed
                                ok = true;
                            }
                            else
                            {
                                string folderPermissionMessage = String.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, fldResolve.Name);
                                MessageBox.Show(folderPermissionMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                }
                else if (fld1.ObjectType.ObjectType == ObjectTypeNamedEnvironment)
                {
                    // Named environments are always refused with an error message.
                    MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.InvalidFilingLocation, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    // Any other folder type is accepted as it is when access allows. saveFolder
                    // keeps the ID that was looked up.
                    Com.Jaldenex.WorkSite.weldaVo.AccessRight right = fld1.EffectiveAccess;

                    /* this is revert back so only read/write enabled users can select the folder.It was made full control with Free style UI which 
                     * might be a case for search with Named environment(System Defined Folder), localfolder and searchFolder, recyclebin folder etc..
                     */
                    if (right == ReadWriteAccess || right == FullAccess)
                    {
                        folderSelected = true;
                        m_selectedDatabase = selectedDB;
                        workspace = fld1.Workspace;
                        destinationfolderName = fld1.Name;
                        SetDelimitedValues();
                        optionMode = 2; //Fixed
                        ok = true;
                    }
                    else
                    {
                        string folderPermissionMessage = String.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, fld1.Name);
                        MessageBox.Show(folderPermissionMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Off-site counterpart of ValidateOnlineFolder: the folder is found by the moniker in td
        /// through the off-site DMS rather than by ID, and no access rights are checked. It returns
        /// false only when a workspace has no usable default email folder. An empty moniker, a null
        /// dms or an unresolved shortcut all return true without selecting anything.
        /// </summary>
        private bool ValidateOfflineFolder(TagData td, ref bool folderSelected, ref Com.Jaldenex.WorkSite.weldaVo.IManDatabase selectedDB)
        {
            //Offline
            Com.Jaldenex.WorkSite.weldaVo.IManFolder fld1 = null;
            // A non-empty moniker is stored in savefolderMonikerID before the lookup, even if no
            // folder is then found.
            if (td.moniker != null && td.moniker != "")
            {
                savefolderMonikerID = td.moniker;
                if (dms != null)
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManDMS manDMS = dms.GetOffSiteDMS();
                    // The lookup result is cast directly to IManFolder, so a returned object that
                    // is not a folder makes the cast throw here.
                    fld1 = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)manDMS.GetObjectBySID(td.moniker);
                }
            }
            if (fld1 != null)
            {
                if (fld1.ObjectType.ObjectType == ObjectTypeWorkspace)
                {
                    //Case of Workspace - Iterate through the matter folders, find Email Folder-1(Inbox)
                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace ws = fld1 as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                    if (ws != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder fldDefaultEmailFolder = null;
                        bool bError = true;
                        bool bMultipleDefaultEmailFolders = false;
                        Com.Jaldenex.WorkSite.weldaVo.IManObject workspace = ws;
                        if (IsDefaultEmailFolder(ref workspace, ref fldDefaultEmailFolder, ref bError, ref bMultipleDefaultEmailFolders))
                        {
                            MultipleDefaultEmailFolder = bMultipleDefaultEmailFolders;
                            Com.Jaldenex.WorkSite.weldaVo.IManDatabase dbt = fldDefaultEmailFolder.Database;
                            string locationPath;
                            Com.Jaldenex.WorkSite.weldaVo.IManFolder parentFolder = fldDefaultEmailFolder.Parent;
                            if (parentFolder != null)
                            {
                                if (parentFolder.ObjectType.ObjectType == ObjectTypeFolderParentLink)
                                    locationPath = String.Format("{0}\\...\\{1}", (ws != null) ? ws.Name : dbt.Name, fldDefaultEmailFolder.Name);
                                else
                                    locationPath = String.Format("{0}\\...\\{1}", (ws != null) ? ws.Name : dbt.Name, fldDefaultEmailFolder.Name);
                            }
                            else
                                locationPath = String.Format("{0}\\...\\{1}", (ws != null) ? ws.Name : dbt.Name, fldDefaultEmailFolder.Name);
                            string clientAlias = "";
                            string matterAlias = "";
                            getCustom1Custom2Attributes(ref fldDefaultEmailFolder, ref clientAlias, ref matterAlias);

                            DefaultEmailFolder = true;
                            objDefaultEmailFolder = fldDefaultEmailFolder;
                            int folderId = fldDefaultEmailFolder.FolderID;
                            saveFolder = folderId;
                            folderSelected = true;
                            m_selectedDatabase = selectedDB;
                            ws = fldDefaultEmailFolder.Workspace;
                            destinationfolderName = fldDefaultEmailFolder.Name;
                            SetDelimitedValues();
                            optionMode = 2; //Fixed
                            ok = true;
                        }
                        else
                        {
                            if (bError && !bMultipleDefaultEmailFolders)
                            {
                                string errorMessage = String.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, ws.Name, ws.Name);
                                MessageBox.Show(errorMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                            }
                            return false;
                        }
                    }
                }
                else if (fld1.ObjectType.ObjectType == ObjectTypeFolderShortcut)
                {
                    // This is required for shortcut Folders
                    Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut fldShortcut = fld1 as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                    if (fldShortcut != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder fldResolve = fldShortcut.Resolve();
                        if (fldResolve != null)
                        {
                            // The resolved shortcut target is accepted without any access check,
                            // and its ID replaces saveFolder.
                            folderSelected = true;
                            m_selectedDatabase = selectedDB;
                            workspace = fldResolve.Workspace;
                            saveFolder = fldResolve.FolderID;
                            destinationfolderName = fldResolve.Name;
                            SetDelimitedValues();
                            optionMode = 2; //Fixed
                            ok = true;
                        }
                    }
                }
                else
                {
                    // Ordinary folders are identified only by their moniker. saveFolder is left as
                    // it was, and no workspace or folder name is recorded here.
                    folderSelected = true;
                    m_selectedDatabase = selectedDB;
                    savefolderMonikerID = td.moniker;
                    SetDelimitedValues();
                    optionMode = 2; //Fixed
                    ok = true;
                }
            }
            return true;
        }
        /// <summary>
        /// Adds one location node, under parentNode or at the root when parentNode is null, and
        /// only when the folder's database is listed in registry.Databases. The node shows
        /// folderLocation with an icon taken from imgIndexObject. It carries a TagItems holding the
        /// folder and its ObjectID.
        /// </summary>
        private void FillLocations2(ref DevComponents.AdvTree.Node parentNode, string folderLocation, string clientAlias, string matterAlias,
            string folderID, Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, Com.Jaldenex.WorkSite.weldaVo.IManObject imgIndexObject)
        {
            string clientMatterDisplay = string.Empty;
            // A client-matter label needs both aliases: "C" and "M" give "C - M", and if either is
            // empty the label stays empty.
            if (clientAlias != "" && matterAlias != "")
                clientMatterDisplay = String.Format("{0} - {1}", clientAlias, matterAlias);
            // For a default email folder, the label is rebuilt from the folder's own attributes;
            // the local custom1 and custom2 here are strings that hide the attribute-ID fields of
            // the same names. This label is never empty, since two empty values still give " - ",
            // so the second column is shown.
            if (IsDefaultEmailFolder2(ref folder))
            {
                string custom1 = "";
                string custom2 = "";
                getCustom1Custom2Attributes(ref folder, ref custom1, ref custom2);
                clientMatterDisplay = String.Format("{0} - {1}", custom1, custom2);
            }
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase db = folder.Database;
            if (db != null && registry.Databases.ContainsKey(db.Name.ToUpper()))
            {
                string strRegValues = ".FID";
                if (fileAsPrivate)
                    strRegValues = ".FIDX";

                string value = registry.Databases[db.Name.ToUpper()].ToString() + strRegValues + folderID;

                //Folder Location (1st Column)
                workspaceLocationsNode = new DevComponents.AdvTree.Node();
                workspaceLocationsNode.Text = folderLocation;
                workspaceLocationsNode.Name = folderLocation;
                // imgIndexObject is cast to IManFolder so GetImageIndexFromFolder can pick the
                // node's icon.
                Com.Jaldenex.WorkSite.weldaVo.IManFolder imanFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)imgIndexObject;
                workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imanFolder);
                workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                TagItems tagitems = new TagItems();
                tagitems.objData = folder;
                tagitems.objID = folder.ObjectID;
                workspaceLocationsNode.Tag = tagitems;
                workspaceLocationsNode.ExpandVisibility = DevComponents.AdvTree.eNodeExpandVisibility.Visible;
                if (parentNode == null)
                    advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);
                else
                    parentNode.Nodes.Add(workspaceLocationsNode);
                // The second column is added only when the registry enables client-matter display
                // and the label is not empty.
                if (registry.ShowClientMatter() && !string.IsNullOrEmpty(clientMatterDisplay))
                {
                    //2nd Column
                    DevComponents.AdvTree.Cell cell = new DevComponents.AdvTree.Cell();
                    cell.Name = clientMatterDisplay;
                    cell.Text = clientMatterDisplay;
                    workspaceLocationsNode.Cells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Linear search of databasesList for a database with the same name, compared after
        /// lower-casing both. Null entries are skipped, and an empty list gives false.
        /// </summary>
        private bool IsDatabaseChecked(string dbName)
        {
            bool bChecked = false;
            for (int i = 0; i < databasesList.Count; i++)
            {
                Com.Jaldenex.WorkSite.weldaVo.IManDatabase imandb = (Com.Jaldenex.WorkSite.weldaVo.IManDatabase)databasesList[i];
                if (imandb != null)
                {
                    if (imandb.Name.ToLower() == dbName.ToLower())
                    {
                        bChecked = true;
                        break;
                    }
                }
            }
            return bChecked;
        }
        /// <summary>
        /// Runs a workspace search by the typed client and matter in each session, limited to
        /// databases chosen in databasesList, and fills the tree with every session's results. The
        /// tree is cleared first. If both boxes are blank it returns at once, and the finally block
        /// still reinitialises the tree and restores the cursor.
        /// </summary>
        private void DoWorkSpaceSearch()
        {
            Cursor c = Cursor;
            try
            {
                ClearAdvTreeWorkSpaceLocations();
                if (textBoxClient.Text.Trim().Length == 0 && textBoxMatter.Text.Trim().Length == 0)
                    return;

                // The original cursor is saved before this point so the finally block can restore
                // it on every exit path.
                Cursor = Cursors.WaitCursor;

                Com.Jaldenex.WorkSite.weldaVo.IManDMS imanDMS = dms.GetDMS;
                bool isResults = false;
                if (imanDMS != null)
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManFolders imanFolders = null;
                    foreach (Com.Jaldenex.WorkSite.weldaVo.IManSession session in dms.Sessions)
                    {
                        // imanFolders is reset for each session, so one session's results are
                        // never handled again in the next.
                        imanFolders = null;
                        // A session is skipped when databasesList is null or empty, or when none
                        // of its databases is in that list. An empty databasesList therefore
                        // always ends in the no-results message.
                        if (session != null && databasesList != null && databasesList.Count>0)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManStrings databaseNames = new Com.Jaldenex.WorkSite.weldaVo.ManStringsClass();
                            // session.Databases is indexed from 1 to Count.
                            for (int i = 1; i <= session.Databases.Count; i++)
                            {
                                Com.Jaldenex.WorkSite.weldaVo.IManDatabase imandb = session.Databases.ItemByIndex(i);
                                if (imandb != null)
                                {
                                    bool bChecked= IsDatabaseChecked(imandb.Name);
                                    if (bChecked)
                                    {
                                        databaseNames.Add(imandb.Name);
                                    }
                                }
                            }
                            if (databaseNames.Count == 0)
                                continue;
                            Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters ProfileParams = imanDMS.CreateProfileSearchParameters();
                            if (textBoxClient.Text.Trim().Length > 0)
                            {
                                // The client box is cut at " <" as in ShowMatterLookup, so "100
                                // <Sample>" searches custom1 for "100". Text without both " <" and
                                // '>' is searched trimmed, as typed.
                                string strCustom1 = textBoxClient.Text;
                                int nFirstTokenIndex = strCustom1.IndexOf(" <");
                                int nClosingBracketIndex = strCustom1.IndexOf('>');
                                if (nFirstTokenIndex >= 0 && nClosingBracketIndex >= 0)
                                {
                                    string strCustom1Alias = strCustom1.Substring(0, nFirstTokenIndex);
                                    ProfileParams.Add(custom1, strCustom1Alias.Trim());//shud be Alias (substring without delimiters).
                                }
                                else
                                {
                                    ProfileParams.Add(custom1, strCustom1.Trim());
                                }
                            }
                            // The matter box is parsed the same way and searched on custom2.
                            if (textBoxMatter.Text.Length > 0)
                            {
                                string strCustom2 = textBoxMatter.Text;
                                int nFirstTokenIndex = strCustom2.IndexOf(" <");
                                int nClosingBracketIndex = strCustom2.IndexOf('>');
                                if (nFirstTokenIndex >= 0 && nClosingBracketIndex >= 0)
                                {
                                    string strCustom2Alias = strCustom2.Substring(0, nFirstTokenIndex);
                                    ProfileParams.Add(custom2, strCustom2Alias.Trim());//shud be Alias (substring without delimiters).
                                }
                                else
                                    ProfileParams.Add(custom2, strCustom2.Trim());
                            }
                            Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters WorkspaceParams = imanDMS.CreateWorkspaceSearchParameters();
                            // Each session searches only its own checked databases. Every session
                            // with results adds them through FillSearchWorkspaces, so results from
                            // several sessions build up in the tree.
                            imanFolders = session.SearchWorkspaces(databaseNames, ProfileParams, WorkspaceParams);
                            if (imanFolders != null)
                            {
                                if (imanFolders.Count > 0)
                                {
                                    isResults = true;
                                    FillSearchWorkspaces(imanFolders, true, false, String.Empty);
                                }
                            }
                        }
                    }
                    // The no-results entry is added only when no session returned a folder.
                    if (isResults == false)
                    {
                        string strNoResultMessage = WorkSiteEmailManagement.Properties.Resources.NoResultsFound;
                        PopulateNoResultsFound(strNoResultMessage);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the search and is shown to the user as a warning rather than
                // rethrown.
                MessageBox.Show(e.Message, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                InitializeAdvTreeWorkspaceLocations();
                Cursor = c;
            }
        }

        /// <summary>
        /// Turns a property name made of IMAN_NAMESPACE followed by digits into a profile attribute
        /// ID, matching the prefix regardless of case: IMAN_NAMESPACE + "25" gives 25. An empty
        /// name, a name not starting with the prefix, or nothing after the prefix gives -1. A
        /// non-numeric remainder makes Convert.ToInt32 throw.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID getAttributeIDFromName(string name)
        {
            Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)(-1);

            if (name.Length > 0)
            {
                string strName = name.ToUpper();
                string strPrefix = IMAN_NAMESPACE.ToUpper();

                // Only an index of 0 counts, so the prefix must start the name; finding it later
                // in the name gives -1.
                int nIndex = strName.IndexOf(strPrefix, 0);
                if (nIndex == 0)
                {
                    string strAttributeID = strName.Substring(strPrefix.Length, (strName.Length - strPrefix.Length));
                    if (strAttributeID != "")
                        attributeId = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)(Convert.ToInt32(strAttributeID));
                }
            }

            return attributeId;
        }

        /// <summary>
        /// Reads the Custom1 and Custom2 values from a folder's additional properties into the two
        /// ref strings. Both are cleared first, so each ends empty when its property is not found.
        /// </summary>
        private void getCustom1Custom2Attributes(ref Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, ref string custom1, ref string custom2)
        {
            custom1 = string.Empty;
            custom2 = string.Empty;

            Com.Jaldenex.WorkSite.weldaVo.IManAdditionalProperties folderAdditionalProperties = folder.AdditionalProperties;
            if (folderAdditionalProperties != null)
            {
                // Properties are indexed from 1. Names that parse to the profile ID, Custom2 or
                // object ID are skipped; Custom2 is not read in this loop but fetched by name
                // together with Custom1.
                for (int i = 1; i <= folderAdditionalProperties.Count; i++)
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManAdditionalProperty imanProperty = folderAdditionalProperties.ItemByIndex(i);
                    if (imanProperty != null)
                    {
                        string strName = imanProperty.Name;
                        if (strName != "")
                        {
                            // Get the Attribute ID for the attribute
                            Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attributeId = getAttributeIDFromName(strName);
                            if (attributeId > 0)
                            {
                                if (attributeId == ProfileAttributeProfileId ||
                                    attributeId == ProfileAttributeCustom2 ||
                                    attributeId == ProfileAttributeObjectId)
                                    continue;
                            }
                            // The Custom2 property name is built from Custom1's ID plus one,
                            // IMAN_NAMESPACE followed by "26". If no such property exists, custom2
                            // stays empty.
                            if (attributeId == ProfileAttributeCustom1)
                            {
                                custom1 = imanProperty.Value;
                                strName = string.Format("{0}{1}", IMAN_NAMESPACE, ((int)attributeId) + 1);
                                // Get Custom2 property in additional properties
                                Com.Jaldenex.WorkSite.weldaVo.IManAdditionalProperty imanProperty2 = folderAdditionalProperties.ItemByName(strName);
                                if (imanProperty2 != null)
                                {
                                    custom2 = imanProperty2.Value;
                                    // Property objects are released only when m_bOffsite, set by
                                    // GetOffSiteMode, is false.
                                    if (!m_bOffsite)
                                    {
                                        Marshal.ReleaseComObject(imanProperty2);
                                        imanProperty2 = null;
                                    }
                                }
                            }
                        }
                        if (!m_bOffsite)
                        {
                            Marshal.ReleaseComObject(imanProperty);
                            imanProperty = null;
                        }
                    }
                }
                if (!m_bOffsite)
                {
                    Marshal.ReleaseComObject(folderAdditionalProperties);
                    folderAdditionalProperties = null;
                }
            }
        }

        /// <summary>
        /// This function finds out whether the client is in off-site mode.
        /// </summary>
        private void GetOffSiteMode()
        {
            // m_bOffsite ends false when dms is null or not off-site. getCustom1Custom2Attributes
            // reads it to decide whether to release COM objects.
            if (dms != null)
            {
                if (dms.IsOffSite())
                {
                    m_bOffsite = true;
                    return;
                }
            }
            m_bOffsite = false;
        }

        /// <summary>
        /// Adds the folder's location with its client and matter to the treeview.
        /// </summary>
        /// <param name="workspace">The Workspace.</param>
        /// <param name="folder">The Folder.</param>
        private void SearchSubfolders(ref Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace, ref Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, bool querySaveEmailFolder)
        {
            // The location reads "workspace\...\folder", using the database name when workspace is
            // null. A workspace "Matter" with folder "Email" gives "Matter\...\Email". The parent
            // folder's COM object is released once checked.
            string folderLocation = "";
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase dbt = folder.Database;
            Com.Jaldenex.WorkSite.weldaVo.IManFolder parentFolder = folder.Parent;
            if (parentFolder != null)
            {
                if (parentFolder.ObjectType.ObjectType == ObjectTypeFolderParentLink)
                    folderLocation = String.Format("{0}\\...\\{1}", (workspace != null) ? workspace.Name : dbt.Name, folder.Name);
                else
                    folderLocation = String.Format("{0}\\...\\{1}", (workspace != null) ? workspace.Name : dbt.Name, folder.Name);
                Marshal.ReleaseComObject(parentFolder);
                parentFolder = null;
            }
            else
                folderLocation = String.Format("{0}\\...\\{1}", (workspace != null) ? workspace.Name : dbt.Name, folder.Name);

            /* Get the client information from the user-specified fields */
            string clientAlias = textBoxClient.Text;
            string matterAlias = textBoxMatter.Text;

            if (querySaveEmailFolder)
            {
                getCustom1Custom2Attributes(ref folder, ref clientAlias, ref matterAlias);
            }
            else
            {
                // Without querySaveEmailFolder, the aliases come from the workspace's custom1 and
                // custom2 attribute values, so workspace must not be null on this path.
                clientAlias = (string)workspace.GetAttributeValueByID(custom1);
                matterAlias = (string)workspace.GetAttributeValueByID(custom2);
            }
            // The label is built even from empty values, giving " - " in that case.
            string clientMatterDisplay = String.Format("{0} - {1}", clientAlias, matterAlias);
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase db = folder.Database;
            if (db != null && registry.Databases.ContainsKey(db.Name.ToUpper()))
            {
                string strRegValues = ".FID";
                if (fileAsPrivate)
                    strRegValues = ".FIDX";
                // The key passed on is the registry value, ".FID" or ".FIDX", and the folder ID.
                // FillLocationsDirectly reads the ID back out of a string of this same form.
                string value = registry.Databases[db.Name.ToUpper()].ToString() + strRegValues + folder.FolderID;
                Com.Jaldenex.WorkSite.weldaVo.IManObject imageIndexObject = null;
                // The icon comes from the workspace when there is one, otherwise from the folder.
                if (workspace != null)
                    imageIndexObject = workspace;
                else
                    imageIndexObject = folder;
                AddClientMatterLocations2(folderLocation, clientMatterDisplay, value, folder, imageIndexObject, false);
            }

            if (db != null)
            {
                // The database object is released here whether or not the client is off-site,
                // unlike the property objects in getCustom1Custom2Attributes.
                Marshal.ReleaseComObject(db);
                db = null;
            }
        }
    }
}

/*
 * Lets the user pick where a file is saved in a document management system, and checks that
 * choice. Client and matter text in the form "name <description>" is cut down to its alias and
 * used in two ways: to open a COM matter-selection command, or to search workspaces in every open
 * session and fill an AdvTree with location nodes and client-matter cells. The online and offline
 * validators turn a chosen object into a destination by setting the shared fields saveFolder,
 * m_selectedDatabase, destinationfolderName, optionMode (2) and ok. InitializeRoleValues must fill
 * dictRoles before ShowMatterLookup reads it. GetOffSiteMode must set m_bOffsite before any code
 * that decides whether to release COM objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using WorkSiteEmailManagement.Properties;
using System.Resources;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Com.Jaldenex.Worksite.iManExt;
using System.Runtime.InteropServices;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class SendFileDialog : LocalizableSendFileDialog
    {
        #region Overriden methods

        /// <summary>
        /// Opens the matter selection command for the custom2 attribute. It is seeded with the
        /// typed matter alias and, as the parent, the client alias, and it runs against the first
        /// checked database. When the user's role marks custom2 as writeable, only the role's legal
        /// values are allowed. The chosen item is written back to the matter box, and the client
        /// box can also be filled from that item's parent.
        /// </summary>
        private void ShowMatterLookup()
        {
            string clientText = textBoxClient.Text;
            clientText = clientText.Trim();
            string clientLookupString = clientText;
            string matterText = textBoxMatter.Text;
            matterText = matterText.Trim();
            // The description is cut off only when both " <" and '>' appear; for example "1234
            // <Acme>" gives IndexOf(" <") = 4 and Substring(0, 4) = "1234". Text without these
            // markers is used whole, after trimming.
            int indexBegin = clientText.IndexOf(" <");
            int indexEnd = clientText.IndexOf('>');
            if ((indexBegin >= 0) && (indexEnd >= 0))
            {
                clientLookupString = clientText.Substring(0, indexBegin);
                clientLookupString = clientLookupString.Trim();
            }
            string matterLookupString = matterText;
            indexBegin = matterText.IndexOf(" <");
            indexEnd = matterText.IndexOf('>');
            // The same cut as for the client text; a bare alias such as "0007" passes through
            // unchanged.
            if ((indexBegin >= 0) && (indexEnd >= 0))
            {
                matterLookupString = matterText.Substring(0, indexBegin);
                matterLookupString = matterLookupString.Trim();
            }
            // getClientMatterProgID returns an empty string when custom2 has no mapping, so the
            // command is used only if creating it yields a non-null object.
            string clientMatterProgID = getClientMatterProgID(custom2);
            ICommand objCmd = (ICommand)CoCreateInstance(clientMatterProgID);
            if (objCmd != null)
            {
                ContextItems ctx = new ContextItemsClass();
                ((IContextItems)ctx).Add("IManExt.CallingObject", this);
                ((IContextItems)ctx).Add("IManExt.SelectionDlg.MultipleSelection", false);
                ((IContextItems)ctx).Add("IManExt.SelectionDlg.SearchCriteria", true);
                ((IContextItems)ctx).Add("IManExt.SelectionDlg.ShowEnabledOnly", true);
                ((IContextItems)ctx).Add("IManExt.SelectionDlg.LookupString", matterLookupString);
                ((IContextItems)ctx).Add("IManExt.SelectionDlg.ParentAlias", clientLookupString);
                // Each non-null database in databasesList is wrapped in a DispatchWrapper so it is
                // marshalled to COM as IDispatch. Only the first wrapper is passed as the
                // selection object.
                List<DispatchWrapper> dispatchWrapperArray = new List<DispatchWrapper>();
                DispatchWrapper[] wrapperDB = null;
                IManDatabase imanDB = null;
                for (int jj = 0; jj < databasesList.Count; jj++)
                {
                    imanDB = (IManDatabase)databasesList[jj];
                    if (imanDB != null)
                    {
                        dispatchWrapperArray.Add(new DispatchWrapper(imanDB));
                    }
                }
                if (dispatchWrapperArray.Count > 0)
                {
                    wrapperDB = new DispatchWrapper[dispatchWrapperArray.Count];
                    dispatchWrapperArray.CopyTo(wrapperDB);
                }
                // No selection object is passed when databasesList holds no database.
                if (wrapperDB != null)
                {
                    ((IContextItems)ctx).Add("IManExt.SelectionDlg.Object", wrapperDB[0]);
                }
                //Custom Matter Dialog role conditions...
                //Check Profile Roles: if user has rw permissions, then restrict to profile values
                //only. Else leave as is(ie. can be any alias for custom alias)
                try
                {
                    // dictRoles is keyed by profile attribute ID and filled by
                    // InitializeRoleValues. Any exception from the lookup or cast is logged, and
                    // the dialog then opens with no restriction.
                    CRoleField cr = (CRoleField)(dictRoles[custom2]);
                    if (cr != null && cr.rwFlag)
                    {
                        // The legal values are copied into a plain string array. This runs only
                        // when the role field is writeable; a read-only field leaves the dialog
                        // free to offer any alias.
                        string[] arr = new string[cr.values.Count];
                        for (int j = 0; j < cr.values.Count; j++)
                        {
                            arr[j] = (string)cr.values[j];
                        }
                        ((IContextItems)ctx).Add("IManExt.SelectionDlg.RestrictToItems", arr);
                    }
                }
                catch
                {
                    Log.Add(0, "Exception while setting roles...", "button_MatterCLick()");
                }
                // The command is initialized with the context and updated, then executed only when
                // Update leaves Status at 0. After it runs, the context's "IManExt.Refresh" item
                // tells whether a selection was made.
                objCmd.Initialize(ctx);
                objCmd.Update();
                if (objCmd.Status == 0)
                {
                    objCmd.Execute();
                    bool bRefresh = (Boolean)(((IContextItems)ctx).Item("IManExt.Refresh"));
                    if (bRefresh)
                    {
                        object[] arraySelectedObjs = (object[])((IContextItems)ctx).Item("IManExt.SelectionDlg.SelectedObjects");
                        // Multiple selection is switched off, but the loop still visits every
                        // returned object. Each non-null one overwrites textBoxMatter, so the last
                        // one is what remains.
                        int totalSelected = arraySelectedObjs.GetLength(0);
                        for (int jx = 0; jx < totalSelected; jx++)
                        {
                            IManObject cusObj = (IManObject)arraySelectedObjs[jx];
                            if (cusObj != null)
                            {
                                textBoxMatter.Text = GetObjectNameDescription(cusObj);
                                // When the registry allows a child to be looked up without its
                                // parent, the matter's parent attribute is compared with the
                                // client box. An exact, case-insensitive match only stores the
                                // parent in the Tag. If the typed client text is found inside
                                // "Name <Description>" (a case-sensitive search), the box gets the
                                // full form. For example, "12" typed against a parent "1234
                                // <Acme>" becomes "1234 <Acme>". An empty client box also matches,
                                // because IndexOf of an empty string returns 0.
                                if (registry.getChildLookupWithNoParent())
                                {
                                    IManCustomAttribute temp = cusObj as IManCustomAttribute;

                                    if ((temp != null) && (temp.Parent != null))
                                    {
                                        string tempCustomParent1 = string.Format("{0} <{1}>", temp.Parent.Name, temp.Parent.Description);
                                        if (string.Compare(tempCustomParent1, textBoxClient.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            textBoxClient.Tag = temp.Parent;
                                        }
                                        else if (tempCustomParent1.IndexOf(textBoxClient.Text.Trim()) >= 0)
                                        {
                                            textBoxClient.Text = tempCustomParent1;
                                            textBoxClient.Tag = temp.Parent;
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
        /// Builds the display form "Name &lt;Description&gt;" for document classes, document types
        /// and custom attributes, and "Name &lt;FullName&gt;" for users. This is the form that
        /// ShowMatterLookup and DoWorkSpaceSearch later cut at " &lt;". Any other object type gives
        /// an empty string. If an exception is raised partway, it is logged and the text built so
        /// far is returned; for example, "Name &lt;" if reading the description fails.
        /// </summary>
        private string GetObjectNameDescription(IManObject imanObj)
        {
            string name = string.Empty;
            try
            {
                imObjectType objType = imanObj.ObjectType.ObjectType;
                switch (objType)
                {
                    case (imObjectType.imTypeDocumentClass):
                        IManDocumentClass tempDoc = imanObj as IManDocumentClass;
                        if (tempDoc != null)
                        {
                            name += tempDoc.Name;
                            name += " <";
                            name += tempDoc.Description;
                            name += ">";
                        }
                        break;
                    case (imObjectType.imTypeDocumentType):
                        IManDocumentType tempDocType = imanObj as IManDocumentType;
                        if (tempDocType != null)
                        {
                            name += tempDocType.Name;
                            name += " <";
                            name += tempDocType.Description;
                            name += ">";
                        }
                        break;
                    case (imObjectType.imTypeUser):
                        IManUser tempUser = imanObj as IManUser;
                        if (tempUser != null)
                        {
                            name += tempUser.Name;
                            name += " <";
                            name += tempUser.FullName;
                            name += ">";
                        }
                        break;
                    case (imObjectType.imTypeCustomAttribute):
                        IManCustomAttribute tempCustAttr = imanObj as IManCustomAttribute;
                        if (tempCustAttr != null)
                        {
                            name += tempCustAttr.Name;
                            name += " <";
                            name += tempCustAttr.Description;
                            name += ">";
                        }
                        break;
                }
            }
            catch
            {
                Log.Add(0, "Exception inside GetObjectNameDescription", "FileEmail::GetObjectNameDescription()");
            }
            return name;
        }

        /// <summary>
        /// Records the current user's role search profiles from the preferred database of the
        /// current session into dictRoles. Every profile gets a CRoleField holding its Writeable
        /// flag. Legal values are collected only for the custom1 and custom2 fields, so other
        /// fields get an empty values list. Nothing is done when there are no sessions. Any
        /// exception stops the loop, so the remaining profiles are not recorded; it is logged only.
        /// </summary>
        private void InitializeRoleValues()
        {
            try
            {
                if (dms.Sessions != null && dms.Sessions.Count > 0)
                {
                    string userId = dms.Session.UserID;
                    IManUser imanUser = dms.Session.PreferredDatabase.GetUser(userId);
                    IManRole role = imanUser.Role;
                    IManRoleSearchProfiles roleValues = role.SearchValues;
                    IManStrings rvalue;
                    foreach (IManRoleSearchProfile roleAttrib in roleValues)
                    {
                        imProfileAttributeID roleId = roleAttrib.FieldID;
                        CRoleField ff = new CRoleField();
                        ff.rwFlag = roleAttrib.Writeable;
                        rvalue = roleAttrib.LegalValues;
                        // IManStrings is indexed from 1 to Count inclusive.
                        for (int i = 1; i <= rvalue.Count; i++)
                        {
                            string sss = rvalue.ItemByIndex(i);
                            if ((roleId == custom1) || (roleId == custom2))
                            {
                                ff.values.Add(sss);
                            }
                        }
                        dictRoles.Add(roleId, ff);
                    }
                }
            }
            catch
            {
                Log.Add(0, "Exception inside InitializeRoleValues()", "FileEmail::InitializeRoleValues()");
            }
        }

        #endregion

        /// <summary>
        /// Sets the save destination straight from a folder ID without asking the user. It builds
        /// the registry prefix of the folder's database plus ".FID", or ".FIDX" when filing as
        /// private, plus the ID, then parses the number after the marker. For example, ID "57" with
        /// fileAsPrivate gives text ending in ".FIDX57"; the offset is 5 past ".FID", so 57 is
        /// parsed. Nothing is set when the database is not registered, the ID is 0 or less, or the
        /// folder is not found.
        /// </summary>
        private void FillLocationsDirectly(string folderLocation, string clientAlias, string matterAlias, string folderID, IManFolder folder)
        {
            IManDatabase db = folder.Database;
            // Registry database keys are upper-case, so the database name is upper-cased before
            // the lookup.
            if ((db != null) && registry.Databases.ContainsKey(db.Name.ToUpper()))
            {
                string folderIDString = ".FID";
                if (fileAsPrivate)
                {
                    folderIDString = ".FIDX";
                }
                string value = registry.Databases[(db.Name).ToUpper()].ToString() + folderIDString + folderID;
                int start = value.IndexOf(".FID");
                int deltaIndex = 4;
                if (value.Contains(".FIDX"))
                {
                    deltaIndex = 5;
                }
                // int.Parse throws on a folder ID that is not numeric, and there is no catch here,
                // so the exception reaches the caller.
                saveFolder = int.Parse(value.Substring(start + deltaIndex));
                if (saveFolder > 0)
                {
                    IManFolder temp = db.GetFolder(saveFolder);
                    if (temp != null)
                    {
                        m_selectedDatabase = db;
                        workspace = temp.Workspace;
                        optionMode = 2;
                        ok = true;
                    }
                }
            }
        }

        #region Click Events For Button.

        /// <summary>
        /// Checks the folder whose ID is in saveFolder in selectedDB and, when it is acceptable,
        /// makes it the destination. It returns false only after a refusal or warning path. It
        /// returns true when the folder is not found or a shortcut does not resolve, and in that
        /// case folderSelected is left as it was. Callers therefore need to check folderSelected as
        /// well as the return value.
        /// </summary>
        private bool ValidateOnlineFolder(TagData td, ref bool folderSelected, ref IManDatabase selectedDB)
        {
            IManFolder selectedFolder = selectedDB.GetFolder(saveFolder);
            if (selectedFolder != null)
            {
                if (selectedFolder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
                {
                    IManWorkspace selectedWS = selectedFolder.Workspace;
                    if (selectedWS != null)
                    {
                        AccessRight right = selectedWS.EffectiveAccess;
                        // A workspace is accepted with read access alone. Saving then goes into
                        // its default email folder, not into the workspace itself.
                        if (right == AccessRight.imRightRead || right == AccessRight.imRightReadWrite || right == AccessRight.imRightAll)
                        {
                            IManFolder happySpecialFolder = null;
                            bool showHappySpecialWarning = true;
                            bool dupFolderFound = false;

                            IManObject defaultFolderObj = selectedWS;
                            // IsDefaultEmailFolder searches the workspace for its default email
                            // folder. On success, happySpecialFolder is that folder, and
                            // dupFolderFound tells whether more than one was found, which is
                            // stored in MultipleDefaultEmailFolder.
                            if (IsDefaultEmailFolder(ref defaultFolderObj, ref happySpecialFolder, ref showHappySpecialWarning, ref dupFolderFound))
                            {
                                MultipleDefaultEmailFolder = dupFolderFound;
                                IManDatabase happySpecialDB = happySpecialFolder.Database;
                                string displayPath = "";
                                displayPath = GetDisplayPath(happySpecialFolder, happySpecialDB);
                                // These locals hide the class fields of the same names, so
                                // getCustom1Custom2Attributes fills only the locals and the fields
                                // stay as they were.
                                string custom1 = "";
                                string custom2 = "";
                                getCustom1Custom2Attributes(ref happySpecialFolder, ref custom1, ref custom2);
                                DefaultEmailFolder = true;
                                objDefaultEmailFolder = happySpecialFolder;
                                int happySpecial = happySpecialFolder.FolderID;
                                saveFolder = happySpecial;
                                folderSelected = true;
                                m_selectedDatabase = selectedDB;
                                selectedWS = happySpecialFolder.Workspace;
                                destinationfolderName = happySpecialFolder.Name;
                                SetDelimitedValues();
                                optionMode = 2;
                                ok = true;
                            }
                            else
                            {
                                // The "not found" warning appears only when IsDefaultEmailFolder
                                // left showHappySpecialWarning set and found no duplicates. In
                                // every other case the method returns false without a message.
                                if (showHappySpecialWarning && !dupFolderFound)
                                {
                                    string message = string.Format(Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, selectedWS.Name, selectedWS.Name);
                                    MessageBox.Show(message, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                return false;
                            }
                        }
                        else
                        {
                            string message = string.Format(Resources.FolderPermissionWarningMessage, selectedWS.Name);
                            MessageBox.Show(message, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else if (selectedFolder.ObjectType.ObjectType == imObjectType.imTypeFolderShortcut)
                {
                    IManFolderShortcut tempFolderShortCut = selectedFolder as IManFolderShortcut;
                    if (tempFolderShortCut != null)
                    {
                        IManFolder resolvedFolder = tempFolderShortCut.Resolve();
                        if (resolvedFolder != null)
                        {
                            AccessRight right = resolvedFolder.EffectiveAccess;
                            // The resolved target of a shortcut needs read-write or full access;
                            // read access alone is refused, unlike in the workspace branch.
                            if (right == AccessRight.imRightReadWrite || right == AccessRight.imRightAll)
                            {
                                folderSelected = true;
                                m_selectedDatabase = selectedDB;
                                workspace = resolvedFolder.Workspace;
                                saveFolder = resolvedFolder.FolderID;
                                destinationfolderName = resolvedFolder.Name;
                                SetDelimitedValues();
                                optionMode = 2;
                                ok = true;
                            }
                            else
                            {
                                string message = string.Format(Resources.FolderPermissionWarningMessage, resolvedFolder.Name);
                                MessageBox.Show(message, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Databases and document search folders cannot hold a filed item, so they are
                    // refused with a stop icon before any access check.
                    if (selectedFolder.ObjectType.ObjectType == imObjectType.imTypeDatabase || selectedFolder.ObjectType.ObjectType == imObjectType.imTypeDocumentSearchFolder)
                    {
                        MessageBox.Show(Resources.msgInvalidDestination2, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                    // A plain folder keeps the saveFolder that was looked up and needs read-write
                    // or full access.
                    AccessRight right = selectedFolder.EffectiveAccess;
                    if (right == AccessRight.imRightReadWrite || right == AccessRight.imRightAll)
                    {
                        folderSelected = true;
                        m_selectedDatabase = selectedDB;
                        workspace = selectedFolder.Workspace;
                        destinationfolderName = selectedFolder.Name;
                        SetDelimitedValues();
                        optionMode = 2;
                        ok = true;
                    }
                    else
                    {
                        string message = string.Format(Resources.FolderPermissionWarningMessage, selectedFolder.Name);
                        MessageBox.Show(message, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The offline counterpart of ValidateOnlineFolder. The object is found by its moniker
        /// through the off-site DMS, and no access rights are checked. Workspaces go through the
        /// same default email folder search, and shortcuts are resolved. Any other object is
        /// accepted by moniker alone, and saveFolder is not changed. False is returned only when no
        /// default email folder is found. An empty moniker or a null dms leaves nothing selected
        /// but still returns true.
        /// </summary>
        private bool ValidateOfflineFolder(TagData td, ref bool folderSelected, ref IManDatabase selectedDB)
        {
            IManFolder savefolder = null;
            if (td.moniker != null && td.moniker != "")
            {
                // The moniker is stored before the lookup, so savefolderMonikerID is set even when
                // no object is found.
                savefolderMonikerID = td.moniker;
                if (dms != null)
                {
                    savefolder = (IManFolder)dms.GetOffSiteDMS().GetObjectBySID(td.moniker);
                }
            }
            if (savefolder != null)
            {
                if (savefolder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
                {
                    IManWorkspace tempWorkspace = savefolder as IManWorkspace;
                    if (tempWorkspace != null)
                    {
                        IManFolder happySpecialFolder = null;
                        bool showHappySpecialWarning = true;
                        bool dupFolderFound = false;

                        IManObject defaultFolderObj = tempWorkspace;
                        if (IsDefaultEmailFolder(ref defaultFolderObj, ref happySpecialFolder, ref showHappySpecialWarning, ref dupFolderFound))
                        {
                            MultipleDefaultEmailFolder = dupFolderFound;
                            IManDatabase happySpecialDB = happySpecialFolder.Database;
                            string displayPath = "";
                            displayPath = GetDisplayPath(happySpecialFolder, happySpecialDB);
                            // As in the online branch, these locals hide the custom1 and custom2
                            // fields.
                            string custom1 = "";
                            string custom2 = "";
                            getCustom1Custom2Attributes(ref happySpecialFolder, ref custom1, ref custom2);
                            DefaultEmailFolder = true;
                            objDefaultEmailFolder = happySpecialFolder;
                            int happySpecial = happySpecialFolder.FolderID;
                            saveFolder = happySpecial;
                            folderSelected = true;
                            m_selectedDatabase = selectedDB;
                            tempWorkspace = happySpecialFolder.Workspace;

                            destinationfolderName = happySpecialFolder.Name;
                            SetDelimitedValues();
                            optionMode = 2;
                            ok = true;
                        }
                        else
                        {
                            if (showHappySpecialWarning && !dupFolderFound)
                            {
                                string message = string.Format(Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, tempWorkspace.Name, tempWorkspace.Name);
                                MessageBox.Show(message, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            return false;
                        }
                    }
                }
                else if (savefolder.ObjectType.ObjectType == imObjectType.imTypeFolderShortcut)
                {
                    IManFolderShortcut tempFolderShortCut = savefolder as IManFolderShortcut;
                    if (tempFolderShortCut != null)
                    {
                        IManFolder resolvedFolder = tempFolderShortCut.Resolve();
                        if (resolvedFolder != null)
                        {
                            folderSelected = true;
                            m_selectedDatabase = selectedDB;
                            workspace = resolvedFolder.Workspace;
                            saveFolder = resolvedFolder.FolderID;
                            destinationfolderName = resolvedFolder.Name;
                            SetDelimitedValues();
                            optionMode = 2;
                            ok = true;
                        }
                    }
                }
                else
                {
                    // Non-workspace, non-shortcut objects keep their moniker as the destination
                    // identity; saveFolder and workspace are not updated here.
                    folderSelected = true;
                    m_selectedDatabase = selectedDB;
                    savefolderMonikerID = td.moniker;
                    SetDelimitedValues();
                    optionMode = 2;
                    ok = true;
                }
            }
            return true;
        }
        #endregion


        #region Fill Workspace Locations Using Node Implementation
        //New Implementation

        /// <summary>
        /// Adds a workspace location node to the tree
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="folderLocation"></param>
        /// <param name="clientAlias"></param>
        /// <param name="matterAlias"></param>
        /// <param name="folderID"></param>
        /// <param name="folder"></param>
        /// <param name="imgIndexObject"></param>

        private void FillLocations2(ref Node parentNode, string folderLocation, string clientAlias, string matterAlias, string folderID, IManFolder folder, IManObject imgIndexObject)
        {
            // The client-matter label is "client - matter", and only when both aliases are
            // non-empty. For a default email folder, the label is replaced by that folder's own
            // custom1 and custom2 properties. Because those are reset to empty first, the label
            // can become " - ", which is non-empty, so the cell is still shown.
            string clientMatter = string.Empty;

            //For Workspaces
            if (clientAlias != "" && matterAlias != "")
            {
                clientMatter = string.Format("{0} - {1}", clientAlias, matterAlias);
            }

            if (IsDefaultEmailFolder2(ref folder))
            {
                getCustom1Custom2Attributes(ref folder, ref clientAlias, ref matterAlias);
                clientMatter = string.Format("{0} - {1}", clientAlias, matterAlias);
            }

            IManDatabase db = folder.Database;
            // The node is created only when the folder's database is registered, with the name
            // upper-cased to match the registry keys.
            if ((db != null) && registry.Databases.ContainsKey(db.Name.ToUpper()))
            {
                string folderIDString = ".FID";
                if (fileAsPrivate)
                {
                    folderIDString = ".FIDX";
                }
                string value = registry.Databases[(db.Name).ToUpper()].ToString() + folderIDString + folderID;

                //New code to add the node to a Tree Node View

                //Workspace locations Node
                workspaceLocationsNode = new Node();
                workspaceLocationsNode.Text = folderLocation;
                workspaceLocationsNode.Name = folderLocation;
                // The icon is taken from imgIndexObject treated as a folder, which may differ from
                // the folder stored in the Tag.
                IManFolder imgIndexFolder = (IManFolder)imgIndexObject;
                workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgIndexFolder);
                workspaceLocationsNode.Style = new ElementStyle();
                // The node's Tag holds the folder object and its ObjectID, which is how the folder
                // behind a tree row is found again.
                TagItems tg = new TagItems();
                tg.objData = folder;
                tg.objID = folder.ObjectID;
                workspaceLocationsNode.Tag = tg;
                workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;
                // A null parentNode puts the node at the top level of the tree; otherwise it
                // becomes a child. The workspaceLocationsNode field is left pointing at the last
                // node added.
                if (parentNode == null)
                {
                    //Add to the tree view
                    advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);
                }
                else
                {
                    //Add the Child node
                    parentNode.Nodes.Add(workspaceLocationsNode);
                }

                //Add the Client/Matter cells only if the registry setting ShowClientMatter is set to YES
                if (registry.ShowClientMatter() && !string.IsNullOrEmpty(clientMatter))
                {
                    Cell clientMatterCell = new Cell();
                    clientMatterCell.Name = clientMatter;
                    clientMatterCell.Text = clientMatter;
                    workspaceLocationsNode.Cells.Add(clientMatterCell);
                }
                //End Node add code
            }
        }

        /// <summary>
        /// Compares database names case-insensitively by lower-casing both sides, and skips null
        /// entries. It returns false for an empty databasesList.
        /// </summary>
        private bool IsDatabaseChecked(string dbName)
        {
            bool isValid = false;
            for (int j = 0; j < databasesList.Count; j++)
            {
                IManDatabase db = (IManDatabase)databasesList[j];
                if ((db != null) && db.Name.ToLower() == dbName.ToLower())
                {
                    isValid = true;
                    break;
                }
            }
            return isValid;
        }

        //Called on every search request
        private void DoWorkSpaceSearch()
        {
            // Runs a workspace search for the client and matter text across every session. It
            // searches only the session databases that are also checked in databasesList. Results
            // from every session are added to the tree. The "no results" row is added only if no
            // session returned anything. The cursor is restored in finally on every exit,
            // including the early return.
            bool resetAdvTree = false;
            Cursor currentCursor = this.Cursor;

            try
            {
                //refresh the results
                ClearAdvTreeWorkSpaceLocations();

                // With both boxes blank, no search is made and the tree goes back to its initial
                // contents.
                if (textBoxClient.Text.Trim().Length == 0 && textBoxMatter.Text.Trim().Length == 0)
                {
                    resetAdvTree = true;
                    InitializeAdvTreeWorkspaceLocations();
                    return;
                }

                this.Cursor = Cursors.WaitCursor;

                IManDMS tempDMS = dms.GetDMS;
                bool searchResultsFound = false;

                if (tempDMS != null)
                {
                    IManFolders folders = null;

                    foreach (IManSession tempSession in dms.Sessions)
                    {
                        folders = null;  //clean this up at the end of each loop.
                        if ((tempSession != null) && (databasesList != null) && (databasesList.Count > 0))
                        {
                            // Database names are gathered from this session only and filtered by
                            // the checked list; a session with no checked database is skipped.
                            IManStrings databases = new ManStringsClass();
                            //get the list
                            for (int j = 1; j <= tempSession.Databases.Count; j++)
                            {
                                IManDatabase tempDB = tempSession.Databases.ItemByIndex(j);
                                if (tempDB != null && IsDatabaseChecked(tempDB.Name))
                                {
                                    databases.Add(tempDB.Name);
                                }
                            }
                            if (databases.Count != 0)
                            {
                                IManProfileSearchParameters tempProfileSearchParams = tempDMS.CreateProfileSearchParameters();
                                if (textBoxClient.Text.Trim().Length > 0)
                                {
                                    string tempCustom1Attrib = textBoxClient.Text;
                                    int indexBegin = tempCustom1Attrib.IndexOf(" <");
                                    int indexEnd = tempCustom1Attrib.IndexOf('>');
                                    // Criteria use only the alias; "1234 <Acme>" is searched as
                                    // custom1 = "1234". Text without " <" and '>' is searched
                                    // whole, after trimming.
                                    if ((indexBegin >= 0) && (indexEnd >= 0))
                                    {
                                        string tempCustom1 = tempCustom1Attrib.Substring(0, indexBegin);
                                        tempProfileSearchParams.Add(custom1, tempCustom1.Trim());
                                    }
                                    else
                                    {
                                        tempProfileSearchParams.Add(custom1, tempCustom1Attrib.Trim());
                                    }
                                }
                                if (textBoxMatter.Text.Length > 0)
                                {
                                    string tempCustom2Attrib = textBoxMatter.Text;
                                    int indexBegin = tempCustom2Attrib.IndexOf(" <");
                                    int indexEnd = tempCustom2Attrib.IndexOf('>');
                                    if ((indexBegin >= 0) && (indexEnd >= 0))
                                    {
                                        string tempCustom2 = tempCustom2Attrib.Substring(0, indexBegin);
                                        tempProfileSearchParams.Add(custom2, tempCustom2.Trim());
                                    }
                                    else
                                    {
                                        tempProfileSearchParams.Add(custom2, tempCustom2Attrib.Trim());
                                    }
                                }
                                // The session's row limit is saved and put back after the search.
                                // In between it is set to 100 when there is no registry, otherwise
                                // to the registry's maximum.
                                int temp = tempSession.MaxRowsForSearch;

                                if (registry == null)
                                {
                                    tempSession.MaxRowsForSearch = 100;
                                }
                                else
                                {
                                    tempSession.MaxRowsForSearch = registry.getMaximumSearchResults();
                                }

                                IManWorkspaceSearchParameters tempWorkspaceSearchParams = tempDMS.CreateWorkspaceSearchParameters();
                                folders = tempSession.SearchWorkspaces(databases, tempProfileSearchParams, tempWorkspaceSearchParams);
                                tempSession.MaxRowsForSearch = temp;

                                // Results are added with fullIndexSearch true and expand false,
                                // and sorting is switched on again after each session that
                                // returned results.
                                if (folders != null && folders.Count > 0)
                                {
                                    searchResultsFound = true;
                                    FillSearchWorkspaces(folders, true, false, "");
                                    //Add Support for sorting
                                    AddSortingSupport();
                                }
                            }
                        }
                    }
                    if (!searchResultsFound)
                    {

                        string noResults = Resources.NoResultsFound;
                        PopulateNoResultsFound(noResults);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception shows its message. Any rows already added from earlier sessions
                // stay in the tree.
                MessageBox.Show(ex.Message, Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            finally
            {
                this.Cursor = currentCursor;
            }
        }

        /// <summary>
        ///     Add Support for Metadata sorting
        /// </summary>
        public void AddSortingSupport()
        {
            // Switches on sorting for both the client-matter column and the workspace location
            // column, then refreshes the tree so the change takes effect.
            columnHeaderClientMatter.SortingEnabled = true;
            columHeaderWorkspaceLocations.SortingEnabled = true;
            advTreeWorkSpaceLocations.Refresh();
        }

        /// <summary>
        ///     The Search returns values like Version Information that has to be removed
        ///     when doing advtree sorting
        /// </summary>
        public void RemoveSortingSupport()
        {
            // Switches sorting off on both columns and refreshes the tree.
            columnHeaderClientMatter.SortingEnabled = false;
            columHeaderWorkspaceLocations.SortingEnabled = false;
            advTreeWorkSpaceLocations.Refresh();
        }

        /// <summary>
        /// Reads the attribute ID from an additional-property name made of IMAN_NAMESPACE followed
        /// by a number. The prefix is matched case-insensitively by upper-casing both strings. For
        /// example, the namespace followed by "7" gives ID 7. It returns -1 for an empty name, a
        /// name without the prefix, or nothing after it. A non-numeric remainder makes
        /// Convert.ToInt32 throw FormatException, which is not caught here.
        /// </summary>
        private imProfileAttributeID getAttributeIDFromName(string name)
        {
            imProfileAttributeID attrID = (imProfileAttributeID)(-1);
            if (name.Length > 0)
            {
                string temp = name.ToUpper();
                string nameSpace = IMAN_NAMESPACE.ToUpper();
                int indexOf = (temp.IndexOf(nameSpace, 0));
                if (indexOf == 0)
                {
                    //The Name has the namespace. Get the ID
                    string key = temp.Substring(nameSpace.Length, temp.Length - nameSpace.Length);
                    if (key != "")
                        attrID = (imProfileAttributeID)Convert.ToInt32(key);
                }
            }
            return attrID;
        }


        /// <summary>
        /// Fills custom1 and custom2 from a folder's additional properties. Both are reset to empty
        /// first, so they stay empty when no custom1 property exists. Inside this method, the ref
        /// parameters hide the class fields of the same names. Author, custom2 and typist
        /// properties are skipped. When a custom1 property is found, the property named for the
        /// next attribute ID is read as custom2. COM objects are released only when not off-site.
        /// </summary>
        private void getCustom1Custom2Attributes(ref IManFolder folder, ref string custom1, ref string custom2)
        {
            custom1 = string.Empty;
            custom2 = string.Empty;
            IManAdditionalProperties tempProperties = folder.AdditionalProperties;
            if (tempProperties != null)
            {
                for (int i = 1; i <= tempProperties.Count; i++)
                {
                    IManAdditionalProperty tempProp = tempProperties.ItemByIndex(i);
                    if (tempProp != null)
                    {
                        string name = tempProp.Name;
                        if (name != "")
                        {
                            imProfileAttributeID attrID = getAttributeIDFromName(name);
                            if (attrID > 0)
                            {
                                if (attrID == imProfileAttributeID.imProfileAuthor || attrID == imProfileAttributeID.imProfileCustom2 || attrID == imProfileAttributeID.imProfileTypist)
                                {
                                    continue;
                                }
                            }
                            if (attrID == imProfileAttributeID.imProfileCustom1)
                            {
                                custom1 = tempProp.Value;
                                // The custom2 property name is the namespace plus the custom1 ID
                                // plus one; custom1 ID n gives IMAN_NAMESPACE + (n + 1).
                                name = string.Format("{0}{1}", IMAN_NAMESPACE, (int)(attrID + 1));

                                IManAdditionalProperty tempProp1 = tempProperties.ItemByName(name);
                                if (tempProp1 != null)
                                {
                                    custom2 = tempProp1.Value;
                                    if (!m_bOffsite)
                                    {
                                        Marshal.ReleaseComObject(tempProp1);
                                        tempProp1 = null;
                                    }
                                }
                            }
                        }
                        // Off-site objects are not released, so every ReleaseComObject call here
                        // depends on m_bOffsite having been set by GetOffSiteMode.
                        if (!m_bOffsite)
                        {
                            Marshal.ReleaseComObject(tempProp);
                            tempProp = null;
                        }
                    }
                }
                if (!m_bOffsite)
                {
                    Marshal.ReleaseComObject(tempProperties);
                    tempProperties = null;
                }
            }
        }

        /// <summary>
        /// Sets m_bOffsite from the DMS wrapper. It is false when dms is null.
        /// </summary>
        private void GetOffSiteMode()
        {
            if (dms != null && dms.IsOffSite())
            {
                m_bOffsite = true;
                return;
            }
            m_bOffsite = false;
        }
        /// <summary>
        /// Search Sub Folders
        /// </summary>
        private void SearchSubfolders(ref IManWorkspace workspace, ref IManFolder folder, bool querySaveEmailFolder)
        {
            // Adds one client-matter location row for a single folder. The label comes from the
            // folder's own additional properties when querySaveEmailFolder is set, and otherwise
            // from the workspace's custom1 and custom2 attributes. The text-box values are only
            // starting values: both branches overwrite them. The row is added only for a
            // registered database. The workspace, or the folder when there is no workspace, is
            // passed as the object for the row's icon.
            string folderLocation = "";
            IManDatabase db = folder.Database;
            folderLocation = GetDisplayPath(folder, db);

            string custom1Alias = textBoxClient.Text;
            string custom2Alias = textBoxMatter.Text;
            if (querySaveEmailFolder)
            {
                getCustom1Custom2Attributes(ref folder, ref custom1Alias, ref custom2Alias);

            }
            else
            {
                custom1Alias = (string)workspace.GetAttributeValueByID(custom1);
                custom2Alias = (string)workspace.GetAttributeValueByID(custom2);
            }
            string clientMatter = string.Format("{0} - {1}", custom1Alias, custom2Alias);

            IManDatabase tempDB = folder.Database;
            if ((tempDB != null) && registry.Databases.ContainsKey(tempDB.Name.ToUpper()))
            {
                string folderIDString = ".FID";
                if (fileAsPrivate)
                {
                    folderIDString = ".FIDX";
                }
                string value = registry.Databases[(tempDB.Name).ToUpper()].ToString() + folderIDString + folder.FolderID;
                IManObject obj = null;
                if (workspace != null)
                {
                    obj = workspace;
                }
                else
                {
                    obj = folder;
                }
                AddClientMatterLocations2(folderLocation, clientMatter, value, folder, obj, false);
            }
            if (db != null)
            {
                // This database reference is released whatever m_bOffsite is, unlike the releases
                // in getCustom1Custom2Attributes.
                Marshal.ReleaseComObject(db);
                db = null;
            }
        }

        //New Implementation

        /// <summary>
        /// used for Search Results, called only once and transparent node.
        /// </summary>
        /// <param name="folders"></param>
        public void FillSearchWorkspaces(IManFolders folders, bool fullIndexSearch, bool expand, string folderName)
        {
            // Stores folderName in folderToSearch. Nodes are added only for a full index search,
            // where each result is treated as a workspace. A workspace's row is labelled with its
            // name and "custom1 - custom2" from its attributes. With fullIndexSearch false, no
            // nodes are added.
            folderToSearch = folderName;
            if (fullIndexSearch)
            {
                for (int i = 1; i <= folders.Count; i++)
                {
                    IManWorkspace temp = (IManWorkspace)folders.ItemByIndex(i);
                    if (temp != null)
                    {
                        string folderLocation = temp.Name;
                        string custom1Value = (string)temp.GetAttributeValueByID(custom1);
                        string custom2Value = (string)temp.GetAttributeValueByID(custom2);
                        string clientMatter = string.Format("{0} - {1}", custom1Value, custom2Value);
                        AddClientMatterLocations2(folderLocation, clientMatter, "", temp, temp, expand);
                        continue;
                    }
                }
            }
            int itemCount = advTreeWorkSpaceLocations.Nodes.Count;
        }

        /// <summary>
        /// Returns the selection command ProgID mapped to the attribute. Any exception from the map
        /// lookup is logged, and an empty string is returned.
        /// </summary>
        private string getClientMatterProgID(imProfileAttributeID attrID)
        {
            try
            {
                return customAttributesMap[attrID];
            }
            catch
            {
                Log.Add(0, "Exception while getting custom maps...attrID:  " + attrID.ToString(), "getClientMatterProgID()");
                return "";
            }

        }

        #endregion
    }
}
